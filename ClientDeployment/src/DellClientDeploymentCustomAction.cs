/*
 * Provides the page for the client hardware configuration step by deriving from
 * ServerDeploymentCustomAction. Both constructors first build the designer layout and then call
 * SetupCustomProperties. That method sets the registry roots, starts the trace log, sets the
 * vendor identity, step name and WMI class names, and names the dialog class to load by a type
 * string. It then copies the dialog's text through AssignProperties. PersonalizeForm sets the logo
 * and a centred header, and the support link opens DellAbout.
 */
using System.Windows.Forms;
using System.ComponentModel;
using Microsoft.ConfigurationManagement.AdminConsole.Wizard;
using Microsoft.ConfigurationManagement.AdminConsole.Wizard.Controls;
using Microsoft.ConfigurationManagement.AdminConsole.Dialogs.Wizard;
using Microsoft.ConfigurationManagement.OemDeployment.Dell.Client.Properties;

namespace Microsoft.ConfigurationManagement.OemDeployment.Dell.Client
{
    /// <summary>
    /// Hidden from the designer toolbox, so the page is only created in code.
    /// </summary>
    [ToolboxItem(false)]
    public class DellClientDeploymentCustomAction : ServerDeploymentCustomAction
    {
        //```````````````````````````````````````````````````````````````````````````````
        #region Component Designer

        IContainer components;
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {            
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxOEMLogo)).BeginInit();
            this.SuspendLayout();
            // 
            // DellClientDeploymentCustomAction
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "DellClientDeploymentCustomAction";
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxOEMLogo)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        //```````````````````````````````````````````````````````````````````````````````
        #region Constructors
        /// <summary>
        /// Initializes a new instance of the DellClientDeploymentCustomAction class.
        /// </summary>
        public DellClientDeploymentCustomAction()
            : base()
        {
            // The designer layout is built before the custom properties, so the controls exist
            // before any code assigns to them.
            this.InitializeComponent();
            SetupCustomProperties();
        }

        /// <summary>
        /// Initializes a new instance of the DellClientDeploymentCustomAction class.
        /// </summary>
        /// <param name="pageData">Page data to be used.</param>
        public DellClientDeploymentCustomAction(Microsoft.ConfigurationManagement.AdminConsole.SmsPageData pageData)
            : base(pageData)
        {
            // Same order as the parameterless constructor: the base takes the page data, and only
            // then are the layout and the properties set up.
            this.InitializeComponent();
            SetupCustomProperties();
        }
        #endregion
        //```````````````````````````````````````````````````````````````````````````````
        /// <summary>
        /// Name the OEM logo picture and the Form header.
        /// </summary>
        protected override void PersonalizeForm()
        {
            // The header text and the logo both come from resources, so rebranding needs no change
            // to the code.
            pictureBoxOEMLogo.Image = Resources.OEMLogo;
            textBoxFormHeader.Text = Resources.CTS_textBoxFormHeader;
            // SelectionAlignment applies only to the selected text, so selecting everything first
            // is what makes the whole header centred.
            textBoxFormHeader.SelectAll();
            textBoxFormHeader.SelectionAlignment = HorizontalAlignment.Center;
        }

        /// <summary>
        /// Assigns the necessary properties for reading in the string constant and passing to the proper variables.
        /// </summary>
        public void AssignProperties()
        {
            // Copies the resource strings into the base fields that the task sequence dialog and
            // its notices use. It runs at the end of SetupCustomProperties, but it is public, so
            // the fields can also be refilled later.
            strTSA_AddNewOemActionText = Resources.TSA_AddNewOemActionText;
            strTSA_AddNewOemActionTitle = Resources.TSA_AddNewOemActionTitle;
            strNotify_RebootActionIssue = Resources.Notify_RebootActionIssue;
            strNotify_RebootActionIssueTitle = Resources.Notify_RebootActionIssueTitle;
            strTaskSequenceDialog = Resources.DialogName;
            strTaskSequenceName = Resources.SelectedTaskSequenceName;
        }

        /// <summary>
        /// Assign the universal registry keys and registry value names.
        /// </summary>
        protected override void SetupCustomProperties()
        {
            base.BaseRegistryKey = Resources.Registry_BaseVendorRegKey;
            base.BaseRegistryKey64 = Resources.Registry_BaseVendorRegKey64bit;
            // The trace log is keyed off BaseRegistryKey64, so that key must be assigned on the
            // line above first. Moving this call earlier would pass whatever value the base
            // already held.
            base.InitializeTraceLog(base.BaseRegistryKey64, Resources.LogFileName);
            base.OemName = Resources.OEMName;
            base.OemShortName = Resources.OEMShortName;
            // The step name uses the DellClientDeploymentCustomAction resource, not the
            // DefaultDisplay_ one used by the reboot step.
            base.TaskStepName = Resources.DellClientDeploymentCustomAction;
            base.DeploymentWmiClassName = Resources.DeploymentWmiClassName;
            base.RebootWmiClassName = Resources.RebootWmiClassName;
            // This is an assembly-qualified type name in the form "Type,Assembly" and is checked
            // only at run time. Renaming DellCreateTaskSequenceDialog_Extension, its namespace or
            // the ClientDeployment assembly means this string has to change as well.
            overrideClass = "Microsoft.ConfigurationManagement.OemDeployment.Dell.Client.DellCreateTaskSequenceDialog_Extension,ClientDeployment";
            //assign task sequence dialog properties
            AssignProperties();
        }

        /// <summary>
        /// Display the about page.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected override void linkSupport_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // A new non-modal About window opens on each click.
            DellAbout a1 = new DellAbout();
            a1.Show();
        }
    }
}
