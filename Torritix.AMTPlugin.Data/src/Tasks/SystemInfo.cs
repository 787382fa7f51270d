/*
 * Holds identity and version details of one client system, keyed by the network address taken from
 * a Client at construction. ToString lists every property in one Log.CLASS_BEGIN … Log.CLASS_END
 * line, with Log.STR_DELIM between fields.
 */
using Torritix.AMTPlugin.Utils.Logging;
using System;

namespace Torritix.AMTPlugin.Data.Tasks
{
    public class SystemInfo
    {
        #region Constructors/Destructors

        /// <summary>
        /// client must be non-null. Only NetworkAddress is copied; the other strings stay null,
        /// LastUpdated stays DateTime.MinValue, and MachineType stays 0 (Unknown) until set.
        /// </summary>
        public SystemInfo(Client client)
        {
            NetworkAddress = client.NetworkAddress;
        }

        #endregion (Constructors/Destructors)

        #region Properties

        public string NetworkAddress { get; set; }
        public DateTime LastUpdated { get; set; }
        public string ServiceTag { get; set; }
        public string AssetTag { get; set; }
        public string HostName { get; set; }
        public string DomainName { get; set; }
        public string FirmwareVersion { get; set; }
        public string BiosVersion { get; set; }
        public string MachineModel { get; set; }
        public MachineType MachineType { get; set; }
        public string OsVersion { get; set; }

        #endregion (Properties)

        #region Methods/Functions

        /// <summary>
        /// LastUpdated is printed with DateTime's default formatting for the current culture, and
        /// MachineType is printed by its enum name.
        /// </summary>
        public override string ToString()
        {
            return Log.CLASS_BEGIN +
                "networkAddress: " + NetworkAddress +
                Log.STR_DELIM + "lastUpdated: " + LastUpdated +
                Log.STR_DELIM + "serviceTag: " + ServiceTag +
                Log.STR_DELIM + "assetTag: " + AssetTag +
                Log.STR_DELIM + "hostName: " + HostName +
                Log.STR_DELIM + "domainName: " + DomainName +
                Log.STR_DELIM + "firmwareVersion: " + FirmwareVersion +
                Log.STR_DELIM + "biosVersion: " + BiosVersion +
                Log.STR_DELIM + "machineModel: " + MachineModel +
                Log.STR_DELIM + "machineType: " + MachineType +
                Log.STR_DELIM + "OsVersion: " + OsVersion +
                Log.CLASS_END;
        }

        #endregion (Functions)
    }
}
