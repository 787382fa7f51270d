/*
 * Plain data holder for one system's provisioning state: mode, address, name, provisioning time
 * and DNS use, plus hash, CA serial and validity details for certificate-based setups. Every
 * property is a public auto-property with no checks, so callers fill it in directly, and ToString
 * joins the values into one labelled log line between the Log markers.
 */
using System;
using Torritix.SccmPlugin.AMTPlugin.Utils.Logging;

namespace Torritix.SccmPlugin.AMTPlugin.Data.Reports.Provisioning
{
    public class ProvisioningInfo
    {
        /// <summary>
        /// Members carry explicit values starting at Unknown = 0, so a new instance reports Unknown
        /// until Mode is assigned.
        /// </summary>
        public enum ProvisioningMode { Unknown = 0, Manual = 1, PSK = 2, PKI = 3, HostBased = 4, Admin = 5 };
        /// <summary>
        /// Like ProvisioningMode, a fresh instance reads Unknown here until hashAlgorithm is set.
        /// </summary>
        public enum HashAlgorithm { Unknown = 0, SHA_1_160 = 1, SHA_2_256 = 2, SHA_2_384 = 3 };

        //
        // manual provisioning
        // 
        public DateTime LastUpdated { get; set; }
        public ProvisioningMode Mode { get; set; }
        public string IpAddress { get; set; }
        public string Fqdn { get; set; }
        public DateTime ProvDT { get; set; }
        public bool Dns { get; set; }


        // 
        // PKI provisioning
        //
        public bool HostInitiated { get; set; }
        public String HashData { get; set; }
        public HashAlgorithm hashAlgorithm { get; set; }
        public bool IsDefault { get; set; }
        public String CaSerialNumber { get; set; }
        public bool TimeValidityPass { get; set; }

        public override string ToString()
        {
            return Log.CLASS_BEGIN +
                "lastUpdated: " + LastUpdated + Log.STR_DELIM +
                "ipAddress: " + IpAddress + Log.STR_DELIM +
                "fqdn: " + Fqdn + Log.STR_DELIM +
                "provDT: " + ProvDT + Log.STR_DELIM +
                "dns: " + Dns + Log.STR_DELIM +                
                "hostInitiated: " + HostInitiated + Log.STR_DELIM +
                "hashData: " + HashData + Log.STR_DELIM +
                "hashAlgorithm: " + hashAlgorithm + Log.STR_DELIM +
                "isDefault: " + IsDefault + Log.STR_DELIM +
                "caSerialNumber: " + CaSerialNumber + Log.STR_DELIM +
                "timeValidityPass: " + TimeValidityPass +
                Log.CLASS_END;
        }
    }
}
