/*
 * Arranges for the execution module to run later, or starts it at once when the requested time is
 * near. Windows major version 6 and later use the Task Scheduler 2.0 COM API; older systems use
 * schtasks. One-off tasks are named from the start time's ticks. The recurring task reuses the
 * base name, so each call replaces the previous registration. Nothing is scheduled while task
 * scheduling is disabled in settings.
 */
namespace Torritix.AMTPlugin.Utils.Scheduler
{
   using System;
   using System.Globalization;
   using System.IO;
   using System.Linq;
   using Guid = System.Guid;
   using Torritix.AMTPlugin.Utils;
   using Torritix.AMTPlugin.Utils.Files;
   using Torritix.AMTPlugin.Utils.Logging;
   using Torritix.AMTPlugin.Utils.SettingsIO;
   using TaskScheduler;

   public class Scheduler
   {
      /// <summary>
      /// This is the base of every task name and also the fixed name of the recurring task.
      /// </summary>
      private static string TASK_BASE_NAME = "Torritix.AMTPlugin";
      private static string TASK_FOLDER_NAME = "Torritix-AMTPlugin";
      private static string TASK_EXECUTION_MODULE = "Torritix.AMTPlugin.Execution.exe";
      /// <summary>
      /// Extra seconds a client task stays valid, added to a 60-second base.
      /// </summary>
      private const int SecondsPerClientForTaskRemoval = 15;

      /// <summary>
      /// Returns false without logging when scheduling is disabled. taskID appears only in log
      /// lines and never reaches the task or its arguments. A null startTime is allowed only with
      /// runNow set, because shouldRunNow and both scheduling paths read startTime.Value.
      /// </summary>
      public static bool ScheduleTask(int taskID, bool runNow, DateTime? startTime, int clientCount)
      {
         bool success = false;
         if (SettingsHelper.GetTaskSchedulingEnabled() == true)
         {
            OperatingSystem osVersion = System.Environment.OSVersion;
            string executionModule = Path.Combine(SettingsHelper.GetExecutionPath(), TASK_EXECUTION_MODULE);

            // runNow is tested first, so a null time causes no error for an immediate run.
            if (runNow || shouldRunNow(startTime))
            {
               Log.write(LogLevel.DEBUG, "USCHED-STS1: Task {0} scheduled to run now", taskID);
               CmdRunner schdr = new CmdRunner();
               // An immediate run starts the module with no arguments and does not wait for it.
               success = schdr.RunAsync(executionModule, "");
            }
            else if (osVersion.Version.Major >= 6)
            {
               // use Win Task Scheduler
               Log.write(LogLevel.DEBUG, "USCHED-STS2: Scheduling task {0} with Windows Task Scheduler at {1}", taskID, startTime);
               success = Scheduler.ScheduleWithTaskScheduler(startTime, clientCount);
            }
            else
            {
               // use schTasks
               Log.write(LogLevel.DEBUG, "USCHED-STS3: Scheduling task {0} with SCHTASKS at {1}", taskID, startTime);
               success = ScheduleOnceWithSchtasks(startTime);
            }

            Log.write(LogLevel.DEBUG, "USCHED-STS4: Execution Module: " + executionModule);

            if (!success)
            {
               Log.write(LogLevel.NORMAL, "USCHED-STS5: Scheduling failed for task: " + taskID);
            }
            else
            {
               Log.write(LogLevel.NORMAL, "USCHED-STS6: Scheduling succeeded for task: " + taskID);
            }
         }
         return success;
      }

      /// <summary>
      /// Registers one run interval minutes from now under TASK_BASE_NAME; for example, interval 15
      /// at 10:00:00 gives 10:15:00. Because clientCount is 0, the task gets no end boundary or
      /// expiry.
      /// </summary>
      public static void ScheduleRecurringTask()
      {
         Log.write(LogLevel.DEBUG, "USCHED-SRT1: Entering ");
         bool success = false;
         if (SettingsHelper.GetTaskSchedulingEnabled())
         {
            int interval = SettingsHelper.GetExecutionInterval();
            DateTime? nextExecTime = DateTime.Now + new TimeSpan(0, interval, 0);

            OperatingSystem osVersion = System.Environment.OSVersion;
            if (osVersion.Version.Major >= 6)
            {
               success = ScheduleWithTaskScheduler(TASK_BASE_NAME, nextExecTime);
            }
            else
            {
               success = ScheduleOnceWithSchtasks(TASK_BASE_NAME, nextExecTime);
            }
         }
         Log.write(LogLevel.DEBUG, "USCHED-SRT2: Exiting with result: " + success);
      }

      /// <summary>
      /// The same start time gives the same name, so two calls for one instant end up as one
      /// registration.
      /// </summary>
      private static bool ScheduleWithTaskScheduler(DateTime? startTime, int clientCount)
      {
         string name = TASK_BASE_NAME + "." + startTime.Value.Ticks.ToString();
         return ScheduleWithTaskScheduler(name, startTime, clientCount);
      }

      private static bool ScheduleWithTaskScheduler(string taskName, DateTime? startTime)
      {
         return ScheduleWithTaskScheduler(taskName, startTime, 0);
      }

      /// <summary>
      /// Exceptions from connecting, folder lookup or registration reach the caller. Only
      /// folder-creation failures are absorbed, falling back to the root folder.
      /// </summary>
      private static bool ScheduleWithTaskScheduler(string taskName, DateTime? startTime, int clientCount)
      {
         Log.write(LogLevel.DEBUG, "USCHED-SRS1: Entering with taskName: {0} | startTime: {1}", taskName, startTime);

         bool success = false;
         string description = TASK_BASE_NAME;

         // The Task Scheduler 2.0 service object (CLSID 0F87369F-A4E5-4CFC-BD3E-73E6154572DD),
         // created through its interop class as the other plug-in version does.
         global::TaskScheduler.TaskScheduler taskScheduler = new TaskSchedulerClass();
         // Null arguments connect to the local Task Scheduler service as the current user.
         taskScheduler.Connect(null, null, null, null);

         ITaskFolder rootFolder = taskScheduler.GetFolder(@"\");
         string folderSecurityDescriptor = string.Empty;

         // determine the folder name for the task scheduler
         string folderName = TASK_FOLDER_NAME;

         // find task folder or create it
         ITaskFolder taskScheduleFolder = rootFolder.GetFolders(0).Cast<ITaskFolder>()
                       .FirstOrDefault(f => f.Name.Equals(folderName));

         // The folder name match above is case-sensitive.
         if (taskScheduleFolder == null)
         {
            try
            {
               taskScheduleFolder = rootFolder.CreateFolder(folderName, folderSecurityDescriptor);
            }
            catch (Exception e)
            {
               taskScheduleFolder = null;
               Log.write(LogLevel.DEBUG, "USCHED-SRS2: Error encountered attempting to create scheduler folder");
               Log.write(LogLevel.DEBUG, e, "");
            }

            if (taskScheduleFolder == null)
            {
               taskScheduleFolder = rootFolder;
            }
         }

         // create the task builder object to create the task
         ITaskDefinition taskBuilder = taskScheduler.NewTask(0);
         taskBuilder.RegistrationInfo.Author = taskName;
         taskBuilder.RegistrationInfo.Description = description;

         taskBuilder.Settings.RunOnlyIfNetworkAvailable = true;
         // scheduled entry will be removed after execution if task is for clients
         if (clientCount > 0)
         {
            // PT1M is an ISO 8601 duration: the task is deleted one minute after its end boundary
            // passes. For the same reason, EndBoundary is also set only for client tasks.
            taskBuilder.Settings.DeleteExpiredTaskAfter = "PT1M";
         }
         taskBuilder.Settings.DisallowStartIfOnBatteries = false;

         // wake computer from sleep to perform the task
         taskBuilder.Settings.WakeToRun = true;

         ITimeTrigger startTrigger = (ITimeTrigger)taskBuilder.Triggers.Create(_TASK_TRIGGER_TYPE2.TASK_TRIGGER_TIME);
         startTrigger.Id = taskName;

         // For example, 4 clients give 60 + 15 * 4 = 120 seconds, so the trigger ends two minutes
         // after it starts.
         TimeSpan taskTimeout = new TimeSpan(0, 0, (60 + (SecondsPerClientForTaskRemoval * clientCount)));
         // Quoted literal separators with the invariant culture keep the form yyyy-MM-ddTHH:mm:ss
         // on every locale. No offset is written, so the time is read as local time.
         startTrigger.StartBoundary = startTime.Value.ToString("yyyy'-'MM'-'dd'T'HH':'mm':'ss", CultureInfo.InvariantCulture);
         if (clientCount > 0)
         {
            startTrigger.EndBoundary = (startTime.Value.Add(taskTimeout)).ToString("yyyy'-'MM'-'dd'T'HH':'mm':'ss", CultureInfo.InvariantCulture);
         }

         // set the task action based on arguments
         IExecAction execAction;
         try
         {
            execAction = (IExecAction)taskBuilder.Actions.Create(_TASK_ACTION_TYPE.TASK_ACTION_EXEC);
            execAction.Id = TASK_EXECUTION_MODULE;
            // The full path: the Task Scheduler does not look in the working directory for it.
            execAction.Path = Path.Combine(SettingsHelper.GetExecutionPath(), TASK_EXECUTION_MODULE);
            execAction.Arguments = "";
            execAction.WorkingDirectory = SettingsHelper.GetExecutionPath();
            // Create-or-update overwrites a task of the same name in the chosen folder instead of
            // failing.
            var task = taskScheduleFolder.RegisterTaskDefinition(
                                                taskName,
                                                taskBuilder,
                                                (int)_TASK_CREATION.TASK_CREATE_OR_UPDATE,
                                                null,
                                                null,
                                                _TASK_LOGON_TYPE.TASK_LOGON_INTERACTIVE_TOKEN,
                                                "");
            if (task != null)
            {
               success = true;
            }
            Log.write(LogLevel.DEBUG, "USCHED-SRS3: Exiting with result: " + success);
         }
         catch (Exception e)
         {
            throw e;
         }
         return success;
      }


      private static bool ScheduleOnceWithSchtasks(DateTime? startTime)
      {
         string taskName = TASK_BASE_NAME + "." + startTime.Value.Ticks.ToString();
         return ScheduleOnceWithSchtasks(taskName, startTime);
      }

      /// <summary>
      /// The /tr value is not quoted, so the module path is first shortened to 8.3 form to keep
      /// spaces from splitting it. If that conversion fails, nothing runs and the method returns
      /// false.
      /// </summary>
      private static bool ScheduleOnceWithSchtasks(string taskName, DateTime? startTime)
      {
         bool success = false;

         CmdRunner cr = new CmdRunner();
         string command = "schtasks";
         string executionModule = Path.Combine(SettingsHelper.GetExecutionPath(), TASK_EXECUTION_MODULE);

         EightDotThree eightDotThree = new EightDotThree();
         string executionModulePath8_3 = eightDotThree.ConvertToShortPathName(executionModule);
         if (executionModulePath8_3 == null)
         {
            Log.write(LogLevel.DEBUG, "USCHED-SWT1: Could not convert to 8.3 {0}", executionModule);
            return false;
         }

         // /sc ONCE with /st and /sd sets a single run, and /ru System runs it as SYSTEM. /z
         // deletes the task after its final run, and /f replaces a task with the same name. For
         // example, a start at 14:05:30 becomes /st 14:05:30.
         string args = string.Format(@"/create /tn {0} /tr {1} /sc ONCE /st {2} /sd {3} /ru System /z /f",
             taskName, executionModulePath8_3, startTime.Value.ToString("HH:mm:ss"), startTime.Value.ToString("MM/dd/yyyy"));

         Log.write(LogLevel.DEBUG, "USCHED-SWT2: Running command: {0} {1}", command, args);
         CmdResults results = cr.RunSync(command, args);
         // True only when schtasks wrote nothing to stderr, which is how RunSync decides success.
         success = results.Result;
         Log.write(LogLevel.DEBUG, "USCHED-SWT3: CmdRunner returned result code = " + success);

         return success;
      }

      /// <summary>
      /// True when the time is no more than 90 seconds ahead, or already past. At 10:00:00, a time
      /// of 10:01:30 runs now, while 10:01:31 is scheduled. Throws InvalidOperationException for a
      /// null time.
      /// </summary>
      private static bool shouldRunNow(DateTime? scheduledTime)
      {
         return scheduledTime.Value.CompareTo(DateTime.Now + new TimeSpan(0, 1, 30)) <= 0;
      }
   }
}
