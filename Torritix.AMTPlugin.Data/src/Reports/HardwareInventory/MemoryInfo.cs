using Torritix.AMTPlugin.Utils.Logging;

namespace Torritix.AMTPlugin.Data.Reports.HardwareInventory
{
    /// <summary>
    /// POCO class for a memory module
    /// </summary>
    public class MemoryInfo : HwInfo
    {
        /// <summary>
        /// Memory types as CIM_PhysicalMemory.MemoryType reports them (stored as 0 to 26).
        /// </summary>
        public enum MemoryType
        {
            Unknown = 0,
            Other = 1,
            DRAM = 2,
            SynchronousDRAM = 3,
            CacheDRAM = 4,
            EDO = 5,
            EDRAM = 6,
            VRAM = 7,
            SRAM = 8,
            RAM = 9,
            ROM = 10,
            Flash = 11,
            EEPROM = 12,
            FEPROM = 13,
            EPROM = 14,
            CDRAM = 15,
            ThreeDRAM = 16,
            SDRAM = 17,
            SGRAM = 18,
            RDRAM = 19,
            DDR = 20,
            DDR2 = 21,
            BRAM = 22,
            FBDIMM = 23,
            DDR3 = 24,
            FBD2 = 25,
            DDR4 = 26
        }

        /// <summary>
        /// Display text of each MemoryType, indexed by its value.
        /// </summary>
        public static string[] MemoryTypeString = new string[]
        {
            "Unknown", "Other", "DRAM", "Synchronous DRAM", "Cache DRAM", "EDO", "EDRAM", "VRAM", "SRAM",
            "RAM", "ROM", "Flash", "EEPROM", "FEPROM", "EPROM", "CDRAM", "3DRAM", "SDRAM", "SGRAM",
            "RDRAM", "DDR", "DDR-2", "BRAM", "FB-DIMM", "DDR3", "FBD2", "DDR4"
        };

        // Memory size in MB
        public int MemorySize { get; set; }

        // Memory speed in MHz
        public int MemorySpeed { get; set; }

        // Memory type
        public MemoryType memoryType { get; set; }

        /// <summary>
        /// Override ToString method 
        /// </summary>
        /// <returns>string</returns>
        public override string ToString()
        {
            return base.ToString() + Log.STR_DELIM + "memorySize: " + MemorySize + Log.STR_DELIM +
                "memorySpeed: " + MemorySpeed + Log.STR_DELIM + "memoryType: " + memoryType + Log.CLASS_END;
        }
    }
}
