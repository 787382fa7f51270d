using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Management.Automation;

using Torritix.AMTPlugin.Data;
using Torritix.AMTPlugin.Execution.AMTUtils;
using Torritix.AMTPlugin.Execution.Properties;
using Torritix.AMTPlugin.Utils;
using Torritix.AMTPlugin.Utils.Logging;

using Torritix.AMTPlugin.Data.Settings.Connection;
using Torritix.AMTPlugin.Data.Tasks;
using Torritix.AMTPlugin.Data.Reports;
using Torritix.AMTPlugin.Data.Reports.HardwareInventory;

using Intel.Manageability.Cim;
using Intel.Manageability.Cim.Typed;
using Intel.Manageability.Cim.Untyped;
using Intel.Manageability.WSManagement;


namespace Torritix.AMTPlugin.Execution.Executor
{
    /// <summary>
    /// Task execution implementation
    /// </summary>
    internal partial class TaskExecutor : ITaskExecutor
    {
        #region Discovery and Hardware Inventory Methods

        /// <summary>
        /// Retrieve memory information
        /// </summary>
        /// <param name="wsmanClient">an instance of WsManClient</param>
        /// <param name="colMemoryInfo">collection of information pertaining to memory</param>
        /// <returns>true if successful, false otherwise</returns>
        private static bool GetMemoryInfo(IWSManClient wsmanClient, ICollection<MemoryInfo> colMemoryInfo)
        {
            bool startedHere = false;

            // enumerate CIM_Memory first
            Collection<CimBase> colMemory = AssociationTraversalTypedUtils.EnumerateAssociated(wsmanClient,
                AssociationTraversalTypedUtils.DiscoverManagedHost(wsmanClient),
                typeof(CIM_Memory),
                typeof(CIM_SystemDevice));

            // A failed lookup is logged and returns false without touching the collection.
            if (colMemory != null) // if null means failure to 'discover' memory
            {
                // get actual physical memory based on memory
                foreach (CIM_Memory cimMemory in colMemory)
                {
                    Collection<CimBase> colPhysicalMemory = AssociationTraversalTypedUtils.EnumerateAssociated(wsmanClient,
                        cimMemory.Reference,
                        typeof(CIM_PhysicalMemory),
                        typeof(CIM_Realizes));

                    // A null result only skips this memory instance; the others are still
                    // traversed.
                    if (colPhysicalMemory != null) // if null then untypedClient is set to NULL
                    {
                        foreach (CIM_PhysicalMemory cimPhysicalMemory in colPhysicalMemory)
                        {
                            MemoryInfo aMemoryInfo = new MemoryInfo(); // everything is optional

                            if (cimPhysicalMemory.CapacityExist)
                            {
                                // Capacity is in bytes, so two divisions by 1024 give MB;
                                // 8589934592 bytes becomes 8192. A module of 2 PB or more would
                                // overflow the int cast.
                                aMemoryInfo.MemorySize = (int)((long)cimPhysicalMemory.Capacity / 1024L / 1024L);
                            }

                            if (cimPhysicalMemory.SpeedExist)
                            {
                                aMemoryInfo.MemorySpeed = (int)cimPhysicalMemory.Speed;
                            }

              			    if (cimPhysicalMemory.MemoryTypeExist)
			                {
				                // The raw CIM value is wrapped in the enum even when no named
				                // member matches it.
				                aMemoryInfo.memoryType = (MemoryInfo.MemoryType)Enum.ToObject(typeof(MemoryInfo.MemoryType), cimPhysicalMemory.MemoryType);
			                }

                            // done retrieving all we can
                            colMemoryInfo.Add(aMemoryInfo);
                            // This is true once any DIMM is added, even if other memory entries
                            // failed.
                            startedHere = true;
                        }
                    }
                    else
                    {
                        Log.write(LogLevel.ERROR, "EXECUT-GMI1: Unable to access CIM_PhysicalMemory for host: " +
                            wsmanClient.Connection.Host);
                    }
                }
            }
            else
            {
                Log.write(LogLevel.ERROR, "EXECUT-GMI2: Unable to access CIM_Memory for host: " +
                    wsmanClient.Connection.Host);
            }

            return startedHere;
        }

        /// <summary>
        /// Retrieve network queue information
        /// </summary>
        /// <param name="wsmanClient">an instance of WsManClient</param>
        /// <param name="colNetworkDeviceInfo">collection of information pertaining to network queues</param>
        private static void GetNetworkDeviceInfo(IWSManClient wsmanClient, ICollection<NetworkDeviceInfo> colNetworkDeviceInfo, TaskResults taskResults)
        {
            string respStatus = string.Empty;
            CimReference amtSystemInContext = AssociationTraversalTypedUtils.DiscoverIntelAMT(wsmanClient, out respStatus);
            if (amtSystemInContext != null)
            {
                Collection<CimBase> colSystemDevice = AssociationTraversalTypedUtils.EnumerateAssociated(wsmanClient,
                    amtSystemInContext,
                    typeof(CIM_EthernetPort),
                    typeof(CIM_SystemDevice));

                if (colSystemDevice != null && colSystemDevice.Count > 0)
                {
                    foreach (CIM_EthernetPort cimEthernetPort in colSystemDevice)
                    {
                        // get ip address and macaddress from adjacent AMT_EthernetPortSettings instance
                        Collection<CimBase> colEthernetPortSettings = AssociationTraversalTypedUtils.EnumerateAssociated(wsmanClient,
                            cimEthernetPort.Reference,
                            typeof(AMT_EthernetPortSettings),
                            typeof(CIM_ElementSettingData));

                        if (colEthernetPortSettings != null && colEthernetPortSettings.Count > 0) // port maybe unused
                        {
                            // Only the first settings instance of each port is read.
                            AMT_EthernetPortSettings amtEthernetPortSettings = (AMT_EthernetPortSettings)colEthernetPortSettings[0];

                            // everything is optional and accounted for
                            NetworkDeviceInfo temp = new NetworkDeviceInfo();

                            // DeviceID is copied without an existence check.
                            temp.DeviceID = cimEthernetPort.DeviceID;

                            if (cimEthernetPort.LinkTechnologyExist)
                            {
                                temp.LinkTechnology = (int)cimEthernetPort.LinkTechnology;
                            }

                            if (cimEthernetPort.MaxSpeedExist)
                            {
                                // MaxSpeed is in bits per second, so dividing by 1000000 gives
                                // Mbps; 1000000000 becomes 1000.
                                temp.MaxSpeed = (int)(cimEthernetPort.MaxSpeed / 1000000UL);
                            }

                            if (amtEthernetPortSettings.MACAddressExist)
                            {
                                // Values are trimmed. A missing value is stored as an empty
                                // string, never null.
                                temp.MacAddress = amtEthernetPortSettings.MACAddress.Trim();
                            }
                            else
                            {
                                temp.MacAddress = string.Empty;
                            }

                            if (amtEthernetPortSettings.IPAddressExist)
                            {
                                temp.IpAddress = amtEthernetPortSettings.IPAddress.Trim();
                            }
                            else
                            {
                                temp.IpAddress = string.Empty;
                            }

                            colNetworkDeviceInfo.Add(temp);
                        }
                        else
                        {
                            Log.write(LogLevel.WARNING, "EXECUT-GND1: Unable to access AMT_EthernetPortSettings for port ID: " +
                                cimEthernetPort.DeviceID);
                        }
                    }
                }
                else
                {
                    Log.write(LogLevel.WARNING, "EXECUT-GND2: Unable to access CIM_EthernetPort for host: " +
                        wsmanClient.Connection.Host);
                }

                // An empty result fails the task even if discovery worked. Entries already in the
                // collection before the call count toward this check.
                if (colNetworkDeviceInfo.Count == 0)
                {
                    taskResults.ResultCode = TaskResultCode.UNSUCCESSFUL;
                    taskResults.ResultDescription = ResultDescription.Default.NO_NETWORK_INFO;
                }
            }
            else
            {
                // The AMT system could not be discovered, so this is reported as a lost
                // connection, not as missing network data.
                taskResults.ResultCode = TaskResultCode.NOT_FOUND_ON_NETWORK;
                taskResults.ResultDescription = ResultDescription.Default.LOST_CONNECTION;
            }
        }

        /// <summary>
        /// Retrieve processor information
        /// </summary>
        /// <param name="wsmanClient">an instance of WsManClient</param>
        /// <param name="colProcessorInfo">collection of information pertaining to processor</param>
        /// <returns>true if successful, false otherwise</returns>
        private static bool GetProcessorInfo(IWSManClient wsmanClient, ICollection<ProcessorInfo> colProcessorInfo)
        {
            bool startedHere = false;

            Collection<CimBase> colProcessor = AssociationTraversalTypedUtils.EnumerateAssociated(wsmanClient,
                AssociationTraversalTypedUtils.DiscoverManagedHost(wsmanClient),
                typeof(CIM_Processor),
                typeof(CIM_SystemDevice));

            // An empty list is treated the same as a failed lookup.
            if (colProcessor != null && colProcessor.Count > 0) // if null or count == 0 then untypedClient is set to NULL due to failure
            {
                // traverse
                foreach (CIM_Processor cimProcessor in colProcessor)
                {
                    ProcessorInfo temp = new ProcessorInfo(); // all fields are optional

                    // the first non-zero one seems to be a reliable indicator
                    if (cimProcessor.CurrentClockSpeedExist && cimProcessor.CurrentClockSpeed != 0)
                    {
                        temp.ProcessorSpeed = (int)cimProcessor.CurrentClockSpeed;
                    }
                    else if (cimProcessor.MaxClockSpeedExist)
                    {
                        temp.ProcessorSpeed = (int)cimProcessor.MaxClockSpeed;
                    }

                    // Families missing from ProcessorTypeDictionary are reported as Other, so
                    // ProcessorType always holds a known key.
                    if (cimProcessor.FamilyExist &&
                        ProcessorInfo.ProcessorTypeDictionary.ContainsKey((int)cimProcessor.Family))
                    {
                        temp.ProcessorType = (int)cimProcessor.Family;
                    }
                    else
                    {
                        temp.ProcessorType = (int)ProcessorInfo.enProcessorType.Other;
                    }

                    colProcessorInfo.Add(temp);
                    // The result is true once any processor is added.
                    startedHere = true;
                }
            }
            else
            {
                Log.write(LogLevel.ERROR, "EXECUT-GPI1: Unable to access CIM_Processor for host: " +
                    wsmanClient.Connection.Host);
            }

            return startedHere;
        }

        #endregion

        #region Task Execution Methods

        /// <summary>
        /// Configure boot order for a system.
        /// </summary>
        /// <param name="connection">the remote host in context</param>
        /// <param name="systemInfo">an object representing the system in context</param>
        /// <param name="configuration">specification for boot configuration</param>
        /// <returns>the results of the execution</returns>
        public TaskResults ConfigureBoot(Connection connection,
            SystemInfo systemInfo,
            ConfigureBoot configuration)
        {
            Log.write(LogLevel.WARNING, "EXECUT-CFT1: Entering with connection: " + connection +
                Log.STR_DELIM + "systemInfo: " + systemInfo + Log.STR_DELIM + "configuration: " + configuration);

            TaskResults taskResults = new TaskResults(connection.NetworkAddress, TaskResultCode.SUCCESS);

            // create client for device communication
            IWSManClient wsmanClient = GetWsManClient(connection);
            // A null client means the device could not be reached, and no boot setting is touched.
            if (wsmanClient != null)
            {
                // Check if the system supports the Boot Configuration feature.
                // If not, the task fails.
                if (IsBootConfigurationSupported(wsmanClient, systemInfo) == true)
                {
                    // Check if system has enough information to perform the boot configuration tasks.
                    ICollection<BIOSAttribute> biosSettings = EnumerateBIOSAttributes(connection, taskResults);

                    // A null result leaves taskResults as EnumerateBIOSAttributes set it, since
                    // that method is given taskResults.
                    if (biosSettings != null)
                    {
                        // Without the trust relationship reported by the BIOS attributes, the
                        // result is reported as missing provisioning.
                        if (DoesTrustRelationshipExist(biosSettings) == true)
                        {
                            // The setting IDs differ between tasks: boot order uses
                            // ID_BOOT_CONFIG_SETTING_1 and the IPS classes. The cached setting and
                            // data are reset here so earlier lookups are not reused.
                            InitConfigureBoot(systemInfo, ID_BOOT_CONFIG_SETTING_1);

                            // get boot sources
                            Collection<CimObjectReferencePair> bootSourceSettings = GetBootSourceSettings(wsmanClient);
                            if (bootSourceSettings != null && bootSourceSettings.Count > 0)
                            {
                                bool isOrderIdentified = false;
                                List<CimObjectReferencePair> bootSources = OrderBootSourceSettings(wsmanClient,
                                   bootSourceSettings, configuration, ref isOrderIdentified);

                                // Returning early leaves the device's boot order untouched when
                                // any source could not be identified. This path skips the exit
                                // log.
                                if (!isOrderIdentified)
                                {
                                    Log.write(LogLevel.WARNING, "EXECUT-CFT2:Unidentifiable Boot Source.Boot Order will not be changed.Exiting..:");
                                    taskResults.ResultCode = TaskResultCode.UNSUCCESSFUL;
                                    taskResults.ResultDescription = ResultDescription.Default.SET_BOOTORDER_ERROR + " - " + ResultDescription.Default.UNIDENTIFIED_BOOT_SOURCE;
                                    return taskResults;
                                }

                                // if order was changed, use the new order
                                CimReference[] bootSourceSettingsRefs = GetBootSourceSettingRefs(bootSources);

                                if (SetBootSources(wsmanClient, bootSourceSettingsRefs ) == true)
                                {
                                    // ONE_TIME maps to enabled state 1 and anything else maps to
                                    // 0, so the boot order only applies to the next boot when
                                    // ONE_TIME is chosen.
                                    int enabledState = (configuration.Persistence == Persistence.ONE_TIME) ? 1 : 0;
                                    if (EnableBootConfiguration(wsmanClient, enabledState))
                                    {
                                        // reboot
                                        if (configuration.Reboot)
                                        {
                                            GracefulReboot(wsmanClient, connection, taskResults);
                                        }
                                    }
                                    else
                                    {
                                        taskResults.ResultCode = TaskResultCode.UNSUCCESSFUL;
                                        taskResults.ResultDescription = ResultDescription.Default.ENABLE_BOOTCONFIG_ERROR;
                                    }
                                }
                                else
                                {
                                    taskResults.ResultCode = TaskResultCode.UNSUCCESSFUL;
                                    taskResults.ResultDescription = ResultDescription.Default.SET_BOOTORDER_ERROR;
                                }
                            }
                            else
                            {
                                taskResults.ResultCode = TaskResultCode.UNSUCCESSFUL;
                                taskResults.ResultDescription = ResultDescription.Default.NO_BOOT_SOURCES;
                            }
                        }
                        else
                        {
                            taskResults.ResultCode = TaskResultCode.MISSING_AMT_PROVISIONING;
                            taskResults.ResultDescription = ResultDescription.Default.UNSUCCESSFUL_BIOS_PASSWORD_SET;
                        }
                    }
                }
                else
                {
                    taskResults.ResultCode = TaskResultCode.UNSUPPORTED;
                    taskResults.ResultDescription = ResultDescription.Default.BOOT_CONFIGURATION_UNSUPPORTED;
                }
            }
            else   // wsmanClient == null
            {
                taskResults.ResultCode = TaskResultCode.NOT_FOUND_ON_NETWORK;
                taskResults.ResultDescription = ResultDescription.Default.CLIENT_UNAVAILABLE;
            }

            Log.write(LogLevel.WARNING, "EXECUT-CFT3: Exiting with taskResults : " + taskResults);
            return taskResults;
        }

        /// <summary>
        /// Configure reboot option for a system.
        /// </summary>
        /// <param name="connection">the remote host in context</param>
        /// <param name="systemInfo">an object representing the system in context</param>
        /// <param name="rebootOption">type of boot option</param>
        /// <returns>the results of the execution</returns>
        public TaskResults ConfigureRebootOption(IWSManClient wsmanClient, Connection connection,
            SystemInfo systemInfo, RebootOption rebootOption)
        {
            Log.write(LogLevel.WARNING, "EXECUT-CFN1: Entering with connection: " + connection +
                Log.STR_DELIM + "systemInfo: " + systemInfo + Log.STR_DELIM + "rebootOption: " + rebootOption);

            TaskResults taskResults = new TaskResults(connection.NetworkAddress, TaskResultCode.SUCCESS);
            // The reboot check below also covers any other option value; it then runs with the
            // initial SUCCESS result without any boot change.
            if (rebootOption == RebootOption.RebootToBIOS)
            {
                taskResults = BootToBIOS(wsmanClient, connection, systemInfo);
            }
            else if(rebootOption == RebootOption.RebootToDiagnostics)
            {
                taskResults = BootToDiagnostics(wsmanClient, connection, systemInfo);
            }

            // Perform a 'graceful' reboot only if TaskResultCode is SUCCESS and RebootOption is not NoReboot
            if (taskResults.ResultCode == TaskResultCode.SUCCESS && rebootOption != RebootOption.NoReboot)
            {
                GracefulReboot(wsmanClient, connection, taskResults);
            }

            Log.write(LogLevel.WARNING, "EXECUT-CFN2: Exiting with taskResults : " + taskResults);
            return taskResults;
        }

        /// <summary>
        /// Checks whether boot configuration option is supported on the system.
        /// Uses firmware version and management type as parameters to check whether the system 
        /// supports the feature.
        /// 
        /// Note: Boot Configuration is supported only on AMT systems.
        /// </summary>
        /// <param name="wsmanClient">client to manageability instance of device</param>
        /// <param name="systemInfo">an object representing the system in context</param>
        /// <returns>true if Boot Cofiguration is supported, false otherwise</returns>
        private bool IsBootConfigurationSupported(IWSManClient wsmanClient, SystemInfo systemInfo)
        {
            // this assumues systemInfo is the result of a discover; otherwise you can get NPE
            Version version;
            // If the firmware version parses as a Version it is compared numerically, so "11.8"
            // counts as at least 7.0. Only an unparsable string falls back to an ordinal string
            // compare, where "11" would sort below "7.0".
            bool isVersionSupported = (systemInfo.FirmwareVersion != null) &&
                (Version.TryParse(systemInfo.FirmwareVersion, out version) ?
                    version >= new Version(7, 0) :
                    systemInfo.FirmwareVersion.CompareTo("7.0") >= 0);
            // Both the version check and the management type must pass. GetManagementType is only
            // called when the version check already passed.
            return isVersionSupported
                    && (GetManagementType(wsmanClient) == ManagementType.AMT);
        }

        /// <summary>
        /// Configure next boot to BIOS setup for a system.
        /// </summary>
        /// <param name="wsmanClient">an instance of WSmanClient</param>
        /// <param name="connection">the remote host in context</param>
        /// <param name="systemInfo">an object representing the system in context</param>
        /// <returns>the results of the execution</returns>
        public TaskResults BootToBIOS(IWSManClient wsmanClient, Connection connection, SystemInfo systemInfo)
        {
            Log.write(LogLevel.WARNING, "EXECUT-BTB1: Entering ...");
            TaskResults taskResults = new TaskResults(connection.NetworkAddress, TaskResultCode.SUCCESS);
            // ID_BOOT_CONFIG_SETTING_0 selects the AMT/CIM classes and clears any cached setting
            // and data from an earlier task.
            InitConfigureBoot(systemInfo, ID_BOOT_CONFIG_SETTING_0);

            // Checking if bootSettingData is registered on AMT
            if (GetBootSettingData(wsmanClient).cimObject != null)
            {
                // WS-Management expects lowercase boolean text, so "True" is sent as "true".
                SetBootSettingDataProperty(wsmanClient, BOOTSETTING_BIOSSETUP, bool.TrueString.ToLower());
            }

            // The boot configuration is enabled with state 1 even if the property could not be
            // set, because the return value of that call is ignored.
            if (!EnableBootConfiguration(wsmanClient, 1))
            {
                taskResults.ResultCode = TaskResultCode.UNSUCCESSFUL;
                taskResults.ResultDescription = ResultDescription.Default.ENABLE_BOOTCONFIG_ERROR;
            }
            Log.write(LogLevel.WARNING, "EXECUT-BTB2: Exiting ");
            return taskResults;
        }

        /// <summary>
        /// Configure next boot to ePSA Diagnostics for a system.
        /// </summary>
        /// <param name="wsmanClient">an instance of WSmanClient</param>
        /// <param name="connection">the remote host in context</param>
        /// <param name="systemInfo">an object representing the system in context</param>
        /// <returns>the results of the execution</returns>
        public TaskResults BootToDiagnostics(IWSManClient wsmanClient, Connection connection, SystemInfo systemInfo)
        {
            Log.write(LogLevel.WARNING, "EXECUT-BTD1: Entering ...");
            TaskResults taskResults = new TaskResults(connection.NetworkAddress, TaskResultCode.SUCCESS);
            InitConfigureBoot(systemInfo, ID_BOOT_CONFIG_SETTING_0);

            // BIOS setup, pause and reflash are cleared first so that only the diagnostic source
            // takes effect on the next boot. Any failure is only logged.
            DeactivateBIOSOptions(wsmanClient);

            // getting diagnostic boot option from AMT
            CimObjectReferencePair bootSourceSettingDiag = GetBootSourceSetting(wsmanClient, 
                BOOT_DIAGNOSTIC);

            // If no diagnostic source is found, the result stays SUCCESS, so ConfigureRebootOption
            // still reboots.
            if (bootSourceSettingDiag.cimObject != null)
            {
                // A one-element array makes diagnostics the only boot source.
                CimReference[] bootSettingRef = new CimReference[1];
                bootSettingRef[0] = bootSourceSettingDiag.cimReference;

                if (SetBootSources(wsmanClient, bootSettingRef) == true)
                {
                    if (!EnableBootConfiguration(wsmanClient, 1))
                    {
                        taskResults.ResultCode = TaskResultCode.UNSUCCESSFUL;
                        taskResults.ResultDescription = ResultDescription.Default.ENABLE_BOOTCONFIG_ERROR;
                    }
                }
                else
                {
                    taskResults.ResultCode = TaskResultCode.UNSUCCESSFUL;
                    taskResults.ResultDescription = ResultDescription.Default.SET_BOOTORDER_ERROR;
                }
            }
            Log.write(LogLevel.WARNING, "EXECUT-BTD2: Exiting ");
            return taskResults;
        }

        /// <summary>
        /// Retrieves BootConfigSetting,BootSettingData 
        /// and instantiates Boot Order along with firmware version
        /// </summary>
        /// <param name="systemInfo">an object representing the system in context</param>
        /// <param name="bootConfigInstanceID">instance id to get boot config setting</param>
        private void InitConfigureBoot(SystemInfo systemInfo, string bootConfigInstanceID)
        {
            // The firmware version is stored for later boot configuration steps, and the cached
            // lookups are reset so the new instance ID takes effect.
            firmwareVersion = systemInfo.FirmwareVersion;
            InitBootConfigInstanceID(bootConfigInstanceID);
            InitBootConfigSetting();
            InitBootSettingData();
        }

        /// <summary>
        /// Instantiates the boot config instance id
        /// </summary>
        /// <param name="instanceID">instance id to get boot config setting</param>
        private void InitBootConfigInstanceID(string instanceID)
        {
            bootConfigInstanceID = instanceID;
        }

        /// <summary>
        /// Instantiates empty boot config setting
        /// </summary>
        private void InitBootConfigSetting()
        {
            bootConfigSetting = new CimObjectReferencePair(null, null);
        }
        
        /// <summary>
        /// Instantiates empty boot setting data
        /// </summary>
        private void InitBootSettingData()
        {
            bootSettingData = new CimObjectReferencePair(null, null);
        } 
 
        /// <summary>
        /// Deactivates all user selectable boot settings and 
        /// keeps only our selective boot option enabled for the system
        /// User Selectable Boot settings =BIOSSetup,BIOSPause.ReflashBIOS
        /// </summary>
        /// <param name="wsmanClient">an instance of WSmanClient</param>
        /// <returns>the results of the operation</returns>
        private bool DeactivateBIOSOptions(IWSManClient wsmanClient)
        {
            bool defaultSucess = true;
            CimObjectReferencePair bootSettingData = GetBootSettingData(wsmanClient);

            try
            {
                CimObject.CimKeys bootSettingDataKeys = new CimObject.CimKeys();
                // A null cimObject, when no setting data was found, throws here and the catch
                // turns it into a false result.
                string instanceID = bootSettingData.cimObject.GetField(KEY_INSTANCE_ID)[0].ToString();
                Key key1 = new Key(KEY_INSTANCE_ID, instanceID);
                bootSettingDataKeys.cimKeys.Add(key1);

                bootSettingData.cimObject.SetOrAddField(BOOTSETTING_BIOSSETUP, bool.FalseString.ToLower());
                bootSettingData.cimObject.SetOrAddField(BOOTSETTING_BIOSPAUSE, bool.FalseString.ToLower());
                bootSettingData.cimObject.SetOrAddField(BOOTSETTING_REFLASHBIOS, bool.FalseString.ToLower());
                // Put sends all three changed fields in one request keyed by InstanceID.
                bootSettingData.cimObject.Put(bootSettingDataKeys);
            }
            catch (Exception exception)
            {
                defaultSucess = false;
                Log.write(LogLevel.ERROR, exception, "EXECUT-DBO1: ");
            }

            return defaultSucess;
        }

        /// <summary>
        /// Locate boot setting instance.
        /// </summary>
        /// <param name="wsmanClient">an instance of WSmanClient</param>
        /// <returns>the results of the operation</returns>
        private CimObjectReferencePair GetBootSettingData(IWSManClient wsmanClient)
        {
            // The result is cached in the field until InitBootSettingData resets it.
            // InitConfigureBoot must run first, or a lookup made under the other boot config
            // instance ID is reused.
            if (null == this.bootSettingData.cimObject)
            {
                CimObjectReferencePair bootSetting = GetBootConfigSetting(wsmanClient);

                // there is one and only one so untypedclient will be null if zero are found
                Collection<CimObjectReferencePair> settingDatas = null;
                try
                {
                    settingDatas = AssociationTraversalUntypedUtils.EnumerateAssociated(wsmanClient,
                               bootSetting.cimReference,
                               bootConfigInstanceID == ID_BOOT_CONFIG_SETTING_0 ?
                                    "AMT_BootSettingData" : "IPS_BootSettingData",
                               "CIM_ConcreteComponent");
                }
                catch (Exception exception)
                {
                    Log.write(LogLevel.WARNING, exception, "EXECUT-GBS1: ");
                }

                if (settingDatas != null && settingDatas.Count > 0)
                {
                    // Only the first associated instance is used. When nothing is found the field
                    // stays as an empty pair, so callers must test cimObject for null.
                    this.bootSettingData = settingDatas[0];
                }
                else
                {
                    Log.write(LogLevel.ERROR, "EXECUT-GBS2: Unable to access boot setting data for host: " +
                               wsmanClient.Connection.Host);
                }
            }

            return this.bootSettingData;
        }

        /// <summary>
        ///  Update boot setting data's property.
        /// </summary>
        /// <param name="wsmanClient">an instance of WSmanClient</param>
        /// <param name="propertyName">the property name of boot setting data</param>
        /// <param name="propertyValue">the property value of boot setting data</param>
        /// <returns>the results of the operation</returns>
        private bool SetBootSettingDataProperty(IWSManClient wsmanClient,
            string propertyName, string propertyValue)
        {
            try
            {
                CimObject.CimKeys bootSettingDataKeys = new CimObject.CimKeys();
                // This uses the cached field and not GetBootSettingData, so a prior lookup must
                // have filled it. Otherwise the null reference is caught and false is returned.
                string instanceID = bootSettingData.cimObject.GetField(KEY_INSTANCE_ID)[0].ToString();
                Key key1 = new Key(KEY_INSTANCE_ID, instanceID);
                bootSettingDataKeys.cimKeys.Add(key1);

                // SetOrAddField adds the property when the instance does not carry it yet.
                bootSettingData.cimObject.SetOrAddField(propertyName, propertyValue);
                bootSettingData.cimObject.Put(bootSettingDataKeys);

            }
            catch (Exception exception)
            {
                Log.write(LogLevel.WARNING,
                    "EXECUT-SBD1: Unable to set boot setting data property: {0} to {1}", propertyName, propertyValue);
                Log.write(LogLevel.ERROR, exception, "");
                return false;
            }

            return true;
        }

        /// <summary>
        /// Retrieve affected boot configuration setting instance.
        /// </summary>
        /// <param name="wsmanClient">an instance of WSmanClient</param>
        /// <returns>the results of the operation</returns>
        private CimObjectReferencePair GetBootConfigSetting(IWSManClient wsmanClient)
        {
            // This is cached like bootSettingData, so it is only re-read after
            // InitBootConfigSetting clears it.
            if (null == this.bootConfigSetting.cimObject)
            {
                CimReference managedHost = AssociationTraversalUntypedUtils.DiscoverManagedHost(wsmanClient);

                if (null != managedHost)
                {
                    // get and validate boot config setting
                    Collection<CimObjectReferencePair> bootConfigSettings = null;
                    List<KeyValuePair<string, string>> bootConfigKeys = new List<KeyValuePair<string, string>>();
                    // The association is filtered on InstanceID, so only the configuration setting
                    // chosen by InitBootConfigInstanceID is returned.
                    bootConfigKeys.Add(new KeyValuePair<string, string>(KEY_INSTANCE_ID, bootConfigInstanceID));
                    try
                    {
                        bootConfigSettings = AssociationTraversalUntypedUtils.EnumerateAssociated(wsmanClient,
                                managedHost,
                                bootConfigInstanceID == ID_BOOT_CONFIG_SETTING_0 ?
                                    "CIM_BootConfigSetting" : "IPS_BootConfigSetting", "CIM_ElementSettingData",
                                    bootConfigKeys);
                    }
                    catch (Exception exception)
                    {
                        Log.write(LogLevel.WARNING, exception, "EXECUT-GBT1: ");
                    }

                    if (bootConfigSettings != null && bootConfigSettings.Count > 0)
                    {
                        this.bootConfigSetting = bootConfigSettings[0];
                    }
                    else
                    {
                        Log.write(LogLevel.WARNING, "EXECUT-GBT2: Unable to access boot configuration setting instance for host: " +
                              wsmanClient.Connection.Host);
                    }
                }
                else
                {
                    Log.write(LogLevel.ERROR, "EXECUT-GBT3: Unable to access managed host instance for: " +
                              wsmanClient.Connection.Host);
                }
            }

            return this.bootConfigSetting;
        }

        /// <summary>
        /// Retrieve boot source setting instances.
        /// </summary>
        /// <param name="wsmanClient">an instance of WSmanClient</param>
        /// <param name="instanceID">instance to get boot source</param>
        /// <returns>the results of the operation</returns>
        private CimObjectReferencePair GetBootSourceSetting(IWSManClient wsmanClient, string instanceID)
        {
            CimObjectReferencePair cimObjectReferencePair = new CimObjectReferencePair(null, null);
            CimObjectReferencePair managedHost = GetBootConfigSetting(wsmanClient);
            // If the boot config setting could not be found, the returned pair stays empty with a
            // null cimObject, and BootToDiagnostics then skips setting the source.
            if (null != managedHost.cimReference)
            {
                Collection<CimObjectReferencePair> sources = null;
                List<KeyValuePair<string, string>> bootKeys = new List<KeyValuePair<string, string>>();
                bootKeys.Add(new KeyValuePair<string, string>(KEY_INSTANCE_ID, instanceID));
                try
                {
                    sources = AssociationTraversalUntypedUtils.EnumerateAssociated(wsmanClient,
                        managedHost.cimReference,
                        bootConfigInstanceID == ID_BOOT_CONFIG_SETTING_0 ?
                        "CIM_BootSourceSetting" : "IPS_BootSourceSetting",
                         "CIM_OrderedComponent", bootKeys);
                }
                catch (Exception exception)
                {
                    Log.write(LogLevel.WARNING, exception, "EXECUT-GSU1: ");
                }

                if (sources != null && sources.Count > 0)
                {
                    cimObjectReferencePair = sources[0];
                }
                else
                {
                    Log.write(LogLevel.ERROR, "EXECUT-GSU2: Unable to access boot source setting instance {0} for host: {1}", 
                        instanceID, wsmanClient.Connection.Host);
                }
            }
            return cimObjectReferencePair;
        }

        /// <summary>
        /// Retrieve boot source setting instances.
        /// </summary>
        /// <param name="wsmanClient">an instance of WSmanClient</param>
        /// <returns>the results of the operation</returns>
        private Collection<CimObjectReferencePair> GetBootSourceSettings(IWSManClient wsmanClient)
        {
            Collection<CimObjectReferencePair> cimObjectReferenceResults = new Collection<CimObjectReferencePair>();
            CimObjectReferencePair managedHost = GetBootConfigSetting(wsmanClient);
            if (null != managedHost.cimReference)
            {
                // there will be instances then display else report to the user the error description
                Collection<CimObjectReferencePair> sources = null;
                try
                {
                    sources = AssociationTraversalUntypedUtils.EnumerateAssociated(wsmanClient,
                            managedHost.cimReference,
                            bootConfigInstanceID == ID_BOOT_CONFIG_SETTING_0 ?
                            "CIM_BootSourceSetting" : "IPS_BootSourceSetting",
                            "CIM_OrderedComponent");
                }
                catch (Exception exception)
                {
                    Log.write(LogLevel.WARNING, exception, "EXECUT-GSV1: ");
                }

                if (sources != null && sources.Count > 0)
                {
                    foreach (CimObjectReferencePair source in sources)
                    {
                        cimObjectReferenceResults.Add(source);
                    }
                    // retaining original boot order
                    orderedComponents = AssociationTraversalUntypedUtils.EnumerateAssociations(wsmanClient,
                       managedHost.cimReference,
                       "CIM_OrderedComponent");
                }
                else
                {
                    Log.write(LogLevel.ERROR, "EXECUT-GSV2: Unable to access boot source setting instances for host: " +
                              wsmanClient.Connection.Host);
                }
            }
            // On failure this returns an empty collection, never null. ConfigureBoot treats a
            // count of zero as NO_BOOT_SOURCES.
            return cimObjectReferenceResults;
        }

        /// <summary>
        /// Get boot source for which boot order need to be changed.
        /// </summary>
        /// <param name="bootSourceSettings">boot source settings sent from device</param>
        /// <returns>boot source setting reference</returns>
        private CimReference[] GetBootSourceSettingRefs(List<CimObjectReferencePair> bootSourceSettings)
        {
            // The array keeps the list order, and that order is the boot order sent to
            // SetBootSources.
            CimReference[] bootSourceSettingsRefs = new CimReference[bootSourceSettings.Count];
            for (int i = 0; i < bootSourceSettings.Count; i++)
            {
                bootSourceSettingsRefs[i] = bootSourceSettings[i].cimReference;
            }

            return bootSourceSettingsRefs;
        }
        #endregion
    }
}
