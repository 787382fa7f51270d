using System.Windows.Forms;

namespace Microsoft.ConfigurationManagement.OemDeployment
{
    partial class About
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        protected PictureBox pictureBoxLogo;
        protected RichTextBox textBoxFormHeader;
        protected Label labelVersion;
        protected TextBox textBoxBuildVersion;
        protected Label labelReleased;
        protected TextBox textBoxReleaseDate;
        protected Button buttonOK;
        protected RichTextBox richTextBoxCenterContent;
        protected Label labelSupport;
        protected Label label1;
        protected TextBox textBoxSCCMVersion;
        protected LinkLabel linkCopyright;
        protected LinkLabel linkSupport;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose (bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose ();
            }
            base.Dispose (disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent ()
        {
            System.ComponentModel.ComponentResourceManager resources = new
                System.ComponentModel.ComponentResourceManager (typeof (
                About));
            this.pictureBoxLogo = new System.Windows.Forms.PictureBox ();
            this.textBoxFormHeader = new System.Windows.Forms.RichTextBox ();
            this.labelVersion = new System.Windows.Forms.Label ();
            this.textBoxBuildVersion = new System.Windows.Forms.TextBox ();
            this.labelReleased = new System.Windows.Forms.Label ();
            this.textBoxReleaseDate = new System.Windows.Forms.TextBox ();
            this.buttonOK = new System.Windows.Forms.Button ();
            this.richTextBoxCenterContent =
                new System.Windows.Forms.RichTextBox ();
            this.labelSupport = new System.Windows.Forms.Label ();
            this.label1 = new System.Windows.Forms.Label ();
            this.textBoxSCCMVersion = new System.Windows.Forms.TextBox ();
            this.linkCopyright = new System.Windows.Forms.LinkLabel ();
            this.linkSupport = new System.Windows.Forms.LinkLabel ();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxLogo)).
                BeginInit ();
            this.SuspendLayout ();
            // 
            // pictureBoxLogo
            // 
            this.pictureBoxLogo.Image = global::Microsoft.ConfigurationManagement.
                OemDeployment.Properties.Resources.OEMLogo;
            resources.ApplyResources (this.pictureBoxLogo, "pictureBoxLogo");
            this.pictureBoxLogo.Name = "pictureBoxLogo";
            this.pictureBoxLogo.TabStop = false;
            // 
            // textBoxFormHeader
            // 
            resources.ApplyResources (this.textBoxFormHeader, "textBoxFormHeader");
            this.textBoxFormHeader.BackColor = System.Drawing.Color.White;
            this.textBoxFormHeader.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.textBoxFormHeader.CausesValidation = false;
            this.textBoxFormHeader.Cursor = System.Windows.Forms.Cursors.Default;
            this.textBoxFormHeader.DetectUrls = false;
            this.textBoxFormHeader.ForeColor = System.Drawing.Color.FromArgb (((int) (((byte) (8)))), ((int) (((byte) (49)))), ((int) (((byte) (123)))));
            this.textBoxFormHeader.Name = "textBoxFormHeader";
            this.textBoxFormHeader.ReadOnly = true;
            this.textBoxFormHeader.ShortcutsEnabled = false;
            this.textBoxFormHeader.TabStop = false;
            // 
            // labelVersion
            // 
            resources.ApplyResources (this.labelVersion, "labelVersion");
            this.labelVersion.Name = "labelVersion";
            // 
            // textBoxBuildVersion
            // 
            this.textBoxBuildVersion.BackColor = System.Drawing.SystemColors.Window;
            this.textBoxBuildVersion.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.textBoxBuildVersion.ForeColor = System.Drawing.Color.Black;
            resources.ApplyResources (this.textBoxBuildVersion, "textBoxBuildVersion");
            this.textBoxBuildVersion.Name = "textBoxBuildVersion";
            this.textBoxBuildVersion.ReadOnly = true;
            this.textBoxBuildVersion.TabStop = false;
            // 
            // labelReleased
            // 
            resources.ApplyResources (this.labelReleased, "labelReleased");
            this.labelReleased.Name = "labelReleased";
            // 
            // textBoxReleaseDate
            // 
            this.textBoxReleaseDate.BackColor = System.Drawing.SystemColors.Window;
            this.textBoxReleaseDate.BorderStyle = System.Windows.Forms.BorderStyle.None;
            resources.ApplyResources (this.textBoxReleaseDate, "textBoxReleaseDate");
            this.textBoxReleaseDate.Name = "textBoxReleaseDate";
            this.textBoxReleaseDate.ReadOnly = true;
            this.textBoxReleaseDate.TabStop = false;
            // 
            // buttonOK
            // 
            resources.ApplyResources (this.buttonOK, "buttonOK");
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new System.EventHandler (this.buttonOK_Click);
            // 
            // richTextBoxCenterContent
            // 
            resources.ApplyResources (this.richTextBoxCenterContent,
                "richTextBoxCenterContent");
            this.richTextBoxCenterContent.Name = "richTextBoxCenterContent";
            this.richTextBoxCenterContent.ReadOnly = true;
            this.richTextBoxCenterContent.TabStop = false;
            // 
            // labelSupport
            // 
            resources.ApplyResources (this.labelSupport, "labelSupport");
            this.labelSupport.Name = "labelSupport";
            // 
            // label1
            // 
            resources.ApplyResources (this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // textBoxSCCMVersion
            // 
            this.textBoxSCCMVersion.BackColor = System.Drawing.SystemColors.Window;
            this.textBoxSCCMVersion.BorderStyle = System.Windows.Forms.BorderStyle.None;
            resources.ApplyResources (this.textBoxSCCMVersion, "textBoxSCCMVersion");
            this.textBoxSCCMVersion.Name = "textBoxSCCMVersion";
            this.textBoxSCCMVersion.ReadOnly = true;
            this.textBoxSCCMVersion.TabStop = false;
            // 
            // linkCopyright
            // 
            this.linkCopyright.ActiveLinkColor = System.Drawing.Color.Blue;
            resources.ApplyResources (this.linkCopyright, "linkCopyright");
            this.linkCopyright.LinkBehavior = System.Windows.Forms.LinkBehavior.HoverUnderline;
            this.linkCopyright.Name = "linkCopyright";
            this.linkCopyright.TabStop = true;
            this.linkCopyright.VisitedLinkColor = System.Drawing.Color.Blue;
            // 
            // linkSupport
            // 
            this.linkSupport.ActiveLinkColor = System.Drawing.Color.Blue;
            resources.ApplyResources (this.linkSupport, "linkSupport");
            this.linkSupport.LinkBehavior = System.Windows.Forms.LinkBehavior.HoverUnderline;
            this.linkSupport.Name = "linkSupport";
            this.linkSupport.TabStop = true;
            this.linkSupport.VisitedLinkColor = System.Drawing.Color.Blue;
            // 
            // About
            // 
            resources.ApplyResources (this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.Controls.Add (this.linkSupport);
            this.Controls.Add (this.linkCopyright);
            this.Controls.Add (this.textBoxSCCMVersion);
            this.Controls.Add (this.label1);
            this.Controls.Add (this.labelSupport);
            this.Controls.Add (this.richTextBoxCenterContent);
            this.Controls.Add (this.buttonOK);
            this.Controls.Add (this.textBoxReleaseDate);
            this.Controls.Add (this.labelReleased);
            this.Controls.Add (this.textBoxBuildVersion);
            this.Controls.Add (this.labelVersion);
            this.Controls.Add (this.textBoxFormHeader);
            this.Controls.Add (this.pictureBoxLogo);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "About";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxLogo)).
                EndInit ();
            this.ResumeLayout (false);
            this.PerformLayout ();
        }

        #endregion
    }
}
