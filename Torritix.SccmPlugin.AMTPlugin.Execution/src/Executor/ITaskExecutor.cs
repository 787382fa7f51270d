/*
 * Declares the contract an executor fulfils for each kind of queued remote-management task:
 * manageability, boot and BIOS configuration, power and wipe commands, and manageability,
 * provisioning, battery, hardware and system queries. Every member takes the target's Connection
 * and SystemInfo first, then the data for that task type, and reports its outcome as a
 * TaskResults, so callers can dispatch any task the same way.
 */
using System.Collections.Generic;

using Torritix.SccmPlugin.AMTPlugin.Data;
using Torritix.SccmPlugin.AMTPlugin.Data.Tasks;
using Torritix.SccmPlugin.AMTPlugin.Data.Settings.Connection;
using Torritix.SccmPlugin.AMTPlugin.Data.Reports.IntelManageability;
using Torritix.SccmPlugin.AMTPlugin.Data.Reports.Provisioning;
using Torritix.SccmPlugin.AMTPlugin.Data.Reports.BatteryHealth;
using Torritix.SccmPlugin.AMTPlugin.Data.Reports.HardwareInventory;

namespace Torritix.SccmPlugin.AMTPlugin.Execution.Executor
{
    /// <summary>
    /// Internal to the assembly, so implementations and callers must live alongside it.
    /// </summary>
    interface ITaskExecutor
    {
        TaskResults ConfigureIntelManageability(Connection connection, SystemInfo systemInfo, ConfigureIntelManageability configuration);
        TaskResults ConfigureBoot(Connection connection, SystemInfo systemInfo, ConfigureBoot configuration);
        TaskResults ConfigureBIOS(Connection connection, SystemInfo systemInfo, ConfigureBIOS configuration);
        TaskResults ConfigureBIOSPassword(Connection connection, SystemInfo systemInfo, ConfigureBIOSPassword configuration);
        TaskResults ManagePower(Connection connection, SystemInfo systemInfo, ManagePower command);
        TaskResults WipeHdd(Connection connection, SystemInfo systemInfo, WipeHdd command);
        TaskResults QueryIntelManageability(Connection connection, SystemInfo systemInfo, IntelManageabilityInfo intelManageabilityInfo);
        TaskResults QueryProvisioning(Connection connection, SystemInfo systemInfo, ProvisioningInfo provisioningInfo);
        /// <summary>
        /// Batteries arrive as a collection because a machine may have more than one.
        /// </summary>
        TaskResults QueryBatteryHealth(Connection connection, SystemInfo systemInfo, ICollection<BatteryInfo> colBatteryInfo);
        /// <summary>
        /// Hardware inventory uses one collection per device category (optical drives, disks,
        /// memory, network devices, processors) rather than a single mixed list.
        /// </summary>
        TaskResults QueryHardwareInventory(Connection connection, SystemInfo systemInfo, ICollection<CdDvdInfo> colCdDvdInfo, ICollection<HddInfo> colHddInfo, ICollection<MemoryInfo> colMemoryInfo, ICollection<NetworkDeviceInfo> colNetworkDeviceInfo, ICollection<ProcessorInfo> colProcessorInfo);
        /// <summary>
        /// The only member with no task-specific argument; it works from the connection and
        /// SystemInfo alone.
        /// </summary>
        TaskResults QuerySystemInfo(Connection connection, SystemInfo systemInfo);
    }
}
