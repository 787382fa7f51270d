/*
 * A view model for choosing and testing a SQL Server data store and saving it along with Windows
 * and management-engine credentials. The constructor loads the storage options from an XML file
 * and the saved storage type and file location from settings. UpdateSQLServerList fills SqlServers
 * by scanning the network for SQL Server instances. UpdateSQLDatabasesList signs in to the chosen
 * server and fills SqlDatabases. CheckSQLServerAndDatabase tests whether a server and database can
 * be opened. Save stores the resulting connection string and the credentials, and every connection
 * string here is built by GetConnectionString.
 */
using Torritix.SccmPlugin.AMTPlugin.Business.Repository;
using Torritix.SccmPlugin.AMTPlugin.Presentation.Common;
using Torritix.SccmPlugin.AMTPlugin.Presentation.ScreenOptions;
using Torritix.SccmPlugin.AMTPlugin.Utils;
using Torritix.SccmPlugin.AMTPlugin.Utils.Logging;
using Torritix.SccmPlugin.AMTPlugin.Utils.SettingsIO;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Sql;
using System.Data.SqlClient;
using System.Linq;

namespace Torritix.SccmPlugin.AMTPlugin.Presentation.ViewModels
{
    public class DataStorageModel : BaseViewModel
    {
        #region Private Fields

        /// <summary>
        /// Backs SetDatabase, which the constructor sets to true.
        /// </summary>
        private bool _setDatabase;
        private bool _useSQLAccount;
        private string _sqlUsername;
        private string _sqlPassword;

        private string _windowsDomainName;
        private string _windowsUserName;
        private string _windowsPassword;

        private string _mgmtEngineDomain;
        private string _mgmtEngineUserName;
        private string _mgmtEnginePassword;

        /// <summary>
        /// Both lists start empty and are replaced wholesale rather than changed in place, so each
        /// change raises a single notification.
        /// </summary>
        private IEnumerable<string> _sqlServers;
        private IEnumerable<string> _sqlDatabases;

        private DataStorage _dataStorageMethod;
        private string _storageFileLocation;

        #endregion Private Fields

        #region Constructors

        /// <summary>
        /// The credential fields are reset to empty here, but WindowsPassword, MgmtEnginePassword,
        /// Server and Database stay null until something sets them.
        /// </summary>
        public DataStorageModel(bool canCancel)
        {
            CanCancel = canCancel;
            SetDatabase = true;
            var doc = ContentHelper.ReadXmlConfig("DataStorageOptions.xml", ContentHelper.XmlFileLocation.Default);
            var dataStorageConfig = ContentHelper.OptionsFromXML(doc);
            DataStorageOptions = dataStorageConfig;
            // These two values come from saved settings, so an existing storage choice is shown
            // again when the screen reopens.
            DataStorageMethod = SettingsHelper.GetDataStorageType();
            StorageFileLocation = SettingsHelper.GetDataStorageFileLocation();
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

        #endregion Constructors

        #region Properties

        /// <summary>
        /// True if the cancel button should be enabled.
        /// </summary>
        public bool CanCancel { get; set; }

        /// <summary>
        /// True if the save/ok button should be enabled.
        /// </summary>
        public bool ShowSaveButton
        {
            // This is the inverse of CanCancel: with CanCancel false the save button is shown. No
            // change notification is raised, so the value only updates when the binding reads it
            // again.
            get
            {
                return !CanCancel;
            }
            set
            {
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

        public string SQLUsername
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
        /// Unlike the properties around it, Server and Database raise no change notification, so
        /// the view is not refreshed when code sets them.
        /// </summary>
        public string Server { get; set; }

        public string Database { get; set; }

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
        /// List of available SQL servers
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
                OnPropertyChanged("SqlServers");
            }
        }

        /// <summary>
        /// List of SQL databases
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
                OnPropertyChanged("SqlDatabases");
            }
        }

        /// <summary>
        /// Saves the database connection string and the credentials.
        /// </summary>
        /// <returns>True if the save was successful, false otherwise.</returns>
        public bool Save()
        {
            // On success this ends up as the value returned by SetCredentials. Any exception turns
            // it into false.
            bool status = true;
            try
            {
                // This uses the Server, Database and SQL-account properties as the form holds them
                // now, in the same way as CheckSQLServerAndDatabase.
                string cs = GetConnectionString(Server, UseSQLAccount, SQLUsername, SQLPassword, Database);

                // The connection string is stored before the credentials. If SetCredentials then
                // throws, the new connection string stays saved while Save returns false.
                SettingsHelper.SetDatabaseConnectionString(cs);
                status = SettingsFacade.SetCredentials(WindowsDomainName, WindowsUserName, WindowsPassword,
                    MgmtEngineDomain, MgmtEngineUserName, MgmtEnginePassword);
            }
            catch (Exception ex)
            {
                // The error is logged rather than rethrown, so the caller only sees the false
                // result.
                Log.write(LogLevel.ERROR, ex);
                status = false;
            }
            return status;
        }

        /// <summary>
        /// This is loaded once in the constructor from DataStorageOptions.xml. The private setter
        /// keeps the list fixed for the life of the model.
        /// </summary>
        public List<ListBoxOption> DataStorageOptions
        {
            get;
            private set;
        }

        public DataStorage DataStorageMethod
        {
            get
            {
                return _dataStorageMethod;
            }
            set
            {
                _dataStorageMethod = value;
                OnPropertyChanged("DataStorageMethod");
            }
        }

        public string StorageFileLocation
        {
            get
            {
                return _storageFileLocation;
            }
            set
            {
                _storageFileLocation = value;
                OnPropertyChanged("StorageFileLocation");
            }
        }


        #endregion Properties

        #region Public Methods

        /// <summary>
        /// Populate the Sql Servers property with available Sql Server instances.
        /// </summary>
        public void UpdateSQLServerList()
        {
            try
            {
                // GetDataSources broadcasts on the network and waits for replies, so this call can
                // block for several seconds.
                SqlDataSourceEnumerator instance = SqlDataSourceEnumerator.Instance;
                DataTable table = instance.GetDataSources();
                // The LINQ query is deferred: the rows are read each time SqlServers is
                // enumerated, not when it is assigned here.
                SqlServers =
                    from DataRow r in
                        table.Rows
                    select r["ServerName"].ToString();
            }
            catch (Exception ex)
            {
                // On failure the error is logged and SqlServers keeps its previous value.
                Log.write(LogLevel.ERROR, ex);
            }
        }

        /// <summary>
        /// Try to connect to the specified SQL server instance and SQL database and 
        /// returns true if this operation was succesful.
        /// </summary>
        public bool CheckSQLServerAndDatabase(string server, bool usePassword,
            string username, string password, string database)
        {
            // Every exception in the try block, including one from a malformed connection string,
            // simply makes this false.
            bool canOpen = true;
            string cs = GetConnectionString(server, usePassword, username, password, database);

            SqlConnection connection = null;
            try
            {
                connection = new SqlConnection(cs);
                // A successful Open is the whole test: it proves the server is reachable, the
                // login works and the database exists.
                connection.Open();
            }
            catch
            {
                canOpen = false;
            }
            finally
            {
                // Connection is null when the SqlConnection constructor itself threw. Otherwise
                // Close is called whether or not Open succeeded.
                if (connection != null)
                {
                    connection.Close();
                }
            }

            return canOpen;
        }

        /// <summary>
        /// Populates the Sql Databases property with a list of available SQL databases
        /// for the specified server and returns true is this operation was succesful.
        /// </summary>
        public bool UpdateSQLDatabasesList(string server, bool usePassword,
            string username, string password)
        {
            // This stays true only if the connection and the whole read finish without an
            // exception.
            bool isSuccess = true;

            // The catalog is master, which every SQL Server instance has, so the login can be
            // checked before a user database is chosen.
            string cs = GetConnectionString(server, usePassword, username, password, "master");
            List<string> list = new List<string>();
            try
            {
                using (SqlConnection connection = new SqlConnection(cs))
                {
                    connection.Open();
                    // Only the four standard system databases are excluded, and the names come
                    // back sorted. For example, a server holding master, tempdb, model, msdb,
                    // Sales and Audit yields Audit, Sales.
                    var sqlCmd =
                        new SqlCommand("SELECT NAME FROM SYS.DATABASES WHERE NAME NOT IN ('master','tempdb','model','msdb') ORDER BY NAME",
                            connection);
                    using (SqlDataReader reader = sqlCmd.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            // list all databases
                            list.Add(reader[0].ToString());
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.write(LogLevel.WARN, ex);
                isSuccess = false;
            }
            finally
            {
                // This runs in finally, so SqlDatabases is always replaced. After a failure it
                // holds an empty list, or the rows read before the error, instead of the old
                // names.
                SqlDatabases = list;
            }
            return isSuccess;
        }

        private string GetConnectionString(string server, bool usePassword,
            string username, string password, string database)
        {
            // A false usePassword gives Windows integrated security. For example, server "srv"
            // with database "master" gives "Data Source=srv;Initial Catalog=master;Integrated
            // Security=True". The builder quotes any value that contains separators such as
            // semicolons.
            var builder = new SqlConnectionStringBuilder
            {
                DataSource = server,
                IntegratedSecurity = !usePassword,
                InitialCatalog = database
            };

            // The user name and password are added only for SQL authentication. Otherwise they are
            // left out, even when they are filled in, because integrated security would ignore
            // them.
            if (usePassword)
            {
                builder.UserID = username;
                builder.Password = password;
            }

            string cs = builder.ConnectionString;

            return cs;
        }

        #endregion Public Methods
    }
}
