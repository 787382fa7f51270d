/*
 * Records status changes, edits and deletions of out-of-band task rows through a data context that
 * each public method creates for itself. Each public method loads the task row by ID, checks its
 * stored status, changes that row and its related rows, and commits through submitChanges. It
 * returns false when the context is null, the row is missing, the status check fails or the commit
 * fails. The status checks are as follows: UpdateTaskBegin accepts only Created, UpdateTask and
 * UpdateTaskEnd accept only InProgress, and DeleteTask needs a status at or above Task.PostrunMin.
 * Client and boot-device rows are matched to the new values by set difference, not rewritten.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Torritix.AMTPlugin.Utils;
using Torritix.AMTPlugin.Utils.Logging;
using Torritix.AMTPlugin.Data.Tasks;

namespace Torritix.AMTPlugin.Data.Storage {
    public partial class Storage : IStorage {
#region IStorage methods
        //
        // IStorage methods
        //

        public TaskStatus GetTaskStatus(int taskID) {
            Log.write(LogLevel.DEBUG, "STORG-GTT1: Entering with taskID: " + taskID);

            // Unknown is also the result when no row has this ID, so callers cannot tell a missing
            // task from one whose stored status is Unknown.
            TaskStatus val = TaskStatus.Unknown;

            // A null context means storage is not available; this method reports it as Unknown
            // instead of throwing, and the other public methods report it as false.
            TorritixAMTPlugin dc = CreateDataContext();
            if (dc == null) {
                return TaskStatus.Unknown;
            }

            Torritix_OOBTasks taskRec = getTaskRecord(dc, taskID);
            if (taskRec != null) {
                // Enum.ToObject turns the stored byte into a TaskStatus even when no member has
                // that value, so an out-of-range byte comes back as an unnamed TaskStatus value,
                // not an exception.
                val = (TaskStatus)Enum.ToObject(typeof(TaskStatus), taskRec.Status);
            }

            Log.write(LogLevel.DEBUG, "STORG-GTT2: Exiting with status: " + val);
            return val;
        }

        public bool SetTaskStatus(int taskID, TaskStatus status) {
            Log.write(LogLevel.DEBUG, "STORG-STT1: Entering with taskID: " + taskID + Log.STR_DELIM + "status: " + status);
            
            // The result stays false when the task row is missing, so nothing is committed in that
            // case.
            bool val = false;

            TorritixAMTPlugin dc = CreateDataContext();
            if (dc == null) {
                return false;
            }

            Torritix_OOBTasks taskRec = getTaskRecord(dc, taskID);
            if (taskRec != null) {
                // The status is stored as a byte with no check on the current status, so any
                // transition, including a backward one, is written as given.
                taskRec.Status = (byte)status;
                val = submitChanges(dc);
            }
            
            Log.write(LogLevel.DEBUG, "STORG-STT2: Exiting with result: " + val);
            return val;
        }

        public bool DeleteTask(int taskID) {
            Log.write(LogLevel.DEBUG, "STORG-DTK1: Entering with taskID: {0}", taskID);
            
            // The result stays false for a missing task and for any task whose status is below the
            // post-run threshold.
            bool val = false;

            TorritixAMTPlugin dc = CreateDataContext();
            if (dc == null) {
                return false;
            }

            Torritix_OOBTasks taskRec = getTaskRecord(dc, taskID);
            // The check compares byte values, so only statuses numbered at or above
            // Task.PostrunMin can be deleted; any earlier status, such as one still waiting to
            // run, returns false and changes nothing.
            if (taskRec != null && taskRec.Status >= (byte)Task.PostrunMin) {
                // The task's client rows are removed in the same context before the task row is
                // queued for deletion, so one submitChanges call commits the whole delete.
                removeClientRecords(dc, taskRec);
                dc.Torritix_OOBTasks.DeleteOnSubmit(taskRec);

                // Only the first five task types have a type-specific row to remove; the types in
                // the empty group below store nothing beyond the task and its clients.
                switch ((TaskType)taskRec.Type) {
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
                    case TaskType.QueryIntelManageability:
                    case TaskType.QueryProvisioning:
                    case TaskType.QueryBatteryHealth:
                    case TaskType.QueryHardwareInventory:
                    case TaskType.RetrieveHDD:
                        break;
                    // An unknown type is logged but does not stop the delete, because
                    // submitChanges below still commits the removal of the task and client rows.
                    default:
                        Log.write(LogLevel.ERROR, "STORG-DTK2: Unsupported delete task type: " + (TaskType)taskRec.Type);
                        break;
                }

                // All removals queued above are committed here together; the result is whatever
                // submitChanges reports.
                val = submitChanges(dc);
            }

            Log.write(LogLevel.DEBUG, "STORG-DTK3: Exiting with result: {0}", val);
            return val;
        }
        
        public bool UpdateTaskBegin(int taskID) {
            Log.write(LogLevel.DEBUG, "STORG-UTB1: Entering with taskID: " + taskID);

            // Stays false unless the task exists and is currently Created.
            bool val = false;

            TorritixAMTPlugin dc = CreateDataContext();
            if (dc == null) {
                return false;
            }

            Torritix_OOBTasks taskRec = getTaskRecord(dc, taskID);
            // Only a Created task can begin an edit, so calling this a second time finds
            // InProgress and returns false.
            if (taskRec != null && taskRec.Status == (byte)Data.Tasks.TaskStatus.Created) {
                taskRec.Status = (byte)Data.Tasks.TaskStatus.InProgress;
                val = submitChanges(dc);
            }

            Log.write(LogLevel.DEBUG, "STORG-UTB2: Exiting with result: " + val);
            return val;
        }

        public bool UpdateTaskEnd(int taskID) {
            Log.write(LogLevel.DEBUG, "STORG-UTE1: Entering with taskID: " + taskID);

            // Stays false unless the task exists and is currently InProgress.
            bool val = false;

            TorritixAMTPlugin dc = CreateDataContext();
            if (dc == null) {
                return false;
            }

            Torritix_OOBTasks taskRec = getTaskRecord(dc, taskID);
            // Ending an edit puts the task back to Pending, so it runs as scheduled; a task that
            // never began an edit returns false.
            if (taskRec != null && taskRec.Status == (byte)Data.Tasks.TaskStatus.InProgress) {
                taskRec.Status = (byte)Data.Tasks.TaskStatus.Pending;
                // The Pending status is committed here, and the commit's outcome is the method's
                // result.
                val = submitChanges(dc);
            }

            Log.write(LogLevel.DEBUG, "STORG-UTE2: Exiting with result: " + val);
            return val;
        }

        public bool UpdateTask(Task task) {
            // task.ToString() is called before any check, so a null task throws a
            // NullReferenceException here.
            Log.write(LogLevel.DEBUG, "STORG-UTK1: Entering with task: " + task.ToString());

            // Stays false if the task is not InProgress, the type is unsupported, or the type
            // helper fails.
            bool val = false;

            TorritixAMTPlugin dc = CreateDataContext();
            if (dc == null) {
                return false;
            }

            // The task row is looked up by the ID carried in the task object, and the edit is
            // applied only while that row is InProgress.
            Torritix_OOBTasks taskRec = getTaskRecord(dc, task.TaskID);
            if (taskRec != null && taskRec.Status == (byte)TaskStatus.InProgress) {
                // Each case casts the task to its concrete class, so a task whose TaskType does
                // not match its runtime class throws an InvalidCastException.
                switch (task.TaskType) {
                    case TaskType.ConfigureIntelManageability:
                        // Each helper looks up the rows again through the same context and commits
                        // on its own, so this method does not call submitChanges itself.
                        val = updateConfigureIntelManageability(dc, (ConfigureIntelManageability)task);
                        break;
                    case TaskType.ConfigureBoot:
                        val = updateConfigureBoot(dc, (ConfigureBoot)task);
                        break;
                    case TaskType.ConfigureBIOS:
                        val = updateConfigureBIOS(dc, (ConfigureBIOS)task);
                        break;
                    case TaskType.ConfigureBIOSPassword:
                        val = updateConfigureBIOSPassword(dc, (ConfigureBIOSPassword)task);
                        break;
                    case TaskType.ManagePower:
                        val = updateManagePower(dc, (ManagePower)task);
                        break;
                    case TaskType.WipeHDD:
                        val = updateWipeHdd(dc, (WipeHdd)task);
                        break;
                    case TaskType.QueryIntelManageability:
                        val = updateQueryIntelManageability(dc, (QueryIntelManageability)task);
                        break;
                    case TaskType.QueryProvisioning:
                        val = updateQueryProvisioning(dc, (QueryProvisioning)task);
                        break;
                    case TaskType.QueryBatteryHealth:
                        val = updateQueryBatteryHealth(dc, (QueryBatteryHealth)task);
                        break;
                    case TaskType.QueryHardwareInventory:
                        val = updateQueryHardwareInventory(dc, (QueryHardwareInventory)task);
                        break;
                    // RetrieveHDD and any unlisted type come here; the error is logged and false
                    // is returned without changing anything.
                    default:
                        Log.write(LogLevel.ERROR, "STORG-UTK2: Unsupported task type: " + task.TaskType);
                        break;
                }
            }

            Log.write(LogLevel.DEBUG, "STORG-UTK3: Exiting with result: " + val);
            return val;
        }
#endregion

        #region Private helper methods
        //
        // Private helper methods
        //
        private bool updateConfigureIntelManageability(TorritixAMTPlugin dc, ConfigureIntelManageability task) {
            // Starts as true and is cleared when a required row is missing, so submitChanges below
            // only runs after every required row was found.
            bool val = true;
            
            Torritix_OOBTasks taskRec = getTaskRecord(dc, task.TaskID);
            if (taskRec != null) {
                Torritix_OOBIntelManageabilityConfigs configRec = getIntelManageabilityConfigRecord(dc, task.TaskID);
                if (configRec != null) {
                    // updateTaskRecord is called only after the configuration row is found, so a
                    // missing configuration row leaves the task row unchanged as well.
                    updateTaskRecord(dc, taskRec, task);
                    // Both power package values are stored as their byte values.
                    configRec.Desktop_power_pkg = (byte)task.DesktopPowerPackage;
                    configRec.Mobile_power_pkg = (byte)task.MobilePowerPackage;
                } else {
                    Log.write(LogLevel.ERROR, "STORG-UCM1: Unable to locate configuration record for task: {0}", task.TaskID);
                    val = false;
                }
            } else {
                Log.write(LogLevel.ERROR, "STORG-UCM2: Unable to locate task record: {0}", task.TaskID);
                val = false;
            }

            if (val) {
                val = submitChanges(dc);
            }

            return val;
        }

        private bool updateConfigureBoot(TorritixAMTPlugin dc, ConfigureBoot task) {
            // Uses the same pattern: the result is cleared on a missing row, and the changes are
            // committed only when both rows exist.
            bool val = true;

            Torritix_OOBTasks taskRec = getTaskRecord(dc, task.TaskID);
            if (taskRec != null) {
                Torritix_OOBBootConfigs configRec = getBootConfigRecord(dc, task.TaskID);
                if (configRec != null) {
                    updateTaskRecord(dc, taskRec, task);
                    configRec.Persistence = (byte)task.Persistence;
                    // Boolean options are stored as byte 1 for true and 0 for false, here and in
                    // the helpers below.
                    configRec.Continue_on_error = (byte)(task.ContinueOnError ? 1 : 0);
                    configRec.Reboot = (byte)(task.Reboot ? 1 : 0);
                    // The boot device rows are matched to the new boot order before the single
                    // commit, so the order and the flags are saved together.
                    updateBootDeviceRecords(dc, configRec, task.BootOrder);
                } else {
                    Log.write(LogLevel.ERROR, "STORG-UCO1: Unable to locate configuration record for task: {0}", task.TaskID);
                    val = false;
                }
            } else {
                Log.write(LogLevel.ERROR, "STORG-UCO2: Unable to locate task record: {0}", task.TaskID);
                val = false;
            }

            if (val) {
                val = submitChanges(dc);
            }

            return val;
        }

        private bool updateConfigureBIOS(TorritixAMTPlugin dc, ConfigureBIOS task) {
            // Uses the same lookup-then-commit pattern as the other configuration helpers.
            bool val = true;

            Torritix_OOBTasks taskRec = getTaskRecord(dc, task.TaskID);
            if (taskRec != null) {
                Torritix_OOBBIOSConfigs configRec = getBIOSConfigRecord(dc, task.TaskID);
                if (configRec != null) {
                    updateTaskRecord(dc, taskRec, task);
                    configRec.Continue_on_error = (byte)(task.ContinueOnError ? 1 : 0);
                    configRec.Continue_on_unavailable_bios_attribute = (byte)(task.ContinueOnUnavailableBiosAttribute ? 1 : 0);
                    configRec.Reboot = (byte)(task.Reboot ? 1 : 0);
                    // The BIOS attribute rows are matched to the task's attribute collection
                    // inside the same pending commit.
                    updateBIOSAttributeRecords(dc, configRec, task.ColBIOSAttributes);
                } else {
                    Log.write(LogLevel.ERROR, "STORG-UCB1 Unable to locate configuration record for task: {0}", task.TaskID);
                    val = false;
                }
            } else {
                Log.write(LogLevel.ERROR, "STORG-UCB2 Unable to locate task record: {0}", task.TaskID);
                val = false;
            }

            if (val) {
                val = submitChanges(dc);
            }

            return val;
        }

        private bool updateConfigureBIOSPassword(TorritixAMTPlugin dc, ConfigureBIOSPassword task) {
            // Uses the same lookup-then-commit pattern; both password rows must be present before
            // any field is written.
            bool val = true;

            Torritix_OOBTasks taskRec = getTaskRecord(dc, task.TaskID);
            if (taskRec != null) {
                Torritix_OOBBIOSConfigPasswords configRec = getBIOSConfigPasswordRecord(dc, task.TaskID);
                if (configRec != null) {
                    updateTaskRecord(dc, taskRec, task);
                    configRec.Admin_password_set = (byte)(task.AdminPasswordSet ? 1 : 0);
                    // The encrypted password value is copied as given; this method does not
                    // encrypt or check it.
                    configRec.Admin_password = task.AdminPasswordEncrypted;
                    configRec.Admin_password_length_set = (byte)(task.AdminPasswordLengthSet ? 1 : 0);
                    // An int cast to byte in an unchecked context keeps only its low 8 bits, so a
                    // length of 300 would be stored as 44.
                    configRec.Admin_password_min = (byte)task.AdminPasswordMin;
                    configRec.Admin_password_max = (byte)task.AdminPasswordMax;
                    configRec.System_password_set = (byte)(task.SystemPasswordSet ? 1 : 0);
                    configRec.System_password = task.SystemPasswordEncrypted;
                    configRec.System_password_length_set = (byte)(task.SystemPasswordLengthSet ? 1 : 0);
                    configRec.System_password_min = (byte)task.SystemPasswordMin;
                    configRec.System_password_max = (byte)task.SystemPasswordMax;
                    configRec.Continue_on_error = (byte)(task.ContinueOnError ? 1 : 0);
                    configRec.Reboot = (byte)(task.Reboot ? 1 : 0);
                } else {
                    Log.write(LogLevel.ERROR, "STORG-UCP1: Unable to locate configuration record for task: {0}", task.TaskID);
                    val = false;
                }
            } else {
                Log.write(LogLevel.ERROR, "STORG-UCP2: Unable to locate task record: {0}", task.TaskID);
                val = false;
            }

            if (val) {
                val = submitChanges(dc);
            }

            return val;
        }

        private bool updateManagePower(TorritixAMTPlugin dc, ManagePower task) {
            // Uses the same pattern as the configuration helpers, with the power command row as
            // the required type-specific row.
            bool val = true;

            Torritix_OOBTasks taskRec = getTaskRecord(dc, task.TaskID);
            if (taskRec != null) {
                Torritix_OOBPowerCommands configRec = getPowerCommandRecord(dc, task.TaskID);
                if (configRec != null) {
                    updateTaskRecord(dc, taskRec, task);
                    // The power command is stored as its byte value.
                    configRec.Power_command = (byte)task.PowerCommand;
                } else {
                    Log.write(LogLevel.ERROR, "STORG-UMP1: Unable to locate power command record for task: {0}", task.TaskID);
                    val = false;
                }
            } else {
                Log.write(LogLevel.ERROR, "STORG-UMP2: Unable to locate task record: {0}", task.TaskID);
                val = false;
            }

            if (val) {
                val = submitChanges(dc);
            }

            return val;
        }

        private bool updateWipeHdd(TorritixAMTPlugin dc, WipeHdd task) {
            // WipeHdd has no type-specific row, so only the task row and its clients are updated
            // before the commit.
            bool val = true;

            Torritix_OOBTasks taskRec = getTaskRecord(dc, task.TaskID);
            if (taskRec != null) {
                updateTaskRecord(dc, taskRec, task);
            } else {
                Log.write(LogLevel.ERROR, "STORG-UWH1: Unable to locate task record: {0}", task.TaskID);
                val = false;
            }

            if (val) {
                val = submitChanges(dc);
            }

            return val;
        }

        private bool updateQueryIntelManageability(TorritixAMTPlugin dc, QueryIntelManageability task) {
            // Like WipeHdd, this query type updates only the task row and its clients.
            bool val = true;

            Torritix_OOBTasks taskRec = getTaskRecord(dc, task.TaskID);
            if (taskRec != null) {
                updateTaskRecord(dc, taskRec, task);
            } else {
                Log.write(LogLevel.ERROR, "STORG-UQI1: Unable to locate task record: {0}", task.TaskID);
                val = false;
            }

            if (val) {
                val = submitChanges(dc);
            }

            return val;
        }

        private bool updateQueryProvisioning(TorritixAMTPlugin dc, QueryProvisioning task) {
            // Like WipeHdd, this query type updates only the task row and its clients.
            bool val = true;

            Torritix_OOBTasks taskRec = getTaskRecord(dc, task.TaskID);
            if (taskRec != null) {
                updateTaskRecord(dc, taskRec, task);
            } else {
                Log.write(LogLevel.ERROR, "STORG-UQP1: Unable to locate task record: {0}", task.TaskID);
                val = false;
            }

            if (val) {
                val = submitChanges(dc);
            }

            return val;
        }

        private bool updateQueryBatteryHealth(TorritixAMTPlugin dc, QueryBatteryHealth task) {
            // Like WipeHdd, this query type updates only the task row and its clients.
            bool val = true;

            Torritix_OOBTasks taskRec = getTaskRecord(dc, task.TaskID);
            if (taskRec != null) {
                updateTaskRecord(dc, taskRec, task);
            } else {
                Log.write(LogLevel.ERROR, "STORG-UQB1: Unable to locate task record: {0}", task.TaskID);
                val = false;
            }

            if (val) {
                val = submitChanges(dc);
            }

            return val;
        }

        private bool updateQueryHardwareInventory(TorritixAMTPlugin dc, QueryHardwareInventory task) {
            // Like WipeHdd, this query type updates only the task row and its clients.
            bool val = true;

            Torritix_OOBTasks taskRec = getTaskRecord(dc, task.TaskID);
            if (taskRec != null) {
                updateTaskRecord(dc, taskRec, task);
            } else {
                Log.write(LogLevel.ERROR, "STORG-UHI1: Unable to locate task record: {0}", task.TaskID);
                val = false;
            }

            if (val) {
                val = submitChanges(dc);
            }

            return val;
        }

        private void updateTaskRecord(TorritixAMTPlugin dc, Torritix_OOBTasks taskRec, Task task) {
            // Every edit resets the stored status to Created, so after UpdateTask the task is no
            // longer InProgress in storage.
            taskRec.Status = (byte)TaskStatus.Created;
            taskRec.Description = task.Description;
            taskRec.Scheduled_time = (DateTime)task.ScheduledTime;
            // RunNow is stored as byte 1 or 0, like the other boolean flags.
            taskRec.Run_now = (byte)(task.RunNow ? 1 : 0);
            taskRec.Client_name = task.ClientName;
            // Client rows are matched by network address inside the same context, so they are
            // committed with the caller's submitChanges.
            updateClientRecords(dc, task.TaskID, task.Clients);
        }

        private void updateClientRecords(TorritixAMTPlugin dc, int taskID, ICollection<Client> newClients) {
            // Joins the task's client rows to their system rows to produce the network addresses
            // that are currently linked to this task.
            var dbClients = from c in dc.Torritix_OOBClients
                            from s in dc.Torritix_OOBSystems
                            where c.Fk_task_id == taskID && c.Fk_system_id == s.Pk_id
                            select s.Network_address;
            // Duplicate addresses in newClients collapse into one when they are put into the hash
            // set below.
            var desiredNetAddrs = from c in newClients select c.NetworkAddress;

            HashSet<string> dbClientSet = new HashSet<string>(dbClients);
            HashSet<string> symDiffSet = new HashSet<string>(desiredNetAddrs);
            // The symmetric difference keeps the addresses found in only one side: with stored {A,
            // B} and new {B, C} it yields {A, C}, so B is left alone.
            symDiffSet.SymmetricExceptWith(dbClientSet);
            foreach (string addr in symDiffSet) {
                // An address found among the stored clients is one the task no longer wants, so it
                // is removed; any other address is new and is added. In the example, A is removed
                // and C is added.
                if (dbClients.Contains(addr)) {
                    // remove client
                    removeClientRecord(dc, taskID, addr);
                } else {
                    // add client

                    // locate task record
                    Torritix_OOBTasks taskRec = getTaskRecord(dc, taskID);
                    
                    // check existing system records
                    Torritix_OOBSystems systemRec = getSystemRecord(dc, addr);
                    // An existing system row with this address is reused, so one system row can be
                    // shared by clients of many tasks.
                    if (systemRec == null) {
                        // add system
                        systemRec = addSystemRecord(dc, addr);
                    }

                    // If no system row could be found or created, the address is logged and
                    // skipped, and the loop goes on; the caller still commits the other changes.
                    if (systemRec != null) {
                        // add client
                        addClientRecord(dc, taskRec, systemRec);
                    } else {
                        Log.write(LogLevel.ERROR, "STORG-UCR1: Unable to create system record for network address: " + addr);
                    }
                }
            }
        }

        private void updateBootDeviceRecords(TorritixAMTPlugin dc, Torritix_OOBBootConfigs configRec, IDictionary<BootDevice, int> newBootOrder) {

            // Reads the device bytes stored for this boot configuration; membership uses only the
            // devices, not their stored order.
            var dbBootDevices = from d in dc.Torritix_OOBBootDevices where d.Fk_boot_config_id == configRec.Pk_id select d.Boot_device;
            ICollection<Byte> ncBootDevices = new List<Byte>();
            // The dictionary keys are the requested devices and the values are their boot
            // positions; only the keys decide membership.
            foreach (BootDevice bootDevice in newBootOrder.Keys) {
                ncBootDevices.Add((byte)bootDevice);
            }

            HashSet<Byte> dbBootDeviceSet = new HashSet<byte>(dbBootDevices);
            HashSet<Byte> ncBootDeviceSet = new HashSet<byte>(ncBootDevices);
            // Copies are needed because IntersectWith and SymmetricExceptWith change the set they
            // are called on.
            HashSet<Byte> symDiffSet = new HashSet<byte>(ncBootDeviceSet);
            HashSet<Byte> intSet = new HashSet<byte>(ncBootDeviceSet);

            // update boot order for any overlapping records
            intSet.IntersectWith(dbBootDeviceSet);
            // Devices that are both stored and requested keep their row and only get the new
            // order; with stored {1, 2} and requested {2: 0, 3: 1}, device 2 gets order 0.
            foreach (var i in intSet) {
                BootDevice bootDevice = (BootDevice)Enum.ToObject(typeof(BootDevice), i);
                Torritix_OOBBootDevices bootRec = getBootDeviceRecord(dc, configRec.Pk_id, bootDevice);
                bootRec.Boot_order = (byte)newBootOrder[bootDevice];
            }

            // add/remove non-overlapping records as necessary
            symDiffSet.SymmetricExceptWith(dbBootDeviceSet);
            // With the same example, the symmetric difference is {1, 3}: device 1 is stored but
            // not requested and is removed, and device 3 is requested but not stored and is added
            // with order 1.
            foreach (var s in symDiffSet) {
                BootDevice bootDevice = (BootDevice)Enum.ToObject(typeof(BootDevice), s);
                if (dbBootDevices.Contains(s)) {
                    removeBootDeviceRecord(dc, configRec.Pk_id, bootDevice);
                } else {
                    addBootDeviceRecord(dc, configRec, bootDevice, newBootOrder[bootDevice]);
                }
            }
        }
        #endregion

    }
}
