/*
 * Base report carrying a report type and a network address. Its ToString opens a log record that
 * subclasses extend and then close.
 */
using Torritix.AMTPlugin.Utils.Logging;

namespace Torritix.AMTPlugin.Data.Reports
{
	public class Report
	{
        /// <summary>
        /// The alias names reuse the same numbers as the main names. Converting a value back to
        /// text may therefore print either name for that value.
        /// </summary>
        public enum ReportType
        {
            IntelManageability = 1,
            Provisioning = 2,
            BatteryHealth = 3,
            HardwareInventory = 4,

            // Other names that the report facade asks for each report with
            IntelManageabilityReport = IntelManageability,
            ProvisioningReport = Provisioning,
            BatteryHealthReport = BatteryHealth,
            HardwareInventoryReport = HardwareInventory
        }

		/// <summary>
		/// Protected, so only subclasses can construct a report.
		/// </summary>
		protected Report()
		{

		}

		public ReportType reportType { get; set; }
		public string NetworkAddress { get; set; }

		public override string ToString()
		{
			return Log.CLASS_BEGIN + "reportType: " + this.reportType + Log.STR_DELIM + "networkAddress: " + this.NetworkAddress;
		}
	}
}
