/*
 * Describes a system by host name and domain name, with an optional model, service tag and OS name
 * and a Resolved flag. NetworkAddress combines the two names into one address.
 */
using Torritix.AMTPlugin.Utils.Logging;

namespace Torritix.AMTPlugin.Data.Tasks
{
    public class SccmSystem
    {
        public string HostName { get; set; }

        public string DomainName { get; set; }

        /// <summary>
        /// Host name joined with the domain name, when one is set
        /// </summary>
        public string NetworkAddress
        {
            get
            {
                // With host pc01 and domain example.org this returns pc01.example.org. A null or
                // empty domain returns the host name alone, and a null host with a domain returns
                // a leading dot.
                return (!string.IsNullOrEmpty(this.DomainName)) ? this.HostName + "." + this.DomainName : this.HostName;
            }
        }

        public string Model { get; set; }

        public string ServiceTag { get; set; }

        public string OSName { get; set; }

        public bool Resolved { get; set; }

        /// <summary>
        /// Resolved defaults to true here. The three-argument overload chains to this constructor
        /// and then overrides it.
        /// </summary>
        public SccmSystem(string hostName, string domainName)
        {
            this.HostName = hostName;
            this.DomainName = domainName;
            this.Resolved = true;
        }

        public SccmSystem(string hostName, string domainName, bool resolved) : this(hostName, domainName)
        {
            this.Resolved = resolved;
        }

        public SccmSystem(string hostName, string domainName, string model, string serviceTag, string osName)
        {
            this.HostName = hostName;
            this.DomainName = domainName;
            this.Model = model;
            this.ServiceTag = serviceTag;
            this.OSName = osName;
            this.Resolved = true;
        }
    }
}
