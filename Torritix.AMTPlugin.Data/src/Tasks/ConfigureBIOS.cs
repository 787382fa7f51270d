using System.Collections.Generic;
using System.Linq;
using System.Text;
using SchemaTasks = Torritix.AMTPlugin.Data.Tasks;
using Log = Torritix.AMTPlugin.Utils.Logging.Log;

namespace Torritix.AMTPlugin.Data.Tasks
{
    /// <summary>
    /// Create the data structures for ConfigureBIOS tasks.
    /// </summary>
    public class ConfigureBIOS : Task
    {
        private ICollection<BIOSAttribute> _colBiosAttributes;
        private bool _continueOnError;
        private bool _continueOnUnavailableBiosAttribute;
        private bool _reboot;

        /// <summary>
        /// Constructor
        /// </summary>
        public ConfigureBIOS()
        {
            this.TaskType = SchemaTasks.TaskType.ConfigureBIOS;

            // Set default values.
            this.ColBIOSAttributes = new List<BIOSAttribute>();
            this.ContinueOnError = true;
            this.ContinueOnUnavailableBiosAttribute = true;
            this.Reboot = true;
        }

        /// <summary>
        /// Collection of BIOS Attributes.
        /// </summary>
        public ICollection<BIOSAttribute> ColBIOSAttributes
        {
            get
            {
                return _colBiosAttributes;
            }
            set
            {
                _colBiosAttributes = value;
            }
        }

        /// <summary>
        /// Flag to indicate that the task process should continue processing remaining configurations after an error.
        /// </summary>
        public bool ContinueOnError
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
        /// Flag to indicate that the task process should continue processing remaining configurations after a
        /// BIOS attribute was not available.
        /// </summary>
        public bool ContinueOnUnavailableBiosAttribute
        {
            get
            {
                return _continueOnUnavailableBiosAttribute;
            }
            set
            {
                _continueOnUnavailableBiosAttribute = value;
                OnPropertyChanged("ContinueOnUnavailableBiosAttribute");
            }
        }

        /// <summary>
        /// Flag to indicate whether the client should be restarted after the task is completed.
        /// </summary>
        public bool Reboot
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
        /// Logging support.
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder(base.ToString() + Log.STR_DELIM);
            foreach (BIOSAttribute bA in this.ColBIOSAttributes)
            {
                sb.Append(bA.AttributeName);
                sb.Append(" = ");
                sb.Append(bA.AttributeValue);
                sb.Append(Log.STR_DELIM);
            }

            sb.Append("ContinueOnError: " + this.ContinueOnError +
                Log.STR_DELIM);
            sb.Append("Reboot: " + this.Reboot +
                Log.CLASS_END);

            return sb.ToString();
        }
    }
}
