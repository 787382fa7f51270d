/*
 * A task that stores the chosen power package as an index into one of two static label lists, one
 * for desktop and one for mobile machines. The setters check each index against its list, then
 * store it and call OnPropertyChanged; out-of-range values are dropped. The constructor sets the
 * task type and both indexes to 0, "No Change", and ToString turns the indexes back into their
 * labels.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using Torritix.SccmPlugin.AMTPlugin.Utils.Logging;

namespace Torritix.SccmPlugin.AMTPlugin.Data.Tasks
{
    /// <summary>
    /// ConfigureIntelManageability Task Class:
    /// Sets the Intel Manageability power package
    /// </summary>
    public class ConfigureIntelManageability : Task, INotifyPropertyChanged
    {
        #region Properties

        /// <summary>
        /// Entry 0 is "No Change"; the desktop list has eight entries, so valid indexes are 0 to 7.
        /// </summary>
        public static List<string> DesktopPowerPackages = new List<string>
        {
            "No Change",
            "ON in S0",
            "ON in S0, S3",
            "ON in S0, S3, S4-S5",
            "ON in S0; WOL in S3",
            "ON in S0; WOL in S3, S4-S5",
            "ON in S0, S3, S4-S5; OFF after Power Loss",
            "ON in S0; WOL in S3, S4-S5; OFF after Power Loss"
        };

        /// <summary>
        /// Six entries, so valid mobile indexes are 0 to 5.
        /// </summary>
        public static List<string> MobilePowerPackages = new List<string>
        {
            "No Change",
            "ON in S0",
            "ON in S0, S3/AC",
            "ON in S0, S3/AC, S4-S5/AC",
            "ON in S0; WOL in S3/AC",
            "ON in S0; WOL in S3/AC, S4-S5/AC"
        };

        // desktop power package
        private int _desktopPowerPackage;
        private int _mobilePowerPackage;

        /// <summary>
        /// Gets or sets the desktop power package
        /// </summary>
        public int DesktopPowerPackage
        {
            get { return _desktopPowerPackage; }
            set 
            {
                // A value outside 0 to 7 is silently ignored: the old index stays and no change
                // notification is raised.
                if ((value >= 0) && (value < DesktopPowerPackages.Count()))
                {
                    _desktopPowerPackage = value;
                    OnPropertyChanged("DesktopPowerPackage");
                }
            }
        }

        /// <summary>
        /// Gets or sets the mobile power package
        /// </summary>
        public int MobilePowerPackage
        {
            get { return _mobilePowerPackage; }
            set
            {
                // Accepts 0 to 5; anything else is dropped without an error or a notification.
                if ((value >= 0) && (value < MobilePowerPackages.Count()))
                {
                    _mobilePowerPackage = value;
                    OnPropertyChanged("MobilePowerPackage");
                }
            }
        }

        #endregion Properties

        /// <summary>
        /// constructor
        /// </summary>
        public ConfigureIntelManageability()
        {
            TaskType = TaskType.ConfigureIntelManageability;
            // Goes through the setters, so besides storing index 0, each assignment calls
            // OnPropertyChanged.
            DesktopPowerPackage = 0;
            MobilePowerPackage  = 0;
        }

        /// <summary>
        /// Function to override ToString
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // Prints the labels rather than the indexes, so it depends on each stored index still
            // lying within its public, modifiable list. An index is checked only when it is set.
            return (base.ToString() + Log.STR_DELIM +
                    "desktopPowerPackage: " + DesktopPowerPackages[DesktopPowerPackage] + Log.STR_DELIM +
                    "mobilePowerPackage: " + MobilePowerPackages[MobilePowerPackage] + Log.CLASS_END);
        }
    }
}
