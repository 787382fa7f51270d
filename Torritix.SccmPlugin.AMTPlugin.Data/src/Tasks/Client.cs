using Torritix.SccmPlugin.AMTPlugin.Utils.Logging;

namespace Torritix.SccmPlugin.AMTPlugin.Data.Tasks
{
    /// <summary>
    /// A client of a task
    /// </summary>
    public class Client
    {
        /// <summary>
        /// Gets or sets the network address.
        /// </summary>
        /// <value>
        /// The network address.
        /// </value>
        public string NetworkAddress
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the task result code.
        /// </summary>
        /// <value>
        /// The task result code.
        /// </value>
        public TaskResultCode TaskResultCode
        {
            get;
            private set;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="networkAddress">The network address.</param>
        public Client(string networkAddress) : this(networkAddress,TaskResultCode.NotRun)
        {
            
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="networkAddress">The network address.</param>
        /// <param name="taskResultCode">The task result code.</param>
        public Client(string networkAddress, TaskResultCode taskResultCode)
        {
            NetworkAddress = networkAddress;
            TaskResultCode = taskResultCode;
        }

        /// <summary>
        /// Converts to string.
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            return Log.CLASS_BEGIN
                   + "networkAddress: " + NetworkAddress
                   + Log.CLASS_END;
        }
    }
}
