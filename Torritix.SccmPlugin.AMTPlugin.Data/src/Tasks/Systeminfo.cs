using System;
using Torritix.SccmPlugin.AMTPlugin.Utils.Logging;

namespace Torritix.SccmPlugin.AMTPlugin.Data.Tasks
{
    /// <summary>
    /// Generic SystemInfo POCO
    /// </summary>
    public class SystemInfo
    {
        /// <summary>
        /// Gets or sets the network address of remote machine
        /// </summary>
        public string NetworkAddress { get; set; }

        /// <summary>
        /// Gets or sets the report timestamp
        /// </summary>
        public DateTime LastUpdated { get; set; }

        /// <summary>
        /// Gets or sets the service tag
        /// </summary>
        public string ServiceTag { get; set; }

        /// <summary>
        /// Gets or sets the assert tag value
        /// </summary>
        public string AssetTag { get; set; }

        /// <summary>
        /// Gets or sets the host name
        /// </summary>
        public string HostName { get; set; }

        /// <summary>
        /// Gets or sets the domain name
        /// </summary>
        public string DomainName { get; set; }

        /// <summary>
        /// Gets or sets the firmware version
        /// </summary>
        public string FirmwareVersion { get; set; }

        /// <summary>
        /// Gets or sets the BIOS version
        /// </summary>
        public string BiosVersion { get; set; }

        /// <summary>
        /// Gets or sets the machine model
        /// </summary>
        public string MachineModel { get; set; }

        /// <summary>
        /// Gets or sets the machine type
        /// </summary>
        public MachineType MachineType { get; set; }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="client"></param>
        public SystemInfo(Client client)
        {
            NetworkAddress = client.NetworkAddress;
        }

        /// <summary>
        /// ToString Implementation
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            return (Log.CLASS_BEGIN +
                "networkAddress: " + NetworkAddress + Log.STR_DELIM +
                "lastUpdated: " + LastUpdated + Log.STR_DELIM +
                "serviceTag: " + ServiceTag + Log.STR_DELIM +
                "assetTag: " + AssetTag + Log.STR_DELIM +
                "hostName: " + HostName + Log.STR_DELIM +
                "domainName: " + DomainName + Log.STR_DELIM +
                "firmwareVersion: " + FirmwareVersion + Log.STR_DELIM +
                "biosVersion: " + BiosVersion + Log.STR_DELIM +
                "machineModel: " + MachineModel + Log.STR_DELIM +
                "machineType: " + MachineType + Log.CLASS_END);
        }
    }
}
