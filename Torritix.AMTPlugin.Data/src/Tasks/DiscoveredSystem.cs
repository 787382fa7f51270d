/*
 * Records one system found by discovery: host name, AMT version, IP address and provisioning
 * state, kept as given. The constructor always sets Resolved to true, and callers may clear it
 * later.
 */
namespace Torritix.AMTPlugin.Data.Tasks
{
    public class DiscoveredSystem
    {
        public string HostName { get; set; }

        public string AmtVersion { get; set; }

        public string IpAddress { get; set; }

        public string Provisioned { get; set; }

        public bool Resolved { get; set; }

        public DiscoveredSystem(string hostName, string amtVersion, string ipAddress, string provisioned)
        {
            HostName = hostName;
            AmtVersion = amtVersion;
            IpAddress = ipAddress;
            Provisioned = provisioned;
            Resolved = true;
        }
    }
}
