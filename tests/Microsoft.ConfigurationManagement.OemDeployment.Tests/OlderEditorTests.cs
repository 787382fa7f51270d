using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using AdminUI.TaskSequenceEditor;
using Microsoft.ConfigurationManagement.OemDeployment;
using Microsoft.Win32;
using Xunit;

// The tests answer the windows of Application.OpenForms, which the classes' tests would share if they ran at once.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace OemDeployment.Tests
{
    /// <summary>
    /// The OEM step of the older task sequence editor: its action, registered through CustomAction,
    /// and the configuration file editor. The vendor key names a test folder whose OEM folder holds
    /// the package RAID.
    /// </summary>
    public class OlderEditorTests
    {
        static readonly string Package = Path.Combine(TestConsole.Folder, "OlderEditor", "OEM", "RAID");

        static OlderEditorTests()
        {
            Directory.CreateDirectory(Package);
            string key = @"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\SMS\Setup\OSD\Vendors\OEM";
            Registry.SetValue(key, "InstallationDirectory", Path.Combine(TestConsole.Folder, "OlderEditor"));
            Registry.SetValue(key, "DownloadRetainFolder", 1, RegistryValueKind.DWord);
        }

        static string Property(XmlNode step, string name)
        {
            XmlElement property = (XmlElement)step.SelectSingleNode("property[@name='" + name + "']");
            return property == null ? null : property.GetAttribute("value");
        }

        [Fact]
        public void RegisteredActionEditsTheOemStepOfTheTaskSequence()
        {
            XmlDocument document = new XmlDocument();
            document.LoadXml("<sequence><step type='RunOemConfigAction' name='Configure the RAID'>"
                + "<property name='ConfigFile' value='raid.xml' /><property name='Package' value='RAID' /><property name='TimeOut' value='30' /></step></sequence>");
            OemTaskSequenceInformation taskInfo = new OemTaskSequenceInformation(document);
            ActionInformation action = new CustomAction().GetTSEditorPackages().Single().TaskSequenceActionInformations.OfType<ActionInformation>().Single();
            DialogHandleInformation parent = new DialogHandleInformation(null, action, (XmlElement)document.SelectSingleNode("//step"));

            bool stored = false;
            TestConsole.Answering(() => stored = action.Handler(parent, action.ActionType, false), form =>
            {
                ActionDialog dialog = (ActionDialog)form;
                Assert.Equal("raid.xml", dialog.OptionsPage.ConfigFile);
                dialog.OptionsPage.TimeOut = "";
                TestConsole.Press(form, "OK");
            });

            // The package was resolved to its folder, with the configuration file in it.
            Assert.True(taskInfo.IsPackageSelectionValid);
            Assert.Equal(Path.Combine(Package, "raid.xml"), taskInfo.ConfigurationPath);
            Assert.True(stored);
            XmlNode step = document.SelectSingleNode("//step[@type='RunOemConfigAction']");
            Assert.Equal("Configure the RAID", ((XmlElement)step).GetAttribute("name"));
            Assert.Equal("RAID", Property(step, "Package"));
            Assert.Equal(" /ConfigFile:\"raid.xml\" /RetainNetworkFolder ", Property(step, "CommandLine"));
            Assert.Null(Property(step, "TimeOut"));
        }

        [Fact]
        public void PostSaveReplacesTheOemStepsWithTheConfiguredOnes()
        {
            XmlDocument document = new XmlDocument();
            document.LoadXml("<sequence><step type='RunOemConfigAction' name='Configure the RAID'><property name='Package' value='RAID' /></step>"
                + "<DefaultPackage name='DefaultPackage'><ServerDeploymentConfiguration>"
                + "<step name='Mirror &amp; verify' package='RAID' configFile='raid.xml' arguments='/Level:1 &amp; /Verify' />"
                + "</ServerDeploymentConfiguration></DefaultPackage></sequence>");
            new OemTaskSequenceInformation(document);

            bool added = false;
            Assert.True(new CustomAction().DoOEMPostSave(document, ref added));

            // The old step is gone, not left empty; the configured step (no description, no
            // time-out) holds its values as written.
            Assert.Empty(document.SelectNodes("//step[not(@*)]"));
            XmlNode step = document.SelectSingleNode("//step[@type='RunOemConfigAction']");
            Assert.Single(document.SelectNodes("//step[@type='RunOemConfigAction']").Cast<XmlNode>());
            Assert.Equal("Mirror & verify", ((XmlElement)step).GetAttribute("name"));
            Assert.Equal("/Level:1 & /Verify", Property(step, "CommandLine"));
            Assert.Equal("raid.xml", Property(step, "ConfigFile"));
            Assert.Null(Property(step, "TimeOut"));
        }

        [Fact]
        public void TextEditorSavesToThePackageButNeverOverTheDefaultConfiguration()
        {
            OemTaskSequenceInformation taskInfo = new OemTaskSequenceInformation(new XmlDocument());
            taskInfo.UpdatePackageSelection("RAID", null, "raid.xml");
            string sample = Path.Combine(Package, Settings.ConfigFileDefaultNameXML);
            File.WriteAllText(sample, "<Sample />");

            // OK on the default configuration asks for another name (cancelled here).
            FormEditText editor = new FormEditText(sample, new StringBuilder("<Sample />"), taskInfo);
            Form asked = null;
            TestConsole.Answering(() =>
            {
                editor.Show();
                TestConsole.Find<TextBox>(editor, "textBox").Text = "<Changed />";
                TestConsole.Find<Button>(editor, "buttonOK").PerformClick();
            }, form =>
            {
                if (form != editor)
                {
                    asked = form;
                    form.Close();
                }
            });
            editor.Close();
            Assert.NotNull(asked);
            Assert.Equal("<Sample />", File.ReadAllText(sample));

            StringBuilder content = new StringBuilder("<Raid />");
            editor = new FormEditText(taskInfo.ConfigurationPath, content, taskInfo);
            editor.Show();
            TestConsole.Find<TextBox>(editor, "textBox").Text = "<Raid Level='1' />";
            TestConsole.Find<Button>(editor, "buttonOK").PerformClick();
            Assert.Equal(DialogResult.OK, editor.DialogResult);
            Assert.Equal("<Raid Level='1' />", content.ToString());
            Assert.Equal("<Raid Level='1' />", File.ReadAllText(Path.Combine(Package, "raid.xml")));
            editor.Close();
        }
    }
}
