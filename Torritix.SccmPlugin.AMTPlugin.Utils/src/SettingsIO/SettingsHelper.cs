using System.Collections.Generic;
using System;
using System.Linq;
using System.Reflection;


namespace Torritix.SccmPlugin.AMTPlugin.Utils.SettingsIO
{
    public static class SettingsHelper
    {
        public static Dictionary<string, DataStorage> dataStorageTypeDict = new Dictionary<string, DataStorage>
        {
            {"Database", DataStorage.Database},
            {"File", DataStorage.File}
        };

        public static Dictionary<string, LogLevel> logLevelDict = new Dictionary<string, LogLevel>
        {
            {"None", LogLevel.NONE},
            {"Normal", LogLevel.NORMAL},
            {"Debug", LogLevel.DEBUG}
        };

		public static int TASK_HISTORY_LIMIT_DEFAULT = 100;

		/// <summary>
		/// Obtain database connection string used to persist task information.
		/// </summary>
		/// <returns>Database connection string.</returns>
		public static string GetDatabaseConnectionString ()
		{
			return (string)SettingsIO.readDatabaseConnectionString();
		}

        /// <summary>
        /// Method overlaod to maskDatabaseConnectionString
        /// </summary>
        /// <param name="connectionString">connectionString to mask</param>
        /// <returns></returns>
        public static string MaskDatabaseConnectionString(
            string connectionString)
        {
            return SettingsIO.MaskDatabaseConnectionString(connectionString);
        }

		/// <summary>
		/// Set database connection string.
		/// </summary>
		/// <param name="dbConnString">Database connection string.</param>
		/// <returns>Whether operation succeeded.</returns>
		public static bool SetDatabaseConnectionString (string dbConnString)
		{
			return SettingsIO.writeDatabaseConectionString (dbConnString);
		}

		/// <summary>
		/// Get the location of the plugin's execution.
		/// </summary>
		/// <returns>Configured execution path.</returns>
		public static string GetExecutionPath()
		{
		         // Get execution path from settings
        string execPath = (string)SettingsIO.readProgramSetting("ExecutionPath");

        // If unset, use path of current execution
        if (String.IsNullOrEmpty(execPath) || execPath == ".")
        {
            Assembly exec = Assembly.GetExecutingAssembly();
            execPath = System.IO.Path.GetDirectoryName(exec.Location);
        }

        return execPath;
		}

		/// <summary>
		/// Get the configured data storage type.
		/// </summary>
		/// <returns>Configured data storage type.</returns>
		public static DataStorage GetDataStorageType()
		{
			DataStorage dataStorage = DataStorage.Database;
        
			// Retrive setting
			string dataStorageType = (string)SettingsIO.readProgramSetting("DataStorageType");
        	if (null != dataStorageType && dataStorageTypeDict.Keys.Contains(dataStorageType))
			{
            	dataStorage = dataStorageTypeDict[dataStorageType];

			}


			return dataStorage;
		}

		/// <summary>
		/// Set data storage type.
		/// </summary>
		/// <param name="dataStorage">Data storage type.</param>
		/// <returns>Whether operation succeeded.</returns>
		public static bool SetDataStorageType(DataStorage dataStorage)
		{
			// Locate database type corresponding to given enum value
        	foreach (var key in dataStorageTypeDict.Keys)
        	{
            	if (dataStorageTypeDict[key] == dataStorage)
            	{
                	return SettingsIO.writeProgramSetting("DataStorageType", key);
            	}
        	}

        	return false;
		}

		/// <summary>
		/// Get the directory path of where the mini-database file will be stored.
		/// </summary>
		/// <returns>The directory path of where the mini-database file will be stored.</returns>
		public static string GetDataStorageFileLocation()
		{
		string execPath = (string)SettingsIO.readProgramSetting("DataStorageFileLocation");
        if (!String.IsNullOrEmpty(execPath))
		{
            return execPath;
		}
        return ".";
		}

		/// <summary>
		/// Set the directory path of where the mini-database file will be stored.
		/// </summary>
		/// <param name="filePath">The directory path of where the mini-database file will be stored.</param>
		/// <returns>Whether operation succeeded.</returns>
		public static bool SetDataStorageFileLocation (string filePath)
		{
			return SettingsIO.writeProgramSetting ("DataStorageFileLocation", filePath);
		}

		/// <summary>
		/// Get the configured log level.
		/// </summary>
		/// <returns>Configured log level.</returns>
		public static LogLevel GetLogLevel()
		{
			LogLevel logLevel = LogLevel.NORMAL;

			object logLevelSetting = SettingsIO.readProgramSetting("LogLevel");
			if (null != logLevelSetting)
			{
            	string logLevelString = (string)logLevelSetting;
            	if (logLevelDict.Keys.Contains(logLevelString))
            	{
                	logLevel = logLevelDict[logLevelString];
            	}
			}

			return logLevel;
		}

		/// <summary>
		/// Set log level.
		/// </summary>
		/// <param name="logLevel">Log level.</param>
		/// <returns>Whether operation succeeded.</returns>
		public static bool SetLogLevel(LogLevel logLevel)
		{
			// Locate setting corresponding to given enum value
        	foreach (var key in logLevelDict.Keys)
        	{
            	if (logLevelDict[key] == logLevel)
            	{
                	return SettingsIO.writeProgramSetting("LogLevel", key);
            	}
        	}

        	return false;
		}

		/// <summary>
		/// Get the directory path in which the log file resides.
		/// </summary>
		/// <returns>The log location.</returns>
		public static string GetLogLocation()
		{
		string execPath = (string)SettingsIO.readProgramSetting("LogLocation");
        if (!String.IsNullOrEmpty(execPath))
		{
            return execPath;
		}
        return ".";
		}

		/// <summary>
		/// Set the directory path in which the log file resides.
		/// </summary>
		/// <param name="logLocation">The log location.</param>
		/// <returns>Whether operation succeeded.</returns>
		public static bool SetLogLocation(string logLocation)
		{
			return SettingsIO.writeProgramSetting ("LogLocation", logLocation);
		}

		/// <summary>
		/// Get the configured number of recent tasks to show in Task Queue history.
		/// </summary>
		/// <returns>Configured task history limit.</returns>
		public static int GetTaskHistoryLimit()
		{
			int taskHistoryLimit = TASK_HISTORY_LIMIT_DEFAULT;

			object taskHistoryLimitSetting = SettingsIO.readProgramSetting("TaskHistoryLimit");
			if (null != taskHistoryLimitSetting)
			{
            	try
            	{
                	taskHistoryLimit = (int)taskHistoryLimitSetting;
            	}
            	catch {}
			}

			return taskHistoryLimit;
		}

		/// <summary>
		/// Set the number of recent tasks to show in Task Queue history.
		/// </summary>
		/// <param name="taskHistoryLimit">Task history limit.</param>
		/// <returns>Whether operation succeeded.</returns>
		public static bool SetTaskHistoryLimit(int taskHistoryLimit)
		{
			return SettingsIO.writeProgramSetting("TaskHistoryLimit", taskHistoryLimit);
		}

		public static string GetDefaultScheduleTime()
		{
        // Get default schedule time from settings
        string defaultScheduleTime = (String)SettingsIO.readProgramSetting("DefaultScheduleTime");

        // If unset, or could not be read
        if (String.IsNullOrEmpty(defaultScheduleTime))
        {
            defaultScheduleTime = String.Empty;
        }

        return defaultScheduleTime;
		}

		public static bool SetDefaultScheduleTime(string defaultScheduleTime)
		{
			return SettingsIO.writeProgramSetting ("DefaultScheduleTime", defaultScheduleTime);
		}

		/// <summary>
		/// Get whether task scheduling by user is enabled or disabled.
		/// </summary>
		/// <returns>Task scheduling by user enabled or disabled.</returns>
		public static bool GetTaskSchedulingEnabled()
		{
			bool taskSchedulingEnabled = true;

			object taskSchedulingEnabledSetting = SettingsIO.readProgramSetting("TaskSchedulingEnabled");
			if (null != taskSchedulingEnabledSetting)
			{
            	taskSchedulingEnabled = (bool)taskSchedulingEnabledSetting;
			}

			return taskSchedulingEnabled;
		}

		/// <summary>
		/// Set whether task scheduling by user is enabled or disabled.
		/// </summary>
		/// <param name="enabled">Task scheduling by user enabled or disabled.</param>
		/// <returns>Whether operation succeeded.</returns>
		public static bool SetTaskSchedulingEnabled(bool enabled)
		{
			return SettingsIO.writeProgramSetting("TaskSchedulingEnabled", enabled);
		}

		/// <summary>
		/// The username to be used when issuing CIRA commands.
		/// </summary>
		/// <returns>The username to be used when issuing CIRA commands.</returns>
		public static string GetMEBxUsername()
		{
        // Obtain AMT username from db - return empty if db fails.
        var item = SettingsIO.readProgramSetting("MEBxUsername");
        if (item != null)
        {
            return (string)item;
        }
        return String.Empty;
		}

		/// <summary>
		/// The password to be used when issuing CIRA commands.
		/// </summary>
		/// <returns>The password to be used when issuing CIRA commands.</returns>
		public static string GetMEBxPassword()
		{
        // Obtain AMT password from db - return empty if db fails.
        var item = SettingsIO.readProgramSetting("MEBxPassword");
        if (item != null)
        {
            return (string)item;
        }
        return String.Empty;
		}

		/// <summary>
		/// Whether to use Kerberos (Active Directory) to authenticate AMT.
		/// </summary>
		/// <returns>Whether to use Kerberos (Active Directory) to authenticate AMT.</returns>
		public static bool GetKerberos()
		{
        // Obtain Kerberos setting from db - return false if db fails.
        var k = SettingsIO.readProgramSetting("Kerberos");
        return (k != null) && (bool) k;
		}

		/// <summary>
		/// Whether to use TLS (SSL) security.
		/// </summary>
		/// <returns>Whether to use TLS (SSL) security.</returns>
		public static bool GetTLS()
		{
        // Obtain TLS setting from db - return false if db fails.
        var t = SettingsIO.readProgramSetting("TLS");
        return (t != null) && (bool) t;
		}

		/// <summary>
		/// The username to be used when creating Windows tasks.
		/// </summary>
		/// <returns>The username to be used when creating Windows tasks.</returns>
		public static string GetWinUsername()
		{
        // Obtain Windows username from db - return empty if db fails.
        var item = SettingsIO.readProgramSetting("WinUsername");
        if (item != null)
        {
            return (string)item;
        }
        return String.Empty;
		}

		/// <summary>
		/// The password to be used when creating Windows tasks.
		/// </summary>
		/// <returns>The password to be used when creating Windows tasks.</returns>
		public static string GetWinPassword()
		{
        // Obtain Windows password from db - return empty if db fails.
        var item = SettingsIO.readProgramSetting("WinPassword");
        if (item != null)
        {
            return (string)item;
        }
        return String.Empty;
		}

		public static bool GetWipeHddMenuAvailable()
		{
        // Obtain wipe HDD menu setting from db - return false if db fails.
        var item = SettingsIO.readProgramSetting("MenuWipeHdd");
        if (item == null)
        {
            return false;
        }

        return Convert.ToBoolean(item);
		}

		/// <summary>
		/// Get stored user interface window height.
		/// </summary>
		/// <returns>Height of user interface window.</returns>
		public static double GetWindowHeight()
		{
	    	return ToDouble("WindowHeight", defaultValue: 768);
		}

		/// <summary>
		/// Set stored user interface window height.
		/// </summary>
		/// <returns>Whether operation succeeded.</returns>
		public static bool SetWindowHeight(double windowHeight)
		{
			return SettingsIO.writeProgramSetting ("WindowHeight", windowHeight);
		}

		/// <summary>
		/// Get stored user interface window width.
		/// </summary>
		/// <returns>Width of user interface window.</returns>
		public static double GetWindowWidth()
		{
	    	return ToDouble("WindowWidth", defaultValue: 1024);
		}

		/// <summary>
		/// Set stored user interface window width.
		/// </summary>
		/// <returns>Whether operation succeeded.</returns>
		public static bool SetWindowWidth(double windowWidth)
		{
			return SettingsIO.writeProgramSetting ("WindowWidth", windowWidth);
		}

		/// <summary>
		/// Get stored user interface window state.
		/// </summary>
		/// <returns>State of user interface window.</returns>
		public static string GetWindowState()
		{
        var item = SettingsIO.readProgramSetting("WindowState");
        if (item != null)
        {
            return (string)item;
        }

        return "Normal";
		}

		/// <summary>
		/// Set stored user interface window state.
		/// </summary>
		/// <returns>Whether operation succeeded.</returns>
		public static bool SetWindowState(string windowState)
		{
			return SettingsIO.writeProgramSetting ("WindowState", windowState);
		}

		/// <summary>
		/// Get whether task queue should be periodically refreshed automatically.
		/// </summary>
		/// <returns>Whether task queue should be periodically refreshed automatically.</returns>
		public static bool GetTaskQueueAutoRefresh()
		{
			return ToBool("TaskQueueRefresh", defaultValue: true);
		}

		/// <summary>
		/// Set whether task queue should be periodically refreshed automatically.
		/// </summary>
		/// <returns>Whether operation succeeded.</returns>
		public static bool SetTaskQueueAutoRefresh(bool autoRefresh)
		{
			return SettingsIO.writeProgramSetting ("TaskQueueRefresh", autoRefresh);
		}

		/// <summary>
		/// Obtain the task queue refresh interval in seconds.
		/// </summary>
		/// <returns>The task queue refresh interval in seconds.</returns>
		public static int GetExecutionInterval()
		{
	    	return ToInt("ExecutionInterval", defaultValue: 60);
		}


    	/// <summary>
    	/// Attempts to return setting as type specified.
    	/// If unable to cast given setting as bool,
    	/// default value is returned.
    	/// </summary>
    	/// <param name="key">Setting name</param>
    	/// <param name="defaultValue">Value to be returned if unable to cast given setting</param>
    	/// <returns>Typed setting as a bool</returns>
    	private static bool ToBool(string key, bool defaultValue)
    	{
        	var item = SettingsIO.readProgramSetting(key);
        	return (item == null) ? defaultValue : Convert.ToBoolean(item);
    	}

    	/// <summary>
    	/// Attempts to return setting as type specified.
    	/// If unable to cast given setting as int,
    	/// default value is returned.
    	/// </summary>
    	/// <param name="key">Setting name</param>
    	/// <param name="defaultValue">Value to be returned if unable to cast given setting</param>
    	/// <returns>Typed setting as an int</returns>
    	private static int ToInt(string key, int defaultValue)
    	{
        	var item = SettingsIO.readProgramSetting(key);
        	return (item != null) ? Convert.ToInt32(item) : defaultValue;
    	}

    	/// <summary>
    	/// Attempts to return setting as type specified.
    	/// If unable to cast given setting as double,
    	/// default value is returned.
    	/// </summary>
    	/// <param name="key">Setting name</param>
    	/// <param name="defaultValue">Value to be returned if unable to cast given setting</param>
    	/// <returns>Typed setting as a double</returns>
    	private static double ToDouble(string key, int defaultValue)
    	{
        	var item = SettingsIO.readProgramSetting(key);
        	return (item != null) ? Convert.ToDouble(item) : defaultValue;
    	}
        
    }
}
