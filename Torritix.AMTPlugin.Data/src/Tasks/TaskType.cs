using System.Data.Linq;
using Torritix.AMTPlugin.Utils.Logging;

namespace Torritix.AMTPlugin.Data.Tasks
{
    /// <summary>
    /// The list of all possible Tasks See DesignDocument.xls for worksheet called "Tasks" for more details on each.
    /// </summary>
    public enum TaskType
    {

        /// <summary>
        /// To Configure Intel Manageability
        /// </summary>
        ConfigureIntelManageability = 1,

        /// <summary>
        /// To Configure Boot
        /// </summary>
        ConfigureBoot = 2,

        /// <summary>
        /// To Configure BIOS
        /// </summary>
        ConfigureBIOS = 3,

        /// <summary>
        /// To Configure BIOS Password
        /// </summary>
        ConfigureBIOSPassword = 4,

        /// <summary>
        /// To Manage Power
        /// </summary>
        ManagePower = 5,

        /// <summary>
        /// To Wipe HDD
        /// </summary>
        WipeHDD = 7,

        /// <summary>
        /// To Query Intel Manageability
        /// </summary>
        QueryIntelManageability = 8,

        /// <summary>
        /// To Query Provisioning
        /// </summary>
        QueryProvisioning = 9,

        /// <summary>
        /// To Query Battery Health
        /// </summary>
        QueryBatteryHealth = 10,

        /// <summary>
        /// To Query Hardware Inventory
        /// </summary>
        QueryHardwareInventory = 11,

        /// <summary>
        /// To Retrieve Hard Disk Drive(HDD)
        /// </summary>
        RetrieveHDD = 12,

        // Other names that the parts of this plug-in version write with, each at the task type it
        // means (a task type is stored and shown by its number, not its name).
        WipeHdd = WipeHDD,
        RetreiveHDD = RetrieveHDD,
        // the screens' names: the configuration, operation and report pages of each task type
        PowerProfile = ConfigureIntelManageability,
        Boot = ConfigureBoot,
        Bios = ConfigureBIOS,
        BiosPassword = ConfigureBIOSPassword,
        PowerManagement = ManagePower,
        WipeClienDiskSchedule = WipeHDD,
        WipeClienDiskRetrieve = RetrieveHDD,
        PowerProfileReport = QueryIntelManageability,
        ProvisioningReport = QueryProvisioning,
        BatteryHealthReport = QueryBatteryHealth,
        HardwareInventoryReport = QueryHardwareInventory,
        // the four report task types, as the task list groups them
        KVMReports = QueryIntelManageability,
        ComplianceReports = QueryProvisioning,
        MediaReports = QueryBatteryHealth,
        DiscoveryReports = QueryHardwareInventory,
    }
}
