/*
 * Stand-in of an Intel AMT device (no device can be had here): one CIM instance of the device,
 * with its class, key names and properties. A property holds text or points at another instance
 * of the same device (the references that associations are made of).
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace AmtDevice
{
    /// <summary>One property value: text, or a reference to another instance of the device.</summary>
    public class CimProperty
    {
        public CimProperty(string name, string text, CimInstance target)
        {
            Name = name;
            Text = text;
            Target = target;
        }

        public string Name { get; private set; }

        /// <summary>The value of a plain property; null for a reference.</summary>
        public string Text { get; private set; }

        /// <summary>The instance a reference property points at; null for a plain property.</summary>
        public CimInstance Target { get; private set; }
    }

    /// <summary>A CIM instance of the device. An array property is several properties of one name.</summary>
    public class CimInstance
    {
        private readonly List<CimProperty> _properties = new List<CimProperty>();

        public CimInstance(string className, string id, IEnumerable<string> keyNames)
        {
            ClassName = className;
            Id = id;
            KeyNames = new List<string>(keyNames ?? new string[0]);
        }

        public string ClassName { get; private set; }

        /// <summary>The name other instances of the data file use to point at this one.</summary>
        public string Id { get; internal set; }

        public List<string> KeyNames { get; private set; }

        public IList<CimProperty> Properties
        {
            get { return _properties; }
        }

        public string ResourceUri
        {
            get { return CimRef.ResourceUriOf(ClassName); }
        }

        public bool Has(string name)
        {
            return _properties.Any(p => string.Equals(p.Name, name, StringComparison.OrdinalIgnoreCase));
        }

        public IEnumerable<CimProperty> All(string name)
        {
            return _properties.Where(p => string.Equals(p.Name, name, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>The text of the first property of that name, or null.</summary>
        public string this[string name]
        {
            get
            {
                CimProperty p = All(name).FirstOrDefault();
                return p == null ? null : (p.Text ?? (p.Target != null ? p.Target.Ref().ToEprXml() : null));
            }
            set { Set(name, value == null ? new object[0] : new object[] { value }); }
        }

        /// <summary>Replaces every property of that name by one property per value (text or instance).</summary>
        public void Set(string name, IEnumerable<object> values)
        {
            int at = _properties.FindIndex(p => string.Equals(p.Name, name, StringComparison.OrdinalIgnoreCase));
            _properties.RemoveAll(p => string.Equals(p.Name, name, StringComparison.OrdinalIgnoreCase));
            if (at < 0 || at > _properties.Count)
            {
                at = _properties.Count;
            }
            foreach (object value in values)
            {
                CimInstance target = value as CimInstance;
                _properties.Insert(at++, new CimProperty(name, target == null ? Convert.ToString(value) : null, target));
            }
        }

        public bool IsKey(string name)
        {
            return KeyNames.Any(k => string.Equals(k, name, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>The reference of this instance: its class and key properties.</summary>
        public CimRef Ref()
        {
            CimRef r = new CimRef(ClassName);
            foreach (CimProperty p in _properties.Where(p => IsKey(p.Name)))
            {
                r.Selectors.Add(new KeyValuePair<string, object>(p.Name, p.Target != null ? (object)p.Target.Ref() : p.Text));
            }
            return r;
        }

        /// <summary>True when some reference property (of that name, when one is given) points at an instance the reference matches.</summary>
        public bool Refers(CimRef to, string role)
        {
            return _properties.Any(p => p.Target != null && to.Matches(p.Target)
                && (string.IsNullOrEmpty(role) || string.Equals(p.Name, role, StringComparison.OrdinalIgnoreCase)));
        }
    }
}
