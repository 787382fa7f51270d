/*
 * Starts external processes without a window, either without waiting or while waiting and
 * capturing both output streams. RunSync judges success from stderr alone. Both methods log
 * exceptions and turn them into a false result. Scheduler and WinBatch use it to run schtasks, the
 * execution module and temporary batch files.
 */
using Torritix.AMTPlugin.Utils.Logging;
using System;
using System.Diagnostics;
using System.Security.Permissions;

namespace Torritix.AMTPlugin.Utils.Scheduler
{
    /// <summary>
    /// This is a code access security link demand: direct callers must hold the ControlThread
    /// permission.
    /// </summary>
    [SecurityPermissionAttribute(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.ControlThread)]
    public class CmdRunner
    {
        /// <summary>
        /// True only means the process started without throwing; the child's exit code and outcome
        /// are never observed.
        /// </summary>
        public bool RunAsync(string cmd, string args)
        {
            bool success = true;

            try
            {
                Log.write(LogLevel.DEBUG, "USCHED-RAS1: Starting asynchronous process: {0}", cmd);

                // Disposing right after Start releases only this handle; the child process keeps
                // running.
                using (Process RunProcess = new Process())
                {
                    ProcessStartInfo psi = new ProcessStartInfo();
                    psi.FileName = cmd;
                    psi.Arguments = args;
                    psi.CreateNoWindow = true;
                    psi.UseShellExecute = false;
                    psi.Verb = "runas";

                    RunProcess.StartInfo = psi;
                    RunProcess.Start();
                }
            }
            catch (System.Exception e)
            {
                success = false;
                Log.write(LogLevel.NORMAL, e, "USCHED-RAS2: ");
            }

            return success;
        }

        /// <summary>
        /// Returns a CmdResults whose Result is true only when the process wrote nothing to stderr.
        /// </summary>
        public CmdResults RunSync(string cmd, string args)
        {
            CmdResults results = new CmdResults();

            try
            {
                Log.write(LogLevel.DEBUG, "USCHED-RSS1: Starting synchronous process: {0}", cmd);

                using (Process RunProcess = new Process())
                {
                    ProcessStartInfo psi = new ProcessStartInfo();
                    psi.FileName = cmd;
                    psi.Arguments = args;
                    psi.CreateNoWindow = true;
                    psi.UseShellExecute = false;
                    psi.RedirectStandardOutput = true;
                    psi.RedirectStandardError = true;
                    psi.Verb = "runas";

                    RunProcess.StartInfo = psi;
                    RunProcess.Start();

                    // stderr is read in the background while stdout is read, so neither pipe
                    // buffer can fill up and block the child.
                    var errorTask = RunProcess.StandardError.ReadToEndAsync();
                    results.StandardOutput = RunProcess.StandardOutput.ReadToEnd();
                    results.StandardError = errorTask.Result;

                    // don't currently use the ExitCode because the plugin may be scheduling
                    // something to run later (like the execution module).
                    results.Result = string.IsNullOrEmpty(results.StandardError);

                    // ReadToEnd yields an empty string, never null, when nothing was written, so
                    // Trim always has a value to work on.
                    Log.write(LogLevel.DEBUG, "USCHED-RSS2: StandardOutput: " + results.StandardOutput.Trim());
                    Log.write(LogLevel.DEBUG, "StandardError: " + results.StandardError.Trim());

                    // Both streams are already read to their end, so this wait only collects the
                    // exit after the child has closed its pipes.
                    RunProcess.WaitForExit();
                }
            }
            catch (Exception e)
            {
                results.Result = false;
                Log.write(LogLevel.NORMAL, e, "USCHED-RSS3");
            }

            return results;
        }
    }
}
