using System;
using System.IO;

namespace InstallUtilDLL.Tests
{
    /// <summary>
    /// Points Mono's registry at a folder of the tests' own before any test touches it,
    /// so that no key is written into the machine's registry.
    /// </summary>
    static class TestRegistry
    {
        static TestRegistry()
        {
            string folder = Path.Combine(Path.GetTempPath(), "InstallUtilDLL.Tests.Registry." + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", folder);
        }

        public static void Use()
        {
        }

        public static string NewFolder()
        {
            string folder = Path.Combine(Path.GetTempPath(), "InstallUtilDLL.Tests." + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            return folder;
        }
    }
}
