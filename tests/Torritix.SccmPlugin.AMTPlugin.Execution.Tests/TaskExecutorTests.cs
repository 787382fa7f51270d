using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using AmtDevice;
using AmtDevice.Tests;
using Torritix.SccmPlugin.AMTPlugin.Data.Reports.BatteryHealth;
using Torritix.SccmPlugin.AMTPlugin.Data.Reports.HardwareInventory;
using Torritix.SccmPlugin.AMTPlugin.Data.Reports.IntelManageability;
using Torritix.SccmPlugin.AMTPlugin.Data.Reports.Provisioning;
using Torritix.SccmPlugin.AMTPlugin.Data.Tasks;
using Torritix.SccmPlugin.AMTPlugin.Execution.Executor;
using Torritix.SccmPlugin.AMTPlugin.Execution.Properties;
using Xunit;

namespace Torritix.SccmPlugin.AMTPlugin.Execution.Tests
{
    /// <summary>
    /// Each job of the executor against a copy of the sample device, as the task scheduler runs it:
    /// query jobs with a new SystemInfo, the other jobs after QuerySystemInfo filled it.
    /// </summary>
    public class TaskExecutorTests
    {
        private readonly TaskExecutor executor = new TaskExecutor();

        private SystemInfo QueriedSystemInfo()
        {
            SystemInfo systemInfo = TestDevice.SystemInfo();
            Assert.Equal(TaskResultCode.Successful, executor.QuerySystemInfo(TestDevice.Connection(), systemInfo).ResultCode);
            return systemInfo;
        }

        private static string Property(string className, string targetRole, string targetId, string property)
        {
            return TestDevice.State().Enumerate(className)
                .Single(i => i.All(targetRole).Any(p => p.Target != null && p.Target.Id == targetId))[property];
        }

        [Fact]
        public void QuerySystemInfo_ReadsTheDevice()
        {
            TestDevice.Use();
            SystemInfo systemInfo = TestDevice.SystemInfo();

            TaskResults results = executor.QuerySystemInfo(TestDevice.Connection(), systemInfo);

            Assert.Equal(TaskResultCode.Successful, results.ResultCode);
            Assert.Equal("8.1.40.1416", systemInfo.FirmwareVersion);
            Assert.Equal("amt-laptop", systemInfo.HostName);
            Assert.Equal("example.test", systemInfo.DomainName);
            Assert.Equal("A12", systemInfo.BiosVersion);
            Assert.Equal(MachineType.Notebook, systemInfo.MachineType);
            Assert.Equal("Notebook 14 Pro", systemInfo.MachineModel);
            Assert.Equal("7XK2QP1", systemInfo.ServiceTag);
            Assert.Equal("ASSET-0042", systemInfo.AssetTag);
        }

        [Fact]
        public void QuerySystemInfo_UnreachableHost_IsUnavailable()
        {
            TestDevice.Use();

            TaskResults results = executor.QuerySystemInfo(TestDevice.Connection("amt-desktop.example.test"), TestDevice.SystemInfo());

            Assert.Equal(TaskResultCode.Unavailable, results.ResultCode);
            Assert.Equal(ResultDescription.Default.CLIENT_UNAVAILABLE, results.ResultDescription);
        }

        [Fact]
        public void QueryHardwareInventory_ReportsEachDevice()
        {
            TestDevice.Use();
            var cdDvd = new List<CdDvdInfo>();
            var hdd = new List<HddInfo>();
            var memory = new List<MemoryInfo>();
            var network = new List<NetworkDeviceInfo>();
            var processors = new List<ProcessorInfo>();

            TaskResults results = executor.QueryHardwareInventory(TestDevice.Connection(), TestDevice.SystemInfo(), cdDvd, hdd, memory, network, processors);

            Assert.Equal(TaskResultCode.Successful, results.ResultCode);
            Assert.Equal("DVD+/-RW Drive", cdDvd.Single().CdDvdModel);
            Assert.Equal("SATA 500GB Disk", hdd.Single().HddModel);
            Assert.Equal(465, hdd.Single().HddSize);
            Assert.Equal(new[] { 4096, 4096 }, memory.Select(m => m.MemorySize));
            Assert.All(memory, m => Assert.Equal(1600, m.MemorySpeed));
            Assert.Equal(198, processors.Single().ProcessorType);
            Assert.Equal(2900, processors.Single().ProcessorSpeed);
            Assert.Equal(new[] { 1000, 300 }, network.Select(n => n.MaxSpeed));
            Assert.Equal("00-1C-42-AB-CD-01", network[0].MacAddress);
            Assert.Equal("127.0.0.20", network[0].IpAddress);
        }

        [Fact]
        public void QueryHardwareInventory_UnknownClockSpeedAndDiskWithoutModel()
        {
            TestDevice.Use(device =>
            {
                TestDevice.Instance(device, "CIM_Processor", "DeviceID", "CPU 0").Element("CurrentClockSpeed").Value = "0";
                TestDevice.Instance(device, "CIM_PhysicalPackage", "Tag", "MEDIA DEV 0").Element("Model").Remove();
            });
            var hdd = new List<HddInfo>();
            var processors = new List<ProcessorInfo>();

            TaskResults results = executor.QueryHardwareInventory(TestDevice.Connection(), TestDevice.SystemInfo(),
                new List<CdDvdInfo>(), hdd, new List<MemoryInfo>(), new List<NetworkDeviceInfo>(), processors);

            Assert.Equal(TaskResultCode.Successful, results.ResultCode);
            Assert.Equal(3600, processors.Single().ProcessorSpeed);
            Assert.Equal(465, hdd.Single().HddSize);
        }

        [Fact]
        public void QueryProvisioning_ReadsTheProvisioningRecord()
        {
            TestDevice.Use();
            ProvisioningInfo info = new ProvisioningInfo();

            TaskResults results = executor.QueryProvisioning(TestDevice.Connection(), TestDevice.SystemInfo(), info);

            Assert.Equal(TaskResultCode.Successful, results.ResultCode);
            Assert.Equal(ProvisioningInfo.ProvisioningMode.PKI, info.Mode);
            Assert.Equal("127.0.0.30", info.IpAddress);
            Assert.Equal("provisioning.example.test", info.Fqdn);
            Assert.Equal(new DateTime(2015, 3, 10, 14, 22, 5), info.ProvDT);
            Assert.Equal(ProvisioningInfo.HashAlgorithm.SHA_2_256, info.hashAlgorithm);
            Assert.StartsWith("1011-1213-1415-", info.HashData);
            Assert.Equal("0A1B-2C3D-4E5F-6A7B", info.CaSerialNumber);
            Assert.True(info.Dns && info.IsDefault && info.TimeValidityPass && !info.HostInitiated);
        }

        [Fact]
        public void QueryProvisioning_WithoutRecordLog_ReadsTheAuditRecord()
        {
            TestDevice.Use(device => device.Root.Elements("Instance").Single(i => (string)i.Attribute("Class") == "CIM_UseOfLog").Remove());
            ProvisioningInfo info = new ProvisioningInfo();

            TaskResults results = executor.QueryProvisioning(TestDevice.Connection(), TestDevice.SystemInfo(), info);

            Assert.Equal(TaskResultCode.Successful, results.ResultCode);
            Assert.Equal(ProvisioningInfo.ProvisioningMode.PKI, info.Mode);
            Assert.Equal("127.0.0.30", info.IpAddress);
            Assert.Equal(new DateTime(2015, 3, 10, 14, 22, 5), info.ProvDT);
            Assert.Equal("0A1B-2C3D-4E5F-6A7B", info.CaSerialNumber);
        }

        [Fact]
        public void QueryIntelManageability_ReportsAmtSettings()
        {
            TestDevice.Use();
            IntelManageabilityInfo info = new IntelManageabilityInfo();

            TaskResults results = executor.QueryIntelManageability(TestDevice.Connection(), TestDevice.SystemInfo(), info);

            Assert.Equal(TaskResultCode.Successful, results.ResultCode);
            Assert.Equal(ManagementType.AMT, info.ManagementType);
            Assert.True(info.KVMEnabled);
            Assert.Equal(UserConsent.KVM, info.UserConsent);
            Assert.Equal(120, info.UserConsentTimeout);
            Assert.False(info.SolEnabled || info.IderEnabled);
            Assert.Equal("ON in S0", info.PowerPackage);
        }

        [Fact]
        public void QueryBatteryHealth_ReportsTheBattery()
        {
            TestDevice.Use();
            var batteries = new List<BatteryInfo>();

            TaskResults results = executor.QueryBatteryHealth(TestDevice.Connection(), TestDevice.SystemInfo(), batteries);

            Assert.Equal(TaskResultCode.Successful, results.ResultCode);
            BatteryInfo battery = batteries.Single();
            Assert.Equal("Battery 0", battery.DeviceID);
            Assert.Equal(60000, battery.DesignCapacity);
            Assert.Equal(52000, battery.FullChargeCapacity);
            Assert.Equal(87, battery.ChargeRemaining);
            Assert.Equal(6, (int)battery.chemistry);
        }

        [Fact]
        public void QueryBatteryHealth_SeveralOperationalStatusValues()
        {
            TestDevice.Use(device => TestDevice.Instance(device, "CIM_Battery", "DeviceID", "Battery 0")
                .Element("OperationalStatus").AddAfterSelf(new XElement("OperationalStatus", "16")));
            var batteries = new List<BatteryInfo>();

            TaskResults results = executor.QueryBatteryHealth(TestDevice.Connection(), TestDevice.SystemInfo(), batteries);

            Assert.Equal(TaskResultCode.Successful, results.ResultCode);
            Assert.Equal(2, (int)batteries.Single().OpStatus);
        }

        [Fact]
        public void ManagePower_PowerOff_TurnsTheDeviceOff()
        {
            TestDevice.Use();
            ManagePower command = new ManagePower();
            command.PowerCommand = PowerCommand.AMTPowerOff;

            TaskResults results = executor.ManagePower(TestDevice.Connection(), QueriedSystemInfo(), command);

            Assert.Equal(TaskResultCode.Successful, results.ResultCode);
            Assert.Equal("8", Property("CIM_AssociatedPowerManagementService", "UserOfService", "host", "PowerState"));
        }

        [Fact]
        public void ConfigureIntelManageability_MakesThePowerPackageCurrent()
        {
            TestDevice.Use();
            ConfigureIntelManageability configuration = new ConfigureIntelManageability();
            configuration.MobilePowerPackage = 5;

            TaskResults results = executor.ConfigureIntelManageability(TestDevice.Connection(), QueriedSystemInfo(), configuration);

            Assert.Equal(TaskResultCode.Successful, results.ResultCode);
            Assert.Equal("1", Property("CIM_ElementSettingData", "SettingData", "scheme1", "IsCurrent"));
            Assert.Equal("2", Property("CIM_ElementSettingData", "SettingData", "scheme0", "IsCurrent"));
        }

        [Fact]
        public void ConfigureBoot_SetsTheBootOrderForTheNextBoot()
        {
            TestDevice.Use();
            ConfigureBoot configuration = new ConfigureBoot();
            configuration.BootOrder.Add(BootDevice.CdDvdDrive, 1);
            configuration.BootOrder.Add(BootDevice.InternalHDD, 2);
            configuration.Persistence = Persistence.OneTime;
            configuration.Reboot = false;

            TaskResults results = executor.ConfigureBoot(TestDevice.Connection(), QueriedSystemInfo(), configuration);

            Assert.Equal(TaskResultCode.Successful, results.ResultCode);
            Assert.Equal("1", Property("CIM_OrderedComponent", "PartComponent", "bios1", "AssignedSequence"));
            Assert.Equal("2", Property("CIM_OrderedComponent", "PartComponent", "bios0", "AssignedSequence"));
            Assert.Equal("0", Property("CIM_OrderedComponent", "PartComponent", "bios2", "AssignedSequence"));
            Assert.Equal("3", Property("CIM_ElementSettingData", "SettingData", "bootcfg1", "IsNext"));
        }

        [Fact]
        public void ConfigureBIOS_ComparesWithTheBiosAttributes()
        {
            // firmware 11: newer than 7.0 by number, older by text
            TestDevice.Use(device => TestDevice.Instance(device, "CIM_SoftwareIdentity", "InstanceID", "AMT FW Core Version")
                .Element("VersionString").Value = "11.8.50");
            ConfigureBIOS configuration = new ConfigureBIOS();
            configuration.ColBIOSAttributes.Add(new BIOSAttribute("Wake On LAN", "Disabled"));
            configuration.ColBIOSAttributes.Add(new BIOSAttribute("Boot Mode", "UEFI"));

            TaskResults results = executor.ConfigureBIOS(TestDevice.Connection(), QueriedSystemInfo(), configuration);

            Assert.Equal(TaskResultCode.NoChange, results.ResultCode);
            Assert.Equal("Boot Mode", results.ResultUnavailableAttributes);
        }

        [Fact]
        public void ConfigureBIOSPassword_TooShortForTheBios_IsRefused()
        {
            TestDevice.Use(device => TestDevice.Instance(device, "CIM_BIOSAttribute", "AttributeName", "Admin Password Min")
                .Element("CurrentValue").Value = "8");
            ConfigureBIOSPassword configuration = new ConfigureBIOSPassword();
            configuration.AdminPasswordSet = true;
            configuration.AdminPassword = "Adm1n-7";

            TaskResults results = executor.ConfigureBIOSPassword(TestDevice.Connection(), QueriedSystemInfo(), configuration);

            Assert.Equal(TaskResultCode.InvalidBIOSPasswordLength, results.ResultCode);
            Assert.Equal(ResultDescription.Default.INVALID_PASSWORD_LENGTH, results.ResultDescription);
        }

        [Fact]
        public void ConfigureBIOSPassword_BiosWithoutAMinimum_TheDefaultMinimumRefusesATooShortOne()
        {
            TestDevice.Use(device => TestDevice.Instance(device, "CIM_BIOSAttribute", "AttributeName", "Admin Password Min").Remove());
            ConfigureBIOSPassword configuration = new ConfigureBIOSPassword();
            configuration.AdminPasswordSet = true;
            configuration.AdminPassword = "Ad1";

            TaskResults results = executor.ConfigureBIOSPassword(TestDevice.Connection(), QueriedSystemInfo(), configuration);

            Assert.Equal(TaskResultCode.InvalidBIOSPasswordLength, results.ResultCode);
        }

        [Fact]
        public void WipeHdd_ReachesTheArmingStep_WhichNeedsWindows()
        {
            TestDevice.Use();

            TaskResults results = executor.WipeHdd(TestDevice.Connection(), QueriedSystemInfo(), new WipeHdd());

            // arming runs a .bat file (winrm), which needs the Windows command interpreter
            Assert.Equal(TaskResultCode.Error, results.ResultCode);
            Assert.Equal(ResultDescription.Default.SET_BIOS_ERROR, results.ResultDescription);
            Assert.Equal("Unarmed", TestDevice.State().Enumerate("CIM_BIOSAttribute")
                .Single(a => a["AttributeName"] == "Remote Wipe - Internal HDD-0")["CurrentValue"]);
        }
    }
}
