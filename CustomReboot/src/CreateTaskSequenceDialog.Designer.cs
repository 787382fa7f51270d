namespace Microsoft.ConfigurationManagement.IntegrationDevelopmentKit.CustomReboot
{
    partial class CreateTaskSequenceDialog
    {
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
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CreateTaskSequenceDialog));
            this.grpOperatingSystem = new System.Windows.Forms.GroupBox();
            this.cmbSysprepPackage = new System.Windows.Forms.ComboBox();
            this.lblSysprepPackage = new System.Windows.Forms.Label();
            this.lblInstallationType = new System.Windows.Forms.Label();
            this.lblSelectThe = new System.Windows.Forms.Label();
            this.cmbOSPackage = new System.Windows.Forms.ComboBox();
            this.radScriptedInstall = new System.Windows.Forms.RadioButton();
            this.radWimImage = new System.Windows.Forms.RadioButton();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnCreate = new System.Windows.Forms.Button();
            this.grpNetworkAdmin = new System.Windows.Forms.GroupBox();
            this.rtbAdminAccountDesc = new System.Windows.Forms.RichTextBox();
            this.lblPassword = new System.Windows.Forms.Label();
            this.lblAccountName = new System.Windows.Forms.Label();
            this.txtPassword2 = new System.Windows.Forms.TextBox();
            this.txtPassword1 = new System.Windows.Forms.TextBox();
            this.txtUserName = new System.Windows.Forms.TextBox();
            this.grpServerHardware = new System.Windows.Forms.GroupBox();
            this.rtbSelectThe = new System.Windows.Forms.RichTextBox();
            this.clbServerConfigItems = new System.Windows.Forms.CheckedListBox();
            this.lblTaskSequence = new System.Windows.Forms.Label();
            this.txtTaskSequenceName = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.btnHelp = new System.Windows.Forms.Button();
            this.grpOperatingSystem.SuspendLayout();
            this.grpNetworkAdmin.SuspendLayout();
            this.grpServerHardware.SuspendLayout();
            this.SuspendLayout();
            // 
            // grpOperatingSystem
            // 
            resources.ApplyResources(this.grpOperatingSystem, "grpOperatingSystem");
            this.grpOperatingSystem.Controls.Add(this.cmbSysprepPackage);
            this.grpOperatingSystem.Controls.Add(this.lblSysprepPackage);
            this.grpOperatingSystem.Controls.Add(this.lblInstallationType);
            this.grpOperatingSystem.Controls.Add(this.lblSelectThe);
            this.grpOperatingSystem.Controls.Add(this.cmbOSPackage);
            this.grpOperatingSystem.Controls.Add(this.radScriptedInstall);
            this.grpOperatingSystem.Controls.Add(this.radWimImage);
            this.grpOperatingSystem.Name = "grpOperatingSystem";
            this.grpOperatingSystem.TabStop = false;
            // 
            // cmbSysprepPackage
            // 
            resources.ApplyResources(this.cmbSysprepPackage, "cmbSysprepPackage");
            this.cmbSysprepPackage.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbSysprepPackage.FormattingEnabled = true;
            this.cmbSysprepPackage.Name = "cmbSysprepPackage";
            this.cmbSysprepPackage.SelectedIndexChanged += new System.EventHandler(this.cmbSysprepPackage_SelectedIndexChanged);
            // 
            // lblSysprepPackage
            // 
            resources.ApplyResources(this.lblSysprepPackage, "lblSysprepPackage");
            this.lblSysprepPackage.Name = "lblSysprepPackage";
            // 
            // lblInstallationType
            // 
            resources.ApplyResources(this.lblInstallationType, "lblInstallationType");
            this.lblInstallationType.Name = "lblInstallationType";
            // 
            // lblSelectThe
            // 
            resources.ApplyResources(this.lblSelectThe, "lblSelectThe");
            this.lblSelectThe.Name = "lblSelectThe";
            // 
            // cmbOSPackage
            // 
            resources.ApplyResources(this.cmbOSPackage, "cmbOSPackage");
            this.cmbOSPackage.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbOSPackage.FormattingEnabled = true;
            this.cmbOSPackage.Name = "cmbOSPackage";
            this.cmbOSPackage.SelectedIndexChanged += new System.EventHandler(this.cmbOSPackage_SelectedIndexChanged);
            // 
            // radScriptedInstall
            // 
            resources.ApplyResources(this.radScriptedInstall, "radScriptedInstall");
            this.radScriptedInstall.Name = "radScriptedInstall";
            this.radScriptedInstall.TabStop = true;
            this.radScriptedInstall.UseVisualStyleBackColor = true;
            this.radScriptedInstall.CheckedChanged += new System.EventHandler(this.radScriptedInstall_CheckedChanged);
            // 
            // radWimImage
            // 
            resources.ApplyResources(this.radWimImage, "radWimImage");
            this.radWimImage.Name = "radWimImage";
            this.radWimImage.TabStop = true;
            this.radWimImage.UseVisualStyleBackColor = true;
            this.radWimImage.CheckedChanged += new System.EventHandler(this.radWimImage_CheckedChanged);
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnCreate
            // 
            resources.ApplyResources(this.btnCreate, "btnCreate");
            this.btnCreate.Name = "btnCreate";
            this.btnCreate.UseVisualStyleBackColor = true;
            this.btnCreate.Click += new System.EventHandler(this.btnCreate_Click);
            // 
            // grpNetworkAdmin
            // 
            resources.ApplyResources(this.grpNetworkAdmin, "grpNetworkAdmin");
            this.grpNetworkAdmin.Controls.Add(this.rtbAdminAccountDesc);
            this.grpNetworkAdmin.Controls.Add(this.lblPassword);
            this.grpNetworkAdmin.Controls.Add(this.lblAccountName);
            this.grpNetworkAdmin.Controls.Add(this.txtPassword2);
            this.grpNetworkAdmin.Controls.Add(this.txtPassword1);
            this.grpNetworkAdmin.Controls.Add(this.txtUserName);
            this.grpNetworkAdmin.Name = "grpNetworkAdmin";
            this.grpNetworkAdmin.TabStop = false;
            // 
            // rtbAdminAccountDesc
            // 
            this.rtbAdminAccountDesc.BackColor = System.Drawing.SystemColors.Control;
            this.rtbAdminAccountDesc.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.rtbAdminAccountDesc.Cursor = System.Windows.Forms.Cursors.Default;
            resources.ApplyResources(this.rtbAdminAccountDesc, "rtbAdminAccountDesc");
            this.rtbAdminAccountDesc.Name = "rtbAdminAccountDesc";
            this.rtbAdminAccountDesc.ReadOnly = true;
            this.rtbAdminAccountDesc.TabStop = false;
            // 
            // lblPassword
            // 
            resources.ApplyResources(this.lblPassword, "lblPassword");
            this.lblPassword.Name = "lblPassword";
            // 
            // lblAccountName
            // 
            resources.ApplyResources(this.lblAccountName, "lblAccountName");
            this.lblAccountName.Name = "lblAccountName";
            // 
            // txtPassword2
            // 
            resources.ApplyResources(this.txtPassword2, "txtPassword2");
            this.txtPassword2.Name = "txtPassword2";
            this.txtPassword2.TextChanged += new System.EventHandler(this.txtPassword2_TextChanged);
            this.txtPassword2.Leave += new System.EventHandler(this.txtPassword2_Leave);
            this.txtPassword2.Enter += new System.EventHandler(this.txtPassword2_Enter);
            // 
            // txtPassword1
            // 
            resources.ApplyResources(this.txtPassword1, "txtPassword1");
            this.txtPassword1.Name = "txtPassword1";
            this.txtPassword1.TextChanged += new System.EventHandler(this.txtPassword1_TextChanged);
            this.txtPassword1.Leave += new System.EventHandler(this.txtPassword1_Leave);
            this.txtPassword1.Enter += new System.EventHandler(this.txtPassword1_Enter);
            // 
            // txtUserName
            // 
            resources.ApplyResources(this.txtUserName, "txtUserName");
            this.txtUserName.Name = "txtUserName";
            this.txtUserName.TextChanged += new System.EventHandler(this.txtUserName_TextChanged);
            this.txtUserName.Leave += new System.EventHandler(this.txtUserName_Leave);
            this.txtUserName.Enter += new System.EventHandler(this.txtUserName_Enter);
            // 
            // grpServerHardware
            // 
            resources.ApplyResources(this.grpServerHardware, "grpServerHardware");
            this.grpServerHardware.Controls.Add(this.rtbSelectThe);
            this.grpServerHardware.Controls.Add(this.clbServerConfigItems);
            this.grpServerHardware.Name = "grpServerHardware";
            this.grpServerHardware.TabStop = false;
            // 
            // rtbSelectThe
            // 
            this.rtbSelectThe.BackColor = System.Drawing.SystemColors.Control;
            this.rtbSelectThe.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.rtbSelectThe.Cursor = System.Windows.Forms.Cursors.Default;
            resources.ApplyResources(this.rtbSelectThe, "rtbSelectThe");
            this.rtbSelectThe.Name = "rtbSelectThe";
            this.rtbSelectThe.ReadOnly = true;
            this.rtbSelectThe.TabStop = false;
            // 
            // clbServerConfigItems
            // 
            resources.ApplyResources(this.clbServerConfigItems, "clbServerConfigItems");
            this.clbServerConfigItems.CheckOnClick = true;
            this.clbServerConfigItems.FormattingEnabled = true;
            this.clbServerConfigItems.Name = "clbServerConfigItems";
            this.clbServerConfigItems.Leave += new System.EventHandler(this.clbServerConfigItems_Leave);
            // 
            // lblTaskSequence
            // 
            resources.ApplyResources(this.lblTaskSequence, "lblTaskSequence");
            this.lblTaskSequence.Name = "lblTaskSequence";
            // 
            // txtTaskSequenceName
            // 
            resources.ApplyResources(this.txtTaskSequenceName, "txtTaskSequenceName");
            this.txtTaskSequenceName.Name = "txtTaskSequenceName";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // btnHelp
            // 
            resources.ApplyResources(this.btnHelp, "btnHelp");
            this.btnHelp.Name = "btnHelp";
            this.btnHelp.UseVisualStyleBackColor = true;
            this.btnHelp.Click += new System.EventHandler(this.btnHelp_Click);
            // 
            // CreateTaskSequenceDialog
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.btnHelp);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.txtTaskSequenceName);
            this.Controls.Add(this.lblTaskSequence);
            this.Controls.Add(this.grpServerHardware);
            this.Controls.Add(this.grpNetworkAdmin);
            this.Controls.Add(this.btnCreate);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.grpOperatingSystem);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Sizable;
            this.Name = "CreateTaskSequenceDialog";
            this.ShowInTaskbar = true;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
            this.grpOperatingSystem.ResumeLayout(false);
            this.grpOperatingSystem.PerformLayout();
            this.grpNetworkAdmin.ResumeLayout(false);
            this.grpNetworkAdmin.PerformLayout();
            this.grpServerHardware.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.GroupBox grpOperatingSystem;
        private System.Windows.Forms.ComboBox cmbOSPackage;
        private System.Windows.Forms.RadioButton radScriptedInstall;
        private System.Windows.Forms.RadioButton radWimImage;
        private System.Windows.Forms.Label lblSelectThe;
        private System.Windows.Forms.Label lblInstallationType;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnCreate;
        private System.Windows.Forms.GroupBox grpNetworkAdmin;
        private System.Windows.Forms.GroupBox grpServerHardware;
        private System.Windows.Forms.RichTextBox rtbSelectThe;
        private System.Windows.Forms.Label lblAccountName;
        private System.Windows.Forms.TextBox txtPassword2;
        private System.Windows.Forms.TextBox txtPassword1;
        private System.Windows.Forms.TextBox txtUserName;
        private System.Windows.Forms.CheckedListBox clbServerConfigItems;
        private System.Windows.Forms.Label lblPassword;
        private System.Windows.Forms.Label lblTaskSequence;
        private System.Windows.Forms.TextBox txtTaskSequenceName;
        private System.Windows.Forms.RichTextBox rtbAdminAccountDesc;
        private System.Windows.Forms.ComboBox cmbSysprepPackage;
        private System.Windows.Forms.Label lblSysprepPackage;
        private System.Windows.Forms.ErrorProvider epUserAccount;
        private System.Windows.Forms.ErrorProvider epPassword1;
        private System.Windows.Forms.ErrorProvider epPassword2;
        private System.Windows.Forms.ErrorProvider epOsList;
        private System.Windows.Forms.ErrorProvider epSysprep;
        private System.Windows.Forms.ErrorProvider epConfigList;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button btnHelp;
    }
}
