/*
 * Reads, converts and deletes per-system report rows, and manages the task lifecycle and stored
 * credentials, for a LINQ to SQL data context. Each public method opens its own context through
 * CreateDataContext, loads a row, changes it in memory and commits through submitChanges. When no
 * context can be created, each of them returns its failure value (false, null or
 * TaskStatus.Unknown). Status changes are guarded: Pending or Queued may become Canceled, Pending
 * becomes Running, Running goes back to Pending, and only tasks at or past Task.PostrunMin can be
 * deleted. The private report helpers take a caller's context and only queue deletions, so nothing
 * is written until that caller submits.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Data;
using System.Data.Linq;
using System.Data.SqlClient;
using System.Management.Automation;
using System.Management.Automation.Runspaces;
using Torritix.SccmPlugin.AMTPlugin.Data.Reports.BatteryHealth;

using Torritix.SccmPlugin.AMTPlugin.Data.Settings.Connection;
using Torritix.SccmPlugin.AMTPlugin.Data.Tasks;

using Torritix.SccmPlugin.AMTPlugin.Utils;
using Torritix.SccmPlugin.AMTPlugin.Utils.Logging;
using Torritix.SccmPlugin.AMTPlugin.Utils.SettingsIO;

namespace Torritix.SccmPlugin.AMTPlugin.Data.Storage
{
    public partial class Storage
    {
        #region Battery Report methods
        /// <summary>
        /// Turns stored battery report rows into BatteryInfo objects, one per row and in
        /// enumeration order. An empty input gives an empty list. If reportRecs is a query from
        /// getBatteryReportRecords, enumerating it here runs it against the database.
        /// </summary>
        private ICollection<BatteryInfo> getBatteryInfoFromRecords(IEnumerable<Torritix_OOBBatteryReport> reportRecs)
        {
            ICollection<BatteryInfo> batteryInfoCollection = new List<BatteryInfo>();
            BatteryInfo batteryInfo = null;

            foreach(var reportRec in reportRecs)
            {
                // A new BatteryInfo is made on every pass, so each list entry is a separate object
                // even though the variable is declared outside the loop.
                batteryInfo = new BatteryInfo();
                batteryInfo.LastUpdated = reportRec.last_updated;
                batteryInfo.DeviceID = reportRec.device_ID;
                batteryInfo.ElementName = reportRec.element_name;
                // Enum.ToObject does not check its value, so a stored number with no matching
                // member (for example 99) becomes an unnamed enum value rather than an exception.
                // The same holds for each of the other status conversions below.
                batteryInfo.chemistry = (BatteryInfo.Chemistry)Enum.ToObject(typeof(BatteryInfo.Chemistry), reportRec.chemistry);
                batteryInfo.DesignCapacity = reportRec.design_capacity;
                batteryInfo.FullChargeCapacity = reportRec.full_charge_capacity;
                batteryInfo.OpStatus = (BatteryInfo.OperationalStatus)Enum.ToObject(typeof(BatteryInfo.OperationalStatus), reportRec.op_status);
                batteryInfo.healthState = (BatteryInfo.HealthState)Enum.ToObject(typeof(BatteryInfo.HealthState), reportRec.health_state);
                batteryInfo.enabledState = (BatteryInfo.EnabledState)Enum.ToObject(typeof(BatteryInfo.EnabledState), reportRec.enabled_state);
                batteryInfo.requestedState = (BatteryInfo.RequestedState)Enum.ToObject(typeof(BatteryInfo.RequestedState), reportRec.requested_state);
                batteryInfo.batteryStatus = (BatteryInfo.BatteryStatus)Enum.ToObject(typeof(BatteryInfo.BatteryStatus), reportRec.battery_status);
                batteryInfo.chargingStatus = (BatteryInfo.ChargingStatus)Enum.ToObject(typeof(BatteryInfo.ChargingStatus), reportRec.charging_status);
                batteryInfo.ChargeRemaining = reportRec.charge_remaining;
                batteryInfoCollection.Add(batteryInfo);
            }

            return batteryInfoCollection;
        }
        #endregion

        #region Intel Manageability Report methods
        private Torritix_OOBIntelManageabilityReport getIntelManageabilityReportRecord(Torritix_OOBDataContext dc, int systemID)
        {
            Torritix_OOBIntelManageabilityReport reportRec = null;
            // SingleOrDefault returns null when the system has no manageability row and throws
            // InvalidOperationException when it has more than one, so at most one row per system
            // is expected.
            reportRec = dc.Torritix_OOBIntelManageabilityReports.SingleOrDefault(r => r.fk_system_id == systemID);
            return reportRec;
        }
        #endregion

        #region Provisioning Report methods
        private Torritix_OOBProvisioningReport getProvisioningReportRecord(Torritix_OOBDataContext dc, int systemID)
        {
            Torritix_OOBProvisioningReport reportRec = null;
            // Same rule as the manageability lookup: null for no row, an exception for two or more
            // rows with this fk_system_id.
            reportRec = dc.Torritix_OOBProvisioningReports.SingleOrDefault(r => r.fk_system_id == systemID);
            return reportRec;
        }
        #endregion

        #region Query Hardware Inventory Report methods
        private IEnumerable<Torritix_OOBBatteryReport> getBatteryReportRecords(Torritix_OOBDataContext dc, int systemID)
        {
            // Where builds a deferred query. No rows are read until the result is enumerated or
            // handed to DeleteAllOnSubmit, and the same holds for the other hardware getters
            // below.
            IEnumerable<Torritix_OOBBatteryReport> reportRecs =
                dc.Torritix_OOBBatteryReports.Where(report => report.fk_system_id == systemID);
            return reportRecs;
        }

        private IEnumerable<Torritix_OOBHwCdDvdReport> getHwCdDvdReportRecords(Torritix_OOBDataContext dc, int systemID)
        {
            IEnumerable<Torritix_OOBHwCdDvdReport> reportRecs =
                dc.Torritix_OOBHwCdDvdReports.Where(report => report.fk_system_id == systemID);
            return reportRecs;
        }

        private IEnumerable<Torritix_OOBHwHddReport> getHwHddReportRecords(Torritix_OOBDataContext dc, int systemID)
        {
            IEnumerable<Torritix_OOBHwHddReport> reportRecs =
                dc.Torritix_OOBHwHddReports.Where(report => report.fk_system_id == systemID);
            return reportRecs;
        }

        private IEnumerable<Torritix_OOBHwMemoryReport> getHwMemoryReportRecords(Torritix_OOBDataContext dc, int systemID)
        {
            IEnumerable<Torritix_OOBHwMemoryReport> reportRecs =
                dc.Torritix_OOBHwMemoryReports.Where(report => report.fk_system_id == systemID);
            return reportRecs;
        }

        private IEnumerable<Torritix_OOBHwNetworkReport> getHwNetworkReportRecords(Torritix_OOBDataContext dc, int systemID)
        {
            IEnumerable<Torritix_OOBHwNetworkReport> reportRecs =
                dc.Torritix_OOBHwNetworkReports.Where(report => report.fk_system_id == systemID);
            return reportRecs;
        }

        private IEnumerable<Torritix_OOBHwProcessorReport> getHwProcessorReportRecords(Torritix_OOBDataContext dc, int systemID)
        {
            IEnumerable<Torritix_OOBHwProcessorReport> reportRecs =
                dc.Torritix_OOBHwProcessorReports.Where(report => report.fk_system_id == systemID);
            return reportRecs;
        }

        #endregion

        #region Remove/Delete Report methods
        /// <summary>
        /// Queues deletion of every battery row for the system without submitting. The caller must
        /// call submitChanges on the same context for the rows to be removed.
        /// </summary>
        private void removeBatteryReportRecords(Torritix_OOBDataContext dc, int systemID)
        {
            IEnumerable<Torritix_OOBBatteryReport> reportRecs = getBatteryReportRecords(dc, systemID);
            if(reportRecs != null)
            {
                dc.Torritix_OOBBatteryReports.DeleteAllOnSubmit(reportRecs);
            }
        }

        /// <summary>
        /// Queues deletion of all six hardware inventory report kinds for one system: battery,
        /// CD/DVD, HDD, memory, network and processor. As with removeBatteryReportRecords, nothing
        /// is written until the caller submits this context. A system with no rows of a kind simply
        /// queues nothing for that table.
        /// </summary>
        private void removeHardwareInventoryReportRecords(Torritix_OOBDataContext dc, int systemID)
        {
            IEnumerable<Torritix_OOBBatteryReport> batteryRecs = getBatteryReportRecords(dc, systemID);
            IEnumerable<Torritix_OOBHwCdDvdReport> cdDvdRecs = getHwCdDvdReportRecords(dc, systemID);
            IEnumerable<Torritix_OOBHwHddReport> hddRecs = getHwHddReportRecords(dc, systemID);
            IEnumerable<Torritix_OOBHwMemoryReport> memoryRecs = getHwMemoryReportRecords(dc, systemID);
            IEnumerable<Torritix_OOBHwNetworkReport> networkRecs = getHwNetworkReportRecords(dc, systemID);
            IEnumerable<Torritix_OOBHwProcessorReport> processorRecs = getHwProcessorReportRecords(dc, systemID);

            if (batteryRecs != null)
            {
                dc.Torritix_OOBBatteryReports.DeleteAllOnSubmit(batteryRecs);
            }

            if (cdDvdRecs != null)
            {
                dc.Torritix_OOBHwCdDvdReports.DeleteAllOnSubmit(cdDvdRecs);
            }

            if (hddRecs != null)
            {
                dc.Torritix_OOBHwHddReports.DeleteAllOnSubmit(hddRecs);
            }

            if (memoryRecs != null)
            {
                dc.Torritix_OOBHwMemoryReports.DeleteAllOnSubmit(memoryRecs);
            }

            if (networkRecs != null)
            {
                dc.Torritix_OOBHwNetworkReports.DeleteAllOnSubmit(networkRecs);
            }

            if (processorRecs != null)
            {
                dc.Torritix_OOBHwProcessorReports.DeleteAllOnSubmit(processorRecs);
            }
        }
        #endregion

        #region IStorage Interface methods
        public bool CancelTask(int taskID)
        {
            Log.write(LogLevel.Debug, "Entering cancelTask with taskID: {0}", taskID);

            bool ret = false;
            // A null context ends the call with false before anything is logged on exit.
            Torritix_OOBDataContext dc = CreateDataContext();
            if(dc == null) { return false; }
            
            Torritix_OOBTask task = getTaskRecord(dc, taskID);
            // A missing task leaves ret false, so an unknown taskID and a task that cannot be
            // canceled give the same result.
            if (task != null)
            {
                // Update task status
                // Unique case, do not use setTaskStatus
                if( task.status == (byte)TaskStatus.Pending
                    || task.status == (byte)TaskStatus.Queued)
                {
                    // Only the Pending and Queued states reach this line. A Running or finished
                    // task is left as it is and no submit happens.
                    task.status = (byte)TaskStatus.Canceled;
                    ret = submitChanges(dc);
                }
            }

            Log.write(LogLevel.Debug, "Exiting cancelTask with result: {0}", ret);

            return ret;
        }

        public Connection GetConnection()
        {
            Log.write(LogLevel.Debug, "Entering getConnection (no parameters)");

            Connection connection = null;
            // When no context can be created the method returns null, not an empty Connection.
            Torritix_OOBDataContext dc = CreateDataContext();
            if (dc != null)
            {
                // From here a Connection object is always returned, even when the table holds no
                // row, in which case only program settings fill it.
                connection = new Connection();

                // Get database values
                Torritix_OOBConnection c = dc.Torritix_OOBConnections.SingleOrDefault();
                if (c != null)
                {
                    connection.Username = c.username;
                    // The stored password columns are copied into the encrypted properties
                    // unchanged; the plain Password properties are filled only from program
                    // settings.
                    connection.PasswordEncrypted = c.password;
                    connection.WinUsername = c.win_username;
                    connection.WinPasswordEncrypted = c.win_password;  
                }

                // Get program settings values
                // Program settings values override db values and are not encrypted
                GetConnectionInfoFromProgramSettings(connection);
            }

            Log.write(LogLevel.Debug, "Exiting getConnection with connection: {0}", (connection != null) ? connection.ToString() : "null");
            return connection;
        }

        public bool SetCredentials(string username, string password, string winUsername, string winPassword)
        {
            Log.write(LogLevel.Debug, "Entering SetCredentials...");

            bool retVal = false;
            Torritix_OOBDataContext dc = CreateDataContext();
            if (dc != null)
            {
                // Get database values
                Torritix_OOBConnection connection = dc.Torritix_OOBConnections.SingleOrDefault();
                // SingleOrDefault throws if more than one connection row exists, so the table is
                // kept to zero or one row and this branch creates the first.
                if (connection == null)
                {
                    // Create a default connection record, there will only ever be a single record
                    connection = new Torritix_OOBConnection();
                    // The new row is only queued here; it is written together with the field
                    // values by submitChanges below.
                    dc.Torritix_OOBConnections.InsertOnSubmit(connection);
                }
                // A scratch Connection is used only to get the encrypted form. The plain passwords
                // are assigned to it, and the values stored in the row are read back from
                // PasswordEncrypted and WinPasswordEncrypted.
                Connection conn = new Connection();
                conn.Password = password;
                conn.WinPassword = winPassword;
                // All four columns are overwritten on every call, so passing null or empty for one
                // credential replaces whatever was stored before.
                connection.username = username;
                connection.password = conn.PasswordEncrypted;
                connection.win_username = winUsername;
                connection.win_password = conn.WinPasswordEncrypted;

                retVal = submitChanges(dc);
            }

            Log.write(LogLevel.Debug, "Exiting SetCredentials with result: {0}", retVal);

            return retVal;
        }

        private void GetConnectionInfoFromProgramSettings(Connection connection)
        {
            // Reads the MEBx and Windows credentials from program settings. Each one is applied
            // only when non-empty, so an unset setting leaves the database value in place.
            string username = SettingsHelper.GetMEBxUsername();
            string password = SettingsHelper.GetMEBxPassword();
            string winUsername = SettingsHelper.GetWinUsername();
            string winPassword = SettingsHelper.GetWinPassword();

            if (!String.IsNullOrEmpty(username))
            {
                connection.Username = username;
            }
            if (!String.IsNullOrEmpty(password))
            {
                connection.Password = password;
            }
            if (!String.IsNullOrEmpty(winUsername))
            {
                connection.WinUsername = winUsername;
            }
            if (!String.IsNullOrEmpty(winPassword))
            {
                connection.WinPassword = winPassword;
            }

            // Kerberos and TLS are not stored in the database row; they always come from program
            // settings, whatever the other values were.
            connection.Kerberos = SettingsHelper.GetKerberos();
            connection.Tls = SettingsHelper.GetTLS();
        }

        public TaskStatus GetTaskStatus(int taskID)
        {
            Log.write(LogLevel.Debug, "Entering getTaskStatus with taskID: " + taskID);

            // Unknown is returned both when no context is available and when no task has this ID.
            TaskStatus ret = TaskStatus.Unknown;
            Torritix_OOBDataContext dc = CreateDataContext();
            if(dc == null) { return TaskStatus.Unknown; }

            Torritix_OOBTask task = getTaskRecord(dc, taskID);
            if (task != null)
            {
                // The stored byte is converted to TaskStatus without a range check, so an unlisted
                // value gives an unnamed enum value.
                ret = (TaskStatus) Enum.ToObject(typeof(TaskStatus), task.status);
            }

            Log.write(LogLevel.Debug, "Exiting getTaskStatus with status: " + ret);

            return ret;
        }

        /// <summary>
        /// Unlike CancelTask, UpdateTaskBegin and UpdateTaskEnd, this writes any status with no
        /// check of the current one. Those methods avoid it because they must test the present
        /// state first.
        /// </summary>
        public bool SetTaskStatus(int taskID, TaskStatus status)
        {
            Log.write(LogLevel.Debug, "Entering setTaskStatus with taskID: " + taskID + Log.STR_DELIM + "status: " + status);

            bool ret = false;
            Torritix_OOBDataContext dc = CreateDataContext();
            if(dc == null) { return false; }
            
            Torritix_OOBTask task = getTaskRecord(dc, taskID);
            if (task != null)
            {
                // Update task status
                task.status = (byte)status;
                ret = submitChanges(dc);
            }

            Log.write(LogLevel.Debug, "Exiting setTaskStatus with result: " + ret);

            return ret;
        }

        /// <summary>
        /// Deletes a task record and related records for the given task.
        /// </summary>
        /// <param name="taskID">task to delete</param>
        /// <returns>true if success, else false</returns>
        public bool DeleteTask(int taskID)
        {
            Log.write(LogLevel.Debug, "Entering deleteTask with taskID: {0}", taskID);

            bool retVal = false;
            Torritix_OOBDataContext dc = CreateDataContext();
            if (dc == null) { return false; }
            
            Torritix_OOBTask task = getTaskRecord(dc, taskID);
            if(task != null)
            {
                // Only allow delete of post-ran tasks

                // Else - Error: cannot delete pre-ran or in-ran task
                if (task.status >= (byte)Task.PostrunMin)
                {
                    // Delete all client records first, due to referential integrity
                    removeClientRecords(dc, task);
                
                    // Delete task
                    dc.Torritix_OOBTasks.DeleteOnSubmit(task);

                    // The task type picks which configuration record belongs to the task. Query
                    // and wipe tasks have none here, so only the task and its client records are
                    // removed for them.
                    switch ((TaskType)task.type)
                    {
                        case TaskType.ConfigureIntelManageability:
                            removeIntelManageabilityConfigRecord(dc, taskID);
                            break;
                        case TaskType.ConfigureBoot:
                            removeBootConfigRecord(dc, taskID);
                            break;
                        case TaskType.ConfigureBIOSPassword:
                            removeBiosPasswordConfigRecord(dc, taskID);
                            break;
                        case TaskType.ConfigureBIOS:
                            removeBIOSConfigRecord(dc, taskID);
                            break;
                        case TaskType.ManagePower:
                            removePowerCommandRecord(dc, taskID);
                            break;
                        case TaskType.WipeHDD:
                            // Do nothing
                            break;
                        case TaskType.QueryIntelManageability:
                            // Do nothing
                            break;
                        case TaskType.QueryProvisioning:
                            // Do nothing
                            break;
                        case TaskType.QueryBatteryHealth:
                            // Do nothing
                            break;
                        case TaskType.QueryHardwareInventory:
                            // Do nothing
                            break;
                        // An unknown type is only logged. The task and client deletions queued
                        // above still go through submitChanges below.
                        default:
                            Log.write(LogLevel.Error, "Unsupported delete task type: " + (TaskType)task.type);
                            break;
                    }

                    // Every deletion queued above, including client records, the task row and any
                    // config record, is committed by this single call.
                    retVal = submitChanges(dc);
                }
            }

            Log.write(LogLevel.Debug, "Exiting deleteTask with result: {0}", retVal);

            return retVal;
        }

        /// <summary>
        /// Update a task status from pending to in-progress.
        /// </summary>
        /// <param name="taskID">taskID to update</param>
        /// <returns>true if success, else false</returns>
        public bool UpdateTaskBegin(int taskID)
        {
            Log.write(LogLevel.Debug, "Entering updateTaskBegin with taskID: " + taskID);

            bool ret = false;
            Torritix_OOBDataContext dc = CreateDataContext();
            if(dc == null) { return false; }

            // Only a Pending task moves to Running. A task in any other state, or a missing one,
            // gives false with no write, so a second call for the same task also fails.
            Torritix_OOBTask task = getTaskRecord(dc, taskID);
            // Unique case, do not use setTaskStatus
            if (task != null && task.status == (byte)TaskStatus.Pending)
            {
                task.status = (byte)TaskStatus.Running;
                ret = submitChanges(dc);
            }

            Log.write(LogLevel.Debug, "Exiting updateTaskBegin with result: " + ret);

            return ret;
        }

        /// <summary>
        /// Update a task status at the end of its run.
        /// </summary>
        /// <param name="taskID">taskID to update</param>
        /// <returns>true if success, else false</returns>
        public bool UpdateTaskEnd(int taskID)
        {
            Log.write(LogLevel.Debug, "Entering updateTaskEnd with taskID: " + taskID);

            bool ret = false;
            Torritix_OOBDataContext dc = CreateDataContext();
            if(dc == null) { return false; }

            Torritix_OOBTask task = getTaskRecord(dc, taskID);
            // Unique case, do not use setTaskStatus
            if (task != null && task.status == (byte)TaskStatus.Running)
            {
                task.status = (byte)TaskStatus.Pending;
                ret = submitChanges(dc);
            }

            Log.write(LogLevel.Debug, "Exiting updateTaskEnd with result: " + ret);

            return ret;
        }
        #endregion

        #region IStorage Interface methods - support methods
        /// <summary>
        /// Update a task run-time parameters.
        /// </summary>
        /// <param name="task">task to update</param>
        /// <returns>true if success, else false</returns>
        public bool UpdateTask(Task task)
        {
            Log.write(LogLevel.Debug, "Entering updateTask with task: " + task.ToString());

            bool ret = false;
            Torritix_OOBDataContext dc = CreateDataContext();
            if(dc == null) { return false; }

            // The stored status is checked rather than the one on the passed object, so a task
            // that is no longer Running in the database is not updated.
            Torritix_OOBTask dbTask = getTaskRecord(dc, task.TaskID);
            // Ensure that task is running before updating
            if (dbTask != null && dbTask.status == (byte)TaskStatus.Running)
            {
                // Dispatch uses the TaskType property, and the object is then cast to the matching
                // class. An object whose runtime class does not match its TaskType throws
                // InvalidCastException here.
                switch (task.TaskType)
                {
                    case TaskType.ConfigureIntelManageability:
                        ret = updateConfigureIntelManageability(dc, (ConfigureIntelManageability)task);
                        break;
                    case TaskType.ConfigureBoot:
                        ret = updateConfigureBoot(dc, (ConfigureBoot)task);
                        break;
                    case TaskType.ConfigureBIOS:
                        ret = updateConfigureBIOS(dc, (ConfigureBIOS)task);
                        break;
                    case TaskType.ConfigureBIOSPassword:
                        ret = updateConfigureBIOSPassword(dc, (ConfigureBIOSPassword)task);
                        break;
                    case TaskType.ManagePower:
                        ret = updateManagePower(dc, (ManagePower)task);
                        break;
                    case TaskType.WipeHDD:
                        ret = updateWipeHdd(dc, (WipeHdd)task);
                        break;
                    case TaskType.QueryIntelManageability:
                        ret = updateQueryIntelManageability(dc, (QueryIntelManageability)task);
                        break;
                    case TaskType.QueryProvisioning:
                        ret = updateQueryProvisioning(dc, (QueryProvisioning)task);
                        break;
                    case TaskType.QueryBatteryHealth:
                        ret = updateQueryBatteryHealth(dc, (QueryBatteryHealth)task);
                        break;
                    case TaskType.QueryHardwareInventory:
                        ret = updateQueryHardwareInventory(dc, (QueryHardwareInventory)task);
                        break;
                    // An unknown type is logged and ret stays false. Each case above returns its
                    // helper's result, and the helpers shown commit their own changes.
                    default:
                        Log.write(LogLevel.Error, "Unsupported task type: " + task.TaskType);
                        break;
                }
            }

            Log.write(LogLevel.Debug, "Exiting updateTask with result: " + ret);

            return ret;
        }

        /// <summary>
        /// Looks up the task row again by task.TaskID and then its manageability config row. Both
        /// must exist, or the method logs an error, returns false and submits nothing. Otherwise it
        /// writes the run-time fields and the two power package bytes and commits them in one
        /// submitChanges.
        /// </summary>
        private bool updateConfigureIntelManageability(Torritix_OOBDataContext dc, ConfigureIntelManageability task)
        {
            bool ret = true;

            Torritix_OOBTask dbTask = getTaskRecord(dc, task.TaskID);
            if (dbTask != null)
            {
                Torritix_OOBIntelManageabilityConfig config = getIntelManageabilityConfigRecord(dc, task.TaskID);
                if (config != null)
                {
                    // The task record fields are updated only once the config row is found, so a
                    // missing config leaves the task row unchanged.
                    updateTaskRecord(dc, dbTask, task);

                    // The power package enums are stored as bytes, so their values must fit 0 to
                    // 255.
                    config.desktop_power_pkg = (byte)task.DesktopPowerPackage;
                    config.mobile_power_pkg = (byte)task.MobilePowerPackage;
                }
                else
                {
                    Log.write(LogLevel.Error, "Unable to locate configuration record for task: {0}", task.TaskID);
                    ret = false;
                }
            }
            else
            {
                Log.write(LogLevel.Error, "Unable to locate task record: {0}", task.TaskID);
                ret = false;
            }

            if (ret == true)
            {
                ret = submitChanges(dc);
            }

            return ret;
        }

        /// <summary>
        /// Same pattern as updateConfigureIntelManageability: both the task row and the boot config
        /// row must exist. Otherwise an error is logged, false is returned and nothing is
        /// submitted.
        /// </summary>
        private bool updateConfigureBoot(Torritix_OOBDataContext dc, ConfigureBoot task)
        {
            bool ret = true;

            Torritix_OOBTask dbTask = getTaskRecord(dc, task.TaskID);
            if (dbTask != null)
            {
                Torritix_OOBBootConfig config = getBootConfigRecord(dc, task.TaskID);
                if (config != null)
                {
                    updateTaskRecord(dc, dbTask, task);

                    config.persistence = (byte)task.Persistence;
                    // Booleans are stored as bytes: true becomes 1 and false becomes 0. The same
                    // mapping is used for reboot here and for the BIOS flags below.
                    config.continue_on_error = (byte)(task.ContinueOnError ? 1 : 0);
                    config.reboot = (byte)(task.Reboot ? 1 : 0);

                    // Boot device rows are updated on the same context, so they are committed in
                    // the same submitChanges as the config fields.
                    updateBootDeviceRecords(dc, config, task.BootOrder);
                }
                else
                {
                    Log.write(LogLevel.Error, "Unable to locate configuration record for task: {0}", task.TaskID);
                    ret = false;
                }
            }
            else
            {
                Log.write(LogLevel.Error, "Unable to locate task record: {0}", task.TaskID);
                ret = false;
            }

            if (ret == true)
            {
                ret = submitChanges(dc);
            }

            return ret;
        }

        /// <summary>
        /// Same pattern as the other configure updates, for the BIOS config row, its three flags
        /// and its attribute rows. A missing task row or a missing config row gives false with
        /// nothing submitted.
        /// </summary>
        private bool updateConfigureBIOS(Torritix_OOBDataContext dc, ConfigureBIOS task)
        {
            bool ret = true;

            Torritix_OOBTask dbTask = getTaskRecord(dc, task.TaskID);
            if (dbTask != null)
            {
                Torritix_OOBBIOSConfig config = getBIOSConfigRecord(dc, task.TaskID);
                if (config != null)
                {
                    updateTaskRecord(dc, dbTask, task);

                    config.continue_on_error = (byte)(task.ContinueOnError ? 1 : 0);
                    config.continue_on_unavailable_bios_attribute = (byte)(task.ContinueOnUnavailableBiosAttribute ? 1 : 0);
                    config.reboot = (byte)(task.Reboot ? 1 : 0);

                    // Attribute records are updated on the same context, so any change here is
                    // written in the same commit as the flags.
                    updateBIOSAttributeRecords(dc, config, task.ColBIOSAttributes);
                }
                else
                {
                    Log.write(LogLevel.Error, "Unable to locate configuration record for task: {0}", task.TaskID);
                    ret = false;
                }
            }
            else
            {
                Log.write(LogLevel.Error, "Unable to locate task record: {0}", task.TaskID);
                ret = false;
            }

            if (ret == true)
            {
                // Reached only when both rows were found, so a failed lookup never commits partial
                // changes.
                ret = submitChanges(dc);
            }

            return ret;
        }
        #endregion
    }
}
