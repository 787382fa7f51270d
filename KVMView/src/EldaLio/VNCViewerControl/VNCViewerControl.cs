using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Drawing;


namespace EldaLio.VNCViewerControl
{

	public class VNCViewerControl : Panel
	{

		/* ViewerControl's default pixel format (if setPixelFormat is not called).
		   Defined as our initial _pixel_format_ during initialisation and used
		   when we are not in TrueColour mode. */

		System.Drawing.Imaging.PixelFormat desiredPixelFormat = DefaultPixelFormat;

		private EldaLio.VNCViewerSDK.IVNCViewer viewer;

		private PixelBuffer pixelBuffer;

		private PictureBox pixelBufferPictureBox;

		private System.Drawing.Imaging.PixelFormat currentPixelFormat;

		private System.Drawing.Size serverDesktopSize = new System.Drawing.Size(0, 0);

		private int resizeTimeout;

		private string lastClipboardText;

		private int invalidationTimeout;

		private Rectangle invalidRectangle = System.Drawing.Rectangle.Empty;


		public VNCViewerControl()
		{
			InitializeComponent();

			// Create the viewer component
			viewer = EldaLio.VNCViewerSDK.VNCViewerSDK.CreateViewer(false);

			// Initialize the viewer pixel format to the one we would
			// like to use. We will switch according to what the viewer
			// component supports and what the server supports later.
			viewer.SetPixelFormat(PixelBuffer.SupportedPixelFormats[desiredPixelFormat]);

			/* Register callbacks enabling us to catch notification events sent by the viewer
	          component. These allow us to decode the VNC server's protocol messages and
	          present the graphics for display and so on: */
			viewer.OnStatusCallback += StatusCallback;
			viewer.OnServerInitCallback += ServerInitCallback;
			viewer.OnPixelFormatChangedCallback += PixelFormatChangedCallback;
			viewer.OnDesktopResizeCallback += DesktopResizeCallback;
			viewer.OnColorMapChangedCallback += ColorMapChangedCallback;
			viewer.OnImageRectangleCallback += ImageRectangleCallback;
			viewer.OnCopyRectangleCallback += CopyRectangleCallback;
			viewer.OnFillRectangleCallback += FillRectangleCallback;
			viewer.OnServerCutTextCallback += ServerCutTextCallback;

			viewer.SetParameter("UseLocalCursor", "0");
		}

		/// <summary>
		/// Repaints the whole picture box at once, without going through the invalidation timer.
		/// </summary>
		public void RefreshScreen()
		{
			if (pixelBufferPictureBox != null)
			{
				pixelBufferPictureBox.Invalidate();
			}
		}

		/// \page managed_docs Managed Documentation
		/// <summary>
		///Gets an interface that can be used for managing callbacks that get
		///triggered by the Viewer SDK.
		/// </summary>
		public EldaLio.VNCViewerSDK.IVNCViewerEvents ViewerEvents
		{
			get
			{
				return viewer;
			}
		}

		/// \page managed_docs Managed Documentation
		/// <summary>
		///Gets an interface that can be used for managing the Viewer SDK
		/// </summary>
		public EldaLio.VNCViewerSDK.IVNCViewer Viewer
		{
			get
			{
				return viewer;
			}
		}

		/// <summary>
		///Gets the pixel format that will be prefered by the control on next connection.
		/// </summary>
		public static System.Drawing.Imaging.PixelFormat DefaultPixelFormat
		{
			get
			{
				return PixelBuffer.DefaultPixelFormat;
			}
		}


		/// <summary>
		///Gets or sets whether or not display updates from the VNC server are displayed in
		///the Viewer's window.
		/// </summary>
		public bool DisplayUpdatesEnabled
		{
			get
			{
				return viewer.DisplayUpdatesEnabled;
			}
			set
			{
				viewer.DisplayUpdatesEnabled = value;
			}
		}

		/// <summary>
		///Connects the Viewer to a server.
		/// </summary>
		/// <param name="serverName">The VNC server. For example "203.0.113.20".</param>
		public void Connect(string serverName)
		{
			viewer.Start(serverName);
		}

		/// <summary>
		///Disconnects the Viewer from a server.
		/// </summary>
		public void Disconnect()
		{
			viewer.Stop();
		}

		/// <summary>
		///Sets a Viewer parameter.
		/// </summary>
		/// <param name="name">The parameter's name.</param>
		/// <param name="value">The parameter's value.</param>
		public void SetParameter(string name, string value)
		{
			viewer.SetParameter(name, value);
		}

		/// <summary>
		///Gets a Viewer parameter's value.
		/// </summary>
		/// <param name="name">The parameter's name.</param>
		/// <returns>The parameter's value.</returns>
		public string GetParameter(string name)
		{
			return viewer.GetParameter(name);
		}

		/// <summary>
		///Gets a Viewer property.
		/// </summary>
		/// <param name="property">The property required.</param>
		/// <returns>The property's value.</returns>
		public int GetProperty(EldaLio.VNCViewerSDK.VNCViewerProperty property)
		{
			return viewer.GetProperty(property);
		}

		/// <summary>
		///Sets the client-side pixel format.
		/// </summary>
		/// <param name="pixelFormat">Pixel format.</param>
		public void SetPixelFormat(System.Drawing.Imaging.PixelFormat pixelFormat)
		{
			// Check before calling the viewer, so an unsupported format leaves both the viewer and
			// desiredPixelFormat unchanged.
			if (!PixelBuffer.SupportedPixelFormats.ContainsKey(pixelFormat))
			{
				throw new UnsupportedPixelFormatException(pixelFormat);
			}

			viewer.SetPixelFormat(PixelBuffer.SupportedPixelFormats[pixelFormat]);

			// Stored so ServerInit can tell whether the server's native format already matches
			// this choice.
			desiredPixelFormat = pixelFormat;
		}

		public static System.Drawing.Imaging.PixelFormat[] SupportedPixelFormats
		{
			get
			{
				// The list comes from the dictionary keys, whose order is not defined, so it is
				// sorted to give callers a stable order.
				List<System.Drawing.Imaging.PixelFormat> result = new List<System.Drawing.Imaging.PixelFormat>(PixelBuffer.SupportedPixelFormats.Keys);

				// Sort pixel formats by increasing depth
				result.Sort(ComparePixelFormats);

				return result.ToArray();
			}
		}


		/// <summary>
		///Gets the the size of the VNC server's desktop as currently displayed by the 
		///Viewer.
		/// </summary>
		public System.Drawing.Size ServerDesktopDisplaySize
		{
			get
			{
				// Reports 0x0 while no buffer exists, for example before ServerInit or after a
				// status change.
				if (pixelBufferPictureBox != null)
				{
					return pixelBufferPictureBox.Size;
				}
				else
				{
					return new System.Drawing.Size(0, 0);
				}
			}
		}

		public void CheckLocalClipboard()
		{
			if (Clipboard.ContainsText())
			{
				string latestCutText = Clipboard.GetText();
				// Send only when the text has changed since the last check, so polling does not
				// resend the same clipboard text.
				if (latestCutText != lastClipboardText)
				{
					viewer.SendClientCutText(latestCutText);
					lastClipboardText = latestCutText;
				}
			}
			else
			{
				// Forgetting the last text means the same text is sent again if it reappears after
				// the clipboard held no text.
				lastClipboardText = null;
			}
		}

		public int InvalidationTimeout
		{
			get { return invalidationTimeout; }
			set
			{
				invalidationTimeout = value;
				// A running timer keeps its current interval. InvalidateServerDesktop sets the
				// interval again each time it starts the timer, so a change takes effect on the
				// next burst.
				if (value > 0 && !invalidationTimer.Enabled)
				{
					invalidationTimer.Interval = value;
				}
			}
		}

		public int ResizeTimeout
		{
			get { return resizeTimeout; }
			set { resizeTimeout = value; }
		}

		/// <summary>
		///Sizes the VNC session to the new control size.
		/// </summary>
		/// <param name="e">Standard event parameters.</param>
		protected override void OnResize(EventArgs e)
		{
			base.OnResize(e);

			// Restarting the timer on every resize means layout is recalculated only once, after
			// resizing has paused for ResizeTimeout milliseconds. A value of zero or less
			// relayouts at once.
			if (resizeTimeout > 0)
			{
				resizeTimer.Stop();
				resizeTimer.Interval = resizeTimeout;
				resizeTimer.Start();
			}
			else
			{
				CalculatePixelBufferRectangle();
			}
		}

		/// <summary>
		///Callback for when the VNC session status changes.
		/// </summary>
		/// <param name="viewer">The VNC viewer.</param>
		/// <param name="status">The VNC viewer's new status.</param>
		/// <param name="closeReason">Why the viewer closed.</param>
		private void StatusCallback(EldaLio.VNCViewerSDK.IVNCViewerEvents viewer, EldaLio.VNCViewerSDK.VNCViewerStatus status, string closeReason)
		{
			// SDK callbacks are handed to the control's thread with BeginInvoke, so every handler
			// below touches controls and the buffer from the UI thread. This needs the control's
			// window handle to exist.
			StatusDelegate func = new StatusDelegate(Status);
			BeginInvoke(func, new object[] { status, closeReason });
		}

		/// <summary>
		///Handles viewer status changes.
		/// </summary>
		/// <param name="status">The viewer's new status.</param>
		/// <param name="closeReason">Why the viewer closed.</param>
		private void Status(EldaLio.VNCViewerSDK.VNCViewerStatus status, string closeReason)
		{
			// Every status change throws away the buffer and resets size and format. A new
			// ServerInit or format change has to rebuild them.
			DestroyPixelBuffer();

			serverDesktopSize = new System.Drawing.Size(0, 0);
			currentPixelFormat = System.Drawing.Imaging.PixelFormat.Undefined;
		}

		/// <summary>
		///Called when information about the server's initialization establishment is provided. 
		///Reports the protocol information, such as screen width and height.
		/// </summary>
		/// <param name="viewer">The sending viewer component.</param>
		/// <param name="size">The server's desktop size in pixels.</param>
		/// <param name="desktopName">The desktop name.</param>
		/// <param name="serverNativePixelFormat">The server's native pixel format.</param>
		private void ServerInitCallback(EldaLio.VNCViewerSDK.IVNCViewerEvents viewer, System.Drawing.Size size, string desktopName, EldaLio.VNCViewerSDK.VNCPixelFormat serverNativePixelFormat)
		{
			ServerInitDelegate func = new ServerInitDelegate(ServerInit);
			BeginInvoke(func, new object[] { size, serverNativePixelFormat });
		}

		/// <summary>
		///Handles server initialization.
		/// </summary>
		/// <param name="size">The server's desktop size.</param>
		/// <param name="serverNativePixelFormat">The server's native pixel format.</param>
		private void ServerInit(System.Drawing.Size size, EldaLio.VNCViewerSDK.VNCPixelFormat serverNativePixelFormat)
		{
			System.Drawing.Imaging.PixelFormat convertedPixelFormat = PixelBuffer.ConvertPixelFormat(serverNativePixelFormat);

			// Store the server desktop size
			serverDesktopSize = size;

			/* Only inititalise a pixel buffer if the server's native pixel format is the
		*  one we asked for. Otherwise a callback to PixelFormatChangedCallback()
		*  will follow, and we can deal with it there.
		*/
			if (convertedPixelFormat == desiredPixelFormat)
				CreatePixelBuffer(convertedPixelFormat);
		}

		/// <summary>
		///Called when the pixel format changes.
		/// </summary>
		/// <param name="sender">Viewer that triggered the callback.</param>
		/// <param name="newVncPixelFormat">New VNC pixel format.</param>
		private void PixelFormatChangedCallback(EldaLio.VNCViewerSDK.IVNCViewerEvents sender, EldaLio.VNCViewerSDK.VNCPixelFormat newVncPixelFormat)
		{
			PixelFormatChangedDelegate func = new PixelFormatChangedDelegate(PixelFormatChanged);
			BeginInvoke(func, new object[] { newVncPixelFormat });
		}

		/// <summary>
		///Handles pixel format changes.
		/// </summary>
		/// <param name="newVncPixelFormat">New pixel format.</param>
		private void PixelFormatChanged(EldaLio.VNCViewerSDK.VNCPixelFormat newVncPixelFormat)
		{
			System.Drawing.Imaging.PixelFormat convertedPixelFormat = PixelBuffer.ConvertPixelFormat(newVncPixelFormat);

			// Undefined means the format could not be mapped to a supported one, so nothing is
			// drawn until a usable format arrives.
			if (convertedPixelFormat != System.Drawing.Imaging.PixelFormat.Undefined)
			{
				CreatePixelBuffer(convertedPixelFormat);
			}
			else
			{
				DestroyPixelBuffer();
			}
		}

		/// <summary>
		///Called if a supported VNC server desktop resize is triggered.
		/// </summary>
		/// <param name="sender">Viewer that triggered the callback.</param>
		/// <param name="size">New desktop size.</param>
		private void DesktopResizeCallback(EldaLio.VNCViewerSDK.IVNCViewerEvents sender, System.Drawing.Size size)
		{
			DesktopResizeDelegate func = new DesktopResizeDelegate(DesktopResize);
			BeginInvoke(func, new object[] { size });
		}

		/// <summary>
		///Handles desktop resizing.
		/// </summary>
		/// <param name="newSize">New desktop size.</param>
		private void DesktopResize(System.Drawing.Size newSize)
		{
			serverDesktopSize = newSize;

			if (pixelBuffer != null)
			{
				// Use a new bitmap to keep the local desktop as
				// consistent as we can until we receive new updates.
				PixelBuffer newPixelBuffer = new PixelBuffer(this, pixelBuffer, serverDesktopSize);

				DestroyPixelBuffer();

				// We don't use CreatePixelBuffer() because we already have a valid viewer-side pixel format.
				pixelBuffer = newPixelBuffer;
				// A new picture box is needed because DestroyPixelBuffer disposed the old one.
				pixelBufferPictureBox = new PixelBufferPixelBox(viewer, pixelBuffer);
				Controls.Add(pixelBufferPictureBox);

				CalculatePixelBufferRectangle();
			}
		}

		/// <summary>
		///Called if the VNC session's color map changes.
		/// </summary>
		/// <param name="sender">Viewer that triggered the callback.</param>
		/// <param name="colorMap">New color map.</param>
		private void ColorMapChangedCallback(EldaLio.VNCViewerSDK.IVNCViewerEvents sender, System.Drawing.Color[] colorMap)
		{
			ColorMapChangedDelegate func = new ColorMapChangedDelegate(colorMapChanged);
			BeginInvoke(func, new object[] { colorMap });
		}

		/// <summary>
		///Handles color map changes.
		/// </summary>
		/// <param name="colorMap">New color map.</param>
		private void colorMapChanged(System.Drawing.Color[] colorMap)
		{
			if (pixelBuffer != null)
			{
				pixelBuffer.colorMapChanged(colorMap);
			}
		}

		/// <summary>
		///Called when information on a rectangle of pixel data _pixel_data_ that has been decoded
		///and is ready to be put into the framebuffer.
		/// </summary>
		/// <param name="sender">Viewer that triggered the callback.</param>
		/// <param name="rectangle">Rectangle to place bitmap into.</param>
		/// <param name="pixelData">Pixel data managed by the viewer component that will change 
		///  when the next ImageRectangleCallback is called.</param>
		/// <param name="pixelDataLength">Length of the pixel_data array.</param>
		private void ImageRectangleCallback(EldaLio.VNCViewerSDK.IVNCViewerEvents sender, Rectangle rectangle, IntPtr pixelData, Int32 pixelDataLength)
		{
			// Copy the unmanaged pixels now. The SDK reuses this memory on the next
			// ImageRectangleCallback, and the copy is drawn later on the UI thread.
			byte[] imageData = new byte[pixelDataLength];
			Marshal.Copy(pixelData, imageData, 0, pixelDataLength);

			ImageRectangleDelegate func = new ImageRectangleDelegate(imageRectangle);
			BeginInvoke(func, new object[] { rectangle, imageData });
		}

		/// <summary>
		///Handles draw rectangle commands.
		/// </summary>
		/// <param name="rectangle">Rectangle location and size.</param>
		/// <param name="pixelData">Pixel data.</param>
		private void imageRectangle(Rectangle rectangle, byte[] pixelData)
		{
			if (pixelBuffer != null)
			{
				pixelBuffer.imageRectangle(rectangle, pixelData);
			}
		}

		/// <summary>
		/// Called to tell the client to do a copy rectangle.
		/// The client must copy from the source rectangle of its current framebuffer and place that data into 
		/// the destination rectangle. If the left X coordinate of the source is greater than the left X coordinate 
		/// of the destination, the client should perform the copy operation from left to right.
		/// If the top Y coordinate of the source is greater than the top Y coordinate of the destination, the client 
		/// should perform the copy operation from top to bottom. This behaviour will allow copies within the same 
		/// framebuffer where the source and destination rectangles overlap.
		/// </summary>
		/// <param name="sender">Viewer that triggered the callback.</param>
		/// <param name="destination">Destination rectangle.</param>
		/// <param name="source">Top left coordinates of source rectangle.</param>
		private void CopyRectangleCallback(EldaLio.VNCViewerSDK.IVNCViewerEvents sender, Rectangle destination, Point source)
		{
			CopyRectangleDelegate func = new CopyRectangleDelegate(copyRectangle);
			BeginInvoke(func, new object[] { destination, source });
		}

		/// <summary>
		///Handles copy rectangle commands.
		/// </summary>
		/// <param name="destination">Destination rectangle.</param>
		/// <param name="source">Source point.</param>
		private void copyRectangle(Rectangle destination, Point source)
		{
			if (pixelBuffer != null)
			{
				pixelBuffer.copyRectangle(destination, source);
			}
		}

		/// <summary>
		///Called to tell the client to do do a fill rectangle in the client framebuffer with the specified colour.
		/// </summary>
		/// <param name="sender">Viewer that triggered the callback.</param>
		/// <param name="rectangle">Destination rectangle.</param>
		/// <param name="pixelData">Pixels to use. Pixels in _pixel_data_ are arranged in "normal" left to right, top to bottom scan line order.</param>
		/// <param name="pixelDataLength">Length of the pixel_data array.</param>
		private void FillRectangleCallback(EldaLio.VNCViewerSDK.IVNCViewerEvents sender, Rectangle rectangle, IntPtr pixelData, Int32 pixelDataLength)
		{
			// Copy now, as for image rectangles, because the data pointer is only good during this
			// callback.
			byte[] fillPixel = new byte[pixelDataLength];
			Marshal.Copy(pixelData, fillPixel, 0, pixelDataLength);

			FillRectangleDelegate func = new FillRectangleDelegate(fillRectangle);
			BeginInvoke(func, new object[] { rectangle, fillPixel });
		}

		/// <summary>
		///Handles fill rectangle commands.
		/// </summary>
		/// <param name="rectangle">Rectangle location and size.</param>
		/// <param name="pixel">Pixel data to fill rectangle with.</param>
		private void fillRectangle(Rectangle rectangle, byte[] pixel)
		{
			if (pixelBuffer != null)
			{
				pixelBuffer.fillRectangle(rectangle, pixel);
			}
		}

		/// <summary>
		///This callback is triggered by the Viewer session. The Viewer session has received
		///some cut text from the server (e.g. the text of a copy operation on the
		///server). This text can be put in the Windows clipboard.
		/// </summary>
		/// <param name="sender">Viewer that triggered the callback.</param>
		/// <param name="text">Text from server.</param>
		private void ServerCutTextCallback(EldaLio.VNCViewerSDK.IVNCViewerEvents sender, System.String text)
		{
			ServerCutTextDelegate func = new ServerCutTextDelegate(serverCutText);
			BeginInvoke(func, new object[] { text });
		}

		/// <summary>
		///Handles server cut text.
		/// </summary>
		/// <param name="text">Text from server.</param>
		private void serverCutText(string text)
		{
			if (!string.IsNullOrEmpty(text))
			{
				Clipboard.SetText(text);
				lastClipboardText = text;
			}
		}

		/// <summary>
		///Handles timeouts on the delayed invalidation of the server desktop.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">Standard event parameters.</param>
		private void invalidationTimer_Tick(object sender, EventArgs e)
		{
			// Stop first, so each burst gives one tick; the next update after this starts a new
			// wait.
			invalidationTimer.Stop();

			InvalidateServerDesktopNow(invalidRectangle);
			// Reset after the repaint so the next burst begins a fresh union.
			invalidRectangle = System.Drawing.Rectangle.Empty;
		}

		/// <summary>
		///Handles timeouts on the requests for a resize.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">Standard event parameters.</param>
		private void resizeTimer_Tick(object sender, EventArgs e)
		{
			resizeTimer.Stop();
			CalculatePixelBufferRectangle();
		}

		/// <summary>
		/// The finalizer also releases the viewer and timers if Dispose was never called.
		/// </summary>
		~VNCViewerControl()
		{
			Cleanup();
		}

		/// <summary>
		///Clean up.
		/// </summary>
		private void Cleanup()
		{
			// Nulling each field after it is released lets Cleanup run twice, once from Dispose
			// and once from the finalizer, without releasing anything twice.
			if (viewer != null)
			{
				// Stop and release the Viewer session.
				viewer.OnStatusCallback -= StatusCallback;
				viewer.OnServerInitCallback -= ServerInitCallback;
				viewer.OnPixelFormatChangedCallback -= PixelFormatChangedCallback;
				viewer.OnDesktopResizeCallback -= DesktopResizeCallback;
				viewer.OnColorMapChangedCallback -= ColorMapChangedCallback;
				viewer.OnImageRectangleCallback -= ImageRectangleCallback;
				viewer.OnCopyRectangleCallback -= CopyRectangleCallback;
				viewer.OnFillRectangleCallback -= FillRectangleCallback;
				viewer.OnServerCutTextCallback -= ServerCutTextCallback;

				viewer.Stop();
				viewer.Dispose();
				viewer = null;
			}

			if (pixelBuffer != null)
			{
				pixelBuffer.Dispose();
				pixelBuffer = null;
			}

			if (invalidationTimer != null)
			{
				invalidationTimer.Stop();
				invalidationTimer.Dispose();
				invalidationTimer = null;
			}

			if (resizeTimer != null)
			{
				resizeTimer.Stop();
				resizeTimer.Dispose();
				resizeTimer = null;
			}
		}

		/// <summary>
		///Invalidates the whole server desktop.
		/// </summary>
		internal void InvalidateServerDesktop()
		{
			// Covers the whole desktop. When the desktop size is zero, this is an empty rectangle.
			InvalidateServerDesktop(Rectangle.FromLTRB(0, 0, serverDesktopSize.Width, serverDesktopSize.Height));
		}

		/// <summary>
		///Marks the specified portion of the server desktop as needing refreshing.
		/// </summary>
		/// <param name="r">The portion to invalidate.</param>
		internal void InvalidateServerDesktop(Rectangle r)
		{
			// Without a picture box there is nothing to repaint, so updates before a buffer exists
			// are dropped.
			if (pixelBufferPictureBox != null)
			{
				// A timeout of zero turns off batching and repaints at once.
				if (invalidationTimeout == 0)
				{
					InvalidateServerDesktopNow(r);
				}
				else
				{
					// Updates arriving within the timeout are merged into one bounding rectangle.
					// The timer starts only when idle, so a burst of updates gives a single
					// repaint when it fires.
					invalidRectangle = Rectangle.Union(invalidRectangle, r);
					if (!invalidationTimer.Enabled)
					{
						invalidationTimer.Interval = invalidationTimeout;
						invalidationTimer.Start();
					}
				}
			}
		}

		private void InvalidateServerDesktopNow(Rectangle r)
		{
			// At equal sizes, server coordinates and box coordinates match one to one, so the
			// rectangle is passed on unchanged.
			if (pixelBufferPictureBox.Size != serverDesktopSize)
			{
				// Adjust invalid rectangle according to the zoom ratio.
				double zoom = (double)pixelBufferPictureBox.Width / serverDesktopSize.Width;

				// Map the invalid rectangle from server-desktop pixels into the zoomed picture
				// box. Truncating X and Y, then subtracting 1, and taking the ceiling of the size
				// plus 2 pads the area so rounding never leaves a stale edge. With a 1920-wide
				// desktop in a 960-wide box, zoom is 0.5, and (101,51,30,10) becomes (49,24,17,7).
				r.X = Math.Max((int)(r.X * zoom) - 1, 0);
				r.Y = Math.Max((int)(r.Y * zoom) - 1, 0);
				r.Width = Math.Min((int)Math.Ceiling(r.Width * zoom) + 2, pixelBufferPictureBox.Width);
				r.Height = Math.Min((int)Math.Ceiling(r.Height * zoom) + 2, pixelBufferPictureBox.Height);
			}

			pixelBufferPictureBox.Invalidate(r);
		}


		/*
	 * Pixel buffer management functions
	 */

		/// <summary>
		///Creates a pixel buffer.
		/// </summary>
		/// <param name="pixelFormat">Pixel format to use for new pixel buffer.</param>
		private void CreatePixelBuffer(System.Drawing.Imaging.PixelFormat pixelFormat)
		{
			// Destroy the current pixel buffer
			DestroyPixelBuffer();

			currentPixelFormat = pixelFormat;

			// With an Undefined format, the buffer stays destroyed and later drawing calls are
			// skipped by their null checks.
			if (currentPixelFormat != System.Drawing.Imaging.PixelFormat.Undefined)
			{
				// Now create the new pixel buffer
				pixelBuffer = new PixelBuffer(this, currentPixelFormat, serverDesktopSize);

				pixelBufferPictureBox = new PixelBufferPixelBox(viewer, pixelBuffer);

				/* Resize pixel buffer PictureBox to fit current control size,
			   add it to our panel and make it visible: */
				Controls.Add(pixelBufferPictureBox);

				CalculatePixelBufferRectangle();
			}
		}

		/// <summary>
		///Destroys the pixel buffer.
		/// </summary>
		private void DestroyPixelBuffer()
		{
			// Remove the pixel buffer PictureBox.
			if (pixelBufferPictureBox != null)
			{
				Controls.Remove(pixelBufferPictureBox);
				// Detach the image before the box is disposed, because the bitmap belongs to the
				// pixel buffer, which is disposed separately below.
				pixelBufferPictureBox.Image = null;
				pixelBufferPictureBox.Dispose();
				pixelBufferPictureBox = null;
			}

			// Destroy the pixel buffer.
			if (pixelBuffer != null)
			{
				pixelBuffer.Dispose();
				pixelBuffer = null;
			}

			// Stop timers.
			invalidationTimer.Stop();
			resizeTimer.Stop();

			System.Windows.Forms.Cursor.Show();

			currentPixelFormat = System.Drawing.Imaging.PixelFormat.Undefined;
		}

		/// <summary>
		///Calculates and sets the screen position of the PixelBufferPictureBox.
		/// </summary>
		private void CalculatePixelBufferRectangle()
		{
			if (pixelBufferPictureBox != null)
			{
				System.Drawing.Point newLocation = new System.Drawing.Point();
				System.Drawing.Size newSize = new System.Drawing.Size();

				// If the control is bigger than the server desktop, center the desktop in the control.
				if (Width >= serverDesktopSize.Width && Height >= serverDesktopSize.Height)
				{
					newLocation.X = (Width - serverDesktopSize.Width) / 2;
					newLocation.Y = (Height - serverDesktopSize.Height) / 2;

					newSize = serverDesktopSize;

					/* The Dock property doesn't support non-zooming, so we do that manually. */
					pixelBufferPictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Normal;
				}
				else
				{
					double serverDesktopAspectRatio = (double)serverDesktopSize.Width / (double)serverDesktopSize.Height;
					double controlAspectRatio = (double)Width / (double)Height;

					// Desktop too big: scale it to fit the tighter side, keep the aspect ratio,
					// and centre it on the other side. A 1920x1080 desktop (ratio 1.78) in an
					// 800x600 control (ratio 1.33) takes this path's else branch, giving 800x450
					// at (0,75).
					if (serverDesktopAspectRatio < controlAspectRatio)
					{
						newSize.Width = (int)(Height * serverDesktopAspectRatio);
						newSize.Height = Height;

						newLocation.X = (Width - newSize.Width) / 2;
						newLocation.Y = 0;
					}
					else
					{
						newSize.Width = Width;
						newSize.Height = (int)(Width / serverDesktopAspectRatio);

						newLocation.X = 0;
						newLocation.Y = (Height - newSize.Height) / 2;
					}

					/* The Dock property scales the image correctly to take up the entire control,
				   but doesn't maintain the aspect ratio of the desktop, and stretches to fit the
				   control. We therefore use this value instead, and manually calculate the image
				   dimensions and position. */
					pixelBufferPictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
				}

				// To prevent flickering, only move or resize the pixel buffer panel if necessary.
				if (newLocation != pixelBufferPictureBox.Location || newSize != pixelBufferPictureBox.Size)
				{
					pixelBufferPictureBox.Location = newLocation;
					pixelBufferPictureBox.Size = newSize;
				}
			}
		}


		/// <summary>
		///Comparison predicate function.
		/// </summary>
		/// <param name="lhs">Pixel format objects to compare.</param>
		/// <param name="rhs">Pixel format objects to compare.</param>
		/// <returns>Returns less than zero if lhs is shallower than rhs, zero if they are the same and greater than zero if lhs is deeper than rhs.</returns>
		static int ComparePixelFormats(System.Drawing.Imaging.PixelFormat lhs, System.Drawing.Imaging.PixelFormat rhs)
		{

			EldaLio.VNCViewerSDK.VNCPixelFormat lhsSDKPixelFormat = PixelBuffer.SupportedPixelFormats[lhs];
			EldaLio.VNCViewerSDK.VNCPixelFormat rhsSDKPixelFormat = PixelBuffer.SupportedPixelFormats[rhs];

			// Sorted by increasing depth
			if (lhsSDKPixelFormat.depth != rhsSDKPixelFormat.depth)
				return lhsSDKPixelFormat.depth.CompareTo(rhsSDKPixelFormat.depth);
			// Otherwise sorted by color map vs value mask
			else if (lhsSDKPixelFormat.trueColorFlag != rhsSDKPixelFormat.trueColorFlag)
				return lhsSDKPixelFormat.trueColorFlag.CompareTo(rhsSDKPixelFormat.trueColorFlag);
			// Then by maximum value component
			else if (lhsSDKPixelFormat.redMax != rhsSDKPixelFormat.redMax)
				return lhsSDKPixelFormat.redMax.CompareTo(rhsSDKPixelFormat.redMax);

			else if (lhsSDKPixelFormat.greenMax != rhsSDKPixelFormat.greenMax)
				return lhsSDKPixelFormat.greenMax.CompareTo(rhsSDKPixelFormat.greenMax);

			else if (lhsSDKPixelFormat.blueMax != rhsSDKPixelFormat.blueMax)
				return lhsSDKPixelFormat.blueMax.CompareTo(rhsSDKPixelFormat.blueMax);

			// Otherwise no difference!
			else
				return 0;
		}

		protected override void Dispose(bool disposing)
		{
			// Cleanup runs whether or not disposing is true, so the viewer is released on both the
			// Dispose path and the finalizer path.
			Cleanup();

			if (disposing && (components != null))
			{
				components.Dispose();
			}

			base.Dispose(disposing);
		}

		#region Component Designer generated code
		private Timer resizeTimer;
		private Timer invalidationTimer;

		private System.ComponentModel.IContainer components;


		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
			this.resizeTimer = new System.Windows.Forms.Timer(components);
			this.invalidationTimer = new System.Windows.Forms.Timer(components);
			this.SuspendLayout();
			// 
			// resizeTimer
			// 
			this.resizeTimer.Tick += new System.EventHandler(this.resizeTimer_Tick);
			// 
			// invalidationTimer
			// 
			this.invalidationTimer.Interval = 10;
			this.invalidationTimer.Tick += new System.EventHandler(this.invalidationTimer_Tick);
			this.ResumeLayout(false);

		}
		#endregion

		public static readonly bool runningUnderWindows = Environment.OSVersion.Platform == PlatformID.Win32NT;
		/// <summary>
		/// True when Type.GetType can find System.MonoType, a type that exists only under Mono.
		/// </summary>
		public static readonly bool runningUnderMono = Type.GetType("System.MonoType", false) != null;

		private delegate void ColorMapChangedDelegate(System.Drawing.Color[] colorMap);

		private delegate void CopyRectangleDelegate(System.Drawing.Rectangle destination, System.Drawing.Point source);

		private delegate void DesktopResizeDelegate(System.Drawing.Size newSize);

		private delegate void FillRectangleDelegate(Rectangle rectangle, byte[] pixel);

		private delegate void ImageRectangleDelegate(System.Drawing.Rectangle rectangle, byte[] pixelData);

		private delegate void PixelFormatChangedDelegate(EldaLio.VNCViewerSDK.VNCPixelFormat newVncPixelFormat);

		private delegate void ServerCutTextDelegate(string text);

		private delegate void ServerInitDelegate(System.Drawing.Size size, EldaLio.VNCViewerSDK.VNCPixelFormat serverNativePixelFormat);

		private delegate void StatusDelegate(EldaLio.VNCViewerSDK.VNCViewerStatus status, string closeReason);
	}
}
