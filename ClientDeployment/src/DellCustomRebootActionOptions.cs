/*
 * Provides the options page for the custom reboot step, reusing CustomRebootOptions unchanged
 * except for the page title.
 */
using System.Windows.Forms;
using Microsoft.ConfigurationManagement.AdminConsole;
using Microsoft.ConfigurationManagement.AdminConsole.Wizard;
using Microsoft.ConfigurationManagement.AdminConsole.Dialogs.Wizard;
using Microsoft.ConfigurationManagement.IntegrationDevelopmentKit.CustomReboot;
using System.ComponentModel;
using Microsoft.ConfigurationManagement.OemDeployment.Dell.Client.Properties;

namespace Microsoft.ConfigurationManagement.OemDeployment.Dell.Client
{
    /// <summary>
    /// Hidden from the designer toolbox, so the page is only created in code by the console.
    /// </summary>
    [ToolboxItem(false)]
    public class DellCustomRebootActionOptions : CustomRebootOptions
    {
        //```````````````````````````````````````````````````````````````````````````````
        #region Constructors
        /// <summary>
        /// Initializes a new instance of the DellCustomRebootActionOptions class.
        /// </summary>
        public DellCustomRebootActionOptions()
            : base()
        {
        }

        /// <summary>
        /// Initializes a new instance of the DellCustomRebootActionOptions class.
        /// </summary>
        /// <param name="pageData">SmsPageData object.</param>
        public DellCustomRebootActionOptions(SmsPageData pageData)
            : base(pageData)
        {
            // The resource title is set only when page data is supplied, so the parameterless
            // constructor keeps the base title.
            base.Title = Resources.OptionPageTitle;
        }  
        #endregion
    }
}
