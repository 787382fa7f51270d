namespace Torritix.SccmPlugin.AMTPlugin.Presentation.UserControls.Screens {
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Diagnostics.CodeAnalysis;
    using System.IO;
    using System.Linq;
    using System.Resources;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;

    using Torritix.SccmPlugin.AMTPlugin.Business.Repository;
    using Torritix.SccmPlugin.AMTPlugin.Data.Storage;
    using Torritix.SccmPlugin.AMTPlugin.Data.Tasks;
    using Data.Tasks;
    using ExtensionMethods;
    using ViewModels;
    using Properties;
    using Utils.Matching;

    using MessageBox = System.Windows.MessageBox;

    /// <summary>
    /// Interaction logic for ExportCertificateHash.xaml
    /// </summary>
    public partial class ExportCertificateHash : UserControl {
        #region Fields

        private const string DriveFormatFat16 = "FAT";
        private const string DriveFormatFat32 = "FAT32";
        private const string DriveFormatNTFS = "NTFS";
        /// <summary>
        /// My main window object
        /// </summary>
        private MainWindow win;
        /// <summary>
        /// File system of currently selected drive 
        /// </summary>
        private string currentDriveFormat = string.Empty;

        #endregion

        #region Methods

        /// <summary>
        /// Initializes a new instance of the <see cref="ExportCertificateHash"/> class.
        /// </summary>
        public ExportCertificateHash() {
            InitializeComponent();

            // get a ref to the main window object
            if (!(Boolean)DesignerProperties.IsInDesignModeProperty.GetMetadata(typeof(DependencyObject)).DefaultValue) {
                this.win = (MainWindow)System.Windows.Application.Current.MainWindow;
            }

            this.Loaded += this.ExportCertificateHashLoaded;
        }

        /// <summary>
        /// Exports the certificate hash loaded.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.Windows.RoutedEventArgs"/> instance containing the event data.</param>
        private void ExportCertificateHashLoaded(object sender, System.Windows.RoutedEventArgs e) {
            // clear passwords
            this.pbNewPwd.Clear();
            this.pbCurrentPwd.Clear();
            this.pbConfirmPwd.Clear();

            this.DataContext = new ExportCertificateHashModel();
        }

        /// <summary>
        /// Handles the Click event of the Cancel control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.RoutedEventArgs"/> instance containing the event data.</param>
        private void Cancel_Click(object sender, System.Windows.RoutedEventArgs e) {
            MainView.HomeCommand.Execute(null, null);
        }

        /// <summary>
        /// Handles the Click event of the ExportButton control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.RoutedEventArgs"/> instance containing the event data.</param>
        private void ExportButton_Click(object sender, System.Windows.RoutedEventArgs e) {
            var model = this.DataContext as ExportCertificateHashModel;
            if (model == null) {
                return; //May be model is not initialized yet
            }

            //get passwords from Password boxes
            model.CurrentPassword = this.pbCurrentPwd.Password;
            model.NewPassword = this.pbNewPwd.Password;
            model.ConfirmPassword = this.pbConfirmPwd.Password;

            if (Validate(model)) {
                bool isSuccess = false;

                try {
                    //Indicate start of export operation
                    App.Instance.IsWorking = true;

                    isSuccess = SettingsFacade.CreateCertificate (model.CurrentPassword,
                                                                   model.NewPassword,
                                                                   model.USBKeyLocation,
                                                                   model.GetSetupFileVersion (model.SetupFileVersion),
                                                                   model.KVMUserConsent,
                                                                   model.FormatDrive,
                                                                   model.OOBProvisioning,
                                                                   model.Consumable,
                                                                   model.Lines,
                                                                   model.FileSystem,
                                                                   GetFullyDefinedCertificates (model.HashAlgorithm,
                                                                                                 model.Certificate1,
                                                                                                 model.Certificate2,
                                                                                                 model.Certificate3).ToList ());
                } finally {
                    //Indicate end of export operation
                    App.Instance.IsWorking = false;
                }

                if (isSuccess) {
                    App.Instance.ShowWindowAlert("localCertificateHashSuccess", MessageBoxButton.OK, MessageBoxImage.Information);
                    win.uiMainView.SetStatus(win.GetResource("localCertificateHashSuccess"));

                    MainView.HomeCommand.Execute(null, null);
                } else {
                    win.ShowMessageBox(Settings.Default.Err_CertExportFail, isFatal: true, focusedControl: this.pbCurrentPwd);
                } // end of if else on isSuccess
            } // end of if is valid
        }
      
        /// <summary>
        /// Gets the fully defined certificates.
        /// </summary>
        /// <param name="hashAlogrithm">The hash algorithm.</param>
        /// <param name="certificates">The certificates.</param>
        /// <returns>Returns IEnumerable of certificates</returns>
        public IEnumerable<Certificate> GetFullyDefinedCertificates(HashAlgorithm hashAlogrithm, params Certificate[] certificates) {
 	        return from certificate
                       in certificates
                   where
                       !string.IsNullOrEmpty(certificate.FriendlyName) && !string.IsNullOrEmpty(certificate.CertificatePath)
                   select
                        new Certificate(certificate.CertificatePath, certificate.FriendlyName, hashAlogrithm);
        }
 
        /// <summary>
        /// Validates the specified model.
        /// </summary>
        /// <param name="model">The model.</param>
        /// <returns>True if Validation succeeded else false</returns>
        private bool Validate(ExportCertificateHashModel model) {
            var success = true;

            if (string.IsNullOrEmpty(model.CurrentPassword)) {
                win.ShowMessageBox(Settings.Default.Err_NoCurrentPW, isFatal: true, focusedControl: this.pbCurrentPwd);
                success = false;
            } else  if (string.IsNullOrEmpty(model.NewPassword)) {
                win.ShowMessageBox(Settings.Default.Err_NoNewPW, isFatal: true, focusedControl: this.pbNewPwd);
                success = false;
            } else if (!AMTStrongPassword.IsAMTStrongPassword(model.NewPassword)) {
                win.ShowMessageBox(Settings.Default.Err_AMTStrongPW, isFatal: true, focusedControl: this.pbNewPwd);
                success = false;
            } else if (!model.NewPassword.Equals(model.ConfirmPassword)) {
                win.ShowMessageBox(Settings.Default.Err_PwdsNoMatch, isFatal: true, focusedControl: this.pbNewPwd);
                success = false;
            } else if (string.IsNullOrEmpty(model.USBKeyLocation)) {
                win.ShowMessageBox(Settings.Default.Err_NoUSBDrive, isFatal: true, focusedControl: this.tbUSBKeyLoc);
                success = false;
            } else {
                string driveFormat;
                bool driveIsRemovable;

                if (!this.GetDriveInformation(this.FormatDrive(model.USBKeyLocation), out driveIsRemovable, out driveFormat)) {
                    win.ShowMessageBox(Settings.Default.Err_NoUSBDrive, isFatal: true, focusedControl: this.tbUSBKeyLoc);
                    success = false;
                } else if (!driveIsRemovable) {
                    win.ShowMessageBox(Settings.Default.Err_NoUSBDrive, isFatal: true, focusedControl: this.tbUSBKeyLoc);
                    success = false;
                } else if (model.SetupFileVersion == 0) {
                    win.ShowMessageBox(Settings.Default.Err_ChooseVersion, isFatal: true, focusedControl: this.cbSetupFileVer);
                    success = false;
                } else if (model.FileSystem == default(Torritix.SccmPlugin.AMTPlugin.Data.Tasks.FileSystem)) {
                    win.ShowMessageBox(Settings.Default.Err_ChooseFS, isFatal: true, focusedControl: this.rbDriveFormatFat16);
                    success = false;
                } else if (model.HashAlgorithm == default(HashAlgorithm)) {
                    win.ShowMessageBox(Settings.Default.Err_ChooseHash, isFatal: true, focusedControl: this.rbHashAlogSHA1);
                    success = false;
                } else if (!CertDefined(model.Certificate1, model.Certificate2, model.Certificate3)) {
                    win.ShowMessageBox(Settings.Default.Err_DefineCert, isFatal: true, focusedControl: this.tbCertFile1);
                    success = false;
                }
              }// end of else drive is not null

            return success;
        }

        /// <summary>
        /// Certificate Defined
        /// </summary>
        /// <param name="certificates">The certificates.</param>
        /// <returns>Returns True if Certificate Defined else false</returns>
        private bool CertDefined(params Certificate[] certificates) {
            return  certificates.Any(c => !string.IsNullOrEmpty(c.CertificatePath) && !string.IsNullOrEmpty(c.FriendlyName));
        }

        /// <summary>
        /// Handles the Click event of the btnUSBKeyLoc control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.RoutedEventArgs"/> instance containing the event data.</param>
        private void btnUSBKeyLoc_Click(object sender, System.Windows.RoutedEventArgs e) {

            // instantiate our dialog
            using (var dialog = new System.Windows.Forms.FolderBrowserDialog {

                // fill in the dialog description
                Description = Settings.Default.Dlg_USBDrive
            }) {

                // show the dialog
                var result = dialog.ShowDialog();          
            
                // if the dialog result is not OK, that means the user cancelled, so we'll leave
                if (result != System.Windows.Forms.DialogResult.OK) { return; }

                this.CheckSelectedDrive(dialog.SelectedPath);
            }
        }

        /// <summary>
        /// Checks the selected drive.
        /// </summary>
        /// <param name="selectedDrive">The selected drive.</param>
        private void CheckSelectedDrive(string selectedDrive) {
            string driveFormat;
            bool driveIsRemovable;

            bool hasInformation = this.GetDriveInformation(this.FormatDrive(selectedDrive), out driveIsRemovable, out driveFormat);

            this.currentDriveFormat = driveFormat;

            this.tbDriveFormat.Text = string.Empty;

            // drive is not removable and cannot be used for our purposes
            if (!driveIsRemovable) {

                this.cbFormat.IsChecked = false;
                this.cbFormat.IsEnabled = true;
            // if the drive is not fat32, it must be formatted
            } else if (driveFormat.Length == 0 || !driveFormat.Equals(DriveFormatFat32)) {

                this.tbDriveFormat.Text = this.GetDriveFormatText(driveFormat);

                // must format because it is NOT fat32
                this.cbFormat.IsChecked = true;
                this.cbFormat.IsEnabled = false;

                if (driveFormat.Length == 0) {
                    this.rbDriveFormatFat32.IsChecked = this.rbDriveFormatFat16.IsChecked = false;
                } else if (driveFormat.Equals(DriveFormatFat16)) {
                    this.rbDriveFormatFat16.IsChecked = true;
                } 
                
            } else {
                this.tbDriveFormat.Text = this.GetDriveFormatText(driveFormat); // which in this case will be "fat32"

                // formatting is optional because it is already fat32
                this.cbFormat.IsChecked = false;
                this.cbFormat.IsEnabled = true;

                this.rbDriveFormatFat16.IsChecked = false;
                this.rbDriveFormatFat32.IsChecked = true;
            }

            // if had and error or not possessing a removable drive in the system
            if (!hasInformation || !driveIsRemovable) {
                // clear out the textbox to force the user to use the tools provided
                this.tbUSBKeyLoc.Text = string.Empty;

                // show an error message
                win.ShowMessageBox(Settings.Default.Err_NoRemDsk, isFatal: true, focusedControl: this.tbUSBKeyLoc);
                return;
            }

            // if it was successful, set the text
            this.tbUSBKeyLoc.Text = selectedDrive;
        }

        /// <summary>
        /// Gets the drive format text.
        /// </summary>
        /// <param name="driveFormat">The drive format.</param>
        /// <returns>Returns Drive format text</returns>
        private string GetDriveFormatText(string driveFormat) {

            var formatString = Settings.Default.Msg_CurrentUSBDriveUnknown;

            switch (driveFormat) {

                case DriveFormatFat16:
                    formatString = "FAT 16";
                    break;
                case DriveFormatFat32:
                    formatString = "FAT 32";
                    break;
                case DriveFormatNTFS:
                    formatString = DriveFormatNTFS;
                    break;
            } // end of switch

            return string.Format(Settings.Default.Msg_CurrentUSBDrive, formatString);
        }

        /// <summary>
        /// Handles the Checked event of the rbDriveFormatFat16 control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.RoutedEventArgs"/> instance containing the event data.</param>
        private void rbDriveFormatFat16_Checked(object sender, System.Windows.RoutedEventArgs e) {
            this.cbFormat.IsChecked = true;
            this.cbFormat.IsEnabled = false;
        }
   
        /// <summary>
        /// Handles the Checked event of the rbDriveFormatFat32 control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.RoutedEventArgs"/> instance containing the event data.</param>
        private void rbDriveFormatFat32_Checked(object sender, System.Windows.RoutedEventArgs e) {
            if (this.currentDriveFormat.Equals(DriveFormatFat32)) {
                this.cbFormat.IsEnabled = true;
            }
        }

        /// <summary>
        /// Formats the drive.
        /// </summary>
        /// <param name="drive">The drive.</param>
        /// <returns>Returns Formated Drive</returns>
        private string FormatDrive(string drive) {
            var forDrive = drive.Trim().ToLower();
            if (forDrive.Length == 0) {
                return string.Empty;
            }
            return string.Format("{0}:\\", forDrive.Substring(0, 1));
        }

        /// <summary>
        /// Gets the drive information.
        /// </summary>
        /// <param name="formattedDrive">The formatted drive.</param>
        /// <param name="isRemovable">if set to <c>true</c> [is removable].</param>
        /// <param name="driveFormat">The drive format.</param>
        /// <returns>Returns True if DrivwInformation retrived successfully else returns false</returns>
        private bool GetDriveInformation(string formattedDrive, out bool isRemovable, out string driveFormat) {
            var success = false;

            var drives = from d
                          in DriveInfo.GetDrives()
                         where
                            d.Name.ToLower() == formattedDrive
                        select d;

            var drive = drives.FirstOrDefault();

            if (drive == null) {
                isRemovable = false;
                driveFormat = string.Empty;
                return success;
            }

            try {
                isRemovable = drive.DriveType == DriveType.Removable;
                driveFormat = drive.DriveFormat;

                success = true;
            } catch (Exception) {
                isRemovable = false;
                driveFormat = string.Empty;
            }
            
            return success;
        }

        /// <summary>
        /// Handles the LostFocus event of the tbUSBKeyLoc control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.RoutedEventArgs"/> instance containing the event data.</param>
        private void tbUSBKeyLoc_LostFocus(object sender, System.Windows.RoutedEventArgs e) {
           // first, check where the user wants to click
            var focus = System.Windows.Input.Keyboard.FocusedElement;
            // if the user has clicked the button, we shouldn't process this
            if ((focus is Button) && ((focus as Button).Name).Equals("btnUSBKeyLoc")) {
                return;
            }
            // the user's intent was not to browse, otherwise they would have pressed the button, so we continue work
            if (this.tbUSBKeyLoc.Text.Length > 0) {
                this.CheckSelectedDrive(this.tbUSBKeyLoc.Text);
            }
           
        }

        /// <summary>
        /// Handles the Click event of the btnCertFile1 control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.RoutedEventArgs"/> instance containing the event data.</param>
        private void btnCertFile1_Click(object sender, RoutedEventArgs e) {
            var model = this.DataContext as ExportCertificateHashModel;

            GetFilePath(model.Certificate1);
        }

        /// <summary>
        /// Handles the Click event of the btnCertFile2 control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.RoutedEventArgs"/> instance containing the event data.</param>
        private void btnCertFile2_Click(object sender, RoutedEventArgs e) {
            var model = this.DataContext as ExportCertificateHashModel;

            GetFilePath(model.Certificate2);
        }
        
        /// <summary>
        /// Handles the Click event of the btnCertFile3 control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.RoutedEventArgs"/> instance containing the event data.</param>
        private void btnCertFile3_Click(object sender, RoutedEventArgs e) {
            var model = this.DataContext as ExportCertificateHashModel;

            GetFilePath(model.Certificate3);
        }
        /// <summary>
        /// Gets the file path.
        /// </summary>
        /// <param name="cert">The cert.</param>
        private void GetFilePath(Certificate cert) {
            // first, we get our current directory, so that we can set it back when the user has finished
            var currentDirectory = Directory.GetCurrentDirectory();

            try {


            var dlg = new Microsoft.Win32.OpenFileDialog();

            dlg.Multiselect = false;
            dlg.Title = Settings.Default.Msg_SelCertFile;
            dlg.ValidateNames = true;
            dlg.Filter = Settings.Default.Filter_CertificateFiles;
            var result = dlg.ShowDialog();

            if (result == true) {
                cert.CertificatePath = dlg.FileName;       
            }

            } finally {
                Directory.SetCurrentDirectory(currentDirectory);
            }

        }


        /// <summary>
        /// Selects the changed on SelectedIndex changed event of cbSetupFileVer.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.Windows.Controls.SelectionChangedEventArgs"/> instance containing the event data.</param>
        private void cbSetupFileVer_SelectionChanged(object sender, SelectionChangedEventArgs e) {
            var model = this.DataContext as ExportCertificateHashModel;

            if (model.SetupFileVersion <= 0) {
                return;
            }

            if(model.SetupFileVersion.In(new int[]{1, 2})) {
                rbHashAlogSHA1.IsChecked = true;
                rbHashAlogSHA256.IsEnabled = false;
                rbHashAlogSHA384.IsEnabled = false;
                cbOOBProv.IsChecked = true;
                cbOOBProv.IsEnabled = false;

                return;
            }
            rbHashAlogSHA256.IsEnabled = true;
            rbHashAlogSHA384.IsEnabled = true;
            cbOOBProv.IsEnabled = true;
            
        }
        #endregion
    }
}
