using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Torritix.AMTPlugin.Presentation.ViewModels;
using Xunit;

namespace Torritix.AMTPlugin.Presentation.Tests
{
    // The configuration screen asks its view model whether the plug-in runs in Basic mode, from
    // the ProgramSettings.xml of the working directory (no WPF type is touched on this path).
    public class ConfigurationSelectModelTests
    {
        [Fact]
        public void ASettingsFileWithoutTheSelectionModeIsNotBasic()
        {
            string folder = Path.Combine(Path.GetTempPath(), "Torritix.AMTPlugin.Presentation.Tests." + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            XDocument settings = XDocument.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ProgramSettings.xml"));
            settings.Root.Elements("Setting").Single(s => (string)s.Element("Name") == "PluginSelectionMode").Remove();
            settings.Save(Path.Combine(folder, "ProgramSettings.xml"));

            string previous = Directory.GetCurrentDirectory();
            Directory.SetCurrentDirectory(folder);
            try
            {
                Assert.False(new ConfigurationSelectModel().isSelectionModeBasic());
            }
            finally
            {
                Directory.SetCurrentDirectory(previous);
            }
        }
    }
}
