/*
 * Holds one client's hardware inventory report: a SystemInfo plus collections of CD/DVD, disk,
 * memory, network device and processor entries, all assigned by callers after construction.
 * ToString builds a single log line. It starts with the base report text and appends each part
 * after Log.STR_DELIM. Each collection is rendered by its own private helper. Every helper follows
 * the same scheme: entries are joined with ", ", and the list is wrapped in Log.CLASS_BEGIN and
 * Log.CLASS_END only when it holds two or more entries.
 */
using Torritix.AMTPlugin.Data.Tasks;
using Torritix.AMTPlugin.Utils.Logging;
using System.Collections.Generic;
using System.Linq;

namespace Torritix.AMTPlugin.Data.Reports.HardwareInventory
{
    /// <summary>
    /// Inventory report for one network address; the reportType field and NetworkAddress are
    /// inherited from Report.
    /// </summary>
    public class HardwareInventory : Report
    {
        /// <summary>
        /// The collection properties start null; ToString prints a null one as empty.
        /// </summary>
        public HardwareInventory(string networkAddress)
        {
            // Tags the report kind before anything else reads it, so a HardwareInventory never
            // reports another type.
            this.reportType = ReportType.HardwareInventory;
            this.NetworkAddress = networkAddress;
        }

        #region Properties

        public SystemInfo SystemInfo { get; set; }
        /// <summary>
        /// Declared as ICollection rather than IEnumerable because the rendering helpers below read
        /// Count and index with ElementAt.
        /// </summary>
        public ICollection<CdDvdInfo> ColCdDvdInfo { get; set; }
        public ICollection<HddInfo> ColHddInfo { get; set; }
        public ICollection<MemoryInfo> ColMemoryInfo { get; set; }
        public ICollection<NetworkDeviceInfo> ColNetworkDeviceInfo { get; set; }
        public ICollection<ProcessorInfo> ColProcessorInfo { get; set; }

        #endregion (Properties)

        /// <summary>
        /// SystemInfo and each collection print as empty while they are still null.
        /// </summary>
        public override string ToString()
        {
            // Parts appear in a fixed order: system info, CD/DVD, HDD, memory, network device,
            // processor, and a closing Log.CLASS_END. A null SystemInfo concatenates as an empty
            // string rather than throwing.
            return base.ToString() +
                Log.STR_DELIM + "systemInfo: " + this.SystemInfo +
                Log.STR_DELIM + "cdDvdInfo: " + (this.ColCdDvdInfo == null ? string.Empty : this.ToStringCdDvdInfo()) +
                Log.STR_DELIM + "hddInfo: " + (this.ColHddInfo == null ? string.Empty : this.ToStringHddInfo()) +
                Log.STR_DELIM + "memoryInfo: " + (this.ColMemoryInfo == null ? string.Empty : this.ToStringMemoryInfo()) +
                Log.STR_DELIM + "networkDeviceInfo: " + (this.ColNetworkDeviceInfo == null ? string.Empty : this.ToStringNetworkDeviceInfo()) +
                Log.STR_DELIM + "processorInfo: " + (this.ColProcessorInfo == null ? string.Empty : this.ToStringProcessorInfo()) +
                Log.CLASS_END;
        }

        /// <summary>
        /// Example: two drives whose ToString gives "A" and "B" render as CLASS_BEGIN + "A, B" +
        /// CLASS_END. A single drive renders as just "A", and an empty collection as an empty
        /// string.
        /// </summary>
        private string ToStringCdDvdInfo()
        {
            string result = string.Empty;

            // LINQ Count() on an ICollection returns the same number as the Count property used by
            // the loop and the closing check.
            if (this.ColCdDvdInfo.Count() > 1)
            {
                result += Log.CLASS_BEGIN;
            }

            for (int i = 0 ; i < this.ColCdDvdInfo.Count ; i++)
            {
                // The separator goes before every entry except the first, so there is never a
                // trailing comma.
                if (i > 0)
                {
                    result += ", ";
                }

                result += this.ColCdDvdInfo.ElementAt(i).ToString();
            }

            // Uses the same more-than-one test as the opening bracket, so brackets are always
            // added in matching pairs.
            if (this.ColCdDvdInfo.Count > 1)
            {
                result += Log.CLASS_END;
            }

            return result;
        }

        /// <summary>
        /// Same scheme as ToStringCdDvdInfo, applied to ColHddInfo.
        /// </summary>
        private string ToStringHddInfo()
        {
            string result = string.Empty;

            if (this.ColHddInfo.Count() > 1)
            {
                result += Log.CLASS_BEGIN;
            }

            for (int i = 0 ; i < this.ColHddInfo.Count ; i++)
            {
                if (i > 0)
                {
                    result += ", ";
                }

                result += this.ColHddInfo.ElementAt(i).ToString();
            }

            if (this.ColHddInfo.Count > 1)
            {
                result += Log.CLASS_END;
            }

            return result;
        }

        /// <summary>
        /// Same scheme as ToStringCdDvdInfo, applied to ColMemoryInfo.
        /// </summary>
        private string ToStringMemoryInfo()
        {
            string result = string.Empty;

            if (this.ColMemoryInfo.Count() > 1)
            {
                result += Log.CLASS_BEGIN;
            }

            for (int i = 0 ; i < this.ColMemoryInfo.Count ; i++)
            {
                if (i > 0)
                {
                    result += ", ";
                }

                result += this.ColMemoryInfo.ElementAt(i).ToString();
            }

            if (this.ColMemoryInfo.Count > 1)
            {
                result += Log.CLASS_END;
            }

            return result;
        }

        /// <summary>
        /// Same scheme as ToStringCdDvdInfo, applied to ColNetworkDeviceInfo.
        /// </summary>
        private string ToStringNetworkDeviceInfo()
        {
            string result = string.Empty;

            if (this.ColNetworkDeviceInfo.Count() > 1)
            {
                result += Log.CLASS_BEGIN;
            }

            for (int i = 0 ; i < this.ColNetworkDeviceInfo.Count ; i++)
            {
                if (i > 0)
                {
                    result += ", ";
                }

                result += this.ColNetworkDeviceInfo.ElementAt(i).ToString();
            }

            if (this.ColNetworkDeviceInfo.Count > 1)
            {
                result += Log.CLASS_END;
            }

            return result;
        }

        /// <summary>
        /// Same scheme as ToStringCdDvdInfo, applied to ColProcessorInfo.
        /// </summary>
        private string ToStringProcessorInfo()
        {
            string result = string.Empty;

            if (this.ColProcessorInfo.Count() > 1)
            {
                result += Log.CLASS_BEGIN;
            }

            for (int i = 0 ; i < this.ColProcessorInfo.Count ; i++)
            {
                if (i > 0)
                {
                    result += ", ";
                }

                result += this.ColProcessorInfo.ElementAt(i).ToString();
            }

            if (this.ColProcessorInfo.Count > 1)
            {
                result += Log.CLASS_END;
            }

            return result;
        }
    }
}
