using Torritix.AMTPlugin.Data.Tasks;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using Torritix.AMTPlugin.Data.Storage;

namespace Torritix.AMTPlugin.Presentation.ViewModels
{
    /// <summary>
    /// The Model/ViewModel which represents information collected for Export Certificate Hash in the user interface.
    /// </summary>
    /// <seealso cref="Torritix.AMTPlugin.Presentation.ViewModels.BaseViewModel" />
    public class ExportCertificateHashModel : BaseViewModel
    {
        /// <summary>
        /// Initial value of Lines, applied in the constructor.
        /// </summary>
        private const int DefaultLines = 1000;
        private Certificate _certificate1;
        private Certificate _certificate2;
        private Certificate _certificate3;
        private bool _kvmUserConsent;
        private int _setupFileVersion;
        private FileSystem _fileSystem;
        private HashAlgorithm _hashAlgorithm;
        private bool _formatDrive;
        private bool _consumable;
        private int _lines;
        private bool _oobProvisioning;
        private string _currentPassword;
        private string _newPassword;
        private string _confirmPassword;
        private string _USBKeyLocation;

        /// <summary>
        /// Initializes a new instance of the <see cref="ExportCertificateHashModel"/> class.
        /// </summary>
        public ExportCertificateHashModel()
        {
            // This Certificate instance is created only to read its SetupFileVersions list and is
            // then discarded.
            var certificate = new Certificate();
            this.SetupFileVersions = certificate.SetupFileVersions.Select(sfv => new ComboBoxItem
            {
                Content = sfv,
            }).ToList();

            // The placeholder at index 0 moves every real version up one place. Combo box index N
            // therefore maps to SetupFileVersions[N-1], which GetSetupFileVersion depends on.
            this.SetupFileVersions.Insert(0, new ComboBoxItem
            {
                Content = Torritix.AMTPlugin.Presentation.Properties.Settings.Default.CBoxSel,
            });

            // The defaults go through the property setters, so each one raises PropertyChanged.
            this.Lines = DefaultLines;
            this.KVMUserConsent = true;
            this.Certificate1 = new Certificate();
            this.Certificate2 = new Certificate();
            this.Certificate3 = new Certificate();
            string generic = Torritix.AMTPlugin.Presentation.Properties.Settings.Default.Default_CertName;
            // Only the first certificate starts with an empty name. The second and third get the
            // generic setting name with their number filled into its format placeholder.
            this.Certificate1.FriendlyName = String.Empty;
            this.Certificate2.FriendlyName = String.Format(generic, 2);
            this.Certificate3.FriendlyName = String.Format(generic, 3);

        }

        /// <summary>
        /// Gets the setup file version.
        /// </summary>
        /// <param name="fileVersionIndex">setup file version's index value</param>
        /// <returns>
        /// setup file version.
        /// </returns>
        /// <example>GetSetupFileVersion(1) = "1.1"</example>
        public string GetSetupFileVersion(int fileVersionIndex)
        {
            // This creates a new Certificate on every call, just to reach the version list.
            var certificate = new Certificate();
            // The index is 1-based to match the combo box with its placeholder. For example, index
            // 1 returns the first real version. An index of 0 or past the list count is out of
            // range and throws.
            return certificate.SetupFileVersions[fileVersionIndex - 1];
        }

        /// <summary>Gets or sets the certificate1.</summary>
        /// <value>The certificate1.</value>
        public Certificate Certificate1
        {
            get { return this._certificate1; }
            set
            {
                // This setter and the ones below raise PropertyChanged on every assignment, even
                // when the value does not change. Each string argument must match its property
                // name exactly, or bindings will not refresh.
                this._certificate1 = value;
                this.OnPropertyChanged("Certificate1");
            }
        }

        /// <summary>Gets or sets the certificate2.</summary>
        /// <value>The certificate2.</value>
        public Certificate Certificate2
        {
            get { return this._certificate2; }
            set
            {
                this._certificate2 = value;
                this.OnPropertyChanged("Certificate2");
            }
        }

        /// <summary>Gets or sets the certificate3.</summary>
        /// <value>The certificate3.</value>
        public Certificate Certificate3
        {
            get { return this._certificate3; }
            set
            {
                this._certificate3 = value;
                this.OnPropertyChanged("Certificate3");
            }
        }

        /// <summary>Gets or sets a value indicating whether [KVM user consent].</summary>
        /// <value>
        ///   <c>true</c> if [KVM user consent]; otherwise, <c>false</c>.
        /// </value>
        public bool KVMUserConsent
        {
            get { return this._kvmUserConsent; }
            set
            {
                this._kvmUserConsent = value;
                this.OnPropertyChanged("KVMUserConsent");
            }
        }

        /// <summary>Gets or sets the setup file versions.</summary>
        /// <value>The setup file versions.</value>
        public List<ComboBoxItem> SetupFileVersions { get; private set; }

        /// <summary>Gets or sets the setup file version.</summary>
        /// <value>The setup file version.</value>
        public int SetupFileVersion
        {
            get { return this._setupFileVersion; }
            set
            {
                this._setupFileVersion = value;
                this.OnPropertyChanged("SetupFileVersion");
            }
        }

        /// <summary>Gets or sets the file system.</summary>
        /// <value>The file system.</value>
        public FileSystem FileSystem
        {
            get { return this._fileSystem; }
            set
            {
                this._fileSystem = value;
                this.OnPropertyChanged("FileSystem");
            }
        }

        /// <summary>Gets or sets the hash algorithm.</summary>
        /// <value>The hash algorithm.</value>
        public HashAlgorithm HashAlgorithm
        {
            get { return this._hashAlgorithm; }
            set
            {
                this._hashAlgorithm = value;
                this.OnPropertyChanged("HashAlgorithm");
            }
        }

        /// <summary>Gets or sets a value indicating whether [format drive].</summary>
        /// <value><c>true</c> if [format drive]; otherwise, <c>false</c>.</value>
        public bool FormatDrive
        {
            get { return this._formatDrive; }
            set
            {
                this._formatDrive = value;
                this.OnPropertyChanged("FormatDrive");
            }
        }

        /// <summary>Gets or sets a value indicating whether this <see cref="ExportCertificateHashModel"/> is consumable.</summary>
        /// <value>
        ///   <c>true</c> if consumable; otherwise, <c>false</c>.
        /// </value>
        public bool Consumable
        {
            get { return this._consumable; }
            set
            {
                this._consumable = value;
                this.OnPropertyChanged("Consumable");
            }
        }

        /// <summary>Gets or sets the lines.</summary>
        /// <value>The lines.</value>
        public int Lines
        {
            get { return this._lines; }
            set
            {
                this._lines = value;
                this.OnPropertyChanged("Lines");
            }
        }

        /// <summary>Gets or sets a value indicating whether [OOB provisioning].</summary>
        /// <value>
        ///   <c>true</c> if [OOB provisioning]; otherwise, <c>false</c>.
        /// </value>
        public bool OOBProvisioning
        {
            get { return this._oobProvisioning; }
            set
            {
                this._oobProvisioning = value;
                this.OnPropertyChanged("OOBProvisioning");
            }
        }

        /// <summary>Gets or sets the current password.</summary>
        /// <value>The current password.</value>
        public string CurrentPassword
        {
            get { return this._currentPassword; }
            set
            {
                this._currentPassword = value;
                this.OnPropertyChanged("CurrentPassword");
            }
        }

        /// <summary>Gets or sets the new password.</summary>
        /// <value>The new password.</value>
        public string NewPassword
        {
            get { return this._newPassword; }
            set
            {
                this._newPassword = value;
                this.OnPropertyChanged("NewPassword");
            }
        }

        /// <summary>Gets or sets the confirm password.</summary>
        /// <value>The confirm password.</value>
        public string ConfirmPassword
        {
            get { return this._confirmPassword; }
            set
            {
                this._confirmPassword = value;
                this.OnPropertyChanged("ConfirmPassword");
            }
        }

        /// <summary>Gets or sets the USB key location.</summary>
        /// <value>The USB key location.</value>
        public string USBKeyLocation
        {
            get { return this._USBKeyLocation; }
            set
            {
                this._USBKeyLocation = value;
                this.OnPropertyChanged("USBKeyLocation");
            }
        }
    }
}
