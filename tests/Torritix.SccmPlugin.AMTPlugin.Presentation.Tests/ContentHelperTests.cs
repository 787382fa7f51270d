using System;
using System.Linq;
using System.Xml.Linq;
using Torritix.SccmPlugin.AMTPlugin.Data.Reports.BatteryHealth;
using Torritix.SccmPlugin.AMTPlugin.Data.Tasks;
using Torritix.SccmPlugin.AMTPlugin.Presentation.Common;
using Xunit;
using DataStorage = Torritix.SccmPlugin.AMTPlugin.Utils.DataStorage;
using LogLevel = Torritix.SccmPlugin.AMTPlugin.Utils.LogLevel;

namespace Torritix.SccmPlugin.AMTPlugin.Presentation.Tests
{
    // The screens read their option lists and report templates from the resources embedded in 014,
    // through ContentHelper (no WPF type is touched on these paths, so they run under Mono).
    public class ContentHelperTests
    {
        static XDocument Options(string file)
        {
            return ContentHelper.ReadXmlConfig(file, ContentHelper.XmlFileLocation.Default);
        }

        // The task list, the task view and the battery report look a display name up by the enum's
        // value (TaskUI.TaskStatus, TaskViewRow.TaskResultCode, the task type column): every value
        // the enum can take needs one, or the lookup throws.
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

        // LoadComboBox and OptionsFromXML take an option's first attribute as what is shown and its
        // last as the value; the search page switches on these values.
        [Fact]
        public void SearchOptionsGiveTheValuesTheClientSearchSwitchesOn()
        {
            var parameters = Options("ClientSearchParams.xml").Descendants("Option").Select(o => o.LastAttribute.Value);
            var conditions = Options("SearchConditions.xml").Descendants("Option").Select(o => o.LastAttribute.Value);

            Assert.Equal(new[] { "ServiceTag", "OSName", "HostName", "DomainName", "Model" }, parameters);
            Assert.Equal(new[] { "1", "2", "3", "4" }, conditions);
            Assert.All(Options("ClientSearchParams.xml").Descendants("Option"), o => Assert.Equal("display", o.FirstAttribute.Name.LocalName));
        }

        // The power command list is indexed by the command's value after the "select" entry is put
        // first, and the log level list is bound by index to the level's value: the position of an
        // option is its value. The data storage list is bound by value to the DataStorage enum and
        // its first entry is the one kept in a folder (the page enables the folder for index 0).
        [Fact]
        public void ListsBoundByPositionOrValueMatchTheirEnums()
        {
            var power = Options("PowerCommandOptions.xml").Descendants("Option").ToList();
            for (int i = 0; i < power.Count; i++)
                Assert.Equal(i + 1, (int)Enum.Parse(typeof(PowerCommand), power[i].LastAttribute.Value));
            Assert.Equal(Enum.GetValues(typeof(PowerCommand)).Cast<int>().Max(), power.Count);

            var levels = Options("LogLevelOptions.xml").Descendants("Option").ToList();
            Assert.Equal(new[] { (int)LogLevel.NONE, (int)LogLevel.NORMAL, (int)LogLevel.DEBUG }, levels.Select(o => int.Parse(o.LastAttribute.Value)).ToArray());

            var storage = Options("DataStorageOptions.xml").Descendants("Option").Select(o => (int)Enum.Parse(typeof(DataStorage), o.LastAttribute.Value)).ToArray();
            Assert.Equal(new[] { (int)DataStorage.File, (int)DataStorage.Database }, storage);
        }

        // The BIOS settings wizard reads its attributes from the Configuration resources; the report
        // pages read their templates by the path ReportHelper builds (only the file name counts when
        // embedded). A missing resource makes GetManifestResourceStream return null.
        [Fact]
        public void BiosAttributesAndReportTemplatesAreEmbedded()
        {
            var bios = ContentHelper.ReadXmlConfig("BIOSAttributeConfig.xml", ContentHelper.XmlFileLocation.Embedded, ContentHelper.ProjectResourcePath.Configuration);
            Assert.All(bios.Descendants("biosAttribute"), a =>
            {
                Assert.NotNull(a.Element("name"));
                Assert.NotNull(a.Element("category"));
                Assert.NotNull(a.Element("displayName"));
                Assert.NotNull(a.Element("possibleValues"));
            });
            Assert.Contains(bios.Descendants("biosAttribute"), a => a.Element("category").Value != "Password" && a.Descendants("value").Any());

            foreach (var template in new[] { "IntelManageabilityReport.xaml", "ProvisioningReport.xaml", "BattHealthReport.xaml", "HardwareInventoryReport.xaml" })
            {
                string xaml = ContentHelper.ReadStringFromEmbeddedResourceOrFlatFile("Reports\\Templates\\" + template);
                Assert.Contains("Tag=\"HorizontalReport\"", xaml);
            }
        }
    }
}
