/*
 * Turns task objects into database records, reruns or prunes stored tasks, and reads and writes
 * system info and KVM settings. CreateTask dispatches on TaskType to a per-type creator. Each
 * creator builds a pending task record, links one client record per distinct network address, adds
 * any type-specific child rows, and submits everything through a single data context. A non-zero
 * key from a successful submit is then handed to the Scheduler together with a client count, and
 * RerunTask resets failed records before scheduling again. EstablishKVMSession combines the stored
 * connection and KVM settings into a quoted argument string and launches the external viewer.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Torritix.SccmPlugin.AMTPlugin.Data.Settings.Connection;
using Torritix.SccmPlugin.AMTPlugin.Data.Settings.KVM;
using Torritix.SccmPlugin.AMTPlugin.Data.Tasks;
using Torritix.SccmPlugin.AMTPlugin.Utils;
using Torritix.SccmPlugin.AMTPlugin.Utils.SettingsIO;
using Torritix.SccmPlugin.AMTPlugin.Utils.Logging;
using Torritix.SccmPlugin.AMTPlugin.Utils.Scheduler;

namespace Torritix.SccmPlugin.AMTPlugin.Data.Storage
{
    public partial class Storage : IStorage
    {
        /// <summary>
        /// Returns the new task key, or 0 when no data context is available, the type is
        /// unsupported or the insert fails. On success the caller's task object is updated in place
        /// and scheduled. The client count passed to the Scheduler is task.Clients.Count, taken
        /// from the caller's list before duplicate addresses are collapsed.
        /// </summary>
        public int CreateTask(Task task)
        {
            Log.write(LogLevel.VERBOSE, "Entering createTask with task: {0}", task.ToString());
            int taskId = 0;
            Torritix_OOBDataContext dc = CreateDataContext();
            if (dc == null)
            {
                return 0;
            }

            // Each case casts the task to the class matching its TaskType, so a task whose
            // TaskType disagrees with its runtime class throws InvalidCastException here.
            switch (task.TaskType)
            {
                case TaskType.ConfigureIntelManageability:
                    taskId = createTaskConfigureIntelManageability(dc, (ConfigureIntelManageability)task);
                    break;
                case TaskType.ConfigureBoot:
                    taskId = createTaskConfigureBoot(dc, (ConfigureBoot)task);
                    break;
                case TaskType.ConfigureBIOS:
                    taskId = createTaskConfigureBIOS(dc, (ConfigureBIOS)task);
                    break;
                case TaskType.ConfigureBIOSPassword:
                    taskId = createTaskConfigureBIOSPassword(dc, (ConfigureBIOSPassword)task);
                    break;
                case TaskType.ManagePower:
                    taskId = createTaskManagePower(dc, (ManagePower)task);
                    break;
                case TaskType.WipeHDD:
                    taskId = createTaskWipeHdd(dc, (WipeHdd)task);
                    break;
                case TaskType.QueryIntelManageability:
                    taskId = createTaskQueryIntelManageability(dc, (QueryIntelManageability)task);
                    break;
                case TaskType.QueryProvisioning:
                    taskId = createTaskQueryProvisioning(dc, (QueryProvisioning)task);
                    break;
                case TaskType.QueryBatteryHealth:
                    taskId = createTaskQueryBatteryHealth(dc, (QueryBatteryHealth)task);
                    break;
           		case TaskType.QueryHardwareInventory:
                    taskId = createTaskQueryHardwareInventory(dc, (QueryHardwareInventory)task);
                    break;
                default:
                    Log.write(LogLevel.ERROR, "Unsupported task type: " + task.TaskType);
                    break;
            }

            // Zero is the shared failure value of every creator, so only a stored task is stamped
            // and handed to the Scheduler.
            if (taskId != 0)
            {
                // set task id.
                task.TaskID = taskId;

                // set task status.
                task.Status = TaskStatus.Pending;

                // set execution time.
                task.ExecutionTime = 0;

                // schedule the task for execution.
                Scheduler.ScheduleTask(taskId, task.RunNow, task.ScheduledTime, task.Clients.Count);
            }

            Log.write(LogLevel.VERBOSE, "Exiting createTask with taskID: {0}", taskId);
            return taskId;
        }

        public bool RerunTask(int taskID, DateTime? scheduledTime)
        {
            return RerunTask(taskID, scheduledTime, false);
        }

        /// <summary>
        /// Only tasks in PostrunFailure, PostrunPartlySuccessful or PostrunCmdShellFailure are
        /// rerun; a PostrunSuccessful task is rerun only when rerunAll is true. Any other status,
        /// an unknown ID or a failed submit returns false and schedules nothing.
        /// </summary>
        public bool RerunTask(int taskID, DateTime? scheduledTime, bool rerunAll)
        {
            bool success = false;
            Torritix_OOBDataContext dc = CreateDataContext();
            if (dc == null)
            {
                return false;
            }

            Torritix_OOBTask taskRec = this.getTaskRecord(dc, taskID);
            // Counts every client linked to the task, not only those reset below. It is read
            // before any change is made.
            int clientCount = (taskRec != null) ? taskRec.Torritix_OOBClients.Count : 0;

            if (taskRec != null)
            {
                // if the task failed and needs to be re-run.
                if ((taskRec.status == (byte)TaskStatus.PostrunFailure)
                    || (taskRec.status == (byte)TaskStatus.PostrunPartlySuccessful)
                    || (taskRec.status == (byte)TaskStatus.PostrunCmdShellFailure)
                    || ((taskRec.status == (byte)TaskStatus.PostrunSuccessful) && (rerunAll == true)))
                {
                    // change task status to pending.
                    taskRec.scheduled_time = scheduledTime ?? DateTime.Now;
                    // A null scheduledTime stores DateTime.Now on the record, but the Scheduler
                    // call below still receives the caller's scheduledTime exactly as given.
                    taskRec.status = (byte)Tasks.TaskStatus.Pending;
                    taskRec.execution_time = 0;

                    // change client status to pending.
                    IEnumerable<Torritix_OOBClient> clientRecords = this.getClientRecords(dc, taskID);
                    // Entries from the query are tracked by dc, so the edits made in this loop are
                    // saved by the submitChanges call after it.
                    foreach (Torritix_OOBClient client in clientRecords)
                    {
                        // if the task failed, or all is true.
                        if (rerunAll || (client.result_code != (int)ExecutionStatus.ReturnStatus.PASSED))
                        {
                            // Without rerunAll, only clients whose result is not PASSED are reset.
                            // For example, with three clients where one PASSED and two failed,
                            // only the two failed rows go back to PENDING and have their
                            // descriptions cleared.
                            client.result_code = (int)ExecutionStatus.ReturnStatus.PENDING;
                            client.result_description = string.Empty;
                            client.result_unavailable_attributes = string.Empty;
                        }
                    }

                    // submit changes.
                    success = this.submitChanges(dc);
                    // The task is scheduled only after its reset state is saved, so the Scheduler
                    // never picks up a record that still holds the old status.
                    if (success)
                    {
                        // schedule the task.
                        Scheduler.ScheduleTask(taskID, (taskRec.run_now == (byte)1), scheduledTime, clientCount);
                    }
                }
            }

            return success;
        }

        /// <summary>
        /// Keeps the number of finished tasks (status at or above Task.PostrunMin) within the
        /// configured history limit by deleting the oldest ones first. Any error in the selection
        /// query is logged and ends the method without deleting anything.
        /// </summary>
        public void ManageTaskHistory()
        {
            // connect to database.
            Torritix_OOBDataContext dc = CreateDataContext();

            // get all completed tasks, ordered by scheduled time.
            IEnumerable<int> tasks = null;
            try
            {
                // ToList forces the query to run inside the try, so database errors are caught
                // here rather than later during the loop. The ordering by scheduled_time puts the
                // oldest tasks first.
                tasks = (from t in dc.Torritix_OOBTasks
                        orderby t.scheduled_time
                        where t.status >= (byte)Task.PostrunMin
                        select t.pk_id).ToList();
            }
            catch
            {
                Log.write(LogLevel.ERROR, "Error selecting task records");
                return;
            }

            // Worked case: with 120 finished tasks and a limit of 100, numTasksToDelete is 20, so
            // the first 20 IDs, which are the oldest, are deleted. A limit of 0 or less turns
            // pruning off.
            if (tasks != null)
            {
                // get history limit.
                int historyLimit = SettingsHelper.GetTaskHistoryLimit();

                // compute the number of tasks to delete.
                int numTasksToDelete = tasks.Count() - historyLimit;

                // if a limit is set and the number of tasks to delete is > 0
                if (historyLimit > 0 && numTasksToDelete > 0)
                {
                    // Each deletion goes through DeleteTask on its own. A failed delete is logged
                    // and still counts toward the total, so the loop never deletes more than the
                    // computed number.
                    foreach (int taskId in tasks)
                    {
                        // if number of tasks to delete is 0 quit.
                        if (numTasksToDelete <= 0)
                        {
                            break;
                        }

                        // delete task.
                        if (this.DeleteTask(taskId) == false)
                        {
                            Log.write(LogLevel.ERROR, "Error occurred deleting task: " + taskId);
                        }

                        numTasksToDelete--;
                    }
                }
            }
        }

        /// <summary>
        /// Every creator below follows the same order: build the task record, attach client
        /// records, queue the task insert, add the child rows, and submit. If adding client records
        /// fails, the task record is never queued for insert and the method returns 0.
        /// </summary>
        private int createTaskConfigureIntelManageability(Torritix_OOBDataContext dc, ConfigureIntelManageability task)
        {
            int taskId = 0;

            // create task pending record.
            Torritix_OOBTask taskRec = this.createTaskRecord(task);

            // insert client record.
            bool clientRecordSuccess = this.addClientRecords(dc, taskRec, task.Clients);

            if (clientRecordSuccess == true)
            {
                // The config record is both queued and added to the task's association. This lets
                // the submit store the task, its clients and its config together and fill in their
                // foreign keys.
                dc.Torritix_OOBTasks.InsertOnSubmit(taskRec);

                // create intel configure record.
                Torritix_OOBIntelManageabilityConfig intelConfigRec = this.createIntelManageabilityConfigRecord(task);
                dc.Torritix_OOBIntelManageabilityConfigs.InsertOnSubmit(intelConfigRec);
                taskRec.Torritix_OOBIntelManageabilityConfigs.Add(intelConfigRec);
                
                // submit changes.
                if (submitChanges(dc) == true)
                {
                    // The key is read only after a successful submit. A failed submit leaves
                    // taskId at 0, which CreateTask treats as failure.
                    taskId = taskRec.pk_id;
                }
            }

            return taskId;
        }

        private int createTaskConfigureBoot(Torritix_OOBDataContext dc, ConfigureBoot task)
        {
            int taskId = 0;

            // create task pending record.
            Torritix_OOBTask taskRec = this.createTaskRecord(task);

            // insert client record.
            bool clientRecordSuccess = this.addClientRecords(dc, taskRec, task.Clients);

            if (clientRecordSuccess == true)
            {
                dc.Torritix_OOBTasks.InsertOnSubmit(taskRec);

                // create boot config record.
                Torritix_OOBBootConfig bootConfigRec = this.createBootConfigRecord(task);
                dc.Torritix_OOBBootConfigs.InsertOnSubmit(bootConfigRec);
                taskRec.Torritix_OOBBootConfigs.Add(bootConfigRec);

                // add each boot priority record.
                foreach (BootDevice device in task.BootOrder.Keys)
                {
                    this.addBootDeviceRecord(dc, bootConfigRec, device, task.BootOrder[device]);
                }

                // submit changes.
                if (submitChanges(dc) == true)
                {
                    taskId = taskRec.pk_id;
                }
            }

            return taskId;
        }

        private int createTaskConfigureBIOS(Torritix_OOBDataContext dc, ConfigureBIOS task)
        {
            int taskId = 0;

            // create task pending record.
            Torritix_OOBTask taskRec = this.createTaskRecord(task);

            // insert client record.
            bool clientRecordSuccess = this.addClientRecords(dc, taskRec, task.Clients);

            if (clientRecordSuccess == true)
            {
                dc.Torritix_OOBTasks.InsertOnSubmit(taskRec);

                // create BIOS config record
                Torritix_OOBBIOSConfig biosConfigRec = this.createBIOSConfigRecord(task);
                dc.Torritix_OOBBIOSConfigs.InsertOnSubmit(biosConfigRec);
                taskRec.Torritix_OOBBIOSConfigs.Add(biosConfigRec);

                // add each bios attributes record.
                foreach (BIOSAttribute bios in task.ColBIOSAttributes)
                {
                    this.addBIOSAttributeRecord(dc, biosConfigRec, bios);
                }

                // submit changes.
                if (submitChanges(dc) == true)
                {
                    taskId = taskRec.pk_id;
                }
            }

            return taskId;
        }

        private int createTaskConfigureBIOSPassword(Torritix_OOBDataContext dc, ConfigureBIOSPassword task)
        {
            int taskId = 0;

            // create task pending record.
            Torritix_OOBTask taskRec = this.createTaskRecord(task);

            // insert client record.
            bool clientRecordSuccess = this.addClientRecords(dc, taskRec, task.Clients);

            if (clientRecordSuccess == true)
            {
                dc.Torritix_OOBTasks.InsertOnSubmit(taskRec);

                // create BIOS password config record
                Torritix_OOBBIOSConfigPassword biosConfigPasswordRec = this.createBIOSConfigPasswordRecord(task);
                dc.Torritix_OOBBIOSConfigPasswords.InsertOnSubmit(biosConfigPasswordRec);
                taskRec.Torritix_OOBBIOSConfigPasswords.Add(biosConfigPasswordRec);

                // submit changes.
                if (submitChanges(dc) == true)
                {
                    taskId = taskRec.pk_id;
                }
            }

            return taskId;
        }

        private int createTaskManagePower(Torritix_OOBDataContext dc, ManagePower task)
        {
            int taskId = 0;

            // create task pending record.
            Torritix_OOBTask taskRec = this.createTaskRecord(task);

            // insert client record.
            bool clientRecordSuccess = this.addClientRecords(dc, taskRec, task.Clients);

            if (clientRecordSuccess == true)
            {
                dc.Torritix_OOBTasks.InsertOnSubmit(taskRec);

                // create power command record.
                Torritix_OOBPowerCommand powerCommandRec = this.createPowerCommandRecord(task);
                dc.Torritix_OOBPowerCommands.InsertOnSubmit(powerCommandRec);
                taskRec.Torritix_OOBPowerCommands.Add(powerCommandRec);

                // submit changes.
                if (submitChanges(dc) == true)
                {
                    taskId = taskRec.pk_id;
                }
            }

            return taskId;
        }

        /// <summary>
        /// This task type and the query types below store only the task and its client records,
        /// with no type-specific child rows.
        /// </summary>
        private int createTaskWipeHdd(Torritix_OOBDataContext dc, WipeHdd task)
        {
            int taskId = 0;

            // create task pending record.
            Torritix_OOBTask taskRec = this.createTaskRecord(task);

            // insert client record.
            bool clientRecordSuccess = this.addClientRecords(dc, taskRec, task.Clients);

            if (clientRecordSuccess == true)
            {
                dc.Torritix_OOBTasks.InsertOnSubmit(taskRec);

                // submit changes.
                if (submitChanges(dc) == true)
                {
                    taskId = taskRec.pk_id;
                }
            }

            return taskId;
        }

        private int createTaskQueryIntelManageability(Torritix_OOBDataContext dc, QueryIntelManageability task)
        {
            int taskId = 0;

            // create task pending record.
            Torritix_OOBTask taskRec = this.createTaskRecord(task);

            // insert client record.
            bool clientRecordSuccess = this.addClientRecords(dc, taskRec, task.Clients);

            if (clientRecordSuccess == true)
            {
                dc.Torritix_OOBTasks.InsertOnSubmit(taskRec);

                // submit changes.
                if (submitChanges(dc) == true)
                {
                    taskId = taskRec.pk_id;
                }
            }

            return taskId;
        }

        private int createTaskQueryProvisioning(Torritix_OOBDataContext dc, QueryProvisioning task)
        {
            int taskId = 0;

            // create task pending record.
            Torritix_OOBTask taskRec = this.createTaskRecord(task);

            // insert client record.
            bool clientRecordSuccess = this.addClientRecords(dc, taskRec, task.Clients);

            if (clientRecordSuccess == true)
            {
                dc.Torritix_OOBTasks.InsertOnSubmit(taskRec);

                // submit changes.
                if (submitChanges(dc) == true)
                {
                    taskId = taskRec.pk_id;
                }
            }

            return taskId;
        }
        
        private int createTaskQueryBatteryHealth(Torritix_OOBDataContext dc, QueryBatteryHealth task)
        {
            int taskId = 0;

            // create task pending record.
            Torritix_OOBTask taskRec = this.createTaskRecord(task);

            // insert client record.
            bool clientRecordSuccess = this.addClientRecords(dc, taskRec, task.Clients);

            if (clientRecordSuccess == true)
            {
                dc.Torritix_OOBTasks.InsertOnSubmit(taskRec);

                // submit changes.
                if (submitChanges(dc) == true)
                {
                    taskId = taskRec.pk_id;
                }
            }

            return taskId;
        }
        
        private int createTaskQueryHardwareInventory(Torritix_OOBDataContext dc, QueryHardwareInventory task)
        {
            int taskId = 0;

            // create task pending record.
            Torritix_OOBTask taskRec = this.createTaskRecord(task);

            // insert client record.
            bool clientRecordSuccess = this.addClientRecords(dc, taskRec, task.Clients);

            if (clientRecordSuccess == true)
            {
                dc.Torritix_OOBTasks.InsertOnSubmit(taskRec);

                // submit changes.
                if (submitChanges(dc) == true)
                {
                    taskId = taskRec.pk_id;
                }
            }

            return taskId;
        }

        /// <summary>
        /// Returns null when no data context is available or no system record matches
        /// networkAddress. A missing record is not logged as an error and only shows up as null in
        /// the exit log.
        /// </summary>
        public SystemInfo GetSystemInfo(string networkAddress)
        {
            Log.write(LogLevel.VERBOSE, "Entering getSystemInfo with networkAddress: " + networkAddress);
            SystemInfo systemInfo = null;
            Torritix_OOBDataContext dc = CreateDataContext();
            if (dc == null)
            {
                return null;
            }

            // get the sytem record.
            Torritix_OOBSystem systemRec = this.getSystemRecord(dc, networkAddress);

            // if system not found, report error.
            if (systemRec != null)
            {
                systemInfo = this.getSystemInfo(systemRec);
            }

            Log.write(LogLevel.VERBOSE, "Exiting getSystemInfo with systemInfo: " + systemInfo);
            return systemInfo;
        }

        /// <summary>
        /// Success here means setSystemInfo returned a record; any submit or validation work is
        /// done inside that helper.
        /// </summary>
        public bool SetSystemInfo(SystemInfo systemInfo)
        {
            Log.write(LogLevel.VERBOSE, "Entering setSystemInfo with systemInfo: " + systemInfo.ToString());
            Torritix_OOBDataContext dc = CreateDataContext();
            if (dc == null)
            {
                return false;
            }

            // set system info.
            Torritix_OOBSystem newSystemRec = this.setSystemInfo(dc, systemInfo);
            bool result = (newSystemRec != null);

            Log.write(LogLevel.VERBOSE, "Exiting setSystemInfo with result: " + result);
            return result;
        }

        /// <summary>
        /// Returns the result of launching the viewer process asynchronously, so true means the
        /// launch call succeeded, not that a KVM session was opened. Missing settings or a missing
        /// data context return false without an error log; only a missing connection is logged.
        /// </summary>
        public bool EstablishKVMSession(Client client)
        {
            Log.write(LogLevel.VERBOSE, "Entering EstablishKVMSession...");
            bool success = false;

            Connection connection = GetConnection();

            if (connection != null)
            {
                KVMSettings kvmSettings = this.GetKVMSettings();

                if (kvmSettings != null)
                {
                    Torritix_OOBDataContext dc = CreateDataContext();

                    if (dc != null)
                    {
                        CmdRunner cmdRunner = new CmdRunner();
                        // The viewer executable is looked up in the execution path returned by
                        // SettingsHelper, under the KVM_VIEWER file name.
                        string KVMViewer = Path.Combine(SettingsHelper.GetExecutionPath(), KVM_VIEWER);
                        string args;
                        StringBuilder argList = new StringBuilder();
                        // Every string value is wrapped by QuoteArgument so that spaces, quotes or
                        // trailing backslashes in addresses or credentials stay in one argument.
                        // The timeout and screen values are numbers and are inserted without
                        // quotes.
                        argList.Append(string.Format(@"-host {0} -user {1} -pass {2} -winusername {3} -winpassword {4} -sessiontimeout {5} -defaultscreen {6}",
                                QuoteArgument(client.NetworkAddress), QuoteArgument(connection.Username), QuoteArgument(connection.Password), QuoteArgument(connection.WinUsername), QuoteArgument(connection.WinPassword), kvmSettings.SessionTimeout, ((int)kvmSettings.DefaultVideoScreen)));
                        // Optional switches are added only when enabled. Because the timeout flag
                        // is only added when consent is required, the viewer receives either
                        // -noptn or -optintimeout, never both.
                        if (connection.Tls)
                        {
                            argList.Append(" -tls");
                        }
                        if (connection.Kerberos)
                        {
                            argList.Append(" -kerberos");
                        }

                        if (kvmSettings.UserConsent == false)
                        {
                            argList.Append(" -noptn");
                        }
                        else
                        {
                            argList.Append(string.Format(@" -optintimeout {0}",
                                kvmSettings.UserConsentTimeout));
                        }
                        args = argList.ToString();

                        success = cmdRunner.RunAsync(KVMViewer, args);
                    }
                }
            }
            else
            {
                Log.write(LogLevel.ERROR, "Error encountered while attempting to access connection information");
            }

            Log.write(LogLevel.VERBOSE, "Exiting EstablishKVMSession with result : " + success);
            return success;
        }

        /// <summary>
        /// Wraps a value in double quotes so it reads back as a single argument under the usual
        /// Windows command-line parsing rules. A null value becomes an empty quoted pair, so the
        /// argument still keeps its place after its flag.
        /// </summary>
        private static string QuoteArgument(string value)
        {
            if (value == null)
            {
                return "\"\"";
            }

            // Each run of backslashes that comes before a quote is doubled, and the quote is
            // escaped. For example, a\"b becomes a\\\"b, which parses back to a\"b.
            string escaped = Regex.Replace(value, @"(\\*)""", @"$1$1\""");
            // Trailing backslashes are doubled so that they do not escape the closing quote added
            // next. For example, C:\dir\ becomes "C:\dir\\" and parses back to C:\dir\.
            escaped = Regex.Replace(escaped, @"(\\+)$", @"$1$1");
            return "\"" + escaped + "\"";
        }

        /// <summary>
        /// Reads the single KVM settings row. If the row is missing, it returns built-in defaults
        /// instead of null, so callers get null only when no data context can be created.
        /// </summary>
        public KVMSettings GetKVMSettings()
        {
            Log.write(LogLevel.VERBOSE, "Entering GetKVMSettings (no parameters)");
            KVMSettings kvmSettings = null;
            Torritix_OOBDataContext dc = CreateDataContext();

            if (dc == null)
            {
                return null;
            }

            // SingleOrDefault expects at most one settings row; it returns null for an empty table
            // and throws if more than one row exists.
            Torritix_OOBKvmSetting kvmSettingsRec = dc.Torritix_OOBKvmSettings.SingleOrDefault();

            if (kvmSettingsRec != null)
            {
                kvmSettings = new KVMSettings();
                kvmSettings.DefaultVideoScreen = (VideoScreen)Enum.ToObject(typeof(VideoScreen), kvmSettingsRec.default_video_screen);
                kvmSettings.UserConsent = (kvmSettingsRec.user_consent == (byte)1);
                kvmSettings.UserConsentTimeout = kvmSettingsRec.user_consent_timeout;
                kvmSettings.SessionTimeout = kvmSettingsRec.session_timeout;
            }
            else
            {
                // UserConsent is not assigned in this branch, so it keeps whatever value a new
                // KVMSettings gives it.
                kvmSettings = new KVMSettings();
                kvmSettings.DefaultVideoScreen = VideoScreen.Primary;
                kvmSettings.UserConsentTimeout = 120;
                kvmSettings.SessionTimeout = 15;
            }

            Log.write(LogLevel.VERBOSE, "Exiting GetKVMSettings with kvmSettings: {0}", kvmSettings.ToString());
            return kvmSettings;
        }

        /// <summary>
        /// Updates the single settings row, or creates it if none exists, and returns the submit
        /// result. SetKVMSettings and GetKVMSettings rely on the table holding at most one row.
        /// </summary>
        public bool SetKVMSettings(KVMSettings kvmSettings)
        {
            Log.write(LogLevel.VERBOSE, "Entering setKVMSettings with kvmSettings: {0}", kvmSettings.ToString());
            bool success = false;
            Torritix_OOBDataContext dc = CreateDataContext();

            if (dc == null)
            {
                return false;
            }

            // get existing kvm setting record.
            Torritix_OOBKvmSetting kvmSettingsRec = dc.Torritix_OOBKvmSettings.SingleOrDefault();

            // if kvm setting record dosn't exist, create a new one.
            if (kvmSettingsRec == null)
            {
                kvmSettingsRec = new Torritix_OOBKvmSetting();
                dc.Torritix_OOBKvmSettings.InsertOnSubmit(kvmSettingsRec);
            }

            // set kvm setting record properties.
            kvmSettingsRec.default_video_screen = (Byte)kvmSettings.DefaultVideoScreen;
            kvmSettingsRec.user_consent = (Byte) (kvmSettings.UserConsent ? 1 : 0);
            // The timeouts are narrowed to Int16. Values outside -32768..32767 wrap around unless
            // overflow checking is enabled, and the stored value would then not match what was
            // passed in.
            kvmSettingsRec.user_consent_timeout = (Int16)kvmSettings.UserConsentTimeout;
            kvmSettingsRec.session_timeout = (Int16)kvmSettings.SessionTimeout;

            // submit changes.
            success = submitChanges(dc);

            Log.write(LogLevel.VERBOSE, "Exiting setKVMSettings with result: {0}", success);
            return success;
        }

        /// <summary>
        /// A new client starts as PENDING with a null description and an empty list of unavailable
        /// attributes. It is added to both the system's and the task's collections, so the submit
        /// sets both foreign keys.
        /// </summary>
        private void addClientRecord(Torritix_OOBDataContext dc, Torritix_OOBTask taskRec, Torritix_OOBSystem systemRec)
        {
            Torritix_OOBClient clientRec = new Torritix_OOBClient();
            clientRec.result_code = (Int32)ExecutionStatus.ReturnStatus.PENDING;
            clientRec.result_description = null;
            clientRec.result_unavailable_attributes = string.Empty;

            dc.Torritix_OOBClients.InsertOnSubmit(clientRec);
            systemRec.Torritix_OOBClients.Add(clientRec);
            taskRec.Torritix_OOBClients.Add(clientRec);
        }

        /// <summary>
        /// Duplicate addresses are collapsed first using exact, case-sensitive string matching. For
        /// example, clients pc1, pc1 and PC1 give two client records. A system that cannot be found
        /// or created sets the result to false, but the loop keeps going for the remaining
        /// addresses.
        /// </summary>
        private bool addClientRecords(Torritix_OOBDataContext dc, Torritix_OOBTask taskRec, IEnumerable<Client> clients)
        {
            bool result = true;

            IEnumerable<string> addrs = clients.Select(c => c.NetworkAddress);
            HashSet<string> set = new HashSet<string>(addrs);
            addrs = set.ToList();

            foreach (string networkAddress in addrs)
            {
                Torritix_OOBSystem systemRec = this.getSystemRecord(dc, networkAddress);

                // if system doesn't exist, then create it.
                if (systemRec == null)
                {
                    systemRec = this.addSystemRecord(dc, networkAddress);
                }
                else
                {
                    // An existing system record has its stored address overwritten with the
                    // address exactly as passed in.
                    systemRec.network_address = networkAddress;
                }

                if (systemRec == null)
                {
                    result = false;
                }
                else
                {
                    this.addClientRecord(dc, taskRec, systemRec);
                }
            }

            return result;
        }

        /// <summary>
        /// SingleOrDefault throws if a task has more than one client row for the same system. The
        /// deduplication in addClientRecords keeps task creation from producing such duplicates.
        /// </summary>
        private Torritix_OOBClient getClientRecord(Torritix_OOBDataContext dc, int taskID, int systemID)
        {
            return dc.Torritix_OOBClients.SingleOrDefault(
                            c => (c.fk_task_id == taskID) &&
                                    (c.fk_system_id == systemID));
        }

        /// <summary>
        /// Returns a deferred query, so it runs against the database each time it is enumerated,
        /// and the rows it returns are tracked by dc.
        /// </summary>
        private IEnumerable<Torritix_OOBClient> getClientRecords(Torritix_OOBDataContext dc, int taskID)
        {
            IEnumerable<Torritix_OOBClient> result = dc.Torritix_OOBClients.Where(client => client.fk_task_id == taskID);
            return result;
        }

        /// <summary>
        /// Only queues the matching rows for deletion; nothing is removed until dc is submitted.
        /// DeleteAllOnSubmit enumerates the query, so query errors surface inside the try and
        /// produce false.
        /// </summary>
        private bool removeClientRecord(Torritix_OOBDataContext dc, int taskID, string networkAddress)
        {
            bool result = true;

            try
            {
                var query = from client in dc.Torritix_OOBClients
                            from system in dc.Torritix_OOBSystems
                            where ((client.fk_task_id == taskID) &&
                                    (client.fk_system_id == system.pk_id) &&
                                    (system.network_address == networkAddress))
                            select client;

                dc.Torritix_OOBClients.DeleteAllOnSubmit(query);
            }
            catch
            {
                Log.write(LogLevel.ERROR, "Unable to remove client record for task ID: {0}, network address: {1}", taskID, networkAddress);
                result = false;
            }

            return result;
        }

        /// <summary>
        /// Always returns true. The Count call runs the query once, and DeleteAllOnSubmit
        /// enumerates it a second time to queue each row for deletion on the next submit.
        /// </summary>
        private bool removeClientRecords(Torritix_OOBDataContext dc, Torritix_OOBTask task)
        {
            IEnumerable<Torritix_OOBClient> clientRecords = this.getClientRecords(dc, task.pk_id);

            // if there are any client records associated with this task.
            if (clientRecords.Count() > 0)
            {
                dc.Torritix_OOBClients.DeleteAllOnSubmit(clientRecords);
            }

            return true;
        }

        /// <summary>
        /// Builds an unsaved, pending record from the task. ScheduledTime must have a value,
        /// because reading .Value on an empty nullable throws InvalidOperationException.
        /// </summary>
        private Torritix_OOBTask createTaskRecord(Task task)
        {
            Torritix_OOBTask taskRec = new Torritix_OOBTask
            {
                type = (byte)task.TaskType,
                status = (byte)Tasks.TaskStatus.Pending,
                execution_time = 0,
                description = task.Description,
                client_name = task.ClientName,
                scheduled_time = task.ScheduledTime.Value,
                run_now = (byte)(task.RunNow ? 1 : 0)
            };

            return taskRec;
        }

        /// <summary>
        /// Returns null when no task has this key. It is used by RerunTask to check the task's
        /// status before any reset.
        /// </summary>
        public Torritix_OOBTask getTaskRecord(Torritix_OOBDataContext dc, int taskID)
        {
            return dc.Torritix_OOBTasks.SingleOrDefault(
                            t => t.pk_id == taskID);
        }
    }
}
