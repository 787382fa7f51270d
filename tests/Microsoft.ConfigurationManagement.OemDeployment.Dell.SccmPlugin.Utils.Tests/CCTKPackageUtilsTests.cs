using System;
using System.IO;
using Ionic.Zip;
using Microsoft.ConfigurationManagement.ManagementProvider;
using Microsoft.ConfigurationManagement.ManagementProvider.WqlQueryEngine;
using Microsoft.ConfigurationManagement.OemDeployment.Dell.SccmPlugin.Utils;
using Xunit;

namespace SccmPluginUtils.Tests
{
    /// <summary>
    /// The toolkit package import's check of the vendor's SCE archive (the import itself is run by
    /// the 016 dialog's tests).
    /// </summary>
    public class CCTKPackageUtilsTests
    {
        static readonly string Root = Path.Combine(Path.GetTempPath(), "SccmPluginUtils.Tests." + Guid.NewGuid().ToString("N"));

        static CCTKPackageUtilsTests()
        {
            Directory.CreateDirectory(Root);
            Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Path.Combine(Root, "registry"));
            Environment.SetEnvironmentVariable("SystemDrive", Root);
        }

        /// <summary>An archive shaped as the vendor ships it, without the toolkit: its package description and the apply script.</summary>
        static string MakeSceWithoutToolkit(string name)
        {
            string path = Path.Combine(Root, Guid.NewGuid().ToString("N"), name);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            using (ZipFile zip = new ZipFile())
            {
                zip.AddEntry("package.xml", "<Package><SoftwareComponent vendorVersion=\"2.1.0\" dellVersion=\"A00\" /></Package>");
                zip.AddEntry("applyconfig.bat", "cctk.exe -i settings.ini");
                using (FileStream file = File.Create(path))
                    zip.Save(file);
            }
            return path;
        }

        [Fact]
        public void AnArchiveWithoutTheToolkitIsInvalid()
        {
            CCTKPackageUtils utils = new CCTKPackageUtils(new WqlConnectionManager(new SiteData("TST", "CM01", "5.00.7958.1000")));

            SoftwarePackage package = utils.CreateCCTKPackage(MakeSceWithoutToolkit("other.exe"));

            Assert.True(utils.isInvalidSCE(package));
        }
    }
}
