using System.Collections.Generic;
using Torritix.AMTPlugin.Utils.Logging;

namespace Torritix.AMTPlugin.Data.Reports.HardwareInventory
{
    /// <summary>
    /// A class that encapsulates a processor's information
    /// </summary>
    public class ProcessorInfo : HwInfo
    {
        /// <summary>
        /// The processor families known to the report, numbered as the Family values of
        /// CIM_Processor; a family not listed here is stored as Other.
        /// </summary>
        public enum enProcessorType
        {
            Other = 1,
            Unknown = 2,
            Pentium = 11,
            PentiumPro = 12,
            PentiumII = 13,
            PentiumMMX = 14,
            Celeron = 15,
            PentiumIIXeon = 16,
            PentiumIII = 17,
            CeleronM = 20,
            Pentium4HT = 21,
            CoreDuo = 40,
            CoreDuoMobile = 41,
            CoreSoloMobile = 42,
            Atom = 43,
            PentiumIIIXeon = 176,
            PentiumIIISpeedStep = 177,
            Pentium4 = 178,
            Xeon = 179,
            XeonMP = 181,
            PentiumM = 185,
            CeleronD = 186,
            PentiumD = 187,
            PentiumExtremeEdition = 188,
            CoreSolo = 189,
            Core2Duo = 191,
            Core2Solo = 192,
            Core2Extreme = 193,
            Core2Quad = 194,
            Core2ExtremeMobile = 195,
            Core2DuoMobile = 196,
            Core2SoloMobile = 197,
            CoreI7 = 198,
            DualCoreCeleron = 199,
            CoreI5 = 205,
            CoreI3 = 206
        }

        /// <summary>
        /// Display names, keyed by the CIM_Processor Family value (enProcessorType).
        /// </summary>
        public static Dictionary<int, string> ProcessorTypeDictionary = new Dictionary<int, string>
        {
            { 1, "Other" }, { 2, "Unknown" }, { 11, "Pentium" }, { 12, "Pentium Pro" },
            { 13, "Pentium II" }, { 14, "Pentium MMX" }, { 15, "Celeron" }, { 16, "Pentium II Xeon" },
            { 17, "Pentium III" }, { 20, "Celeron M" }, { 21, "Pentium 4 HT" }, { 40, "Core Duo" },
            { 41, "Core Duo mobile" }, { 42, "Core Solo mobile" }, { 43, "Atom" },
            { 176, "Pentium III Xeon" }, { 177, "Pentium III SpeedStep" }, { 178, "Pentium 4" },
            { 179, "Xeon" }, { 181, "Xeon MP" }, { 185, "Pentium M" }, { 186, "Celeron D" },
            { 187, "Pentium D" }, { 188, "Pentium Extreme Edition" }, { 189, "Core Solo" },
            { 191, "Core 2 Duo" }, { 192, "Core 2 Solo" }, { 193, "Core 2 Extreme" },
            { 194, "Core 2 Quad" }, { 195, "Core 2 Extreme mobile" }, { 196, "Core 2 Duo mobile" },
            { 197, "Core 2 Solo mobile" }, { 198, "Core i7" }, { 199, "Dual-Core Celeron" },
            { 205, "Core i5" }, { 206, "Core i3" }
        };

        /// <summary>
        /// Gets or sets the processor family (a key of ProcessorTypeDictionary).
        /// </summary>
        public int ProcessorType { get; set; }

        /// <summary>
        /// Gets or sets the speed in MHz.
        /// </summary>
        public int ProcessorSpeed { get; set; }

        public override string ToString()
        {
            return base.ToString() +
                Log.STR_DELIM + "processorType: " + ProcessorType +
                Log.STR_DELIM + "processorSpeed: " + ProcessorSpeed +
                Log.CLASS_END;
        }
    }
}
