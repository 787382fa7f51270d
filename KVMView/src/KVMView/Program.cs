/*
 * Starts the KVM viewer either as a Windows Forms window or, when command-line parsing reports no
 * window session and redirection is enabled in settings, as a console run that loads credentials,
 * configures WinRM and runs the WsmanConfig steps in order before exiting. Program settings must
 * load first; if they don't, or neither branch applies, Main simply returns.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;
using EldaLio.VNCViewerControl;
using Torritix.AMTPlugin.Utils;
using Torritix.AMTPlugin.Utils.Logging;
using Torritix.AMTPlugin.Utils.SettingsIO;
using KVMView.Properties;

namespace KVMView
{
    internal static class Program
    {
        /// <summary>
        /// Entry point
        /// </summary>
        [STAThread]
        private static void Main()
        {
            Log.write(LogLevel.Debug, "KVMVUE-MAN1: Entering ");
            if (!SettingsIO.loadProgramSettings())
            {
                return;
            }

            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            // Cleared on the console path so errors there are only logged, never shown in a
            // dialog.
            var showErrorBox = true;
            try
            {
                if (KVMSettings.ParseCommandLine())
                {
                    // Run as windows application
                    Application.Run(new RemoteSessionForm());
                }
                else if (Settings.Default.EnableRedirection)
                {
                    // Run as console application
                    showErrorBox = false;
                    KVMSettings.LoadCredentials();
                    var config = new WsmanConfig();
                    config.ResolveDNS();
                    KVMSettings.ConfigWinRm();
                    config.CreateSession();
                    config.EnableKVM();
                    // Exits with the current exit code, which stays 0 unless something set it.
                    Environment.Exit(Environment.ExitCode);
                }
            }
            catch (Exception ex)
            {
                if (showErrorBox)
                {
                    MessageBox.Show(ex.Message, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }

                Log.write(LogLevel.Debug, "KVMVUE-MAN1: Exception: " + ex.Message);
                // An error from either path ends the process with exit code 1.
                Environment.Exit(1);
            }
        }
    }
}
