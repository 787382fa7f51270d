/*
 * Appends diagnostic lines to DCIP.log at the root of the system drive, and moves it to a single
 * archive once it grows past 8 MiB. Each public Debug overload takes its caller's name from the
 * stack, builds the message text and hands both to DebugWrite, which does all the file work.
 * DebugWrite keeps the last timestamp and source in static fields, so a header is written only
 * when one of them changes. On the first write in the process it logs a block describing the
 * running assembly and OS before the message itself. Failures while logging are swallowed, so
 * callers never see an exception from here.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;

namespace Microsoft.ConfigurationManagement.OemDeployment.Dell.SccmPlugin.Utils
{
    public static class Log
    {
        /// <summary>
        /// These hold the last header values written and are compared on the next call to decide
        /// which header parts to repeat; all callers in the process share them.
        /// </summary>
        static string _lastTimestamp = string.Empty;
        static string _lastSource = string.Empty;
        private static void DebugWrite(string message, string source)
        {
            source = "";
            try
            {
                // The path is built from SystemDrive plus a separator, so a system drive of C:
                // gives C:\DCIP.log.
                string DCIPName = Path.Combine(String.Format(@"{0}" + Path.DirectorySeparatorChar, System.Environment.GetEnvironmentVariable("SystemDrive")), "DCIP.log");
                if (!(File.Exists(DCIPName)))
                {
                    try
                    {
                        // The file is created and closed at once so the size check below has a
                        // file to read.
                        var sw = File.Create(DCIPName);
                        sw.Close();
                    }
                    catch (Exception x)
                    {
                        Console.WriteLine(x.Message.ToString());
                    }
                }
                long filesize;
                long configsize;
                System.IO.FileInfo fi = new System.IO.FileInfo(DCIPName);
                if (fi.Exists)
                {
                    filesize = fi.Length;
                    // 8388608 bytes is 8 MiB. A larger file is moved to DCIP-Archive.log beside
                    // it, and any earlier archive is deleted first, so only one archive is kept
                    // and the append below starts a fresh log.
                    configsize = 8388608;
                    if (configsize < filesize)
                    {
                        string archivepath = Path.Combine(Path.GetDirectoryName(DCIPName), Path.GetFileNameWithoutExtension(DCIPName) + "-Archive" + Path.GetExtension(DCIPName));
                        try
                        {
                            if (File.Exists(archivepath)) { File.Delete(archivepath); }
                            File.Move(DCIPName, archivepath);
                        }
                        catch (Exception ex)
                        {
                            Console.Write("Error attempting to create an archive file " + ex.Message);
                        }
                    }
                }

                string extraLine = string.Empty;
                // DateTime.Now is formatted in the current culture's default format, so
                // consecutive messages with the same formatted time share one header.
                string timestamp = String.Format("# {0} #{1}", DateTime.Now, Environment.NewLine);
                // Four cases decide the header. A changed timestamp is printed. A changed source
                // is printed as a ":: source" line. When both change, a blank line goes before the
                // block. When neither changes, the message is written bare.
                if (timestamp != _lastTimestamp && source != _lastSource)
                {
                    // New timestamp and new source of caller
                    _lastSource = source;
                    _lastTimestamp = timestamp;
                    extraLine = Environment.NewLine;
                    source = String.Format(":: {0}{1}", source, Environment.NewLine);
                }
                else if (timestamp != _lastTimestamp && source == _lastSource)
                {
                    // New timestamp and same source of caller
                    _lastTimestamp = timestamp;
                    source = string.Empty;
                }
                else if (timestamp == _lastTimestamp && source != _lastSource)
                {
                    // Same timestamp and new source of caller
                    _lastSource = source;
                    source = String.Format("{1}:: {0}{1}", source, Environment.NewLine);
                    timestamp = string.Empty;
                }
                else
                {
                    source = string.Empty;
                    timestamp = string.Empty;
                }

                // logcount is raised before LogEnviorment runs because that method calls Debug,
                // which comes back here. With the count already at 1, the nested calls skip this
                // block instead of recursing, and their lines are written before the current
                // message.
                if (logcount == 0)
                {
                    logcount++;
                    LogEnviorment();
                }

                // An exception from the path, the size check or this append lands in the empty
                // catch below, so that write is lost without any report.
                File.AppendAllText(DCIPName, String.Format("{0}{1}{2}{3}{4}", extraLine, timestamp, source, message, Environment.NewLine));
            }
            catch
            {
                // do nothing
            }
        }

        private static void LogEnviorment()
        {
            Log.Debug("File and Environment ---------------");
            // GetCallingAssembly yields the assembly of the method that called this one, which is
            // DebugWrite, so the file and version reported are those of this logging assembly.
            FileVersionInfo FVInfo = FileVersionInfo.GetVersionInfo(Assembly.GetCallingAssembly().Location);
            Log.Debug("File: " + FVInfo.FileName);
            Log.Debug("FileVersion: " + FVInfo.FileVersion);
            Log.Debug("Description: " + FVInfo.FileDescription);
            Log.Debug("OS: " + Environment.OSVersion);
            Log.Debug("-----------------------------------");

        }

        /// <summary>
        /// The count only goes from 0 to 1; it marks whether the environment block has been written
        /// in this process.
        /// </summary>
        static int logcount = 0;

        public static void Debug(string message)
        {
            // Frame 0 is Debug itself, so frame 1 is the method that called it; the source becomes
            // "Type.Method".
            StackTrace stackTrace = new StackTrace();
            MethodBase methodBase = stackTrace.GetFrame(1).GetMethod();
            string source = string.Format("{0}.{1}", methodBase.ReflectedType.Name, methodBase.Name);
            DebugWrite(message, source);
        }
        public static void Debug(Exception error)
        {
            StackTrace stackTrace = new StackTrace();
            MethodBase methodBase = stackTrace.GetFrame(1).GetMethod();
            string source = string.Format("{0}.{1}", methodBase.ReflectedType.Name, methodBase.Name);
            // Source and Message are combined with ToString, which repeats the message and adds
            // the exception type, stack trace and any inner exceptions.
            string message = String.Format("Unexpected error at {0}: {1}\n\n{2}\n", error.Source, error.Message, error.ToString());
            DebugWrite(message, source);
        }
        public static void Debug(string message, params object[] values)
        {
            StackTrace stackTrace = new StackTrace();
            MethodBase methodBase = stackTrace.GetFrame(1).GetMethod();
            string source = string.Format("{0}.{1}", methodBase.ReflectedType.Name, methodBase.Name);
            // String.Format throws if the placeholders exceed the values given; the raw message
            // is written instead in that case.
            string body;
            try { body = String.Format(message, values); }
            catch (FormatException) { body = message; }
            DebugWrite(body, source);
        }
    }
}
