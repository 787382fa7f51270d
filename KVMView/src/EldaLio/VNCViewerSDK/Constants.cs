/*
 * Holds the types shared between the managed viewer and the native SDK. These are the button
 * flags, the status, property, security, encoding and key-event enums, and the managed callback
 * delegates. The Native namespace adds a delegate per entry point and two byte-packed tables of
 * function pointers. The SDK table lists the library's functions in a fixed order, and the
 * Callbacks table goes the other way, handed to ViewerCreate. Buttons are bit flags, so Left|Right
 * is 1|4 = 5, and the wheel reuses Button4 (8) and Button5 (16). VNCKeyEventType Up = 0 and Down =
 * 1 line up with the 0/1 keyDown byte of ViewerSendKeyEvent.
 */
namespace EldaLio.VNCViewerSDK
{
	using System;
	using System.Drawing;
	using System.Runtime.InteropServices;

	/// <summary>
	/// Pointer event button (pressed down and released up) for client-to-server event messages.
	/// </summary>
	[System.Flags()]
	public enum VNCPointerDeviceButton
	{
		/// <summary>
		/// Button 1 pressed / released
		/// </summary>
		Button1 = 1 << 0,

		/// <summary>
		/// Button 2 pressed / released
		/// </summary>
		Button2 = 1 << 1,

		/// <summary>
		/// Button 3 pressed / released
		/// </summary>
		Button3 = 1 << 2,

		/// <summary>
		/// Button 4 pressed / released
		/// </summary>
		Button4 = 1 << 3,

		/// <summary>
		/// Button 5 pressed / released
		/// </summary>
		Button5 = 1 << 4,

		/// <summary>
		/// Button 6 pressed / released
		/// </summary>
		Button6 = 1 << 5,

		/// <summary>
		/// Button 7 pressed / released
		/// </summary>
		Button7 = 1 << 6,

		/// <summary>
		/// Button 8 pressed / released
		/// </summary>
		Button8 = 1 << 7,

		/// <summary>
		/// Left button pressed / released
		/// </summary>
		Left = Button1,

		/// <summary>
		/// Middle button pressed / released
		/// </summary>
		Middle = Button2,

		/// <summary>
		/// Right button pressed / released
		/// </summary>
		Right = Button3,

		/// <summary>
		/// Mouse wheel movement upwards
		/// </summary>
		WheelUp = Button4,

		/// <summary>
		/// Mouse wheel movement downwards
		/// </summary>
		WheelDown = Button5
	};

	/// <summary>
	/// Structure representing a Colour in RGB format.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct VNCColor
	{
		/// <summary>
		/// Red value
		/// </summary>
		public byte red;
		/// <summary>
		/// Green value
		/// </summary>
		public byte green;
		/// <summary>
		/// Blue value
		/// </summary>
		public byte blue;
		/// <summary>
		/// Unused
		/// </summary>
		public byte padding;
	}

	/// <summary>
	/// Status of VNC Viewer Client
	/// </summary>
	public enum VNCViewerStatus : int
	{
		/// <summary>
		/// Viewer is not running yet
		/// </summary>
		None,

		/// <summary>
		/// Connection to host failed due to incorrect host name being entered
		/// </summary>
		DNSFailure,

		/// <summary>
		/// Connection failed due to the host being unreachable
		/// </summary>
		NetworkUnreachable,

		/// <summary>
		/// Connection failed due to the host not being connected to the network
		/// </summary>
		HostUnreachable,

		/// <summary>
		/// Connection failed due to the connection timeout
		/// </summary>
		ConnectionTimedOut,

		/// <summary>
		/// Connection failed due to the host refusing the connection request
		/// </summary>
		ConnectionRefused,

		/// <summary>
		/// Viewer tried to connect to a server that is not recognised
		/// </summary>
		ServerUnsupported,

		/// <summary>
		/// Authentication to the host failed
		/// </summary>
		AuthenticationFailure,

		/// <summary>
		/// Server signature failed while connecting
		/// </summary>
		ServerSignatureFailure,

		/// <summary>
		/// Viewer was disconnected (usually by the host) after connecting successfully
		/// </summary>
		Disconnected,

		/// <summary>
		/// The viewer exited
		/// </summary>
		Exited,

		/// <summary>
		/// The VNC viewer was stopped - by the controlling code using the <see cref="IVNCViewer.Stop"/> method, 
		/// or because the viewer's parent window was closed.
		/// </summary>
		Stopped,

		/// <summary>
		/// Server closed the connection (sent a CloseConnection message).
		/// </summary>
		ConnectionClosed
	};

	/// <summary>
	/// Property of the VNC Viewer Client
	/// </summary>
	public enum VNCViewerProperty : int
	{
		/// <summary>
		/// Whether or not the viewer is running.
		/// </summary>
		IsRunning,

		/// <summary>
		/// Whether or not the viewer is connected.
		/// </summary>
		IsConnected,

		/// <summary>
		/// RFB major version number.
		/// </summary>
		RFBVersionMajor,

		/// <summary>
		/// RFB minor version number.
		/// </summary>
		RFBVersionMinor,

		/// <summary>
		/// Server desktop width/framebuffer width.
		/// </summary>
		ServerDesktopWidth,

		/// <summary>
		/// Server desktop height/framebuffer height.
		/// </summary>
		ServerDesktopHeight,

		/// <summary>
		/// Current line speed estimate in kilobytes per second.
		/// </summary>
		LineSpeedEstimate,

		/// <summary>
		/// Currently selected security type.
		/// </summary>
		SecurityType,

		/// <summary>
		/// Encoding type that was most recently used.
		/// </summary>
		LastUsedEncoding,

		/// <summary>
		/// Show the status on whether display updates are enabled..
		/// </summary>
		DisplayUpdatesEnabled
	};

	/// <summary>
	/// Supported security types.
	/// </summary>
	public enum VNCSecurityType : int
	{
		/// <summary>
		/// Invalid security type.
		/// </summary>
		Invalid,

		/// <summary>
		/// No authentication.
		/// </summary>
		None,

		/// <summary>
		/// VNC Authentication.
		/// </summary>
		VncAuth,

		/// <summary>
		/// RSA-AES Authentication with 128-bit AES.
		/// </summary>
		RA2ne = 6,
	};

	/// <summary>
	/// VNC encoding names.
	/// </summary>
	public enum VNCEncoding : int
	{
		/// <summary>
		/// VNC encoding name for raw.
		/// </summary>
		Raw = 0,
		/// <summary>
		/// VNC encoding name for copyrect.
		/// </summary>
		CopyRect = 1,
		/// <summary>
		/// VNC encoding name for RRE.
		/// </summary>
		RRE = 2,
		/// <summary>
		/// VNC encoding name for hextile.
		/// </summary>
		Hextile = 5,
		/// <summary>
		/// VNC encoding name for TRLE.
		/// </summary>
		TRLE = 15,
		/// <summary>
		/// VNC encoding name for ZRLE.
		/// </summary>
		ZRLE = 16,
	};

	/// <summary>
	/// Represents whether a key event is key up or key down.
	/// </summary>
	public enum VNCKeyEventType : int
	{
		/// <summary>
		/// Key up event.
		/// </summary>
		Up,
		/// <summary>
		/// Key down event.
		/// </summary>
		Down
	};

	/// <summary>
	/// Viewer status callback event type definition.
	/// </summary>
	/// <param name="sender">Event sender.</param>
	/// <param name="status">Status to check.</param>
	/// <param name="closeReason">Reason for close.</param>
	public delegate void VNCViewerStatusCallbackHandler(IVNCViewerEvents sender, VNCViewerStatus status, string closeReason);

	/// <summary>
	/// Callback event type definition used to obtain credential information (both username and password) from user.
	/// </summary>
	/// <param name="sender">Event sender.</param>
	/// <param name="usernameRequired">Flag to tell whether to ask for username.</param>
	/// <param name="username">Username to return to if it is required.</param>
	/// <param name="passwordRequired">Flag to tell whether to ask for password.</param>
	/// <param name="password">Password to return to if it is required.</param>
	public delegate void VNCViewerCredentialsCallbackHandler(IVNCViewerEvents sender, bool usernameRequired, out string username, bool passwordRequired, out string password);

	/// <summary>
	/// Callback event type definition used to obtain signature verification from user.
	/// </summary>
	/// <param name="sender">Event sender.</param>
	/// <param name="serverName">The name of the server that has provided the signature.</param>
	/// <param name="fingerprint">Fingerprint of the key.</param>
	/// <param name="signature">Signature of the key.</param>
	public delegate void VNCViewerServerSignatureCallbackHandler(IVNCViewerEvents sender, string serverName, byte[] fingerprint, byte[] signature);

	/// <summary>
	/// Callback event type definition used to get the server initialisation message.
	/// </summary>
	/// <param name="sender">Event sender.</param>
	/// <param name="desktopSize">Desktop size.</param>
	/// <param name="desktopName">Desktop name.</param>
	/// <param name="serverNativePixelFormat">Native pixel format of server.</param>
	public delegate void VNCViewerServerInitCallbackHandler(IVNCViewerEvents sender, Size desktopSize, string desktopName, VNCPixelFormat serverNativePixelFormat);

	/// <summary>
	/// Callback event type definition used to inform user that pixel format has been changed.
	/// </summary>
	/// <param name="sender">Event sender.</param>
	/// <param name="newPixelFormat">The new pixel format.</param>
	public delegate void VNCViewerPixelFormatChangedCallbackHandler(IVNCViewerEvents sender, VNCPixelFormat newPixelFormat);

	/// <summary>
	/// Callback event type definition used to inform that colour map has been retrieved from the server.
	/// </summary>
	/// <param name="sender">Event sender.</param>
	/// <param name="colorMap">Colour map received from the server.</param>
	public delegate void VNCViewerColorMapChangedCallbackHandler(IVNCViewerEvents sender, Color[] colorMap);

	/// <summary>
	/// Callback event type definition to inform that a new image should be rendered on the windows.
	/// </summary>
	/// <param name="sender">Event sender.</param>
	/// <param name="rectangle">Rectangle area.</param>
	/// <param name="pixelData">Pointer to the pixel data.</param>
	/// <param name="pixelDataLength">Length of pixel data.</param>
	public delegate void VNCViewerImageRectangleCallbackHandler(IVNCViewerEvents sender, Rectangle rectangle, IntPtr pixelData, int pixelDataLength);

	/// <summary>
	/// Callback event type definition used to inform to copy the windows rectangle.
	/// </summary>
	/// <param name="sender">Event sender.</param>
	/// <param name="destination">Rectangle to copy.</param>
	/// <param name="source">Source position.</param>
	public delegate void VNCViewerCopyRectangleCallbackHandler(IVNCViewerEvents sender, Rectangle destination, Point source);

	/// <summary>
	/// Callback event type definition used to inform to fill colour to a certain area.
	/// </summary>
	/// <param name="sender">Event sender.</param>
	/// <param name="destination">Rectangle area to fill.</param>
	/// <param name="pixelData">Pointer to the pixel data.</param>
	/// <param name="pixelDataLength">Length of pixel data.</param>
	public delegate void VNCViewerFillRectangleCallbackHandler(IVNCViewerEvents sender, Rectangle destination, IntPtr pixelData, int pixelDataLength);

	/// <summary>
	/// Callback event type definition used to inform to resize desktop size.
	/// </summary>
	/// <param name="sender">Event sender.</param>
	/// <param name="size">Desktop size</param>
	public delegate void VNCViewerDesktopResizeCallbackHandler(IVNCViewerEvents sender, Size size);

	/// <summary>
	/// Callback event type definition used to inform clipboard data received.
	/// </summary>
	/// <param name="sender">Event sender.</param>
	/// <param name="clipboardText">Text received from VNCViewerSDK.</param>
	public delegate void VNCViewerServerCutTextCallbackHandler(IVNCViewerEvents sender, string clipboardText);

	namespace Native
	{
		/// <summary>
		/// VNCViewerSDK function definition.
		/// </summary>
		/// <returns>
		/// Pointer to the allocated string, or IntPtr.Zero if it fails.
		/// </returns>
		internal delegate IntPtr AllocString(IntPtr s, uint length);

		/// <summary>
		/// VNCViewerSDK function definition.
		/// </summary>
		/// <param name="s">Pointer to the viewer SDK string.</param>
		internal delegate void FreeString(IntPtr s);

		/// <summary>
		/// VNCViewerSDK function definition.
		/// </summary>
		/// <returns>
		/// Pointer to a null-terminated PEM format string.
		/// </returns>
		internal delegate IntPtr GenerateRSAKeys();

		/// <summary>
		/// VNCViewerSDK function definition.
		/// </summary>
		internal delegate void ViewerSDKUninitialize();

		/// <summary>
		/// VNCViewerSDK function definition.
		/// </summary>
		/// <param name="pCallbacks">Pointer to <see cref="VNCViewerSDK.Callbacks"/> object.</param>
		/// <param name="callbacksSize">Size of callback.</param>
		/// <param name="createDesktopWindow">Flag to create a window.</param>
		internal delegate IntPtr ViewerCreate(ref Callbacks pCallbacks, uint callbacksSize, int createDesktopWindow);

		/// <summary>
		/// VNCViewerSDK function definition.
		/// </summary>
		/// <param name="pViewer">Pointer to <see cref="VNCViewerSDK.VNCViewer"/> object.</param>
		internal delegate void ViewerDestroy(IntPtr pViewer);

		/// <summary>
		/// VNCViewerSDK function definition.
		/// </summary>
		/// <param name="pViewer">Pointer to <see cref="VNCViewerSDK.VNCViewer"/> object.</param>
		/// <param name="serverName">Pointer to the server name.</param>
		internal delegate void ViewerStart(IntPtr pViewer, IntPtr serverName);

		/// <summary>
		/// VNCViewerSDK function definition.
		/// </summary>
		/// <param name="pViewer">Pointer to <see cref="VNCViewerSDK.VNCViewer"/> object.</param>
		internal delegate void ViewerStop(IntPtr pViewer);

		/// <summary>
		/// VNCViewerSDK function definition.
		/// </summary>
		/// <param name="pViewer">Pointer to <see cref="VNCViewerSDK.VNCViewer"/> object.</param>
		/// <param name="property">Property to get.</param>
		internal delegate int ViewerGetProperty(IntPtr pViewer, VNCViewerProperty property);

		/// <summary>
		/// VNCViewerSDK function definition.
		/// </summary>
		/// <param name="pViewer">Pointer to <see cref="VNCViewerSDK.VNCViewer"/> object.</param>
		/// <param name="parameter">Parameter to get.</param>
		/// <returns>Value of the parameter.</returns>
		internal delegate IntPtr ViewerGetParameter(IntPtr pViewer, IntPtr parameter);

		/// <summary>
		/// VNCViewerSDK function definition.
		/// </summary>
		/// <param name="pViewer">Pointer to <see cref="VNCViewerSDK.VNCViewer"/> object.</param>
		/// <param name="parameter">Parameter to set.</param>
		/// <param name="newValue">Value of the parameter.</param>
		internal delegate int ViewerSetParameter(IntPtr pViewer, IntPtr parameter, IntPtr newValue);

		/// <summary>
		/// VNCViewerSDK function definition.
		/// </summary>
		/// <param name="pViewer">Pointer to <see cref="VNCViewerSDK.VNCViewer"/> object.</param>
		/// <param name="pContext">Pointer to context.</param>
		internal delegate void ViewerSetContext(IntPtr pViewer, IntPtr pContext);

		/// <summary>
		/// VNCViewerSDK function definition.
		/// </summary>
		/// <param name="pViewer">Pointer to <see cref="VNCViewerSDK.VNCViewer"/> object.</param>
		/// <param name="pPixelFormat">Pixel format to use.</param>
		internal delegate void ViewerSetPixelFormat(IntPtr pViewer, ref VNCPixelFormat pPixelFormat);

		/// <summary>
		/// VNCViewerSDK function definition.
		/// </summary>
		/// <param name="pViewer">Pointer to <see cref="VNCViewerSDK.VNCViewer"/> object.</param>
		/// <param name="buttonMask">Point event button.</param>
		/// <param name="x">Current horizontal co-ordinate of the mouse cursor.</param>
		/// <param name="y">Current vertical co-ordinate of the mouse cursor.</param>
		internal delegate void ViewerSendPointerEvent(IntPtr pViewer, VNCPointerDeviceButton buttonMask, UInt16 x, UInt16 y);

		/// <summary>
		/// VNCViewerSDK function definition.
		/// </summary>
		/// <param name="pViewer">Pointer to <see cref="VNCViewerSDK.VNCViewer"/> object.</param>
		/// <param name="keyDown">
		///		<list type="table">
		///			<item><term>1</term><description>Key down event</description></item>
		///			<item><term>0</term><description>Key up event</description></item>
		///		</list>
		///	</param>
		/// <param name="keySymbol">The key symbol.</param>
		internal delegate void ViewerSendKeyEvent(IntPtr pViewer, byte keyDown, uint keySymbol);

		/// <summary>
		/// VNCViewerSDK function definition.
		/// </summary>
		/// <param name="pViewer">Pointer to <see cref="VNCViewerSDK.VNCViewer"/> object.</param>
		/// <param name="key">License key.</param>
		/// <param name="length">Length of the license key.</param>
		internal delegate void ViewerSetLicense(IntPtr pViewer, [MarshalAs(UnmanagedType.LPStr), In] string key, uint length);

		/// <summary>
		/// VNCViewerSDK function definition.
		/// </summary>
		/// <param name="pViewer">Pointer to <see cref="VNCViewerSDK.VNCViewer"/> object.</param>
		/// <param name="enable">Flag to enable display updates.</param>
		internal delegate void ViewerEnableDisplayUpdates(IntPtr pViewer, byte enable);

		/// <summary>
		/// VNCViewerSDK function definition.
		/// </summary>
		/// <param name="pViewer">Pointer to <see cref="VNCViewerSDK.VNCViewer"/> object.</param>
		/// <param name="clipboardText">Pointer to a buffer containing the client cut text.</param>
		/// <param name="clipboardTextLength">Length of the client cut text expressed in bytes.</param>
		internal delegate void ViewerSendClientCutText(IntPtr pViewer, IntPtr clipboardText, uint clipboardTextLength);

		/// <summary>
		/// VNCViewerSDK function definition.
		/// </summary>
		/// <param name="platformSpecificKeySymbol">Platform specific key symbol</param>
		/// <returns>
		/// VNC keysymbol, or <c>0xffffffff</c> if the key is not supported.
		/// </returns>
		internal delegate UInt32 SpecialKeyToXKeySymbol(uint platformSpecificKeySymbol);

		/// <summary>
		/// VNCViewerSDK function definition.
		/// </summary>
		/// <param name="unicodeCharacter">Unicode character.</param>
		/// <returns>
		/// VNC keysymbol, or <c>0xffffffff</c> if the key is not supported.
		/// </returns>
		internal delegate UInt32 UnicodeToXKeySymbol(uint unicodeCharacter);

		/// <summary>
		/// VNCViewerSDK structure definition.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, Pack = 1)]
		internal struct SDK
		{
			/// <summary>
			/// Unused.
			/// </summary>
			public int versionMajor;
			/// <summary>
			/// Unused.
			/// </summary>
			public int versionMinor;
			/// <summary>
			/// Unused.
			/// </summary>
			public int versionPatch;
			/// <summary>
			/// Unused.
			/// </summary>
			public int versionBuild;
			/// <summary>
			/// ViewerSDKUninitialize <see cref="VNCViewerSDK.ViewerSDKUninitialize"/>.
			/// </summary>
			public IntPtr vncViewerSDKUninitialize;
			/// <summary>
			/// AlloString <see cref="VNCViewerSDK.AllocString"/>.
			/// </summary>
			public IntPtr vncAllocString;
			/// <summary>
			/// FreeString <see cref="VNCViewerSDK.FreeString"/>.
			/// </summary>
			public IntPtr vncFreeString;
			/// <summary>
			/// GenerateRSAKeys <see cref="VNCViewerSDK.GenerateRSAKeys"/>.
			/// </summary>
			public IntPtr vncGenerateRSAKeys;
			/// <summary>
			/// ViewerCreate <see cref="VNCViewerSDK.ViewerCreate"/>.
			/// </summary>
			public IntPtr vncViewerCreate;
			/// <summary>
			/// ViewerDestroy <see cref="VNCViewerSDK.ViewerDestroy"/>.
			/// </summary>
			public IntPtr vncViewerDestroy;
			/// <summary>
			/// ViewerStart <see cref="VNCViewerSDK.ViewerStart"/>.
			/// </summary>
			public IntPtr vncViewerStart;
			/// <summary>
			/// ViewerStop <see cref="VNCViewerSDK.ViewerStop"/>.
			/// </summary>
			public IntPtr vncViewerStop;
			/// <summary>
			/// ViewerGetProperty <see cref="VNCViewerSDK.ViewerGetProperty"/>.
			/// </summary>
			public IntPtr vncViewerGetProperty;
			/// <summary>
			/// ViewerGetParameter <see cref="VNCViewerSDK.ViewerGetParameter"/>.
			/// </summary>
			public IntPtr vncViewerGetParameter;
			/// <summary>
			/// ViewerSetParameter <see cref="VNCViewerSDK.ViewerSetParameter"/>.
			/// </summary>
			public IntPtr vncViewerSetParameter;
			/// <summary>
			/// Unused.
			/// </summary>
			public IntPtr vncViewerIterateParameterNames;
			/// <summary>
			/// ViewrSetContext <see cref="VNCViewerSDK.ViewerSetContext"/>.
			/// </summary>
			public IntPtr vncViewerSetContext;
			/// <summary>
			/// Unused.
			/// </summary>
			public IntPtr vncViewerGetContext;
			/// <summary>
			/// VNCViewerSetPixelFormat <see cref="VNCViewerSDK.ViewerSetPixelFormat"/>.
			/// </summary>
			public IntPtr vncViewerSetPixelFormat;
			/// <summary>
			/// SpecialKeyToXKeySymbol <see cref="VNCViewerSDK.SpecialKeyToXKeySymbol"/>.
			/// </summary>
			public IntPtr vncSpecialKeyToXKeySymbol;
			/// <summary>
			/// Unused.
			/// </summary>
			public IntPtr vncXKeySymbolToSpecialKey;
			/// <summary>
			/// UnicodeToXKeySymbol <see cref="VNCViewerSDK.UnicodeToXKeySymbol"/>.
			/// </summary>
			public IntPtr vncUnicodeToXKeySymbol;
			/// <summary>
			/// Unused.
			/// </summary>
			public IntPtr vncXKeySymbolToUnicode;
			/// <summary>
			/// ViewerSendKeyEvent <see cref="VNCViewerSDK.ViewerSendKeyEvent"/>.
			/// </summary>
			public IntPtr vncViewerSendKeyEvent;
			/// <summary>
			/// ViewerSendPointerEvent <see cref="VNCViewerSDK.ViewerSendPointerEvent"/>.
			/// </summary>
			public IntPtr vncViewerSendPointerEvent;
			/// <summary>
			/// ViewerEnableDisplayUpdates <see cref="VNCViewerSDK.ViewerEnableDisplayUpdates"/>.
			/// </summary>
			public IntPtr vncViewerEnableDisplayUpdates;
			/// <summary>
			/// Unused.
			/// </summary>
			public IntPtr vncViewerRegisterProtocolExtension;
			/// <summary>
			/// Unused.
			/// </summary>
			public IntPtr vncViewerUnregisterProtocolExtension;
			/// <summary>
			/// Unused.
			/// </summary>
			public IntPtr vncViewerGetProtocolExtensionByName;
			/// <summary>
			/// Unused.
			/// </summary>
			public IntPtr vncViewerSendExtensionMessage;
			/// <summary>
			/// Unused.
			/// </summary>
			public IntPtr vncViewerRegisterRectangleDecoder;
			/// <summary>
			/// ViewerSendClientCutText <see cref="VNCViewerSDK.ViewerSendClientCutText"/>.
			/// </summary>
			public IntPtr vncViewerSendClientCutText;
			/// <summary>
			/// Unused.
			/// </summary>
			public IntPtr vncViewerTransportEvent;
			/// <summary>
			/// ViewerSetLicense <see cref="VNCViewerSDK.ViewerSetLicense"/>.
			/// </summary>
			public IntPtr vncViewerSetLicense;
		};


		/// <summary>
		/// Table of callback function pointers, passed by reference to ViewerCreate together with a
		/// size. Sequential layout with Pack = 1 puts the fields in declaration order with no gaps,
		/// so the table is 15 * IntPtr.Size bytes: 60 in a 32-bit process and 120 in a 64-bit one.
		/// Native code sees only this raw memory, so adding, removing or moving a field shifts
		/// every later slot into the wrong callback.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, Pack = 1)]
		internal struct Callbacks
		{
			/// <summary>
			/// Slot 0, paired by name with the OnStatusCallback event. Its
			/// VNCViewerStatusCallbackHandler receives a VNCViewerStatus and a close-reason string.
			/// Status values count up from None = 0 in declaration order, so Disconnected is 9,
			/// Stopped 11 and ConnectionClosed 12.
			/// </summary>
			public IntPtr pStatusCallback;
			/// <summary>
			/// Slot 1, paired with OnCredentialsCallback. Its handler returns username and password
			/// through out parameters, so a handler must assign both on every call, even when a
			/// matching required flag is false.
			/// </summary>
			public IntPtr pCredentialsCallback;
			/// <summary>
			/// Slot 2, paired with OnServerSignatureCallback. The handler receives the server name
			/// plus the fingerprint and signature as byte arrays, and its delegate returns void.
			/// </summary>
			public IntPtr pServerSignatureCallback;
			/// <summary>
			/// Slot 3, paired with OnServerInitCallback. One call delivers the desktop Size, the
			/// desktop name and the server's native VNCPixelFormat, so a handler can size its
			/// framebuffer from that Size.
			/// </summary>
			public IntPtr pServerInitCallback;
			/// <summary>
			/// Slot 4, paired with OnPixelFormatChangedCallback. The handler gets only the new
			/// VNCPixelFormat, so a receiver must keep the earlier one itself if it needs it.
			/// IVNCViewer.SetPixelFormat is the outgoing request for the client format.
			/// </summary>
			public IntPtr pPixelFormatChangedCallback;
			/// <summary>
			/// Slot 5, paired with OnColorMapChangedCallback. The handler receives the map as a
			/// Color array, not as the four-byte VNCColor struct declared above.
			/// </summary>
			public IntPtr pColorMapChangedCallback;
			/// <summary>
			/// Slot 6, paired with OnImageRectangleCallback. Pixels arrive as an IntPtr and a
			/// length rather than a managed array. Reading them means copying from unmanaged
			/// memory, for example with Marshal.Copy, without going past that length.
			/// </summary>
			public IntPtr pImageRectangleCallback;
			/// <summary>
			/// Slot 7, paired with OnCopyRectangleCallback. The Rectangle gives the destination and
			/// size, and the Point gives only the source corner. So source (0,0) with a 100 by 50
			/// rectangle at (10,20) moves the 100 by 50 block starting at (0,0) to (10,20).
			/// </summary>
			public IntPtr pCopyRectangleCallback;
			/// <summary>
			/// Slot 8, paired with OnFillRectangleCallback. Like the image slot, it passes pixel
			/// data as a pointer and length, here together with the destination rectangle to cover.
			/// </summary>
			public IntPtr pFillRectangleCallback;
			/// <summary>
			/// Slot 9, paired with OnDesktopResizeCallback, which passes the new desktop Size.
			/// PixelBufferPixelBox.PointToImage clamps pointer coordinates to its Image size, so
			/// the shown image must follow this size for pointer events to reach the whole remote
			/// desktop.
			/// </summary>
			public IntPtr pDesktopResizeCallback;
			/// <summary>
			/// Slot 10, at offset 10 * IntPtr.Size, which is 40 bytes on 32-bit. It keeps its place
			/// so the slots after it stay at the offsets native code reads.
			/// </summary>
			public IntPtr pPreKeyEventCallback;
			/// <summary>
			/// Slot 11, at offset 44 on 32-bit and 88 on 64-bit. Taking it out would move each of
			/// the three slots after it down by one.
			/// </summary>
			public IntPtr pPrePointerEventCallback;
			/// <summary>
			/// Slot 12. Its name matches the protocol-extension entries of the SDK table, such as
			/// vncViewerRegisterProtocolExtension and vncViewerSendExtensionMessage.
			/// </summary>
			public IntPtr pExtensionMessageCallback;
			/// <summary>
			/// Slot 13. Its name matches the SDK table's vncViewerRegisterRectangleDecoder entry.
			/// </summary>
			public IntPtr pRectangleDecodeCallback;
			/// <summary>
			/// Last slot, 14, at offset 56 on 32-bit and 112 on 64-bit, paired with
			/// OnServerCutTextCallback, which delivers server clipboard text as a string. The
			/// opposite direction goes through SendClientCutText and ViewerSendClientCutText, which
			/// takes a buffer pointer and a byte length.
			/// </summary>
			public IntPtr pServerCutTextCallback;
		};
	}
}
