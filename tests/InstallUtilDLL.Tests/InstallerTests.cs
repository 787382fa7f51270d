using System.IO;
using System.Xml;
using Microsoft.Win32;
using Xunit;

namespace InstallUtilDLL.Tests
{
    public class InstallerTests
    {
        public InstallerTests()
        {
            TestRegistry.Use();
        }

        [Fact]
        public void RegistryValuesAreWrittenReadAndDeleted()
        {
            RegistryHelper helper = new RegistryHelper();
            string key = @"SOFTWARE\InstallUtilDLLTests\WriteRead";

            helper.WriteRegistry(key, "NAME ", "value one", "string", false);
            helper.WriteRegistry(key, "COUNT", "42", "int", false);

            Assert.Equal("value one", helper.ReadRegistry("name", key));
            using (RegistryKey written = Registry.LocalMachine.OpenSubKey(key))
            {
                Assert.Equal(RegistryValueKind.DWord, written.GetValueKind("COUNT"));
                Assert.Equal(42, written.GetValue("COUNT"));
            }

            helper.DeleteRegistrySubKey(key, "No");
            Assert.Null(Registry.LocalMachine.OpenSubKey(key));
            Assert.Equal("", helper.ReadRegistry("NAME", key));
        }

        [Fact]
        public void SettingsAreMigratedFromProgramSettingsXml()
        {
            string folder = TestRegistry.NewFolder();
            File.WriteAllText(Path.Combine(folder, "ProgramSettings.xml"),
                "<ProgramSettings version=\"1.0\">" +
                "<Setting><Name>LogLevel</Name><Value>Debug</Value><Type>string</Type></Setting>" +
                "<Setting><Name>Kerberos</Name><Value>true</Value><Type>bool</Type></Setting>" +
                "<Setting><Name>TLS</Name><Value>False</Value><Type>bool</Type></Setting>" +
                "<Setting><Name>TaskHistoryLimit</Name><Value>250</Value><Type>int</Type></Setting>" +
                "<Setting><Name>ExecutionPath</Name><Value>C:\\Program</Value><Type>string</Type></Setting>" +
                "</ProgramSettings>");
            string key = @"SOFTWARE\InstallUtilDLLTests\Migrated";

            new MigrateSettings().MigrateAllSettings(key, folder, "ProgramSettings.xml", "LogLevel, Kerberos,TLS,TaskHistoryLimit", "Yes");

            using (RegistryKey migrated = Registry.LocalMachine.OpenSubKey(key))
            {
                Assert.Equal("Debug", migrated.GetValue("LogLevel"));
                Assert.Equal(1, migrated.GetValue("Kerberos"));
                Assert.Equal(0, migrated.GetValue("TLS"));
                Assert.Equal(250, migrated.GetValue("TaskHistoryLimit"));
                Assert.Null(migrated.GetValue("ExecutionPath"));
            }

            string partlyKey = key + "Partly";
            new MigrateSettings().MigrateAllSettings(partlyKey, folder, "ProgramSettings.xml", "Proxy,LogLevel", "Yes");

            using (RegistryKey migrated = Registry.LocalMachine.OpenSubKey(partlyKey))
            {
                Assert.Null(migrated.GetValue("Proxy"));
                Assert.Equal("Debug", migrated.GetValue("LogLevel"));
            }
        }

        [Fact]
        public void EmbeddedScriptsAreExtractedBelowTheSiteInstallation()
        {
            InstallerUtilityClass installer = new InstallerUtilityClass();
            string setupKey = @"SOFTWARE\Microsoft\SMS\Setup";
            Registry.LocalMachine.DeleteSubKeyTree(setupKey, false);

            Assert.StartsWith("ERROR: Registry value for subkey", installer.ExtractAndSaveToFile());

            string site = TestRegistry.NewFolder();
            using (RegistryKey setup = Registry.LocalMachine.CreateSubKey(setupKey))
            {
                setup.SetValue("INSTALLATION DIRECTORY", site);
            }

            Assert.Equal("SUCCESS", installer.ExtractAndSaveToFile());

            string folder = Path.Combine(site, "OSD", "lib", "Packages", "Deployment", "Torritix", "Client", "CustomReboot");
            Assert.Equal(Properties.Resources.CoreUtils, File.ReadAllText(Path.Combine(folder, "CoreUtils.vbs")));
            Assert.Equal(Properties.Resources.CustomReboot, File.ReadAllText(Path.Combine(folder, "CustomReboot.vbs")));
            Assert.Contains("diskpart /s", File.ReadAllText(Path.Combine(folder, "diskpartclean.bat")));
        }

        [Fact]
        public void NewerPatchesAddChangeAndRemoveSettingsInVersionOrder()
        {
            string source = TestRegistry.NewFolder();
            string target = TestRegistry.NewFolder();
            File.WriteAllText(Path.Combine(source, "Settings.xml"),
                "<Settings version=\"1\"><Setting><Name>A</Name><Value>1</Value></Setting>" +
                "<Setting><Name>B</Name><Value>2</Value></Setting></Settings>");
            File.WriteAllText(Path.Combine(source, "Settings_Upgrade_1.0_Add.xml"),
                "<Settings><Setting><Name>Old</Name><Value>0</Value></Setting></Settings>");
            File.WriteAllText(Path.Combine(source, "Settings_Upgrade_1.1_Add.xml"),
                "<Settings><Setting><Name>C</Name><Value>3</Value></Setting>" +
                "<Setting><Name>A</Name><Value>9</Value></Setting></Settings>");
            File.WriteAllText(Path.Combine(source, "Settings_Upgrade_1.2_Change.xml"),
                "<Settings><Setting><Name>B</Name><Value>20</Value></Setting></Settings>");
            File.WriteAllText(Path.Combine(source, "Settings_Upgrade_1.3_Remove.xml"),
                "<Settings><Setting><Name>C</Name><Value>3</Value></Setting></Settings>");

            Assert.True(new ApplyPatchXML().PatchUp("Settings.xml", target, source, "No", "1.0"));

            XmlDocument patched = new XmlDocument();
            patched.Load(Path.Combine(target, "Settings.xml"));
            Assert.Equal("1", patched.DocumentElement.GetAttribute("version"));
            Assert.Equal("1", patched.SelectSingleNode("/Settings/Setting[Name='A']/Value").InnerText);
            Assert.Equal("20", patched.SelectSingleNode("/Settings/Setting[Name='B']/Value").InnerText);
            Assert.Null(patched.SelectSingleNode("/Settings/Setting[Name='C']"));
            Assert.Null(patched.SelectSingleNode("/Settings/Setting[Name='Old']"));
        }

        [Fact]
        public void PatchesNamedWithUnderscoresAreAppliedInVersionOrderIntoANewFolder()
        {
            string source = TestRegistry.NewFolder();
            string target = Path.Combine(TestRegistry.NewFolder(), "Upgraded");
            File.WriteAllText(Path.Combine(source, "Settings.xml"),
                "<Settings version=\"1\"><!-- shipped defaults --><Setting><Name>A</Name><Value>1</Value></Setting>" +
                "<Setting><Name>B</Name><Value>2</Value></Setting></Settings>");
            File.WriteAllText(Path.Combine(source, "Settings_Upgrade_1_9-Change.xml"),
                "<Settings><Setting><Name>B</Name><Value>20</Value></Setting></Settings>");
            File.WriteAllText(Path.Combine(source, "Settings_Upgrade_1_10-Remove.xml"),
                "<Settings><Setting><Name>B</Name><Value>20</Value></Setting></Settings>");

            Assert.True(new ApplyPatchXML().PatchUp("Settings.xml", target, source, "No", "1.0"));

            XmlDocument patched = new XmlDocument();
            patched.Load(Path.Combine(target, "Settings.xml"));
            Assert.Equal("1", patched.SelectSingleNode("/Settings/Setting[Name='A']/Value").InnerText);
            Assert.Null(patched.SelectSingleNode("/Settings/Setting[Name='B']"));
        }
    }
}
