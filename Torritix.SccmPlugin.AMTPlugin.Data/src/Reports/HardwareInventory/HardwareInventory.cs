using System.Collections.Generic;
using System.Linq;
using Torritix.SccmPlugin.AMTPlugin.Utils.Logging;
using Torritix.SccmPlugin.AMTPlugin.Data.Tasks;

namespace Torritix.SccmPlugin.AMTPlugin.Data.Reports.HardwareInventory
{
    /// <summary>
    /// POCO class for hardware inventory report
    /// </summary>
    public class HardwareInventory : Report
    {

        /// <summary>
        /// Gets or sets the list of Cd Dvd inventory collection
        /// </summary>
        public ICollection<CdDvdInfo> ColCdDvdInfo { get; set; }

        /// <summary>
        /// Gets or sets the Generic system info object
        /// </summary>
        public SystemInfo SystemInfo { get; set; }

        /// <summary>
        /// Gets or sets the list of HDD inventory collection
        /// </summary>
        public ICollection<HddInfo> ColHddInfo { get; set; }

        /// <summary>
        /// Gets or sets the list of memory inventory collection
        /// </summary>
        public ICollection<MemoryInfo> ColMemoryInfo { get; set; }

        /// <summary>
        /// Gets or sets the list of network device inventory collection
        /// </summary>
        public ICollection<NetworkDeviceInfo> ColNetworkDeviceInfo { get; set; }

        /// <summary>
        /// Gets or sets the list of processor inventory collection
        /// </summary>
        public ICollection<ProcessorInfo> ColProcessorInfo { get; set; }

        /// <summary>
        /// Constructor: Initialize the network address
        /// </summary>
        /// <param name="networkAddress">Network address</param>
        public HardwareInventory(string networkAddress)
        {
            reportType = Report.ReportType.HardwareInventory;
            NetworkAddress = networkAddress;
        }

        /// <summary>
        /// Overriding the default string to log all the hardware inventory report details
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            return base.ToString() + Log.STR_DELIM + "systemInfo: " + SystemInfo + Log.STR_DELIM +
                "cdDvdInfo: " + (ColCdDvdInfo == null ? string.Empty : ToStringCdDvdInfo()) + Log.STR_DELIM + "hddInfo: " + (ColHddInfo == null ? string.Empty : ToStringHddInfo()) + Log.STR_DELIM +
                "memoryInfo: " + (ColMemoryInfo == null ? string.Empty : ToStringMemoryInfo()) + Log.STR_DELIM + "networkDeviceInfo: " +
                (ColNetworkDeviceInfo == null ? string.Empty : ToStringNetworkDeviceInfo()) + Log.STR_DELIM + "processorInfo: " + (ColProcessorInfo == null ? string.Empty : ToStringProcessorInfo()) +
                Log.CLASS_END;
        }

        /// <summary>
        /// string convertor of cddvd inventory list
        /// </summary>
        /// <returns>Concatenated string of cddvd details</returns>
        private string ToStringCdDvdInfo()
        {
            string cdDvdInfoStr = string.Empty;
            if (this.ColCdDvdInfo.Count() > 1)
            {
                cdDvdInfoStr += Log.CLASS_BEGIN;
            }
            for (int i = 0; i < this.ColCdDvdInfo.Count; i++)
            {
                if (i > 0)
                {
                    cdDvdInfoStr += ", ";
                }
                cdDvdInfoStr += this.ColCdDvdInfo.ElementAt(i).ToString();
            }
            if (this.ColCdDvdInfo.Count > 1)
            {
                cdDvdInfoStr += Log.CLASS_END;
            }
            return cdDvdInfoStr;
        }

        /// <summary>
        /// string convertor of hdd inventory list
        /// </summary>
        /// <returns>Concatenated string of hdd details</returns>
        private string ToStringHddInfo()
        {
            string hddInfoStr = string.Empty;
            if (this.ColHddInfo.Count() > 1)
            {
                hddInfoStr += Log.CLASS_BEGIN;
            }
            for (int i = 0; i < this.ColHddInfo.Count; i++)
            {
                if (i > 0)
                {
                    hddInfoStr += ", ";
                }
                hddInfoStr += this.ColHddInfo.ElementAt(i).ToString();
            }
            if (this.ColHddInfo.Count > 1)
            {
                hddInfoStr += Log.CLASS_END;
            }
            return hddInfoStr;
        }

        /// <summary>
        /// string convertor of memory inventory list
        /// </summary>
        /// <returns>Concatenated string of memory details</returns>
        private string ToStringMemoryInfo()
        {
            string memoryInfoStr = string.Empty;
            if (this.ColMemoryInfo.Count() > 1)
            {
                memoryInfoStr += Log.CLASS_BEGIN;
            }
            for (int i = 0; i < this.ColMemoryInfo.Count; i++)
            {
                if (i > 0)
                {
                    memoryInfoStr += ", ";
                }
                memoryInfoStr += this.ColMemoryInfo.ElementAt(i).ToString();
            }
            if (this.ColMemoryInfo.Count > 1)
            {
                memoryInfoStr += Log.CLASS_END;
            }
            return memoryInfoStr;
        }

        /// <summary>
        /// string convertor of network device inventory list
        /// </summary>
        /// <returns>Concatenated string of network device details</returns>
        private string ToStringNetworkDeviceInfo()
        {
            string networkDeviceInfoStr = string.Empty;
            if (this.ColNetworkDeviceInfo.Count() > 1)
            {
                networkDeviceInfoStr += Log.CLASS_BEGIN;
            }
            for (int i = 0; i < this.ColNetworkDeviceInfo.Count; i++)
            {
                if (i > 0)
                {
                    networkDeviceInfoStr += ", ";
                }
                networkDeviceInfoStr += this.ColNetworkDeviceInfo.ElementAt(i).ToString();
            }
            if (this.ColNetworkDeviceInfo.Count > 1)
            {
                networkDeviceInfoStr += Log.CLASS_END;
            }
            return networkDeviceInfoStr;
        }

        /// <summary>
        /// string convertor of processor inventory list
        /// </summary>
        /// <returns>Concatenated string of processor details</returns>
        private string ToStringProcessorInfo()
        {
            string processorInfoStr = string.Empty;
            if (this.ColProcessorInfo.Count() > 1)
            {
                processorInfoStr += Log.CLASS_BEGIN;
            }
            for (int i = 0; i < this.ColProcessorInfo.Count; i++)
            {
                if (i > 0)
                {
                    processorInfoStr += ", ";
                }
                processorInfoStr += this.ColProcessorInfo.ElementAt(i).ToString();
            }
            if (this.ColProcessorInfo.Count > 1)
            {
                processorInfoStr += Log.CLASS_END;
            }
            return processorInfoStr;
        }

    }


    /// <summary>
    /// POCO class for Cddvd disk Info
    /// </summary>
    public class CdDvdInfo : HwInfo
    {
        // Model number containing "cd" or "dvd" name
        public string CdDvdModel { get; set; }

        /// <summary>
        /// Override ToString method 
        /// </summary>
        /// <returns>string</returns>
        public override string ToString()
        {
            return base.ToString() + Log.STR_DELIM + "cdDvdModel: " + CdDvdModel + Log.CLASS_END;
        }
    }
}
