/*
 * Stand-in of the Intel AMT SDK's WS-Management client (Intel.Manageability.WSManagement): the
 * client names a device and its login; each request is answered by the AMT device stand-in
 * (stubs/AmtDevice, see DeviceStore for the data files). Creating a client contacts nothing. A
 * host with no device data file, refused credentials ("(401) Unauthorized") or a missing instance
 * make the request throw WSManException with the text of the HTTP client's error.
 */
using System;
using System.Net;
using AmtDevice;

namespace Intel.Manageability.WSManagement
{
    /// <summary>A WS-Management client of one device.</summary>
    public interface IWSManClient
    {
        ConnectionInfo Connection { get; }
    }

    /// <summary>What a client connects to.</summary>
    public class ConnectionInfo
    {
        internal ConnectionInfo(string host, string username, string password, bool tls, bool kerberos)
        {
            Host = host;
            Username = username;
            Password = password;
            Tls = tls;
            Kerberos = kerberos;
        }

        public string Host { get; private set; }

        internal string Username { get; private set; }

        internal string Password { get; private set; }

        internal bool Tls { get; private set; }

        internal bool Kerberos { get; private set; }
    }

    /// <summary>The HTTP WS-Management client (port 16992, or 16993 with TLS; Digest, or Kerberos).</summary>
    public class DotNetWSManClient : IWSManClient
    {
        private readonly ConnectionInfo _connection;

        public DotNetWSManClient(string host, string username, string password, bool tls, bool kerberos, string clientCertificate, IWebProxy proxy)
        {
            if (string.IsNullOrEmpty(host))
            {
                throw new ArgumentException("A host is needed", "host");
            }
            _connection = new ConnectionInfo(host, username, password, tls, kerberos);
        }

        public ConnectionInfo Connection
        {
            get { return _connection; }
        }

        /// <summary>The device, for one request; throws WSManException where the request would fail.</summary>
        internal static Device DeviceOf(IWSManClient client)
        {
            try
            {
                return DeviceStore.Connect(client.Connection.Host, client.Connection.Username, client.Connection.Password);
            }
            catch (DeviceException e)
            {
                throw new WSManException(e.Message);
            }
        }

        /// <summary>Runs a request against the device, turning its refusals into WSManException.</summary>
        internal static T Request<T>(IWSManClient client, Func<Device, T> request)
        {
            Device device = DeviceOf(client);
            try
            {
                return request(device);
            }
            catch (DeviceException e)
            {
                throw new WSManException(e.Message);
            }
        }
    }

    /// <summary>A failed WS-Management request.</summary>
    public class WSManException : Exception
    {
        public WSManException(string message) : base(message)
        {
        }
    }
}
