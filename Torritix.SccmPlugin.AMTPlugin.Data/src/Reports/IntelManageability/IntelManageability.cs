using Torritix.SccmPlugin.AMTPlugin.Utils.Logging;
using Torritix.SccmPlugin.AMTPlugin.Data.Tasks;

namespace Torritix.SccmPlugin.AMTPlugin.Data.Reports.IntelManageability
{
    public class IntelManageability : Report
    {
        /// <summary>
        /// Generic SystemInfo
        /// </summary>
        public SystemInfo SystemInfo { get; set; }

        /// <summary>
        /// Intel Manageability info object
        /// </summary>
        public IntelManageabilityInfo IntelManageabilityInfo { get; set; }

        /// <summary>
        /// Constructor: Initialize the network address
        /// </summary>
        /// <param name="networkAddress">Network address</param>
        public IntelManageability(string networkAddress)
        {
            reportType = Report.ReportType.IntelManageability;
            NetworkAddress = networkAddress;
        }

        /// <summary>
        /// Overriding the default string to log all the Intel Manageability report details
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            return base.ToString() + Log.STR_DELIM + "systemInfo: " + SystemInfo + Log.STR_DELIM +
                "intelManageabilityInfo: " + this.IntelManageabilityInfo + Log.CLASS_END;
        }
    }
}
