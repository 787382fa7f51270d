using System;


namespace Torritix.AMTPlugin.Data.Tasks
{
    /// <summary>
    /// Enum class for getting the Type of certificates
    /// </summary>
    public enum HashAlgorithm
    {
        /// <summary>
        /// Unknown Certificate types
        /// </summary>
        Unknown = 0,

        /// <summary>
        /// SHA1 Certificate types
        /// </summary>
        SHA1 = 1,

       /// <summary>
        ///  SHA256 Certificate Types
        /// </summary>
        SHA256 = 2,

        /// <summary>
        /// SHA384 Certificate Type
        /// </summary>
        SHA384 = 3,

        // the name the certificate export screen checks for "no hash algorithm chosen"
        None = Unknown,
    };
}
