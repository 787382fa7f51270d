/*
 * Supplies the vendor's custom reboot step for task sequences by deriving from CustomRebootAction
 * and filling the base properties with values read from the assembly's resource strings rather
 * than from constants in code. SetupCustomProperties is the override that sets the vendor names,
 * both registry roots, the step name and the two WMI class names. The support link opens the
 * DellAbout window.
 */
using System.Windows.Forms;
using Microsoft.ConfigurationManagement.AdminConsole;
using Microsoft.ConfigurationManagement.IntegrationDevelopmentKit.CustomReboot;
using System.ComponentModel;

namespace Microsoft.ConfigurationManagement.OemDeployment.Dell.Client
{
    public class DellCustomRebootAction_Extension : CustomRebootAction
    {
        //```````````````````````````````````````````````````````````````````````````````
        #region Constructors
        /// <summary>
        /// Initializes a new instance of the DellCustomRebootAction_Extension class.
        /// </summary>
        public DellCustomRebootAction_Extension()
            : base()
        {
        }

        /// <summary>
        /// Initializes a new instance of the DellCustomRebootAction_Extension class.
        /// </summary>
        /// <param name="pageData">Page data to be used.</param>
        public DellCustomRebootAction_Extension(SmsPageData pageData)
            : base(pageData)
        {
        }
        #endregion
        //```````````````````````````````````````````````````````````````````````````````
        /// <summary>
        /// Assign the universal registry keys and registry value names.
        /// </summary>
        protected override void SetupCustomProperties()
        {
            // Both the 32-bit and the 64-bit vendor registry roots are set, so a change to the
            // vendor key means editing the resource entries for both, not this code.
            base.BaseRegistryKey = Properties.Resources.Registry_BaseVendorRegKey;
            base.BaseRegistryKey64 = Properties.Resources.Registry_BaseVendorRegKey64bit;
            base.OemName = Properties.Resources.OEMName;
            base.OemShortName = Properties.Resources.OEMShortName;
            // The step name comes from the DefaultDisplay_ resource, which is a different resource
            // from the one the client deployment action uses for its own step name.
            base.TaskStepName = Properties.Resources.DefaultDisplay_DellCustomRebootAction_Extension;
            base.DeploymentWmiClassName = Properties.Resources.DeploymentWmiClassName;
            base.RebootWmiClassName = Properties.Resources.RebootWmiClassName;
        }

        /// <summary>
        /// Display the about page.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected override void linkSupport_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Show is non-modal and returns at once, so each click opens another About window and
            // none of them blocks the page.
            DellAbout a1 = new DellAbout();
            a1.Show();
        }
        //```````````````````````````````````````````````````````````````````````````````
#pragma warning disable 1591
        #region Component Designer generated code
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // The components container is released only during an explicit dispose and only if it
            // was created.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // The base Dispose always runs, so the base control frees its own resources even when
            // components is null.
            base.Dispose(disposing);
        }

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DellCustomRebootAction_Extension));
            this.SuspendLayout();
            // 
            // DellCustomRebootAction_Extension
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "DellCustomRebootAction_Extension";
            this.ResumeLayout(false);
        }

        #endregion
#pragma warning restore 1591

    }
}
