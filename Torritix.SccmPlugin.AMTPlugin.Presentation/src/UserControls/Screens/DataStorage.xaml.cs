/*
 * Code-behind for a settings screen that collects a SQL Server connection and the Windows and
 * management-engine credentials. Each time the screen loads, it takes its DataStorageModel from
 * the main window, clears every password box and binds to that model. Validate runs
 * ValidateScreen, whose checks stop at the first failure and show a message focused on the
 * offending control. It then copies the server, database and password values into the model by
 * hand and calls Save. The SQL server and database lists are refreshed through the model while
 * App.Instance.IsWorking is set, and the combo box bindings are then pushed again.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Torritix.SccmPlugin.AMTPlugin.Utils.Logging;

using System.Windows.Forms;

using Torritix.SccmPlugin.AMTPlugin.Presentation.Common;
using Torritix.SccmPlugin.AMTPlugin.Presentation.ViewModels;

using PWord = System.Windows.Controls.PasswordBox;
using Torritix.SccmPlugin.AMTPlugin.Presentation.UserControls.Common;
using Torritix.SccmPlugin.AMTPlugin.Utils;
namespace Torritix.SccmPlugin.AMTPlugin.Presentation.UserControls.Screens
{
    /// <summary>
    /// Interaction logic for DataStorage.xaml
    /// </summary>
    public partial class DataStorage : System.Windows.Controls.UserControl, IValidatePage
    {
        /// <summary>
        /// Main window captured in the constructor. It gives access to the shared ViewModel,
        /// message boxes, status text and resource strings.
        /// </summary>
        private MainWindow win;

        public DataStorage()
        {          
            InitializeComponent();
            win = (MainWindow) System.Windows.Application.Current.MainWindow;
            // WPF raises Loaded each time the control enters the visual tree, so this setup runs
            // on every display, not just once.
            this.Loaded += DataStorageLoaded;


        }//End Constructor

        /// <summary>
        /// Panel is reloaded everytime it is displayed that is why we need to pull the view model.
        /// Otherwise it previous values would exist
        /// </summary>
        /// <returns></returns>
        private DataStorageModel GetViewModel()
        {
            // The 'as' cast yields null when the main window currently holds another model type.
            // Only DataStorageLoaded checks for that null.
            return win.ViewModel as DataStorageModel;           
        }

        private void DataStorageLoaded(object sender, RoutedEventArgs e)
        {
            DataStorageModel viewModel = GetViewModel();
            if (viewModel == null)
            {
                Log.write(LogLevel.ERROR, "Invalid model in DataStorageLoaded");
                return;
            }

            // Password boxes are not data-bound, so values typed on an earlier display would
            // otherwise remain. Validate later copies them into the model explicitly.
            pbPassword.Clear();
            pbMgmtEnginePassword.Clear();
            pbMgmtEnginePasswordConfirm.Clear();
            pbWindowsPassword.Clear();
            pbWindowsPasswordConfirm.Clear();

            this.DataContext = viewModel;
            
        }//End DataStorageLoaded

        /// <summary>
        /// Method to handle the save button
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Save_Click(object sender, RoutedEventArgs e)
        {

            if (Validate())
            {
                // Setting DialogResult to true closes the hosting window when it was opened with
                // ShowDialog, reporting success to the caller.
                Window ParentWindow = System.Windows.Window.GetWindow(this);
                ParentWindow.DialogResult = true;
                       
            }

        }//End SaveClick                

        #region IValidatePage Members

        public bool Validate()
        {
            if (this.ValidateScreen())
            {
                // The checks have passed, so the server and database are read from the combo
                // boxes. This captures typed text as well as list selections, and the passwords
                // come from the unbound password boxes.
                DataStorageModel viewModel = this.GetViewModel();

                viewModel.Server = this.SelectedServer();
                viewModel.Database = this.SelectedDatabase();

                viewModel.WindowsPassword = this.pbWindowsPassword.Password;
                viewModel.MgmtEnginePassword = this.pbMgmtEnginePassword.Password;
                viewModel.SQLPassword = this.pbPassword.Password;

                if (viewModel.Save())
                {
                    // The confirmation alert and status text appear only when CanCancel is set.
                    // Otherwise a successful save just returns true.
                    if (viewModel.CanCancel)
                    {
                        App.Instance.ShowWindowAlert("localPreferenceSaved", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                        win.uiMainView.SetStatus(win.GetResource("localPreferenceSaved"));
                    }

                    return true;
                }
                else
                {
                    // A failed save shows the error and falls through to return false, so
                    // Save_Click leaves the window open.
                    win.ShowMessageBox(Presentation.Properties.Settings.Default.Err_CouldNotSaveDBOrPasswords, true);
                }
            }
            
            return false;

        }//End Validate


        /// <summary>
        /// Verifies user input is valid
        /// </summary>
        /// <returns></returns>
        private bool ValidateScreen()
        {
            // Each check is guarded by isValid, so only the first failing check shows a message
            // and focuses its control.
            bool isValid = true;

            DataStorageModel viewModel = this.GetViewModel();

            // The SQL checks run only when SetDatabase is set. The order is server name, SQL
            // credentials, database name, then a live check of the server and database.
            if ( viewModel.SetDatabase )
            {
                if (isValid && !this.ValidateSqlServerSpecified())
                {
                    isValid = false;
                }

                if (isValid && !this.ValidateForDBPassword())
                {
                    isValid = false;
                }

                if (isValid && !this.ValidateSqlDatabaseSpecified())
                {
                    isValid = false;
                }

                if (isValid)
                {
                    // Passes the authentication choice as a flag. With rbPassword unchecked the
                    // flag is false, but the username and password are still passed.
                    if(!viewModel.CheckSQLServerAndDatabase(
                        this.SelectedServer(),
                        this.rbPassword.IsChecked.GetValueOrDefault(),
                        this.tbUsername.Text.Trim(),
                        this.pbPassword.Password,
                        this.SelectedDatabase()))
                    {
                        win.ShowMessageBox(Presentation.Properties.Settings.Default.Err_SQLServerDBNotFound, true, this.cbServers);
                        isValid = false;
                    }
                }
            }
            

            // The Windows and management-engine user fields are read from the bound model, not
            // from the controls.
            if ( isValid && viewModel.WindowsDomainName.Length == 0 )
            {
                win.ShowMessageBox(Presentation.Properties.Settings.Default.Err_WindowsMgmtDomain, true, this.tbWindowsDomain);
                isValid = false;
            }
           
            if ( isValid && viewModel.WindowsUserName.Length == 0 )
            {
                win.ShowMessageBox(Presentation.Properties.Settings.Default.Err_WindowMgmtUsername, true, this.tbWindowsUsername);
                isValid = false;
            }

            // No message is shown here on failure, unlike the neighbouring checks. The helper
            // receives both messages and the password box pair, and only its result is used.
            if ( isValid && 
                !XamlCodeBehindHelper.MatchPasswords(win, this.pbWindowsPassword, this.pbWindowsPasswordConfirm, 
                Presentation.Properties.Settings.Default.Err_WindowsMgmtPassword, Presentation.Properties.Settings.Default.Err_PwdsNoMatch))
            {                
                isValid = false;
            }

            if ( isValid && viewModel.MgmtEngineUserName.Length == 0 )
            {
                win.ShowMessageBox(Presentation.Properties.Settings.Default.Err_MgmtEngineUsername, true, this.tbMgmtEngineUsername);
                isValid = false;
            }

            if ( isValid && 
                !XamlCodeBehindHelper.MatchPasswords(win, this.pbMgmtEnginePassword, this.pbMgmtEnginePasswordConfirm, 
                Presentation.Properties.Settings.Default.Err_MgmtEnginePassword, Presentation.Properties.Settings.Default.Err_PwdsNoMatch))
            {
                isValid = false;
            }

            return isValid;
        }//End ValidateScreen

        
        /// <summary>
        /// Checks to see if the user has input a valid username and password when using DB Password authentication
        /// </summary>
        /// <returns></returns>
        public bool ValidateForDBPassword()
        {
            // Applies only when SQL password authentication is selected. The username is trimmed
            // before its length test, but the password is not, so "  " fails as a username yet
            // passes as a password.
            bool isValid = true;
                       
            if (this.rbPassword.IsChecked.GetValueOrDefault())
            {
                if (this.tbUsername.Text.Trim().Length == 0)
                {
                    isValid = false;
                    win.ShowMessageBox(Properties.Settings.Default.Err_SQLUsername, true, this.tbUsername);                    
                }
                else if (this.pbPassword.Password.Length == 0)
                {
                    isValid = false;     
                    win.ShowMessageBox(Properties.Settings.Default.Err_SQLPassword, true, this.pbPassword);                    
                }
            }

            return isValid;

        }//End ValidateForDBPassword


        /// <summary>
        /// Uses SelectedServer, so a server name typed into the editable combo box counts as
        /// specified.
        /// </summary>
        public bool ValidateSqlServerSpecified()
        {
            bool isValid = true;
            string sqlServer = this.SelectedServer();
            if (sqlServer.Length == 0)
            {
                isValid = false;
                win.ShowMessageBox(Properties.Settings.Default.Err_SQLServer, true, this.cbServers);              
            }

            return isValid;

        }//End ValidateSqlServerSpecified

        public bool ValidateSqlDatabaseSpecified()
        {
            bool isValid = true;
            string database = this.SelectedDatabase();
            if (database.Length == 0)
            {
                isValid = false;
                win.ShowMessageBox(Properties.Settings.Default.Err_SQLDatabase, true, this.cbDatabases);                                
            }

            return isValid;

        }//End ValidateSqlDatabaseSpecified

        #endregion


        private void cbDataType_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Index 0 enables manual location entry and browsing. Any other index, including -1
            // for no selection, clears the location and disables both controls.
            if (this.cbDataType.SelectedIndex == 0)
            {
                this.txtLoc.IsEnabled = true;
                this.btnBrowse.IsEnabled = true;
                Keyboard.Focus(this.txtLoc);             
            }
            else
            {
                this.txtLoc.Clear();
                this.txtLoc.IsEnabled = false;
                this.btnBrowse.IsEnabled = false;
                
            }
        }//End cbDataType_SelectionChanged

        private void btnBrowse_Click(object sender, RoutedEventArgs e)
        {
            // A cancelled dialog leaves StorageFileLocation unchanged. Only an OK result writes
            // the chosen path.
            DataStorageModel viewModel = this.GetViewModel();

            // Dont need to save settings the viewModel is still present. 
            using (FolderBrowserDialog fbd = new FolderBrowserDialog())
            {
                fbd.RootFolder = Environment.SpecialFolder.MyComputer;
                DialogResult dResult = fbd.ShowDialog();
                if (System.Windows.Forms.DialogResult.OK == dResult)
                {
                    viewModel.StorageFileLocation = fbd.SelectedPath;
                }
            }

        }//End btnBrowse_Click

        #region SQL Methods         

        private void UpdateSQLServerList(object sender, RoutedEventArgs e)
        {
            try
            {
                // The finally block resets the busy flag even if the model throws, and the
                // exception still propagates to the caller.
                App.Instance.IsWorking = true;
                DataStorageModel viewModel = this.GetViewModel();
                viewModel.UpdateSQLServerList();
                // Forces the server combo box to re-read its bound source so the refreshed list
                // appears.
                XamlCodeBehindHelper.UpdateTarget(this.cbServers);

            }
            finally
            {
                App.Instance.IsWorking = false;
            }
        }//End UpdateSQLServerList

        private void  UpdateSQLDatabaseList(object sender, RoutedEventArgs e)
        {
            // Checks the credentials before the server name here, while ValidateScreen checks the
            // server first. So with both fields missing, each path reports a different error
            // first.
            if (!this.ValidateForDBPassword())
            {
                return;
            }

            if (!this.ValidateSqlServerSpecified())
            {
                return;
            }

            string serverName = this.SelectedServer();

            bool successful = false;
            try
            {
                App.Instance.IsWorking = true;

                DataStorageModel viewModel = this.GetViewModel();
                successful = viewModel.UpdateSQLDatabasesList(
                    serverName,
                    this.rbPassword.IsChecked.GetValueOrDefault(),
                    this.tbUsername.Text.Trim(),
                    this.pbPassword.Password);
            }
            finally
            {
                App.Instance.IsWorking = false;
            }

            // The error is shown after the finally block, so the busy flag is already cleared when
            // the modal message appears. The database combo box is refreshed only on success.
            if (!successful)
            {
                win.ShowMessageBox(Presentation.Properties.Settings.Default.Err_SQLConnection, true, this.cbServers);                                
                return;
            }

            XamlCodeBehindHelper.UpdateTarget(this.cbDatabases);            

        }//End UpdateSQLDatabaseList        

        #endregion

        #region UI Helper methods

        private void cbServers_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            string serverName = this.SelectedServer();
            // The database combo box is usable only once a server name is known. LostFocus applies
            // the same rule, and pressing Enter also enables it.
            this.cbDatabases.IsEnabled = serverName.Length > 0;
        }

        /// <summary>
        /// Gets the selected server.
        /// </summary>
        /// <returns></returns>
        private string SelectedServer()
        {
            // SelectedIndex -1 means the text was typed rather than picked from the list, so the
            // trimmed Text is returned. A picked item is returned through ToString without
            // trimming.
            if (cbServers.SelectedIndex == -1)
            {
                return this.cbServers.Text.Trim();
            }

            return this.cbServers.SelectedItem.ToString();

        }//End SelectedServer

        /// <summary>
        /// Gets the selected database.
        /// </summary>
        /// <returns></returns>
        private string SelectedDatabase()
        {

            if (this.cbDatabases.SelectedIndex == -1)
            {
                return this.cbDatabases.Text.Trim();
            }

            return this.cbDatabases.SelectedItem.ToString();
        }

        private void cbServers_PreviewTextInput(object sender, System.Windows.Input.TextCompositionEventArgs e)
        {
            System.Windows.Input.TextComposition  tc = e.TextComposition;

            // Enter arrives as a "\r" text composition. This check uses the raw Text length, so a
            // name that is only spaces also enables the database combo box.
            if (tc.Text.Equals("\r"))
            {
                if (this.cbServers.Text.Length > 0)
                {
                    this.cbDatabases.IsEnabled = true;
                }
            }
        }

        private void cbServers_LostFocus(object sender, RoutedEventArgs e)
        {
            // Covers a server name typed without pressing Enter. Leaving the combo box
            // re-evaluates the trimmed name.
            string serverName = this.SelectedServer();
            this.cbDatabases.IsEnabled = serverName.Length > 0;
        }

        #endregion
    }
}
