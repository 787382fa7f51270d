using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Shapes;
using Torritix.SccmPlugin.AMTPlugin.Utils.Logging;
using Torritix.SccmPlugin.AMTPlugin.Presentation.ViewModels;
using System.Diagnostics;
using System.Windows.Forms;
using Torritix.SccmPlugin.AMTPlugin.Presentation.UserControls.Common;
using Torritix.SccmPlugin.AMTPlugin.Presentation.Properties;
using Torritix.SccmPlugin.AMTPlugin.Utils.SettingsIO;

namespace Torritix.SccmPlugin.AMTPlugin.Presentation.UserControls.Screens
{
    /// <summary>
    /// Interaction logic for LogLevel.xaml
    /// </summary>
    public partial class LogLevelScreen : System.Windows.Controls.UserControl, IValidatePage
    {
        private MainWindow win;

        public LogLevelScreen()
        {
            InitializeComponent();
            win = (MainWindow)System.Windows.Application.Current.MainWindow;
            Loaded += new RoutedEventHandler(LogLevel_Loaded);
        }
       
        /// <summary>
        /// Gets the view model typecast to the LogLevelModel
        /// </summary>
        /// <returns>LogLevelModel or null of the cast fails</returns>
        private LogLevelModel GetViewModel()
        {
            return win.ViewModel as LogLevelModel;
        }

        /// <summary>
        /// Determine if the page is valid.
        /// </summary>
        /// <returns>True if valid, false otherwise</returns>
        private Boolean ValidatePage()
        {
            Boolean valid = true;

            // Validate the logging folder path is specified
            if (txtLoc.Text.Trim().Length == 0)
            {
                valid = false;
                ((MainWindow)App.Current.MainWindow).ShowMessageBox(Settings.Default.Err_NoLoc, true, txtLoc);
            }


            return valid;
        }

        void LogLevel_Loaded(object sender, RoutedEventArgs e)
        {
            LogLevelModel m = GetViewModel();
            if (null == m)
            {
                Log.write( Torritix.SccmPlugin.AMTPlugin.Utils.LogLevel.ERROR, "Invalid model in LogLevel_Loaded" );
                return;
            }
            this.DataContext = m;
        }

        /// <summary>
        /// Interface implementation for pages in the view.
        /// </summary>
        /// <returns>True/False depending on complete and valid.</returns>
        public Boolean Validate()
        {
            if (ValidatePage())
            {
                LogLevelModel m = GetViewModel();
                m.Save();
                App.Instance.ShowWindowAlert("localPreferenceSaved", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                // MainView append(Saved).
                win.uiMainView.SetStatus(win.GetResource("localPreferenceSaved"));

                return true;
            }

            return false;           
        }

        private void btnBrowse_Click(object sender, RoutedEventArgs e)
        {
            LogLevelModel m = GetViewModel();
            String str = System.IO.Path.HasExtension(m.LogLocation) ? m.LogLocation : (m.LogLocation + System.IO.Path.DirectorySeparatorChar);
            str = System.IO.Path.GetDirectoryName(str);


            using (FolderBrowserDialog fb = new FolderBrowserDialog())
            {
                fb.RootFolder = System.Environment.SpecialFolder.MyComputer;
                fb.SelectedPath = str;
                DialogResult fbResult = fb.ShowDialog();
                if (DialogResult.OK == fbResult)
                    m.LogLocation = fb.SelectedPath;
            }
        }

        private void cbLogLevel_SelectionChanged(object sender, RoutedEventArgs e)
        {
            // This was a request from the client so that when the user picks a combo box item
            // with the keyboard, the keyboard focus always goes to the next DOM element
            Keyboard.Focus(this.txtLoc); 
        }

        private void btnOpen_Click(object sender, RoutedEventArgs e)
        {
            // The log directory may not exist yet when the open/view log folder button is hit,
            // so make sure it is there first.
            Boolean isDirectoryExists = Log.AssureLogDirectoryExists();
            
            if(false == isDirectoryExists)
                return;

            LogLevelModel m = GetViewModel();


            bool isRooted = System.IO.Path.IsPathRooted(m.LogLocation);
            String directory = String.Empty;
            if (isRooted)
                directory = m.LogLocation;
            else
            {
                String exePath = SettingsHelper.GetExecutionPath();
                if (!System.IO.Path.IsPathRooted(exePath))
                    exePath = System.IO.Directory.GetCurrentDirectory();

                directory = System.IO.Path.Combine(exePath, m.LogLocation);
            }

            if (System.IO.Directory.Exists(directory))
            {
                using (Process process = new Process())
                {
                    ProcessStartInfo startInfo = new ProcessStartInfo();

                    startInfo.FileName = "explorer.exe";
                    startInfo.Arguments = directory;
                    startInfo.CreateNoWindow = false;
                    startInfo.UseShellExecute = false;
                    startInfo.Verb = "runas";

                    process.StartInfo = startInfo;
                    process.Start();

                }
            }
        }
    }
}
