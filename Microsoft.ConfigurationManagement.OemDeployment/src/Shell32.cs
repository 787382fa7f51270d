using System;
using System.Text;
using System.Runtime.InteropServices;

namespace Microsoft.ConfigurationManagement.OemDeployment
{
	/// <summary>The folder browser's callback (BFFM_* messages)</summary>
	public delegate int BrowseCallBackProc(IntPtr hWnd, Shell32.BrowseCallbackMsg msg, IntPtr lp, IntPtr d);

	/// <summary>
	/// The Windows shell's folder browser (shell32 SHBrowseForFolderW), as FolderBrowser calls it
	/// </summary>
	public static class Shell32
	{
		[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
		public struct BROWSEINFO
		{
			public IntPtr hwndOwner;
			public IntPtr pidlRoot;
			public string pszDisplayName;
			public string lpszTitle;
			public BIF ulFlags;
			public BrowseCallBackProc lpfn;
			public IntPtr lParam;
			public int iImage;
		}

		[Flags]
		public enum BIF : uint
		{
			VALIDATE = 0x0020
		}

		/// <summary>Messages the dialog sends to the callback</summary>
		public enum BrowseCallbackMsg
		{
			INITIALIZED = 1,
			SELCHANGED = 2,
			VALIDATEFAILED = 4
		}

		/// <summary>Messages the callback sends to the dialog</summary>
		public enum BrowseCmd
		{
			SETSTATUSTEXT = 0x0400 + 104
		}

		[DllImport("shell32.dll", CharSet = CharSet.Unicode, EntryPoint = "SHBrowseForFolderW")]
		public static extern IntPtr SHBrowseForFolder(ref BROWSEINFO bi);

		[DllImport("shell32.dll", CharSet = CharSet.Unicode, EntryPoint = "SHGetPathFromIDListW")]
		[return: MarshalAs(UnmanagedType.Bool)]
		public static extern bool SHGetPathFromIDList(IntPtr pidl, StringBuilder path);

		public static class User32
		{
			[DllImport("user32.dll", CharSet = CharSet.Unicode, EntryPoint = "SendMessageW")]
			public static extern IntPtr SendMessage(IntPtr hWnd, int msg, int wParam, string lParam);
		}
	}	//Shell32
}
