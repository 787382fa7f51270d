using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using Ionic.Zip;
using Microsoft.ConfigurationManagement.ManagementProvider;
using Microsoft.ConfigurationManagement.ManagementProvider.WqlQueryEngine;
using Microsoft.ConfigurationManagement.OemDeployment.Dell.SccmPlugin.Utils;
using Xunit;

namespace SccmPluginUtils.Tests
{
    /// <summary>
    /// The toolkit package import: preparing the package from the vendor's SCE archive, then the
    /// work that puts it on the site and its distribution points.
    /// </summary>
    public class CCTKPackageUtilsTests
    {
        static readonly string Root = Path.Combine(Path.GetTempPath(), "SccmPluginUtils.Tests." + Guid.NewGuid().ToString("N"));

        static CCTKPackageUtilsTests()
        {
            Directory.CreateDirectory(Root);
            Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Path.Combine(Root, "registry"));
            Environment.SetEnvironmentVariable("SystemDrive", Root);
            Microsoft.Win32.Registry.SetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\ConfigMgr10\Identification", "Installation Directory", Path.Combine(Root, "site"));
            Microsoft.Win32.Registry.SetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\ConfigMgr10\Setup", "UI Installation Directory", Path.Combine(Root, "console"));
        }

        static WqlConnectionManager Connect(out SiteData site)
        {
            site = SiteData.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "site.xml"));
            return new WqlConnectionManager(site);
        }

        /// <summary>An archive of the given entries, each name followed by its content.</summary>
        static string MakeArchive(string name, params string[] entries)
        {
            string path = Path.Combine(Root, Guid.NewGuid().ToString("N"), name);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            using (ZipFile zip = new ZipFile())
            {
                for (int i = 0; i < entries.Length; i += 2)
                    zip.AddEntry(entries[i], entries[i + 1]);
                using (FileStream file = File.Create(path))
                    zip.Save(file);
            }
            return path;
        }

        /// <summary>An SCE archive as the vendor ships it: the toolkit, its package description and the apply script.</summary>
        static string MakeSce(string name, bool withToolkit)
        {
            string[] entries = { "package.xml", "<Package><SoftwareComponent vendorVersion=\"2.1.0\" dellVersion=\"A00\" /></Package>",
                "applyconfig.bat", "cctk.exe -i settings.ini" };
            return MakeArchive(name, withToolkit ? new[] { "x86/cctk.exe", "MZ" }.Concat(entries).ToArray() : entries);
        }

        [Fact]
        public void PreparesThePackageFromTheSceArchive()
        {
            SiteData site;
            CCTKPackageUtils utils = new CCTKPackageUtils(Connect(out site));
            string sce = MakeSce("bios.exe", true);

            SoftwarePackage package = utils.CreateCCTKPackage(sce);
            Assert.False(utils.isInvalidSCE(package));
            utils.PopulateInformation(package, sce);

            Assert.Equal("CCTK-_bios", package.PackageName);
            Assert.Equal(new Version(2, 1, 0), package.VersionInfo);
            Assert.Equal("CCTKSCEWrapper.bat", package.CommandLineToLaunch);
            Assert.True(File.Exists(Path.Combine(package.PkgSourcePath, "x86", "cctk.exe")));
            Assert.True(File.Exists(Path.Combine(package.PkgSourcePath, "bios.exe")));
            Assert.Contains("applyconfig.bat /log=sce.log", File.ReadAllText(Path.Combine(package.PkgSourcePath, "CCTKSCEWrapper.bat")));
            Assert.True(utils.IsPackagePresent(package.PackageName, utils.GetCCTKPackages()));
        }

        [Fact]
        public void AnArchiveWithoutTheToolkitIsInvalid()
        {
            SiteData site;
            CCTKPackageUtils utils = new CCTKPackageUtils(Connect(out site));

            SoftwarePackage package = utils.CreateCCTKPackage(MakeSce("other.exe", false));

            Assert.True(utils.isInvalidSCE(package));
        }

        [Fact]
        public void WorkReplacesThePackageAndDistributesItToTheChosenPoints()
        {
            SiteData site;
            WqlConnectionManager connection = Connect(out site);
            CCTKPackageUtils utils = new CCTKPackageUtils(connection);
            string sce = MakeSce("bios.exe", true);
            SoftwarePackage package = utils.CreateCCTKPackage(sce);
            utils.PopulateInformation(package, sce);
            string temp = package.PkgSourcePath;
            List<string> points = new DistributionPoint(connection).GetDistributionPointName();
            Assert.Equal(new[] { @"\\DP01\", @"\\DP02\" }, points);

            List<ProgressInformation> progress = new List<ProgressInformation>();
            BackgroundWorker worker = new BackgroundWorker { WorkerReportsProgress = true };
            worker.DoWork += delegate { utils.Work(package, true, points, worker); };
            worker.ProgressChanged += (s, e) => { lock (progress) progress.Add((ProgressInformation)e.UserState); };
            worker.RunWorkerAsync();
            for (int i = 0; i < 100 && !progress.Any(p => p.Status.StartsWith("CCTK Package successfully created")); i++)
                System.Threading.Thread.Sleep(50);

            SiteInstance created = site.InstancesOf("SMS_Package").Single(p => p["Name"] == "CCTK-_bios");
            Assert.NotEqual("TST00001", created["PackageID"]);
            Assert.Equal("2.1.0", created["Version"]);
            Assert.Equal(@"\\CM01\SMS_TST\" + Path.Combine(@"OSD\lib\Packages\Deployment\Dell\Client", "CCTK-_bios"), created["PkgSourcePath"]);
            Assert.Equal("2", created["SourceVersion"]);
            SiteInstance program = site.InstancesOf("SMS_Program").Single();
            Assert.Equal(created["PackageID"], program["PackageID"]);
            Assert.Equal("CCTKSCEWrapper.bat", program["CommandLine"]);
            Assert.Equal(new[] { @"\\DP01\", @"\\DP02\" }, site.InstancesOf("SMS_DistributionPoint")
                .Where(d => d["PackageID"] == created["PackageID"]).Select(d => d["ServerNALPath"].Substring(d["ServerNALPath"].LastIndexOf(']') + 1)));
            Assert.True(File.Exists(Path.Combine(Root, "site", "OSD", "lib", "Packages", "Deployment", "Dell", "Client", "CCTK-_bios", "x86", "cctk.exe")));
            Assert.False(Directory.Exists(temp));
            DetailsSection distributed;
            lock (progress)
                distributed = progress.Where(p => p.DetailsSectionList != null).SelectMany(p => p.DetailsSectionList)
                    .Single(d => d.SectionTitle.StartsWith("Distributed Package Content"));
            Assert.Equal("(1)\\\\DP01\\\n(2)\\\\DP02\\\n", distributed.SectionContent);
        }

        [Fact]
        public void APackageXmlWithoutVendorVersionLeavesThePackageUnchanged()
        {
            SiteData site;
            CCTKPackageUtils utils = new CCTKPackageUtils(Connect(out site));
            string sce = MakeArchive("bios.exe", "x86/cctk.exe", "MZ", "package.xml", "<Package><SoftwareComponent dellVersion=\"A00\" /></Package>", "applyconfig.bat", "cctk.exe");
            SoftwarePackage package = utils.CreateCCTKPackage(sce);

            utils.PopulateInformation(package, sce);

            Assert.Null(package.PackageName);
            Assert.Null(package.VersionInfo);
        }

        [Fact]
        public void AnOmciPackageXmlWithoutVendorVersionLeavesThePackageUnchanged()
        {
            SiteData site;
            OMCIPackageUtils utils = new OMCIPackageUtils(Connect(out site));
            SoftwarePackage package = new SoftwarePackage(MakeArchive("omci.exe", "package.xml", "<Package><SoftwareComponent dellVersion=\"A00\" /></Package>"));

            utils.PopulateInformation(package);

            Assert.Null(package.PackageName);
            Assert.Null(package.VersionInfo);
        }

        [Fact]
        public void WorkLaunchesAnArchiveWithoutTheApplyScriptDirectly()
        {
            SiteData site;
            CCTKPackageUtils utils = new CCTKPackageUtils(Connect(out site));
            string sce = MakeArchive("cfg.exe", "x86/cctk.exe", "MZ", "package.xml", "<Package><SoftwareComponent vendorVersion=\"2.1.0\" /></Package>");
            SoftwarePackage package = utils.CreateCCTKPackage(sce);
            utils.PopulateInformation(package, sce);

            utils.Work(package, false, new List<string>(), new BackgroundWorker { WorkerReportsProgress = true });

            SiteInstance created = site.InstancesOf("SMS_Package").Single(p => p["Name"] == "CCTK-_cfg");
            Assert.Equal("\"cfg.exe\" /s", site.InstancesOf("SMS_Program").Single(p => p["PackageID"] == created["PackageID"])["CommandLine"]);
        }
    }
}
