/*
 * Reads and writes the plugin's settings as named values under the LocalMachine registry location
 * built from the company and product names. Most settings are exposed as static properties whose
 * getters first check that the value exists and then read it with a fixed fallback for a failed
 * read, while the execution path and interval come from the assembly location and the application
 * settings instead. A missing optional value only raises a warning box and the read goes on. A
 * missing database connection, SBS flag, data source type, Kerberos or TLS value raises an error
 * box and ends the process with exit code -1. The connection string is stored with its password
 * protected by Cryptor and handed back to callers with the password restored. Reading LogLevel or
 * LogLocation also pushes the result into the shared Log settings, which InitProgramConfigData
 * relies on before it fills in the product name and version for Log.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.IO;
using System.Data.SqlClient;
using Torritix.AMTPlugin.Utils.Properties;
using Microsoft.Win32;
using Torritix.CommonFramework.Logging;
using Registry = Torritix.CommonFramework.Registry.Registry;
using Torritix.AMTPlugin.Utils.Encryption;
using Torritix.CommonFramework.RegistryHelper;

namespace Torritix.AMTPlugin.Utils.Settings
{
    public static class ProgramConfigData
    {
        /// <summary>
        /// Names of registry values; the getters below check for a name under
        /// registry.DefaultSubKey and then read it by the same name.
        /// </summary>
        public const string KEY_PRODUCT_VERSION = "ProductVersion";

        public const string KEY_DATABASE_CONNECTION = "DBConnString";
        public const string KEY_EXECUTION_PATH = "ExecutionPath";

        public const string KEY_DATA_STORAGE_TYPE = "DataStorageType";
        public const string KEY_DATA_STORAGE_FILE_LOCATION = "DataStorageFileLocation";

        public const string KEY_LOG_LEVEL = "LogLevel";
        public const string KEY_LOG_LOCATION = "LogLocation";

        public const string KEY_TASK_HISTORY_LIMIT = "TaskHistoryLimit";
        public const string KEY_DEFAULT_SCHEDULE_TIME = "DefaultScheduleTime";
        public const string KEY_TASK_SCHEDULING_ENABLED = "TaskSchedulingEnabled";

        public const string KEY_KERBEROS = "Kerberos";
        public const string KEY_TLS = "TLS";
        public const string KEY_ISSBS = "isSBS";

        public const string KEY_WINDOWHEIGHT = "WindowHeight";
        public const string KEY_WINDOWWIDTH = "WindowWidth";
        public const string KEY_WINDOWSTATE = "WindowState";
        public const string KEY_TASKQUEUEAUTOREFRESH = "TaskQueueRefresh";
        public const string KEY_EXECUTION_INTERVAL = "ExecutionInterval";

        public const string KEY_DATASOURCE_TYPE = "DataSourceType";
        public const string KEY_PLUGIN_SELECTIONMODE = "PluginSelectionMode";

        // Default values
        public const string PRODUCT_VERSION_DEFAULT = "";


        /// <summary>
        /// Fallbacks handed to the registry readers as their default; several getters also return
        /// these directly when a read reports failure.
        /// </summary>
        public const int TASK_HISTORY_LIMIT_DEFAULT = 100;
        public const bool TASK_SCHEDULING_ENABLED_DEFAULT = true;

        public const string DATABASE_CONNECTION_DEFAULT = "";

        public const string LOG_LEVEL_DEFAULT = "Normal";
        /// <summary>
        /// Stored unexpanded; LogLocation expands %ProgramData% through
        /// Environment.ExpandEnvironmentVariables on each read.
        /// </summary>
        public const string LOG_LOCATION_DEFAULT = "%ProgramData%\\Torritix\\AMTPlugin";

        public const bool KERBEROS_DEFAULT = false;
        public const bool TLS_DEFAULT = true;
        public const bool iSSBS_DEFAULT = true;
        public const int WINDOWHEIGHT_DEFAULT = 768;
        public const int WINDOWWIDTH_DEFAULT = 1024;
        public const string WINDOWSTATE_DEFAULT = "Normal";
        public const bool TASKQUEUEAUTOREFRESH_DEFAULT = false;
     





        public const string DATASOURCE_TYPE_DEFAULT = "SqlCE";
        public const string PLUGIN_SELECTIONMODE_DEFAULT = "Basic";


        // Company / product names for registry entry: hardcoded as these
        // values will never change.
        private const string companyName = "Torritix";
        /// <summary>
        /// Together with companyName, this selects the registry location opened by both registry
        /// objects below.
        /// </summary>
        private const string productName = "vPro AMT Plugin";
        private const string productMarketingName = "Intel vPro AMT Plugin";

        // Connection string password token
        private const string ConStrPassword = "Password=";

        // Define dictionaries and enumerations to map menu items to
        // registry settings

        public static Dictionary<string, DataStorageEnum> dataStorageTypeDict = new Dictionary<string, DataStorageEnum>()
        {
            {"Database", DataStorageEnum.Database},
            {"File", DataStorageEnum.File},
       

        };

        /// <summary>
        /// Maps the text stored in the registry to log levels; lookups use the dictionary's default
        /// ordinal, case-sensitive comparison, so "debug" does not match "Debug".
        /// </summary>
        public static Dictionary<string, LogLevelEnum> logLevelDict = new Dictionary<string, LogLevelEnum>()
        {
            {"None", LogLevelEnum.NONE},
            {"Normal", LogLevelEnum.NORMAL},
            {"Debug", LogLevelEnum.DEBUG}
        };

        public enum DataStorageEnum
        {
            Database = 1,
            File = 2,

        };

        public enum SchedulerPreferenceEnum
        {
            None = 0,
            AT = 1,
            SchTasks = 2
        }


        public enum DataSourceTypeEnum
        {
            None = 0,
            SqlServer = 1,
            SqlCE = 2
          
        };

        public enum PluginModeSelectionTypeEnum
        {
            None = 0,
            Basic = 1,
            Advanced = 2

        };

        /// <summary>
        /// The string keys equal the enum member names, so DataSourceType can turn the stored text
        /// back into the enum by exact lookup.
        /// </summary>
        public static Dictionary<string, DataSourceTypeEnum> dataSourceTypeDict = new Dictionary<string, DataSourceTypeEnum>()
        {
            {"None", DataSourceTypeEnum.None},
            {"SqlServer", DataSourceTypeEnum.SqlServer},
            { "SqlCE", DataSourceTypeEnum.SqlCE}
           


        };

        /// <summary>
        /// Keys equal the member names of PluginModeSelectionTypeEnum, with the same case-sensitive
        /// matching as the other maps.
        /// </summary>
        public static Dictionary<string, PluginModeSelectionTypeEnum> pluginModeDict = new Dictionary<string, PluginModeSelectionTypeEnum>()
        {
            {"None", PluginModeSelectionTypeEnum.None},
            {"Basic", PluginModeSelectionTypeEnum.Basic},
            {"Advanced", PluginModeSelectionTypeEnum.Advanced}
          

        };

        // Setup our Registry
        public static Registry registry = new Registry(Registry.RootKey.LocalMachine, companyName, productName);
        public static RegistryHelper registryHelper = new RegistryHelper(RegistryHelper.HiveKey.LocalMachine, companyName, productName);

        //Get DB connectiong string from registry
        public static string DBConnString
        {
            // Returns the stored connection string with its password unprotected. A failed read
            // yields an empty string; a missing value shows an error box and exits, so no caller
            // ever gets a result for the missing case.
            get
            {

                string regStringData = "";

                //try to read registry key
                if (registry.RegistryValueExists(registry.DefaultSubKey, KEY_DATABASE_CONNECTION))
                {
                    bool status = registry.GetStringSettingsFromRegistry(KEY_DATABASE_CONNECTION, DATABASE_CONNECTION_DEFAULT, ref regStringData);
                    if (!status)
                        return string.Empty;
                }
                else
                {
                    // The hand icon marks this as an error, and Environment.Exit(-1) ends the
                    // process, so nothing after this block runs for a missing value.
                    MessageBox.Show(Torritix.AMTPlugin.Utils.Properties.Settings.Default.Err_DBConnString, Torritix.AMTPlugin.Utils.Properties.Settings.Default.Err_Error, MessageBoxButton.OK, MessageBoxImage.Hand);
                    Environment.Exit(-1);
                }

   

                // DecryptDatabasePassword takes its argument as a ref object, so the string goes
                // into an object variable first and is cast back afterwards.
                object connectionString = regStringData;
                DecryptDatabasePassword(ref connectionString);
                return (string)connectionString;
            }

            set
            {
                // Protects the password before the write; the getter reverses this, so callers
                // work with the plain password while the registry holds the protected form.
                EncryptDatabasePassword(ref value);
                registry.WriteToRegistry(KEY_DATABASE_CONNECTION, value, RegistryValueKind.String);
            }
        }




        public static LogLevelEnum LogLevel
        {
            // A missing value only warns, then the read proceeds. The result is NONE if the read
            // fails, the mapped level for a known name, and NORMAL for any other text, e.g.
            // "Verbose" gives NORMAL. Every read also sets Log.LogLevel to that result, so reading
            // this property reconfigures logging.
            get
            {
                LogLevelEnum value = LogLevelEnum.NONE;
                string regStringData = "";


                //try to read registry key
                if (!registry.RegistryValueExists(registry.DefaultSubKey, KEY_LOG_LEVEL))
                {
                    MessageBox.Show(Torritix.AMTPlugin.Utils.Properties.Settings.Default.Err_LogLevel, Torritix.AMTPlugin.Utils.Properties.Settings.Default.Err_Warning, MessageBoxButton.OK, MessageBoxImage.Warning);
                }
               

                bool status = registry.GetStringSettingsFromRegistry(KEY_LOG_LEVEL, LOG_LEVEL_DEFAULT, ref regStringData);
                
                if (status)
                {
                    if (logLevelDict.Keys.Contains(regStringData))
                    {
                        value = logLevelDict[regStringData];
                    }
                    else
                    {
                        value = LogLevelEnum.NORMAL;
                    }
                }

                // Convert above to CommonFramework Log Level
                Log.LogLevel = value;

                return value;
            }

            set
            {
                // Finds the name for the given level and stores that name rather than the number,
                // then applies the level to Log; a level absent from logLevelDict writes nothing
                // and leaves Log unchanged.
                foreach (string key in logLevelDict.Keys)
                {
                    if (logLevelDict[key] == value)
                    {
                        registry.WriteToRegistry(KEY_LOG_LEVEL, key, RegistryValueKind.String);

                        // Convert above to CommonFramework Log Level
                        Log.LogLevel = logLevelDict[key];
                    }
                }
            }
        }

       

        public static string LogLocation
        {
            // Expands environment variables in the stored path, turns an empty expansion into ".",
            // and sets Log.LogLocation to the result. On a failed read both the returned value and
            // Log.LogLocation are the empty string. Example: the default
            // "%ProgramData%\Torritix\AMTPlugin" becomes the machine's ProgramData folder followed
            // by Torritix\AMTPlugin.
            get
            {

                string value = "";

                //try to read registry key
                if (!registry.RegistryValueExists(registry.DefaultSubKey, KEY_LOG_LOCATION))
                {
                    MessageBox.Show(Torritix.AMTPlugin.Utils.Properties.Settings.Default.Err_LogLocation, Torritix.AMTPlugin.Utils.Properties.Settings.Default.Err_Warning, MessageBoxButton.OK, MessageBoxImage.Warning);
                }
             

                bool status = registry.GetStringSettingsFromRegistry(KEY_LOG_LOCATION, LOG_LOCATION_DEFAULT, ref value);
                if (status)
                {
                    string path = value;
                    path = Environment.ExpandEnvironmentVariables(path);
                    if (string.IsNullOrEmpty(path))
                    {
                        path = ".";
                    }
                    Log.LogLocation = path;

                    if (!string.IsNullOrEmpty(path))
                    {
                        return path;

                    }
                    else
                    {
                        return ".";
                    }
                }
                Log.LogLocation = string.Empty;
                return string.Empty;
            }

            set
            {
                // The value is stored and handed to Log as given, without expanding variables;
                // only the getter expands them.
                registry.WriteToRegistry(KEY_LOG_LOCATION, value, RegistryValueKind.String);
                Log.LogLocation = value;
            }
           
        }



        public static string ProductVersion
        {
            // A missing value warns and the read falls back to an empty default; a failed read
            // also yields an empty string.
            get
            {
                string value = "";


                //try to read registry key
                if (!registry.RegistryValueExists(registry.DefaultSubKey, KEY_PRODUCT_VERSION))
                {
                    MessageBox.Show(Torritix.AMTPlugin.Utils.Properties.Settings.Default.Err_ProductVersion, Torritix.AMTPlugin.Utils.Properties.Settings.Default.Err_Warning, MessageBoxButton.OK, MessageBoxImage.Warning);
                }


                bool status = registry.GetStringSettingsFromRegistry(KEY_PRODUCT_VERSION, "", ref value);
                if (!status)
                    value = "";
      
                return value;
            }
            set
            {
                registry.WriteToRegistry(KEY_PRODUCT_VERSION, value, RegistryValueKind.String);
            }

        }

      

        public static int TaskHistoryLimit
        {
            // Stored as a DWord. A failed read returns TASK_HISTORY_LIMIT_DEFAULT, 100; otherwise
            // the stored number comes back as read, with no range check, so 0 or a negative value
            // passes through.
            get
            {
                int regStringData = 0;
                int defaultValue = TASK_HISTORY_LIMIT_DEFAULT;

                //try to read registry key
                if (!registry.RegistryValueExists(registry.DefaultSubKey, KEY_TASK_HISTORY_LIMIT))
                {
                    MessageBox.Show(Torritix.AMTPlugin.Utils.Properties.Settings.Default.Err_TaskHistoryLimit, Torritix.AMTPlugin.Utils.Properties.Settings.Default.Err_Warning, MessageBoxButton.OK, MessageBoxImage.Warning);
                }
              
                bool status = registry.GetIntSettingsFromRegistry(KEY_TASK_HISTORY_LIMIT, TASK_HISTORY_LIMIT_DEFAULT, ref regStringData);
                if (!status)
                {
                    return defaultValue;
                }
                else
                {
                    defaultValue = regStringData;
                    return defaultValue;
                }
            }
            set
            {
                registry.WriteToRegistry(KEY_TASK_HISTORY_LIMIT, value, RegistryValueKind.DWord);
            }
        }


        public static bool TaskQueueRefresh
        {
            // A failed read returns true; otherwise the stored flag is returned.
            get
            {
                bool regBoolData = false;


                //try to read registry key
                if (!registry.RegistryValueExists(registry.DefaultSubKey, KEY_TASKQUEUEAUTOREFRESH))
                {
                    MessageBox.Show(Torritix.AMTPlugin.Utils.Properties.Settings.Default.Err_TaskQueueRefresh, Torritix.AMTPlugin.Utils.Properties.Settings.Default.Err_Warning, MessageBoxButton.OK, MessageBoxImage.Warning);
                }

        

                bool status = registry.GetBoolSettingsFromRegistry(KEY_TASKQUEUEAUTOREFRESH, TASKQUEUEAUTOREFRESH_DEFAULT, ref regBoolData);
                if (!status)
                    return true;

                return regBoolData;
            }

            set
            {
                // Booleans are stored as DWord 1 for true and 0 for false; the other flag setters
                // use the same form.
                registry.WriteToRegistry(KEY_TASKQUEUEAUTOREFRESH, Convert.ToInt32(value), RegistryValueKind.DWord);
            }
        }





        public static bool TaskSchedulingEnabled
        {
            // A failed read returns true, the same value as TASK_SCHEDULING_ENABLED_DEFAULT.
            get
            {
                bool regBoolData = false;


                //try to read registry key
                if (!registry.RegistryValueExists(registry.DefaultSubKey, KEY_TASK_SCHEDULING_ENABLED))
                {
                    MessageBox.Show(Torritix.AMTPlugin.Utils.Properties.Settings.Default.Err_TaskSchedulingEnabled, Torritix.AMTPlugin.Utils.Properties.Settings.Default.Err_Warning, MessageBoxButton.OK, MessageBoxImage.Warning);
                }

              

                bool status = registry.GetBoolSettingsFromRegistry(KEY_TASK_SCHEDULING_ENABLED, TASK_SCHEDULING_ENABLED_DEFAULT, ref regBoolData);
                if (!status)
                    return true;

                return regBoolData;
            }

            set
            {
                registry.WriteToRegistry(KEY_TASK_SCHEDULING_ENABLED, Convert.ToInt32(value), RegistryValueKind.DWord);
            }
        }




        public static double WindowHeight
        {
            // Held in the registry as an integer and widened to double on return; a failed read
            // gives 768.
            get
            {
                int regIntData = 0;


                //try to read registry key
                if (!registry.RegistryValueExists(registry.DefaultSubKey, KEY_WINDOWHEIGHT))
                {
                    MessageBox.Show(Torritix.AMTPlugin.Utils.Properties.Settings.Default.Err_WindowHeight, Torritix.AMTPlugin.Utils.Properties.Settings.Default.Err_Warning, MessageBoxButton.OK, MessageBoxImage.Warning);
                }

               

                bool status = registry.GetIntSettingsFromRegistry(KEY_WINDOWHEIGHT, WINDOWHEIGHT_DEFAULT, ref regIntData);
                if (!status)
                    return (WINDOWHEIGHT_DEFAULT);

                return regIntData;
            }

            set
            {
                registry.WriteToRegistry(KEY_WINDOWHEIGHT, (double)value, RegistryValueKind.DWord);
            }
        }




        public static double WindowWidth
        {
            // Same pattern as WindowHeight; a failed read gives 1024.
            get
            {
                int regIntData = 0;

                //try to read registry key
                if (!registry.RegistryValueExists(registry.DefaultSubKey, KEY_WINDOWWIDTH))
                {
                    MessageBox.Show(Torritix.AMTPlugin.Utils.Properties.Settings.Default.Err_WindowWidth, Torritix.AMTPlugin.Utils.Properties.Settings.Default.Err_Warning, MessageBoxButton.OK, MessageBoxImage.Warning);
                }

         

                bool status = registry.GetIntSettingsFromRegistry(KEY_WINDOWWIDTH, WINDOWWIDTH_DEFAULT, ref regIntData);
                if (!status)
                    return (WINDOWWIDTH_DEFAULT);

                return regIntData;
            }

            set
            {
                registry.WriteToRegistry(KEY_WINDOWWIDTH, value, RegistryValueKind.DWord);
            }
        }


        public static string WindowState
        {
            // Returns the stored text as is, without checking it against any list; a failed read
            // gives "Normal".
            get
            {
                string regStringData = "";


                //try to read registry key
                if (!registry.RegistryValueExists(registry.DefaultSubKey, KEY_WINDOWSTATE))
                {
                    MessageBox.Show(Torritix.AMTPlugin.Utils.Properties.Settings.Default.Err_WindowState, Torritix.AMTPlugin.Utils.Properties.Settings.Default.Err_Warning, MessageBoxButton.OK, MessageBoxImage.Warning);
                }

     
                bool status = registry.GetStringSettingsFromRegistry(KEY_WINDOWSTATE, WINDOWSTATE_DEFAULT, ref regStringData);
                if (!status)
                    return WINDOWSTATE_DEFAULT;

                return regStringData;


            }
            set
            {
                registry.WriteToRegistry(KEY_WINDOWSTATE, value, RegistryValueKind.String);
            }
        }







        public static bool isSBS
        {
            // Required setting: a missing value shows an error box and exits with -1. A failed
            // read returns false, otherwise the stored flag.
            get
            {
                bool regBoolData = false;

                //try to read registry key
                if (registry.RegistryValueExists(registry.DefaultSubKey, KEY_ISSBS))
                {

                    bool status = registry.GetBoolSettingsFromRegistry(KEY_ISSBS, iSSBS_DEFAULT, ref regBoolData);
                    if (!status)
                        return false;
                    else
                        return regBoolData;
                }
                else
                {
                    MessageBox.Show(Torritix.AMTPlugin.Utils.Properties.Settings.Default.Err_isSBS, Torritix.AMTPlugin.Utils.Properties.Settings.Default.Err_Error, MessageBoxButton.OK, MessageBoxImage.Hand);
                    Environment.Exit(-1);
                    
                }

                    // C# needs a return on this path because Environment.Exit is an ordinary call;
                    // in practice the process has ended before this line.
                    return false;

            }

            set
            {
                registry.WriteToRegistry(KEY_ISSBS, Convert.ToInt32(value), RegistryValueKind.DWord);
            }
        }


        public static string PluginSelectionMode
        {
            // Returns the stored text whether or not it names a known mode; a failed read gives
            // "Basic".
            get
            {
                string regStringData = "";

                //try to read registry key
                if (!registry.RegistryValueExists(registry.DefaultSubKey, KEY_PLUGIN_SELECTIONMODE))
                {
                    MessageBox.Show(Torritix.AMTPlugin.Utils.Properties.Settings.Default.Err_PluginSelectionMode, Torritix.AMTPlugin.Utils.Properties.Settings.Default.Err_Warning, MessageBoxButton.OK, MessageBoxImage.Warning);
                }

        

                bool status = registry.GetStringSettingsFromRegistry(KEY_PLUGIN_SELECTIONMODE, PLUGIN_SELECTIONMODE_DEFAULT, ref regStringData);
                if (!status)
                    return PLUGIN_SELECTIONMODE_DEFAULT;


                string key = regStringData;
            
                if (pluginModeDict.Keys.Contains(key))
                {
                    PluginModeSelectionTypeEnum value = pluginModeDict[key];
                    return key;
                }
                else
                {
                    return regStringData;
                }

            
            }

            set
            {
                registry.WriteToRegistry(KEY_PLUGIN_SELECTIONMODE, value, RegistryValueKind.String);
            }
        }





        public static DataSourceTypeEnum DataSourceType
        {
            // Required setting: a missing value exits the process. The stored text is looked up
            // exactly in dataSourceTypeDict, and text matching no key leaves the result at
            // SqlServer; e.g. "SqlCE" gives SqlCE while "sqlce" gives SqlServer.
            get
            {
                DataSourceTypeEnum value = DataSourceTypeEnum.SqlServer;
                string regStringData = "";

                //try to read registry key
                if (registry.RegistryValueExists(registry.DefaultSubKey, KEY_DATASOURCE_TYPE))
                {

                    bool status = registry.GetStringSettingsFromRegistry(KEY_DATASOURCE_TYPE, DATASOURCE_TYPE_DEFAULT, ref regStringData);
                    if (!status)
                    {
                        string key = "todo";
                        if (dataSourceTypeDict.Keys.Contains(key))
                        {
                            value = dataSourceTypeDict[key];
                        }
                        return value;
                    }


                    string key2 = regStringData;
                    if (dataSourceTypeDict.Keys.Contains(key2))
                    {
                        value = dataSourceTypeDict[key2];
                    }

                    return value;
                }
                else
                {

                    MessageBox.Show(Torritix.AMTPlugin.Utils.Properties.Settings.Default.Err_DataSourceType, Torritix.AMTPlugin.Utils.Properties.Settings.Default.Err_Error, MessageBoxButton.OK, MessageBoxImage.Hand);
                    Environment.Exit(-1);
                }

                return value;
             }

            set
            {
                foreach (string key in dataSourceTypeDict.Keys)
                {
                    if (dataSourceTypeDict[key] == value)
                    {
                        registry.WriteToRegistry(KEY_DATASOURCE_TYPE, value, RegistryValueKind.String);
                      
                    }
                }
            }
        }






        public static bool Kerberos
        {
            // Required setting: a missing value exits the process. A failed read returns false,
            // otherwise the stored flag.
            get
            {
                bool regBoolData = false;

                //try to read registry key
                if (registry.RegistryValueExists(registry.DefaultSubKey, KEY_KERBEROS))
                {

                    bool status = registry.GetBoolSettingsFromRegistry(KEY_KERBEROS, KERBEROS_DEFAULT, ref regBoolData);
                    if (!status)
                        return false;
                    
                }
                else
                {
                    MessageBox.Show(Torritix.AMTPlugin.Utils.Properties.Settings.Default.Err_Kerberos, Torritix.AMTPlugin.Utils.Properties.Settings.Default.Err_Error, MessageBoxButton.OK, MessageBoxImage.Hand);
                    Environment.Exit(-1);

                }

                    return regBoolData;

            }

            set
            {
                registry.WriteToRegistry(KEY_KERBEROS, Convert.ToInt32(value), RegistryValueKind.DWord);
            }
        }

        public static bool TLS
        {
            // Required setting: a missing value exits the process. A failed read returns true,
            // otherwise the stored flag.
            get
            {
                bool regBoolData = false;

                //try to read registry key
                if (registry.RegistryValueExists(registry.DefaultSubKey, KEY_TLS))
                {

                    bool status = registry.GetBoolSettingsFromRegistry(KEY_TLS, TLS_DEFAULT, ref regBoolData);
                    if (!status)
                        return true;
                    else
                        return regBoolData;
                }
                else
                {
                    MessageBox.Show(Torritix.AMTPlugin.Utils.Properties.Settings.Default.Err_TLS, Torritix.AMTPlugin.Utils.Properties.Settings.Default.Err_Error, MessageBoxButton.OK, MessageBoxImage.Hand);
                    Environment.Exit(-1);

                }

                    return regBoolData;


            }

            set
            {
                registry.WriteToRegistry(KEY_TLS, Convert.ToInt32(value), RegistryValueKind.DWord);
            }
        }

        public static string ExecutionPath
        {
            // Not read from the registry: path starts empty, so the branch always runs and the
            // result is the folder of the assembly that contains this class.
            get
            {
                string path = "";

                if (string.IsNullOrEmpty(path) || path == ".")
                {
                    Assembly asm = Assembly.GetExecutingAssembly();
                    path = Path.GetDirectoryName(asm.Location);
                }
                return path;
            }
        }
 
        public static int ExecutionInterval
        {
            // Read from the application's settings rather than the registry; any exception from
            // Convert.ToInt32 is caught and 60 is returned instead.
            get
            {
                int defaultInterval = 60;

                try
                {
                    return (Convert.ToInt32(Torritix.AMTPlugin.Utils.Properties.Settings.Default.ExecutionInterval));
                }
                catch 
                {
                    return defaultInterval;
                }
           
            }
        }




        /// <summary>
        /// Leaves the string unchanged unless it contains the exact, case-matching text
        /// "Password=". Otherwise it parses the string with SqlConnectionStringBuilder, replaces a
        /// non-empty password with Cryptor.ProtectPassword's output and writes back the builder's
        /// rebuilt string, whose keyword spelling and order may differ from the input. An empty
        /// password is kept as is, and a null string throws at IndexOf.
        /// </summary>
        private static void EncryptDatabasePassword(ref string connectionString)
        {
            if (connectionString.IndexOf(ConStrPassword) == -1)
                return;


            SqlConnectionStringBuilder sqlConBuilder = new SqlConnectionStringBuilder(connectionString);

            if (sqlConBuilder.Password.Length > 0)
                sqlConBuilder.Password = Cryptor.ProtectPassword(sqlConBuilder.Password);

            connectionString = sqlConBuilder.ConnectionString;
        }

        /// <summary>
        /// Reverses EncryptDatabasePassword for strings that contain "Password="; the password is
        /// passed to Cryptor.UnprotectPassword even when empty, and the rebuilt string replaces the
        /// object the caller passed in.
        /// </summary>
        private static void DecryptDatabasePassword(ref object connectionString)
        {
            if (((string)connectionString).IndexOf(ConStrPassword) == -1)
                return;

            SqlConnectionStringBuilder sqlConBuilder = new SqlConnectionStringBuilder(connectionString.ToString());
            sqlConBuilder.Password = Cryptor.UnprotectPassword(sqlConBuilder.Password);
            connectionString = sqlConBuilder.ConnectionString;
        }

        /// <summary>
        /// Returns the string with its password replaced by the fixed text "xxxxxx", or unchanged
        /// when "Password=" does not appear; the input must not be null, since IndexOf is called on
        /// it.
        /// </summary>
        public static string MaskDatabaseConnectionString(string connectionString)
        {

          

            if (connectionString.IndexOf(ConStrPassword) == -1)
                return connectionString;


            SqlConnectionStringBuilder sqlConBuilder = new SqlConnectionStringBuilder(connectionString);
            sqlConBuilder.Password = "xxxxxx";
            return sqlConBuilder.ConnectionString;
        }



 

        /// <summary>
        /// Reads LogLevel and LogLocation for their side effect of configuring Log, then sets the
        /// product name, version and environment-logging flag on Log. Returns false if any step
        /// throws. The three registry getters used here only warn on missing values, so none of
        /// them ends the process.
        /// </summary>
        public static bool InitProgramConfigData(bool logEnvironmentEnabled)
        {
           try
            {
                // Setup config info for CommonFramework.Logging
                LogLevelEnum ll = ProgramConfigData.LogLevel;
                string lld = ProgramConfigData.LogLocation;

                Log.productName = "Torritix Intel vPro AMT Plugin";
                Log.productVersion = ProgramConfigData.ProductVersion;
                Log.logEnvironmentEnabled = logEnvironmentEnabled;


                return true;

            }
            catch
            {
                return false;
            }
        }
    }
}
