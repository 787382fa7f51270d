/*
 * Moves hardware-inventory and battery report data between the LINQ to SQL data context and report
 * objects, and maintains a country-code lookup table. Reads start from a system row found by
 * network address, query each per-system report table by that row's key, and map the rows into
 * report objects. Writes go the other way: they queue deletes of a system's old rows and inserts
 * of new ones on one data context, so that a single submit applies them together. The remove
 * helpers and addBatteryReportRecords only queue changes and rely on their caller to submit. The
 * country-code part reads the table through new data contexts and rebuilds it from a delimited
 * list string.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using Torritix.AMTPlugin.Utils;
using Torritix.AMTPlugin.Utils.Logging;
using Torritix.AMTPlugin.Data.Reports;
using Torritix.AMTPlugin.Data.Reports.BatteryHealth;
using Torritix.AMTPlugin.Data.Reports.HardwareInventory;
using System.Linq;

#endregion Using Directives

namespace Torritix.AMTPlugin.Data.Storage
{
    /// <summary>
    /// This is the storage layer that handles all management about storing database information
    /// regarding endpoints that are to be managed.
    /// </summary>
    public partial class Storage : IStorage
    {
        #region Access to reports content

        /// <summary>
        /// Builds one HardwareInventory report per network address, in input order, using the given
        /// data context. Addresses with no system row, or whose system is not initialized, produce
        /// no report. A report is also dropped if it lacks processor, network or memory data, so
        /// the result can be shorter than the input or empty.
        /// </summary>
        private ICollection<Report> getContentHardwareInventory(TorritixAMTPlugin dc, ICollection<string> networkAddresses)
        {
            ICollection<Report> colReports = new List<Report>();
            foreach (string networkAddress in networkAddresses)
            {
                // The report is created before the checks below, so a skipped address leaves
                // nothing behind.
                HardwareInventory hwInventoryReport = new HardwareInventory(networkAddress);

                Torritix_OOBSystems systemRecord = getSystemRecord(dc, networkAddress);
                if (systemRecord == null) continue;
                // Only a system whose Initialized value is exactly 1 is reported; any other value
                // skips it.
                if (systemRecord.Initialized != 1) continue;

                getBatteryReportRecords(dc, systemRecord.Pk_id);
                // These helpers return deferred queries, so nothing is read here. Each Count() or
                // foreach below sends its own query to the database.
                IEnumerable<Torritix_OOBHwCdDvdReports> cdDvdRecords = getHwCdDvdReportRecords(dc, systemRecord.Pk_id);
                IEnumerable<Torritix_OOBHwHddReports> hddRecords = getHwHddReportRecords(dc, systemRecord.Pk_id);
                IEnumerable<Torritix_OOBHwMemoryReports> memoryRecords = getHwMemoryReportRecords(dc, systemRecord.Pk_id);
                IEnumerable<Torritix_OOBHwNetworkReports> networkRecords = getHwNetworkReportRecords(dc, systemRecord.Pk_id);
                IEnumerable<Torritix_OOBHwProcessorReports> processorRecords = getHwProcessorReportRecords(dc, systemRecord.Pk_id);

                hwInventoryReport.SystemInfo = getSystemInfo(systemRecord);
                // ToList runs the query right away, so the CD/DVD and HDD lists are always
                // assigned, even when they are empty.
                hwInventoryReport.ColCdDvdInfo = cdDvdRecords.Select(cdDvdRec =>
                        new CdDvdInfo
                        {
                            LastUpdated = cdDvdRec.Last_updated,
                            CdDvdModel = cdDvdRec.Cddvd_model
                        }).ToList();
                hwInventoryReport.ColHddInfo = hddRecords.Select(hddRec =>
                        new HddInfo
                        {
                            LastUpdated = hddRec.Last_updated,
                            HddModel = hddRec.Hdd_model,
                            HddSize = hddRec.Hdd_size
                        }).ToList();

                // A collection is assigned only when its table has at least one row for this
                // system. The validation below depends on that.
                if ((memoryRecords != null) && (memoryRecords.Count() > 0))
                {
                    ICollection<MemoryInfo> colMemoryInfo = new List<MemoryInfo>();
                    foreach (Torritix_OOBHwMemoryReports memoryRecord in memoryRecords)
                    {
                        MemoryInfo memoryInfo = new MemoryInfo();
                        memoryInfo.LastUpdated = memoryRecord.Last_updated;
                        memoryInfo.MemorySize = memoryRecord.Memory_size;
                        memoryInfo.MemorySpeed = memoryRecord.Memory_speed;
                        // Enum.ToObject accepts a stored number that has no matching MemoryType
                        // member and yields an unnamed enum value instead of throwing.
                        memoryInfo.memoryType =
                            (MemoryInfo.MemoryType)
                                Enum.ToObject(typeof(MemoryInfo.MemoryType), memoryRecord.Memory_type);
                        colMemoryInfo.Add(memoryInfo);
                    }
                    hwInventoryReport.ColMemoryInfo = colMemoryInfo;
                }

                if ((networkRecords != null) && (networkRecords.Count() > 0))
                {
                    ICollection<NetworkDeviceInfo> colNetworkDeviceInfo = new List<NetworkDeviceInfo>();
                    foreach (Torritix_OOBHwNetworkReports networkRecord in networkRecords)
                    {
                        NetworkDeviceInfo networkDeviceInfo = new NetworkDeviceInfo();
                        networkDeviceInfo.LastUpdated = networkRecord.Last_updated;
                        networkDeviceInfo.DeviceID = networkRecord.Device_id;
                        networkDeviceInfo.LinkTechnology = networkRecord.Link_technology;
                        networkDeviceInfo.MaxSpeed = networkRecord.Max_speed;
                        networkDeviceInfo.MacAddress = networkRecord.Mac_address;
                        networkDeviceInfo.IpAddress = networkRecord.Ip_address;
                        colNetworkDeviceInfo.Add(networkDeviceInfo);
                    }
                    hwInventoryReport.ColNetworkDeviceInfo = colNetworkDeviceInfo;
                }

                if ((processorRecords != null) && (processorRecords.Count() > 0))
                {
                    ICollection<ProcessorInfo> colProcessorInfo = new List<ProcessorInfo>();
                    foreach (Torritix_OOBHwProcessorReports processorRecord in processorRecords)
                    {
                        ProcessorInfo processorInfo = new ProcessorInfo();
                        processorInfo.LastUpdated = processorRecord.Last_updated;
                        processorInfo.ProcessorType =
                            processorRecord.Processor_type;
                        processorInfo.ProcessorSpeed = processorRecord.Processor_speed;
                        colProcessorInfo.Add(processorInfo);
                    }
                    hwInventoryReport.ColProcessorInfo = colProcessorInfo;
                }

                #region Validation
                // Drops the report when the processor, network or memory collection is still null,
                // which happens when its table had no rows for this system and nothing else set
                // it. CD/DVD and HDD lists may be empty without dropping the report.
                if ((hwInventoryReport.ColProcessorInfo == null) ||
                    (hwInventoryReport.ColNetworkDeviceInfo == null) ||
                    (hwInventoryReport.ColMemoryInfo == null))
                {
                    continue;
                }
                #endregion

                colReports.Add(hwInventoryReport);
            }

            return colReports;
        }

        /// <summary>
        /// Replaces all stored hardware-inventory rows for the report's system with the report's
        /// contents. It returns false when SystemInfo is null or setSystemInfo yields no record.
        /// Otherwise it returns the result of submitChanges.
        /// </summary>
        private bool setContentHardwareInventory(TorritixAMTPlugin dc, HardwareInventory report)
        {
            bool ret = false;
            if (report.SystemInfo != null)
            {
                Torritix_OOBSystems systemRecord = setSystemInfo(dc, report.SystemInfo);
                if (systemRecord != null)
                {
                    // The old rows are only queued for deletion here. Because the inserts below
                    // are queued on the same context, one submitChanges applies the delete and the
                    // insert together.
                    removeHardwareInventoryReportRecords(dc, systemRecord.Pk_id);
                    if (report.ColCdDvdInfo != null)
                    {
                        foreach (CdDvdInfo cdDvdInfo in report.ColCdDvdInfo)
                        {
                            Torritix_OOBHwCdDvdReports cdDvdRecord = new Torritix_OOBHwCdDvdReports();
                            // The stored timestamp is the time of this write, not the LastUpdated
                            // value carried in the report.
                            cdDvdRecord.Last_updated = DateTime.Now;
                            cdDvdRecord.Cddvd_model = cdDvdInfo.CdDvdModel;
                            dc.Torritix_OOBHwCdDvdReports.InsertOnSubmit(cdDvdRecord);
                            // Each row is queued for insert and also linked to the system record,
                            // which supplies its foreign key on submit.
                            systemRecord.Torritix_OOBHwCdDvdReports.Add(cdDvdRecord);
                        }
                    }
                    if (report.ColHddInfo != null)
                    {
                        foreach (HddInfo hddInfo in report.ColHddInfo)
                        {
                            Torritix_OOBHwHddReports hddRecord = new Torritix_OOBHwHddReports();
                            hddRecord.Last_updated = DateTime.Now;
                            hddRecord.Hdd_model = hddInfo.HddModel;
                            hddRecord.Hdd_size = hddInfo.HddSize;
                            dc.Torritix_OOBHwHddReports.InsertOnSubmit(hddRecord);
                            systemRecord.Torritix_OOBHwHddReports.Add(hddRecord);
                        }
                    }
                    if (report.ColMemoryInfo != null)
                    {
                        foreach (MemoryInfo memoryInfo in report.ColMemoryInfo)
                        {
                            Torritix_OOBHwMemoryReports memoryRecord = new Torritix_OOBHwMemoryReports();
                            memoryRecord.Last_updated = DateTime.Now;
                            memoryRecord.Memory_size = memoryInfo.MemorySize;
                            memoryRecord.Memory_speed = memoryInfo.MemorySpeed;
                            // The enum is stored as a byte. getContentHardwareInventory turns it
                            // back with Enum.ToObject.
                            memoryRecord.Memory_type = (byte) memoryInfo.memoryType;
                            dc.Torritix_OOBHwMemoryReports.InsertOnSubmit(memoryRecord);
                            systemRecord.Torritix_OOBHwMemoryReports.Add(memoryRecord);
                        }
                    }
                    if (report.ColNetworkDeviceInfo != null)
                    {
                        foreach (NetworkDeviceInfo networkDeviceInfo in report.ColNetworkDeviceInfo)
                        {
                            Torritix_OOBHwNetworkReports networkRecord = new Torritix_OOBHwNetworkReports();
                            networkRecord.Last_updated = DateTime.Now;
                            networkRecord.Device_id = networkDeviceInfo.DeviceID;
                            networkRecord.Link_technology = (byte) networkDeviceInfo.LinkTechnology;
                            networkRecord.Max_speed = networkDeviceInfo.MaxSpeed;
                            networkRecord.Mac_address = networkDeviceInfo.MacAddress;
                            networkRecord.Ip_address = networkDeviceInfo.IpAddress;
                            dc.Torritix_OOBHwNetworkReports.InsertOnSubmit(networkRecord);
                            systemRecord.Torritix_OOBHwNetworkReports.Add(networkRecord);
                        }
                    }
                    if (report.ColProcessorInfo != null)
                    {
                        foreach (ProcessorInfo processorInfo in report.ColProcessorInfo)
                        {
                            Torritix_OOBHwProcessorReports processorRecord = new Torritix_OOBHwProcessorReports();
                            processorRecord.Last_updated = DateTime.Now;
                            processorRecord.Processor_type =
                                (short) processorInfo.ProcessorType;
                            processorRecord.Processor_speed = processorInfo.ProcessorSpeed;
                            dc.Torritix_OOBHwProcessorReports.InsertOnSubmit(processorRecord);
                            systemRecord.Torritix_OOBHwProcessorReports.Add(processorRecord);
                        }
                    }
                    // Nothing reaches the database until this call, so an early exception leaves
                    // the stored data untouched.
                    ret = submitChanges(dc);
                }
            }

            return ret;
        }

        /// <summary>
        /// Queues one battery row per entry and links it to the given system. Nothing is written
        /// until the caller submits the context. A null collection makes the foreach throw.
        /// </summary>
        private void addBatteryReportRecords(TorritixAMTPlugin dc, Torritix_OOBSystems systemRec, ICollection<BatteryInfo> colBatteryInfo)
        {
            foreach (BatteryInfo batteryInfo in colBatteryInfo)
            {
                Torritix_OOBBatteryReports batteryRecord = new Torritix_OOBBatteryReports();
                // As in the hardware tables, the timestamp is the write time, not the incoming
                // value.
                batteryRecord.Last_updated = DateTime.Now;
                batteryRecord.Device_ID = batteryInfo.DeviceID;
                batteryRecord.Element_name = batteryInfo.ElementName;
                batteryRecord.Chemistry = (byte) batteryInfo.chemistry;
                batteryRecord.Design_capacity = batteryInfo.DesignCapacity;
                batteryRecord.Full_charge_capacity = batteryInfo.FullChargeCapacity;
                batteryRecord.Op_status = (byte) batteryInfo.OpStatus;
                batteryRecord.Health_state = (byte) batteryInfo.healthState;
                batteryRecord.Enabled_state = (byte) batteryInfo.enabledState;
                batteryRecord.Requested_state = (byte) batteryInfo.requestedState;
                batteryRecord.Battery_status = (byte) batteryInfo.batteryStatus;
                batteryRecord.Charging_status = (byte) batteryInfo.chargingStatus;
                // ChargeRemaining is narrowed to a byte for storage, and getBatteryInfoFromRecords
                // reads it back as is.
                batteryRecord.Charge_remaining = (byte) batteryInfo.ChargeRemaining;

                dc.Torritix_OOBBatteryReports.InsertOnSubmit(batteryRecord);
                systemRec.Torritix_OOBBatteryReports.Add(batteryRecord);
            }
        }

        /// <summary>
        /// Reverses addBatteryReportRecords: each stored byte is turned back into its enum with
        /// Enum.ToObject, and the row's own timestamp becomes LastUpdated. Enumerating a deferred
        /// query here runs it against the database.
        /// </summary>
        private ICollection<BatteryInfo> getBatteryInfoFromRecords(IEnumerable<Torritix_OOBBatteryReports> reportRecs)
        {
            ICollection<BatteryInfo> colBatteryInfo = new List<BatteryInfo>();
            foreach (Torritix_OOBBatteryReports reportRec in reportRecs)
            {
                BatteryInfo batteryInfo = new BatteryInfo();
                batteryInfo.LastUpdated = reportRec.Last_updated;
                batteryInfo.DeviceID = reportRec.Device_ID;
                batteryInfo.ElementName = reportRec.Element_name;
                // A stored number that is not defined in the enum becomes an unnamed value rather
                // than an error, and the same holds for the other states below.
                batteryInfo.chemistry = (BatteryInfo.Chemistry)
                                        Enum.ToObject(typeof (BatteryInfo.Chemistry), reportRec.Chemistry);
                batteryInfo.DesignCapacity = reportRec.Design_capacity;
                batteryInfo.FullChargeCapacity = reportRec.Full_charge_capacity;
                batteryInfo.OpStatus = (BatteryInfo.OperationalStatus)
                                       Enum.ToObject(typeof (BatteryInfo.OperationalStatus), reportRec.Op_status);
                batteryInfo.healthState = (BatteryInfo.HealthState)
                                          Enum.ToObject(typeof (BatteryInfo.HealthState), reportRec.Health_state);
                batteryInfo.enabledState = (BatteryInfo.EnabledState)
                                           Enum.ToObject(typeof (BatteryInfo.EnabledState), reportRec.Enabled_state);
                batteryInfo.requestedState =
                    (BatteryInfo.RequestedState)
                    Enum.ToObject(typeof (BatteryInfo.RequestedState), reportRec.Requested_state);
                batteryInfo.batteryStatus = (BatteryInfo.BatteryStatus)
                                            Enum.ToObject(typeof (BatteryInfo.BatteryStatus), reportRec.Battery_status);
                batteryInfo.chargingStatus =
                    (BatteryInfo.ChargingStatus)
                    Enum.ToObject(typeof (BatteryInfo.ChargingStatus), reportRec.Charging_status);
                batteryInfo.ChargeRemaining = reportRec.Charge_remaining;

                colBatteryInfo.Add(batteryInfo);
            }

            return colBatteryInfo;
        }

        private Torritix_OOBIntelManageabilityReports getIntelManageabilityReportRecord(TorritixAMTPlugin dc, int systemID)
        {
            Torritix_OOBIntelManageabilityReports OOBIntelManageabilityRecord = null;

            OOBIntelManageabilityRecord =
                dc.Torritix_OOBIntelManageabilityReports.SingleOrDefault(r => r.Fk_system_id == systemID);

            return OOBIntelManageabilityRecord;
        }

        private Torritix_OOBProvisioningReports getProvisioningReportRecord(TorritixAMTPlugin dc, int systemID)
        {
            Torritix_OOBProvisioningReports OOBProvisioningRecord = null;

            OOBProvisioningRecord =
                dc.Torritix_OOBProvisioningReports.SingleOrDefault(r => r.Fk_system_id == systemID);

            return OOBProvisioningRecord;
        }

        private IEnumerable<Torritix_OOBBatteryReports> getBatteryReportRecords(TorritixAMTPlugin dc, int systemID)
        {
            // The query is deferred: it runs each time the result is enumerated, so every
            // enumeration sees the table's current rows.
            IEnumerable<Torritix_OOBBatteryReports> OOBBatteryReportRecords =
                (from report in dc.Torritix_OOBBatteryReports
                 where report.Fk_system_id == systemID
                 select report);

            return OOBBatteryReportRecords;
        }

        private IEnumerable<Torritix_OOBHwCdDvdReports> getHwCdDvdReportRecords(TorritixAMTPlugin dc, int systemID)
        {
            IEnumerable<Torritix_OOBHwCdDvdReports> OOBHwCdDvdReportRecords =
                (from report in dc.Torritix_OOBHwCdDvdReports
                 where report.Fk_system_id == systemID
                 select report);

            return OOBHwCdDvdReportRecords;
        }

        private IEnumerable<Torritix_OOBHwHddReports> getHwHddReportRecords(TorritixAMTPlugin dc, int systemID)
        {
            IEnumerable<Torritix_OOBHwHddReports> OOBHwHddReportRecords =
                (from report in dc.Torritix_OOBHwHddReports
                 where report.Fk_system_id == systemID
                 select report);

            return OOBHwHddReportRecords;
        }

        private IEnumerable<Torritix_OOBHwMemoryReports> getHwMemoryReportRecords(TorritixAMTPlugin dc, int systemID)
        {
            IEnumerable<Torritix_OOBHwMemoryReports> OOBHwMemoryReportRecords =
                (from report in dc.Torritix_OOBHwMemoryReports
                 where report.Fk_system_id == systemID
                 select report);

            return OOBHwMemoryReportRecords;
        }

        private IEnumerable<Torritix_OOBHwNetworkReports> getHwNetworkReportRecords(TorritixAMTPlugin dc, int systemID)
        {
            IEnumerable<Torritix_OOBHwNetworkReports> OOBHwNetworkReportRecords =
                (from report in dc.Torritix_OOBHwNetworkReports
                 where report.Fk_system_id == systemID
                 select report);

            return OOBHwNetworkReportRecords;
        }

        private IEnumerable<Torritix_OOBHwProcessorReports> getHwProcessorReportRecords(TorritixAMTPlugin dc, int systemID)
        {
            IEnumerable<Torritix_OOBHwProcessorReports> OOBHwProcessorReportRecords =
                (from report in dc.Torritix_OOBHwProcessorReports
                 where report.Fk_system_id == systemID
                 select report);

            return OOBHwProcessorReportRecords;
        }

        /// <summary>
        /// Only queues the deletion of every battery row for the system. The caller must submit the
        /// context for it to take effect.
        /// </summary>
        private void removeBatteryReportRecords(TorritixAMTPlugin dc, int systemID)
        {
            Log.write(LogLevel.DEBUG, "STORG-RBR1: Entering");

            IEnumerable<Torritix_OOBBatteryReports> OOBBatteryReportRecords = getBatteryReportRecords(dc, systemID);
            if (OOBBatteryReportRecords != null)
            {
                dc.Torritix_OOBBatteryReports.DeleteAllOnSubmit(OOBBatteryReportRecords);
            }

            Log.write(LogLevel.DEBUG, "STORG-RBR2: Exiting");
        }

        private void removeIntelManageabilityReportRecord(TorritixAMTPlugin dc, int systemID)
        {
            Log.write(LogLevel.DEBUG, "STORG-RIR1: Entering");

            Torritix_OOBIntelManageabilityReports OOBIntelManageabilityRecord =
                getIntelManageabilityReportRecord(dc, systemID);
            if (OOBIntelManageabilityRecord != null)
            {
                // Deletion is queued only when a row exists, so a system without one is left as it
                // is.
                dc.Torritix_OOBIntelManageabilityReports.DeleteOnSubmit(OOBIntelManageabilityRecord);
            }

            Log.write(LogLevel.DEBUG, "STORG-RIR2: Exiting");
        }

        private void removeProvisioningReportRecord(TorritixAMTPlugin dc, int systemID)
        {
            Log.write(LogLevel.DEBUG, "STORG-RPR1: Entering");

            Torritix_OOBProvisioningReports OOBProvisioningRecord =
                getProvisioningReportRecord(dc, systemID);
            if (OOBProvisioningRecord != null)
            {
                dc.Torritix_OOBProvisioningReports.DeleteOnSubmit(OOBProvisioningRecord);
            }

            Log.write(LogLevel.DEBUG, "STORG-RPR2: Exiting");
        }

        /// <summary>
        /// Queues deletion of the system's rows in all five hardware tables.
        /// setContentHardwareInventory calls this before queuing the replacement rows, and it
        /// submits both in one step.
        /// </summary>
        private void removeHardwareInventoryReportRecords(TorritixAMTPlugin dc, int systemID)
        {
            Log.write(LogLevel.DEBUG, "STORG-RHR1: Entering");

            IEnumerable<Torritix_OOBHwCdDvdReports> OOBHwCdDvdReportRecords = getHwCdDvdReportRecords(dc, systemID);
            IEnumerable<Torritix_OOBHwHddReports> OOBHwHddReportRecords = getHwHddReportRecords(dc, systemID);
            IEnumerable<Torritix_OOBHwMemoryReports> OOBHwMemoryReportRecords = getHwMemoryReportRecords(dc, systemID);
            IEnumerable<Torritix_OOBHwNetworkReports> OOBHwNetworkReportRecords = getHwNetworkReportRecords(dc, systemID);
            IEnumerable<Torritix_OOBHwProcessorReports> OOBHwProcessorReportRecords =
                getHwProcessorReportRecords(dc, systemID);

            if (OOBHwCdDvdReportRecords != null)
            {
                dc.Torritix_OOBHwCdDvdReports.DeleteAllOnSubmit(OOBHwCdDvdReportRecords);
            }
            if (OOBHwHddReportRecords != null)
            {
                dc.Torritix_OOBHwHddReports.DeleteAllOnSubmit(OOBHwHddReportRecords);
            }
            if (OOBHwMemoryReportRecords != null)
            {
                dc.Torritix_OOBHwMemoryReports.DeleteAllOnSubmit(OOBHwMemoryReportRecords);
            }
            if (OOBHwNetworkReportRecords != null)
            {
                dc.Torritix_OOBHwNetworkReports.DeleteAllOnSubmit(OOBHwNetworkReportRecords);
            }
            if (OOBHwProcessorReportRecords != null)
            {
                dc.Torritix_OOBHwProcessorReports.DeleteAllOnSubmit(OOBHwProcessorReportRecords);
            }

            Log.write(LogLevel.DEBUG, "STORG-RHR2: Exiting");
        }

        #endregion Access to reports content


        /// <summary>
        /// Looks up a country-code row by ID through a new data context. It returns null when no
        /// context can be created or no row matches. If several rows share the ID, it returns the
        /// first one the query yields.
        /// </summary>
        public Torritix_OOBCountryCode getCountryCode(int ID)
        {
            if (EnableLogging)
            {
                Log.write(LogLevel.DEBUG, "STORG-GCC1: Entering with ID: {0}",
                    ID);
            }
            TorritixAMTPlugin dc = CreateDataContext();
            if (dc == null) return null;
            
            IQueryable<Torritix_OOBCountryCode> r = dc.Torritix_OOBCountryCode.Where(a => a.ID == ID);
            List<Torritix_OOBCountryCode> f= r.ToList();
            // This return skips the exit log, so a lookup that misses logs only the entry line.
            if (f.Count == 0)
                return null;
            if (EnableLogging)
            {
                Log.write(LogLevel.DEBUG, "STORG-GCC2: Exiting with ID: {0}",
                    ID);
            }
           return f[0];
        }

        /// <summary>
        /// Returns every country-code row, sorted by CountryCode. It returns null rather than an
        /// empty list when the table is empty or no context can be created, so callers must check
        /// for null.
        /// </summary>
        public List<Torritix_OOBCountryCode> getCountryCodeList()
        {
            if (EnableLogging)
            {
                Log.write(LogLevel.DEBUG, "STORG-GCM1: Entering getCountryCodeList");
            }
            TorritixAMTPlugin dc = CreateDataContext();
            if (dc == null) return null;
            IOrderedQueryable<Torritix_OOBCountryCode> r = dc.Torritix_OOBCountryCode.OrderBy(c => c.CountryCode);
            List<Torritix_OOBCountryCode> f = r.ToList();
            if (f.Count == 0) return null;
            if (EnableLogging)
            {
                Log.write(LogLevel.DEBUG, "STORG-GCM2: Exiting");
            }
            return f;
        }

        /// <summary>
        /// Returns the characters before the first comma, or the whole string if there is none. For
        /// example, "AB,~North Land~" gives "AB", and an empty string gives "".
        /// </summary>
        private String beforecomma(String s)
        {
            bool comma = false;
            String t = "";
            for (int i=0;i<s.Length;i++)
            {
                if (s[i] == ',') comma = true;
                if (comma == false)
                    t += s[i];
            }
            return t;
        }

        /// <summary>
        /// Collects only the characters inside '~' pairs. The first '~' opens a section and the
        /// next one closes it, and later pairs open new sections. For example, "AB,~North Land~"
        /// gives "North Land", and "x~a~b~c~" gives "ac". Text with no '~' gives "".
        /// </summary>
        private String inquotes(String s)
        {
            bool inquote=false;
            String t = "";
            for (int i = 0; i < s.Length; i++)
            {
                if ((s[i] == '~') && (inquote==false))
                    inquote = true;
                else if (s[i] == '~')
                {
                    if (inquote == true)
                        inquote = false;
                }
                if ((inquote == true) && (s[i] != '~'))
                    t += s[i];
            }
            return t;
        }
        
        /// <summary>
        /// As shown, it reports the table as present without checking the database.
        /// </summary>
        private bool CountryCodeTableExists()
        {
            return true;
         }

        public void addCountryCodeTable()
        {
            if (!CountryCodeTableExists()) // if the table is not already here, create it
            {
                TorritixAMTPlugin dc = CreateDataContext();
                // Creates the table with nullable ID, code and name columns. These are the columns
                // populateCountryCodeTable writes. The command runs immediately, outside any
                // pending submit.
                dc.ExecuteCommand(
                    "CREATE TABLE [dbo].[Torritix_OOBCountryCode](" +
                    "[ID] [int] NULL," +
                    "[CountryCode] [varchar](255) NULL," +
                    " [CountryName] [varchar](500) NULL" +
                    " ) ON [PRIMARY]");
            }
        }

        /// <summary>
        /// Rebuilds the table from the list string. Entries are separated by '|', and each has a
        /// code before its comma and a name between '~' marks. IDs are assigned from 1 in list
        /// order, so "AB,~North Land~|CD,~South Land~" stores rows 1 and 2.
        /// </summary>
        public void populateCountryCodeTable()
        {
            String country = getCountryListString();
            String[] countries = country.Split('|');
            int id = 1;
            TorritixAMTPlugin dc = CreateDataContext();
            if (dc == null) return;
            // Every existing row is removed first, so the IDs restart from 1 on each run.
            dc.ExecuteCommand("delete from Torritix_OOBCountryCode");
            for (int i = countries.GetLowerBound(0); i <= countries.GetUpperBound(0); i++)
            {
                // An empty entry, such as one after a trailing '|', still produces a row whose
                // code and name are empty.
                String code = beforecomma(countries[i]);
                String name = inquotes(countries[i]);

                // ExecuteCommand passes the {0}-style values as SQL parameters, and each statement
                // runs at once. If one insert fails, the table keeps the rows inserted before it.
                dc.ExecuteCommand(
                    "insert into Torritix_OOBCountryCode(id,countrycode,countryname) values({0},{1},{2})",
                    id,
                    code,
                    name);
                id++;
            }
        }
    }
}
