using System;
using Torritix.SccmPlugin.AMTPlugin.Utils.Logging;

namespace Torritix.SccmPlugin.AMTPlugin.Data.Tasks
{
    /// <summary>
    /// Generic results holder used across all AMT tasks
    /// </summary>
    public class TaskResults
    {
        private const String NoDescription = "";
        private const String NoUnavailableAttributes = "";

        /// <summary>
        /// Client network address
        /// </summary>
        public String NetworkAddress { get; set; }

        /// <summary>
        /// Result code returned from the WSMan operation on a remote client
        /// </summary>
        public TaskResultCode ResultCode { get; set; }

        /// <summary>
        /// Result description of the fault encountered for the WSMan operation on a remote client
        /// </summary>
        public String ResultDescription { get; set; }

        /// <summary>
        /// List of unavailable attributes generated from the partial set of attributes
        /// returned by the WSMan operation
        /// </summary>
        public String ResultUnavailableAttributes { get; set; }


        /// <summary>
        /// Class constructor
        /// </summary>
        /// <param name="networkAddress">client network address</param>
        public TaskResults(String networkAddress) :
            this(networkAddress, TaskResultCode.NotRun, NoDescription) { }

        /// <summary>
        /// Class constructor
        /// </summary>
        /// <param name="networkAddress">client network address</param>
        /// <param name="resultCode">result code</param>
        public TaskResults(String networkAddress, TaskResultCode resultCode) :
            this(networkAddress, resultCode, NoDescription) { }

        /// <summary>
        /// Class constructor
        /// </summary>
        /// <param name="networkAddress">client network address</param>
        /// <param name="resultCode">result code</param>
        /// <param name="resultDescription">result description</param>
        public TaskResults(String networkAddress, TaskResultCode resultCode, String resultDescription) :
            this(networkAddress, resultCode, resultDescription, NoUnavailableAttributes) { }

        /// <summary>
        /// Class constructor
        /// </summary>
        /// <param name="networkAddress">client network address</param>
        /// <param name="resultCode">result code</param>
        /// <param name="resultDescription">result description</param>
        /// <param name="resultUnavailableAttributes">unavailable attributes</param>
        public TaskResults(String networkAddress, TaskResultCode resultCode, String resultDescription, String resultUnavailableAttributes)
        {
            NetworkAddress = networkAddress;
            ResultCode = resultCode;
            ResultDescription = resultDescription;
            ResultUnavailableAttributes = resultUnavailableAttributes;
        }


        /// <summary>
        /// Generate a string representation of the TaskResults object
        /// </summary>
        /// <returns>string containing the TaskResults member objects</returns>
        public override string ToString()
        {
            return Log.CLASS_BEGIN +
                "networkAddress: " + this.NetworkAddress + Log.STR_DELIM +
                "resultCode: " + this.ResultCode + Log.STR_DELIM +
                "resultDescription: " + this.ResultDescription +
                Log.CLASS_END;
        }
    }
}
