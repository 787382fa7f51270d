using System.Globalization;
using System.IO;
using System.Threading;
using Torritix.SccmPlugin.AMTPlugin.Utils.SettingsIO;
using Xunit;
using ProgramSettings = Torritix.SccmPlugin.AMTPlugin.Utils.SettingsIO.SettingsIO;

namespace Torritix.SccmPlugin.AMTPlugin.Utils.Tests
{
    public class SettingsTests
    {
        [Fact]
        public void SavedSettingsLoadAgainAndKeepTheDatabasePasswordOutOfPlainText()
        {
            string folder = TestSettings.Use();
            Assert.True(ProgramSettings.loadProgramSettings());

            // the window size, saved where the decimal separator is a comma
            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            try
            {
                Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
                Assert.True(SettingsHelper.SetWindowHeight(700.5));
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }
            Assert.True(ProgramSettings.loadProgramSettings());
            Assert.Equal(700.5, SettingsHelper.GetWindowHeight());

            // the password key in lower case: stored protected, read back plain, masked in the log
            Assert.True(SettingsHelper.SetDatabaseConnectionString("Data Source=db1;Initial Catalog=torritix_oob;User ID=amt;password=S3cret!pw"));
            Assert.DoesNotContain("S3cret!pw", File.ReadAllText(Path.Combine(folder, "ProgramSettings.xml")));
            Assert.True(ProgramSettings.loadProgramSettings());
            Assert.Contains("Password=S3cret!pw", SettingsHelper.GetDatabaseConnectionString());
            Assert.DoesNotContain("S3cret!pw", SettingsHelper.MaskDatabaseConnectionString("Data Source=db1;User ID=amt;pwd=S3cret!pw"));
        }
    }
}
