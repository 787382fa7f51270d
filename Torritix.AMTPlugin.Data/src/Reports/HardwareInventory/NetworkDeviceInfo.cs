/*
 * Describes one network adapter from a hardware inventory, with its link technology kept as a
 * numeric code. ToString logs that raw code. LinkTechnologyDict maps the codes 0 through 11 to
 * display names. GetDeviceLabel turns the trailing number of DeviceID into a short "Wired n" or
 * "Wireless n" label.
 */
using Torritix.AMTPlugin.Utils.Logging;
using System.Collections.Generic;

namespace Torritix.AMTPlugin.Data.Reports.HardwareInventory
{
    public class NetworkDeviceInfo : HwInfo
    {
        #region Constants

        /// <summary>
        /// Label prefixes chosen by GetDeviceLabel.
        /// </summary>
        private const string PORT_WIRED = "Wired";
        private const string PORT_WIRELESS = "Wireless";

        /// <summary>
        /// Codes match LinkTechnologyDict: 2 is "Ethernet" and 11 is "Wireless LAN".
        /// </summary>
        private const int LINK_WIRED = 2;
        private const int LINK_WIRELESS = 11;

        #endregion

        #region Properties

        public string DeviceID { get; set; }
        public int LinkTechnology { get; set; }
        public int MaxSpeed { get; set; }
        public string MacAddress { get; set; }
        public string IpAddress { get; set; }

        #endregion

        #region Static Fields

        /// <summary>
        /// Shared, writable static map from a LinkTechnology code to its display name.
        /// </summary>
        public static IDictionary<int, string> LinkTechnologyDict = new Dictionary<int, string>
        {
            { 0, "Unknown" }, { 1, "Other" }, { 2, "Ethernet" },
            { 3, "IB" }, { 4, "FC" }, { 5, "FDDI" }, { 6, "ATM" },
            { 7, "Token Ring" }, { 8, "Frame Relay" }, { 9, "Infrared" },
            { 10, "Blue Tooth" }, { 11, "Wireless LAN" }
        };

        #endregion (Static Fields)

        #region Methods/Functions

        public override string ToString()
        {
            return base.ToString() +
                Log.STR_DELIM + "deviceID: " + DeviceID +
                Log.STR_DELIM + "linkTechnology: " + LinkTechnology +
                Log.STR_DELIM + "maxSpeed: " + MaxSpeed +
                Log.STR_DELIM + "macAddress: " + MacAddress +
                Log.STR_DELIM + "ipAddress: " + IpAddress +
                Log.CLASS_END;
        }

        public  string GetDeviceLabel()
        {
            string DeviceName = string.Empty;
            // DeviceID must be set; a DeviceID with no space, or one ending in a space, gives an
            // empty label.
            int LastBlankpos = this.DeviceID.LastIndexOf(' ');
            // Find the Index of last ' '
            if ((LastBlankpos >= 0) && (LastBlankpos < this.DeviceID.Length - 1))
            {
                int deviceNumber = 0;
                // The substring keeps the leading space, which int.TryParse's default style
                // accepts. A non-numeric tail leaves deviceNumber at 0. Example: "Intel Adapter 3"
                // yields " 3", which parses to 3.
                int.TryParse(this.DeviceID.Substring(LastBlankpos), out deviceNumber);

                // Only code 11 counts as wireless; every other code, including 0 (Unknown), is
                // labelled "Wired". Example: LinkTechnology 11 with number 3 gives "Wireless 3".
                DeviceName = (this.LinkTechnology == LINK_WIRELESS ? PORT_WIRELESS : PORT_WIRED) + " " +
                             deviceNumber.ToString();
            }
            return DeviceName;

        }
        #endregion (Functions)
    }
}
