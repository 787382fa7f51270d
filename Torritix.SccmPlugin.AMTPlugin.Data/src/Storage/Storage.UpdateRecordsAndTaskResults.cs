/*
 * Writes an edited task object back onto its stored rows and reads per-client results back out.
 * Each update method finds the task row and any detail row, copies the task's fields onto them,
 * reconciles the task's client rows, and then makes one call to submitChanges. The update methods
 * return false if a needed row is missing or the commit fails, and in those cases nothing is
 * committed. The reconcile helpers compare a stored child list (client addresses, boot devices,
 * BIOS attribute names) with the new one as sets, so they only add, remove or refresh items that
 * differ. The data context passed in acts as the unit of work: changes stay pending in it until
 * the caller commits, while the result readers open their own context.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Torritix.SccmPlugin.AMTPlugin.Data.Tasks;
using Torritix.SccmPlugin.AMTPlugin.Utils;
using Torritix.SccmPlugin.AMTPlugin.Utils.Logging;

namespace Torritix.SccmPlugin.AMTPlugin.Data.Storage {

    /// <summary>
    /// Storage class for AMT operations - derived from IStorage interface
    /// </summary>
    public partial class Storage : IStorage {
        #region Update configuration records

        /// <summary>
        /// Writes an edited BIOS password task to its task row and its password row, then commits.
        /// The password row is looked up before the task row or client rows are changed, so a
        /// missing password row leaves the context with no pending changes.
        /// </summary>
        private bool updateConfigureBIOSPassword(Torritix_OOBDataContext dc, ConfigureBIOSPassword task) {
            bool result = true;
            Torritix_OOBTask taskRec = getTaskRecord(dc, task.TaskID);
            if (taskRec == null) {
                Log.write(LogLevel.ERROR, "Unable to locate task record: {0}", task.TaskID);
                result = false;
            }

            if (result == true) {
                Torritix_OOBBIOSConfigPassword passwordRec = getBIOSConfigPasswordRecord(dc, task.TaskID);
                if (passwordRec == null) {
                    Log.write(LogLevel.ERROR, "Unable to locate configuration record for task: {0}", task.TaskID);
                    result = false;
                }
                else {
                    updateTaskRecord(dc, taskRec, task);
                    // Boolean settings are stored as byte flags, with true as 1 and false as 0.
                    passwordRec.admin_password_set = (byte)(task.AdminPasswordSet ? 1 : 0);
                    passwordRec.admin_password = task.AdminPasswordEncrypted;
                    passwordRec.admin_password_length_set = (byte)(task.AdminPasswordLengthSet ? 1 : 0);
                    passwordRec.admin_password_min = (byte)task.AdminPasswordMin;
                    passwordRec.admin_password_max = (byte)task.AdminPasswordMax;
                    passwordRec.system_password_set = (byte)(task.SystemPasswordSet ? 1 : 0);
                    passwordRec.system_password = task.SystemPasswordEncrypted;
                    passwordRec.system_password_length_set = (byte)(task.SystemPasswordLengthSet ? 1 : 0);
                    passwordRec.system_password_min = (byte)task.SystemPasswordMin;
                    passwordRec.system_password_max = (byte)task.SystemPasswordMax;
                    passwordRec.continue_on_error = (byte)(task.ContinueOnError ? 1 : 0);
                    passwordRec.reboot = (byte)(task.Reboot ? 1 : 0);
                }
            }

            // The commit runs once, after every change for this task is staged, so the task,
            // detail and client changes go to submitChanges in a single call.
            if (result == true)
                result = submitChanges(dc);

            return result;
        }

        /// <summary>
        /// Follows the same steps for a power task. The power command row must exist before
        /// anything is changed.
        /// </summary>
        private bool updateManagePower(Torritix_OOBDataContext dc, ManagePower task) {
            bool result = true;
            Torritix_OOBTask taskRec = getTaskRecord(dc, task.TaskID);
            if (taskRec == null) {
                Log.write(LogLevel.ERROR, "Unable to locate task record: {0}", task.TaskID);
                result = false;
            }

            if (result == true) {
                Torritix_OOBPowerCommand powerCmdRec = getPowerCommandRecord(dc, task.TaskID);
                if (powerCmdRec == null) {
                    Log.write(LogLevel.ERROR, "Unable to locate power command record for task: {0}", task.TaskID);
                    result = false;
                }
                else {
                    updateTaskRecord(dc, taskRec, task);
                    // The power command enum is stored as its byte value.
                    powerCmdRec.power_command = (byte)task.PowerCommand;
                }
            }

            if (result == true)
                result = submitChanges(dc);

            return result;
        }

        /// <summary>
        /// Wipe and query tasks have no detail row here, so only the task row and its client rows
        /// are updated before the commit.
        /// </summary>
        private bool updateWipeHdd(Torritix_OOBDataContext dc, WipeHdd task) {
            bool result = true;
            Torritix_OOBTask taskRec = getTaskRecord(dc, task.TaskID);
            if (taskRec == null) {
                Log.write(LogLevel.ERROR, "Unable to locate task record: {0}", task.TaskID);
                result = false;
            }

            if (result == true)
                updateTaskRecord(dc, taskRec, task);

            if (result == true)
                result = submitChanges(dc);

            return result;
        }

        /// <summary>
        /// Follows the same steps as updateWipeHdd, for a manageability query task.
        /// </summary>
        private bool updateQueryIntelManageability(Torritix_OOBDataContext dc, QueryIntelManageability task) {
            bool result = true;
            Torritix_OOBTask taskRec = getTaskRecord(dc, task.TaskID);
            if (taskRec == null) {
                Log.write(LogLevel.ERROR, "Unable to locate task record: {0}", task.TaskID);
                result = false;
            }

            if (result == true)
                updateTaskRecord(dc, taskRec, task);

            if (result == true)
                result = submitChanges(dc);

            return result;
        }

        /// <summary>
        /// Follows the same steps as updateWipeHdd, for a provisioning query task.
        /// </summary>
        private bool updateQueryProvisioning(Torritix_OOBDataContext dc, QueryProvisioning task) {
            bool result = true;
            Torritix_OOBTask taskRec = getTaskRecord(dc, task.TaskID);
            if (taskRec == null) {
                Log.write(LogLevel.ERROR, "Unable to locate task record: {0}", task.TaskID);
                result = false;
            }

            if (result == true)
                updateTaskRecord(dc, taskRec, task);

            if (result == true)
                result = submitChanges(dc);

            return result;
        }

        /// <summary>
        /// Follows the same steps as updateWipeHdd, for a battery health query task.
        /// </summary>
        private bool updateQueryBatteryHealth(Torritix_OOBDataContext dc, QueryBatteryHealth task) {
            bool result = true;
            Torritix_OOBTask taskRec = getTaskRecord(dc, task.TaskID);
            if (taskRec == null) {
                Log.write(LogLevel.ERROR, "Unable to locate task record: {0}", task.TaskID);
                result = false;
            }

            if (result == true)
                updateTaskRecord(dc, taskRec, task);

            if (result == true)
                result = submitChanges(dc);

            return result;
        }

        /// <summary>
        /// Follows the same steps as updateWipeHdd, for a hardware inventory query task.
        /// </summary>
        private bool updateQueryHardwareInventory(Torritix_OOBDataContext dc, QueryHardwareInventory task) {
            bool result = true;
            Torritix_OOBTask taskRec = getTaskRecord(dc, task.TaskID);
            if (taskRec == null) {
                Log.write(LogLevel.ERROR, "Unable to locate task record: {0}", task.TaskID);
                result = false;
            }

            if (result == true)
                updateTaskRecord(dc, taskRec, task);

            if (result == true)
                result = submitChanges(dc);

            return result;
        }

        /// <summary>
        /// Copies the fields shared by every task onto the task row and reconciles its client rows.
        /// It does not commit, so every caller must follow it with submitChanges.
        /// </summary>
        private void updateTaskRecord(Torritix_OOBDataContext dc, Torritix_OOBTask taskRec, Task task) {
            // On every update the status is reset to the fixed code 2, whatever it was before.
            taskRec.status = 2;
            taskRec.description = task.Description;
            // ScheduledTime is read through .Value, so the task must carry a scheduled time before
            // it is updated.
            taskRec.scheduled_time = task.ScheduledTime.Value;
            taskRec.run_now = (byte)(task.RunNow ? 1 : 0);
            taskRec.client_name = task.ClientName;

            // Client changes go into the same data context and are saved by the caller's commit.
            updateClientRecords(dc, task.TaskID, task.Clients);
        }

        /// <summary>
        /// Helper method to update the client records for a target task
        /// </summary>
        /// <param name="dc">SqlMetal generated DataContext</param>
        /// <param name="taskID">The ID of the target task</param>
        /// <param name="newClients">A collection of clients containing data</param>
        private void updateClientRecords(Torritix_OOBDataContext dc, int taskID, ICollection<Client> newClients) {
            // Iterate over current client set in the database and determine what has changed
            var ci = from c in dc.Torritix_OOBClients
                     from s in dc.Torritix_OOBSystems
                     where c.fk_task_id == taskID && c.fk_system_id == s.pk_id
                     select s.network_address;
            // The stored addresses come from the task's client rows joined to their system rows.
            IEnumerable<string> currClients = ci.AsEnumerable();
            // If newClients is null, Select throws ArgumentNullException here, before any row is
            // touched.
            IEnumerable<string> newClientNets = from c in newClients select c.NetworkAddress;

            HashSet<string> currClientNets = new HashSet<string>(currClients);
            HashSet<string> newClientNetsHash = new HashSet<string>(newClientNets);
            // The symmetric difference keeps only addresses found on one side, and addresses
            // present in both are left untouched. For example, stored {A, B} and new {B, C} give
            // {A, C}: A's client row is removed and C's is added. Duplicate addresses collapse in
            // the sets, and an empty new collection removes every stored client.
            newClientNetsHash.SymmetricExceptWith(currClientNets);
            foreach (string net in newClientNetsHash) {
                // An address among the stored ones has been dropped from the task. Any other
                // address is new to the task.
                if (currClients.Contains(net)) {
                    removeClientRecord(dc, taskID, net);
                }
                else {
                    // A new address reuses an existing system row when one matches. Otherwise a
                    // system row is created for it, and then a client row links the task to that
                    // system.
                    Torritix_OOBTask taskRec = getTaskRecord(dc, taskID);
                    Torritix_OOBSystem sysRec = getSystemRecord(dc, net);
                    if (sysRec == null) {
                        sysRec = addSystemRecord(dc, net);
                    }

                    // If no system row could be created, the address is logged and skipped, and
                    // the rest of the reconciliation still runs.
                    if (sysRec != null) {
                        addClientRecord(dc, taskRec, sysRec);
                    }
                    else {
                        Log.write(LogLevel.ERROR, "Unable to create system record for network address: " + net);
                    }
                }
            }
        }

        /// <summary>
        /// Helper method to update the boot device list for ConfigureBoot task
        /// </summary>
        /// <param name="dc">SqlMetal generated DataContext</param>
        /// <param name="configRec">The ConfigureBoot task record</param>
        /// <param name="newBootOrder">Collection of boot devices with their boot order</param>
        private void updateBootDeviceRecords(Torritix_OOBDataContext dc, Torritix_OOBBootConfig configRec, IDictionary<BootDevice, int> newBootOrder) {
            // Compare the boot device list in the task being updated with the database
            var bd = from d in dc.Torritix_OOBBootDevices where d.fk_boot_config_id == configRec.pk_id select d.boot_device;
            // Stored boot devices are compared as byte values, so the enum keys of the new order
            // are cast to byte to match.
            IEnumerable<byte> currDevices = bd.AsEnumerable();
            ICollection<byte> newBd = new List<byte>();
            foreach (BootDevice bDevice in newBootOrder.Keys) {
                newBd.Add((byte)bDevice);
            }

            HashSet<byte> currDevicesHash = new HashSet<byte>(currDevices);
            HashSet<byte> newDevicesHash = new HashSet<byte>(newBd);

            // First we check for intersection
            HashSet<byte> newDevicesHash2 = new HashSet<byte>(newDevicesHash);
            // IntersectWith changes the set in place, which is why a copy was taken first for the
            // difference step below. The intersection holds devices that stay and only need their
            // order refreshed.
            newDevicesHash.IntersectWith(currDevicesHash);
            foreach (byte deviceInt in newDevicesHash) {
                BootDevice device = (BootDevice)Enum.ToObject(typeof(BootDevice), deviceInt);

                // Update the boot order on the existing device record in the database
                Torritix_OOBBootDevice deviceRec = getBootDeviceRecord(dc, configRec.pk_id, device);
                // The order is narrowed from int with an unchecked cast, so it must lie in 0–255;
                // an order of 256 would be stored as 0.
                deviceRec.boot_order = (byte)newBootOrder[device];
            }

            // Create the symmetric difference between the two sets
            newDevicesHash2.SymmetricExceptWith(currDevicesHash);
            // Devices in exactly one set are either removed or added. For stored {X, Y} and new
            // {Y:1, Z:2}, Y got order 1 above, X is removed here, and Z is added with order 2.
            foreach (byte deviceInt in newDevicesHash2) {
                BootDevice device = (BootDevice)Enum.ToObject(typeof(BootDevice), deviceInt);
                if (currDevices.Contains(deviceInt)) {
                    // Remove this device record since it was not part of the newBootOrder collection
                    removeBootDeviceRecord(dc, configRec.pk_id, device);
                }
                else {
                    // Add this device since it was not in the currDevices set
                    addBootDeviceRecord(dc, configRec, device, newBootOrder[device]);
                }
            }
        }

        /// <summary>
        /// Helper method to update the BIOS attribute list for ConfigureBIOS task
        /// </summary>
        /// <param name="dc">SqlMetal generated DataContext</param>
        /// <param name="configRec">The ConfigureBIOS task record</param>
        /// <param name="newBIOSAttributes">Collection of BIOS attributes</param>
        private void updateBIOSAttributeRecords(Torritix_OOBDataContext dc, Torritix_OOBBIOSConfig configRec, ICollection<BIOSAttribute> newBIOSAttributes) {
            // Uses the same reconciliation as the boot devices, keyed by attribute name. For names
            // that stay, the attribute value is what gets refreshed.
            var bd = from r in dc.Torritix_OOBBIOSAttributes where r.fk_bios_config_id == configRec.pk_id select r.attribute_name;
            IEnumerable<string> currAttributes = bd.AsEnumerable();
            ICollection<string> newAttributes = new List<string>();
            foreach (BIOSAttribute attribute in newBIOSAttributes) {
                newAttributes.Add(attribute.AttributeName);
            }

            HashSet<string> currAttributesHash = new HashSet<string>(currAttributes);
            HashSet<string> newAttributesHash = new HashSet<string>(newAttributes);

            // First we check for intersection
            HashSet<string> newAttributesHash2 = new HashSet<string>(newAttributesHash);
            // The intersection holds names present both in storage and in the new list; name
            // matching is case-sensitive.
            newAttributesHash.IntersectWith(currAttributes);
            foreach (string attributeName in newAttributesHash) {
                Torritix_OOBBIOSAttribute attributeRec = getBIOSAttributeRecord(dc, configRec.pk_id, attributeName);
                // Single throws InvalidOperationException if two new attributes share a name, so
                // names in newBIOSAttributes must be unique.
                attributeRec.attribute_value = (from a in newBIOSAttributes where a.AttributeName == attributeName select a.AttributeValue).Single();
            }

            // Create the symmetric difference between the two sets
            newAttributesHash2.SymmetricExceptWith(currAttributesHash);
            // Names in exactly one set are either removed from storage or added from the new list.
            foreach (string attributeName in newAttributesHash2) {
                if (currAttributes.Contains(attributeName)) {
                    // Remove this attribute record since it was not part of the newBIOSAttributes collection
                    removeBIOSAttributeRecord(dc, configRec.pk_id, attributeName);
                }
                else {
                    // Add this attribute since it was not in the currAttributes set
                    BIOSAttribute attributeRec = (from a in newBIOSAttributes where a.AttributeName == attributeName select a).Single();
                    // The added record takes both its name and its value from the matching new
                    // attribute.
                    addBIOSAttributeRecord(dc, configRec, attributeRec);
                }
            }
        }

        #endregion

        #region Task factory method

        /// <summary>
        /// Factory method to create a new task
        /// </summary>
        /// <param name="taskType">The requested task type</param>
        /// <returns>An instance of the requested task</returns>
        public static Task TaskFactory(TaskType taskType) {
            // Maps each listed task type to a newly constructed task of the matching class.
            switch (taskType) {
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
                case TaskType.QueryIntelManageability:
                    return new QueryIntelManageability();
                case TaskType.QueryProvisioning:
                    return new QueryProvisioning();
                case TaskType.QueryBatteryHealth:
                    return new QueryBatteryHealth();
                case TaskType.QueryHardwareInventory:
                    return new QueryHardwareInventory();
                default:
                    // Any other TaskType value, including an undefined numeric one, throws
                    // NotImplementedException with the value appended to the message.
                    throw new NotImplementedException("Unknown TaskType in Storage.TaskFactory" + taskType);
            }
        }

        #endregion

        #region Get task result methods

        /// <summary>
        /// Get a collection of task results from the client table 
        /// </summary>
        /// <param name="taskID">The task id</param>
        /// <returns>A collection of task results</returns>
        public ICollection<TaskResults> GetTaskResults(int taskID) {
            Log.write(LogLevel.TRACE3, "Entering getTaskResults with taskID: " + taskID);
            ICollection<TaskResults> results;
            // Opens its own data context. If none can be created, the caller gets null rather than
            // an empty collection.
            Torritix_OOBDataContext dc = CreateDataContext();
            if (dc == null) {
                return null;
            }

            // Select the result codes from the client table for the target task ID, also retrieve the target systems' network address
            var qr = from client in dc.Torritix_OOBClients
                     join systemrec in dc.Torritix_OOBSystems on client.fk_system_id equals systemrec.pk_id
                     where client.fk_task_id == taskID
                     select new TaskResults(systemrec.network_address, (TaskResultCode)Enum.ToObject(typeof(TaskResultCode), client.result_code), client.result_description, client.result_unavailable_attributes);
            // ToList runs the join, and a task with no client rows yields an empty list.
            // Enum.ToObject does not check that a stored result code is defined, so an unknown
            // code passes through as its numeric value.
            results = qr.ToList();

            Log.write(LogLevel.TRACE3, "Exiting getTaskResults with taskResults count: " + results.Count);
            return results;
        }

        /// <summary>
        /// Get a collection of task results from the client table with a network filter
        /// </summary>
        /// <param name="taskID">The task id</param>
        /// <param name="networkAddress">The filter network address</param>
        /// <returns>The task results for the target network address</returns>
        public TaskResults GetTaskResults(int taskID, string networkAddress) {
            // Returns null if the data context cannot be created, if no system row matches the
            // address, or if no client row exists for that task and system. The last two cases are
            // logged as errors.
            TaskResults taskResults = null;
            Torritix_OOBDataContext dc = CreateDataContext();
            if (dc == null) {
                return null;
            }

            // The address is resolved to a system row first because client rows are keyed by task
            // ID and system ID.
            Torritix_OOBSystem systemRec = getSystemRecord(dc, networkAddress);
            if (systemRec != null) {
                Torritix_OOBClient clientRec = getClientRecord(dc, taskID, systemRec.pk_id);
                if (clientRec != null) {
                    // The result carries the caller's address string as given, not the stored
                    // network address.
                    taskResults = new TaskResults(networkAddress, (TaskResultCode)Enum.ToObject(typeof(TaskResultCode), clientRec.result_code), clientRec.result_description, clientRec.result_unavailable_attributes);
                }
                else {
                    Log.write(LogLevel.ERROR, "Unable to locate client record for task ID: {0}, system ID: {1}", taskID, systemRec.pk_id);
                }
            }
            else {
                Log.write(LogLevel.ERROR, "Unable to located system record with network address: " + networkAddress);
            }

            return taskResults;
        }

        #endregion
    }
}
