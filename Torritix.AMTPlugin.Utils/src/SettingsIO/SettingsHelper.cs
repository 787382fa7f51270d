/*
 * Resolves plugin settings. Six values (connection string, log level, log location, task history
 * limit, Kerberos and task queue refresh) are read from the HKLM registry key first. Every other
 * value, and any of those six missing from the registry, comes from the settings SettingsIO loaded
 * from its XML file, and then from a fixed default. Enum settings are stored as the text keys of
 * three lookup dictionaries. Until SettingsIO.loadProgramSettings succeeds, every XML read gives
 * null, so getters fall back to their defaults and XML setters return false.
 */
using Torritix.AMTPlugin.Utils.Logging;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.IO;

namespace Torritix.AMTPlugin.Utils.SettingsIO
{
    public static class SettingsHelper
    {
        /// <summary>
        /// Maps a setting's stored text to its enum value. The setters search it by value to find
        /// the text to write, so an enum value with no entry here cannot be saved and its setter
        /// returns false.
        /// </summary>
        public static Dictionary<string, DataStorage> dataStorageTypeDict = new Dictionary<string, DataStorage>()
        {
            {"Database", DataStorage.Database},
            {"File", DataStorage.File}
        };

        /// <summary>
        /// Lookups use the dictionary's default case-sensitive comparison, so a stored "debug" does
        /// not match and GetLogLevel falls back to NORMAL.
        /// </summary>
        public static Dictionary<string, LogLevel> logLevelDict = new Dictionary<string, LogLevel>()
        {
            {"None", LogLevel.NONE},
            {"Normal", LogLevel.NORMAL},
            {"Debug", LogLevel.DEBUG}
        };

        /// <summary>
        /// Includes None so that the stored text "None" reads back as DataSourceType.None, even
        /// though SetDataSourceType refuses to store it.
        /// </summary>
        public static Dictionary<string, DataSourceType> dataSourceTypeDict = new Dictionary<string,DataSourceType>()
        {
            {"None", DataSourceType.None},
            {"SqlServer", DataSourceType.SqlServer},
            {"SqlCE", DataSourceType.SqlCE}
        };

        public static int TASK_HISTORY_LIMIT_DEFAULT = 100;

        #region Registry Key
        /// <summary>
        /// Holds the full path including the hive, as Registry.GetValue needs it. SubKey is the
        /// same path relative to LocalMachine, used by OpenSubKey, so the two must be changed
        /// together.
        /// </summary>
        public static readonly string RootKey = @"HKEY_LOCAL_MACHINE\Software\Wow6432Node\Torritix\ClientIntegrationPack\AMTPlugin";
        public static readonly string SubKey = @"Software\Wow6432Node\Torritix\ClientIntegrationPack\AMTPlugin";

        public static readonly string ValueFromRootFormat = RootKey + @"\{0}";
        public static readonly string RegistryDBConnString = "DBConnString";
        public static readonly string RegistryLogLevel = "LogLevel";
        public static readonly string RegistryLogLocation = "LogLocation";
        public static readonly string RegistryTaskHistoryLimit = "TaskHistoryLimit";
        public static readonly string RegistryKerberos = "Kerberos";
        public static readonly string RegistryTaskQueueRefresh = "TaskQueueRefresh";
        #endregion

        /// <summary>
        /// Opens the key for writing and stores the value with the given kind. Any failure returns
        /// false instead of throwing. If the key does not exist, OpenSubKey returns null and the
        /// next call throws, so this method never creates the key.
        /// </summary>
        public static bool SetSettingToRegistry(string keypath, object result, RegistryValueKind resultKind)
        {
            try
            {
                using (RegistryKey key = Registry.LocalMachine.OpenSubKey(SubKey, true))
                {
                    key.SetValue(keypath, result, resultKind);
                }
                return true;
            }
            catch
            {
                return false;
            }
        }
        /// <summary>
        /// Returns true only for a non-empty string value. When it returns false, result may be
        /// null, empty or unchanged, because a DWORD value fails the string cast and is caught.
        /// Every caller then falls back to the XML setting.
        /// </summary>
        public static bool GetStringSettingsFromRegistry(string keypath, ref string result)
        {
            try
            {
                result = (string)Registry.GetValue(RootKey, keypath, null);
                if (result == null || string.IsNullOrEmpty(result))
                    return false;
                return true;
            }
            catch
            {
                return false;
            }
        }
        /// <summary>
        /// A DWORD converts to true when it is nonzero, so the 1 or 0 written by the setters reads
        /// back correctly. A string value must be "true" or "false" in any case; other text throws
        /// a FormatException, which is caught and gives false with result unchanged.
        /// </summary>
        public static bool GetBoolSettingsFromRegistry(string keypath, ref bool result)
        {
            try
            {
                object data = Registry.GetValue(RootKey, keypath, null);
                if (data != null)
                {
                    result = Convert.ToBoolean(data);
                    return true;
                }
                else
                    return false;
            }
            catch
            {
                return false;

            }
        }
        /// <summary>
        /// A DWORD reads back as an int and string text such as "250" is parsed. Non-numeric or
        /// out-of-range text throws, which is caught and gives false with result unchanged.
        /// </summary>
        public static bool GetIntSettingsFromRegistry(string keypath, ref int result)
        {
            try
            {
                object data = Registry.GetValue(RootKey, keypath, null);
                if (data != null)
                {
                    result = Convert.ToInt32(data);
                    return true;
                }
                else
                    return false;
            }
            catch
            {
                return false;

            }
        }


        //============================ Database ======================================
        public static string GetDatabaseConnectionString()
        {
            // Reads the registry value first. A missing or empty value falls back to the XML
            // setting, whose password SettingsIO has already decrypted on load. Returns null when
            // neither source has a value.
            string result = "";
            bool found = GetStringSettingsFromRegistry(RegistryDBConnString, ref result);
            if (!found)
            {
                result = (string)SettingsIO.readDatabaseConnectionString();
            }
            return result;
        }

        public static string MaskDatabaseConnectionString(string connectionString)
        {
            return SettingsIO.MaskDatabaseConnectionString(connectionString);
        }

        /// <summary>
        /// Writes to the registry, not the XML file, so this value overrides any XML connection
        /// string on the next GetDatabaseConnectionString call.
        /// </summary>
        public static bool SetDatabaseConnectionString(string dbConnString)
        {
            return SetSettingToRegistry(RegistryDBConnString, dbConnString, RegistryValueKind.String);
        }

        public static string GetExecutionPath()
        {
            // An empty or "." value falls back to the directory of the assembly that contains this
            // class, not to the working directory.
            string executionPath = (string)SettingsIO.readProgramSetting(SettingsIO.KEY_EXECUTION_PATH);
            if (string.IsNullOrEmpty(executionPath) || executionPath == ".")
            {
                //As A fall back; 
                Assembly executingAssembly = Assembly.GetExecutingAssembly();
                executionPath = Path.GetDirectoryName(executingAssembly.Location);
            }
            return executionPath;
        }

        /// <summary>
        /// Reloads the XML settings from disk, picks SqlCE when the bool "isSBS" setting is true
        /// and SqlServer otherwise, and saves that choice through SetDataSourceType. If the reload
        /// fails, SqlServer is chosen, and the save succeeds only if an earlier load had succeeded,
        /// because a failed load leaves the previous settings and initialized flag in place.
        /// </summary>
        public static bool GetDataSourcefromRegistryKeyandSetProgramSettings()
        {
            bool isSBS = false;
            DataSourceType dstype = DataSourceType.SqlServer;
            if (SettingsIO.loadProgramSettings())
            {
                isSBS = (bool)SettingsIO.readProgramSetting("isSBS");
            }
            if (isSBS)
                dstype = DataSourceType.SqlCE;
            else
                dstype = DataSourceType.SqlServer;
            return SetDataSourceType(dstype);
        }

        public static DataSourceType GetDataSourceType()
        {
            // Missing or unrecognised text gives SqlServer; the text "None" maps to
            // DataSourceType.None.
            DataSourceType dstype = DataSourceType.SqlServer;
            string dataStorageType = (string)SettingsIO.readProgramSetting(SettingsIO.KEY_DATASOURCE_TYPE);
            if (dataStorageType != null && dataSourceTypeDict.Keys.Contains(dataStorageType))
            {
                dstype = dataSourceTypeDict[dataStorageType];
            }
            return dstype;
        }

        public static bool SetDataSourceType(DataSourceType dataSource)
        {
            // Because None is refused, this method only ever stores "SqlServer" or "SqlCE"; for
            // example, SqlCE is written as the text "SqlCE".
            if (dataSource == DataSourceType.None)
                return false;

            foreach (string key in dataSourceTypeDict.Keys)
            {
                if (dataSourceTypeDict[key] == dataSource)
                {
                    return SettingsIO.writeProgramSetting(SettingsIO.KEY_DATASOURCE_TYPE, key);
                }
            }
            return false;
        }

        public static DataStorage GetDataStorageType()
        {
            DataStorage dataStorage = DataStorage.Database;
            string dataStorageType = (string)SettingsIO.readProgramSetting(SettingsIO.KEY_DATA_STORAGE_TYPE);
            if (dataStorageType != null && dataStorageTypeDict.Keys.Contains(dataStorageType))
            {
                dataStorage = dataStorageTypeDict[dataStorageType];
            }
            return dataStorage;
        }

        public static bool SetDataStorageType(DataStorage dataStorage)
        {
            // Writes the dictionary key whose value matches, so DataStorage.File becomes "File".
            // If nothing matches, it returns false.
            foreach (string key in dataStorageTypeDict.Keys)
            {
                if (dataStorageTypeDict[key] == dataStorage)
                {
                    return SettingsIO.writeProgramSetting(SettingsIO.KEY_DATA_STORAGE_TYPE, key);
                }
            }
            return false;
        }

        public static string GetDataStorageFileLocation()
        {
            // A missing or empty value gives ".", which file APIs resolve against the current
            // working directory.
            string location = (string)SettingsIO.readProgramSetting(SettingsIO.KEY_DATA_STORAGE_FILE_LOCATION);
            if (!string.IsNullOrEmpty(location))
                return location;
            else
                return ".";
        }

        public static bool SetDataStorageFileLocation(String filePath)
        {
            return SettingsIO.writeProgramSetting(SettingsIO.KEY_DATA_STORAGE_FILE_LOCATION, filePath);
        }

        public static LogLevel GetLogLevel()
        {
            // The result starts at NORMAL and stays there whenever no usable text is found. A
            // non-empty registry string is used even when it is not a known key, so "Verbose"
            // gives NORMAL without consulting the XML file. Log calls this on every write.
            LogLevel result = LogLevel.NORMAL;
            string tmpResult = "";
            bool found = GetStringSettingsFromRegistry(RegistryLogLevel, ref tmpResult);
            if (!found)
            {
                object _logLevel = SettingsIO.readProgramSetting(SettingsIO.KEY_LOG_LEVEL);
                if (_logLevel != null)
                {
                    string str_logLevel = (string)_logLevel;
                    if (logLevelDict.Keys.Contains(str_logLevel))
                    {
                        result = logLevelDict[str_logLevel];
                    }
                }
            }
            else
            {
                string str_logLevel = tmpResult;
                if (logLevelDict.Keys.Contains(str_logLevel))
                {
                    result = logLevelDict[str_logLevel];
                }
            }
            return result;
            
        }

        public static bool SetLogLevel(LogLevel logLevel)
        {
            // Stores the level's text key in the registry. GetLogLevel reads the registry before
            // the XML file, so any XML LogLevel is ignored from then on.
            foreach (string key in logLevelDict.Keys)
                {
                    if (logLevelDict[key] == logLevel)
                    {
                        return SetSettingToRegistry(RegistryLogLevel, key, RegistryValueKind.String); // Setup writes the value to this path
                    }
                }
            return false;
        }

        public static string GetLogLocation()
        {

            // Reads the registry value first, then the XML setting, and expands environment
            // variables in either, so "%ProgramData%\Logs" becomes the full folder path. An empty
            // result gives ".", so Log then writes its file in the current working directory.
            string result = "";
            bool found = GetStringSettingsFromRegistry(RegistryLogLocation, ref result);
            if (!found)
            {
                string logLocation = (string)SettingsIO.readProgramSetting(SettingsIO.KEY_LOG_LOCATION);
                logLocation = System.Environment.ExpandEnvironmentVariables(logLocation ?? string.Empty);
                if (!string.IsNullOrEmpty(logLocation))
                    return logLocation;
                else
                    return ".";
            }
            else
            {
                string logLocation = result;
                logLocation = System.Environment.ExpandEnvironmentVariables(logLocation);
                if (!string.IsNullOrEmpty(logLocation))
                    return logLocation;
                else
                    return ".";
            }

        }

        public static bool SetLogLocation(String logLocation)
        {
            // Writes to the registry, so this value overrides the XML LogLocation on later reads.
            return SetSettingToRegistry(RegistryLogLocation, logLocation, RegistryValueKind.String);
        }

        public static int GetTaskHistoryLimit()
        {
            // Reads the registry DWORD first, and a registry 0 is returned as 0. Otherwise the XML
            // value must be a boxed int, because the unboxing cast throws for a double or a
            // string. That exception is logged at DEBUG and TASK_HISTORY_LIMIT_DEFAULT is
            // returned.
            int result = 0;
            int resultTaskHistoryLimit = TASK_HISTORY_LIMIT_DEFAULT;
            bool found = GetIntSettingsFromRegistry(RegistryTaskHistoryLimit, ref result);
            if (!found)
            {
                object taskHistoryLimit = SettingsIO.readProgramSetting(SettingsIO.KEY_TASK_HISTORY_LIMIT);
                if ( taskHistoryLimit != null)
                {
                    try
                    {
                        resultTaskHistoryLimit = (int)taskHistoryLimit;
                    }
                    catch (Exception ex)
                    {
                        Log.write(LogLevel.DEBUG, ex, "SETING-GHL");
                    }
                }
            }
            else
            {
                resultTaskHistoryLimit = result;
            }
            return resultTaskHistoryLimit;
        }

        public static bool SetTaskHistoryLimit(int taskHistoryLimit)
        {
            // Stored as a DWORD, which GetIntSettingsFromRegistry reads back as an int.
            return SetSettingToRegistry(RegistryTaskHistoryLimit, taskHistoryLimit, RegistryValueKind.DWord);
        }

        public static string GetDefaultScheduleTime()
        {
            // SettingsIO does not log a missing value for this key, and the method returns an
            // empty string.
            string defaultScheduleTime = (string)SettingsIO.readProgramSetting(SettingsIO.KEY_DEFAULT_SCHEDULE_TIME);
            if (!string.IsNullOrEmpty(defaultScheduleTime))
                return defaultScheduleTime;
            else
                return string.Empty;
        }

        public static bool SetDefaultScheduleTime(String defaultScheduleTime)
        {
            return SettingsIO.writeProgramSetting(SettingsIO.KEY_DEFAULT_SCHEDULE_TIME, defaultScheduleTime);
        }

        public static bool GetTaskSchedulingEnabled()
        {
            // Defaults to true when the setting is missing or no settings are loaded. A stored
            // value must be a boxed bool.
            bool _enabled = true;
            object taskSchedulingEnabled = SettingsIO.readProgramSetting(SettingsIO.KEY_TASK_SCHEDULING_ENABLED);
            if (taskSchedulingEnabled != null)
            {
                _enabled = (bool)taskSchedulingEnabled;
            }
            return _enabled;
        }

        public static bool SetTaskSchedulingEnabled(bool enabled)
        {
            return SettingsIO.writeProgramSetting(SettingsIO.KEY_TASK_SCHEDULING_ENABLED, enabled);
        }

        public static string GetMEBxUsername()
        {
            // Read only from the XML settings and returned as stored, or empty when the setting is
            // missing.
            object username = SettingsIO.readProgramSetting(SettingsIO.KEY_MEBX_USERNAME);
            if (username != null)
            {
                return (string)username;
            }
            return string.Empty;
        }

        public static string GetMEBxPassword()
        {
            object username = SettingsIO.readProgramSetting(SettingsIO.KEY_MEBX_PASSWORD);
            if (username != null)
            {
                return (string)username;
            }
            return string.Empty;
        }
        public static bool GetKerberos()
        {
            // Reads the registry first, and a readable registry value wins even when it is false.
            // Otherwise the XML value is converted with Convert.ToBoolean, and the method returns
            // false when neither source exists.
            bool result = false;
            bool found = GetBoolSettingsFromRegistry(RegistryKerberos, ref result);
            if (!found)
            {
                object kerberos = SettingsIO.readProgramSetting(SettingsIO.KEY_KERBEROS);
                if (kerberos != null)
                {
                    return Convert.ToBoolean(kerberos);
                }
            }
            else
                return result;
            return false;
        }

        public static bool SetKerberos(bool kerberos)
        {
            // Stored as DWORD 1 or 0, which GetBoolSettingsFromRegistry reads back through
            // Convert.ToBoolean.
            return SetSettingToRegistry(RegistryKerberos,Convert.ToInt32(kerberos), RegistryValueKind.DWord);
        }
        public static bool GetTLS()
        {
            object tls = SettingsIO.readProgramSetting(SettingsIO.KEY_TLS);
            // Gives false when the setting is missing. Otherwise the value is converted, so an XML
            // string "true" also counts.
            return (tls != null && Convert.ToBoolean(tls));
        }
        public static string GetWinUsername()
        {
            object username = SettingsIO.readProgramSetting(SettingsIO.KEY_WINUSERNAME);
            if (username != null)
            {
                return (string)username;
            }
            return string.Empty;
        }
        public static string GetWinPassword()
        {
            object username = SettingsIO.readProgramSetting(SettingsIO.KEY_WINPASSWORD);
            if (username != null)
            {
                return (string)username;
            }
            return string.Empty;
        }
        public static bool GetWipeHddMenuAvailable()
        {
            object menuWipeHdd = SettingsIO.readProgramSetting(SettingsIO.KEY_WIPEHDDMENU);
            if (menuWipeHdd != null)
            {
                return Convert.ToBoolean(menuWipeHdd);
            }
            return false;
        }

        public static double GetWindowHeight()
        {
            return ToDouble(SettingsIO.KEY_WINDOWHEIGHT, 768);
        }

        public static bool SetWindowHeight(double windowHeight)
        {
            // A double is saved with type "double" and culture-invariant text, so it loads back as
            // the same number.
            return SettingsIO.writeProgramSetting(SettingsIO.KEY_WINDOWHEIGHT, windowHeight);
        }

        public static double GetWindowWidth()
        {
            return ToDouble(SettingsIO.KEY_WINDOWWIDTH, 1024);
        }

        public static bool SetWindowWidth(double windowWidth)
        {
            return SettingsIO.writeProgramSetting(SettingsIO.KEY_WINDOWWIDTH, windowWidth);
        }
        public static string GetWindowState()
        {
            object windowState = SettingsIO.readProgramSetting(SettingsIO.KEY_WINDOWSTATE);
            if (windowState != null)
            {
                return (string)windowState;
            }
            return "Normal";
        }
        public static bool SetWindowState(String windowState)
        {
            return SettingsIO.writeProgramSetting(SettingsIO.KEY_WINDOWSTATE, windowState);
        }

        public static bool GetTaskQueueAutoRefresh()
        {
            // Reads the registry first, then the XML setting, and gives true when neither exists,
            // so auto refresh is on by default.
            bool result = false;
            bool found = GetBoolSettingsFromRegistry(RegistryTaskQueueRefresh, ref result);
            if (!found)
            {
                return ToBool(SettingsIO.KEY_TASKQUEUEAUTOREFRESH, true);
            }
            else
                return result;
        }
        public static bool SetTaskQueueAutoRefresh(bool autoRefresh)
        {
            return SetSettingToRegistry(RegistryTaskQueueRefresh, Convert.ToInt32(autoRefresh), RegistryValueKind.DWord);
        }
        public static int GetExecutionInterval()
        {
            //Returning Int because the default values should Return an Int
            return ToInt(SettingsIO.KEY_EXECUTION_INTERVAL, 60);
        }

        #region Convert helpers
        /// <summary>
        /// A missing key gives defaultValue. A stored value that cannot be converted throws from
        /// Convert, and that exception reaches the calling getter.
        /// </summary>
        private static bool ToBool(string key, bool defaultValue)
        {
            object value = SettingsIO.readProgramSetting(key);
            if (value == null)
            {
                return defaultValue;
            }
            else
            {
                return Convert.ToBoolean(value);
            }
        }

        /// <summary>
        /// Follows the same pattern as ToBool for int: text such as "60" is parsed, and unparseable
        /// text throws to the caller.
        /// </summary>
        private static int ToInt(string key, int defaultValue)
        {
            object value = SettingsIO.readProgramSetting(key);
            if (value != null)
            {
                return Convert.ToInt32(value);
            }
            else
            {
                return defaultValue;
            }

        }

        private static double ToDouble(string key, int defaultValue)
        {
            object value = SettingsIO.readProgramSetting(key);
            if (value != null)
            {
                return Convert.ToDouble(value);
            }
            else
            {
                return defaultValue;
            }
        }
        #endregion
    }
}
