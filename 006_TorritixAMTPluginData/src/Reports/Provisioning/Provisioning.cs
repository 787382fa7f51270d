using Torritix.AMTPlugin.Data.Reports;
using Torritix.AMTPlugin.Data.Tasks;
using Torritix.AMTPlugin.Utils.Logging;

namespace Torritix.AMTPlugin.Data.Reports.Provisioning
{
	public class Provisioning : Report
	{
		public SystemInfo SystemInfo { get; set; }
		public ProvisioningInfo ProvisioningInfo { get; set; }

		public Provisioning(string networkAddress)
		{
			reportType = ReportType.Provisioning;
			NetworkAddress = networkAddress;
		}

		public override string ToString()
		{
			// Throws if SystemInfo or ProvisioningInfo has not been set before logging.
			return base.ToString() + Log.STR_DELIM + "systemInfo: " + this.SystemInfo.ToString() + Log.STR_DELIM + "provisioningInfo: " + this.ProvisioningInfo.ToString() + Log.CLASS_END;
		}
	}
}
