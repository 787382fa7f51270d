/*
 * Report pairing system details with Intel manageability details for one network address,
 * printable as a single log record.
 */
using Torritix.AMTPlugin.Data.Reports;
using Torritix.AMTPlugin.Data.Tasks;
using Torritix.AMTPlugin.Utils.Logging;

namespace Torritix.AMTPlugin.Data.Reports.IntelManageability
{
	public class IntelManageability : Report
	{
		public SystemInfo SystemInfo { get; set; }
		public IntelManageabilityInfo IntelManageabilityInfo { get; set; }

		/// <summary>
		/// The constructor fixes the report type, so a caller only supplies the address. Both info
		/// objects start null until assigned.
		/// </summary>
		public IntelManageability(string networkAddress)
		{
			reportType = ReportType.IntelManageability;
			NetworkAddress = networkAddress;
		}

		public override string ToString()
		{
			// An info object that is still null prints as empty.
			return base.ToString() + Log.STR_DELIM + "systemInfo: " + this.SystemInfo + Log.STR_DELIM + "intelManageabilityInfo: " + this.IntelManageabilityInfo + Log.CLASS_END;
		}
	}
}
