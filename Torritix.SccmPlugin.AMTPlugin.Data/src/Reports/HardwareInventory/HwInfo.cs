/*
 * Holds the time a hardware inventory report was last refreshed and formats it as a labelled log
 * string.
 */
using System;
using Torritix.SccmPlugin.AMTPlugin.Utils.Logging;

namespace Torritix.SccmPlugin.AMTPlugin.Data.Reports.HardwareInventory
{
    public class HwInfo
    {
        public DateTime LastUpdated { get; set; }

        public override string ToString()
        {
            return Log.CLASS_BEGIN +
                "lastUpdated: " + LastUpdated;
        }
    }
}
