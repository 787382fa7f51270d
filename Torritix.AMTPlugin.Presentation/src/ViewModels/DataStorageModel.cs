/*
 * View model for the data storage settings screen: it holds SQL Server connection choices plus
 * Windows and management engine credentials. It discovers SQL Server instances and their databases
 * for the UI, tests a connection, and writes the results to program settings. The constructor
 * loads the storage options from DataStorageOptions.xml and the current storage type and file
 * location through SettingsHelper. Save branches on the configured data source type: for SqlCE it
 * stores credentials only, otherwise it first writes a connection string built from Server,
 * Database and the SQL account fields, then the credentials. Most failures are logged or returned
 * as false rather than thrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Torritix.AMTPlugin.Presentation.ScreenOptions;
using Torritix.AMTPlugin.Presentation.Common;
using Torritix.AMTPlugin.Utils.SettingsIO;
using Torritix.AMTPlugin.Utils;
using System.Data.SqlClient;
using Torritix.AMTPlugin.Presentation.Properties;
using Torritix.AMTPlugin.Utils.Logging;
using Torritix.AMTPlugin.Business.Repository;
using System.Data.Sql;
using System.Data;

namespace Torritix.AMTPlugin.Presentation.ViewModels
{
    public class DataStorageModel : BaseViewModel
    {
        #region Private members
        private bool _setDatabase;
        private bool _useSQLAccount;
        private String _sqlUsername;
        private string _sqlPassword;

        private string _windowsDomainName;
        private string _windowsUserName;
        private string _windowsPassword;

        private string _mgmtEngineDomain;
        private string _mgmtEngineUserName;
        private string _mgmtEnginePassword;

        /// <summary>
        /// Both lists are filled by UpdateSQLServerList and UpdateSQLDatabasesList and start as
        /// empty lists.
        /// </summary>
        private IEnumerable<string> _sqlServers;
        private IEnumerable<string> _sqlDatabases;

        private DataStorage _dataStorageMethod;
        private string _storageFileLocation;
        
        #endregion 
        /// <summary>
        /// canCancel decides ShowSaveButton: the save button shows only when the screen cannot be
        /// cancelled. WindowsPassword and MgmtEnginePassword are not set here and start null, while
        /// the other text fields start empty.
        /// </summary>
        public DataStorageModel(bool canCancel)
        {
            CanCancel = canCancel;
            SetDatabase = true;

            // DataStorageOptions has a private setter, so this is the only place it is filled.
            var xdoc = Common.ContentHelper.ReadXmlConfig("DataStorageOptions.xml", ContentHelper.XmlFileLocation.Default);
            var options = ContentHelper.OptionsFromXML(xdoc);
            DataStorageOptions = options;

            DataStorageMethod = SettingsHelper.GetDataStorageType();
            StorageFileLocation = SettingsHelper.GetDataStorageFileLocation();
            
            // SQL authentication starts off, so connection strings use integrated security until
            // UseSQLAccount is set.
            UseSQLAccount = false;
            SQLUsername = string.Empty;
            SQLPassword = string.Empty;

            WindowsDomainName = string.Empty;
            WindowsUserName = string.Empty;

            MgmtEngineDomain = string.Empty;
            MgmtEngineUserName = string.Empty;

            SqlServers = new List<string>();
            SqlDatabases = new List<string>();
        }
        #region Public properties

        public bool CanCancel { get; set; }

        /// <summary>
        /// Derived from CanCancel and raises no change notification.
        /// </summary>
        public bool ShowSaveButton
        {
            get
            {
                return !CanCancel;
            }
            // Discards any value, which lets a two-way binding write here without effect.
            set
            {
                // Ignore the setter
            }
        }

        public bool SetDatabase
        {
            get
            {
                return _setDatabase;
            }

            set
            {
                _setDatabase = value;
                OnPropertyChanged("SetDatabase");
            }
        }

        public bool UseSQLAccount
        {
            get
            {
                return _useSQLAccount;
            }

            set
            {
                _useSQLAccount = value;
                OnPropertyChanged("UseSQLAccount");
            }
        }

        public String SQLUsername
        {
            get
            {
                return _sqlUsername;
            }

            set
            {
                _sqlUsername = value;
                OnPropertyChanged("SQLUsername");
            }
        }

        public string SQLPassword
        {
            get
            {
                return _sqlPassword;
            }

            set
            {
                _sqlPassword = value;
                OnPropertyChanged("SQLPassword");
            }
        }

        /// <summary>
        /// Server and Database raise no change notification; Save reads them to build the
        /// connection string.
        /// </summary>
        public String Server { get; set; }
        public String Database { get; set; }

        public string WindowsDomainName
        {
            get
            {
                return _windowsDomainName;
            }

            set
            {
                _windowsDomainName = value;
                OnPropertyChanged("WindowsDomainName");
            }
        }

        public string WindowsUserName
        {
            get
            {
                return _windowsUserName;
            }

            set
            {
                _windowsUserName = value;
                OnPropertyChanged("WindowsUserName");
            }
        }

        public string WindowsPassword
        {
            get
            {
                return _windowsPassword;
            }

            set
            {
                _windowsPassword = value;
                OnPropertyChanged("WindowsPassword");
            }
        }

        public string MgmtEngineDomain
        {
            get
            {
                return _mgmtEngineDomain;
            }

            set
            {
                _mgmtEngineDomain = value;
                OnPropertyChanged("MgmtEngineDomain");
            }
        }

        public string MgmtEngineUserName
        {
            get
            {
                return _mgmtEngineUserName;
            }

            set
            {
                _mgmtEngineUserName = value;
                OnPropertyChanged("MgmtEngineUserName");
            }
        }

        public string MgmtEnginePassword
        {
            get
            {
                return _mgmtEnginePassword;
            }

            set
            {
                _mgmtEnginePassword = value;
                OnPropertyChanged("MgmtEnginePassword");
            }
        }

        /// <summary>
        /// SqlServers raises no change notification when replaced, so a bound list refreshes only
        /// if the binding re-reads it.
        /// </summary>
        public IEnumerable<string> SqlServers
        {
            get
            {
                return _sqlServers;
            }

            set
            {
                _sqlServers = value;
            }
        }

        /// <summary>
        /// Like SqlServers, replacing this list raises no notification.
        /// </summary>
        public IEnumerable<string> SqlDatabases
        {
            get
            {
                return _sqlDatabases;
            }

            set
            {
                _sqlDatabases = value;
            }
        }



        #endregion Public properties

        #region Public methods

        /// <summary>
        /// Example: with Server "db1", Database "Amt" and UseSQLAccount false, the written string
        /// holds Data Source=db1, Initial Catalog=Amt and Integrated Security=True, with no user
        /// id.
        /// </summary>
        public bool Save()
        {
            bool saveStatus = true;
            // The branch follows the data source type already in settings, not DataStorageMethod
            // on this model.
            if (SettingsHelper.GetDataSourceType() == DataSourceType.SqlCE)
            {
                // user chose SqlCE so set that property and not modify other set values
                return SaveSqlCE();
            }

            try
            {
                string connectionString = GetConnectionString(this.Server, this.UseSQLAccount, this.SQLUsername, this.SQLPassword, this.Database);

                SettingsHelper.SetDatabaseConnectionString(connectionString);

                // The connection string is written first; if SetCredentials then fails or throws,
                // that string stays written while Save returns false.
                saveStatus = SettingsFacade.SetCredentials(WindowsDomainName, WindowsUserName, WindowsPassword, MgmtEngineDomain, MgmtEngineUserName, MgmtEnginePassword);
            }
            catch (Exception e)
            {
                Log.write(LogLevel.FATAL, e, "VIEWM-SAV1: ");
                saveStatus = false;
            }
            return saveStatus;

        }

        // Sql CE Save
        public bool SaveSqlCE()
        {
            // Stores only the two credential sets and leaves the connection string as it is; a
            // thrown exception becomes false.
            bool saveStatus = true;
            try
            {
                saveStatus = SettingsFacade.SetCredentials(WindowsDomainName, WindowsUserName, WindowsPassword, MgmtEngineDomain, MgmtEngineUserName, MgmtEnginePassword);
            }
            catch (Exception e)
            {
                Log.write(LogLevel.FATAL, e, "");
                saveStatus = false;
            }
            return saveStatus;

        }
        public List<ListBoxOption> DataStorageOptions { get; private set; }

        public DataStorage DataStorageMethod
        {
            get { return _dataStorageMethod; }
            set
            {
                _dataStorageMethod = value;
                OnPropertyChanged("DataStorageMethod");
            }
        }

        public string StorageFileLocation
        {
            get { return _storageFileLocation; }
            set
            {
                _storageFileLocation = value;
                OnPropertyChanged("StorageFileLocation");
            }
        }



        /// <summary>
        /// SqlDataSourceEnumerator broadcasts on the network and blocks the caller until instances
        /// reply.
        /// </summary>
        public void UpdateSQLServerList()
        {
            try
            {

                SqlDataSourceEnumerator instance = SqlDataSourceEnumerator.Instance;
                System.Data.DataTable dt = instance.GetDataSources();

                // Keeping distinct ServerName values lists a machine with several instances once;
                // instance names are dropped.
                DataTable distinctTable = dt.DefaultView.ToTable(true, "ServerName");
                this.SqlServers = distinctTable.Rows.Cast<DataRow>().Select(r => r["ServerName"].ToString());
            }
            catch (Exception e)
            {
                // On failure SqlServers keeps its previous value.
                Log.write(LogLevel.FATAL, e, "VIEWM-USS1: ");
            }

        }

        /// <summary>
        /// Returns true only if a connection with these settings opens; the exception is discarded
        /// and nothing is logged.
        /// </summary>
        public bool CheckSQLServerAndDatabase(string server, bool usePassword, string username, string password, string database)
        {
            bool success = true;
            string connectionString = GetConnectionString(server, usePassword, username, password, database);
            SqlConnection cnn = null;
            try
            {
                // Built inside the try, so a malformed connection string also counts as failure.
                cnn = new SqlConnection(connectionString);
                cnn.Open();
            }
            catch
            {
                success = false;
            }
            finally
            {
                if (cnn != null)
                {
                    cnn.Close();
                }
            }
            return success;
        }
        
        /// <summary>
        /// Connects to master with the given credentials and lists the databases by name, leaving
        /// out master, tempdb, model and msdb.
        /// </summary>
        public bool UpdateSQLDatabasesList(string server, bool usePassword, string username, string password)
        {
            bool success = true;

            var connectionString = GetConnectionString(server, usePassword, username, password, "master");
            var databases = new List<string>();

            try
            {

                using (SqlConnection cnn = new SqlConnection(connectionString))
                {
                    cnn.Open();

                    using (SqlCommand cmd = new SqlCommand("SELECT NAME FROM SYS.DATABASES WHERE NAME NOT IN ('master','tempdb','model','msdb') ORDER BY NAME", cnn))
                    using (SqlDataReader reader = cmd.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            databases.Add(reader[0].ToString());
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Log.write(LogLevel.ERROR, e, "VIEWM-USL1");
                success = false;
            }

            // Replaced even on failure, so SqlDatabases ends up empty or holding the names read
            // before the error.
            this.SqlDatabases = databases;
            return success;

        }

        /// <summary>
        /// Builds the SQL Server connection string including the database name as initial catalog.
        /// </summary>
        private string GetConnectionString(string server, bool usePassword, string username, string password, string database)
        {
            // usePassword false gives Integrated Security=True and no user id or password keys;
            // true sets Integrated Security=False and adds both keys.
            SqlConnectionStringBuilder builder = new SqlConnectionStringBuilder();
            builder["Data Source"] = server;
            builder["Integrated Security"] = !usePassword;
            builder["Initial Catalog"] = database;

            if (usePassword)
            {
                builder["user id"] = username;
                builder["password"] = password;
            }

            return builder.ConnectionString;
        }
        #endregion Public methods
        /// <summary>
        /// Writes the Sql Server CE connection string to the program settings
        /// </summary>
        /// <param name="dataSource"></param>
        /// <param name="persist_info"></param>
        internal void setSqlCEConnection(String dataSource, bool persist_info)
        {
            try
            {
                SqlConnectionStringBuilder builder = new SqlConnectionStringBuilder();
                string sql_ce_file_name = Torritix.AMTPlugin.Presentation.Properties.Settings.Default.SqlCESourceFileName;
                // The data source is |DataDirectory| followed by the SqlCESourceFileName setting,
                // whatever dataSource is passed.
                builder["Data Source"] = @"|DataDirectory|" + sql_ce_file_name;

                builder["PersistSecurityInfo"] = false;

                // The string is written only when loadProgramSettings reports success; otherwise
                // nothing is saved and nothing is logged.
                if (SettingsIO.loadProgramSettings())
                    SettingsIO.writeDatabaseConectionString(builder.ConnectionString);



            }
            catch (Exception e)
            {
                Log.write(LogLevel.ERROR, e, "VIEWM-SSC1:");
            }
        }
    }
}
