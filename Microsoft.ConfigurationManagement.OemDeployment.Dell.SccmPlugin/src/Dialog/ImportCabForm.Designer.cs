namespace Microsoft.ConfigurationManagement.OemDeployment.Dell.SccmPlugin.Dialog
{
    partial class ImportCabForm
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label labelDescription;
        private System.Windows.Forms.TextBox textBoxCabFile;
        private System.Windows.Forms.Button buttonBrowseCab;
        private System.Windows.Forms.Label lblSelectCab;
        private System.Windows.Forms.Label labelSelectArchitecture;
        private System.Windows.Forms.CheckedListBox checkedListBoxArchitecture;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox textBoxPackageSource;
        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.PictureBox pictureBox;
        private System.Windows.Forms.TableLayoutPanel tableLayoutInputs;
        private System.Windows.Forms.TableLayoutPanel tableLayoutMain;
        private System.Windows.Forms.CheckBox checkBoxImportStorageDrivers;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel2;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        private System.Windows.Forms.Button buttonHelp;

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
            System.Windows.Forms.Button buttonOK;
            System.Windows.Forms.Button buttonDefault;
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ImportCabForm));
            this.labelDescription = new System.Windows.Forms.Label();
            this.textBoxCabFile = new System.Windows.Forms.TextBox();
            this.buttonBrowseCab = new System.Windows.Forms.Button();
            this.lblSelectCab = new System.Windows.Forms.Label();
            this.labelSelectArchitecture = new System.Windows.Forms.Label();
            this.checkedListBoxArchitecture = new System.Windows.Forms.CheckedListBox();
            this.label1 = new System.Windows.Forms.Label();
            this.textBoxPackageSource = new System.Windows.Forms.TextBox();
            this.button1 = new System.Windows.Forms.Button();
            this.pictureBox = new System.Windows.Forms.PictureBox();
            this.tableLayoutInputs = new System.Windows.Forms.TableLayoutPanel();
            this.checkBoxImportStorageDrivers = new System.Windows.Forms.CheckBox();
            this.tableLayoutMain = new System.Windows.Forms.TableLayoutPanel();
            this.flowLayoutPanel2 = new System.Windows.Forms.FlowLayoutPanel();
            this.buttonHelp = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            buttonOK = new System.Windows.Forms.Button();
            buttonDefault = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox)).BeginInit();
            this.tableLayoutInputs.SuspendLayout();
            this.tableLayoutMain.SuspendLayout();
            this.flowLayoutPanel2.SuspendLayout();
            this.flowLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // buttonOK
            // 
            buttonOK.Location = new System.Drawing.Point(118, 0);
            buttonOK.Margin = new System.Windows.Forms.Padding(10, 0, 0, 0);
            buttonOK.Name = "buttonOK";
            buttonOK.Size = new System.Drawing.Size(73, 23);
            buttonOK.TabIndex = 7;
            buttonOK.Text = "OK";
            buttonOK.UseVisualStyleBackColor = true;
            buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // buttonDefault
            // 
            buttonDefault.Location = new System.Drawing.Point(0, 0);
            buttonDefault.Margin = new System.Windows.Forms.Padding(0, 0, 10, 0);
            buttonDefault.Name = "buttonDefault";
            buttonDefault.Size = new System.Drawing.Size(88, 23);
            buttonDefault.TabIndex = 8;
            buttonDefault.Text = "Default Path";
            buttonDefault.UseVisualStyleBackColor = true;
            buttonDefault.Click += new System.EventHandler(this.buttonDefault_Click);
            // 
            // labelDescription
            // 
            this.labelDescription.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.labelDescription.AutoSize = true;
            this.tableLayoutMain.SetColumnSpan(this.labelDescription, 2);
            this.labelDescription.Location = new System.Drawing.Point(15, 91);
            this.labelDescription.Margin = new System.Windows.Forms.Padding(15, 5, 0, 0);
            this.labelDescription.Name = "labelDescription";
            this.labelDescription.Size = new System.Drawing.Size(481, 13);
            this.labelDescription.TabIndex = 4;
            this.labelDescription.Text = "Please specify the cab file and driver package source location.";
            // 
            // textBoxCabFile
            // 
            this.textBoxCabFile.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.textBoxCabFile.BackColor = System.Drawing.SystemColors.Window;
            this.tableLayoutInputs.SetColumnSpan(this.textBoxCabFile, 2);
            this.textBoxCabFile.Location = new System.Drawing.Point(0, 24);
            this.textBoxCabFile.Margin = new System.Windows.Forms.Padding(0);
            this.textBoxCabFile.Name = "textBoxCabFile";
            this.textBoxCabFile.ReadOnly = true;
            this.textBoxCabFile.Size = new System.Drawing.Size(378, 21);
            this.textBoxCabFile.TabIndex = 1;
            this.textBoxCabFile.WordWrap = false;
            this.textBoxCabFile.TextChanged += new System.EventHandler(this.textBoxCabFile_TextChanged);
            // 
            // buttonBrowseCab
            // 
            this.buttonBrowseCab.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonBrowseCab.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.buttonBrowseCab.ForeColor = System.Drawing.Color.Black;
            this.buttonBrowseCab.Location = new System.Drawing.Point(383, 23);
            this.buttonBrowseCab.Margin = new System.Windows.Forms.Padding(5, 0, 0, 0);
            this.buttonBrowseCab.Name = "buttonBrowseCab";
            this.buttonBrowseCab.Size = new System.Drawing.Size(83, 23);
            this.buttonBrowseCab.TabIndex = 2;
            this.buttonBrowseCab.Text = "Browse...";
            this.buttonBrowseCab.UseVisualStyleBackColor = true;
            this.buttonBrowseCab.Click += new System.EventHandler(this.buttonBrowseCab_Click);
            // 
            // lblSelectCab
            // 
            this.lblSelectCab.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lblSelectCab.AutoSize = true;
            this.tableLayoutInputs.SetColumnSpan(this.lblSelectCab, 2);
            this.lblSelectCab.Location = new System.Drawing.Point(0, 3);
            this.lblSelectCab.Margin = new System.Windows.Forms.Padding(0);
            this.lblSelectCab.Name = "lblSelectCab";
            this.lblSelectCab.Size = new System.Drawing.Size(175, 13);
            this.lblSelectCab.TabIndex = 7;
            this.lblSelectCab.Text = "Path to System/OS drivers cab file:";
            // 
            // labelSelectArchitecture
            // 
            this.labelSelectArchitecture.AutoSize = true;
            this.labelSelectArchitecture.Enabled = false;
            this.labelSelectArchitecture.Location = new System.Drawing.Point(0, 85);
            this.labelSelectArchitecture.Margin = new System.Windows.Forms.Padding(0, 5, 0, 0);
            this.labelSelectArchitecture.Name = "labelSelectArchitecture";
            this.labelSelectArchitecture.Size = new System.Drawing.Size(98, 13);
            this.labelSelectArchitecture.TabIndex = 8;
            this.labelSelectArchitecture.Text = "Select Architecure:";
            // 
            // checkedListBoxArchitecture
            // 
            this.checkedListBoxArchitecture.CheckOnClick = true;
            this.checkedListBoxArchitecture.Enabled = false;
            this.checkedListBoxArchitecture.FormattingEnabled = true;
            this.checkedListBoxArchitecture.Location = new System.Drawing.Point(120, 80);
            this.checkedListBoxArchitecture.Margin = new System.Windows.Forms.Padding(0, 0, 150, 10);
            this.checkedListBoxArchitecture.Name = "checkedListBoxArchitecture";
            this.checkedListBoxArchitecture.Size = new System.Drawing.Size(100, 52);
            this.checkedListBoxArchitecture.TabIndex = 4;
            // 
            // label1
            // 
            this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.label1.AutoSize = true;
            this.tableLayoutInputs.SetColumnSpan(this.label1, 3);
            this.label1.Location = new System.Drawing.Point(0, 152);
            this.label1.Margin = new System.Windows.Forms.Padding(0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(466, 13);
            this.label1.TabIndex = 12;
            this.label1.Text = "Network path (UNC) of the destination directory for the driver package source:";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // textBoxPackageSource
            // 
            this.textBoxPackageSource.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.textBoxPackageSource.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
            this.textBoxPackageSource.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.FileSystemDirectories;
            this.textBoxPackageSource.BackColor = System.Drawing.SystemColors.Window;
            this.tableLayoutInputs.SetColumnSpan(this.textBoxPackageSource, 2);
            this.textBoxPackageSource.Location = new System.Drawing.Point(0, 173);
            this.textBoxPackageSource.Margin = new System.Windows.Forms.Padding(0);
            this.textBoxPackageSource.Name = "textBoxPackageSource";
            this.textBoxPackageSource.Size = new System.Drawing.Size(378, 21);
            this.textBoxPackageSource.TabIndex = 5;
            this.textBoxPackageSource.WordWrap = false;
            // 
            // button1
            // 
            this.button1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.button1.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.button1.ForeColor = System.Drawing.Color.Black;
            this.button1.Location = new System.Drawing.Point(383, 172);
            this.button1.Margin = new System.Windows.Forms.Padding(5, 0, 0, 0);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(83, 23);
            this.button1.TabIndex = 6;
            this.button1.Text = "Browse...";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // pictureBox
            // 
            this.tableLayoutMain.SetColumnSpan(this.pictureBox, 2);
            this.pictureBox.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox.Image")));
            this.pictureBox.InitialImage = null;
            this.pictureBox.Location = new System.Drawing.Point(0, 10);
            this.pictureBox.Margin = new System.Windows.Forms.Padding(0, 10, 0, 10);
            this.pictureBox.Name = "pictureBox";
            this.pictureBox.Size = new System.Drawing.Size(496, 66);
            this.pictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pictureBox.TabIndex = 11;
            this.pictureBox.TabStop = false;
            // 
            // tableLayoutInputs
            // 
            this.tableLayoutInputs.ColumnCount = 3;
            this.tableLayoutMain.SetColumnSpan(this.tableLayoutInputs, 2);
            this.tableLayoutInputs.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 120F));
            this.tableLayoutInputs.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutInputs.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 88F));
            this.tableLayoutInputs.Controls.Add(this.lblSelectCab, 0, 0);
            this.tableLayoutInputs.Controls.Add(this.textBoxCabFile, 0, 1);
            this.tableLayoutInputs.Controls.Add(this.buttonBrowseCab, 2, 1);
            this.tableLayoutInputs.Controls.Add(this.checkBoxImportStorageDrivers, 0, 2);
            this.tableLayoutInputs.Controls.Add(this.labelSelectArchitecture, 0, 3);
            this.tableLayoutInputs.Controls.Add(this.checkedListBoxArchitecture, 1, 3);
            this.tableLayoutInputs.Controls.Add(this.label1, 0, 4);
            this.tableLayoutInputs.Controls.Add(this.textBoxPackageSource, 0, 5);
            this.tableLayoutInputs.Controls.Add(this.button1, 2, 5);
            this.tableLayoutInputs.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutInputs.Location = new System.Drawing.Point(15, 116);
            this.tableLayoutInputs.Margin = new System.Windows.Forms.Padding(15, 0, 15, 0);
            this.tableLayoutInputs.Name = "tableLayoutInputs";
            this.tableLayoutInputs.RowCount = 6;
            this.tableLayoutInputs.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutInputs.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
            this.tableLayoutInputs.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
            this.tableLayoutInputs.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutInputs.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutInputs.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
            this.tableLayoutInputs.Size = new System.Drawing.Size(466, 199);
            this.tableLayoutInputs.TabIndex = 15;
            // 
            // checkBoxImportStorageDrivers
            // 
            this.checkBoxImportStorageDrivers.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.checkBoxImportStorageDrivers.AutoSize = true;
            this.tableLayoutInputs.SetColumnSpan(this.checkBoxImportStorageDrivers, 2);
            this.checkBoxImportStorageDrivers.Enabled = false;
            this.checkBoxImportStorageDrivers.Location = new System.Drawing.Point(0, 56);
            this.checkBoxImportStorageDrivers.Margin = new System.Windows.Forms.Padding(0);
            this.checkBoxImportStorageDrivers.Name = "checkBoxImportStorageDrivers";
            this.checkBoxImportStorageDrivers.Size = new System.Drawing.Size(378, 17);
            this.checkBoxImportStorageDrivers.TabIndex = 3;
            this.checkBoxImportStorageDrivers.Text = "Create storage driver packages (applies to WinXP only)";
            this.checkBoxImportStorageDrivers.UseVisualStyleBackColor = true;
            // 
            // tableLayoutMain
            // 
            this.tableLayoutMain.ColumnCount = 2;
            this.tableLayoutMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.tableLayoutMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 75F));
            this.tableLayoutMain.Controls.Add(this.tableLayoutInputs, 0, 2);
            this.tableLayoutMain.Controls.Add(this.pictureBox, 0, 0);
            this.tableLayoutMain.Controls.Add(this.labelDescription, 0, 1);
            this.tableLayoutMain.Controls.Add(this.flowLayoutPanel2, 1, 3);
            this.tableLayoutMain.Controls.Add(this.flowLayoutPanel1, 0, 3);
            this.tableLayoutMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutMain.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutMain.Margin = new System.Windows.Forms.Padding(0);
            this.tableLayoutMain.Name = "tableLayoutMain";
            this.tableLayoutMain.RowCount = 4;
            this.tableLayoutMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
            this.tableLayoutMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 50F));
            this.tableLayoutMain.Size = new System.Drawing.Size(496, 365);
            this.tableLayoutMain.TabIndex = 18;
            // 
            // flowLayoutPanel2
            // 
            this.flowLayoutPanel2.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.flowLayoutPanel2.Controls.Add(this.buttonHelp);
            this.flowLayoutPanel2.Controls.Add(this.buttonCancel);
            this.flowLayoutPanel2.Controls.Add(buttonOK);
            this.flowLayoutPanel2.FlowDirection = System.Windows.Forms.FlowDirection.RightToLeft;
            this.flowLayoutPanel2.Location = new System.Drawing.Point(124, 330);
            this.flowLayoutPanel2.Margin = new System.Windows.Forms.Padding(0, 15, 15, 0);
            this.flowLayoutPanel2.Name = "flowLayoutPanel2";
            this.flowLayoutPanel2.Size = new System.Drawing.Size(357, 35);
            this.flowLayoutPanel2.TabIndex = 17;
            // 
            // buttonHelp
            // 
            this.buttonHelp.Location = new System.Drawing.Point(284, 0);
            this.buttonHelp.Margin = new System.Windows.Forms.Padding(10, 0, 0, 0);
            this.buttonHelp.Name = "buttonHelp";
            this.buttonHelp.Size = new System.Drawing.Size(73, 23);
            this.buttonHelp.TabIndex = 9;
            this.buttonHelp.Text = "Help";
            this.buttonHelp.UseVisualStyleBackColor = true;
            this.buttonHelp.Click += new System.EventHandler(this.buttonHelp_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(201, 0);
            this.buttonCancel.Margin = new System.Windows.Forms.Padding(10, 0, 0, 0);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(73, 23);
            this.buttonCancel.TabIndex = 8;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.flowLayoutPanel1.Controls.Add(buttonDefault);
            this.flowLayoutPanel1.Location = new System.Drawing.Point(15, 330);
            this.flowLayoutPanel1.Margin = new System.Windows.Forms.Padding(15, 15, 0, 0);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.flowLayoutPanel1.Size = new System.Drawing.Size(109, 35);
            this.flowLayoutPanel1.TabIndex = 16;
            // 
            // ImportCabForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(496, 365);
            this.Controls.Add(this.tableLayoutMain);
            this.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Sizable;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.KeyPreview = true;
            this.MinimumSize = new System.Drawing.Size(504, 392);
            this.Name = "ImportCabForm";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Auto;
            this.Text = "Dell Client Driver Import Wizard";
            this.Load += new System.EventHandler(this.ImportCabForm_Load);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox)).EndInit();
            this.tableLayoutInputs.ResumeLayout(false);
            this.tableLayoutInputs.PerformLayout();
            this.tableLayoutMain.ResumeLayout(false);
            this.tableLayoutMain.PerformLayout();
            this.flowLayoutPanel2.ResumeLayout(false);
            this.flowLayoutPanel1.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
