using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Xunit;

// ProgramSettings.xml is read from the working directory, which the tests change: one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Torritix.AMTPlugin.Utils.Tests
{
    /// <summary>
    /// Gives each test a folder of its own as the working directory, holding a copy of the
    /// ProgramSettings.xml that ships with the part (copied beside the tests by the build), with
    /// some values changed. The registry that the settings read first is a folder of the tests'.
    /// </summary>
    static class TestSettings
    {
        static TestSettings()
        {
            Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", NewFolder());
        }

        /// <summary>Pairs of setting name and value to change; returns the working folder.</summary>
        public static string Use(params string[] nameValues)
        {
            string folder = NewFolder();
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

        public static string NewFolder()
        {
            string folder = Path.Combine(Path.GetTempPath(), "Torritix.AMTPlugin.Utils.Tests." + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            return folder;
        }

        /// <summary>A shell script under the execution program's name, that leaves a file beside itself when it runs.</summary>
        public static string WriteExecutionProgram(string folder, string name)
        {
            string path = Path.Combine(folder, name);
            File.WriteAllText(path, "#!/bin/sh\npwd > \"$0.started\"\n");
            using (Process chmod = Process.Start("chmod", "+x \"" + path + "\""))
            {
                chmod.WaitForExit();
            }
            return path + ".started";
        }
    }
}
