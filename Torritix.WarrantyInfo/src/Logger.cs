/*
 * Static logger that appends timestamped lines to a monthly file in a folder under %TEMP%, unless
 * DisableLogging is "1" under the tool's HKLM registry key. The static constructor decides once
 * per process whether logging is on, and creates the folder. Each log call then creates the
 * month's file if needed, archives it once it exceeds 8 MiB, and appends the line. Failures are
 * printed to the console and never thrown to callers.
 */
using System;
using Torritix.WarrantyInfo;
using System.IO;
using Microsoft.Win32;

namespace Torritix.WarrantyInfo
{
    public class Logger
    {
        /// <summary>
        /// Set only in the static constructor. Once true, every log call returns immediately,
        /// including console echoes requested with ShowOnConsole.
        /// </summary>
        static bool loggingDisabled = false;
        private string filePath = Environment.CurrentDirectory;
        /// <summary>
        /// Stays "" if the registry read throws before the folder is chosen. In that case the log
        /// files are created relative to the current directory.
        /// </summary>
        private static string LogFolder = "";

        static Logger()
        {
            LogFolder = "";

            string registrypath = "";
            if (UserPreferences.is64BitArchitecture())
            {
                registrypath = @"Software\Wow6432Node\Torritix\ClientIntegrationPack\Warranty";
            }
            else
            {
                registrypath = @"Software\Torritix\ClientIntegrationPack\Warranty";
            }
            
            try
            {
                // The key is opened read-only, as it is only read. An exception here skips the
                // rest of the try block, leaving logging enabled with an empty LogFolder.
                RegistryKey key = Registry.LocalMachine.OpenSubKey(registrypath, false);
                        if (key != null)
                        {
                            // A missing value defaults to "0". A string "1" or a DWORD 1, which
                            // ToString turns into "1", disables logging; anything else leaves it
                            // on.
                            String val = key.GetValue("DisableLogging", "0").ToString();
                            
                            if (val.Equals("1"))
                            {
                                loggingDisabled = true;
                            }
                        }

                if (!loggingDisabled)
                {
                    string tempPath = Environment.GetEnvironmentVariable("TEMP");
                    LogFolder = tempPath + "\\Torritix\\ClientIntegrationPack\\Warranty\\log\\";
                    if (!Directory.Exists(LogFolder))
                    {
                        Directory.CreateDirectory(LogFolder);
                    }
                }
               
            }
            catch(Exception)
            {
                //do nothing..just go along with the default
            }
            
        }

        public static void log(String message, LoggingOption logOption)
        {
            if (loggingDisabled)
                return;

            if (logOption == LoggingOption.ShowOnConsole)
            {
                Console.WriteLine(message);
            }

            DateTime now = System.DateTime.Now;

            // The name depends only on the month, for example "Warranty_Log07.log". The same month
            // in every year reuses one file.
            String logFile = LogFolder + "Warranty_Log" + now.ToString("MM") + ".log";
            if (!File.Exists(logFile))
            {
                try
                {
                    FileStream file = File.Create(logFile);
                    file.Close();
                }
                catch (Exception e)
                {
                    Console.WriteLine(e.Message);
                }
            }
            try
            {
                FileInfo logFileInfo = new FileInfo(logFile);
                if (logFileInfo.Exists)
                {
                    long fileSizeInBytes = logFileInfo.Length;
                    // 8 << 20 is 8,388,608 bytes. The size is checked before writing, so a file
                    // just under the limit can grow past it by one line. When the limit is passed,
                    // the file is renamed to the month's -Archive name, replacing any earlier
                    // archive, and AppendText then starts a new file.
                    long maxSizeInBytes = 8L << 20;
                    if (maxSizeInBytes < fileSizeInBytes)
                    {
                        string backupPath = Path.Combine(
                          Path.GetDirectoryName(logFile),
                          Path.GetFileNameWithoutExtension(logFile) + "-Archive" + Path.GetExtension(logFile));
                        try
                        {
                            if (File.Exists(backupPath))
                            {
                                File.Delete(backupPath);
                            }
                            File.Move(logFile, backupPath);
                        }
                        catch (Exception e)
                        {
                            Console.Write("Error attempting to create an archive file " + e.Message);
                        }
                    }
                }

                StreamWriter file1 = File.AppendText(logFile);
                // Each line is prefixed with the month, day and 24-hour time.
                file1.WriteLine(now.ToString("MM/dd HH:mm") + "> " + message);

                file1.Flush();
                file1.Close();
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }
        }

        public static void log(String message)
        {
            // File-only logging: the message is never shown on the console.
            Logger.log(message, LoggingOption.None);
        }
    }
}
