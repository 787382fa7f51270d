using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using Microsoft.ConfigurationManagement.AdminConsole;
using Microsoft.ConfigurationManagement.ManagementProvider;
using Microsoft.ConfigurationManagement.ManagementProvider.WqlQueryEngine;
using Microsoft.ConfigurationManagement.OemDeployment;
using Xunit;

namespace OemDeployment.Tests
{
    /// <summary>
    /// The server deployment step's page as the task sequence editor runs it: created on a step,
    /// filled from the step's ControlValues and the master configuration, applied with OK.
    /// </summary>
    public class ServerDeploymentCustomActionTests
    {
        const string StepClass = "CtmSrvOsdDeploy";

        static ServerDeploymentCustomActionTests()
        {
            // The page's own default key (a 64-bit console).
            TestConsole.SetKit(@"SOFTWARE\Wow6432Node\Microsoft\SMS\Operating System Deployment\Software Updates",
                Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "OemDeployment"), "ServerDeploymentConfig.xml", "ServerRebootMergeTemplate.xml");
        }

        const string SavedValues = "<Values>"
            + "<Value name='Name'><![CDATA[Set the boot order]]></Value>"
            + "<Value name='ConfigType'><![CDATA[BIOS]]></Value>"
            + "<Value name='ActionType'><![CDATA[Set]]></Value>"
            + "<Value name='PackageID'><![CDATA[TST00005]]></Value>"
            + "<Value name='CommandLine'><![CDATA[--bootorder=nic,hdd]]></Value>"
            + "<Value name='CkAddlCmdLine'><![CDATA[true]]></Value>"
            + "<Value name='AddlCmdLine'><![CDATA[--verbose]]></Value>"
            + "<Value name='CkTimeout'><![CDATA[true]]></Value>"
            + "<Value name='Timeout'><![CDATA[30]]></Value>"
            + "<Value name='CkAddlVariables'><![CDATA[true]]></Value>"
            + "<Value name='AddlVariable'><![CDATA[[Task Sequence]Region|West]]></Value>"
            + "<Value name='AddlVariable'><![CDATA[[Task Sequence]Owner|]]></Value>"
            + "</Values>";

        static string Value(XmlDocument values, string name)
        {
            XmlNode node = values.SelectSingleNode("//Value[@name='" + name + "']");
            return node == null ? null : node.InnerText;
        }

        [Fact]
        public void ApplyWritesTheStepFromTheValuesItWasLoadedWith()
        {
            WqlConnectionManager connection = TestConsole.Connect("site.xml");
            SmsPageData pageData = TestConsole.NewStep(connection, StepClass, null, SavedValues);
            IResultObject step = pageData.PropertyManager;
            step["TaskPassword"].StringValue = "Secret1";
            ServerDeploymentCustomAction page = new ServerDeploymentCustomAction(pageData);
            using (TestConsole.Show(page))
            {
                Assert.True(TestConsole.Apply(page));
            }

            Assert.Equal("Set the boot order", step["Name"].StringValue);
            Assert.Equal("TST00005", step["PackageID"].StringValue);
            Assert.Equal("Secret1", step["TaskPassword"].StringValue);
            XmlDocument values = new XmlDocument();
            values.LoadXml(step["ControlValues"].StringValue);
            Assert.Equal("--bootorder=nic,hdd", Value(values, "CommandLine"));
            Assert.Equal("--verbose", Value(values, "AddlCmdLine"));
            Assert.Equal("30", Value(values, "Timeout"));
            Assert.Equal(new[] { "[Task Sequence]Region|West", "[Task Sequence]Owner|" },
                values.SelectNodes("//Value[@name='AddlVariable']").Cast<XmlNode>().Select(n => n.InnerText));

            XmlDocument actions = new XmlDocument();
            actions.LoadXml(step["ClientActions"].StringValue);
            Assert.Equal(new[] { "--version" }, actions.SelectNodes("/ClientTaskFile/PreConfigurationTasks/Task/Parameter/@ParamValue").Cast<XmlNode>().Select(a => a.Value));
            XmlNode task = actions.SelectSingleNode("/ClientTaskFile/ConfigurationTask/Task");
            Assert.Equal(new[] { "--bios", "--bootorder=nic,hdd", "--verbose" }, task.SelectNodes("Parameter/@ParamValue").Cast<XmlNode>().Select(a => a.Value));
            Assert.Equal(new[] { "Region=West", "Owner=" }, task.SelectNodes("SetEnvironmentVariable").Cast<XmlElement>()
                .Select(v => v.GetAttribute("VarName") + "=" + v.GetAttribute("VarValue")));
        }

        [Fact]
        public void HeaderClicksInTheVariablesGridDeleteNoVariable()
        {
            WqlConnectionManager connection = TestConsole.Connect("site.xml");
            SmsPageData pageData = TestConsole.NewStep(connection, StepClass, null, SavedValues);
            ServerDeploymentCustomAction page = new ServerDeploymentCustomAction(pageData);
            using (TestConsole.Show(page))
            {
                DataGridView grid = TestConsole.Find<DataGridView>(page, "dataGridAddlVariables");
                grid.CurrentCell = grid.Rows[0].Cells[0];
                System.Reflection.MethodInfo cellClick = typeof(ServerDeploymentCustomAction).GetMethod("dataGridAdditionalVariables_CellClick",
                    System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
                // The header of the delete column, then the first row's header.
                cellClick.Invoke(page, new object[] { grid, new DataGridViewCellEventArgs(grid.Columns["varDelete"].Index, -1) });
                cellClick.Invoke(page, new object[] { grid, new DataGridViewCellEventArgs(-1, 0) });

                Assert.True(TestConsole.Apply(page));
            }
            XmlDocument saved = new XmlDocument();
            saved.LoadXml(pageData.PropertyManager["ControlValues"].StringValue);
            Assert.Equal(new[] { "[Task Sequence]Region|West", "[Task Sequence]Owner|" },
                saved.SelectNodes("//Value[@name='AddlVariable']").Cast<XmlNode>().Select(n => n.InnerText));
        }

        [Fact]
        public void ChoosingMoreParametersKeepsTheStepValid()
        {
            WqlConnectionManager connection = TestConsole.Connect("site.xml");
            string values = SavedValues.Replace("<Value name='CkAddlCmdLine'><![CDATA[true]]></Value>", "").Replace("<Value name='AddlCmdLine'><![CDATA[--verbose]]></Value>", "");
            SmsPageData pageData = TestConsole.NewStep(connection, StepClass, null, values);
            ServerDeploymentCustomAction page = new ServerDeploymentCustomAction(pageData);
            using (TestConsole.Show(page))
            {
                TestConsole.Find<CheckBox>(page, "checkBoxCmdLineParameters").Checked = true;
                Assert.False(page.IsValidTab1);
                TestConsole.Find<ComboBox>(page, "comboBoxAddlCmdLine").SelectedItem = "--noreboot";
                // OK pressed from another tab keeps the choice made on the configuration tab.
                TestConsole.Find<TabControl>(page, "tabControl1").SelectedTab = TestConsole.Find<TabPage>(page, "tabPage3");

                Assert.True(TestConsole.Apply(page));
            }
            XmlDocument saved = new XmlDocument();
            saved.LoadXml(pageData.PropertyManager["ControlValues"].StringValue);
            Assert.Equal("--noreboot", Value(saved, "AddlCmdLine"));
        }

        [Fact]
        public void TypingMoreParametersKeepsTheStepValid()
        {
            WqlConnectionManager connection = TestConsole.Connect("site.xml");
            string values = SavedValues.Replace("<Value name='CkAddlCmdLine'><![CDATA[true]]></Value>", "").Replace("<Value name='AddlCmdLine'><![CDATA[--verbose]]></Value>", "");
            SmsPageData pageData = TestConsole.NewStep(connection, StepClass, null, values);
            ServerDeploymentCustomAction page = new ServerDeploymentCustomAction(pageData);
            using (TestConsole.Show(page))
            {
                TestConsole.Find<CheckBox>(page, "checkBoxCmdLineParameters").Checked = true;
                // A parameter the list doesn't offer, typed into the editable box, which is then left.
                ComboBox addlCmdLine = TestConsole.Find<ComboBox>(page, "comboBoxAddlCmdLine");
                addlCmdLine.SelectedIndex = -1;
                addlCmdLine.Text = "--asset=LAB01";
                typeof(ServerDeploymentCustomAction).GetMethod("comboBoxAdditionalCommandLine_Leave", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                    .Invoke(page, new object[] { addlCmdLine, EventArgs.Empty });

                Assert.True(TestConsole.Apply(page));
            }
            XmlDocument saved = new XmlDocument();
            saved.LoadXml(pageData.PropertyManager["ControlValues"].StringValue);
            Assert.Equal("--asset=LAB01", Value(saved, "AddlCmdLine"));
        }

        [Fact]
        public void ANewStepWithoutACommandLineIsMarkedAndRefused()
        {
            WqlConnectionManager connection = TestConsole.Connect("site.xml");
            // The task sequence already has its reboot steps: the page opens without a merge.
            SmsPageData pageData = TestConsole.NewStep(connection, StepClass, "TST00007", null);
            int objects = connection.Site.Instances.Count;
            ServerDeploymentCustomAction page = null;
            TestConsole.Answering(() => page = new ServerDeploymentCustomAction(pageData), form => form.Close());
            TestConsole.Show(page);
            TabPage tab1 = TestConsole.Find<TabPage>(page, "tabPage1");
            Assert.Equal(0, tab1.ImageIndex);

            TestConsole.Find<ComboBox>(page, "comboBoxConfigType").SelectedItem = "BIOS";
            TestConsole.Find<ComboBox>(page, "comboBoxAction").SelectedItem = "Set";
            Assert.Equal("Deployment Toolkit", TestConsole.Find<TextBox>(page, "textBoxPackage").Text);
            Assert.Equal("<Select>", TestConsole.Find<ComboBox>(page, "comboBoxCmdLine").Text);

            Assert.False(TestConsole.Apply(page));
            Assert.Equal(0, tab1.ImageIndex);
            Assert.False(page.IsValidCmdLine);
            Assert.Null(pageData.PropertyManager["ControlValues"].StringValue);
            Assert.Equal(objects, connection.Site.Instances.Count);
        }

        [Fact]
        public void FirstLoadMergesTheRebootStepsIntoANewTaskSequence()
        {
            WqlConnectionManager connection = TestConsole.Connect("site.xml");
            SmsPageData pageData = TestConsole.NewStep(connection, StepClass, "TST00006", null);
            ServerDeploymentCustomAction page = null;
            TestConsole.Answering(() => page = new ServerDeploymentCustomAction(pageData), form =>
            {
                if (TestConsole.IsMessageBox(form))
                {
                    TestConsole.Press(form, form.Controls.OfType<Button>().Any(b => b.Text.Replace("&", "") == "Yes") ? "Yes" : "OK");
                }
                else if (form.Name == "CreateTaskSequenceDialog")
                {
                    Assert.Equal("Server Build with Custom Reboot", TestConsole.Find<TextBox>(form, "txtTaskSequenceName").Text);
                    CheckedListBox items = TestConsole.Find<CheckedListBox>(form, "clbServerConfigItems");
                    items.SetItemChecked(0, true);
                    typeof(Microsoft.ConfigurationManagement.IntegrationDevelopmentKit.CustomReboot.CreateTaskSequenceDialog)
                        .GetMethod("clbServerConfigItems_Leave", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                        .Invoke(form, new object[] { items, EventArgs.Empty });
                    TestConsole.Find<ComboBox>(form, "cmbOSPackage").SelectedItem = "Server Image";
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

            SiteInstance created = connection.Site.InstancesOf("SMS_TaskSequencePackage").Single(p => p["Name"] == "Server Build with Custom Reboot");
            XmlDocument sequence = new XmlDocument();
            sequence.LoadXml(created["Sequence"]);
            Assert.NotNull(sequence.SelectSingleNode("//step[@name='Apply Operating System Image']"));
            Assert.Equal(new[] { "Reboot to WinPE", "Reboot after setup" },
                sequence.SelectNodes("//step[@type='CtmSrvOsdReboot']/@name").Cast<XmlNode>().Select(n => n.Value));
            Assert.All(sequence.SelectNodes("//step[@type='CtmSrvOsdReboot']/defaultVarList/variable[@name='UserAccount']").Cast<XmlNode>(),
                v => Assert.Equal(@"CONTOSO\deploy", v.InnerText));
            Assert.Equal(new[] { "Configure BIOS settings" },
                sequence.SelectNodes("//step[@type='CtmSrvOsdDeploy']/@name").Cast<XmlNode>().Select(n => n.Value));
            Assert.Equal("TST00005", sequence.SelectSingleNode("//step[@type='CtmSrvOsdDeploy']//variable[@name='PackageID']").InnerText);
            Assert.DoesNotContain("XXX0000", sequence.OuterXml);
            Assert.DoesNotContain("CtmSrvOsdReboot", connection.Site.InstancesOf("SMS_TaskSequencePackage").Single(p => p["PackageID"] == "TST00006")["Sequence"]);

            Assert.Contains("'Server Build with Custom Reboot'", TestConsole.Find<RichTextBox>(page, "richTextBoxMainFormErrorDisplay").Text);
            Assert.False(TestConsole.Apply(page));
        }
    }
}
