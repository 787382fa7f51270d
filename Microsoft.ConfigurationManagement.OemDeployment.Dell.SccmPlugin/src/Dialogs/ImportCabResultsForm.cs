using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using Microsoft.ConfigurationManagement.IntegrationDevelopmentKit;
using Microsoft.ConfigurationManagement.ManagementProvider;
using Microsoft.ConfigurationManagement.ManagementProvider.WqlQueryEngine;
using Microsoft.ConfigurationManagement.OemDeployment.Dell.SccmPlugin.Utils;

namespace Microsoft.ConfigurationManagement.OemDeployment.Dell.SccmPlugin.Dialogs
{
    /// <summary>
    /// Imports the driver packages of a cab once shown: extracts the cab, copies each package's
    /// drivers (its OSName\Architecture folder) to its source path, creates the SMS_DriverPackage
    /// and distributes it to the chosen distribution points, showing the progress and then what
    /// was created. The form can be closed only after the import has ended.
    /// </summary>
    public class ImportCabResultsForm : Form
    {
        private CabInformation _CabInformation;
        private List<DriverPackage> _DriverPackages;
        private List<string> _Architectures;
        private WqlConnectionManager _Connection;
        private List<string> _DistributionPoints;

        private TableLayoutPanel tableLayoutMain;
        private Label labelStatus;
        private Label labelStatusDetail;
        private ProgressBar progressBar;
        private TextBox textBoxDetails;
        private Button buttonClose;
        private BackgroundWorker backgroundWorker;

        public ImportCabResultsForm()
        {
            Log.Debug("DIALOG.IRF1: Entering");
            InitializeComponent();
        }

        /// <summary>
        /// Takes the cab (its ExtractedPath is the package source folder), the driver packages to
        /// create and where to distribute them; the import starts when the form is shown.
        /// </summary>
        public void InitializeFormData(Form owner, CabInformation cabInformation, List<DriverPackage> driverPackages,
                                       List<string> architectures, WqlConnectionManager connection, List<string> distributionPoints)
        {
            Log.Debug("DIALOG.IRF2: Entering");
            _CabInformation = cabInformation;
            _DriverPackages = driverPackages;
            _Architectures = architectures;
            _Connection = connection;
            _DistributionPoints = distributionPoints;
            Text = owner.Text;
            Icon = owner.Icon;
            labelStatus.Text = "Importing " + System.IO.Path.GetFileName(cabInformation.FileName) + "...";
            labelStatusDetail.Text = string.Empty;
            textBoxDetails.Text = string.Empty;
            progressBar.Value = 0;
            buttonClose.Enabled = false;
        }

        private void ImportCabResultsForm_Shown(object sender, EventArgs e)
        {
            backgroundWorker.RunWorkerAsync();
        }

        private void backgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            Log.Debug("DIALOG.IRW1: Entering");
            BackgroundWorker worker = (BackgroundWorker)sender;
            CabUtils cabUtils = new CabUtils(_Connection);
            StringBuilder details = new StringBuilder();
            details.AppendLine("Cab: " + _CabInformation.FileName + " (" + _CabInformation.Platform + ", version " + _CabInformation.Version + ")");
            details.AppendLine("Architectures: " + string.Join(", ", _Architectures.ToArray()));
            details.AppendLine();

            string tempDirectory = cabUtils.CreateTempDirectory();
            try
            {
                cabUtils.ExtractAllFromCab(_CabInformation.FileName, tempDirectory, 30, worker, "Extracting files from the cab...");

                int progress = 30;
                int step = 60 / Math.Max(1, _DriverPackages.Count);
                foreach (DriverPackage driverPackage in _DriverPackages)
                {
                    worker.ReportProgress(progress, new ProgressInformation("Creating driver package " + driverPackage.Name, driverPackage.PkgSourcePath, progress));
                    cabUtils.CopyRelevantDriversToPackageFolder(driverPackage, driverPackage.PkgSourcePath, tempDirectory);

                    IResultObject package = _Connection.CreateInstance("SMS_DriverPackage");
                    package["Name"].StringValue = driverPackage.Name;
                    package["Description"].StringValue = driverPackage.Description;
                    package["Version"].StringValue = driverPackage.Version;
                    package["Manufacturer"].StringValue = SoftwarePackage.Manufacturer;
                    package["PkgSourcePath"].StringValue = driverPackage.PkgSourcePath;
                    package.Put();
                    string packageID = package["PackageID"].StringValue;
                    Log.Debug("DIALOG.IRW2: Created driver package " + packageID + " " + driverPackage.Name);

                    details.AppendLine("Created driver package: " + driverPackage.Name + " (" + packageID + ")");
                    details.AppendLine("\tPackage Source: " + driverPackage.PkgSourcePath);
                    if (driverPackage.DriverInfFiles != null)
                    {
                        foreach (XmlNode infFile in driverPackage.DriverInfFiles)
                        {
                            details.AppendLine("\tDriver: " + IntegrationKitUtilities.GetXmlAttribute(infFile, "SrcPath"));
                        }
                    }

                    if (_DistributionPoints.Count > 0)
                    {
                        worker.ReportProgress(progress + step / 2, new ProgressInformation("Distributing driver package " + driverPackage.Name, string.Empty, progress + step / 2));
                        DistributionPoint distributionPoint = new DistributionPoint(_Connection);
                        foreach (KeyValuePair<string, bool> assigned in distributionPoint.AssignPackageToDistributionPoints(packageID, _DistributionPoints))
                        {
                            details.AppendLine("\tDistribution Point: " + assigned.Key + (assigned.Value ? string.Empty : " (failed)"));
                        }
                        if (IntegrationKitUtilities.UpdateTheDP(_Connection, packageID, IntegrationKitUtilities.PackageType.AnyPackage) == null)
                        {
                            details.AppendLine("\tUpdating the content on the distribution points failed");
                        }
                    }
                    details.AppendLine();
                    progress += step;
                }
            }
            finally
            {
                cabUtils.RecursiveDeleteDirectory(tempDirectory);
            }

            worker.ReportProgress(100, new ProgressInformation("Driver packages successfully imported.", "See Details for more information", details.ToString(), 100));
        }

        private void backgroundWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            ProgressInformation progress = (ProgressInformation)e.UserState;
            progressBar.Value = Math.Max(0, Math.Min(100, e.ProgressPercentage));
            labelStatus.Text = progress.Status;
            labelStatusDetail.Text = progress.StatusDetail;
            if (progress.DetailsSectionString != null)
            {
                textBoxDetails.Text = progress.DetailsSectionString;
            }
        }

        private void backgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (e.Error != null)
            {
                Log.Debug(e.Error);
                labelStatus.Text = "The driver import did not complete.";
                labelStatusDetail.Text = e.Error.Message;
            }
            buttonClose.Enabled = true;
        }

        private void ImportCabResultsForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            e.Cancel = backgroundWorker.IsBusy;
        }

        private void buttonClose_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.OK;
            Close();
        }

        private void InitializeComponent()
        {
            this.tableLayoutMain = new TableLayoutPanel();
            this.labelStatus = new Label();
            this.labelStatusDetail = new Label();
            this.progressBar = new ProgressBar();
            this.textBoxDetails = new TextBox();
            this.buttonClose = new Button();
            this.backgroundWorker = new BackgroundWorker();
            this.tableLayoutMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutMain
            // 
            this.tableLayoutMain.ColumnCount = 1;
            this.tableLayoutMain.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this.tableLayoutMain.Controls.Add(this.labelStatus, 0, 0);
            this.tableLayoutMain.Controls.Add(this.labelStatusDetail, 0, 1);
            this.tableLayoutMain.Controls.Add(this.progressBar, 0, 2);
            this.tableLayoutMain.Controls.Add(this.textBoxDetails, 0, 3);
            this.tableLayoutMain.Controls.Add(this.buttonClose, 0, 4);
            this.tableLayoutMain.Dock = DockStyle.Fill;
            this.tableLayoutMain.Name = "tableLayoutMain";
            this.tableLayoutMain.Padding = new Padding(15);
            this.tableLayoutMain.RowCount = 5;
            this.tableLayoutMain.RowStyles.Add(new RowStyle(SizeType.Absolute, 24F));
            this.tableLayoutMain.RowStyles.Add(new RowStyle(SizeType.Absolute, 24F));
            this.tableLayoutMain.RowStyles.Add(new RowStyle(SizeType.Absolute, 36F));
            this.tableLayoutMain.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            this.tableLayoutMain.RowStyles.Add(new RowStyle(SizeType.Absolute, 38F));
            // 
            // labelStatus
            // 
            this.labelStatus.AutoEllipsis = true;
            this.labelStatus.Dock = DockStyle.Fill;
            this.labelStatus.Font = new Font("Segoe UI", 9F, FontStyle.Bold);
            this.labelStatus.Name = "labelStatus";
            this.labelStatus.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // labelStatusDetail
            // 
            this.labelStatusDetail.AutoEllipsis = true;
            this.labelStatusDetail.Dock = DockStyle.Fill;
            this.labelStatusDetail.Name = "labelStatusDetail";
            this.labelStatusDetail.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // progressBar
            // 
            this.progressBar.Dock = DockStyle.Fill;
            this.progressBar.Margin = new Padding(3, 8, 3, 8);
            this.progressBar.Name = "progressBar";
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
            this.buttonClose.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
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
            // ImportCabResultsForm
            // 
            this.AcceptButton = this.buttonClose;
            this.ClientSize = new Size(560, 380);
            this.Controls.Add(this.tableLayoutMain);
            this.Font = new Font("Segoe UI", 9F);
            this.MinimumSize = new Size(504, 300);
            this.Name = "ImportCabResultsForm";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.FormClosing += new FormClosingEventHandler(this.ImportCabResultsForm_FormClosing);
            this.Shown += new EventHandler(this.ImportCabResultsForm_Shown);
            this.tableLayoutMain.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
