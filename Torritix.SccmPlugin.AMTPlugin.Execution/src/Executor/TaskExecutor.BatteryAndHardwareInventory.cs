/*
 * Collects hardware and battery data from an Intel AMT client over WS-Management and fills report
 * collections supplied by the caller. Battery data comes from a PowerShell script that enumerates
 * CIM_Battery, and each returned property bag is mapped into a BatteryInfo. Hardware inventory
 * opens one WS-Man client and checks system information first. It then walks CIM associations from
 * the managed host for media devices, memory and processors, and from the Intel AMT element for
 * Ethernet ports. The inventory helpers append to caller-owned collections and report success by a
 * boolean, except the network step, which writes into the shared TaskResults.
 */
using System;
using System.Collections.Generic;
using System.Management.Automation;

using Intel.Manageability.Cim;
using Intel.Manageability.Cim.Typed;
using Intel.Manageability.WSManagement;

using Torritix.SccmPlugin.AMTPlugin.Data;
using Torritix.SccmPlugin.AMTPlugin.Data.Tasks;
using Torritix.SccmPlugin.AMTPlugin.Utils;
using Torritix.SccmPlugin.AMTPlugin.Utils.Logging;
using Torritix.SccmPlugin.AMTPlugin.Utils.PowerShell;
using Torritix.SccmPlugin.AMTPlugin.Data.Reports;
using Torritix.SccmPlugin.AMTPlugin.Data.Reports.HardwareInventory;
using Torritix.SccmPlugin.AMTPlugin.Data.Reports.BatteryHealth;
using AMTUtils = Torritix.SccmPlugin.AMTPlugin.Execution.AMTUtils;


namespace Torritix.SccmPlugin.AMTPlugin.Execution.Executor
{
    /// <summary>
    /// Task executor class. Handles the main execution scheme including
    /// client communication, connection handling, and logging.
    /// </summary>
    partial class TaskExecutor : ITaskExecutor
    {
        /// <summary>
        /// Runs the battery enumeration script with the connection's address, credentials and
        /// transport flags, and turns each returned CIM_Battery instance into a BatteryInfo
        /// appended to colBatteryInfo. Returns false only when the script yields null or no
        /// objects. Any nonempty result returns true, because each field is set only when its key
        /// is present and otherwise keeps the BatteryInfo default.
        /// </summary>
        private static bool GetBatteryInfo(Data.Settings.Connection.Connection connection,
                                           ICollection<BatteryInfo> colBatteryInfo)
        {
            // Starts true and is cleared only in the empty-result branch below.
            bool bBatteryFound = true;
            // The order of these values is a contract with the script, which reads them as
            // $args[0] through $args[4]; reordering them would break the address, credential and
            // flag mapping.
            ICollection<Object> args = new List<Object>();
            args.Add(connection.NetworkAddress);
            args.Add(connection.Username);
            args.Add(connection.Password);
            args.Add(connection.Tls);
            args.Add(connection.Kerberos);

            // The script builds a PSCredential from the plain-text password and picks Kerberos or
            // digest authentication. It uses https on port 16993 when TLS is set, or http on port
            // 16992 otherwise. The SPN port session option is added only for Kerberos. Wrapping
            // Get-WSManInstance in @() makes a single battery come back as a one-element array
            // rather than a bare object.
            String script =
@"
        $address = $args[0]
        $username = $args[1]
        $password = convertto-securestring -String $args[2] -AsPlainText -Force
        $credential = new-object -typename System.Management.Automation.PSCredential -argumentlist $username, $password
        $tls = $args[3]
        $kerberos = $args[4]

        if ($kerberos)
        {
            $authentication = 'kerberos'
        }
        else
        {
            $authentication = 'digest'
        }

        if ($tls)
        {
            $connectionuri = 'https://' + $address + ':16993/wsman'
            $spnPort = New-WSManSessionOption -SPNPort 16993
        } 
        else
        {
            $connectionuri = 'http://' + $address + ':16992/wsman'
            $spnPort = New-WSManSessionOption -SPNPort 16992
        } 

        $remoteParams = @{
            ConnectionURI = $connectionuri
            Authentication = $authentication
            Credential = $credential
        }

        if ($kerberos)
        {
            $remoteParams['SessionOption'] = $spnPort
        }

        # execute command to enumerate batteries
        return @(Get-WSManInstance @remoteParams -Enumerate http://schemas.dmtf.org/wbem/wscim/1/cim-schema/2/CIM_Battery)
        ";

            // A null or empty result means no battery instance was enumerated, which is logged at
            // debug level rather than treated as an error.
            var results = PSScriptManager.runScript(script, args);
            if (results == null || results.Count == 0)
            {
                bBatteryFound = false;
                Log.write(LogLevel.DEBUG, "No battery information found at network address: " + connection.NetworkAddress); 
            }
            else
            {
                foreach (PSObject result in results)
                {
                    PSMemberInfoCollection<PSPropertyInfo> properties = result.Properties;
                    // Flattening the properties into a dictionary lets every field below be
                    // checked by name; Dictionary.Add throws if two properties share a name.
                    IDictionary<string, object> dictionary = new Dictionary<string,object>();
                    foreach (var prop in properties)                                              
                    {
                        dictionary.Add(prop.Name, prop.Value);
                    }

                    // A new BatteryInfo is built per returned object, so fields never carry over
                    // between batteries.
                    BatteryInfo battery = new BatteryInfo();

                    // Each property is cast to string before conversion, so a non-string value
                    // here would throw InvalidCastException; a missing key leaves the field unset.
                    if (dictionary.ContainsKey(DEVICE_ID))
                    {
                        battery.DeviceID = (string)dictionary[DEVICE_ID];
                    }

                    if (dictionary.ContainsKey(ELEMENT_NAME))
                    {
                        battery.ElementName = (string)dictionary[ELEMENT_NAME];
                    }

                    // Enum.ToObject accepts any integer, so a code with no matching named member
                    // still yields an enum value instead of failing.
                    if (dictionary.ContainsKey(CHEMISTRY))
                    {
                        battery.chemistry = 
                            (BatteryInfo.Chemistry)Enum.ToObject(typeof(BatteryInfo.Chemistry), 
                            ConvertToInt((string)dictionary[CHEMISTRY]));
                    }

                    if (dictionary.ContainsKey(DESIGN_CAPACITY))
                    {
                        battery.DesignCapacity = ConvertToInt((string)dictionary[DESIGN_CAPACITY]);
                    }

                    if (dictionary.ContainsKey(FULL_CHARGE_CAPACITY))
                    {
                        battery.FullChargeCapacity = ConvertToInt((string)dictionary[FULL_CHARGE_CAPACITY]);
                    }

                    if (dictionary.ContainsKey(OP_STATUS))
                    {
                        // OperationalStatus can hold several values; when it comes back as an
                        // array only the first element is used, and Convert.ToString handles both
                        // that element and a plain scalar.
                        object opStatus = dictionary[OP_STATUS];
                        if (opStatus is object[])
                        {
                            opStatus = ((object[])opStatus)[0];
                        }
                        battery.OpStatus = 
                            (BatteryInfo.OperationalStatus)Enum.ToObject(typeof(BatteryInfo.OperationalStatus), 
                            ConvertToInt(Convert.ToString(opStatus)));
                    }

                    if (dictionary.ContainsKey(HEALTH_STATE))
                    {
                        battery.healthState = 
                            (BatteryInfo.HealthState)Enum.ToObject(typeof(BatteryInfo.HealthState), 
                            ConvertToInt((string)dictionary[HEALTH_STATE]));
                    }

                    if (dictionary.ContainsKey(ENABLED_STATE))
                    {
                        battery.enabledState = 
                            (BatteryInfo.EnabledState)Enum.ToObject(typeof(BatteryInfo.EnabledState), 
                            ConvertToInt((string)dictionary[ENABLED_STATE]));
                    }

                    if (dictionary.ContainsKey(REQUESTED_STATE))
                    {
                        battery.requestedState = 
                            (BatteryInfo.RequestedState)Enum.ToObject(typeof(BatteryInfo.RequestedState), 
                            ConvertToInt((string)dictionary[REQUESTED_STATE]));
                    }

                    if (dictionary.ContainsKey(BATTERY_STATUS))
                    {
                        battery.batteryStatus = 
                            (BatteryInfo.BatteryStatus)Enum.ToObject(typeof(BatteryInfo.BatteryStatus), 
                            ConvertToInt((string)dictionary[BATTERY_STATUS]));
                    }

                    if (dictionary.ContainsKey(CHARGING_STATUS))
                    {
                        battery.chargingStatus = 
                            (BatteryInfo.ChargingStatus)Enum.ToObject(typeof(BatteryInfo.ChargingStatus), 
                            ConvertToInt((string)dictionary[CHARGING_STATUS]));
                    }

                    if (dictionary.ContainsKey(CHARGE_REMAINING))
                    {
                        battery.ChargeRemaining = 
                            ConvertToInt((string)dictionary[CHARGE_REMAINING]);
                    }

                    // A battery is added even if none of the known keys were present, giving a
                    // BatteryInfo with only default values.
                    colBatteryInfo.Add(battery);
                }
            }

            return bBatteryFound;
        }

        /// <summary>
        /// Query hardware inventory at a given connection and 
        /// return the task results.
        /// </summary>
        /// <param name="connection">connection settings</param>
        /// <param name="systemInfo">system information</param>
        /// <param name="colCdDvdInfo">CdDvd hardware inventory information</param>
        /// <param name="colHddInfo">Hdd hardware inventory information</param>
        /// <param name="colMemoryInfo">Memory hardware inventory information</param>
        /// <param name="colNetworkDeviceInfo">Network device hardware inventory information</param>
        /// <param name="colProcessorInfo">Processor hardware inventory information</param>
        public TaskResults QueryHardwareInventory(Data.Settings.Connection.Connection connection,
                                                  SystemInfo systemInfo,
                                                  ICollection<CdDvdInfo> colCdDvdInfo,
                                                  ICollection<HddInfo> colHddInfo,
                                                  ICollection<MemoryInfo> colMemoryInfo,
                                                  ICollection<NetworkDeviceInfo> colNetworkDeviceInfo,
                                                  ICollection<ProcessorInfo> colProcessorInfo)
        {
            LogLevel debugLevel = LogLevel.DEBUG;
            // Entry and exit are logged at debug level with the connection, system info and result
            // text.
            Log.write(debugLevel, "Entering QueryHardwareInventory with connection: " + connection + Log.STR_DELIM +  "systemInfo: " + systemInfo );


            // The result starts as SUCCESS and is overwritten only by a failing step, so reaching
            // the end untouched means every query succeeded.
            TaskResults taskResults =
                new TaskResults(connection.NetworkAddress, TaskResultCode.SUCCESS);


            // A null client means no WS-Man session could be made for this connection, which is
            // reported as CONNECTION_ERROR with no inventory collected.
            IWSManClient wsmanClient = GetWsManClient(connection);

            if (wsmanClient != null)
            {
                // first query System Info to determine Intel AMT version
                bool bSystemInfoQuery = querySystemInfo(wsmanClient, systemInfo);
                if (bSystemInfoQuery)
                {
                   
                    // The checks run in the order media, memory, processor. The first that finds
                    // nothing sets REPORT_ERROR and the later ones are skipped, but collections
                    // already filled keep their entries.
                    if (!GetMediaDeviceInfo(wsmanClient, colCdDvdInfo, colHddInfo))
                    {
                        taskResults.ResultCode = TaskResultCode.REPORT_ERROR;
                        taskResults.ResultDescription = Properties.ResultDescription.Default.NO_MEDIA_DEVICE_INFO;
                    }
                    else if (!GetMemoryInfo(wsmanClient, colMemoryInfo))
                    {
                        taskResults.ResultCode = TaskResultCode.REPORT_ERROR;
                        taskResults.ResultDescription = Properties.ResultDescription.Default.NO_MEMORY_INFO;
                    }
                    else if (!GetProcessorInfo(wsmanClient, colProcessorInfo))
                    {
                        taskResults.ResultCode = TaskResultCode.REPORT_ERROR;
                        taskResults.ResultDescription = Properties.ResultDescription.Default.NO_PROCESSOR_INFO;
                    }
                    else
                    {
                        // The network lookup is reached only after the three earlier steps
                        // succeed, and it sets taskResults itself instead of returning a flag.
                        GetNetworkDeviceInfo(wsmanClient, colNetworkDeviceInfo, taskResults);
                    }
                }
                else
                {
                    // A system information failure stops all further queries, leaving every
                    // inventory collection untouched.
                    taskResults.ResultCode = TaskResultCode.REPORT_ERROR;
                    taskResults.ResultDescription = Properties.ResultDescription.Default.SYSTEMINFO_ACCESS_ERROR;
                }
            }
            else
            { 
                taskResults.ResultCode = TaskResultCode.CONNECTION_ERROR;
                taskResults.ResultDescription = Properties.ResultDescription.Default.CLIENT_UNAVAILABLE;
            }

            Log.write (LogLevel.DEBUG, "Exiting QueryHardwareInventory with taskResults : " + taskResults);
            return taskResults;
        }

        /// <summary>
        /// Get media device information
        /// </summary>
        static bool GetMediaDeviceInfo(IWSManClient wsmanClient, ICollection<CdDvdInfo> colCdDvdInfo, ICollection<HddInfo> colHddInfo)
        {
            // Becomes true once any device whose physical package has the storage-media type is
            // classified, so devices of other package types do not count toward success.
            bool bDeviceInfoFound = false;
            var hostRef = Execution.AMTUtils.AssociationTraversalTypedUtils.DiscoverManagedHost(wsmanClient);
            if (hostRef != null)
            {
                var colDevice = Execution.AMTUtils.AssociationTraversalTypedUtils.EnumerateAssociated(wsmanClient, 
                    Execution.AMTUtils.AssociationTraversalTypedUtils.DiscoverManagedHost(wsmanClient),
                    typeof(Intel.Manageability.Cim.Typed.CIM_MediaAccessDevice), typeof(Intel.Manageability.Cim.Typed.CIM_SystemDevice));
                if (colDevice != null)
                {
                    //retrieves the physical package
                    foreach (CIM_MediaAccessDevice device in colDevice)
                    {
                        // Follows CIM_Realizes from the device, as the Dependent side, to its
                        // physical package; only the first package returned is examined.
                        var physicalPackage = Execution.AMTUtils.AssociationTraversalTypedUtils.EnumerateAssociated(wsmanClient, device.Reference,
                            typeof(Intel.Manageability.Cim.Typed.CIM_PhysicalPackage), typeof(Intel.Manageability.Cim.Typed.CIM_Realizes),
                            "Dependent", null);
                        if (physicalPackage != null && physicalPackage.Count > 0)
                        {
                            CIM_PhysicalPackage package = physicalPackage[0] as CIM_PhysicalPackage;
                            // Devices whose package is not the storage-media type are skipped
                            // without a log entry.
                            if (package.PackageType == STORAGE_MEDIA_PACKAGE_TYPE)
                            {
                                // IsDeviceDVD decides between optical and disk drives from the
                                // model text and the media size.
                                if (IsDeviceDVD(device, package))
                                {
                                    // cd/dvd device
                                    CdDvdInfo cdDvdInfo = new CdDvdInfo();
                                    if (package.ModelExist)
                                    {
                                        cdDvdInfo.CdDvdModel = package.Model.Trim();
                                    }
                                    colCdDvdInfo.Add(cdDvdInfo);
                                }
                                else
                                {
                                    // hdd device
                                    HddInfo hddInfo = new HddInfo();
                                    // The Int64 cast makes the multiplication run in 64-bit
                                    // arithmetic, and integer division truncates at each step. For
                                    // example, a MaxMediaSize of 500,000,000 becomes
                                    // 500,000,000,000, then 488,281,250, 476,837 and finally 465.
                                    Int64 hddSize = ((Int64)device.MaxMediaSize * 1000) / 1024 / 1024 / 1024;
                                    if (package.ModelExist)
                                    {
                                        hddInfo.HddModel = package.Model.Trim();
                                    }
                                    hddInfo.HddSize = (Int32)hddSize;
                                    colHddInfo.Add(hddInfo);
                                }
                                bDeviceInfoFound = true; 
                            }
                        }
                        else
                        {
                            // A device without a package is logged and skipped, so one such device
                            // does not stop the rest from being read.
                            Log.write (LogLevel.WARN, "Unable to access CIM_PhysicalPackage for host: " + wsmanClient.Connection.Host);
                        }
                    }
                }
                else
                {
                    Log.write (LogLevel.WARN, "Unable to access CIM_MediaAccessDevice for host: " + wsmanClient.Connection.Host);
                }
            }
            else
            {
                Log.write (LogLevel.WARN, "Unable to access managed host object on Intel AMT client: " + wsmanClient.Connection.Host);
            }
            return bDeviceInfoFound;
        }


        /// <summary>
        /// Return a list of HDD
        /// </summary>
        static ICollection<String> GetHDDModelNames(IWSManClient wsmanClient)
        {
            // Applies the same traversal and classification as GetMediaDeviceInfo, but keeps only
            // the trimmed model names of non-DVD storage devices. The list comes back empty when
            // the host or its devices cannot be reached.
            ICollection<String> hddModelNames = new List<String>();

            var hostRef = Execution.AMTUtils.AssociationTraversalTypedUtils.DiscoverManagedHost(wsmanClient);
            if (hostRef != null)
            {
                var colDevice = Execution.AMTUtils.AssociationTraversalTypedUtils.EnumerateAssociated(wsmanClient, hostRef,
                    typeof(Intel.Manageability.Cim.Typed.CIM_MediaAccessDevice), typeof(Intel.Manageability.Cim.Typed.CIM_SystemDevice));
                if (colDevice != null)
                {
                    //retrieves the physical package
                    foreach (CIM_MediaAccessDevice device in colDevice)
                    {
                        var physicalPackage = Execution.AMTUtils.AssociationTraversalTypedUtils.EnumerateAssociated(wsmanClient, device.Reference,
                            typeof(Intel.Manageability.Cim.Typed.CIM_PhysicalPackage), typeof(Intel.Manageability.Cim.Typed.CIM_Realizes),
                            "Dependent", null);
                        if (physicalPackage != null && physicalPackage.Count > 0)
                        {
                            CIM_PhysicalPackage package = physicalPackage[0] as CIM_PhysicalPackage;
                            if (package.PackageType == STORAGE_MEDIA_PACKAGE_TYPE)
                            {
                                // Disk devices without a Model property are left out, so the list
                                // can be shorter than the number of disks found.
                                if (!IsDeviceDVD(device, package) &&
                                    package.ModelExist)
                                {
                                    hddModelNames.Add(package.Model.Trim());
                                }                           
                            }
                        }
                    }
                }
                else
                {
                    Log.write (LogLevel.WARN, "Unable to access CIM_MediaAccessDevice for host: " + wsmanClient.Connection.Host);
                }
            }
            else
            {
                Log.write (LogLevel.WARN, "Unable to access managed host object on Intel AMT client: " + wsmanClient.Connection.Host);
            }
            return hddModelNames;
        }

        /// <summary>
        /// Determine whether a media access device is DVD
        /// </summary>
        static bool IsDeviceDVD(CIM_MediaAccessDevice device, CIM_PhysicalPackage physicalPackage)
        {
            // A device counts as CD/DVD when its model contains MEDIA_DEVICE_DVD, or when a
            // reported MaxMediaSize is below the configured MIN_HDD_SIZE, so a small disk is also
            // classed as optical. A device with neither a model nor a size is treated as a disk.
            return (physicalPackage.ModelExist && physicalPackage.Model.Contains(MEDIA_DEVICE_DVD)) ||
                    (device.MaxMediaSizeExist && device.MaxMediaSize < Properties.Settings.Default.MIN_HDD_SIZE);
        }

        /// <summary>
        /// Gets memory info using WS-Man, returns true if Memory info is found
        /// </summary>
        static bool GetMemoryInfo(IWSManClient wsmanClient, ICollection<MemoryInfo> colMemoryInfo)
        {
            // Set once any physical memory module is added, so memory records with no linked
            // module do not count toward success.
            bool bMemoryInfoFound = false;

            // Memory objects are reached from the managed host through CIM_SystemDevice. Each is
            // then followed through CIM_Realizes to its physical modules, and every module becomes
            // one MemoryInfo.
            var colMemory = Execution.AMTUtils.AssociationTraversalTypedUtils.EnumerateAssociated(wsmanClient, Execution.AMTUtils.AssociationTraversalTypedUtils.DiscoverManagedHost(wsmanClient),
                typeof(Intel.Manageability.Cim.Typed.CIM_Memory), typeof(Intel.Manageability.Cim.Typed.CIM_SystemDevice));
            if (colMemory != null)
            {
                foreach (CIM_Memory memory in colMemory)
                {
                    var colPhysicalMemory = Execution.AMTUtils.AssociationTraversalTypedUtils.EnumerateAssociated(wsmanClient, memory.Reference,
                        typeof(Intel.Manageability.Cim.Typed.CIM_PhysicalMemory), typeof(Intel.Manageability.Cim.Typed.CIM_Realizes));
                    if (colPhysicalMemory != null)
                    {
                        foreach (var memoryObj in colPhysicalMemory)
                        {
                            // The cast expects every associated object to be a CIM_PhysicalMemory;
                            // any other type would throw InvalidCastException.
                            CIM_PhysicalMemory physicalMemory = (CIM_PhysicalMemory)memoryObj;
                            MemoryInfo memoryInfo = new MemoryInfo();

                            if (physicalMemory.CapacityExist)
                            {
                                // Capacity in bytes is reduced to megabytes by two integer
                                // divisions; for example, 8,589,934,592 becomes 8,192.
                                memoryInfo.MemorySize = (Int32)((Int64)physicalMemory.Capacity / 1024 / 1024);
                            }

                            if (physicalMemory.SpeedExist)
                            {
                                memoryInfo.MemorySpeed = (Int32)physicalMemory.Speed;
                            }


                            if (physicalMemory.MemoryTypeExist)
                            {
                                // The raw CIM code is mapped into the MemoryInfo enum without a
                                // range check, so unknown codes pass through as unnamed values.
                                memoryInfo.memoryType = 
                                    (MemoryInfo.MemoryType)Enum.ToObject(typeof(MemoryInfo.MemoryType), physicalMemory.MemoryType);
                            }

                            colMemoryInfo.Add(memoryInfo);
                            bMemoryInfoFound = true;
                        }
                    }
                    else
                    {
                        Log.write (LogLevel.WARN, "Unable to access CIM_PhysicalMemory for host: " + wsmanClient.Connection.Host);
                    }
                }
            }
            else
            {
                Log.write (LogLevel.WARN, "Unable to access CIM_Memory for host: " + wsmanClient.Connection.Host);
            }
            return bMemoryInfoFound;
        }



        /// <summary>
        /// Get network device information
        /// </summary>
        static void GetNetworkDeviceInfo(IWSManClient wsmanClient, ICollection<NetworkDeviceInfo> colNetworkDeviceInfo, TaskResults taskResults)
        {
            string amtGeneration = string.Empty;
            // Ports are looked up from the Intel AMT element rather than the managed host; if that
            // element cannot be found, the connection is reported as lost.
            var amtRef = Execution.AMTUtils.AssociationTraversalTypedUtils.DiscoverIntelAMT(wsmanClient, out amtGeneration);
            if (amtRef != null)
            {
                var colNetworkPort = Execution.AMTUtils.AssociationTraversalTypedUtils.EnumerateAssociated(wsmanClient, amtRef,
                    typeof(Intel.Manageability.Cim.Typed.CIM_EthernetPort), typeof(Intel.Manageability.Cim.Typed.CIM_SystemDevice));
                if (colNetworkPort != null && colNetworkPort.Count > 0)
                {
                    foreach (CIM_EthernetPort port in colNetworkPort)
                    {
                        // Each port's settings come through CIM_ElementSettingData, and only the
                        // first AMT_EthernetPortSettings is read. A port without settings is
                        // logged and produces no entry.
                        var colElementSettingData = Execution.AMTUtils.AssociationTraversalTypedUtils.EnumerateAssociated(wsmanClient, port.Reference,
                            typeof(Intel.Manageability.Cim.Typed.AMT_EthernetPortSettings), typeof(Intel.Manageability.Cim.Typed.CIM_ElementSettingData));     
                        if (colElementSettingData != null && colElementSettingData.Count > 0)
                        {
                            AMT_EthernetPortSettings amtPortSettings = (AMT_EthernetPortSettings)colElementSettingData[0];
                            NetworkDeviceInfo networkDeviceInfo = new NetworkDeviceInfo();
                            networkDeviceInfo.DeviceID = port.DeviceID;

                            if (port.LinkTechnologyExist)
                            {
                                networkDeviceInfo.LinkTechnology = (Int32)port.LinkTechnology;
                            }

                            if (port.MaxSpeedExist)
                            {
                                // MaxSpeed in bits per second becomes megabits per second; for
                                // example, 1,000,000,000 gives 1,000.
                                networkDeviceInfo.MaxSpeed = (Int32)((UInt64)port.MaxSpeed / 1000000);
                            }

                            // Missing MAC or IP values are stored as empty strings rather than
                            // left null.
                            if (amtPortSettings.MACAddressExist)
                            {
                                networkDeviceInfo.MacAddress = amtPortSettings.MACAddress.Trim();
                            }
                            else
                            {
                                networkDeviceInfo.MacAddress = string.Empty;
                            }

                            if (amtPortSettings.IPAddressExist)
                            {
                                networkDeviceInfo.IpAddress = amtPortSettings.IPAddress.Trim();
                            }
                            else
                            {
                                networkDeviceInfo.IpAddress = string.Empty;
                            }

                            colNetworkDeviceInfo.Add(networkDeviceInfo);
                        }
                        else
                        {
                            Log.write (LogLevel.DEBUG, "Unable to access AMT_EthernetPortSettings for port ID: " + port.DeviceID);
                        }
                    }
                }
                else
                {
                    Log.write (LogLevel.DEBUG, "Unable to access CIM_EthernetPort for host: " + wsmanClient.Connection.Host);
                }

                // The count covers the whole collection, including any entries the caller passed
                // in. Zero means no port yielded settings and is reported as REPORT_ERROR;
                // otherwise taskResults is left as it was.
                if (colNetworkDeviceInfo.Count == 0)
                {
                    taskResults.ResultCode = TaskResultCode.REPORT_ERROR;
                    taskResults.ResultDescription = Properties.ResultDescription.Default.NO_NETWORK_INFO;
                    return;
                }
            }
            else
            {
                taskResults.ResultCode = TaskResultCode.CONNECTION_ERROR;
                taskResults.ResultDescription = Properties.ResultDescription.Default.LOST_CONNECTION;
            }
        }

        /// <summary>
        /// Gets processor information using WS-Man, returns true if processor info is found
        /// </summary>
        static bool GetProcessorInfo(IWSManClient wsmanClient, ICollection<ProcessorInfo> colProcessorInfo)
        {
            // Set as soon as one processor is added; a null or empty enumeration returns false and
            // logs a warning.
            bool bProcessorInfoFound = false;

            var colProcessor = Execution.AMTUtils.AssociationTraversalTypedUtils.EnumerateAssociated(wsmanClient, Execution.AMTUtils.AssociationTraversalTypedUtils.DiscoverManagedHost(wsmanClient),
                typeof(Intel.Manageability.Cim.Typed.CIM_Processor), typeof(Intel.Manageability.Cim.Typed.CIM_SystemDevice));
            if (colProcessor != null && colProcessor.Count > 0)
            {
                foreach (var temp in colProcessor)
                {
                    CIM_Processor processor = (CIM_Processor)temp;
                    ProcessorInfo processorInfo = new ProcessorInfo();

                    // A current speed of 0 is treated as missing, so the maximum speed is used
                    // instead; if neither exists, the speed keeps its default.
                    if (processor.CurrentClockSpeedExist && processor.CurrentClockSpeed != 0)
                    {
                        processorInfo.ProcessorSpeed = (Int32)processor.CurrentClockSpeed;
                    }
                    else if (processor.MaxClockSpeedExist)
                    {
                        processorInfo.ProcessorSpeed = (Int32)processor.MaxClockSpeed;
                    }

                    // Only family codes present as keys in ProcessorTypeDictionary are kept; any
                    // other or missing family is stored as 2.
                    if (processor.FamilyExist &&
                        ProcessorInfo.ProcessorTypeDictionary.ContainsKey((Int32)processor.Family))
                    {
                        processorInfo.ProcessorType = (Int32)processor.Family;
                    }
                    else
                    {
                        processorInfo.ProcessorType = 2;
                    }

                    colProcessorInfo.Add(processorInfo);
                    bProcessorInfoFound = true;
                }
            }
            else
            {
                Log.write (LogLevel.WARN, "Unable to access CIM_Processor for host: " + wsmanClient.Connection.Host);
            }

            return bProcessorInfoFound;
        }
    }
}
