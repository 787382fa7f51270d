using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Ionic.Zip;
using Microsoft.ConfigurationManagement.ManagementProvider;
using Microsoft.ConfigurationManagement.ManagementProvider.WqlQueryEngine;
using Microsoft.ConfigurationManagement.OemDeployment.Dell.SccmPlugin.Dialogs;
using Xunit;

namespace SccmPluginDialogs.Tests
{
    /// <summary>
    /// The CCTK package import (016): the dialog is opened on a site, the SCE file comes from the
    /// last path the dialog saved, a distribution point is checked and OK is pressed.
    /// </summary>
    public class CreateCCTKPackageFormTests
    {
        static readonly string InstallDirectory = Path.Combine(ConsoleUser.Folder, "SMS_TST");
        const string PackageFolder = "OSD/lib/Packages/Deployment/Dell/Client/CCTK-_E6420_bios";

        static CreateCCTKPackageFormTests()
        {
            Microsoft.Win32.Registry.SetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\ConfigMgr10\Identification", "Installation Directory", InstallDirectory);
        }

        /// <summary>A self-extracting package is read as a zip: cctk.exe, package.xml and applyconfig.bat.</summary>
        static string SceFile()
        {
            string file = Path.Combine(ConsoleUser.Folder, Guid.NewGuid().ToString("N"), "E6420_bios.exe");
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            using (ZipFile zip = new ZipFile())
            using (FileStream stream = File.Create(file))
            {
                zip.AddEntry("cctk.exe", "toolkit");
                zip.AddEntry("applyconfig.bat", "cctk.exe --infile bios.ini");
                zip.AddEntry("package.xml", "<Package><SoftwareComponent dellVersion=\"A01\" vendorVersion=\"2.2.0\" /></Package>");
                zip.Save(stream);
            }
            return file;
        }

        static CreateCCTKPackageForm Open(WqlConnectionManager connection, string sceFile)
        {
            Microsoft.Win32.Registry.SetValue(ConsoleUser.UserKey, "LastCCTKPath", sceFile);
            return ConsoleUser.Open<CreateCCTKPackageForm>(connection, @"\\DP02\");
        }

        static IResultObject[] Query(WqlConnectionManager connection, string query)
        {
            return connection.QueryProcessor.ExecuteQuery(query).Cast<IResultObject>().ToArray();
        }

        [Fact]
        public void ImportCreatesThePackageAndItsProgramOnTheCheckedDistributionPoint()
        {
            WqlConnectionManager connection = ConsoleUser.Site();
            using (CreateCCTKPackageForm dialog = Open(connection, SceFile()))
            {
                Assert.Empty(ConsoleUser.Press(dialog, "buttonOK", "OK"));
            }

            IResultObject package = Query(connection, "SELECT * FROM SMS_Package").Single();
            Assert.Equal("CCTK-_E6420_bios", package["Name"].StringValue);
            Assert.Equal("2.2.0", package["Version"].StringValue);
            Assert.StartsWith(@"\\CM01\SMS_TST\OSD\lib\Packages\Deployment\Dell\Client", package["PkgSourcePath"].StringValue);
            Assert.EndsWith("CCTK-_E6420_bios", package["PkgSourcePath"].StringValue);
            string id = package["PackageID"].StringValue;
            IResultObject program = Query(connection, "SELECT * FROM SMS_Program WHERE PackageID = '" + id + "'").Single();
            Assert.Equal("CCTK-SCE Launcher", program["ProgramName"].StringValue);
            Assert.Equal("CCTKSCEWrapper.bat", program["CommandLine"].StringValue);
            IResultObject assignment = Query(connection, "SELECT * FROM SMS_DistributionPoint WHERE PackageID = '" + id + "'").Single();
            Assert.EndsWith(@"\\DP02\", assignment["ServerNALPath"].StringValue);
            Assert.Equal(new[] { "CCTKSCEWrapper.bat", "E6420_bios.exe", "applyconfig.bat", "cctk.exe", "package.xml" },
                Directory.GetFiles(Path.Combine(InstallDirectory, PackageFolder)).Select(Path.GetFileName).OrderBy(f => f, StringComparer.Ordinal));
        }

        [Fact]
        public void AnExistingPackageOfTheSameNameIsReplacedWhenConfirmed()
        {
            WqlConnectionManager connection = ConsoleUser.Site();
            IResultObject old = connection.CreateInstance("SMS_Package");
            old["Name"].StringValue = "CCTK-_E6420_bios";
            old["Version"].StringValue = "2.2.0";
            old["Description"].StringValue = "imported before";
            old.Put();
            using (CreateCCTKPackageForm dialog = Open(connection, SceFile()))
            {
                Assert.Equal(new[] { "Warning" }, ConsoleUser.Press(dialog, "buttonOK", "Yes"));
            }

            IResultObject package = Query(connection, "SELECT * FROM SMS_Package").Single();
            Assert.NotEqual("imported before", package["Description"].StringValue);
            Assert.Single(Query(connection, "SELECT * FROM SMS_Program"));
        }

        [Fact]
        public void AFileThatIsNotAnScePackageIsRefusedBeforeItIsUnpacked()
        {
            string file = SceFile();
            File.WriteAllText(file, "MZ");
            WqlConnectionManager connection = ConsoleUser.Site();
            int objects = connection.Site.Instances.Count;
            using (CreateCCTKPackageForm dialog = Open(connection, file))
            {
                Assert.Equal(new[] { "Error" }, ConsoleUser.Press(dialog, "buttonOK", "OK"));
                Assert.True(dialog.Visible);
            }
            Assert.Equal(objects, connection.Site.Instances.Count);
        }
    }
}
