using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Xunit;

// The device folder (AMT_DEVICE_PATH) and the working directory (ProgramSettings.xml, the log) are
// the process's: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace AmtDevice.Tests
{
    /// <summary>
    /// Gives each test a folder of its own: a copy of the sample device of tests/AmtDevices (an
    /// AMT 8 notebook), which AMT_DEVICE_PATH points at, and the ProgramSettings.xml that ships
    /// with the plug-in, loaded from there as the program loads it (the log goes there too).
    /// Shared by the tests of both execution programs (013, 007); each adds, in its own part of
    /// this class, LoadSettings (its Utils' SettingsIO) and the connection and SystemInfo of its
    /// own types.
    /// </summary>
    static partial class TestDevice
    {
        public const string Host = "amt-laptop.example.test";

        /// <summary>Copies the device, after the edit (of its data file) when one is given.</summary>
        public static void Use(Action<XDocument> edit = null)
        {
            string folder = Path.Combine(Path.GetTempPath(), "AmtDevice.Tests." + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            string output = AppDomain.CurrentDomain.BaseDirectory;
            XDocument device = XDocument.Load(Path.Combine(output, "AmtDevices", Host + ".xml"));
            if (edit != null)
            {
                edit(device);
            }
            device.Save(Path.Combine(folder, Host + ".xml"));
            File.Copy(Path.Combine(output, "ProgramSettings.xml"), Path.Combine(folder, "ProgramSettings.xml"));
            Environment.SetEnvironmentVariable(DeviceStore.PathVariable, folder);
            Directory.SetCurrentDirectory(folder);
            LoadSettings();
        }

        static partial void LoadSettings();

        /// <summary>The instance of the data file of that class whose property has that value.</summary>
        public static XElement Instance(XDocument device, string className, string property, string value)
        {
            return device.Root.Elements("Instance").Single(i => (string)i.Attribute("Class") == className
                && (string)i.Element(property) == value);
        }

        /// <summary>The device's state now, as the device stand-in holds it.</summary>
        public static Device State()
        {
            return DeviceStore.Find(Host);
        }
    }
}
