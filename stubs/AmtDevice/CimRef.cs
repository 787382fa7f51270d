/*
 * Stand-in of an Intel AMT device: a reference to a CIM instance (an endpoint reference in WS-Man
 * terms), made of the class and selectors, and the XML forms a WS-Man client sends and receives:
 * the endpoint reference and an instance as WS-Man returns it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security;
using System.Text;
using System.Xml;

namespace AmtDevice
{
    /// <summary>A class name and selectors; a selector value is text or a nested reference.</summary>
    public class CimRef
    {
        public const string AddressingNamespace = "http://schemas.xmlsoap.org/ws/2004/08/addressing";
        public const string WsmanNamespace = "http://schemas.dmtf.org/wbem/wsman/1/wsman.xsd";
        public const string AnonymousAddress = "http://schemas.xmlsoap.org/ws/2004/08/addressing/role/anonymous";

        private static readonly string[][] SchemaPrefixes =
        {
            new[] { "CIM_", "http://schemas.dmtf.org/wbem/wscim/1/cim-schema/2/" },
            new[] { "AMT_", "http://intel.com/wbem/wscim/1/amt-schema/1/" },
            new[] { "IPS_", "http://intel.com/wbem/wscim/1/ips-schema/1/" },
        };

        public CimRef(string className)
        {
            ClassName = ClassOf(className);
            Selectors = new List<KeyValuePair<string, object>>();
        }

        public string ClassName { get; private set; }

        /// <summary>Name and value pairs; a value is a string or a CimRef.</summary>
        public List<KeyValuePair<string, object>> Selectors { get; private set; }

        public string ResourceUri
        {
            get { return ResourceUriOf(ClassName); }
        }

        /// <summary>The resource URI of a class: the schema of its prefix followed by the class name.</summary>
        public static string ResourceUriOf(string className)
        {
            foreach (string[] prefix in SchemaPrefixes)
            {
                if (className.StartsWith(prefix[0], StringComparison.OrdinalIgnoreCase))
                {
                    return prefix[1] + className;
                }
            }
            return "http://schemas.dmtf.org/wbem/wscim/1/" + className;
        }

        /// <summary>The class a resource URI (or a class name) names: its last path segment.</summary>
        public static string ClassOf(string resourceUri)
        {
            string uri = (resourceUri ?? string.Empty).Trim();
            int query = uri.IndexOf('?');
            if (query >= 0)
            {
                uri = uri.Substring(0, query);
            }
            return uri.Substring(uri.LastIndexOf('/') + 1);
        }

        public CimRef With(string name, object value)
        {
            Selectors.Add(new KeyValuePair<string, object>(name, value));
            return this;
        }

        /// <summary>True when the instance is of this class and holds every selector value.</summary>
        public bool Matches(CimInstance instance)
        {
            if (!string.Equals(instance.ClassName, ClassName, StringComparison.OrdinalIgnoreCase))
            {
                return false;
            }
            foreach (KeyValuePair<string, object> selector in Selectors)
            {
                CimRef nested = selector.Value as CimRef;
                string text = selector.Value as string;
                bool found = instance.All(selector.Key).Any(p => nested != null
                    ? (p.Target != null && nested.Matches(p.Target)) || (p.Text != null && nested.Equals(Parse(p.Text)))
                    : (p.Text != null ? p.Text == text : Equals(p.Target.Ref(), Parse(text))));
                if (!found)
                {
                    return false;
                }
            }
            return true;
        }

        public override bool Equals(object obj)
        {
            CimRef other = obj as CimRef;
            if (other == null || !string.Equals(other.ClassName, ClassName, StringComparison.OrdinalIgnoreCase)
                || other.Selectors.Count != Selectors.Count)
            {
                return false;
            }
            foreach (KeyValuePair<string, object> selector in Selectors)
            {
                if (!other.Selectors.Any(s => string.Equals(s.Key, selector.Key, StringComparison.OrdinalIgnoreCase)
                    && (s.Value is CimRef ? s.Value.Equals(selector.Value) : Equals(s.Value as string, selector.Value as string))))
                {
                    return false;
                }
            }
            return true;
        }

        public override int GetHashCode()
        {
            return ClassName.ToLowerInvariant().GetHashCode();
        }

        /// <summary>The endpoint reference, as a whole wsa:EndpointReference element.</summary>
        public string ToEprXml()
        {
            return "<a:EndpointReference xmlns:a=\"" + AddressingNamespace + "\" xmlns:w=\"" + WsmanNamespace + "\">"
                + EprBody() + "</a:EndpointReference>";
        }

        /// <summary>The Address and ReferenceParameters elements, with their namespaces declared on each.</summary>
        public string EprBody()
        {
            StringBuilder xml = new StringBuilder();
            xml.Append("<a:Address xmlns:a=\"").Append(AddressingNamespace).Append("\">").Append(AnonymousAddress).Append("</a:Address>");
            xml.Append("<a:ReferenceParameters xmlns:a=\"").Append(AddressingNamespace).Append("\" xmlns:w=\"").Append(WsmanNamespace).Append("\">");
            xml.Append("<w:ResourceURI>").Append(SecurityElement.Escape(ResourceUri)).Append("</w:ResourceURI>");
            xml.Append("<w:SelectorSet>");
            foreach (KeyValuePair<string, object> selector in Selectors)
            {
                xml.Append("<w:Selector Name=\"").Append(SecurityElement.Escape(selector.Key)).Append("\">");
                CimRef nested = selector.Value as CimRef;
                xml.Append(nested != null ? nested.ToEprXml() : SecurityElement.Escape(Convert.ToString(selector.Value)));
                xml.Append("</w:Selector>");
            }
            xml.Append("</w:SelectorSet></a:ReferenceParameters>");
            return xml.ToString();
        }

        public override string ToString()
        {
            return ToEprXml();
        }

        /// <summary>
        /// Reads a reference from what a WS-Man client may name a resource with: an endpoint
        /// reference (whole, or its Address and ReferenceParameters inside any element), a resource
        /// URI with selectors after '?' joined by '+' or '&amp;', or a plain class name or URI.
        /// Returns null for text that is none of these.
        /// </summary>
        public static CimRef Parse(string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                return null;
            }
            text = text.Trim();
            if (text.StartsWith("<"))
            {
                try
                {
                    XmlDocument doc = new XmlDocument();
                    doc.XmlResolver = null;
                    doc.LoadXml("<r>" + text + "</r>");
                    return FromElement(doc.DocumentElement);
                }
                catch (XmlException)
                {
                    return null;
                }
            }
            if (text.Contains(" ") && !text.Contains("?"))
            {
                return null;
            }
            CimRef r = new CimRef(text);
            int query = text.IndexOf('?');
            if (query >= 0)
            {
                foreach (string pair in text.Substring(query + 1).Split('+', '&'))
                {
                    int eq = pair.IndexOf('=');
                    if (eq > 0)
                    {
                        r.With(Uri.UnescapeDataString(pair.Substring(0, eq)), Uri.UnescapeDataString(pair.Substring(eq + 1)));
                    }
                }
            }
            return r;
        }

        /// <summary>The reference held by an element: found through its ResourceURI and SelectorSet descendants.</summary>
        public static CimRef FromElement(XmlElement element)
        {
            XmlElement parameters = Find(element, AddressingNamespace, "ReferenceParameters");
            XmlElement uri = parameters == null ? null : Find(parameters, WsmanNamespace, "ResourceURI");
            if (uri == null)
            {
                return null;
            }
            CimRef r = new CimRef(uri.InnerText);
            XmlElement set = Find(parameters, WsmanNamespace, "SelectorSet");
            if (set != null)
            {
                foreach (XmlElement selector in set.ChildNodes.OfType<XmlElement>().Where(e => e.LocalName == "Selector"))
                {
                    CimRef nested = selector.ChildNodes.OfType<XmlElement>().Any() ? FromElement(selector) : null;
                    r.With(selector.GetAttribute("Name"), nested != null ? (object)nested : selector.InnerText);
                }
            }
            return r;
        }

        private static XmlElement Find(XmlElement element, string ns, string localName)
        {
            foreach (XmlNode node in element.ChildNodes)
            {
                XmlElement child = node as XmlElement;
                if (child == null)
                {
                    continue;
                }
                if (child.LocalName == localName && child.NamespaceURI == ns)
                {
                    return child;
                }
                if (localName == "ReferenceParameters" && child.LocalName == "EndpointReference")
                {
                    return Find(child, ns, localName);
                }
            }
            return null;
        }
    }
}
