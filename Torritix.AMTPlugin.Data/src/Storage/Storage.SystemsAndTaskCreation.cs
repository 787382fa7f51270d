/*
 * Reads and writes the plugin's SQL tables through LINQ to SQL data contexts, which each method
 * creates with CreateDataContext; most methods give back null, false or 0 when no context can be
 * made. The system list comes either from the Torritix_OOBSystems table or from a computer-system
 * view, chosen by the isSBS program setting, and SetSbsSystems fills that table from discovered
 * clients. Removing a system deletes its report rows and clients before the system row itself.
 * Certificate locations and task lists are inserted or updated with parameterized SQL after a key
 * lookup, and CreateTask hands each task to a creator for its type and then passes the new ID to
 * the scheduler.
 */
using System;
using System.Collections.Generic;
using System.Data.Linq;
using System.Linq;
using Torritix.AMTPlugin.Data.Tasks;
using Torritix.AMTPlugin.Utils;
using Torritix.AMTPlugin.Utils.Logging;
using Torritix.AMTPlugin.Utils.SettingsIO;

namespace Torritix.AMTPlugin.Data.Storage
{
    public partial class Storage : IStorage
    {
        /// <summary>
        /// Returns a deferred LINQ query, so the database is read only when the caller enumerates
        /// it, through the data context created here. Returns null when no context can be made;
        /// otherwise both branches order by domain, then host.
        /// </summary>
        public IEnumerable<SccmSystem> GetSccmSystems()
        {
            Log.write(LogLevel.Info, "STORG-GSS1: Entering");
            TorritixAMTPlugin dc = CreateDataContext();
            if (dc == null)
            {
                return null;
            }

            IEnumerable<SccmSystem> systems = null;
            // If loadProgramSettings returns false, neither branch runs and systems stays null, so
            // the caller receives null.
            if (SettingsIO.loadProgramSettings())
            {
                // In SBS mode the systems come from the plugin's own table, which holds no OS
                // name, so "N/A" fills that slot; otherwise the computer-system view supplies
                // OSName.
                if ((bool)SettingsIO.readProgramSetting("isSBS"))
                {
                    systems = from s in dc.Torritix_OOBSystems
                              orderby s.Domain, s.Host
                              select new SccmSystem(s.Host , s.Domain , s.Machine_model , s.Service_tag, "N/A");

                }
                else
                {
                    Log.write(LogLevel.Info, "STORG-GSS2: Entering build retrieve sccmSystems from view");
                    //Select systems for the GUI and Commands
                    systems = from s in dc.v_TORRITIX_AMT_GS_COMPUTER_SYSTEMs
                              orderby s.DomainName, s.HostName
                              select new SccmSystem(s.HostName, s.DomainName, s.Model, s.ServiceTag, s.OSName);

                    if (systems != null)
                    {
                        Log.write(LogLevel.Info, "STORG-GSS3: sccmSystems data retrieved successfully");
                    }
                }
            }

            Log.write(LogLevel.Info,  "STORG-GSS4: Exiting");
            return systems;
        }

        /// <summary>
        /// Builds a deferred query over every row of Torritix_OOBSystems, ordered by host.
        /// Network_address is passed as both the first and the third constructor argument, and the
        /// Initialized byte becomes its decimal text, so a stored 0 yields "0".
        /// </summary>
        public IEnumerable<DiscoveredSystem> GetDiscoveredSystems()
        {
            Log.write(LogLevel.Info,  "STORG-GDS1: Entering");
            TorritixAMTPlugin dc = CreateDataContext();
            if (dc == null)
            {
                return null;
            }

            IEnumerable<DiscoveredSystem> systems = null;

            systems = from s in dc.Torritix_OOBSystems
                      orderby s.Host
                      select new DiscoveredSystem(s.Network_address, s.Fw_version, s.Network_address, s.Initialized.ToString());

            if (systems != null)
            {
                Log.write(LogLevel.Info,  "STORG-GDS2: discoveredSystems data retrieved successfully");
            }

            Log.write(LogLevel.Info,  "STORG-GDS3: Exiting");

            return systems;
        }

        /// <summary>
        /// For each network address, looks up the matching system row and deletes everything keyed
        /// by its Pk_id: battery, hardware inventory, provisioning and manageability report
        /// records, then its clients, then the system row. Addresses with no row are skipped. An
        /// exception at any point ends the loop, so later addresses are left untouched, and is only
        /// logged.
        /// </summary>
        public void CleanTorritix_OOBSystems(List<string> systems)
        {
            TorritixAMTPlugin dc = CreateDataContext();
            try
            {
                Torritix_OOBSystems system;
                foreach (string item in systems)
                {
                    system = getSystemRecord(dc, item);
                    if (system != null)
                    {
                        // Records keyed by the system's Pk_id go first; the system row itself is
                        // deleted last, by DeleteSystem.
                        removeBatteryReportRecords(dc, system.Pk_id);
                        removeHardwareInventoryReportRecords(dc, system.Pk_id);
                        removeProvisioningReportRecord(dc, system.Pk_id);
                        removeIntelManageabilityReportRecord(dc, system.Pk_id);
                        DeleteClients(system.Pk_id, dc);
                        // DeleteSystem opens its own data context and finds the row again by Pk_id
                        // instead of using the record found here.
                        DeleteSystem(system.Pk_id);
                    }
                }
            }
            catch 
            {
                Log.write(LogLevel.Error,  "STORG-COS1: Error occurred deleting systems");
            }
        }

        /// <summary>
        /// Collects the NetworkAddress of every system that GetSccmSystems reports and passes the
        /// list to CleanTorritix_OOBSystems. If GetSccmSystems returns null, the foreach throws and
        /// the catch only logs STORG-COS2, so nothing is removed.
        /// </summary>
        public void ClearTorritix_OOBSystems()
        {
            TorritixAMTPlugin dc = CreateDataContext();
            List<string> systems = new List<string>();
            try
            {
                IEnumerable<SccmSystem> sccmSystems = GetSccmSystems();
                foreach (SccmSystem item in sccmSystems)
                {
                    systems.Add(item.NetworkAddress.ToString());
                }                
                CleanTorritix_OOBSystems(systems);
            }
            catch 
            {
                Log.write(LogLevel.Error,  "STORG-COS2: Error occurred clearing systems");
            }
        }

        /// <summary>
        /// Deletes every client row whose Fk_system_id equals systemID with one SubmitChanges on
        /// the caller's context. Returns true once the submit succeeds, even when no rows matched;
        /// a null context or any exception gives false, and the exception is swallowed.
        /// </summary>
        private bool DeleteClients(int systemID, TorritixAMTPlugin dc)
        {
            bool retVal = false;
            try
            {
                Log.write(LogLevel.Info,  "STORG-DCT Entering with systemID: {0}", systemID);
                if (dc == null)
                {
                    return false;
                }

                var clients = from c in dc.Torritix_OOBClients
                              where c.Fk_system_id == systemID
                              select c;

                dc.Torritix_OOBClients.DeleteAllOnSubmit(clients);
                dc.SubmitChanges();
                retVal = true;

                Log.write(LogLevel.Info,  "STORG-DCT2: Exiting");
            }
            catch (Exception )
            {
                retVal = false;
            }
            return retVal;
        }

        /// <summary>
        /// Returns true both when the lookup finds no row and after a successful delete; only a
        /// null context or an exception gives false.
        /// </summary>
        private bool DeleteSystem(int systemID)
        {
            bool retVal = false;
            try
            {
                Log.write(LogLevel.Info,  "STORG-DST1: Entering deleteSystem with systemID: {0}", systemID);

                TorritixAMTPlugin dc = CreateDataContext();
                if (dc == null)
                {
                    return false;
                }

                Torritix_OOBSystems system = getSystemRecord(dc, systemID);
                if (system != null)
                {
                    removeSystemRecord(dc, systemID);
                    dc.SubmitChanges();
                }

                retVal = true;

                Log.write(LogLevel.Info,  "STORG-DST2: Exiting");
            }
            catch (Exception )
            {
                retVal = false;
            }
            return retVal;
        }

        /// <summary>
        /// Inserts one new Torritix_OOBSystems row per discovered client and saves them all in a
        /// single SubmitChanges, then returns a deferred query over the whole table, ordered and
        /// shaped like the SBS branch of GetSccmSystems. Exceptions from the loop or the submit are
        /// rethrown to the caller; a null context returns null.
        /// </summary>
        public IEnumerable<SccmSystem> SetSbsSystems(List<DiscoveredSystem> DiscoveredClients)
        {
            Log.write(LogLevel.Info,  "STORG-SSS1: Entering");

            TorritixAMTPlugin dc = CreateDataContext();
            if (dc == null)
            {
                return null;
            }

            try
            {
                Torritix_OOBSystems SBSNode;
                foreach (DiscoveredSystem item in DiscoveredClients)
                {
                    // The row is queued with InsertOnSubmit before its fields are set; LINQ to SQL
                    // reads the values only at SubmitChanges, so the order of these steps does not
                    // change what is stored.
                    SBSNode = new Torritix_OOBSystems();
                    dc.Torritix_OOBSystems.InsertOnSubmit(SBSNode);
                    // Splits at the first dot only, so "pc1.corp.local" gives host "pc1" and
                    // domain "corp.local". A name with no dot yields a one-element array, and
                    // the domain is then left empty.
                    String[] array = item.HostName.Split(new Char[] { '.' }, 2);
                    SBSNode.Domain = array.Length > 1 ? array[1].ToString() : "";
                    SBSNode.Host = array[0].ToString();
                    SBSNode.Machine_model = "";
                    SBSNode.Last_updated = DateTime.Now;
                    // The full, unsplit host name is stored as the network address, so
                    // "pc1.corp.local" stays whole here while Host holds only "pc1".
                    SBSNode.Network_address = item.HostName.ToString();
                    SBSNode.Asset_tag = "";
                    SBSNode.Bios_version = "";
                    SBSNode.Fw_version = item.AmtVersion.ToString();
                    SBSNode.Service_tag = "";
                    // New rows start with Initialized 0 and an empty model, asset tag, BIOS
                    // version and service tag.
                    SBSNode.Initialized = (byte)0;
                }
                dc.SubmitChanges();              

            }
            catch (Exception ex)
            {
                throw ex;
            }

            IEnumerable<SccmSystem> systems = null;

            systems = from s in dc.Torritix_OOBSystems
                      orderby s.Domain, s.Host
                      select new SccmSystem(s.Host, s.Domain, s.Machine_model, s.Service_tag, "N/A");

            Log.write(LogLevel.Info,  "STORG-SSS3: Exiting ");

            return systems;
        }

        /// <summary>
        /// Loads all rows with the given ID and returns the first, or null when there are none or
        /// no context can be made. The entry and exit log lines are written only when EnableLogging
        /// is set, and the exit line is skipped on the null paths.
        /// </summary>
        public Torritix_OOBCertificateLocation GetCertificateLocation(int ID)
        {
            if (EnableLogging) Log.write(LogLevel.Info,  "STORG-GCL1: Entering with ID: {0}", ID);

            TorritixAMTPlugin dc = CreateDataContext();
            if (dc == null)
            {
                return null;
            }

            var location = from l in dc.Torritix_OOBCertificateLocation
                           where l.ID == ID
                           select l;

            List<Torritix_OOBCertificateLocation> locationlist = location.ToList<Torritix_OOBCertificateLocation>();
            if (locationlist.Count == 0)
                return null;

            if (EnableLogging) Log.write(LogLevel.Info,  "STORG-GCL2: Exiting with ID: {0}",ID);
            return locationlist[0];
        }

        private bool CertificateLocationTableExists()
        {
            return true;
        }

        /// <summary>
        /// Runs a raw COUNT(*) query; the loop keeps the last value read, which for the single-row
        /// count result is the count itself, and the result stays 0 if no row comes back.
        /// </summary>
        public int getCertificateLocationTableCount()
        {
            TorritixAMTPlugin dc = CreateDataContext();
            IEnumerable<int> cnt = dc.ExecuteQuery<int>("SELECT COUNT(*) FROM Torritix_OOBCertificateLocation");
            int cntval = 0;
            foreach (int cnt1 in cnt)
            {
                cntval = cnt1;
            }
            return cntval;
        }
        public void addCertificateLocationTable()
        {
            if (CertificateLocationTableExists() == false)
            {
                TorritixAMTPlugin dc = CreateDataContext();
                dc.ExecuteCommand("CREATE TABLE [dbo].[Torritix_OOBCertificateLocation]([ID] [int] NULL,\t[IntermediateCA] [varchar](500) NULL,\t[SSLCertificatePath] [varchar](500) NULL ) ON [PRIMARY]");
            }
        }
        /// <summary>
        /// True when at least one row has this ID; false when none does or no context can be made.
        /// </summary>
        public bool CertificateLocationIDExists(int ID)
        {
            if (EnableLogging) Log.write(LogLevel.Info, "STORG-CLE1: Entering with ID: {0}", ID);
            bool exists = false;

            TorritixAMTPlugin dc = CreateDataContext();
            if (dc == null)
            {
                return false;
            }

            var location = from l in dc.Torritix_OOBCertificateLocation
                           where l.ID == ID
                           select l;

            List<Torritix_OOBCertificateLocation> locationlist = location.ToList<Torritix_OOBCertificateLocation>();
            if (locationlist.Count == 0)
                return false;
            exists = true;
            if (EnableLogging) Log.write(LogLevel.Info,  "STORG-CLE2: Exiting with ID: {0}" ,ID);
            return exists;
        }

        /// <summary>
        /// Inserts or updates by ID: CertificateLocationIDExists picks the branch, using its own
        /// data context, separate from the one that runs the command. ExecuteCommand turns the {0},
        /// {1} and {2} placeholders into SQL parameters in argument order, so in the update {0} is
        /// the ID in the WHERE clause and {1} and {2} are the two paths.
        /// </summary>
        public void SetCertificateLocation(Torritix_OOBCertificateLocation cl)
        {
            if (EnableLogging) Log.write(LogLevel.Info,  "STORG-SCL1: Entering with ID: {0}", cl.ID);
            TorritixAMTPlugin dc = CreateDataContext();
            if (CertificateLocationIDExists(Convert.ToInt32(cl.ID.ToString())) == false)
            {
                dc.ExecuteCommand("insert into Torritix_OOBCertificateLocation(ID,IntermediateCA,SSLCertificatePath) values({0},{1},{2}) ", cl.ID, cl.IntermediateCA, cl.SSLCertificatePath);

            }
            else
            {
                dc.ExecuteCommand("update Torritix_OOBCertificateLocation set IntermediateCA={1},SSLCertificatePath={2} where ID={0} ", cl.ID, cl.IntermediateCA, cl.SSLCertificatePath);
            }
            if (EnableLogging) Log.write(LogLevel.Info,  "STORG-SCL2: Exiting with ID: {0}", cl.ID);
        }

        /// <summary>
        /// Looks up by CategoryID rather than ID: returns the first task-list row with that
        /// category, or null when none exists or no context can be made.
        /// </summary>
        public Torritix_OOBTaskList GetTaskList(int CategoryID)
        {
            TorritixAMTPlugin dc = CreateDataContext();
            if (dc == null)
            {
                return null;
            }

            var tasks = from l in dc.Torritix_OOBTaskLists
                           where l.CategoryID == CategoryID
                           select l;

            List<Torritix_OOBTaskList> taskList = tasks.ToList<Torritix_OOBTaskList>();
            if (taskList.Count == 0)
                return null;

            return taskList[0];
        }

        private bool TaskListTableExists()
        {
            return true;
        }

        /// <summary>
        /// Same pattern as getCertificateLocationTableCount: the last value from the COUNT(*)
        /// result, or 0 when nothing is returned.
        /// </summary>
        public int getTaskListTableCount()
        {
            TorritixAMTPlugin dc = CreateDataContext();
            IEnumerable<int> cnt = dc.ExecuteQuery<int>("SELECT COUNT(*) FROM Torritix_OOBTaskList");
            int cntval = 0;
            foreach (int cnt1 in cnt)
            {
                cntval = cnt1;
            }
            return cntval;
        }
        public void addTaskListTable()
        {
            if (TaskListTableExists() == false)
            {
                TorritixAMTPlugin dc = CreateDataContext();
                dc.ExecuteCommand("CREATE TABLE [dbo].[Torritix_OOBTaskList]([ID] [int] NULL,\t[IntermediateCA] [varchar](500) NULL,\t[SSLCertificatePath] [varchar](500) NULL ) ON [PRIMARY]");
            }
        }
        /// <summary>
        /// True when at least one task-list row has this CategoryID; false when none does or no
        /// context can be made.
        /// </summary>
        public bool TaskListIDExists(int CategoryID)
        {
            bool exists = false;

            TorritixAMTPlugin dc = CreateDataContext();
            if (dc == null)
            {
                return false;
            }

            var tasks = from l in dc.Torritix_OOBTaskLists
                        where l.CategoryID == CategoryID
                        select l;

            List<Torritix_OOBTaskList> taskList = tasks.ToList<Torritix_OOBTaskList>();
            if (taskList.Count == 0)
                return false;
            exists = true;
            return exists;
        }

        /// <summary>
        /// Inserts or updates by CategoryID with parameterized SQL, and placeholders {0} to {6}
        /// follow the argument order. When the category exists, the update rewrites every row with
        /// that CategoryID, not just one.
        /// </summary>
        public void SetTaskList(Torritix_OOBTaskList cl)
        {
            TorritixAMTPlugin dc = CreateDataContext();
            if (TaskListIDExists(Convert.ToInt32(cl.CategoryID.ToString())) == false)
            {
                dc.ExecuteCommand("insert into Torritix_OOBTaskList(CategoryID,Task,Description,Status,Client,Selected,ScheduledTime) values({0},{1},{2},{3},{4},{5},{6}) ", cl.CategoryID, cl.Task, cl.Description, cl.Status, cl.Client, cl.Selected, cl.ScheduledTime);

            }
            else
            {
                dc.ExecuteCommand("update Torritix_OOBTaskList set Task={1},Description={2},Status={3},Client={4},Selected={5},ScheduledTime={6} where CategoryID={0} ", cl.CategoryID, cl.Task, cl.Description, cl.Status, cl.Client, cl.Selected, cl.ScheduledTime);
            }
        }

        /// <summary>
        /// Finds the system row by network address rather than by Pk_id and converts it with
        /// getSystemInfo. Returns null when the row is missing or no context can be made, and
        /// writes the exit log line only when there is a result.
        /// </summary>
        public SystemInfo GetSystemInfo(string networkAddress)
        {
            Log.write(LogLevel.Info,  "STORG-GSI1: Entering with networkAddress: "  + networkAddress);

            SystemInfo systemInfo = null;

            TorritixAMTPlugin dc = CreateDataContext();
            if (dc == null)
            {
                return null;
            }

            Torritix_OOBSystems system = getSystemRecord(dc, networkAddress);

            if (system != null)
            {
                systemInfo = getSystemInfo(system);
            }

            if (systemInfo != null)
            {
                Log.write(LogLevel.Info,  "STORG-GSI2: Exiting with systemInfo: " + systemInfo.ToString());
            }

            return systemInfo;
        }

        /// <summary>
        /// The entry log line calls systemInfo.ToString(), so a null argument throws before any
        /// database work. Success means only that setSystemInfo returned a row.
        /// </summary>
        public bool SetSystemInfo(SystemInfo systemInfo)
        {
            Log.write(LogLevel.Info,  "STORG-SSI1:Entering with systemInfo: " + systemInfo.ToString());

            TorritixAMTPlugin dc = CreateDataContext();
            if (dc == null)
            {
                return false;
            }

            Torritix_OOBSystems system = setSystemInfo(dc, systemInfo);

            bool retVal = (system != null);

            Log.write(LogLevel.Info,  "STORG-SSI2: Exiting with result: " + retVal);

            return retVal;
        }

        /// <summary>
        /// Dispatches on TaskType to a creator that receives the task cast to the matching
        /// subclass; if TaskType disagrees with the object's runtime type, the cast throws
        /// InvalidCastException. A task ID of 0 means nothing was created, which is also the result
        /// for a null context or an unsupported type.
        /// </summary>
        public int CreateTask(Task task)
        {
            Log.write(LogLevel.Info,  "STORG-CTK1: Entering with task: {0}", task.ToString());

            int taskID = 0;

            TorritixAMTPlugin dc = CreateDataContext();
            if (dc == null)
            {
                return 0;
            }

            switch (task.TaskType)
            {
                case (TaskType.ConfigureIntelManageability):
                    taskID = createTaskConfigureIntelManageability(dc, (ConfigureIntelManageability)task);
                    break;
                case (TaskType.ConfigureBoot):
                    taskID = createTaskConfigureBoot(dc, (ConfigureBoot)task);
                    break;
                case (TaskType.ConfigureBIOS):
                    taskID = createTaskConfigureBIOS(dc, (ConfigureBIOS)task);
                    break;
                case (TaskType.ConfigureBIOSPassword):
                    taskID = createTaskConfigureBIOSPassword(dc, (ConfigureBIOSPassword)task);
                    break;
                case (TaskType.ManagePower):
                    taskID = createTaskManagePower(dc, (ManagePower)task);
                    break;
                case (TaskType.WipeHDD):
                    taskID = createTaskWipeHdd(dc, (WipeHdd)task);
                    break;
                case (TaskType.QueryIntelManageability):
                    taskID = createTaskQueryIntelManageability(dc, (QueryIntelManageability)task);
                    break;
                case (TaskType.QueryProvisioning):
                    taskID = createTaskQueryProvisioning(dc, (QueryProvisioning)task);
                    break;
                case (TaskType.QueryBatteryHealth):
                    taskID = createTaskQueryBatteryHealth(dc, (QueryBatteryHealth)task);
                    break;
                case (TaskType.QueryHardwareInventory):
                    taskID = createTaskQueryHardwareInventory(dc, (QueryHardwareInventory)task);
                    break;
                case (TaskType.RetrieveHDD):
                    taskID = createTaskRetrieveWipeHdd(dc, (RetrieveHdd)task);
                    break;
                default:
                    Log.write(LogLevel.Error,  "STORG-CTK2: Unsupported task type: " + task.TaskType);
                    break;
            }

            // Only a nonzero ID marks the caller's task object Pending with zero execution time
            // and schedules it with its client count, for example 3 for a task aimed at three
            // machines.
            if (taskID != 0)
            {
                task.TaskID = taskID;
                task.Status = TaskStatus.Pending;
                task.ExecutionTime = 0;
                Utils.Scheduler.Scheduler.ScheduleTask(taskID, task.RunNow, task.ScheduledTime, task.Clients.Count);
            }

            Log.write(LogLevel.Info,  "STORG-CTK3: Exiting with taskID: {0}" ,taskID);

            return taskID;
        }

        #region Rerun Task
        /// <summary>
        /// Forwards to the three-argument RerunTask with false as the last argument.
        /// </summary>
        public bool RerunTask(int taskID, DateTime? scheduledTime)
        {
            return RerunTask(taskID, scheduledTime, false);
        }

        #endregion
    }
}
