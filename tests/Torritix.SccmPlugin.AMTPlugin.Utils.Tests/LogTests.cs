using System.IO;
using Torritix.SccmPlugin.AMTPlugin.Utils.Logging;
using Torritix.SccmPlugin.AMTPlugin.Utils.SettingsIO;
using Xunit;
using ProgramSettings = Torritix.SccmPlugin.AMTPlugin.Utils.SettingsIO.SettingsIO;

namespace Torritix.SccmPlugin.AMTPlugin.Utils.Tests
{
    public class LogTests
    {
        [Fact]
        public void AnErrorIsWrittenAtNormalAndATraceOnlyAtDebugSetAndSaved()
        {
            string folder = TestSettings.Use("LogLevel", "Normal");
            Assert.True(ProgramSettings.loadProgramSettings());
            // names that the other parts write with
            Log.write(LogLevel.ERROR, "an error at Normal");
            Log.write(LogLevel.WARN, "a warning at Normal");
            Log.write(LogLevel.Information, "an information at Normal");
            Log.write(LogLevel.SERVICE_TRACE, "a trace at Normal");
            Log.write(LogLevel.Debug, "a debug line at Normal");

            Assert.True(SettingsHelper.SetLogLevel(LogLevel.DEBUG));
            Assert.True(ProgramSettings.loadProgramSettings());
            Log.write(LogLevel.TRACE, "a trace at Debug");

            string log = File.ReadAllText(Path.Combine(folder, "AMTPlugin.log"));
            Assert.Contains("an error at Normal", log);
            Assert.Contains("a warning at Normal", log);
            Assert.Contains("an information at Normal", log);
            Assert.DoesNotContain("a trace at Normal", log);
            Assert.DoesNotContain("a debug line at Normal", log);
            Assert.Contains("a trace at Debug", log);
        }
    }
}
