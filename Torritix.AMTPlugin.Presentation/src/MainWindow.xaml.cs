/*
 * Runs the application's main window. The constructor loads program settings and sets the working
 * directory. On first run it configures the data store, through a dialog for SQL Server or as a
 * local SqlCE file otherwise. It then restores the saved window state and size, and size changes
 * made after loading are saved again. While a task is being edited, EndUpdateTaskIfEditing ends
 * its update when the window closes. The remaining members show message boxes, open the help
 * address and list client systems, either from the facade or from a built-in list chosen by a
 * program setting.
 */
using Torritix.AMTPlugin.Business.Repository;
using Torritix.AMTPlugin.Data.Tasks;
using Torritix.AMTPlugin.Utils.SettingsIO;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using ControlLibrary.Controls.Dialog;
using Torritix.AMTPlugin.Presentation.ViewModels;
using Torritix.AMTPlugin.Presentation.Common;
using Torritix.AMTPlugin.Presentation.UserControls.Screens;
using Torritix.AMTPlugin.Utils;
using Torritix.AMTPlugin.Utils.Logging;
using System.IO;
using ControlLibrary.Controls;


namespace Torritix.AMTPlugin.Presentation
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Torritix_Window
    {
        /// <summary>
        /// Guards MainWindow_SizeChanged so that size events raised before the Loaded event are not
        /// written to the settings.
        /// </summary>
        private bool _loaded = false;
        private List<NavHistoryItem> NavHistory = new List<NavHistoryItem>();
        /// <summary>
        /// Evaluated once, when the class is initialized, before any constructor runs. A setting
        /// value of 1 makes Clients return the built-in list, and any other number makes it use the
        /// facade.
        /// </summary>
        private static bool useStaticSystemList = Convert.ToInt32(SettingsIO.readProgramSetting("TempUseStaticSystemList")) == 1;

        #region  Settings and External Stuff


        /// <summary>
        /// EndUpdateTaskIfEditing reads this together with TaskForEdit. TaskForEdit must be set
        /// whenever this is true.
        /// </summary>
        public bool TaskEditMode
        {
            get;
            set;
        }

        public Task TaskForEdit
        {
            get;
            set;
        }

        /// <summary>
        /// Set to a new DataStorageModel when the first-run configuration dialog is shown.
        /// </summary>
        public BaseViewModel ViewModel
        {
            get;
            set;
        }

        /// <summary>
        /// Builds a new list on each read, so every caller gets its own list and each read queries
        /// again.
        /// </summary>
        public List<SccmSystem> Clients
        {
            get
            {
                if (useStaticSystemList)
                {
                    var staticSystemList = new List<SccmSystem>();

                    string strGUID = string.Empty;
                    staticSystemList.Add(new SccmSystem("192.168.0.1", strGUID, "Latitude E6510", "19216801", "Windows 7"));
                    staticSystemList.Add(new SccmSystem("192.168.0.2", strGUID, "Latitude E6400", "19216802", "Windows 7"));
                    staticSystemList.Add(new SccmSystem("192.168.0.3", strGUID, "Optiplex 980", "19216803", "Windows XP"));
                    staticSystemList.Add(new SccmSystem("192.168.0.4", strGUID, "Optiplex 980", "19216804", "Windows XP"));
                    staticSystemList.Add(new SccmSystem("192.168.0.5", strGUID, "Optiplex 980", "19216805", "Microsoft Windows NT Workstation 6.1"));
                    staticSystemList.Add(new SccmSystem("192.168.0.6", strGUID, "Optiplex 980", "19216806", "Microsoft Windows NT Workstation 6.1"));
                    staticSystemList.Add(new SccmSystem("192.168.0.7", strGUID, "Adamo XPS", "19216807", "Windows ME"));
                    staticSystemList.Add(new SccmSystem("192.168.0.8", strGUID, "Adamo XPS", "19216808", "Windows 8"));
                    staticSystemList.Add(new SccmSystem("192.168.0.9", strGUID, "XPS Studio 16", "19216809", "Windows 8"));

                    return staticSystemList;
                }
                else
                {
                    // Copies the facade's results into a new list.
                    var systemsList = SccmSystemFacade.GetSccmSystems();
                    return systemsList.ToList<SccmSystem>();
                }
            }
        }


        public MainWindow()
        {
            InitializeComponent();

            // These handlers are attached before the design-mode check, so they exist in the
            // designer as well.
            this.Loaded += new RoutedEventHandler(MainWindow_Loaded);
            this.KeyDown += new System.Windows.Input.KeyEventHandler(MainWindow_KeyDown);

            // Closing the window ends any open task update, so the task is not left marked as
            // being edited.
            this.Closing += (sender, e) => { EndUpdateTaskIfEditing(); };

            // In the designer the constructor stops here. No settings, working directory or
            // database setup run.
            if ((bool)DesignerProperties.IsInDesignModeProperty.GetMetadata(typeof(DependencyObject)).DefaultValue)
            {
                return;
            }

            var apath = App.ExeDirectory;
            // Relative file paths used later resolve against the executable's folder.
            Directory.SetCurrentDirectory(App.ExeDirectory);

            // Lets the whole window show a wait cursor while the application reports that it is
            // working.
            App.Instance.WorkingStateChanged += OnApplicationIsWorkingChanged;

            // Read settings files.
            if (SettingsIO.loadProgramSettings() == false)
            {
                System.Windows.MessageBox.Show(Properties.Settings.Default.Err_ProgramSettings, Properties.Settings.Default.Err_CriticalErrorCaption, MessageBoxButton.OK, MessageBoxImage.Stop);
                // Shutdown does not stop this constructor, so it returns here and the steps below
                // do not run after a settings failure.
                System.Windows.Application.Current.Shutdown();
                return;
            }

            // An empty connection string means no data store has been set up yet, which is treated
            // as the first run.
            var repositoryConnectionString = SettingsHelper.GetDatabaseConnectionString();
            if (repositoryConnectionString.Length == 0)
            {
                // The data source type is copied from the registry into the program settings
                // before it is checked below.
                SettingsHelper.GetDataSourcefromRegistryKeyandSetProgramSettings();
                if (SettingsHelper.GetDataSourceType() == DataSourceType.SqlServer)
                {
                    // Already configured... UC read settings file and present them in screen.
                    if (!ConfigureFirstRunDatabaseAndPasswords())
                    {
                        // Exit
                        System.Windows.Application.Current.Shutdown();
                    }
                }
                else
                {
                    // Any source other than SqlServer is set up as a local SqlCE file with no
                    // dialog shown.
                    var model = new DataStorageModel(false);
                    model.setSqlCEConnection(Properties.Settings.Default.SqlCESourceFileName, false);
                }
            }


            // The saved state is compared as text with the enum name. Any other value restores
            // Normal with the saved height and width.
            if (SettingsHelper.GetWindowState() == WindowState.Maximized.ToString())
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

        /// <summary>
        /// When Data is true, a wait cursor overrides every control. When it is false, the override
        /// is cleared and controls show their own cursors again.
        /// </summary>
        void OnApplicationIsWorkingChanged(object sender, EventArgs<bool> e)
        {
            if (e.Data == true)
            {
                System.Windows.Input.Mouse.OverrideCursor = System.Windows.Input.Cursors.Wait;
            }
            else
            {
                System.Windows.Input.Mouse.OverrideCursor = null;
            }
        }

        private void MainWindow_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            EndUpdateTaskIfEditing();
        }

        /// <summary>
        /// Does nothing unless TaskEditMode is set. Otherwise it passes false with TaskForEdit's id
        /// and clears the flag, so a second call does nothing.
        /// </summary>
        public void EndUpdateTaskIfEditing()
        {
            if (TaskEditMode == true)
            {
                TaskFacade.BeginOrEndUpdateTask(TaskForEdit.TaskID, false);
                TaskEditMode = false;
            }
        }

        /// <summary>
        /// Only Alt on its own counts. Key presses with Alt plus Ctrl or Shift are not handled
        /// here.
        /// </summary>
        private void MainWindow_KeyDown(object sender, KeyEventArgs e)
        {
            if (Keyboard.Modifiers == ModifierKeys.Alt)
            {
                // Marking the event handled keeps it from travelling further through event
                // routing.
                e.Handled = true;
            }
        }

        #endregion // End Settings and External Stuff

        private void MainWindow_Loaded(object sender, RoutedEventArgs e)
        {
            _loaded = true;
        }

        /// <summary>
        /// Normal stores the state, height and width, while Maximized stores only the state. This
        /// keeps the last normal size for the next start. A minimized window stores nothing.
        /// </summary>
        private void MainWindow_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            if (_loaded == true)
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
            return;
        }

        /// <summary>
        /// Shows the data storage screen in a modal dialog. The method returns true only when the
        /// dialog result is true. A null result, for example from closing the dialog, counts as
        /// false.
        /// </summary>
        private bool ConfigureFirstRunDatabaseAndPasswords()
        {
            // GetResource throws if the localInitialConfig key is not found in the resources.
            var pDialog = new DialogBox() { Title = GetResource("localInitialConfig"), EnableDoNotShowThisAgain = true, IconType = IconType.NONE };
            var ctrl = new UserControls.Screens.DataStorage();

            ViewModel = new DataStorageModel(false);

            pDialog.MainContent = ctrl;
            bool bRet = pDialog.ShowDialog().GetValueOrDefault();
            return bRet;
        }

        #region Navigation Functions

        public void AddNavHistory(UserControl userCtrl, string sCrumb)
        {
            return;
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

        /// <summary>
        /// Reads NextScreenAfterOkClicked. A string is passed to NavigateTo, and anything else is
        /// cast to Control and given keyboard focus. A value that is neither a string nor a Control
        /// throws InvalidCastException.
        /// </summary>
        private void AfterMessageBox()
        {
            if (NextScreenAfterOkClicked != null)
            {
                if (NextScreenAfterOkClicked.GetType().FullName == "System.String")
                {
                    NavigateTo(NextScreenAfterOkClicked.ToString());
                }
                else
                    Keyboard.Focus((Control)NextScreenAfterOkClicked);
            }
        }

        /// <summary>
        /// ShowMessageBox sets this just before AfterMessageBox reads it.
        /// </summary>
        public object NextScreenAfterOkClicked { get; set; }

        /// <summary>
        /// Opens the help address from the settings through LaunchURL.
        /// </summary>
        public static void LoadHelpFile()
        {
            LaunchURL(Properties.Settings.Default.HelpURL);
        }

        /// <summary>
        /// Starts a process for fileName. Any failure is logged under the GUI-LPG1 prefix rather
        /// than thrown.
        /// </summary>
        private static void LoadPDFFile(string fileName)
        {
            try
            {
                Process myProcess = new Process();
                myProcess.StartInfo.FileName = fileName;//launch the pdf document
                myProcess.Start();
            }
            catch (Exception exc)
            {
                Log.write(LogLevel.ERROR, exc.Message, "GUI-LPG1: ");
            }
        }

        /// <summary>
        /// A relative or malformed address throws in the Uri constructor and is logged under
        /// GUI-LUR1. Schemes other than http and https, such as file, are skipped without a
        /// message.
        /// </summary>
        private static void LaunchURL(string url)
        {
            try
            {
                // This should be some external link - so validate against http
                Uri uri = new Uri(url, UriKind.Absolute);
                if (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps)
                {
                    Process.Start(uri.AbsoluteUri);
                }
            }
            catch (Exception exc)
            {
                Log.write(LogLevel.ERROR, exc.Message, "GUI-LUR1:");
            }
        }

        private void Torritix_Window_HelpClicked(object sender, EventArgs e)
        {
            LoadHelpFile();
        }

        public int CallbackCounter = 2;
        public bool ExportCertificateHashOpened = false;
        public bool CheckCallBack = false;
        public UserControl ctlEnterResponse;
        public UserControl ctlMainView;
        public UserControl ctlExportCertificateHash;
        public UserControl ctlExportCertificateHashContainer;
        public UserControl ctlGenerateCertificate;


        /// <summary>
        /// Each overload fills in defaults and ends in the five-argument version. The defaults are
        /// no second line, no next screen, and an azure border, or an orange one for warnings.
        /// </summary>
        public void ShowMessageBox(string msg1)
        {
            ShowMessageBox(msg1, string.Empty, false, null);
        }

        public void ShowMessageBox(string msg1, string msg2)
        {
            ShowMessageBox(msg1, msg2, false, null);
        }

        public void ShowMessageBox(string msg1, bool showOkButton)
        {
            ShowMessageBox(msg1, string.Empty, showOkButton, null);
        }
        public void ShowWarningMessageBox(string msg1, bool showOkButton)
        {
            // Warnings get an orange-to-orange-red gradient at 90 degrees.
            Brush borderBrush = new LinearGradientBrush(Colors.Orange, Colors.OrangeRed, 90);
            ShowMessageBox(msg1, string.Empty, showOkButton, null, borderBrush);
        }
        public void ShowMessageBox(string msg1, string msg2, bool showOkButton)
        {
            ShowMessageBox(msg1, msg2, showOkButton, null);
        }

        public void ShowMessageBox(string msg1, bool showOkButton, object nextScreen)
        {
            ShowMessageBox(msg1, string.Empty, showOkButton, nextScreen);
        }

        public void ShowMessageBox(string msg1, string msg2, bool showOkButton, object nextScreen)
        {
            ShowMessageBox(msg1, msg2, showOkButton, nextScreen, Brushes.Azure);
        }

        /// <summary>
        /// showOkButton and borderBrush are not used here; msg2, when given, shows below msg1.
        /// </summary>
        public void ShowMessageBox(string msg1, string msg2, bool showOkButton, object nextScreen, Brush borderBrush)
        {
            
            // msg1 and msg2 are joined by a line break only when msg2 has text. For example,
            // ("Saved", "") shows just Saved.
            App.Instance.ShowWindowAlert(string.IsNullOrEmpty(msg2) ? msg1 : msg1 + Environment.NewLine + msg2, MessageBoxButton.OK);


            // The next screen is stored and handled only after the alert call returns. A null
            // value leaves focus and navigation unchanged.
            NextScreenAfterOkClicked = nextScreen;
            AfterMessageBox();


        }

        /// <summary>
        /// Returns true only when the user picks Yes. No, Cancel or closing the box give false.
        /// </summary>
        public bool showYesNoMessageBox(string messageBoxText, string caption, MessageBoxButton buttons, MessageBoxImage Icon)
        {

            MessageBoxResult rs = Torritix_MessageBox.Show(messageBoxText, caption, buttons, MessageBoxImage.Exclamation);
            if (rs.ToString() == MessageBoxResult.Yes.ToString())
            {
                return true;

            }
            return false;

        }
        /// <summary>
        /// FindResource throws if no resource has this key. The resource's ToString text is
        /// returned.
        /// </summary>
        public string GetResource(string key)
        {
            return FindResource(key).ToString();
        }
    }

    /// <summary>
    /// Pairs a breadcrumb text with the user control shown for it.
    /// </summary>
    public class NavHistoryItem
    {
        public string BreadcrumbText { get; set; }
        public System.Windows.Controls.UserControl ContentCtrl { get; set; }
    }
}
