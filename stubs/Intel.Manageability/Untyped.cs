/*
 * Stand-in of the Intel AMT SDK's untyped CIM classes (Intel.Manageability.Cim.Untyped): an
 * instance as named fields of text (a reference field holds the endpoint reference's XML), Put and
 * method calls on it, and the enumerations (by class, by association) that the project's
 * AssociationTraversalUntypedUtils are written on. Answered by the AMT device stand-in.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using AmtDevice;
using Intel.Manageability.WSManagement;

namespace Intel.Manageability.Cim.Untyped
{
    /// <summary>Named fields, each an array of text.</summary>
    public class CimData
    {
        private readonly List<KeyValuePair<string, List<string>>> _fields = new List<KeyValuePair<string, List<string>>>();

        /// <summary>The values of the field; an empty array when it is absent.</summary>
        public string[] GetField(string name)
        {
            KeyValuePair<string, List<string>> field = Field(name);
            return field.Value == null ? new string[0] : field.Value.ToArray();
        }

        public bool ContainsField(string name)
        {
            return Field(name).Value != null;
        }

        public void SetOrAddField(string name, string value)
        {
            SetOrAddField(name, new[] { value });
        }

        public void SetOrAddField(string name, string[] values)
        {
            int at = _fields.FindIndex(f => string.Equals(f.Key, name, StringComparison.OrdinalIgnoreCase));
            KeyValuePair<string, List<string>> field = new KeyValuePair<string, List<string>>(name, new List<string>(values));
            if (at < 0)
            {
                _fields.Add(field);
            }
            else
            {
                _fields[at] = field;
            }
        }

        internal Dictionary<string, List<object>> Values()
        {
            return _fields.ToDictionary(f => f.Key, f => f.Value.Cast<object>().ToList(), StringComparer.OrdinalIgnoreCase);
        }

        internal void Load(CimInstance instance)
        {
            _fields.Clear();
            foreach (CimProperty p in instance.Properties)
            {
                List<string> values = Field(p.Name).Value;
                if (values == null)
                {
                    _fields.Add(new KeyValuePair<string, List<string>>(p.Name, values = new List<string>()));
                }
                values.Add(p.Target != null ? p.Target.Ref().ToEprXml() : p.Text);
            }
        }

        private KeyValuePair<string, List<string>> Field(string name)
        {
            return _fields.FirstOrDefault(f => string.Equals(f.Key, name, StringComparison.OrdinalIgnoreCase));
        }
    }

    /// <summary>The parameters of a method (input or output).</summary>
    public class CimParams : CimData
    {
        public CimParams(string xmlNamespace)
        {
            XmlNamespace = xmlNamespace;
        }

        public string XmlNamespace { get; private set; }
    }

    /// <summary>A selector: a key property and its value.</summary>
    public class Key
    {
        public Key(string name, string value)
        {
            Name = name;
            Value = value;
        }

        public string Name { get; private set; }

        public string Value { get; private set; }
    }

    /// <summary>An instance of a class of the device, read as fields.</summary>
    public class CimObject : CimData
    {
        private readonly IWSManClient _client;
        private readonly string _className;

        public CimObject(string className, IWSManClient client)
        {
            _className = CimRef.ClassOf(className);
            _client = client;
        }

        /// <summary>The selectors that name one instance of a class.</summary>
        public class CimKeys
        {
            public CimKeys()
            {
                cimKeys = new List<Key>();
            }

            public List<Key> cimKeys { get; private set; }

            internal CimRef Ref(string className)
            {
                CimRef r = new CimRef(className);
                foreach (Key key in cimKeys)
                {
                    r.With(key.Name, key.Value);
                }
                return r;
            }
        }

        /// <summary>The resource URI of the object's class.</summary>
        public string XmlNamespace
        {
            get { return CimRef.ResourceUriOf(_className); }
        }

        /// <summary>Writes the object's fields to the instance the keys name.</summary>
        public void Put(CimKeys keys)
        {
            CimInstance changed = DotNetWSManClient.Request(_client, d => d.Put(keys.Ref(_className), Values()));
            Load(changed);
        }

        /// <summary>Runs a method of the instance the keys name; returns its ReturnValue.</summary>
        public uint Invoke(string methodName, CimKeys keys, CimParams input, out CimParams output)
        {
            Dictionary<string, List<object>> values = DotNetWSManClient.Request(_client,
                d => d.Invoke(keys.Ref(_className), methodName, input == null ? null : input.Values()));
            output = new CimParams(XmlNamespace);
            foreach (KeyValuePair<string, List<object>> value in values)
            {
                output.SetOrAddField(value.Key, value.Value.Select(v => v is CimRef ? ((CimRef)v).ToEprXml() : Convert.ToString(v)).ToArray());
            }
            return uint.Parse(output.GetField("ReturnValue")[0]);
        }

        /// <summary>Every instance of the class whose key properties hold the keys given (all of them without keys).</summary>
        public static Collection<CimObjectReferencePair> Enumerate(IWSManClient client, string className, CimKeys keys)
        {
            CimRef filter = (keys ?? new CimKeys()).Ref(className);
            return Pairs(client, DotNetWSManClient.Request(client, d => d.Find(filter)));
        }

        /// <summary>
        /// The instances associated with the instance referred to (a WS-Man enumeration with the
        /// AssociatedInstances filter): through associations of associationClass (any, when null),
        /// with the instance in the role given and the result in resultRole (any, when null), of
        /// resultClass (any, when null).
        /// </summary>
        public static Collection<CimObjectReferencePair> EnumerateAssociated(IWSManClient client, CimReference reference,
            string resultClass, string associationClass, string role, string resultRole)
        {
            Func<string, bool> classFilter = c => string.IsNullOrEmpty(resultClass) || string.Equals(c, resultClass, StringComparison.OrdinalIgnoreCase);
            return Pairs(client, DotNetWSManClient.Request(client, d => d.Associated(reference.Ref, associationClass, role, resultRole, classFilter)));
        }

        /// <summary>The association instances (of associationClass; any, when null) that refer to the instance (in role, when given).</summary>
        public static Collection<CimObjectReferencePair> EnumerateAssociations(IWSManClient client, CimReference reference,
            string associationClass, string role)
        {
            return Pairs(client, DotNetWSManClient.Request(client, d => d.Associations(reference.Ref, associationClass, role)));
        }

        private static Collection<CimObjectReferencePair> Pairs(IWSManClient client, IEnumerable<CimInstance> instances)
        {
            Collection<CimObjectReferencePair> pairs = new Collection<CimObjectReferencePair>();
            foreach (CimInstance instance in instances)
            {
                CimObject cimObject = new CimObject(instance.ClassName, client);
                cimObject.Load(instance);
                pairs.Add(new CimObjectReferencePair(cimObject, new CimReference(instance.Ref())));
            }
            return pairs;
        }
    }

    /// <summary>An instance and its reference.</summary>
    public class CimObjectReferencePair
    {
        public CimObjectReferencePair(CimObject cimObject, CimReference cimReference)
        {
            this.cimObject = cimObject;
            this.cimReference = cimReference;
        }

        public CimObject cimObject;

        public CimReference cimReference;
    }
}
