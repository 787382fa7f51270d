using System.Xml.Serialization;
using Torritix.AMTPlugin.Utils.Logging;

namespace Torritix.AMTPlugin.Data.Tasks
{
    /// <summary>
    /// Represents a client to receive tasks.  All tasks must be assigned to at least one client, but they
    /// may also be assigned to multiple clients.
    /// </summary>
    public class Client
    {
        public string NetworkAddress { get; set; }
        /// <summary>
        /// Fixed once built; changing the result means creating a new Client.
        /// </summary>
        public TaskResultCode TaskResultCode { get; private set; }

        /// <summary>
        /// A client with no given result starts as NotRun.
        /// </summary>
        public Client(string networkAddress) : this(networkAddress, TaskResultCode.NotRun) { }
        public Client(string networkAddress, TaskResultCode taskResultCode)
        {
            NetworkAddress = networkAddress;
            TaskResultCode = taskResultCode;
        }
        public override string ToString()
        {
            return Log.CLASS_BEGIN + "networkAddress: " + NetworkAddress + Log.CLASS_END;
        }
    }
}
