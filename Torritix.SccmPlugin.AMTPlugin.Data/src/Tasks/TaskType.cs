namespace Torritix.SccmPlugin.AMTPlugin.Data.Tasks
{
    public enum TaskType
    {
        /// <summary>
        /// Intel(R) Manageability
        /// </summary>
        ConfigureIntelManageability = 1,

        /// <summary>
        /// Boot configuration.
        /// </summary>
        ConfigureBoot = 2,

        /// <summary>
        /// Performed on Target Systems.
        /// </summary>
        ConfigureBIOS = 3,

        /// <summary>
        /// Configure the BIOS Password in the BIOS DB to match the target system.
        /// </summary>
        ConfigureBIOSPassword = 4,

        /// <summary>
        /// Power on, off, Graceful shutdown, Graceful restart
        /// </summary>
        ManagePower = 5,

        /// <summary>
        /// Wipe HDD.
        /// </summary>
        WipeHDD = 7,

        /// <summary>
        /// System Info.
        /// </summary>
        QueryIntelManageability = 8,

        /// <summary>
        /// Provisioning status.
        /// </summary>
        QueryProvisioning = 9,

        /// <summary>
        /// Battery Health.
        /// </summary>
        QueryBatteryHealth = 10,

        /// <summary>
        /// Hardware Inventory.
        /// </summary>
        QueryHardwareInventory = 11,

        // second names used by callers, each with the value of the task type it means
        CONFIGURE_MANAGEABILITY = ConfigureIntelManageability,
        ConfigurePowerProfile = ConfigureIntelManageability,
        CONFIGURE_BOOT = ConfigureBoot,
        CONFIGURE_BIOS = ConfigureBIOS,
        ConfigureBios = ConfigureBIOS,
        CONFIGURE_BIOS_PASSWORD = ConfigureBIOSPassword,
        ConfigureBiosPassword = ConfigureBIOSPassword,
        MANAGE_POWER = ManagePower,
        PowerManage = ManagePower,
        WIPE_HDD = WipeHDD,
        WipeClientDisk = WipeHDD,
        QUERY_WSMAN = QueryIntelManageability,
        IntelManageability = QueryIntelManageability,
        PowerProfileReport = QueryIntelManageability,
        QUERY_PROVISIONING = QueryProvisioning,
        Provision = QueryProvisioning,
        ProvisioningStatusReport = QueryProvisioning,
        QUERY_BATTERY_HEALTH = QueryBatteryHealth,
        BatteryReport = QueryBatteryHealth,
        BatteryHealthReport = QueryBatteryHealth,
        QUERY_HARDWARE_INVENTORY = QueryHardwareInventory,
        HardwareInventory = QueryHardwareInventory,
        HardwareInventoryReport = QueryHardwareInventory
    }
}
