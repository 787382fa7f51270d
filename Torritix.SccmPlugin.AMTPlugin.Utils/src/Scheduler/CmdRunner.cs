/*
 * Launches an external command as a hidden child process, either without waiting or while
 * capturing its output. RunAsync starts the process and returns at once with whether the start
 * worked. RunSync reads both output streams, takes success from an empty stderr, and returns
 * everything in a CmdResults. Both methods catch and log exceptions instead of throwing, so
 * callers see a failure only through the returned value.
 */
using System;
using System.Security.Permissions;
using Torritix.SccmPlugin.AMTPlugin.Utils.Logging;
using System.Diagnostics;

namespace Torritix.SccmPlugin.AMTPlugin.Utils.Scheduler
{
    [SecurityPermission(SecurityAction.LinkDemand, ControlThread = true)]
    public class CmdRunner
    {
        /// <summary>
        /// Returns true once Start succeeds. The Process object is disposed right away, which
        /// releases the handle without ending the child, so the child's exit code is never
        /// observed.
        /// </summary>
        public bool RunAsync(string cmd, string args)
        {
            bool result = true;
            try
            {
                Log.write(LogLevel.DEBUG, "Starting asynchronous process: {0}", cmd);
                using (Process p = new Process())
                {
                    ProcessStartInfo pi = new ProcessStartInfo();
                    pi.FileName = cmd;
                    pi.Arguments = args;
                    pi.CreateNoWindow = true;
                    pi.UseShellExecute = false;
                    pi.Verb = "runas";

                    p.StartInfo = pi;
                    p.Start();
                }
            }
            catch (Exception ex)
            {
                result = false;
                Log.write(LogLevel.NORMAL, ex);
            }

            return result;
        }

        public CmdResults RunSync(string cmd, string args)
        {
            CmdResults results = new CmdResults();
            try
            {
                Log.write(LogLevel.DEBUG, "Starting synchronous process: {0}", cmd);
                using (Process p = new Process())
                {
                    ProcessStartInfo pi = new ProcessStartInfo();
                    pi.FileName = cmd;
                    pi.Arguments = args;
                    pi.CreateNoWindow = true;
                    pi.UseShellExecute = false;
                    pi.RedirectStandardOutput = true;
                    pi.RedirectStandardError = true;
                    pi.Verb = "runas";

                    p.StartInfo = pi;
                    p.Start();
                    // stderr is read in the background while stdout is read, so neither pipe
                    // buffer can fill up and block the child.
                    var errorTask = p.StandardError.ReadToEndAsync();
                    // Reading stdout to the end blocks until the child closes its output, which
                    // normally means it has finished writing.
                    results.StandardOutput = p.StandardOutput.ReadToEnd();
                    results.StandardError = errorTask.Result;
                    // Success means nothing was written to stderr, and the exit code plays no
                    // part. A child that fails silently is reported as true, and one that only
                    // writes warnings to stderr is reported as false.
                    results.Result = String.IsNullOrEmpty(results.StandardError);
                    Log.write(LogLevel.DEBUG, "StandardOutput: " + results.StandardOutput.Trim());
                    Log.write(LogLevel.DEBUG, "StandardError: " + results.StandardError.Trim());
                    p.WaitForExit();
                }
            }
            catch (Exception ex)
            {
                // If the exception came before the streams were read, StandardOutput and
                // StandardError stay null, so callers must not assume they are set.
                results.Result = false;
                Log.write(LogLevel.NORMAL, ex);
            }

            return results;
        }
    }
}
