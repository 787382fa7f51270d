/*
 * Inventory record for a CD/DVD drive model, extending the timestamped HwInfo record.
 */
using Torritix.AMTPlugin.Data.Reports.HardwareInventory;
using Torritix.AMTPlugin.Utils.Logging;

namespace Torritix.AMTPlugin.Data.Reports.HardwareInventory
{
    public class CdDvdInfo : HwInfo
    {
        public string CdDvdModel { get; set; }

        public override string ToString()
        {
            // Appends the model to the record that HwInfo leaves open, then closes it.
            return base.ToString() + Log.STR_DELIM + "cdDvdModel: " + this.CdDvdModel + Log.CLASS_END;
        }
    }
}
