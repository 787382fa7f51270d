/*
 * Adds three logging entry points to the task sequence editor page. Each has an empty body, so
 * every call returns at once and nothing is recorded anywhere.
 */
using System;
using System.Windows.Forms;
using Microsoft.ConfigurationManagement.ManagementProvider;
using Microsoft.ConfigurationManagement.AdminConsole;
using Microsoft.ConfigurationManagement.AdminConsole.AppManFoundation;
using Microsoft.ConfigurationManagement.AdminConsole.Administration;
using Microsoft.ConfigurationManagement.AdminConsole.Configuration;
using Microsoft.ConfigurationManagement.AdminConsole.Reporting;
using Microsoft.ConfigurationManagement.AdminConsole.TaskSequenceEditor;
using Microsoft.ConfigurationManagement.AdminConsole.Dialogs;
using Microsoft.ConfigurationManagement.AdminConsole.Collections;
using Microsoft.ConfigurationManagement.AdminConsole.DialogFramework;
using Microsoft.ConfigurationManagement.AdminConsole.WqlQueryEngine;
using Microsoft.ConfigurationManagement.IntegrationDevelopmentKit;
using Microsoft.ConfigurationManagement.OemDeployment.Properties;
using Microsoft.ConfigurationManagement.DialogFramework;

namespace Microsoft.ConfigurationManagement.OemDeployment
{
    public partial class ServerDeploymentCustomAction : SmsOsdEditorPageControl
    {
        /// <summary>
        /// Accepts any exception, including null, and does nothing with it.
        /// </summary>
        public void LogException (Exception exceptioninfo)
        {
        }

        public void LogLine (string output)
        {
        }

        /// <summary>
        /// This overload also takes a result object; like the other two it ignores both arguments,
        /// so null is accepted for either one.
        /// </summary>
        public void LogLine (string output, IResultObject obj)
        {
        }
    }
}
