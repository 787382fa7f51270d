/*
 * Declares VNCConnClose, a byte-packed struct pairing a reason-string pointer with an alert byte.
 */
namespace EldaLio.VNCViewerSDK
{
	using System;
	using System.Runtime.InteropServices;
	using System.Windows.Forms;

	using EldaLio.VNCViewerSDK.Native;

	[StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Ansi)]
	public struct VNCConnClose
	{
		public IntPtr reasonString;
		public byte alertUser;
	}
}
