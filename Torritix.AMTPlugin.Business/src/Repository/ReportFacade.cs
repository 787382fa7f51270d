/*
 * Builds report tables for a set of clients from report content held in storage. Each public Get
 * method defines the columns of a new DataTable, turns the clients into network addresses with
 * NetworkAddressFromClients, and asks the store from StorageFacade.GetStorage for content of one
 * report type. It then casts each returned item to its specific type and adds rows whose values
 * follow the column order. The battery report writes one row per battery, the on-screen hardware
 * inventory writes two rows per machine, and the export variant packs each machine into one
 * comma-joined row. All members are static and share no state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using System.Data;
using Torritix.AMTPlugin.Data.Storage;
using Torritix.AMTPlugin.Data.Tasks;
using Torritix.AMTPlugin.Utils.Logging;
using Torritix.AMTPlugin.Utils;
using Torritix.AMTPlugin.Business.Types;
using Torritix.AMTPlugin.Business.Enums;
using Torritix.AMTPlugin.Business.Utilities;
using Torritix.AMTPlugin.Data.Reports.IntelManageability;
using Torritix.AMTPlugin.Data.Reports.Provisioning;
using Torritix.AMTPlugin.Data.Reports.BatteryHealth;
using Torritix.AMTPlugin.Data.Reports.HardwareInventory;

namespace Torritix.AMTPlugin.Business.Repository
{
    /// <summary>
    /// Stateless holder of static report builders, so every method can be called on its own in any
    /// order without setup.
    /// </summary>
    public class ReportFacade
    {
        
     /// <summary>
     /// Sets the given table as the report's Data and returns it; no columns are checked and
     /// ReportType is not assigned here.
     /// </summary>
     public static Report ReportFromDataTable(DataTable dt)
        {
            Log.write(LogLevel.ENTERING, "RPOSIT-RDT1: Entering ");
            Report report = new Report 
            {
                Data = dt
            };
            return report;
        }
        public static Report GetIntelManageabilityReport(ICollection<Client> clients)
        {
            Log.write(LogLevel.ENTERING, "RPOSIT-GMR1: Entering ");
            
            Report report = new Report();

            // Rows.Add with an object array fills columns by position, so the values added further
            // down must keep exactly this column order; an array with more values than columns
            // makes DataTable throw an ArgumentException.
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
            // Only LastUpdated is given a type; the other columns are added without one and so
            // take DataColumn's default string type, which is why most values below are passed
            // through ToString.
            report.Data.Columns.Add("LastUpdated", typeof(DateTime));

            // The store is fetched before the try block, so a failure here reaches the caller
            // without going through this method's log-and-rethrow handler.
            IStorage storage = StorageFacade.GetStorage();

            try
            {
                // The clients' network addresses are the filter handed to storage; a machine
                // appears in the report only if storage returns content for it.
                List<String> hostNames = NetworkAddressFromClients(clients);

                // Storage returns base report objects, and the loop casts each one to
                // IntelManageability; an item of another type raises InvalidCastException, which
                // the catch below logs and rethrows.
                ICollection<Data.Reports.Report> lisReports = storage.GetReportContent(Data.Reports.Report.ReportType.IntelManageabilityReport, hostNames);
                foreach (Data.Reports.Report temReport in lisReports)
                {
                    SystemInfo systemInfo = ((IntelManageability)temReport).SystemInfo;
                    IntelManageabilityInfo intelManageabilityInfo = ((IntelManageability)temReport).IntelManageabilityInfo;
                    // One row per stored report, 13 values matching the 13 columns; the info enums
                    // and flags become their text form, and LastUpdated goes into the DateTime
                    // column.
                    report.Data.Rows.Add(new Object[] { systemInfo.ServiceTag, systemInfo.AssetTag, systemInfo.HostName, systemInfo.DomainName, systemInfo.FirmwareVersion, intelManageabilityInfo.ManagementType.ToString(), intelManageabilityInfo.UserConsent.ToString(), intelManageabilityInfo.UserConsentTimeout.ToString(), intelManageabilityInfo.KVMEnabled.ToString(), intelManageabilityInfo.SolEnabled.ToString(), intelManageabilityInfo.IderEnabled.ToString(), intelManageabilityInfo.PowerPackage, intelManageabilityInfo.LastUpdated });
                    
                }

            }
            catch (Exception ex)
            {
                // The error is logged and then thrown again, so callers get the exception instead
                // of a partly filled report.
                Logger.LogError(ex);
                throw ex;
            }

            return report;
        }

        public static Report GetProvisioningReport(ICollection<Client> clients)
        {
            Log.write(LogLevel.ENTERING, "RPOSIT-GPR1: Entering ");
            Report report = new Report();
            report.ReportType = ReportType.Provisioning;
            report.Data = new DataTable("HorizontalReport");
            report.Data.Columns.Add("ServiceTag");
            report.Data.Columns.Add("AssetTag");
            report.Data.Columns.Add("HostName");
            report.Data.Columns.Add("DomainName");
            report.Data.Columns.Add("FirmwareVersion");
            report.Data.Columns.Add("Mode");
            report.Data.Columns.Add("IpProvisioningAddress"); //Little comlicated for vertical join - we need to know the IP of each provisioning info
            report.Data.Columns.Add("ProvisioningFQDN");
            // Typed DateTime like LastUpdated, so the row value ProvDT must convert to a date.
            report.Data.Columns.Add("ProvisioningDate", typeof(DateTime));
            report.Data.Columns.Add("DNS");
            report.Data.Columns.Add("HostInitiated");
            report.Data.Columns.Add("HashData");
            report.Data.Columns.Add("HashAlgorithm");
            report.Data.Columns.Add("IsDefault");
            report.Data.Columns.Add("CASerialNumber");
            report.Data.Columns.Add("TimeValidityPass");
            report.Data.Columns.Add("LastUpdated", typeof(DateTime));

            IStorage storage = StorageFacade.GetStorage();

            try
            {
                List<String> hostNames = NetworkAddressFromClients(clients);

                ICollection<Data.Reports.Report> lisReports = storage.GetReportContent(Data.Reports.Report.ReportType.ProvisioningReport, hostNames);
                foreach (Data.Reports.Report temReport in lisReports)
                {
                    SystemInfo systemInfo = ((Provisioning)temReport).SystemInfo;
                    ProvisioningInfo provisioningInfo = ((Provisioning)temReport).ProvisioningInfo;
                    // One row per provisioning record, with 17 values in the same order as the 17
                    // columns above; HashData and CaSerialNumber are passed as they are, and the
                    // other non-date fields are turned into text.
                    report.Data.Rows.Add(new Object[] {
                        systemInfo.ServiceTag,
                        systemInfo.AssetTag,
                        systemInfo.HostName,
                        systemInfo.DomainName,
                        systemInfo.FirmwareVersion,
                        provisioningInfo.Mode.ToString(),
                        provisioningInfo.IpAddress,
                        provisioningInfo.Fqdn,
                        provisioningInfo.ProvDT,
                        provisioningInfo.Dns.ToString(),
                        provisioningInfo.HostInitiated.ToString(),
                        provisioningInfo.HashData,
                        provisioningInfo.hashAlgorithm.ToString(),
                        provisioningInfo.IsDefault.ToString(),
                        provisioningInfo.CaSerialNumber,
                        provisioningInfo.TimeValidityPass.ToString(),
                        provisioningInfo.LastUpdated
                    });

                }

            }
            catch (Exception ex)
            {
                Logger.LogError(ex);
                throw ex;
            }

            return report;
        }

        /// <summary>
        /// The three XDocuments supply display text for the chemistry, health state and battery
        /// status codes through GetLocalizedValue; a code with no matching entry shows its enum
        /// name instead.
        /// </summary>
        public static Report GetBatteryHealthReport(ICollection<Client> clients, XDocument healthStates, XDocument batteryStatusCodes, XDocument batteryChemistries)
        {
            Log.write(LogLevel.ENTERING, "RPOSIT-GHR1: Entering ");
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
                List<String> hostNames = NetworkAddressFromClients(clients);

                ICollection<Data.Reports.Report> lisReports = storage.GetReportContent(Data.Reports.Report.ReportType.BatteryHealthReport, hostNames);
                foreach (Data.Reports.Report temReport in lisReports)
                {
                    SystemInfo sys = ((BatteryHealth)temReport).SystemInfo;
                    
                    // ColBatteryInfo must actually be a List of BatteryInfo, because this direct
                    // cast throws InvalidCastException for any other collection type.
                    List<BatteryInfo> batteries = (List<BatteryInfo>)((BatteryHealth)temReport).ColBatteryInfo;
                    // Counts the batteries of the current machine so that only its first row
                    // carries ServiceTag, HostName, DomainName and LastUpdated. For a machine with
                    // two batteries, row 1 is complete, while row 2 has empty strings in those
                    // three columns and null for LastUpdated. A machine with no batteries adds no
                    // rows at all.
                    int rowSet = 0;
                    foreach (BatteryInfo battery in batteries)
                    {
                        rowSet++;
                        // Sixteen values matching the sixteen columns. Chemistry, HealthState and
                        // BatteryStatus are looked up as display text, while the remaining battery
                        // fields are stored as they come.
                        report.Data.Rows.Add(new Object[] {
                        
                        (rowSet == 1)? sys.ServiceTag : string.Empty,
                        (rowSet == 1) ? sys.HostName : string.Empty,
                        (rowSet == 1) ? sys.DomainName : string.Empty,
                        battery.DeviceID,
                        battery.ElementName,
                        GetLocalizedValue(battery.chemistry.ToString(), (int)battery.chemistry, batteryChemistries),
                        battery.DesignCapacity,
                        battery.FullChargeCapacity,
                        // OperationalStatus
                        battery.OpStatus,

                        // HealthState
                        GetLocalizedValue(battery.healthState.ToString(), (int)battery.healthState, healthStates),

                        battery.enabledState,
                        battery.requestedState,

                        // BatteryStatus
                        GetLocalizedValue(battery.batteryStatus.ToString(), (int)battery.batteryStatus, batteryStatusCodes),
                        // Charging Status
                        battery.chargingStatus,
                        battery.ChargeRemaining,

                        (rowSet == 1) ? (DateTime?)battery.LastUpdated : null
                    });

                    }

                }

            }
            catch (Exception ex)
            {
                Logger.LogError(ex);
                throw ex;
            }

            return report;
        }

        /// <summary>
        /// Looks through every Option element at any depth and compares its selValue attribute,
        /// read as an int, with enumValue. It returns the display attribute of the first match in
        /// document order, or defaultName when none matches. For example, enumValue 3 with an
        /// Option whose selValue is "3" and display is "Good" returns "Good", while enumValue 9
        /// with no such Option returns defaultName. Every Option needs an integer selValue, because
        /// the explicit int conversion throws on a missing or non-numeric attribute. A matching
        /// Option also needs a display attribute, or reading its Value fails.
        /// </summary>
        public static string GetLocalizedValue(string defaultName, int enumValue, XDocument localizedValues) {
            Log.write(LogLevel.ENTERING, "RPOSIT-GLV1: Entering ");
            // Get the list of name value pairs stored in XDocument
            
            var localizations = from e in localizedValues.Descendants("Option")
                                where (int)e.Attribute("selValue") == enumValue
                                select e;

            // Just take the first match
            XElement resource = localizations.FirstOrDefault();

            // If we have a string from the list? return it, else return the default for the enum
            if (resource != null)
                return resource.Attribute("display").Value;
            else
                return defaultName;
            
        }


        /// <summary>
        /// On-screen hardware inventory with 14 columns and two rows per machine: the first row
        /// holds the main values, and the second places secondary details under the same headers.
        /// </summary>
        public static Report GetHardwareInventoryReport(ICollection<Client> clients)
        {
            Log.write(LogLevel.ENTERING, "RPOSIT-GIR1: Entering ");
            Report report = new Report();
            report.ReportType = ReportType.HardwareInventory;
            report.Data = new DataTable("HorizontalReport");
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

            IStorage storage = StorageFacade.GetStorage();

            try
            {
                List<String> hostNames = NetworkAddressFromClients(clients);

                ICollection<Data.Reports.Report> lisReports = storage.GetReportContent(Data.Reports.Report.ReportType.HardwareInventoryReport, hostNames);
                foreach (Data.Reports.Report temReport in lisReports)
                {
                    HardwareInventory hwInventory = (HardwareInventory)temReport;

                    // Multiple processor, memory etc info so create newline separated list
                    string processorType = String.Join(Environment.NewLine, hwInventory.ColProcessorInfo.Select(p => p.ProcessorType.ToString()).ToArray());
                    // Speeds and sizes are joined here even though their columns are missing from
                    // the header, because they go into the second row under the matching main
                    // column.
                    string processorSpeed = String.Join(Environment.NewLine, hwInventory.ColProcessorInfo.Select(p => p.ProcessorSpeed.ToString()).ToArray());
                    
                    // The memory type enum value is used as an index into
                    // MemoryInfo.MemoryTypeString, so any value outside that array's range throws
                    // IndexOutOfRangeException.
                    string memoryType = String.Join(Environment.NewLine, hwInventory.ColMemoryInfo.Select(m => MemoryInfo.MemoryTypeString[(int)m.memoryType]).ToArray());
                    string memorySize = String.Join(Environment.NewLine, hwInventory.ColMemoryInfo.Select(m => m.MemorySize.ToString()).ToArray());
                    string memorySpeed = String.Join(Environment.NewLine, hwInventory.ColMemoryInfo.Select(m => m.MemorySpeed.ToString()).ToArray());

                    // Each list keeps its collection order, so the nth line of HDModel in the
                    // first row and the nth line of the sizes in the second row describe the same
                    // drive. For example, two drives give "ModelA" and "ModelB" on separate lines,
                    // with their two sizes on matching lines below.
                    string hddModel = String.Join(Environment.NewLine, hwInventory.ColHddInfo.Select(h => h.HddModel.ToString()).ToArray());
                    string hddSize = String.Join(Environment.NewLine, hwInventory.ColHddInfo.Select(h => h.HddSize.ToString()).ToArray());

                    string cdDvdModel = String.Join(Environment.NewLine, hwInventory.ColCdDvdInfo.Select(c => c.CdDvdModel.ToString()).ToArray());

                    // Uses the device label for display, whereas the export variant uses DeviceID.
                    string networkDeviceName = String.Join(Environment.NewLine, hwInventory.ColNetworkDeviceInfo.Select(n => n.GetDeviceLabel()).ToArray());
                    // LinkTechnology must be a key of NetworkDeviceInfo.LinkTechnologyDict; a
                    // value missing from the dictionary throws KeyNotFoundException.
                    string networkLinkTechnology = String.Join(Environment.NewLine, hwInventory.ColNetworkDeviceInfo.Select(n => NetworkDeviceInfo.LinkTechnologyDict[n.LinkTechnology]).ToArray());
                    string networkMaxSpeed = String.Join(Environment.NewLine, hwInventory.ColNetworkDeviceInfo.Select(n => n.MaxSpeed.ToString()).ToArray());
                    string networkMACAddress = String.Join(Environment.NewLine, hwInventory.ColNetworkDeviceInfo.Select(n => n.MacAddress.ToString()).ToArray());
                    string networkIPAddress = String.Join(Environment.NewLine, hwInventory.ColNetworkDeviceInfo.Select(n => n.IpAddress.ToString()).ToArray());

                    SystemInfo systemInfo = hwInventory.SystemInfo;

                    // First of the two rows for this machine. The second row reuses the columns in
                    // this order: AssetTag under ServiceTag, two blanks, BiosVersion under
                    // FirmwareVersion, MachineType under ModelNumber, processor speed under
                    // ProcessorType, a blank, memory speed under MemorySize, HDD size under
                    // HDModel, a blank, link technology under NetworkDevice, a blank, IP addresses
                    // under MACAddress, and null LastUpdated.
                    report.Data.Rows.Add(new Object[]{
                        systemInfo.ServiceTag,
                        systemInfo.HostName,
                        systemInfo.DomainName,
                        systemInfo.FirmwareVersion,
                        systemInfo.MachineModel,
                        processorType,
                        memoryType,
                        memorySize,
                        hddModel,
                        cdDvdModel,
                        networkDeviceName,
                        networkMaxSpeed,
                        networkMACAddress,
                        systemInfo.LastUpdated
                    });

                    // Second row holds the secondary details of the same machine
                    report.Data.Rows.Add(new Object[]{
                        systemInfo.AssetTag,
                        string.Empty,
                        string.Empty,
                        systemInfo.BiosVersion,
                        systemInfo.MachineType.ToString(),
                        processorSpeed,
                        string.Empty,
                        memorySpeed,
                        hddSize,
                        string.Empty,
                        networkLinkTechnology,
                        string.Empty,
                        networkIPAddress,
                        null
                    });
                }

            }
            catch (Exception ex)
            {
                // Any cast, lookup or index failure while building the rows is logged here and
                // rethrown to the caller.
                Logger.LogError(ex);
                throw ex;
            }

            return report;
        }

        /// <summary>
        /// Flat export form of the hardware inventory, with 22 columns and one row per machine, so
        /// no value is split across a second row. Multi-device fields are joined with commas
        /// instead of newlines.
        /// </summary>
        public static Report GetHardwareInventoryReportExport(ICollection<Client> clients)
        {
            Log.write(LogLevel.ENTERING, "RPOSIT-GIE1: Entering ");
            Report report = new Report();
            report.ReportType = ReportType.HardwareInventory;
            report.Data = new DataTable("HorizontalReport");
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

            IStorage storage = StorageFacade.GetStorage();

            try
            {
                List<String> hostNames = NetworkAddressFromClients(clients);

                ICollection<Data.Reports.Report> lisReports = storage.GetReportContent(Data.Reports.Report.ReportType.HardwareInventoryReport, hostNames);
                foreach (Data.Reports.Report temReport in lisReports)
                {
                    // Items that are not HardwareInventory make this cast throw, which the catch
                    // logs and rethrows.
                    HardwareInventory hwInventory = (HardwareInventory)temReport;
                   
                    // Multiple processor, memory etc info so create comma separated list
                    string processorType = String.Join(",", hwInventory.ColProcessorInfo.Select(p => p.ProcessorType.ToString()).ToArray());
                    string processorSpeed = String.Join(",", hwInventory.ColProcessorInfo.Select(p => p.ProcessorSpeed.ToString()).ToArray());

                    // Writes the raw enum name instead of the MemoryTypeString lookup used for the
                    // on-screen grid, so this column cannot hit that array's index range.
                    string memoryType = String.Join(",", hwInventory.ColMemoryInfo.Select(m => m.memoryType.ToString()).ToArray());
                    string memorySize = String.Join(",", hwInventory.ColMemoryInfo.Select(m => m.MemorySize.ToString()).ToArray());
                    string memorySpeed = String.Join(",", hwInventory.ColMemoryInfo.Select(m => m.MemorySpeed.ToString()).ToArray());

                    string hddModel = String.Join(",", hwInventory.ColHddInfo.Select(h => h.HddModel.ToString()).ToArray());
                    string hddSize = String.Join(",", hwInventory.ColHddInfo.Select(h => h.HddSize.ToString()).ToArray());

                    string cdDvdModel = String.Join(",", hwInventory.ColCdDvdInfo.Select(c => c.CdDvdModel.ToString()).ToArray());

                    // Network devices are identified by DeviceID here rather than GetDeviceLabel,
                    // and link technology below is written as its enum name instead of the
                    // dictionary text.
                    string networkDeviceName = String.Join(",", hwInventory.ColNetworkDeviceInfo.Select(n => n.DeviceID.ToString()).ToArray());
                    string networkLinkTechnology = String.Join(",", hwInventory.ColNetworkDeviceInfo.Select(n => n.LinkTechnology.ToString()).ToArray());
                    string networkMaxSpeed = String.Join(",", hwInventory.ColNetworkDeviceInfo.Select(n => n.MaxSpeed.ToString()).ToArray());
                    string networkMACAddress = String.Join(",", hwInventory.ColNetworkDeviceInfo.Select(n => n.MacAddress.ToString()).ToArray());
                    string networkIPAddress = String.Join(",", hwInventory.ColNetworkDeviceInfo.Select(n => n.IpAddress.ToString()).ToArray());

                    SystemInfo systemInfo = hwInventory.SystemInfo;
                    

                    // Twenty-two values in the same order as the 22 columns; every list-valued
                    // cell keeps collection order, so the nth comma-separated entry of
                    // NetworkDevice, LinkTechnology, MaximumNetworkSpeed, MACAddress and IPAddress
                    // refer to the same device.
                    report.Data.Rows.Add(new Object[]{
                        systemInfo.ServiceTag,
                        systemInfo.AssetTag,
                        systemInfo.HostName,
                        systemInfo.DomainName,
                        systemInfo.FirmwareVersion,
                        systemInfo.BiosVersion,
                        systemInfo.MachineModel,
                        systemInfo.MachineType.ToString(),
                        processorType,
                        processorSpeed,
                        memoryType,
                        memorySize,
                        memorySpeed,
                        hddModel,
                        hddSize,
                        cdDvdModel,
                        networkDeviceName,
                        networkLinkTechnology,
                        networkMaxSpeed,
                        networkMACAddress,
                        networkIPAddress,

                        systemInfo.LastUpdated
                    });
                }

            }
            catch (Exception ex)
            {
                Logger.LogError(ex);
                throw ex;
            }

            return report;
        }
        
        /// <summary>
        /// Projects each client's NetworkAddress in the collection's order and keeps duplicates and
        /// null addresses as they are. An empty collection gives an empty list, while a null
        /// collection makes the LINQ query throw ArgumentNullException.
        /// </summary>
        private static List<string> NetworkAddressFromClients(ICollection<Client> clients)
        {
            Log.write(LogLevel.ENTERING, "RPOSIT-NFC1: Entering ");
            // ToList materialises the query at once, so storage gets a fixed list rather than a
            // query tied to the clients collection.
            return (from c in clients select c.NetworkAddress).ToList<String>();
        }
    }
}
