/*
 * Shows a read-only about dialog: the constructor builds the designer controls, fills three text
 * boxes from assembly metadata, and the OK button closes the form.
 */
using System;
using System.Windows.Forms;
using Microsoft.ConfigurationManagement.AdminConsole.TaskSequenceEditor;
using Microsoft.ConfigurationManagement.IntegrationDevelopmentKit;
using Microsoft.ConfigurationManagement.OemDeployment.Properties;
namespace Microsoft.ConfigurationManagement.OemDeployment
{
    public partial class About : Form
    {
        public About()
        {
            // This must run first because it creates the text boxes that are assigned below.
            InitializeComponent();
            textBoxBuildVersion.Text =
                IntegrationKitUtilities.GetAssemblyVersion (typeof (
                    Microsoft.ConfigurationManagement.OemDeployment.ServerDeploymentCustomAction));
            textBoxReleaseDate.Text =
                IntegrationKitUtilities.GetAssemblyDate (typeof (
                    Microsoft.ConfigurationManagement.OemDeployment.ServerDeploymentCustomAction));
            // Reads SmsDialogBase's assembly, so this box shows the console library's version
            // rather than this extension's.
            textBoxSCCMVersion.Text =
                IntegrationKitUtilities.GetAssemblyVersion (typeof (
                    Microsoft.ConfigurationManagement.AdminConsole.SmsDialogBase));
        }

        protected void buttonOK_Click (object sender, EventArgs e)
        {
            Close ();
        }
    }
}
