/*
 * Builds flat DataTable reports from stored per-client report content. Each Get...Report method
 * adds a fixed column set to a table named "HorizontalReport", turns the clients into a list of
 * network addresses, and asks the storage from StorageFacade for one kind of report content for
 * those addresses. It then casts each returned item to the matching data type and adds one or more
 * rows per item. Row values are matched to columns by position, so the column list and the object
 * arrays must change together. Battery health also runs GetLocalizedValue against caller-supplied
 * XML documents to turn enum codes into display text.
 */
using Torritix.SccmPlugin.AMTPlugin.Business.Enums;
using Torritix.SccmPlugin.AMTPlugin.Business.Types;
using Torritix.SccmPlugin.AMTPlugin.Business.Utilities;
using Torritix.SccmPlugin.AMTPlugin.Data.Reports;
using Torritix.SccmPlugin.AMTPlugin.Data.Reports.BatteryHealth;
using Torritix.SccmPlugin.AMTPlugin.Data.Reports.HardwareInventory;
using Torritix.SccmPlugin.AMTPlugin.Data.Reports.IntelManageability;
using Torritix.SccmPlugin.AMTPlugin.Data.Reports.Provisioning;
using Torritix.SccmPlugin.AMTPlugin.Data.Storage;
using Torritix.SccmPlugin.AMTPlugin.Data.Tasks;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Xml.Linq;
using Report = Torritix.SccmPlugin.AMTPlugin.Business.Types.Report;
using ReportContentType = Torritix.SccmPlugin.AMTPlugin.Data.Reports.Report.ReportType;

namespace Torritix.SccmPlugin.AMTPlugin.Business.Repository
{
    /// <summary>
    /// A facade class that contains static methods that provide summarized data per report 
    /// </summary>
    public class ReportFacade
    {
        /// <summary>
        /// Creates a report from a data table
        /// </summary>
        public static Report ReportFromDataTable(DataTable dt)
        {
            // The given table is assigned by reference, so later changes to dt show in the report;
            // ReportType is left at the Report default.
            return new Report() { Data = dt };
        }

        #region ReportGeneration

        /// <summary>
        /// Gets all Intel Manageability information of the client as described in the report data source
        /// </summary>
        /// <returns>A report containing Intel Manageability information</returns>
        public static Report GetIntelManageabilityReport(ICollection<Client> clients)
        {
            // Unlike the other builders, this one does not assign ReportType, so the report keeps
            // whatever default Report gives it.
            Report report = new Report();

            // Columns added with only a name are string columns, which is why the row values below
            // call ToString on enums and flags. LastUpdated is typed DateTime and must receive a
            // DateTime.
            report.Data = new DataTable("HorizontalReport");
            report.Data.Columns.Add("ServiceTag");
            report.Data.Columns.Add("AssetTag");
            report.Data.Columns.Add("HostName");
            report.Data.Columns.Add("DomainName");
            report.Data.Columns.Add("FirmwareVersion");

            report.Data.Columns.Add("ManagementType");
            report.Data.Columns.Add("UserConsent");
            report.Data.Columns.Add("UserConsentTimeout");
            report.Data.Columns.Add("KVMEnabled");
            report.Data.Columns.Add("SOLEnabled");
            report.Data.Columns.Add("IDEREnabled");
            report.Data.Columns.Add("PowerPackage");
            report.Data.Columns.Add("LastUpdated", typeof(DateTime));

            // The storage is fetched outside the try block, so a failure here reaches the caller
            // without being logged by this method.
            IStorage storage = StorageFacade.GetStorage();

            try
            {
                // The content kind comes from the Data-layer enum alias ReportContentType, which
                // is separate from the Business ReportType set on other reports.
                var addresses = NetworkAddressFromClients(clients);
                var contents = storage.GetReportContent(ReportContentType.IntelManageability, addresses);
                // The typed foreach variable casts every returned item to IntelManageability, so
                // an item of another type throws InvalidCastException and ends up in the catch
                // block.
                foreach (IntelManageability manageability in contents)
                {
                    SystemInfo sysInfo = manageability.SystemInfo;
                    IntelManageabilityInfo info = manageability.IntelManageabilityInfo;

                    // The 13 values follow the 13 columns in order: five system-info fields, seven
                    // manageability settings, then the DateTime for LastUpdated.
                    report.Data.Rows.Add(new object[]
                    {
                        sysInfo.ServiceTag,
                        sysInfo.AssetTag,
                        sysInfo.HostName,
                        sysInfo.DomainName,
                        sysInfo.FirmwareVersion,

                        info.ManagementType.ToString(),
                        info.UserConsent.ToString(),
                        info.UserConsentTimeout.ToString(),
                        info.KVMEnabled.ToString(),
                        info.SolEnabled.ToString(),
                        info.IderEnabled.ToString(),
                        info.PowerPackage,
                        info.LastUpdated
                    });
                }
            }
            catch (Exception ex)
            {
                // The error is logged and rethrown. Rows already built are dropped because the
                // report is never returned on this path.
                Logger.LogError(ex);
                throw ex;
            }

            return report;
        }

        /// <summary>
        /// Gets all provisioning information of the client as described in the report data source
        /// </summary>
        /// <returns>A report containing provisioning information</returns>
        public static Report GetProvisioningReport(ICollection<Client> clients)
        {
            Report report = new Report();
            // Provisioning reports are tagged with the Business-layer ReportType, while the
            // storage query below uses ReportContentType.Provisioning.
            report.ReportType = ReportType.Provisioning;

            report.Data = new DataTable("HorizontalReport");
            report.Data.Columns.Add("ServiceTag");
            report.Data.Columns.Add("AssetTag");
            report.Data.Columns.Add("HostName");
            report.Data.Columns.Add("DomainName");
            report.Data.Columns.Add("FirmwareVersion");

            report.Data.Columns.Add("Mode");
            report.Data.Columns.Add("IpProvisioningAddress");
            report.Data.Columns.Add("ProvisioningFQDN");
            // ProvisioningDate is typed DateTime and is filled from ProvDT; the other provisioning
            // fields go into string columns.
            report.Data.Columns.Add("ProvisioningDate", typeof(DateTime));
            report.Data.Columns.Add("DNS");
            report.Data.Columns.Add("HostInitiated");

            // These columns hold the hash and certificate details for provisioning, filled from
            // HashData, hashAlgorithm, IsDefault, CaSerialNumber and TimeValidityPass.
            report.Data.Columns.Add("HashData");
            report.Data.Columns.Add("HashAlgorithm");
            report.Data.Columns.Add("IsDefault");
            report.Data.Columns.Add("CASerialNumber");
            report.Data.Columns.Add("TimeValidityPass");
            report.Data.Columns.Add("LastUpdated", typeof(DateTime));

            IStorage storage = StorageFacade.GetStorage();

            try
            {
                var addresses = NetworkAddressFromClients(clients);
                var contents = storage.GetReportContent(ReportContentType.Provisioning, addresses);
                foreach (var content in contents)
                {
                    // The explicit cast requires each stored item to be a Provisioning instance;
                    // any other type throws and is logged below.
                    var prov = (Provisioning)content;
                    var sysInfo = prov.SystemInfo;
                    var provInfo = prov.ProvisioningInfo;

                    // The 17 values line up with the 17 columns: five system-info fields, six
                    // provisioning fields, five hash and certificate fields, then LastUpdated.
                    report.Data.Rows.Add(new object[]
                    {
                        sysInfo.ServiceTag,
                        sysInfo.AssetTag,
                        sysInfo.HostName,
                        sysInfo.DomainName,
                        sysInfo.FirmwareVersion,

                        provInfo.Mode.ToString(),
                        provInfo.IpAddress,
                        provInfo.Fqdn,
                        provInfo.ProvDT,
                        provInfo.Dns.ToString(),
                        provInfo.HostInitiated.ToString(),
                        provInfo.HashData,
                        provInfo.hashAlgorithm.ToString(),
                        provInfo.IsDefault.ToString(),
                        provInfo.CaSerialNumber,
                        provInfo.TimeValidityPass.ToString(),
                        provInfo.LastUpdated
                    });
                }
            }
            catch (Exception ex)
            {
                // The exception is logged before being rethrown to the caller.
                Logger.LogError(ex);
                throw ex;
            }

            return report;
        }

        /// <summary>
        /// Gets all battery information of the client as described in the report data source  
        /// </summary>
        /// <returns>A report containing battery information</returns>
        public static Report GetBatteryHealthReport(ICollection<Client> clients, XDocument healthStates, XDocument batteryStatusCodes, XDocument batteryChemistries)
        {
            // Each XDocument maps numeric enum values to display text for one field: health state,
            // battery status and chemistry. They are read only through GetLocalizedValue.
            Report report = new Report();
            report.ReportType = ReportType.BattHealth;

            report.Data = new DataTable("HorizontalReport");
            report.Data.Columns.Add("ServiceTag");
            report.Data.Columns.Add("HostName");
            report.Data.Columns.Add("DomainName");
            report.Data.Columns.Add("DeviceID");
            report.Data.Columns.Add("ElementName");
            report.Data.Columns.Add("Chemistry");
            report.Data.Columns.Add("DesignCapacity");
            report.Data.Columns.Add("FullChargeCapacity");
            report.Data.Columns.Add("OperationalStatus");
            report.Data.Columns.Add("HealthState");
            report.Data.Columns.Add("EnabledState");
            report.Data.Columns.Add("RequestedState");
            report.Data.Columns.Add("BatteryStatus");
            report.Data.Columns.Add("ChargingStatus");
            report.Data.Columns.Add("ChargeRemaining");
            report.Data.Columns.Add("LastUpdated", typeof(DateTime));

            IStorage storage = StorageFacade.GetStorage();

            try
            {
                var addresses = NetworkAddressFromClients(clients);
                var batteryHealthContents = storage.GetReportContent(ReportContentType.BatteryHealth, addresses);
                foreach (var content in batteryHealthContents)
                {
                    var bh = (BatteryHealth)content;
                    var sysInfo = bh.SystemInfo;
                    // The cast requires ColBatteryInfo to actually be a List<BatteryInfo>; any
                    // other collection type throws InvalidCastException.
                    var colBattery = (List<BatteryInfo>)bh.ColBatteryInfo;

                    // i counts batteries within one client and restarts at zero for each client,
                    // so only that client's first battery row is marked.
                    int i = 0;
                    foreach (var battery in colBattery)
                    {
                        // Incrementing before the row is built makes the first battery i == 1. A
                        // client with three batteries gives three rows, and only the first shows
                        // ServiceTag, HostName, DomainName and LastUpdated. A client with no
                        // batteries adds no rows.
                        i++;
                        // Chemistry, health state and battery status are localized through their
                        // XML tables, falling back to the enum name. For later batteries,
                        // LastUpdated is passed as null, so that DateTime cell is given no date.
                        report.Data.Rows.Add(new object[]
                        {
                            i == 1 ? sysInfo.ServiceTag: string.Empty,
                            i == 1 ? sysInfo.HostName: string.Empty,
                            i == 1 ? sysInfo.DomainName: string.Empty,
                            battery.DeviceID,
                            battery.ElementName,
                            GetLocalizedValue(battery.chemistry.ToString(), (int)battery.chemistry, batteryChemistries),
                            battery.DesignCapacity,
                            battery.FullChargeCapacity,
                            battery.OpStatus,
                            GetLocalizedValue(battery.healthState.ToString(), (int)battery.healthState, healthStates),
                            battery.enabledState,
                            battery.requestedState,
                            GetLocalizedValue(battery.batteryStatus.ToString(), (int)battery.batteryStatus, batteryStatusCodes),
                            battery.chargingStatus,
                            battery.ChargeRemaining,
                            i == 1 ? battery.LastUpdated : (DateTime?)null
                        });
                    }
                }
            }
            catch (Exception ex)
            {
                // Logging happens here once per failed report build, and then the exception goes
                // to the caller.
                Logger.LogError(ex);
                throw ex;
            }

            return report;
        }

        /// <summary>
        /// Searches every descendant Option element for one whose selValue attribute, read as an
        /// int, equals enumValue, and returns that element's display attribute. Otherwise it
        /// returns defaultName. For example, with enumValue 2 and an Option having selValue="2" and
        /// display="Good", it returns "Good"; with no match it returns the enum name passed in. An
        /// Option checked before a match that has no selValue, or a non-numeric one, throws during
        /// the int conversion.
        /// </summary>
        public static string GetLocalizedValue(string defaultName, int enumValue, XDocument localizedValues)
        {
            var options = from e in localizedValues.Descendants("Option")
                          where (int)e.Attribute("selValue") == enumValue
                          select e;

            // FirstOrDefault stops the lazy query at the first match, so duplicate selValue
            // entries resolve to the earliest one in document order.
            var element = options.FirstOrDefault();
            // A matching Option must carry a display attribute; without it, reading Value on the
            // missing attribute throws.
            if (element != null)
                return element.Attribute("display").Value;

            return defaultName;
        }

        /// <summary>
        /// Gets all hardware inventory information of the client as described in the report data source  
        /// </summary>
        /// <returns>A report containing hardware inventory information</returns>
        public static Report GetHardwareInventoryReport(ICollection<Client> clients)
        {
            Report report = new Report();
            // The on-screen layout uses two rows per client. The first row holds the main values;
            // the second reuses the same columns for secondary values such as asset tag, BIOS
            // version, speeds and sizes.
            report.ReportType = ReportType.HardwareInventory;

            report.Data = new DataTable("HorizontalReport");
            #region Columns

            report.Data.Columns.Add("ServiceTag");
            report.Data.Columns.Add("HostName");
            report.Data.Columns.Add("DomainName");
            report.Data.Columns.Add("FirmwareVersion");

            report.Data.Columns.Add("ModelNumber");
            report.Data.Columns.Add("ProcessorType");
            report.Data.Columns.Add("MemoryTechnology");
            report.Data.Columns.Add("MemorySize");
            report.Data.Columns.Add("HDModel");
            report.Data.Columns.Add("CDDVDModel");
            report.Data.Columns.Add("NetworkDevice");
            report.Data.Columns.Add("MaximumNetworkSpeed");
            report.Data.Columns.Add("MACAddress");
            report.Data.Columns.Add("LastUpdated", typeof(DateTime));

            #endregion

            IStorage storage = StorageFacade.GetStorage();

            try
            {
                var addresses = NetworkAddressFromClients(clients);
                var contents = storage.GetReportContent(ReportContentType.HardwareInventory, addresses);
                foreach (var content in contents)
                {
                    var hi = (HardwareInventory)content;
                    // Multi-device fields are joined with newlines so each cell lists one line per
                    // device. Lines in different cells line up by index: two processors give two
                    // lines of types in the first row and two lines of speeds in the second. An
                    // empty collection gives an empty string.
                    var processorType = string.Join(Environment.NewLine, hi.ColProcessorInfo.Select(p => p.ProcessorType.ToString()).ToArray());
                    var processorSpeed = string.Join(Environment.NewLine, hi.ColProcessorInfo.Select(p => p.ProcessorSpeed.ToString()).ToArray());

                    // Memory type text comes from indexing MemoryTypeString with the enum's
                    // numeric value, so a value outside that array's range throws
                    // IndexOutOfRangeException.
                    var memoryType = string.Join(Environment.NewLine, hi.ColMemoryInfo.Select(m => MemoryInfo.MemoryTypeString[(int)m.memoryType]).ToArray());
                    var memorySize = string.Join(Environment.NewLine, hi.ColMemoryInfo.Select(m => m.MemorySize.ToString()).ToArray());
                    var memorySpeed = string.Join(Environment.NewLine, hi.ColMemoryInfo.Select(m => m.MemorySpeed.ToString()).ToArray());

                    var hddModel = string.Join(Environment.NewLine, hi.ColHddInfo.Select(h => h.HddModel.ToString()).ToArray());
                    var hddSize = string.Join(Environment.NewLine, hi.ColHddInfo.Select(h => h.HddSize.ToString()).ToArray());

                    var cdDvdModel = string.Join(Environment.NewLine, hi.ColCdDvdInfo.Select(c => c.CdDvdModel.ToString()).ToArray());

                    // Device labels come from GetDeviceLabel, and link technology is looked up in
                    // LinkTechnologyDict. A link technology missing from the dictionary throws
                    // KeyNotFoundException.
                    var network = string.Join(Environment.NewLine, hi.ColNetworkDeviceInfo.Select(n => n.GetDeviceLabel()).ToArray());
                    var linkTechnology = string.Join(Environment.NewLine, hi.ColNetworkDeviceInfo.Select(n => NetworkDeviceInfo.LinkTechnologyDict[n.LinkTechnology]).ToArray());
                    var maxSpeed = string.Join(Environment.NewLine, hi.ColNetworkDeviceInfo.Select(n => n.MaxSpeed.ToString()).ToArray());
                    var macAddress = string.Join(Environment.NewLine, hi.ColNetworkDeviceInfo.Select(n => n.MacAddress.ToString()).ToArray());
                    var ipAddress = string.Join(Environment.NewLine, hi.ColNetworkDeviceInfo.Select(n => n.IpAddress.ToString()).ToArray());

                    SystemInfo sInfo = hi.SystemInfo;

                    // The first row fills all 14 columns, ending with LastUpdated as a DateTime.
                    report.Data.Rows.Add(new object[]{
                                        sInfo.ServiceTag,
                                        sInfo.HostName,
                                        sInfo.DomainName,
                                        sInfo.FirmwareVersion,
                                        sInfo.MachineModel,
                                        processorType,
                                        memoryType,
                                        memorySize,
                                        hddModel,
                                        cdDvdModel,
                                        network,
                                        maxSpeed,
                                        macAddress,
                                        sInfo.LastUpdated});
                    // The second row places AssetTag under ServiceTag, BiosVersion under
                    // FirmwareVersion, MachineType under ModelNumber, and puts speeds, HDD size,
                    // link technology and IP address under their related first-row columns. It
                    // supplies 13 values for 14 columns, so LastUpdated gets no value.
                    report.Data.Rows.Add(new object[]{
                                        sInfo.AssetTag,
                                        string.Empty,
                                        string.Empty,
                                        sInfo.BiosVersion,
                                        sInfo.MachineType.ToString(),
                                        processorSpeed,
                                        string.Empty,
                                        memorySpeed,
                                        hddSize,
                                        string.Empty,
                                        linkTechnology,
                                        string.Empty,
                                        ipAddress
                    });
                }
            }
            catch (Exception ex)
            {
                // Both rows of every processed client are discarded when an error is rethrown
                // here.
                Logger.LogError(ex);
                throw ex;
            }

            return report;
        }

        /// <summary>
        /// Gets all hardware inventory information for an export view
        /// </summary>
        public static Report GetHardwareInventoryReportExport(ICollection<Client> clients)
        {
            // The export layout gives each client a single row with every field in its own column.
            // It uses raw enum names and device IDs instead of the lookup tables and labels used
            // by the on-screen layout.
            Report report = new Report();
            report.ReportType = ReportType.HardwareInventory;

            report.Data = new DataTable("HorizontalReport");
            #region Columns

            // There are 22 columns, and the row array below must keep the same order and count.
            report.Data.Columns.Add("ServiceTag");
            report.Data.Columns.Add("AssetTag");
            report.Data.Columns.Add("HostName");
            report.Data.Columns.Add("DomainName");
            report.Data.Columns.Add("FirmwareVersion");
            report.Data.Columns.Add("BIOSVersion");

            report.Data.Columns.Add("ModelNumber");
            report.Data.Columns.Add("MachineType");
            report.Data.Columns.Add("ProcessorType");
            report.Data.Columns.Add("ProcessorSpeed");
            report.Data.Columns.Add("MemoryTechnology");
            report.Data.Columns.Add("MemorySize");
            report.Data.Columns.Add("MemorySpeed");
            report.Data.Columns.Add("HDModel");
            report.Data.Columns.Add("HDSize");
            report.Data.Columns.Add("CDDVDModel");
            report.Data.Columns.Add("NetworkDevice");
            report.Data.Columns.Add("LinkTechnology");
            report.Data.Columns.Add("MaximumNetworkSpeed");
            report.Data.Columns.Add("MACAddress");
            report.Data.Columns.Add("IPAddress");
            report.Data.Columns.Add("LastUpdated", typeof(DateTime));

            #endregion

            IStorage storage = StorageFacade.GetStorage();

            try
            {
                var addresses = NetworkAddressFromClients(clients);
                var contents = storage.GetReportContent(ReportContentType.HardwareInventory, addresses);
                foreach (var content in contents)
                {
                    var hi = (HardwareInventory)content;
                    // Multi-device values are joined with commas instead of newlines, so two
                    // processors give "TypeA,TypeB" in one cell.
                    var processorType = string.Join(",", hi.ColProcessorInfo.Select(p => p.ProcessorType.ToString()).ToArray());
                    var processorSpeed = string.Join(",", hi.ColProcessorInfo.Select(p => p.ProcessorSpeed.ToString()).ToArray());

                    // Memory type uses the enum's ToString name here, so unlike the on-screen
                    // version it does not depend on MemoryTypeString.
                    var memoryType = string.Join(",", hi.ColMemoryInfo.Select(m => m.memoryType.ToString()).ToArray());
                    var memorySize = string.Join(",", hi.ColMemoryInfo.Select(m => m.MemorySize.ToString()).ToArray());
                    var memorySpeed = string.Join(",", hi.ColMemoryInfo.Select(m => m.MemorySpeed.ToString()).ToArray());

                    var hddModel = string.Join(",", hi.ColHddInfo.Select(h => h.HddModel.ToString()).ToArray());
                    var hddSize = string.Join(",", hi.ColHddInfo.Select(h => h.HddSize.ToString()).ToArray());

                    var cdDvdModel = string.Join(",", hi.ColCdDvdInfo.Select(c => c.CdDvdModel.ToString()).ToArray());

                    // Network devices are identified by DeviceID, and link technology uses
                    // ToString, so no dictionary lookup can fail in this method.
                    var network = string.Join(",", hi.ColNetworkDeviceInfo.Select(n => n.DeviceID.ToString()).ToArray());
                    var linkTechnology = string.Join(",", hi.ColNetworkDeviceInfo.Select(n => n.LinkTechnology.ToString()).ToArray());
                    var maxSpeed = string.Join(",", hi.ColNetworkDeviceInfo.Select(n => n.MaxSpeed.ToString()).ToArray());
                    var macAddress = string.Join(",", hi.ColNetworkDeviceInfo.Select(n => n.MacAddress.ToString()).ToArray());
                    var ipAddress = string.Join(",", hi.ColNetworkDeviceInfo.Select(n => n.IpAddress.ToString()).ToArray());

                    SystemInfo sInfo = hi.SystemInfo;

                    // One row per client carries all 22 values, ending with LastUpdated.
                    report.Data.Rows.Add(new object[]{
                                        sInfo.ServiceTag,
                                        sInfo.AssetTag,
                                        sInfo.HostName,
                                        sInfo.DomainName,
                                        sInfo.FirmwareVersion,
                                        sInfo.BiosVersion,
                                        sInfo.MachineModel,
                                        sInfo.MachineType.ToString(),
                                        processorType,
                                        processorSpeed,
                                        memoryType,
                                        memorySize,
                                        memorySpeed,
                                        hddModel,
                                        hddSize,
                                        cdDvdModel,
                                        network,
                                        linkTechnology,
                                        maxSpeed,
                                        macAddress,
                                        ipAddress,
                                        sInfo.LastUpdated});
                }
            }
            catch (Exception ex)
            {
                // Failures are logged and rethrown the same way as in the other report builders.
                Logger.LogError(ex);
                throw ex;
            }

            return report;
        }
        #endregion

        /// <summary>
        /// Projects each client's NetworkAddress, in the collection's enumeration order, into a new
        /// list. Duplicate and null addresses are kept as they are, an empty collection gives an
        /// empty list, and a null collection throws ArgumentNullException from the LINQ query.
        /// </summary>
        private static List<string> NetworkAddressFromClients(ICollection<Client> clients)
        {
            return (from c in clients select c.NetworkAddress).ToList<string>();
        }
    }
}
