/*
 * Writes leveled text messages to one log file under LogLocation and keeps that file bounded by
 * moving it to a single archive file once it grows too large. Each write overload checks its level
 * against LogLevel, builds the message text and hands it to writeToLog. writeToLog checks the
 * path, makes sure the directory exists, adds a timestamp line only when the timestamp text
 * changes, and appends. The last timestamp and source are static state shared by all calls. The
 * first message that reaches the append step is preceded by an environment header sent through the
 * same write path.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Principal;
using System.Security.AccessControl;
using System.Diagnostics;
using System.Reflection;
using System.Text.RegularExpressions;

namespace Torritix.CommonFramework.Logging
{
    /// <summary>
    /// Ordered by verbosity: a message passes when its level's number is not above the configured
    /// LogLevel, so these numeric values carry meaning.
    /// </summary>
    public enum LogLevelEnum
    {
        NONE = 0,
        NORMAL = 1,
        DEBUG = 2
    }
    
    public static class Log
    {
        public static string CLASS_BEGIN = "{ ";
        public static string CLASS_END = " }";
        public static string STR_DELIM = " | ";
        
        private static string LOG_FILE_NAME = "AMTPlugin.log";
        /// <summary>
        /// Holds the timestamp header text last written, so consecutive messages whose timestamps
        /// print the same share one header line.
        /// </summary>
        private static string _lastTimestamp = string.Empty;
        /// <summary>
        /// Holds the source text last written; writeToLog compares it the same way as
        /// _lastTimestamp.
        /// </summary>
        private static string _lastSource = string.Empty;

        /// <summary>
        /// Raised to 1 before LogEnvironment runs, so the header is emitted at most once per
        /// process and its own nested writes do not start it again.
        /// </summary>
        private static int logcount = 0;

        /// <summary>
        /// Left unset, this is NONE, and only messages written at level NONE pass the filter.
        /// </summary>
        public static LogLevelEnum LogLevel { get; set; }
        /// <summary>
        /// Needs to be set before logging, since getLogPath combines it with the fixed file name
        /// and CreateLogDirectory creates it when missing.
        /// </summary>
        public static string LogLocation { get; set; }
        public static string productName { get; set; }
        public static string productVersion { get; set; }

        public static bool logEnvironmentEnabled { get; set; }
        
        private static Dictionary<string, LogLevelEnum> logLevelDict = new Dictionary<string, LogLevelEnum>()
        {
            {"None", LogLevelEnum.NONE},
            {"Normal", LogLevelEnum.NORMAL},
            {"Debug", LogLevelEnum.DEBUG}
        };

        public static void write(LogLevelEnum logLevel, string message)
        {
            if (isLogLevelSufficent(logLevel) == false)
            {
                return;
            }
            
            new StackTrace().GetFrame(1).GetMethod();
            string source = "";

            writeToLog(message, source);
        }
        
        /// <summary>
        /// The prefix gets ": " appended unless it already ends with it or is empty, so "Init"
        /// yields "Init: Unexpected error at ...", and "" leaves the message unprefixed.
        /// </summary>
        public static void write(LogLevelEnum logLevel, Exception e, string prefix="")
        {
            if (isLogLevelSufficent(logLevel) == false)
            {
                return;
            }

            new StackTrace().GetFrame(1).GetMethod();
            string source = "";

            string errMessage = string.Format("Unexpected error at {0}: {1}\n\n{2}\n", e.Source,e.Message,e.ToString());
            if (prefix.EndsWith(": ")==false && prefix != "")
            {
                prefix = prefix + ": ";
            }
            errMessage = prefix + errMessage;
            writeToLog(errMessage, source);
        }
        
        /// <summary>
        /// Formats like string.Format, so write(LogLevelEnum.NORMAL, "Loaded {0} items", 3) writes
        /// "Loaded 3 items".
        /// </summary>
        public static void write(LogLevelEnum logLevel, string message, params object[] values)
        {
            if (isLogLevelSufficent(logLevel) == false)
            {
                return;
            }

            MethodBase method = new StackTrace().GetFrame(1).GetMethod();
            string source = string.Format("{0}.{1}", method.ReflectedType.Name, method.Name);

            // A message whose braces don't match the values given is written as it is, since
            // string.Format would throw on it.
            string body;
            try { body = string.Format(message, values); }
            catch (FormatException) { body = message; }
            writeToLog(body, source);
        }

        public static bool AssureLogDirectoryExists()
        {
            return CreateLogDirectory();
        }

        private static string getLogPath()
        {
            return Path.Combine(LogLocation, LOG_FILE_NAME);
        }

        /// <summary>
        /// With LogLevel NORMAL (1), a DEBUG (2) message is dropped, while NORMAL and NONE messages
        /// are kept.
        /// </summary>
        private static bool isLogLevelSufficent(LogLevelEnum logLevel)
        {
            return logLevel <= LogLevel;
        }
        
        /// <summary>
        /// Builds one block of text for the message and appends it to the log file, rotating the
        /// file first if it has grown past the size limit.
        /// </summary>
        private static void writeToLog(string message, string source)
        {
            source = ""; //set to empty to skip writing the logs sources in general
            string path = getLogPath();

            if (FilePathHasInvalidChars(path))
            {
                Console.Write(string.Format("Invalid file Path {0}", path));
                return;
            }

            string newline = string.Empty;
            // DateTime.Now is rendered in the current culture's default format, so two messages
            // only share a header when the printed time is identical.
            string timestamp = string.Format("# {0} #{1}", DateTime.Now, Environment.NewLine);

            // Decides which headers to write by comparing against the last timestamp and source: a
            // changed timestamp with a changed source writes a blank line, the timestamp and the
            // source; a changed timestamp alone writes just the timestamp; otherwise the timestamp
            // is left out. The shared state is updated as each header is written.
            if (timestamp != _lastTimestamp && source != _lastSource)
            {
                _lastSource = source;
                _lastTimestamp = timestamp;
                newline = Environment.NewLine;
                source = string.Format(":: {0}{1}", source, Environment.NewLine);
            }
            else if (timestamp != _lastTimestamp && source == _lastSource)
            {
                _lastTimestamp = timestamp;
                source = string.Empty;
            }
            else if (timestamp == _lastTimestamp && source != _lastSource)
            {
                _lastSource = source;
                source = string.Format("{1}:: {0}{1}", source, Environment.NewLine);
                timestamp = string.Empty;
            }
            else
            {
                // source == _lastSource && timestamp == _lastTimestamp
                source = string.Empty;
                timestamp = string.Empty;
            }

            try
            {
                // Nothing is written when the directory cannot be created; CreateLogDirectory has
                // already reported this on the console.
                if (CreateLogDirectory())
                {
                    // Written in order: optional blank line, timestamp line, source line, message,
                    // then a line break.
                    string logData = string.Format("{0}{1}{2}{3}{4}", newline, timestamp, source, message, Environment.NewLine);
                    FileInfo file = new FileInfo(path);

                    if (file.Exists)
                    {
                        long fileLength = file.Length;
                        // 8388608 bytes is 8 MiB (8 × 1024 × 1024); rotation happens only once the
                        // file is strictly larger than this.
                        long maxFileSize = 8388608;

                        if (maxFileSize < fileLength)
                        {
                            // Inserts "-Archive" before the extension, so Logs\AMTPlugin.log is
                            // moved to Logs\AMTPlugin-Archive.log, replacing any earlier archive.
                            string archiveFile = Path.Combine(Path.GetDirectoryName(path), Path.GetFileNameWithoutExtension(path) + "-Archive" + Path.GetExtension(path));

                            try
                            {
                                if (File.Exists(archiveFile))
                                {
                                    File.Delete(archiveFile);
                                }

                                // The old archive is deleted first because File.Move does not
                                // overwrite an existing target. If the move fails, the error is
                                // only printed and appending continues to the large file.
                                File.Move(path, archiveFile);
                            }
                            catch (Exception ex)
                            {
                                Console.Write("Error attempting to create an archive file " + ex.Message);
                            }
                        }
                    }
                   
                    // LogEnvironment's lines are appended before this message, because logData was
                    // already built above.
                    if (logcount == 0)
                    {
                        logcount++;
                        LogEnvironment();
                    }

                    // Checked after rotation, so a file recreated right after archiving also gets
                    // the access rule below.
                    bool newFile = !File.Exists(path);

                    File.AppendAllText(path, logData);

                    //Change the access rule for a new file so all other users can append (and archive) their logs
                    if (newFile)
                    {
                        FileSecurity fSecurity = File.GetAccessControl(path);
                        SecurityIdentifier SID = new SecurityIdentifier(WellKnownSidType.WorldSid, null);
                        fSecurity.AddAccessRule(new FileSystemAccessRule(SID, FileSystemRights.Modify, AccessControlType.Allow));
                        File.SetAccessControl(path, fSecurity);
                    }
                }
            }
            catch (Exception e)
            {
                Console.Write("Error attempting to write to log file: " + path + " " + e.ToString());
            }
        }

        /// <summary>
        /// Writes a framed header with the log path, level, product details when set, and OS
        /// version. Each line goes through write at NORMAL, so the header appears only when
        /// LogLevel is at least NORMAL.
        /// </summary>
        private static void LogEnvironment()
        {
            if (!logEnvironmentEnabled)
                return;

            write(LogLevelEnum.NORMAL, "-----------------------------------------------------");
            write(LogLevelEnum.NORMAL, "Product and Environment");
            write(LogLevelEnum.NORMAL, "-----------------------------------------------------");
            try
            {
                string str = getLogPath();
                if (!string.IsNullOrEmpty(str))
                {
                    write(LogLevelEnum.NORMAL, "Log File: " + str);
                }
                write(LogLevelEnum.NORMAL, "Log Level: " + LogLevel.ToString());
                if (!string.IsNullOrEmpty(productName))
                {
                    write(LogLevelEnum.NORMAL, "Product Name: " + productName);
                }
                if (!string.IsNullOrEmpty(productVersion))
                {
                    write(LogLevelEnum.NORMAL, "Product Version: " + productVersion);
                }
                write(LogLevelEnum.NORMAL, "OS: " + Environment.OSVersion);
            }
            catch (Exception ex)
            {
                write(LogLevelEnum.NORMAL, "Exception encountered while generating the log file header lines: " + ex.Message);
            }
            write(LogLevelEnum.NORMAL, "-----------------------------------------------------");
        }

        /// <summary>
        /// Returns true when LogLocation already exists or was created. Any failure is printed to
        /// the console and returns false instead of throwing.
        /// </summary>
        private static bool CreateLogDirectory()
        {
            bool success = true;
            string directory = String.Empty;
            try
            {
                directory = LogLocation;

                if (!Directory.Exists(directory))
                {
                    try
                    {
                        Directory.CreateDirectory(directory);
                    }
                    catch
                    {
                        success = false;
                        Console.Write("Error attempting to create log file directory: " + directory);
                    }
                }
            }
            catch
            {
                success = false;
                Console.WriteLine("Error getting log file directory info: " + directory);
            }
            return success;
        }

        #region CheckIfFileIsValid

        /// <summary>
        /// Builds a regex character class from the platform's invalid path characters, escaped so
        /// none of them acts as a regex operator. It returns true on the first match.
        /// </summary>
        private static bool FilePathHasInvalidChars(string path)
        {
            string invalidPathChars = string.Empty;
            foreach (char c in Path.GetInvalidPathChars())
            {
                invalidPathChars = invalidPathChars + c.ToString();
            }
            string regexSearch = "[" + Regex.Escape(invalidPathChars) + "]";
            Regex r = new Regex(regexSearch);
            if (r.IsMatch(path))
            {
                return true;
            }
            else
            {
                // Any ".." is rejected as well, so a LogLocation such as C:\Logs\..\Other blocks
                // all writes.
                if (path.Contains(".."))
                {
                    return true;
                }
            }
            return false;
        }
        
        #endregion
    }
}
