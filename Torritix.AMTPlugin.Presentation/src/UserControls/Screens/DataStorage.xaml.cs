/*
 * Code-behind for a settings screen that collects the SQL server and database, the SQL
 * credentials, the Windows management credentials and the management engine credentials, checks
 * them, and saves them through the DataStorageModel held in the main window's ViewModel. On Loaded
 * it clears every password box, binds the view model and sets DataStorageVisibility from the
 * "isSBS" program setting. Validate runs ValidateScreen, whose checks stop at the first failure
 * and show one message box pointing at the control at fault. It then copies the server, database
 * and password box contents into the view model before calling Save. The server and database lists
 * are refreshed through the view model, with App.Instance.IsWorking raised around each call.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Torritix.AMTPlugin.Business.Repository;
using Torritix.AMTPlugin.Data;
using Torritix.AMTPlugin.Presentation.Common;
using Torritix.AMTPlugin.Presentation.UserControls.Common;
using Torritix.AMTPlugin.Presentation.ViewModels;
using Torritix.AMTPlugin.Utils.SettingsIO;
using Forms = System.Windows.Forms;
using Torritix.AMTPlugin.Utils.Logging;

namespace Torritix.AMTPlugin.Presentation.UserControls.Screens
{
    public partial class DataStorage : IValidatePage
    {
        /// <summary>
        /// Taken once in the constructor and used by every handler to reach the view model, the
        /// message boxes and the status bar. The explicit cast throws InvalidCastException if the
        /// application's main window is not a MainWindow.
        /// </summary>
        private MainWindow win;
		
        /// <summary>
        /// Defaults to Collapsed, so anything bound to it stays hidden until the Loaded handler
        /// reads the program settings. It also stays hidden if loadProgramSettings returns false.
        /// </summary>
        public static readonly DependencyProperty DataStorageVisibilityProperty =
         DependencyProperty.Register("DataStorageVisibility", typeof(Visibility), typeof(DataStorage), new FrameworkPropertyMetadata(Visibility.Collapsed));
 
        public Visibility DataStorageVisibility
        {
            get { return (Visibility)GetValue(DataStorageVisibilityProperty); }
            set { SetValue(DataStorageVisibilityProperty, value); }
        }

        public bool isSBS
        {
            get;
            set;
        }

        public DataStorage()
        {
            InitializeComponent();
            win = (MainWindow)Application.Current.MainWindow;			
            this.Loaded += DataStorageLoaded;
        }

        /// <summary>
        /// Returns null when the main window's current ViewModel is not a DataStorageModel. The
        /// Loaded handler logs that case and stops.
        /// </summary>
        DataStorageModel GetViewModel()
        {
            return win.ViewModel as DataStorageModel;
        }

        private void DataStorageLoaded(object sender, RoutedEventArgs e)
        {
            DataStorageModel viewModel = GetViewModel();
            if (viewModel == null)
            {
                Log.write(Utils.LogLevel.ERROR, "GUI-DSL1: Invalid model");
                return;
            }
            // PasswordBox.Password is not a dependency property and cannot be data-bound. The
            // boxes are emptied on every load, and their contents are copied into the view model
            // by hand in Validate.
            pbPassword.Clear();
            pbMgmtEnginePassword.Clear();
            pbMgmtEnginePasswordConfirm.Clear();
            pbWindowsPassword.Clear();
            pbWindowsPasswordConfirm.Clear();
            DataContext = viewModel;

            if (SettingsIO.loadProgramSettings())
            {
                // A true "isSBS" setting hides the section. Any other stored value shows it.
                if ((bool)SettingsIO.readProgramSetting("isSBS"))
                {
                    DataStorageVisibility = Visibility.Collapsed;
                }
                else
                {
                    DataStorageVisibility = Visibility.Visible;
                }
            }
            
            e.Handled = true;
        }

        /// <summary>
        /// Setting DialogResult closes a window opened with ShowDialog. The window closes only when
        /// validation and saving both succeed.
        /// </summary>
        private void Save_Click(object sender, RoutedEventArgs e)
        {
            if (Validate())
            {
                Window window = Window.GetWindow(this);
                window.DialogResult = true;
            }
        }

        /// <summary>
        /// Returns true only when every screen check passes and viewModel.Save succeeds. A failed
        /// save shows the save error and returns false. A failed screen check returns false without
        /// a further message, because the check has already shown its own.
        /// </summary>
        public bool Validate()
        {
            if (ValidateScreen())
            {
                DataStorageModel viewModel = GetViewModel();
                // The view model receives these values only after validation. Save persists
                // whatever is on the view model at this point, so this copy must happen before it.
                viewModel.Server = SelectedServer();
                viewModel.Database = SelectedDatabase();
                viewModel.WindowsPassword = pbWindowsPassword.Password;
                viewModel.MgmtEnginePassword = pbMgmtEnginePassword.Password;
                viewModel.SQLPassword = pbPassword.Password;

                if (viewModel.Save())
                {
                    // The confirmation alert and status text appear only when CanCancel is true.
                    // Otherwise a successful save returns quietly.
                    if (viewModel.CanCancel)
                    {
                        
                        App.Instance.ShowWindowAlert("localPreferenceSaved", MessageBoxButton.OK, MessageBoxImage.Information);

                        win.uiMainView.SetStatus(win.GetResource("localPreferenceSaved"));
                    }
                    
                    return true;
                }
                
                win.ShowMessageBox(Properties.Settings.Default.Err_CouldNotSaveDBOrPasswords, true);
            }
          
            return false;
        }

        /// <summary>
        /// The SQL checks run only when the data source is not SqlCE and the model's SetDatabase is
        /// set. They go in this order: server, SQL credentials, database, then a live connection
        /// test. After them come the Windows domain, the Windows user and the Windows password
        /// match, then the management engine user and its password match. Each step runs only while
        /// isValid is still true, so at most one error message is shown per call.
        /// </summary>
        private bool ValidateScreen()
        {
            bool isValid = true;
            DataStorageModel viewModel = GetViewModel();

            if (SettingsHelper.GetDataSourceType() != Utils.DataSourceType.SqlCE && viewModel.SetDatabase)
            {
                if (!ValidateSqlServerSpecified())
                    isValid = false;

                if (isValid && !ValidateForDBPassword())
                    isValid = false;

                if (isValid && !ValidateSqlDatabaseSpecified())
                    isValid = false;

                if (isValid)
                {
                    // The live test reads the combo boxes and password box directly, because the
                    // view model's Server and Database are assigned only after ValidateScreen
                    // passes.
                    bool isConnectionValid = viewModel.CheckSQLServerAndDatabase(SelectedServer(), rbPassword.IsChecked.GetValueOrDefault(),
                                                              tbUsername.Text.Trim(), pbPassword.Password, SelectedDatabase());
                    if (!isConnectionValid)
                    {
                        win.ShowMessageBox(Properties.Settings.Default.Err_SQLServerDBNotFound, true, cbServers);
                        isValid = false;
                    }
                }
            }
            // The domain and user names are read from bound view model properties, while the
            // passwords come straight from the password boxes.
            if (isValid && viewModel.WindowsDomainName.Length == 0)
            {
                win.ShowMessageBox(Properties.Settings.Default.Err_WindowsMgmtDomain, true, tbWindowsDomain);
                isValid = false;
            }
            
            if (isValid && viewModel.WindowsUserName.Length == 0)
            {
                win.ShowMessageBox(Properties.Settings.Default.Err_WindowMgmtUsername, true, tbWindowsUsername);
                isValid = false;
            }
            
            if (isValid)
            {
                if (!XamlCodeBehindHelper.MatchPasswords(win, pbWindowsPassword, pbWindowsPasswordConfirm, 
                    Properties.Settings.Default.Err_WindowsMgmtPassword, Properties.Settings.Default.Err_PwdsNoMatch))
                    isValid = false;
            }

            if (isValid && viewModel.MgmtEngineUserName.Length == 0)
            {
                win.ShowMessageBox(Properties.Settings.Default.Err_MgmtEngineUsername, true, tbMgmtEngineUsername);
                isValid = false;
            }

            if (isValid)
            {
                if (!XamlCodeBehindHelper.MatchPasswords(win, pbMgmtEnginePassword, pbMgmtEnginePasswordConfirm, 
                    Properties.Settings.Default.Err_MgmtEnginePassword, Properties.Settings.Default.Err_PwdsNoMatch))
                    isValid = false;
            }
            return isValid;
        }

        /// <summary>
        /// Applies only when rbPassword (SQL authentication) is checked; otherwise it passes. The
        /// username is trimmed, so a name of only spaces counts as empty, but the password is not
        /// trimmed, so a password of spaces passes. The username is checked first, so only one
        /// message appears.
        /// </summary>
        public bool ValidateForDBPassword()
        {
            bool isValid = true;

            if (rbPassword.IsChecked.GetValueOrDefault())
            {
                if (tbUsername.Text.Trim().Length == 0)
                {
                    isValid = false;
                    win.ShowMessageBox(Properties.Settings.Default.Err_SQLUsername, true, tbUsername);
                }
                else if (pbPassword.Password.Length == 0)
                {
                    isValid = false;
                    win.ShowMessageBox(Properties.Settings.Default.Err_SQLPassword, true, pbPassword);
                }
            }

            return isValid;
        }

        /// <summary>
        /// SelectedServer trims typed text, so a server entry of only spaces fails here.
        /// </summary>
        public bool ValidateSqlServerSpecified()
        {
            bool isValid = true;
            string sqlServer = SelectedServer();

            if (sqlServer.Length == 0)
            {
                isValid = false;
                win.ShowMessageBox(Properties.Settings.Default.Err_SQLServer, true, cbServers);
            }

            return isValid;
        }

        public bool ValidateSqlDatabaseSpecified()
        {
            bool isValid = true;
            string sqlDb = SelectedDatabase();

            if (sqlDb.Length == 0)
            {
                isValid = false;
                win.ShowMessageBox(Properties.Settings.Default.Err_SQLDatabase, true, cbDatabases);
            }

            return isValid;
        }

        /// <summary>
        /// Index 0 enables the location box and browse button and moves keyboard focus to the box.
        /// Any other index clears the box and disables both controls.
        /// </summary>
        private void cbDataType_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (cbDataType.SelectedIndex == 0)
            {
                txtLoc.IsEnabled = true;
                btnBrowse.IsEnabled = true;
                Keyboard.Focus(txtLoc);
            }
            else
            {
                txtLoc.Clear();
                txtLoc.IsEnabled = false;
                btnBrowse.IsEnabled = false;
            }
        }

        private void btnBrowse_Click(object sender, RoutedEventArgs e)
        {
            DataStorageModel viewModel = GetViewModel();

            // The using block disposes the WinForms dialog. Cancelling leaves StorageFileLocation
            // unchanged.
            using (Forms.FolderBrowserDialog folderDialog = new Forms.FolderBrowserDialog())
            {
                folderDialog.RootFolder = System.Environment.SpecialFolder.MyComputer;

                Forms.DialogResult dr = folderDialog.ShowDialog();

                if (Forms.DialogResult.OK == dr)
                {
                    viewModel.StorageFileLocation = folderDialog.SelectedPath;
                }
            }
        }

        /// <summary>
        /// The finally block resets IsWorking even if the view model call throws. UpdateTarget then
        /// refreshes cbServers from its bound source.
        /// </summary>
        private void UpdateSQLServerList(object sender, RoutedEventArgs e)
        {
            try
            {
                App.Instance.IsWorking = true;
                DataStorageModel viewModel = GetViewModel();
                viewModel.UpdateSQLServerList();
                XamlCodeBehindHelper.UpdateTarget(cbServers);
            }
            finally
            {
                App.Instance.IsWorking = false;
            }
        }

        /// <summary>
        /// Both guards show their own message and return, so no connection is attempted without a
        /// server and, under SQL authentication, a username and password.
        /// </summary>
        private void UpdateSQLDatabaseList(object sender, RoutedEventArgs e)
        {
            if (!ValidateForDBPassword())
            {
                return;
            }

            if (!ValidateSqlServerSpecified())
            {
                return;
            }

            string sqlServer = SelectedServer();
            bool connectionValid = false;
            try
            {
                App.Instance.IsWorking = true;
                DataStorageModel viewModel = GetViewModel();
                connectionValid = viewModel.UpdateSQLDatabasesList(
                    sqlServer, rbPassword.IsChecked.GetValueOrDefault(), tbUsername.Text.Trim(), pbPassword.Password);
            }
            finally
            {
                App.Instance.IsWorking = false;
            }
            // On a failed connection the database combo is not refreshed, and the error points at
            // the server box.
            if (!connectionValid)
            {
                win.ShowMessageBox(Properties.Settings.Default.Err_SQLConnection, true, cbServers);
                return;
            }

            XamlCodeBehindHelper.UpdateTarget(cbDatabases);
        }

        /// <summary>
        /// Same rule as the LostFocus handler: the database combo is enabled only while a non-empty
        /// server name is present.
        /// </summary>
        private void cbServers_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            string selectedServer = SelectedServer();
            cbDatabases.IsEnabled = selectedServer.Length > 0;
        }

        /// <summary>
        /// SelectedIndex -1 means nothing was picked from the list, so the typed text is used,
        /// trimmed. For example, typing " SRV " with no selection yields "SRV".
        /// </summary>
        private string SelectedServer()
        {
            if (cbServers.SelectedIndex == -1)
                return cbServers.Text.Trim();

            return cbServers.SelectedItem.ToString();
        }

        private string SelectedDatabase()
        {
            if (cbDatabases.SelectedIndex == -1)
                return cbDatabases.Text.Trim();

            return cbDatabases.SelectedItem.ToString();
        }

        /// <summary>
        /// Typing into the editable combo does not raise SelectionChanged, so pressing Enter ("\r")
        /// with any text present enables the database combo. This check uses the untrimmed text.
        /// </summary>
        private void cbServers_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            var textComposition = e.TextComposition;
            if ((textComposition.Text.Equals("\r")) && (cbServers.Text.Length > 0))
            {
                cbDatabases.IsEnabled = true;
            }
        }

        private void cbServers_LostFocus(object sender, RoutedEventArgs e)
        {
            string selectedServer = SelectedServer();
            cbDatabases.IsEnabled = selectedServer.Length > 0;
        }
    }
}
