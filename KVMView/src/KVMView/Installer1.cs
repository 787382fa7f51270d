/*
 * Runs as a custom action of a .NET setup package. On install it can set a machine-wide
 * environment variable to the install folder, change a Restricted PowerShell execution policy to
 * AllSigned, and configure WinRM; on uninstall it clears that variable. Each step runs only when
 * its switch ("env", "ps", "winrm") appears in the installer context parameters. The PowerShell
 * step reaches the registry through the raw advapi32 calls declared below.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Configuration.Install;
using System.Runtime.InteropServices;
using System.Text;
using Torritix.AMTPlugin.Utils;
using Torritix.AMTPlugin.Utils.Logging;
using System.IO;

namespace KVMView
{
    /// <summary>
    /// RunInstaller(true) lets InstallUtil and setup custom actions find and run this installer.
    /// </summary>
    [RunInstaller(true)]
    public class Installer1 : Installer
    {
        private IContainer components;

        #region Interop
        /// <summary>
        /// Returns zero on success and hands back a key handle, which must later be released with
        /// RegCloseKey.
        /// </summary>
        [DllImport("advapi32.dll", CharSet = CharSet.Auto)]
        private static extern int RegOpenKeyEx(UIntPtr hKey, string subKey, int ulOptions, int samDesired, out UIntPtr hkResult);
        [DllImport("advapi32.dll", SetLastError = true)]
        extern static int RegCloseKey(UIntPtr hKey);

        /// <summary>
        /// Declaring "RegQueryValueEx" function from the "advapi32.dll".
        /// </summary>
        [DllImport("advapi32.dll", SetLastError = true, CharSet = CharSet.Unicode)]
        private static extern int RegQueryValueEx(UIntPtr hKey, string lpValueName, int lpReserved, out uint lpType, StringBuilder lpData, ref uint lpcbData);

        /// <summary>
        /// Both strings are marshalled as ANSI, and cbData is the byte count of lpData including
        /// its terminating zero.
        /// </summary>
        [DllImport("advapi32.dll", SetLastError = true)]
        static extern int RegSetValueEx(
            UIntPtr hKey, 
            [MarshalAs(UnmanagedType.LPStr)] string lpValueName, 
            int Reserved, 
            uint dwType, 
            [MarshalAs(UnmanagedType.LPStr)] string lpData, 
            int cbData); 
        #endregion Interop

        public Installer1()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Method for installation.
        /// </summary>
        /// <param name="stateSaver"></param>
        public override void Install(IDictionary stateSaver)
        {
            base.Install(stateSaver);

            //Environment Variable
            if (Context.Parameters.ContainsKey("env"))
            {
                // The "env" parameter gives the name of the variable, not its value.
                string envName = Context.Parameters["env"].ToString();
                string envValue = String.Empty;
                if (Context.Parameters.ContainsKey("assemblypath"))
                {
                    // assemblypath is the full path of the installed assembly, so the variable
                    // gets its folder; a path ending in \KVMView\KVMView.exe yields the folder
                    // ending in \KVMView. Without assemblypath the variable is not set at all.
                    envValue = Path.GetDirectoryName(Context.Parameters["assemblypath"]);
                    Environment.SetEnvironmentVariable(envName, envValue, EnvironmentVariableTarget.Machine);
                }
            }

            //Powershell ExecutionPolicy
            if (Context.Parameters.ContainsKey("ps"))
            {
                // 0x80000002 is the predefined HKEY_LOCAL_MACHINE handle.
                UIntPtr hKey = new UIntPtr(0x80000002);
                UIntPtr phkResult = UIntPtr.Zero;

                // 0x103 asks for query and set-value access (0x1 | 0x2) plus KEY_WOW64_64KEY
                // (0x100), so this pass works on the 64-bit registry view.
                int r = RegOpenKeyEx(hKey, "Software\\Microsoft\\PowerShell\\1\\ShellIds\\Microsoft.PowerShell", 0, 0x00000103, out phkResult);

                if (r == 0)
                {
                    uint ui32 = 0;
                    // capacity carries the buffer size in and the length actually read back out.
                    StringBuilder retval = new StringBuilder(256);
                    uint capacity = (uint)retval.Capacity;

                    r = RegQueryValueEx(phkResult, "ExecutionPolicy", 0, out ui32, retval, ref capacity);
                    // The comparison ignores case, so "Restricted" matches; any other policy, or a
                    // read that leaves the buffer empty, is left unchanged.
                    if (String.Compare(retval.ToString(), "restricted", true) == 0)
                    {
                        // Type 1 is REG_SZ; the value is written as an ANSI string with length 10,
                        // the character count of "AllSigned" plus its terminating zero.
                        r = RegSetValueEx(phkResult, "ExecutionPolicy", 0, 1, "AllSigned", "AllSigned".Length + 1);
                    }
                    // The handle is closed whether or not the value was rewritten.
                    RegCloseKey(phkResult);
                }

                // Same steps again with 0x203, where 0x200 is KEY_WOW64_32KEY, so the 32-bit
                // registry view gets the same change.
                r = RegOpenKeyEx(hKey, "Software\\Microsoft\\PowerShell\\1\\ShellIds\\Microsoft.PowerShell", 0, 0x00000203, out phkResult);

                if (r == 0)
                {
                    uint ui32 = 0;
                    StringBuilder retval = new StringBuilder(256);
                    uint capacity = (uint)retval.Capacity;

                    r = RegQueryValueEx(phkResult, "ExecutionPolicy", 0, out ui32, retval, ref capacity);
                    if (String.Compare(retval.ToString(), "restricted", true) == 0)
                    {
                        r = RegSetValueEx(phkResult, "ExecutionPolicy", 0, 1, "AllSigned", "AllSigned".Length + 1);
                    }
                    RegCloseKey(phkResult);
                }
            }

            //WinRM
            if (Context.Parameters.ContainsKey("winrm"))
            {
                try
                {
                    // A WinRM failure is logged at debug level and swallowed, so it never aborts
                    // the installation.
                    KVMSettings.ConfigWinRm();
                }
                catch (Exception e)
                {
                    Log.write(LogLevel.Debug, e, "KVMVUE-INS1: ");
                }
            }
        }

        /// <summary>
        /// Method for uninstallation.
        /// </summary>
        /// <param name="stateSaver"></param>
        public override void Uninstall(IDictionary stateSaver)
        {
            try
            {
                //Environment Variable
                if (Context.Parameters.ContainsKey("env"))
                {
                    string envName = Context.Parameters["env"];
                    if (envName != null)
                    {
                        // Setting a machine variable to an empty string removes it.
                        Environment.SetEnvironmentVariable(envName, String.Empty, EnvironmentVariableTarget.Machine);
                    }
                }
            }   
            catch (Exception e)
            {
                // Any failure is logged and swallowed so uninstallation carries on.
                Log.write(LogLevel.Debug, e, "KVMVUE-UNS1: ");
            }
        }

        protected override void Dispose(bool disposing)
        {
            // Only the container made in InitializeComponent is disposed here, and only on
            // explicit disposal.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new Container();
        }
    }
}
