/*
 * Stand-in of the Intel AMT SDK's typed CIM classes (Intel.Manageability.Cim.Typed): the base class,
 * which reads an instance of the device by class or by reference, and the enumerations (by class, by
 * association) that the project's AssociationTraversalTypedUtils are written on. An instance comes
 * back as the typed class of its own CIM class (IPS_AdminProvisioningRecord for a request of
 * IPS_ProvisioningAuditRecord). Answered by the AMT device stand-in. The classes are in Classes.cs.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using AmtDevice;
using Intel.Manageability.WSManagement;

namespace Intel.Manageability.Cim.Typed
{
    /// <summary>The base of the typed classes: one instance of the device, read as typed properties.</summary>
    public abstract class CimBase
    {
        private static Dictionary<string, Type> _classes;
        private CimInstance _instance;

        protected CimBase(IWSManClient client)
        {
            Client = client;
        }

        protected IWSManClient Client { get; private set; }

        /// <summary>The reference of the instance read (null before a Get).</summary>
        public CimReference Reference { get; private set; }

        /// <summary>Reads the instance of this class (the first one, for a class with several).</summary>
        public void Get()
        {
            string className = GetType().Name;
            Load(DotNetWSManClient.Request(Client, d => d.Enumerate(className).FirstOrDefault()
                ?? d.Get(new CimRef(className))));
        }

        /// <summary>Reads the instance the reference names.</summary>
        public void Get(CimReference reference)
        {
            Load(DotNetWSManClient.Request(Client, d => d.Get(reference.Ref)));
        }

        /// <summary>
        /// Every instance of the class type (or of a typed class derived from it) whose key
        /// properties hold the selectors given (all of them, without selectors).
        /// </summary>
        public static Collection<CimBase> Enumerate(IWSManClient client, Type type, IEnumerable<KeyValuePair<string, string>> selectors)
        {
            List<CimInstance> instances = DotNetWSManClient.Request(client, d => Classes.Values.Where(type.IsAssignableFrom)
                .SelectMany(t =>
                {
                    CimRef filter = new CimRef(t.Name);
                    foreach (KeyValuePair<string, string> selector in selectors ?? new KeyValuePair<string, string>[0])
                    {
                        filter.With(selector.Key, selector.Value);
                    }
                    return d.Find(filter);
                }).ToList());
            return Typed(client, instances, type);
        }

        /// <summary>
        /// The instances associated with the instance referred to (a WS-Man enumeration with the
        /// AssociatedInstances filter): through associations of associationClass (any, when null),
        /// with the instance in role and the result in resultRole (any, when null), of resultClass
        /// or a typed class derived from it.
        /// </summary>
        public static Collection<CimBase> EnumerateAssociated(IWSManClient client, CimReference reference, Type resultClass,
            Type associationClass, string role, string resultRole)
        {
            Func<string, bool> classFilter = c => { Type t = TypeOf(c); return t != null && resultClass.IsAssignableFrom(t); };
            return Typed(client, DotNetWSManClient.Request(client, d => d.Associated(reference.Ref,
                associationClass == null ? null : associationClass.Name, role, resultRole, classFilter)), resultClass);
        }

        /// <summary>The association instances of associationClass that refer to the instance (in role, when given).</summary>
        public static Collection<CimBase> EnumerateAssociations(IWSManClient client, CimReference reference, Type associationClass, string role)
        {
            return Typed(client, DotNetWSManClient.Request(client, d => d.Associations(reference.Ref, associationClass.Name, role)), associationClass);
        }

        private static Collection<CimBase> Typed(IWSManClient client, IEnumerable<CimInstance> instances, Type requested)
        {
            Collection<CimBase> typed = new Collection<CimBase>();
            foreach (CimInstance instance in instances)
            {
                Type type = TypeOf(instance.ClassName);
                if (type != null && requested.IsAssignableFrom(type))
                {
                    CimBase item = (CimBase)Activator.CreateInstance(type, client);
                    item.Load(instance);
                    typed.Add(item);
                }
            }
            return typed;
        }

        private static Dictionary<string, Type> Classes
        {
            get
            {
                return _classes ?? (_classes = typeof(CimBase).Assembly.GetTypes()
                    .Where(t => t.IsSubclassOf(typeof(CimBase)) && !t.IsAbstract)
                    .ToDictionary(t => t.Name, StringComparer.OrdinalIgnoreCase));
            }
        }

        private static Type TypeOf(string className)
        {
            Type type;
            return Classes.TryGetValue(className, out type) ? type : null;
        }

        internal void Load(CimInstance instance)
        {
            _instance = instance;
            Reference = new CimReference(instance.Ref());
        }

        internal CimInstance Instance
        {
            get { return _instance; }
        }

        // --- typed reads of the fields; a field the instance lacks gives the type's default ---

        protected bool Exists(string name)
        {
            return _instance != null && _instance.Has(name);
        }

        protected string Text(string name)
        {
            return _instance == null ? null : _instance[name];
        }

        protected ushort UInt16(string name)
        {
            ushort value;
            ushort.TryParse(Text(name), NumberStyles.Integer, CultureInfo.InvariantCulture, out value);
            return value;
        }

        protected uint UInt32(string name)
        {
            uint value;
            uint.TryParse(Text(name), NumberStyles.Integer, CultureInfo.InvariantCulture, out value);
            return value;
        }

        protected ulong UInt64(string name)
        {
            ulong value;
            ulong.TryParse(Text(name), NumberStyles.Integer, CultureInfo.InvariantCulture, out value);
            return value;
        }

        protected byte UInt8(string name)
        {
            byte value;
            byte.TryParse(Text(name), NumberStyles.Integer, CultureInfo.InvariantCulture, out value);
            return value;
        }

        protected bool Bool(string name)
        {
            string text = Text(name);
            return text != null && (text.Trim().Equals("true", StringComparison.OrdinalIgnoreCase) || text.Trim() == "1");
        }

        /// <summary>A base64Binary field.</summary>
        protected byte[] Bytes(string name)
        {
            string text = Text(name);
            return text == null ? null : Convert.FromBase64String(text.Trim());
        }

        protected ushort[] UInt16Array(string name)
        {
            return _instance == null ? new ushort[0] : _instance.All(name)
                .Select(p => ushort.Parse(p.Text, CultureInfo.InvariantCulture)).ToArray();
        }

        protected CimDateTime Date(string name)
        {
            return Exists(name) ? new CimDateTime(Text(name)) : null;
        }

        protected CimReference Ref(string name)
        {
            CimProperty property = _instance == null ? null : _instance.All(name).FirstOrDefault();
            if (property == null)
            {
                return null;
            }
            return new CimReference(property.Target != null ? property.Target.Ref() : CimRef.Parse(property.Text));
        }

        /// <summary>Runs a method of the instance read; returns its output parameters.</summary>
        protected Dictionary<string, List<object>> Invoke(string method, params object[] namesAndValues)
        {
            Dictionary<string, List<object>> input = new Dictionary<string, List<object>>();
            for (int i = 0; i + 1 < namesAndValues.Length; i += 2)
            {
                if (namesAndValues[i + 1] != null)
                {
                    input[(string)namesAndValues[i]] = new List<object> { namesAndValues[i + 1] };
                }
            }
            CimRef target = _instance != null ? _instance.Ref() : new CimRef(GetType().Name);
            return DotNetWSManClient.Request(Client, d => d.Invoke(target, method, input));
        }

        protected static uint ReturnValue(Dictionary<string, List<object>> output)
        {
            return uint.Parse(Convert.ToString(output["ReturnValue"][0]), CultureInfo.InvariantCulture);
        }

        protected static string Out(Dictionary<string, List<object>> output, string name)
        {
            List<object> values;
            return output.TryGetValue(name, out values) && values.Count > 0 ? Convert.ToString(values[0]) : null;
        }
    }
}
