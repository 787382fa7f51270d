namespace Torritix.AMTPlugin.Business.Enums
{
    public enum ReportType
    {
        /// <summary>
        /// Values start at 1, so the default zero is not a named report type.
        /// </summary>
        IntelManageability = 1,
        Provisioning,
        BattHealth,
        HardwareInventory,

        // Other names that the report screens ask for each report with (a report's name is shown
        // only as the export file name when its title gives none)
        INTEL_ME_REPORT3 = IntelManageability,
        Provision = Provisioning,
        BatteryHealthTask = BattHealth,
        HARDWARE_INVENTORY_REPORT = HardwareInventory
    }

    public enum TaskMode
    {
        Create,
        Update,
        Clone
    }
}
