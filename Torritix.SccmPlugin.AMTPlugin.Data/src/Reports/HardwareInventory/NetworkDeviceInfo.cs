/*
 * Carries one network port's inventory values and turns them into a log line and a short port
 * label. GetDeviceLabel reads the number at the end of DeviceID and puts Wireless or Wired in
 * front of it, chosen from LinkTechnology. LinkTechnologyDict maps the same link technology codes
 * to display names.
 */
using System.Collections.Generic;
using Torritix.SccmPlugin.AMTPlugin.Utils.Logging;

namespace Torritix.SccmPlugin.AMTPlugin.Data.Reports.HardwareInventory
{
    /// <summary>
    /// POCO class for Network Device
    /// </summary>
    public class NetworkDeviceInfo : HwInfo
    {
        private const string PORT_WIRED = "Wired";
        private const string PORT_WIRELESS = "Wireless";
        private const int LINK_WIRED = 2;
        /// <summary>
        /// 11 is the only code that yields a Wireless label; every other LinkTechnology value, 2
        /// included, is labelled Wired.
        /// </summary>
        private const int LINK_WIRELESS = 11;

        // Device ID
        public string DeviceID { get; set; }

        // Link technology
        public int LinkTechnology { get; set; }

        // Max Speed
        public int MaxSpeed { get; set; }

        // Mac address
        public string MacAddress { get; set; }

        // IP address
        public string IpAddress { get; set; }

        /// <summary>
        /// Override ToString method 
        /// </summary>
        /// <returns>string</returns>
        public override string ToString()
        {
            // Appends this class's fields to base.ToString() and closes the line with
            // Log.CLASS_END.
            return base.ToString() + Log.STR_DELIM + "deviceID: " + DeviceID + Log.STR_DELIM +
                "linkTechnology: " + LinkTechnology + Log.STR_DELIM + "maxSpeed: " + MaxSpeed + Log.STR_DELIM +
                "macAddress: " + MacAddress + Log.STR_DELIM + "ipAddress: " + IpAddress + Log.CLASS_END;
        }

        /// <summary>
        /// Gets the device label.
        /// </summary>
        /// <returns>The device label.</returns>
        public string GetDeviceLabel()
        {
            string deviceLabel = string.Empty;

            // DeviceID must be non-null, since it is dereferenced here without a check.
            int lastSpaceIndex = DeviceID.LastIndexOf(' ');
            // A label is built only when a space exists and is not the last character; otherwise
            // the empty string is returned.
            if (lastSpaceIndex >= 0 && lastSpaceIndex < DeviceID.Length - 1)
            {
                int number = 0;
                // The substring still begins with the space, which int.TryParse accepts as leading
                // whitespace. If parsing fails, number is 0, so "Port 2" with LinkTechnology 11
                // gives "Wireless 2" and "Port A" gives "Wireless 0".
                int.TryParse(DeviceID.Substring(lastSpaceIndex), out number);
                deviceLabel = (LinkTechnology == LINK_WIRELESS ? PORT_WIRELESS : PORT_WIRED) + " " + number.ToString();
            }
            return deviceLabel;
        }

        /// <summary>
        /// LinkTechnologyDict
        /// </summary>
        public static IDictionary<int, string> LinkTechnologyDict = new Dictionary<int, string>
        {
            {0, "Unknown"},
            {1, "Other"},
            {2, "Ethernet"},
            {3, "IB"},
            {4, "FC"},
            {5, "FDDI"},
            {6, "ATM"},
            {7, "Token Ring"},
            {8, "Frame Relay"},
            {9, "Infrared"},
            {10, "Blue Tooth"},
            {11, "Wireless LAN"}
        };
    }
}
