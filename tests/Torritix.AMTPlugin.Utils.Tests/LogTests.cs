using System.IO;
using Microsoft.Win32;
using Torritix.AMTPlugin.Utils.Logging;
using Torritix.AMTPlugin.Utils.SettingsIO;
using Xunit;
using ProgramSettings = Torritix.AMTPlugin.Utils.SettingsIO.SettingsIO;

namespace Torritix.AMTPlugin.Utils.Tests
{
    public class LogTests
    {
        private static string WriteAll(string logLevel)
        {
            string folder = TestSettings.Use("LogLevel", logLevel);
            Assert.True(ProgramSettings.loadProgramSettings());
            // names that the other parts write with
            Log.write(LogLevel.ERROR, "an error at " + logLevel);
            Log.write(LogLevel.WARNING, "a warning at " + logLevel);
            Log.write(LogLevel.INFO, "an information at " + logLevel);
            Log.write(LogLevel.TRACE, "a trace at " + logLevel);
            Log.write(LogLevel.VERBOSE, "a verbose line at " + logLevel);
            string log = Path.Combine(folder, "AMTPlugin.log");
            return File.Exists(log) ? File.ReadAllText(log) : "";
        }

        [Fact]
        public void AnErrorIsWrittenAtNormalAndATraceOnlyAtDebug()
        {
            string normal = WriteAll("Normal");
            Assert.Contains("an error at Normal", normal);
            Assert.Contains("a warning at Normal", normal);
            Assert.Contains("an information at Normal", normal);
            Assert.DoesNotContain("a trace at Normal", normal);
            Assert.DoesNotContain("a verbose line at Normal", normal);

            string debug = WriteAll("Debug");
            Assert.Contains("an error at Debug", debug);
            Assert.Contains("a trace at Debug", debug);
            Assert.Contains("a verbose line at Debug", debug);

            Assert.DoesNotContain("an error at None", WriteAll("None"));
        }

        [Fact]
        public void TheLogLevelInTheRegistryOverridesTheSettingsFile()
        {
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(SettingsHelper.SubKey))
            {
                key.SetValue(SettingsHelper.RegistryLogLevel, "Debug");
            }
            try
            {
                Assert.Contains("a trace at Normal", WriteAll("Normal"));
            }
            finally
            {
                using (RegistryKey key = Registry.LocalMachine.OpenSubKey(SettingsHelper.SubKey, true))
                {
                    key.DeleteValue(SettingsHelper.RegistryLogLevel);
                }
            }
        }
    }
}
