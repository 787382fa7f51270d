namespace Torritix.AMTPlugin.Data.Storage
{
   using System;
   using System.Collections.Generic;
   using System.Linq;

   using Torritix.AMTPlugin.Data.Tasks;
   using Torritix.AMTPlugin.Utils;
   using Torritix.AMTPlugin.Utils.Logging;

   /// <summary>
   /// The Storage.
   /// </summary>
   public partial class Storage : IStorage
   {
      /// <summary>
      /// The update BIOS attribute records.
      /// </summary>
      /// <param name="dc">
      /// The dc.
      /// </param>
      /// <param name="configRec">
      /// The config rec.
      /// </param>
      /// <param name="newBIOSAttributes">
      /// The new BIOS attributes.
      /// </param>
      private void updateBIOSAttributeRecords(TorritixAMTPlugin dc, Torritix_OOBBIOSConfigs configRec, ICollection<BIOSAttribute> newBIOSAttributes)
      {
         // This is a deferred query, so each later use of prevAttributes runs it against the
         // database again rather than reusing one result.
         var prevAttributes = from r in dc.Torritix_OOBBIOSAttributes where r.Fk_bios_config_id == configRec.Pk_id select r.Attribute_name;

         ICollection<string> newAttributes = new List<string>();

         foreach (var attr in newBIOSAttributes)
         {
            newAttributes.Add(attr.AttributeName);
         }

         var commonAttributes = new HashSet<string>(prevAttributes);
         var attributesToAdd = new HashSet<string>(newAttributes);
         var attributesToProcess = new HashSet<string>(attributesToAdd);
         var attributesToDelete = new HashSet<string>(attributesToAdd);

         // Keeps the names that are both stored and requested. These rows are updated in place
         // instead of being deleted and added again.
         attributesToProcess.IntersectWith(prevAttributes);

         foreach (string attributeName in attributesToProcess)
         {
            Torritix_OOBBIOSAttributes attrRec = this.getBIOSAttributeRecord(dc, configRec.Pk_id, attributeName);
            // Single throws if newBIOSAttributes holds this name more than once. The HashSets
            // collapse duplicates, but this lookup does not.
            attrRec.Attribute_value = newBIOSAttributes.Single(a => a.AttributeName == attributeName).AttributeValue;
         }

         // The symmetric difference leaves the names found in only one of the two sets. For
         // example, stored {A, B} and new {B, C} give {B} to update and {A, C} here: A is stored
         // only, so it is removed, and C is new only, so it is added.
         attributesToDelete.SymmetricExceptWith(commonAttributes);

         foreach (string attributeName in attributesToDelete)
         {
            // A name in the difference that is already stored exists only in the old set, so it is
            // deleted. Any other name exists only in the new set, so it is added.
            if (prevAttributes.Contains(attributeName))
            {
               this.removeBIOSAttributeRecord(dc, configRec.Pk_id, attributeName);
            }
            else
            {
               // Single throws on duplicate attribute names here, just as it does in the update
               // loop.
               BIOSAttribute bAttr = newBIOSAttributes.Single(a => a.AttributeName == attributeName);
               this.addBIOSAttributeRecord(dc, configRec, bAttr);
            }
         }
      }

      /// <summary>
      /// The add client record.
      /// </summary>
      /// <param name="dc">
      /// The dc.
      /// </param>
      /// <param name="taskRec">
      /// The task rec.
      /// </param>
      /// <param name="systemRec">
      /// The system rec.
      /// </param>
      private void addClientRecord(TorritixAMTPlugin dc, Torritix_OOBTasks taskRec, Torritix_OOBSystems systemRec)
      {
         Torritix_OOBClients clientRec = new Torritix_OOBClients();
         // A new client starts with result code 0 and no description or unavailable attributes
         // until a result is written.
         clientRec.Result_code = 0;
         clientRec.Result_description = null;
         clientRec.Result_unavailable_attributes = null;

         // Queues the insert. Adding the row to both parent collections lets LINQ to SQL fill the
         // task and system foreign keys on submit, so neither id has to be set by hand.
         dc.Torritix_OOBClients.InsertOnSubmit(clientRec);
         systemRec.Torritix_OOBClients.Add(clientRec);
         taskRec.Torritix_OOBClients.Add(clientRec);
      }

      /// <summary>
      /// The add client records.
      /// </summary>
      /// <param name="dc">
      /// The dc.
      /// </param>
      /// <param name="taskRec">
      /// The task rec.
      /// </param>
      /// <param name="clients">
      /// The clients.
      /// </param>
      /// <returns>
      /// The System.Boolean.
      /// </returns>
      private bool addClientRecords(TorritixAMTPlugin dc, Torritix_OOBTasks taskRec, IEnumerable<Client> clients)
      {
         bool success = true;

         IEnumerable<string> networkAddresses = clients.Select(c => c.NetworkAddress);
         // Duplicate addresses collapse, so a task gets at most one client row per machine. The
         // HashSet does not keep the input order.
         HashSet<string> removeDuplicates = new HashSet<string>(networkAddresses);
         networkAddresses = removeDuplicates.ToList();

         foreach (string networkAddress in networkAddresses)
         {
            // A system record is looked up by address and created if absent. Nothing is written
            // until the caller submits the context.
            Torritix_OOBSystems systemRec = this.getSystemRecord(dc, networkAddress);

            if (systemRec == null)
            {
               systemRec = this.addSystemRecord(dc, networkAddress);
            }
            else
            {
               systemRec.Network_address = networkAddress;
            }

            // If no system record results, the method reports false but still goes on with the
            // remaining addresses.
            if (systemRec == null)
            {
               success = false;
            }
            else
            {
               this.addClientRecord(dc, taskRec, systemRec);
            }
         }

         return success;
      }

      /// <summary>
      /// The get client record.
      /// </summary>
      /// <param name="dc">
      /// The dc.
      /// </param>
      /// <param name="taskID">
      /// The task id.
      /// </param>
      /// <param name="systemID">
      /// The system id.
      /// </param>
      /// <returns>
      /// The Torritix_OOBClients.
      /// </returns>
      private Torritix_OOBClients getClientRecord(TorritixAMTPlugin dc, int taskID, int systemID)
      {
         // SingleOrDefault returns null when no row matches and throws if more than one client row
         // exists for this task and system.
         var clientRec = dc.Torritix_OOBClients.SingleOrDefault(c => c.Fk_task_id == taskID && c.Fk_system_id == systemID);
         return clientRec;
      }

      /// <summary>
      /// The get client records.
      /// </summary>
      /// <param name="dc">
      /// The dc.
      /// </param>
      /// <param name="taskID">
      /// The task id.
      /// </param>
      /// <returns>
      /// The System.Collections.Generic.IEnumerable`1[T -> Torritix.AMTPlugin.Data.Storage.Torritix_OOBClients].
      /// </returns>
      private IEnumerable<Torritix_OOBClients> getClientRecords(TorritixAMTPlugin dc, int taskID)
      {
         var clientRecs = from client in dc.Torritix_OOBClients where client.Fk_task_id == taskID select client;
         return clientRecs;
      }

      /// <summary>
      /// The remove system record.
      /// </summary>
      /// <param name="dc">
      /// The dc.
      /// </param>
      /// <param name="systemID">
      /// The system id.
      /// </param>
      /// <returns>
      /// The System.Boolean.
      /// </returns>
      private bool removeSystemRecord(TorritixAMTPlugin dc, int systemID)
      {
         bool success = true;

         try
         {
            // DeleteAllOnSubmit only marks the rows. The delete runs on the next SubmitChanges, so
            // errors raised there are not caught here. This catch only covers building and
            // enumerating the query.
            var systemRecs = from s in dc.Torritix_OOBSystems where s.Pk_id == systemID select s;
            dc.Torritix_OOBSystems.DeleteAllOnSubmit(systemRecs);
         }
         catch
         {
            Log.write(LogLevel.ERROR, "STORG-RSR1: Unable to remove system record for ID: {0}", systemID);
            success = false;
         }

         return success;
      }

      /// <summary>
      /// The remove client record.
      /// </summary>
      /// <param name="dc">
      /// The dc.
      /// </param>
      /// <param name="taskID">
      /// The task id.
      /// </param>
      /// <param name="networkAddress">
      /// The network address.
      /// </param>
      /// <returns>
      /// The System.Boolean.
      /// </returns>
      private bool removeClientRecord(TorritixAMTPlugin dc, int taskID, string networkAddress)
      {
         bool success = true;

         try
         {
            // Joins clients to systems so the row can be picked by network address instead of
            // system id. Every matching client row for the task is marked for deletion.
            var clientRecs = from c in dc.Torritix_OOBClients from s in dc.Torritix_OOBSystems where c.Fk_task_id == taskID && c.Fk_system_id == s.Pk_id && s.Network_address == networkAddress select c;
            dc.Torritix_OOBClients.DeleteAllOnSubmit(clientRecs);
         }
         catch
         {
            Log.write(LogLevel.ERROR, "STORG-RCR1: Unable to remove client record for task ID: {0}, network address: {1}", taskID, networkAddress);
            success = false;
         }

         return success;
      }

      /// <summary>
      /// The remove client records.
      /// </summary>
      /// <param name="dc">
      /// The dc.
      /// </param>
      /// <param name="task">
      /// The task.
      /// </param>
      /// <returns>
      /// The System.Boolean.
      /// </returns>
      private bool removeClientRecords(TorritixAMTPlugin dc, Torritix_OOBTasks task)
      {
         // The query runs once for Count and again when the rows are marked for deletion. The
         // method returns true in every case.
         var clientRecs = this.getClientRecords(dc, task.Pk_id);
         if (clientRecs.Count() > 0)
         {
            dc.Torritix_OOBClients.DeleteAllOnSubmit(clientRecs);
         }

         return true;
      }

      /// <summary>
      /// The create task record.
      /// </summary>
      /// <param name="task">
      /// The task.
      /// </param>
      /// <returns>
      /// The Torritix_OOBTasks.
      /// </returns>
      private Torritix_OOBTasks createTaskRecord(Task task)
      {
         Torritix_OOBTasks taskRec = new Torritix_OOBTasks
         {
            Type = (byte)task.TaskType,
            Status = 2,
            Execution_time = 0,
            Description = task.Description,
            Client_name = task.ClientName,
            Scheduled_time = task.ScheduledTime.Value,
            Run_now = (byte)(task.RunNow ? 1 : 0)
         };

         return taskRec;
      }

      /// <summary>
      /// The get task record.
      /// </summary>
      /// <param name="dc">
      /// The dc.
      /// </param>
      /// <param name="taskID">
      /// The task id.
      /// </param>
      /// <returns>
      /// The Torritix_OOBTasks.
      /// </returns>
      public Torritix_OOBTasks getTaskRecord(TorritixAMTPlugin dc, int taskID)
      {
         // Returns null when no task has this id. It throws if the id matches more than one row.
         var taskRec = (from t in dc.Torritix_OOBTasks where t.Pk_id == taskID select t).SingleOrDefault();
         return taskRec;
      }

      /// <summary>
      /// The get client.
      /// </summary>
      /// <param name="dc">
      /// The dc.
      /// </param>
      /// <param name="clientRec">
      /// The client rec.
      /// </param>
      /// <returns>
      /// The Torritix.AMTPlugin.Data.Tasks.Client.
      /// </returns>
      private Client getClient(TorritixAMTPlugin dc, Torritix_OOBClients clientRec)
      {
         Client clientToReturn = null;

         // Returns null when the client's system row no longer exists.
         Torritix_OOBSystems systemRec = this.getSystemRecord(dc, clientRec.Fk_system_id);
         if (systemRec != null)
         {
            clientToReturn = new Client(systemRec.Network_address);
         }

         return clientToReturn;
      }

      /// <summary>
      /// The get clients.
      /// </summary>
      /// <param name="dc">
      /// The dc.
      /// </param>
      /// <param name="taskID">
      /// The task id.
      /// </param>
      /// <returns>
      /// The System.Collections.Generic.ICollection`1[T -> Torritix.AMTPlugin.Data.Tasks.Client].
      /// </returns>
      private ICollection<Client> GetClients(TorritixAMTPlugin dc, int taskID)
      {
         // This is an inner join, so clients whose system row is missing are left out. ToList runs
         // the query now, which lets the result outlive the data context.
         var clientRecs = from client in dc.Torritix_OOBClients from systemRec in dc.Torritix_OOBSystems where client.Fk_task_id == taskID && systemRec.Pk_id == client.Fk_system_id select new Client(systemRec.Network_address, (TaskResultCode)client.Result_code);
         return clientRecs.ToList();
      }

      /// <summary>
      /// The add system record.
      /// </summary>
      /// <param name="dc">
      /// The dc.
      /// </param>
      /// <param name="networkAddress">
      /// The network address.
      /// </param>
      /// <returns>
      /// The Torritix_OOBSystems.
      /// </returns>
      private Torritix_OOBSystems addSystemRecord(TorritixAMTPlugin dc, string networkAddress)
      {
         Torritix_OOBSystems systemRec = new Torritix_OOBSystems();
         systemRec.Network_address = networkAddress;
         // The timestamp is local time, not UTC.
         systemRec.Last_updated = DateTime.Now;
         // Initialized stays 0 until setSystemInfo stores full inventory and sets it to 1.
         systemRec.Initialized = 0;
         systemRec.Service_tag = null;
         systemRec.Asset_tag = null;
         systemRec.Host = null;
         systemRec.Domain = null;
         systemRec.Fw_version = null;
         systemRec.Bios_version = null;
         systemRec.Machine_model = null;
         systemRec.Machine_type = 0;

         // The row is only queued for insert. It receives its Pk_id when the caller submits.
         dc.Torritix_OOBSystems.InsertOnSubmit(systemRec);

         return systemRec;
      }

      /// <summary>
      /// The get system record.
      /// </summary>
      /// <param name="dc">
      /// The dc.
      /// </param>
      /// <param name="systemID">
      /// The system id.
      /// </param>
      /// <returns>
      /// The Torritix_OOBSystems.
      /// </returns>
      private Torritix_OOBSystems getSystemRecord(TorritixAMTPlugin dc, int systemID)
      {
         var systemRec = from s in dc.Torritix_OOBSystems where s.Pk_id == systemID select s;
         // SingleOrDefault gives null when nothing matches and throws if several rows match.
         return systemRec.SingleOrDefault();
      }

      /// <summary>
      /// The get system record.
      /// </summary>
      /// <param name="dc">
      /// The dc.
      /// </param>
      /// <param name="networkAddress">
      /// The network address.
      /// </param>
      /// <returns>
      /// The Torritix_OOBSystems.
      /// </returns>
      private Torritix_OOBSystems getSystemRecord(TorritixAMTPlugin dc, string networkAddress)
      {
         var systemRec = from s in dc.Torritix_OOBSystems where s.Network_address == networkAddress select s;
         // A network address is expected to identify at most one system row. A second match makes
         // SingleOrDefault throw.
         return systemRec.SingleOrDefault();
      }

      /// <summary>
      /// The get system info.
      /// </summary>
      /// <param name="systemRec">
      /// The system rec.
      /// </param>
      /// <returns>
      /// The Torritix.AMTPlugin.Data.Tasks.SystemInfo.
      /// </returns>
      private SystemInfo getSystemInfo(Torritix_OOBSystems systemRec)
      {
         Client client = new Client(systemRec.Network_address);
         SystemInfo systemInfo = new SystemInfo(client);

         systemInfo.LastUpdated = systemRec.Last_updated;
         systemInfo.ServiceTag = systemRec.Service_tag;
         systemInfo.AssetTag = systemRec.Asset_tag;
         systemInfo.HostName = systemRec.Host;
         systemInfo.DomainName = systemRec.Domain;
         systemInfo.FirmwareVersion = systemRec.Fw_version;
         systemInfo.BiosVersion = systemRec.Bios_version;
         systemInfo.MachineModel = systemRec.Machine_model;
         // The stored byte is cast straight to MachineType, with no range check.
         systemInfo.MachineType = (MachineType)systemRec.Machine_type;

         return systemInfo;
      }

      /// <summary>
      /// The set system info.
      /// </summary>
      /// <param name="dc">
      /// The dc.
      /// </param>
      /// <param name="systemInfo">
      /// The system info.
      /// </param>
      /// <returns>
      /// The Torritix_OOBSystems.
      /// </returns>
      private Torritix_OOBSystems setSystemInfo(TorritixAMTPlugin dc, SystemInfo systemInfo)
      {
         Torritix_OOBSystems systemRec = (from s in dc.Torritix_OOBSystems where s.Network_address == systemInfo.NetworkAddress select s).SingleOrDefault();
         if (systemRec == null)
         {
            systemRec = addSystemRecord(dc, systemInfo.NetworkAddress);
         }

         if (systemRec != null)
         {
            systemRec.Last_updated = DateTime.Now;
            systemRec.Initialized = 1;
            systemRec.Service_tag = systemInfo.ServiceTag;
            systemRec.Asset_tag = systemInfo.AssetTag;

            // Host and domain are overwritten only when the new value is non-empty, so a blank
            // report keeps the earlier name. The other fields are replaced even when the new value
            // is null.
            if (!string.IsNullOrEmpty(systemInfo.HostName))
            {
               systemRec.Host = systemInfo.HostName;
            }

            if (!string.IsNullOrEmpty(systemInfo.DomainName))
            {
               systemRec.Domain = systemInfo.DomainName;
            }

            systemRec.Fw_version = systemInfo.FirmwareVersion;
            systemRec.Bios_version = systemInfo.BiosVersion;
            systemRec.Machine_model = systemInfo.MachineModel;
            systemRec.Machine_type = (byte)systemInfo.MachineType;

            // Changes are submitted here rather than by the caller. A failed submit returns null,
            // although the row may still be pending in the context.
            if (!submitChanges(dc))
            {
               systemRec = null;
            }
         }

         return systemRec;
      }

      /// <summary>
      /// The create Intel manageability config record.
      /// </summary>
      /// <param name="task">
      /// The task.
      /// </param>
      /// <returns>
      /// The Torritix.AMTPlugin.Data.Storage.Torritix_OOBIntelManageabilityConfigs.
      /// </returns>
      private Torritix_OOBIntelManageabilityConfigs createIntelManageabilityConfigRecord(ConfigureIntelManageability task)
      {
         Torritix_OOBIntelManageabilityConfigs configRec = new Torritix_OOBIntelManageabilityConfigs();

         // Power package values are truncated to a byte.
         configRec.Desktop_power_pkg = (byte)task.DesktopPowerPackage;
         configRec.Mobile_power_pkg = (byte)task.MobilePowerPackage;

         return configRec;
      }

      /// <summary>
      /// The get Intel manageability config record.
      /// </summary>
      /// <param name="dc">
      /// The dc.
      /// </param>
      /// <param name="taskID">
      /// The task id.
      /// </param>
      /// <returns>
      /// The Torritix.AMTPlugin.Data.Storage.Torritix_OOBIntelManageabilityConfigs.
      /// </returns>
      private Torritix_OOBIntelManageabilityConfigs getIntelManageabilityConfigRecord(TorritixAMTPlugin dc, int taskID)
      {
         // Each task is expected to have at most one Intel manageability config. A second row
         // makes SingleOrDefault throw.
         var configRec = dc.Torritix_OOBIntelManageabilityConfigs.SingleOrDefault(r => r.Fk_task_id == taskID);
         return configRec;
      }

      /// <summary>
      /// The remove Intel manageability config record.
      /// </summary>
      /// <param name="dc">
      /// The dc.
      /// </param>
      /// <param name="taskID">
      /// The task id.
      /// </param>
      private void removeIntelManageabilityConfigRecord(TorritixAMTPlugin dc, int taskID)
      {
         // The lookup returns null when no config exists for the task, and DeleteOnSubmit does not
         // accept null. A config row must therefore exist before this is called.
         var configRec = this.getIntelManageabilityConfigRecord(dc, taskID);
         dc.Torritix_OOBIntelManageabilityConfigs.DeleteOnSubmit(configRec);
      }

      /// <summary>
      /// The remove BIOS password config record.
      /// </summary>
      /// <param name="dc">
      /// The dc.
      /// </param>
      /// <param name="taskID">
      /// The task id.
      /// </param>
      private void removeBiosPasswordConfigRecord(TorritixAMTPlugin dc, int taskID)
      {
         // As above, a password config row must exist for the task.
         var configRec = this.getBIOSConfigPasswordRecord(dc, taskID);
         dc.Torritix_OOBBIOSConfigPasswords.DeleteOnSubmit(configRec);
      }

      /// <summary>
      /// The create boot config record.
      /// </summary>
      /// <param name="task">
      /// The task.
      /// </param>
      /// <returns>
      /// The Torritix.AMTPlugin.Data.Storage.Torritix_OOBBootConfigs.
      /// </returns>
      private Torritix_OOBBootConfigs createBootConfigRecord(ConfigureBoot task)
      {
         Torritix_OOBBootConfigs configRec = new Torritix_OOBBootConfigs();
         configRec.Persistence = (byte)task.Persistence;
         // Boolean settings are stored as bytes 0 and 1.
         configRec.Continue_on_error = (byte)(task.ContinueOnError ? 1 : 0);
         configRec.Reboot = (byte)(task.Reboot ? 1 : 0);

         return configRec;
      }

      /// <summary>
      /// The get boot config record.
      /// </summary>
      /// <param name="dc">
      /// The dc.
      /// </param>
      /// <param name="taskID">
      /// The task id.
      /// </param>
      /// <returns>
      /// The Torritix.AMTPlugin.Data.Storage.Torritix_OOBBootConfigs.
      /// </returns>
      private Torritix_OOBBootConfigs getBootConfigRecord(TorritixAMTPlugin dc, int taskID)
      {
         var configRec = dc.Torritix_OOBBootConfigs.SingleOrDefault(r => r.Fk_task_id == taskID);
         return configRec;
      }

      /// <summary>
      /// The remove boot config record.
      /// </summary>
      /// <param name="dc">
      /// The dc.
      /// </param>
      /// <param name="taskID">
      /// The task id.
      /// </param>
      private void removeBootConfigRecord(TorritixAMTPlugin dc, int taskID)
      {
         // configRec must not be null, because its Pk_id is read on the next line. The device rows
         // are fetched before any delete is queued, and the config and its devices go out on the
         // same submit.
         var configRec = this.getBootConfigRecord(dc, taskID);
         var bootDeviceRecs = this.getBootDeviceRecords(dc, configRec.Pk_id);
         dc.Torritix_OOBBootConfigs.DeleteOnSubmit(configRec);

         if (bootDeviceRecs != null && bootDeviceRecs.Count() > 0)
         {
            dc.Torritix_OOBBootDevices.DeleteAllOnSubmit(bootDeviceRecs);
         }
      }

      /// <summary>
      /// The add boot device record.
      /// </summary>
      /// <param name="dc">
      /// The dc.
      /// </param>
      /// <param name="configRec">
      /// The config rec.
      /// </param>
      /// <param name="bootDevice">
      /// The boot device.
      /// </param>
      /// <param name="bootOrder">
      /// The boot order.
      /// </param>
      private void addBootDeviceRecord(TorritixAMTPlugin dc, Torritix_OOBBootConfigs configRec, BootDevice bootDevice, int bootOrder)
      {
         Torritix_OOBBootDevices deviceRec = new Torritix_OOBBootDevices();
         // Boot order is cast to byte, so 256 would be stored as 0. Order values must stay within
         // 0 to 255.
         deviceRec.Boot_device = (byte)bootDevice;
         deviceRec.Boot_order = (byte)bootOrder;

         dc.Torritix_OOBBootDevices.InsertOnSubmit(deviceRec);
         // Adding the row to the config's collection lets LINQ to SQL set Fk_boot_config_id on
         // submit.
         configRec.Torritix_OOBBootDevices.Add(deviceRec);
      }

      /// <summary>
      /// The remove boot device record.
      /// </summary>
      /// <param name="dc">
      /// The dc.
      /// </param>
      /// <param name="configID">
      /// The config id.
      /// </param>
      /// <param name="bootDevice">
      /// The boot device.
      /// </param>
      /// <returns>
      /// The System.Boolean.
      /// </returns>
      private bool removeBootDeviceRecord(TorritixAMTPlugin dc, int configID, BootDevice bootDevice)
      {
         bool success = true;
         // A device is expected at most once per config. A repeated device makes SingleOrDefault
         // throw.
         var deviceRec = (from r in dc.Torritix_OOBBootDevices where r.Fk_boot_config_id == configID && r.Boot_device == (byte)bootDevice select r).SingleOrDefault();

         if (deviceRec != null)
         {
            dc.Torritix_OOBBootDevices.DeleteOnSubmit(deviceRec);
         }
         else
         {
            // False means nothing was marked for deletion because the device was not in this
            // config.
            success = false;
         }

         return success;
      }
   }
}
