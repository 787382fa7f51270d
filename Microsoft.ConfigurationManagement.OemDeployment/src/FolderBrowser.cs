using System;
using System.Text;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Security.Permissions;

namespace Microsoft.ConfigurationManagement.OemDeployment
{
	[PermissionSet(SecurityAction.Demand, Name = "FullTrust")]
	class FolderBrowser
	{
		/// <summary>Initializes a FolderBrowser object with default Title</summary>
		public FolderBrowser()
		{
			Initialize(Properties.Resources.SelectDefaultPackage);
		}

		/// <summary>Initializes a FolderBrowser object with the specified Title</summary>
		public FolderBrowser(string title)
		{
			Initialize(title);
		}

		/// <summary>Shows the a folder browser dialog with rootFolder as the root folder</summary>
		public DialogResult ShowFolderBrowser(IWin32Window owner)
		{
			IntPtr pidl = IntPtr.Zero;
			Shell32.BROWSEINFO bi = new Shell32.BROWSEINFO();
			DialogResult ret;

			// The owner must have a window handle; a null owner throws.
			bi.hwndOwner = owner.Handle;
			bi.ulFlags = Shell32.BIF.VALIDATE;

			BrowseCallBackProc callback = null;
			callback = new BrowseCallBackProc(this.FolderBrowserCallBack);

			bi.lpfn = callback;
			bi.lParam = IntPtr.Zero;
			bi.lpszTitle = _Title;

			// The returned ID list is freed below after the path is read.
			pidl = Shell32.SHBrowseForFolder(ref bi);
			if (pidl != IntPtr.Zero)
			{
				// 260 characters is the Windows MAX_PATH limit that SHGetPathFromIDList writes
				// into.
				StringBuilder path = new StringBuilder(260);
				bool status = Shell32.SHGetPathFromIDList(pidl, path);
				_SelectedPath = path.ToString();
				ret = DialogResult.OK;
			}
			else
			{
				_SelectedPath = "";
				ret = DialogResult.Cancel;
			}

			Marshal.FreeCoTaskMem(pidl);

			// keep this in memory so that the call back will be called properly
			callback = null;
			// Runs after the native dialog has returned, so the callback delegate stayed reachable
			// while the dialog could call it.
			GC.Collect();
			GC.WaitForPendingFinalizers();

			//restore to default so this browser can be used again.
			_Title = Properties.Resources.FolderBrowserDescription;
			return ret;
		}

		/// <summary>This callback function is registered to the FolderBrowser</summary>
		public int FolderBrowserCallBack(IntPtr hWnd, Shell32.BrowseCallbackMsg msg, IntPtr lp, IntPtr d)
		{
			// whenever the callback is called, show the title as status text
			Shell32.User32.SendMessage(hWnd, (int)Shell32.BrowseCmd.SETSTATUSTEXT, 1, _Title);
			return 0;
		}    //CallBackProc

		/// <summary>Initializes the folder browser dialog object</summary>
		private void Initialize(string title)
		{
			_Title = title;
			_SelectedPath = null;
		}

		// Private class vars
		private string _Title;
		private string _SelectedPath;

		/// <summary>Gets the selected folder</summary>
		public string SelectedPath
		{
			get { return _SelectedPath; }
		}
	} // class FolderBrowser
}
