/*
 * Stand-in of the Windows Remote Management scripting client (the WSManAutomation COM interop):
 * a session names a device by its URL (http://host:16992/wsman, https://host:16993/wsman) and
 * login; Get, Put, Invoke and Enumerate exchange the instance XML a WS-Man service exchanges, and
 * are answered by the AMT device stand-in (stubs/AmtDevice, see DeviceStore for the data files). A
 * resource is named by a resource URI (with selectors after '?'), an endpoint reference's XML or a
 * resource locator. Creating the session contacts nothing; a failed request throws COMException
 * (0x80338012 when no device answers at the host, 0x80070005 for refused credentials) and leaves
 * the WSManFault XML in Error.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Security;
using AmtDevice;

namespace WSManAutomation
{
    public interface IWSManSession
    {
        string Get(object resourceUri, int flags);

        string Put(object resourceUri, string resource, int flags);

        string Invoke(string actionUri, object resourceUri, string parameters, int flags);

        /// <summary>An IWSManEnumerator over the instances of the resource.</summary>
        object Enumerate(object resourceUri, string filter, string dialect, int flags);

        /// <summary>The WSManFault XML of the last failed request; empty after a request that succeeded.</summary>
        string Error { get; }
    }

    public interface IWSManConnectionOptions
    {
        string UserName { get; set; }

        string Password { get; set; }
    }

    public interface IWSManEnumerator
    {
        bool AtEndOfStream { get; }

        string ReadItem();
    }

    public interface IWSManResourceLocator
    {
        void AddSelector(string resourceSelName, object selValue);
    }

    /// <summary>The WinRM scripting object.</summary>
    public class WSManClass
    {
        public object CreateSession(string connection, int flags, object connectionOptions)
        {
            return new Session(connection, connectionOptions as ConnectionOptions);
        }

        public object CreateConnectionOptions()
        {
            return new ConnectionOptions();
        }

        public object CreateResourceLocator(string strResourceLocator)
        {
            return new ResourceLocator(strResourceLocator);
        }

        public int SessionFlagUTF8() { return 0x1; }

        public int SessionFlagCredUsernamePassword() { return 0x1000; }

        public int SessionFlagSkipCACheck() { return 0x2000; }

        public int SessionFlagSkipCNCheck() { return 0x4000; }

        public int SessionFlagUseDigest() { return 0x10000; }

        public int SessionFlagUseKerberos() { return 0x80000; }

        public int SessionFlagNoEncryption() { return 0x100000; }

        public int SessionFlagEnableSPNServerPort() { return 0x400000; }
    }

    internal class ConnectionOptions : IWSManConnectionOptions
    {
        public string UserName { get; set; }

        public string Password { get; set; }
    }

    internal class ResourceLocator : IWSManResourceLocator
    {
        internal ResourceLocator(string resourceUri)
        {
            Ref = CimRef.Parse(resourceUri) ?? new CimRef(resourceUri);
        }

        internal CimRef Ref { get; private set; }

        public void AddSelector(string resourceSelName, object selValue)
        {
            ResourceLocator nested = selValue as ResourceLocator;
            Ref.With(resourceSelName, nested != null ? (object)nested.Ref : Convert.ToString(selValue));
        }
    }

    internal class Enumerator : IWSManEnumerator
    {
        private readonly Queue<string> _items;

        internal Enumerator(IEnumerable<string> items)
        {
            _items = new Queue<string>(items);
        }

        public bool AtEndOfStream
        {
            get { return _items.Count == 0; }
        }

        public string ReadItem()
        {
            return _items.Dequeue();
        }
    }

    internal class Session : IWSManSession
    {
        private const int ERROR_CANNOT_CONNECT = unchecked((int)0x80338012);
        private const int ERROR_ACCESS_DENIED = unchecked((int)0x80070005);
        private const int ERROR_WSMAN_FAULT = unchecked((int)0x80338000);

        private readonly string _connection;
        private readonly ConnectionOptions _options;

        internal Session(string connection, ConnectionOptions options)
        {
            _connection = connection;
            _options = options;
            Error = string.Empty;
        }

        public string Error { get; private set; }

        public string Get(object resourceUri, int flags)
        {
            CimRef reference = RefOf(resourceUri);
            return Request(d => WsmanXml.Instance(d.Get(reference)));
        }

        public string Put(object resourceUri, string resource, int flags)
        {
            CimRef reference = RefOf(resourceUri);
            return Request(d => WsmanXml.Instance(d.Put(reference, WsmanXml.Group(WsmanXml.Fields(resource)))));
        }

        public string Invoke(string actionUri, object resourceUri, string parameters, int flags)
        {
            CimRef reference = RefOf(resourceUri);
            string method = actionUri.Substring(actionUri.LastIndexOf('/') + 1);
            Dictionary<string, List<object>> input = string.IsNullOrEmpty(parameters)
                ? new Dictionary<string, List<object>>() : WsmanXml.Group(WsmanXml.Fields(parameters));
            return Request(d => WsmanXml.Output(reference.ResourceUri, method, d.Invoke(reference, method, input)));
        }

        public object Enumerate(object resourceUri, string filter, string dialect, int flags)
        {
            CimRef reference = RefOf(resourceUri);
            return Request(d => new Enumerator(d.Find(reference).Select(WsmanXml.Instance).ToList()));
        }

        private static CimRef RefOf(object resourceUri)
        {
            ResourceLocator locator = resourceUri as ResourceLocator;
            CimRef reference = locator != null ? locator.Ref : CimRef.Parse(Convert.ToString(resourceUri));
            if (reference == null)
            {
                throw new ArgumentException("The resource URI is not valid: " + resourceUri);
            }
            return reference;
        }

        private T Request<T>(Func<Device, T> request)
        {
            try
            {
                T result = request(DeviceStore.Connect(_connection,
                    _options == null ? string.Empty : _options.UserName, _options == null ? string.Empty : _options.Password));
                Error = string.Empty;
                return result;
            }
            catch (DeviceException e)
            {
                int code = e.StatusCode == 0 ? ERROR_CANNOT_CONNECT : e.StatusCode == 401 ? ERROR_ACCESS_DENIED : ERROR_WSMAN_FAULT;
                Error = "<f:WSManFault xmlns:f=\"http://schemas.microsoft.com/wbem/wsman/1/wsmanfault\" Code=\"" + unchecked((uint)code)
                    + "\" Machine=\"" + SecurityElement.Escape(DeviceStore.HostOf(_connection)) + "\"><f:Message>"
                    + SecurityElement.Escape(e.Message) + "</f:Message></f:WSManFault>";
                throw new COMException(e.Message, code);
            }
        }
    }
}
