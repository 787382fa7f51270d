using System.Text;
using Torritix.SccmPlugin.AMTPlugin.Utils.Encryption;
using Torritix.SccmPlugin.AMTPlugin.Utils.Logging;

namespace Torritix.SccmPlugin.AMTPlugin.Data.Tasks
{
    public class ConfigureBIOSPassword : Task
	{
		#region Private members
		private string _adminPassword;
		private bool _adminPasswordSet;
		private bool _adminPasswordLengthSet;
		private int _adminPasswordMin;
		private int _adminPasswordMax;
		private bool _adminPasswordClear;
		private string _systemPassword;
		private bool _systemPasswordSet;
		private bool _systemPasswordLengthSet;
		private int _systemPasswordMin;
		private int _systemPasswordMax;
		private bool _systemPasswordClear;
        private bool _continueOnError;
        private bool _reboot;
		#endregion

		/// <summary>
		/// Sets the task type
		/// </summary>
		public ConfigureBIOSPassword()
		{
			TaskType = TaskType.ConfigureBIOSPassword;
			AdminPassword = "";
			AdminPasswordMin = 0;
			AdminPasswordMax = 0;
			SystemPassword = "";
			SystemPasswordMin = 0;
			SystemPasswordMax = 0;
            ContinueOnError = true;
            Reboot = true;
		}

		#region Public methods
        ///<summary>
        ///Gets and sets the Admin password. 
        ///</summary>
		public string AdminPassword
		{
			get { return Cryptor.UnprotectPassword(_adminPassword); }
			set
			{
				_adminPassword = Cryptor.ProtectPassword(value);
				OnPropertyChanged("AdminPassword");
			}
		}

        ///<summary>
        ///gets and sets the encrypted value of the Admin Password
        ///</summary>
        public string AdminPasswordEncrypted
        {
		get { return _adminPassword;}
		set {_adminPassword= value;}
        }

        ///<summary>
        ///Is admin password already set.
        ///</summary>
        public bool AdminPasswordSet
        {
            get { return _adminPasswordSet; }
            set { _adminPasswordSet = value; OnPropertyChanged("AdminPasswordSet"); }
        }

        ///<summary>
        ///Is admin password length set.
        ///</summary>
        public bool AdminPasswordLengthSet
        {
            get { return _adminPasswordLengthSet; }
            set { _adminPasswordLengthSet = value; OnPropertyChanged("AdminPasswordLengthSet"); }
        }

        ///<summary>
        ///Sets admin password minimum.
        ///</summary>
        public int AdminPasswordMin
		{
			get { return _adminPasswordMin;}
			set { _adminPasswordMin = value; OnPropertyChanged("AdminPasswordMin");}
		}

        ///<summary>
        ///Sets admin password max.
        ///</summary>
        public int AdminPasswordMax
		{
			get { return _adminPasswordMax;}
			set { _adminPasswordMax = value; OnPropertyChanged("AdminPasswordMax");}
		}

        ///<summary>
        ///Toggles admin password clear.
        ///</summary>
        public bool AdminPasswordClear
        {
            get { return _adminPasswordClear; }
            set { _adminPasswordClear = value; OnPropertyChanged("AdminPasswordClear"); }
        }

        ///<summary>
        ///Gets and sets system password.
        ///</summary>
        public string SystemPassword
		{
			get { return Cryptor.UnprotectPassword(_systemPassword); }
			set
			{
				_systemPassword = Cryptor.ProtectPassword(value);
				OnPropertyChanged("SystemPassword");
			}
		}

        ///<summary>
        ///gets and sets the encrypted value of the System Password
        ///</summary>
        public string SystemPasswordEncrypted
        {
		get { return _systemPassword;}
		set {_systemPassword= value;}
        }

        ///<summary>
        ///Is system password set.
        ///</summary>
        public bool SystemPasswordSet { 
            get { return _systemPasswordSet; } 
            set { _systemPasswordSet = value; OnPropertyChanged("SystemPasswordSet"); } 
        }
		
        ///<summary>
        ///Is system password length set.
        ///</summary>
        public bool SystemPasswordLengthSet { 
            get { return _systemPasswordLengthSet; } 
            set { _systemPasswordLengthSet = value; OnPropertyChanged("SystemPasswordLengthSet"); } 
        }

        ///<summary>
        ///Toggles system password clear.
        ///</summary>
        public bool SystemPasswordClear
        {
            get { return _systemPasswordClear; }
            set { _systemPasswordClear = value; OnPropertyChanged("SystemPasswordClear"); }
        }

        ///<summary>
        ///Sets system password minimum
        ///</summary>
        public int SystemPasswordMin
        {
            get { return _systemPasswordMin; }
            set { _systemPasswordMin = value; OnPropertyChanged("SystemPasswordMin"); }
        }

        ///<summary>
        ///Sets system password max
        ///</summary>
        public int SystemPasswordMax
        {
            get { return _systemPasswordMax; }
            set { _systemPasswordMax = value; OnPropertyChanged("SystemPasswordMax"); }
        }

        ///<summary>
        ///Toggles continue if error.
        ///</summary>
        public bool ContinueOnError
        {
            get { return _continueOnError; }
            set { _continueOnError = value; OnPropertyChanged("ContinueOnError"); }
        }

        ///<summary>
        ///Toggles system reboot.
        ///</summary>
        public bool Reboot
        {
            get { return _reboot; }
            set { _reboot = value; OnPropertyChanged("Reboot"); }
        }
		#endregion

		#region Overrides
		///<summary>
		///Method to convert the current class into something readable.
		///</summary>
		public override string ToString()
		{
            StringBuilder stringBuilder = new StringBuilder(base.ToString() + Log.STR_DELIM);
			stringBuilder.Append("AdminPasswordClear: " + AdminPasswordClear + Log.STR_DELIM);
			stringBuilder.Append("AdminPasswordSet: " + AdminPasswordSet + Log.STR_DELIM);
			stringBuilder.Append("AdminPasswordLengthSet: " + AdminPasswordLengthSet + Log.STR_DELIM);
			stringBuilder.Append("AdminPasswordMin: " + AdminPasswordMin + Log.STR_DELIM);
			stringBuilder.Append("AdminPasswordMax: " + AdminPasswordMax + Log.STR_DELIM);
			stringBuilder.Append("SystemPasswordClear: " + SystemPasswordClear + Log.STR_DELIM);
			stringBuilder.Append("SystemPasswordSet: " + SystemPasswordSet + Log.STR_DELIM);
			stringBuilder.Append("SystemPasswordLengthSet: " + SystemPasswordLengthSet + Log.STR_DELIM);
			stringBuilder.Append("SystemPasswordMin: " + SystemPasswordMin + Log.STR_DELIM);
			stringBuilder.Append("SystemPasswordMax: " + SystemPasswordMax + Log.STR_DELIM);
			stringBuilder.Append("ContinueOnError: " + ContinueOnError + Log.STR_DELIM);
			stringBuilder.Append("Reboot: " + Reboot + Log.CLASS_END);
			return stringBuilder.ToString();
		}
		#endregion
	}
}
