using System.Collections.Generic;
using Torritix.SccmPlugin.AMTPlugin.Utils.Logging;

namespace Torritix.SccmPlugin.AMTPlugin.Data.Reports.HardwareInventory
{
    /// <summary>
    /// POCO class for a processor
    /// </summary>
    public class ProcessorInfo : HwInfo
    {
        /// <summary>
        /// CIM_Processor.Family values that stand for no named family.
        /// </summary>
        public enum enProcessorType
        {
            Other = 1,
            Unknown = 2
        }

        // Processor family (CIM_Processor.Family)
        public int ProcessorType { get; set; }

        // Processor speed in MHz
        public int ProcessorSpeed { get; set; }

        /// <summary>
        /// Override ToString method 
        /// </summary>
        /// <returns>string</returns>
        public override string ToString()
        {
            return base.ToString() + Log.STR_DELIM + "processorType: " + ProcessorType + Log.STR_DELIM +
                "processorSpeed: " + ProcessorSpeed + Log.CLASS_END;
        }

        /// <summary>
        /// Processor families (CIM_Processor.Family) that are reported as they are
        /// </summary>
        public static IDictionary<int, string> ProcessorTypeDictionary = new Dictionary<int, string>
        {
            {1, "Other"},
            {2, "Unknown"},
            {11, "Pentium"},
            {12, "Pentium Pro"},
            {13, "Pentium II"},
            {14, "Pentium with MMX"},
            {15, "Celeron"},
            {16, "Pentium II Xeon"},
            {17, "Pentium III"},
            {20, "Celeron M"},
            {21, "Pentium 4 HT"},
            {40, "Core Duo"},
            {41, "Core Duo mobile"},
            {42, "Core Solo mobile"},
            {43, "Atom"},
            {176, "Pentium III Xeon"},
            {177, "Pentium III with SpeedStep"},
            {178, "Pentium 4"},
            {179, "Xeon"},
            {181, "Xeon MP"},
            {185, "Pentium M"},
            {186, "Celeron D"},
            {187, "Pentium D"},
            {188, "Pentium Extreme Edition"},
            {189, "Core Solo"},
            {191, "Core 2 Duo"},
            {192, "Core 2 Solo"},
            {193, "Core 2 Extreme"},
            {194, "Core 2 Quad"},
            {195, "Core 2 Extreme mobile"},
            {196, "Core 2 Duo mobile"},
            {197, "Core 2 Solo mobile"},
            {198, "Core i7"},
            {199, "Dual-Core Celeron"},
            {205, "Core i5"},
            {206, "Core i3"}
        };
    }
}
