using System;
using System.Text;
using Torritix.AMTPlugin.Utils.Encryption;
using Torritix.AMTPlugin.Utils.Logging;

namespace Torritix.AMTPlugin.Data.Tasks
{
    /// <summary>
    /// A meta object encapsulating a setup BIOS password with WMI task
    /// </summary>
    public class ConfigureBIOSPassword : Task
    {
        /// <summary>
        /// The password to be validated against the current setup password
        /// </summary>
        private string _adminPassword;

        /// <summary>
        /// True if admin password is set, false otherwise
        /// </summary>
        private Boolean _adminPasswordSet;

        /// <summary>
        /// True if the new password has length in the range defined by AdminPasswordMin and AdminPasswordMax
        /// </summary>
        private Boolean _adminPasswordLengthSet;

        /// <summary>
        /// The minimum length for a new admin password
        /// </summary>
        private Int32 _adminPasswordMin;

        /// <summary>
        /// The maximum length for a new admin password
        /// </summary>
        private Int32 _adminPasswordMax;

        /// <summary>
        /// True if admin password is clear, false otherwise
        /// </summary>
        private Boolean _adminPasswordClear;

        /// <summary>
        /// The password to be validated against the system password
        /// </summary>
        private string _systemPassword;

        /// <summary>
        /// True if system password is set, false otherwise
        /// </summary>
        private Boolean _systemPasswordSet;

        /// <summary>
        /// True if the new password has length in the range defined by SystemPasswordMin and SystemPasswordMax
        /// </summary>
        private Boolean _systemPasswordLengthSet;

        /// <summary>
        /// The minimum length for a new system password
        /// </summary>
        private Int32 _systemPasswordMin;

        /// <summary>
        /// The maximum length for a new system password
        /// </summary>
        private Int32 _systemPasswordMax;

        /// <summary>
        /// True if system password is clear, false otherwise
        /// </summary>
        private Boolean _systemPasswordClear;

        /// <summary>
        /// True to continue password changes even if one fails, false to return on first error
        /// </summary>
        private Boolean _continueOnError;

        /// <summary>
        /// True to reboot system after password changes
        /// </summary>
        private Boolean _reboot;

        /// <summary>
        /// Constructs a ConfigureBIOSPassword task
        /// </summary>
        public ConfigureBIOSPassword()
        {
            // Defaults go through the public setters, so the empty passwords are stored already
            // protected and change notifications fire during construction.
            TaskType = TaskType.ConfigureBIOSPassword;
            AdminPassword = "";
            AdminPasswordMin = 0;
            AdminPasswordMax = 0;

            SystemPassword = "";
            SystemPasswordMin = 0;
            SystemPasswordMax = 0;

            // Both flags default to true, so a task built without changes keeps going after a
            // failed change and reboots afterwards.
            ContinueOnError = true;
            Reboot = true;
        }

        /// <summary>
        /// The password to be validated against the setup password
        /// </summary>
        public String AdminPassword
        {
            get
            {
                // Each read unprotects the stored text, so the plain password is only held in
                // memory when asked for.
                return Cryptor.UnprotectPassword(_adminPassword);
            }
            set
            {
                // The setter stores only the protected form; the plain value passed in is not kept
                // in a field.
                _adminPassword = Cryptor.ProtectPassword(value);
                OnPropertyChanged("AdminPassword");
            }
        }

        /// <summary>
        /// This gives the stored protected text as is, for saving or reloading a task without
        /// unprotecting it, and it raises no change event.
        /// </summary>
        public String AdminPasswordEncrypted
        {
            get
            {
                return _adminPassword;
            }
            set
            {
                // The value is stored unchanged, so it must already be in the protected form that
                // UnprotectPassword expects, or the AdminPassword getter will fail or return wrong
                // text.
                _adminPassword = value;
            }
        }

        /// <summary>
        /// Returns true if admin password is set, false otherwise
        /// </summary>
        public Boolean AdminPasswordSet
        {
            get
            {
                return _adminPasswordSet;
            }
            set
            {
                _adminPasswordSet = value;
                OnPropertyChanged("AdminPasswordSet");
            }
        }

        /// <summary>
        /// Returns True if the new password has length in the range defined by AdminPasswordMin and AdminPasswordMax
        /// </summary>
        public Boolean AdminPasswordLengthSet
        {
            get
            {
                return _adminPasswordLengthSet;
            }
            set
            {
                _adminPasswordLengthSet = value;
                OnPropertyChanged("AdminPasswordLengthSet");
            }
        }

        /// <summary>
        /// Returns the minimum length for a new admin password. If not specified this value is 0
        /// </summary>
        public Int32 AdminPasswordMin
        {
            get
            {
                return _adminPasswordMin;
            }
            // A minimum of 0 means no limit was given; no check ties it to AdminPasswordMax.
            set
            {
                _adminPasswordMin = value;
                OnPropertyChanged("AdminPasswordMin");
            }
        }

        /// <summary>
        /// Returns the maximum length for a new admin password. If not specified this value is 0
        /// </summary>
        public Int32 AdminPasswordMax
        {
            get
            {
                return _adminPasswordMax;
            }
            set
            {
                _adminPasswordMax = value;
                OnPropertyChanged("AdminPasswordMax");
            }
        }

        /// <summary>
        /// Returns true if admin password is clear, false otherwise
        /// </summary>
        public Boolean AdminPasswordClear
        {
            get
            {
                return _adminPasswordClear;
            }
            set
            {
                _adminPasswordClear = value;
                OnPropertyChanged("AdminPasswordClear");
            }
        }

        /// <summary>
        /// The password to be validated against the system password
        /// </summary>
        public String SystemPassword
        {
            get
            {
                return Cryptor.UnprotectPassword(_systemPassword);
            }
            set
            {
                // Same as the admin password: only the protected form is stored, and each read
                // unprotects it again.
                _systemPassword = Cryptor.ProtectPassword(value);
                OnPropertyChanged("SystemPassword");
            }
        }

        /// <summary>
        /// Raw protected text for storage; setting it skips protection and raises no change event.
        /// </summary>
        public String SystemPasswordEncrypted
        {
            get
            {
                return _systemPassword;
            }
            set
            {
                // Anything assigned here must already be protected text, since the SystemPassword
                // getter unprotects it on each read.
                _systemPassword = value;
            }
        }

        /// <summary>
        /// Returns true if system password is set, false otherwise
        /// </summary>
        public Boolean SystemPasswordSet
        {
            get
            {
                return _systemPasswordSet;
            }
            set
            {
                _systemPasswordSet = value;
                OnPropertyChanged("SystemPasswordSet");
            }
        }

        /// <summary>
        /// Returns True if the new password has length in the range defined by SystemPasswordMin and SystemPasswordMax
        /// </summary>
        public Boolean SystemPasswordLengthSet
        {
            get
            {
                return _systemPasswordLengthSet;
            }
            set
            {
                _systemPasswordLengthSet = value;
                OnPropertyChanged("SystemPasswordLengthSet");
            }
        }

        /// <summary>
        /// Returns the minimum length for a new system password. If not specified this value is 0
        /// </summary>
        public Int32 SystemPasswordMin
        {
            get
            {
                return _systemPasswordMin;
            }
            set
            {
                _systemPasswordMin = value;
                OnPropertyChanged("SystemPasswordMin");
            }
        }

        /// <summary>
        /// Returns the maximum length for a new system password. If not specified this value is 0
        /// </summary>
        public Int32 SystemPasswordMax
        {
            get
            {
                return _systemPasswordMax;
            }
            set
            {
                _systemPasswordMax = value;
                OnPropertyChanged("SystemPasswordMax");
            }
        }

        /// <summary>
        /// Returns true if system password is clear, false otherwise
        /// </summary>
        public Boolean SystemPasswordClear
        {
            get
            {
                return _systemPasswordClear;
            }
            set
            {
                _systemPasswordClear = value;
                OnPropertyChanged("SystemPasswordClear");
            }
        }

        /// <summary>
        /// Returns true to continue password changes even if one fails, false to return on first error
        /// </summary>
        public Boolean ContinueOnError
        {
            get
            {
                return _continueOnError;
            }
            set
            {
                _continueOnError = value;
                OnPropertyChanged("ContinueOnError");
            }
        }

        /// <summary>
        /// Returns true to reboot system after password changes
        /// </summary>
        public Boolean Reboot
        {
            get
            {
                return _reboot;
            }
            set
            {
                _reboot = value;
                OnPropertyChanged("Reboot");
            }
        }

        /// <summary>
        /// "configureBIOSPassword{networkAddress: IP, AdminPasswordClear: false, AdminPasswordSet: false, AdminPasswordLengthSet: false, AdminPasswordMin: 0,
        /// AdminPasswordMax: 0, SystemPasswordClear: false, SystemPasswordSet: false, SystemPasswordLengthSet: false, SystemPasswordMin: 0,
        /// SystemPasswordMax: 0, ContinueOnError: true, Reboot: true, resultCode: NOT_EXECUTED, dateTime: DOMAIN\username}"
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // Neither password appears in this text, protected or plain, so it can be logged; a
            // new password field added here should follow that rule.
            StringBuilder strBuilder = new StringBuilder(base.ToString() + Log.STR_DELIM);
            strBuilder.Append("AdminPasswordClear: " + AdminPasswordClear + Log.STR_DELIM);
            strBuilder.Append("AdminPasswordSet: " + AdminPasswordSet + Log.STR_DELIM);
            strBuilder.Append("AdminPasswordLengthSet: " + AdminPasswordLengthSet + Log.STR_DELIM);
            strBuilder.Append("AdminPasswordMin: " + AdminPasswordMin + Log.STR_DELIM);
            strBuilder.Append("AdminPasswordMax: " + AdminPasswordMax + Log.STR_DELIM);
            strBuilder.Append("SystemPasswordClear: " + SystemPasswordClear + Log.STR_DELIM);
            strBuilder.Append("SystemPasswordSet: " + SystemPasswordSet + Log.STR_DELIM);
            strBuilder.Append("SystemPasswordLengthSet: " + SystemPasswordLengthSet + Log.STR_DELIM);
            strBuilder.Append("SystemPasswordMin: " + SystemPasswordMin + Log.STR_DELIM);
            strBuilder.Append("SystemPasswordMax: " + SystemPasswordMax + Log.STR_DELIM);
            strBuilder.Append("ContinueOnError: " + ContinueOnError + Log.STR_DELIM);
            // CLASS_END closes the text left open by the base task's ToString, so it must stay
            // last.
            strBuilder.Append("Reboot: " + Reboot + Log.CLASS_END);
            return strBuilder.ToString();
        }
    }
}
