using System;
using System.Linq;
using System.Xml.Linq;
using Torritix.AMTPlugin.Data.Reports.BatteryHealth;
using Torritix.AMTPlugin.Data.Tasks;
using Torritix.AMTPlugin.Presentation.Common;
using Xunit;
using DataStorage = Torritix.AMTPlugin.Utils.DataStorage;
using LogLevel = Torritix.AMTPlugin.Utils.LogLevel;

namespace Torritix.AMTPlugin.Presentation.Tests
{
    // 008 reads its option lists and report templates from the resources embedded in it, through
    // its ContentHelper, against the enums of 006 and 009 (no WPF type is touched on these paths).
    public class ContentHelperTests
    {
        static XDocument Options(string file)
        {
            return ContentHelper.ReadXmlConfig(file, ContentHelper.XmlFileLocation.Default);
        }

        // The task list, the task view and the battery report look a display name up by the enum's
        // value: every value of 006's enums (the wipe retrieval task type, the armed/unarmed and
        // refused BIOS password results among them) needs one, or the lookup throws.
        [Theory]
        [InlineData("TaskStatus.xml", typeof(TaskStatus))]
        [InlineData("ResultCode.xml", typeof(TaskResultCode))]
        [InlineData("TaskType.xml", typeof(TaskType))]
        [InlineData("TaskCategory.xml", typeof(TaskType))]
        [InlineData("BootPersistence.xml", typeof(Persistence))]
        [InlineData("HealthState.xml", typeof(BatteryInfo.HealthState))]
        [InlineData("BatteryStatus.xml", typeof(BatteryInfo.BatteryStatus))]
        [InlineData("BatteryChemistry.xml", typeof(BatteryInfo.Chemistry))]
        public void EveryValueOfTheEnumHasADisplayName(string file, Type enumType)
        {
            var names = ContentHelper.XMLConfigFileToDictionary(Options(file));

            foreach (int value in Enum.GetValues(enumType).Cast<object>().Select(Convert.ToInt32).Distinct())
                Assert.True(names.ContainsKey(value), file + " lacks " + value);
        }

        // The power command list is indexed by 006's command value once the "select" entry is put
        // first, the log level list is bound by index to 009's level value, and the data storage
        // list by value to 009's DataStorage, its first entry the one kept in a folder.
        [Fact]
        public void ListsBoundByPositionOrValueMatchTheirEnums()
        {
            var power = Options("PowerCommandOptions.xml").Descendants("Option").ToList();
            for (int i = 0; i < power.Count; i++)
                Assert.Equal(i + 1, (int)Enum.Parse(typeof(PowerCommand), power[i].LastAttribute.Value));
            Assert.Equal(Enum.GetValues(typeof(PowerCommand)).Cast<int>().Max(), power.Count);

            var levels = Options("LogLevelOptions.xml").Descendants("Option").Select(o => int.Parse(o.LastAttribute.Value));
            Assert.Equal(new[] { (int)LogLevel.NONE, (int)LogLevel.NORMAL, (int)LogLevel.DEBUG }, levels);

            var storage = Options("DataStorageOptions.xml").Descendants("Option").Select(o => (int)Enum.Parse(typeof(DataStorage), o.LastAttribute.Value));
            Assert.Equal(new[] { (int)DataStorage.File, (int)DataStorage.Database }, storage);
        }

        // The BIOS settings wizard and the report pages find their files under 008's manifest
        // names; a missing resource makes GetManifestResourceStream return null.
        [Fact]
        public void BiosAttributesAndReportTemplatesAreEmbedded()
        {
            var bios = ContentHelper.ReadXmlConfig("BIOSAttributeConfig.xml", ContentHelper.XmlFileLocation.Embedded, ContentHelper.ProjectResourcePath.Configuration);
            Assert.Contains(bios.Descendants("biosAttribute"), a => a.Element("category").Value != "Password" && a.Descendants("value").Any());

            foreach (var template in new[] { "IntelManageabilityReport.xaml", "ProvisioningReport.xaml", "BattHealthReport.xaml", "HardwareInventoryReport.xaml" })
                Assert.Contains("Tag=\"HorizontalReport\"", ContentHelper.ReadStringFromEmbeddedResourceOrFlatFile("Reports\\Templates\\" + template));
        }
    }
}
