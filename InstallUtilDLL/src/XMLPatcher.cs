using System;
using System.Xml;

namespace InstallUtilDLL
{
    internal class XMLPatcher
    {
        XmlDocument _OutputXMLDoc = new XmlDocument();
        XmlNode _ParentNode;

        /// <summary>
        /// Updates the original xml document with the patch provided.
        /// </summary>
        /// <param name="originalXML">The original XML document which needs to be updated.</param>
        /// <param name="patchXML">Patch xml document which needs to be applied to the xml document.</param>
        /// <param name="action">Action to be performed. Add/Change/Remove</param>
        /// <returns>Updated xml document with patch applied.</returns>
        public XmlDocument UpdateOriginalXMLWithPatch(XmlDocument originalXML, XmlDocument patchXML, string action)
        {
            try
            {
                XmlNode oParentNode = originalXML.DocumentElement.CloneNode(true);
                XmlNode pParentNode = patchXML.DocumentElement.CloneNode(true);

                AddParentNode(oParentNode.CloneNode(false));

                try
                {
                    // Start filtering the XML Document for changes.
                    XMLEnumerator(oParentNode, pParentNode, action);
                    return _OutputXMLDoc;

                }
                catch (Exception)
                {
                    throw;
                }

            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Enumerates both the XML i.e the patch as well as the source XML selectively ignoring the same nodes in both.
        /// </summary>
        /// <param name="oParentNode">The output XML's copy of documentElement.</param>
        /// <param name="pParentNode">Patch xml documentElement.</param>
        /// <param name="action">Action which needs to be performed. Add/Change/Remove</param>
        private void XMLEnumerator(XmlNode oParentNode, XmlNode pParentNode, string action)
        {
            try
            {
                //First iterate through the source xml's children.
                foreach (XmlNode oNode in oParentNode.ChildNodes)
                {
                    bool found = false;
                    //Iterate through the Pathch XML for any difference.
                    foreach (XmlNode pNode in pParentNode.ChildNodes)
                    {
                        AddNodeBasedOnCondition(oNode, pNode, action, ref found);
                    }
                    //If the node was not found in the patch xml then keep the source node as it is.
                    if (!found)
                    {
                        AddNode(oNode);
                    }
                }

                //Second iterate through the patch xml too to find if any node needs to be added to the OutputXML.
                foreach (XmlNode pNode in pParentNode.ChildNodes)
                {
                    bool found = false;
                    //Iterate through the output xml for value.
                    foreach (XmlNode oNode in _ParentNode.ChildNodes)
                    {
                        //A node with the same name already exists in the output xml.
                        if (oNode.FirstChild != null && pNode.FirstChild != null && oNode.FirstChild.InnerText == pNode.FirstChild.InnerText)
                        {
                            found = true;
                        }
                    }
                    // We can safely add the new node as it was not found.
                    if (!found && pNode.NodeType == XmlNodeType.Element && !action.Equals("Remove", StringComparison.InvariantCultureIgnoreCase))
                    {
                        AddNode(pNode);
                    }
                }

            }
            catch (Exception)
            {
                throw;
            }

        }


        /// <summary>
        /// Based on the action performed either does nothing,updates the node or adds a node.
        /// </summary>
        /// <param name="oNode">XML node of source document.</param>
        /// <param name="pNode">XML node of patch document.</param>
        /// <param name="action">Action to be performed.</param>
        /// <param name="found">Was the value found in the source XML.</param>
        private void AddNodeBasedOnCondition(XmlNode oNode, XmlNode pNode, string action, ref bool found)
        {
            try
            {
                //If action is Remove just update found to true and don't
                //add it to the output.
                if (oNode.OuterXml == pNode.OuterXml)
                {
                    if (!action.Equals("Remove", StringComparison.InvariantCultureIgnoreCase))
                    {
                        AddNode(pNode);
                    }
                    found = true;
                }
                else if (oNode.FirstChild != null && pNode.FirstChild != null && oNode.FirstChild.InnerText == pNode.FirstChild.InnerText)
                {
                    if (!action.Equals("Remove", StringComparison.InvariantCultureIgnoreCase))
                    {
                        if (!action.Equals("Change", StringComparison.InvariantCultureIgnoreCase))
                        {
                            //If name alone then update the objPatchNode with the original values.
                            UpdateNode(oNode.InnerXml, pNode);
                        }
                        else
                        {
                            //If it is change then add the node and value from the patch XML.
                            AddNode(pNode);
                        }
                    }

                    found = true;

                }

            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Adds the root node to the output xml.
        /// </summary>
        /// <param name="parentnode">Parent/Root node which needs to be added to the outpuXML.</param>
        private void AddParentNode(XmlNode parentnode)
        {
            try
            {
                _ParentNode = _OutputXMLDoc.CreateElement(parentnode.Name);
                AddAttributes(ref _ParentNode, parentnode);
                _OutputXMLDoc.AppendChild(_ParentNode);
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Adds the attributes to the OutputXML Document from source document.
        /// </summary>
        /// <param name="outputNode">Output node attributes needs to updated.</param>
        /// <param name="inputNode">Input node attributes which need to copied to the output node.</param>
        private void AddAttributes(ref XmlNode outputNode, XmlNode inputNode)
        {
            try
            {
                XmlAttribute[] copyAttributeArray = new XmlAttribute[inputNode.Attributes.Count];
                inputNode.Attributes.CopyTo(copyAttributeArray, 0);

                //Copy all attributes from the source XML node 
                foreach (XmlAttribute attribute in copyAttributeArray)
                {
                    XmlAttribute newAttribute = outputNode.OwnerDocument.CreateAttribute(attribute.Name);
                    newAttribute.Value = attribute.Value;
                    outputNode.Attributes.Append(newAttribute);
                }
            }
            catch (Exception)
            {
                throw;
            }

        }

        /// <summary>
        /// Append the new node to the ouput XML Document
        /// </summary>
        /// <param name="inputNode">Node which needs to be appended.</param>
        private void AddNode(XmlNode inputNode)
        {
            try
            {
                //A comment or other non-element node is copied as it is.
                if (inputNode.NodeType != XmlNodeType.Element)
                {
                    _ParentNode.AppendChild(_OutputXMLDoc.ImportNode(inputNode, true));
                    return;
                }

                //Copy node into the input XML node.
                XmlNode imNode = _OutputXMLDoc.CreateElement(inputNode.Name);
                AddAttributes(ref imNode, inputNode);

                if (!String.IsNullOrEmpty(inputNode.InnerXml))
                {
                    imNode.InnerXml = inputNode.InnerXml;
                }
                _ParentNode.AppendChild(imNode);
            }
            catch (Exception)
            {
                throw;
            }

        }

        /// <summary>
        /// Update node in the ouput XML Document
        /// </summary>
        /// <param name="innerValue">Value which needs to be updated in the ouput XML document.</param>
        /// <param name="inputNode">Input node where the value needs to be updated</param>
        private void UpdateNode(string innerValue, XmlNode inputNode)
        {
            try
            {
                //Copy node into the input XML node.
                XmlNode imNode = _OutputXMLDoc.CreateElement(inputNode.Name);
                AddAttributes(ref imNode, inputNode);

                //We need to set the node's value inside the newly added node
                imNode.InnerXml = innerValue;
                _ParentNode.AppendChild(imNode);
            }
            catch (Exception)
            {
                throw;
            }

        }
    }
}
