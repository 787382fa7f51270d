using Torritix.AMTPlugin.Data.Reports.HardwareInventory;
using System.Collections.Generic;
using System.Linq;

namespace Torritix.AMTPlugin.Data.Reports.BatteryHealth
{
    /// <summary>
    /// A meta object encapsulating a query for battery health data
    /// </summary>
    public class BatteryHealth : Report
    {
        /// <summary>
        /// Information about the host machine being queried
        /// </summary>
        public Tasks.SystemInfo SystemInfo { get; set; }

        /// <summary>
        /// So the system is referencing the same object.
        /// This eliminates the need to update the object in system.
        /// </summary>
        public ICollection<BatteryInfo> ColBatteryInfo { get; set; }

        /// <summary>
        /// Constructs a BatteryHealth report from the given string
        /// </summary>
        /// <param name="networkAddress">
        /// Entry point for the machine being queried. Acceptable values are IP, FQDN and hostname
        /// </param>
        /// <pre>
        /// networkAddress IS NOT NULL AND networkAddress.Length &gt; 0
        /// </pre>
        public BatteryHealth(string networkAddress)
        {
            // The type tag is set before anything else so the base report's text form names this
            // report correctly.
            reportType = ReportType.BatteryHealth;
            NetworkAddress = networkAddress;
        }

        /// <summary>
        /// "batteryHealth{networkAddress: IP, systemInfo: {FQDN, manufacturer, model, BIOSversion}, batteryInfo: 11|11|11, resultCode: NOT_EXECUTED, dateTime: DOMAIN\\username}"
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // SystemInfo and ColBatteryInfo may still be null here if the query has not filled
            // them, in which case they print as empty.
            return base.ToString()
                + Utils.Logging.Log.STR_DELIM + "systemInfo: " + (SystemInfo == null ? string.Empty : SystemInfo.ToString())
                + Utils.Logging.Log.STR_DELIM + "batteryInfo: " + (ColBatteryInfo == null ? string.Empty : ToStringBatteryInfo())
                + Utils.Logging.Log.CLASS_END;
        }

        /// <summary>
        /// 11|11|11
        /// </summary>
        /// <returns></returns>
        private string ToStringBatteryInfo()
        {
            string retVal = string.Empty;
            // Braces wrap the list only when it has more than one entry, so a single battery
            // prints bare and an empty collection prints nothing.
            if (ColBatteryInfo.Count() > 1)
            {
                retVal += Utils.Logging.Log.CLASS_BEGIN;
            }
            // Each pass calls ElementAt, which walks the collection again unless it is a list, so
            // cost grows with the square of the count.
            for (int i = 0; i < ColBatteryInfo.Count; i++)
            {
                if (i > 0)
                {
                    retVal += ", ";
                }
                // Three batteries give "{a, b, c}", assuming CLASS_BEGIN and CLASS_END are braces
                // as in the summary example.
                retVal += ColBatteryInfo.ElementAt(i).ToString();
            }
            if (ColBatteryInfo.Count > 1)
            {
                retVal += Utils.Logging.Log.CLASS_END;
            }
            return retVal;
        }
    }
}
