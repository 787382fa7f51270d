/*
 * Defines an options page control derived from TaskSequenceOptionControl. One constructor passes
 * nothing to the base class. The other hands the page data to the base class and then sets the
 * page title from the project's resource strings.
 */
using System.ComponentModel;
using System.Windows.Forms;
using Microsoft.ConfigurationManagement.AdminConsole.Dialogs;
using Microsoft.ConfigurationManagement.AdminConsole.TaskSequenceEditor;
using Microsoft.ConfigurationManagement.AdminConsole.TaskSequenceEditor.Dialogs;
using Microsoft.ConfigurationManagement.AdminConsole;
using Microsoft.ConfigurationManagement.AdminConsole.AppManFoundation;
using Microsoft.ConfigurationManagement.AdminConsole.Administration;
using Microsoft.ConfigurationManagement.AdminConsole.Configuration;
using Microsoft.ConfigurationManagement.AdminConsole.Reporting;
using Microsoft.ConfigurationManagement.AdminConsole.Collections;
using Microsoft.ConfigurationManagement.AdminConsole.DialogFramework;
using Microsoft.ConfigurationManagement.AdminConsole.WqlQueryEngine;
using Microsoft.ConfigurationManagement.ManagementProvider;
using Microsoft.ConfigurationManagement.OemDeployment.Properties;
using Microsoft.ConfigurationManagement.DialogFramework;
namespace Microsoft.ConfigurationManagement.OemDeployment
{
    /// <summary>
    /// ToolboxItem(false) keeps this control out of the Windows Forms designer toolbox.
    /// </summary>
    [ToolboxItem (false)]
    public class ServerDeploymentCustomActionOptions : TaskSequenceOptionControl
    {
        /// <summary>
        /// Sets no Title here, unlike the overload that takes page data.
        /// </summary>
        public ServerDeploymentCustomActionOptions ()
            : base()
        {
        }

        public ServerDeploymentCustomActionOptions (SmsPageData pageData)
            : base (pageData)
        {
            // Runs after base(pageData), so this resource string replaces any title the base
            // constructor set.
            Title = Microsoft.ConfigurationManagement.OemDeployment.Properties.Resources.OptionPageTitle; 
        }
    }
}
