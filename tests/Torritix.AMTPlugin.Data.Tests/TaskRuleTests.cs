using System;
using System.Linq;
using Torritix.AMTPlugin.Data.Reports.HardwareInventory;
using Torritix.AMTPlugin.Data.Tasks;
using Xunit;

namespace Torritix.AMTPlugin.Data.Tests
{
    /// <summary>The task and report rules of the data part that need no database.</summary>
    public class TaskRuleTests
    {
        public TaskRuleTests()
        {
            TestFolder.Enter();
        }

        [Fact]
        public void Each_stored_task_type_is_rebuilt_as_its_own_task_class()
        {
            // GetTask rebuilds every stored row through the factory
            foreach (TaskType type in Enum.GetValues(typeof(TaskType)).Cast<TaskType>().Distinct())
            {
                Task task = Storage.Storage.TaskFactory(type);
                Assert.Equal(type, task.TaskType);
            }
            Assert.IsType<ConfigureBIOS>(Storage.Storage.TaskFactory(TaskType.ConfigureBIOS));
            Assert.IsType<QueryProvisioning>(Storage.Storage.TaskFactory(TaskType.QueryProvisioning));
            Assert.Throws<NotImplementedException>(() => Storage.Storage.TaskFactory((TaskType)6));
        }

        [Fact]
        public void Without_its_database_storage_reports_a_failed_start_and_creates_no_task()
        {
            // the facades end the program on this flag; ProgramSettings.xml names this machine,
            // and the program loads it at its start
            Assert.True(Utils.SettingsIO.SettingsIO.loadProgramSettings());
            var storage = new Storage.Storage();

            Assert.False(storage.InitSuccessful);
            Assert.ThrowsAny<Exception>(() => storage.CreateTask(new WipeHdd()));
        }

        [Fact]
        public void A_power_package_index_outside_its_list_is_ignored()
        {
            var task = new ConfigureIntelManageability();
            task.DesktopPowerPackage = 3;
            task.DesktopPowerPackage = ConfigureIntelManageability.DesktopPowerPackages.Count;
            task.MobilePowerPackage = -1;

            Assert.Equal(3, task.DesktopPowerPackage);
            Assert.Equal(0, task.MobilePowerPackage);
            Assert.Contains("desktopPowerPackage: ON in S0, S3, S4-S5", task.ToString());
            Assert.Contains("mobilePowerPackage: No Change", task.ToString());
        }

        [Fact]
        public void Boot_devices_show_their_descriptions_in_the_default_order()
        {
            var task = new ConfigureBoot(true);

            Assert.Equal(new[] { "Internal HDD (IRRT)", "CD/DVD/CD-RW Drive", "Onboard NIC", "USB Storage Device", "Diskette Drive" },
                task.BootOrder.OrderBy(d => d.Value).Select(d => Task.GetDescription(d.Key)));
        }

        [Fact]
        public void Every_stored_hardware_code_has_a_display_text()
        {
            // the report indexes these with the stored values, which the table checks allow
            for (int memoryType = 0; memoryType <= 26; memoryType++)
            {
                Assert.False(string.IsNullOrEmpty(MemoryInfo.MemoryTypeString[memoryType]));
            }
            for (int link = 0; link <= 11; link++)
            {
                Assert.True(NetworkDeviceInfo.LinkTechnologyDict.ContainsKey(link));
            }
            // an unknown processor family is stored as Other, which must have a text
            Assert.True(ProcessorInfo.ProcessorTypeDictionary.ContainsKey((int)ProcessorInfo.enProcessorType.Other));
        }

        [Fact]
        public void A_network_device_is_labelled_by_its_kind_and_number()
        {
            Assert.Equal("Wired 1", new NetworkDeviceInfo { DeviceID = "Intel(R) AMT Ethernet 1", LinkTechnology = 2 }.GetDeviceLabel());
            Assert.Equal("Wireless 2", new NetworkDeviceInfo { DeviceID = "Wireless 2", LinkTechnology = 11 }.GetDeviceLabel());
            Assert.Equal("Wired 0", new NetworkDeviceInfo { DeviceID = "NIC x", LinkTechnology = 0 }.GetDeviceLabel());
            Assert.Equal(string.Empty, new NetworkDeviceInfo { DeviceID = "NIC", LinkTechnology = 2 }.GetDeviceLabel());
        }

        [Fact]
        public void A_report_logged_before_its_query_has_filled_it_shows_empty_info()
        {
            string text = new Reports.BatteryHealth.BatteryHealth("10.0.0.5").ToString();

            Assert.Contains("systemInfo: ", text);
            Assert.Contains("batteryInfo: ", text);
        }
    }
}
