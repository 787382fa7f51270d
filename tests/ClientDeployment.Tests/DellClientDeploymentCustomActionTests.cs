using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using Microsoft.ConfigurationManagement.AdminConsole;
using Microsoft.ConfigurationManagement.ManagementProvider;
using Microsoft.ConfigurationManagement.ManagementProvider.WqlQueryEngine;
using Microsoft.ConfigurationManagement.OemDeployment.Dell.Client;
using OemDeployment.Tests;
using Xunit;

namespace ClientDeployment.Tests
{
    /// <summary>
    /// The client deployment step's page: the server page's job with the client's own registry key,
    /// configuration and classes, and its merge dialog's toolkit extras.
    /// </summary>
    public class DellClientDeploymentCustomActionTests
    {
        const string StepClass = "CtmCliOsdDeploy";
        static readonly string Kit = Path.Combine(TestConsole.Folder, "ClientDeployment");

        static DellClientDeploymentCustomActionTests()
        {
            // The dialog saves the configuration and template back: they are copies.
            Directory.CreateDirectory(Kit);
            foreach (string file in Directory.GetFiles(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ClientDeployment")))
                File.Copy(file, Path.Combine(Kit, Path.GetFileName(file)));
            TestConsole.SetKit(@"SOFTWARE\Wow6432Node\Torritix\ClientDeployment", Kit, "ClientDeploymentConfig.xml", "ClientRebootMergeTemplate.xml");
        }

        [Fact]
        public void ApplyWritesTheStepWithTheClientConfiguration()
        {
            WqlConnectionManager connection = TestConsole.Connect("site.xml");
            SmsPageData pageData = TestConsole.NewStep(connection, StepClass, null, "<Values>"
                + "<Value name='Name'><![CDATA[Set the asset tag]]></Value><Value name='ConfigType'><![CDATA[BIOS]]></Value><Value name='ActionType'><![CDATA[Set]]></Value>"
                + "<Value name='CommandLine'><![CDATA[--asset=%OSDCOMPUTERNAME%]]></Value></Values>");
            DellClientDeploymentCustomAction page = new DellClientDeploymentCustomAction(pageData);
            using (TestConsole.Show(page))
            {
                Assert.True(TestConsole.Apply(page));
            }

            IResultObject step = pageData.PropertyManager;
            Assert.Equal("CLI00006", step["PackageID"].StringValue);
            XmlDocument actions = new XmlDocument();
            actions.LoadXml(step["ClientActions"].StringValue);
            XmlElement task = (XmlElement)actions.SelectSingleNode("/ClientTaskFile/ConfigurationTask/Task");
            Assert.Equal("cctk.exe", task.GetAttribute("Executable"));
            Assert.Equal("--asset=%OSDCOMPUTERNAME%", task.SelectSingleNode("Parameter/@ParamValue").Value);
        }

        [Fact]
        public void FirstLoadMergeTakesTheNewestToolkitAndItsResultCodes()
        {
            WqlConnectionManager connection = TestConsole.Connect("site.xml");
            SmsPageData pageData = TestConsole.NewStep(connection, StepClass, "CLI00007", null);
            TestConsole.Answering(() => new DellClientDeploymentCustomAction(pageData), form =>
            {
                if (TestConsole.IsMessageBox(form))
                {
                    TestConsole.Press(form, form.Controls.OfType<Button>().Any(b => b.Text.Replace("&", "") == "Yes") ? "Yes" : "OK");
                }
                else if (form is DellCreateTaskSequenceDialog_Extension)
                {
                    CheckedListBox items = TestConsole.Find<CheckedListBox>(form, "clbServerConfigItems");
                    items.SetItemChecked(0, true);
                    typeof(Microsoft.ConfigurationManagement.IntegrationDevelopmentKit.CustomReboot.CreateTaskSequenceDialog)
                        .GetMethod("clbServerConfigItems_Leave", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                        .Invoke(form, new object[] { items, EventArgs.Empty });
                    TestConsole.Find<ComboBox>(form, "cmbOSPackage").SelectedItem = "Client Image";
                    TestConsole.Find<ComboBox>(form, "cmbSysprepPackage").SelectedItem = "Sysprep Answer Files";
                    TestConsole.Find<TextBox>(form, "txtUserName").Text = @"CONTOSO\deploy";
                    TestConsole.Find<TextBox>(form, "txtPassword1").Text = "Secret1";
                    TestConsole.Find<TextBox>(form, "txtPassword2").Text = "Secret1";
                    TestConsole.Find<Button>(form, "btnCreate").PerformClick();
                }
                else
                {
                    form.Close();
                }
            });

            SiteInstance created = connection.Site.InstancesOf("SMS_TaskSequencePackage").Single(p => p["Name"] == "Client Build with Custom Reboot");
            XmlDocument sequence = new XmlDocument();
            sequence.LoadXml(created["Sequence"]);
            XmlNode bios = sequence.SelectSingleNode("//step[@name='Configure BIOS settings']");
            Assert.Equal("CLI00006", bios.SelectSingleNode(".//variable[@name='PackageID']").InnerText);
            Assert.Equal("CCTKSCEWrapper.bat /bios", bios.SelectSingleNode(".//variable[@name='CommandLine']").InnerText);
            XmlDocument clientActions = new XmlDocument();
            clientActions.LoadXml(bios.SelectSingleNode(".//variable[@name='DellClientClientActions']").InnerText);
            Assert.Equal(new[] { "0", "3010" }, clientActions.SelectNodes("//ResultCode/@Value").Cast<XmlNode>().Select(a => a.Value));
            Assert.Equal(2, sequence.SelectNodes("//step[@type='CtmCliOsdReboot']").Count);

            XmlDocument config = new XmlDocument();
            config.Load(Path.Combine(Kit, "ClientDeploymentConfig.xml"));
            Assert.Equal(new[] { "0", "3010" }, config.SelectNodes("//ResultCodes/ResultCode/@Value").Cast<XmlNode>().Select(a => a.Value));
        }
    }
}
