/*
 * Copies a .NET string into unmanaged global memory as ANSI text and converts implicitly to IntPtr
 * so it can be passed to native calls.
 */
namespace EldaLio.VNCViewerSDK.Native
{
	using System;
	using System.Runtime.InteropServices;

	/// <summary>
	/// Class representing a marshalled ANSI string
	/// </summary>
	internal class StringParameter
	{
		/// <summary>
		/// Construct the marshalled ANSI string
		/// </summary>
		/// <param name="s">A .NET string to marshal</param>
		public StringParameter(string s)
		{
			p = Marshal.StringToHGlobalAnsi(s);
		}
		~StringParameter()
		{
			// The finalizer is the only place the memory is freed, so the object must stay
			// reachable while native code uses the pointer.
			if (p != IntPtr.Zero)
				Marshal.FreeHGlobal(p);
		}
		/// <summary>
		/// Cast the string to an IntPtr
		/// </summary>
		/// <param name="s">The marshalled string</param>
		/// <returns>IntPtr to the marshalled string</returns>
		public static implicit operator IntPtr(StringParameter s)
		{
			return s.p;
		}

		private IntPtr p;
	}
}
