/*
 * Maps between LINQ to SQL rows (systems, clients, and per-task configuration tables for Intel
 * manageability, boot, BIOS, BIOS password and power) and the plugin's Client, SystemInfo and task
 * objects. Every private method works on a data context it is given. The add and remove helpers
 * only queue inserts or deletes on that context, so nothing reaches the database until
 * submitChanges runs on the same context. In this part, only setSystemInfo and
 * SetTaskExecutionTime call submitChanges. The create helpers build a detached record without
 * fk_task_id; callers must attach it to a task and insert it. The public methods open their own
 * context through CreateDataContext and return 0 or false when none can be created.
 */
using System;
using System.Data.Linq;
using System.Linq;
using System.Collections.Generic;
using Torritix.SccmPlugin.AMTPlugin.Utils;
using Torritix.SccmPlugin.AMTPlugin.Utils.Logging;
using Torritix.SccmPlugin.AMTPlugin.Data.Tasks;

namespace Torritix.SccmPlugin.AMTPlugin.Data.Storage 
{
    public partial class Storage : IStorage
    {
        #region "Client methods"

        /// <summary>
        /// Convert a linq client record to a client object
        /// 
        /// </summary>
        /// <param name="dc"></param>
        /// <param name="clientRec"></param>
        /// <returns></returns>
        private Client getClient(Torritix_OOBDataContext dc, Torritix_OOBClient clientRec)
        {
            // Returns null when no system row has pk_id equal to clientRec.fk_system_id. Otherwise
            // the client is built from the network address alone, so the record's result code is
            // not carried over, unlike in GetClients.
            Client client = null;
            Torritix_OOBSystem systemRec = getSystemRecord(dc, clientRec.fk_system_id);

            if (systemRec != null)
            {
                client = new Client(systemRec.network_address);
            }

            return client;
        }
        #endregion


        #region "IList<Client> methods"

        /// <summary>
        /// Get the clients assigned to the specified task, with their result codes.
        /// </summary>
        /// <param name="dc"></param>
        /// <param name="taskID"></param>
        /// <returns></returns>
        private ICollection<Client> GetClients(Torritix_OOBDataContext dc, int taskID)
        {
            // The two from clauses with the pk_id/fk_system_id condition act as an inner join, so
            // clients whose system row is missing are left out. ToList runs the query at once
            // while dc is still usable. result_code is cast straight to TaskResultCode, so a
            // stored number outside the enum still comes through as that raw value.
            return (from client in dc.Torritix_OOBClients
                    from systemRec in dc.Torritix_OOBSystems
                    where client.fk_task_id == taskID
                    && systemRec.pk_id == client.fk_system_id
                    select new Client(systemRec.network_address, (TaskResultCode)client.result_code)).ToList();
        }
        #endregion


        #region "SystemInfo methods"

        /// <summary>
        /// Create a new system record in the database.
        /// </summary>
        /// <param name="dc"></param>
        /// <param name="networkAddress"></param>
        /// <returns></returns>
        private Torritix_OOBSystem addSystemRecord(Torritix_OOBDataContext dc, string networkAddress)
        {
            // The new row is only queued for insert and is written by a later SubmitChanges on the
            // same context. initialized = 0 and the null detail fields mark a system known only by
            // its address; setSystemInfo sets initialized to 1 when it fills the details.
            Torritix_OOBSystem systemRec = new Torritix_OOBSystem();

            systemRec.network_address = networkAddress;
            systemRec.last_updated = DateTime.Now;
            systemRec.initialized = 0;
            systemRec.service_tag = null;
            systemRec.asset_tag = null;
            systemRec.host = null;
            systemRec.domain = null;
            systemRec.fw_version = null;
            systemRec.bios_version = null;
            systemRec.machine_model = null;
            systemRec.machine_type = 0;

            dc.Torritix_OOBSystems.InsertOnSubmit(systemRec);

            return systemRec;
        }

        /// <summary>
        /// Get the database record corresponding to the specified system.
        /// </summary>
        /// <param name="dc"></param>
        /// <param name="systemID"></param>
        /// <returns></returns>
        private Torritix_OOBSystem getSystemRecord(Torritix_OOBDataContext dc, int systemID)
        {
            // SingleOrDefault gives null when no row matches and throws InvalidOperationException
            // if more than one row has this key.
            return dc.Torritix_OOBSystems.SingleOrDefault(s => s.pk_id == systemID);
        }

        /// <summary>
        /// Get the database record corresponding to the specified hostname or IP address.
        /// </summary>
        /// <param name="dc"></param>
        /// <param name="networkAddress"></param>
        /// <returns></returns>
        private Torritix_OOBSystem getSystemRecord(Torritix_OOBDataContext dc, string networkAddress)
        {
            // Same null/throw rules as the id overload. Two systems stored with the same address
            // would make this lookup throw rather than pick one.
            return dc.Torritix_OOBSystems.SingleOrDefault(s => s.network_address == networkAddress);
        }

        /// <summary>
        /// Convert a linq system record to a SystemInfo object.
        /// 
        /// </summary>
        /// <param name="systemRec"></param>
        /// <returns></returns>
        private SystemInfo getSystemInfo(Torritix_OOBSystem systemRec)
        {
            // systemRec must not be null, since its address is read at once. machine_type is cast
            // from the stored byte to MachineType without checking that the value is defined.
            Client client = new Client(systemRec.network_address);

            return new SystemInfo(client)
            {
                LastUpdated = systemRec.last_updated,
                ServiceTag = systemRec.service_tag,
                AssetTag = systemRec.asset_tag,
                HostName = systemRec.host,
                DomainName = systemRec.domain,
                FirmwareVersion = systemRec.fw_version,
                BiosVersion = systemRec.bios_version,
                MachineModel = systemRec.machine_model,
                MachineType = (MachineType)systemRec.machine_type
            };
        }

        /// <summary>
        /// Create/update the SystemInfo record.
        /// 
        /// </summary>
        /// <param name="dc"></param>
        /// <param name="systemInfo"></param>
        /// <returns></returns>
        private Torritix_OOBSystem setSystemInfo(Torritix_OOBDataContext dc, SystemInfo systemInfo)
        {
            // Works as an upsert keyed on network address. If no row exists, addSystemRecord
            // queues one, and the submit below writes both the insert and the field values.
            Torritix_OOBSystem systemRec = dc.Torritix_OOBSystems.SingleOrDefault(s => s.network_address == systemInfo.NetworkAddress);

            if (systemRec == null)
            {
                systemRec = addSystemRecord(dc, systemInfo.NetworkAddress);
            }

            if (systemRec != null)
            {
                // Every detail column is overwritten from systemInfo, including with nulls, so a
                // partial SystemInfo clears previously stored values.
                systemRec.last_updated = DateTime.Now;
                systemRec.initialized = 1;
                systemRec.service_tag = systemInfo.ServiceTag;
                systemRec.asset_tag = systemInfo.AssetTag;
                systemRec.host = systemInfo.HostName;
                systemRec.domain = systemInfo.DomainName;
                systemRec.fw_version = systemInfo.FirmwareVersion;
                systemRec.bios_version = systemInfo.BiosVersion;
                systemRec.machine_model = systemInfo.MachineModel;
                systemRec.machine_type = (byte)systemInfo.MachineType;

                // A failed submit returns null so callers can tell nothing was saved; the
                // exception itself is only logged inside submitChanges.
                if (!submitChanges(dc))
                {
                    systemRec = null;
                }
            }
            return systemRec;
        }
        #endregion


        #region "Task reference methods"

        #region "Configure Intel Manageability methods"

        /// <summary>
        /// The enum values are stored as bytes. fk_task_id is left unset, so the caller must link
        /// the record to its task before submitting.
        /// </summary>
        private Torritix_OOBIntelManageabilityConfig createIntelManageabilityConfigRecord(ConfigureIntelManageability task)
        {
            return new Torritix_OOBIntelManageabilityConfig()
            {
                desktop_power_pkg = (byte)task.DesktopPowerPackage,
                mobile_power_pkg = (byte)task.MobilePowerPackage
            };
        }

        private Torritix_OOBIntelManageabilityConfig getIntelManageabilityConfigRecord(Torritix_OOBDataContext dc, int taskID)
        {
            return dc.Torritix_OOBIntelManageabilityConfigs.SingleOrDefault(r => r.fk_task_id == taskID);
        }

        /// <summary>
        /// Only queues the delete; it takes effect when the caller submits this context.
        /// </summary>
        private void removeIntelManageabilityConfigRecord(Torritix_OOBDataContext dc, int taskID)
        {
            Torritix_OOBIntelManageabilityConfig configRec = getIntelManageabilityConfigRecord(dc, taskID);

            dc.Torritix_OOBIntelManageabilityConfigs.DeleteOnSubmit(configRec);
        }
        #endregion

        #region "Configure BIOS Password methods"

        // Delete the BIOS password config record.
        private void removeBiosPasswordConfigRecord(Torritix_OOBDataContext dc, int taskID)
        {
            // Same steps as removeBIOSConfigPasswordRecord: it finds the task's password record
            // and queues its deletion.
            Torritix_OOBBIOSConfigPassword passwordConfigRec = getBIOSConfigPasswordRecord(dc, taskID);

            dc.Torritix_OOBBIOSConfigPasswords.DeleteOnSubmit(passwordConfigRec);
        }

        #endregion

        #region "Configure Boot methods"

        /// <summary>
        /// Booleans are stored as 0/1 bytes, the same encoding BooleanToByte produces.
        /// </summary>
        private Torritix_OOBBootConfig createBootConfigRecord(ConfigureBoot task)
        {
            return new Torritix_OOBBootConfig()
            {
                persistence = (byte)task.Persistence,
                continue_on_error = (byte)(task.ContinueOnError ? 1 : 0),
                reboot = (byte)(task.Reboot ? 1 : 0)
            };
        }

        private Torritix_OOBBootConfig getBootConfigRecord(Torritix_OOBDataContext dc, int taskID)
        {
            return dc.Torritix_OOBBootConfigs.SingleOrDefault(r => r.fk_task_id == taskID);
        }

        private void removeBootConfigRecord(Torritix_OOBDataContext dc, int taskID)
        {
            Torritix_OOBBootConfig configRec = getBootConfigRecord(dc, taskID);
            // configRec.pk_id is read here to find the child rows. devices is a deferred query, so
            // Count() and DeleteAllOnSubmit each query the saved rows and will not see device rows
            // still pending insert.
            IEnumerable<Torritix_OOBBootDevice> devices = getBootDeviceRecords(dc, configRec.pk_id);

            dc.Torritix_OOBBootConfigs.DeleteOnSubmit(configRec);

            if (devices != null && devices.Count() > 0)
            {
                dc.Torritix_OOBBootDevices.DeleteAllOnSubmit(devices);
            }
        }

        private void addBootDeviceRecord(Torritix_OOBDataContext dc, Torritix_OOBBootConfig configRec, BootDevice bootDevice, int bootOrder)
        {
            Torritix_OOBBootDevice deviceRec = new Torritix_OOBBootDevice();
            
            // The casts keep only the low 8 bits in the default unchecked context. For example, a
            // bootOrder of 256 would be stored as 0.
            deviceRec.boot_device = (byte)bootDevice;
            deviceRec.boot_order = (byte)bootOrder;

            dc.Torritix_OOBBootDevices.InsertOnSubmit(deviceRec);
            // Adding through the association lets LINQ to SQL fill fk_boot_config_id at submit
            // time, so this works even when configRec is itself a new, unsaved record.
            configRec.Torritix_OOBBootDevices.Add(deviceRec);
        }

        private bool removeBootDeviceRecord(Torritix_OOBDataContext dc, int configID, BootDevice bootDevice)
        {
            bool result = true;
            // Returns false when this config has no saved row for the device; otherwise it only
            // queues the delete. A device listed twice under one config makes SingleOrDefault
            // throw.
            Torritix_OOBBootDevice deviceRec = dc.Torritix_OOBBootDevices.SingleOrDefault(r => r.fk_boot_config_id == configID && r.boot_device == (byte)bootDevice);

            if (deviceRec != null)
            {
                dc.Torritix_OOBBootDevices.DeleteOnSubmit(deviceRec);
            }
            else result = false;

            return result;
        }

        /// <summary>
        /// Same query as in removeBootDeviceRecord, returning the row instead of deleting it; null
        /// when absent.
        /// </summary>
        private Torritix_OOBBootDevice getBootDeviceRecord(Torritix_OOBDataContext dc, int configID, BootDevice bootDevice)
        {
            return dc.Torritix_OOBBootDevices.SingleOrDefault(r => r.fk_boot_config_id == configID && r.boot_device == (byte)bootDevice);
        }

        private IEnumerable<Torritix_OOBBootDevice> getBootDeviceRecords(Torritix_OOBDataContext dc, int configID)
        {
            return dc.Torritix_OOBBootDevices.Where(r => r.fk_boot_config_id == configID);
        }

        #endregion

        #region "Configure BIOS methods"

        /// <summary>
        /// Same 0/1 byte encoding for the three flags. fk_task_id is again left for the caller to
        /// set.
        /// </summary>
        private Torritix_OOBBIOSConfig createBIOSConfigRecord(ConfigureBIOS task)
        {
            return new Torritix_OOBBIOSConfig()
            {
                continue_on_error = (byte)(task.ContinueOnError ? 1 : 0),
                continue_on_unavailable_bios_attribute = (byte)(task.ContinueOnUnavailableBiosAttribute ? 1 : 0),
                reboot = (byte)(task.Reboot ? 1 : 0)
            };
        }

        private Torritix_OOBBIOSConfig getBIOSConfigRecord(Torritix_OOBDataContext dc, int taskID)
        {
            return dc.Torritix_OOBBIOSConfigs.SingleOrDefault(r => r.fk_task_id == taskID);
        }

        private void removeBIOSConfigRecord(Torritix_OOBDataContext dc, int taskID)
        {
            Torritix_OOBBIOSConfig configRec = getBIOSConfigRecord(dc, taskID);

            // The attribute rows are located by configRec.pk_id and queued for deletion together
            // with the config record. All of these deletes happen at the caller's submit.
            removeAllBIOSAttributeRecords(dc, configRec.pk_id);
            dc.Torritix_OOBBIOSConfigs.DeleteOnSubmit(configRec);
        }

        private void addBIOSAttributeRecord(Torritix_OOBDataContext dc, Torritix_OOBBIOSConfig configRec, BIOSAttribute biosAttribute)
        {
            Torritix_OOBBIOSAttribute attrRec = new Torritix_OOBBIOSAttribute();

            // Name and value are copied unchanged, and the foreign key is set through the
            // association add below, as with boot devices.
            attrRec.attribute_name = biosAttribute.AttributeName;
            attrRec.attribute_value = biosAttribute.AttributeValue;

            dc.Torritix_OOBBIOSAttributes.InsertOnSubmit(attrRec);
            configRec.Torritix_OOBBIOSAttributes.Add(attrRec);
        }

        private bool removeBIOSAttributeRecord(Torritix_OOBDataContext dc, int configID, string attributeName)
        {
            bool result = true;
            // Lookup is by config id and exact attribute name. It returns false if none is found
            // and throws if the name appears twice under one config.
            Torritix_OOBBIOSAttribute attrRec = dc.Torritix_OOBBIOSAttributes.SingleOrDefault(r => r.fk_bios_config_id == configID && r.attribute_name == attributeName);

            if (attrRec != null)
            {
                dc.Torritix_OOBBIOSAttributes.DeleteOnSubmit(attrRec);
            }
            else result = false;

            return result;
        }

        private void removeAllBIOSAttributeRecords(Torritix_OOBDataContext dc, int configID)
        {
            // The deferred query is enumerated by DeleteAllOnSubmit, so only attribute rows
            // already in the database are queued. An empty result queues nothing.
            IQueryable<Torritix_OOBBIOSAttribute> attrRecs = dc.Torritix_OOBBIOSAttributes.Where(ar => ar.fk_bios_config_id == configID);

            dc.Torritix_OOBBIOSAttributes.DeleteAllOnSubmit(attrRecs);
        }
        
        private Torritix_OOBBIOSAttribute getBIOSAttributeRecord(Torritix_OOBDataContext dc, int configID, string attributeName)
        {
            // Same config-and-name lookup as removeBIOSAttributeRecord; null when absent.
            return dc.Torritix_OOBBIOSAttributes.SingleOrDefault(r => r.fk_bios_config_id == configID && r.attribute_name == attributeName);
        }

        private IEnumerable<Torritix_OOBBIOSAttribute> getBIOSAttributeRecords(Torritix_OOBDataContext dc, int configID)
        {
            // Returns an unexecuted query, so the rows are read from the database each time the
            // caller enumerates it.
            return dc.Torritix_OOBBIOSAttributes.Where(r => r.fk_bios_config_id == configID);
        }
        #endregion

        #region "Configure BIOS Password methods"

        private Torritix_OOBBIOSConfigPassword createBIOSConfigPasswordRecord(ConfigureBIOSPassword task)
        {
            // The password columns take the task's encrypted values as given. The min and max
            // lengths are cast to byte, and each admin/system flag becomes 0 or 1, via
            // BooleanToByte for the clear flags and inline for the others.
            return new Torritix_OOBBIOSConfigPassword()
            {
                admin_password_set = (byte)(task.AdminPasswordSet ? 1 : 0),
                admin_password = task.AdminPasswordEncrypted,
                admin_password_length_set = (byte)(task.AdminPasswordLengthSet ? 1 : 0),
                admin_password_min = (byte)task.AdminPasswordMin,
                admin_password_max = (byte)task.AdminPasswordMax,
                admin_password_clear = BooleanToByte(task.AdminPasswordClear),

                system_password_set = (byte)(task.SystemPasswordSet ? 1 : 0),
                system_password = task.SystemPasswordEncrypted,
                system_password_length_set = (byte)(task.SystemPasswordLengthSet ? 1 : 0),
                system_password_min = (byte)task.SystemPasswordMin,
                system_password_max = (byte)task.SystemPasswordMax,
                system_password_clear = BooleanToByte(task.SystemPasswordClear),

                continue_on_error = (byte)(task.ContinueOnError ? 1 : 0),
                reboot = (byte)(task.Reboot ? 1 : 0)
            };
        }

        private Torritix_OOBBIOSConfigPassword getBIOSConfigPasswordRecord(Torritix_OOBDataContext dc, int taskID)
        {
            return dc.Torritix_OOBBIOSConfigPasswords.SingleOrDefault(r => r.fk_task_id == taskID);
        }

        private void removeBIOSConfigPasswordRecord(Torritix_OOBDataContext dc, int taskID)
        {
            Torritix_OOBBIOSConfigPassword passwordConfigRec = getBIOSConfigPasswordRecord(dc, taskID);

            dc.Torritix_OOBBIOSConfigPasswords.DeleteOnSubmit(passwordConfigRec);
        }
        #endregion

        #region "Manage Power methods"

        private Torritix_OOBPowerCommand createPowerCommandRecord(ManagePower task)
        {
            // Only the command value is stored. The task link is left for the caller to set.
            return new Torritix_OOBPowerCommand()
            {
                power_command = (byte)task.PowerCommand
            };
        }

        private Torritix_OOBPowerCommand getPowerCommandRecord(Torritix_OOBDataContext dc, int taskID)
        {
            // Null when the task has no power command row; throws if it has several.
            return dc.Torritix_OOBPowerCommands.SingleOrDefault(r => r.fk_task_id == taskID);
        }

        private void removePowerCommandRecord(Torritix_OOBDataContext dc, int taskID)
        {
            Torritix_OOBPowerCommand powerCommandRec = getPowerCommandRecord(dc, taskID);

            dc.Torritix_OOBPowerCommands.DeleteOnSubmit(powerCommandRec);
        }
        #endregion

        #endregion


        #region "Helper methods"

        private bool submitChanges(Torritix_OOBDataContext dc)
        {
            try
            {
                dc.SubmitChanges();
            }
            catch (Exception ex)
            {
                // Any exception from SubmitChanges, such as a conflict or a constraint error, is
                // logged at ERROR and turned into false, so callers test the return value instead
                // of catching.
                Log.write(LogLevel.ERROR, ex);
                return false;
            }

            // if we made it this far, chances are pretty good that we were successful
            return true;
        }

        private static byte BooleanToByte(bool convertToByte)
        {
            // Maps true to 1 and false to 0, matching the inline ternaries used for the other flag
            // columns.
            return (byte)(convertToByte ? 1 : 0);
        }
        #endregion


        #region "Public methods"

        /// <summary>
        /// Returns the execution time for specified Task.
        /// </summary>
        /// <param name="taskID"></param>
        /// <returns></returns>
        public int GetTaskExecutionTime(int taskID)
        {
            Log.write(LogLevel.TRACE, "Entering getTaskExecutionTime with taskID: " + taskID);
            // Returns 0 when no context can be created or no task row exists for taskID, so 0
            // cannot be told apart from a stored time of zero.
            int executionTime = 0;
            Torritix_OOBDataContext dc = CreateDataContext();

            if (dc == null) return 0;

            Torritix_OOBTask taskRec = getTaskRecord(dc, taskID);

            if (taskRec != null)
            {
                // execution_time is nullable, and .Value throws InvalidOperationException if the
                // task row exists but the column is null.
                executionTime = taskRec.execution_time.Value;
            }

            Log.write(LogLevel.TRACE, "Exiting getTaskExecutionTime with executionTime: " + executionTime);
            return executionTime;
        }

        /// <summary>
        /// Sets the execution time for specified Task.
        /// </summary>
        /// <param name="taskID"></param>
        /// <param name="executionTime"></param>
        /// <returns></returns>
        public bool SetTaskExecutionTime(int taskID, int executionTime)
        {
            Log.write(LogLevel.TRACE, "Entering setTaskExecutionTime with taskID: " + taskID + Log.STR_DELIM + "executionTime: " + executionTime);
            // result starts true, so an unknown taskID also returns true. Only a missing context
            // or a failed submit gives false.
            bool result = true;
            Torritix_OOBDataContext dc = CreateDataContext();

            if (dc == null) return false;

            Torritix_OOBTask taskRec = getTaskRecord(dc, taskID);

            if (taskRec != null)
            {
                // The value is added to the stored time rather than replacing it. For example, a
                // stored 30 plus executionTime 15 gives 45. If the stored value is null, the
                // lifted addition leaves it null.
                taskRec.execution_time = taskRec.execution_time + executionTime;
                result = submitChanges(dc);
            }

            Log.write(LogLevel.TRACE, "Exiting setTaskExecutionTime with result: " + result);
            return result;
        }
        #endregion
    }
}
