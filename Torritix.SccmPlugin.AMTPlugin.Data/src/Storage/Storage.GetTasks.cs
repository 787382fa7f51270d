/*
 * Reads and writes out-of-band task data through a LINQ to SQL data context, as part of the
 * Storage class. GetTask loads one task row by key and dispatches on its type byte to a builder.
 * Each builder combines that row, via initializeTask, with its type-specific detail rows and
 * client list. GetTasks pages through the task table, filters each page and rebuilds every
 * surviving row through GetTask, so each returned task comes from its own fresh data context.
 * SetTaskResults works the other way, finding the client row for a task and system and saving
 * result columns there.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Data.Linq;
using System.Management.Automation;
using Torritix.SccmPlugin.AMTPlugin.Utils;
using Torritix.SccmPlugin.AMTPlugin.Utils.Logging;

namespace Torritix.SccmPlugin.AMTPlugin.Data.Storage
{
    public partial class Storage : IStorage
    {
        #region IStorage Members

        /// <summary>
        /// Stores a task's outcome on the client row that links the task to the system with the
        /// result's network address. Returns false when the context cannot be created or when the
        /// system or client row is missing. Otherwise it returns whatever submitChanges reports.
        /// </summary>
        public bool SetTaskResults(int taskID, Tasks.TaskResults taskResults)
        {
            Log.write(LogLevel.Trace, "Entering setTaskResults with taskID: " + taskID + Log.STR_DELIM + "taskResults: " + taskResults.ToString());

            bool success = false;

            Torritix_OOBDataContext dc = CreateDataContext();
            if (dc == null)
                return false;

            Torritix_OOBSystem systemRec = getSystemRecord(dc, taskResults.NetworkAddress);
            if (systemRec != null)
            {
                Torritix_OOBClient clientRec = getClientRecord(dc, taskID, systemRec.pk_id);
                if (clientRec != null)
                {
                    // Update the result columns in the client record with the result information.
                    clientRec.result_code = (byte)taskResults.ResultCode;
                    clientRec.result_description = taskResults.ResultDescription;
                    // The unavailable-attribute text is cut to at most 256 characters. A
                    // 300-character string keeps its first 256, and a 40-character one is stored
                    // whole.
                    clientRec.result_unavailable_attributes = taskResults.ResultUnavailableAttributes.Substring(0, Math.Min(taskResults.ResultUnavailableAttributes.Length, 256));

                    success = submitChanges(dc);
                }
            }

            Log.write(LogLevel.Trace, "Exiting setTaskResults with result: " + success);

            return success;
        }

        /// <summary>
        /// Returns a deferred query over the computer-system view, ordered by domain and then host
        /// name. The view is not read until the caller enumerates, so the exit trace below is
        /// written before any rows are fetched. Null means no data context could be created.
        /// </summary>
        public IEnumerable<Tasks.SccmSystem> GetSccmSystems()
        {
            Log.write(LogLevel.Trace, "Entering GetSccsSystems");
            
            
            Torritix_OOBDataContext dc = CreateDataContext();            
            if(dc == null)
                return null;

            IEnumerable<Tasks.SccmSystem> sccmSystems =
                from s in dc.v_TORRITIX_AMT_GS_COMPUTER_SYSTEMs
                orderby s.DomainName, s.HostName
                select new Tasks.SccmSystem(s.HostName, s.DomainName,s.Model,s.ServiceTag,s.OSName);

            Log.write(LogLevel.Trace, "Exiting GetSccsSystems");

            return sccmSystems;
        }

        /// <summary>
        /// Builds one fully populated task object for the given key, or returns null. Each call
        /// creates its own data context, which matters because GetTasks calls this once per
        /// matching row.
        /// </summary>
        public Tasks.Task GetTask(int taskID)
        {
            if(EnableLogging)
                Log.write(LogLevel.Trace, "Entering getTask with taskID: {0}", taskID);

            Tasks.Task task = null;

            Torritix_OOBDataContext dc = CreateDataContext();
            if (dc == null)
                return null;

            Torritix_OOBTask taskRec = getTaskRecord(dc, taskID);
            if (taskRec != null)
            {
                // The stored type byte is cast to TaskType and each supported value has its own
                // builder. Builders that need a detail row return null when it is missing. A null
                // result can therefore mean a missing task row, a missing detail row or an
                // unsupported type.
                switch ((Tasks.TaskType)taskRec.type)
                {
                    case Tasks.TaskType.ConfigureIntelManageability:
                        task = getTaskConfigureIntelManageability(dc, taskRec);
                        break;
                    case Tasks.TaskType.ConfigureBoot:
                        task = getTaskConfigureBoot(dc, taskRec);
                        break;
                    case Tasks.TaskType.ConfigureBIOS:
                        task = getTaskConfigureBIOS(dc, taskRec);
                        break;
                    case Tasks.TaskType.ConfigureBIOSPassword:
                        task = getTaskConfigureBIOSPassword(dc, taskRec);
                        break;
                    case Tasks.TaskType.ManagePower:
                        task = getTaskManagePower(dc, taskRec);
                        break;
                    case Tasks.TaskType.WipeHDD:
                        task = getTaskWipeHdd(dc, taskRec);
                        break;
                    case Tasks.TaskType.QueryIntelManageability:
                        task = getTaskQueryIntelManageability(dc, taskRec);
                        break;
                    case Tasks.TaskType.QueryProvisioning:
                        task = getTaskQueryProvisioning(dc, taskRec);
                        break;
                    case Tasks.TaskType.QueryBatteryHealth:
                         task = getTaskQueryBatteryHealth(dc, taskRec);
                        break;
                    case Tasks.TaskType.QueryHardwareInventory:
                         task = getTaskQueryHardwareInventory(dc, taskRec);
                         break;
                    default:
                        // Unknown type values land here, are logged and leave the result null.
                        Log.write(LogLevel.Error, "Unsupported task type: " + (Tasks.TaskType)taskRec.type);
                        break;
                }
            }

            if(EnableLogging)
                Log.write(LogLevel.Trace, "Exiting getTask with task: {0}", task == null ? "null" : task.ToString());

            return task;
        }

        /// <summary>
        /// Queries the data source for tasks that match the specified filter criteria, up to the default maximum.  
        /// Results are ordered by oldest execution date first.
        /// </summary>
        /// 
        /// <param name="taskFilter">Filter criteria</param>
        /// <returns>Collection of tasks</returns>
        public ICollection<Tasks.Task> GetTasks(Tasks.TaskFilter taskFilter)
        {
            return this.GetTasks(taskFilter, 0);  // 0 tells us to use the default maximum count.
        }

        /// <summary>
        /// Queries the data source for tasks that match the specified filter criteria and maximum count.  
        /// Results are ordered by oldest execution date first.
        /// </summary>
        /// 
        /// <param name="taskFilter">Filter criteria</param>
        /// <param name="maximum">Maximum number of tasks to return</param>
        /// <returns>Collection of tasks</returns>
        public ICollection<Tasks.Task> GetTasks(Tasks.TaskFilter taskFilter, int maximum)
        {
            return this.GetTasks(taskFilter, maximum, false);  // False tells us this is NOT a read only request.
        }


        /// <summary>
        /// Variant of GetTasks that can turn off change tracking to reduce SQL traffic volume.
        /// </summary>
        /// <param name="taskFilter"></param>
        /// <param name="maximum"></param>
        /// <param name="readOnly">bool value; true if this is a GET request</param>
        /// <returns></returns>
        public ICollection<Tasks.Task> GetTasks(Tasks.TaskFilter taskFilter, int maximum, bool readOnly)
        {
            if (EnableLogging)
                Log.write(LogLevel.Trace, "Entering getTasks with taskFilter: " + (taskFilter == null ? "no filter " : taskFilter.ToString()) + Log.STR_DELIM + "maximum: " + maximum);

            ICollection<Tasks.Task> tasks = new List<Tasks.Task>();

            Torritix_OOBDataContext dc = CreateDataContext();
            if (dc == null)
                return null;

            // Turn off change tracking for this data context.
            if (readOnly)
                dc.ObjectTrackingEnabled = false;

            // Filter keys are read once. A null filter leaves filterKeys null, and then every task
            // row qualifies.
            ICollection<Tasks.FilterType> filterKeys = null;
            if (taskFilter != null)
                filterKeys = taskFilter.Filter.Keys;


            int skipCount = 0;
            // With 2,500 task rows the loop reads windows at skip 0, 1000 and 2000, then stops
            // when the window at 3000 comes back empty.
            int takeCount = 1000;  // Number of task records read per pass.
            bool searchOver = false;

            while (!searchOver)
            {

              
                // Because the query is held as IEnumerable, the ordering, paging and filters added
                // below run as LINQ to Objects over the rows the table returns. Each enumeration,
                // both the Count call and the foreach, runs it again.
                IEnumerable<Torritix_OOBTask> taskRecs =  dc.Torritix_OOBTasks.Select(t => t);


                // Write requests walk tasks by scheduled time, oldest first. Read-only requests
                // page in primary key order instead.
                if (!readOnly)
                    taskRecs = taskRecs.OrderBy(t => t.scheduled_time);
                else
                    taskRecs = taskRecs.OrderBy(t => t.pk_id);

                // Paging happens before filtering, so each pass takes 1000 consecutive rows and
                // the filters then narrow that window. One window can yield no matches while later
                // windows still do.
                taskRecs = taskRecs.Skip(skipCount).Take(takeCount);

                // The emptiness test sees the unfiltered window, so the loop keeps going as long
                // as raw rows remain, not matching ones.
                if (taskRecs.Count() > 0)
                {
                    if (filterKeys != null)
                    {
                        foreach (Tasks.FilterType key in filterKeys)
                        {
                            // Only the casts in the Status and ScheduledTime cases run inside this
                            // try. A failure there is logged and that filter is left out for this
                            // pass. The TaskType and Client cases read their filter value only
                            // when the rows are enumerated.
                            try
                            {
                                switch (key)
                                {
                                    case Tasks.FilterType.TaskType:
                                        taskRecs = taskRecs.Where(t => t.type == (byte)taskFilter.Filter[key]);
                                        break;
                                    case Tasks.FilterType.Status:
                                        // The status value is unboxed as TaskStatus before being
                                        // narrowed to byte. It is held in a local so the predicate
                                        // compares against a fixed value.
                                        byte status = (byte)(Tasks.TaskStatus)taskFilter.Filter[key];
                                        taskRecs = taskRecs.Where(t => t.status == status);
                                        break;
                                    case Tasks.FilterType.Client:
                                        taskRecs = taskRecs.Where(t => t.client_name == (string)taskFilter.Filter[key]);
                                        break;
                                    case Tasks.FilterType.ScheduledTime:
                                        DateTime scheduledTime = (DateTime)taskFilter.Filter[key];
                                        // Keeps tasks scheduled no later than one minute after the
                                        // filter time. With a filter of 10:00, a task at 10:00:30
                                        // gives -0.5 minutes and stays, one at 10:02 gives -2 and
                                        // is dropped, and every earlier task passes.
                                        taskRecs = taskRecs.Where(t => (scheduledTime - t.scheduled_time).TotalMinutes >= -1);
                                        break;
                                }
                            }
                            catch (Exception ex)
                            {
                                Log.write(LogLevel.Error, ex);
                            }
                        }
                    }

                    foreach (Torritix_OOBTask taskRec in taskRecs)
                    {
                        // With maximum 5, the first five matches are added and the sixth ends the
                        // search. If only five rows match, paging continues until a window comes
                        // back empty.
                        if ((maximum == 0) || (tasks.Count < maximum))
                        {
                            // Each match is rebuilt through GetTask, with its own data context and
                            // type dispatch. A null from GetTask is added as is, so the list can
                            // hold null entries.
                            tasks.Add(this.GetTask(taskRec.pk_id));
                        }
                        else
                        {
                            searchOver = true;
                            break;
                        }
                    }

                    // Advances to the next window whether or not this one produced matches.
                    skipCount += takeCount;
                }
                else
                {
                    searchOver = true;
                }

                                             

            }
                 
            if(EnableLogging)
                Log.write(LogLevel.Trace, "Exiting getTasks with task count: {0}", tasks.Count);

            return tasks;
        }

        #endregion   

        #region Private Helper Functions

        /// <summary>
        /// Copies the columns shared by every task type into an already constructed task and
        /// attaches its clients; every builder calls this after deciding to create the task.
        /// run_now counts as true only when it equals 1. A task with no client rows is logged but
        /// still returned, with a client collection whose count is zero.
        /// </summary>
        private void initializeTask(Torritix_OOBDataContext dc, Torritix_OOBTask taskRec, Tasks.Task task)
        {
            task.TaskID = taskRec.pk_id;
            task.Status = (Tasks.TaskStatus)taskRec.status;
            task.ExecutionTime = (int)taskRec.execution_time;
            task.Description = taskRec.description;
            task.ClientName = taskRec.client_name;
            task.ScheduledTime = taskRec.scheduled_time;
            task.RunNow = (taskRec.run_now == 1);

            // Initialize the client parameters from the client record.
            task.Clients = this.GetClients(dc, task.TaskID);
            if (task.Clients.Count == 0)
                Log.write(LogLevel.Error, "Unable to find client record for task: {0}", taskRec.pk_id);

        }

        /// <summary>
        /// Creates the manageability configuration task only when its config row exists, taking the
        /// desktop and mobile power package values from it. Otherwise it logs and returns null.
        /// </summary>
        private Tasks.Task getTaskConfigureIntelManageability(Torritix_OOBDataContext dc, Torritix_OOBTask taskRec)
        {

            Tasks.ConfigureIntelManageability task = null;

            Torritix_OOBIntelManageabilityConfig rec = getIntelManageabilityConfigRecord(dc, taskRec.pk_id);
            if (rec != null)
            {
                task = new Tasks.ConfigureIntelManageability();
                initializeTask(dc, taskRec, task);
                task.DesktopPowerPackage = (int)rec.desktop_power_pkg;
                task.MobilePowerPackage = (int)rec.mobile_power_pkg;
            }
            else
            {
                Log.write(LogLevel.Error, "Unable to locate configuration record for task: {0}", taskRec.pk_id);
            }

            return task;
        }

        /// <summary>
        /// Requires both the boot config row and at least one boot device row. If either is
        /// missing, the error is logged and null is returned.
        /// </summary>
        private Tasks.Task getTaskConfigureBoot(Torritix_OOBDataContext dc, Torritix_OOBTask taskRec)
        {

            Tasks.ConfigureBoot task = null;

            Torritix_OOBBootConfig rec = getBootConfigRecord(dc, taskRec.pk_id);
            if (rec != null)
            {
                IEnumerable<Torritix_OOBBootDevice> recs = getBootDeviceRecords(dc, rec.pk_id);
                if (recs.Count() > 0)
                {
                    task = new Tasks.ConfigureBoot();
                    initializeTask(dc, taskRec, task);
                    // Enum.ToObject converts the stored number without checking that it is a
                    // defined Persistence value. The same holds for the boot devices below.
                    task.Persistence    = (Tasks.Persistence)Enum.ToObject(typeof(Tasks.Persistence), rec.persistence);
                    task.ContinueOnError =  rec.continue_on_error == 1;
                    task.Reboot          =  rec.reboot            == 1;

                    foreach(Torritix_OOBBootDevice bootRec in recs)
                    {
                        Tasks.BootDevice device = (Tasks.BootDevice)Enum.ToObject(typeof(Tasks.BootDevice), bootRec.boot_device);
                        // Each device row adds its device and order number to BootOrder, in the
                        // order the device rows are returned.
                        task.BootOrder.Add(device, (int)bootRec.boot_order);
                    }                    
                }
                else
                {
                    Log.write(LogLevel.Error, "Unable to locate boot device record(s) for task: {0}", taskRec.pk_id);
                }
            }
            else
            {
                Log.write(LogLevel.Error, "Unable to locate boot configuration record for task: {0}", taskRec.pk_id);
            }

            return task;
        }

        /// <summary>
        /// Same shape as the boot builder: needs the BIOS config row plus at least one attribute
        /// row, else it logs and returns null.
        /// </summary>
        private Tasks.Task getTaskConfigureBIOS(Torritix_OOBDataContext dc, Torritix_OOBTask taskRec)
        {

            Tasks.ConfigureBIOS task = null;

            Torritix_OOBBIOSConfig rec = getBIOSConfigRecord(dc, taskRec.pk_id);
            if (rec != null)
            {
                IEnumerable<Torritix_OOBBIOSAttribute> recs = getBIOSAttributeRecords(dc, rec.pk_id);
                if (recs.Count() > 0)
                {
                    task = new Tasks.ConfigureBIOS();
                    initializeTask(dc, taskRec, task);
                    task.ContinueOnError                = rec.continue_on_error == 1;
                    task.ContinueOnUnavailableBiosAttribute = rec.continue_on_unavailable_bios_attribute == 1;
                    task.Reboot                         = rec.reboot            == 1;
                    foreach (Torritix_OOBBIOSAttribute bioRec in recs)
                    {
                        // Each attribute row becomes a name/value pair appended to
                        // ColBIOSAttributes.
                        Tasks.BIOSAttribute biosAttri = new Tasks.BIOSAttribute(bioRec.attribute_name, bioRec.attribute_value);
                        task.ColBIOSAttributes.Add(biosAttri);
                    }
                }
                else
                {
                    Log.write(LogLevel.Error, "Unable to locate BIOS attribute record(s) for task: {0}", taskRec.pk_id);
                }
            }
            else
            {
                Log.write(LogLevel.Error, "Unable to locate BIOS configuration record for task: {0}", taskRec.pk_id);
            }

            return task;
        }

        /// <summary>
        /// Needs only the password config row, with no child-row check as in the boot and BIOS
        /// builders. It returns null and logs when that row is missing.
        /// </summary>
        private Tasks.Task getTaskConfigureBIOSPassword(Torritix_OOBDataContext dc, Torritix_OOBTask taskRec)
        {
            Tasks.ConfigureBIOSPassword task = null;

            Torritix_OOBBIOSConfigPassword sourceTaskRecord = getBIOSConfigPasswordRecord(dc, taskRec.pk_id);

            if (sourceTaskRecord != null)
            {
                task = new Tasks.ConfigureBIOSPassword();

                initializeTask(dc, taskRec, task);

                // Put task record data into the Task object.
                task.AdminPasswordSet = sourceTaskRecord.admin_password_set == 1;
                // The stored password column goes into the Encrypted property unchanged, and
                // nothing here decodes it.
                task.AdminPasswordEncrypted = sourceTaskRecord.admin_password;
                task.AdminPasswordLengthSet = sourceTaskRecord.admin_password_length_set == 1;
                // A null length limit becomes 0 through GetValueOrDefault, and the same happens
                // for the system password limits below.
                task.AdminPasswordMin = sourceTaskRecord.admin_password_min.GetValueOrDefault();
                task.AdminPasswordMax = sourceTaskRecord.admin_password_max.GetValueOrDefault();
                task.AdminPasswordClear = sourceTaskRecord.admin_password_clear == 1;
                task.SystemPasswordSet = sourceTaskRecord.system_password_set == 1;
                task.SystemPasswordEncrypted = sourceTaskRecord.system_password;
                task.SystemPasswordLengthSet = sourceTaskRecord.system_password_length_set == 1;
                task.SystemPasswordMin = sourceTaskRecord.system_password_min.GetValueOrDefault();
                task.SystemPasswordMax = sourceTaskRecord.system_password_max.GetValueOrDefault();
                task.SystemPasswordClear = sourceTaskRecord.system_password_clear == 1;
                task.ContinueOnError = sourceTaskRecord.continue_on_error == 1;
                task.Reboot = sourceTaskRecord.reboot == 1;
            }
            else
            {
                Log.write(LogLevel.Error, "Unable to locate BIOS password configuration record for task: {0}", taskRec.pk_id);
            }

            return task;
        }

        /// <summary>
        /// Needs the power command row. Its numeric command is converted to PowerCommand without a
        /// range check, and a missing row is logged and yields null.
        /// </summary>
        private Tasks.Task getTaskManagePower(Torritix_OOBDataContext dc, Torritix_OOBTask taskRec)
        {

            Tasks.ManagePower task = null;

            Torritix_OOBPowerCommand rec = getPowerCommandRecord(dc, taskRec.pk_id);
            if (rec != null)
            {
                task = new Tasks.ManagePower();
                initializeTask(dc, taskRec, task);
                task.PowerCommand = (Tasks.PowerCommand)Enum.ToObject(typeof(Tasks.PowerCommand), rec.power_command);
            }
            else
            {
                Log.write(LogLevel.Error, "Unable to locate power command record for task: {0}", taskRec.pk_id);
            }

            return task;
        }
        /// <summary>
        /// WipeHdd and the query task types below carry no detail rows, so their builders never
        /// return null. They only fill the shared fields through initializeTask.
        /// </summary>
        private Tasks.Task getTaskWipeHdd(Torritix_OOBDataContext dc, Torritix_OOBTask taskRec)
        {

            Tasks.WipeHdd task = new Tasks.WipeHdd();
            initializeTask(dc, taskRec, task);

            return task;
        }
        /// <summary>
        /// Creates a manageability query task from the shared task columns and client list only.
        /// </summary>
        private Tasks.Task getTaskQueryIntelManageability(Torritix_OOBDataContext dc, Torritix_OOBTask taskRec)
        {

            Tasks.QueryIntelManageability task = new Tasks.QueryIntelManageability();
            initializeTask(dc, taskRec, task);

            return task;
        }
        /// <summary>
        /// Creates a provisioning query task from the shared fields, with no extra lookups.
        /// </summary>
        private Tasks.Task getTaskQueryProvisioning(Torritix_OOBDataContext dc, Torritix_OOBTask taskRec)
        {

            Tasks.QueryProvisioning task = new Tasks.QueryProvisioning();
            initializeTask(dc, taskRec, task);

            return task;

        }
        /// <summary>
        /// Creates a battery health query task, populated entirely by initializeTask.
        /// </summary>
        private Tasks.Task getTaskQueryBatteryHealth(Torritix_OOBDataContext dc, Torritix_OOBTask taskRec)
        {

            Tasks.QueryBatteryHealth task = new Tasks.QueryBatteryHealth();
            initializeTask(dc, taskRec, task);

            return task;
        }

        /// <summary>
        /// Creates a hardware inventory query task. Like the other query builders, it cannot return
        /// null.
        /// </summary>
        private Tasks.Task getTaskQueryHardwareInventory(Torritix_OOBDataContext dc, Torritix_OOBTask taskRec)
        {
            Tasks.QueryHardwareInventory task = new Tasks.QueryHardwareInventory();
            initializeTask(dc, taskRec, task);
            return task;

        }

        #endregion
        
    }
}
