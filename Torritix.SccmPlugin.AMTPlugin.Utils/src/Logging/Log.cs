using System;
using System.Diagnostics;
using System.Reflection;
using Torritix.SccmPlugin.AMTPlugin.Utils.SettingsIO;

namespace Torritix.SccmPlugin.AMTPlugin.Utils.Logging
{

    /// <summary>
    /// Writes entries to the plugin log file.
    /// </summary>
    public static class Log
    {

        #region Constants
        
        public static string CLASS_BEGIN = "{ ";
        public static string CLASS_END = " }";
        public static string STR_DELIM = " | ";
        private static string LOG_FILE_NAME = "AMTPlugin.log";
        #endregion

        #region Class Variables

        /// <summary>
        /// Last timestamp used in log entry.
        /// </summary>
        private static string _lastTimestamp = String.Empty;

        /// <summary>
        /// Last source used in log entry.
        /// </summary>
        private static string _lastSource = String.Empty;

        #endregion


        /// <summary>
        /// Write an entry to the log.
        /// </summary>
        /// <param name="logLevel">Log level.</param>
        /// <param name="message">Message to be written to log.</param>
        public static void write (LogLevel logLevel, string message) 
        {
            // Check if logging is enabled
            if (isLogLevelSufficent(logLevel))
            {
                // Get stack info
                StackTrace trace = new StackTrace();
                MethodBase method = trace.GetFrame(1).GetMethod();
                string source = String.Format("{0}.{1}", method.ReflectedType.Name, method.Name);
                // Perform logging
                writeToLog(message, source);
            }
        }

        /// <summary>
        /// Log unhandled exception.
        /// </summary>
        /// <param name="e">Exception to be logged.</param>
        public static void write (LogLevel logLevel, Exception e)
        {
            // Check if logging is enabled
            if (isLogLevelSufficent(logLevel))
            {
                // Get stack info
                StackTrace trace = new StackTrace();
                MethodBase method = trace.GetFrame(1).GetMethod();
                string source = String.Format("{0}.{1}", method.ReflectedType.Name, method.Name);
                // Construct message
                string message = String.Format("Unexpected error at {0}: {1}\n\n{2}\n", e.Source, e.Message, e.ToString());
                
                // Perform logging
                writeToLog(message, source);
            }
        }

        /// <summary>
        /// Write an entry to the log.
        /// </summary>
        /// <param name="logLevel">Log level.</param>
        /// <param name="message">Message to be written to log.</param>
        public static void write (LogLevel logLevel, string message, params object[] values)
        {
            // Check if logging is enabled
            if (isLogLevelSufficent(logLevel))
            {
                // Get stack info
                StackTrace trace = new StackTrace();
                MethodBase method = trace.GetFrame(1).GetMethod();
                string source = String.Format("{0}.{1}", method.ReflectedType.Name, method.Name);
                // Perform logging; a message whose braces don't match the values given is
                // written as it is, since String.Format would throw on it.
                string body;
                try { body = String.Format(message, values); }
                catch (FormatException) { body = message; }
                writeToLog(body, source);
            }
        }

        
        public static bool AssureLogDirectoryExists()
        {
            return CreateLogDirectory();
        }

        #region Helper Methods

        /// <summary>
        /// Get current log path.
        /// </summary>
        /// <returns>Log file path.</returns>
        private static string getLogPath()
        {
            return System.IO.Path.Combine(SettingsHelper.GetLogLocation (), LOG_FILE_NAME);
        }


        /// <summary>
        /// Is the log level of given message sufficent.
        /// </summary>
        /// <param name="logLevel">Log level of message.</param>
        private static bool isLogLevelSufficent(LogLevel logLevel)
        {
            return (logLevel <= SettingsHelper.GetLogLevel());
        }

        /// <summary>
        /// Write message to log file.
        /// </summary>
        /// <param name="message">Log message.</param>
        private static void writeToLog(string message, string source)
        {
            // Get current log file path
            string logFile = getLogPath();

            // Get message for carriage return & source diff
            string cr = String.Empty;
            string timestamp = String.Format("# {0} #{1}", DateTime.Now, Environment.NewLine);

            // If timestamp and source differ from previous item (add cr)
            if (timestamp != _lastTimestamp && source != _lastSource)
            {
                //---------------------------
                // Update current timestamp and source in memory
                //---------------------------
                _lastSource = source;
                _lastTimestamp = timestamp;

                //---------------------------
                // Add space above timestamp and source not in timestamp line
                //---------------------------
                cr = Environment.NewLine;
                source = String.Format(":: {0}{1}", source, Environment.NewLine);
            }
            // If only log timestamp has changed, clear out source
            else if (timestamp != _lastTimestamp && source == _lastSource)
            {
                _lastTimestamp = timestamp;
                source = String.Empty;
            }
            // If only source has changed, clear out timestamp
            else if (timestamp == _lastTimestamp && source != _lastSource)
            {
                _lastSource = source;
                source = String.Format("{1}:: {0}{1}", source, Environment.NewLine);
                timestamp = String.Empty;
            }
            // None has changed, clear out both
            else
            {
                source = String.Empty;
                timestamp = String.Empty;
            }
            
            // Log it
            try
            {
                if (CreateLogDirectory ())
                {
                    string logString = String.Format("{0}{1}{2}{3}{4}", cr, timestamp, source, message, Environment.NewLine);
                    System.IO.File.AppendAllText(logFile, logString);
                }
            }
            catch
            {
                // Unhandled exceptions in log class are ignored
                System.Console.Write("Error attempting to write to log file: " + logFile);
            }
        }

        private static bool CreateLogDirectory()
        {
            bool csuccess = true;
            string logDirectory = String.Empty;

            try
            {
                logDirectory = SettingsHelper.GetLogLocation();

                if (!System.IO.Directory.Exists(logDirectory))
                {
                    try
                    {
                        System.IO.Directory.CreateDirectory(logDirectory);
                    }
                    catch
                    {
                        csuccess = false;
                        // Unhandled exceptions in log class are ignored
                        System.Console.Write("Error attempting to create log file directory: " + logDirectory);
                    }
                }

            }
            catch
            {
                csuccess = false;
                System.Console.WriteLine("Error getting log file directory info: " + logDirectory);
            }

            return csuccess;
        }
        #endregion
    }
}
