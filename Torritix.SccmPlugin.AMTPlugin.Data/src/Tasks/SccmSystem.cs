/*
 * Represents one managed system by host name and domain, with optional model, service tag and OS
 * name and a Resolved flag. NetworkAddress joins host and domain on demand, so it follows later
 * changes to either.
 */
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System;

namespace Torritix.SccmPlugin.AMTPlugin.Data.Tasks
{
    /// <summary>
    /// SCCM system class
    /// </summary>
    public class SccmSystem
    {
        public string HostName {get; set;}

        public string DomainName { get; set; }

        public string Model { get; set; }

        public string ServiceTag { get; set; }

        public string OSName { get; set; }

        public bool Resolved { get; set; }

        /// <summary>
        /// Fully qualified domain name
        /// </summary>
        public String NetworkAddress
        {
            get
            {
                // For host pc01 and domain corp.local this yields pc01.corp.local; a null or empty
                // domain returns the bare host name.
                if (!String.IsNullOrEmpty(DomainName))
                    return HostName + "." + DomainName;

                return HostName;
            }
        }

        public SccmSystem(string hostName, string domainName)
        {
            this.HostName = hostName;
            this.DomainName = domainName;
            this.Resolved = true;
        }

        /// <summary>
        /// Chains to the two-argument constructor, which sets Resolved to true, then overwrites it
        /// with the given flag.
        /// </summary>
        public SccmSystem(string hostName, string domainName, bool resolved)
            : this(hostName, domainName)
        {
            this.Resolved = resolved;
        }

        public SccmSystem(string hostName, string domainName, string model,
            string serviceTag, string osName)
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
