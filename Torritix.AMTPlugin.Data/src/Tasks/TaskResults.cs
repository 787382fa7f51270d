/*
 * Records the outcome of one task on one client: address, result code, description and the
 * attributes that could not be read. The shorter constructors chain down to the four-argument one,
 * filling each missing part with NotRun or an empty string.
 */
using System.Data.Linq;
using Torritix.AMTPlugin.Utils.Logging;

namespace Torritix.AMTPlugin.Data.Tasks
{
    public class TaskResults
    {
        #region Constructors/Destructors

        public TaskResults(string networkAddress)
            : this(networkAddress, TaskResultCode.NotRun, NoDescription)
        { }

        public TaskResults(string networkAddress, TaskResultCode resultCode)
            : this(networkAddress, resultCode, NoDescription)
        { }

        /// <summary>
        /// Sets nothing, so the strings stay null and ResultCode is 0, which is NotRun.
        /// </summary>
        public TaskResults()
        { }

        public TaskResults(string networkAddress, TaskResultCode resultCode, string resultDescription)
            : this(networkAddress, resultCode, resultDescription, NoUnavailableAttributes)
        {
        }

        public TaskResults(
            string networkAddress,
            TaskResultCode resultCode,
            string resultDescription,
            string resultUnavailableAttributes)
        {
            NetworkAddress = networkAddress;
            ResultCode = resultCode;
            ResultDescription = resultDescription;
            ResultUnavailableAttributes = resultUnavailableAttributes;
        }

        #endregion (Constructors/Destructors)

        #region Constants

        /// <summary>
        /// Empty strings rather than null, so chained constructors always leave the text fields
        /// non-null.
        /// </summary>
        private const string
            NoDescription = "",
            NoUnavailableAttributes = "";

        #endregion

        #region Properties

        public string NetworkAddress { get; set; }
        public TaskResultCode ResultCode { get; set; }
        public string ResultDescription { get; set; }
        public string ResultUnavailableAttributes { get; set; }

        #endregion (Properties)

        #region Methods/Functions

        /// <summary>
        /// Logs the address, code and description; ResultUnavailableAttributes is not included.
        /// TaskResultCode has several names per value, and Enum.ToString does not guarantee which
        /// name it returns, so the printed code may be an alias such as Success rather than
        /// Successful.
        /// </summary>
        public override string ToString()
        {
            return Log.CLASS_BEGIN +
                "networkAddress: " + this.NetworkAddress +
                Log.STR_DELIM + "resultCode: " + this.ResultCode +
                Log.STR_DELIM + "resultDescription: " + this.ResultDescription +
                Log.CLASS_END;
        }

        #endregion (Functions)
    }
}
