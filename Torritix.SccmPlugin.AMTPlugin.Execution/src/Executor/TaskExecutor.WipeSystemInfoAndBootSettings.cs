/*
 * Carries out hard-disk wipe, system-information queries and boot configuration on a remote
 * management-engine client over WS-Management. Each public task opens a client through
 * GetWsManClient, runs checks from firmware version to BIOS trust, and records the outcome in a
 * TaskResults that starts as Success and is overwritten by the first failing step. Boot changes
 * share instance state: InitConfigureBoot selects the boot-config instance ID and clears the
 * cached boot objects, then GetBootConfigSetting and GetBootSettingData fill that cache lazily.
 * Because of this shared cache, InitConfigureBoot must run before any boot-setting lookup in a
 * task.
 */
using System;
using System.Management.Automation;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using Intel.Manageability;
using Intel.Manageability.WSManagement;
using Intel.Manageability.Cim.Typed;
using Intel.Manageability.Cim.Untyped;
using Intel.Manageability.Cim;
using Torritix.SccmPlugin.AMTPlugin.Utils.Logging;
using Torritix.SccmPlugin.AMTPlugin.Utils;
using Torritix.SccmPlugin.AMTPlugin.Data.Settings.Connection;
using Torritix.SccmPlugin.AMTPlugin.Data.Tasks;
using Torritix.SccmPlugin.AMTPlugin.Execution.AMTUtils;
using Torritix.SccmPlugin.AMTPlugin.Execution.Properties;

namespace Torritix.SccmPlugin.AMTPlugin.Execution.Executor
{
    internal partial class TaskExecutor : ITaskExecutor
    {
        /// <summary>
        /// Wipe the HDD
        /// </summary>
        public TaskResults WipeHdd(Connection connection, SystemInfo systemInfo, WipeHdd command)
        {
            Log.write(LogLevel.INFO, "Entering WipeHdd with connection: " + connection.ToString() + Log.STR_DELIM + "systemInfo: " + systemInfo.ToString() + Log.STR_DELIM + "command: " + command.ToString());

            // Every later branch only overwrites this Success result, so any path with no explicit
            // assignment reports Success.
            TaskResults taskResults = new TaskResults(connection.NetworkAddress, TaskResultCode.Success);

            IWSManClient wsmanClient = GetWsManClient(connection);
            if (wsmanClient != null)
            {
                if (IsWipeHDDSupported(wsmanClient, systemInfo))
                {
                    // This call gets taskResults so it can record its own failure; when it returns
                    // null this method adds no result code of its own.
                    ICollection<PSObject> biosAttributes = EnumerateBIOSAttributes(connection, taskResults);
                    if (biosAttributes != null)
                    {
                        if (DoesTrustRelationshipExist(biosAttributes))
                        {
                            // A missing current value and the unsupported marker both lead to the
                            // Unsupported result in the else branch below.
                            object currentValue = GetBIOSAttributePropertyValue(biosAttributes, BIOS_WIPE_HDD, BIOS_CURRENT_VALUE);
                            if ((currentValue != null) && (currentValue.ToString() != BIOS_WIPE_HDD_UNSUPPORTED))
                            {
                                // The reboot is tied to the result of arming the wipe, so a failed
                                // attribute write never restarts the machine.
                                SetBIOSAttribute(connection, BIOS_WIPE_HDD, BIOS_WIPE_HDD_ARMED, true, true, biosAttributes, taskResults);
                                if (taskResults.ResultCode == TaskResultCode.Success)
                                    GracefulReboot(wsmanClient, connection, taskResults);
                            }
                            else
                            {
                                taskResults.ResultCode = TaskResultCode.Unsupported;
                                taskResults.ResultDescription = ResultDescription.Default.UNSUPPORTED_FEATURE;
                            }
                        }
                        else
                        {
                            taskResults.ResultCode = TaskResultCode.NoTrust;
                            taskResults.ResultDescription = ResultDescription.Default.NO_BIOS_TRUST;
                        }
                    }
                }
                else
                {
                    taskResults.ResultCode = TaskResultCode.Unsupported;
                    taskResults.ResultDescription = Properties.ResultDescription.Default.UNSUPPORTED_FEATURE;
                }
            }
            else
            {
                taskResults.ResultCode = TaskResultCode.Unavailable;
                taskResults.ResultDescription = ResultDescription.Default.CLIENT_UNAVAILABLE;
            }

            Log.write(LogLevel.INFO, "Exiting WipeHdd with taskResults : " + taskResults.ToString());

            return taskResults;
        }

        /// <summary>
        /// Support depends only on the cached firmware version from systemInfo, with a major
        /// version of 8 or higher required, so QuerySystemInfo must have filled FirmwareVersion
        /// beforehand.
        /// </summary>
        private static bool IsWipeHDDSupported(IWSManClient wsmanClient, SystemInfo systemInfo)
        {
            return IsFirmwareVersionAtLeast(systemInfo.FirmwareVersion, 8);
        }

        /// <summary>
        /// Reads the text before the first dot as the major number: "8.1.20" gives 8, so it meets 8
        /// but fails for 11. "11.8" gives 11 and passes for 8. A string with no dot is parsed
        /// whole. When that part is not an integer, the whole string is compared as text against
        /// majorVersion followed by ".0". An empty string fails the parse and sorts before "8.0",
        /// so it returns false.
        /// </summary>
        private static bool IsFirmwareVersionAtLeast(string version, int majorVersion)
        {
            if (version == null) return false;
            int dot = version.IndexOf('.');
            int major;
            if (int.TryParse(dot >= 0 ? version.Substring(0, dot) : version, out major))
                return major >= majorVersion;
            return version.CompareTo(majorVersion + ".0") >= 0;
        }

        /// <summary>
        /// Query the system info of the target machine and its AMT instance
        /// </summary>
        public TaskResults QuerySystemInfo(Connection connection, SystemInfo systemInfo)
        {
            Log.write(LogLevel.INFO, "Entering QuerySystemInfo with connection: " + connection.ToString());

            TaskResults taskResults = new TaskResults(connection.NetworkAddress, TaskResultCode.Success);

            IWSManClient wsmanClient = GetWsManClient(connection);
            if (wsmanClient != null)
            {
                // Failure here means one of the host/domain, BIOS or chassis lookups failed; the
                // firmware version is still stored in systemInfo.
                if (!querySystemInfo(wsmanClient, systemInfo))
                {
                    taskResults.ResultCode = TaskResultCode.Fail;
                    taskResults.ResultDescription = ResultDescription.Default.SYSTEMINFO_ACCESS_ERROR;
                }
            }
            else
            {
                taskResults.ResultCode = TaskResultCode.Unavailable;
                taskResults.ResultDescription = ResultDescription.Default.CLIENT_UNAVAILABLE;
            }

            Log.write(LogLevel.INFO, "Exiting QuerySystemInfo with taskResults : " + taskResults.ToString());

            return taskResults;
        }

        private static bool querySystemInfo(IWSManClient wsmanClient, SystemInfo systemInfo)
        {
            bool retVal = false;

            // Stored before the other lookups and regardless of their outcome, so later support
            // checks can use it even when this query reports failure.
            systemInfo.FirmwareVersion = GetFwVersion(wsmanClient);

            // The && chain short-circuits, so after the first failing lookup the later ones are
            // skipped and their systemInfo fields keep earlier values.
            if (GetHostAndDomainName(wsmanClient, systemInfo) &&
                GetBIOSVersion(wsmanClient, systemInfo) &&
                GetChassisInfo(wsmanClient, systemInfo))
            {
                retVal = true;
            }

            return retVal;
        }

        private static bool GetHostAndDomainName(IWSManClient wsmanClient, SystemInfo systemInfo)
        {
            bool retVal = true;

            try
            {
                AMT_GeneralSettings generalSettings = new AMT_GeneralSettings(wsmanClient);
                generalSettings.Get();
                // Each name is copied only when the instance reports it as present, otherwise the
                // previous systemInfo value stays.
                if (generalSettings.DomainNameExist) systemInfo.DomainName = generalSettings.DomainName;
                if (generalSettings.HostNameExist) systemInfo.HostName = generalSettings.HostName;
            }
            catch
            {
                retVal = false;
                Log.write(LogLevel.WARNING, "Error accesssing AMT_GeneralSettings for host: {0}", wsmanClient.Connection.Host);
            }

            return retVal;
        }

        private static bool GetBIOSVersion(IWSManClient wsmanClient, SystemInfo systemInfo)
        {
            bool retVal = true;

            try
            {
                CIM_BIOSElement bios = new CIM_BIOSElement(wsmanClient);
                bios.Get();
                systemInfo.BiosVersion = bios.Version;
            }
            catch
            {
                retVal = false;
                Log.write(LogLevel.WARNING, "Error accesssing CIM_BIOSElement for host: {0}", wsmanClient.Connection.Host);
            }

            return retVal;
        }

        private static bool GetChassisInfo(IWSManClient wsmanClient, SystemInfo systemInfo)
        {
            // Type, model and asset tag are reset first so a partial failure leaves defaults
            // rather than stale values; the service tag is not reset here and changes only when a
            // serial number is found.
            systemInfo.MachineType = MachineType.Unknown;
            systemInfo.MachineModel = String.Empty;
            systemInfo.AssetTag = String.Empty;

            CIM_ComputerSystem system = GetCIMComputerSystem(wsmanClient, INSTANCE_MANAGED_SYSTEM);
            if (system != null)
            {
                // Only the first Dedicated entry counts: Laptop maps to Notebook, any other value
                // to Workstation, and an empty array leaves Unknown.
                if (system.Dedicated.Length > 0)
                {
                    if (system.Dedicated[0] == (UInt16)CIM_ComputerSystem.DedicatedValues.Laptop) systemInfo.MachineType = MachineType.Notebook;
                    else systemInfo.MachineType = MachineType.Workstation;
                }
            }
            else
            {
                Log.write(LogLevel.INFO, "Unable to access CIM_ComputerSystem 'ManagedSystem' instance");
                return false;
            }

            CimReference managedHost = AssociationTraversalTypedUtils.DiscoverManagedHost(wsmanClient);
            if (managedHost != null)
            {
                // The chassis is reached from the managed host through the
                // CIM_ComputerSystemPackage association, not read directly.
                CIM_Chassis chassis = (CIM_Chassis)AssociationTraversalTypedUtils.GetAssociated(wsmanClient, managedHost, typeof(CIM_Chassis), typeof(CIM_ComputerSystemPackage));
                if (chassis != null)
                {
                    if (chassis.ModelExist)
                        systemInfo.MachineModel = chassis.Model.Trim();
                    if (chassis.SerialNumberExist)
                        systemInfo.ServiceTag = chassis.SerialNumber.Trim();
                    // A tag equal to ASSET_TAG_DEFAULT is treated as unset, leaving AssetTag as
                    // the empty string set above.
                    if (chassis.Tag != ASSET_TAG_DEFAULT)
                        systemInfo.AssetTag = chassis.Tag.Trim();
                }
                else
                {
                    Log.write(LogLevel.WARNING, "Unable to access CIM_Chassis for host: " + wsmanClient.Connection.Host);
                    return false;
                }
            }
            else
            {
                Log.write(LogLevel.WARNING, "Unable to access managed host for: " + wsmanClient.Connection.Host);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Configure boot sources and their order.
        /// </summary>
        public TaskResults ConfigureBoot(Connection connection, SystemInfo systemInfo, ConfigureBoot configuration)
        {
            Log.write(LogLevel.INFO, "Entering ConfigureBoot with connection: " + connection.ToString() + Log.STR_DELIM + "systemInfo: " + systemInfo.ToString() + Log.STR_DELIM + "configuration: " + configuration.ToString());

            TaskResults taskResults = new TaskResults(connection.NetworkAddress, TaskResultCode.Success);

            IWSManClient wsmanClient = GetWsManClient(connection);
            if (wsmanClient != null)
            {
                if (IsBootConfigurationSupported(wsmanClient, systemInfo))
                {
                     ICollection<PSObject> biosAttributes = EnumerateBIOSAttributes(connection, taskResults);
                     if (biosAttributes != null)
                     {
                         if (DoesTrustRelationshipExist(biosAttributes))
                         {
                             // ID_BOOT_CONFIG_SETTING_1 makes the later lookups use the IPS_ boot
                             // classes rather than the AMT_/CIM_ ones, and clears any boot objects
                             // cached by an earlier task.
                             InitConfigureBoot(systemInfo, ID_BOOT_CONFIG_SETTING_1);

                             Collection<CimObjectReferencePair> bootSourceSettings = GetBootSourceSettings(wsmanClient);
                             if (bootSourceSettings != null && bootSourceSettings.Count > 0)
                             {
                                 // The found boot sources are reordered to match the requested
                                 // configuration, then reduced to references because
                                 // SetBootSources takes references only.
                                 List<CimObjectReferencePair> orderedBootSourceSettings = OrderBootSourceSettings(wsmanClient, bootSourceSettings, configuration);
                                 CimReference[] orderedBootSourceSettingRefs = GetBootSourceSettingRefs(orderedBootSourceSettings);

                                 if (SetBootSources(wsmanClient, orderedBootSourceSettingRefs))
                                 {
                                     // OneTime maps to action 1 and every other persistence value
                                     // to 0; BootToBIOS and BootToDiagnostics always pass 1.
                                     int action = configuration.Persistence == Persistence.OneTime ? 1 : 0;
                                     if (EnableBootConfiguration(wsmanClient, action))
                                     {
                                         // A reboot happens only on request; without one the new
                                         // boot settings wait for the next restart.
                                         if (configuration.Reboot)
                                             GracefulReboot(wsmanClient, connection, taskResults);
                                     }
                                     else
                                     {
                                         taskResults.ResultCode = TaskResultCode.Fail;
                                         taskResults.ResultDescription = Torritix.SccmPlugin.AMTPlugin.Execution.Properties.ResultDescription.Default.ENABLE_BOOTCONFIG_ERROR;
                                     }
                                 }
                                 else
                                 {
                                     taskResults.ResultCode = TaskResultCode.Fail;
                                     taskResults.ResultDescription = Torritix.SccmPlugin.AMTPlugin.Execution.Properties.ResultDescription.Default.SET_BOOTORDER_ERROR;
                                 }
                             }
                             else
                             {
                                 taskResults.ResultCode = TaskResultCode.Fail;
                                 taskResults.ResultDescription = Torritix.SccmPlugin.AMTPlugin.Execution.Properties.ResultDescription.Default.NO_BOOT_SOURCES;
                             }
                         }
                         else
                         {
                             taskResults.ResultCode = TaskResultCode.NoTrust;
                             taskResults.ResultDescription = ResultDescription.Default.NO_BIOS_TRUST;
                         }
                     }
                }
                else
                {
                    taskResults.ResultCode = TaskResultCode.Unsupported;
                    taskResults.ResultDescription = Torritix.SccmPlugin.AMTPlugin.Execution.Properties.ResultDescription.Default.BOOT_CONFIGURATION_UNSUPPORTED;
                }
            }
            else
            {
                taskResults.ResultCode = TaskResultCode.Unavailable;
                taskResults.ResultDescription = ResultDescription.Default.CLIENT_UNAVAILABLE;
            }

            Log.write(LogLevel.INFO, "Exiting ConfigureBoot with taskResults : " + taskResults.ToString());

            return taskResults;
        }

        public TaskResults ConfigureRebootOption(IWSManClient wsmanClient, Connection connection, SystemInfo systemInfo, RebootOption rebootOption)
        {
            Log.write(LogLevel.INFO, "Entering ConfigureRebootOption with connection: " + connection.ToString() + Log.STR_DELIM + "systemInfo: " + systemInfo.ToString() + Log.STR_DELIM + "rebootOption: " + rebootOption.ToString());

            TaskResults taskResults = new TaskResults(connection.NetworkAddress, TaskResultCode.Success);

            // RebootToOS changes no boot setting, and any value other than the two handled here
            // keeps the initial Success result.
            if (rebootOption == RebootOption.RebootToBIOS)
            {
                taskResults = BootToBIOS(wsmanClient, connection, systemInfo);
            }
            else if (rebootOption == RebootOption.RebootToDiagnostics)
            {
                taskResults = BootToDiagnostics(wsmanClient, connection, systemInfo);
            }

            // Every option except RebootToOS restarts the machine once its result is Success, so a
            // failed boot change never triggers a reboot.
            if (taskResults.ResultCode == TaskResultCode.Success && rebootOption != RebootOption.RebootToOS)
            {
                GracefulReboot(wsmanClient, connection, taskResults);
            }

            Log.write(LogLevel.INFO, "Exiting ConfigureRebootOption with taskResults : " + taskResults.ToString());

            return taskResults;
        }

        private bool IsBootConfigurationSupported(IWSManClient wsmanClient, SystemInfo systemInfo)
        {
            // Needs firmware major version 7 or higher and a management type of AMT; the firmware
            // check runs first and skips the remote query when it fails.
            return IsFirmwareVersionAtLeast(systemInfo.FirmwareVersion, 7) && (GetManagementType(wsmanClient) == ManagementType.AMT);
        }

        public TaskResults BootToBIOS(IWSManClient wsmanClient, Connection connection, SystemInfo systemInfo)
        {
            Log.write(LogLevel.INFO, "Entering BootToBIOS...");

            TaskResults taskResults = new TaskResults(connection.NetworkAddress, TaskResultCode.Success);

            // ID_BOOT_CONFIG_SETTING_0 selects the CIM_BootConfigSetting and AMT_BootSettingData
            // classes and clears the cache left by any earlier task.
            InitConfigureBoot(systemInfo, ID_BOOT_CONFIG_SETTING_0);
            // This lookup also fills the bootSettingData field that SetBootSettingDataProperty
            // writes to, so it must come first. When no data is found the BIOS-setup flag is
            // skipped, but the boot configuration is still enabled below.
            if (GetBootSettingData(wsmanClient).cimObject != null)
            {
                // The flag is written as lowercase "true", the same text form
                // DeactivateBIOSOptions uses for "false".
                SetBootSettingDataProperty(wsmanClient, BOOTSETTING_BIOSSETUP, bool.TrueString.ToLower());
            }

            if (!EnableBootConfiguration(wsmanClient, 1))
            {
                taskResults.ResultCode = TaskResultCode.Fail;
                taskResults.ResultDescription = Torritix.SccmPlugin.AMTPlugin.Execution.Properties.ResultDescription.Default.ENABLE_BOOTCONFIG_ERROR;
            }
            Log.write(LogLevel.INFO, "Exiting BootToBIOS");

            return taskResults;
        }

        public TaskResults BootToDiagnostics(IWSManClient wsmanClient, Connection connection, SystemInfo systemInfo)
        {
            Log.write(LogLevel.INFO, "Entering BootToDiagnostics...");

            TaskResults taskResults = new TaskResults(connection.NetworkAddress, TaskResultCode.Success);

            InitConfigureBoot(systemInfo, ID_BOOT_CONFIG_SETTING_0);
            // BIOS setup, pause and reflash flags are cleared first so they do not override the
            // diagnostic boot source; the returned success flag is not checked.
            DeactivateBIOSOptions(wsmanClient);
            CimObjectReferencePair bootDiagnosticSetting = GetBootSourceSetting(wsmanClient, BOOT_DIAGNOSTIC);
            // When no diagnostic boot source exists the method skips the change and still returns
            // the initial Success result.
            if (bootDiagnosticSetting.cimObject != null)
            {
                // A one-element array makes the diagnostic source the only entry in the boot
                // order.
                CimReference[] diagnosticReference = { bootDiagnosticSetting.cimReference };
                if (SetBootSources(wsmanClient, diagnosticReference))
                {
                    if (!EnableBootConfiguration(wsmanClient, 1))
                    {
                        taskResults.ResultCode = TaskResultCode.Fail;
                        taskResults.ResultDescription = Torritix.SccmPlugin.AMTPlugin.Execution.Properties.ResultDescription.Default.ENABLE_BOOTCONFIG_ERROR;
                    }
                }
                else
                {
                    taskResults.ResultCode = TaskResultCode.Fail;
                    taskResults.ResultDescription = Torritix.SccmPlugin.AMTPlugin.Execution.Properties.ResultDescription.Default.SET_BOOTORDER_ERROR;
                }
            }
            Log.write(LogLevel.INFO,"Exiting BootToDiagnostics");

            return taskResults;
        }

        /// <summary>
        /// Must run before any boot-setting lookup in a task: it fixes which instance ID and class
        /// family the lookups use and empties both cached pairs so they are fetched again from the
        /// current client.
        /// </summary>
        private void InitConfigureBoot(SystemInfo systemInfo, string bootConfigInstanceID)
        {
            firmwareVersion = systemInfo.FirmwareVersion;

            InitBootConfigInstanceID(bootConfigInstanceID);
            InitBootConfigSetting();
            InitBootSettingData();
        }

        private void InitBootConfigInstanceID(string instanceID)
        {
            bootConfigInstanceID = instanceID;
        }

        private void InitBootConfigSetting()
        {
            // A pair with a null object marks the cache as empty, which is the test
            // GetBootConfigSetting uses before querying.
            bootConfigSetting = new CimObjectReferencePair(null, null);
        }

        private void InitBootSettingData()
        {
            bootSettingData = new CimObjectReferencePair(null, null);
        }

        private bool DeactivateBIOSOptions(IWSManClient wsmanClient)
        {
            bool retVal = true;

            // When no boot setting data is found the pair holds a null object, so the field access
            // below throws and is caught, giving false.
            CimObjectReferencePair cimObjectReferencePair = GetBootSettingData(wsmanClient);
            try
            {
                // The put is addressed by InstanceID alone, read from the fetched instance, so the
                // same instance is updated in place.
                CimObject.CimKeys cimKeys = new CimObject.CimKeys();
                string instanceID = cimObjectReferencePair.cimObject.GetField(KEY_INSTANCE_ID)[0].ToString();
                cimKeys.cimKeys.Add(new Key(KEY_INSTANCE_ID, instanceID));

                // All three flags are set on the local copy before a single Put sends them
                // together.
                cimObjectReferencePair.cimObject.SetOrAddField(BOOTSETTING_BIOSSETUP, bool.FalseString.ToLower());
                cimObjectReferencePair.cimObject.SetOrAddField(BOOTSETTING_BIOSPAUSE, bool.FalseString.ToLower());
                cimObjectReferencePair.cimObject.SetOrAddField(BOOTSETTING_REFLASHBIOS, bool.FalseString.ToLower());
                cimObjectReferencePair.cimObject.Put(cimKeys);
            }
            catch (Exception ex)
            {
                retVal = false;
                Log.write(LogLevel.WARNING, ex);
            }

            return retVal;
        }

        private CimObjectReferencePair GetBootSettingData(IWSManClient wsmanClient)
        {
            // The result is cached in the bootSettingData field; a failed lookup leaves the object
            // null, so the next call queries again.
            if (bootSettingData.cimObject == null)
            {
                // The boot setting data is found through its owning boot-config setting, which is
                // itself looked up and cached first.
                CimObjectReferencePair bootConfigSetting = GetBootConfigSetting(wsmanClient);

                System.Collections.ObjectModel.Collection<CimObjectReferencePair> objRefPairs = null;
                try
                {
                    // The class name follows the selected instance ID: ID_BOOT_CONFIG_SETTING_0
                    // uses AMT_BootSettingData, any other ID uses IPS_BootSettingData, both
                    // reached through CIM_ConcreteComponent.
                    objRefPairs = AssociationTraversalUntypedUtils.EnumerateAssociated(wsmanClient, bootConfigSetting.cimReference, bootConfigInstanceID == ID_BOOT_CONFIG_SETTING_0 ? "AMT_BootSettingData" : "IPS_BootSettingData", "CIM_ConcreteComponent");
                }
                catch (Exception e)
                {
                    // Enumeration errors are only logged and then handled like an empty result
                    // below.
                    Log.write(LogLevel.INFO, e);
                }

                if (objRefPairs != null && objRefPairs.Count > 0)
                {
                    // Only the first associated instance is used when several are returned.
                    bootSettingData = objRefPairs[0];
                }
                else
                {
                    Log.write(LogLevel.WARNING, "Unable to access boot setting data for host: " + wsmanClient.Connection.Host);
                }
            }

            return bootSettingData;
        }

        /// <summary>
        /// Writes to the cached bootSettingData field directly, so GetBootSettingData must already
        /// have filled it; otherwise the access throws and the method returns false.
        /// </summary>
        private bool SetBootSettingDataProperty(IWSManClient wsmanClient, string propertyName, string propertyValue)
        {
            try
            {
                CimObject.CimKeys cimKeys = new CimObject.CimKeys();
                string instanceID = bootSettingData.cimObject.GetField(KEY_INSTANCE_ID)[0].ToString();
                cimKeys.cimKeys.Add(new Key(KEY_INSTANCE_ID, instanceID));

                // SetOrAddField adds the property when the instance lacks it, so the put carries
                // it either way.
                bootSettingData.cimObject.SetOrAddField(propertyName, propertyValue);
                bootSettingData.cimObject.Put(cimKeys);
            }
            catch (Exception e)
            {
                Log.write(LogLevel.INFO, "Unable to set boot setting data property: {0} to {1}", propertyName, propertyValue);
                Log.write(LogLevel.WARNING, e);
                return false;
            }

            return true;
        }

        private CimObjectReferencePair GetBootConfigSetting(IWSManClient wsmanClient)
        {
            // Like GetBootSettingData, the result is cached in a field and only a found instance
            // stops later calls from querying again.
            if (bootConfigSetting.cimObject == null)
            {
                CimReference managedHost = AssociationTraversalUntypedUtils.DiscoverManagedHost(wsmanClient);
                if (managedHost != null)
                {
                    Collection<CimObjectReferencePair> objRefPairs = null;
                    List<KeyValuePair<string, string>> selectors = new List<KeyValuePair<string, string>>();
                    // The selector restricts the association walk to the instance whose InstanceID
                    // matches the ID set by InitConfigureBoot.
                    selectors.Add(new KeyValuePair<string, string>(KEY_INSTANCE_ID, bootConfigInstanceID));

                    try
                    {
                        // ID_BOOT_CONFIG_SETTING_0 selects CIM_BootConfigSetting and any other ID
                        // selects IPS_BootConfigSetting, both linked to the managed host by
                        // CIM_ElementSettingData.
                        objRefPairs = AssociationTraversalUntypedUtils.EnumerateAssociated(wsmanClient, managedHost, bootConfigInstanceID == ID_BOOT_CONFIG_SETTING_0 ? "CIM_BootConfigSetting" : "IPS_BootConfigSetting", "CIM_ElementSettingData", selectors);
                    }
                    catch (Exception e)
                    {
                        Log.write(LogLevel.INFO, e);
                    }

                    if (objRefPairs != null && objRefPairs.Count > 0)
                    {
                        bootConfigSetting = objRefPairs[0];
                    }
                    else
                    {
                        Log.write(LogLevel.INFO, "Unable to access boot configuration setting instance for host: " + wsmanClient.Connection.Host);
                    }
                }
                else
                {
                    Log.write(LogLevel.WARNING, "Unable to access managed host instance for: " + wsmanClient.Connection.Host);
                }
            }

            // On failure this returns the empty pair with null object and reference, which callers
            // must check before use.
            return bootConfigSetting;
        }
    }
}
