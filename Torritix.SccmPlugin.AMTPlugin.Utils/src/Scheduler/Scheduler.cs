/*
 * Decides how and when the execution module runs: at once through CmdRunner, through the Task
 * Scheduler COM API when the OS major version is 6 or later, or otherwise through schtasks.
 * ScheduleTask handles one-off runs and names each registration after its start time's ticks.
 * ScheduleRecurringTask registers the next run one configured interval ahead under the fixed base
 * name, so each call overwrites the previous registration. Nothing is scheduled when task
 * scheduling is disabled in settings.
 */
using Torritix.SccmPlugin.AMTPlugin.Utils.Logging;
using Torritix.SccmPlugin.AMTPlugin.Utils.SettingsIO;
using System;
using System.Globalization;
using System.Linq;
using System.IO;
using Torritix.SccmPlugin.AMTPlugin.Utils.Files;

namespace Torritix.SccmPlugin.AMTPlugin.Utils.Scheduler
{
    /// <summary>
    /// Outcome of CmdRunner.RunSync; Result is true only when the process started and wrote nothing
    /// to stderr.
    /// </summary>
    public class CmdResults
    {
        public bool Result { get; set; }
        public string StandardOutput { get; set; }
        public string StandardError { get; set; }
    }

    public class Scheduler
    {
        #region Constants And Fields

        /// <summary>
        /// Seconds per client added to a one-minute window before a one-off task's trigger expires;
        /// for example, 10 clients give 60 + 15 * 10 = 210 seconds.
        /// </summary>
        private const int SecondsPerClientForTaskRemoval = 15;
        private static string TASK_BASE_NAME = "Torritix.AMTPlugin";
        private static string TASK_FOLDER_NAME = "Torritix-AMTPlugin";
        /// <summary>
        /// Executable under the settings' execution path that every immediate or scheduled run
        /// launches; it also serves as the action Id.
        /// </summary>
        private static string TASK_EXECUTION_MODULE = "Torritix.SccmPlugin.AMTPlugin.Execution.exe";

        #endregion

        #region Static Methods

        /// <summary>
        /// Schedules the execution of a task.
        /// </summary>
        /// <param name="taskId">The ID of the task to schedule.</param>
        /// <param name="runNow">True if task should be run regardless of start time.</param>
        /// <param name="startTime">The start time at which to run the task. This argument may be null.</param>
        /// <param name="clientCount"></param>
        /// <returns><c>true</c> if scheduling succeeds; <c>false</c> otherwise.</returns>
        public static bool ScheduleTask(int taskID, bool runNow, DateTime? startTime, int clientCount)
        {
            // Stays false when scheduling is disabled, so a caller cannot tell "disabled" apart
            // from "failed".
            bool result = false;
            if (SettingsHelper.GetTaskSchedulingEnabled() == true)
            {                                
                OperatingSystem os = Environment.OSVersion;
                string executionPath = Path.Combine(SettingsHelper.GetExecutionPath(), TASK_EXECUTION_MODULE);

                // A null start time also counts as due now, so the branches below only ever
                // receive a non-null startTime, which they cast to DateTime. The module is started
                // with no arguments, and taskID appears only in log messages.
                if (runNow == true || shouldRunNow(startTime) == true)
                {
                    Log.write(LogLevel.DEBUG, "Task {0} scheduled to run now", taskID);
                    CmdRunner cmdr = new CmdRunner();
                    result = cmdr.RunAsync(executionPath, "");
                }
                else if (os.Version.Major >= 6)
                {
                    Log.write(LogLevel.DEBUG, "Scheduling task {0} with Windows Task Scheduler at {1}", taskID, startTime);
                    result = ScheduleWithTaskScheduler(startTime, clientCount);
                }
                else
                {
                    Log.write(LogLevel.DEBUG, "Scheduling task {0} with SCHTASKS at {1}", taskID, startTime);
                    // clientCount is not used on this path, so these tasks get no end boundary and
                    // no expiry window.
                    result = ScheduleOnceWithSchtasks(startTime);
                }
                Log.write(LogLevel.DEBUG, "Execution Module: " + executionPath);

                if (result == false)
                {
                    Log.write(LogLevel.NORMAL, "Scheduling failed for task: " + taskID);
                }
                else
                {
                    Log.write(LogLevel.NORMAL, "Scheduling succeeded for task: " + taskID);
                }
            }

            return result;
        }


        /// <summary>
        /// Registers the next run GetExecutionInterval minutes from now; for example, an interval
        /// of 30 called at 10:00 gives 10:30. The result is only logged and never returned.
        /// </summary>
        public static void ScheduleRecurringTask()
        {
            Log.write(LogLevel.DEBUG, "Entering ScheduleRecurringExecution");
            bool result = false;

            if (SettingsHelper.GetTaskSchedulingEnabled() == true)
            {
                int sleepInterval = SettingsHelper.GetExecutionInterval();
                // Uses local time, which matches the local-time strings both scheduling paths
                // write.
                DateTime? startTime = DateTime.Now + new TimeSpan(0, sleepInterval, 0);

                OperatingSystem os = Environment.OSVersion;
                if (os.Version.Major >= 6)
                {                    
                    result = ScheduleWithTaskScheduler(TASK_BASE_NAME, startTime);
                }
                else
                {                   
                    result = ScheduleOnceWithSchtasks(TASK_BASE_NAME, startTime);
                }
            }
            
            Log.write(LogLevel.DEBUG, "Exiting ScheduleRecurringExecution with result: " + result);
        }


        /// <summary>
        /// Registers a task to run on a specified date and time using Task Scheduler 2.0.
        /// </summary>
        /// <param name="startTime">The date and time to run task.</param>
        /// <param name="clientCount"></param>
        /// <returns><c>true</c> if task is scheduled; <c>false</c> otherwise.</returns>
        private static bool ScheduleWithTaskScheduler(DateTime? startTime, int clientCount)
        {
            // Two one-off tasks with the same start time get the same name, so the later
            // registration replaces the earlier one.
            string taskName = TASK_BASE_NAME + "." + ((DateTime)startTime).Ticks.ToString();
            return ScheduleWithTaskScheduler(taskName, startTime, clientCount);
        }


        private static bool ScheduleWithTaskScheduler(string taskName, DateTime? startTime)
        {
            // With clientCount 0, neither DeleteExpiredTaskAfter nor EndBoundary is set, so the
            // recurring task never expires.
            return ScheduleWithTaskScheduler(taskName, startTime, 0);
        }


        /// <summary>
        /// Registers a task to run on a specified date and time using Task Scheduler 2.0.
        /// </summary>
        /// <param name="startTime">The date and time to run task.</param>
        /// <param name="clientCount"></param>
        /// <param name="taskName"></param>
        /// <returns><c>true</c> if task is scheduled; <c>false</c> otherwise.</returns>
        /// <see cref="https://msdn.microsoft.com/en-us/library/windows/desktop/aa383606.aspx"/>
        private static bool ScheduleWithTaskScheduler(string taskName, DateTime? startTime, int clientCount)
        {
            Log.write(LogLevel.DEBUG, "Entering registerTask with taskName: {0} | startTime: {1}", taskName, startTime);
            bool result = false;
            string taskDescription = TASK_BASE_NAME;

            //instantiate the TaskScheduler object
            TaskScheduler.TaskSchedulerClass tsScheduler = new TaskScheduler.TaskSchedulerClass ();
            // With all arguments null, the connection is made to the local machine as the current
            // user.
            tsScheduler.Connect(null, null, null, null);

            //do not specify a folder for the task
            TaskScheduler.ITaskFolder folder = tsScheduler.GetFolder(@"\");

            string password = string.Empty;

            //use the Torritix-AMTPlugin folder
            string folderName = TASK_FOLDER_NAME;
            // Searches only the root's direct subfolders by name. When the folder is missing and
            // cannot be created, the task is registered in the root instead.
            TaskScheduler.ITaskFolder tsFolder = folder.GetFolders(0).Cast<TaskScheduler.ITaskFolder>().FirstOrDefault(f => f.Name == folderName);
            if (tsFolder == null)
            {
                try
                {
                    //bug you can't create a task in the Root: https://social.msdn.microsoft.com/Forums/en-US/751b8default-401a-40ec-a0f8-d248e9a6db9e/bug-createfoldername-using-taskscheduler-in-c
                    //it is a best practices as well....
                    tsFolder = folder.CreateFolder(folderName, password);
                }
                catch (Exception ex)
                {
                    tsFolder = null;

                    Log.write(LogLevel.DEBUG, "Error encountered attempting to create scheduler folder");
                    Log.write(LogLevel.DEBUG, ex);
                }

                //fallback to Root
                if (tsFolder == null)
                {
                    tsFolder = folder;
                }
            }

            // create new task using Task Scheduler
            TaskScheduler.ITaskDefinition tsTask = tsScheduler.NewTask(0);

            tsTask.RegistrationInfo.Author = taskName;
            tsTask.RegistrationInfo.Description = taskDescription;

            tsTask.Settings.RunOnlyIfNetworkAvailable = true;
            // Deletion after expiry needs an EndBoundary, which is set below under the same
            // condition.
            if (clientCount > 0)
            {
                // ISO 8601 duration: the task is deleted one minute after its end boundary passes.
                tsTask.Settings.DeleteExpiredTaskAfter = "PT1M";
            }
            tsTask.Settings.DisallowStartIfOnBatteries = false;
            tsTask.Settings.WakeToRun = true;

            //create the trigger
            TaskScheduler.ITimeTrigger tsTimeTrigger = (TaskScheduler.ITimeTrigger)tsTask.Triggers.Create(TaskScheduler._TASK_TRIGGER_TYPE2.TASK_TRIGGER_TIME);
            tsTimeTrigger.Id = taskName;
            // This is computed every time but only used when clientCount > 0. For example, 4
            // clients give 60 + 60 = 120 s, so a 12:00:00 start ends at 12:02:00.
            TimeSpan waitSpan = new TimeSpan(0, 0, 60 + SecondsPerClientForTaskRemoval * clientCount);
            // A timestamp without a zone designator is read as local time, and the invariant
            // culture keeps the separators fixed whatever the locale.
            tsTimeTrigger.StartBoundary = ((DateTime)startTime).ToString("yyyy'-'MM'-'dd'T'HH':'mm':'ss", CultureInfo.InvariantCulture);
            if (clientCount > 0)
            {
                tsTimeTrigger.EndBoundary = ((DateTime)startTime).Add(waitSpan).ToString("yyyy'-'MM'-'dd'T'HH':'mm':'ss", CultureInfo.InvariantCulture);
            }

            //action
            TaskScheduler.IExecAction action = (TaskScheduler.IExecAction)tsTask.Actions.Create(TaskScheduler._TASK_ACTION_TYPE.TASK_ACTION_EXEC);
            action.Id = TASK_EXECUTION_MODULE;
            action.Path = Path.Combine(SettingsHelper.GetExecutionPath(), TASK_EXECUTION_MODULE);
            action.Arguments = "";
            action.WorkingDirectory = SettingsHelper.GetExecutionPath();

            //Start the task
            TaskScheduler.IRegisteredTask RegisteredTask = tsFolder.RegisterTaskDefinition(taskName, tsTask, (int)TaskScheduler._TASK_CREATION.TASK_CREATE_OR_UPDATE,
                null, null, TaskScheduler._TASK_LOGON_TYPE.TASK_LOGON_INTERACTIVE_TOKEN, "");

            // Only the folder creation is inside a try, so COM failures in Connect, NewTask or
            // RegisterTaskDefinition throw to the caller instead of returning false.
            if (RegisteredTask != null)
            {
                result = true;
            }
            Log.write(LogLevel.DEBUG, "Exiting registerTask with result: " + result);
            return result;
        }


        private static bool ScheduleOnceWithSchtasks(DateTime? startTime)
        {
            String id = TASK_BASE_NAME + "." + ((DateTime)startTime).Ticks.ToString();
            return ScheduleOnceWithSchtasks(id, startTime);
        }


        private static bool ScheduleOnceWithSchtasks(String taskName, DateTime? startTime)
        {
            bool result = false;
            DateTime dt = (DateTime) startTime;
            CmdRunner cmdr = new CmdRunner();

            string cmd = "schtasks";


            string runCmd = Path.Combine(SettingsHelper.GetExecutionPath(), TASK_EXECUTION_MODULE);
            EightDotThree dotThree = new EightDotThree();
            // The short 8.3 path contains no spaces, so it can follow /tr without quoting. If
            // conversion fails, nothing is scheduled.
            string shortPath = dotThree.ConvertToShortPathName(runCmd);
            if (shortPath == null)
            {
                Log.write(LogLevel.DEBUG, "Could not convert to 8.3 {0}", runCmd);
                return false;
            }

            // /ru System runs the task as SYSTEM, /z deletes it after its last run, and /f
            // overwrites any task with the same name, which lets the recurring name be reused.
            String arg = String.Format("/create /tn {0} /tr {1} /sc ONCE /st {2} /sd {3} /ru System /z /f", taskName, shortPath, dt.ToString("HH:mm:ss"),
                dt.ToString("MM/dd/yyyy"));

            Log.write(LogLevel.DEBUG, "Running SCHTASKS command: {0} {1}", cmd, arg);

            CmdResults results = cmdr.RunSync(cmd, arg);
            // Success reflects CmdRunner's stderr check, not the exit code of schtasks.
            result = results.Result;
            Log.write(LogLevel.DEBUG, "CmdRunner returned result code = " + result);

            return result;
        }


        /// <summary>
        /// Determines whether the scheduled time is due within the next 90 seconds.
        /// </summary>
        /// <param name="scheduledTime">The scheduled execution time.</param>
        /// <returns><c>true</c> if the task should run now; otherwise, <c>false</c>.</returns>
        private static bool shouldRunNow(DateTime? scheduledTime)
        {
            if (scheduledTime.HasValue == false)
            {
                return true;
            }
            DateTime scheduledDateTime = (DateTime) scheduledTime;
            DateTime now = DateTime.Now;
            DateTime ninetySecondsFromNow = now + new TimeSpan(0, 1, 30);

            // For example, at 10:00:00 a time of 10:01:20 is due because it is not after 10:01:30,
            // while 10:02:00 is not due. Any past time is due.
            return scheduledDateTime.CompareTo(ninetySecondsFromNow) <= 0;
        }

        #endregion
    }
}
