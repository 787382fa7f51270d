using Microsoft.ConfigurationManagement.OemDeployment.Dell.Client.Properties;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows.Forms;

namespace Microsoft.ConfigurationManagement.OemDeployment.Dell.Client
{
    public class DellAbout : About
    {
        //```````````````````````````````````````````````````````````````````````````````
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the DellAbout class.
        /// </summary>
        public DellAbout()
        {
            // The custom text is set before InitializeComponent attaches the header's TextChanged
            // handler, so assigning the header here does not trigger that handler.
            SetupCustomProperties();
            this.InitializeComponent();
        }

        #endregion

        //```````````````````````````````````````````````````````````````````````````````
        private void SetupCustomProperties()
        {
            // The same OEMLogo bitmap is used on the step page, which keeps the branding in one
            // resource.
            this.pictureBoxLogo.Image = Resources.OEMLogo;           
            this.textBoxFormHeader.Text = Resources.About_Header;
            this.Text = Resources.About_Title;
            // Selecting all of the text lets the centre alignment apply to the whole header.
            this.textBoxFormHeader.SelectAll();
            this.textBoxFormHeader.SelectionAlignment = HorizontalAlignment.Center;

            this.linkCopyright.Text = Resources.About_CopyrightLinkText;
            this.richTextBoxCenterContent.Text = Resources.About_CenterText;            
        }

        //```````````````````````````````````````````````````````````````````````````````
        private void linkCopyright_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Process.Start hands the string to the shell, so a web address opens in the default
            // browser.
            System.Diagnostics.Process.Start(Resources.About_CopyrightLink);
        }

        private void linkSupport_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // This private handler belongs to this window's own support link, which
            // InitializeComponent wires up. It is separate from the step pages' support handlers
            // that open this window.
            System.Diagnostics.Process.Start(Resources.About_SupportLink);
        }

        private void pictureBoxLogo_Click(object sender, EventArgs e)
        {
            // Clicking the logo opens the logo link resource in the same way.
            System.Diagnostics.Process.Start(Resources.About_LogoLink);
        }

        private void textBoxFormHeader_TextChanged(object sender, EventArgs e)
        {
            // Once InitializeComponent has run, any change to the header text opens the product
            // link resource.
            System.Diagnostics.Process.Start(Resources.About_ProductLink);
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
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // The base Dispose always runs, whether or not the container was created.
            base.Dispose(disposing);
        }

        /// <summary>
        /// Applies the localized layout for each control before attaching its handler, then sets
        /// the OK button and the window colours.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DellAbout));
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxLogo)).BeginInit();
            this.SuspendLayout();
            resources.ApplyResources(this.pictureBoxLogo, "pictureBoxLogo");
            this.pictureBoxLogo.Click += new System.EventHandler(this.pictureBoxLogo_Click);
            resources.ApplyResources(this.textBoxFormHeader, "textBoxFormHeader");
            this.textBoxFormHeader.TextChanged += new System.EventHandler(this.textBoxFormHeader_TextChanged);
            this.buttonOK.BackColor = System.Drawing.SystemColors.ButtonFace;
            this.buttonOK.UseVisualStyleBackColor = false;
            resources.ApplyResources(this.linkCopyright, "linkCopyright");
            this.linkCopyright.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkCopyright_LinkClicked);
            resources.ApplyResources(this.linkSupport, "linkSupport");
            this.linkSupport.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkSupport_LinkClicked);
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Name = "DellAbout";
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxLogo)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();            
        }
        #endregion
        #pragma warning restore 1591
    }
}
