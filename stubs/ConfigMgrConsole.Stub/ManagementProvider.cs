// Stand-in for the Configuration Manager management provider (the console's access to the site's
// objects): result objects, the connection manager and its query processor. The site itself is the
// in-memory SiteData (SiteData.cs); queries are answered by Wql.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml;
using Microsoft.ConfigurationManagement.ManagementProvider.WqlQueryEngine;

namespace Microsoft.ConfigurationManagement.ManagementProvider
{
    /// <summary>
    /// A site object, a query result (enumerate it for the objects) or one property of an object
    /// (indexer). Property names match without regard to case.
    /// </summary>
    public interface IResultObject : IEnumerable
    {
        IResultObject this[string propertyName] { get; }
        string StringValue { get; set; }
        int IntegerValue { get; set; }
        object ObjectValue { get; set; }
        string[] PropertyNames { get; }
        IResultObject Properties { get; }
        string ObjectClass { get; }
        ConnectionManagerBase ConnectionManager { get; }
        void Put();
        void Delete();
        List<IResultObject> GetArrayItems(string propertyName);
        void SetArrayItems(string propertyName, List<IResultObject> items);
    }

    /// <summary>
    /// One object: a copy of a stored site instance (Put writes it back), a new instance (Put adds it
    /// to the site), or an embedded object (a task sequence or one of its steps, never stored alone).
    /// </summary>
    public class ResultObject : IResultObject
    {
        readonly ConnectionManagerBase connection;
        readonly string className;
        internal readonly Dictionary<string, object> Values = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
        internal readonly List<string> Names = new List<string>();
        internal SiteInstance Source;
        internal XmlElement SourceXml;
        internal readonly bool Embedded;

        internal ResultObject(ConnectionManagerBase connection, string className, bool embedded)
        {
            this.connection = connection;
            this.className = className;
            this.Embedded = embedded;
        }

        public IResultObject this[string propertyName]
        {
            get { return new ResultProperty(this, propertyName); }
        }

        public string ObjectClass { get { return className; } }
        public ConnectionManagerBase ConnectionManager { get { return connection; } }
        public string[] PropertyNames { get { return Names.ToArray(); } }
        public IResultObject Properties { get { return this; } }

        internal object Get(string name)
        {
            object value;
            return Values.TryGetValue(name, out value) ? value : null;
        }

        internal void Set(string name, object value)
        {
            string known = Names.FirstOrDefault(n => string.Equals(n, name, StringComparison.OrdinalIgnoreCase));
            if (known == null)
                Names.Add(name);
            Values[name] = value;
        }

        /// <summary>Stores the object in the site: a new one gets its key, an existing one is updated.</summary>
        public void Put()
        {
            if (Embedded)
                throw new SmsException("An embedded " + className + " object cannot be saved on its own.", className);
            Site.Put(this);
        }

        public void Delete()
        {
            if (Source == null)
                throw new SmsException("The object is not stored in the site.", className);
            Site.Delete(Source);
            Source = null;
        }

        public List<IResultObject> GetArrayItems(string propertyName)
        {
            List<IResultObject> items = Get(propertyName) as List<IResultObject>;
            return items == null ? new List<IResultObject>() : new List<IResultObject>(items);
        }

        public void SetArrayItems(string propertyName, List<IResultObject> items)
        {
            Set(propertyName, new List<IResultObject>(items));
        }

        SiteData Site
        {
            get { return ((WqlConnectionManager)connection).Site; }
        }

        string IResultObject.StringValue { get { throw NotAProperty(); } set { throw NotAProperty(); } }
        int IResultObject.IntegerValue { get { throw NotAProperty(); } set { throw NotAProperty(); } }
        object IResultObject.ObjectValue { get { throw NotAProperty(); } set { throw NotAProperty(); } }

        Exception NotAProperty()
        {
            return new InvalidOperationException("A " + className + " object has no value of its own; index it by property name.");
        }

        public IEnumerator GetEnumerator()
        {
            yield return this;
        }

        public override string ToString()
        {
            return className + (Get("PackageID") != null ? "." + Get("PackageID") : "");
        }
    }

    /// <summary>One property of an object, as its indexer returns it.</summary>
    class ResultProperty : IResultObject
    {
        readonly ResultObject owner;
        readonly string name;

        internal ResultProperty(ResultObject owner, string name)
        {
            this.owner = owner;
            this.name = name;
        }

        public string StringValue
        {
            get
            {
                object value = owner.Get(name);
                return value == null ? null : Convert.ToString(value, CultureInfo.InvariantCulture);
            }
            set { owner.Set(name, value); }
        }

        public int IntegerValue
        {
            get
            {
                object value = owner.Get(name);
                if (value == null || (value is string && ((string)value).Length == 0))
                    return 0;
                if (value is bool)
                    return (bool)value ? 1 : 0;
                return Convert.ToInt32(value, CultureInfo.InvariantCulture);
            }
            set { owner.Set(name, value); }
        }

        public object ObjectValue
        {
            get { return owner.Get(name); }
            set { owner.Set(name, value); }
        }

        public IResultObject this[string propertyName] { get { return owner[propertyName]; } }
        public string[] PropertyNames { get { return owner.PropertyNames; } }
        public IResultObject Properties { get { return owner; } }
        public string ObjectClass { get { return owner.ObjectClass; } }
        public ConnectionManagerBase ConnectionManager { get { return owner.ConnectionManager; } }
        public void Put() { owner.Put(); }
        public void Delete() { owner.Delete(); }
        public List<IResultObject> GetArrayItems(string propertyName) { return owner.GetArrayItems(propertyName); }
        public void SetArrayItems(string propertyName, List<IResultObject> items) { owner.SetArrayItems(propertyName, items); }
        public IEnumerator GetEnumerator() { yield return owner; }
        public override string ToString() { return StringValue; }
    }

    /// <summary>The objects a query found; enumerate it.</summary>
    class ResultObjectList : IResultObject
    {
        readonly List<IResultObject> items;
        readonly ConnectionManagerBase connection;

        internal ResultObjectList(ConnectionManagerBase connection, List<IResultObject> items)
        {
            this.connection = connection;
            this.items = items;
        }

        public IEnumerator GetEnumerator() { return items.GetEnumerator(); }
        public ConnectionManagerBase ConnectionManager { get { return connection; } }
        public string ObjectClass { get { return "__QueryResult"; } }
        public IResultObject this[string propertyName] { get { throw NotOne(); } }
        public string StringValue { get { throw NotOne(); } set { throw NotOne(); } }
        public int IntegerValue { get { throw NotOne(); } set { throw NotOne(); } }
        public object ObjectValue { get { throw NotOne(); } set { throw NotOne(); } }
        public string[] PropertyNames { get { throw NotOne(); } }
        public IResultObject Properties { get { throw NotOne(); } }
        public void Put() { throw NotOne(); }
        public void Delete() { throw NotOne(); }
        public List<IResultObject> GetArrayItems(string propertyName) { throw NotOne(); }
        public void SetArrayItems(string propertyName, List<IResultObject> list) { throw NotOne(); }

        static Exception NotOne()
        {
            return new InvalidOperationException("A query result is a list of objects; enumerate it.");
        }
    }

    public abstract class ConnectionManagerBase
    {
        readonly Dictionary<string, object> namedValues = new Dictionary<string, object>();
        readonly Dictionary<string, object> context = new Dictionary<string, object>();

        /// <summary>Connection facts: ServerName, ConnectedSiteCode.</summary>
        public Dictionary<string, object> NamedValueDictionary { get { return namedValues; } }

        public Dictionary<string, object> Context { get { return context; } }

        public abstract QueryProcessorBase QueryProcessor { get; }

        /// <summary>A new, unsaved object of the class; Put() stores it.</summary>
        public abstract IResultObject CreateInstance(string className);

        /// <summary>A new embedded object (a task sequence or one of its steps).</summary>
        public abstract IResultObject CreateEmbeddedObjectInstance(string className);
    }

    public abstract class QueryProcessorBase
    {
        /// <summary>Runs a WQL SELECT; enumerate the result for the objects found.</summary>
        public abstract IResultObject ExecuteQuery(string query);
    }

    public class SmsException : Exception
    {
        readonly string details;

        public SmsException(string message, string details) : base(message)
        {
            this.details = details;
        }

        public string Details { get { return details; } }
    }

    public static class ResultObjectHelpers
    {
        /// <summary>
        /// Splits a NAL path such as ["Display=\\DP01\"]MSWNET:["SMS_SITE=ABC"]\\DP01\ into its types
        /// (MSWNET), its settings (Display=\\DP01\, SMS_SITE=ABC), the server (DP01) and the storage
        /// folder (\\DP01\, the network path that follows the settings).
        /// </summary>
        public static void DecodeNalPath(ConnectionManagerBase connection, string nalPath, out string[] nalPathTypes,
            out string serverName, out string storageFolder, out string[] settingsLocation)
        {
            if (string.IsNullOrEmpty(nalPath))
                throw new ArgumentException("Empty NAL path", "nalPath");
            List<string> types = new List<string>();
            List<string> settings = new List<string>();
            int i = 0;
            while (i < nalPath.Length)
            {
                if (nalPath[i] == '[')
                {
                    int end = nalPath.IndexOf("\"]", i, StringComparison.Ordinal);
                    if (end < 0)
                        throw new FormatException("Unclosed setting in NAL path " + nalPath);
                    settings.Add(nalPath.Substring(i + 2, end - i - 2));
                    i = end + 2;
                }
                else if (nalPath[i] == '\\')
                {
                    break;
                }
                else
                {
                    int colon = nalPath.IndexOf(':', i);
                    if (colon < 0)
                        throw new FormatException("No network path in NAL path " + nalPath);
                    types.Add(nalPath.Substring(i, colon - i));
                    i = colon + 1;
                }
            }
            if (i >= nalPath.Length)
                throw new FormatException("No network path in NAL path " + nalPath);
            storageFolder = nalPath.Substring(i);
            string rest = storageFolder.TrimStart('\\');
            int slash = rest.IndexOf('\\');
            serverName = slash < 0 ? rest : rest.Substring(0, slash);
            nalPathTypes = types.ToArray();
            settingsLocation = settings.ToArray();
        }
    }
}

namespace Microsoft.ConfigurationManagement.ManagementProvider.WqlQueryEngine
{
    /// <summary>
    /// The console's connection to a site. Here the site is a SiteData held in memory, loaded from a
    /// site data file (SiteData.Load) or built by the caller.
    /// </summary>
    public class WqlConnectionManager : ConnectionManagerBase
    {
        readonly SiteData site;
        readonly WqlQueryProcessor queryProcessor;

        public WqlConnectionManager(SiteData site)
        {
            if (site == null)
                throw new ArgumentNullException("site");
            this.site = site;
            this.queryProcessor = new WqlQueryProcessor(this);
            NamedValueDictionary["ServerName"] = site.ServerName;
            NamedValueDictionary["ConnectedSiteCode"] = site.SiteCode;
            Microsoft.ConfigurationManagement.IntegrationDevelopmentKit.IntegrationKitUtilities.SetSiteVersion(site.Version);
        }

        /// <summary>The site this connection reads and changes.</summary>
        public SiteData Site { get { return site; } }

        public override QueryProcessorBase QueryProcessor { get { return queryProcessor; } }

        public override IResultObject CreateInstance(string className)
        {
            return new ResultObject(this, className, false);
        }

        public override IResultObject CreateEmbeddedObjectInstance(string className)
        {
            return new ResultObject(this, className, true);
        }
    }

    public class WqlQueryProcessor : QueryProcessorBase
    {
        readonly WqlConnectionManager connection;

        internal WqlQueryProcessor(WqlConnectionManager connection)
        {
            this.connection = connection;
        }

        public override IResultObject ExecuteQuery(string query)
        {
            WqlQuery parsed;
            try
            {
                parsed = WqlQuery.Parse(query);
            }
            catch (FormatException ex)
            {
                throw new SmsException("Invalid query: " + ex.Message, query);
            }
            List<IResultObject> found = new List<IResultObject>();
            foreach (SiteInstance instance in connection.Site.InstancesOf(parsed.ClassName))
            {
                if (parsed.Matches(instance.Values))
                    found.Add(connection.Site.Copy(connection, instance, parsed.Properties));
            }
            return new ResultObjectList(connection, found);
        }
    }
}
