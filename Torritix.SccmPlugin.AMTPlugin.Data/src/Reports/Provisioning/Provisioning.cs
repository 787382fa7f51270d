/*
 * Holds the system and provisioning details gathered for one network address, tagged as a
 * provisioning report by the constructor.
 */
using Torritix.SccmPlugin.AMTPlugin.Data.Tasks;
using Torritix.SccmPlugin.AMTPlugin.Utils.Logging;


namespace Torritix.SccmPlugin.AMTPlugin.Data.Reports.Provisioning
{
    public class Provisioning : Report
    {
        public SystemInfo SystemInfo { get; set; }
        public ProvisioningInfo ProvisioningInfo { get; set; }

        public Provisioning(string networkAddress)
            : base()
        {
            this.reportType = ReportType.Provisioning;
            this.NetworkAddress = networkAddress;
        }

        public override string ToString()
        {
            // Both info parts are set after construction; while either is still null it
            // concatenates as empty text.
            return base.ToString() + Log.STR_DELIM + 
                "systemInfo: " + SystemInfo + Log.STR_DELIM + 
                "provisioningInfo: " + this.ProvisioningInfo +
                Log.CLASS_END;
        }
    }
}
