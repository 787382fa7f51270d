/*
 * Reads and writes stored report data for each system in the out-of-band database, for four report
 * kinds: Intel manageability, provisioning, battery health and hardware inventory.
 * GetReportContent and SetReportContent each open a fresh data context from CreateDataContext,
 * dispatch on the report type to a private get or set helper for that kind, then dispose the
 * context. The get helpers look up each network address's system record and skip systems that are
 * missing or not marked initialized. For the rest they turn the stored rows into report objects,
 * converting byte columns back into enums and booleans. The set helpers first store the system
 * info through setSystemInfo, then update or replace the report rows tied to that system and
 * commit them with one submitChanges call.
 */
using Torritix.SccmPlugin.AMTPlugin.Data.Reports;
using Torritix.SccmPlugin.AMTPlugin.Data.Reports.BatteryHealth;
using Torritix.SccmPlugin.AMTPlugin.Data.Reports.HardwareInventory;
using Torritix.SccmPlugin.AMTPlugin.Data.Reports.IntelManageability;
using Torritix.SccmPlugin.AMTPlugin.Data.Reports.Provisioning;
using Torritix.SccmPlugin.AMTPlugin.Data.Tasks;
using Torritix.SccmPlugin.AMTPlugin.Utils;
using Torritix.SccmPlugin.AMTPlugin.Utils.Logging;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Management.Automation;

namespace Torritix.SccmPlugin.AMTPlugin.Data.Storage
{
    public partial class Storage : IStorage
    {
        #region IStorage Members

        /// <summary>
        /// Returns at most one report per network address, in the order of the input addresses.
        /// Addresses with no system record, an uninitialized system or no rows of the requested
        /// kind are left out, so the result can be shorter than the input or empty. Returns null
        /// when no data context can be created.
        /// </summary>
        public ICollection<Report> GetReportContent(Report.ReportType reportType, ICollection<string> networkAddresses)
        {
            Log.write(LogLevel.FINE, "Entering getReportContent with reportType: " + reportType + Log.STR_DELIM +
                                     "network address count: " + networkAddresses.Count);

            ICollection<Report> result = null;

            // The context is used only for this call and is disposed after the chosen helper
            // returns.
            Torritix_OOBDataContext torritix_OOBDataContext = CreateDataContext();
            if (torritix_OOBDataContext == null)
            {
                return null;
            }

            // Only the four listed report types are handled; any other value leaves result as
            // null.
            switch (reportType)
            {
                case Report.ReportType.IntelManageability:
                    result = getContentIntelManageability(torritix_OOBDataContext, networkAddresses);
                    break;

                case Report.ReportType.Provisioning:
                    result = getContentProvisioning(torritix_OOBDataContext, networkAddresses);
                    break;

                case Report.ReportType.BatteryHealth:
                    result = getContentBatteryHealth(torritix_OOBDataContext, networkAddresses);
                    break;

                case Report.ReportType.HardwareInventory:
                    result = getContentHardwareInventory(torritix_OOBDataContext, networkAddresses);
                    break;
            }

            torritix_OOBDataContext.Dispose();

            Log.write(LogLevel.FINE, "Exiting getReportContent with report count: {0}", result.Count);
            return result;
        }

        /// <summary>
        /// Stores one report and returns the helper's result, which is true only when submitChanges
        /// reports success. A null data context, or a report whose required sections are null,
        /// gives false. The report's runtime class must match its reportType, because each case
        /// casts it to the matching subclass and a mismatch throws InvalidCastException.
        /// </summary>
        public bool SetReportContent(Report report)
        {
            Log.write(LogLevel.FINE, "Entering setReportContent with report: " + report.ToString());

            bool result = false;

            Torritix_OOBDataContext torritix_OOBDataContext = CreateDataContext();
            if (torritix_OOBDataContext == null)
            {
                return false;
            }

            switch (report.reportType)
            {
                case Report.ReportType.IntelManageability:
                    result = setContentIntelManageability(torritix_OOBDataContext,
                                                          (Torritix.SccmPlugin.AMTPlugin.Data.Reports.IntelManageability.IntelManageability)
                                                          report);
                    break;

                case Report.ReportType.Provisioning:
                    result = setContentProvisioning(torritix_OOBDataContext,
                                                    (Torritix.SccmPlugin.AMTPlugin.Data.Reports.Provisioning.Provisioning)
                                                    report);
                    break;

                case Report.ReportType.BatteryHealth:
                    result = setContentBatteryHealth(torritix_OOBDataContext,
                                                     (Torritix.SccmPlugin.AMTPlugin.Data.Reports.BatteryHealth.BatteryHealth)report);
                    break;

                case Report.ReportType.HardwareInventory:
                    result = setContentHardwareInventory(torritix_OOBDataContext,
                                                     (Torritix.SccmPlugin.AMTPlugin.Data.Reports.HardwareInventory.HardwareInventory)report);
                    break;
            }

            // Each helper commits its own changes before returning; nothing pending on the context
            // is saved at this point.
            torritix_OOBDataContext.Dispose();

            Log.write(LogLevel.FINE, "Exiting getReportContent with result: " + result);

            return result;
        }

        #endregion IStorage Members

        #region getContentIntelManageability

        /// <summary>
        /// Builds one IntelManageability report for each address whose system is initialized and
        /// has a manageability report row; every other address is skipped silently.
        /// </summary>
        private ICollection<Report> getContentIntelManageability(Torritix_OOBDataContext dc,
                                                                 ICollection<string> networkAddresses)
        {
            ICollection<Report> reports = new List<Report>();

            foreach (string networkAddress in networkAddresses)
            {
                Torritix_OOBSystem systemRec = getSystemRecord(dc, networkAddress);

                // initialized must equal exactly 1; any other value, including other nonzero ones,
                // marks the system as not ready and no report is built.
                if (systemRec != null && systemRec.initialized == 1)
                {
                    Torritix_OOBIntelManageabilityReport manReportRec =
                        getIntelManageabilityReportRecord(dc, systemRec.pk_id);

                    if (manReportRec != null)
                    {
                        Torritix.SccmPlugin.AMTPlugin.Data.Reports.IntelManageability.IntelManageability manReport = new
                            Torritix.SccmPlugin.AMTPlugin.Data.Reports.IntelManageability.IntelManageability(networkAddress);

                        manReport.SystemInfo = getSystemInfo(systemRec);
                        manReport.IntelManageabilityInfo = new IntelManageabilityInfo();

                        manReport.IntelManageabilityInfo.LastUpdated = manReportRec.last_updated;
                        // Enum.ToObject does not check that the stored byte names a defined
                        // member, so an unknown code comes back as an undefined enum value rather
                        // than an error.
                        manReport.IntelManageabilityInfo.ManagementType =
                            (ManagementType)System.Enum.ToObject(typeof(ManagementType), manReportRec.management_type);
                        manReport.IntelManageabilityInfo.UserConsent =
                            (UserConsent)Enum.ToObject(typeof(UserConsent), manReportRec.user_consent);
                        manReport.IntelManageabilityInfo.UserConsentTimeout = manReportRec.user_consent_timeout;
                        // Flags are stored as bytes and any nonzero value reads as true, so a
                        // stored 2 also means enabled.
                        manReport.IntelManageabilityInfo.KVMEnabled = (manReportRec.kvm_enabled != 0);
                        manReport.IntelManageabilityInfo.SolEnabled = (manReportRec.sol_enabled != 0);
                        manReport.IntelManageabilityInfo.IderEnabled = (manReportRec.ider_enabled != 0);

                        try
                        {
                            // The stored power_package is an index into a name list chosen by the
                            // stored machine type: type 3 uses the mobile list and every other
                            // type uses the desktop list. For example, a stored 1 on a type 3
                            // system reads MobilePowerPackages[1].
                            if (systemRec.machine_type == 3)
                            {
                                manReport.IntelManageabilityInfo.PowerPackage = ConfigureIntelManageability.MobilePowerPackages[(int) manReportRec.power_package];
                            }
                            else
                            {
                                manReport.IntelManageabilityInfo.PowerPackage = ConfigureIntelManageability.DesktopPowerPackages[(int) manReportRec.power_package];
                            }
                        }
                        catch (Exception e)
                        {
                            Log.write(LogLevel.EXCEPTION, e);
                            Log.write(LogLevel.EXCEPTION, "Bad value for power_package: {0}", manReportRec.power_package);
                            manReport.IntelManageabilityInfo.PowerPackage = "";
                        }

                        reports.Add(manReport);
                    }
                }
            }

            return reports;
        }

        /// <summary>
        /// Writes the system info and the single manageability row for that system, creating the
        /// row when none exists yet. Returns false without touching the database when either
        /// section of the report is null.
        /// </summary>
        private bool setContentIntelManageability(Torritix_OOBDataContext dc,
                                                  Torritix.SccmPlugin.AMTPlugin.Data.Reports.IntelManageability.
                                                      IntelManageability report)
        {
            bool result = false;

            if (report.SystemInfo != null && report.IntelManageabilityInfo != null)
            {
                // setSystemInfo supplies the system record that the report row hangs off; a null
                // result means no row is written and false is returned.
                Torritix_OOBSystem systemRec = setSystemInfo(dc, report.SystemInfo);

                if (systemRec != null)
                {
                    Torritix_OOBIntelManageabilityReport intelManRec = getIntelManageabilityReportRecord(dc,
                                                                                                     systemRec.pk_id);

                    if (intelManRec == null)
                    {
                        // A new row is both queued for insert and added to the system's
                        // association collection, which links it to that system when the changes
                        // are submitted.
                        intelManRec = new Torritix_OOBIntelManageabilityReport();
                        dc.Torritix_OOBIntelManageabilityReports.InsertOnSubmit(intelManRec);
                        systemRec.Torritix_OOBIntelManageabilityReports.Add(intelManRec);
                    }

                    if (intelManRec != null)
                    {
                        // DateTime.Now records local time, not UTC.
                        intelManRec.last_updated = System.DateTime.Now;
                        // Enums are stored as their numeric value cast to a byte, and the read
                        // side turns them back with Enum.ToObject.
                        intelManRec.management_type = (byte)report.IntelManageabilityInfo.ManagementType;
                        intelManRec.user_consent = (byte)report.IntelManageabilityInfo.UserConsent;
                        intelManRec.user_consent_timeout = (Int16)report.IntelManageabilityInfo.UserConsentTimeout;
                        intelManRec.kvm_enabled = (Byte) (report.IntelManageabilityInfo.KVMEnabled ? 1 : 0);
                        intelManRec.sol_enabled = (Byte) (report.IntelManageabilityInfo.SolEnabled ? 1 : 0);
                        intelManRec.ider_enabled = (Byte) (report.IntelManageabilityInfo.IderEnabled ? 1 : 0);
                        // Starts at 0, so a package name not found in the list is stored as index
                        // 0 and reads back as the first entry of that list.
                        intelManRec.power_package = 0;
                        // The chosen list must match the one getContentIntelManageability picks
                        // when reading, or the stored index will name a different package. Here
                        // the choice depends on the report's MachineType being Notebook, while the
                        // reader tests the stored machine_type code 3.
                        var powerPackages = ((report.SystemInfo.MachineType == MachineType.Notebook)
                            ? ConfigureIntelManageability.MobilePowerPackages
                            : ConfigureIntelManageability.DesktopPowerPackages);

                        // The loop does not stop at a match, so if a name appears twice the last
                        // index wins: with matches at indexes 1 and 4, 4 is stored. The LINQ
                        // Count() in the condition is evaluated on every pass.
                        for (int index = 0; index < powerPackages.Count(); index++)
                        {
                            if (powerPackages[index] == report.IntelManageabilityInfo.PowerPackage)
                            {
                                intelManRec.power_package = (Byte) index;
                            }
                        }

                        // Commits all changes pending on dc, including this row; the method
                        // returns submitChanges' result.
                        result = submitChanges(dc);
                    }
                }
            }

            return result;
        }

        #endregion getContentIntelManageability

        #region getContentProvisioning

        /// <summary>
        /// Builds Provisioning reports the same way as the manageability reader: one report for
        /// each address whose system is initialized and has a provisioning row.
        /// </summary>
        private ICollection<Report> getContentProvisioning(Torritix_OOBDataContext dc, ICollection<string> networkAddresses)
        {
            ICollection<Report> reports = new List<Report>();
            
            foreach (string networkAddress in networkAddresses)
            {
                Torritix_OOBSystem systemRec = getSystemRecord(dc, networkAddress);

                if (systemRec != null && systemRec.initialized == 1)
                {
                    Torritix_OOBProvisioningReport provReportRec = getProvisioningReportRecord(dc, systemRec.pk_id);

                    if (provReportRec != null)
                    {
                        Torritix.SccmPlugin.AMTPlugin.Data.Reports.Provisioning.Provisioning provReport = new
                            Torritix.SccmPlugin.AMTPlugin.Data.Reports.Provisioning.Provisioning(networkAddress);

                        provReport.SystemInfo = getSystemInfo(systemRec);
                        provReport.ProvisioningInfo = new ProvisioningInfo();

                        provReport.ProvisioningInfo.LastUpdated = provReportRec.last_updated;
                        provReport.ProvisioningInfo.Mode =
                            (ProvisioningInfo.ProvisioningMode)
                            Enum.ToObject(typeof(ProvisioningInfo.ProvisioningMode), provReportRec.mode);
                        provReport.ProvisioningInfo.IpAddress = provReportRec.ip_address;
                        provReport.ProvisioningInfo.Fqdn = provReportRec.fqdn;
                        provReport.ProvisioningInfo.ProvDT = (DateTime)provReportRec.prov_date;
                        // If one of these flag columns holds null, null != 0 already evaluates to
                        // true under C# lifted comparison, so a missing value reads as true. Only
                        // a stored 0 gives false.
                        provReport.ProvisioningInfo.Dns = (provReportRec.dns != 0 || provReportRec.dns == null);
                        provReport.ProvisioningInfo.HostInitiated = (provReportRec.host_initiated != 0 || provReportRec.host_initiated == null);
                        provReport.ProvisioningInfo.HashData = provReportRec.hash_data;
                        provReport.ProvisioningInfo.hashAlgorithm =
                            (ProvisioningInfo.HashAlgorithm)
                            Enum.ToObject(typeof(ProvisioningInfo.HashAlgorithm), provReportRec.hash_algorithm);
                        provReport.ProvisioningInfo.IsDefault = (provReportRec.is_default != 0 || provReportRec.is_default == null);
                        provReport.ProvisioningInfo.CaSerialNumber = provReportRec.ca_serial_number;
                        provReport.ProvisioningInfo.TimeValidityPass =
                            (provReportRec.time_validity_pass != 0 ||
                             provReportRec.time_validity_pass == null);

                        reports.Add(provReport);
                    }
                }
            }

            return reports;
        }

        /// <summary>
        /// Writes the system info and the system's single provisioning row, creating the row if it
        /// is absent. Returns false when SystemInfo or ProvisioningInfo is null, or when no system
        /// record comes back.
        /// </summary>
        private bool setContentProvisioning(Torritix_OOBDataContext dc,
                                            Torritix.SccmPlugin.AMTPlugin.Data.Reports.Provisioning.Provisioning report)
        {
            bool result = false;

            if (report.SystemInfo != null && report.ProvisioningInfo != null)
            {
                Torritix_OOBSystem systemRec = setSystemInfo(dc, report.SystemInfo);

                if (systemRec != null)
                {
                    Torritix_OOBProvisioningReport provReportRec = getProvisioningReportRecord(dc, systemRec.pk_id);

                    if (provReportRec == null)
                    {
                        provReportRec = new Torritix_OOBProvisioningReport();
                        dc.Torritix_OOBProvisioningReports.InsertOnSubmit(provReportRec);
                        systemRec.Torritix_OOBProvisioningReports.Add(provReportRec);
                    }

                    if (provReportRec != null)
                    {
                        provReportRec.last_updated = System.DateTime.Now;
                        // Mode and hash algorithm are stored as the enum's numeric value in a
                        // byte; the reader converts them back without range checks.
                        provReportRec.mode = (byte)report.ProvisioningInfo.Mode;
                        provReportRec.ip_address = report.ProvisioningInfo.IpAddress;
                        provReportRec.fqdn = report.ProvisioningInfo.Fqdn;
                        provReportRec.prov_date = report.ProvisioningInfo.ProvDT;
                        // Flags are always written as 1 or 0, so rows saved here never hold null
                        // in these columns and read back exactly as written.
                        provReportRec.dns = (byte)(report.ProvisioningInfo.Dns ? 1 : 0);
                        provReportRec.host_initiated = (byte)(report.ProvisioningInfo.HostInitiated ? 1 : 0);
                        provReportRec.hash_data = report.ProvisioningInfo.HashData;
                        provReportRec.hash_algorithm = (byte)report.ProvisioningInfo.hashAlgorithm;
                        provReportRec.is_default = (byte)(report.ProvisioningInfo.IsDefault ? 1 : 0);
                        provReportRec.ca_serial_number = report.ProvisioningInfo.CaSerialNumber;
                        provReportRec.time_validity_pass = (byte)(report.ProvisioningInfo.TimeValidityPass ? 1 : 0);

                        result = submitChanges(dc);
                    }
                }
            }

            return result;
        }

        #endregion getContentProvisioning

        #region getContentBatteryHealth

        /// <summary>
        /// Returns a battery health report only for initialized systems that have at least one
        /// battery row. getBatteryInfoFromRecords converts those rows into the report's battery
        /// list.
        /// </summary>
        private ICollection<Report> getContentBatteryHealth(Torritix_OOBDataContext dc, ICollection<string> networkAddresses)
        {
            ICollection<Report> reports = new List<Report>();

            foreach (string networkAddress in networkAddresses)
            {
                Torritix_OOBSystem systemRec = getSystemRecord(dc, networkAddress);

                if (systemRec != null && systemRec.initialized == 1)
                {
                    IEnumerable<Torritix_OOBBatteryReport> batteryReportRecords = getBatteryReportRecords(dc, systemRec.pk_id);

                    // A system with no battery rows produces no report at all rather than a report
                    // with an empty list.
                    if (batteryReportRecords != null && batteryReportRecords.Count() > 0)
                    {
                        Torritix.SccmPlugin.AMTPlugin.Data.Reports.BatteryHealth.BatteryHealth batteryHealthReport = new
                            Torritix.SccmPlugin.AMTPlugin.Data.Reports.BatteryHealth.BatteryHealth(networkAddress);

                        batteryHealthReport.SystemInfo = getSystemInfo(systemRec);
                        batteryHealthReport.ColBatteryInfo = getBatteryInfoFromRecords(batteryReportRecords);

                        reports.Add(batteryHealthReport);
                    }
                }
            }

            return reports;
        }

        /// <summary>
        /// Replaces rather than merges the stored battery rows. removeBatteryReportRecords runs
        /// before one new row is added per BatteryInfo, and both are committed by the single
        /// submitChanges. An empty ColBatteryInfo therefore adds nothing after the removal.
        /// </summary>
        private bool setContentBatteryHealth(Torritix_OOBDataContext dc,
                                             Torritix.SccmPlugin.AMTPlugin.Data.Reports.BatteryHealth.BatteryHealth report)
        {
            bool result = false;

            if (report.SystemInfo != null && report.ColBatteryInfo != null)
            {
                Torritix_OOBSystem systemRec = setSystemInfo(dc, report.SystemInfo);

                if (systemRec != null && report.ColBatteryInfo != null)
                {
                    removeBatteryReportRecords(dc, systemRec.pk_id);
                    addBatteryReportRecords(dc, systemRec, report.ColBatteryInfo);

                    result = submitChanges(dc);
                }
            }

            return result;
        }

        /// <summary>
        /// Creates one battery row per entry, stamped with the current local time, and links each
        /// row to systemRec. Nothing is saved until the caller submits.
        /// </summary>
        private void addBatteryReportRecords(Torritix_OOBDataContext dc, Torritix_OOBSystem systemRec,
                                             ICollection
                                                 <Torritix.SccmPlugin.AMTPlugin.Data.Reports.BatteryHealth.BatteryInfo>
                                                 colBatteryInfo)
        {
            foreach (Torritix.SccmPlugin.AMTPlugin.Data.Reports.BatteryHealth.BatteryInfo batteryInfo in colBatteryInfo)
            {
                Torritix_OOBBatteryReport batteryReportRec = new Torritix_OOBBatteryReport();

                batteryReportRec.last_updated = System.DateTime.Now;
                batteryReportRec.device_ID = batteryInfo.DeviceID;
                batteryReportRec.element_name = batteryInfo.ElementName;
                // Enum fields are stored as their numeric values narrowed to byte; the reading
                // side is expected to convert them back the same way.
                batteryReportRec.chemistry = (byte)batteryInfo.chemistry;
                batteryReportRec.design_capacity = batteryInfo.DesignCapacity;
                batteryReportRec.full_charge_capacity = batteryInfo.FullChargeCapacity;
                batteryReportRec.op_status = (byte)batteryInfo.OpStatus;
                batteryReportRec.health_state = (byte)batteryInfo.healthState;
                batteryReportRec.enabled_state = (byte)batteryInfo.enabledState;
                batteryReportRec.requested_state = (byte)batteryInfo.requestedState;
                batteryReportRec.battery_status = (byte)batteryInfo.batteryStatus;
                batteryReportRec.charging_status = (byte)batteryInfo.chargingStatus;
                // ChargeRemaining must lie in 0–255 for the byte cast to keep its value.
                batteryReportRec.charge_remaining = (byte)batteryInfo.ChargeRemaining;

                // Each row is queued for insert and attached to the system's collection, which
                // ties it to that system on submit.
                dc.Torritix_OOBBatteryReports.InsertOnSubmit(batteryReportRec);
                systemRec.Torritix_OOBBatteryReports.Add(batteryReportRec);
            }
        }

        #endregion getContentBatteryHealth

        #region getContentHardwareInventory

        /// <summary>
        /// Builds hardware inventory reports from the CD/DVD, disk, memory, network and processor
        /// rows of each initialized system.
        /// </summary>
        private ICollection<Report> getContentHardwareInventory(Torritix_OOBDataContext dc, ICollection<string> networkAddresses)
        {
            ICollection<Report> reports = new List<Report>();

            foreach (string networkAddress in networkAddresses)
            {
                // The report object is created for every address, but it joins the result only
                // when the system passes the checks below.
                Torritix.SccmPlugin.AMTPlugin.Data.Reports.HardwareInventory.HardwareInventory hardwareInventoryReport = new Torritix.SccmPlugin.AMTPlugin.Data.Reports.HardwareInventory.HardwareInventory(networkAddress);
                Torritix_OOBSystem systemRec = getSystemRecord(dc, networkAddress);
                if (systemRec != null && systemRec.initialized == 1)
                {
                    IEnumerable<Torritix_OOBBatteryReport> batteryReportRecords = getBatteryReportRecords(dc, systemRec.pk_id);
                    var cdDvdReportRecords = getHwCdDvdReportRecords(dc, systemRec.pk_id);
                    var hddReportRecords = getHwHddReportRecords(dc, systemRec.pk_id);
                    var memoryReportRecords = getHwMemoryReportRecords(dc, systemRec.pk_id);
                    var networkReportRecords = getHwNetworkReportRecords(dc, systemRec.pk_id);
                    var processorReportRecords = getHwProcessorReportRecords(dc, systemRec.pk_id);

                    hardwareInventoryReport.SystemInfo = getSystemInfo(systemRec);
                    // The CD/DVD and disk lists are assigned whenever the system passes, even when
                    // empty, and do not decide whether the report is kept.
                    hardwareInventoryReport.ColCdDvdInfo =
                        cdDvdReportRecords.Select(
                            cdDvdRec => new CdDvdInfo
                                            {
                                                LastUpdated = cdDvdRec.last_updated,
                                                CdDvdModel = cdDvdRec.cddvd_model
                                            }).ToList();

                    hardwareInventoryReport.ColHddInfo =
                        hddReportRecords.Select(
                            hddRec => new HddInfo
                                          {
                                              LastUpdated = hddRec.last_updated,
                                              HddModel = hddRec.hdd_model,
                                              HddSize = hddRec.hdd_size
                                          }).ToList();

                    // Memory, network and processor lists are assigned only when at least one row
                    // of that kind exists; otherwise this method leaves those properties unset.
                    if (memoryReportRecords != null && memoryReportRecords.Count() > 0)
                    {
                        List<MemoryInfo> colMemoryInfo = new List<MemoryInfo>();
                        foreach (Torritix_OOBHwMemoryReport memRec in memoryReportRecords)
                        {
                            // The stored memory_type byte is converted back to
                            // MemoryInfo.MemoryType without checking that it names a defined
                            // member.
                            var memInfo = new MemoryInfo
                                       {
                                           LastUpdated = memRec.last_updated,
                                           MemorySize = memRec.memory_size,
                                           MemorySpeed = memRec.memory_speed,
                                           memoryType =
                                               (MemoryInfo.MemoryType)
                                               System.Enum.ToObject(typeof(MemoryInfo.MemoryType), memRec.memory_type)
                                       };
                            colMemoryInfo.Add(memInfo);
                        }
                        hardwareInventoryReport.ColMemoryInfo = colMemoryInfo;
                    }
                        
                    if ( networkReportRecords != null && networkReportRecords.Count() > 0)
                    {
                        List<NetworkDeviceInfo> colNetworkDeviceInfo = new List<NetworkDeviceInfo>();
                        foreach (Torritix_OOBHwNetworkReport netRec in networkReportRecords)
                        {
                            var ndInfo = new NetworkDeviceInfo
                                            {
                                                LastUpdated = netRec.last_updated,
                                                DeviceID = netRec.device_id,
                                                LinkTechnology = netRec.link_technology,
                                                MaxSpeed = netRec.max_speed,
                                                MacAddress = netRec.mac_address,
                                                IpAddress = netRec.ip_address,
                                            };
                            colNetworkDeviceInfo.Add(ndInfo);
                        }
                        hardwareInventoryReport.ColNetworkDeviceInfo = colNetworkDeviceInfo;
                    }
                    
                    if (processorReportRecords != null && processorReportRecords.Count() > 0)
                    {
                        List<ProcessorInfo> colProcessorInfo = new List<ProcessorInfo>();
                        foreach (Torritix_OOBHwProcessorReport procRec in processorReportRecords)
                        {
                            var processorInfo = new ProcessorInfo
                                            {
                                                LastUpdated = procRec.last_updated,
                                                ProcessorType = procRec.processor_type,
                                                ProcessorSpeed = procRec.processor_speed,
                                            };
                            colProcessorInfo.Add(processorInfo);
                        }
                        hardwareInventoryReport.ColProcessorInfo = colProcessorInfo;
                    }
                    
                    // The report is kept only when the memory, network and processor collections
                    // are all non-null. This method assigns those three only when rows exist, so a
                    // system lacking rows of any of them yields no report unless the collections
                    // were already set. Missing CD/DVD or disk rows never exclude a report.
                    if (hardwareInventoryReport.ColProcessorInfo != null && 
                        hardwareInventoryReport.ColNetworkDeviceInfo != null && 
                        hardwareInventoryReport.ColMemoryInfo != null)
                    {
                        reports.Add(hardwareInventoryReport);
                    }
                }
            }

            return reports;
        }

        /// <summary>
        /// Replaces the system's hardware inventory. removeHardwareInventoryReportRecords runs
        /// first, then rows are added for each non-null collection, and everything is committed by
        /// one submitChanges. Only SystemInfo is required; a null collection just adds no rows of
        /// that kind.
        /// </summary>
        private bool setContentHardwareInventory(Torritix_OOBDataContext dc,
                                             Torritix.SccmPlugin.AMTPlugin.Data.Reports.HardwareInventory.HardwareInventory report)
        {
            bool result = false;

            if (report.SystemInfo != null)
            {
                Torritix_OOBSystem systemRec = setSystemInfo(dc, report.SystemInfo);

                if (systemRec != null)
                {
                    removeHardwareInventoryReportRecords(dc, systemRec.pk_id);

                    if (report.ColCdDvdInfo != null)
                    {
                        foreach (CdDvdInfo cdDvdInfo in report.ColCdDvdInfo)
                        {
                            Torritix_OOBHwCdDvdReport cdDvdReportRec = new Torritix_OOBHwCdDvdReport();
                            // Each new row is stamped with the current local time rather than the
                            // LastUpdated value carried in the report.
                            cdDvdReportRec.last_updated = System.DateTime.Now;
                            cdDvdReportRec.cddvd_model = cdDvdInfo.CdDvdModel;

                            dc.Torritix_OOBHwCdDvdReports.InsertOnSubmit(cdDvdReportRec);
                            systemRec.Torritix_OOBHwCdDvdReports.Add(cdDvdReportRec);
                        }
                    }

                    if (report.ColHddInfo != null)
                    {
                        foreach (HddInfo hddInfo in report.ColHddInfo)
                        {
                            Torritix_OOBHwHddReport hddReportRec = new Torritix_OOBHwHddReport();
                            hddReportRec.last_updated = System.DateTime.Now;
                            hddReportRec.hdd_model = hddInfo.HddModel;
                            hddReportRec.hdd_size = hddInfo.HddSize;

                            dc.Torritix_OOBHwHddReports.InsertOnSubmit(hddReportRec);
                            systemRec.Torritix_OOBHwHddReports.Add(hddReportRec);
                        }
                    }

                    if (report.ColMemoryInfo != null)
                    {
                        foreach (var memInfo in report.ColMemoryInfo)
                        {
                            Torritix_OOBHwMemoryReport memoryReportRec = new Torritix_OOBHwMemoryReport();
                            memoryReportRec.last_updated = System.DateTime.Now;
                            memoryReportRec.memory_size = memInfo.MemorySize;
                            memoryReportRec.memory_speed = memInfo.MemorySpeed;
                            memoryReportRec.memory_type = (byte)memInfo.memoryType;

                            dc.Torritix_OOBHwMemoryReports.InsertOnSubmit(memoryReportRec);
                            systemRec.Torritix_OOBHwMemoryReports.Add(memoryReportRec);
                        }
                    }

                    if (report.ColNetworkDeviceInfo != null)
                    {
                        foreach (var ndInfo in report.ColNetworkDeviceInfo)
                        {
                            Torritix_OOBHwNetworkReport networkReportRec = new Torritix_OOBHwNetworkReport();
                            networkReportRec.last_updated = System.DateTime.Now;
                            networkReportRec.device_id = ndInfo.DeviceID;
                            // LinkTechnology is narrowed to byte here and ProcessorType to short
                            // below; values outside those ranges do not keep their value.
                            networkReportRec.link_technology = (byte)ndInfo.LinkTechnology;
                            networkReportRec.max_speed = ndInfo.MaxSpeed;
                            networkReportRec.mac_address = ndInfo.MacAddress;
                            networkReportRec.ip_address = ndInfo.IpAddress;

                            dc.Torritix_OOBHwNetworkReports.InsertOnSubmit(networkReportRec);
                            systemRec.Torritix_OOBHwNetworkReports.Add(networkReportRec);
                        }
                    }

                    if (report.ColProcessorInfo != null)
                    {
                        foreach (var procInfo in report.ColProcessorInfo)
                        {
                            Torritix_OOBHwProcessorReport processorReportRec = new Torritix_OOBHwProcessorReport();
                            processorReportRec.last_updated = System.DateTime.Now;
                            processorReportRec.processor_type = (short)procInfo.ProcessorType;
                            processorReportRec.processor_speed = procInfo.ProcessorSpeed;

                            dc.Torritix_OOBHwProcessorReports.InsertOnSubmit(processorReportRec);
                            systemRec.Torritix_OOBHwProcessorReports.Add(processorReportRec);
                        }
                    }

                    // Returns submitChanges' result. When SystemInfo is null or no system record
                    // comes back, false is returned and nothing is submitted.
                    result = submitChanges(dc);
                }
            }

            return result;
        }
        #endregion
    }
}
