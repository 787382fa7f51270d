/*
 * Wraps one WS-Management resource or method-input document as an XmlDocument and reads and writes
 * its properties, which are child elements of the root in the root's namespace. Init parses the
 * XML and binds the prefixes "p", "wsa" and "wsman" that every XPath query here relies on. A
 * property child that holds a wsa:Address and a wsa:ReferenceParameters child is read as an Epr,
 * and an Epr is written back as those two children. The nested Namespaces class expands short
 * class names into full resource URIs. Selectors edits the selector set that an Epr holds.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;

namespace Intel.Manageability.WSMan
{
    public class WsmanItem
    {
        private XmlDocument _document = null;
        private XmlNamespaceManager _ns = null;

        /// <summary>
        /// Rebuilds the document and the namespace manager from scratch, so any earlier edits are
        /// dropped. With null XML there is no root element and no prefixes are bound, so Xml must
        /// be set before any property call, since each one starts from DocumentElement.
        /// </summary>
        private void Init(string xml)
        {
            _document = new XmlDocument();
            // With no resolver, loading does not fetch external DTDs or entities.
            _document.XmlResolver = null;
            if (xml != null)
            {
                _document.LoadXml(xml);
            }
            _ns = new XmlNamespaceManager(_document.NameTable);
            if (xml != null)
            {
                // "p" is bound to the root's own namespace, so a query such as "p:" + name finds
                // only direct children in the same namespace as the root.
                _ns.AddNamespace("p", _document.DocumentElement.NamespaceURI);
                _ns.AddNamespace("wsa", WsmanItem.Namespaces.AddressingNamespace);
                _ns.AddNamespace("wsman", WsmanItem.Namespaces.WsmanNamespace);
            }
        }
        public WsmanItem()
        {
            this.Init(null);
        }
        public WsmanItem(string xml)
        {
            this.Init(xml);
        }

        /// <summary>
        /// Gathers every matching child in document order. Each is read the same way as in the
        /// single-value GetProperty, except that an Epr is kept as an object rather than turned
        /// into text.
        /// </summary>
        private void GetProperty(string name, out object[] array)
        {
            List<object> list = new List<object>();
            XmlNodeList nodeList = _document.DocumentElement.SelectNodes("p:" + name, _ns);
            for (int i = 0; i < nodeList.Count; i++)
            {
                XmlNode node = nodeList.Item(i);
                Epr epr = GetEpr(node);
                if (epr != null)
                {
                    list.Add(epr);
                }
                else if (node.FirstChild != null && node.FirstChild.NodeType == XmlNodeType.Element)
                {
                    list.Add(node.InnerXml);
                }
                else
                {
                    list.Add(node.InnerText);
                }
            }
            array = list.ToArray();
        }


        /// <summary>
        /// Reads only the first matching child and returns null if none exists. An endpoint
        /// reference comes back as its full EndpointReference markup, a child that starts with an
        /// element comes back as inner XML, and anything else comes back as plain text.
        /// </summary>
        public string GetProperty(string name)
        {
            string property = null;
            XmlNode node = _document.DocumentElement.SelectSingleNode("p:" + name, _ns);
            if (node != null)
            {
                Epr epr = GetEpr(node);
                if (epr != null)
                {
                    property = epr.ToString();
                }
                else if (node.FirstChild != null && node.FirstChild.NodeType == XmlNodeType.Element)
                {
                    property = node.InnerXml;
                }
                else
                {
                    property = node.InnerText;
                }
            }
            return property;
        }
        public void SetProperty(string name, object[] array)
        {
            // The selected list is a snapshot and does not change on removal, so each match is
            // removed by its index.
            XmlNodeList nl = _document.DocumentElement.SelectNodes("p:" + name, _ns);
            for (int i = 0; i < nl.Count; i++)
            {
                _document.DocumentElement.RemoveChild(nl.Item(i));
            }

            // The new elements are appended at the end of the root, so a repeated property can
            // move behind siblings it used to precede. Any object that is not a string, Epr or
            // WsmanItem leaves an empty element.
            foreach (object obj in array)
            {
                XmlElement elt = _document.CreateElement(_document.DocumentElement.Prefix, name, _document.DocumentElement.NamespaceURI);
                _document.DocumentElement.AppendChild(elt);

                if (obj is string)
                {
                    elt.InnerText = obj.ToString();
                }
                else if (obj is Epr)
                {
                    elt.InnerXml = ((Epr)obj).ImportToDocument(_document);
                }
                else if (obj is WsmanItem)
                {
                    elt.InnerXml = ((WsmanItem)obj).Xml;
                }
            }
        }

        /// <summary>
        /// Only the first matching child is replaced, and it is created if missing. A null item
        /// leaves the element empty.
        /// </summary>
        public void SetProperty(string name, WsmanItem item)
        {
            XmlNode node = _document.DocumentElement.SelectSingleNode("p:" + name, _ns);
            if (node == null)
            {
                XmlElement elt = _document.CreateElement(_document.DocumentElement.Prefix, name, _document.DocumentElement.NamespaceURI);
                _document.DocumentElement.AppendChild(elt);
                node = elt;
            }
            node.InnerXml = item != null ? item.Xml : string.Empty;
        }
        /// <summary>
        /// ImportToDocument returns the Address and ReferenceParameters markup without its
        /// EndpointReference wrapper. The property element therefore holds those two children
        /// directly, which is the shape GetEpr looks for when reading.
        /// </summary>
        public void SetProperty(string name, Epr epr)
        {
            XmlNode node = _document.DocumentElement.SelectSingleNode("p:" + name, _ns);
            if (node == null)
            {
                XmlElement elt = _document.CreateElement(_document.DocumentElement.Prefix, name, _document.DocumentElement.NamespaceURI);
                _document.DocumentElement.AppendChild(elt);
                node = elt;
            }
            node.InnerXml = epr.ImportToDocument(_document);
        }
        /// <summary>
        /// Setting InnerText escapes markup characters, so the value is always stored as text and
        /// never parsed as XML.
        /// </summary>
        public void SetProperty(string name, string value)
        {
            XmlNode node = _document.DocumentElement.SelectSingleNode("p:" + name, _ns);
            if (node == null)
            {
                XmlElement elt = _document.CreateElement(_document.DocumentElement.Prefix, name, _document.DocumentElement.NamespaceURI);
                _document.DocumentElement.AppendChild(elt);
                node = elt;
            }
            node.InnerText = value;
        }

        public string Xml
        {
            get { return _document.InnerXml; }
            set { Init(value); }
        }

        /// <summary>
        /// For items built by Create or CreateMethodInput, this is the namespace produced by
        /// Namespaces.LookupNamespace.
        /// </summary>
        public string ResourceUri
        {
            get { return _document.DocumentElement.NamespaceURI; }
        }

        /// <summary>
        /// Create a new input-args item (method parameters)
        /// </summary>
        public static WsmanItem CreateMethodInput(string name, string resourceUri)
        {
            StringBuilder builder = new StringBuilder();
            string ns = Namespaces.LookupNamespace(resourceUri);
            builder.Append("<p:");
            builder.Append(name);
            builder.Append("_INPUT");
            builder.Append(" xmlns:p=\"");
            builder.Append(ns);
            builder.Append("\">");
            builder.Append("</p:");
            builder.Append(name);
            builder.Append("_INPUT");
            builder.Append(">");
            return new WsmanItem(builder.ToString());
        }

        public static WsmanItem Create(string name, string namespaceUri)
        {
            StringBuilder builder = new StringBuilder();
            builder.Append("<p:");
            builder.Append(name);
            builder.Append(" xmlns:p=\"");
            builder.Append(namespaceUri);
            builder.Append("\">");
            builder.Append("</p:");
            builder.Append(name);
            builder.Append(">");
            return new WsmanItem(builder.ToString());
        }

        /// <summary>
        /// The element name is the text after the last '/' of the expanded namespace, so "AMT_Z"
        /// gives a root AMT_Z in the AMT schema base plus "AMT_Z". If the namespace has no '/'
        /// after its first character, the name stays empty.
        /// </summary>
        public static WsmanItem Create(string resourceUri)
        {
            string ns = Namespaces.LookupNamespace(resourceUri);
            int index = ns.LastIndexOf("/");
            string name = string.Empty;
            if (index > 0)
            {
                name = ns.Substring(index + 1);
            }
            return Create(name, ns);
        }


        /// <summary>
        /// Returns null unless the node has at least two children, including both wsa:Address and
        /// wsa:ReferenceParameters. A node with a single child is never read as an endpoint
        /// reference.
        /// </summary>
        private Epr GetEpr(XmlNode node)
        {
            Epr epr = null;
            XmlNode addressNode = null;
            XmlNode referenceNode = null;

            if (node.HasChildNodes && node.ChildNodes.Count > 1)
            {
                addressNode = node.SelectSingleNode("wsa:Address", _ns);
            }
            if (addressNode != null)
            {
                referenceNode = node.SelectSingleNode("wsa:ReferenceParameters", _ns);
            }
            if (addressNode != null && referenceNode != null)
            {
                epr = new Epr(addressNode, referenceNode, _ns);
            }
            return epr;
        }

        /// <summary>
        /// Returns the data of the first text child, skipping child elements, or null when there is
        /// no text child. GetDisplayText uses this to decide whether an element is a leaf.
        /// </summary>
        private string GetTextChild(XmlElement elt)
        {
            string textChild = null;
            XmlNode child = elt.FirstChild;
            while (child != null)
            {
                if (child.NodeType == XmlNodeType.Text)
                {
                    break;
                }
                child = child.NextSibling;
            }
            if (child != null)
            {
                textChild = ((XmlText)child).Data;
            }
            return textChild;
        }
        /// <summary>
        /// Indents five spaces per level. An element with no text prints its local name and
        /// recurses into its child elements. An element with text prints "name = text", using its
        /// Name attribute when it has one (as Selector elements do). Named entries that have a
        /// following sibling end with " , ", so sibling selectors share one line.
        /// </summary>
        private void GetDisplayText(XmlElement elt, int level, StringBuilder builder)
        {
            for (int i = 0; i < level; i++)
            {
                builder.Append("     ");
            }
            string textChild = GetTextChild(elt);
            if (textChild == null)
            {
                builder.Append(elt.LocalName);
                builder.Append(Environment.NewLine);
                XmlNode child = elt.FirstChild;
                while (child != null)
                {
                    if (child.NodeType == XmlNodeType.Element)
                    {
                        GetDisplayText((XmlElement)child, level + 1, builder);
                    }
                    child = child.NextSibling;
                }
            }
            else
            {
                string name = elt.GetAttribute("Name");
                if (!name.Equals(String.Empty))
                {
                    builder.Append(name);
                }
                else
                {
                    builder.Append(elt.LocalName);
                }
                builder.Append(" = ");
                builder.Append(textChild);

                if (name.Equals(String.Empty))
                {
                    builder.Append(Environment.NewLine);
                }
                else if (elt.NextSibling != null)
                {
                    builder.Append(" , ");
                }
                else
                {
                    builder.Append(Environment.NewLine);
                }
            }
        }

        public override string ToString()
        {
            StringBuilder builder = new StringBuilder();
            GetDisplayText(_document.DocumentElement, 0, builder);
            // The resource namespace is inserted as a heading line above the indented tree.
            builder.Insert(0, _document.DocumentElement.NamespaceURI + Environment.NewLine);
            return builder.ToString();
        }

        /// <summary>
        /// Get the item name. This assumes that the root element name in the raw xml string 
        /// represents the item name.
        /// Method parameter names end with _INPUT. This is remove if present.
        /// </summary>
        public string Name
        {
            get
            {
                string name = _document.DocumentElement.LocalName;
                // Only a match past position 0 is cut, so a root named just "_INPUT" keeps its
                // name. "A_INPUT" becomes "A".
                int i = name.LastIndexOf("_INPUT");
                if (i > 0)
                {
                    name = name.Substring(0, i);
                }
                return name;
            }
        }

        public string GetDisplayXml()
        {
            StringBuilder builder = new StringBuilder();
            XmlWriterSettings settings = new XmlWriterSettings();
            // With a StringBuilder target the output stays a .NET string, so this encoding does
            // not change the text that is produced.
            settings.Encoding = Encoding.Unicode;
            settings.ConformanceLevel = ConformanceLevel.Document;
            settings.Indent = true;
            settings.IndentChars = "    ";

            XmlWriter xw = XmlWriter.Create(builder, settings);
            // WriteContentTo writes the document's children, including the root element and any
            // declaration, but not a wrapper around them.
            _document.WriteContentTo(xw);
            xw.Close();
            return builder.ToString();
        }


        public class Namespaces
        {
            /// <summary>
            /// The registry is shared by all threads. The lock guards lazy creation and every read
            /// and write of it.
            /// </summary>
            static object _lockObject = new object();
            static IDictionary<string,string> _reg = null;
            
            // Used to make prefix a look up into namespace.

            public static void RegisterNamespacePrefix(string prefix, string ns)
            {
                lock (_lockObject)
                {
                    if (_reg == null)
                    {
                        _reg = new Dictionary<string, string>(3);
                    }
                    // Dictionary.Add throws if the same prefix is registered twice.
                    _reg.Add(prefix, ns);
                }
            }

            /// <summary>
            /// A name that already contains '/' is returned unchanged. Otherwise the first
            /// registered prefix the name starts with is followed by the name, and an unmatched
            /// name is returned as is. The three built-in prefixes are added only when nothing has
            /// been registered yet, so once any prefix is registered first, they are not added.
            /// </summary>
            public static string LookupNamespace(string name)
            {
                string ns = name;
                lock (_lockObject)
                {
                    if (_reg == null)
                    {
                        // Calling RegisterNamespacePrefix here takes the same lock again, which C#
                        // lock allows on the same thread.
                        RegisterNamespacePrefix("CIM_", "http://schemas.dmtf.org/wbem/wscim/1/cim-schema/2/");
                        RegisterNamespacePrefix("AMT_", "http://intel.com/wbem/wscim/1/amt-schema/1/");
                        RegisterNamespacePrefix("IPS_", "http://intel.com/wbem/wscim/1/ips-schema/1/");
                    }
                    if (_reg != null)
                    {
                        if (name.IndexOf('/') < 0)
                        {
                            foreach (string prefix in _reg.Keys)
                            {
                                if (name.StartsWith(prefix))
                                {
                                    ns = _reg[prefix] + name;
                                    break;
                                }
                            }
                        }
                    }
                }
                return ns;
            }

            ///<summary>Addressing namespace url.</summary>
            public static string AddressingNamespace
            {
                get { return "http://schemas.xmlsoap.org/ws/2004/08/addressing"; }
            }

            ///<summary>Wsman namespace url.</summary>
            public static string WsmanNamespace
            {
                get { return "http://schemas.dmtf.org/wbem/wsman/1/wsman.xsd"; }
            }

            ///<summary>Anonymous value.</summary>
            public static string AnonymousValue
            {
                get { return "http://schemas.xmlsoap.org/ws/2004/08/addressing/role/anonymous"; }
            }
        }

        /// <summary>
        /// Edits the child elements of a wsman:SelectorSet element in place, so changes show up in
        /// whatever document owns that element.
        /// </summary>
        public class Selectors
        {
            private XmlElement _setNode = null;
            public Selectors(XmlElement selNode)
            {
                _setNode = selNode;
            }

            public int Count
            {
                get
                {
                    int count = 0;
                    foreach (XmlNode node in _setNode.ChildNodes)
                    {
                        // Counts only Selector elements in the set's own namespace; other children
                        // are ignored.
                        if (node.NodeType == XmlNodeType.Element && node.LocalName.Equals("Selector"))
                        {
                            if (((XmlElement)node).NamespaceURI == _setNode.NamespaceURI)
                            {
                                count++;
                            }
                        }
                    }
                    return count;
                }
            }

            public void Clear()
            {
                // RemoveAll also strips the set's attributes, not just its Selector children.
                _setNode.RemoveAll();
            }

            public void Add(string name, string value)
            {
                XmlElement elt = _setNode.OwnerDocument.CreateElement("Selector", _setNode.NamespaceURI);
                elt.SetAttribute("Name", name);
                // The value is parsed as markup, so plain text that contains '<' or '&' must
                // already be escaped. A nested reference can be passed as XML.
                elt.InnerXml = value;
                _setNode.AppendChild(elt);
            }
        }

        /// <summary>
        /// Holds an EndpointReference element with an Address child and a ReferenceParameters
        /// child. ReferenceParameters contains a ResourceURI and a SelectorSet, and the fields
        /// point at those nodes so they can be edited directly.
        /// </summary>
        public class Epr
        {
            private XmlElement _endPoint = null;
            private XmlNode _addrNode;
            private XmlNode _refNode;
            private XmlNode _uriNode;
            private Selectors _selectors = null;

            /// <summary>
            /// The wrapper is created by the source document but never attached to it. When the
            /// reference has no SelectorSet, one is created next to its ResourceURI with the same
            /// prefix and namespace, so a ResourceURI child is then required.
            /// </summary>
            public Epr(XmlNode addrNode, XmlNode refNode, XmlNamespaceManager ns)
            {
                Init(addrNode.OwnerDocument);
                _addrNode = addrNode.CloneNode(true);
                // _uriNode and the SelectorSet are looked up in the cloned reference node, so
                // edits through this Epr change _endPoint and leave the source item untouched.
                _refNode = refNode.CloneNode(true);
                _uriNode = _refNode.SelectSingleNode("wsman:ResourceURI", ns);

                XmlElement selNode = (XmlElement)_refNode.SelectSingleNode("wsman:SelectorSet", ns);
                if (selNode == null)
                {
                    selNode = _uriNode.OwnerDocument.CreateElement(_uriNode.Prefix, "SelectorSet", _uriNode.NamespaceURI);
                    _refNode.AppendChild(selNode);
                }
                _selectors = new Selectors(selNode);
                _endPoint.AppendChild(_addrNode);
                _endPoint.AppendChild(_refNode);
            }

            /// <summary>
            /// Builds a fresh reference in its own document, with the anonymous address and the
            /// resource URI expanded through LookupNamespace, followed by an empty selector set.
            /// </summary>
            public Epr(string resourceUri)
            {
                XmlDocument doc = new XmlDocument();
                this.Init(doc);
                doc.AppendChild(_endPoint);
                _addrNode = doc.CreateElement("wsa", "Address", Namespaces.AddressingNamespace);
                _addrNode.InnerText = Namespaces.AnonymousValue;
                _endPoint.AppendChild(_addrNode);
                _refNode = doc.CreateElement("wsa", "ReferenceParameters", _addrNode.NamespaceURI);
                _endPoint.AppendChild(_refNode);
                _uriNode = doc.CreateElement("wsman", "ResourceURI", Namespaces.WsmanNamespace);
                _uriNode.InnerText = WsmanItem.Namespaces.LookupNamespace(resourceUri);
                _refNode.AppendChild(_uriNode);
                XmlElement selNode = doc.CreateElement("wsman", "SelectorSet", _uriNode.NamespaceURI);
                _selectors = new Selectors(selNode);
                _refNode.AppendChild(_uriNode);
                _refNode.AppendChild(selNode);
            }

            private void Init(XmlDocument doc)
            {
                _endPoint = doc.CreateElement("wsa", "EndpointReference", Namespaces.AddressingNamespace);
                // Declares the wsman prefix on the wrapper element itself, so that the prefix is
                // in scope there when the reference is serialized.
                _endPoint.SetAttribute("xmlns:wsman", Namespaces.WsmanNamespace);
            }

            public string Address
            {
                get { return _addrNode.InnerText; }
                set { _addrNode.InnerText = value; }
            }

            public string ResourceUri
            {
                get { return _uriNode.InnerText; }
                // Changing the resource empties the selector set, so selectors must be added again
                // afterwards.
                set { _uriNode.InnerText = value; _selectors.Clear(); }
            }

            public Selectors Selectors
            {
                get { return _selectors; }
            }

            public string ImportToDocument(XmlDocument document)
            {
                // The imported copy stays unattached in the target document. Only its inner markup
                // is returned, without the wrapper; ToString is the form that keeps the wrapper.
                XmlNode node = document.ImportNode(_endPoint, true);
                return node.InnerXml;
            }

            public override string ToString()
            {
                return _endPoint.OuterXml;
            }

            public static Epr FromXml(string xml)
            {
                WsmanItem item = new WsmanItem(xml);
                // The root element itself must hold the Address and ReferenceParameters children,
                // otherwise null is returned. A bare EndpointReference document satisfies this.
                return item.GetEpr(item._document.DocumentElement);
            }
        }
    }
}
