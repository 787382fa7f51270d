using System;
using Torritix.SccmPlugin.AMTPlugin.Utils.Logging;
using Torritix.SccmPlugin.AMTPlugin.Data.Tasks;

namespace Torritix.SccmPlugin.AMTPlugin.Data.Reports.IntelManageability
{
    /// <summary>
    /// POCO class for Intel Manageability Report
    /// </summary>
    public class IntelManageabilityInfo
    {
        /// <summary>
        /// Gets or sets the last timestamp for infomation retrieval
        /// </summary>
        public DateTime LastUpdated { get; set; }

        /// <summary>
        /// Gets or sets the management type
        /// </summary>
        public ManagementType ManagementType { get; set; }

        /// <summary>
        /// Gets or sets the opt-in type 
        /// </summary>
        public UserConsent UserConsent { get; set; }

        /// <summary>
        /// Gets or sets the consent timeout value
        /// </summary>
        public int UserConsentTimeout { get; set; }

        /// <summary>
        /// Gets or sets the KVM enable flag
        /// </summary>
        public bool KVMEnabled { get; set; }

        /// <summary>
        /// Gets or sets the SOL enoble flag
        /// </summary>
        public bool SolEnabled { get; set; }

        /// <summary>
        /// Gets or sets the IDER enable flag
        /// </summary>
        public bool IderEnabled { get; set; }

        /// <summary>
        /// Gets or sets the power package
        /// </summary>
        public string PowerPackage { get; set; }

        /// <summary>
        ///  Overriding the default string to log all the Intel Manageability info
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            return (Log.CLASS_BEGIN +
                "lastUpdated: " + LastUpdated +
                Log.STR_DELIM +
                "managementType: " + ManagementType +
                Log.STR_DELIM +
                "userConsent: " + UserConsent +
                Log.STR_DELIM +
                "userConsentTimeout: " + UserConsentTimeout +
                Log.STR_DELIM +
                "kvmEnabled: " + KVMEnabled +
                Log.STR_DELIM +
                "solEnabled: " + SolEnabled +
                Log.STR_DELIM +
                "iderEnabled: " + IderEnabled +
                Log.STR_DELIM +
                "powerPackage: " + PowerPackage +
                Log.CLASS_END);
        }
    }
}
