/*
 * Drives the driver cab import dialog: choosing a cab file sets the cab text box, whose change
 * handler uses CabUtils to read the cab's information and supported architectures into the checked
 * list and the storage-driver checkbox. The OK handler then validates the input and the UNC
 * package source, saves that source in the registry, builds the driver package list, and may
 * delete existing packages so they can be re-created. It then hides this form and shows the
 * results form modally. _SelectedCabInformation is the shared state between these steps: the cab
 * text change fills it, and OK reads it and writes its ExtractedPath.
 */
using System;
using System.Windows.Forms;
using Microsoft.ConfigurationManagement.OemDeployment.Dell.SccmPlugin.Utils;
using System.Collections.Generic;
using System.IO;
using Microsoft.ConfigurationManagement.OemDeployment.Dell.SccmPlugin.Properties;
using Microsoft.ConfigurationManagement.ManagementProvider.WqlQueryEngine;

namespace Microsoft.ConfigurationManagement.OemDeployment.Dell.SccmPlugin.Dialog
{
    public partial class ImportCabForm : Microsoft.ConfigurationManagement.AdminConsole.SmsCustomDialog
    {
        /// <summary>
        /// Created on the first successful OK click and kept, so the same results form instance is
        /// filled with new data and shown again on later imports.
        /// </summary>
        private ImportCabResultsForm _ImportCabResultsForm;
        /// <summary>
        /// Set by populateCheckedListBoxWithArchitectures on each cab change. It is only used by OK
        /// after IsUserInputValid has seen a non-empty cab path, which the text change handler
        /// keeps only when reading the cab succeeded.
        /// </summary>
        private CabInformation _SelectedCabInformation;

        public ImportCabForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Checks the cab path first and the architecture selection second, so only the first
        /// failing rule is reported. A path made only of spaces counts as empty.
        /// </summary>
        private bool IsUserInputValid()
        {
            string errorMessage = string.Empty;
            CheckedListBox.CheckedItemCollection driverArchitecture = checkedListBoxArchitecture.CheckedItems;
            if (string.IsNullOrEmpty(textBoxCabFile.Text.Trim()))
            {
                errorMessage = "Driver Cab file must be selected.";
            }
            else if (driverArchitecture.Count < 1)
            {
                errorMessage = "At least one Architecture must be selected";
            }

            if (!string.IsNullOrEmpty(errorMessage))
            {
                MessageBox.Show(errorMessage, "Information", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Loads the cab's information into _SelectedCabInformation and replaces the list with its
        /// supported architectures, all checked. Any exception is logged and shown, the list and
        /// its label are disabled, and the method returns false so the caller can reject the cab.
        /// </summary>
        private bool populateCheckedListBoxWithArchitectures()
        {
            CabUtils cabUtils;
            List<string> supportedArchs;
            try
            {
                cabUtils = new CabUtils((WqlConnectionManager)this.PageData.ConnectionManager);
                this._SelectedCabInformation = cabUtils.GetCabInformation(textBoxCabFile.Text);
                supportedArchs = cabUtils.GetSupportedArchitectures(this._SelectedCabInformation);

                labelSelectArchitecture.Enabled = true;
                checkedListBoxArchitecture.Enabled = true;
                // Clearing first stops architectures from a previously selected cab, or the
                // x86/x64 defaults, from staying in the list.
                checkedListBoxArchitecture.Items.Clear();
                foreach (string arch in supportedArchs)
                {
                    checkedListBoxArchitecture.Items.Add(arch, true);
                }
            }
            catch (Exception excep)
            {
                Log.Debug(excep);
                MessageBox.Show("Error retrieving supported Architectures from Cab file", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                labelSelectArchitecture.Enabled = false;
                checkedListBoxArchitecture.Enabled = false;
                return false;
            }
            return true;
        }

        /// <summary>
        /// Setting DialogResult before Close lets a caller that opened this form with ShowDialog
        /// see the cancellation.
        /// </summary>
        private void cancelAction()
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        /// <summary>
        /// Steps run in this order: input check, package source check, registry save, extracted
        /// path, package list, storage check, then confirmation and deletion of existing packages.
        /// Any failing step returns and leaves the form open for correction.
        /// </summary>
        private void buttonOK_Click(object sender, EventArgs e)
        {
            //Validate Inputs
            if (!IsUserInputValid())
                return;

            string cabPath = textBoxCabFile.Text;

            List<string> architectureList = new List<string>();
            CheckedListBox.CheckedItemCollection driverArchitecture = checkedListBoxArchitecture.CheckedItems;
            // The items are strings because every item is added as a string, either x86/x64 or a
            // name from GetSupportedArchitectures.
            foreach (string item in checkedListBoxArchitecture.CheckedItems)
            {
                architectureList.Add(item);
            }

            if (this._ImportCabResultsForm == null)
            {
                this._ImportCabResultsForm = new ImportCabResultsForm();
            }

            CabUtils cabUtils = new CabUtils((WqlConnectionManager)this.PageData.ConnectionManager);
            // The source must begin with two backslashes and must exist. For example, "C:\Drivers"
            // fails the first test, and "\\srv\share\missing" fails the second.
            if (((!textBoxPackageSource.Text.StartsWith("\\\\") || !(Directory.Exists(textBoxPackageSource.Text)))))
            {
                MessageBox.Show("Verify that \n 1. The package source is a network path \n 2. The path exists", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            };
            // Saved only after the path has passed validation, so InitializeFormData later
            // prefills a path that existed at the time of saving.
            Registry.SetValue<string>(RegSettingType.Plugin, Resources.Registry_LastPackageSource, textBoxPackageSource.Text);

            // The cab's file name without its extension becomes a subfolder of the source. For
            // example, "\\srv\share" with "C:\cabs\Model-A01.cab" gives "\\srv\share\Model-A01".
            this._SelectedCabInformation.ExtractedPath = Path.Combine(textBoxPackageSource.Text, Path.GetFileNameWithoutExtension(cabPath));

            List<DriverPackage> driverPackages = cabUtils.GetDriverPackages(this._SelectedCabInformation, architectureList, checkBoxImportStorageDrivers.Checked);

            // This runs before the recreate step, so no existing package is deleted when storage
            // categories are missing.
            if (!IsValidStorageDriverPackages(driverPackages))
                return;

            if (!_RecreateExistingDriverPackages(cabUtils, driverPackages))
                return;

            this._ImportCabResultsForm.InitializeFormData(this, this._SelectedCabInformation, driverPackages, architectureList,
                (WqlConnectionManager)this.PageData.ConnectionManager);
            // This form is hidden but not closed, and it is passed as the owner of the results
            // dialog.
            this.Hide();
            //We use ShowDialog so that we can "reuse this object later", Show closes "this" on the second try.
            this._ImportCabResultsForm.ShowDialog(this);
        }

        /// <summary>
        /// Collects the architecture of each storage-type package whose StorageCategory is null or
        /// empty, and lists them in one warning. An architecture is listed once for each such
        /// package. An empty package list returns true.
        /// </summary>
        private bool IsValidStorageDriverPackages(List<DriverPackage> driverPackageList)
        {
            List<string> driverPackageNotFoundList = new List<string>();

            foreach (DriverPackage dpackage in driverPackageList)
            {
                if (dpackage.DriverPackageType == DriverPackage.PackageType.Storage &&
                    string.IsNullOrEmpty(dpackage.StorageCategory))
                {
                    driverPackageNotFoundList.Add(dpackage.Architecture);
                }
            }

            if (driverPackageNotFoundList.Count > 0)
            {
                string msg = "Storage Drivers could not be found in the Cab file for Architectures: ";

                foreach (string arch in driverPackageNotFoundList)
                {
                    msg += Environment.NewLine + arch;
                }

                MessageBox.Show(msg, "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Returns true at once when GetDriverPackagesToRecreate finds nothing. Otherwise it lists
        /// the package names, needs a Yes answer, and then deletes them. Answering No, or a failed
        /// deletion, returns false so the import stops.
        /// </summary>
        private bool _RecreateExistingDriverPackages(CabUtils cabUtils, List<DriverPackage> driverPackageList)
        {
            List<DriverPackage> driverPackagesToRecreate = cabUtils.GetDriverPackagesToRecreate(driverPackageList);

            string msg = string.Empty;
            string packageNames = string.Empty;

            if (driverPackagesToRecreate.Count > 0)
            {
                foreach (DriverPackage dpackage in driverPackagesToRecreate)
                {
                    packageNames += Environment.NewLine + dpackage.Name;
                }

                msg = "If you continue the following Driver Packages will be deleted and re-created:" + packageNames +
                    Environment.NewLine + Environment.NewLine + "Do you want to continue?";

                DialogResult dr = MessageBox.Show(msg, "Warning", MessageBoxButtons.YesNo, MessageBoxIcon.Warning);

                if (dr != DialogResult.Yes)
                {
                    return false;
                }

                //Delete the Driver Packages so they can be re-created
                try
                {
                    // Deletion happens here, before the results form opens, so after this point
                    // the packages are gone even if the import is not finished.
                    cabUtils.DeleteDriverPackages(driverPackagesToRecreate);
                }
                catch (Exception excep)
                {
                    Log.Debug(excep);
                    msg = "Couldn't delete one or more of the following Driver Packages: " + packageNames;
                    MessageBox.Show(msg, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }
            }

            return true;
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            cancelAction();
        }

        private void buttonHelp_Click(object sender, EventArgs e)
        {
            System.Windows.Forms.MessageBox.Show(Resources.Driver_Package_Import_Help, Resources.Help_Caption);
        }

        /// <summary>
        /// The dialog's start point is chosen in this order: the current file if it still exists,
        /// else its folder if that exists. With no current path, it starts from the last folder
        /// saved in the registry.
        /// </summary>
        private void buttonBrowseCab_Click(object sender, EventArgs e)
        {
            OpenFileDialog openFileDlg = new OpenFileDialog();
            openFileDlg.Multiselect = false;
            if (!string.IsNullOrEmpty(textBoxCabFile.Text))
            {
                if (File.Exists(textBoxCabFile.Text))
                {
                    openFileDlg.FileName = textBoxCabFile.Text;
                }
                else if (Directory.Exists(Path.GetDirectoryName(textBoxCabFile.Text)))
                {
                    openFileDlg.InitialDirectory = Path.GetDirectoryName(textBoxCabFile.Text);
                }
            }
            else
            {
                string initialPath = (string)Registry.GetValue<string>(RegSettingType.Plugin, Resources.Registry_LastDir, null);
                if (initialPath != null && Directory.Exists(initialPath))
                    openFileDlg.InitialDirectory = initialPath;
            }

            openFileDlg.Filter = "Cab Files (*.cab)|*.CAB";

            if (openFileDlg.ShowDialog() == DialogResult.OK)
            {
                // Setting the text fires textBoxCabFile_TextChanged, which reads the chosen cab
                // right away.
                this.textBoxCabFile.Text = openFileDlg.FileName;
                // The same LastDir registry value is written by the folder browser for the package
                // source, so each dialog starts from the last folder picked in either.
                Registry.SetValue<string>(RegSettingType.Plugin, Resources.Registry_LastDir, Path.GetDirectoryName(openFileDlg.FileName));
            }
            openFileDlg.Dispose();
        }

        /// <summary>
        /// Resets the form for a new import. The cab path is cleared and the two default
        /// architectures are added unchecked. The package source is taken from the last saved
        /// value, or else from the default share path when the server name and site code are known.
        /// </summary>
        public void InitializeFormData()
        {
            // Clearing the text fires the change handler, which returns at once on an empty path.
            textBoxCabFile.Text = string.Empty;
            checkBoxImportStorageDrivers.Checked = false;
            checkedListBoxArchitecture.Items.Clear();
            checkedListBoxArchitecture.Items.Add("x86", false);
            checkedListBoxArchitecture.Items.Add("x64", false);

            string defaultPackageSource = (string)Registry.GetValue<string>(RegSettingType.Plugin, Resources.Registry_LastPackageSource, string.Empty);
            if (string.IsNullOrEmpty(defaultPackageSource))
            {
                // If either value is missing or not a string, the package source stays empty.
                string server = this.PageData.ConnectionManager.NamedValueDictionary["ServerName"] as string;
                string siteCode = this.PageData.ConnectionManager.NamedValueDictionary["ConnectedSiteCode"] as string;

                if (!string.IsNullOrEmpty(siteCode) && !string.IsNullOrEmpty(server))
                {
                    defaultPackageSource = string.Format(@"\\{0}\SMS_{1}\{2}", server, siteCode, Resources.SharePath_PluginDefault);
                }
            }
            textBoxPackageSource.Text = defaultPackageSource;
        }

        /// <summary>
        /// An empty path is ignored, which covers resets and the clearing done below.
        /// </summary>
        private void textBoxCabFile_TextChanged(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(textBoxCabFile.Text))
                return;

            if (!populateCheckedListBoxWithArchitectures())
            {
                // Clearing the path makes IsUserInputValid reject OK until another cab is read
                // successfully. It also re-enters this handler, which stops at the empty check.
                textBoxCabFile.Text = string.Empty;
                return;
            }

            // The storage option is enabled and checked only for cabs that contain WinXP drivers.
            // For other cabs it is disabled and unchecked, so GetDriverPackages gets false.
            if (this._SelectedCabInformation.ContainsWinXPDrivers())
            {
                checkBoxImportStorageDrivers.Enabled = true;
                checkBoxImportStorageDrivers.Checked = true;
            }
            else
            {
                checkBoxImportStorageDrivers.Enabled = false;
                checkBoxImportStorageDrivers.Checked = false;
            }
        }

        /// <summary>
        /// Opens a folder browser for the package source. If the text box holds a path that no
        /// longer exists, the browser opens with no preset folder and the registry is not
        /// consulted.
        /// </summary>
        private void button1_Click(object sender, EventArgs e)
        {
            FolderBrowserDialog fbdialog = new FolderBrowserDialog();
            if (!string.IsNullOrEmpty(textBoxPackageSource.Text))
            {
                if (Directory.Exists(textBoxPackageSource.Text))
                    fbdialog.SelectedPath = textBoxPackageSource.Text;
            }
            else
            {
                string initialPath = (string)Registry.GetValue<string>(RegSettingType.Plugin, Resources.Registry_LastDir, null);
                if (initialPath != null && Directory.Exists(initialPath))
                {
                    fbdialog.SelectedPath = initialPath;
                }
            }
            DialogResult dr = fbdialog.ShowDialog();
            if (dr == DialogResult.OK)
            {
                this.textBoxPackageSource.Text = fbdialog.SelectedPath;
                Registry.SetValue<string>(RegSettingType.Plugin, Resources.Registry_LastDir, fbdialog.SelectedPath);
            }
            fbdialog.Dispose();
        }

        private void ImportCabForm_Load(object sender, EventArgs e)
        {
            InitializeFormData();
        }

        /// <summary>
        /// Builds \\server\SMS_site\ plus the plugin share name from the connection's values. For
        /// example, server "SRV01" and site "ABC" give \\SRV01\SMS_ABC\ followed by that name. If
        /// either value is missing, the text box is left unchanged.
        /// </summary>
        private void buttonDefault_Click(object sender, EventArgs e)
        {

            string server = this.PageData.ConnectionManager.NamedValueDictionary["ServerName"] as string;
            string siteCode = this.PageData.ConnectionManager.NamedValueDictionary["ConnectedSiteCode"] as string;
            if (!string.IsNullOrEmpty(siteCode) && !string.IsNullOrEmpty(server))
            {
                textBoxPackageSource.Text = string.Format(@"\\{0}\SMS_{1}\{2}", server, siteCode, Resources.SharePath_PluginDefault);
            }
        }
    }
}
