using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Xunit;

// ProgramSettings.xml is read from the working directory, which the tests change: one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Torritix.SccmPlugin.AMTPlugin.Utils.Tests
{
    /// <summary>
    /// Gives each test a folder of its own as the working directory, holding a copy of the
    /// ProgramSettings.xml that ships with the part (copied beside the tests by the build), with
    /// some values changed.
    /// </summary>
    static class TestSettings
    {
        /// <summary>Pairs of setting name and value to change; returns the working folder.</summary>
        public static string Use(params string[] nameValues)
        {
            string folder = Path.Combine(Path.GetTempPath(), "Torritix.SccmPlugin.AMTPlugin.Utils.Tests." + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            XDocument settings = XDocument.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ProgramSettings.xml"));
            for (int i = 0; i < nameValues.Length; i += 2)
            {
                settings.Root.Elements("Setting").Single(s => (string)s.Element("Name") == nameValues[i])
                    .Element("Value").Value = nameValues[i + 1];
            }
            settings.Save(Path.Combine(folder, "ProgramSettings.xml"));
            Directory.SetCurrentDirectory(folder);
            return folder;
        }
    }
}
