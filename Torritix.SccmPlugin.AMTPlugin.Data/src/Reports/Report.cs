/*
 * Base shape for report results, recording which kind of report it is and the network address it
 * came from. The protected constructor means it is built only through derived types, and ToString
 * gives a labelled log line.
 */
using System;
using Torritix.SccmPlugin.AMTPlugin.Utils.Logging;
using Torritix.SccmPlugin.AMTPlugin.Data.Tasks;

namespace Torritix.SccmPlugin.AMTPlugin.Data.Reports
{
    public class Report
    {
        public enum ReportType { IntelManageability = 1, Provisioning = 2, BatteryHealth=3,HardwareInventory=4 };

        //
        // properties
        //
        public ReportType reportType { get; set; }
        public String NetworkAddress { get; set; }

        //
        // constructor
        //
        protected Report() { }

        //
        // methods
        //

        public override string ToString()
        {
            return Log.CLASS_BEGIN +
                "reportType: " + this.reportType + Log.STR_DELIM +
                "networkAddress: " + this.NetworkAddress;
        }
    }
}
