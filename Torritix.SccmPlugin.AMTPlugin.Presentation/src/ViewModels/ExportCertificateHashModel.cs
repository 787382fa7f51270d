/*
 * Holds the settings for exporting certificate hashes as bindable properties, each setter storing
 * its value and raising OnPropertyChanged with the property's name. The constructor builds the
 * setup file version choices from a new Certificate and puts a placeholder from settings in front
 * of them. It also fills defaults: 1000 lines, KVM user consent on, and three certificates whose
 * friendly names come from one format setting. GetSetupFileVersion turns a position in that choice
 * list back into a version string.
 */
using Torritix.SccmPlugin.AMTPlugin.Data.Storage;
using Torritix.SccmPlugin.AMTPlugin.Data.Tasks;
using Torritix.SccmPlugin.AMTPlugin.Presentation.Properties;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;

namespace Torritix.SccmPlugin.AMTPlugin.Presentation.ViewModels
{
    public class ExportCertificateHashModel : BaseViewModel
    {
        /// <summary>
        /// Initial value for Lines, set through the property in the constructor.
        /// </summary>
        private const int DEFAULT_LINES = 1000;

        public ExportCertificateHashModel() : base()
        {
            var cert = new Certificate();
            SetupFileVersions = cert.SetupFileVersions.Select(sfv => new ComboBoxItem() { Content = sfv }).ToList();
            // The placeholder at position 0 shifts every version one place down, which
            // GetSetupFileVersion undoes.
            SetupFileVersions.Insert(0, new ComboBoxItem() { Content = Settings.Default.CBoxSel });

            // Initialize Properties
            this.Lines = DEFAULT_LINES;
            this.KVMUserConsent = true;
            this.Certificate1 = new Certificate();
            this.Certificate2 = new Certificate();
            this.Certificate3 = new Certificate();

            // The setting is used as a format string whose {0} receives 1, 2 or 3, giving each
            // certificate its own default name.
            var cn = Settings.Default.Default_CertName;
            this.Certificate1.FriendlyName = string.Format(cn, 1);
            this.Certificate2.FriendlyName = string.Format(cn, 2);
            this.Certificate3.FriendlyName = string.Format(cn, 3);
        }

        /// <summary>
        /// Subtracts one to skip the placeholder: position 2 in SetupFileVersions returns the
        /// version at index 1 of a fresh Certificate's list, and position 0, the placeholder, has
        /// no version. A new Certificate is built on each call, so this matches the choice list
        /// only while every Certificate exposes the same versions in the same order.
        /// </summary>
        public string GetSetupFileVersion(int fileVersionIndex)
        {
            return new Certificate().SetupFileVersions[fileVersionIndex - 1];
        }

        #region Properties
        /// <summary>
        /// These setters raise change notification on every assignment, even when the value is
        /// unchanged. They name the property by a string, which must be renamed along with it.
        /// </summary>
        private Certificate _certificate1;
        public Certificate Certificate1
        {
            get { return _certificate1; }
            set
            {
                this._certificate1 = value;
                this.OnPropertyChanged("Certificate1");
            }
        }

        private Certificate _certificate2;
        public Certificate Certificate2
        {
            get { return _certificate2; }
            set
            {
                this._certificate2 = value;
                this.OnPropertyChanged("Certificate2");
            }
        }

        private Certificate _certificate3;
        public Certificate Certificate3
        {
            get { return _certificate3; }
            set
            {
                this._certificate3 = value;
                this.OnPropertyChanged("Certificate3");
            }
        }

        private bool _kvmUserConsent;
        public bool KVMUserConsent
        {
            get { return _kvmUserConsent; }
            set
            {
                this._kvmUserConsent = value;
                this.OnPropertyChanged("KVMUserConsent");
            }
        }

        /// <summary>
        /// Built once in the constructor; the private setter keeps callers from replacing the list,
        /// though its items can still be changed.
        /// </summary>
        public List<ComboBoxItem> SetupFileVersions { get; private set; }

        private int _setupFileVersion;
        public int SetupFileVersion
        {
            get { return _setupFileVersion; }
            set
            {
                this._setupFileVersion = value;
                this.OnPropertyChanged("SetupFileVersion");
            }
        }

        /// <summary>
        /// FileSystem, HashAlgorithm, SetupFileVersion and the password, drive and location fields
        /// are not set by the constructor and keep their type defaults until a value is assigned.
        /// </summary>
        private FileSystem _fileSystem;
        public FileSystem FileSystem
        {
            get { return _fileSystem; }
            set
            {
                this._fileSystem = value;
                this.OnPropertyChanged("FileSystem");
            }
        }

        private HashAlgorithm _hashAlgorithm;
        public HashAlgorithm HashAlgorithm
        {
            get { return _hashAlgorithm; }
            set
            {
                this._hashAlgorithm = value;
                this.OnPropertyChanged("HashAlgorithm");
            }
        }

        private bool _formatDrive;
        public bool FormatDrive
        {
            get { return _formatDrive; }
            set
            {
                this._formatDrive = value;
                this.OnPropertyChanged("FormatDrive");
            }
        }

        private bool _consumable;
        public bool Consumable
        {
            get { return _consumable; }
            set
            {
                this._consumable = value;
                this.OnPropertyChanged("Consumable");
            }
        }

        private int _lines;
        public int Lines
        {
            get { return _lines; }
            set
            {
                this._lines = value;
                this.OnPropertyChanged("Lines");
            }
        }

        private bool _oobProvisioning;
        public bool OOBProvisioning
        {
            get { return _oobProvisioning; }
            set
            {
                this._oobProvisioning = value;
                this.OnPropertyChanged("OOBProvisioning");
            }
        }

        private string _currentPassword;
        public string CurrentPassword
        {
            get { return _currentPassword; }
            set
            {
                this._currentPassword = value;
                this.OnPropertyChanged("CurrentPassword");
            }
        }

        private string _newPassword;
        public string NewPassword
        {
            get { return _newPassword; }
            set
            {
                this._newPassword = value;
                this.OnPropertyChanged("NewPassword");
            }
        }

        private string _confirmPassword;
        public string ConfirmPassword
        {
            get { return _confirmPassword; }
            set
            {
                this._confirmPassword = value;
                this.OnPropertyChanged("ConfirmPassword");
            }
        }

        private string _USBKeyLocation;
        public string USBKeyLocation
        {
            get { return _USBKeyLocation; }
            set
            {
                this._USBKeyLocation = value;
                this.OnPropertyChanged("USBKeyLocation");
            }
        }
        #endregion
    }
}
