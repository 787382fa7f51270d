/*
 * Lets the user pick a log level and a log folder bound to the main window's LogLevelModel, browse
 * for a folder, and open the resolved log folder in Explorer. Validate checks that a location was
 * entered, then saves the model and reports success through an alert and the status bar. Every
 * handler reads the model through GetViewModel, so each one relies on the window still holding a
 * LogLevelModel.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Torritix.AMTPlugin.Presentation.UserControls.Common;
using Torritix.AMTPlugin.Presentation.ViewModels;
using Torritix.AMTPlugin.Utils.Logging;
using Torritix.AMTPlugin.Utils.SettingsIO;
using DialogResult = System.Windows.Forms.DialogResult;
using FolderBrowserDialog = System.Windows.Forms.FolderBrowserDialog;

namespace Torritix.AMTPlugin.Presentation.UserControls.Screens
{
    /// <summary>
    /// Interaction logic for LogLevel.xaml
    /// </summary>
    public partial class LogLevelScreen : UserControl, IValidatePage
    {
        readonly MainWindow win;

        public LogLevelScreen()
        {
            InitializeComponent();
            win = (MainWindow)Application.Current.MainWindow;
            this.Loaded += LogLevel_Loaded;
        }

        private LogLevelModel GetViewModel()
        {
            return win.ViewModel as LogLevelModel;
        }

        /// <summary>
        /// Only emptiness after trimming is checked; the text is not tested as a path.
        /// </summary>
        private bool ValidatePage()
        {
            var valid = true;
            // Check for empty log file location
            if (txtLoc.Text.Trim().Length == 0)
            {
                valid = false;
                ((MainWindow)Application.Current.MainWindow).ShowMessageBox(Properties.Settings.Default.Err_NoLoc, true, txtLoc);
            }
            return valid;
        }


        private void LogLevel_Loaded(object sender, RoutedEventArgs e)
        {
            var model = GetViewModel();
            
            if (model == null)
            {
                Log.write(Utils.LogLevel.ERROR, "GUI-LLL1: Invalid model");
                return;
            }
            this.DataContext = model;
        }

        /// <summary>
        /// Saving happens only after the page check passes, and the alert and status text follow
        /// Save.
        /// </summary>
        public bool Validate()
        {
            if (ValidatePage())
            {
                var m = GetViewModel();
                m.Save();
                App.Instance.ShowWindowAlert("localPreferenceSaved", MessageBoxButton.OK, MessageBoxImage.Information);
                win.uiMainView.SetStatus(win.GetResource("localPreferenceSaved"));
                return true;
            }
            return false;
        }

        private void btnBrowse_Click(object sender, RoutedEventArgs e)
        {
            var model = GetViewModel();
            var logPath = model.LogLocation;
            // Builds the dialog's starting folder. A location with no extension is treated as a
            // folder and given a trailing separator so that GetDirectoryName keeps it: "C:\Logs"
            // becomes "C:\Logs\" and then "C:\Logs". A location such as "C:\Logs\app.log" has an
            // extension and yields "C:\Logs".
            if (!Path.HasExtension(model.LogLocation))
                logPath = string.Format(@"{0}{1}", model.LogLocation, (Path.DirectorySeparatorChar));

            logPath = Path.GetDirectoryName(logPath);
            using (var dialog = new FolderBrowserDialog
            {
                RootFolder = Environment.SpecialFolder.MyComputer,
                SelectedPath = logPath
            })
            {
                DialogResult result = dialog.ShowDialog();
                if (DialogResult.OK == result)
                {
                    // Only a confirmed dialog changes the model, and it stores the chosen folder,
                    // not a file path.
                    model.LogLocation = dialog.SelectedPath;
                }
            }
        }

        private void cbLogLevel_SelectionChanged(object sender, RoutedEventArgs e)
        {
            // Moves keyboard focus to the location box after the level changes.
            Keyboard.Focus(txtLoc);
        }

        private void btnOpen_Click(object sender, RoutedEventArgs e)
        {
            // Nothing opens if the log directory cannot be ensured.
            if (!Log.AssureLogDirectoryExists())
                return;
            var model = GetViewModel();
            var pathRooted = Path.IsPathRooted(model.LogLocation);
            var logPath = string.Empty;
            if (pathRooted)
            {
                logPath = model.LogLocation;
            }
            else
            {
                // Relative locations are resolved against the execution path, so "Logs" under
                // "C:\App" gives "C:\App\Logs".
                var execPath = SettingsHelper.GetExecutionPath();
                // If the execPath is not rooted for some reason use current directory
                if (!Path.IsPathRooted(execPath))
                    execPath = Directory.GetCurrentDirectory();
                logPath = Path.Combine(execPath, model.LogLocation);
            }
            
            // A path that does not name an existing folder, such as a file path, is silently
            // ignored.
            if (Directory.Exists(logPath))
            {
                using (var proc = new Process())
                {
                    var startInfo = new ProcessStartInfo();
                    startInfo.FileName = "explorer.exe";
                    startInfo.Arguments = string.Format("\"{0}\"", logPath);
                    startInfo.CreateNoWindow = false;
                    startInfo.UseShellExecute = false;
                    startInfo.Verb = "runas";
                    proc.StartInfo = startInfo;
                    proc.Start();
                }
            }
        }
    }
}
