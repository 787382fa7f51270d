using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using Torritix.SccmPlugin.AMTPlugin.Utils.Logging;

namespace Torritix.SccmPlugin.AMTPlugin.Data.Tasks
{
    /// <summary>
    /// ConfigureBoot Task:
    /// Sets the specified boot order list and the persistence level.
    /// </summary>
    public class ConfigureBoot : Task, INotifyPropertyChanged
    {
        private Persistence _persistence;
        private bool _continueOnError;
        private bool _reboot;
        /// <summary>
        /// The order in which the boot devices are used for the next boot only or continuously
        /// This is a collection of objects pairing a boot device and its order in the boot sequence.
        /// </summary>
        public IDictionary<BootDevice, int> BootOrder { get; set; }

        /// <summary>
        /// Gets or sets the persistency of the boot sequence
        /// </summary>
        public Persistence Persistence
        {
            get { return _persistence;}
            set { _persistence = value; OnPropertyChanged("Persistence"); }
        }

        /// <summary>
        /// flag indicating whether the task should continue if an error occurs.
        /// </summary>
        public bool ContinueOnError
        {
            get { return _continueOnError; }
            set { _continueOnError = value; OnPropertyChanged("ContinueOnError"); }
        }

        /// <summary>
        /// flag indicating whether a reboot is required to enable the task.
        /// </summary>
        public bool Reboot
        {
            get { return _reboot; }
            set { _reboot = value; OnPropertyChanged("Reboot"); }
        }


        /// <summary>
        /// Default constructor.
        /// </summary>
        public ConfigureBoot()
        {
            TaskType = TaskType.ConfigureBoot;

            BootOrder = new Dictionary<BootDevice, int>();
            Persistence = Persistence.Undefined;
            ContinueOnError = true;
            Reboot = true;
        }

        /// <summary>
        /// Constructor with added boot order list
        /// </summary>
        /// <param name="addBootOrderList"></param>
        public ConfigureBoot(Boolean addBootOrderList)
            : this()
        {
             if( addBootOrderList )
            {
                BootOrder.Add(BootDevice.InternalHDD, 1);
                BootOrder.Add(BootDevice.CdDvdDrive, 2);
                BootOrder.Add(BootDevice.OnboardNIC, 3);
                BootOrder.Add(BootDevice.USBDevice, 4);
                BootOrder.Add(BootDevice.DisketteDrive, 5);
            }
        }

        /// <summary>
        /// To String method 
        /// </summary>
        /// <returns>string</returns>
        public override string ToString()
        {
            // Printing semi-colon seperated strings of both "Boot Devices" and "Boot Order"
            string bootOrder = (from bootDevice in BootOrder.Keys
                                select bootDevice + "[" + BootOrder[bootDevice] + "] ")
                            .Aggregate(string.Empty, (current, bootDevice) => current + bootDevice);

            return base.ToString() + Log.STR_DELIM + "bootOrder: " + bootOrder + Log.STR_DELIM +
                   "persistence: " + Persistence + Log.STR_DELIM + "continueOnError: " + ContinueOnError +
                   Log.STR_DELIM + "reboot: " + Reboot + Log.CLASS_END;
        }
    }
}
