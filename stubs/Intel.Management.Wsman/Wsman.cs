/*
 * Stand-in of the Intel AMT SDK's WS-Management scripting library (Intel.Management.Wsman): a
 * connection names a device (Address http://host:16992/wsman or https://host:16993/wsman) and its
 * login; references, enumerations and method calls are answered by the AMT device stand-in
 * (stubs/AmtDevice, see DeviceStore for the data files). Setting the connection up contacts
 * nothing. A request to a host with no device data file throws WebException (ConnectFailure),
 * with refused credentials WebException (ProtocolError, "(401) Unauthorized").
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using AmtDevice;

namespace Intel.Management.Wsman
{
    public interface IWsmanConnection
    {
        string Address { get; set; }

        string Username { get; set; }

        string Password { get; set; }

        /// <summary>"Digest" or "Negotiate".</summary>
        string AuthenticationScheme { get; set; }

        /// <summary>
        /// A reference to the instances of a class: a class name ("CIM_Battery"), a resource URI,
        /// or "SELECT * FROM class WHERE key='value' AND ..." naming the selectors.
        /// </summary>
        IManagedReference NewReference(string resource);
    }

    public interface IManagedReference
    {
        /// <summary>Adds a selector; the value is text or another reference.</summary>
        void AddSelector(string name, object value);

        /// <summary>The instances the reference's class and selectors match.</summary>
        IWsmanEnumeration Enumerate(string filterDialect, object filter);

        /// <summary>The input of a method of the referenced instance.</summary>
        IManagedInstance CreateMethodInput(string methodName);

        /// <summary>Runs the method whose input is given on the referenced instance; returns its output.</summary>
        IManagedInstance InvokeMethod(IManagedInstance input);
    }

    public interface IWsmanEnumeration : IEnumerable
    {
    }

    public interface IWsmanItem
    {
        /// <summary>The instance an enumeration item holds.</summary>
        IManagedInstance Object { get; }

        /// <summary>True when the item is (or refers to) an instance of the class.</summary>
        bool IsA(string className);
    }

    public interface IManagedInstance
    {
        IWsmanItem GetProperty(string name);

        /// <summary>Sets a property; the value is text or a reference.</summary>
        void SetProperty(string name, object value);

        /// <summary>The instance as WS-Man XML.</summary>
        string Xml { get; }
    }

    /// <summary>A connection to one device.</summary>
    public class WsmanConnection : IWsmanConnection
    {
        public WsmanConnection()
        {
            Address = string.Empty;
            Username = string.Empty;
            Password = string.Empty;
            AuthenticationScheme = "Digest";
        }

        public string Address { get; set; }

        public string Username { get; set; }

        public string Password { get; set; }

        public string AuthenticationScheme { get; set; }

        public IManagedReference NewReference(string resource)
        {
            Match select = Regex.Match(resource ?? string.Empty, @"^\s*SELECT\s+\*\s+FROM\s+(\w+)(?:\s+WHERE\s+(.*))?$", RegexOptions.IgnoreCase);
            if (!select.Success)
            {
                return new ManagedReference(this, CimRef.Parse(resource) ?? new CimRef(resource));
            }
            CimRef reference = new CimRef(select.Groups[1].Value);
            foreach (Match condition in Regex.Matches(select.Groups[2].Value, @"(\w+)\s*=\s*'([^']*)'"))
            {
                reference.With(condition.Groups[1].Value, condition.Groups[2].Value);
            }
            return new ManagedReference(this, reference);
        }

        /// <summary>Runs a request on the device, failing the way the HTTP client does.</summary>
        internal T Request<T>(Func<Device, T> request)
        {
            try
            {
                return request(DeviceStore.Connect(Address, Username, Password));
            }
            catch (DeviceException e)
            {
                throw new WebException(e.Message, e.StatusCode == 0 ? WebExceptionStatus.ConnectFailure : WebExceptionStatus.ProtocolError);
            }
        }
    }

    internal class ManagedReference : IManagedReference
    {
        private readonly WsmanConnection _connection;

        internal ManagedReference(WsmanConnection connection, CimRef reference)
        {
            _connection = connection;
            Ref = reference;
        }

        internal CimRef Ref { get; private set; }

        public void AddSelector(string name, object value)
        {
            ManagedReference nested = value as ManagedReference;
            Ref.With(name, nested != null ? (object)nested.Ref : Convert.ToString(value));
        }

        public IWsmanEnumeration Enumerate(string filterDialect, object filter)
        {
            return new Enumeration(_connection.Request(d => d.Find(Ref)).Select(i => new WsmanItem(i)).ToList());
        }

        public IManagedInstance CreateMethodInput(string methodName)
        {
            return new ManagedInstance(methodName + "_INPUT", Ref.ResourceUri);
        }

        public IManagedInstance InvokeMethod(IManagedInstance input)
        {
            ManagedInstance parameters = (ManagedInstance)input;
            string method = parameters.Name.EndsWith("_INPUT") ? parameters.Name.Substring(0, parameters.Name.Length - 6) : parameters.Name;
            Dictionary<string, List<object>> output = _connection.Request(d => d.Invoke(Ref, method, WsmanXml.Group(parameters.Fields)));
            ManagedInstance result = new ManagedInstance(method + "_OUTPUT", Ref.ResourceUri);
            foreach (KeyValuePair<string, List<object>> field in output)
            {
                foreach (object value in field.Value)
                {
                    result.Fields.Add(new KeyValuePair<string, object>(field.Key, value));
                }
            }
            return result;
        }
    }

    internal class Enumeration : IWsmanEnumeration
    {
        private readonly List<WsmanItem> _items;

        internal Enumeration(List<WsmanItem> items)
        {
            _items = items;
        }

        public IEnumerator GetEnumerator()
        {
            return _items.GetEnumerator();
        }
    }

    /// <summary>An item: an instance, a reference or a text value.</summary>
    internal class WsmanItem : IWsmanItem
    {
        private readonly object _value;

        internal WsmanItem(object value)
        {
            _value = value;
        }

        public IManagedInstance Object
        {
            get
            {
                CimInstance instance = _value as CimInstance;
                return instance == null ? null : new ManagedInstance(instance);
            }
        }

        public bool IsA(string className)
        {
            CimInstance instance = _value as CimInstance;
            CimRef reference = _value as CimRef;
            string name = instance != null ? instance.ClassName : reference != null ? reference.ClassName : null;
            return name != null && string.Equals(name, CimRef.ClassOf(className), StringComparison.OrdinalIgnoreCase);
        }

        public override string ToString()
        {
            CimInstance instance = _value as CimInstance;
            return instance != null ? WsmanXml.Instance(instance) : Convert.ToString(_value);
        }
    }

    /// <summary>An instance, or the input or output of a method, as named fields.</summary>
    internal class ManagedInstance : IManagedInstance
    {
        private readonly string _resourceUri;

        internal ManagedInstance(string name, string resourceUri)
        {
            Name = name;
            _resourceUri = resourceUri;
            Fields = new List<KeyValuePair<string, object>>();
        }

        internal ManagedInstance(CimInstance instance) : this(instance.ClassName, instance.ResourceUri)
        {
            foreach (CimProperty p in instance.Properties)
            {
                Fields.Add(new KeyValuePair<string, object>(p.Name, p.Target != null ? (object)p.Target.Ref() : p.Text));
            }
        }

        internal string Name { get; private set; }

        internal List<KeyValuePair<string, object>> Fields { get; private set; }

        public IWsmanItem GetProperty(string name)
        {
            KeyValuePair<string, object> field = Fields.FirstOrDefault(f => string.Equals(f.Key, name, StringComparison.OrdinalIgnoreCase));
            return field.Key == null ? null : new WsmanItem(field.Value);
        }

        public void SetProperty(string name, object value)
        {
            ManagedReference reference = value as ManagedReference;
            object field = reference != null ? (object)reference.Ref : Convert.ToString(value);
            int at = Fields.FindIndex(f => string.Equals(f.Key, name, StringComparison.OrdinalIgnoreCase));
            if (at < 0)
            {
                Fields.Add(new KeyValuePair<string, object>(name, field));
            }
            else
            {
                Fields[at] = new KeyValuePair<string, object>(name, field);
            }
        }

        public string Xml
        {
            get { return WsmanXml.Element(_resourceUri, Name, WsmanXml.Group(Fields)); }
        }
    }
}
