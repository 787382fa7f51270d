/*
 * The managed viewer that VNCViewerSDK.CreateViewer hands out: it creates one native viewer through
 * the SDK's function table, passes it the table of callbacks (Native.Callbacks) and raises the
 * IVNCViewerEvents events from them. The native library calls the callbacks on its own thread.
 *
 * Callback signatures (the native side calls them with the C calling convention of the platform;
 * every one gets the native viewer first):
 *   0  status           (viewer, int status, const char *closeReason)
 *   1  credentials      (viewer, int usernameRequired, char **username, int passwordRequired, char **password)
 *                       the strings are allocated with AllocString and freed by the library
 *   2  server signature (viewer, const char *serverName, const uint8 *fingerprint, uint fingerprintLength,
 *                        const uint8 *signature, uint signatureLength)
 *   3  server init      (viewer, int width, int height, const char *desktopName, const VNCPixelFormat *format)
 *   4  pixel format     (viewer, const VNCPixelFormat *format)
 *   5  colour map       (viewer, const VNCColor *colors, int count)
 *   6  image rectangle  (viewer, const VNCRectangle *rectangle, const uint8 *pixels, int length)
 *   7  copy rectangle   (viewer, const VNCRectangle *destination, const VNCPoint *source)
 *   8  fill rectangle   (viewer, const VNCRectangle *destination, const uint8 *pixel, int length)
 *   9  desktop resize   (viewer, int width, int height)
 *   14 server cut text  (viewer, const char *text, uint length)
 * Slots 10 to 13 stay empty.
 */
namespace EldaLio.VNCViewerSDK
{
	using System;
	using System.Drawing;
	using System.Runtime.InteropServices;

	/// <summary>
	/// One VNC viewer of the native SDK.
	/// </summary>
	internal class VNCViewer : IVNCViewer
	{
		private delegate void StatusCallback(IntPtr pViewer, VNCViewerStatus status, IntPtr closeReason);
		private delegate void CredentialsCallback(IntPtr pViewer, int usernameRequired, out IntPtr username, int passwordRequired, out IntPtr password);
		private delegate void ServerSignatureCallback(IntPtr pViewer, IntPtr serverName, IntPtr fingerprint, uint fingerprintLength, IntPtr signature, uint signatureLength);
		private delegate void ServerInitCallback(IntPtr pViewer, int width, int height, IntPtr desktopName, ref VNCPixelFormat serverNativePixelFormat);
		private delegate void PixelFormatChangedCallback(IntPtr pViewer, ref VNCPixelFormat newPixelFormat);
		private delegate void ColorMapChangedCallback(IntPtr pViewer, IntPtr colors, int count);
		private delegate void ImageRectangleCallback(IntPtr pViewer, ref VNCRectangle rectangle, IntPtr pixelData, int pixelDataLength);
		private delegate void CopyRectangleCallback(IntPtr pViewer, ref VNCRectangle destination, ref VNCPoint source);
		private delegate void FillRectangleCallback(IntPtr pViewer, ref VNCRectangle destination, IntPtr pixelData, int pixelDataLength);
		private delegate void DesktopResizeCallback(IntPtr pViewer, int width, int height);
		private delegate void ServerCutTextCallback(IntPtr pViewer, IntPtr text, uint length);

		private readonly VNCViewerSDK sdk;
		private IntPtr viewer;

		// The native library keeps pointers to these for the viewer's lifetime, so they are held here.
		private readonly StatusCallback statusCallback;
		private readonly CredentialsCallback credentialsCallback;
		private readonly ServerSignatureCallback serverSignatureCallback;
		private readonly ServerInitCallback serverInitCallback;
		private readonly PixelFormatChangedCallback pixelFormatChangedCallback;
		private readonly ColorMapChangedCallback colorMapChangedCallback;
		private readonly ImageRectangleCallback imageRectangleCallback;
		private readonly CopyRectangleCallback copyRectangleCallback;
		private readonly FillRectangleCallback fillRectangleCallback;
		private readonly DesktopResizeCallback desktopResizeCallback;
		private readonly ServerCutTextCallback serverCutTextCallback;

		public event VNCViewerStatusCallbackHandler OnStatusCallback;
		public event VNCViewerCredentialsCallbackHandler OnCredentialsCallback;
		public event VNCViewerServerSignatureCallbackHandler OnServerSignatureCallback;
		public event VNCViewerServerInitCallbackHandler OnServerInitCallback;
		public event VNCViewerPixelFormatChangedCallbackHandler OnPixelFormatChangedCallback;
		public event VNCViewerColorMapChangedCallbackHandler OnColorMapChangedCallback;
		public event VNCViewerImageRectangleCallbackHandler OnImageRectangleCallback;
		public event VNCViewerCopyRectangleCallbackHandler OnCopyRectangleCallback;
		public event VNCViewerFillRectangleCallbackHandler OnFillRectangleCallback;
		public event VNCViewerDesktopResizeCallbackHandler OnDesktopResizeCallback;
		public event VNCViewerServerCutTextCallbackHandler OnServerCutTextCallback;

		public VNCViewer(VNCViewerSDK sdk, bool createDesktopWindow)
		{
			this.sdk = sdk;

			statusCallback = Status;
			credentialsCallback = Credentials;
			serverSignatureCallback = ServerSignature;
			serverInitCallback = ServerInit;
			pixelFormatChangedCallback = PixelFormatChanged;
			colorMapChangedCallback = ColorMapChanged;
			imageRectangleCallback = ImageRectangle;
			copyRectangleCallback = CopyRectangle;
			fillRectangleCallback = FillRectangle;
			desktopResizeCallback = DesktopResize;
			serverCutTextCallback = ServerCutText;

			Native.Callbacks callbacks = new Native.Callbacks();
			callbacks.pStatusCallback = Marshal.GetFunctionPointerForDelegate(statusCallback);
			callbacks.pCredentialsCallback = Marshal.GetFunctionPointerForDelegate(credentialsCallback);
			callbacks.pServerSignatureCallback = Marshal.GetFunctionPointerForDelegate(serverSignatureCallback);
			callbacks.pServerInitCallback = Marshal.GetFunctionPointerForDelegate(serverInitCallback);
			callbacks.pPixelFormatChangedCallback = Marshal.GetFunctionPointerForDelegate(pixelFormatChangedCallback);
			callbacks.pColorMapChangedCallback = Marshal.GetFunctionPointerForDelegate(colorMapChangedCallback);
			callbacks.pImageRectangleCallback = Marshal.GetFunctionPointerForDelegate(imageRectangleCallback);
			callbacks.pCopyRectangleCallback = Marshal.GetFunctionPointerForDelegate(copyRectangleCallback);
			callbacks.pFillRectangleCallback = Marshal.GetFunctionPointerForDelegate(fillRectangleCallback);
			callbacks.pDesktopResizeCallback = Marshal.GetFunctionPointerForDelegate(desktopResizeCallback);
			callbacks.pServerCutTextCallback = Marshal.GetFunctionPointerForDelegate(serverCutTextCallback);

			viewer = sdk.nativeViewerCreate(ref callbacks, (uint)Marshal.SizeOf(typeof(Native.Callbacks)), createDesktopWindow ? 1 : 0);
			if (viewer == IntPtr.Zero)
			{
				throw new ApplicationException("VNCViewerCreate failed");
			}
		}

		~VNCViewer()
		{
			Dispose(false);
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		private void Dispose(bool disposing)
		{
			if (viewer != IntPtr.Zero)
			{
				sdk.nativeViewerDestroy(viewer);
				viewer = IntPtr.Zero;
			}
		}

		//========================================================================
		// IVNCViewer
		//========================================================================

		public void Start(string serverName)
		{
			Native.StringParameter server = new Native.StringParameter(serverName);
			sdk.nativeViewerStart(viewer, server);
			GC.KeepAlive(server);
		}

		public void Stop()
		{
			sdk.nativeViewerStop(viewer);
		}

		public string GetParameter(string name)
		{
			Native.StringParameter parameter = new Native.StringParameter(name);
			string value = sdk.ConvertAndFreeString(sdk.nativeViewerGetParameter(viewer, parameter));
			GC.KeepAlive(parameter);
			return value;
		}

		public void SetParameter(string name, string value)
		{
			Native.StringParameter parameter = new Native.StringParameter(name);
			Native.StringParameter newValue = new Native.StringParameter(value);
			int result = sdk.nativeViewerSetParameter(viewer, parameter, newValue);
			GC.KeepAlive(parameter);
			GC.KeepAlive(newValue);
			if (result == 0)
			{
				throw new ArgumentException("The viewer has no parameter " + name, "name");
			}
		}

		public int GetProperty(VNCViewerProperty id)
		{
			return sdk.nativeViewerGetProperty(viewer, id);
		}

		public void SetPixelFormat(VNCPixelFormat pixelFormat)
		{
			sdk.nativeViewerSetPixelFormat(viewer, ref pixelFormat);
		}

		public void SendPointerEvent(VNCPointerDeviceButton buttonMask, Point location)
		{
			sdk.nativeViewerSendPointerEvent(viewer, buttonMask, (ushort)Math.Max(location.X, 0), (ushort)Math.Max(location.Y, 0));
		}

		public void SendKeyEvent(VNCKeyEventType eventType, uint keySymbol)
		{
			sdk.nativeViewerSendKeyEvent(viewer, (byte)(eventType == VNCKeyEventType.Down ? 1 : 0), keySymbol);
		}

		public void SendClientCutText(string text)
		{
			Native.StringParameter clipboardText = new Native.StringParameter(text);
			sdk.nativeViewerSendClientCutText(viewer, clipboardText, (uint)text.Length);
			GC.KeepAlive(clipboardText);
		}

		public bool DisplayUpdatesEnabled
		{
			get { return GetProperty(VNCViewerProperty.DisplayUpdatesEnabled) != 0; }
			set { sdk.nativeViewerEnableDisplayUpdates(viewer, (byte)(value ? 1 : 0)); }
		}

		public void SetLicense(string license)
		{
			sdk.nativeViewerSetLicense(viewer, license, (uint)license.Length);
		}

		//========================================================================
		// Native callbacks, raised as the IVNCViewerEvents events
		//========================================================================

		private void Status(IntPtr pViewer, VNCViewerStatus status, IntPtr closeReason)
		{
			VNCViewerStatusCallbackHandler handler = OnStatusCallback;
			if (handler != null)
			{
				handler(this, status, Marshal.PtrToStringAnsi(closeReason) ?? string.Empty);
			}
		}

		private void Credentials(IntPtr pViewer, int usernameRequired, out IntPtr username, int passwordRequired, out IntPtr password)
		{
			string user = string.Empty;
			string pass = string.Empty;
			VNCViewerCredentialsCallbackHandler handler = OnCredentialsCallback;
			if (handler != null)
			{
				handler(this, usernameRequired != 0, out user, passwordRequired != 0, out pass);
			}
			username = sdk.AllocString(user ?? string.Empty);
			password = sdk.AllocString(pass ?? string.Empty);
		}

		private void ServerSignature(IntPtr pViewer, IntPtr serverName, IntPtr fingerprint, uint fingerprintLength, IntPtr signature, uint signatureLength)
		{
			VNCViewerServerSignatureCallbackHandler handler = OnServerSignatureCallback;
			if (handler != null)
			{
				handler(this, Marshal.PtrToStringAnsi(serverName), Copy(fingerprint, (int)fingerprintLength), Copy(signature, (int)signatureLength));
			}
		}

		private void ServerInit(IntPtr pViewer, int width, int height, IntPtr desktopName, ref VNCPixelFormat serverNativePixelFormat)
		{
			VNCViewerServerInitCallbackHandler handler = OnServerInitCallback;
			if (handler != null)
			{
				handler(this, new Size(width, height), Marshal.PtrToStringAnsi(desktopName) ?? string.Empty, serverNativePixelFormat);
			}
		}

		private void PixelFormatChanged(IntPtr pViewer, ref VNCPixelFormat newPixelFormat)
		{
			VNCViewerPixelFormatChangedCallbackHandler handler = OnPixelFormatChangedCallback;
			if (handler != null)
			{
				handler(this, newPixelFormat);
			}
		}

		private void ColorMapChanged(IntPtr pViewer, IntPtr colors, int count)
		{
			VNCViewerColorMapChangedCallbackHandler handler = OnColorMapChangedCallback;
			if (handler != null)
			{
				Color[] colorMap = new Color[count];
				int size = Marshal.SizeOf(typeof(VNCColor));
				for (int i = 0; i < count; i++)
				{
					VNCColor color = (VNCColor)Marshal.PtrToStructure(new IntPtr(colors.ToInt64() + i * size), typeof(VNCColor));
					colorMap[i] = Color.FromArgb(color.red, color.green, color.blue);
				}
				handler(this, colorMap);
			}
		}

		private void ImageRectangle(IntPtr pViewer, ref VNCRectangle rectangle, IntPtr pixelData, int pixelDataLength)
		{
			VNCViewerImageRectangleCallbackHandler handler = OnImageRectangleCallback;
			if (handler != null)
			{
				handler(this, rectangle, pixelData, pixelDataLength);
			}
		}

		private void CopyRectangle(IntPtr pViewer, ref VNCRectangle destination, ref VNCPoint source)
		{
			VNCViewerCopyRectangleCallbackHandler handler = OnCopyRectangleCallback;
			if (handler != null)
			{
				handler(this, destination, source);
			}
		}

		private void FillRectangle(IntPtr pViewer, ref VNCRectangle destination, IntPtr pixelData, int pixelDataLength)
		{
			VNCViewerFillRectangleCallbackHandler handler = OnFillRectangleCallback;
			if (handler != null)
			{
				handler(this, destination, pixelData, pixelDataLength);
			}
		}

		private void DesktopResize(IntPtr pViewer, int width, int height)
		{
			VNCViewerDesktopResizeCallbackHandler handler = OnDesktopResizeCallback;
			if (handler != null)
			{
				handler(this, new Size(width, height));
			}
		}

		private void ServerCutText(IntPtr pViewer, IntPtr text, uint length)
		{
			VNCViewerServerCutTextCallbackHandler handler = OnServerCutTextCallback;
			if (handler != null)
			{
				byte[] bytes = Copy(text, (int)length);
				handler(this, System.Text.Encoding.Default.GetString(bytes));
			}
		}

		private static byte[] Copy(IntPtr data, int length)
		{
			byte[] bytes = new byte[length];
			if (length > 0)
			{
				Marshal.Copy(data, bytes, 0, length);
			}
			return bytes;
		}
	}
}
