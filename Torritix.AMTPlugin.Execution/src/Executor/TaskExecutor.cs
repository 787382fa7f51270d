/*
 * Collects Intel AMT manageability settings and hardware inventory from a remote client over
 * WS-Management, and writes the results into data objects the caller supplies, along with a
 * TaskResults. Both public query methods work the same way. They get a WS-Man client from the
 * connection, fill SystemInfo through querySystemInfo, and then run a chain of helpers whose
 * boolean results decide the TaskResultCode and its description. Each helper does one CIM read (a
 * Get or an association enumeration), logs and swallows any exception, and reports failure by
 * returning null or false instead of throwing. The constant block holds CIM instance names,
 * property keys and status values used across the executor.
 */
namespace Torritix.AMTPlugin.Execution.Executor
{
    using Torritix.AMTPlugin.Data;
    using Torritix.AMTPlugin.Data.Reports;
    using Torritix.AMTPlugin.Data.Reports.HardwareInventory;
    using Torritix.AMTPlugin.Data.Reports.IntelManageability;
    using Torritix.AMTPlugin.Data.Settings.Connection;
    using Torritix.AMTPlugin.Data.Tasks;
    using Torritix.AMTPlugin.Execution.AMTUtils;
    using Torritix.AMTPlugin.Execution.Properties;
    using Torritix.AMTPlugin.Utils;
    using Torritix.AMTPlugin.Utils.Logging;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Net.NetworkInformation;
    using Microsoft.Win32;
    using System.Linq;

    
    // partial class that contains the QueryIntelManageability and QueryHardwareInventory methods
    internal partial class TaskExecutor : ITaskExecutor
    {
        /// <summary>
        /// Compared with CIM_PhysicalPackage.PackageType in GetMediaDeviceInfo and
        /// GetHDDModelNames. Only devices whose first physical package has this type are counted as
        /// CD/DVD or HDD; all others are skipped.
        /// </summary>
        private const int STORAGE_MEDIA_PACKAGE_TYPE = 15;
        /// <summary>
        /// Substring that IsDeviceDVD looks for in a package model name. String.Contains is
        /// case-sensitive, so a model reporting "dvd" in lower case does not match through this
        /// test.
        /// </summary>
        private const string MEDIA_DEVICE_DVD = "DVD";
        private const int STATUS_SUCCESS = 0;
        private const int STATUS_ERROR = 2;
        private const int IS_NEXT = 0;
        private const int IS_NEXT_SINGLE_USE = 1;
        private const int IS_NOT_NEXT = 32768;
        private const string BOOTSETTING_BIOSSETUP = "BIOSSetup";
        private const string BOOTSETTING_BIOSPAUSE = "BIOSPause";
        private const string BOOTSETTING_REFLASHBIOS = "ReflashBIOS";
        private const string KEY_INSTANCE_ID = "InstanceID";
        private const string ID_BOOT_CONFIG_SETTING_0 = "Intel(r) AMT: Boot Configuration 0";
        private const string ID_BOOT_CONFIG_SETTING_1 = "Intel(r) AMT:Boot Configuration 1";
        private const string BOOT_DIAGNOSTIC = "Intel(r) AMT: Force Diagnostic Boot";
        private const string STRUCTURED_BOOT_STRING = "StructuredBootString";
        private const string INSTANCE_INTEL_AMT = "Intel(r) AMT";
        private const string INSTANCE_MANAGED_SYSTEM = "ManagedSystem";
        private const string UNAUTHORIZED_ERROR = "401";
        private const int BIOS_PASSWORD_DEFAULT_MIN_LENGTH = 4;
        private const int BIOS_PASSWORD_DEFAULT_MAX_LENGTH = 32;
        private const string BIOS_ADMIN_PASSWORD = "Administrator Password";
        private const string BIOS_ADMIN_PASSWORD_MIN = "Admin Password Min";
        private const string BIOS_ADMIN_PASSWORD_MAX = "Admin Password Max";
        private const string BIOS_SYSTEM_PASSWORD = "System Password";
        private const string BIOS_SYSTEM_PASSWORD_MIN = "System Password Min";
        private const string BIOS_SYSTEM_PASSWORD_MAX = "System Password Max";
        private const int POST_REBOOT_SLEEP_TIME = 180000;
        /// <summary>
        /// Prefix of an IPv4-mapped IPv6 address; an IPv4 address written in IPv6 form starts with
        /// it.
        /// </summary>
        private const string Ip4Mapped = "::FFFF:";
        private const string BIOS_WIPE_HDD = "Remote Wipe-All Internal Drives";
        private const string BIOS_WIPE_HDD_UNSUPPORTED = "Unsupported";
        private const string BIOS_WIPE_HDD_UNARMED = "Unarmed";
        private const string BIOS_WIPE_HDD_ARMED = "Armed";
        private const string BIOS_WIPE_HDD_ERROR = "Error";
        private const string BIOS_CONFIGURATIONS = "BIOS Configurations";
        private const string BIOS_ATTRIBUTE_NAME = "AttributeName";
        private const string BIOS_CURRENT_VALUE = "CurrentValue";
        private const string BIOS_PENDING_VALUE = "PendingValue";
        private const string BIOS_IS_SET = "IsSet";
        private const string SET_BIOS_SUCCEEDED = "ReturnValue = 0";
        /// <summary>
        /// Batch script that reads its positional arguments in the order address, user name,
        /// password, attribute name, attribute value, and passes them to a winrm SetBIOSAttribute
        /// call using Kerberos on port 16993. Any caller must supply the arguments in exactly this
        /// order.
        /// </summary>
        private const string SET_BIOS_SCRIPT = "\r\n        echo off\r\n        set address=%1\r\n        set username=%2\r\n        set password=%3\r\n        set attributeName=%4\r\n        set attributeValue=%5\r\n        call winrm invoke SetBIOSAttribute http://schemas.dmtf.org/wbem/wscim/1/cim-schema/2/CIM_BIOSService -remote:https://%address%:16993/wsman -u:%username% -p:%password% -a:Kerberos -encoding:utf-8 -SPNPort @{AttributeName=%attributeName%;AttributeValue=%attributeValue%}\r\n        ";
        private const string SERVICE_STATE_RUNNING = "Running";
        private const string SERVICE_STATUS_OK = "OK";
        private const string LMS_SERVICE_NAME = "LMS";
        private const string ASSET_TAG_DEFAULT = "CIM_Chassis";
        private const string DEVICE_ID = "DeviceID";
        private const string ELEMENT_NAME = "ElementName";
        private const string CHEMISTRY = "Chemistry";
        private const string DESIGN_CAPACITY = "DesignCapacity";
        private const string FULL_CHARGE_CAPACITY = "FullChargeCapacity";
        private const string OP_STATUS = "OperationalStatus";
        private const string HEALTH_STATE = "HealthState";
        private const string ENABLED_STATE = "EnabledState";
        private const string REQUESTED_STATE = "RequestedState";
        private const string BATTERY_STATUS = "BatteryStatus";
        private const string CHARGING_STATUS = "ChargingStatus";
        private const string CHARGE_REMAINING = "EstimatedChargeRemaining";

        /// <summary>
        /// Instance fields rather than locals, so values stored in them stay on this executor
        /// object between method calls.
        /// </summary>
        private string bootConfigInstanceID;
        private Intel.Manageability.Cim.Untyped.CimObjectReferencePair bootConfigSetting;
        private Intel.Manageability.Cim.Untyped.CimObjectReferencePair bootSettingData;
        private Collection<Intel.Manageability.Cim.Untyped.CimObjectReferencePair> orderedComponents;

        /// <summary>
        /// Queries the Intel Manageability Information
        /// </summary>
        /// <param name="connection">Instance of Connection</param>
        /// <param name="systemInfo">Instance of SystemInfo</param>
        /// <param name="intelManageabilityInfo">Instance of IntelManageabilityInfo</param>
        /// <returns>TaskResults containing the result of the operation.</returns>
        public TaskResults QueryIntelManageability(Connection connection, SystemInfo systemInfo, IntelManageabilityInfo intelManageabilityInfo)
        {
            // ToString is called on both arguments before any check, so a null connection or
            // systemInfo throws here, before anything is queried.
            Log.write(LogLevel.Verbose, "EXECUT-QIM1: Entering with connection: " + connection.ToString() + Log.STR_DELIM + "systemInfo: " + systemInfo.ToString());

            // The result starts as Success with the client's network address. Only the failure
            // branches below overwrite the code and description.
            TaskResults taskResults = new TaskResults(connection.NetworkAddress, TaskResultCode.Success);
            // A null client means the target could not be reached, which leads to the
            // ClientUnavailable branch.
            Intel.Manageability.WSManagement.IWSManClient WSManClient = GetWsManClient(connection);
            if (WSManClient != null)
            {
                // querySystemInfo must succeed first because later steps read systemInfo:
                // GetPowerPackage uses MachineType, and the KVM/consent gate uses FirmwareVersion.
                if (querySystemInfo(WSManClient, systemInfo))
                {
                    // The || operators short-circuit. If the management type is Unknown, the
                    // redirection and power-package queries never run, and their fields keep
                    // whatever values they had before.
                    if (!GetManagementType(WSManClient, intelManageabilityInfo) || !GetRedirectionSettings(WSManClient, intelManageabilityInfo) || !GetPowerPackage(WSManClient, systemInfo, intelManageabilityInfo))
                    {
                        taskResults.ResultCode = TaskResultCode.QueryInformationFailed;
                        taskResults.ResultDescription = ResultDescription.Default.MANAGEABILITY_ACCESS_ERROR;
                    }
                    else if (intelManageabilityInfo.ManagementType == ManagementType.AMT) // only query KVM and UserConsent settings on Intel AMT systems
                    {
                        // set defaults
                        intelManageabilityInfo.KVMEnabled = false;
                        // UserConsent stays None unless GetUserConsent reads an OptInRequired
                        // value it recognises, and the timeout stays 0 unless the service reports
                        // one.
                        intelManageabilityInfo.UserConsent = UserConsent.None;
                        intelManageabilityInfo.UserConsentTimeout = 0;

                        // For example, with firmware "5.2" the check fails, and the result keeps
                        // KVMEnabled false, UserConsent None and timeout 0 while still reporting
                        // Success.
                        if (IsFirmwareVersionAtLeast(systemInfo.FirmwareVersion, "6.0")) // only query for KVM and user consent settings on AMT 6.0 and later
                        { 
                            // The boolean results are not checked, so if either query fails the
                            // defaults set above remain and the task result is unchanged.
                            GetKVMEnabled(WSManClient, intelManageabilityInfo); 
                            GetUserConsent(WSManClient, intelManageabilityInfo);
                        }
                    }                    
                }
                else
                {
                    taskResults.ResultCode = TaskResultCode.QueryInformationFailed;
                    taskResults.ResultDescription = ResultDescription.Default.SYSTEMINFO_ACCESS_ERROR;
                }
            }
            else
            {
                taskResults.ResultCode = TaskResultCode.ClientUnavailable;
                taskResults.ResultDescription = ResultDescription.Default.CLIENT_UNAVAILABLE;
            } 

            Log.write(LogLevel.Verbose, "EXECUT-QIM2: Exiting with taskResults : " + taskResults.ToString());
            return taskResults;
        }

        /// <summary>
        /// Determines whether the target is Intel Manageability Standard, AMT or Unknown.
        /// </summary>
        /// <param name="wsmanClient">Instance of CimWsmanClient.</param>
        /// <returns>The Intel Manageability type of the client</returns>
        public static ManagementType GetManagementType(Intel.Manageability.WSManagement.IWSManClient wsmanClient)
        {
            Collection<Intel.Manageability.Cim.Typed.CIM_ComputerSystem> computerSystem;
            try
            {
                // The Name key limits the enumeration to CIM_ComputerSystem instances whose Name
                // equals INTEL_AMT.
                Intel.Manageability.Cim.Typed.CIM_ComputerSystem.CimKeys keys = new Intel.Manageability.Cim.Typed.CIM_ComputerSystem.CimKeys();
                keys.Name = INTEL_AMT;
                computerSystem = Intel.Manageability.Cim.Typed.CIM_ComputerSystem.Enumerate(wsmanClient, keys);
            }
            catch (Exception ex)
            {
                // An enumeration exception is treated the same as finding no instances, so the
                // method falls through to Unknown.
                computerSystem = null;
                Log.write(LogLevel.Verbose, "EXECUT-GMT1: Unable to enumerate CIM_ComputerSystem");                
                Log.write(LogLevel.Verbose, ex, "");
            }

            if (computerSystem != null)
            {
                foreach (Intel.Manageability.Cim.Typed.CIM_ComputerSystem currentComputerSystem in computerSystem)
                {
                    // The first instance whose ElementName equals either constant decides the
                    // type. Instances matching neither are skipped.
                    if (currentComputerSystem.ElementName == MANAGEABILITY_STANDARD)
                    {
                        return ManagementType.Standard;
                    }
                    else if (currentComputerSystem.ElementName == MANAGEABILITY_AMT)
                    {
                        return ManagementType.AMT;
                    }
                }
            }
            // Reached when enumeration threw, returned nothing, or no ElementName matched.
            return ManagementType.Unknown;
        }

        private static Boolean GetManagementType(Intel.Manageability.WSManagement.IWSManClient wsmanClient, IntelManageabilityInfo intelManageabilityInfo)
        {
            // Unknown is still written into the info object. The false return for Unknown is what
            // makes QueryIntelManageability report MANAGEABILITY_ACCESS_ERROR.
            intelManageabilityInfo.ManagementType = GetManagementType(wsmanClient);    
            return (intelManageabilityInfo.ManagementType != ManagementType.Unknown);
        }

        /// <summary>
        /// Determines whether KVM redirection is enabled on the Intel AMT client.
        /// </summary>
        /// <param name="WSManClient">Instance of CimWsmanClient.</param>
        /// <param name="intelManageabilityInfo">Instance of IntelManageabilityInfo.</param>
        /// <returns>True if the KVM state was determined.</returns>
        private static Boolean GetKVMEnabled(Intel.Manageability.WSManagement.IWSManClient wsmanClient, IntelManageabilityInfo intelManageabilityInfo)
        {
            // Stays false when the setting data could not be read or did not include
            // EnabledByMEBx. In that case KVMEnabled is left as the caller set it.
            Boolean result = false;
            Intel.Manageability.Cim.Typed.IPS_KVMRedirectionSettingData kvmRedirectSettingData = GetKVMRedirectionSettingData(wsmanClient);
            if (kvmRedirectSettingData != null)
            {
              if (kvmRedirectSettingData.EnabledByMEBxExist == true) // only set result if the return code was valid
              {
                intelManageabilityInfo.KVMEnabled = kvmRedirectSettingData.EnabledByMEBx;
                result = true;
              }
            }
            return result;
        }

        /// <summary>
        /// Retrieves the KVMRedirectionSettingData instance of the AMT client.
        /// </summary>
        /// <param name="WSManClient">Instance of CimWsmanClient.</param>
        /// <returns>Instance of IPS_KVMRedirectionSettingData</returns>
        private static Intel.Manageability.Cim.Typed.IPS_KVMRedirectionSettingData GetKVMRedirectionSettingData(Intel.Manageability.WSManagement.IWSManClient wsmanClient)
        {
            Intel.Manageability.Cim.Typed.IPS_KVMRedirectionSettingData kvmRedirectionSettingData = null;
            try
            {
                kvmRedirectionSettingData = new Intel.Manageability.Cim.Typed.IPS_KVMRedirectionSettingData(wsmanClient);
                // Get fills the new instance from the client. Any exception in construction or Get
                // is turned into a null return.
                kvmRedirectionSettingData.Get();
            }
            catch (Exception ex)
            {
                kvmRedirectionSettingData = null;       
                Log.write(LogLevel.Verbose, "EXECUT-GKR1: Unable to access IPS_KVMRedirectionSettingData instance");                
                Log.write(LogLevel.Verbose, ex, "");
            }
            return kvmRedirectionSettingData;
        }

        /// <summary>
        /// Determines if opt in is required on the Intel AMT client.
        /// </summary>
        /// <param name="WSManClient">Instance of CimWsmanClient.</param>
        /// <param name="intelManageabilityInfo">Instance of IntelManageabilityInfo.</param>
        /// <returns>True if the opt-in status was determined.</returns>
        private bool GetUserConsent(Intel.Manageability.WSManagement.IWSManClient wsmanClient, IntelManageabilityInfo intelManageabilityInfo)
        {
            // Starts true and becomes false only when the service itself cannot be read. A service
            // reporting neither property still counts as success.
            bool result = true;
            Intel.Manageability.Cim.Typed.IPS_OptInService optInService = GetOptInService(wsmanClient);

            if (optInService != null)
            {
                if (optInService.OptInRequiredExist) 
                {
                    // OptInRequired 1 maps to KVM consent and uint.MaxValue maps to consent for
                    // all sessions. Any other value, such as 0, leaves UserConsent unchanged.
                    if (optInService.OptInRequired == 1)
                    {
                        intelManageabilityInfo.UserConsent = UserConsent.KVM;
                    }
                    else if (optInService.OptInRequired == uint.MaxValue)
                    {
                        intelManageabilityInfo.UserConsent = UserConsent.All;
                    }
                }
                if (optInService.OptInCodeTimeoutExist) 
                {
                    // The timeout is copied only when the service reports it. Otherwise the
                    // caller's value (0 from QueryIntelManageability) stays.
                    intelManageabilityInfo.UserConsentTimeout = (Int32)optInService.OptInCodeTimeout;
                }                 
            }
            else
            {
                result = false;
            }
            return result;
        }

        /// <summary>
        /// Retrieves the OptIn service instance of the AMT client.
        /// </summary>
        /// <param name="WSManClient">Instance of CimWsmanClient.</param>
        /// <returns>Instance of IPS_OptInService</returns>
        private static Intel.Manageability.Cim.Typed.IPS_OptInService GetOptInService(Intel.Manageability.WSManagement.IWSManClient wsmanClient)
        {
            Intel.Manageability.Cim.Typed.IPS_OptInService optInService = null;
            try
            {
                optInService = new Intel.Manageability.Cim.Typed.IPS_OptInService(wsmanClient);
                // A failed Get makes the whole method return null, which GetUserConsent treats as
                // failure.
                optInService.Get();
            }
            catch (Exception ex)
            {
                optInService = null; 
                Log.write(LogLevel.Verbose, "EXECUT-GOS1: Unable to retrieve an IPS_OptInService instance");                
                Log.write(LogLevel.Verbose, ex, "");
            }
            return optInService;
        }

        /// <summary>
        /// Determines the SOL and IDER status on the Intel AMT client.
        /// </summary>
        /// <param name="WSManClient">Instance of CimWsmanClient</param>
        /// <param name="intelManageabilityInfo">Instance of IntelManageabilityInfo</param>
        /// <returns>True if the redirection settings were determined.</returns>
        private static bool GetRedirectionSettings(Intel.Manageability.WSManagement.IWSManClient wsmanClient, IntelManageabilityInfo intelManageabilityInfo)
        {
            bool result = false;
            Intel.Manageability.Cim.Typed.AMT_RedirectionService redirectionService = GetRedirectionService(wsmanClient);
            // Both flags are cleared first, so a failed query reports SOL and IDER as disabled, in
            // addition to returning false.
            intelManageabilityInfo.SolEnabled = false;
            intelManageabilityInfo.IderEnabled = false;

            if (redirectionService != null && redirectionService.EnabledStateExist)
            {
                // A SolAndIDER state passes both tests below and sets both flags. SolOnly sets
                // only SolEnabled, and IderOnly sets only IderEnabled.
                if (redirectionService.EnabledState == (uint)RedirectionEnabledState.SolOnly ||
                    redirectionService.EnabledState == (uint)RedirectionEnabledState.SolAndIDER)
                {
                    intelManageabilityInfo.SolEnabled = true;
                }
                if (redirectionService.EnabledState == (uint)RedirectionEnabledState.IderOnly ||
                    redirectionService.EnabledState == (uint)RedirectionEnabledState.SolAndIDER)
                {
                    intelManageabilityInfo.IderEnabled = true;
                }
                // Success requires only that the service was read and reported EnabledState. A
                // state matching none of the three values still returns true, with both flags
                // false.
                result = true;
            }
            return result;
        }

        /// <summary>
        /// Retrieves the RedirectionService instance of the AMT client.
        /// </summary>
        /// <param name="WSManClient">Instance of CimWsmanClient.</param>
        /// <returns>Instance of AMT_RedirectionService.</returns>
        private static Intel.Manageability.Cim.Typed.AMT_RedirectionService GetRedirectionService(Intel.Manageability.WSManagement.IWSManClient wsmanClient)
        {
            Intel.Manageability.Cim.Typed.AMT_RedirectionService redirectionService = null;
            try
            {
                redirectionService = new Intel.Manageability.Cim.Typed.AMT_RedirectionService(wsmanClient);
                redirectionService.Get();
            }
            catch (Exception ex)
            {
                redirectionService = null;
                Log.write(LogLevel.Verbose, "EXECUT-GRS1: Unable to access AMTRedirectionService");                
                Log.write(LogLevel.Verbose, ex, "");
            }
            return redirectionService;
        }

        /// <summary>
        /// Determines the power package on the target.
        /// </summary>
        /// <param name="wsmanClient">Instance of CimWsmanClient.</param>
        /// <param name="systemInfo">Instance of SystemInfo</param>
        /// <param name="intelManageabilityInfo">Instance of IntelManageabilityInfo</param>
        /// <returns>True if the power package was successfully determined.</returns>
        private static bool GetPowerPackage(Intel.Manageability.WSManagement.IWSManClient wsmanClient, SystemInfo systemInfo, IntelManageabilityInfo intelManageabilityInfo)
        {
            // The method fails only when no power scheme could be read. A scheme whose GUID
            // matches no known package still returns true, with PowerPackage left null.
            bool result = true;
            Intel.Manageability.Cim.Typed.AMT_SystemPowerScheme powerScheme = GetPowerScheme(wsmanClient);
            intelManageabilityInfo.PowerPackage = null;

            if (powerScheme != null)
            {
                // The machine type selects both the GUID table and the package-name list. An
                // integer key in the GUID table is used as a position in the list, so the two must
                // stay aligned.
                IDictionary<int, string> schemeGuids = systemInfo.MachineType == MachineType.Notebook ? MobilePowerPackageGUIDs : DesktopPowerPackageGUIDs;
                IList<string> schemePackages = systemInfo.MachineType == MachineType.Notebook ? Data.Tasks.ConfigureIntelManageability.MobilePowerPackages : Data.Tasks.ConfigureIntelManageability.DesktopPowerPackages;

                foreach (Int32 index in schemeGuids.Keys)
                {
                    // For example, if key 2 holds the scheme's GUID, PowerPackage becomes
                    // schemePackages[2]. There is no break, so if several keys match, the last one
                    // visited wins.
                    if (schemeGuids[index] == powerScheme.SchemeGUID)
                    {
                        intelManageabilityInfo.PowerPackage = schemePackages[index];
                    }
                }                
            }
            else // return false if not able to retrieve power package
            {
                result = false;
                Log.write(LogLevel.Info, "EXECUT-GPP1: Unable to access AMT_SystemPowerScheme");
            }
            return result;
        }

        /// <summary>
        /// Retrieves the current Power scheme instance of the AMT client.
        /// </summary>
        /// <param name="WSManClient">Instance of CimWsmanClient.</param>
        /// <returns>Instance of AMT_SystemPowerScheme</returns>
        private static Intel.Manageability.Cim.Typed.AMT_SystemPowerScheme GetPowerScheme(Intel.Manageability.WSManagement.IWSManClient wsmanClient)
        {
            Intel.Manageability.Cim.Typed.AMT_SystemPowerScheme amtPowerScheme = null;
            // discover the Intel(r) AMT instance to get reference to AMT_SystemPowerScheme instance
            String elementName = String.Empty;
            // Without a reference to the Intel(r) AMT instance there is nothing to traverse, and
            // null is returned without logging.
            Intel.Manageability.Cim.CimReference amtReference = AssociationTraversalTypedUtils.DiscoverIntelAMT(wsmanClient, out elementName);
            if (amtReference != null)
            {
                // enumerate the power scheme instances associated with this Intel(r) AMT instance
                Collection<Intel.Manageability.Cim.Typed.CimBase> enumeratedAMTPowerSchemes = AssociationTraversalTypedUtils.EnumerateAssociated(wsmanClient, amtReference, typeof(Intel.Manageability.Cim.Typed.AMT_SystemPowerScheme), typeof(Intel.Manageability.Cim.Typed.CIM_ElementSettingData));
                // Power schemes are those associated with the AMT instance through
                // CIM_ElementSettingData.
                if (enumeratedAMTPowerSchemes != null && enumeratedAMTPowerSchemes.Count > 0)
                {
                    // find out the one that is marked current
                    foreach (Intel.Manageability.Cim.Typed.AMT_SystemPowerScheme currentPowerScheme in enumeratedAMTPowerSchemes)
                    {
                        // discover the association with CIM_ElementSettingData
                        Collection<Intel.Manageability.Cim.Typed.CimBase> enumAssociations = AssociationTraversalTypedUtils.EnumerateAssociations(wsmanClient, currentPowerScheme.Reference, typeof(Intel.Manageability.Cim.Typed.CIM_ElementSettingData));
                        if (enumAssociations != null && enumAssociations.Count > 0)
                        {
                            // The firmware version decides which of the two matching rules below
                            // applies. It is read once for each scheme that has associations.
                            String fwVer = GetFwVersion(wsmanClient);
                            foreach (Intel.Manageability.Cim.Typed.CimBase enumInstance in enumAssociations)
                            {
                                Intel.Manageability.Cim.Typed.CIM_ElementSettingData currentSettingData = (Intel.Manageability.Cim.Typed.CIM_ElementSettingData)enumInstance;
                                try
                                {
                                    // below 5.1, take the current setting data that refers to an AMT_SystemPowerScheme
                                    if (!IsFirmwareVersionAtLeast(fwVer, "5.1"))
                                    {
                                        // Below 5.1 the association must be marked current
                                        // (IsCurrent == 1), and its SettingData reference must
                                        // point at the AMT_SystemPowerScheme resource URI. A new
                                        // instance is then loaded from that reference.
                                        if (currentSettingData.IsCurrentExist && currentSettingData.IsCurrent == 1 && currentSettingData.SettingData.referenceParameters.ResourceURI.Equals("http://intel.com/wbem/wscim/1/amt-schema/1/AMT_SystemPowerScheme"))
                                        {
                                            amtPowerScheme = new Intel.Manageability.Cim.Typed.AMT_SystemPowerScheme(wsmanClient);
                                            amtPowerScheme.Get(currentSettingData.SettingData);
                                            break;
                                        }
                                    }
                                    // 5.1 and above, take the current setting data
                                    else 
                                    {
                                        // From 5.1 on, any association marked current is accepted,
                                        // and the enumerated scheme object is reloaded from the
                                        // association's SettingData reference.
                                        if (currentSettingData.IsCurrentExist && currentSettingData.IsCurrent == 1)
                                        {
                                            currentPowerScheme.Get(currentSettingData.SettingData);
                                            amtPowerScheme = currentPowerScheme;
                                            // This break leaves only the inner loop. The outer
                                            // loop goes on to the next scheme, so a later scheme
                                            // with a current association replaces the earlier
                                            // result.
                                            break;
                                        }
                                    }
                                }
                                catch (Exception ex)
                                {
                                    // A failure on one association is logged and the next
                                    // association is tried. amtPowerScheme keeps any earlier
                                    // value.
                                    Log.write(LogLevel.Verbose, "EXECUT-GPM1: Unable to access AMT_SystemPowerScheme");                
                                    Log.write(LogLevel.Verbose, ex, "");
                                }
                            }
                        }
                        // couldn't retrieve the CIM_ElementSettingData
                        else
                        {
                            Log.write(LogLevel.Verbose, "EXECUT-GPM2: Unable to access CIM_ElementSettingData");
                        }
                    }
                }
                // couldn't retrieve AMT_SystemPowerScheme as there is no association between CIM_ElementSettingData and AMT_SystemPowerScheme
                else
                {
                    Log.write(LogLevel.Verbose, "EXECUT-GPM3: Unable to access AMT_SystemPowerScheme");
                }
            }
            // Null when discovery, enumeration or every Get failed, or when no association was
            // marked current.
            return amtPowerScheme;
        }

        /// <summary>
        /// Queries the Hardware Inventory Information
        /// </summary>
        /// <param name="connection">Instance of Connection</param>
        /// <param name="systemInfo">Instance of SystemInfo</param>
        /// <param name="colCdDvdInfo">List of CdDvdInfo instances to populate</param>
        /// <param name="colHddInfo">List of HddInfo instances to populate</param>
        /// <param name="colMemoryInfo">List of MemoryInfo instances to populate</param>
        /// <param name="colNetworkDeviceInfo">List of NetworkDeviceInfo instances to populate</param>
        /// <param name="colProcessorInfo">List of ProcessorInfo instances to populate</param>
        /// <returns>TaskResults containing the result of the operation.</returns>
        public TaskResults QueryHardwareInventory(Connection connection, SystemInfo systemInfo, ICollection<CdDvdInfo> colCdDvdInfo, ICollection<HddInfo> colHddInfo, ICollection<MemoryInfo> colMemoryInfo, ICollection<NetworkDeviceInfo> colNetworkDeviceInfo, ICollection<ProcessorInfo> colProcessorInfo)
        {
            // As in QueryIntelManageability, a null connection or systemInfo throws here.
            Log.write(LogLevel.Verbose, "EXECUT-QHI1: Entering withconnection: " + connection.ToString() + Log.STR_DELIM + "systemInfo: " + systemInfo.ToString());
            
            TaskResults taskResults = new TaskResults(connection.NetworkAddress, TaskResultCode.Success);
            Intel.Manageability.WSManagement.IWSManClient WSManClient = GetWsManClient(connection);
            if (WSManClient != null)
            {

                if (querySystemInfo(WSManClient, systemInfo))
                {                       
                    // The areas run in a fixed order: media, memory, processor, then network. The
                    // first failure stops the rest, so the collections for later areas stay as the
                    // caller passed them.
                    if (!GetMediaDeviceInfo(WSManClient, colCdDvdInfo, colHddInfo))
                    {                       
                        taskResults.ResultCode = TaskResultCode.QueryInformationFailed;
                        taskResults.ResultDescription = ResultDescription.Default.NO_MEDIA_DEVICE_INFO;
                    }
                    else if (!GetMemoryInfo(WSManClient, colMemoryInfo))
                    {
                        taskResults.ResultCode = TaskResultCode.QueryInformationFailed;
                        taskResults.ResultDescription = ResultDescription.Default.NO_MEMORY_INFO;
                    }
                    else if (!GetProcessorInfo(WSManClient, colProcessorInfo))
                    {
                        taskResults.ResultCode = TaskResultCode.QueryInformationFailed;
                        taskResults.ResultDescription = ResultDescription.Default.NO_PROCESSOR_INFO;
                    }
                    else
                    {
                        // Network devices are queried only after the other three succeed, and that
                        // call receives taskResults so it can set the result itself.
                        GetNetworkDeviceInfo(WSManClient, colNetworkDeviceInfo, taskResults);
                    }
                }
                else
                {
                    taskResults.ResultCode = TaskResultCode.QueryInformationFailed;
                    taskResults.ResultDescription = ResultDescription.Default.SYSTEMINFO_ACCESS_ERROR;
                }
            }
            else
            {
                taskResults.ResultCode = TaskResultCode.ClientUnavailable;
                taskResults.ResultDescription = ResultDescription.Default.CLIENT_UNAVAILABLE;
            }
            Log.write(LogLevel.Verbose, "EXECUT-QHI2: Exiting with taskResults : " + taskResults.ToString());

            return taskResults;
        }

        private static bool GetMediaDeviceInfo(Intel.Manageability.WSManagement.IWSManClient wsmanClient, ICollection<CdDvdInfo> colCdDvdInfo, ICollection<HddInfo> colHddInfo)
        {
            // Becomes true only when at least one device with a storage-media package is added.
            // Devices are otherwise skipped or logged.
            bool result = false;
 
            Intel.Manageability.Cim.CimReference hostRef = AssociationTraversalTypedUtils.DiscoverManagedHost(wsmanClient);
            if (hostRef != null)
            {
                // DiscoverManagedHost is called again here instead of reusing hostRef. Devices are
                // those associated with the host through CIM_SystemDevice.
                Collection<Intel.Manageability.Cim.Typed.CimBase> mediaDevices = AssociationTraversalTypedUtils.EnumerateAssociated(wsmanClient, AssociationTraversalTypedUtils.DiscoverManagedHost(wsmanClient), typeof(Intel.Manageability.Cim.Typed.CIM_MediaAccessDevice), typeof(Intel.Manageability.Cim.Typed.CIM_SystemDevice));
                if (mediaDevices != null)
                {
                    foreach (Intel.Manageability.Cim.Typed.CIM_MediaAccessDevice MAD in mediaDevices)
                    {
                        // The package comes from the CIM_Realizes association with the "Dependent"
                        // role string. Only the first returned package (index 0) is checked.
                        Collection<Intel.Manageability.Cim.Typed.CimBase> physicalPackage = AssociationTraversalTypedUtils.EnumerateAssociated(wsmanClient, MAD.Reference,
                                    typeof(Intel.Manageability.Cim.Typed.CIM_PhysicalPackage),
                                    typeof(Intel.Manageability.Cim.Typed.CIM_Realizes), "Dependent", null);
                        if (physicalPackage != null && physicalPackage.Count > 0)
                        {
                            Intel.Manageability.Cim.Typed.CIM_PhysicalPackage physicalPackageInstance = (Intel.Manageability.Cim.Typed.CIM_PhysicalPackage)physicalPackage[0];
                            if (physicalPackageInstance.PackageType == STORAGE_MEDIA_PACKAGE_TYPE)
                            {
                                // IsDeviceDVD decides the kind. A storage device that is not
                                // classed as DVD is recorded as an HDD.
                                if (IsDeviceDVD(MAD, physicalPackageInstance))
                                {
                                    // MediaDevice is CdDvd
                                    CdDvdInfo cdDvdInfo = new CdDvdInfo();
                                    if (physicalPackageInstance.ModelExist)
                                    {
                                        // The model is trimmed of surrounding whitespace. When no
                                        // model is reported, CdDvdModel keeps its default.
                                        cdDvdInfo.CdDvdModel = physicalPackageInstance.Model.Trim();
                                    }
                                    colCdDvdInfo.Add(cdDvdInfo);
                                }
                                else
                                {
                                    // MediaDevice is Hdd
                                    HddInfo hddInfo = new HddInfo();
                                    // MaxMediaSize × 1000, divided by 1024 three times with
                                    // integer division. For example, 250,000,000 × 1000 =
                                    // 250,000,000,000, and dividing by 1,073,741,824 gives 232.83,
                                    // which is stored as 232.
                                    Int64 gigaSize = (Int64)(MAD.MaxMediaSize * 1000) / 1024 / 1024 / 1024;
                                    if (physicalPackageInstance.ModelExist)
                                    {
                                        hddInfo.HddModel = physicalPackageInstance.Model.Trim();
                                    }
                                    // The truncated size is narrowed to Int32 for HddSize.
                                    hddInfo.HddSize = (Int32)gigaSize;
                                    colHddInfo.Add(hddInfo);
                                }
                                // One qualifying device is enough to make the whole media query
                                // succeed.
                                result = true;
                            }
                        }
                        else
                        {
                            // A device with no physical package is logged and skipped. The
                            // remaining devices are still processed.
                            Log.write(LogLevel.Info, "EXECUT-GMD1: Unable to access CIM_PhysicalPackage for host: " + wsmanClient.Connection.Host);
                        }
                    }
                }
                else
                {
                    Log.write(LogLevel.Info, "EXECUT-GMD2: Unable to access CIM_MediaAccessDevice for host: " + wsmanClient.Connection.Host);
                }
            }
            else
            {
                Log.write(LogLevel.Info, "EXECUT-GMD3: Unable to access managed host object on Intel AMT client: " + wsmanClient.Connection.Host);
            }
            return result;
        }

        /// <summary>
        /// Walks the same host, device and package associations as GetMediaDeviceInfo, but collects
        /// only trimmed model names of storage devices that are not classed as DVD. It returns an
        /// empty list rather than null when discovery or enumeration fails.
        /// </summary>
        private static ICollection<string> GetHDDModelNames(Intel.Manageability.WSManagement.IWSManClient wsmanClient)
        {
            ICollection<string> hddNames = new List<string>();
            Intel.Manageability.Cim.CimReference hostRef = AssociationTraversalTypedUtils.DiscoverManagedHost(wsmanClient);
            if (hostRef != null)
            {
                Collection<Intel.Manageability.Cim.Typed.CimBase> mediaDevices = AssociationTraversalTypedUtils.EnumerateAssociated(wsmanClient, hostRef,
                                typeof(Intel.Manageability.Cim.Typed.CIM_MediaAccessDevice),
                                typeof(Intel.Manageability.Cim.Typed.CIM_SystemDevice));
                if (mediaDevices != null)
                {
                    foreach (Intel.Manageability.Cim.Typed.CIM_MediaAccessDevice MAD in mediaDevices)
                    {
                        Collection<Intel.Manageability.Cim.Typed.CimBase> physicalPackage = AssociationTraversalTypedUtils.EnumerateAssociated(wsmanClient, MAD.Reference,
                                    typeof(Intel.Manageability.Cim.Typed.CIM_PhysicalPackage),
                                    typeof(Intel.Manageability.Cim.Typed.CIM_Realizes), "Dependent", null);
                        if (physicalPackage != null && physicalPackage.Count > 0)
                        {
                            Intel.Manageability.Cim.Typed.CIM_PhysicalPackage physicalPackageInstance = (Intel.Manageability.Cim.Typed.CIM_PhysicalPackage)physicalPackage[0];
                            // All three conditions must hold: storage package type, not a DVD by
                            // IsDeviceDVD, and a reported model. Devices without a model add
                            // nothing.
                            if (physicalPackageInstance.PackageType == STORAGE_MEDIA_PACKAGE_TYPE &&
                                !IsDeviceDVD(MAD, physicalPackageInstance) && physicalPackageInstance.ModelExist)
                            {
                                hddNames.Add(physicalPackageInstance.Model.Trim());
                            }
                        }
                    }
                }
                else
                {
                    Log.write(LogLevel.Info, "EXECUT-GHN1: Unable to access CIM_MediaAccessDevice for host: " + wsmanClient.Connection.Host);
                }
            }
            else
            {
                Log.write(LogLevel.Info, "EXECUT-GHN2: Unable to access managed host object on Intel AMT client: " + wsmanClient.Connection.Host);
            }
            // The list may be empty. Failures show up only in the log.
            return hddNames;
        }
        
        /// <summary>
        /// Classes a storage device as CD/DVD by either of two independent tests. A drive can be
        /// classed as DVD purely by its small capacity, even if its model name has no "DVD" in it.
        /// </summary>
        private static Boolean IsDeviceDVD(Intel.Manageability.Cim.Typed.CIM_MediaAccessDevice device, Intel.Manageability.Cim.Typed.CIM_PhysicalPackage physicalPackage)
        {
            // The first test checks the model name for "DVD". The second classes the device as DVD
            // when it reports a MaxMediaSize below Settings.Default.MIN_HDD_SIZE; a device
            // reporting no size can only match through its name.
            return ((physicalPackage.ModelExist && physicalPackage.Model.Contains(MEDIA_DEVICE_DVD)) ||
                    (device.MaxMediaSizeExist && device.MaxMediaSize < Settings.Default.MIN_HDD_SIZE));
        }

    }
}
