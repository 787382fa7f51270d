using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace Torritix.AMTPlugin.Data.Tests
{
    /// <summary>
    /// The parts read ProgramSettings.xml and write their log in the working directory, and read
    /// the registry: both are folders of the tests' own (the registry before its first use).
    /// </summary>
    static class TestFolder
    {
        static TestFolder()
        {
            string folder = Path.Combine(Path.GetTempPath(), "Torritix.AMTPlugin.Data.Tests." + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(folder, "registry"));
            Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Path.Combine(folder, "registry"));
            // the shipped settings, with a database on this machine that is given up on soon
            XDocument settings = XDocument.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ProgramSettings.xml"));
            settings.Root.Elements("Setting").Single(s => (string)s.Element("Name") == "DBConnString").Element("Value").Value =
                "Data Source=127.0.0.1;Initial Catalog=torritix_oob;Integrated Security=True;Connect Timeout=1";
            settings.Save(Path.Combine(folder, "ProgramSettings.xml"));
            Directory.SetCurrentDirectory(folder);
        }

        /// <summary>Runs the static constructor once, before a test touches the parts.</summary>
        public static void Enter()
        {
        }
    }
}
