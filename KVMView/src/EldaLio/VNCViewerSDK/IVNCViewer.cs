namespace EldaLio.VNCViewerSDK
{
	using System.Drawing;

	/// <summary>
	/// Interface that defines the behaviour of a VNC viewer.
	/// </summary>
	public interface IVNCViewer: IVNCViewerEvents, System.IDisposable
	{
		/// <summary>
		/// Start the VNC viewer; tries to connect to a VNC server.
		/// </summary>
		/// <param name="serverName">
		/// A string pair with an optional (can be empty) user name and a required host and optional port number
		/// in the form [username@]host[:port]. The host portion must be an IPv4 or IPv6 address or a resolvable
		/// host name. If no port is specified 5900 is used.
		/// </param>
		void Start(string serverName);

		/// <summary>
		/// Stop the viewer.
		/// </summary>
		void Stop();

		/// <summary>
		/// Gets the current string value of the given parameter.
		/// </summary>
		/// <param name="name">Name of the parameter.</param>
		/// <returns>
		/// String value that user sets. If it is not set, return value of SDK default string value.
		/// </returns>
		string GetParameter(string name);

		/// <summary>
		/// Sets the value of the given parameter.
		/// </summary>
		/// <param name="name">Name of the parameter.</param>
		/// <param name="value">New value of the parameter.</param>
		void SetParameter(string name, string value);

		/// <summary>
		/// Gets the current integer value of the property.
		/// </summary>
		/// <param name="id">Id of the property.</param>
		/// <returns>
		/// Integer value of the property of the viewer.
		/// For <see cref="VNCViewerProperty.ServerDesktopWidth"/> and <see cref="VNCViewerProperty.ServerDesktopHeight"/>, 
		/// returns desktop width/height value received in the last frame update if the viewer is running. 
		/// Otherwise, returns framebuffer width/height value received in the most recent desktop resize update.
		/// </returns>
		int GetProperty(VNCViewerProperty id);

		/// <summary>
		/// Sets the client pixel format which is the most suitable format to use by client.
		/// </summary>
		/// <param name="pixelFormat">Pixel format to use as client.</param>
		void SetPixelFormat(VNCPixelFormat pixelFormat);

		/// <summary>
		/// Sends a pointer device event (mouse move, mouse down or mouse up) from the client to the server
		/// </summary>
		/// <param name="buttonMask">Button mask of the pointer device</param>
		/// <param name="location">Current location of the mouse pointer</param>
		void SendPointerEvent(VNCPointerDeviceButton buttonMask, Point location);

		/// <summary>
		/// Sends a key event from the client to the server.
		/// </summary>
		/// <param name="eventType">Is the key event a "key down" event or a "key up" event?</param>
		/// <param name="keySymbol">The key symbol</param>
		void SendKeyEvent(VNCKeyEventType eventType, uint keySymbol);

		/// <summary>
		/// Sends clipboard data to the VNC server.
		/// </summary>
		/// <param name="text">Text to send.</param>
		void SendClientCutText(string text);

		/// <summary>
		/// Enables or disables display updates.
		/// </summary>
		/// <value>True to enable display updates; false to disable (or if the viewer window is invisible).</value>
		bool DisplayUpdatesEnabled { get; set; }

		/// <summary>
		/// Sets a license for the SDK.
		/// </summary>
		/// <param name="license">License to identify the user.</param>
		void SetLicense(string license);
	}

	/// <summary>
	/// Interface that represents the requised VNC viewer events to be handled.
	/// </summary>
	public interface IVNCViewerEvents
	{
		/// <summary>
		/// Occurs when the state of the VNC client changes.
		/// </summary>
		event VNCViewerStatusCallbackHandler OnStatusCallback;
		/// <summary>
		/// Occurs when VncAuth is supported, and both username and password required to be sent to the server.
		/// </summary>
		event VNCViewerCredentialsCallbackHandler OnCredentialsCallback;
		/// <summary>
		/// Occurs when a security type that requires authentication is used and server’s signature should be verified.
		/// </summary>
		event VNCViewerServerSignatureCallbackHandler OnServerSignatureCallback;
		/// <summary>
		/// Provides information about the VNC server.
		/// </summary>
		event VNCViewerServerInitCallbackHandler OnServerInitCallback;
		/// <summary>
		/// The chosen pixel format has been changed.
		/// </summary>
		event VNCViewerPixelFormatChangedCallbackHandler OnPixelFormatChangedCallback;
		/// <summary>
		/// It will be called whenever server provides colour map for any color format.
		/// </summary>
		event VNCViewerColorMapChangedCallbackHandler OnColorMapChangedCallback;
		/// <summary>
		/// Occurs when update is received and pixel data is provided with rendering functionality.
		/// </summary>
		event VNCViewerImageRectangleCallbackHandler OnImageRectangleCallback;
		/// <summary>
		/// Occurs when a copy rectangle update is received and rectangle is copied to another window.
		/// </summary>
		event VNCViewerCopyRectangleCallbackHandler OnCopyRectangleCallback;
		/// <summary>
		/// Occurs when a fill rectangle update is received and fill the color for the provided area.
		/// </summary>
		event VNCViewerFillRectangleCallbackHandler OnFillRectangleCallback;
		/// <summary>
		/// Occurs when desktop resize update is received and it allows client to resize the viewer window.
		/// </summary>
		event VNCViewerDesktopResizeCallbackHandler OnDesktopResizeCallback;
		/// <summary>
		/// Occurs when clipboard data is received from server through cut text message.
		/// </summary>
		event VNCViewerServerCutTextCallbackHandler OnServerCutTextCallback;
	}
}
