/*
 * Stand-in of an Intel AMT device: the XML of a CIM instance and of method parameters as a WS-Man
 * service sends and receives them (<p:Class xmlns:p="resource URI"><p:Property>value</p:Property>...,
 * a reference property holding wsa:Address and wsa:ReferenceParameters).
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security;
using System.Text;
using System.Xml;

namespace AmtDevice
{
    public static class WsmanXml
    {
        /// <summary>The instance as WS-Man returns it from Get, Put and Enumerate.</summary>
        public static string Instance(CimInstance instance)
        {
            StringBuilder xml = new StringBuilder();
            xml.Append("<h:").Append(instance.ClassName).Append(" xmlns:h=\"").Append(instance.ResourceUri).Append("\">");
            foreach (CimProperty p in instance.Properties)
            {
                xml.Append("<h:").Append(p.Name).Append(">");
                xml.Append(p.Target != null ? p.Target.Ref().EprBody() : SecurityElement.Escape(p.Text));
                xml.Append("</h:").Append(p.Name).Append(">");
            }
            xml.Append("</h:").Append(instance.ClassName).Append(">");
            return xml.ToString();
        }

        /// <summary>The output of a method: &lt;p:Method_OUTPUT&gt; with one element per value.</summary>
        public static string Output(string resourceUri, string method, IDictionary<string, List<object>> values)
        {
            return Element(resourceUri, method + "_OUTPUT", values);
        }

        /// <summary>An element in the resource URI's namespace with one child element per value (text or CimRef).</summary>
        public static string Element(string resourceUri, string name, IDictionary<string, List<object>> values)
        {
            StringBuilder xml = new StringBuilder();
            xml.Append("<g:").Append(name).Append(" xmlns:g=\"").Append(resourceUri).Append("\">");
            foreach (KeyValuePair<string, List<object>> field in values)
            {
                foreach (object value in field.Value)
                {
                    CimRef r = value as CimRef;
                    xml.Append("<g:").Append(field.Key).Append(">");
                    xml.Append(r != null ? r.EprBody() : SecurityElement.Escape(Convert.ToString(value)));
                    xml.Append("</g:").Append(field.Key).Append(">");
                }
            }
            xml.Append("</g:").Append(name).Append(">");
            return xml.ToString();
        }

        /// <summary>
        /// Reads the properties of an instance or of method input: one entry per child element,
        /// a CimRef where the element holds an endpoint reference, else its text.
        /// </summary>
        public static List<KeyValuePair<string, object>> Fields(string xml)
        {
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.LoadXml(xml);
            List<KeyValuePair<string, object>> fields = new List<KeyValuePair<string, object>>();
            foreach (XmlElement child in doc.DocumentElement.ChildNodes.OfType<XmlElement>())
            {
                CimRef r = child.ChildNodes.OfType<XmlElement>().Any() ? CimRef.FromElement(child) : null;
                fields.Add(new KeyValuePair<string, object>(child.LocalName, r != null ? (object)r : child.InnerText));
            }
            return fields;
        }

        /// <summary>Groups fields by name, keeping their order: the form Device.Put and Device.Invoke take.</summary>
        public static Dictionary<string, List<object>> Group(IEnumerable<KeyValuePair<string, object>> fields)
        {
            Dictionary<string, List<object>> grouped = new Dictionary<string, List<object>>(StringComparer.OrdinalIgnoreCase);
            foreach (KeyValuePair<string, object> field in fields)
            {
                List<object> values;
                if (!grouped.TryGetValue(field.Key, out values))
                {
                    grouped[field.Key] = values = new List<object>();
                }
                values.Add(field.Value);
            }
            return grouped;
        }
    }
}
