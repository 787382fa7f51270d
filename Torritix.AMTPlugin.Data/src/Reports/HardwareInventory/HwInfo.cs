/*
 * Base for timestamped hardware records. Its ToString opens a record and leaves it open, so
 * subclasses can append fields and close it with Log.CLASS_END.
 */
using Torritix.AMTPlugin.Utils.Logging;
using System;

namespace Torritix.AMTPlugin.Data.Reports.HardwareInventory
{
    public class HwInfo
    {
        public DateTime LastUpdated { get; set; }

        public override string ToString()
        {
            return Log.CLASS_BEGIN + "lastUpdated: " + this.LastUpdated;
        }
    }
}
