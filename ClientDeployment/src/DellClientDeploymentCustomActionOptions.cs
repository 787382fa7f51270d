/*
 * Provides the options page for the client hardware configuration step, reusing
 * ServerDeploymentCustomActionOptions and only setting the page title from the resource strings.
 */
using System.Windows.Forms;
using System.ComponentModel;
using Microsoft.ConfigurationManagement.AdminConsole;
using Microsoft.ConfigurationManagement.AdminConsole.Wizard;
using Microsoft.ConfigurationManagement.AdminConsole.Dialogs.Wizard;
using Microsoft.ConfigurationManagement.OemDeployment.Dell.Client.Properties;

namespace Microsoft.ConfigurationManagement.OemDeployment.Dell.Client
{
    /// <summary>
        /// Client deployment custom action options
    /// </summary>
    [ToolboxItem(false)]
    public class DellClientDeploymentCustomActionOptions : ServerDeploymentCustomActionOptions
    {
        //```````````````````````````````````````````````````````````````````````````````
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the DellClientDeploymentCustomActionOptions class.
        /// </summary>
        public DellClientDeploymentCustomActionOptions()
            : base()
        {
        }

        /// <summary>
        /// Initializes a new instance of the DellClientDeploymentCustomActionOptions class.
        /// </summary>
        /// <param name="pageData">SmsPageData object.</param>
        public DellClientDeploymentCustomActionOptions(SmsPageData pageData)
            : base(pageData)
        {
            // The title is replaced only when page data is passed in, so a page built with the
            // parameterless constructor keeps the base title.
            base.Title = Resources.OptionPageTitle;
        }        

        #endregion
    }
}
