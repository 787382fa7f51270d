/*
 * Runs a dialog that collects the inputs for importing a driver cab file and then hands them to
 * ImportCabResultsForm. On Load, InitializeFormData resets the cab path and fills the package
 * source and the distribution point list. Choosing a cab through the browse button sets the
 * read-only cab text box, whose TextChanged handler reads the cab, stores its details in
 * _SelectedCabInformation and replaces the architecture list. The OK handler reads that stored cab
 * information together with the checked architectures, the distribution points and the UNC package
 * source. After validating them and confirming that existing packages may be deleted, it hides
 * this dialog, shows the results dialog modally and then closes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Microsoft.ConfigurationManagement.ManagementProvider.WqlQueryEngine;
using Microsoft.ConfigurationManagement.OemDeployment.Dell.SccmPlugin.Properties;
using Microsoft.ConfigurationManagement.OemDeployment.Dell.SccmPlugin.Utils;

namespace Microsoft.ConfigurationManagement.OemDeployment.Dell.SccmPlugin.Dialogs
{
    public class ImportCabForm : DellSmsCustomDialog
    {
        private IContainer components;
        private Label labelDescription;
        private TextBox textBoxCabFile;
        private Button buttonBrowseCab;
        private Label lblSelectCab;
        private Label labelSelectArchitecture;
        private CheckedListBox checkedListBoxArchitecture;
        private Label label1;
        private TextBox textBoxPackageSource;
        private Button button1;
        private PictureBox pictureBox;
        private TableLayoutPanel tableLayoutInputs;
        private TableLayoutPanel tableLayoutMain;
        private FlowLayoutPanel flowLayoutPanel2;
        private Button buttonCancel;
        private FlowLayoutPanel flowLayoutPanel1;
        private Button buttonHelp;
        private Button buttonOK;
        private Button buttonDefault;
        private CheckedListBox checkedListDistributionPoints;
        private Label selectDPLabel;

        /// <summary>
        /// Created on the first OK click that passes input validation, then reused on later clicks.
        /// </summary>
        private ImportCabResultsForm _ImportCabResultsForm;
        /// <summary>
        /// Set each time a cab passes the system-cab check, before its architectures are listed.
        /// The OK handler writes ExtractedPath into it and passes it on.
        /// </summary>
        private CabInformation _SelectedCabInformation;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Starts the architecture label and list disabled, and makes the cab text box read-only so
        /// its text changes only through code. Sets buttonCancel as CancelButton, so Escape has the
        /// same effect as clicking it. In the inputs grid, row 3, which holds the distribution
        /// point list, is the only row that takes a percentage of the height.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ImportCabForm));
            this.buttonOK = new Button();
            this.buttonDefault = new Button();
            this.labelDescription = new Label();
            this.textBoxCabFile = new TextBox();
            this.buttonBrowseCab = new Button();
            this.lblSelectCab = new Label();
            this.labelSelectArchitecture = new Label();
            this.checkedListBoxArchitecture = new CheckedListBox();
            this.label1 = new Label();
            this.textBoxPackageSource = new TextBox();
            this.button1 = new Button();
            this.pictureBox = new PictureBox();
            this.tableLayoutInputs = new TableLayoutPanel();
            this.checkedListDistributionPoints = new CheckedListBox();
            this.selectDPLabel = new Label();
            this.tableLayoutMain = new TableLayoutPanel();
            this.flowLayoutPanel2 = new FlowLayoutPanel();
            this.buttonHelp = new Button();
            this.buttonCancel = new Button();
            this.flowLayoutPanel1 = new FlowLayoutPanel();
            ((ISupportInitialize)(this.pictureBox)).BeginInit();
            this.tableLayoutInputs.SuspendLayout();
            this.tableLayoutMain.SuspendLayout();
            this.flowLayoutPanel2.SuspendLayout();
            this.flowLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // buttonOK
            // 
            this.buttonOK.Location = new Point(118, 0);
            this.buttonOK.Margin = new Padding(10, 0, 0, 0);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new Size(73, 23);
            this.buttonOK.TabIndex = 7;
            this.buttonOK.Text = "OK";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new EventHandler(this.buttonOK_Click);
            // 
            // buttonDefault
            // 
            this.buttonDefault.Location = new Point(0, 0);
            this.buttonDefault.Margin = new Padding(0, 0, 10, 0);
            this.buttonDefault.Name = "buttonDefault";
            this.buttonDefault.Size = new Size(88, 23);
            this.buttonDefault.TabIndex = 8;
            this.buttonDefault.Text = "Default Path";
            this.buttonDefault.UseVisualStyleBackColor = true;
            this.buttonDefault.Click += new EventHandler(this.buttonDefault_Click);
            // 
            // labelDescription
            // 
            this.labelDescription.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.labelDescription.AutoSize = true;
            this.tableLayoutMain.SetColumnSpan(this.labelDescription, 2);
            this.labelDescription.Location = new Point(15, 91);
            this.labelDescription.Margin = new Padding(15, 5, 0, 0);
            this.labelDescription.Name = "labelDescription";
            this.labelDescription.Size = new Size(481, 15);
            this.labelDescription.TabIndex = 4;
            this.labelDescription.Text = "Please specify the cab file and driver package source location.";
            // 
            // textBoxCabFile
            // 
            this.textBoxCabFile.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            this.textBoxCabFile.BackColor = SystemColors.Window;
            this.tableLayoutInputs.SetColumnSpan(this.textBoxCabFile, 2);
            this.textBoxCabFile.Location = new Point(0, 23);
            this.textBoxCabFile.Margin = new Padding(0);
            this.textBoxCabFile.Name = "textBoxCabFile";
            this.textBoxCabFile.ReadOnly = true;
            this.textBoxCabFile.Size = new Size(378, 23);
            this.textBoxCabFile.TabIndex = 1;
            this.textBoxCabFile.WordWrap = false;
            this.textBoxCabFile.TextChanged += new EventHandler(this.textBoxCabFile_TextChanged);
            // 
            // buttonBrowseCab
            // 
            this.buttonBrowseCab.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            this.buttonBrowseCab.Font = new Font("Tahoma", 8.25F);
            this.buttonBrowseCab.ForeColor = Color.Black;
            this.buttonBrowseCab.Location = new Point(383, 23);
            this.buttonBrowseCab.Margin = new Padding(5, 0, 0, 0);
            this.buttonBrowseCab.Name = "buttonBrowseCab";
            this.buttonBrowseCab.Size = new Size(83, 23);
            this.buttonBrowseCab.TabIndex = 2;
            this.buttonBrowseCab.Text = "Browse...";
            this.buttonBrowseCab.UseVisualStyleBackColor = true;
            this.buttonBrowseCab.Click += new EventHandler(this.buttonBrowseCab_Click);
            // 
            // lblSelectCab
            // 
            this.lblSelectCab.Anchor = AnchorStyles.Left;
            this.lblSelectCab.AutoSize = true;
            this.tableLayoutInputs.SetColumnSpan(this.lblSelectCab, 2);
            this.lblSelectCab.Location = new Point(0, 2);
            this.lblSelectCab.Margin = new Padding(0);
            this.lblSelectCab.Name = "lblSelectCab";
            this.lblSelectCab.Size = new Size(188, 15);
            this.lblSelectCab.TabIndex = 7;
            this.lblSelectCab.Text = "Path to System/OS drivers cab file:";
            // 
            // labelSelectArchitecture
            // 
            this.labelSelectArchitecture.AutoSize = true;
            this.labelSelectArchitecture.Enabled = false;
            this.labelSelectArchitecture.Location = new Point(0, 55);
            this.labelSelectArchitecture.Margin = new Padding(0, 5, 0, 0);
            this.labelSelectArchitecture.Name = "labelSelectArchitecture";
            this.labelSelectArchitecture.Size = new Size(105, 15);
            this.labelSelectArchitecture.TabIndex = 8;
            this.labelSelectArchitecture.Text = "Select Architecture:";
            this.labelSelectArchitecture.TextAlign = ContentAlignment.MiddleRight;
            // 
            // checkedListBoxArchitecture
            // 
            this.checkedListBoxArchitecture.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.checkedListBoxArchitecture.CheckOnClick = true;
            this.checkedListBoxArchitecture.Enabled = false;
            this.checkedListBoxArchitecture.FormattingEnabled = true;
            this.checkedListBoxArchitecture.Location = new Point(123, 53);
            this.checkedListBoxArchitecture.Name = "checkedListBoxArchitecture";
            this.checkedListBoxArchitecture.Size = new Size(252, 40);
            this.checkedListBoxArchitecture.TabIndex = 4;
            // 
            // label1
            // 
            this.label1.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            this.label1.AutoSize = true;
            this.tableLayoutInputs.SetColumnSpan(this.label1, 3);
            this.label1.Location = new Point(0, 151);
            this.label1.Margin = new Padding(0);
            this.label1.Name = "label1";
            this.label1.Size = new Size(466, 15);
            this.label1.TabIndex = 12;
            this.label1.Text = "Network path (UNC) of the destination directory for the driver package source:";
            this.label1.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // textBoxPackageSource
            // 
            this.textBoxPackageSource.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            this.textBoxPackageSource.AutoCompleteMode = AutoCompleteMode.SuggestAppend;
            this.textBoxPackageSource.AutoCompleteSource = AutoCompleteSource.FileSystemDirectories;
            this.textBoxPackageSource.BackColor = SystemColors.Window;
            this.tableLayoutInputs.SetColumnSpan(this.textBoxPackageSource, 2);
            this.textBoxPackageSource.Location = new Point(0, 172);
            this.textBoxPackageSource.Margin = new Padding(0);
            this.textBoxPackageSource.Name = "textBoxPackageSource";
            this.textBoxPackageSource.Size = new Size(378, 23);
            this.textBoxPackageSource.TabIndex = 5;
            this.textBoxPackageSource.WordWrap = false;
            // 
            // button1
            // 
            this.button1.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            this.button1.Font = new Font("Tahoma", 8.25F);
            this.button1.ForeColor = Color.Black;
            this.button1.Location = new Point(383, 172);
            this.button1.Margin = new Padding(5, 0, 0, 0);
            this.button1.Name = "button1";
            this.button1.Size = new Size(83, 23);
            this.button1.TabIndex = 6;
            this.button1.Text = "Browse...";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new EventHandler(this.button1_Click);
            // 
            // pictureBox
            // 
            this.tableLayoutMain.SetColumnSpan(this.pictureBox, 2);
            this.pictureBox.Image = Resources.dell_instHdr_clientDrvrPck_noBG;
            this.pictureBox.InitialImage = null;
            this.pictureBox.Location = new Point(0, 10);
            this.pictureBox.Margin = new Padding(0, 10, 0, 10);
            this.pictureBox.Name = "pictureBox";
            this.pictureBox.Size = new Size(496, 66);
            this.pictureBox.SizeMode = PictureBoxSizeMode.AutoSize;
            this.pictureBox.TabIndex = 11;
            this.pictureBox.TabStop = false;
            // 
            // tableLayoutInputs
            // 
            this.tableLayoutInputs.ColumnCount = 3;
            this.tableLayoutMain.SetColumnSpan(this.tableLayoutInputs, 2);
            this.tableLayoutInputs.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 120F));
            this.tableLayoutInputs.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this.tableLayoutInputs.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 88F));
            this.tableLayoutInputs.Controls.Add(this.lblSelectCab, 0, 0);
            this.tableLayoutInputs.Controls.Add(this.textBoxCabFile, 0, 1);
            this.tableLayoutInputs.Controls.Add(this.buttonBrowseCab, 2, 1);
            this.tableLayoutInputs.Controls.Add(this.label1, 0, 4);
            this.tableLayoutInputs.Controls.Add(this.textBoxPackageSource, 0, 5);
            this.tableLayoutInputs.Controls.Add(this.button1, 2, 5);
            this.tableLayoutInputs.Controls.Add(this.checkedListBoxArchitecture, 1, 2);
            this.tableLayoutInputs.Controls.Add(this.labelSelectArchitecture, 0, 2);
            this.tableLayoutInputs.Controls.Add(this.checkedListDistributionPoints, 1, 3);
            this.tableLayoutInputs.Controls.Add(this.selectDPLabel, 0, 3);
            this.tableLayoutInputs.Dock = DockStyle.Fill;
            this.tableLayoutInputs.Location = new Point(15, 116);
            this.tableLayoutInputs.Margin = new Padding(15, 0, 15, 0);
            this.tableLayoutInputs.Name = "tableLayoutInputs";
            this.tableLayoutInputs.RowCount = 6;
            this.tableLayoutInputs.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
            this.tableLayoutInputs.RowStyles.Add(new RowStyle(SizeType.Absolute, 30F));
            this.tableLayoutInputs.RowStyles.Add(new RowStyle(SizeType.Absolute, 53F));
            this.tableLayoutInputs.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            this.tableLayoutInputs.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
            this.tableLayoutInputs.RowStyles.Add(new RowStyle(SizeType.Absolute, 30F));
            this.tableLayoutInputs.Size = new Size(466, 199);
            this.tableLayoutInputs.TabIndex = 15;
            // 
            // checkedListDistributionPoints
            // 
            this.checkedListDistributionPoints.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.checkedListDistributionPoints.CheckOnClick = true;
            this.checkedListDistributionPoints.FormattingEnabled = true;
            this.checkedListDistributionPoints.Location = new Point(123, 106);
            this.checkedListDistributionPoints.Name = "checkedListDistributionPoints";
            this.checkedListDistributionPoints.Size = new Size(252, 40);
            this.checkedListDistributionPoints.TabIndex = 13;
            // 
            // selectDPLabel
            // 
            this.selectDPLabel.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.selectDPLabel.AutoSize = true;
            this.selectDPLabel.Location = new Point(3, 103);
            this.selectDPLabel.Name = "selectDPLabel";
            this.selectDPLabel.Size = new Size(114, 46);
            this.selectDPLabel.TabIndex = 14;
            this.selectDPLabel.Text = "Select the Distribution Points to Manage and Update";
            this.selectDPLabel.TextAlign = ContentAlignment.MiddleRight;
            // 
            // tableLayoutMain
            // 
            this.tableLayoutMain.ColumnCount = 2;
            this.tableLayoutMain.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 25F));
            this.tableLayoutMain.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 75F));
            this.tableLayoutMain.Controls.Add(this.tableLayoutInputs, 0, 2);
            this.tableLayoutMain.Controls.Add(this.pictureBox, 0, 0);
            this.tableLayoutMain.Controls.Add(this.labelDescription, 0, 1);
            this.tableLayoutMain.Controls.Add(this.flowLayoutPanel2, 1, 3);
            this.tableLayoutMain.Controls.Add(this.flowLayoutPanel1, 0, 3);
            this.tableLayoutMain.Dock = DockStyle.Fill;
            this.tableLayoutMain.Location = new Point(0, 0);
            this.tableLayoutMain.Margin = new Padding(0);
            this.tableLayoutMain.Name = "tableLayoutMain";
            this.tableLayoutMain.RowCount = 4;
            this.tableLayoutMain.RowStyles.Add(new RowStyle());
            this.tableLayoutMain.RowStyles.Add(new RowStyle(SizeType.Absolute, 30F));
            this.tableLayoutMain.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            this.tableLayoutMain.RowStyles.Add(new RowStyle(SizeType.Absolute, 50F));
            this.tableLayoutMain.Size = new Size(496, 365);
            this.tableLayoutMain.TabIndex = 18;
            // 
            // flowLayoutPanel2
            // 
            this.flowLayoutPanel2.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.flowLayoutPanel2.Controls.Add(this.buttonHelp);
            this.flowLayoutPanel2.Controls.Add(this.buttonCancel);
            this.flowLayoutPanel2.Controls.Add(this.buttonOK);
            this.flowLayoutPanel2.FlowDirection = FlowDirection.RightToLeft;
            this.flowLayoutPanel2.Location = new Point(124, 330);
            this.flowLayoutPanel2.Margin = new Padding(0, 15, 15, 0);
            this.flowLayoutPanel2.Name = "flowLayoutPanel2";
            this.flowLayoutPanel2.Size = new Size(357, 35);
            this.flowLayoutPanel2.TabIndex = 17;
            // 
            // buttonHelp
            // 
            this.buttonHelp.Location = new Point(284, 0);
            this.buttonHelp.Margin = new Padding(10, 0, 0, 0);
            this.buttonHelp.Name = "buttonHelp";
            this.buttonHelp.Size = new Size(73, 23);
            this.buttonHelp.TabIndex = 9;
            this.buttonHelp.Text = "Help";
            this.buttonHelp.UseVisualStyleBackColor = true;
            this.buttonHelp.Click += new EventHandler(this.buttonHelp_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.DialogResult = DialogResult.Cancel;
            this.buttonCancel.Location = new Point(201, 0);
            this.buttonCancel.Margin = new Padding(10, 0, 0, 0);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new Size(73, 23);
            this.buttonCancel.TabIndex = 8;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new EventHandler(this.buttonCancel_Click);
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.flowLayoutPanel1.Controls.Add(this.buttonDefault);
            this.flowLayoutPanel1.Location = new Point(15, 330);
            this.flowLayoutPanel1.Margin = new Padding(15, 15, 0, 0);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.flowLayoutPanel1.Size = new Size(109, 35);
            this.flowLayoutPanel1.TabIndex = 16;
            // 
            // ImportCabForm
            // 
            this.AutoScaleDimensions = new SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new Size(496, 365);
            this.Controls.Add(this.tableLayoutMain);
            this.Font = new Font("Segoe UI", 9F);
            this.FormBorderStyle = FormBorderStyle.Sizable;
            this.Icon = ((Icon)(resources.GetObject("$this.Icon")));
            this.KeyPreview = true;
            this.MinimumSize = new Size(504, 392);
            this.Name = "ImportCabForm";
            this.SizeGripStyle = SizeGripStyle.Auto;
            this.Text = "Dell Client Driver Import Wizard";
            this.Title = "Dell Client Driver Import Wizard";
            this.Load += new EventHandler(this.ImportCabForm_Load);
            ((ISupportInitialize)(this.pictureBox)).EndInit();
            this.tableLayoutInputs.ResumeLayout(false);
            this.tableLayoutInputs.PerformLayout();
            this.tableLayoutMain.ResumeLayout(false);
            this.tableLayoutMain.PerformLayout();
            this.flowLayoutPanel2.ResumeLayout(false);
            this.flowLayoutPanel1.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Only builds the controls. The data is filled in later by ImportCabForm_Load.
        /// </summary>
        public ImportCabForm()
        {
            Log.Debug("DIALOG.ICF1: Entering");
            InitializeComponent();
        }

        /// <summary>
        /// Checks the fields in order and shows only the first failure. An empty or whitespace-only
        /// cab path wins over an empty architecture selection. The package source is checked later,
        /// in buttonOK_Click.
        /// </summary>
        private bool IsUserInputValid()
        {
            Log.Debug("DIALOG.IUV1:  Entering");
            string validationMessage = string.Empty;
            CheckedListBox.CheckedItemCollection checkedItems = checkedListBoxArchitecture.CheckedItems;

            if (string.IsNullOrEmpty(textBoxCabFile.Text.Trim()))
            {
                validationMessage = "Driver Cab file must be selected.";
            }
            else if (checkedItems.Count < 1)
            {
                validationMessage = "At least one Architecture must be selected";
            }

            if (!(string.IsNullOrEmpty(validationMessage)))
            {
                MessageBox.Show(validationMessage, "Information", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Returns false when the cab is not a system cab or when anything throws. The caller then
        /// clears the cab path.
        /// </summary>
        private bool populateCheckedListBoxWithArchitectures()
        {
            Log.Debug("DIALOG.PCB1: ImportCabForm.populateCheckedListBoxWithArchitectures: Entering");
            try
            {
                CabUtils cabUtils = new CabUtils((WqlConnectionManager)ConnectionManager);
                bool isSystemCab = cabUtils.IsSystemCAB(textBoxCabFile.Text);
                if (!(isSystemCab))
                {
                    MessageBox.Show(@"Cannot Import a WINPE CAB", @"Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }

                // Assigned before the list is filled. If a later step throws, the field still
                // holds this cab even though the list is then disabled.
                _SelectedCabInformation = cabUtils.GetCabInformation(textBoxCabFile.Text);
                List<string> architecturesList = cabUtils.GetSupportedArchitectures(_SelectedCabInformation);
                labelSelectArchitecture.Enabled = true;
                checkedListBoxArchitecture.Enabled = true;
                checkedListBoxArchitecture.Items.Clear();
                // Each supported architecture is added already checked, so by default every
                // architecture is selected.
                foreach (string architecture in architecturesList)
                {
                    checkedListBoxArchitecture.Items.Add(architecture, true);
                }
                
            }
            catch (Exception ex)
            {
                Log.Debug(ex);
                MessageBox.Show(@"Error retrieving supported Architectures from Cab file", @"Error",
                                MessageBoxButtons.OK, MessageBoxIcon.Error);
                // Disabling the list keeps the user from checking architectures when no valid cab
                // is loaded.
                labelSelectArchitecture.Enabled = false;
                checkedListBoxArchitecture.Enabled = false;
                return false;
            }

            return true;
        }

        /// <summary>
        /// Setting DialogResult before Close lets a caller of ShowDialog see Cancel.
        /// </summary>
        private void cancelAction()
        {
            Log.Debug("DIALOG.CLA1: : Entering");
            DialogResult = DialogResult.Cancel;
            Close();
        }
        
        /// <summary>
        /// Validates the inputs, checks the package source, saves it, and computes the extraction
        /// folder. Then it collects the driver packages, confirms that existing ones may be
        /// recreated, and shows the results dialog. Every early return leaves this dialog open so
        /// the user can correct the input.
        /// </summary>
        private void buttonOK_Click(object sender, EventArgs e)
        {
            Log.Debug("DIALOG.BCL1: : Entering");
            try
            {
                if (!IsUserInputValid())
                    return;

                string cabFile = textBoxCabFile.Text;
                List<string> selectedArchitectures = new List<string>();

                // Copies the checked items into a plain list that is passed on to CabUtils and the
                // results form.
                foreach (string checkedArchitecture in checkedListBoxArchitecture.CheckedItems)
                {
                    selectedArchitectures.Add(checkedArchitecture);
                }
 
                if (_ImportCabResultsForm == null)
                    _ImportCabResultsForm = new ImportCabResultsForm();
 
                {
                    WqlConnectionManager connection = (WqlConnectionManager)ConnectionManager;
                    CabUtils cabUtils = new CabUtils(connection);
 	 
                    // Ensure package source to be networkpath
                    if (!(textBoxPackageSource.Text.StartsWith(@"\\")) || !(Directory.Exists(textBoxPackageSource.Text)))
                    {
                        MessageBox.Show("Verify that \n 1. The package source is a network path \n 2. The path exists", "Error",
                                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
                    }

                    // Saved only after the path has been validated, so InitializeFormData offers
                    // it the next time.
                    Registry.SetValue(RegSettingType.CurrentUser, Resources.Registry_LastPackageSource,
                                                      textBoxPackageSource.Text);
                    // The cab's file name without its extension becomes a subfolder of the source.
                    // For example, source "\\srv\pkgs" and cab "C:\cabs\model.cab" give
                    // "\\srv\pkgs\model".
                    _SelectedCabInformation.ExtractedPath = Path.Combine(textBoxPackageSource.Text,
                                                                         Path.GetFileNameWithoutExtension(cabFile));
 
                    // Get Driver Packages before prompting the user to confirm re-creation
                    // of driver packages
                    List<DriverPackage> driverPackageList = null;
 
                    driverPackageList = cabUtils.GetDriverPackages(_SelectedCabInformation,
                                                                   selectedArchitectures, true);
 
                    // Check for existing driver packages and ask the user's confirmation to delete
                    // them before importing again
                    if (!(_RecreateExistingDriverPackages(cabUtils, driverPackageList)))
                        return;
 
                    List<string> distributionPoints = GetSelectedDP(checkedListDistributionPoints); 
                    _ImportCabResultsForm.InitializeFormData(this, _SelectedCabInformation, driverPackageList,
                                                             selectedArchitectures, connection, distributionPoints);

                    // This dialog is hidden while the results dialog runs modally with this form
                    // as its owner. It is closed when that dialog returns, whatever result it
                    // gives.
                    Hide();
                    _ImportCabResultsForm.ShowDialog(this);
                    Close();
				}
            }
            catch (Exception ex)
            {
                Log.Debug(ex);
                MessageBox.Show(@"Error importing the driver cab: " + ex.Message, @"Error",
                                MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

        }

        // We cannot create two driver packages with the same name
        private bool _RecreateExistingDriverPackages(CabUtils cabUtils, List<DriverPackage> driverPackageList)
        {
            Log.Debug("DIALOG.REP1: Entering");
            List<DriverPackage> appList = cabUtils.GetDriverPackagesToRecreate(driverPackageList);
            string msg = string.Empty;
            string strPkgNames = string.Empty;
            if (appList.Count > 0)
            {
                foreach (DriverPackage app in appList)
                {
                    // Each name is preceded by a line break, so the names appear one per line
                    // under the heading. For packages A and B, the text reads
                    // "...re-created:\nA\nB\n\nDo you want to continue?".
                    strPkgNames = strPkgNames + Environment.NewLine + app.Name;
                }

                msg = @"If you continue the following Driver Packages will be deleted and re-created:"+strPkgNames+Environment.NewLine+Environment.NewLine+@"Do you want to continue?";

                DialogResult res = MessageBox.Show(msg, @"Warning", MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
                if (res != DialogResult.Yes)
                    return false;

                // Continue on to delete the driver packages
                try
                {
                    // The packages are deleted here, before the import starts. If this throws, the
                    // error message lists every candidate name, not only the ones that failed.
                    cabUtils.DeleteDriverPackages(appList);
                }
                catch (Exception ex)
                {
                    Log.Debug(ex);
                    msg = "Couldn't delete one or more of the following Driver Packages: " + strPkgNames;
                    MessageBox.Show(msg, @"Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }
            }

            return true;
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            Log.Debug("DIALOG.BCC1: Entering");
            cancelAction();
        }

        private void buttonHelp_Click(object sender, EventArgs e)
        {
            Log.Debug("DIALOG.BHC1: Entering");
            MessageBox.Show(Resources.Driver_Package_Import_Help, Resources.Help_Caption);
        }

        /// <summary>
        /// Picks the starting location in this order: the current cab file if it exists, otherwise
        /// its folder if that exists. When no path has been entered, it starts in the last browsed
        /// folder stored in the registry.
        /// </summary>
        private void buttonBrowseCab_Click(object sender, EventArgs e)
        {
            Log.Debug("DIALOG.BBC1: Entering");
            try
            {
                OpenFileDialog openFileDlg = new OpenFileDialog();
                openFileDlg.Multiselect = false;
                if (!(String.IsNullOrEmpty(textBoxCabFile.Text)))
                {
                    if (File.Exists(textBoxCabFile.Text))
                        openFileDlg.FileName = textBoxCabFile.Text;
                    else if (Directory.Exists(Path.GetDirectoryName(textBoxCabFile.Text)))
                        openFileDlg.InitialDirectory = Path.GetDirectoryName(textBoxCabFile.Text);
                }
                else
                {
                    string lastDir = Registry.GetValue<string>(RegSettingType.CurrentUser, Resources.Registry_LastDir, null);
                    if ((lastDir != null) && (Directory.Exists(lastDir)))
                        openFileDlg.InitialDirectory = lastDir;
                }

                openFileDlg.Filter = "Cab Files (*.cab)|*.CAB";
                if (openFileDlg.ShowDialog() == DialogResult.OK)
                {
                    // Setting the text fires textBoxCabFile_TextChanged, which loads the
                    // architectures or clears the path again. The folder is saved as LastDir in
                    // either case.
                    textBoxCabFile.Text = openFileDlg.FileName;
                    Registry.SetValue(RegSettingType.CurrentUser, Resources.Registry_LastDir,
                                      System.IO.Path.GetDirectoryName(openFileDlg.FileName));
                }
                openFileDlg.Dispose();
            }
            catch (Exception ex)
            {
                Log.Debug(ex);
            }
        }
        
        /// <summary>
        /// Resets the form for a new import. It puts placeholder x86 and x64 entries, unchecked, in
        /// the still-disabled architecture list. The package source comes from the registry and
        /// otherwise falls back to the site's default share.
        /// </summary>
        public void InitializeFormData()
        {
            Log.Debug("DIALOG.IFD1 Entering:");
            // Clearing the text fires TextChanged, but the handler ignores empty text.
            textBoxCabFile.Text = string.Empty;
            checkedListBoxArchitecture.Items.Clear();
            checkedListBoxArchitecture.Items.Add(@"x86", false);
            checkedListBoxArchitecture.Items.Add(@"x64", false);

            // Get the default driver package source from the registry
            string driverPackageSource = Registry.GetValue(RegSettingType.CurrentUser, Resources.Registry_LastPackageSource, string.Empty);
            if (String.IsNullOrEmpty(driverPackageSource))
            {
                // Default to the standard dellplugin file share path
                string siteServer = ConnectionManager.NamedValueDictionary["ServerName"] as string;
                string siteCode = ConnectionManager.NamedValueDictionary["ConnectedSiteCode"] as string;
                if (!(String.IsNullOrEmpty(siteCode)) && !(String.IsNullOrEmpty(siteServer)))
                {
                    // For example, server "srv01" and site code "ABC" give "\\srv01\SMS_ABC\"
                    // followed by the plugin share name. If either value is missing, the source
                    // stays empty.
                    driverPackageSource = String.Format(@"\\{0}\SMS_{1}\{2}", siteServer, siteCode, Resources.SharePath_PluginDefault);
                }    
            }
            textBoxPackageSource.Text = driverPackageSource;
            populateCheckedListBoxWithDistributionPoints(checkedListDistributionPoints);
        }

        /// <summary>
        /// When the cab fails to load, the text is cleared. That change calls this handler again,
        /// which then stops at the empty check, so there is no loop.
        /// </summary>
        private void textBoxCabFile_TextChanged(object sender, EventArgs e)
        {
            Log.Debug("DIALOG.TCT1: Entering");
            if (!(String.IsNullOrEmpty(textBoxCabFile.Text)))
            {
                if (!(populateCheckedListBoxWithArchitectures()))
                    textBoxCabFile.Text = string.Empty;
            }
        }

        /// <summary>
        /// Browses for the package source folder. It shares the LastDir registry value with the cab
        /// browse button, so each dialog starts where the other last ended.
        /// </summary>
        private void button1_Click(object sender, EventArgs e)
        {
            Log.Debug("DIALOG.BCB1: Entering");
            FolderBrowserDialog dlg = new FolderBrowserDialog();

            // Set to current package source if it exists
            if (!(String.IsNullOrEmpty(textBoxPackageSource.Text)))
            {
                if (Directory.Exists(textBoxPackageSource.Text))
                    dlg.SelectedPath = textBoxPackageSource.Text;
            }
            else
            {
                string lastDir = Registry.GetValue<string>(RegSettingType.CurrentUser, Resources.Registry_LastDir, null);
                if ((lastDir != null) && (Directory.Exists(lastDir)))
                    dlg.SelectedPath = lastDir;
            }

            DialogResult res = dlg.ShowDialog();
            if (res == DialogResult.OK)
            {
                textBoxPackageSource.Text = dlg.SelectedPath;
                Registry.SetValue(RegSettingType.CurrentUser, Resources.Registry_LastDir,
                                  dlg.SelectedPath);
            }
            dlg.Dispose();
        }

        private void ImportCabForm_Load(object sender, EventArgs e)
        {
            Log.Debug("DIALOG.ICF1: Entering");
            InitializeFormData();
        }

        /// <summary>
        /// Builds the same default share path as InitializeFormData but ignores the saved registry
        /// value. It leaves the text unchanged when the server name or the site code is missing.
        /// </summary>
        private void buttonDefault_Click(object sender, EventArgs e)
        {
            Log.Debug("DIALOG.BDC1: Entering");
            string siteServer = ConnectionManager.NamedValueDictionary["ServerName"] as string;
            string siteCode = ConnectionManager.NamedValueDictionary["ConnectedSiteCode"] as string;
            if (!(String.IsNullOrEmpty(siteCode)) && !(String.IsNullOrEmpty(siteServer)))
            {
                textBoxPackageSource.Text = String.Format(@"\\{0}\SMS_{1}\{2}", siteServer, siteCode, Resources.SharePath_PluginDefault);
            }    
        }
    }
}
