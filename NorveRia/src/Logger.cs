/*
 * Static logger that appends timestamped lines to a monthly file and can also echo them to the
 * console. The static constructor runs once before first use, reads a DisableLogging value from
 * the local machine registry and, unless that value is "1", creates the log folder under the user
 * profile. When logging is disabled, log returns at once, so even ShowOnConsole messages are not
 * printed.
 */
using System;
using System.IO;
using Microsoft.Win32;

namespace NorveRia
{
    public enum LoggingOption
    {
        ShowOnConsole,
        None
    };

    public class Logger
    {
        private string filePath = Environment.CurrentDirectory;        
        private static bool loggingDisabled;

        private static string LogFolder;

        static Logger()
        {
            loggingDisabled = false;

            // Initialize Log Folder
            LogFolder = "";

            string regKey = "";

            // The registry path depends on UserPreferences.is64BitArchitecture; when it returns
            // true, the Wow6432Node branch is read.
            if (UserPreferences.is64BitArchitecture())
            {
                regKey = @"Software\Wow6432Node\Torritix\ClientIntegrationPack\Warranty";
            }
            else
            {
                regKey = @"Software\Torritix\ClientIntegrationPack\Warranty";
            }


            // Any exception from the registry read or from creating the folder is swallowed. If
            // LogFolder is still empty when that happens, log files go to the current directory.
            try
            {
                RegistryKey rk = Registry.LocalMachine.OpenSubKey(regKey, false);
                if (rk != null)
                {
                    // A missing value defaults to "0", and only the exact string "1" disables
                    // logging.
                    string result = rk.GetValue("DisableLogging", "0").ToString();
                    if (result.Equals("1"))
                    {
                        loggingDisabled = true;
                    }
                }
                if (!loggingDisabled)
                {
                    //Create the log folder
                    string strUserProFolder = Environment.GetEnvironmentVariable("USERPROFILE");
                    LogFolder = strUserProFolder + @"\AppData\Local\Torritix\ClientIntegrationPack\log\";

                    if (!Directory.Exists(LogFolder))
                        Directory.CreateDirectory(LogFolder);
                }
            }
            catch (Exception)
            {
            }
        }

        public static void log(String message, LoggingOption logOption)
        {

            if (loggingDisabled)
                return;

            if (logOption == LoggingOption.ShowOnConsole)
                Console.WriteLine(message);
            DateTime currDateTimeObj = DateTime.Now;

            // There is one file per month number. A message logged in March goes to
            // Warranty_Log03.log, and that same file is appended to in March of every year.
            string logFileName = LogFolder + "Warranty_Log" + currDateTimeObj.ToString("MM") + ".log";

            if (!File.Exists(logFileName))
            {
                try
                {
                    FileStream fs = File.Create(logFileName);
                    fs.Close();
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex.Message);
                }

            }
            try
            {
                StreamWriter sw = File.AppendText(logFileName);

                // Each line starts with month/day and a 24-hour hour:minute, then "> " and the
                // message.
                sw.WriteLine(currDateTimeObj.ToString("MM/dd HH:mm") + "> " + message);

                sw.Flush();
                sw.Close();
            }
            catch (Exception e)
            {
                // Failures to write are printed to the console and are never thrown to the caller.
                Console.WriteLine(e.Message);
            }
        }

        public static void log(String message)
        {
            // The one-argument form writes to the file only, with no console echo.
            log(message, LoggingOption.None);
        }
    }
}
