/*
 * Report pairing system details with provisioning details for one network address, printable as a
 * single log record.
 */
using Torritix.AMTPlugin.Data.Reports;
using Torritix.AMTPlugin.Data.Tasks;
using Torritix.AMTPlugin.Utils.Logging;

namespace Torritix.AMTPlugin.Data.Reports.Provisioning
{
	public class Provisioning : Report
	{
		public SystemInfo SystemInfo { get; set; }
		public ProvisioningInfo ProvisioningInfo { get; set; }

		/// <summary>
		/// The constructor sets the report type to Provisioning and stores the address. Both info
		/// properties start null.
		/// </summary>
		public Provisioning(string networkAddress)
		{
			reportType = ReportType.Provisioning;
			NetworkAddress = networkAddress;
		}

		public override string ToString()
		{
			// SystemInfo or ProvisioningInfo not yet set before logging prints as empty.
			return base.ToString() + Log.STR_DELIM + "systemInfo: " + this.SystemInfo + Log.STR_DELIM + "provisioningInfo: " + this.ProvisioningInfo + Log.CLASS_END;
		}
	}
}
