using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using Microsoft.ConfigurationManagement.IntegrationDevelopmentKit.CustomReboot;
using Microsoft.ConfigurationManagement.ManagementProvider;
using Microsoft.ConfigurationManagement.ManagementProvider.WqlQueryEngine;
using Xunit;

namespace CustomReboot.Tests
{
    /// <summary>
    /// The create-task-sequence job, as the console runs it: the dialog is created, given its
    /// connection and folder, initialized, filled in like a user would, and Create is pressed.
    /// </summary>
    public class CreateTaskSequenceDialogTests
    {
        const string KitKey = @"SOFTWARE\Torritix\CustomRebootTests";

        static CreateTaskSequenceDialogTests()
        {
            string folder = Path.Combine(Path.GetTempPath(), "CustomReboot.Tests." + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Path.Combine(folder, "registry"));
            Environment.SetEnvironmentVariable("SystemDrive", folder);
            string kit = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "CustomReboot");
            Microsoft.Win32.Registry.SetValue(@"HKEY_LOCAL_MACHINE\" + KitKey, "InstallationDirectory", kit);
            Microsoft.Win32.Registry.SetValue(@"HKEY_LOCAL_MACHINE\" + KitKey, "XMLConfigurationFile", "CustomRebootConfig.xml");
            Microsoft.Win32.Registry.SetValue(@"HKEY_LOCAL_MACHINE\" + KitKey, "RebootTaskSequenceFullTemplate", "CustomRebootTemplate.xml");
        }

        class ConsoleDialog : CreateTaskSequenceDialog
        {
            public void PressCreate()
            {
                // Closes the finish viewer or the message box that Create shows, as a user would.
                Timer closer = new Timer { Interval = 200 };
                closer.Tick += delegate
                {
                    foreach (Form form in Application.OpenForms.Cast<Form>().Where(f => f != this).ToList())
                        form.Close();
                };
                closer.Start();
                btnCreate_Click(this, EventArgs.Empty);
                closer.Stop();
            }

            public T Find<T>(string name) where T : Control
            {
                return (T)Controls.Find(name, true).Single();
            }
        }

        static ConsoleDialog Open(WqlConnectionManager connection)
        {
            ConsoleDialog dialog = new ConsoleDialog();
            dialog.BaseRegistryKey64 = KitKey;
            dialog.DeploymentWmiClassName = "CtmSrvOsdDeploy";
            dialog.RebootWmiClassName = "CtmSrvOsdReboot";
            dialog.ConnectionManager = connection;
            dialog.SelectedObject = connection.QueryProcessor.ExecuteQuery(
                "SELECT * FROM SMS_ObjectContainerNode WHERE ContainerNodeID = 3").Cast<IResultObject>().Single();
            dialog.Initialize();

            dialog.Find<ComboBox>("cmbOSPackage").SelectedItem = "Server Image";
            dialog.Find<ComboBox>("cmbSysprepPackage").SelectedItem = "Sysprep Answer Files";
            dialog.Find<TextBox>("txtUserName").Text = @"CONTOSO\deploy";
            dialog.Find<TextBox>("txtPassword1").Text = "Secret1";
            dialog.Find<TextBox>("txtPassword2").Text = "Secret1";
            return dialog;
        }

        static void LeaveHardwareList(CreateTaskSequenceDialog dialog)
        {
            typeof(CreateTaskSequenceDialog).GetMethod("clbServerConfigItems_Leave", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                .Invoke(dialog, new object[] { dialog, EventArgs.Empty });
        }

        static SiteData LoadSite()
        {
            return SiteData.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "site.xml"));
        }

        [Fact]
        public void CreateWithTwoHardwareItemsAddsTheTaskSequencePackageToTheSite()
        {
            SiteData site = LoadSite();
            WqlConnectionManager connection = new WqlConnectionManager(site);
            using (ConsoleDialog dialog = Open(connection))
            {
                CheckedListBox items = dialog.Find<CheckedListBox>("clbServerConfigItems");
                Assert.Equal(new[] { "BIOS settings", "RAID controller", "Remote access controller" }, items.Items.Cast<string>());
                items.SetItemChecked(0, true);
                items.SetItemChecked(1, true);
                LeaveHardwareList(dialog);

                dialog.PressCreate();

                Assert.Equal(DialogResult.OK, dialog.DialogResult);
                Assert.Single(dialog.RefreshRequests);
            }

            SiteInstance package = site.InstancesOf("SMS_TaskSequencePackage").Single();
            Assert.Equal("Custom Reboot Deployment", package["Name"]);
            Assert.Equal("TST00008", package["BootImageID"]);
            Assert.Equal("360", package["Duration"]);
            SiteInstance folderItem = site.InstancesOf("SMS_ObjectContainerItem").Single();
            Assert.Equal(package["PackageID"], folderItem["InstanceKey"]);
            Assert.Equal("3", folderItem["ContainerNodeID"]);

            XmlDocument sequence = new XmlDocument();
            sequence.LoadXml(package["Sequence"]);
            Assert.Equal(new[] { "Configure BIOS settings", "Configure RAID controller" },
                sequence.SelectNodes("//step[@type='CtmSrvOsdDeploy']/@name").Cast<XmlNode>().Select(n => n.Value));
            Assert.Equal(new[] { "Apply Operating System Image" },
                sequence.SelectNodes("//step[@type='SMS_TaskSequence_ApplyOperatingSystemAction']/@name").Cast<XmlNode>().Select(n => n.Value));
            Assert.Equal("TST00001", sequence.SelectSingleNode("//variable[@name='ImagePackageID']").InnerText);
            Assert.Equal("TST00004", sequence.SelectSingleNode("//variable[@name='ConfigFilePackage']").InnerText);
            Assert.Equal("TST00007", sequence.SelectSingleNode("//variable[@name='_SMSClientPackageID']").InnerText);
            Assert.DoesNotContain("XXX0000", sequence.OuterXml);
            XmlNodeList accounts = sequence.SelectNodes("//step[@type='CtmSrvOsdReboot']/defaultVarList/variable[@name='UserAccount']");
            Assert.Equal(2, accounts.Count);
            Assert.All(accounts.Cast<XmlNode>(), a => Assert.Equal(@"CONTOSO\deploy", a.InnerText));
        }

        [Fact]
        public void CreateWithNoHardwareItemCheckedIsRefused()
        {
            SiteData site = LoadSite();
            int objects = site.Instances.Count;
            using (ConsoleDialog dialog = Open(new WqlConnectionManager(site)))
            {
                LeaveHardwareList(dialog);

                Assert.False(dialog.IsPageValid());
                dialog.PressCreate();

                Assert.Equal(DialogResult.None, dialog.DialogResult);
            }
            Assert.Equal(objects, site.Instances.Count);
            Assert.Empty(site.InstancesOf("SMS_TaskSequencePackage"));
        }

        [Fact]
        public void AnotherTaskSequenceOfTheSameNameGetsThePackageIdAppended()
        {
            SiteData site = LoadSite();
            WqlConnectionManager connection = new WqlConnectionManager(site);
            IResultObject existing = connection.CreateInstance("SMS_TaskSequencePackage");
            existing["Name"].StringValue = "Custom Reboot Deployment";
            existing.Put();
            using (ConsoleDialog dialog = Open(connection))
            {
                dialog.Find<CheckedListBox>("clbServerConfigItems").SetItemChecked(2, true);
                LeaveHardwareList(dialog);
                dialog.PressCreate();
            }

            SiteInstance created = site.InstancesOf("SMS_TaskSequencePackage").Last();
            Assert.Equal("Custom Reboot Deployment - " + created["PackageID"], created["Name"]);
        }

        [Fact]
        public void SwitchingTheInstallTypeAndBackKeepsTheChosenOsPackage()
        {
            using (ConsoleDialog dialog = Open(new WqlConnectionManager(LoadSite())))
            {
                dialog.Find<RadioButton>("radScriptedInstall").Checked = true;
                dialog.Find<RadioButton>("radWimImage").Checked = true;

                Assert.Equal("Server Image", dialog.Find<ComboBox>("cmbOSPackage").SelectedItem);
            }
        }

        [Fact]
        public void SwitchingTheInstallTypeKeepsTheChosenSysprepPackage()
        {
            using (ConsoleDialog dialog = Open(new WqlConnectionManager(LoadSite())))
            {
                dialog.Find<RadioButton>("radScriptedInstall").Checked = true;

                Assert.Equal("Sysprep Answer Files", dialog.Find<ComboBox>("cmbSysprepPackage").SelectedItem);
            }
        }

        [Fact]
        public void AMergeReselectsThePackagesOfTheTaskSequence()
        {
            XmlDocument current = new XmlDocument();
            current.LoadXml("<sequence version='3.00'><step type='SMS_TaskSequence_ApplyOperatingSystemAction' name='Apply Operating System Image'>"
                + "<defaultVarList><variable name='ImagePackageID'>TST00001</variable><variable name='ConfigFilePackage'>TST00004</variable></defaultVarList></step></sequence>");
            using (CreateTaskSequenceDialog dialog = new CreateTaskSequenceDialog(new WqlConnectionManager(LoadSite()), current, KitKey, null))
            {
                Assert.Equal("Server Image", ((ComboBox)dialog.Controls.Find("cmbOSPackage", true).Single()).SelectedItem);
                Assert.Equal("Sysprep Answer Files", ((ComboBox)dialog.Controls.Find("cmbSysprepPackage", true).Single()).SelectedItem);
            }
        }
    }
}
