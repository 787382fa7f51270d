/*
 * Builds the battery health report for one client network address, holding its system information
 * and a collection of battery entries. The constructor tags the report with its type. ToString
 * extends the base log text with both members and uses a helper to join the battery entries.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SchemaTasks = Torritix.SccmPlugin.AMTPlugin.Data.Tasks;
using SchemaReports = Torritix.SccmPlugin.AMTPlugin.Data.Reports;
using Log = Torritix.SccmPlugin.AMTPlugin.Utils.Logging.Log;

namespace Torritix.SccmPlugin.AMTPlugin.Data.Reports.BatteryHealth
{
    /// <summary>
    /// Create the data structures for the Battery Health
    /// </summary>
    public class BatteryHealth : Report
    {

        /// <summary>
        /// Battery Health:  System Information
        /// </summary>
        public SchemaTasks.SystemInfo SystemInfo
        {
            get; set;
        }

        /// <summary>
        /// Collection of Battery Information
        /// </summary>
        public ICollection<BatteryInfo> ColBatteryInfo
        {
            get; set;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="networkAddress"></param>
        public BatteryHealth(string networkAddress)
        {
            // Tags this instance as a battery health report.
            reportType = SchemaReports.Report.ReportType.BatteryHealth;

            this.NetworkAddress = networkAddress;
        }

        /// <summary>
        /// Logging support.
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // A null SystemInfo concatenates as an empty string, and a null ColBatteryInfo is
            // logged as empty without calling the helper.
            return base.ToString() +
                Log.STR_DELIM +
                "systemInfo: " + SystemInfo +
                Log.STR_DELIM +
                "batteryInfo: " + (ColBatteryInfo == null ? string.Empty : this.ToStringBatteryInfo()) +
                Log.CLASS_END;
        }

        /// <summary>
        /// Logging support.
        /// </summary>
        /// <returns></returns>
        private string ToStringBatteryInfo()
        {
            string result = string.Empty;

            // The brackets appear only for two or more entries. Three entries give CLASS_BEGIN "a,
            // b, c" CLASS_END, one entry gives just "a", and an empty collection gives an empty
            // string.
            if (this.ColBatteryInfo.Count() > 1)
            {
                result += Log.CLASS_BEGIN;
            }
            for (int ii = 0; ii < this.ColBatteryInfo.Count(); ii++)
            {
                if (ii > 0)
                {
                    result += ", ";
                }
                result += this.ColBatteryInfo.ElementAt(ii).ToString();
            }

            if (this.ColBatteryInfo.Count > 1)
            {
                result += Log.CLASS_END;
            }

            return result;
        }
    }
}
