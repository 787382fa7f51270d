using Torritix.AMTPlugin.Data.Reports;
using Torritix.AMTPlugin.Data.Tasks;
using Torritix.AMTPlugin.Utils.Logging;

namespace Torritix.AMTPlugin.Data.Reports.IntelManageability
{
	public class IntelManageability : Report
	{
		public SystemInfo SystemInfo { get; set; }
		public IntelManageabilityInfo IntelManageabilityInfo { get; set; }

		public IntelManageability(string networkAddress)
		{
			reportType = ReportType.IntelManageability;
			NetworkAddress = networkAddress;
		}

		public override string ToString()
		{
			// Throws if either info object is still null when this runs.
			return base.ToString() + Log.STR_DELIM + "systemInfo: " + this.SystemInfo.ToString() + Log.STR_DELIM + "intelManageabilityInfo: " + this.IntelManageabilityInfo.ToString() + Log.CLASS_END;
		}
	}
}
