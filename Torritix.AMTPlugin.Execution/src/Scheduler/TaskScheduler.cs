/*
 * Pulls due tasks from storage one at a time and runs each against every client it lists,
 * recording a result per client and a final status and run time per task. StartTasks loads one
 * base connection, then loops: it fetches at most one task that is ScheduledForExecution and due
 * by now, and dispatches it by TaskType to an Execute method. Each Execute method claims the task
 * through UpdateTaskStatus, walks its clients while checking for cancellation, and derives a
 * per-client Connection from the base one with GetConnection. It stores one TaskResults per client
 * and finishes through SetCompletionStatus and UpdateTaskExecutionTime. Most handlers call the
 * ITaskExecutor. The simulator paths exchange XML files in folders under the current directory
 * instead.
 */
using Torritix.AMTPlugin.Data.Reports.BatteryHealth;
using Torritix.AMTPlugin.Data.Reports.HardwareInventory;
using Torritix.AMTPlugin.Data.Reports.IntelManageability;
using Torritix.AMTPlugin.Data.Reports.Provisioning;
using Torritix.AMTPlugin.Data.Settings.Connection;
using Torritix.AMTPlugin.Data.Tasks;
using Torritix.AMTPlugin.Data.Storage;
using Torritix.AMTPlugin.Execution.Executor;
using Torritix.AMTPlugin.Utils;
using Torritix.AMTPlugin.Utils.Logging;
using Torritix.AMTPlugin.Utils.SettingsIO;
using Torritix.AMTPlugin.Utils.Encryption;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using System.Xml;
using System.Security.Cryptography.X509Certificates;
using System.IO;

namespace Torritix.AMTPlugin.Execution.Scheduler
{
    /// <summary>
    /// This class has been implemented to act as the primary scheduler
    /// for the DALNENO application.  Its primary purpose is to allow singular
    /// tasks to be executed (via StartTasks()) through invocation of this class
    /// within DALNENOCommandLine.  One of its primary purposes is to loop continuously
    /// do determine if there are any remaining tasks that need to be executed in 
    /// the context of the client.
    /// </summary>
    internal class TaskScheduler
    {
        /// <summary>
        /// Backs everything the scheduler reads and writes: the base connection, due tasks, task
        /// status, per-client results, stored system info, report content and task history.
        /// </summary>
        private IStorage storage;
        /// <summary>
        /// Performs the remote operation for each client. Every call made from a handler sits in a
        /// try block, so an exception becomes a SystemError result for that client and does not end
        /// the task.
        /// </summary>
        private ITaskExecutor executor;
        /// <summary>
        /// Base connection settings loaded once by StartTasks. GetConnection copies it for each
        /// client, so it must be set before any Execute method runs.
        /// </summary>
        private Connection connection;
        /// <summary>
        /// Instantiate a new TaskScheduler class.
        /// </summary>
        internal TaskScheduler()
        {
            // Concrete storage and executor are created here. The connection field stays null
            // until StartTasks loads it.
            this.storage = new Torritix.AMTPlugin.Data.Storage.Storage();
            this.executor = new TaskExecutor();
        }
        /// <summary>
        /// This method has been implemented as the backbone of the TaskScheduler class.
        /// It loads the scheduled tasks from storage one at a time and executes the
        /// corresponding actions until no task remains.
        /// </summary>
        internal void StartTasks(Mutex mutex)
        {
            Log.write(LogLevel.TRACEVERBOSE, "SCHEDL-STS1: Entering  (no parameters)");

            // Set to true when no connection can be loaded or when a pass finds no due task.
            // Either one ends the loop.
            bool exiting = false;


                // Loaded once per StartTasks call, so every task run in this call shares the same
                // base connection settings.
                this.connection = this.storage.GetConnection();

                // With no connection, exiting is already true, so the loop body never runs and the
                // method only logs its exit.
                if (this.connection == null)
                {
                    Log.write(LogLevel.ERROR, "SCHEDL-STS2: Error encountered while attempting to access connection information");
                    exiting = true;
                }

                // Each pass handles at most one task and then queries again. A task that becomes
                // due while another is running is picked up on a later pass, and the first pass
                // that finds nothing due ends the loop.
                while (!exiting)
                {
                    // The filter is rebuilt on every pass so that DateTime.Now is current at each
                    // query. It selects tasks still ScheduledForExecution whose execution time has
                    // been reached.
                    Torritix.AMTPlugin.Data.Tasks.TaskFilter filter = new Torritix.AMTPlugin.Data.Tasks.TaskFilter();
                    filter.AddFilter(Torritix.AMTPlugin.Data.Tasks.FilterType.TaskStatus, Torritix.AMTPlugin.Data.Tasks.TaskStatus.ScheduledForExecution);
                    filter.AddFilter(Torritix.AMTPlugin.Data.Tasks.FilterType.TaskExecutionTime, DateTime.Now);

                    // The limit of 1 asks storage for a single task. FirstOrDefault then gives
                    // null when the collection is empty.
                    ICollection<Torritix.AMTPlugin.Data.Tasks.Task> tasks = this.storage.GetTasks(filter, 1);
                    //get single task based on above fillter - scheduled and with sheduled time <= Now.
                    Torritix.AMTPlugin.Data.Tasks.Task task = tasks.FirstOrDefault();

                    //condition to chec the client status
                    if (task != null && task.Clients.Count < 1)
                    {
                        //Change the task status to Canceled for the task with 0 clients
                        this.UpdateTaskStatus(task.TaskID, Torritix.AMTPlugin.Data.Tasks.TaskStatus.Canceled);
                        // continue skips the dispatch and ManageTaskHistory, and starts the next
                        // pass with a fresh query.
                        continue;
                    }
                    // Reached only for a due task with at least one client. A null task falls
                    // through to the else branch and ends the loop; a task just canceled for
                    // having no clients moves on to the next pass.
                    if (task != null && task.Clients.Count > 0)
                    {
                        // Each handler casts the Task to the subclass matching its TaskType. An
                        // object whose runtime type does not match throws InvalidCastException,
                        // and nothing in this loop catches it.
                        switch (task.TaskType)
                        {
                            case Torritix.AMTPlugin.Data.Tasks.TaskType.ConfigureIntelManageability:
                                this.ExecuteConfigureIntelManageability(task);
                                break;
                            case Torritix.AMTPlugin.Data.Tasks.TaskType.ConfigureBoot:
                                this.ExecuteConfigureBoot(task);
                                break;
                            case Torritix.AMTPlugin.Data.Tasks.TaskType.ConfigureBIOS:
                                this.ExecuteConfigureBIOS(task);
                                break;
                            case Torritix.AMTPlugin.Data.Tasks.TaskType.ConfigureBIOSPassword:
                                this.ExecuteConfigureBIOSPassword(task);
                                break;
                            case Torritix.AMTPlugin.Data.Tasks.TaskType.ManagePower:
                                this.ExecuteManagePower(task);
                                break;
                            case Torritix.AMTPlugin.Data.Tasks.TaskType.WipeHdd:
                                this.ExecuteWipeHdd(task);
                                break;
                            case Torritix.AMTPlugin.Data.Tasks.TaskType.QueryIntelManageability:
                                this.ExecuteQueryIntelManageability(task);
                                break;
                            case Torritix.AMTPlugin.Data.Tasks.TaskType.QueryProvisioning:
                                this.ExecuteQueryProvisioning(task);
                                break;
                            case Torritix.AMTPlugin.Data.Tasks.TaskType.QueryBatteryHealth:
                                this.ExecuteQueryBatteryHealth(task);
                                break;
                            case Torritix.AMTPlugin.Data.Tasks.TaskType.QueryHardwareInventory:
                                this.ExecuteQueryHardwareInventory(task);
                                break;
                            case Torritix.AMTPlugin.Data.Tasks.TaskType.RetreiveHDD:
                                // Simulator mode is read from the program settings each time. If
                                // the settings cannot be loaded, neither branch runs and the task
                                // is marked Halted.
                                if (SettingsIO.loadProgramSettings())
                                {
                                    // The setting is unboxed straight to bool. True sends the task
                                    // to ExecuteStatus, which works through the simulator's XML
                                    // files, and false sends it to ExecuteRetrieveHddStatus, which
                                    // calls the executor.
                                    if ((bool)SettingsIO.readProgramSetting("SimulatorMode") == true)
                                        this.ExecuteStatus(task, true);
                                    else
                                        this.ExecuteRetrieveHddStatus(task);
                                }
                                else
                                {
                                    Log.write(LogLevel.ERROR, "SCHEDL-STS3: Unable to load program settings for task: " + task.TaskID);
                                    this.UpdateTaskStatus(task.TaskID, Torritix.AMTPlugin.Data.Tasks.TaskStatus.Halted);
                                }
                                break;
                            default:
                                // The task's status is left unchanged on this path. Only the error
                                // log records the unsupported type.
                                Log.write(LogLevel.ERROR, "SCHEDL-STS3: Unsupported task type: " + task.TaskType);
                                break;
                        }

                        // Runs after every dispatched task, whatever its outcome, including tasks
                        // the handler did not claim and the Halted settings-failure case.
                        this.storage.ManageTaskHistory();
                    }
                    else
                    {
                        // Disposes the mutex handle the caller passed in, just before the loop
                        // ends because nothing more is due.
                        mutex.Close();
                        exiting = true;
                    }
                }

            Log.write(LogLevel.TRACEVERBOSE, "SCHEDL-STS4: Exiting (no return value)");
        }
        private Torritix.AMTPlugin.Data.Settings.Connection.Connection GetConnection(Torritix.AMTPlugin.Data.Tasks.Client client)
        {
            Log.write(LogLevel.TRACEVERBOSE, "SCHEDL-GCT1: Entering for client: " + client.ToString());

            // The local variable shadows the field, so this.connection here is the base connection
            // loaded by StartTasks.
            Connection connection = new Torritix.AMTPlugin.Data.Settings.Connection.Connection(this.connection);
            connection.NetworkAddress = client.NetworkAddress;

            Log.write(LogLevel.TRACEVERBOSE, "SCHEDL-GCT2: Exiting with connection: " + connection.ToString());

            return connection;
        }
        /// <summary>
        /// Asks the executor to fill the given SystemInfo for one client and returns the executor's
        /// result. The record is stored only when the result is Success. Callers go on to the
        /// actual operation only on Success, so this call acts as a reachability and freshness
        /// check before each configure or manage step.
        /// </summary>
        private Torritix.AMTPlugin.Data.Tasks.TaskResults PopulateSystemInfo(Torritix.AMTPlugin.Data.Settings.Connection.Connection connection, Torritix.AMTPlugin.Data.Tasks.SystemInfo systemInfo)
        {
            Log.write(LogLevel.TRACEVERBOSE, "SCHEDL-PSI1: Entering  with connection: " + connection.ToString());

            TaskResults taskResults;

            try
            {
                taskResults = this.executor.QuerySystemInfo(connection, systemInfo);
            }
            catch (Exception ex)
            {
                // An exception becomes a SystemError result that carries the connection's address
                // and the exception message, so callers still get a result object to store.
                taskResults = new TaskResults(connection.NetworkAddress, TaskResultCode.SystemError, ex.Message);
                Log.write(LogLevel.ERROR, ex, "SCHEDL-PSI2: ");
            }

            // A Warning result is neither stored nor logged as an error, because IsErrorLevelCode
            // treats it as non-error. The caller then skips the operation, since it requires
            // Success, and does not count the client as an error. The Warning is stored as that
            // client's result.
            if (taskResults.ResultCode == TaskResultCode.Success)
            {
                this.storage.SetSystemInfo(systemInfo);
            }
            else if (IsErrorLevelCode(taskResults.ResultCode))
            {
                Log.write(LogLevel.ERROR, "SCHEDL-PSI3: Error retrieving system information for: " + connection.NetworkAddress);
            }

            Log.write(LogLevel.TRACEVERBOSE, "SCHEDL-PSI3: Exiting with taskResults: " + taskResults.ToString());

            return taskResults;
        }
        /// <summary>
        /// Reads the status from storage on every call, so a cancellation written elsewhere is seen
        /// at the next check between clients.
        /// </summary>
        private Boolean IsCanceled(int taskID)
        {
            return (this.storage.GetTaskStatus(taskID) == TaskStatus.Canceled);
        }
        /// <summary>
        /// Five codes count as non-error: Success, NotApplicable, Warning, InProgress and
        /// Completed. Every other code counts as an error, including SystemError and NotStarted,
        /// which ExecuteStatus assigns to an unrecognised HDDStatus.
        /// </summary>
        private Boolean IsErrorLevelCode(TaskResultCode resultCode)
        {
            if (resultCode == TaskResultCode.Success || resultCode == TaskResultCode.NotApplicable || resultCode == TaskResultCode.Warning
                || resultCode == TaskResultCode.InProgress || resultCode == TaskResultCode.Completed)
                return false;

            return true;
        }
        /// <summary>
        /// Stores one client's result under the task. The client is identified by the
        /// NetworkAddress carried inside taskResults.
        /// </summary>
        private void UpdateTaskResults(int taskID, TaskResults taskResults)
        {
            this.storage.SetTaskResults(taskID, taskResults);
        }
        /// <summary>
        /// Maps the run's outcome to a final status. With canceled true, nothing is written, so the
        /// Canceled status set elsewhere stays. Otherwise 0 errors gives Complete, 2 errors with
        /// continueOnError gives CompletedWithErrors, and 1 error without it gives Halted.
        /// </summary>
        private void SetCompletionStatus(int taskID, Boolean canceled, int errorCount, Boolean continueOnError)
        {
            if (canceled)
            {
                return;
            }

            TaskStatus status;

            if (errorCount > 0)
            {
                if (continueOnError)
                {
                    status = TaskStatus.CompletedWithErrors;
                }
                else
                {
                    status = TaskStatus.Halted;
                }
            }
            else
            {
                status = TaskStatus.Complete;
            }

            UpdateTaskStatus(taskID, status);
        }
        /// <summary>
        /// Writes the new status, waits, and reads it back. If the read-back differs and the task
        /// had been ScheduledForExecution, it returns false, and the Execute methods then skip the
        /// task entirely. In any other mismatch it writes the status once more without checking
        /// again and returns true. StartTasks and SetCompletionStatus ignore the return value.
        /// </summary>
        private bool UpdateTaskStatus(int taskID, TaskStatus newStatus)
        {
            Boolean nowExecuting = true;
            // The old status is read before the write, so the mismatch branch can tell a task
            // being claimed from one being finished.
            TaskStatus oldStatus = this.storage.GetTaskStatus(taskID);

            this.storage.SetTaskStatus(taskID, newStatus);
            // Blocks the scheduler thread for 100 ms on every status change, including the claim
            // and the final status of each task.
            System.Threading.Thread.Sleep(100);

            if (this.storage.GetTaskStatus(taskID) != newStatus)
            {
                if (oldStatus == TaskStatus.ScheduledForExecution)
                {                    
                    // The task is reported as not claimed. Its handler then runs nothing and
                    // records no execution time.
                    nowExecuting = false;
                }
                else
                {                    
                    this.storage.SetTaskStatus(taskID, newStatus);
                }
            }
            return nowExecuting;
        }
        /// <summary>
        /// The value is whole seconds, as computed by the callers.
        /// </summary>
        private void UpdateTaskExecutionTime(int taskID, int executionTime)
        {
            this.storage.SetTaskExecutionTime(taskID, executionTime);
        }
        /// <summary>
        /// Runs a ConfigureBoot task, and the other handlers follow the same per-client shape.
        /// Clients whose stored result is already Success are skipped, so running the task again
        /// resumes where it stopped. Each remaining client needs a stored SystemInfo, has it
        /// refreshed by PopulateSystemInfo, and only then gets the boot configuration. Every
        /// attempted client's result is stored. With ContinueOnError false, the first error stops
        /// the walk and the task ends Halted.
        /// </summary>
        private void ExecuteConfigureBoot(Torritix.AMTPlugin.Data.Tasks.Task task)
        {
            Log.write(LogLevel.TRACEVERBOSE, "SCHEDL-ECT1: Entering with task: " + task.ToString());
            // The work runs only if the claim succeeds. Otherwise the method just logs its exit
            // and the task's execution time is not updated.
            if (this.UpdateTaskStatus(task.TaskID, Torritix.AMTPlugin.Data.Tasks.TaskStatus.Executing))
            {
                ConfigureBoot configureBoot = (ConfigureBoot)task;

                ICollection<Torritix.AMTPlugin.Data.Tasks.Client> clients = configureBoot.Clients;
                DateTime start = DateTime.Now;

                bool canceled = false;
                int errorCount = 0;

                foreach (Torritix.AMTPlugin.Data.Tasks.Client client in clients)
                {
                    // Checked before each client, so a cancellation written during one client's
                    // operation takes effect before the next client. It never interrupts the one
                    // in progress.
                    if (this.IsCanceled(task.TaskID))
                    {
                        canceled = true;
                        break;
                    }

                    // A Success here means an earlier run finished this client. It is neither
                    // attempted again nor counted, and its stored result is left as it is.
                    Torritix.AMTPlugin.Data.Tasks.TaskResults taskResults = this.storage.GetTaskResults(task.TaskID, client.NetworkAddress);

                    if (taskResults.ResultCode == TaskResultCode.Success)
                    {
                        continue;
                    }

                    Torritix.AMTPlugin.Data.Settings.Connection.Connection connection = this.GetConnection(client);
                    // A client without a stored system info record is not attempted. Instead it
                    // gets a SystemError with the NO_SYSTEMINFO_RECORD description, written into
                    // the result object just loaded from storage.
                    Torritix.AMTPlugin.Data.Tasks.SystemInfo systemInfo = this.storage.GetSystemInfo(client.NetworkAddress);

                    if (systemInfo != null)
                    {
                        // The result from storage is replaced by the refresh result. If that is
                        // not Success, the refresh result itself (for example SystemError or
                        // Warning) becomes the client's stored result and ConfigureBoot is not
                        // called.
                        taskResults = this.PopulateSystemInfo(connection, systemInfo);

                        if (taskResults.ResultCode == TaskResultCode.Success)
                        {
                            try
                            {
                                taskResults = this.executor.ConfigureBoot(connection, systemInfo, configureBoot);                                                                
                            }
                            catch (Exception ex)
                            {
                                // On an exception, the Success result from the refresh is changed
                                // in place. It keeps that result's network address and takes the
                                // exception message.
                                taskResults.ResultCode = TaskResultCode.SystemError;
                                taskResults.ResultDescription = ex.Message;
                                Log.write(LogLevel.ERROR, ex, "SCHEDL-ECT2 ");
                            }
                        }
                    }
                    else
                    {
                        Log.write(LogLevel.ERROR, "SCHEDL-ECT3: [SYSTEM ERROR] Unable to locate system information record for client: {0}", client.NetworkAddress);

                        taskResults.ResultCode = TaskResultCode.SystemError;
                        taskResults.ResultDescription = Torritix.AMTPlugin.Execution.Properties.ResultDescription.Default.NO_SYSTEMINFO_RECORD;
                    }

                    if (this.IsErrorLevelCode(taskResults.ResultCode))
                    {
                        errorCount++;
                    }

                    // Stored before the early-exit check, so the client that caused the stop still
                    // has its result recorded.
                    this.UpdateTaskResults(task.TaskID, taskResults);

                    // For example, with three clients and ContinueOnError false, an error on the
                    // first client stores its result and breaks. The other two get no new result,
                    // and SetCompletionStatus writes Halted.
                    if (errorCount > 0 && !configureBoot.ContinueOnError)
                    {
                        break;
                    }
                }

                // Passing the task's own flag is what makes an error end the task as Halted rather
                // than CompletedWithErrors.
                this.SetCompletionStatus(task.TaskID, canceled, errorCount, configureBoot.ContinueOnError);

                // The cast truncates, so a run of 12.9 seconds is recorded as 12. This time is
                // recorded even when the run was canceled and SetCompletionStatus wrote nothing.
                int elapsedSeconds = (int)DateTime.Now.Subtract(start).TotalSeconds;
                this.UpdateTaskExecutionTime(task.TaskID, elapsedSeconds);
            }

            Log.write(LogLevel.TRACEVERBOSE, "SCHEDL-ECT4: Exiting  (no return value)");
        }
        /// <summary>
        /// Runs a hardware inventory query. It builds a fresh SystemInfo from the client instead of
        /// requiring a stored record, and skips the PopulateSystemInfo step. The executor fills the
        /// empty collections it is given. For every non-error result, a HardwareInventory report
        /// with those collections is saved. Errors never stop the walk.
        /// </summary>
        private void ExecuteQueryHardwareInventory(Torritix.AMTPlugin.Data.Tasks.Task task)
        {
            Log.write(LogLevel.TRACEVERBOSE, "SCHEDL-EHI1: Entering with task: " + task.ToString());

            if (this.UpdateTaskStatus(task.TaskID, Torritix.AMTPlugin.Data.Tasks.TaskStatus.Executing))
            {
                Torritix.AMTPlugin.Data.Tasks.QueryHardwareInventory queryHardwareInventory = (Torritix.AMTPlugin.Data.Tasks.QueryHardwareInventory)task;

                ICollection<Torritix.AMTPlugin.Data.Tasks.Client> clients = queryHardwareInventory.Clients;
                DateTime start = DateTime.Now;

                bool canceled = false;
                int errorCount = 0;

                foreach (Torritix.AMTPlugin.Data.Tasks.Client client in clients)
                {
                    if (this.IsCanceled(task.TaskID))
                    {
                        canceled = true;
                        break;
                    }

                    Torritix.AMTPlugin.Data.Tasks.TaskResults taskResults = this.storage.GetTaskResults(task.TaskID, client.NetworkAddress);

                    if (taskResults.ResultCode == TaskResultCode.Success)
                    {
                        continue;
                    }

                    Torritix.AMTPlugin.Data.Settings.Connection.Connection connection = this.GetConnection(client);

                    // Built from the client alone. The executor fills it in, and it goes into the
                    // report rather than into the system info store.
                    Torritix.AMTPlugin.Data.Tasks.SystemInfo systemInfo = new Torritix.AMTPlugin.Data.Tasks.SystemInfo(client);

                    // The collections start empty and are filled by the executor call. If the call
                    // throws, they stay empty, but no report is saved because the result is then a
                    // SystemError.
                    ICollection<CdDvdInfo> colCdDvdInfo = new List<CdDvdInfo>();
                    ICollection<HddInfo> colHddInfo = new List<HddInfo>();
                    ICollection<MemoryInfo> colMemoryInfo = new List<MemoryInfo>();
                    ICollection<NetworkDeviceInfo> colNetworkDeviceInfo = new List<NetworkDeviceInfo>();
                    ICollection<ProcessorInfo> colProcessorInfo = new List<ProcessorInfo>();

                    try
                    {
                        taskResults = this.executor.QueryHardwareInventory(connection, systemInfo,
                            colCdDvdInfo, colHddInfo, colMemoryInfo, colNetworkDeviceInfo, colProcessorInfo);
                    }
                    catch (Exception ex)
                    {
                        // On an exception, the result object loaded from storage for this client
                        // is changed in place and then stored with the SystemError code.
                        taskResults.ResultCode = TaskResultCode.SystemError;
                        taskResults.ResultDescription = ex.Message;
                        Log.write(LogLevel.ERROR, ex, "SCHEDL-EHI2");
                    }

                    // A Warning, NotApplicable, InProgress or Completed result still saves the
                    // report, because only error-level codes are excluded.
                    if (!this.IsErrorLevelCode(taskResults.ResultCode))
                    {
                        HardwareInventory hardwareInventory = new HardwareInventory(client.NetworkAddress);

                        hardwareInventory.SystemInfo = systemInfo;
                        hardwareInventory.ColCdDvdInfo = colCdDvdInfo;
                        hardwareInventory.ColHddInfo = colHddInfo;
                        hardwareInventory.ColMemoryInfo = colMemoryInfo;
                        hardwareInventory.ColNetworkDeviceInfo = colNetworkDeviceInfo;
                        hardwareInventory.ColProcessorInfo = colProcessorInfo;

                        this.storage.SetReportContent(hardwareInventory);
                    }
                    else
                    {
                        errorCount++;
                    }

                    this.UpdateTaskResults(task.TaskID, taskResults);
                }

                // A literal true is passed, so errors end this task as CompletedWithErrors and
                // never Halted.
                this.SetCompletionStatus(task.TaskID, canceled, errorCount, true);

                int elapsedSeconds = (int)DateTime.Now.Subtract(start).TotalSeconds;
                this.UpdateTaskExecutionTime(task.TaskID, elapsedSeconds);
            }

            Log.write(LogLevel.TRACEVERBOSE, "SCHEDL-EHI3: Exiting (no return value)");
        }
        /// <summary>
        /// Runs a battery health query with the same shape as the hardware inventory handler. It
        /// uses a fresh SystemInfo and one collection of BatteryInfo filled by the executor, saves
        /// a BatteryHealth report for each non-error result, and keeps going after errors.
        /// </summary>
        private void ExecuteQueryBatteryHealth(Torritix.AMTPlugin.Data.Tasks.Task task)
        {
            Log.write(LogLevel.TRACEVERBOSE, "SCHEDL-EBH1: Entering with task: " + task.ToString());
            if (this.UpdateTaskStatus(task.TaskID, Torritix.AMTPlugin.Data.Tasks.TaskStatus.Executing))
            {

                Torritix.AMTPlugin.Data.Tasks.QueryBatteryHealth queryBatteryHealth = (Torritix.AMTPlugin.Data.Tasks.QueryBatteryHealth)task;

                ICollection<Torritix.AMTPlugin.Data.Tasks.Client> clients = queryBatteryHealth.Clients;
                DateTime start = DateTime.Now;

                bool canceled = false;
                int errorCount = 0;

                foreach (Torritix.AMTPlugin.Data.Tasks.Client client in clients)
                {
                    if (this.IsCanceled(task.TaskID))
                    {
                        canceled = true;
                        break;
                    }

                    Torritix.AMTPlugin.Data.Tasks.TaskResults taskResults = this.storage.GetTaskResults(task.TaskID, client.NetworkAddress);

                    if (taskResults.ResultCode == TaskResultCode.Success)
                    {
                        continue;
                    }

                    Torritix.AMTPlugin.Data.Settings.Connection.Connection connection = this.GetConnection(client);

                    Torritix.AMTPlugin.Data.Tasks.SystemInfo systemInfo = new Torritix.AMTPlugin.Data.Tasks.SystemInfo(client);

                    // Starts empty and is filled by the executor. It becomes the report's battery
                    // list only when the result is not error-level.
                    ICollection<BatteryInfo> colBatteryInfo = new List<BatteryInfo>();

                    try
                    {
                        taskResults = this.executor.QueryBatteryHealth(connection, systemInfo, colBatteryInfo);
                    }
                    catch (Exception ex)
                    {
                        taskResults.ResultCode = TaskResultCode.SystemError;
                        taskResults.ResultDescription = ex.Message;

                        Log.write(LogLevel.ERROR, ex, "SCHEDL-EBH2: ");
                    }

                    // Non-error results, Warning included, produce a stored report. Error results
                    // only increase errorCount.
                    if (!this.IsErrorLevelCode(taskResults.ResultCode))
                    {
                        BatteryHealth batteryHealth = new BatteryHealth(client.NetworkAddress);
                        batteryHealth.SystemInfo = systemInfo;
                        batteryHealth.ColBatteryInfo = colBatteryInfo;

                        this.storage.SetReportContent(batteryHealth);
                    }
                    else
                    {
                        errorCount++;
                    }

                    this.UpdateTaskResults(task.TaskID, taskResults);
                }
                // Errors lead to CompletedWithErrors rather than Halted, because continueOnError
                // is fixed to true here.
                this.SetCompletionStatus(task.TaskID, canceled, errorCount, true);

                int elapsedSeconds = (int)DateTime.Now.Subtract(start).TotalSeconds;
                this.UpdateTaskExecutionTime(task.TaskID, elapsedSeconds);
            }
            Log.write(LogLevel.TRACEVERBOSE, "SCHEDL-EBH3: Exiting (no return value)");
        }
        /// <summary>
        /// Runs a BIOS password task in the same way as ConfigureBoot. It requires a stored system
        /// info record, refreshes it first, and honours the task's ContinueOnError flag, both for
        /// stopping early and for choosing Halted.
        /// </summary>
        private void ExecuteConfigureBIOSPassword(Torritix.AMTPlugin.Data.Tasks.Task task)
        {
            Log.write(LogLevel.TRACEVERBOSE, "SCHEDL-ECP1: Entering with task: " + task.ToString());

            if (this.UpdateTaskStatus(task.TaskID, Torritix.AMTPlugin.Data.Tasks.TaskStatus.Executing))
            {
                ConfigureBIOSPassword configureBIOSPassword = (ConfigureBIOSPassword)task;

                ICollection<Torritix.AMTPlugin.Data.Tasks.Client> clients = configureBIOSPassword.Clients;
                DateTime start = DateTime.Now;

                bool canceled = false;
                int errorCount = 0;

                foreach (Torritix.AMTPlugin.Data.Tasks.Client client in clients)
                {
                    if (this.IsCanceled(task.TaskID))
                    {
                        canceled = true;
                        break;
                    }

                    Torritix.AMTPlugin.Data.Tasks.TaskResults taskResults = this.storage.GetTaskResults(task.TaskID, client.NetworkAddress);

                    if (taskResults.ResultCode == TaskResultCode.Success)
                    {
                        continue;
                    }

                    Torritix.AMTPlugin.Data.Settings.Connection.Connection connection = this.GetConnection(client);
                    Torritix.AMTPlugin.Data.Tasks.SystemInfo systemInfo = this.storage.GetSystemInfo(client.NetworkAddress);

                    if (systemInfo != null)
                    {
                        taskResults = this.PopulateSystemInfo(connection, systemInfo);

                        if (taskResults.ResultCode == TaskResultCode.Success)
                        {
                            try
                            {
                                // Reached only after a Success refresh, so the executor receives
                                // the record PopulateSystemInfo has just filled and stored.
                                taskResults = this.executor.ConfigureBIOSPassword(connection, systemInfo, configureBIOSPassword);
                            }
                            catch (Exception ex)
                            {
                                taskResults.ResultCode = TaskResultCode.SystemError;
                                taskResults.ResultDescription = ex.Message;

                                Log.write(LogLevel.ERROR, ex, "SCHEDL-ECP2");
                            }
                        }
                    }
                    else
                    {
                        Log.write(LogLevel.ERROR, "SCHEDL-ECP3: [SYSTEM ERROR] Unable to locate system information record for client: {0}", client.NetworkAddress);

                        taskResults.ResultCode = TaskResultCode.SystemError;
                        taskResults.ResultDescription = Torritix.AMTPlugin.Execution.Properties.ResultDescription.Default.NO_SYSTEMINFO_RECORD;
                    }

                    if (this.IsErrorLevelCode(taskResults.ResultCode))
                    {
                        errorCount++;
                    }

                    this.UpdateTaskResults(task.TaskID, taskResults);

                    // With ContinueOnError false, the first error-level result ends the walk after
                    // it is stored. With true, all clients are attempted.
                    if (errorCount > 0 && !configureBIOSPassword.ContinueOnError)
                    {
                        break;
                    }
                }

                this.SetCompletionStatus(task.TaskID, canceled, errorCount, configureBIOSPassword.ContinueOnError);

                int elapsedSeconds = (int)DateTime.Now.Subtract(start).TotalSeconds;
                this.UpdateTaskExecutionTime(task.TaskID, elapsedSeconds);
            }

            Log.write(LogLevel.TRACEVERBOSE, "SCHEDL-ECP4: Exiting (no return value)");
        }
        /// <summary>
        /// Executor-based HDD status retrieval, used when simulator mode is off. It requires a
        /// stored system info record and a Success refresh for each client. There is no early stop:
        /// every client not yet Success is attempted, and errors lead to CompletedWithErrors.
        /// </summary>
        private void ExecuteRetrieveHddStatus(Torritix.AMTPlugin.Data.Tasks.Task task)
        {
            Log.write(LogLevel.TRACEVERBOSE, "SCHEDL-ERH1: Entering with task: " + task.ToString());

            if (this.UpdateTaskStatus(task.TaskID, Torritix.AMTPlugin.Data.Tasks.TaskStatus.Executing))
            {
                RetrieveHdd retrieveHdd = (RetrieveHdd)task;

                ICollection<Torritix.AMTPlugin.Data.Tasks.Client> clients = retrieveHdd.Clients;
                DateTime start = DateTime.Now;

                bool canceled = false;
                int errorCount = 0;

                foreach (Torritix.AMTPlugin.Data.Tasks.Client client in clients)
                {
                    if (this.IsCanceled(task.TaskID))
                    {
                        canceled = true;
                        break;
                    }

                    Torritix.AMTPlugin.Data.Tasks.TaskResults taskResults = this.storage.GetTaskResults(task.TaskID, client.NetworkAddress);

                    if (taskResults.ResultCode == TaskResultCode.Success)
                    {
                        continue;
                    }

                    Torritix.AMTPlugin.Data.Settings.Connection.Connection connection = this.GetConnection(client);
                    Torritix.AMTPlugin.Data.Tasks.SystemInfo systemInfo = this.storage.GetSystemInfo(client.NetworkAddress);

                    if (systemInfo != null)
                    {

                        taskResults = this.PopulateSystemInfo(connection, systemInfo);

                        if (taskResults.ResultCode == TaskResultCode.Success)
                        {
                            try
                            {
                                // Only a Success refresh leads here. Any other refresh result is
                                // stored as the client's result in its place.
                                taskResults = this.executor.RetrieveStatusHDD(connection, systemInfo, retrieveHdd);
                            }
                            catch (Exception ex)
                            {
                                taskResults.ResultCode = TaskResultCode.SystemError;
                                taskResults.ResultDescription = ex.Message;

                                Log.write(LogLevel.ERROR, ex, "SCHEDL-ERH2 ");
                            }
                        }
                    }
                    else
                    {
                        Log.write(LogLevel.ERROR, "SCHEDL-ERH3: [SYSTEM ERROR] Unable to locate system information record for client: {0}", client.NetworkAddress);

                        taskResults.ResultCode = TaskResultCode.SystemError;
                        taskResults.ResultDescription = Torritix.AMTPlugin.Execution.Properties.ResultDescription.Default.NO_SYSTEMINFO_RECORD;
                    }

                    if (this.IsErrorLevelCode(taskResults.ResultCode))
                    {
                        errorCount++;
                    }
                    this.UpdateTaskResults(task.TaskID, taskResults);
                }

                // Fixed true, so the outcome is CompletedWithErrors or Complete, never Halted.
                this.SetCompletionStatus(task.TaskID, canceled, errorCount, true);

                int elapsedSeconds = (int)DateTime.Now.Subtract(start).TotalSeconds;
                this.UpdateTaskExecutionTime(task.TaskID, elapsedSeconds);
            }

            Log.write(LogLevel.TRACEVERBOSE, "SCHEDL-ERH4: Exiting ExecuteRetrieveHddStatus (no return value)");
        }

        /// <summary>
        /// Simulator HDD status exchange. It writes a Status XML file that lists the task's client
        /// addresses, then waits until StatusReport\StatusReport.xml under the current directory
        /// has been rewritten and can be opened exclusively. It then stores one result per Client
        /// element in that report. Cancellation is checked once, before anything is written. With
        /// forSimulator false, no file work happens and the task still ends Complete, because
        /// errorCount stays 0.
        /// </summary>
        private void ExecuteStatus(Torritix.AMTPlugin.Data.Tasks.Task task, Boolean forSimulator)
        {
            if (this.UpdateTaskStatus(task.TaskID, Torritix.AMTPlugin.Data.Tasks.TaskStatus.Executing))
            {
                RetrieveHdd retrieveHdd = (RetrieveHdd)task;

                ICollection<Torritix.AMTPlugin.Data.Tasks.Client> clients = retrieveHdd.Clients;
                DateTime start = DateTime.Now;

                bool canceled = false;
                int errorCount = 0;

                if (this.IsCanceled(task.TaskID))
                {
                    canceled = true;                    
                }
                else if (forSimulator)
                {
                    // chkTime is the baseline write time of the report. It is the existing
                    // report's last write time, or the current time when no report exists yet. The
                    // wait below compares against it to detect a new report.
                    DateTime chkTime = DateTime.Now;
                    // Paths are built with a literal backslash, so they take the form <current
                    // directory>\StatusReport.
                    string strPath = Directory.GetCurrentDirectory() + @"\StatusReport";
                    if (!Directory.Exists(strPath))
                    {
                        Directory.CreateDirectory(strPath);
                    }
                    if (File.Exists(strPath + @"\StatusReport.xml"))
                    {
                        chkTime = File.GetLastWriteTime(strPath + @"\StatusReport.xml");
                    }
                    else
                    {
                        chkTime = DateTime.Now;
                    }

                    // Gives a name such as
                    // Status-text-<year>-<month>-<day>_<hour>-<minute>-<second>-<AM or PM>.xml,
                    // using a 12-hour clock. Two calls within the same second produce the same
                    // file name.
                    string dt = string.Format("text-{0:yyyy-MM-dd_hh-mm-ss-tt}", DateTime.Now);
                    string strStatusfile = Directory.GetCurrentDirectory() + @"\Status";
                    if (!Directory.Exists(strStatusfile))
                    {
                        Directory.CreateDirectory(strStatusfile);
                    }
                    // The file is written in UTF-8. WriteStartDocument(true) adds standalone="yes"
                    // to the XML declaration.
                    XmlTextWriter writer = new XmlTextWriter(strStatusfile + @"\Status-" + dt + ".xml", System.Text.Encoding.UTF8);
                    writer.WriteStartDocument(true);
                    writer.Formatting = Formatting.Indented;
                    writer.Indentation = 2;
                    writer.WriteStartElement("Clients");

                    // One result object serves the whole method. The write loop replaces it with
                    // each client's stored result, so afterwards it holds the last client's
                    // object, and the read loop below changes and saves that same object for every
                    // Client element.
                    Torritix.AMTPlugin.Data.Tasks.TaskResults taskResults = new TaskResults();
                    foreach (Torritix.AMTPlugin.Data.Tasks.Client client in clients)
                    {
                        // In this loop the stored result is used only if writing the element
                        // throws. The changed result is not saved at this point.
                        taskResults = this.storage.GetTaskResults(task.TaskID, client.NetworkAddress);

                        try
                        {
                            writer.WriteStartElement("Client");
                            writer.WriteAttributeString("ip", client.NetworkAddress);
                            writer.WriteEndElement();
                        }
                        catch (Exception ex)
                        {
                            taskResults.ResultCode = TaskResultCode.SystemError;
                            taskResults.ResultDescription = ex.Message;

                            Log.write(LogLevel.ERROR, ex, "SCHEDL-EXS1");
                        }
                    }
                    writer.WriteEndElement();
                    writer.WriteEndDocument();
                    writer.Close();

                    // Spins until the report's last write time differs from the baseline and the
                    // StatusReport folder holds at least one file. If the report did not exist
                    // before, chkTime was set to now, so the folder-empty test is what keeps it
                    // waiting until a file appears.
                    while (chkTime == File.GetLastWriteTime(strPath + @"\StatusReport.xml") || Directory.GetFiles(strPath).Length == 0)
                    {
                    }


                    FileInfo fileCheck = new FileInfo(strPath + @"\StatusReport.xml");

                    // Spins until IsFileLocked can open the report with no sharing, so the report
                    // is not read while another process still holds it.
                    while (IsFileLocked(fileCheck))
                    {
                    }

                    XmlTextReader reader = new XmlTextReader(strPath + @"\StatusReport.xml");
                    // With no resolver set, the reader does not fetch external DTDs or entities
                    // that the report refers to.
                    reader.XmlResolver = null;
                    XmlDocument doc = new XmlDocument();
                    doc.Load(reader);

                    // Takes the first Clients element anywhere in the document and only its direct
                    // Client children. Client elements nested more deeply are not read.
                    XmlNode nodes = doc.SelectSingleNode("//Clients");
                    XmlNodeList childs = nodes.SelectNodes("Client");
                    foreach (XmlNode child in childs)
                    {
                        for (int cAttColl = 0; cAttColl < child.Attributes.Count; cAttColl++)
                        {
                            // Attribute names are matched exactly and case-sensitively. Any
                            // attribute other than ip and HDDStatus is ignored.
                            switch (child.Attributes[cAttColl].Name)
                            {
                                case "ip":
                                    taskResults.NetworkAddress = child.Attributes[cAttColl].Value;
                                    break;
                                case "HDDStatus":
                                    String status = child.Attributes[cAttColl].Value;
                                    // Status values are compared case-insensitively. Armed maps to
                                    // InProgress, Unarmed to Completed, Error to SystemError, and
                                    // Complete to Success. Any other value, including an empty
                                    // one, maps to NotStarted, which IsErrorLevelCode counts as an
                                    // error.
                                    if (status.ToUpper() == "ARMED")
                                    {
                                        taskResults.ResultCode = TaskResultCode.InProgress;
                                        taskResults.ResultDescription = "Remote wipe in-progress";
                                    }
                                    else if (status.ToUpper() == "UNARMED")
                                    {
                                        taskResults.ResultCode = TaskResultCode.Completed;
                                        taskResults.ResultDescription = "System Completed Remote Wipe process";
                                    }
                                    else if (status.ToUpper() == "ERROR")
                                    {
                                        taskResults.ResultCode = TaskResultCode.SystemError;
                                        taskResults.ResultDescription = "Error While Remote Wipe";
                                    }
                                    else if (status.ToUpper() == "COMPLETE")
                                    {
                                        taskResults.ResultCode = TaskResultCode.Success;
                                        taskResults.ResultDescription = "Remote wipe Successful";
                                    }
                                    else
                                    {
                                        taskResults.ResultCode = TaskResultCode.NotStarted;
                                        taskResults.ResultDescription = "Remote wipe not started";
                                    }
                                                                      
                                    break;                               
                            }

                        }
                        // Cleared before each save, so the stored result for an element carries no
                        // unavailable-attributes text.
                        taskResults.ResultUnavailableAttributes = "";

                        if (this.IsErrorLevelCode(taskResults.ResultCode))
                        {
                            errorCount++;
                        }

                        // The result is keyed by the address from the element's ip attribute. An
                        // element with no ip attribute keeps the address set by the previous
                        // element or the write loop.
                        this.UpdateTaskResults(task.TaskID, taskResults);

                    }

                    reader.Close();
                }
                // errorCount counts the error-level statuses the simulator reported, so the task
                // ends CompletedWithErrors when any were reported, unless it was canceled.
                this.SetCompletionStatus(task.TaskID, canceled, errorCount, true);

                int elapsedSeconds = (int)DateTime.Now.Subtract(start).TotalSeconds;
                this.UpdateTaskExecutionTime(task.TaskID, elapsedSeconds);
            }
        }
        /// <summary>
        /// Reports whether the file cannot be opened for reading with no sharing. Any IOException
        /// counts as locked, and because FileNotFoundException derives from IOException, a missing
        /// file also returns true. Other exceptions, such as UnauthorizedAccessException, propagate
        /// to the caller. The finally block closes a stream that did open, so the check leaves no
        /// handle behind.
        /// </summary>
        protected bool IsFileLocked(FileInfo file)
        {
            FileStream stream = null;

            try
            {
                stream = file.Open(FileMode.Open, FileAccess.Read, FileShare.None);
            }
            catch (IOException)
            {
                return true;
            }
            finally
            {
                if (stream != null)
                    stream.Close();
            }
            //file is not locked by another process
            return false;
        }


        /// <summary>
        /// Runs a power management task with the stored-system-info pattern: the client must have a
        /// record, the refresh must succeed, and then the executor performs the power action. Every
        /// client not yet Success is attempted, whatever errors occur.
        /// </summary>
        private void ExecuteManagePower(Torritix.AMTPlugin.Data.Tasks.Task task)
        {
            Log.write(LogLevel.TRACEVERBOSE, "SCHEDL-EMP: Entering with task: " + task.ToString());

            if (this.UpdateTaskStatus(task.TaskID, Torritix.AMTPlugin.Data.Tasks.TaskStatus.Executing))
            {
                ManagePower managePower = (ManagePower)task;

                ICollection<Torritix.AMTPlugin.Data.Tasks.Client> clients = managePower.Clients;
                DateTime start = DateTime.Now;

                bool canceled = false;
                int errorCount = 0;

                foreach (Torritix.AMTPlugin.Data.Tasks.Client client in clients)
                {
                    if (this.IsCanceled(task.TaskID))
                    {
                        canceled = true;
                        break;
                    }

                    Torritix.AMTPlugin.Data.Tasks.TaskResults taskResults = this.storage.GetTaskResults(task.TaskID, client.NetworkAddress);

                    if (taskResults.ResultCode == TaskResultCode.Success)
                    {
                        continue;
                    }

                    Torritix.AMTPlugin.Data.Settings.Connection.Connection connection = this.GetConnection(client);
                    Torritix.AMTPlugin.Data.Tasks.SystemInfo systemInfo = this.storage.GetSystemInfo(client.NetworkAddress);

                    if (systemInfo != null)
                    {
                        taskResults = this.PopulateSystemInfo(connection, systemInfo);

                        if (taskResults.ResultCode == TaskResultCode.Success)
                        {
                            try
                            {
                                // The action comes from the ManagePower task object. The executor
                                // receives the refreshed system info together with it.
                                taskResults = this.executor.ManagePower(connection, systemInfo, managePower);
                            }
                            catch (Exception ex)
                            {
                                taskResults.ResultCode = TaskResultCode.SystemError;
                                taskResults.ResultDescription = ex.Message;

                                Log.write(LogLevel.ERROR, ex, "SCHEDL-EMP2");
                            }
                        }
                    }
                    else
                    {
                        Log.write(LogLevel.ERROR, "SCHEDL-EMP3: [SYSTEM ERROR] Unable to locate system information record for client: {0}", client.NetworkAddress);

                        taskResults.ResultCode = TaskResultCode.SystemError;
                        taskResults.ResultDescription = Torritix.AMTPlugin.Execution.Properties.ResultDescription.Default.NO_SYSTEMINFO_RECORD;
                    }

                    if (this.IsErrorLevelCode(taskResults.ResultCode))
                    {
                        errorCount++;
                    }

                    this.UpdateTaskResults(task.TaskID, taskResults);
                }

                // Fixed true, so failures leave the task CompletedWithErrors and never Halted.
                this.SetCompletionStatus(task.TaskID, canceled, errorCount, true);

                int elapsedSeconds = (int)DateTime.Now.Subtract(start).TotalSeconds;
                this.UpdateTaskExecutionTime(task.TaskID, elapsedSeconds);
            }

            Log.write(LogLevel.TRACEVERBOSE, "SCHEDL-EMP4: Exiting (no return value)");
        }
        /// <summary>
        /// Runs a BIOS configuration task, mirroring ConfigureBoot: a stored record is required, it
        /// is refreshed, then the executor runs the configuration, and the task's ContinueOnError
        /// flag decides both the early stop and Halted versus CompletedWithErrors.
        /// </summary>
        private void ExecuteConfigureBIOS(Torritix.AMTPlugin.Data.Tasks.Task task)
        {
            Log.write(LogLevel.TRACEVERBOSE, "SCHEDL-ECB1: Entering with task: " + task.ToString());

            if (this.UpdateTaskStatus(task.TaskID, Torritix.AMTPlugin.Data.Tasks.TaskStatus.Executing))
            {
                ConfigureBIOS configureBIOS = (ConfigureBIOS)task;

                ICollection<Torritix.AMTPlugin.Data.Tasks.Client> clients = configureBIOS.Clients;
                DateTime start = DateTime.Now;

                bool canceled = false;
                int errorCount = 0;

                foreach (Torritix.AMTPlugin.Data.Tasks.Client client in clients)
                {
                    if (this.IsCanceled(task.TaskID))
                    {
                        canceled = true;
                        break;
                    }

                    Torritix.AMTPlugin.Data.Tasks.TaskResults taskResults = this.storage.GetTaskResults(task.TaskID, client.NetworkAddress);

                    if (taskResults.ResultCode == TaskResultCode.Success)
                    {
                        continue;
                    }

                    Torritix.AMTPlugin.Data.Settings.Connection.Connection connection = this.GetConnection(client);
                    Torritix.AMTPlugin.Data.Tasks.SystemInfo systemInfo = this.storage.GetSystemInfo(client.NetworkAddress);

                    if (systemInfo != null)
                    {
                        taskResults = this.PopulateSystemInfo(connection, systemInfo);

                        if (taskResults.ResultCode == TaskResultCode.Success)
                        {
                            try
                            {
                                taskResults = this.executor.ConfigureBIOS(connection, systemInfo, configureBIOS);
                            }
                            catch (Exception ex)
                            {
                                taskResults.ResultCode = TaskResultCode.SystemError;
                                taskResults.ResultDescription = ex.Message;

                                Log.write(LogLevel.ERROR, ex, "SCHEDL-ECB2");
                            }
                        }
                    }
                    else
                    {
                        Log.write(LogLevel.ERROR, "SCHEDL-ECB3: [SYSTEM ERROR] Unable to locate system information record for client: {0}", client.NetworkAddress);

                        taskResults.ResultCode = TaskResultCode.SystemError;
                        taskResults.ResultDescription = Torritix.AMTPlugin.Execution.Properties.ResultDescription.Default.NO_SYSTEMINFO_RECORD;
                    }

                    if (this.IsErrorLevelCode(taskResults.ResultCode))
                    {
                        errorCount++;
                    }

                    this.UpdateTaskResults(task.TaskID, taskResults);

                    // Example: if the second of four clients fails with ContinueOnError false, its
                    // result is stored, the walk stops, the last two clients keep their earlier
                    // results, and the task ends Halted.
                    if (errorCount > 0 && !configureBIOS.ContinueOnError)
                    {
                        break;
                    }
                }

                this.SetCompletionStatus(task.TaskID, canceled, errorCount, configureBIOS.ContinueOnError);

                int elapsedSeconds = (int)DateTime.Now.Subtract(start).TotalSeconds;
                this.UpdateTaskExecutionTime(task.TaskID, elapsedSeconds);
            }

            Log.write(LogLevel.TRACEVERBOSE, "SCHEDL-ECB4: Exiting ExecuteConfigureBIOS (no return value)");
        }
        /// <summary>
        /// Runs a provisioning query with a fresh SystemInfo built from the client and an empty
        /// ProvisioningInfo filled by the executor. For each non-error result it saves a
        /// Provisioning report. Errors never stop the walk.
        /// </summary>
        private void ExecuteQueryProvisioning(Torritix.AMTPlugin.Data.Tasks.Task task)
        {
            Log.write(LogLevel.TRACEVERBOSE, "SCHEDL-EQP1: Entering with task: " + task.ToString());

            if (this.UpdateTaskStatus(task.TaskID, Torritix.AMTPlugin.Data.Tasks.TaskStatus.Executing))
            {
                Torritix.AMTPlugin.Data.Tasks.QueryProvisioning queryProvisioning = (Torritix.AMTPlugin.Data.Tasks.QueryProvisioning)task;

                ICollection<Torritix.AMTPlugin.Data.Tasks.Client> clients = queryProvisioning.Clients;
                DateTime start = DateTime.Now;

                bool canceled = false;
                int errorCount = 0;

                foreach (Torritix.AMTPlugin.Data.Tasks.Client client in clients)
                {
                    if (this.IsCanceled(task.TaskID))
                    {
                        canceled = true;
                        break;
                    }

                    Torritix.AMTPlugin.Data.Tasks.TaskResults taskResults = this.storage.GetTaskResults(task.TaskID, client.NetworkAddress);

                    if (taskResults.ResultCode == TaskResultCode.Success)
                    {
                        continue;
                    }

                    Torritix.AMTPlugin.Data.Settings.Connection.Connection connection = this.GetConnection(client);
                    Torritix.AMTPlugin.Data.Tasks.SystemInfo systemInfo = new Torritix.AMTPlugin.Data.Tasks.SystemInfo(client);

                    ProvisioningInfo provisioningInfo = new ProvisioningInfo();

                    try
                    {
                        taskResults = this.executor.QueryProvisioning(connection, systemInfo, provisioningInfo);
                    }
                    catch (Exception ex)
                    {
                        taskResults.ResultCode = TaskResultCode.SystemError;
                        taskResults.ResultDescription = ex.Message;

                        Log.write(LogLevel.ERROR, ex, "SCHEDL-EQP2 ");
                    }

                    // The error branch comes first here, and only non-error results, Warning
                    // included, produce a saved report.
                    if (this.IsErrorLevelCode(taskResults.ResultCode))
                    {
                        errorCount++;
                    }
                    else
                    {
                        Provisioning provisioning = new Provisioning(client.NetworkAddress);
                        provisioning.SystemInfo = systemInfo;
                        provisioning.ProvisioningInfo = provisioningInfo;

                        this.storage.SetReportContent(provisioning);
                    }

                    this.UpdateTaskResults(task.TaskID, taskResults);
                }

                // With continueOnError fixed to true, any error gives CompletedWithErrors.
                this.SetCompletionStatus(task.TaskID, canceled, errorCount, true);

                int elapsedSeconds = (int)DateTime.Now.Subtract(start).TotalSeconds;
                this.UpdateTaskExecutionTime(task.TaskID, elapsedSeconds);
            }

            Log.write(LogLevel.TRACEVERBOSE, "SCHEDL-EQP3: Exiting (no return value)");
        }
        /// <summary>
        /// Runs a ConfigureIntelManageability task with the stored-system-info pattern: a record is
        /// required, a Success refresh comes first, then the executor applies the configuration. No
        /// ContinueOnError flag is read here, so every remaining client is attempted.
        /// </summary>
        private void ExecuteConfigureIntelManageability(Torritix.AMTPlugin.Data.Tasks.Task task)
        {
            Log.write(LogLevel.TRACEVERBOSE, "SCHEDL-EIM1: Entering with task: " + task.ToString());

            if (this.UpdateTaskStatus(task.TaskID, Torritix.AMTPlugin.Data.Tasks.TaskStatus.Executing))
            {
                Torritix.AMTPlugin.Data.Tasks.ConfigureIntelManageability configureIntelManageability = (Torritix.AMTPlugin.Data.Tasks.ConfigureIntelManageability)task;

                ICollection<Torritix.AMTPlugin.Data.Tasks.Client> clients = configureIntelManageability.Clients;
                DateTime start = DateTime.Now;

                bool canceled = false;
                int errorCount = 0;

                foreach (Torritix.AMTPlugin.Data.Tasks.Client client in clients)
                {
                    if (this.IsCanceled(task.TaskID))
                    {
                        canceled = true;
                        break;
                    }

                    Torritix.AMTPlugin.Data.Tasks.TaskResults taskResults = this.storage.GetTaskResults(task.TaskID, client.NetworkAddress);

                    if (taskResults.ResultCode == TaskResultCode.Success)
                    {
                        continue;
                    }

                    Torritix.AMTPlugin.Data.Settings.Connection.Connection connection = this.GetConnection(client);
                    Torritix.AMTPlugin.Data.Tasks.SystemInfo systemInfo = this.storage.GetSystemInfo(client.NetworkAddress);

                    if (systemInfo != null)
                    {
                        taskResults = this.PopulateSystemInfo(connection, systemInfo);

                        if (taskResults.ResultCode == TaskResultCode.Success)
                        {
                            try
                            {
                                taskResults = this.executor.ConfigureIntelManageability(connection, systemInfo, configureIntelManageability);
                            }
                            catch (Exception ex)
                            {
                                taskResults.ResultCode = TaskResultCode.SystemError;
                                taskResults.ResultDescription = ex.Message;

                                Log.write(LogLevel.ERROR, ex, "SCHEDL-EIM2 ");
                            }
                        }
                    }
                    else
                    {
                        Log.write(LogLevel.ERROR, "SCHEDL-EIM3: [SYSTEM ERROR] Unable to locate system information record for client: {0}", client.NetworkAddress);

                        taskResults.ResultCode = TaskResultCode.SystemError;
                        taskResults.ResultDescription = Torritix.AMTPlugin.Execution.Properties.ResultDescription.Default.NO_SYSTEMINFO_RECORD;
                    }

                    if (this.IsErrorLevelCode(taskResults.ResultCode))
                    {
                        errorCount++;
                    }

                    this.UpdateTaskResults(task.TaskID, taskResults);
                }

                // Fixed true, so errors end the task CompletedWithErrors rather than Halted.
                this.SetCompletionStatus(task.TaskID, canceled, errorCount, true);

                int elapsedSeconds = (int)DateTime.Now.Subtract(start).TotalSeconds;
                this.UpdateTaskExecutionTime(task.TaskID, elapsedSeconds);
            }

            Log.write(LogLevel.TRACEVERBOSE, "SCHEDL-EIM4: Exiting (no return value)");
        }
        /// <summary>
        /// Starts HDD wipes for each client. Program settings are reloaded for every client. In
        /// simulator mode a StartWipe XML file is written per client, and otherwise the executor is
        /// called. Both branches skip clients already at Success, require a stored system info
        /// record and a Success refresh, and store each result. A client whose settings fail to
        /// load gets no result and is not counted as an error.
        /// </summary>
        private void ExecuteWipeHdd(Torritix.AMTPlugin.Data.Tasks.Task task)
        {
            Log.write(LogLevel.TRACEVERBOSE, "SCHEDL-EWH1: Entering with task: " + task.ToString());

            if (this.UpdateTaskStatus(task.TaskID, Torritix.AMTPlugin.Data.Tasks.TaskStatus.Executing))
            {
                Torritix.AMTPlugin.Data.Tasks.WipeHdd wipeHdd = (Torritix.AMTPlugin.Data.Tasks.WipeHdd)task;

                ICollection<Torritix.AMTPlugin.Data.Tasks.Client> clients = wipeHdd.Clients;
                DateTime start = DateTime.Now;

                bool canceled = false;
                int errorCount = 0;

                foreach (Torritix.AMTPlugin.Data.Tasks.Client client in clients)
                {
                    if (this.IsCanceled(task.TaskID))
                    {
                        canceled = true;
                        break;
                    }

                    // Because this runs inside the loop, a change to SimulatorMode between clients
                    // can send one task's clients down different branches.
                    if (SettingsIO.loadProgramSettings())
                    {
                        if ((bool)SettingsIO.readProgramSetting("SimulatorMode") == true)
                        {
                            Torritix.AMTPlugin.Data.Tasks.TaskResults taskResults = this.storage.GetTaskResults(task.TaskID, client.NetworkAddress);

                            if (taskResults.ResultCode == TaskResultCode.Success)
                            {
                                continue;
                            }

                            Torritix.AMTPlugin.Data.Settings.Connection.Connection connection = this.GetConnection(client);
                            Torritix.AMTPlugin.Data.Tasks.SystemInfo systemInfo = this.storage.GetSystemInfo(client.NetworkAddress);

                            if (systemInfo != null)
                            {
                                taskResults = this.PopulateSystemInfo(connection, systemInfo);

                                if (taskResults.ResultCode == TaskResultCode.Success)
                                {
                                    try
                                    {
                                        // Files go to <current directory>\StartWipe, one per
                                        // client.
                                        string strPath = Directory.GetCurrentDirectory() + @"\StartWipe";
                                        if (!Directory.Exists(strPath))
                                        {
                                            Directory.CreateDirectory(strPath);
                                        }
                                        // The file name uses the address carried in the refresh
                                        // result, while the ip attribute below uses the client's
                                        // own address.
                                        XmlTextWriter writer = new XmlTextWriter(strPath + @"\WipeClient-" + taskResults.NetworkAddress + ".xml", System.Text.Encoding.UTF8);
                                        writer.WriteStartDocument(true);
                                        writer.Formatting = Formatting.Indented;
                                        writer.Indentation = 2;
                                        writer.WriteStartElement("Clients");
                                        writer.WriteStartElement("Client");
                                        // The root is Clients with one Client element. Its id is
                                        // the task ID and its ip is the client address.
                                        // numberofhdds, operationtime and status are written as
                                        // fixed strings.
                                        writer.WriteAttributeString("id", task.TaskID.ToString());
                                        writer.WriteAttributeString("ip", client.NetworkAddress);
                                        writer.WriteAttributeString("numberofhdds", "4");
                                        writer.WriteAttributeString("operationtime", "10000");
                                        writer.WriteAttributeString("status", "Unarmed");
                                        writer.WriteEndElement();
                                        writer.WriteEndElement();
                                        writer.WriteEndDocument();
                                        writer.Close();
                                        // Marking the client Success once the file is written
                                        // means a later run of this task skips it, like any
                                        // finished client.
                                        taskResults.NetworkAddress = client.NetworkAddress;
                                        taskResults.ResultCode = TaskResultCode.Success;
                                        taskResults.ResultDescription = "Remote Wipe started!";
                                    }
                                    catch (Exception ex)
                                    {
                                        taskResults.ResultCode = TaskResultCode.SystemError;
                                        taskResults.ResultDescription = ex.Message;
                                        Log.write(LogLevel.ERROR, ex, "SCHEDL-EWH2");
                                    }
                                }
                            }
                            else
                            {
                                Log.write(LogLevel.ERROR, "SCHEDL-EWH3: [SYSTEM ERROR] Unable to locate system information record for client: {0}", client.NetworkAddress);

                                taskResults.ResultCode = TaskResultCode.SystemError;
                                taskResults.ResultDescription = Torritix.AMTPlugin.Execution.Properties.ResultDescription.Default.NO_SYSTEMINFO_RECORD;
                            }

                            if (this.IsErrorLevelCode(taskResults.ResultCode))
                            {
                                errorCount++;
                            }

                            this.UpdateTaskResults(task.TaskID, taskResults);
                        }
                        else
                        {
                            // Non-simulator path. It follows the same stored-record and refresh
                            // steps, then calls the executor for the wipe.
                            Torritix.AMTPlugin.Data.Tasks.TaskResults taskResults = this.storage.GetTaskResults(task.TaskID, client.NetworkAddress);

                            if (taskResults.ResultCode == TaskResultCode.Success)
                            {
                                continue;
                            }

                            Torritix.AMTPlugin.Data.Settings.Connection.Connection connection = this.GetConnection(client);
                            Torritix.AMTPlugin.Data.Tasks.SystemInfo systemInfo = this.storage.GetSystemInfo(client.NetworkAddress);

                            if (systemInfo != null)
                            {
                                taskResults = this.PopulateSystemInfo(connection, systemInfo);

                                if (taskResults.ResultCode == TaskResultCode.Success)
                                {
                                    try
                                    {
                                        taskResults = this.executor.WipeHdd(connection, systemInfo, wipeHdd);
                                    }
                                    catch (Exception ex)
                                    {
                                        taskResults.ResultCode = TaskResultCode.SystemError;
                                        taskResults.ResultDescription = ex.Message;

                                        Log.write(LogLevel.ERROR, ex, "SCHEDL-EWH4");
                                    }
                                }
                            }
                            else
                            {
                                Log.write(LogLevel.ERROR, "SCHEDL-EWH5: [SYSTEM ERROR] Unable to locate system information record for client: {0}", client.NetworkAddress);

                                taskResults.ResultCode = TaskResultCode.SystemError;
                                taskResults.ResultDescription = Torritix.AMTPlugin.Execution.Properties.ResultDescription.Default.NO_SYSTEMINFO_RECORD;
                            }

                            if (this.IsErrorLevelCode(taskResults.ResultCode))
                            {
                                errorCount++;
                            }

                            this.UpdateTaskResults(task.TaskID, taskResults);
                        }
                    }
                }

                // Fixed true, so failed clients give CompletedWithErrors. Clients skipped for
                // unreadable settings add no errors, and can leave the task Complete.
                this.SetCompletionStatus(task.TaskID, canceled, errorCount, true);

                int elapsedSeconds = (int)DateTime.Now.Subtract(start).TotalSeconds;
                this.UpdateTaskExecutionTime(task.TaskID, elapsedSeconds);
            }

            Log.write(LogLevel.TRACEVERBOSE, "SCHEDL-EWH6: Exiting (no return value)");
        }
        /// <summary>
        /// Runs a manageability query. It builds a fresh SystemInfo from the client and an empty
        /// IntelManageabilityInfo for the executor to fill, and saves an IntelManageability report
        /// for each non-error result. Errors never stop the walk.
        /// </summary>
        private void ExecuteQueryIntelManageability(Torritix.AMTPlugin.Data.Tasks.Task task)
        {
          
            Log.write(LogLevel.TRACEVERBOSE, "SCHEDL-EQI1: Entering with task: " + task.ToString());

            if (this.UpdateTaskStatus(task.TaskID, Torritix.AMTPlugin.Data.Tasks.TaskStatus.Executing))
            {
                Torritix.AMTPlugin.Data.Tasks.QueryIntelManageability queryIntelManageability = (Torritix.AMTPlugin.Data.Tasks.QueryIntelManageability)task;

                ICollection<Torritix.AMTPlugin.Data.Tasks.Client> clients = queryIntelManageability.Clients;
                DateTime start = DateTime.Now;

                bool canceled = false;
                int errorCount = 0;

                foreach (Torritix.AMTPlugin.Data.Tasks.Client client in clients)
                {
                    if (this.IsCanceled(task.TaskID))
                    {
                        canceled = true;
                        break;
                    }

                    Torritix.AMTPlugin.Data.Tasks.TaskResults taskResults = this.storage.GetTaskResults(task.TaskID, client.NetworkAddress);

                    if (taskResults.ResultCode == TaskResultCode.Success)
                    {
                        continue;
                    }

                    Torritix.AMTPlugin.Data.Settings.Connection.Connection connection = this.GetConnection(client);
                    Torritix.AMTPlugin.Data.Tasks.SystemInfo systemInfo = new Torritix.AMTPlugin.Data.Tasks.SystemInfo(client);

                    // Starts empty and is filled by the executor. It is placed in the report only
                    // when the result is not error-level.
                    IntelManageabilityInfo intelManageabilityInfo = new IntelManageabilityInfo();

                    try
                    {
                        taskResults = this.executor.QueryIntelManageability(connection, systemInfo, intelManageabilityInfo);
                    }
                    catch (Exception ex)
                    {
                        taskResults.ResultCode = TaskResultCode.SystemError;
                        taskResults.ResultDescription = ex.Message;

                        Log.write(LogLevel.ERROR, ex, "SCHEDL-EQI2");
                    }

                    if (this.IsErrorLevelCode(taskResults.ResultCode))
                    {
                        errorCount++;
                    }
                    else
                    {
                        IntelManageability intelManageability = new IntelManageability(client.NetworkAddress);
                        intelManageability.SystemInfo = systemInfo;
                        intelManageability.IntelManageabilityInfo = intelManageabilityInfo;

                        this.storage.SetReportContent(intelManageability);
                    }

                    this.UpdateTaskResults(task.TaskID, taskResults);
                }

                // Fixed true, so errors end the task CompletedWithErrors and never Halted.
                this.SetCompletionStatus(task.TaskID, canceled, errorCount, true);

                int elapsedSeconds = (int)DateTime.Now.Subtract(start).TotalSeconds;
                this.UpdateTaskExecutionTime(task.TaskID, elapsedSeconds);
            }
            
            Log.write(LogLevel.TRACEVERBOSE, "SCHEDL-EQI3: Exiting (no return value)");
        }
    }
}
