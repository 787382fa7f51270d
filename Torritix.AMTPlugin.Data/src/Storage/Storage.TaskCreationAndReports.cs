using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Linq;
using Torritix.AMTPlugin.Data.Reports;
using Torritix.AMTPlugin.Data.Reports.BatteryHealth;
using Torritix.AMTPlugin.Data.Reports.HardwareInventory;
using Torritix.AMTPlugin.Data.Reports.IntelManageability;
using Torritix.AMTPlugin.Data.Reports.Provisioning;
using Torritix.AMTPlugin.Data.Tasks;
using Torritix.AMTPlugin.Utils;
using Torritix.AMTPlugin.Utils.Logging;
using Torritix.AMTPlugin.Utils.SettingsIO;
using Torritix.AMTPlugin.Utils.Scheduler;

namespace Torritix.AMTPlugin.Data.Storage
{
    public partial class Storage : IStorage
    {
        #region Public interface methods

        /// <summary>
        /// Re-scheduled the specified task to run at a specified time in the future.  Task must currently be
        /// in complete or one of the error states(or completed with errors).
        /// </summary>
        /// <param name="taskID">Which task to re-run.</param>
        /// <param name="scheduledTime">When the task should be scheduled for</param>
        /// <param name="rerunAll">If true, reset all clients to pending</param>
        /// <returns></returns>
        public bool RerunTask(int taskID, DateTime? scheduledTime, bool rerunAll)
        {
            bool success = false;
            TorritixAMTPlugin dc = CreateDataContext();

            if (dc == null)
            {
                // Without a data context nothing can be read or saved, so the rerun is reported as
                // failed.
                return false;
            }

            Torritix_OOBTasks task = getTaskRecord(dc, taskID);

            // Store client number to pass to scheduler
            int numClients = (task != null) ? task.Torritix_OOBClients.Count : 0;

            if (task != null)
            {
                // A task is eligible to rerun only once it has finished: completed, completed with
                // errors, or error. A cancelled task qualifies only when rerunAll is true. Pending
                // or running tasks fall through, and the method returns false without touching the
                // database.
                if (task.Status == (byte)TaskStatus.Completed ||
                    task.Status == (byte)TaskStatus.CompletedWithErrors ||
                    task.Status == (byte)TaskStatus.Error ||
                    (task.Status == (byte) TaskStatus.Cancelled && rerunAll != false))
                {
                    // Set the time and the status
                    task.Scheduled_time = scheduledTime ?? DateTime.Now;
                    task.Status = (byte)TaskStatus.Pending;
                    // Clearing the execution time together with the Pending status makes the rerun
                    // look like a task that has not run yet.
                    task.Execution_time = 0;

                    // Reset client results
                    IEnumerable<Torritix_OOBClients> clientRecords = getClientRecords(dc, taskID);

                    foreach (Torritix_OOBClients clientRecord in clientRecords)
                    {
                        // Without rerunAll, clients that already succeeded keep their result and
                        // only the others go back to Pending. With rerunAll, every client is
                        // reset, including successful ones.
                        if (rerunAll || clientRecord.Result_code != (byte)TaskResultCode.Success)
                        {
                            clientRecord.Result_code = (byte)TaskResultCode.Pending;
                            // The description and unavailable attributes are cleared along with
                            // the code, so stale text from the previous run does not stay on a
                            // pending client.
                            clientRecord.Result_description = string.Empty;
                            clientRecord.Result_unavailable_attributes = string.Empty;
                        }
                    }

                    // Save results to the database
                    success = submitChanges(dc);

                    // Schedule the task
                    if (success)
                    {
                        // Whether to run immediately comes from the stored task record, not from a
                        // parameter, so a rerun keeps the run-now choice the task was created
                        // with.
                        bool runNow = (task.Run_now == (byte) 1);
                        Scheduler.ScheduleTask(taskID, runNow, task.Scheduled_time, numClients);
                    }
                }
            }

            return success;
        }

        /// <summary>
        /// Manages the task history by verifying the number of tasks in the DB >= limit set in Options.xml
        /// </summary>
        public void ManageTaskHistory()
        {
            TorritixAMTPlugin dc = CreateDataContext();

            IEnumerable<int> ids = null;

            try
            {
                // Only tasks at or past the post-run status threshold are counted. Pending or
                // running tasks are never trimmed and do not count toward the limit. The order is
                // oldest scheduled time first, so the deletion loop removes the oldest finished
                // tasks first.
                ids = (from task in dc.Torritix_OOBTasks
                      orderby task.Scheduled_time
                      where task.Status >= (byte)Task.PostrunMin
                      select task.Pk_id).ToList();
            }
            catch
            {
                Log.write(LogLevel.ERROR, "STORG-MTH1: Error selecting task records");
                return;
            }

            if (ids != null)
            {
                int taskHistoryLimit = SettingsHelper.GetTaskHistoryLimit();
                // The query has run once, inside the try above. Example: with
                // 120 finished tasks and a limit of 100, excessTasks is 20, and the 20 earliest
                // scheduled tasks are deleted. When the count is at or below the limit, or no limit
                // is set (zero or less), nothing is deleted.
                int excessTasks = (ids.Count() - taskHistoryLimit);

                // Delete the task(s)
                if (taskHistoryLimit > 0 && excessTasks > 0)
                {
                    foreach (int id in ids)
                    {
                        if (excessTasks <= 0)
                            break;

                        // A failed delete is logged but still counts toward excessTasks. One pass
                        // therefore tries at most the excess number of deletions and does not go
                        // on to newer tasks to make up for failures.
                        if (!DeleteTask(id))
                        {
                            Log.write(LogLevel.ERROR,
                                "STORG-MTH2: Error occurred deleting task: " + id);
                        }

                        // Decrementing after each attempt is what stops the loop at exactly the
                        // excess count, even though ids enumerates every finished task.
                        excessTasks--;
                    }
                }
            }
        }

        #endregion

        #region Task methods

        private int createTaskConfigureIntelManageability(TorritixAMTPlugin dc, ConfigureIntelManageability task)
        {
            int returnVal = 0;

            Torritix_OOBTasks newRecord = createTaskRecord(task);

            // NOTE: We have to create the child collection, such as Torritix_OOBClients, in the context
            // of the newly created record.  If we do not, then we encounter FKconstraint violations.
            if (addClientRecords(dc, newRecord, task.Clients))
            {
                // The task row is queued only after its client rows have been attached. If
                // addClientRecords fails, nothing is queued and 0 is returned, meaning the task
                // was not created.
                dc.Torritix_OOBTasks.InsertOnSubmit(newRecord);

                Torritix_OOBIntelManageabilityConfigs configRecord = createIntelManageabilityConfigRecord(task);
                dc.Torritix_OOBIntelManageabilityConfigs.InsertOnSubmit(configRecord);
                // Adding the config to the task's child collection links the config to the task.
                // Once the single submit inserts the task, the config's foreign key refers to the
                // new task id.
                newRecord.Torritix_OOBIntelManageabilityConfigs.Add(configRecord);

                if (submitChanges(dc))
                {
                    // Pk_id is filled in by the database during submit, so it can only be read
                    // after submitChanges succeeds. Zero always means creation failed.
                    returnVal = newRecord.Pk_id;                    
                }
            }

            return returnVal;
        }

        private int createTaskConfigureBoot(TorritixAMTPlugin dc, ConfigureBoot task)
        {
            int returnVal = 0;

            //Convert these tasks into rows in Torritix_OOTasks
            Torritix_OOBTasks newRecord = createTaskRecord(task);

            // NOTE: We have to create the child collection, such as Torritix_OOBClients and Torritix_OOBBootConfigs,
            // in the context of the newly created record.  If we do not, then we encounter FKconstraint violations.

            if (addClientRecords(dc, newRecord, task.Clients))
            {
                //Commit the Torritix_OOBTasks entry
                dc.Torritix_OOBTasks.InsertOnSubmit(newRecord);

                // The boot config row hangs off the task, and the boot device rows hang off this
                // config. The task and all its child rows are written by the one submit below, so
                // either all of them are saved or none is.
                Torritix_OOBBootConfigs configRecord = createBootConfigRecord(task);
                // Set the boot attributes
                dc.Torritix_OOBBootConfigs.InsertOnSubmit(configRecord);
                // Add the boot record to the collection of task records
                newRecord.Torritix_OOBBootConfigs.Add(configRecord);

                // Add the boot devices and durations
                foreach (BootDevice bootDevice in task.BootOrder.Keys)
                {
                    // One device record is added per key of BootOrder, carrying that key's value.
                    // An empty boot order saves a boot config with no devices.
                    addBootDeviceRecord(dc, configRecord, bootDevice, task.BootOrder[bootDevice]);
                }

                // Submit the task for processing
                if (submitChanges(dc))
                {
                    returnVal = newRecord.Pk_id;
                }
            }

            return returnVal;
        }

        private int createTaskConfigureBIOS(TorritixAMTPlugin dc, ConfigureBIOS task)
        {
            int returnVal = 0;

            Torritix_OOBTasks newRecord = createTaskRecord(task);

            // NOTE: We have to create the child collection, such as Torritix_OOBClients, in the context
            // of the newly created record.  If we do not, then we encounter FKconstraint violations.
            if (addClientRecords(dc, newRecord, task.Clients))
            {
                //Commit the Torritix_OOBTasks entry
                dc.Torritix_OOBTasks.InsertOnSubmit(newRecord);

                Torritix_OOBBIOSConfigs configRecord = createBIOSConfigRecord(task);
                dc.Torritix_OOBBIOSConfigs.InsertOnSubmit(configRecord);
                newRecord.Torritix_OOBBIOSConfigs.Add(configRecord);

                // Add each of the BIOS attributes
                foreach(BIOSAttribute attribute in task.ColBIOSAttributes)
                {
                    // One attribute row is added per entry in ColBIOSAttributes. An empty
                    // collection still saves the task and its BIOS config.
                    addBIOSAttributeRecord(dc, configRecord, attribute);
                }

                // Submit the task for processing
                if (submitChanges(dc))
                {
                    returnVal = newRecord.Pk_id;
                }
            }
    
            return returnVal;
        }

        private int createTaskConfigureBIOSPassword(TorritixAMTPlugin dc, ConfigureBIOSPassword task)
        {
            int returnVal = 0;

            Torritix_OOBTasks newRecord = createTaskRecord(task);

            // NOTE: We have to create the child collection, such as Torritix_OOBClients, in the context
            // of the newly created record.  If we do not, then we encounter FKconstraint violations.
            if (addClientRecords(dc, newRecord, task.Clients))
            {
                //Commit the Torritix_OOBTasks entry
                dc.Torritix_OOBTasks.InsertOnSubmit(newRecord);

                Torritix_OOBBIOSConfigPasswords configRecord = createBIOSConfigPasswordRecord(task);
                dc.Torritix_OOBBIOSConfigPasswords.InsertOnSubmit(configRecord);
                newRecord.Torritix_OOBBIOSConfigPasswords.Add(configRecord);
                
                // Submit the task for processing
                if (submitChanges(dc))
                {
                    returnVal = newRecord.Pk_id;
                }
            }

            return returnVal;
        }

        private int createTaskManagePower(TorritixAMTPlugin dc, ManagePower task)
        {
            int returnVal = 0;

            Torritix_OOBTasks newRecord = createTaskRecord(task);

            // NOTE: We have to create the child collection, such as Torritix_OOBClients, in the context
            // of the newly created record.  If we do not, then we encounter FKconstraint violations.
            if (addClientRecords(dc, newRecord, task.Clients))
            {
                //Commit the Torritix_OOBTasks entry
                dc.Torritix_OOBTasks.InsertOnSubmit(newRecord);

                Torritix_OOBPowerCommands configRecord = createPowerCommandRecord(task);
                dc.Torritix_OOBPowerCommands.InsertOnSubmit(configRecord);
                newRecord.Torritix_OOBPowerCommands.Add(configRecord);
                
                // Submit the task for processing
                if (submitChanges(dc))
                {
                    returnVal = newRecord.Pk_id;
                }
            }

            return returnVal;
        }

        private int createTaskWipeHdd(TorritixAMTPlugin dc, WipeHdd task)
        {
            int returnVal = 0;

            Torritix_OOBTasks newRecord = createTaskRecord(task);

            // NOTE: We have to create the child collection, such as Torritix_OOBClients, in the context
            // of the newly created record.  If we do not, then we encounter FKconstraint violations.
            if (addClientRecords(dc, newRecord, task.Clients))
            {
                //Commit the Torritix_OOBTasks entry
                dc.Torritix_OOBTasks.InsertOnSubmit(newRecord);

                // Submit the task for processing
                if (submitChanges(dc))
                {
                    // This task type has no config row. The task record and its clients carry
                    // everything that is stored for it.
                    returnVal = newRecord.Pk_id;
                }
            }

            return returnVal;
        }

        private int createTaskRetrieveWipeHdd(TorritixAMTPlugin dc, RetrieveHdd task)
        {
            int returnVal = 0;

            Torritix_OOBTasks newRecord = createTaskRecord(task);

            // NOTE: We have to create the child collection, such as Torritix_OOBClients, in the context
            // of the newly created record.  If we do not, then we encounter FKconstraint violations.
            if (addClientRecords(dc, newRecord, task.Clients))
            {
                //Commit the Torritix_OOBTasks entry
                dc.Torritix_OOBTasks.InsertOnSubmit(newRecord);

                // Submit the task for processing
                if (submitChanges(dc))
                {
                    returnVal = newRecord.Pk_id;
                }
            }

            return returnVal;
        }

        private int createTaskQueryIntelManageability(TorritixAMTPlugin dc, QueryIntelManageability task)
        {
            int returnVal = 0;

            Torritix_OOBTasks newRecord = createTaskRecord(task);

            // NOTE: We have to create the child collection, such as Torritix_OOBClients, in the context
            // of the newly created record.  If we do not, then we encounter FKconstraint violations.
            if (addClientRecords(dc, newRecord, task.Clients))
            {
                //Commit the Torritix_OOBTasks entry
                dc.Torritix_OOBTasks.InsertOnSubmit(newRecord);

                // Submit the task for processing
                if (submitChanges(dc))
                {
                    returnVal = newRecord.Pk_id;
                }
            }

            return returnVal;
        }

        private int createTaskQueryProvisioning(TorritixAMTPlugin dc, QueryProvisioning task)
        {
            int returnVal = 0;

            Torritix_OOBTasks newRecord = createTaskRecord(task);

            // NOTE: We have to create the child collection, such as Torritix_OOBClients, in the context
            // of the newly created record.  If we do not, then we encounter FKconstraint violations.
            if (addClientRecords(dc, newRecord, task.Clients))
            {
                //Commit the Torritix_OOBTasks entry
                dc.Torritix_OOBTasks.InsertOnSubmit(newRecord);

                // Submit the task for processing
                if (submitChanges(dc))
                {
                    returnVal = newRecord.Pk_id;
                }
            }

            return returnVal;
        }

        private int createTaskQueryBatteryHealth(TorritixAMTPlugin dc, QueryBatteryHealth task)
        {
            int returnVal = 0;

            Torritix_OOBTasks newRecord = createTaskRecord(task);

            // NOTE: We have to create the child collection, such as Torritix_OOBClients, in the context
            // of the newly created record.  If we do not, then we encounter FKconstraint violations.
            if (addClientRecords(dc, newRecord, task.Clients))
            {
                //Commit the Torritix_OOBTasks entry
                dc.Torritix_OOBTasks.InsertOnSubmit(newRecord);

                // Submit the task for processing
                if (submitChanges(dc))
                {
                    returnVal = newRecord.Pk_id;
                }
            }

            return returnVal;
        }

        private int createTaskQueryHardwareInventory(TorritixAMTPlugin dc, QueryHardwareInventory task)
        {
            int returnVal = 0;

            Torritix_OOBTasks newRecord = createTaskRecord(task);

            // NOTE: We have to create the child collection, such as Torritix_OOBClients, in the context
            // of the newly created record.  If we do not, then we encounter FKconstraint violations.
            if (addClientRecords(dc, newRecord, task.Clients))
            {
                //Commit the Torritix_OOBTasks entry
                dc.Torritix_OOBTasks.InsertOnSubmit(newRecord);

                // Submit the task for processing
                if (submitChanges(dc))
                {
                    returnVal = newRecord.Pk_id;
                }
            }

            return returnVal;
        }

        /// <summary>
        /// Task factory
        /// </summary>
        /// <param name="taskType"></param>
        /// <returns></returns>
        public static Task TaskFactory(TaskType taskType)
        {
            switch (taskType)
            {
                case TaskType.ConfigureIntelManageability:
                    return new ConfigureIntelManageability();
                case TaskType.ConfigureBoot:
                    return new ConfigureBoot();
                case TaskType.ConfigureBIOS:
                    return new ConfigureBIOS();
                case TaskType.ConfigureBIOSPassword:
                    return new ConfigureBIOSPassword();
                case TaskType.ManagePower:
                    return new ManagePower();
                case TaskType.WipeHDD:
                    return new WipeHdd();
                case TaskType.RetrieveHDD:
                    return new RetrieveHdd();
                case TaskType.QueryIntelManageability:
                    return new QueryIntelManageability();
                case TaskType.QueryProvisioning:
                    return new QueryProvisioning();
                case TaskType.QueryBatteryHealth:
                    return new QueryBatteryHealth();
                case TaskType.QueryHardwareInventory:
                    return new QueryHardwareInventory();
                default:
                    // Any task type without a case here throws rather than returning null, so
                    // callers always receive a concrete task or an exception.
                    throw new NotImplementedException("Unknown TaskType in Storage.TaskFactory" + taskType);
            }
        }

        #endregion

        #region Report methods

        /// <summary>
        /// Returns a collection of reports of the specified type, for the Network Address identifiers
        /// contained in the collection of network addresses.
        /// </summary>
        /// <param name="reportType">What type of report</param>
        /// <param name="networkAddresses">Collection of Network Address strings to return reports on.</param>
        /// <returns>Collection of reports.</returns>
        public ICollection<Reports.Report> GetReportContent(Report.ReportType reportType, ICollection<String> networkAddresses)
        {
            // networkAddresses must not be null, because its Count is read while logging, before
            // any other check.
            Log.write(LogLevel.INFO, "STORG-GRC1: Entering with reportType: " + reportType +
                Log.STR_DELIM + "network address count: " + networkAddresses.Count);

            ICollection<Reports.Report> reportContents = null;

            TorritixAMTPlugin dc = CreateDataContext();

            if (dc == null)
            {
                return null;
            }

            // A report type without a case leaves reportContents null, so callers get null both
            // for that and for a missing data context. An empty list means only that no address
            // had a report.
            switch (reportType)
            {
                case Report.ReportType.IntelManageability:
                    reportContents = getContentIntelManageability(dc, networkAddresses);
                    break;
                case Report.ReportType.Provisioning:
                    reportContents = getContentProvisioning(dc, networkAddresses);
                    break;
                case Report.ReportType.BatteryHealth:
                    reportContents = getContentBatteryHealth(dc, networkAddresses);
                    break;
                case Report.ReportType.HardwareInventory:
                    reportContents = getContentHardwareInventory(dc, networkAddresses);
                    break;
            }

            dc.Dispose();

            if (reportContents != null)
            {
                Log.write(LogLevel.INFO, "STORG-GRC2: Exiting with report count: {0}", reportContents.Count);
            }

            return reportContents;
        }

        /// <summary>
        /// Given a single, filled-in report implementation, write it to the database.
        /// 
        /// Network address must be specified on report.
        /// </summary>
        /// <param name="report"></param>
        /// <returns></returns>
        public bool SetReportContent(Report report)
        {
            Log.write(LogLevel.INFO, "STORG-SRC1: Entering with report: " + report.ToString());

            bool returnVal = false;

            TorritixAMTPlugin dc = CreateDataContext();

            if (dc == null)
            {
                return false;
            }
            
            // The report is cast to the class that matches its reportType. A report whose declared
            // type and class disagree throws an invalid cast exception here. An unhandled type
            // returns false.
            switch (report.reportType)
            {
                case Report.ReportType.IntelManageability:
                    returnVal = setContentIntelManageability(dc, (IntelManageability) report);
                    break;
                case Report.ReportType.Provisioning:
                    returnVal = setContentProvisioning(dc, (Provisioning) report);
                    break;
                case Report.ReportType.BatteryHealth:
                    returnVal = setContentBatteryHealth(dc, (BatteryHealth) report);
                    break;
                case Report.ReportType.HardwareInventory:
                    returnVal = setContentHardwareInventory(dc, (HardwareInventory) report);
                    break;
            }

            dc.Dispose();

            Log.write(LogLevel.INFO, "STORG-SRC2: Exiting with result: " + returnVal);
            return returnVal;
        }

        private ICollection<Report> getContentIntelManageability(TorritixAMTPlugin dc, ICollection<string> networkAddresses)
        {
            ICollection<Report> reportRecords = new List<Report>();

            // Loop thru the network addresses
            foreach (String networkAddress in networkAddresses)
            {
                Torritix_OOBSystems systemRecord = getSystemRecord(dc, networkAddress);
                
                // Addresses with no system record, or with an uninitialized system, are skipped
                // silently. The returned collection can therefore hold fewer reports than the
                // addresses passed in, and it does not say which ones are missing.
                if (systemRecord != null && systemRecord.Initialized == (byte) 1)
                {
                    Torritix_OOBIntelManageabilityReports report = getIntelManageabilityReportRecord(dc, Convert.ToInt32(systemRecord.Pk_id));
                    // A system without a stored manageability report also produces no entry.
                    if (report != null)
                    {
                        IntelManageability intelMgmtReport = new IntelManageability(networkAddress);

                        intelMgmtReport.SystemInfo = getSystemInfo(systemRecord);

                        intelMgmtReport.IntelManageabilityInfo = new IntelManageabilityInfo();
                        intelMgmtReport.IntelManageabilityInfo.LastUpdated = report.Last_updated;
                        intelMgmtReport.IntelManageabilityInfo.ManagementType =
                            (ManagementType)Enum.ToObject(typeof(ManagementType), report.Management_type);
                        intelMgmtReport.IntelManageabilityInfo.UserConsent =
                            (UserConsent)Enum.ToObject(typeof(UserConsent), report.User_consent);
                        intelMgmtReport.IntelManageabilityInfo.UserConsentTimeout = (int)report.User_consent_timeout;
                        intelMgmtReport.IntelManageabilityInfo.KVMEnabled = (report.Kvm_enabled != 0);
                        intelMgmtReport.IntelManageabilityInfo.SolEnabled = (report.Sol_enabled != 0);
                        intelMgmtReport.IntelManageabilityInfo.IderEnabled = (report.Ider_enabled != 0);

                        try
                        {
                            // Torritix_OOBSystems.Machine_Type is 0-3/Enterprise,Desktop,Unknown,Notebook, but Task.MobilePowerPackages is 0/1/2
                            if(systemRecord.Machine_type == (byte)MachineType.Notebook)
                            {
                                intelMgmtReport.IntelManageabilityInfo.PowerPackage = ConfigureIntelManageability.MobilePowerPackages[report.Power_package];
                            }
                            else
                            {
                                intelMgmtReport.IntelManageabilityInfo.PowerPackage = ConfigureIntelManageability.DesktopPowerPackages[report.Power_package];
                            }
                        }
                        catch (Exception e)
                        {
                            Log.write(LogLevel.ERROR, e);
                            Log.write(LogLevel.ERROR, "STORG-GCJ1: Bad value for power_package: {0}", report.Power_package);
                            intelMgmtReport.IntelManageabilityInfo.PowerPackage = "";
                        }

                        reportRecords.Add(intelMgmtReport);
                    }
                }
            }

            return reportRecords;
        }

        private bool setContentIntelManageability(TorritixAMTPlugin dc, IntelManageability report)
        {
            bool returnVal = false;

            // Both the system info and the manageability info are required. If either is null,
            // nothing is written and false is returned.
            if (report.SystemInfo != null && report.IntelManageabilityInfo != null)
            {
                // setSystemInfo gives back the system row, and the report is keyed by that row's
                // id. A null result means the system could not be stored, and no report is
                // written.
                Torritix_OOBSystems sysRec = setSystemInfo(dc, report.SystemInfo);

                if (sysRec != null)
                {
                    Torritix_OOBIntelManageabilityReports imRec = getIntelManageabilityReportRecord(dc, sysRec.Pk_id);

                    // Create the intel manageability report if it does not already exist
                    if (imRec == null)
                    {
                        // A system has at most one manageability report. An existing row is
                        // updated in place, and a new one is created only when none exists.
                        imRec = new Torritix_OOBIntelManageabilityReports();
                        // Commit the Intel Manageability Report entry
                        dc.Torritix_OOBIntelManageabilityReports.InsertOnSubmit(imRec);
                        sysRec.Torritix_OOBIntelManageabilityReports.Add(imRec);
                    }

                    if (imRec != null)
                    {
                        imRec.Last_updated = DateTime.Now;
                        imRec.Management_type = (byte)report.IntelManageabilityInfo.ManagementType; //convert to byte
                        imRec.User_consent = (byte)report.IntelManageabilityInfo.UserConsent; //convert to byte
                        // The timeout is narrowed to a short when stored, so only values within
                        // the short range, up to 32767, are kept as given.
                        imRec.User_consent_timeout = (short) report.IntelManageabilityInfo.UserConsentTimeout; //convert to short
                        imRec.Kvm_enabled = report.IntelManageabilityInfo.KVMEnabled ? (byte)1 : (byte)0;
                        imRec.Sol_enabled = report.IntelManageabilityInfo.SolEnabled ? (byte)1 : (byte)0;
                        imRec.Ider_enabled = report.IntelManageabilityInfo.IderEnabled ? (byte)1 : (byte)0;
                        // The package name is turned back into its index in the list for this
                        // machine type. A name that is not in the list is stored as 0. If a name
                        // appears more than once, the last matching index wins. Example: with a
                        // list ["A", "B"], "B" is stored as 1 and "C" is stored as 0.
                        imRec.Power_package = 0; // default value
                        IList<string> powerPackages =
                            (report.SystemInfo.MachineType == MachineType.Notebook) ?
                            ConfigureIntelManageability.MobilePowerPackages :
                            ConfigureIntelManageability.DesktopPowerPackages;
                        for (int index = 0; index < powerPackages.Count(); ++index)
                        {
                            if (powerPackages[index] == report.IntelManageabilityInfo.PowerPackage)
                            { imRec.Power_package = (byte)index; }
                        }
                        returnVal = submitChanges(dc);
                    }
                }
            }

            return returnVal;
        }

        private ICollection<Report> getContentProvisioning(TorritixAMTPlugin dc, ICollection<string> networkAddresses)
        {
            ICollection<Report> reportRecords = new List<Report>();

            // Loop thru the network addresses
            foreach (String networkAddress in networkAddresses)
            {
                Torritix_OOBSystems systemRecord = getSystemRecord(dc, networkAddress);

                if (systemRecord != null && systemRecord.Initialized == (byte)1)
                {
                    Torritix_OOBProvisioningReports report = getProvisioningReportRecord(dc, Convert.ToInt32(systemRecord.Pk_id));
                    if (report != null)
                    {
                        // Each provisioning report is built from the one stored provisioning row
                        // for the system. Byte flags become booleans, with any nonzero value read
                        // as true.
                        Provisioning provisioningReport = new Provisioning(networkAddress);

                        provisioningReport.SystemInfo = getSystemInfo(systemRecord);

                        provisioningReport.ProvisioningInfo = new ProvisioningInfo();
                        provisioningReport.ProvisioningInfo.LastUpdated = report.Last_updated;

                        // Interpret zeros for BITs
                        provisioningReport.ProvisioningInfo.Mode = (ProvisioningInfo.ProvisioningMode)Enum.ToObject(typeof(ProvisioningInfo.ProvisioningMode), (int) report.Mode);
                        provisioningReport.ProvisioningInfo.IpAddress = report.Ip_address;
                        provisioningReport.ProvisioningInfo.Fqdn = report.Fqdn;
                        provisioningReport.ProvisioningInfo.ProvDT = (DateTime) report.Prov_date;
                        provisioningReport.ProvisioningInfo.Dns = (report.Dns == 0) ? false : true;
                        provisioningReport.ProvisioningInfo.HostInitiated = (report.Host_initiated == 0) ? false : true;
                        provisioningReport.ProvisioningInfo.HashData = report.Hash_data;
                        provisioningReport.ProvisioningInfo.hashAlgorithm = (ProvisioningInfo.HashAlgorithm)Enum.ToObject(typeof(ProvisioningInfo.HashAlgorithm), (int)report.Hash_algorithm);
                        provisioningReport.ProvisioningInfo.IsDefault = (report.Is_default == 0) ? false : true;
                        provisioningReport.ProvisioningInfo.CaSerialNumber = report.Ca_serial_number;
                        provisioningReport.ProvisioningInfo.TimeValidityPass = (report.Time_validity_pass == 0) ? false : true;

                        reportRecords.Add(provisioningReport);
                    }
                }
            }

            return reportRecords;
        }

        private bool setContentProvisioning(TorritixAMTPlugin dc, Provisioning report)
        {
            bool returnVal = false;

            if (report.SystemInfo != null && report.ProvisioningInfo != null)
            {
                Torritix_OOBSystems sysRec = setSystemInfo(dc, report.SystemInfo);

                if (sysRec != null)
                {
                    // As with manageability reports, there is one provisioning row per system. It
                    // is reused if present and inserted only when missing.
                    Torritix_OOBProvisioningReports provRec = getProvisioningReportRecord(dc, sysRec.Pk_id);

                    // Create the provisioning report if it does not already exist
                    if (provRec == null)
                    {
                        provRec = new Torritix_OOBProvisioningReports();
                        // Commit the Provisioning Report entry
                        dc.Torritix_OOBProvisioningReports.InsertOnSubmit(provRec);
                        sysRec.Torritix_OOBProvisioningReports.Add(provRec);
                    }

                    if (provRec != null)
                    {
                        provRec.Last_updated = DateTime.Now;
                        // The enum values are stored as bytes, so every Mode and HashAlgorithm
                        // value must fit in 0 to 255 to be read back unchanged.
                        provRec.Mode = (byte) report.ProvisioningInfo.Mode;
                        provRec.Ip_address = report.ProvisioningInfo.IpAddress;
                        provRec.Fqdn = report.ProvisioningInfo.Fqdn;
                        provRec.Prov_date = report.ProvisioningInfo.ProvDT;
                        provRec.Dns = (byte) (report.ProvisioningInfo.Dns ? 1 : 0);
                        provRec.Host_initiated = (byte) (report.ProvisioningInfo.HostInitiated ? 1 : 0);
                        provRec.Hash_data = report.ProvisioningInfo.HashData;
                        provRec.Hash_algorithm = (byte) report.ProvisioningInfo.hashAlgorithm;
                        provRec.Is_default = (byte) (report.ProvisioningInfo.IsDefault ? 1 : 0);
                        provRec.Ca_serial_number = report.ProvisioningInfo.CaSerialNumber;
                        provRec.Time_validity_pass = (byte) (report.ProvisioningInfo.TimeValidityPass ? 1 : 0);
                        returnVal = submitChanges(dc);
                    }
                }
            }
            return returnVal;
        }

        private ICollection<Report> getContentBatteryHealth(TorritixAMTPlugin dc, ICollection<string> networkAddresses)
        {
            ICollection<Report> reportRecords = new List<Report>();

            // Loop thru the network addresses
            foreach (String networkAddress in networkAddresses)
            {
                Torritix_OOBSystems systemRecord = getSystemRecord(dc, networkAddress);

                if (systemRecord != null && systemRecord.Initialized == (byte)1)
                {
                    IEnumerable<Torritix_OOBBatteryReports> batteryReports =
                        getBatteryReportRecords(dc, Convert.ToInt32(systemRecord.Pk_id));

                    // A system counts only if it has at least one battery row. An initialized
                    // system with no battery rows produces no report at all, rather than a report
                    // with an empty collection.
                    if ((batteryReports != null) && (batteryReports.Count() > 0))
                    {
                        BatteryHealth batteryReport = new BatteryHealth(networkAddress);
                        batteryReport.SystemInfo = getSystemInfo(systemRecord);
                        batteryReport.ColBatteryInfo = getBatteryInfoFromRecords(batteryReports);
                        reportRecords.Add(batteryReport);
                    }
                }
            }

            return reportRecords;
        }

        private bool setContentBatteryHealth(TorritixAMTPlugin dc, BatteryHealth report)
        {
            bool returnVal = false;
            
            if (report.SystemInfo != null && report.ColBatteryInfo != null)
            {
                Torritix_OOBSystems sysRec = setSystemInfo(dc, report.SystemInfo);

                if (sysRec != null && report.ColBatteryInfo != null)
                {
                    // Clear out all the battery report records for the specified system
                    removeBatteryReportRecords(dc, sysRec.Pk_id);

                    // Write out the new battery report records for that system
                    addBatteryReportRecords(dc, sysRec, report.ColBatteryInfo);

                    // The removal and the inserts go through the same submit, so a failure keeps
                    // the old battery rows rather than leaving the system half-updated.
                    returnVal = submitChanges(dc);
                }
            }

            return returnVal;
        }

        #endregion
    }
}
