using System;
using System.Drawing.Imaging;

namespace EldaLio.VNCViewerControl
{
	#region VNCViewerControlException base class

	/// <summary>
	/// The base class for all VNCViewerControl exception classes.
	/// </summary>
	public class VNCViewerControlException : System.ApplicationException
	{
		/// <summary>
		/// Base type lets callers catch every viewer control failure with one handler.
		/// </summary>
		public VNCViewerControlException(string reason) : base(reason)
		{
		}

		public VNCViewerControlException(string reason, System.Exception inner) : base(reason, inner)
		{
		}
	}

	#endregion

	#region AuthenticationRequiredException class

	/// <summary>
	/// Indicates that the remote server requires the user to authenticate themself.
	/// </summary>
	[Serializable]
	public class AuthenticationRequiredException : VNCViewerControlException
	{
		/// <summary>
		/// Fixed message shared by both constructors so the text stays identical whether or not an
		/// inner exception is wrapped.
		/// </summary>
		private const string text = "The VNC server requires you to authenticate yourself.";
		
		public AuthenticationRequiredException() : base(text)
		{
		}

		public AuthenticationRequiredException(System.Exception inner) : base(text, inner)
		{
		}
	}

	#endregion

	#region UnsupportedPixelFormatException class

	/// <summary>
	/// Indicates that VNCViewerControl does not support a particular pixel format.
	/// </summary>
	public class UnsupportedPixelFormatException : VNCViewerControlException
	{
		/// <summary>
		/// Composite format string; {0} receives the unsupported format's ToString() text from
		/// either overload family.
		/// </summary>
		private const string text = "VNCViewerControl does not support the pixel format {0}.";
		
		public UnsupportedPixelFormatException(PixelFormat pixelFormat) : base(String.Format(text, pixelFormat))
		{
		}

		public UnsupportedPixelFormatException(PixelFormat pixelFormat, System.Exception inner) : base(String.Format(text, pixelFormat), inner)
		{
		}

		/// <summary>
		/// Overloads for the SDK pixel format type use the same message template as the
		/// System.Drawing.Imaging overloads.
		/// </summary>
		public UnsupportedPixelFormatException(EldaLio.VNCViewerSDK.VNCPixelFormat pixelFormat) : base(String.Format(text, pixelFormat))
		{
		}

		public UnsupportedPixelFormatException(EldaLio.VNCViewerSDK.VNCPixelFormat pixelFormat, System.Exception inner) : base(String.Format(text, pixelFormat), inner)
		{
		}
	}

	#endregion
	
	#region NoSupportedPixelFormatsException class

	/// <summary>
	/// Indicates that the System.Drawing.Bitmap implementation supports no pixel format
	/// that is usable by the RFB protocol.
	/// </summary>
	[Serializable]
	public class NoSupportedPixelFormatsException : VNCViewerControlException
	{
		/// <summary>
		/// Raised when no Bitmap pixel format maps to one usable by RFB, so no frame buffer can be
		/// drawn.
		/// </summary>
		private const string text = "The System.Drawing.Bitmap implementation does not support any pixel formats that are usable by the RFB protocol.";
		
		public NoSupportedPixelFormatsException() : base(text)
		{
		}

		public NoSupportedPixelFormatsException(System.Exception inner) : base(text, inner)
		{
		}
	}

	#endregion

	#region IllegalOperationWhileRunningException class

	/// <summary>
	/// Indicates that an operation is not allowed while the VNC viewer is running.
	/// </summary>
	[Serializable]
	public class IllegalOperationWhileRunningException : VNCViewerControlException
	{
		/// <summary>
		/// Signals that the caller must stop the viewer before retrying the operation.
		/// </summary>
		private const string text = "This operation is not allowed while the VNC viewer is running.";
		
		public IllegalOperationWhileRunningException() : base(text)
		{
		}

		public IllegalOperationWhileRunningException(System.Exception inner) : base(text, inner)
		{
		}
	}

	#endregion
}
