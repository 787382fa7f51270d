using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Torritix.SccmPlugin.AMTPlugin.Business.Repository;
using Torritix.SccmPlugin.AMTPlugin.Data.Tasks;
using System.Windows.Input;
using Torritix.SccmPlugin.AMTPlugin.Presentation.Common;
using Torritix.SccmPlugin.AMTPlugin.Presentation.UserControls.Screens;
using Torritix.SccmPlugin.AMTPlugin.Utils;
using System.IO;
using ControlLibrary.Controls;
using ControlLibrary.Controls.Dialog;
using Torritix.SccmPlugin.AMTPlugin.Utils.SettingsIO;
using System.Windows.Media;
using ControlLibrary.Controls.BasicControls;
using System.Windows.Documents;
using System.Windows.Controls.Primitives;
using System.Diagnostics;
using Torritix.SccmPlugin.AMTPlugin.Presentation.ViewModels;

namespace Torritix.SccmPlugin.AMTPlugin.Presentation
{
    // Interaction logic for MainWindow.xaml

    public partial class MainWindow : Torritix_Window
    {
        bool _loaded = false;

        private void Torritix_Window_HelpClicked(object sender, EventArgs e)
        {
            LoadHelpFile();
        }

        public bool TaskEditMode { get; set; }
        public Task TaskForEdit { get; set; }
        public BaseViewModel ViewModel { get; set; }

        private static bool useStaticSystemList = Convert.ToInt32(SettingsIO.readProgramSetting("TempUseStaticSystemList")) == 1;

        public List<SccmSystem> Clients
        {
            get
            {
                if (useStaticSystemList)
                {
                    var clients = new List<SccmSystem>();
                    var sccmClientId = string.Empty;
                    clients.Add(new SccmSystem("192.168.0.1", sccmClientId, "Latitude E6510", "19216801", "Windows 7"));
                    clients.Add(new SccmSystem("192.168.0.2", sccmClientId, "Latitude E6400", "19216802", "Windows 7"));
                    clients.Add(new SccmSystem("192.168.0.3", sccmClientId, "Optiplex 980", "19216803", "Windows XP"));
                    clients.Add(new SccmSystem("192.168.0.4", sccmClientId, "Optiplex 980", "19216804", "Windows XP"));
                    clients.Add(new SccmSystem("192.168.0.5", sccmClientId, "Optiplex 980", "19216805", "Microsoft Windows NT Workstation 6.1"));
                    clients.Add(new SccmSystem("192.168.0.6", sccmClientId, "Optiplex 980", "19216806", "Microsoft Windows NT Workstation 6.1"));
                    clients.Add(new SccmSystem("192.168.0.7", sccmClientId, "Adamo XPS", "19216807", "Windows ME"));
                    clients.Add(new SccmSystem("192.168.0.8", sccmClientId, "Adamo XPS", "19216808", "Windows 8"));
                    clients.Add(new SccmSystem("192.168.0.9", sccmClientId, "XPS Studio 16", "19216809", "Windows 8"));
                    return clients;
                }
                else
                {
                    var clients = SccmSystemFacade.GetSccmSystems();
                    return clients.ToList();
                }
                
            }
        }

        public object NextScreenAfterOkClicked { get; set; }

        private List<NavHistoryItem> NavHistory = new List<NavHistoryItem>();

        public MainWindow()
        {            
            InitializeComponent();
            Loaded += MainWindow_Loaded;
            this.KeyDown += MainWindow_KeyDown;
            Closing += MainWindow_Closing;                       

            if ((bool)System.ComponentModel.DesignerProperties.IsInDesignModeProperty.GetMetadata(typeof(DependencyObject)).DefaultValue)
            {
                return;
            }

            var cwd = App.ExeDirectory;
            Directory.SetCurrentDirectory(App.ExeDirectory);
            App.Instance.WorkingStateChanged += OnApplicationIsWorkingChanged;

            if (!SettingsIO.loadProgramSettings())
            {
                MessageBox.Show(Presentation.Properties.Settings.Default.Err_ProgramSettings, Presentation.Properties.Settings.Default.Err_CriticalErrorCaption, MessageBoxButton.OK, MessageBoxImage.Stop);
                Application.Current.Shutdown();
                return;
            }

            var connectionString = SettingsHelper.GetDatabaseConnectionString();
            if (connectionString.Length == 0)
            {
                if (!ConfigureFirstRunDatabaseAndPasswords())
                {
                    Application.Current.Shutdown();
                    return;
                }                                
            }
            if(SettingsHelper.GetWindowState() == WindowState.Maximized.ToString())
            {
                this.WindowState = WindowState.Maximized;
            }
            else
            {
                this.WindowState = WindowState.Normal;
                this.Height = SettingsHelper.GetWindowHeight();
                this.Width = SettingsHelper.GetWindowWidth();
            }

        }
        void OnApplicationIsWorkingChanged(object sender, EventArgs<bool> e)
        {
            if (e.Data)
            {
                Mouse.OverrideCursor = Cursors.Wait;
            }
            else
            {
                Mouse.OverrideCursor = null; //Returns the default cursor
            }
        }

        private void MainWindow_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            EndUpdateTaskIfEditing();
        }
        public void EndUpdateTaskIfEditing()
        {
            if (TaskEditMode)
            {
                TaskFacade.BeginOrEndUpdateTask(TaskForEdit.TaskID, false);
                TaskEditMode = false;
            }
        }

        private void MainWindow_KeyDown(object sender, KeyEventArgs e)
        {
            if (Keyboard.Modifiers == ModifierKeys.Alt)
                e.Handled = true;
        }

        void MainWindow_Loaded(object sender, RoutedEventArgs e)
        {
            _loaded = true;
          
        }

        private void MainWindow_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            if (_loaded)
            {
                if (this.WindowState == WindowState.Normal)
                {
                    SettingsHelper.SetWindowState(this.WindowState.ToString());
                    SettingsHelper.SetWindowHeight(this.Height);
                    SettingsHelper.SetWindowWidth(this.Width);
                }
                else if (this.WindowState == WindowState.Maximized)
                {
                    SettingsHelper.SetWindowState(this.WindowState.ToString());
                }
            }
        }
        
        public void LoadMainContent(UserControl userCtrl)
        {
        }

        #region Dialogs
        private bool ConfigureFirstRunDatabaseAndPasswords()
        {            
            var dbBox = new DialogBox();
            dbBox.Title = GetResource("localInitialConfig");
            dbBox.EnableDoNotShowThisAgain = true;
            dbBox.IconType = IconType.None;
            dbBox.MainContent = new UserControls.Screens.DataStorage();

            var db = new ViewModels.DataStorageModel(false);
            ViewModel = db;            

            return dbBox.ShowDialog().GetValueOrDefault();
        }

        #endregion

        #region Navigation

        public void AddNavHistory(UserControl userCtrl, string sCrumb)
        {
        }

        public void ClearNavHistory()
        {
        }

        public bool NavigateTo(string sCrumb)
        {
            return false;
        }

        public bool NavigateTo(string sCrumb, bool bClearHistoryInFront)
        {
            return false;
        }

        #endregion
        
        private void AfterMessageBox()
        {
            if (NextScreenAfterOkClicked != null)
            {
                if (NextScreenAfterOkClicked.GetType().FullName == "System.String")
                    NavigateTo(NextScreenAfterOkClicked.ToString());
                else
                    Keyboard.Focus((Control)NextScreenAfterOkClicked);
            }
        }
      
        public static void LoadHelpFile()
        {
            string url = Presentation.Properties.Settings.Default.HelpURL;

            LaunchURL(url);
        }

        private static void LoadPDFFile(string fileName)
        {
            try
            {
                var process = new Process
                {
                    StartInfo = { FileName = fileName },
                };
                process.Start();
            }
            catch (Exception e)
            {
                Utils.Logging.Log.write(Utils.LogLevel.Error, e);
            }
        }

        private static void LaunchURL(string url)
        {
            try
            {
                System.Diagnostics.Process.Start(url);
            }
            catch (Exception e)
            {
                Utils.Logging.Log.write(Utils.LogLevel.Error, e);
            }
        }

        /// <summary>
        /// Displays a message box to the client.
        /// </summary>
        /// <param name="msg1">String message1</param>
        public void ShowMessageBox(string msg1)
        {
            ShowMessageBox(msg1, string.Empty, false, null);
        }

        /// <summary>
        /// Displays a message box with two lines of text to the client.
        /// </summary>
        /// <param name="msg1">String message1</param>
        /// <param name="msg2">String message2</param>
        public void ShowMessageBox(string msg1, string msg2)
        {
            ShowMessageBox(msg1, msg2, false, null);
        }

        /// <summary>
        /// Displays a message box with only one line of text to the client and OK button.
        /// </summary>
        /// <param name="msg1">String message1</param>
        /// <param name="showOkButton">Boolean - value True to show Ok button and value false to hide the button.</param>
        public void ShowMessageBox(string msg1, bool showOkButton)
        {
            ShowMessageBox(msg1, string.Empty, showOkButton, null);
        }

        public void ShowWarningMessageBox(string msg1, bool showOkButton)
        {
            Brush warningBrush = new LinearGradientBrush(Colors.Orange, Colors.OrangeRed, 90);
            ShowMessageBox(msg1, string.Empty, showOkButton, null, warningBrush);
        }

        /// <summary>
        /// Displays a message box with two lines of text, style and OK button.
        /// </summary>
        /// <param name="msg1">String message1</param>
        /// <param name="msg2">String message2</param>
        /// <param name="showOkButton">Boolean - value True to show Ok button and value false to hide the button.</param>
        public void ShowMessageBox(string msg1, string msg2, bool showOkButton)
        {
            ShowMessageBox(msg1, msg2, showOkButton, null);
        }

        /// <summary>
        /// Displays a message box with one line of text, button and autoscroll next screen.
        /// </summary>
        /// <param name="msg1">String message1</param>
        /// <param name="isFatal">Boolean - Value True to show ok button and value false to hide the button</param>
        /// <param name="focusedControl">String - If value type string it would scroll to the specified screen else it would automatically 
        /// focus on the screen passed as parameter to this method</param>
        public void ShowMessageBox(string msg1, bool isFatal, object focusedControl)
        {
            ShowMessageBox(msg1, string.Empty, isFatal, focusedControl);
        }

        /// <summary>
        /// Displays a message box with two lines of text, style,  button and autoscroll next screen.
        /// </summary>
        /// <param name="msg1">String message1</param>
        /// <param name="msg2">String message2</param>
        /// <param name="showOkButton">Boolean - value True to show Ok button and value false to hide the button.</param>
        /// <param name="nextScreen">String - If value type string it would scroll to the specified screen else it would automatically 
        /// focus on the screen passed as parameter to this method</param>
        public void ShowMessageBox(string msg1, string msg2, bool showOkButton, object nextScreen)
        {
            ShowMessageBox(msg1, msg2, showOkButton, nextScreen, Brushes.Azure);           
        }    

        public void ShowMessageBox(string msg1, string msg2, bool showOkButton, object nextScreen, Brush borderBrush)
        {
            App.Instance.ShowWindowAlert(string.IsNullOrEmpty(msg2) ? msg1 : msg1 + Environment.NewLine + msg2, MessageBoxButton.OK);

            NextScreenAfterOkClicked = nextScreen;
            AfterMessageBox();
        }

        #region Resource Utilities

        /// <summary>
        /// Intended to be invoked by data/view models to find a stored string resource value given a key.
        /// </summary>
        /// <param name="key">Appliction-scoped resource dictionary string key</param>
        /// <returns>Application resource string if exists</returns>
        public string GetResource(string key)
        {
            return FindResource(key).ToString();
        }

        #endregion
    }

    public class NavHistoryItem
    {
        public string BreadcrumbText { get; set; }
        public UserControl ContentCtrl { get; set; }

        public NavHistoryItem()
        {

        }
    }

}
