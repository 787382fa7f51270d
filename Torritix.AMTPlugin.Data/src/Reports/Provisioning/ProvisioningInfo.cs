/*
 * Holds one provisioning report as plain settable properties, with one enum for the provisioning
 * mode and one for the hash algorithm, and renders the values as a single delimited line through
 * ToString for logging.
 */
using System;
using Torritix.AMTPlugin.Utils;

using Torritix.AMTPlugin.Utils.Logging;

namespace Torritix.AMTPlugin.Data.Reports.Provisioning
{
    public class ProvisioningInfo
    {
        /// <summary>
        /// Unknown is pinned to 0, so the Mode of a newly constructed instance reads Unknown until
        /// it is assigned.
        /// </summary>
        public enum ProvisioningMode
        {
            Unknown = 0,
            Manual,
            PSK,
            PKI,
            HostBased,
            Admin
        };

        /// <summary>
        /// Unknown is also 0 here, so hashAlgorithm defaults to Unknown until it is set.
        /// </summary>
        public enum HashAlgorithm
        {
            Unknown = 0,
            SHA_1_160,
            SHA_2_256,
            SHA_2_384
        };

        public DateTime LastUpdated { get; set; }
        public ProvisioningMode Mode { get; set; }
        public string IpAddress { get; set; }
        public string Fqdn { get; set; }
        public DateTime ProvDT { get; set; }
        public bool Dns { get; set; }
        public bool HostInitiated { get; set; }
        public string HashData { get; set; }
        public HashAlgorithm hashAlgorithm { get; set; }
        public bool IsDefault { get; set; }
        public string CaSerialNumber { get; set; }
        public bool TimeValidityPass { get; set; }


        /// <summary>
        /// Wraps labelled fields in Log.CLASS_BEGIN and Log.CLASS_END, with Log.STR_DELIM between
        /// them. A null string concatenates as empty, and DateTime and bool values use their
        /// default string forms.
        /// </summary>
        public override string ToString()
        {
            return Log.CLASS_BEGIN + "lastUpdated: " + LastUpdated + Log.STR_DELIM +
                    "ipAddress: " + IpAddress + Log.STR_DELIM +
                    "fqdn: " + Fqdn + Log.STR_DELIM +
                    "provDT: " + ProvDT + Log.STR_DELIM +
                    "dns: " + Dns + Log.STR_DELIM +
                    "hostInitiated: " + HostInitiated + Log.STR_DELIM +
                    "hashData: " + HashData + Log.STR_DELIM +
                    "hashAlgorithm: " + hashAlgorithm + Log.STR_DELIM +
                    "isDefault: " + IsDefault + Log.STR_DELIM +
                    "caSerialNumber: " + CaSerialNumber + Log.STR_DELIM +
                    "timeValidityPass: " + TimeValidityPass + Log.CLASS_END;
        }
    }
}
