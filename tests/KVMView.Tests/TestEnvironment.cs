using System;
using System.IO;
using Xunit;

namespace KVMView.Tests
{
    /// <summary>
    /// The viewer's settings, registry and devices in folders of the tests' own: set before any test
    /// touches them (Mono keeps user settings under XDG_DATA_HOME, the registry under
    /// MONO_REGISTRY_PATH, where no licence key exists), so no run writes the machine's.
    /// </summary>
    public class TestEnvironment
    {
        public string Folder { get; private set; }

        public TestEnvironment()
        {
            Folder = Path.Combine(Path.GetTempPath(), "KVMView.Tests." + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Folder);
            Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Path.Combine(Folder, "registry"));
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", Path.Combine(Folder, "data"));
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(Folder, "config"));
            // the plug-in's log (LogLocation ".") goes to the working folder
            Directory.SetCurrentDirectory(Folder);
        }

        /// <summary>A fresh copy of the sample devices, for the WS-Man client and KVM library stand-ins.</summary>
        public void UseFreshDevices()
        {
            string devices = Path.Combine(Folder, "devices." + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(devices);
            foreach (string file in Directory.GetFiles(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "AmtDevices"), "*.xml"))
            {
                File.Copy(file, Path.Combine(devices, Path.GetFileName(file)));
            }
            Environment.SetEnvironmentVariable("AMT_DEVICE_PATH", devices);
        }
    }

    /// <summary>The tests share the viewer's settings (one per process), so they run one at a time.</summary>
    [CollectionDefinition("KVMView")]
    public class KVMViewCollection : ICollectionFixture<TestEnvironment>
    {
    }
}
