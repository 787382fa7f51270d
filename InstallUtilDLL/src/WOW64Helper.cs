using System;
using System.Runtime.InteropServices;

namespace InstallUtilDLL
{
    /// <summary>
    /// Turns the WOW64 file system redirection of the calling thread off and on again,
    /// so that 32 bit code reaches the 64 bit locations.
    /// </summary>
    class WOW64Helper
    {
        [DllImport("kernel32.dll", SetLastError = true)]
        public static extern bool Wow64DisableWow64FsRedirection(ref IntPtr oldValue);

        [DllImport("kernel32.dll", SetLastError = true)]
        public static extern bool Wow64RevertWow64FsRedirection(IntPtr oldValue);
    }
}
