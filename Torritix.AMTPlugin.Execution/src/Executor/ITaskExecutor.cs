/*
 * Declares what a task executor must provide: configuration and query operations that each take a
 * target connection and a SystemInfo and report their outcome as a TaskResults. It also defines a
 * PowerState enumeration with fixed numeric values. PowerState is public, while the interface is
 * internal to this assembly.
 */
using System.Collections.Generic;
using Torritix.AMTPlugin.Data.Tasks;
using Torritix.AMTPlugin.Data.Settings;
using Torritix.AMTPlugin.Data.Reports;
using Torritix.AMTPlugin.Data.Reports.IntelManageability;
using Torritix.AMTPlugin.Data.Reports.Provisioning;
using Torritix.AMTPlugin.Data.Reports.BatteryHealth;
using Torritix.AMTPlugin.Data.Reports.HardwareInventory;
using Torritix.AMTPlugin.Utils.Logging;
using Connection = Torritix.AMTPlugin.Data.Settings.Connection;


namespace Torritix.AMTPlugin.Execution.Executor
{
    /// <summary>
    /// Every member has the same first two parameters and the same return type, so a new operation
    /// should keep that shape to fit beside these.
    /// </summary>
    internal interface ITaskExecutor
    {
        //Configuration
        TaskResults ConfigureIntelManageability(Connection.Connection connection, SystemInfo systemInfo, ConfigureIntelManageability configuration);
        TaskResults ConfigureBoot(Connection.Connection connection, SystemInfo systemInfo, ConfigureBoot configuration);
        TaskResults ConfigureBIOS(Connection.Connection connection, SystemInfo systemInfo, ConfigureBIOS configuration);
        TaskResults ConfigureBIOSPassword(Connection.Connection connection, SystemInfo systemInfo, ConfigureBIOSPassword configuration);

        //Tasks
        TaskResults ManagePower(Connection.Connection connection, SystemInfo systemInfo, ManagePower command);
		/// <summary>
		/// Tasks that act on the machine take a command object, while the query methods below take
		/// info objects or collections instead.
		/// </summary>
		TaskResults WipeHdd(Connection.Connection connection, SystemInfo systemInfo, WipeHdd command);
		TaskResults QueryIntelManageability(Connection.Connection connection, SystemInfo systemInfo, IntelManageabilityInfo intelManageabilityInfo);
        TaskResults QueryProvisioning(Connection.Connection connection, SystemInfo systemInfo, ProvisioningInfo provisioningInfo);
        TaskResults QueryBatteryHealth(Connection.Connection connection, SystemInfo systemInfo, ICollection<BatteryInfo> colBatteryInfo);
        TaskResults QueryHardwareInventory(Connection.Connection connection, SystemInfo systemInfo, ICollection<CdDvdInfo> colCdDvdInfo, ICollection<HddInfo> colHddInfo, ICollection<MemoryInfo> colMemoryInfo, ICollection<NetworkDeviceInfo> colNetworkDeviceInfo, ICollection<ProcessorInfo> colProcessorInfo);
        /// <summary>
        /// Has the same parameters and result type as GetSystemInfo in QuerySystemInfo, which fills
        /// SystemInfo from the AMT client.
        /// </summary>
        TaskResults QuerySystemInfo(Connection.Connection connection, SystemInfo systemInfo);

        TaskResults RetrieveStatusHDD(Connection.Connection connection, SystemInfo systemInfo, RetrieveHdd command);

    }
    /// <summary>
    /// Values are assigned explicitly, and 1 has no member, so casting an arbitrary integer to this
    /// enum can give an unnamed value.
    /// </summary>
    public enum PowerState
    {
        /// <summary>
        /// Zero is the default for any uninitialised PowerState field, so such a field reads as
        /// Unknown.
        /// </summary>
        Unknown = 0,
        PowerOn = 2,
        SleepLight = 3,
        SleepDeep = 4,
        PowerCycleSoft = 5,
        PowerOffHard = 6,
        Hibernate = 7,
        PowerOffSoft = 8,
        PowerCycleHard = 9,
        MasterBusReset = 10,
        DiagnosticInterrupt = 11,
        PowerOffSoftGraceful = 12,
        PowerOffHardGraceful = 13,
        MasterBusResetGraceful = 14,
        PowerCycleSoftGraceful = 15,
        PowerCycleHardGraceful = 16
    }
}
