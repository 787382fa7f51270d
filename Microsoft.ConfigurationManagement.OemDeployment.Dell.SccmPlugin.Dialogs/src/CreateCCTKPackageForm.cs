/*
 * Shows a dialog where the user picks a CCTK executable and the distribution points to manage,
 * then hands a built package to a results dialog. The constructor fills the read-only path box
 * from a per-user registry value, and the Load handler fills the distribution point list. OK
 * checks the path, builds and fills a package through CCTKPackageUtils, saves the path back to the
 * registry and asks before replacing a package of the same name. It then hides this form, shows
 * ResultsForm modally and closes once that dialog returns.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using System.Collections.Generic;
using Microsoft.ConfigurationManagement.ManagementProvider.WqlQueryEngine;

using Microsoft.ConfigurationManagement.OemDeployment.Dell.SccmPlugin.Utils;
using Microsoft.ConfigurationManagement.OemDeployment.Dell.SccmPlugin.Properties;

namespace Microsoft.ConfigurationManagement.OemDeployment.Dell.SccmPlugin.Dialogs
{
    /// <summary>
    /// Relies on the base dialog's ConnectionManager, which it passes to CCTKPackageUtils and, cast
    /// to WqlConnectionManager, to the results dialog.
    /// </summary>
    public class CreateCCTKPackageForm : DellSmsCustomDialog
    {
        /// <summary>
        /// Created on the first OK click that passes every check, and kept so that a later click
        /// reuses the same results window.
        /// </summary>
        private ResultsForm _ResultsForm;

        private IContainer components;
        private TableLayoutPanel tableLayoutPanelMaster;
        private PictureBox pictureBox;
        private Label labelDescription;
        private Label lblSelectCab;
        private FlowLayoutPanel flowLayoutPanel1;
        private Button buttonHelp;
        private Button buttonCancel;
        private Button buttonOK;
        private TextBox textBoxCCTKFile;
        private Button buttonBrowseCab;
        private TableLayoutPanel tableLayoutPanel1;
        private CheckedListBox checkedListDistributionPoints;
        private Label label1;

        public CreateCCTKPackageForm()
            : base()
        {
            // Runs before the registry read because the text box does not exist until this call. A
            // missing registry value leaves the box empty.
            InitializeComponent();

            //Loading previously used value
            textBoxCCTKFile.Text = Registry.GetValue<String>(RegSettingType.User, Resources.Registry_LastPath, string.Empty);
        } // end constructor

        /// <summary>
        /// Called from the Load handler, so the list is filled as the form is about to be shown
        /// rather than while it is being built.
        /// </summary>
        public void InitializeFormData()
        {
            this.populateCheckedListBoxWithDistributionPoints(this.checkedListDistributionPoints);
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            // Trimming makes a path of only spaces count as empty. The box is read-only, so its
            // text comes from Browse or from the saved registry value.
            string CCTKPath = this.textBoxCCTKFile.Text.Trim();
            string msg;

            if ((string.IsNullOrEmpty(CCTKPath)))
            {
                msg = "No File specified" + "\n" + "Please select a valid CCTK DUP file to proceed";

                MessageBox.Show(msg, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            else
            {
                CCTKPackageUtils packageUtils = new CCTKPackageUtils(this.ConnectionManager);
                // This object is used only for the validity check and is replaced by the result of
                // CreateCCTKPackage below.
                SoftwarePackage package = new SoftwarePackage(CCTKPath);

                // Validation happens before the file is extracted, PopulateInformation and the
                // registry save, so a rejected file is never unpacked or remembered as the last path.
                if (packageUtils.isInvalidSCE(package))
                {
                    msg = "Invalid SCE file selected" + "\n" + "To select another EXE please press OK";

                    MessageBox.Show(msg, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
                package = packageUtils.CreateCCTKPackage(CCTKPath);

                //Populating the rest of the fields in the object
                packageUtils.PopulateInformation(package, CCTKPath);

                // Save last path in the registry.
                Registry.SetValue(RegSettingType.User, Resources.Registry_LastPath, CCTKPath);
                // Stays false unless the user agrees to replace the package. Answering No returns
                // early and leaves this form open without saving anything further.
                bool DeleteExistingPackage = false;

                //Check to see if Package is already present
                if (packageUtils.IsPackagePresent(package.PackageName, packageUtils.GetCCTKPackages()))
                {
                    msg = "The CCTK Package is already present on SCCM." + "\n" + " Do you wish to delete the existing package and recreate it ?\n";
                    DialogResult recreateAnswer = MessageBox.Show(msg, "Warning", MessageBoxButtons.YesNo, MessageBoxIcon.Question);

                    if (recreateAnswer == DialogResult.Yes)
                    {
                        DeleteExistingPackage = true;
                    }
                    else
                    {
                        return;
                    }
                }

                // The selection is read while the form is still shown, and only checked entries
                // are passed on.
                List<string> SelectedDPs = this.GetSelectedDP(checkedListDistributionPoints);

                //Creating new ResultsForm
                if (this._ResultsForm == null)
                {
                    this._ResultsForm = new ResultsForm();
                }

                this._ResultsForm.InitializeFormData(package, DeleteExistingPackage, this, (WqlConnectionManager)this.ConnectionManager, SelectedDPs);
                // Hiding first leaves only the results window visible. ShowDialog blocks until it
                // closes, and this form then closes whatever that dialog returned.
                this.Hide();
                this._ResultsForm.ShowDialog(this);
                this.Close();
            }
        }


        private void buttonCancel_Click(object sender, EventArgs e)
        {
            // Setting DialogResult lets a caller of ShowDialog see that the wizard was cancelled.
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        private void buttonHelp_Click(object sender, EventArgs e)
        {
            MessageBox.Show(Resources.CCTK_Package_Import_Help, Resources.Help_Caption);
        }

        private void buttonBrowseCCTK_Click(object sender, EventArgs e)
        {
            OpenFileDialog openFileDialog = new OpenFileDialog();
            openFileDialog.Multiselect = false;

            // See if the dialog box has a filename already
            if (!string.IsNullOrEmpty(this.textBoxCCTKFile.Text))
            {
                // See if the text in the textbox is an existing file
                if (File.Exists(this.textBoxCCTKFile.Text))
                {
                    openFileDialog.FileName = textBoxCCTKFile.Text;
                }
                // See if the text in the textbox is a folder path
                else if (Directory.Exists(Path.GetDirectoryName(this.textBoxCCTKFile.Text)))
                {
                    openFileDialog.InitialDirectory = Path.GetDirectoryName(this.textBoxCCTKFile.Text);
                }
            }
            else
            {
                // Check if the registry key for CCTK SCE location is available
                string sceCabPath = Registry.GetValue<String>(RegSettingType.User, Resources.Registry_LastDir, null);

                // If last opened directory is available, read it
                if (sceCabPath != null && Directory.Exists(sceCabPath))
                {
                    openFileDialog.InitialDirectory = sceCabPath;
                }
            }

            openFileDialog.Filter = "CCTK Install|*.exe";

            if (openFileDialog.ShowDialog() == DialogResult.OK)
            {
                textBoxCCTKFile.Text = openFileDialog.FileName;
                // Only the folder is stored here. The full path is stored on OK, and only after it
                // passes validation.
                Registry.SetValue(RegSettingType.User, Resources.Registry_LastDir, Path.GetDirectoryName(openFileDialog.FileName));
            }

            // The dialog is not part of components, so it has to be disposed here.
            openFileDialog.Dispose();
        }

        private void CreateCCTKDialog_Load(object sender, EventArgs e)
        {
            InitializeFormData();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(CreateCCTKPackageForm));
            this.textBoxCCTKFile = new TextBox();
            this.buttonBrowseCab = new Button();
            this.tableLayoutPanelMaster = new TableLayoutPanel();
            this.pictureBox = new PictureBox();
            this.labelDescription = new Label();
            this.flowLayoutPanel1 = new FlowLayoutPanel();
            this.buttonHelp = new Button();
            this.buttonCancel = new Button();
            this.buttonOK = new Button();
            this.tableLayoutPanel1 = new TableLayoutPanel();
            this.lblSelectCab = new Label();
            this.checkedListDistributionPoints = new CheckedListBox();
            this.label1 = new Label();
            this.tableLayoutPanelMaster.SuspendLayout();
            ((ISupportInitialize)(this.pictureBox)).BeginInit();
            this.flowLayoutPanel1.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // textBoxCCTKFile
            // 
            this.textBoxCCTKFile.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            this.textBoxCCTKFile.BackColor = SystemColors.Window;
            this.textBoxCCTKFile.Location = new Point(3, 7);
            this.textBoxCCTKFile.Name = "textBoxCCTKFile";
            this.textBoxCCTKFile.ReadOnly = true;
            this.textBoxCCTKFile.Size = new Size(279, 21);
            this.textBoxCCTKFile.TabIndex = 5;
            this.textBoxCCTKFile.WordWrap = false;
            // 
            // buttonBrowseCab
            // 
            this.buttonBrowseCab.Anchor = AnchorStyles.Right;
            this.buttonBrowseCab.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.buttonBrowseCab.Font = new Font("Tahoma", 8.25F);
            this.buttonBrowseCab.ForeColor = Color.Black;
            this.buttonBrowseCab.Location = new Point(290, 6);
            this.buttonBrowseCab.Name = "buttonBrowseCab";
            this.buttonBrowseCab.Size = new Size(73, 23);
            this.buttonBrowseCab.TabIndex = 6;
            this.buttonBrowseCab.Text = "Browse...";
            this.buttonBrowseCab.UseVisualStyleBackColor = true;
            this.buttonBrowseCab.Click += new EventHandler(this.buttonBrowseCCTK_Click);
            // 
            // tableLayoutPanelMaster
            // 
            this.tableLayoutPanelMaster.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.tableLayoutPanelMaster.ColumnCount = 2;
            this.tableLayoutPanelMaster.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 119F));
            this.tableLayoutPanelMaster.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this.tableLayoutPanelMaster.Controls.Add(this.pictureBox, 0, 0);
            this.tableLayoutPanelMaster.Controls.Add(this.labelDescription, 0, 1);
            this.tableLayoutPanelMaster.Controls.Add(this.flowLayoutPanel1, 1, 4);
            this.tableLayoutPanelMaster.Controls.Add(this.tableLayoutPanel1, 1, 2);
            this.tableLayoutPanelMaster.Controls.Add(this.lblSelectCab, 0, 2);
            this.tableLayoutPanelMaster.Controls.Add(this.checkedListDistributionPoints, 1, 3);
            this.tableLayoutPanelMaster.Controls.Add(this.label1, 0, 3);
            this.tableLayoutPanelMaster.Dock = DockStyle.Fill;
            this.tableLayoutPanelMaster.Location = new Point(0, 0);
            this.tableLayoutPanelMaster.Margin = new Padding(0);
            this.tableLayoutPanelMaster.Name = "tableLayoutPanelMaster";
            this.tableLayoutPanelMaster.RowCount = 5;
            this.tableLayoutPanelMaster.RowStyles.Add(new RowStyle());
            this.tableLayoutPanelMaster.RowStyles.Add(new RowStyle(SizeType.Absolute, 26F));
            this.tableLayoutPanelMaster.RowStyles.Add(new RowStyle(SizeType.Absolute, 38F));
            this.tableLayoutPanelMaster.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            this.tableLayoutPanelMaster.RowStyles.Add(new RowStyle(SizeType.Absolute, 39F));
            this.tableLayoutPanelMaster.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
            this.tableLayoutPanelMaster.Size = new Size(501, 263);
            this.tableLayoutPanelMaster.TabIndex = 14;
            // 
            // pictureBox
            // 
            this.tableLayoutPanelMaster.SetColumnSpan(this.pictureBox, 2);
            this.pictureBox.Image = ((Image)(resources.GetObject("pictureBox.Image")));
            this.pictureBox.InitialImage = null;
            this.pictureBox.Location = new Point(0, 10);
            this.pictureBox.Margin = new Padding(0, 10, 0, 10);
            this.pictureBox.Name = "pictureBox";
            this.pictureBox.Size = new Size(501, 66);
            this.pictureBox.SizeMode = PictureBoxSizeMode.AutoSize;
            this.pictureBox.TabIndex = 12;
            this.pictureBox.TabStop = false;
            // 
            // labelDescription
            // 
            this.labelDescription.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.labelDescription.AutoSize = true;
            this.tableLayoutPanelMaster.SetColumnSpan(this.labelDescription, 2);
            this.labelDescription.Location = new Point(15, 117);
            this.labelDescription.Margin = new Padding(15, 5, 0, 0);
            this.labelDescription.Name = "labelDescription";
            this.labelDescription.Size = new Size(486, 13);
            this.labelDescription.TabIndex = 4;
            this.labelDescription.Text = "Please select a CCTK SCE to create the package";
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.flowLayoutPanel1.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.flowLayoutPanel1.Controls.Add(this.buttonHelp);
            this.flowLayoutPanel1.Controls.Add(this.buttonCancel);
            this.flowLayoutPanel1.Controls.Add(this.buttonOK);
            this.flowLayoutPanel1.FlowDirection = FlowDirection.RightToLeft;
            this.flowLayoutPanel1.Location = new Point(0, 253);
            this.flowLayoutPanel1.Margin = new Padding(0, 10, 0, 0);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.flowLayoutPanel1.Size = new Size(125, 10);
            this.flowLayoutPanel1.TabIndex = 15;
            // 
            // buttonHelp
            // 
            this.buttonHelp.Location = new Point(52, 0);
            this.buttonHelp.Margin = new Padding(10, 0, 0, 0);
            this.buttonHelp.Name = "buttonHelp";
            this.buttonHelp.Size = new Size(73, 23);
            this.buttonHelp.TabIndex = 7;
            this.buttonHelp.Text = "Help";
            this.buttonHelp.UseVisualStyleBackColor = true;
            this.buttonHelp.Click += new EventHandler(this.buttonHelp_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.DialogResult = DialogResult.Cancel;
            this.buttonCancel.Location = new Point(52, 23);
            this.buttonCancel.Margin = new Padding(10, 0, 0, 0);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new Size(73, 23);
            this.buttonCancel.TabIndex = 8;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new EventHandler(this.buttonCancel_Click);
            // 
            // buttonOK
            // 
            this.buttonOK.Location = new Point(52, 46);
            this.buttonOK.Margin = new Padding(10, 0, 0, 0);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new Size(73, 23);
            this.buttonOK.TabIndex = 9;
            this.buttonOK.Text = "OK";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new EventHandler(this.buttonOK_Click);
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.tableLayoutPanel1.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.tableLayoutPanel1.ColumnCount = 2;
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 80F));
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 79F));
            this.tableLayoutPanel1.Controls.Add(this.textBoxCCTKFile, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.buttonBrowseCab, 1, 0);
            this.tableLayoutPanel1.Location = new Point(125, 150);
            this.tableLayoutPanel1.Margin = new Padding(0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 1;
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            this.tableLayoutPanel1.Size = new Size(376, 35);
            this.tableLayoutPanel1.TabIndex = 17;
            // 
            // lblSelectCab
            // 
            this.lblSelectCab.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.lblSelectCab.AutoSize = true;
            this.lblSelectCab.Location = new Point(3, 153);
            this.lblSelectCab.Margin = new Padding(3);
            this.lblSelectCab.Name = "lblSelectCab";
            this.lblSelectCab.Size = new Size(119, 48);
            this.lblSelectCab.TabIndex = 7;
            this.lblSelectCab.Text = "Path to SCE file:";
            this.lblSelectCab.TextAlign = ContentAlignment.MiddleRight;
            // 
            // checkedListDistributionPoints
            // 
            this.checkedListDistributionPoints.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.checkedListDistributionPoints.CheckOnClick = true;
            this.checkedListDistributionPoints.Enabled = false;
            this.checkedListDistributionPoints.FormattingEnabled = true;
            this.checkedListDistributionPoints.Location = new Point(128, 207);
            this.checkedListDistributionPoints.Margin = new Padding(3, 3, 82, 3);
            this.checkedListDistributionPoints.Name = "checkedListDistributionPoints";
            this.checkedListDistributionPoints.Size = new Size(291, 20);
            this.checkedListDistributionPoints.TabIndex = 18;
            // 
            // label1
            // 
            this.label1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.label1.AutoSize = true;
            this.label1.Location = new Point(3, 204);
            this.label1.Name = "label1";
            this.label1.Size = new Size(119, 39);
            this.label1.TabIndex = 19;
            this.label1.Text = "Select the Distribution Points to Manage and Update:";
            this.label1.TextAlign = ContentAlignment.MiddleRight;
            // 
            // CreateCCTKPackageForm
            // 
            this.AcceptButton = this.buttonOK;
            this.AutoScaleDimensions = new SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new Size(501, 263);
            this.Controls.Add(this.tableLayoutPanelMaster);
            this.Font = new Font("Tahoma", 8.25F);
            this.FormBorderStyle = FormBorderStyle.Sizable;
            this.Icon = ((Icon)(resources.GetObject("$this.Icon")));
            this.MinimumSize = new Size(509, 282);
            this.Name = "CreateCCTKPackageForm";
            this.SizeGripStyle = SizeGripStyle.Auto;
            this.Text = "Dell CCTK Package Import Wizard";
            this.Title = "Dell CCTK Package Import Wizard";
            this.Load += new EventHandler(this.CreateCCTKDialog_Load);
            this.tableLayoutPanelMaster.ResumeLayout(false);
            this.tableLayoutPanelMaster.PerformLayout();
            ((ISupportInitialize)(this.pictureBox)).EndInit();
            this.flowLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
