using System;
using System.IO;

namespace Torritix.AMTPlugin.Business.Tests
{
    /// <summary>
    /// The parts read ProgramSettings.xml and write their log in the working directory, and read
    /// the registry: both are folders of the tests' own (the registry before its first use).
    /// </summary>
    static class TestFolder
    {
        static TestFolder()
        {
            string folder = Path.Combine(Path.GetTempPath(), "Torritix.AMTPlugin.Business.Tests." + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(folder, "registry"));
            Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Path.Combine(folder, "registry"));
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ProgramSettings.xml"), Path.Combine(folder, "ProgramSettings.xml"));
            Directory.SetCurrentDirectory(folder);
        }

        /// <summary>Runs the static constructor once, before a test touches the parts.</summary>
        public static void Enter()
        {
        }
    }
}
