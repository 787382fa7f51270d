/*
 * Task describing a boot configuration: a boot order that maps each device to a position, plus
 * persistence, continue-on-error and reboot flags. The three flag setters call OnPropertyChanged
 * so that PropertyChanged listeners are told about changes. Replacing or editing BootOrder raises
 * no notification.
 */
using Torritix.AMTPlugin.Utils;
using Torritix.AMTPlugin.Utils.Logging;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace Torritix.AMTPlugin.Data.Tasks
{
	public class ConfigureBoot : Task, INotifyPropertyChanged
    {
        public IDictionary<BootDevice, int> BootOrder { get; set; }

        private Persistence _persistence;
        public Persistence Persistence
        {
            get { return _persistence;}
            set { _persistence = value; OnPropertyChanged("Persistence"); }
        }

        private bool _continueOnError;
        public bool ContinueOnError
        {
            get { return _continueOnError; }
            set { _continueOnError = value; OnPropertyChanged("ContinueOnError"); }
        }

        private bool _reboot;
        public bool Reboot
        {
            get { return _reboot; }
            set { _reboot = value; OnPropertyChanged("Reboot"); }
        }		
		
		/// <summary>
		/// Defaults are an empty boot order, Persistence set to Undefined, and both ContinueOnError
		/// and Reboot set to true.
		/// </summary>
		public ConfigureBoot()
		{
            Log.write(LogLevel.VERBOSE, "TASKS-CBT1: Entering");
			this.TaskType = TaskType.ConfigureBoot;
			this.BootOrder = new Dictionary<BootDevice, int>();
			this.Persistence = Persistence.Undefined;
			this.ContinueOnError = true;
			this.Reboot = true;
		}

        /// <summary>
        /// Chains to the default constructor first so that BootOrder exists before the five default
        /// devices are added, ranked 1 (InternalHDD) to 5 (DisketteDrive).
        /// </summary>
        public ConfigureBoot(bool addBootOrderList) : this()
        {
            Log.write(LogLevel.VERBOSE, "TASKS-CBT2: Entering ");
			if (addBootOrderList)
			{
				this.BootOrder.Add(BootDevice.InternalHDD, 1);
				this.BootOrder.Add(BootDevice.CdDvdDrive, 2);
				this.BootOrder.Add(BootDevice.OnboardNIC, 3);
				this.BootOrder.Add(BootDevice.USBDevice, 4);
				this.BootOrder.Add(BootDevice.DisketteDrive, 5);
			}
		}

        public override string ToString()
		{
			// Writes each entry as Device[position] followed by a space, for example
			// "InternalHDD[1] CdDvdDrive[2] ". Entries follow dictionary enumeration order, not
			// position order.
			string bootOrder = this.BootOrder.Keys.Aggregate(string.Empty, (current, bootDevice) => current + bootDevice + "[" + BootOrder[bootDevice] + "] ");

			return base.ToString() + Log.STR_DELIM + "bootOrder: " + bootOrder + Log.STR_DELIM + "persistence: " + this.Persistence + Log.STR_DELIM + "continueOnError: " + this.ContinueOnError + Log.STR_DELIM + "reboot: " + this.Reboot + Log.CLASS_END;
		}
	}
}
