/*
 * Runs queued tasks one at a time until storage reports no more pending ones. StartTasks loads the
 * shared connection settings, repeatedly asks storage for a single pending task, dispatches it by
 * TaskType to one of ten Execute methods, and trims task history after each one. Each Execute
 * method follows the same shape: claim the task by moving it to PROCESSING, walk its clients while
 * polling for cancellation, skip clients whose stored result is already SUCCESS, make the executor
 * call, save per-client results, then write a completion status and the elapsed seconds. Task
 * state, per-client results, system information and reports are all read and written through one
 * storage object.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

using Torritix.SccmPlugin.AMTPlugin.Data.Reports;
using Torritix.SccmPlugin.AMTPlugin.Data.Reports.BatteryHealth;
using Torritix.SccmPlugin.AMTPlugin.Data.Reports.HardwareInventory;
using Torritix.SccmPlugin.AMTPlugin.Data.Reports.IntelManageability;
using Torritix.SccmPlugin.AMTPlugin.Data.Reports.Provisioning;
using Torritix.SccmPlugin.AMTPlugin.Data.Settings.Connection;
using Torritix.SccmPlugin.AMTPlugin.Data.Storage;
using Torritix.SccmPlugin.AMTPlugin.Data.Tasks;
using Torritix.SccmPlugin.AMTPlugin.Execution.Executor;
using Torritix.SccmPlugin.AMTPlugin.Utils;
using Torritix.SccmPlugin.AMTPlugin.Utils.Logging;

namespace Torritix.SccmPlugin.AMTPlugin.Execution.Scheduler
{
    /// <summary>
    /// Keeps one storage and one executor for its whole lifetime; the connection field stays null
    /// until StartTasks loads it, and each per-client connection is derived from that field.
    /// </summary>
    class TaskScheduler
    {
        /// <summary>
        /// Task status, per-client results, system information records and reports all go through
        /// this object; apart from the connection field, it is the only state the Execute methods
        /// share.
        /// </summary>
        private IStorage storage;
        /// <summary>
        /// Performs the per-client operations and queries; every call to it is wrapped so that an
        /// exception becomes an ERROR result instead of ending the client loop.
        /// </summary>
        private ITaskExecutor executor;
        /// <summary>
        /// Base connection settings, read once per StartTasks run; GetConnection builds each
        /// client's connection from it, so it must be loaded before any task executes.
        /// </summary>
        private Connection connection;
        
        /// <summary>
        /// Creates the concrete storage and executor directly; the connection is left unset here
        /// and is loaded only by StartTasks.
        /// </summary>
        internal TaskScheduler()
        {
            storage = new Storage();
            executor = new TaskExecutor();
        }

        /// <summary>
        /// The mutex passed in is closed here once no pending task is found; when the connection
        /// lookup fails the loop is never entered, and the mutex is not closed by this method.
        /// </summary>
        internal void StartTasks(Mutex mutex)
        {
            Log.write(LogLevel.SERVICE_TRACE, "Entering startTasks (no parameters)");
            
            // Ends the polling loop; it is set when connection settings are missing or when
            // storage returns no runnable task.
            bool fStop = false;
            
            // get connection information.
            connection = storage.GetConnection();
            // Without connection settings no client could be reached, so the loop is skipped
            // entirely and no task is touched.
            if (connection == null)
            {
                Log.write(LogLevel.ERROR, "Error encountered while attempting to access connection information");
                fStop = true;
            }
            
            // Each pass handles exactly one task and then queries storage again, so tasks that
            // become eligible while earlier ones run are picked up in the same run.
            while (fStop != true)
            {
                // get next task to run; if none, exit.
                TaskFilter filter = new TaskFilter();
                // The filter is rebuilt on each pass, so the time criterion uses the current
                // moment rather than the moment the loop started; the limit of 1 on GetTasks
                // fetches at most one matching task.
                filter.AddFilter(FilterType.TaskStatus, TaskStatus.PENDING);
                filter.AddFilter(FilterType.ExecutionStartTime, DateTime.Now);
                ICollection<Task> tasks = storage.GetTasks(filter, 1);
                // FirstOrDefault yields null for an empty collection, and that null is the signal
                // that the queue is drained.
                Task task = tasks.FirstOrDefault();
                if (task != null)
                {
                    // execute the task based on the task type.
                    switch (task.TaskType)
                    {
                        // These case labels must stay in step with the casts inside each Execute
                        // method: each method casts the Task to its own subclass, and a mismatched
                        // runtime type throws InvalidCastException, which this loop does not
                        // catch.
                        case TaskType.CONFIGURE_MANAGEABILITY:
                            ExecuteConfigureIntelManageability(task);
                            break;
                        case TaskType.CONFIGURE_BOOT:
                            ExecuteConfigureBoot(task);
                            break;
                        case TaskType.CONFIGURE_BIOS:
                            ExecuteConfigureBIOS(task);
                            break;
                        case TaskType.CONFIGURE_BIOS_PASSWORD:
                            ExecuteConfigureBIOSPassword(task);
                            break;
                        case TaskType.MANAGE_POWER:
                            ExecuteManagePower(task);
                            break;
                        case TaskType.WIPE_HDD:
                            ExecuteWipeHdd(task);
                            break;
                        // QUERY_WSMAN is routed to the Intel Manageability query, whose output is
                        // stored as an IntelManageability report.
                        case TaskType.QUERY_WSMAN:
                            ExecuteQueryIntelManageability(task);
                            break;
                        case TaskType.QUERY_PROVISIONING:
                            ExecuteQueryProvisioning(task);
                            break;
                        case TaskType.QUERY_BATTERY_HEALTH:
                            ExecuteQueryBatteryHealth(task);
                            break;
                        case TaskType.QUERY_HARDWARE_INVENTORY:
                            ExecuteQueryHardwareInventory(task);
                            break;
                        // An unknown type is only logged; no status, result or execution time is
                        // written for that task here.
                        default:
                            Log.write(LogLevel.ERROR, "Unsupported task type: " + task.TaskType);
                            break;
                    }

                    // Runs after every dispatched task, including unsupported types, so history
                    // housekeeping happens once per task rather than once per run.
                    storage.ManageTaskHistory();
                }
                else
                {
                    // close the mutex so another instance can run.
                    // set fStop to true to leave the loop.
                    mutex.Close();
                    fStop = true;
                }
            }

            Log.write(LogLevel.SERVICE_TRACE, "Exiting startTasks (no return value)");
        }

        /// <summary>
        /// Configures Intel Manageability on each client. Before the executor call it refreshes the
        /// client's stored system information through PopulateSystemInfo, and only a SUCCESS from
        /// that refresh lets the configuration call go ahead. Errors never stop the loop:
        /// completion is reported with continueOnError fixed to true, so a task with failures ends
        /// as COMPLETED_WITH_ERRORS rather than FAILED.
        /// </summary>
        private void ExecuteConfigureIntelManageability(Task task)
        {
            Log.write(LogLevel.SERVICE_TRACE, "Entering ExecuteConfigureIntelManageability with task: " + task);

            // update the task status. if the task status update fails, gracefully
            // cease processing the task.
            if (UpdateTaskStatus(task.TaskID, TaskStatus.PROCESSING))
            {
                // get configure Intel Manageability task and supporting information.
                ConfigureIntelManageability configureIntelManageabilityTask = (ConfigureIntelManageability)task;
                ICollection<Client> clients = configureIntelManageabilityTask.Clients;
                // Timing starts after the task has been claimed, so the recorded execution time
                // leaves out the status handshake and its 100 ms pause.
                DateTime executionStartTime = DateTime.Now;

                // Set only by the cancellation check; when true, SetCompletionStatus writes
                // nothing, so the CANCELED status already in storage stands.
                bool fCanceled = false;
                // Counts clients whose final result is error-level; the warning codes that
                // IsErrorLevelCode excludes do not raise it.
                int errorCount = 0;

                // for each client, perform the Intel Manageability Activation
                foreach (Client client in clients)
                {
                    // if the task has been marked as "canceled", exit the loop.
                    if (IsCanceled(task.TaskID))
                    {
                        // Cancellation is polled from storage before each client, so it takes
                        // effect between clients; a client already being processed is not
                        // interrupted by this check.
                        fCanceled = true;
                        break;
                    }

                    // The stored result for this task and address is read first; the code relies
                    // on a non-null object here, since its ResultCode is read and the object may
                    // later be modified in place.
                    TaskResults taskResults = storage.GetTaskResults(task.TaskID, client.NetworkAddress);
                    // Clients that already succeeded on an earlier attempt are skipped, so a rerun
                    // only retries the rest. Example: with A stored as SUCCESS and B as ERROR,
                    // only B is contacted. A client stored with a warning code is not SUCCESS and
                    // is retried.
                    if (taskResults.ResultCode != TaskResultCode.SUCCESS)
                    {
                        // This local shadows the field and carries the client's own network
                        // address.
                        Connection connection = GetConnection(client);
                        // Configuration needs an existing system information record; unlike the
                        // query tasks, no new one is built from the Client.
                        SystemInfo systemInfo = storage.GetSystemInfo(client.NetworkAddress);
                        if (systemInfo != null)
                        {
                            // The refresh result replaces the stored one; a warning code here is
                            // not SUCCESS, so the configuration call is skipped, yet it is not
                            // counted as an error either.
                            taskResults = PopulateSystemInfo(connection, systemInfo);
                            if (taskResults.ResultCode == TaskResultCode.SUCCESS)
                            {
                                try
                                {
                                    taskResults = executor.ConfigureIntelManageability(connection, systemInfo, configureIntelManageabilityTask);
                                }
                                catch (Exception e)
                                {
                                    // At this point taskResults is the object returned by
                                    // PopulateSystemInfo, so the exception overwrites its code and
                                    // description instead of creating a new result.
                                    taskResults.ResultCode = TaskResultCode.ERROR;
                                    taskResults.ResultDescription = e.Message;
                                    Log.write(LogLevel.ERROR, e);
                                }
                            }
                        }
                        else
                        {
                            Log.write(LogLevel.ERROR, "[SYSTEM ERROR] Unable to locate system information record for client: {0}", client.NetworkAddress);
                            // The result object read from storage is reused and marked as an
                            // error, so a missing record is saved and counted like any other
                            // failure.
                            taskResults.ResultCode = TaskResultCode.ERROR;
                            taskResults.ResultDescription = Properties.ResultDescription.Default.NO_SYSTEMINFO_RECORD;
                        }

                        if (IsErrorLevelCode(taskResults.ResultCode))
                        {
                            errorCount++;
                        }

                        // Results are saved per client as soon as they are known, so earlier
                        // clients' records are already stored if the loop stops early; this record
                        // is also what the SUCCESS check reads on the next attempt.
                        UpdateTaskResults(task.TaskID, taskResults);
                    }
                }

                // Called whether the loop finished, broke early or was canceled; in the canceled
                // case it returns without writing.
                SetCompletionStatus(task.TaskID, fCanceled, errorCount, true);

                // determine overall execution time, in seconds.
                int executionTime = (int)(DateTime.Now.Subtract(executionStartTime).TotalSeconds);
                // The int cast truncates the seconds, so 2.9 seconds elapsed is stored as 2; this
                // is written even for canceled tasks because it sits outside any cancellation
                // check.
                UpdateTaskExecutionTime(task.TaskID, executionTime);
            }
            // Also reached when the initial claim fails, in which case no result, completion
            // status or time was written for the task.
            Log.write(LogLevel.SERVICE_TRACE, "Exiting ExecuteConfigureIntelManageability (no return value)");
        }

        /// <summary>
        /// Follows the same per-client flow as the Intel Manageability configuration but honours
        /// the task's ContinueOnError flag: when it is false, the first error-level result ends the
        /// loop and the task is marked FAILED.
        /// </summary>
        private void ExecuteConfigureBIOSPassword(Task task)
        {
            Log.write(LogLevel.SERVICE_TRACE, "Entering ExecuteConfigureBIOSPassword with task: " + task);

            // update the task status. if the task status update fails, gracefully
            // cease processing the task.
            if (UpdateTaskStatus(task.TaskID, TaskStatus.PROCESSING))
            {
                // get configure BIOS password task and supporting information.
                ConfigureBIOSPassword configureBIOSPasswordTask = (ConfigureBIOSPassword)task;
                ICollection<Client> clients = configureBIOSPasswordTask.Clients;
                DateTime executionStartTime = DateTime.Now;

                bool fCanceled = false;
                int errorCount = 0;

                // for each client, perform the BIOS password configuration.
                foreach (Client client in clients)
                {
                    // if the task has been marked as "canceled", exit the loop.
                    if (IsCanceled(task.TaskID))
                    {
                        fCanceled = true;
                        break;
                    }

                    TaskResults taskResults = storage.GetTaskResults(task.TaskID, client.NetworkAddress);
                    if (taskResults.ResultCode != TaskResultCode.SUCCESS)
                    {
                        Connection connection = GetConnection(client);
                        SystemInfo systemInfo = storage.GetSystemInfo(client.NetworkAddress);
                        if (systemInfo != null)
                        {
                            taskResults = PopulateSystemInfo(connection, systemInfo);
                            if (taskResults.ResultCode == TaskResultCode.SUCCESS)
                            {
                                try
                                {
                                    taskResults = executor.ConfigureBIOSPassword(connection, systemInfo, configureBIOSPasswordTask);
                                }
                                catch (Exception e)
                                {
                                    taskResults.ResultCode = TaskResultCode.ERROR;
                                    taskResults.ResultDescription = e.Message;
                                    Log.write(LogLevel.ERROR, e);
                                }
                            }
                        }
                        else
                        {
                            Log.write(LogLevel.ERROR, "[SYSTEM ERROR] Unable to locate system information record for client: {0}", client.NetworkAddress);
                            taskResults.ResultCode = TaskResultCode.ERROR;
                            taskResults.ResultDescription = Properties.ResultDescription.Default.NO_SYSTEMINFO_RECORD;
                        }

                        if (IsErrorLevelCode(taskResults.ResultCode))
                        {
                            errorCount++;
                        }

                        UpdateTaskResults(task.TaskID, taskResults);

                        // Example: clients A, B and C with ContinueOnError false; A fails, its
                        // result is saved, errorCount becomes 1, the loop breaks, and B and C are
                        // not contacted in this run.
                        if (errorCount > 0 && !configureBIOSPasswordTask.ContinueOnError)
                        {
                            break;
                        }
                    }
                }

                // The flag passed here only chooses between FAILED and COMPLETED_WITH_ERRORS when
                // errors occurred; with no errors it has no effect.
                SetCompletionStatus(task.TaskID, fCanceled, errorCount, configureBIOSPasswordTask.ContinueOnError);

                // determine overall execution time, in seconds.
                int executionTime = (int)(DateTime.Now.Subtract(executionStartTime).TotalSeconds);
                UpdateTaskExecutionTime(task.TaskID, executionTime);
            }
            Log.write(LogLevel.SERVICE_TRACE, "Exiting ExecuteConfigureBIOS (no return value)");
        }


        /// <summary>
        /// Applies BIOS settings to each client, using the refreshed system information record and
        /// the same stop-on-first-error rule as the BIOS password task, driven by this task's own
        /// ContinueOnError flag.
        /// </summary>
        private void ExecuteConfigureBIOS(Task task)
        {
            Log.write(LogLevel.SERVICE_TRACE, "Entering ExecuteConfigureBIOS with task: " + task);

            // update the task status. if the task status update fails, gracefully
            // cease processing the task.
            if (UpdateTaskStatus(task.TaskID, TaskStatus.PROCESSING))
            {
                // get configure BIOS task and supporting information.
                ConfigureBIOS configureBIOSTask = (ConfigureBIOS)task;
                ICollection<Client> clients = configureBIOSTask.Clients;
                DateTime executionStartTime = DateTime.Now;

                bool fCanceled = false;
                int errorCount = 0;

                // for each client, perform the BIOS configuration
                foreach (Client client in clients)
                {
                    // if the task has been marked as "canceled", exit the loop.
                    if (IsCanceled(task.TaskID))
                    {
                        fCanceled = true;
                        break;
                    }

                    TaskResults taskResults = storage.GetTaskResults(task.TaskID, client.NetworkAddress);
                    if (taskResults.ResultCode != TaskResultCode.SUCCESS)
                    {
                        Connection connection = GetConnection(client);
                        SystemInfo systemInfo = storage.GetSystemInfo(client.NetworkAddress);
                        if (systemInfo != null)
                        {
                            taskResults = PopulateSystemInfo(connection, systemInfo);
                            if (taskResults.ResultCode == TaskResultCode.SUCCESS)
                            {
                                try
                                {
                                    taskResults = executor.ConfigureBIOS(connection, systemInfo, configureBIOSTask);
                                }
                                catch (Exception e)
                                {
                                    taskResults.ResultCode = TaskResultCode.ERROR;
                                    taskResults.ResultDescription = e.Message;
                                    Log.write(LogLevel.ERROR, e);
                                }
                            }
                        }
                        else
                        {
                            Log.write(LogLevel.ERROR, "[SYSTEM ERROR] Unable to locate system information record for client: {0}", client.NetworkAddress);
                            taskResults.ResultCode = TaskResultCode.ERROR;
                            taskResults.ResultDescription = Properties.ResultDescription.Default.NO_SYSTEMINFO_RECORD;
                        }

                        if (IsErrorLevelCode(taskResults.ResultCode))
                        {
                            errorCount++;
                        }

                        UpdateTaskResults(task.TaskID, taskResults);

                        // Checked only after the result is saved, so the failing client's record
                        // is stored before the loop stops.
                        if (errorCount > 0 && !configureBIOSTask.ContinueOnError)
                        {
                            break;
                        }
                    }
                }

                SetCompletionStatus(task.TaskID, fCanceled, errorCount, configureBIOSTask.ContinueOnError);

                // determine overall execution time, in seconds.
                int executionTime = (int)(DateTime.Now.Subtract(executionStartTime).TotalSeconds);
                UpdateTaskExecutionTime(task.TaskID, executionTime);
            }
            Log.write(LogLevel.SERVICE_TRACE, "Exiting ExecuteConfigureBIOS (no return value)");
        }

        /// <summary>
        /// Queries Intel Manageability state for each client and stores a report for every client
        /// whose result is not error-level. Unlike the configure tasks it needs no stored system
        /// information record: it builds a fresh SystemInfo from the Client and never calls
        /// PopulateSystemInfo, so a client without a record is still queried.
        /// </summary>
        private void ExecuteQueryIntelManageability(Task task)
        {
            Log.write(LogLevel.SERVICE_TRACE, "Entering ExecuteQueryIntelManageability with task: " + task);

            // update the task status. if the task status update fails, gracefully
            // cease processing the task.
            if (UpdateTaskStatus(task.TaskID, TaskStatus.PROCESSING))
            {
                // get query Intel Manageability task and supporting information.
                QueryIntelManageability queryIntelManageabilityTask = (QueryIntelManageability)task;
                ICollection<Client> clients = queryIntelManageabilityTask.Clients;
                DateTime executionStartTime = DateTime.Now;

                bool fCanceled = false;
                int errorCount = 0;

                // for each client, perform the Intel Manageability query
                foreach (Client client in clients)
                {
                    // if the task has been marked as "canceled", exit the loop.
                    if (IsCanceled(task.TaskID))
                    {
                        fCanceled = true;
                        break;
                    }

                    TaskResults taskResults = storage.GetTaskResults(task.TaskID, client.NetworkAddress);
                    if (taskResults.ResultCode != TaskResultCode.SUCCESS)
                    {
                        Connection connection = GetConnection(client);
                        // Built from the Client on every attempt; here it is neither read from nor
                        // written back to the system information records, only attached to the
                        // report.
                        SystemInfo systemInfo = new SystemInfo(client);
                        // An empty holder handed to the executor; whatever it holds after the call
                        // becomes part of the report.
                        IntelManageabilityInfo intelManageabilityInfo = new IntelManageabilityInfo();
                        try
                        {
                            taskResults = executor.QueryIntelManageability(connection, systemInfo, intelManageabilityInfo);
                        }
                        catch (Exception e)
                        {
                            // Here taskResults is still the object read from storage, so the
                            // exception's code and message are written onto that object.
                            taskResults.ResultCode = TaskResultCode.ERROR;
                            taskResults.ResultDescription = e.Message;
                            Log.write(LogLevel.ERROR, e);
                        }

                        // A warning-level code still produces a report, since only error-level
                        // codes take this branch.
                        if (IsErrorLevelCode(taskResults.ResultCode))
                        {
                            errorCount++;
                        }
                        else
                        {
                            // Reports are keyed by network address, and the report is stored
                            // before the client's result is saved.
                            IntelManageability report = new IntelManageability(client.NetworkAddress);
                            report.SystemInfo = systemInfo;
                            report.IntelManageabilityInfo = intelManageabilityInfo;

                            storage.SetReportContent(report);
                        }

                        UpdateTaskResults(task.TaskID, taskResults);
                    }
                }

                // Query tasks pass true, so errors lead to COMPLETED_WITH_ERRORS and never to
                // FAILED.
                SetCompletionStatus(task.TaskID, fCanceled, errorCount, true);

                // determine overall execution time, in seconds.
                int executionTime = (int)(DateTime.Now.Subtract(executionStartTime).TotalSeconds);
                UpdateTaskExecutionTime(task.TaskID, executionTime);
            }
            Log.write(LogLevel.SERVICE_TRACE, "Exiting ExecuteQueryIntelManageability (no return value)");
        }

        /// <summary>
        /// The provisioning counterpart of the Intel Manageability query: a fresh SystemInfo per
        /// client, a ProvisioningInfo holder passed to the executor, and a Provisioning report
        /// stored whenever the result is not error-level. Failures are counted but never stop the
        /// loop.
        /// </summary>
        private void ExecuteQueryProvisioning(Task task)
        {
            Log.write(LogLevel.SERVICE_TRACE, "Entering ExecuteQueryProvisioning with task: " + task);

            // update the task status. if the task status update fails, gracefully
            // cease processing the task.
            if (UpdateTaskStatus(task.TaskID, TaskStatus.PROCESSING))
            {
                // get query provisioning task and supporting information.
                QueryProvisioning queryProvisioningTask = (QueryProvisioning)task;
                ICollection<Client> clients = queryProvisioningTask.Clients;
                DateTime executionStartTime = DateTime.Now;

                bool fCanceled = false;
                int errorCount = 0;

                // for each client, perform the provisioning query
                foreach (Client client in clients)
                {
                    // if the task has been marked as "canceled", exit the loop.
                    if (IsCanceled(task.TaskID))
                    {
                        fCanceled = true;
                        break;
                    }

                    TaskResults taskResults = storage.GetTaskResults(task.TaskID, client.NetworkAddress);
                    if (taskResults.ResultCode != TaskResultCode.SUCCESS)
                    {
                        Connection connection = GetConnection(client);
                        SystemInfo systemInfo = new SystemInfo(client);
                        // Created per client, so one client's provisioning data never carries over
                        // into the next client's report.
                        ProvisioningInfo provisioningInfo = new ProvisioningInfo();
                        try
                        {
                            taskResults = executor.QueryProvisioning(connection, systemInfo, provisioningInfo);
                        }
                        catch (Exception e)
                        {
                            taskResults.ResultCode = TaskResultCode.ERROR;
                            taskResults.ResultDescription = e.Message;
                            Log.write(LogLevel.ERROR, e);
                        }

                        if (IsErrorLevelCode(taskResults.ResultCode))
                        {
                            errorCount++;
                        }
                        else
                        {
                            Provisioning report = new Provisioning(client.NetworkAddress);
                            report.SystemInfo = systemInfo;
                            report.ProvisioningInfo = provisioningInfo;

                            // Written before UpdateTaskResults, so a report is stored for each
                            // client whose saved result from this run is not error-level.
                            storage.SetReportContent(report);
                        }

                        UpdateTaskResults(task.TaskID, taskResults);
                    }
                }

                SetCompletionStatus(task.TaskID, fCanceled, errorCount, true);

                // determine overall execution time, in seconds.
                int executionTime = (int)(DateTime.Now.Subtract(executionStartTime).TotalSeconds);
                UpdateTaskExecutionTime(task.TaskID, executionTime);
            }
            Log.write(LogLevel.SERVICE_TRACE, "Exiting ExecuteQueryProvisioning (no return value)");
        }

        /// <summary>
        /// Queries battery information per client; the executor receives an empty list, and
        /// whatever the list holds after the call is stored in a BatteryHealth report for non-error
        /// results. Every remaining client is attempted regardless of failures unless the task is
        /// canceled.
        /// </summary>
        private void ExecuteQueryBatteryHealth(Task task)
        {
            Log.write(LogLevel.SERVICE_TRACE, "Entering ExecuteQueryBatteryHealth with task: " + task);

            // update the task status. if the task status update fails, gracefully
            // cease processing the task.
            if (UpdateTaskStatus(task.TaskID, TaskStatus.PROCESSING))
            {
                // get query battery health task and supporting information.
                QueryBatteryHealth queryBatteryHealthTask = (QueryBatteryHealth)task;
                ICollection<Client> clients = queryBatteryHealthTask.Clients;
                DateTime executionStartTime = DateTime.Now;

                bool fCanceled = false;
                int errorCount = 0;

                // for each client, perform the battery health query
                foreach (Client client in clients)
                {
                    // if the task has been marked as "canceled", exit the loop.
                    if (IsCanceled(task.TaskID))
                    {
                        fCanceled = true;
                        break;
                    }

                    TaskResults taskResults = storage.GetTaskResults(task.TaskID, client.NetworkAddress);
                    if (taskResults.ResultCode != TaskResultCode.SUCCESS)
                    {
                        Connection connection = GetConnection(client);
                        SystemInfo systemInfo = new SystemInfo(client);
                        // The report holds a collection; if the executor adds nothing, an empty
                        // list is stored alongside a non-error result.
                        ICollection<BatteryInfo> colBatteryInfo = new List<BatteryInfo>();
                        try
                        {
                            taskResults = executor.QueryBatteryHealth(connection, systemInfo, colBatteryInfo);
                        }
                        catch (Exception e)
                        {
                            taskResults.ResultCode = TaskResultCode.ERROR;
                            taskResults.ResultDescription = e.Message;
                            Log.write(LogLevel.ERROR, e);
                        }

                        if (IsErrorLevelCode(taskResults.ResultCode))
                        {
                            errorCount++;
                        }
                        else
                        {
                            // Only this branch writes a report, so an error-level client keeps any
                            // report stored earlier and gets no new one.
                            BatteryHealth report = new BatteryHealth(client.NetworkAddress);
                            report.SystemInfo = systemInfo;
                            report.ColBatteryInfo = colBatteryInfo;

                            storage.SetReportContent(report);
                        }

                        UpdateTaskResults(task.TaskID, taskResults);
                    }
                }

                SetCompletionStatus(task.TaskID, fCanceled, errorCount, true);

                // determine overall execution time, in seconds.
                int executionTime = (int)(DateTime.Now.Subtract(executionStartTime).TotalSeconds);
                UpdateTaskExecutionTime(task.TaskID, executionTime);
            }
            Log.write(LogLevel.SERVICE_TRACE, "Exiting ExecuteQueryBatteryHealth (no return value)");
        }

        /// <summary>
        /// Collects hardware inventory per client into five separate lists for CD/DVD, HDD, memory,
        /// network device and processor data, and stores them together in one HardwareInventory
        /// report when the result is not error-level.
        /// </summary>
        private void ExecuteQueryHardwareInventory(Task task)
        {
            Log.write(LogLevel.SERVICE_TRACE, "Entering ExecuteQueryHardwareInventory with task: " + task);

            // update the task status. if the task status update fails, gracefully
            // cease processing the task.
            if (UpdateTaskStatus(task.TaskID, TaskStatus.PROCESSING))
            {
                // get query hardware inventory task and supporting information.
                QueryHardwareInventory queryHardwareInventoryTask = (QueryHardwareInventory)task;
                ICollection<Client> clients = queryHardwareInventoryTask.Clients;
                DateTime executionStartTime = DateTime.Now;

                bool fCanceled = false;
                int errorCount = 0;

                // for each client, perform the hardware inventory query
                foreach (Client client in clients)
                {
                    // if the task has been marked as "canceled", exit the loop.
                    if (IsCanceled(task.TaskID))
                    {
                        fCanceled = true;
                        break;
                    }

                    TaskResults taskResults = storage.GetTaskResults(task.TaskID, client.NetworkAddress);
                    if (taskResults.ResultCode != TaskResultCode.SUCCESS)
                    {
                        Connection connection = GetConnection(client);
                        SystemInfo systemInfo = new SystemInfo(client);
                        // All five lists are new for each client; the same list instances are
                        // handed to the executor and then assigned to the report, so the report
                        // holds exactly what they contain after the call.
                        ICollection<CdDvdInfo> colCdDvdInfo = new List<CdDvdInfo>();
                        ICollection<HddInfo> colHddInfo = new List<HddInfo>();
                        ICollection<MemoryInfo> colMemoryInfo = new List<MemoryInfo>();
                        ICollection<NetworkDeviceInfo> colNetworkDeviceInfo = new List<NetworkDeviceInfo>();
                        ICollection<ProcessorInfo> colProcessorInfo = new List<ProcessorInfo>();
                        try
                        {
                            taskResults = executor.QueryHardwareInventory(connection, systemInfo, colCdDvdInfo, colHddInfo,
                                colMemoryInfo, colNetworkDeviceInfo, colProcessorInfo);
                        }
                        catch (Exception e)
                        {
                            taskResults.ResultCode = TaskResultCode.ERROR;
                            taskResults.ResultDescription = e.Message;
                            Log.write(LogLevel.ERROR, e);
                        }

                        // On an error-level result the lists are dropped and no report is written
                        // for this client.
                        if (IsErrorLevelCode(taskResults.ResultCode))
                        {
                            errorCount++;
                        }
                        else
                        {
                            HardwareInventory report = new HardwareInventory(client.NetworkAddress);
                            report.SystemInfo = systemInfo;
                            report.ColCdDvdInfo = colCdDvdInfo;
                            report.ColHddInfo = colHddInfo;
                            report.ColMemoryInfo = colMemoryInfo;
                            report.ColNetworkDeviceInfo = colNetworkDeviceInfo;
                            report.ColProcessorInfo = colProcessorInfo;

                            storage.SetReportContent(report);
                        }

                        UpdateTaskResults(task.TaskID, taskResults);
                    }
                }

                SetCompletionStatus(task.TaskID, fCanceled, errorCount, true);

                // determine overall execution time, in seconds.
                int executionTime = (int)(DateTime.Now.Subtract(executionStartTime).TotalSeconds);
                UpdateTaskExecutionTime(task.TaskID, executionTime);
            }
            Log.write(LogLevel.SERVICE_TRACE, "Exiting ExecuteQueryHardwareInventory (no return value)");
        }

        /// <summary>
        /// Performs the power operation on each client after refreshing its stored system
        /// information; like the Intel Manageability configuration it has no stop-on-error rule,
        /// and it ends as COMPLETED_WITH_ERRORS when any client fails.
        /// </summary>
        private void ExecuteManagePower(Task task)
        {
            Log.write(LogLevel.SERVICE_TRACE, "Entering ExecuteManagePower with task: " + task);

            // update the task status. if the task status update fails, gracefully
            // cease processing the task.
            if (UpdateTaskStatus(task.TaskID, TaskStatus.PROCESSING))
            {
                // get manage power task and supporting information.
                ManagePower managePowerTask = (ManagePower)task;
                ICollection<Client> clients = managePowerTask.Clients;
                DateTime executionStartTime = DateTime.Now;

                bool fCanceled = false;
                int errorCount = 0;

                // for each client, perform the power operation
                foreach (Client client in clients)
                {
                    // if the task has been marked as "canceled", exit the loop.
                    if (IsCanceled(task.TaskID))
                    {
                        fCanceled = true;
                        break;
                    }

                    TaskResults taskResults = storage.GetTaskResults(task.TaskID, client.NetworkAddress);
                    if (taskResults.ResultCode != TaskResultCode.SUCCESS)
                    {
                        Connection connection = GetConnection(client);
                        SystemInfo systemInfo = storage.GetSystemInfo(client.NetworkAddress);
                        if (systemInfo != null)
                        {
                            // The power call only runs after a SUCCESS refresh, so a client whose
                            // refresh fails is saved with the refresh's result instead of a power
                            // result.
                            taskResults = PopulateSystemInfo(connection, systemInfo);
                            if (taskResults.ResultCode == TaskResultCode.SUCCESS)
                            {
                                try
                                {
                                    taskResults = executor.ManagePower(connection, systemInfo, managePowerTask);
                                }
                                catch (Exception e)
                                {
                                    taskResults.ResultCode = TaskResultCode.ERROR;
                                    taskResults.ResultDescription = e.Message;
                                    Log.write(LogLevel.ERROR, e);
                                }
                            }
                        }
                        else
                        {
                            Log.write(LogLevel.ERROR, "[SYSTEM ERROR] Unable to locate system information record for client: {0}", client.NetworkAddress);
                            taskResults.ResultCode = TaskResultCode.ERROR;
                            taskResults.ResultDescription = Properties.ResultDescription.Default.NO_SYSTEMINFO_RECORD;
                        }

                        // A result carrying either code that IsErrorLevelCode excludes is saved
                        // without raising errorCount, so a run whose clients return only SUCCESS
                        // or those codes still ends COMPLETED_SUCCESSFULLY.
                        if (IsErrorLevelCode(taskResults.ResultCode))
                        {
                            errorCount++;
                        }

                        UpdateTaskResults(task.TaskID, taskResults);
                    }
                }

                SetCompletionStatus(task.TaskID, fCanceled, errorCount, true);

                // determine overall execution time, in seconds.
                int executionTime = (int)(DateTime.Now.Subtract(executionStartTime).TotalSeconds);
                UpdateTaskExecutionTime(task.TaskID, executionTime);
            }
            Log.write(LogLevel.SERVICE_TRACE, "Exiting ExecuteManagePower (no return value)");
        }


        /// <summary>
        /// Applies boot configuration per client using the refreshed system information and, like
        /// the BIOS tasks, stops at the first error-level result when ContinueOnError is false.
        /// </summary>
        private void ExecuteConfigureBoot(Task task)
        {
            Log.write(LogLevel.SERVICE_TRACE, "Entering ExecuteConfigureBoot with task: " + task);

            // update the task status. if the task status update fails, gracefully
            // cease processing the task.
            if (UpdateTaskStatus(task.TaskID, TaskStatus.PROCESSING))
            {
                // get configure Boot task and supporting information.
                ConfigureBoot configureBootTask = (ConfigureBoot)task;
                ICollection<Client> clients = configureBootTask.Clients;
                DateTime executionStartTime = DateTime.Now;

                bool fCanceled = false;
                int errorCount = 0;

                // for each client, perform the Boot Configuration
                foreach (Client client in clients)
                {
                    // if the task has been marked as "canceled", exit the loop.
                    if (IsCanceled(task.TaskID))
                    {
                        fCanceled = true;
                        break;
                    }

                    TaskResults taskResults = storage.GetTaskResults(task.TaskID, client.NetworkAddress);
                    if (taskResults.ResultCode != TaskResultCode.SUCCESS)
                    {
                        Connection connection = GetConnection(client);
                        SystemInfo systemInfo = storage.GetSystemInfo(client.NetworkAddress);
                        if (systemInfo != null)
                        {
                            taskResults = PopulateSystemInfo(connection, systemInfo);
                            if (taskResults.ResultCode == TaskResultCode.SUCCESS)
                            {
                                try
                                {
                                    taskResults = executor.ConfigureBoot(connection, systemInfo, configureBootTask);
                                }
                                catch (Exception e)
                                {
                                    taskResults.ResultCode = TaskResultCode.ERROR;
                                    taskResults.ResultDescription = e.Message;
                                    Log.write(LogLevel.ERROR, e);
                                }
                            }
                        }
                        else
                        {
                            Log.write(LogLevel.ERROR, "[SYSTEM ERROR] Unable to locate system information record for client: {0}", client.NetworkAddress);
                            taskResults.ResultCode = TaskResultCode.ERROR;
                            taskResults.ResultDescription = Properties.ResultDescription.Default.NO_SYSTEMINFO_RECORD;
                        }

                        if (IsErrorLevelCode(taskResults.ResultCode))
                        {
                            errorCount++;
                        }

                        UpdateTaskResults(task.TaskID, taskResults);

                        if (errorCount > 0 && !configureBootTask.ContinueOnError)
                        {
                            break;
                        }
                    }
                }

                // Example: three clients, ContinueOnError true, one failure gives
                // COMPLETED_WITH_ERRORS; with the flag false the loop stops after the failing
                // client and the task ends FAILED.
                SetCompletionStatus(task.TaskID, fCanceled, errorCount, configureBootTask.ContinueOnError);

                // determine overall execution time, in seconds.
                int executionTime = (int)(DateTime.Now.Subtract(executionStartTime).TotalSeconds);
                UpdateTaskExecutionTime(task.TaskID, executionTime);
            }
            Log.write(LogLevel.SERVICE_TRACE, "Exiting ExecuteConfigureBoot (no return value)");
        }

        /// <summary>
        /// Runs the disk wipe on each client that has not already succeeded; because of the SUCCESS
        /// check, a rerun of this task does not repeat the wipe on clients recorded as done. Errors
        /// are counted but never stop the loop.
        /// </summary>
        private void ExecuteWipeHdd(Task task)
        {
            Log.write(LogLevel.SERVICE_TRACE, "Entering ExecuteWipeHdd with task: " + task);

            // update the task status. if the task status update fails, gracefully
            // cease processing the task.
            if (UpdateTaskStatus(task.TaskID, TaskStatus.PROCESSING))
            {
                // get wipe HDD task and supporting information.
                WipeHdd wipeHddTask = (WipeHdd)task;
                ICollection<Client> clients = wipeHddTask.Clients;
                DateTime executionStartTime = DateTime.Now;

                bool fCanceled = false;
                int errorCount = 0;

                // for each client, perform the HDD wipe
                foreach (Client client in clients)
                {
                    // if the task has been marked as "canceled", exit the loop.
                    if (IsCanceled(task.TaskID))
                    {
                        fCanceled = true;
                        break;
                    }

                    TaskResults taskResults = storage.GetTaskResults(task.TaskID, client.NetworkAddress);
                    if (taskResults.ResultCode != TaskResultCode.SUCCESS)
                    {
                        Connection connection = GetConnection(client);
                        SystemInfo systemInfo = storage.GetSystemInfo(client.NetworkAddress);
                        if (systemInfo != null)
                        {
                            taskResults = PopulateSystemInfo(connection, systemInfo);
                            if (taskResults.ResultCode == TaskResultCode.SUCCESS)
                            {
                                try
                                {
                                    taskResults = executor.WipeHdd(connection, systemInfo, wipeHddTask);
                                }
                                catch (Exception e)
                                {
                                    taskResults.ResultCode = TaskResultCode.ERROR;
                                    taskResults.ResultDescription = e.Message;
                                    Log.write(LogLevel.ERROR, e);
                                }
                            }
                        }
                        else
                        {
                            Log.write(LogLevel.ERROR, "[SYSTEM ERROR] Unable to locate system information record for client: {0}", client.NetworkAddress);
                            taskResults.ResultCode = TaskResultCode.ERROR;
                            taskResults.ResultDescription = Properties.ResultDescription.Default.NO_SYSTEMINFO_RECORD;
                        }

                        if (IsErrorLevelCode(taskResults.ResultCode))
                        {
                            errorCount++;
                        }

                        UpdateTaskResults(task.TaskID, taskResults);
                    }
                }

                SetCompletionStatus(task.TaskID, fCanceled, errorCount, true);

                // determine overall execution time, in seconds.
                int executionTime = (int)(DateTime.Now.Subtract(executionStartTime).TotalSeconds);
                UpdateTaskExecutionTime(task.TaskID, executionTime);
            }
            Log.write(LogLevel.SERVICE_TRACE, "Exiting ExecuteWipeHdd (no return value)");
        }

        /// <summary>
        /// Builds a per-client connection from the shared settings loaded in StartTasks and changes
        /// only the network address; the assignment targets the new object, not the field.
        /// </summary>
        private Connection GetConnection(Client client)
        {
            Log.write(LogLevel.SERVICE_TRACE, "Entering getConnection for client: " + client);
            
            Connection connection = new Connection(this.connection);
            connection.NetworkAddress = client.NetworkAddress;

            Log.write(LogLevel.SERVICE_TRACE, "Exiting getConnection with connection: " + connection);
            return connection;
        }

        /// <summary>
        /// Refreshes a stored system information record from the live client and saves it only on
        /// SUCCESS. The returned result becomes the client's result in the calling Execute method,
        /// and any code other than SUCCESS stops that method from running its operation.
        /// </summary>
        private TaskResults PopulateSystemInfo(Connection connection, SystemInfo systemInfo)
        {
            Log.write(LogLevel.SERVICE_TRACE, "Entering populateSystemInfo with connection: " + connection);

            // query system information
            TaskResults taskResults;
            try
            {
                // The systemInfo handed to the executor is the same object saved below and later
                // passed to the operation call.
                taskResults = executor.QuerySystemInfo(connection, systemInfo);
            }
            catch (Exception e)
            {
                // An exception produces a new ERROR result keyed by the connection's address, with
                // the exception message as its description.
                taskResults = new TaskResults(connection.NetworkAddress, TaskResultCode.ERROR, e.Message);
                Log.write(LogLevel.ERROR, e);
            }

            // A warning code neither saves the record nor logs an error; it is returned unchanged
            // for the caller to store.
            if (taskResults.ResultCode == TaskResultCode.SUCCESS)
            {
                // if successful, store the system information in the database.
                storage.SetSystemInfo(systemInfo);
            }
            else if (IsErrorLevelCode(taskResults.ResultCode))
            {
                // if unsuccessful, log the error.
                Log.write(LogLevel.ERROR, "Error retrieving system information for: " + connection.NetworkAddress);
            }

            Log.write(LogLevel.SERVICE_TRACE, "Exiting populateSystemInfo with taskResults: " + taskResults);
            return taskResults;
        }

        /// <summary>
        /// Reads the status from storage on every call, so a cancellation written there elsewhere
        /// is seen at the next client boundary.
        /// </summary>
        private bool IsCanceled(int taskID)
        {
            return storage.GetTaskStatus(taskID) == TaskStatus.CANCELED;
        }

        /// <summary>
        /// SUCCESS and the two listed warning codes are non-errors and every other code counts as
        /// an error; for example, POWER_UP_BUT_WATCHDOG_EXPIRED returns false.
        /// </summary>
        private bool IsErrorLevelCode(TaskResultCode resultCode)
        {
            return resultCode != TaskResultCode.SUCCESS &&
                resultCode != TaskResultCode.POWER_UP_BUT_WATCHDOG_EXPIRED &&
                resultCode != TaskResultCode.POWER_DOWN_BUT_ASSET_TRACK_NOT_RUNNING;
        }

        /// <summary>
        /// Every Execute method saves results through this one call, right after each client is
        /// processed.
        /// </summary>
        private void UpdateTaskResults(int taskID, TaskResults taskResults)
        {
            storage.SetTaskResults(taskID, taskResults);
        }

        /// <summary>
        /// Maps the loop outcome to a final status. Example: errorCount 2 with continueOnError true
        /// gives COMPLETED_WITH_ERRORS, the same with false gives FAILED, and errorCount 0 gives
        /// COMPLETED_SUCCESSFULLY whatever the flag.
        /// </summary>
        private void SetCompletionStatus(int taskID, bool canceled, int errorCount, bool continueOnError)
        {
            // A canceled task keeps the CANCELED status already in storage; writing a completion
            // status here would replace it.
            if (canceled) return;

            TaskStatus completionStatus;
            if (errorCount > 0)
            {
                if (continueOnError)
                {
                    completionStatus = TaskStatus.COMPLETED_WITH_ERRORS;
                }
                else
                {
                    completionStatus = TaskStatus.FAILED;
                }
            }
            else
            {
                completionStatus = TaskStatus.COMPLETED_SUCCESSFULLY;
            }

            // The return value is ignored here; on a read-back mismatch, UpdateTaskStatus writes
            // again unless the status read before the write was PENDING.
            UpdateTaskStatus(taskID, completionStatus);
        }

        /// <summary>
        /// Writes a status and confirms it by reading it back after a 100 ms pause. It returns
        /// false only when the task was PENDING beforehand and the read-back differs from the
        /// requested status; that is how the Execute methods decline to claim a task. In every
        /// other case it writes once more if needed and returns true.
        /// </summary>
        private bool UpdateTaskStatus(int taskID, TaskStatus newStatus)
        {
            bool fContinue = true;

            // read the current status before the update.
            TaskStatus currentStatus = storage.GetTaskStatus(taskID);

            // update the task status.
            storage.SetTaskStatus(taskID, newStatus);

            // ensure that the task status update operation has completed.
            Thread.Sleep(100);
            // Example: a PENDING task is set to PROCESSING but reads back as CANCELED, so the
            // method returns false and the Execute method skips the task; had the prior status
            // been PROCESSING, the write would be repeated once instead.
            if (storage.GetTaskStatus(taskID) != newStatus)
            {
                if (currentStatus == TaskStatus.PENDING)
                {
                    fContinue = false;
                }
                else
                {
                    // This second write is not read back, and true is returned whatever its
                    // outcome.
                    storage.SetTaskStatus(taskID, newStatus);
                }
            }

            return fContinue;
        }

        /// <summary>
        /// Stores the whole seconds computed by the caller; each Execute method calls it after
        /// SetCompletionStatus.
        /// </summary>
        private void UpdateTaskExecutionTime(int taskID, int executionTime)
        {
            storage.SetTaskExecutionTime(taskID, executionTime);
        }
    }
}
