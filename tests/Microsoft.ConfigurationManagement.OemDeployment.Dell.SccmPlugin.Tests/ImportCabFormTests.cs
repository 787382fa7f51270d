using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Microsoft.ConfigurationManagement.ManagementProvider;
using Microsoft.ConfigurationManagement.ManagementProvider.WqlQueryEngine;
using Microsoft.ConfigurationManagement.OemDeployment.Dell.SccmPlugin.Dialogs;
using Xunit;

namespace SccmPluginDialogs.Tests
{
    /// <summary>
    /// The driver cab import (017): the dialog is opened on a site, the cab is chosen, a
    /// distribution point is checked and OK is pressed. The package source (a UNC path, here this
    /// machine's folder written with backslashes, which MONO_IOMAP=all maps) comes from the last
    /// one the dialog saved.
    /// </summary>
    public class ImportCabFormTests
    {
        static readonly string Share = Path.Combine(ConsoleUser.Folder, "share");

        static ImportCabFormTests()
        {
            Directory.CreateDirectory(Share);
            Microsoft.Win32.Registry.SetValue(ConsoleUser.UserKey, "LastPackageSource", "\\" + Share.Replace('/', '\\'));
        }

        /// <summary>The cab of the cab/ folder made with gcab (MSZIP), its OS type set to the one given.</summary>
        static string Cab(string osType)
        {
            string source = Path.Combine(ConsoleUser.Folder, Guid.NewGuid().ToString("N"));
            string cab = Path.Combine(source, "E6410-A05.cab");
            string[] files = Directory.GetFiles(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "cab"), "*", SearchOption.AllDirectories);
            string arguments = "-c -z " + cab;
            foreach (string file in files)
            {
                string name = file.Substring(file.IndexOf("/cab/", StringComparison.Ordinal) + 5);
                Directory.CreateDirectory(Path.GetDirectoryName(Path.Combine(source, name)));
                File.WriteAllText(Path.Combine(source, name), File.ReadAllText(file).Replace("Type=\"Client\"", "Type=\"" + osType + "\""));
                arguments += " " + name;
            }
            using (Process gcab = Process.Start(new ProcessStartInfo("gcab", arguments) { WorkingDirectory = source, UseShellExecute = false }))
            {
                gcab.WaitForExit();
                Assert.Equal(0, gcab.ExitCode);
            }
            return cab;
        }

        static IResultObject[] Query(WqlConnectionManager connection, string query)
        {
            return connection.QueryProcessor.ExecuteQuery(query).Cast<IResultObject>().ToArray();
        }

        [Fact]
        public void ImportCreatesTheDriverPackagesOfTheCabReplacingOnesOfTheSameName()
        {
            WqlConnectionManager connection = ConsoleUser.Site();
            IResultObject old = connection.CreateInstance("SMS_DriverPackage");
            old["Name"].StringValue = "E6410-win7-x86-A05";
            old["Description"].StringValue = "imported before";
            old.Put();
            using (ImportCabForm dialog = ConsoleUser.Open<ImportCabForm>(connection, @"\\DP01\"))
            {
                ConsoleUser.Find<TextBox>(dialog, "textBoxCabFile").Text = Cab("Client");
                Assert.Equal(new[] { "x86", "x64" }, ConsoleUser.Find<CheckedListBox>(dialog, "checkedListBoxArchitecture").CheckedItems.Cast<string>());

                Assert.Equal(new[] { "Warning" }, ConsoleUser.Press(dialog, "buttonOK", "Yes"));
            }

            IResultObject[] packages = Query(connection, "SELECT * FROM SMS_DriverPackage");
            Assert.Equal(new[] { "E6410-win7-x86-A05", "E6410-win7-x86-A05-Storage", "E6410-win7-x64-A05" }, packages.Select(p => p["Name"].StringValue));
            Assert.DoesNotContain(packages, p => p["Description"].StringValue == "imported before");
            Assert.All(packages, p => Assert.Single(Query(connection, "SELECT * FROM SMS_DistributionPoint WHERE PackageID = '" + p["PackageID"].StringValue + "'")));
            Assert.EndsWith("E6410-A05/win7/x64", packages[2]["PkgSourcePath"].StringValue);
            Assert.True(File.Exists(Path.Combine(Share, "E6410-A05/win7/x86/storage/iaahci.inf")));
            Assert.Equal(new[] { "e1c.inf" }, Directory.GetFiles(Path.Combine(Share, "E6410-A05/win7/x64"), "*", SearchOption.AllDirectories).Select(Path.GetFileName));
        }

        [Theory]
        [InlineData("WinPE")]
        [InlineData(null)]
        public void AWinPECabOrAFileThatIsNoCabIsRefused(string osType)
        {
            string file = Cab("WinPE");
            if (osType == null)
                File.WriteAllText(file, "not a cabinet");
            WqlConnectionManager connection = ConsoleUser.Site();
            using (ImportCabForm dialog = ConsoleUser.Open<ImportCabForm>(connection, null))
            {
                TextBox cab = ConsoleUser.Find<TextBox>(dialog, "textBoxCabFile");
                Assert.Equal(new[] { "Error" }, ConsoleUser.While(dialog, "OK", delegate { cab.Text = file; }));

                Assert.Equal(string.Empty, cab.Text);
                Assert.Equal(new[] { "Information" }, ConsoleUser.Press(dialog, "buttonOK", "OK"));
            }
            Assert.Empty(Query(connection, "SELECT * FROM SMS_DriverPackage"));
        }
    }
}
