/*
 * Provides the dialog that builds task sequences for the client steps. On Create, when the page
 * validates, it adds the toolkit's result codes to the template XML and writes the template and
 * configuration back to the files they were loaded from. If BIOS configuration is selected, it
 * then rewrites the package reference. In every case it passes control to the base create handler.
 * SetupCustomProperties fills in the vendor identity and the dialog text, turns off the sysprep
 * package options and only then calls the base.
 */
using System;
using System.Windows.Forms;
using Microsoft.ConfigurationManagement.AdminConsole.Wizard;
using Microsoft.ConfigurationManagement.IntegrationDevelopmentKit.CustomReboot;
using System.ComponentModel;
using System.Xml;
using System.IO;

namespace Microsoft.ConfigurationManagement.OemDeployment.Dell.Client
{
    public class DellCreateTaskSequenceDialog_Extension : CreateTaskSequenceDialog
    {
        /// <summary>
        /// Passes the connection, the current task sequence XML, the registry key and the template
        /// path straight to the base dialog.
        /// </summary>
        public DellCreateTaskSequenceDialog_Extension(Microsoft.ConfigurationManagement.ManagementProvider.ConnectionManagerBase connectionManager, System.Xml.XmlDocument currentTaskSequenceXml, string baseRegKey, string templateFile)
            : base(connectionManager, currentTaskSequenceXml, baseRegKey, templateFile)
        {
        }

        IContainer components;
        public DellCreateTaskSequenceDialog_Extension()
        {
        }
      
        public DellCreateTaskSequenceDialog_Extension(Microsoft.ConfigurationManagement.ManagementProvider.ConnectionManagerBase connectionManager)
            : base(connectionManager)
        {
        }
     

        /// <summary>
        /// Writes a document back to the file it was loaded from. This requires a BaseURI; a
        /// document with none cannot be turned into a Uri, and the constructor throws.
        /// </summary>
        public void SaveXmlInURI(XmlDocument XmlDoc)
        {
            string XmlFileUri = XmlDoc.BaseURI;
            // LocalPath turns a file URI into a file system path that FileInfo and Save accept.
            string xmlFilePath = new Uri(XmlFileUri).LocalPath;

            FileInfo xmlFile = new FileInfo(xmlFilePath);

            //Will clear up IO exceptions on RO Task Sequences
            if (xmlFile.IsReadOnly)
            {
                // Subtracting the flag clears it only because IsReadOnly has just been checked.
                // For example, ReadOnly plus Archive (1 + 32 = 33) minus 1 leaves 32, which is
                // Archive alone.
                xmlFile.Attributes = xmlFile.Attributes - ((int)FileAttributes.ReadOnly);
            }
            //Save to original document
            XmlDoc.Save(xmlFilePath);
        }

        protected override void btnCreate_Click(object sender, EventArgs e)
        {

            // The XML is changed and saved only when the page validates.
            if (IsPageValid())
            {
                CreateTaskSequenceDialog_ExtensionsUtils extensionsUtils = new CreateTaskSequenceDialog_ExtensionsUtils();
                // The method returns the updated document, which replaces templateXml.
                templateXml = extensionsUtils.AddResultCodesFromCCTK(Connection, templateXml, configXml);
                // Both documents are saved before the package reference is fixed, so the fix on
                // the next lines stays in memory for the base handler and is not written by these
                // saves.
                SaveXmlInURI(templateXml);
                SaveXmlInURI(configXml);
                if (ConfigureBIOS == true)
                    templateXml = extensionsUtils.FixCCTKPackageReference(Connection, templateXml, configXml);
            }
            // The base create handler runs whether or not the page was valid.
            base.btnCreate_Click(sender, e);
        }

        /// <summary>
        /// Assign the universal registry keys and registry value names.
        /// </summary>
        protected override void SetupCustomProperties()
        {
            base.BaseRegistryKey = Microsoft.ConfigurationManagement.OemDeployment.Dell.Client.Properties.Resources.Registry_BaseVendorRegKey;
            base.BaseRegistryKey64 = Microsoft.ConfigurationManagement.OemDeployment.Dell.Client.Properties.Resources.Registry_BaseVendorRegKey64bit;
            base.OemName = Microsoft.ConfigurationManagement.OemDeployment.Dell.Client.Properties.Resources.OEMName;
            base.OemShortName = Microsoft.ConfigurationManagement.OemDeployment.Dell.Client.Properties.Resources.OEMShortName;

            base.DeploymentWmiClassName = Microsoft.ConfigurationManagement.OemDeployment.Dell.Client.Properties.Resources.DeploymentWmiClassName;
            base.RebootWmiClassName = Microsoft.ConfigurationManagement.OemDeployment.Dell.Client.Properties.Resources.RebootWmiClassName;
            //Used for Creation Task Sequence

            SelectedTaskSequenceName = Microsoft.ConfigurationManagement.OemDeployment.Dell.Client.Properties.Resources.SelectedTaskSequenceName;
            strDialogName = Microsoft.ConfigurationManagement.OemDeployment.Dell.Client.Properties.Resources.DialogName;
            groupHardwareText = Microsoft.ConfigurationManagement.OemDeployment.Dell.Client.Properties.Resources.GroupHardwareText;
            // Unlike the other text, this prompt is written in the code rather than read from
            // resources.
            strRtbSelectThe = "Select the client hardware items to configure in this task sequence";
            // The window caption reuses the selected task sequence name resource.
            this.Text = Microsoft.ConfigurationManagement.OemDeployment.Dell.Client.Properties.Resources.SelectedTaskSequenceName;

            // Both sysprep package options are turned off before the base setup runs.
            boolSysprepPackage = false;
            boolcmbSysprepPackage = false;
            // The base setup is called last, after all of the derived values have been assigned.
            base.SetupCustomProperties();
        }

#pragma warning disable 1591
        #region Component Designer generated code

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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DellCreateTaskSequenceDialog_Extension));
            this.SuspendLayout();
            // 
            // DellCreateTaskSequenceDialog_Extension
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "DellCreateTaskSequenceDialog_Extension";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion #Windows Form Designer generated code
        #endregion #Component Designer generated code
#pragma warning restore 1591
    }
}
