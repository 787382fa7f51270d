using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using Microsoft.ConfigurationManagement.ManagementProvider.WqlQueryEngine;

using Microsoft.ConfigurationManagement.OemDeployment.Dell.SccmPlugin.Utils;

namespace Microsoft.ConfigurationManagement.OemDeployment.Dell.SccmPlugin.Dialogs
{
    /// <summary>
    /// Runs the CCTK package import (CCTKPackageUtils.Work) in the background once shown, showing
    /// its progress and, when it ends, the details sections it reported. The form can be closed
    /// only after the import has ended.
    /// </summary>
    public class ResultsForm : Form
    {
        private SoftwarePackage _Package;
        private bool _DeleteExistingPackage;
        private WqlConnectionManager _Connection;
        private List<string> _DistributionPoints;
        private List<DetailsSection> _Details = new List<DetailsSection>();
        private int _LastPercentCompleted;

        private TableLayoutPanel tableLayoutPanelMaster;
        private Label labelStatus;
        private Label labelStatusDetail;
        private ProgressBar progressBar;
        private Label labelDetails;
        private TextBox textBoxDetails;
        private Button buttonClose;
        private BackgroundWorker backgroundWorker;

        public ResultsForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Takes what the import needs; the import starts when the form is shown.
        /// </summary>
        public void InitializeFormData(SoftwarePackage package, bool deleteExistingPackage, Form owner, WqlConnectionManager connection, List<string> distributionPoints)
        {
            Log.Debug("DIALOG.RIF1: Entering");
            this._Package = package;
            this._DeleteExistingPackage = deleteExistingPackage;
            this._Connection = connection;
            this._DistributionPoints = distributionPoints;
            this._Details.Clear();
            this._LastPercentCompleted = 0;
            this.Text = owner.Text;
            this.Icon = owner.Icon;
            this.labelStatus.Text = "Importing " + package.PackageName + "...";
            this.labelStatusDetail.Text = string.Empty;
            this.textBoxDetails.Text = string.Empty;
            this.progressBar.Value = 0;
            this.buttonClose.Enabled = false;
        }

        private void ResultsForm_Shown(object sender, EventArgs e)
        {
            this.backgroundWorker.RunWorkerAsync();
        }

        private void backgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            CCTKPackageUtils packageUtils = new CCTKPackageUtils(this._Connection);
            packageUtils.Work(this._Package, this._DeleteExistingPackage, this._DistributionPoints, (BackgroundWorker)sender);
        }

        private void backgroundWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            ProgressInformation progress = e.UserState as ProgressInformation;
            this._LastPercentCompleted = e.ProgressPercentage;
            this.progressBar.Value = Math.Max(0, Math.Min(100, e.ProgressPercentage));
            if (progress == null)
            {
                return;
            }
            this.labelStatus.Text = progress.Status;
            this.labelStatusDetail.Text = progress.StatusDetail;
            // The sections are shown when the import ends, as they may still be filled after
            // they are reported.
            if (progress.DetailsSectionList != null)
            {
                this._Details.AddRange(progress.DetailsSectionList);
            }
            if (!string.IsNullOrEmpty(progress.DetailsSectionString))
            {
                DetailsSection section = new DetailsSection();
                section.SectionContent = progress.DetailsSectionString;
                this._Details.Add(section);
            }
        }

        private void backgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Work logs its errors and ends without its last report, so an import that stops
            // short of 100 percent has failed.
            if (e.Error != null || this._LastPercentCompleted < 100)
            {
                this.labelStatus.Text = "The CCTK package import did not complete.";
                this.labelStatusDetail.Text = e.Error != null ? e.Error.Message : "See DCIP.log for more information";
            }
            StringBuilder details = new StringBuilder();
            foreach (DetailsSection section in this._Details)
            {
                if (!string.IsNullOrEmpty(section.SectionTitle))
                {
                    details.AppendLine(section.SectionTitle);
                }
                details.AppendLine((section.SectionContent ?? string.Empty).Trim('\n').Replace("\n", Environment.NewLine));
                details.AppendLine();
            }
            this.textBoxDetails.Text = details.ToString();
            this.buttonClose.Enabled = true;
        }

        private void ResultsForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            e.Cancel = this.backgroundWorker.IsBusy;
        }

        private void buttonClose_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        private void InitializeComponent()
        {
            this.tableLayoutPanelMaster = new TableLayoutPanel();
            this.labelStatus = new Label();
            this.labelStatusDetail = new Label();
            this.progressBar = new ProgressBar();
            this.labelDetails = new Label();
            this.textBoxDetails = new TextBox();
            this.buttonClose = new Button();
            this.backgroundWorker = new BackgroundWorker();
            this.tableLayoutPanelMaster.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanelMaster
            // 
            this.tableLayoutPanelMaster.ColumnCount = 1;
            this.tableLayoutPanelMaster.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this.tableLayoutPanelMaster.Controls.Add(this.labelStatus, 0, 0);
            this.tableLayoutPanelMaster.Controls.Add(this.labelStatusDetail, 0, 1);
            this.tableLayoutPanelMaster.Controls.Add(this.progressBar, 0, 2);
            this.tableLayoutPanelMaster.Controls.Add(this.labelDetails, 0, 3);
            this.tableLayoutPanelMaster.Controls.Add(this.textBoxDetails, 0, 4);
            this.tableLayoutPanelMaster.Controls.Add(this.buttonClose, 0, 5);
            this.tableLayoutPanelMaster.Dock = DockStyle.Fill;
            this.tableLayoutPanelMaster.Name = "tableLayoutPanelMaster";
            this.tableLayoutPanelMaster.Padding = new Padding(12);
            this.tableLayoutPanelMaster.RowCount = 6;
            this.tableLayoutPanelMaster.RowStyles.Add(new RowStyle(SizeType.Absolute, 24F));
            this.tableLayoutPanelMaster.RowStyles.Add(new RowStyle(SizeType.Absolute, 24F));
            this.tableLayoutPanelMaster.RowStyles.Add(new RowStyle(SizeType.Absolute, 32F));
            this.tableLayoutPanelMaster.RowStyles.Add(new RowStyle(SizeType.Absolute, 24F));
            this.tableLayoutPanelMaster.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            this.tableLayoutPanelMaster.RowStyles.Add(new RowStyle(SizeType.Absolute, 36F));
            this.tableLayoutPanelMaster.TabIndex = 0;
            // 
            // labelStatus
            // 
            this.labelStatus.Dock = DockStyle.Fill;
            this.labelStatus.Font = new Font("Tahoma", 8.25F, FontStyle.Bold);
            this.labelStatus.Name = "labelStatus";
            this.labelStatus.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // labelStatusDetail
            // 
            this.labelStatusDetail.Dock = DockStyle.Fill;
            this.labelStatusDetail.Name = "labelStatusDetail";
            this.labelStatusDetail.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // progressBar
            // 
            this.progressBar.Dock = DockStyle.Fill;
            this.progressBar.Margin = new Padding(3, 6, 3, 6);
            this.progressBar.Name = "progressBar";
            // 
            // labelDetails
            // 
            this.labelDetails.Dock = DockStyle.Fill;
            this.labelDetails.Name = "labelDetails";
            this.labelDetails.Text = "Details:";
            this.labelDetails.TextAlign = ContentAlignment.BottomLeft;
            // 
            // textBoxDetails
            // 
            this.textBoxDetails.BackColor = SystemColors.Window;
            this.textBoxDetails.Dock = DockStyle.Fill;
            this.textBoxDetails.Multiline = true;
            this.textBoxDetails.Name = "textBoxDetails";
            this.textBoxDetails.ReadOnly = true;
            this.textBoxDetails.ScrollBars = ScrollBars.Both;
            this.textBoxDetails.WordWrap = false;
            // 
            // buttonClose
            // 
            this.buttonClose.Anchor = AnchorStyles.Right;
            this.buttonClose.Enabled = false;
            this.buttonClose.Name = "buttonClose";
            this.buttonClose.Size = new Size(73, 23);
            this.buttonClose.Text = "Close";
            this.buttonClose.UseVisualStyleBackColor = true;
            this.buttonClose.Click += new EventHandler(this.buttonClose_Click);
            // 
            // backgroundWorker
            // 
            this.backgroundWorker.WorkerReportsProgress = true;
            this.backgroundWorker.DoWork += new DoWorkEventHandler(this.backgroundWorker_DoWork);
            this.backgroundWorker.ProgressChanged += new ProgressChangedEventHandler(this.backgroundWorker_ProgressChanged);
            this.backgroundWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(this.backgroundWorker_RunWorkerCompleted);
            // 
            // ResultsForm
            // 
            this.AcceptButton = this.buttonClose;
            this.ClientSize = new Size(501, 340);
            this.Controls.Add(this.tableLayoutPanelMaster);
            this.Font = new Font("Tahoma", 8.25F);
            this.MinimumSize = new Size(400, 300);
            this.Name = "ResultsForm";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.FormClosing += new FormClosingEventHandler(this.ResultsForm_FormClosing);
            this.Shown += new EventHandler(this.ResultsForm_Shown);
            this.tableLayoutPanelMaster.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
