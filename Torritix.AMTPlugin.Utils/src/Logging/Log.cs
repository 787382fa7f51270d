using System;
using System.IO;
using Torritix.AMTPlugin.Utils.SettingsIO;
using System.Security.Principal;
using System.Security.AccessControl;
using Principal = System.Security.Principal;
using System.Security.Permissions;
using System.Diagnostics;
using System.Reflection;

namespace Torritix.AMTPlugin.Utils.Logging
{

    /// <summary>
    /// This log utility should provide a consistent and centralized logging mechanism.  Behaviors specified to this point have included:
    /// 
    /// Simple public static interface for all logging
    /// Set log level at application setup - support for writing out limited or no log information at runtime
    /// Logging levels specified - critical or high-level logs vs. more detailed logs w/ runtime info
    /// Log file created at some location - application away from low read/write directory or out of the way of the intended reader
    /// Header information written out to log file - date, application properties, system control info
    /// Log information written to file with every call.
    /// Log assists in reading by outputing a delimeter or at minimum one blank line between entries at a different timeframe.
    /// Log assists in reading by outputing only one timestamp and one set of delimiters between entries at the same timeframe.
    /// </summary>
    public static class Log
    {
        public static string CLASS_BEGIN = "{ ";

        public static string CLASS_END = " }";

        public static string STR_DELIM = " | ";

        /// <summary>
        /// The stack frame is fetched but unused, and source is left empty.
        /// </summary>
        public static void write(LogLevel logLevel, string message)
        {
            if (isLogLevelSufficent(logLevel))
            {
                MethodBase mb = new StackTrace().GetFrame(1).GetMethod();

                string source = "";

                writeToLog(message, source);
            }
        }

        public static void write(LogLevel logLevel, Exception e, string prefix = "")
        {
            if (isLogLevelSufficent(logLevel))
            {
                MethodBase mb = new StackTrace().GetFrame(1).GetMethod();

                string source = "";

                string message = String.Format("Unexpected error at {0}: {1}\n\n{2}\n", e.Source, e.Message, e.ToString());

                // If prefix ends with ": " good to go, otherwise, add a ": " after the \" \"
                if (!prefix.EndsWith(": ") && prefix != "")
                    prefix += ": ";

                message = prefix + message;
                writeToLog(message, source);
            }
        }

        /// <summary>
        /// Only this overload puts the calling type and method into the source, though writeToLog
        /// then discards it.
        /// </summary>
        public static void write(LogLevel logLevel, string message, params Object[] values)
        {
            if (isLogLevelSufficent(logLevel))
            {
                MethodBase mb = new StackTrace().GetFrame(1).GetMethod();

                string source = String.Format("{0}.{1}", mb.ReflectedType.Name, mb.Name);

                // A message whose braces don't match the values given is written as it is, since
                // String.Format would throw on it.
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

        static int logcount = 0;
        private static String LOG_FILE_NAME = "AMTPlugin.log";

        private static string getLogPath()
        {
            return Path.Combine(SettingsHelper.GetLogLocation(), LOG_FILE_NAME);
        }

        /// <summary>
        /// Lower enum values are more important, so a message passes when its level is at or below
        /// the configured level.
        /// </summary>
        private static bool isLogLevelSufficent(LogLevel logLevel)
        {
            return logLevel <= SettingsHelper.GetLogLevel();
        }

        /// <summary>
        /// Timestamp is written to disk when there is a change in timestamp.  Otherewise it isn't written.
        /// Source is written to disk when there is a a change in source.  Otherwise it isn't written.
        /// </summary>
        private static string _lastTimestamp = string.Empty;
        private static string _lastSource = string.Empty;

        /// <summary>
        /// The source argument is cleared on entry, so the source-change branches never fire and
        /// entries are grouped by timestamp alone.
        /// </summary>
        private static void writeToLog(string message, string source)
        {
            source = "";
            string logFilePath = getLogPath();

            if (FilePathHasInvalidChars(logFilePath))
            {
                Console.Write("Invalid file Path " + logFilePath);
                return;
            }

            var delimLine = String.Empty;

            // DateTime.Now formats to whole seconds, so any calls within the same second produce
            // an equal string and share one header.
            var now = String.Format("# {0} #{1}", DateTime.Now, Environment.NewLine);

            // Four cases decide what is written: a new timestamp writes a blank separator line and
            // the stamp, and an unchanged stamp writes neither, so entries within the same second
            // share one header.
            if (now != _lastTimestamp && source != _lastSource)
            {
                _lastSource = source;
                _lastTimestamp = now;
                delimLine = Environment.NewLine;
                source = String.Format(":: {0}{1}", source, Environment.NewLine);
            }
            else if (now != _lastTimestamp && source == _lastSource)
            {
                _lastTimestamp = now;
                source = String.Empty;
            }
            else if (now == _lastTimestamp && source != _lastSource)
            {
                _lastSource = source;
                source = String.Format("{1}:: {0}{1}", source, Environment.NewLine);
                // Blanking the timestamp here drops it from the output when only the source
                // changed.
                now = String.Empty; // This is the smallist syntax so far to do the desired (avoid an additional conditional)
            }
            else
            {
                source = String.Empty;
                now = String.Empty;
            }

            try
            {
                if (CreateLogDirectory())
                {
                    string formattedLogString = String.Format("{0}{1}{2}{3}{4}", delimLine, now, source, message, Environment.NewLine);

                    FileInfo file = new FileInfo(logFilePath);
                    if (file.Exists)
                    {
                        long fileSize = file.Length;
                        // 8 MB, which is 8,388,608 bytes; the file rotates only once it is already
                        // larger than this.
                        long maxFileSize = 1024 * 1024 * 8;

                        if (fileSize > maxFileSize)
                        {
                            // Move the log file and create new one
                            string archiveLogPath;
                            // For example, C:\Logs\AMTPlugin.log is archived as
                            // C:\Logs\AMTPlugin-Archive.log, so at most one archive is kept.
                            archiveLogPath = Path.Combine(Path.GetDirectoryName(logFilePath), Path.GetFileNameWithoutExtension(logFilePath) + "-Archive" + Path.GetExtension(logFilePath));
                            try
                            {
                                // If the file exists, then delete it (maxFile size is enough, we don't need more archives
                                if (File.Exists(archiveLogPath))
                                {
                                    File.Delete(archiveLogPath);
                                }
                                File.Move(logFilePath, archiveLogPath);
                            }
                            catch (Exception ex)
                            {
                                Console.Write("Error attempting to create an archive file " + ex.Message);
                            }
                        }
                    }

                    // The environment header is written once per process, before the first entry;
                    // logcount is raised first because LogEnviorment calls write and would
                    // otherwise recurse.
                    if (logcount == 0)
                    {
                        logcount++;
                        LogEnviorment();
                    }

                    File.AppendAllText(logFilePath, formattedLogString);

                    // After every append, Modify rights are granted to Authenticated Users so that
                    // other accounts can keep writing to the same log.
                    FileSecurity fileSecurity = File.GetAccessControl(logFilePath);
                    
                    SecurityIdentifier securityidentifier = new SecurityIdentifier(WellKnownSidType.AuthenticatedUserSid, null); 
                    
                    // Set the new access settings.
                    fileSecurity.AddAccessRule(new FileSystemAccessRule(securityidentifier,
                                                                        FileSystemRights.Modify,
                                                                        AccessControlType.Allow));


                    File.SetAccessControl(logFilePath, fileSecurity);
                }
            }
            catch (Exception ex)
            {
                Console.Write("Error attempting to write to log file: " + logFilePath + " " + ex.ToString());
            }
        }

        private static void LogEnviorment()
        {
            write(LogLevel.DEBUG, "File and Environment ---------------");
            // GetCallingAssembly here reports the assembly that called LogEnviorment, which is
            // this one.
            FileVersionInfo myFileVersionInfo = FileVersionInfo.GetVersionInfo(Assembly.GetCallingAssembly().Location);
            write(LogLevel.DEBUG, "File: " + myFileVersionInfo.FileName);
            write(LogLevel.DEBUG, "FileVersion: " + myFileVersionInfo.FileVersion);
            write(LogLevel.DEBUG, "Description: " + myFileVersionInfo.FileDescription);
            write(LogLevel.DEBUG, "OS: " + Environment.OSVersion);
            try
            {
                // This entry is logged at NORMAL while the rest of the header is DEBUG, so the
                // level shows even when debug output is off.
                write(LogLevel.NORMAL, "Log Level: " + SettingsIO.SettingsIO.readProgramSetting("LogLevel").ToString());
            }
            catch
            {
                write(LogLevel.DEBUG, "Unable to determine Log Level");
            }
            write(LogLevel.DEBUG, "-----------------------------------");
        }

        /// <summary>
        /// Returns false if the location cannot be read or the directory cannot be created; an
        /// existing directory counts as success.
        /// </summary>
        private static bool CreateLogDirectory()
        {
            bool result = true;
            string directory = String.Empty;

            try
            {
                directory = SettingsHelper.GetLogLocation();                
                if (!Directory.Exists(directory))
                {
                    try
                    {
                        Directory.CreateDirectory(directory);
                    }
                    catch
                    {
                        result = false;
                        Console.Write("Error attempting to create log file directory: " + directory);
                    }
                   
                }
            }
            catch
            {
                result = false;
                
                Console.WriteLine("Error getting log file directory info: "+ directory);
            }
            return result;
        }

        /// <summary>
        /// Builds a character class from the platform's invalid path characters and reports whether
        /// any of them appears in the path.
        /// </summary>
        private static bool FilePathHasInvalidChars(string path)
        {
            string CharsToMatch = String.Empty;
            foreach (char c in Path.GetInvalidPathChars())
            {
                CharsToMatch += c.ToString();
            }

            string smartFormatRX = @"[" + System.Text.RegularExpressions.Regex.Escape(CharsToMatch) + "]";

            System.Text.RegularExpressions.Regex smartFormatRegex = new System.Text.RegularExpressions.Regex(smartFormatRX);
            if (smartFormatRegex.IsMatch(path))
                return true;
            else
                return false;
        }
    }
}
