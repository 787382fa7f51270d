/*
 * Stores a task's choice of desktop and mobile power package as indices into two static label
 * lists, and raises change notifications when either index is set to a valid value. Because the
 * setters reject out-of-range values, each index stays within its list, which ToString relies on
 * when it looks up the labels.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Torritix.AMTPlugin.Utils;
using Torritix.AMTPlugin.Utils.Logging;

namespace Torritix.AMTPlugin.Data.Tasks
{
    public class ConfigureIntelManageability : Task, INotifyPropertyChanged
    {
        public static List<string> DesktopPowerPackages = new List<string>(new string[] { "No Change", "ON in S0", "ON in S0, S3", "ON in S0, S3, S4-S5", "ON in S0; ME Wake in S3", "ON in S0; ME Wake in S3, S4-S5", "ON in S0, S3, S4-S5; OFF after Power Loss", "ON in S0; ME Wake in S3, S4-S5; OFF after Power Loss" });
        public static List<string> MobilePowerPackages = new List<string>(new string[] { "No Change", "ON in S0", "ON in S0, S3/AC", "ON in S0, S3/AC, S4-S5/AC", "ON in S0; ME Wake in S3/AC", "ON in S0; ME Wake in S3/AC, S4-S5/AC" });

        private int _desktopPowerPackage;
        public int DesktopPowerPackage
        {
            get { return _desktopPowerPackage; }
            set
            {
                // Out-of-range values are dropped without a change event, so the old index stays.
                // The desktop list has 8 entries, so 0 through 7 are accepted and 8 or -1 is
                // ignored.
                if (value >= 0 && value < DesktopPowerPackages.Count())
                {
                    _desktopPowerPackage = value;
                    OnPropertyChanged("DesktopPowerPackage");
                }
            }
        }

        private int _mobilePowerPackage;
        public int MobilePowerPackage
        {
            get { return _mobilePowerPackage; }
            set
            {
                // The mobile list has only 6 entries, so valid indices are 0 through 5. The same
                // index can be valid for desktop and rejected here.
                if (value >= 0 && value < MobilePowerPackages.Count())
                {
                    _mobilePowerPackage = value;
                    OnPropertyChanged("MobilePowerPackage");
                }
            }
        }

        public ConfigureIntelManageability()
        {
            TaskType = TaskType.ConfigureIntelManageability;
            Log.write(LogLevel.INFO, "TASKS-CIM1: Entering ");
            // Assigning through the properties rather than the fields raises PropertyChanged, with
            // index 0 selecting "No Change".
            DesktopPowerPackage = 0;
            MobilePowerPackage = 0;
        }

        public override string ToString()
        {
            // Indexing the lists directly is safe from range errors only because the setters keep
            // both indices in bounds.
            return base.ToString() + Log.STR_DELIM + "desktopPowerPackage: " + DesktopPowerPackages[DesktopPowerPackage] + Log.STR_DELIM + "mobilePowerPackage: " + MobilePowerPackages[MobilePowerPackage] + Log.CLASS_END;
        }
    }
}
