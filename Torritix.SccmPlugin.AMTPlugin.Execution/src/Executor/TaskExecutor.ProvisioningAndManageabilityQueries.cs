/*
 * Gathers Intel AMT provisioning details, manageability settings and battery health from a remote
 * client over WS-Management, and writes them into report objects supplied by the caller. The
 * provisioning helpers fill a ProvisioningInfo in two steps: InitProvisioningInfo writes
 * placeholder defaults, then one of the Get*Provisioning methods overwrites only the fields its
 * record carries. QueryIntelManageability and QueryBatteryHealth first open a WS-Management client
 * and run querySystemInfo. They then call the private query helpers and turn each failure into a
 * TaskResults code and description. Each retrieval helper catches and logs its own exceptions and
 * returns null or false, so callers test results rather than catching.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Intel.Manageability.WSManagement;
using Intel.Manageability.Cim;
using Intel.Manageability.Cim.Typed;
using Torritix.SccmPlugin.AMTPlugin.Utils;
using Torritix.SccmPlugin.AMTPlugin.Utils.Logging;
using Torritix.SccmPlugin.AMTPlugin.Execution.Properties;
using Torritix.SccmPlugin.AMTPlugin.Data.Settings.Connection;
using Torritix.SccmPlugin.AMTPlugin.Data.Tasks;
using Torritix.SccmPlugin.AMTPlugin.Data.Reports.IntelManageability;
using Torritix.SccmPlugin.AMTPlugin.Data.Reports.BatteryHealth;
using Provisioning = Torritix.SccmPlugin.AMTPlugin.Data.Reports.Provisioning;
using AMT = Intel.Manageability.Cim.Typed;

using AMTUtils = Torritix.SccmPlugin.AMTPlugin.Execution.AMTUtils;

namespace Torritix.SccmPlugin.AMTPlugin.Execution.Executor
{
    /// <summary>
    /// Handle all task executions.
    /// </summary>
    internal partial class TaskExecutor : ITaskExecutor
    {
        #region Provisioning
        /// <summary>
        /// Fills provisioningInfo from the audit record returned by the setup and configuration
        /// service. Returns false only when the audit call itself throws. Later conversion steps
        /// are not guarded, so an exception there propagates to the caller.
        /// </summary>
        private static bool GetProvisioningAuditRecord(AMT_SetupAndConfigurationService setupAndConfigurationService, Torritix.SccmPlugin.AMTPlugin.Data.Reports.Provisioning.ProvisioningInfo provisioningInfo, TaskResults taskResults)
        {
            byte tlsMode = 0;
            bool dns = false;
            bool hostInitiated = false;
            string fqdn = string.Empty;
            byte hashAlgorithm = 0;
            byte[] hashData = null;
            string[] caCertificateSerials = null;
            bool additionalCaSerials = false;
            bool isDefault = false;
            bool timeValidityPass = false;
            uint ipAddress = 0;
            uint provisioningTime = 0;

            try
            {
                // All twelve values arrive through out parameters in a single call, so any failure
                // leaves none of them usable.
                setupAndConfigurationService.GetProvisioningAuditRecord(out tlsMode, out dns, out hostInitiated, out fqdn, out hashAlgorithm, out hashData, out caCertificateSerials, out additionalCaSerials, out isDefault, out timeValidityPass, out ipAddress, out provisioningTime);
            }
            catch (Exception e)
            {
                Log.write(LogLevel.ERROR, "Error encountered in setupAndConfigurationService.GetProvisioningAuditRecord");
                Log.write(LogLevel.ERROR, e);
                // Returning here leaves provisioningInfo exactly as the caller passed it, for
                // example with the placeholders from InitProvisioningInfo.
                return false;
            }

            try
            {
                // Reading ProvisioningMode has its own try block, so a failure here only sets the
                // mode to Unknown and the audit values are still copied. For example, 2 gives PSK,
                // and 0 or 5 gives Unknown.
                switch (setupAndConfigurationService.ProvisioningMode)
                {
                    case 1: provisioningInfo.Mode = Provisioning.ProvisioningInfo.ProvisioningMode.PKI; break;
                    case 2: provisioningInfo.Mode = Provisioning.ProvisioningInfo.ProvisioningMode.PSK; break;
                    default: provisioningInfo.Mode = Provisioning.ProvisioningInfo.ProvisioningMode.Unknown; break;
                }
            }
            catch
            {
                provisioningInfo.Mode = Provisioning.ProvisioningInfo.ProvisioningMode.Unknown;
            }

            // The raw audit values are turned into report form by the shared helpers: an address
            // string, a DateTime from the Unix-style time, and a hex string for the hash.
            provisioningInfo.IpAddress = ConvertToIP4Address(ipAddress);
            provisioningInfo.Fqdn = fqdn;
            provisioningInfo.ProvDT = ConvertUnixToDateTime(provisioningTime);
            provisioningInfo.Dns = dns;
            provisioningInfo.HostInitiated = hostInitiated;
            provisioningInfo.HashData = ConvertToHexString(hashData);
            // Enum.ToObject does not validate, so a hashAlgorithm byte that matches no named
            // member still casts to an unnamed enum value instead of throwing.
            provisioningInfo.hashAlgorithm = (Provisioning.ProvisioningInfo.HashAlgorithm)Enum.ToObject(typeof(Provisioning.ProvisioningInfo.HashAlgorithm), hashAlgorithm);
            provisioningInfo.IsDefault = isDefault;
            provisioningInfo.TimeValidityPass = timeValidityPass;

            // Reset to empty first so that the separator check below can tell the first serial
            // from the later ones.
            provisioningInfo.CaSerialNumber = String.Empty;
            // Builds a space-separated list. For serials A and B, the first pass adds only
            // FormatHexString(A) and the second adds " " plus FormatHexString(B).
            foreach (string caCertificateSerial in caCertificateSerials)
            {
                if (provisioningInfo.CaSerialNumber != String.Empty)
                    provisioningInfo.CaSerialNumber += " ";
                provisioningInfo.CaSerialNumber += FormatHexString(caCertificateSerial);
            }

            return true;
        }

        /// <summary>
        /// Writes "n/a", false, Unknown and the current time into every report field. When this
        /// runs before a Get*Provisioning method, any field that the record lacks keeps these
        /// values.
        /// </summary>
        private static void InitProvisioningInfo(Provisioning.ProvisioningInfo provisioningInfo)
        {
            provisioningInfo.Mode = Provisioning.ProvisioningInfo.ProvisioningMode.Unknown;
            provisioningInfo.IpAddress = "n/a";
            provisioningInfo.Fqdn = "n/a";
            // No "not available" value exists for a DateTime, so the current local time stands in
            // as the default provisioning time.
            provisioningInfo.ProvDT = System.DateTime.Now;
            provisioningInfo.Dns = false;
            provisioningInfo.HostInitiated = false;
            provisioningInfo.HashData = "n/a";
            provisioningInfo.hashAlgorithm = Provisioning.ProvisioningInfo.HashAlgorithm.Unknown;
            provisioningInfo.IsDefault = false;
            provisioningInfo.CaSerialNumber = "n/a";
            provisioningInfo.TimeValidityPass = false;

        }

        /// <summary>
        /// Copies each field of a TLS provisioning record only when its matching Exist flag is set.
        /// Absent fields keep whatever provisioningInfo already held.
        /// </summary>
        private static void GetTLSProvisioning(IPS_TLSProvisioningRecord provisioningRecord, Provisioning.ProvisioningInfo provisioningInfo)
        {
            if (provisioningRecord.ProvisioningTLSModeExist)
            {
                int tmp = (int)provisioningRecord.ProvisioningTLSMode;

                // Only 1 (PKI) and 2 (PSK) change the mode. Any other TLS mode value leaves the
                // previous mode in place.
                switch (tmp)
                {
                    case 1: provisioningInfo.Mode = Provisioning.ProvisioningInfo.ProvisioningMode.PKI; break;
                    case 2: provisioningInfo.Mode = Provisioning.ProvisioningInfo.ProvisioningMode.PSK; break;
                }
            }

            if (provisioningRecord.ProvServerIPExist)
            {
                // Every occurrence of the Ip4Mapped text is removed from the server address before
                // it is stored.
                provisioningInfo.IpAddress = provisioningRecord.ProvServerIP.Replace(Ip4Mapped, "");
            }

            if (provisioningRecord.ProvServerFQDNExist)
            {
                provisioningInfo.Fqdn = provisioningRecord.ProvServerFQDN;
            }

            if (provisioningRecord.CreationTimeStampExist)
            {
                provisioningInfo.ProvDT = ConvertCimDateTime(provisioningRecord.CreationTimeStamp);
            }

            if (provisioningRecord.SecureDNSExist)
            {
                provisioningInfo.Dns = provisioningRecord.SecureDNS;
            }

            if (provisioningRecord.HostInitiatedExist)
            {
                provisioningInfo.HostInitiated = provisioningRecord.HostInitiated;
            }

            if (provisioningRecord.SelectedHashDataExist)
            {
                provisioningInfo.HashData = ConvertToHexString(provisioningRecord.SelectedHashData);
            }

            if (provisioningRecord.SelectedHashTypeExist)
            {
                provisioningInfo.hashAlgorithm = (Provisioning.ProvisioningInfo.HashAlgorithm)Enum.ToObject(typeof(Provisioning.ProvisioningInfo.HashAlgorithm), provisioningRecord.SelectedHashType);
            }

            if (provisioningRecord.HashIsOemDefaultExist)
            {
                provisioningInfo.IsDefault = provisioningRecord.HashIsOemDefault;
            }

            if (provisioningRecord.CaCertificateSerialsExist)
            {
                // Here the whole CaCertificateSerials value goes to FormatHexString in one call.
                // The audit-record path instead formats each serial separately and joins them with
                // spaces.
                provisioningInfo.CaSerialNumber = FormatHexString(provisioningRecord.CaCertificateSerials);
            }

            if (provisioningRecord.IsTimeValidExist)
            {
                provisioningInfo.TimeValidityPass = provisioningRecord.IsTimeValid;
            }
        }

        /// <summary>
        /// A manual provisioning record sets the mode to Manual unconditionally and can update only
        /// the creation time. All other fields keep their previous values.
        /// </summary>
        private static void GetManualProvisioning(IPS_ManualProvisioningRecord provisioningRecord, Provisioning.ProvisioningInfo provisioningInfo)
        {
            provisioningInfo.Mode = Provisioning.ProvisioningInfo.ProvisioningMode.Manual;

            if (provisioningRecord.CreationTimeStampExist)
            {
                provisioningInfo.ProvDT = ConvertCimDateTime(provisioningRecord.CreationTimeStamp);
            }
        }

        /// <summary>
        /// A client provisioning record always sets the mode to HostBased. The time, hash algorithm
        /// and certificate hash are updated only when they are present.
        /// </summary>
        private static void GetClientProvisioning(IPS_ClientProvisioningRecord provisioningRecord, Provisioning.ProvisioningInfo provisioningInfo)
        {
            provisioningInfo.Mode = Provisioning.ProvisioningInfo.ProvisioningMode.HostBased;

            if (provisioningRecord.CreationTimeStampExist)
            {
                provisioningInfo.ProvDT = ConvertCimDateTime(provisioningRecord.CreationTimeStamp);
            }

            if (provisioningRecord.HashAlgorithmExist)
            {
                // Only two values are mapped: 2 gives Unknown and 3 gives SHA_2_256. Any other
                // value leaves hashAlgorithm unchanged.
                if (provisioningRecord.HashAlgorithm == 2) // MD5
                    provisioningInfo.hashAlgorithm = Provisioning.ProvisioningInfo.HashAlgorithm.Unknown;
                else if (provisioningRecord.HashAlgorithm == 3) // SHA256
                    provisioningInfo.hashAlgorithm = Provisioning.ProvisioningInfo.HashAlgorithm.SHA_2_256;
            }

            if (provisioningRecord.ProvCertificateHashExist)
            {
                provisioningInfo.HashData = ConvertToHexString(provisioningRecord.ProvCertificateHash);
            }
        }

        /// <summary>
        /// An admin provisioning record always sets the mode to Admin. It copies the same optional
        /// hash, DNS and CA fields as the TLS path, but it has no server address, FQDN,
        /// host-initiated flag or time-validity flag.
        /// </summary>
        private static void GetAdminProvisioning(IPS_AdminProvisioningRecord provisioningRecord, Provisioning.ProvisioningInfo provisioningInfo)
        {
            provisioningInfo.Mode = Provisioning.ProvisioningInfo.ProvisioningMode.Admin;

            if (provisioningRecord.CreationTimeStampExist)
            {
                provisioningInfo.ProvDT = ConvertCimDateTime(provisioningRecord.CreationTimeStamp);
            }

            if (provisioningRecord.SecureDNSExist)
            {
                provisioningInfo.Dns = provisioningRecord.SecureDNS;
            }

            if (provisioningRecord.SelectedHashDataExist)
            {
                provisioningInfo.HashData = ConvertToHexString(provisioningRecord.SelectedHashData);
            }

            if (provisioningRecord.SelectedHashTypeExist)
            {
                provisioningInfo.hashAlgorithm = (Provisioning.ProvisioningInfo.HashAlgorithm)Enum.ToObject(typeof(Provisioning.ProvisioningInfo.HashAlgorithm), provisioningRecord.SelectedHashType);
            }

            if (provisioningRecord.HashIsOemDefaultExist)
            {
                provisioningInfo.IsDefault = provisioningRecord.HashIsOemDefault;
            }

            if (provisioningRecord.CaCertificateSerialsExist)
            {
                provisioningInfo.CaSerialNumber = FormatHexString(provisioningRecord.CaCertificateSerials);
            }
        }

        #endregion

        /// <summary>
        /// Fills systemInfo and intelManageabilityInfo for the client at connection and returns the
        /// outcome. The result starts as SUCCESS and is downgraded by the first stage that fails:
        /// client creation, then the system info query, then the management type, redirection and
        /// power queries.
        /// </summary>
        public TaskResults QueryIntelManageability(Connection connection, SystemInfo systemInfo, IntelManageabilityInfo intelManageabilityInfo)
        {
            LogLevel level = LogLevel.ERROR;
            Log.write(level, "Entering QueryIntelManageability with " +
                             "connection: " + connection + Log.STR_DELIM + "systemInfo: " + systemInfo);

            TaskResults taskResults = new TaskResults(connection.NetworkAddress, TaskResultCode.SUCCESS);

            IWSManClient wsmanClient = GetWsManClient(connection);
            if (wsmanClient != null)
            {
                if (querySystemInfo(wsmanClient, systemInfo))
                {
                    // Because || short-circuits, an Unknown management type skips the redirection
                    // and power package queries, and a redirection failure skips the power query.
                    // Fields of any skipped query keep their previous values.
                    if (!GetManagementType(wsmanClient, intelManageabilityInfo) || !GetRedirectionSettings(wsmanClient, intelManageabilityInfo)
                        || !GetPowerPackage(wsmanClient, systemInfo, intelManageabilityInfo))
                    {
                        taskResults.ResultCode = TaskResultCode.FAILED;
                        taskResults.ResultDescription = ResultDescription.Default.MANAGEABILITY_ACCESS_ERROR;
                    }
                    else if (intelManageabilityInfo.ManagementType == ManagementType.AMT)
                    {
                        //initialize AMT related fields
                        intelManageabilityInfo.KVMEnabled = false;
                        // These defaults stay in the report whenever the firmware check below
                        // fails or the KVM and consent queries find nothing.
                        intelManageabilityInfo.UserConsent = UserConsent.None;
                        intelManageabilityInfo.UserConsentTimeout = 0;

                        // Both calls run only when IsFirmwareVersionAtLeast accepts the version
                        // with 6. Their return values are ignored, so failures leave the defaults
                        // above and the task still reports SUCCESS.
                        if (IsFirmwareVersionAtLeast(systemInfo.FirmwareVersion, 6))
                        {
                            GetKVMEnabled(wsmanClient, intelManageabilityInfo);
                            GetUserConsent(wsmanClient, intelManageabilityInfo);
                        }
                    }
                }
                else
                {
                    taskResults.ResultCode = TaskResultCode.FAILED;
                    taskResults.ResultDescription = ResultDescription.Default.SYSTEMINFO_ACCESS_ERROR;
                }
            }
            else
            {
                // A null client means nothing was queried, so none of the info objects are
                // touched.
                taskResults.ResultCode = TaskResultCode.CLIENT_UNAVAILABLE;
                taskResults.ResultDescription = ResultDescription.Default.CLIENT_UNAVAILABLE;
            }

            Log.write(LogLevel.ERROR, "Exiting QueryIntelManageability with taskResults : " + taskResults.ToString());

            return taskResults;
        }

        /// <summary>
        /// Get System Management Type
        /// </summary>
        public static ManagementType GetManagementType(IWSManClient wsmanClient)
        {
            Collection<CIM_ComputerSystem> computers;

            try
            {
                CIM_ComputerSystem.CimKeys cimKeys = new CIM_ComputerSystem.CimKeys();
                cimKeys.Name = INTEL_AMT;
                // The enumeration is filtered on the Name key INTEL_AMT, so only matching computer
                // systems are returned.
                computers = CIM_ComputerSystem.Enumerate(wsmanClient, cimKeys);
            }
            catch (Exception e)
            {
                computers = null;

                Log.write(LogLevel.ERROR, "Unable to enumerate CIM_ComputerSystem");
                Log.write(LogLevel.ERROR, e);
            }

            if (computers != null)
            {
                // The first element whose ElementName equals either constant decides the result.
                // Elements that match neither are skipped.
                foreach (CIM_ComputerSystem cimComputerSystem in computers)
                {
                    if (cimComputerSystem.ElementName == MANAGEABILITY_STANDARD)
                        return ManagementType.Standard;
                    else if (cimComputerSystem.ElementName == MANAGEABILITY_AMT)
                        return ManagementType.AMT;
                }
            }
            // Reached when the enumeration threw, returned nothing, or no element name matched.
            return ManagementType.Unknown;
        }

        /// <summary>
        /// Stores the detected type in the report and treats Unknown as a failure.
        /// </summary>
        private static bool GetManagementType(IWSManClient wsmanClient, IntelManageabilityInfo intelManageabilityInfo)
        {
            intelManageabilityInfo.ManagementType = GetManagementType(wsmanClient);

            return intelManageabilityInfo.ManagementType != ManagementType.Unknown;
        }

        private static bool GetKVMEnabled(IWSManClient wsmanClient, IntelManageabilityInfo intelManageabilityInfo)
        {
            bool success = false;
            IPS_KVMRedirectionSettingData kvmSettingData = GetKVMRedirectionSettingData(wsmanClient);

            // Succeeds only when the settings object was retrieved and it carries EnabledByMEBx.
            // Otherwise KVMEnabled keeps its previous value.
            if (kvmSettingData != null && kvmSettingData.EnabledByMEBxExist)
            {
                intelManageabilityInfo.KVMEnabled = kvmSettingData.EnabledByMEBx;
                success = true;
            }
            return success;
        }

        /// <summary>
        /// Each retrieval helper in this file follows the same pattern: construct the typed object
        /// on the client, call Get, and return null after logging if anything throws.
        /// </summary>
        private static IPS_KVMRedirectionSettingData GetKVMRedirectionSettingData(IWSManClient wsmanClient)
        {
            IPS_KVMRedirectionSettingData kvmSettingData = null;
            try
            {
                kvmSettingData = new IPS_KVMRedirectionSettingData(wsmanClient);
                kvmSettingData.Get();
            }
            catch (Exception e)
            {
                kvmSettingData = null;

                Log.write(LogLevel.ERROR, "Unable to access IPS_KVMRedirectionSettingData instance");
                Log.write(LogLevel.ERROR, e);
            }

            return kvmSettingData;
        }

        /// <summary>
        /// Returns false only when the opt-in service cannot be retrieved. A retrieved service with
        /// neither property present still returns true and changes nothing.
        /// </summary>
        private bool GetUserConsent(IWSManClient wsmanClient, IntelManageabilityInfo intelManageabilityInfo)
        {
            bool success = true;
            IPS_OptInService optInService = GetOptInService(wsmanClient);

            if (optInService != null)
            {
                if (optInService.OptInRequiredExist)
                {
                    // OptInRequired 1 maps to KVM and uint.MaxValue maps to All. Any other value,
                    // including 0, leaves UserConsent unchanged, which after
                    // QueryIntelManageability's initialisation means None.
                    if (optInService.OptInRequired == 1)
                        intelManageabilityInfo.UserConsent = UserConsent.KVM;
                    else if (optInService.OptInRequired == uint.MaxValue)
                        intelManageabilityInfo.UserConsent = UserConsent.All;
                }

                if (optInService.OptInCodeTimeoutExist)
                    intelManageabilityInfo.UserConsentTimeout = (int)optInService.OptInCodeTimeout;
            }
            else
            {
                success = false;
            }

            return success;
        }

        private static IPS_OptInService GetOptInService(IWSManClient wsmanClient)
        {
            IPS_OptInService optInService = null;
            try
            {
                optInService = new IPS_OptInService(wsmanClient);
                optInService.Get();
            }
            catch (Exception e)
            {
                optInService = null;

                Log.write(LogLevel.ERROR, "Unable to retrieve an IPS_OptInService instance");
                Log.write(LogLevel.ERROR, e);
            }
            return optInService;
        }

        /// <summary>
        /// Both flags are cleared before the service is checked, so a failed lookup reports both as
        /// disabled and returns false. For example, EnabledState 32771 passes both tests below and
        /// sets both flags.
        /// </summary>
        private static bool GetRedirectionSettings(IWSManClient wsmanClient, IntelManageabilityInfo intelManageabilityInfo)
        {
            bool success = false;
            AMT.AMT_RedirectionService redirectionService = GetRedirectionService(wsmanClient);

            intelManageabilityInfo.SolEnabled = false;
            intelManageabilityInfo.IderEnabled = false;

            if (redirectionService != null && redirectionService.EnabledStateExist)
            {
                // 32770: serial only, 32771: serial and IDER
                if (redirectionService.EnabledState == 32770 ||
                    redirectionService.EnabledState == 32771)
                {
                    intelManageabilityInfo.SolEnabled = true;
                }

                // 32769: IDER only, 32771: serial and IDER
                if (redirectionService.EnabledState == 32769 ||
                    redirectionService.EnabledState == 32771)
                {
                    intelManageabilityInfo.IderEnabled = true;
                }

                success = true;
            }
            return success;
        }

        private static AMT.AMT_RedirectionService GetRedirectionService(IWSManClient wsmanClient)
        {
            AMT.AMT_RedirectionService redirectionService = null;

            try
            {
                redirectionService = new AMT.AMT_RedirectionService(wsmanClient);
                redirectionService.Get();
            }
            catch (Exception e)
            {
                redirectionService = null;

                Log.write(LogLevel.ERROR, "Unable to access AMTRedirectionService");
                Log.write(LogLevel.ERROR, e);
            }
            return redirectionService;
        }

        /// <summary>
        /// Matches the active power scheme GUID against the machine-type GUID table and stores the
        /// matching package name. Returns false only when no active scheme could be found.
        /// </summary>
        private static bool GetPowerPackage(IWSManClient wsmanClient, SystemInfo systemInfo, IntelManageabilityInfo intelManageabilityInfo)
        {
            //initialize the return value to true and set it to false when failing
            bool success = true;

            AMT_SystemPowerScheme powerScheme = GetPowerScheme(wsmanClient);
            intelManageabilityInfo.PowerPackage = null;
            if (powerScheme != null)
            {
                // Notebooks use the mobile GUID and package tables, and every other machine type
                // uses the desktop ones. Each dictionary key is also used as an index into the
                // package list, so the two tables must line up.
                IDictionary<int, String> powerPackageGUIDs =
                    (systemInfo.MachineType == MachineType.Notebook)
                    ? MobilePowerPackageGUIDs
                    : DesktopPowerPackageGUIDs;

                IList<String> powerPackages =
                    (systemInfo.MachineType == MachineType.Notebook)
                    ? Data.Tasks.ConfigureIntelManageability.MobilePowerPackages
                    : Data.Tasks.ConfigureIntelManageability.DesktopPowerPackages;

                // The loop never breaks, so if several keys share the scheme GUID the last one
                // visited wins. With no match, PowerPackage stays null and success stays true.
                foreach (int key in powerPackageGUIDs.Keys)
                {
                    if (powerPackageGUIDs[key] == powerScheme.SchemeGUID)
                        intelManageabilityInfo.PowerPackage = (String)powerPackages[key];
                }
            }
            else
            {
                success = false;
                Log.write(LogLevel.WARNING, "Unable to access AMT_SystemPowerScheme");
            }

            return success;
        }

        /// <summary>
        /// Finds the power scheme whose CIM_ElementSettingData association marks it as current.
        /// Returns null when AMT discovery, enumeration or every lookup fails.
        /// </summary>
        private static AMT.AMT_SystemPowerScheme GetPowerScheme(IWSManClient wsmanClient)
        {
            AMT.AMT_SystemPowerScheme powerScheme = null;

            // determine the GUID of the active power scheme
            String guid = string.Empty;
            // When discovery returns null, the method returns null without logging anything here.
            CimReference amtReference = AMTUtils.AssociationTraversalTypedUtils.DiscoverIntelAMT(wsmanClient, out guid);
            if (amtReference != null)
            {
                Collection<CimBase> powerSchemes = AMTUtils.AssociationTraversalTypedUtils.EnumerateAssociated(wsmanClient, amtReference, typeof(AMT_SystemPowerScheme), typeof(CIM_ElementSettingData));
                if (powerSchemes != null && powerSchemes.Count > 0)
                {
                    foreach (AMT_SystemPowerScheme tmp in powerSchemes)
                    {
                        // For each associated scheme, its own setting-data associations are
                        // enumerated to find the one flagged IsCurrent.
                        Collection<CimBase> elementSettingData = AMTUtils.AssociationTraversalTypedUtils.EnumerateAssociations(wsmanClient, tmp.Reference, typeof(CIM_ElementSettingData));
                        if (elementSettingData != null && elementSettingData.Count > 0)
                        {
                            // The firmware version is fetched once for each scheme that has
                            // associations, before its settings are examined.
                            string fwVersion = GetFwVersion(wsmanClient);
                            foreach (CimBase data in elementSettingData)
                            {
                                CIM_ElementSettingData settingData = (CIM_ElementSettingData)data;

                                try
                                {
                                    //
                                    //Workaround for AMT below 5.1 where AMT_SystemPowerScheme does not
                                    //     return the sample value (guid) for the selected power scheme
                                    //
                                    if (fwVersion.CompareTo("5.1") < 0)
                                    {
                                        // This path builds a new AMT_SystemPowerScheme from the
                                        // setting reference, and only when that reference's
                                        // ResourceURI names the power scheme class.
                                        if (settingData.IsCurrentExist && settingData.IsCurrent == 1 &&
                                            settingData.SettingData.referenceParameters.ResourceURI.Equals("http://intel.com/wbem/wscim/1/amt-schema/1/AMT_SystemPowerScheme"))
                                        {
                                            powerScheme = new AMT_SystemPowerScheme(wsmanClient);
                                            powerScheme.Get(settingData.SettingData);
                                            break;
                                        }
                                    }
                                    else
                                    {
                                        // From 5.1 on, the enumerated scheme object is reloaded
                                        // from the current setting's reference and reused.
                                        if (settingData.IsCurrentExist && settingData.IsCurrent == 1)
                                        {
                                            tmp.Get(settingData.SettingData);
                                            powerScheme = tmp;
                                            // break exits only the inner loop, so the outer loop
                                            // goes on, and a later scheme with a current setting
                                            // can replace powerScheme.
                                            break;
                                        }
                                    }
                                }
                                catch (Exception e)
                                {
                                    // An exception affects only this setting entry. The loop
                                    // continues with the next entry and powerScheme keeps any
                                    // earlier value.
                                    Log.write(LogLevel.ERROR, "Unable to access AMT_SystemPowerScheme");
                                    Log.write(LogLevel.ERROR, e);
                                }
                            }
                        }
                        else
                        {
                            Log.write(LogLevel.ERROR, "Unable to access CIM_ElementSettingData");
                        }
                    }
                }
                else
                {
                    Log.write(LogLevel.ERROR, "Unable to access AMT_SystemPowerScheme");
                }
            }

            return powerScheme;
        }

        #region QueryBatteryHealth

        /// <summary>
        /// Fills colBatteryInfo for notebooks and returns the outcome. Other machine types get
        /// NOT_APPLICABLE without any battery query, and client or system info failures are
        /// reported the same way as in QueryIntelManageability.
        /// </summary>
        public TaskResults QueryBatteryHealth(Connection connection, SystemInfo systemInfo, ICollection<BatteryInfo> colBatteryInfo)
        {
            LogLevel level = LogLevel.ERROR;
            Log.write(level, "Entering QueryBatteryHealth with " +
                             "connection: " + connection + Log.STR_DELIM + "systemInfo: " + systemInfo);

            TaskResults taskResults = new TaskResults(connection.NetworkAddress, TaskResultCode.SUCCESS);

            IWSManClient wsmanClient = GetWsManClient(connection);
            if (wsmanClient != null)
            {
                if (querySystemInfo(wsmanClient, systemInfo))
                {
                    if (systemInfo.MachineType == MachineType.Notebook)
                    {
                        // GetBatteryInfo is given the connection rather than the WS-Management
                        // client created above.
                        if (!GetBatteryInfo(connection, colBatteryInfo))
                        {
                            taskResults.ResultCode = TaskResultCode.FAILED;
                            taskResults.ResultDescription = ResultDescription.Default.NO_BATTERY_INFORMATION;
                        }
                    }
                    else
                    {
                        taskResults.ResultCode = TaskResultCode.NOT_APPLICABLE;
                        taskResults.ResultDescription = ResultDescription.Default.NOTEBOOK_ONLY_SUPPORT;
                    }
                }
                else
                {
                    taskResults.ResultCode = TaskResultCode.FAILED;
                    taskResults.ResultDescription = ResultDescription.Default.SYSTEMINFO_ACCESS_ERROR;
                }
            }
            else
            {
                taskResults.ResultCode = TaskResultCode.CLIENT_UNAVAILABLE;
                taskResults.ResultDescription = ResultDescription.Default.CLIENT_UNAVAILABLE;
            }

            Log.write(LogLevel.ERROR, "Exiting QueryBatteryHealth with taskResults : " + taskResults.ToString());

            return taskResults;
        }
        #endregion
    }
}
