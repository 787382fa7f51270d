/*
 * Drives a screen that checks user input and then writes certificate hashes, a new password and
 * setup options to a removable drive through SettingsFacade.CreateCertificate. Loading the control
 * clears the three password boxes and sets a fresh ExportCertificateHashModel as DataContext,
 * which the click handlers read back. Choosing or typing a drive runs CheckSelectedDrive, which
 * looks the drive up through DriveInfo, stores its format in currentDriveFormat and sets the
 * format checkbox and FAT radio buttons; the FAT32 radio handler later reads that stored format.
 * On export, Validate checks the fields in a fixed order, and only certificates with both a path
 * and a name are passed on.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using Torritix.AMTPlugin.Business.Repository;
using Torritix.AMTPlugin.Data.Storage;
using Torritix.AMTPlugin.Data.Tasks;
using Torritix.AMTPlugin.Presentation.UserControls.Common;
using Torritix.AMTPlugin.Presentation.ViewModels;
using System.IO;
using System.Linq.Expressions;
using System.ComponentModel;
using Torritix.AMTPlugin.Utils.Matching;
using Torritix.AMTPlugin.Presentation.ExtensionMethods;


namespace Torritix.AMTPlugin.Presentation.UserControls.Screens
{
    /// <summary>
    /// Interaction logic for ExportCertificateHash.xaml
    /// </summary>
    public partial class ExportCertificateHash : UserControl
    {
        /// <summary>
        /// These are compared against DriveInfo.DriveFormat; the value "FAT" is treated as FAT16
        /// throughout this screen.
        /// </summary>
        const string DriveFormatFat16 = "FAT";
        const string DriveFormatFat32 = "FAT32";
        const string DriveFormatNTFS = "NTFS";

        MainWindow win = null;
        /// <summary>
        /// Format of the drive last checked by CheckSelectedDrive, empty when the drive was not
        /// found or its format could not be read; rbDriveFormatFat32_Checked reads it.
        /// </summary>
        String currentDriveFormat = string.Empty;

        public ExportCertificateHash()
        {
            this.InitializeComponent();

            // The cast to MainWindow is only made outside design mode, so in the designer win
            // stays null.
            if (!(bool)DesignerProperties.IsInDesignModeProperty.GetMetadata(typeof(DependencyObject)).DefaultValue)
            {
                win = (MainWindow)Application.Current.MainWindow;
            }

            Loaded += new RoutedEventHandler(ExportCertificateHashLoaded);

            
        }

        void ExportCertificateHashLoaded(object sender, RoutedEventArgs e)
        {
            // This runs on every Loaded, so a screen that is shown again starts with empty
            // password boxes and a new model rather than the earlier entries.
            pbNewPwd.Clear();
            pbCurrentPwd.Clear();
            pbConfirmPwd.Clear();
            DataContext = new ExportCertificateHashModel();

        }

        /// <summary>
        /// click cancel button
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            MainView.HomeCommand.Execute(null, null);
        }

        /// <summary>
        /// click export button
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ExportButton_Click(object sender, RoutedEventArgs e)
        {
            ExportCertificateHashModel model = DataContext as ExportCertificateHashModel;
            if (model == null) return;

            // Passwords are read from the PasswordBox controls at click time and copied into the
            // model, so that Validate and CreateCertificate see the current values.
            model.CurrentPassword = this.pbCurrentPwd.Password;
            model.NewPassword = this.pbNewPwd.Password;
            model.ConfirmPassword = this.pbConfirmPwd.Password;

            if (this.Validate(model))
            {
                bool bSucceed = false;
                try
                {
                    // IsWorking is reset in the finally block, so it returns to false even if
                    // CreateCertificate throws; the exception itself is not caught here.
                    App.Instance.IsWorking = true;
                    // Only certificates with both a path and a friendly name reach
                    // CreateCertificate, each rebuilt with the chosen hash algorithm; Validate has
                    // already required at least one such certificate.
                    bSucceed = SettingsFacade.CreateCertificate(model.CurrentPassword
                                                               , model.NewPassword
                                                               , model.USBKeyLocation
                                                               , model.GetSetupFileVersion(model.SetupFileVersion)
                                                               , model.KVMUserConsent
                                                               , model.FormatDrive
                                                               , model.OOBProvisioning
                                                               , model.Consumable
                                                               , model.Lines
                                                               , model.FileSystem
                                                               , this.GetFullyDefinedCertificates(model.HashAlgorithm
                                                                                                  , model.Certificate1
                                                                                                  , model.Certificate2
                                                                                                  , model.Certificate3).ToList()
                                                               );
                }
                finally
                {
                    App.Instance.IsWorking = false;
                }

                // On success an alert is shown, the status text is set and the screen goes home;
                // on failure the user stays on this screen with an error message.
                if (bSucceed)
                {
                    App.Instance.ShowWindowAlert("localCertificateHashSuccess", MessageBoxButton.OK, MessageBoxImage.Information);
                    win.uiMainView.SetStatus(win.GetResource("localCertificateHashSuccess"));

                    MainView.HomeCommand.Execute(null, null);
                }
                else
                {
                    win.ShowMessageBox(Properties.Settings.Default.Err_CertExportFail, true, pbCurrentPwd);
                }
            }
        }

        /// <summary>
        /// Filter the provided certificates by name and ensure that they have been defined
        /// </summary>
        /// <param name="certificates"></param>
        /// <returns></returns>
        public IEnumerable<Certificate> GetFullyDefinedCertificates(
            HashAlgorithm hashAlogrithm
            , params Certificate[] certificates)
        {
            // The filter is deferred and runs when the caller enumerates, as ToList does in
            // ExportButton_Click. New Certificate objects are built, so the inputs are not
            // changed; for example, if certificate 2 has no path, only rebuilt copies of
            // certificates 1 and 3 are returned.
            return 
                certificates
                .Where(certificate => 
                       !string.IsNullOrEmpty(certificate.FriendlyName) && 
                       !string.IsNullOrEmpty(certificate.CertificatePath))
                .Select(certificate => new Certificate(certificate.CertificatePath, certificate.FriendlyName, hashAlogrithm));
        }

        /// <summary>
        /// The checks run in a fixed order and stop at the first failure, which shows one message
        /// tied to the related control; the result is true only if every check passes. The drive is
        /// looked up again here because the text box can be edited after CheckSelectedDrive ran.
        /// </summary>
        private Boolean Validate(ExportCertificateHashModel model)
        {
            bool retVal = true;

            if (String.IsNullOrEmpty(model.CurrentPassword))
            {
                win.ShowMessageBox(Properties.Settings.Default.Err_NoCurrentPW, true, pbCurrentPwd);
                retVal = false;
            }
            else if (String.IsNullOrEmpty(model.NewPassword))
            {
                win.ShowMessageBox(Properties.Settings.Default.Err_NoNewPW, true, pbNewPwd);
                retVal = false;
            }
            else if (!AMTStrongPassword.IsAMTStrongPassword(model.NewPassword))
            {
                win.ShowMessageBox(Properties.Settings.Default.Err_AMTStrongPW, true, pbNewPwd);
                retVal = false;
            }
            else if (!model.NewPassword.Equals(model.ConfirmPassword))
            {
                win.ShowMessageBox(Properties.Settings.Default.Err_PwdsNoMatch, true, pbNewPwd);
                retVal = false;
            }
            else if (String.IsNullOrEmpty(model.USBKeyLocation))
            {
                win.ShowMessageBox(Properties.Settings.Default.Err_NoUSBDrive, true, tbUSBKeyLoc);
                retVal = false;
            }

            else
            {
                // The drive checks run only after all password checks pass; a drive that cannot be
                // found or read and a fixed drive both give the same no-USB-drive message.
                bool isRemovable;
                string driveFormat;
                if (!GetDriveInformation(FormatDrive(model.USBKeyLocation), out isRemovable, out driveFormat))
                {
                    win.ShowMessageBox(Properties.Settings.Default.Err_NoUSBDrive, true, tbUSBKeyLoc);
                    retVal = false;
                }
                else if (!isRemovable)
                {
                    win.ShowMessageBox(Properties.Settings.Default.Err_NoUSBDrive, true, tbUSBKeyLoc);
                    retVal = false;
                }
                else if (model.SetupFileVersion == 0)
                {
                    // A SetupFileVersion of 0 counts as not chosen, the same rule that
                    // cbSetupFileVer_SelectionChanged uses.
                    win.ShowMessageBox(Properties.Settings.Default.Err_ChooseVersion, true, cbSetupFileVer);
                    retVal = false;
                }
                else if (model.FileSystem == FileSystem.None)
                {
                    win.ShowMessageBox(Properties.Settings.Default.Err_ChooseFS, true, rbDriveFormatFat16);
                    retVal = false;
                }
                else if (model.HashAlgorithm == HashAlgorithm.None)
                {
                    win.ShowMessageBox(Properties.Settings.Default.Err_ChooseHash, true, rbHashAlogSHA1);
                    retVal = false;
                }
                else if (!CertDefined(model.Certificate1, model.Certificate2, model.Certificate3))
                {
                    win.ShowMessageBox(Properties.Settings.Default.Err_DefineCert, true, tbCertFile1);
                    retVal = false;
                }
            }

            return retVal;
        }

        /// <summary>
        /// One of the certificates passed in must be initialized correctly
        /// </summary>
        /// <param name="certificates"></param>
        /// <returns></returns>
        private bool CertDefined(
            params Certificate[] certificates)
        {
            // True when at least one certificate has both a path and a name; if all three are
            // incomplete, Any returns false.
            return 
                certificates
                .Any(c => !string.IsNullOrEmpty(c.CertificatePath) && !string.IsNullOrEmpty(c.FriendlyName));
        }

        /// <summary>
        /// chosse the usb Key location
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnUSBKeyLoc_Click(object sender, RoutedEventArgs e)
        {
            // selcet a usb drive
            using (System.Windows.Forms.FolderBrowserDialog fbd = new System.Windows.Forms.FolderBrowserDialog())
            {
                // Cancelling the dialog leaves the current drive text and control state as they
                // were.
                fbd.Description = Properties.Settings.Default.Dlg_USBDrive;
                System.Windows.Forms.DialogResult result = fbd.ShowDialog();

                if (result != System.Windows.Forms.DialogResult.OK)
                    return;
                else
                    this.CheckSelectedDrive(fbd.SelectedPath);
            }
        }

        /// <summary>
        /// check the selected drive(USB Key)
        /// </summary>
        /// <param name="selectedDrive"></param>
        private void CheckSelectedDrive(string selectedDrive)
        {
            // show the drive format type
            bool isRemovable;
            string driveFormat;
            // succeed is false when the drive is not found or its format cannot be read;
            // isRemovable and driveFormat are then false and empty, so the first branch below
            // runs.
            bool succeed = GetDriveInformation(FormatDrive(selectedDrive), out isRemovable, out driveFormat);

            currentDriveFormat = driveFormat;

            tbDriveFormat.Text = string.Empty;

            // A fixed or unknown drive leaves the format checkbox unchecked and free to change. A
            // removable drive with no readable format, or with a format other than FAT32, forces
            // formatting. A FAT32 drive selects FAT32 and lets the user choose whether to format.
            if (!isRemovable)
            {
                cbFormat.IsChecked = false;
                cbFormat.IsEnabled = true;
            }
            else if(driveFormat.Length == 0 || !driveFormat.Equals(DriveFormatFat32))
            {
                tbDriveFormat.Text = GetDriveFormatText(driveFormat);

                cbFormat.IsChecked = true;
                cbFormat.IsEnabled = false;

                // An empty format clears both radio buttons, so the user must pick one. A "FAT"
                // drive preselects FAT16, while other formats such as NTFS leave the radio buttons
                // as they were.
                if (driveFormat.Length == 0)
                {
                    // the drive format is unknown,
                    // must be formatted when creating USB Key
                    this.rbDriveFormatFat32.IsChecked = false;
                    this.rbDriveFormatFat16.IsChecked = false;
                }
                else if (driveFormat.Equals(DriveFormatFat16))
                {
                    this.rbDriveFormatFat16.IsChecked = true;
                }
            }
            else // FAT32
            {
                tbDriveFormat.Text = GetDriveFormatText(driveFormat);

                this.cbFormat.IsChecked = false;
                this.cbFormat.IsEnabled = true;

                this.rbDriveFormatFat16.IsChecked = false;
                this.rbDriveFormatFat32.IsChecked = true;
            }

            // The location text is kept only for a drive that was found and is removable;
            // otherwise it is cleared, so Validate later reports the missing drive.
            if (!succeed || !isRemovable)
            {
                tbUSBKeyLoc.Text = string.Empty;

                win.ShowMessageBox(Properties.Settings.Default.Err_NoRemDsk, true, tbUSBKeyLoc);
                return;
            }
            else
                tbUSBKeyLoc.Text = selectedDrive;
        }

        private string GetDriveFormatText(string driveFormat)
        {
            // Formats other than the three known ones, including an empty format, fall back to the
            // unknown-drive text. For example, "FAT32" gives "FAT 32", which is inserted into the
            // Msg_CurrentUSBDrive template.
            string sDriveFormat = Properties.Settings.Default.Msg_CurrentUSBDriveUnknown;
            switch (driveFormat)
            {
                case DriveFormatFat16:
                    sDriveFormat = "FAT 16";
                    break;
                case DriveFormatFat32:
                    sDriveFormat = "FAT 32";
                    break;
                case DriveFormatNTFS:
                    sDriveFormat = DriveFormatNTFS;
                    break;
                default:
                    break;
            }

            return string.Format(Properties.Settings.Default.Msg_CurrentUSBDrive, sDriveFormat);
        }

        /// <summary>
        /// Format the USB KEY as FAT16, check Format USB Key as required
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void rbDriveFormatFat16_Checked(object sender, RoutedEventArgs e)
        {
            // Choosing FAT16 forces formatting, and the checkbox is disabled so the user cannot
            // turn it off.
            this.cbFormat.IsChecked = true;
            this.cbFormat.IsEnabled = false;
        }

        /// <summary>
        /// When the USB Key current is FAT 16, then it must be formatted to FAT16 format.
        /// When the USB Key current is FAT 32, then it is not necessarily to be formatted.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void rbDriveFormatFat32_Checked(object sender, RoutedEventArgs e)
        {
            // Only a drive that is already FAT32 lets the user untick formatting; for any other
            // current format, the checkbox state set earlier is kept.
            if (this.currentDriveFormat.Equals(DriveFormatFat32))
            {
                this.cbFormat.IsEnabled = true;
            }
        }

        /// <summary>
        /// Formart Drive(USB Key) to a normalized format
        /// the drive letter is lower case and the ":\" added
        /// </summary>
        /// <param name="drive"></param>
        /// <returns></returns>
        private string FormatDrive(string drive)
        {
            // Only the first character is kept, so "E:\folder" becomes "e:\" to match
            // DriveInfo.Name in lower case; an empty or all-space string gives an empty result.
            string temp = drive.Trim().ToLower();
            if (temp.Length == 0) return string.Empty;
            return string.Format(@"{0}:\", temp.Substring(0, 1));
        }

        /// <summary>
        /// Get current USB key format information
        /// contains USB drive type and format
        /// </summary>
        /// <returns></returns>
        private bool GetDriveInformation(string formattedDrive, out bool isRemovable, out string driveFormat)
        {
            bool succeed = false;

            // select a usb drive
            DriveInfo di = DriveInfo.GetDrives().FirstOrDefault(d => d.Name.ToLower() == formattedDrive);
            if (di == null)
            {
                isRemovable = false;
                driveFormat = string.Empty;
                return succeed;
            }

            // Reading DriveFormat throws when the drive is not ready, for example an empty card
            // reader; both out values are then reset and false is returned.
            try
            {
                isRemovable = di.DriveType == DriveType.Removable;
                driveFormat = di.DriveFormat;
                succeed = true;
            }
            catch (Exception)
            {
                isRemovable = false;
                driveFormat = string.Empty;
            }

            return succeed;
        }

        /// <summary>
        /// if the input value if not equal to anything both button and textbox, update the drive format
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tbUSBKeyLoc_LostFocus(object sender, RoutedEventArgs e)
        {
            IInputElement inputElement = Keyboard.FocusedElement;
            // When focus has moved to the browse button, the check is skipped, so only the drive
            // picked in the dialog is checked and not the text typed before the click.
            if (inputElement is Button)
            {
                Button button = inputElement as Button;
                if (button.Name.Equals("btnUSBKeyLoc"))
                    return;
            }

            // Empty text is left alone; for non-empty text the drive is looked up by its first
            // letter only, through FormatDrive inside CheckSelectedDrive.
            if (tbUSBKeyLoc.Text.Length > 0)
                this.CheckSelectedDrive(tbUSBKeyLoc.Text);
        }

        /// <summary>
        /// Click button1 to select the cer file
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnCertFile1_Click(object sender, RoutedEventArgs e)
        {
            ExportCertificateHashModel model = DataContext as ExportCertificateHashModel;
            // GetFilePath writes the chosen path into the model's Certificate1 object in place.
            this.GetFilePath(model.Certificate1);
        }

        /// <summary>
        /// Click button2 to select the cer file
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnCertFile2_Click(object sender, RoutedEventArgs e)
        {
            ExportCertificateHashModel model = DataContext as ExportCertificateHashModel;
            this.GetFilePath(model.Certificate2);
        }

        /// <summary>
        /// Click button3 to select the cer file
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnCertFile3_Click(object sender, RoutedEventArgs e)
        {
            ExportCertificateHashModel model = DataContext as ExportCertificateHashModel;
            this.GetFilePath(model.Certificate3);
        }

        /// <summary>
        /// Get filepath of the file selected by the user
        /// </summary>
        /// <param name="cert"></param>
        private void GetFilePath(Certificate cert)
        {
            // The file dialog can change the process's current directory, so it is saved here and
            // restored in finally; later relative paths then resolve as before.
            string currentDir = Directory.GetCurrentDirectory();
            try
            {
                Microsoft.Win32.OpenFileDialog executableDialog = new Microsoft.Win32.OpenFileDialog();
                executableDialog.Multiselect = false;
                executableDialog.Title = Properties.Settings.Default.Msg_SelCertFile;
                executableDialog.ValidateNames = true;
                executableDialog.Filter = Properties.Settings.Default.Filter_CertificateFiles;
                if (executableDialog.ShowDialog().GetValueOrDefault())
                {
                    // Cancelling the dialog leaves CertificatePath unchanged.
                    cert.CertificatePath = executableDialog.FileName;
                }
            }
            finally
            {
                if (Directory.GetCurrentDirectory() != currentDir)
                {
                    Directory.SetCurrentDirectory(currentDir);
                }
            }
        }

        /// <summary>
        /// set default value
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cbSetupFileVer_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ExportCertificateHashModel model = DataContext as ExportCertificateHashModel;

            // A value of 0 counts as nothing chosen and changes no controls. Versions 1 and 2 lock
            // the hash to SHA1 and keep OOB provisioning on. Any later version preselects SHA1 and
            // OOB provisioning but lets the user change both.
            if (model.SetupFileVersion > 0)
            {
                if (model.SetupFileVersion.In(1, 2))
                {
                    this.rbHashAlogSHA1.IsChecked = true;
                    this.rbHashAlogSHA256.IsEnabled = false;
                    this.rbHashAlogSHA384.IsEnabled = false;

                    this.cbOOBProv.IsChecked = true;
                    this.cbOOBProv.IsEnabled = false;
                }
                else
                {
                    this.rbHashAlogSHA1.IsChecked = true;
                    this.rbHashAlogSHA256.IsEnabled = true;
                    this.rbHashAlogSHA384.IsEnabled = true;

                    this.cbOOBProv.IsChecked = true;
                    this.cbOOBProv.IsEnabled = true;
                }
            }
        }


    }
}
