using System.Data.SqlClient;
using System.Globalization;
using System.IO;
using Microsoft.Win32;
using Torritix.AMTPlugin.Utils.Encryption;
using Torritix.AMTPlugin.Utils.Settings;
using Torritix.AMTPlugin.Utils.SettingsIO;
using Xunit;
using ProgramSettings = Torritix.AMTPlugin.Utils.SettingsIO.SettingsIO;

namespace Torritix.AMTPlugin.Utils.Tests
{
    public class SettingsTests
    {
        [Fact]
        public void TheShippedSettingsLoadAndWrittenSettingsReadBackWithThePasswordProtected()
        {
            string folder = TestSettings.Use();
            Assert.True(ProgramSettings.loadProgramSettings());
            Assert.Equal(100, ProgramSettings.readProgramSetting("TaskHistoryLimit"));
            Assert.Equal(true, ProgramSettings.readProgramSetting("TaskSchedulingEnabled"));
            Assert.Equal(768.0, ProgramSettings.readProgramSetting("WindowHeight"));
            Assert.Equal(false, ProgramSettings.readProgramSetting("isSBS"));

            string connection = "Data Source=localhost;Initial Catalog=torritix_oob;User ID=amt;Password=Secret#1";
            Assert.True(ProgramSettings.writeDatabaseConectionString(connection));
            Assert.True(SettingsHelper.SetTaskSchedulingEnabled(false));
            Assert.True(SettingsHelper.SetWindowWidth(800.5));

            // the file holds the password protected, never in plain text
            string file = File.ReadAllText(Path.Combine(folder, "ProgramSettings.xml"));
            Assert.DoesNotContain("Secret#1", file);
            Assert.True(ProgramSettings.loadProgramSettings());
            string read = SettingsHelper.GetDatabaseConnectionString();
            Assert.Equal("Secret#1", new SqlConnectionStringBuilder(read).Password);
            Assert.False(SettingsHelper.GetTaskSchedulingEnabled());
            Assert.Equal(800.5, SettingsHelper.GetWindowWidth());

            // a number saved under a culture with a decimal comma loads back
            CultureInfo culture = CultureInfo.CurrentCulture;
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                Assert.True(SettingsHelper.SetWindowHeight(700.5));
            }
            finally
            {
                CultureInfo.CurrentCulture = culture;
            }
            Assert.True(ProgramSettings.loadProgramSettings());
            Assert.Equal(700.5, SettingsHelper.GetWindowHeight());

            string masked = SettingsHelper.MaskDatabaseConnectionString(read);
            Assert.DoesNotContain("Secret#1", masked);
            Assert.Equal("xxxxxx", new SqlConnectionStringBuilder(masked).Password);
        }

        [Fact]
        public void TheConnectionStringSavedInTheRegistryKeepsThePasswordProtected()
        {
            TestSettings.Use();
            Assert.True(ProgramSettings.loadProgramSettings());

            ProgramConfigData.DBConnString = "Data Source=db1;Initial Catalog=torritix_oob;User ID=amt;Password=Secret#1";

            // the getter shows a WPF MessageBox, which Mono lacks: the stored value is read here
            using (RegistryKey key = Registry.LocalMachine.OpenSubKey(ProgramConfigData.registry.DefaultSubKey))
            {
                string stored = (string)key.GetValue(ProgramConfigData.KEY_DATABASE_CONNECTION);
                Assert.DoesNotContain("Secret#1", stored);
                Assert.Equal("Secret#1", Cryptor.UnprotectPassword(new SqlConnectionStringBuilder(stored).Password));
            }
        }
    }
}
