/*
 * Updates a task sequence document and a configuration document using the newest Client Toolkit
 * package found on the site. AddResultCodesFromCCTK locates that package, maps its source share to
 * a local folder, loads the error-codes XML file there and copies its ResultCode elements into
 * both documents. FixCCTKPackageReference swaps the package ID recorded in the configuration for
 * the current one throughout the task sequence text, then sets a step's command line from the
 * package's program. Both change the passed documents in place and return the task sequence
 * document.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using Microsoft.ConfigurationManagement.ManagementProvider;
using Microsoft.ConfigurationManagement.ManagementProvider.WqlQueryEngine;
using Microsoft.ConfigurationManagement.IntegrationDevelopmentKit;
using System.Xml;
using Microsoft.ConfigurationManagement.OemDeployment.Dell.SccmPlugin.Utils;
using Microsoft.ConfigurationManagement.OemDeployment.Dell.Client.Properties;

namespace Microsoft.ConfigurationManagement.OemDeployment.Dell.Client
{
    internal class CreateTaskSequenceDialog_ExtensionsUtils
    {
        /// <summary>
        /// Returns the highest-version package whose Name contains PackageName as a case-sensitive
        /// substring, or null if none match. GetRecent is folded over the matches, starting from
        /// null.
        /// </summary>
        IResultObject GetLatestPackage(WqlConnectionManager Connection, string PackageName)
        {
            Log.Debug("GetLatestPackage.buttonDefault_Click: Entering with " + PackageName);
            List<IResultObject> PackagesList = IntegrationKitUtilities.GetAllPackagesByType(Connection, default(IntegrationKitUtilities.PackageType));
            // find the latest one
            IResultObject latestPackage = null;

            foreach (IResultObject packageObj in PackagesList)
            {
                // Check the name
                string thisPackageName = IntegrationKitUtilities.GetROStringProperty(packageObj, "Name");
                if ((thisPackageName != null) && (thisPackageName.Contains(PackageName)))
                {
                    latestPackage = GetRecent(packageObj, latestPackage);
                }
            }
            if (latestPackage != null)
            {
                Log.Debug("CreateTaskSequenceDialog_ExtensionsUtils GetLatestPackage returning " + latestPackage.ToString());
            }
            return latestPackage;
        }

        /// <summary>
        /// Compares the Version properties numerically, so "1.2.10" beats "1.2.9". A null side
        /// yields the other side. On equal versions obj2, the one kept so far, wins. A missing or
        /// malformed version string makes the Version constructor throw.
        /// </summary>
        IResultObject GetRecent(IResultObject obj1, IResultObject obj2)
        {
            Log.Debug("GetLatestPackage.IResultObject: Entering");
            if (obj2 == null)
            {
                return obj1;
            }
            if (obj1 == null)
            {
                return obj2;
            }
            Version version1 = new Version(IntegrationKitUtilities.GetROStringProperty(obj1, "Version"));
            Version version2 = new Version(IntegrationKitUtilities.GetROStringProperty(obj2, "Version"));
            if (version1 > version2)
            {
                return obj1;
            }
            return obj2;
        }

        string GetErrorCodesXMLPath(IResultObject package)
        {
            Log.Debug("GetLatestPackage.GetErrorCodesXMLPath: Entering");
            // A null package gives an empty string, not null.
            if (package == null)
            {
                return "";
            }
            string InstallDir = IntegrationKitUtilities.GetConfigMgrRegistryStringValue("Identification", "Installation Directory");
            string SiteServer = IntegrationKitUtilities.GetConfigMgrRegistryStringValue("Identification", "Site Server");
            string SiteCode = IntegrationKitUtilities.GetConfigMgrRegistryStringValue("Identification", "Site Code");
            // With site server "SRV" and code "ABC" this is \\SRV\SMS_ABC, and a source path of
            // \\SRV\SMS_ABC\Pkg becomes the installation directory followed by \Pkg. The
            // replacement is case-sensitive, so a prefix differing only in case is left unchanged.
            string Source = "\\\\" + SiteServer + "\\SMS_" + SiteCode;
            string PkgSource = IntegrationKitUtilities.GetROStringProperty(package, "PkgSourcePath");
            PkgSource = PkgSource.Replace(Source, InstallDir);
            string Path = System.IO.Path.Combine(PkgSource, Resources.DellCCTKErrorCodesFileName);
            Log.Debug("CreateTaskSequenceDialog_ExtensionsUtils GetErrorCodesXMLPath returning " + Path);
            return Path;
        }

        /// <summary>
        /// Each destination node holds a whole XML document as text. Its ResultCodes element is
        /// emptied and refilled with deep copies of the source nodes, and the serialized document
        /// is written back as the node's text. The nodes change in place, so the caller's document
        /// changes too.
        /// </summary>
        XmlNodeList Replace(XmlNodeList xmlSource, XmlNodeList xmlDestination)
        {
            Log.Debug("CreateTaskSequenceDialog_ExtensionsUtils.Replace: Entering");
            foreach (XmlNode node in xmlDestination)
            {
                XmlElement aux = node.OwnerDocument.CreateElement("Temp");
                string text = "";
                // With no text content, the node's markup is used instead and wrapped in an A
                // element so it parses with a single root.
                if (String.IsNullOrEmpty(node.InnerText))
                {
                    aux.InnerText = node.InnerXml;
                    text = aux.InnerText;
                    text = "<A>" + text + "</A>";
                }
                else
                {
                    aux.InnerText = node.InnerText;
                    text = aux.InnerText;
                }


                XmlDocument doc = new XmlDocument();
                doc.LoadXml(text);

                // The parsed text must contain a ResultCodes element, or the next line throws.
                XmlNode resultsCode = doc.SelectSingleNode("//ResultCodes");

                // The count is taken first because ChildNodes is live; removing index 0 that many
                // times empties the element.
                int count = resultsCode.ChildNodes.Count;

                for (int c = 0; c < count; c++)
                {
                    resultsCode.RemoveChild(resultsCode.ChildNodes[0]);
                }

                for (int i = 0; i < xmlSource.Count; i++)
                {
                    // Nodes from another document must be imported before they can be appended.
                    var xml = resultsCode.OwnerDocument.ImportNode(xmlSource[i], true);

                    resultsCode.AppendChild(xml);
                }

                StringWriter sw = new StringWriter();
                XmlTextWriter xw = new XmlTextWriter(sw);
                doc.WriteTo(xw);

                text = sw.ToString();
                
                // Assigning InnerText stores the markup as escaped text, not as child elements.
                node.InnerText = text;
            }

            return xmlDestination;
        }

        /// <summary>
        /// Unlike Replace, the destination nodes here are real ResultCodes elements, so their
        /// children are replaced directly with imported copies of the source nodes.
        /// </summary>
        XmlNodeList ReplaceConfig(XmlNodeList xmlSource, XmlNodeList xmlDestination)
        {
            Log.Debug("CreateTaskSequenceDialog_ExtensionsUtils.ReplaceConfig: Entering");
            foreach (XmlNode xmlNode in xmlDestination)
            {
                XmlNode node = xmlNode;

                int count = node.ChildNodes.Count;

                for (int c = 0; c < count; c++)
                {
                    node.RemoveChild(node.ChildNodes[0]);
                }

                for (int i = 0; i < xmlSource.Count; i++)
                {
                    var xml = node.OwnerDocument.ImportNode(xmlSource[i], true);

                    node.AppendChild(xml);
                }

            }
            return xmlDestination;
        }

        /// <summary>
        /// If no toolkit package exists or its error-codes file cannot be loaded, both documents
        /// are returned unchanged.
        /// </summary>
        public XmlDocument AddResultCodesFromCCTK(WqlConnectionManager Connection, XmlDocument taskSequenceXml, XmlDocument ConfigXml)
        {
            Log.Debug("CreateTaskSequenceDialog_ExtensionsUtils.AddResultCodesFromCCTK: Entering");
            IResultObject cctkPackage = GetLatestPackage(Connection, Resources.ClientToolKit);
            Log.Debug("CreateTaskSequenceDialog_ExtensionsUtils AddResultCodesFromCCTK starting");
            if (cctkPackage != null)
            {
                string path = GetErrorCodesXMLPath(cctkPackage);

                if (path == null)
                {
                    return taskSequenceXml;
                }

                XmlDocument codesXML = new XmlDocument();
                try
                {
                    codesXML.Load(path);
                }
                catch (Exception )
                {
                    return taskSequenceXml;
                }

                XmlNodeList originalResultCodesTS = codesXML.SelectNodes("//ResultCode");

                // Only the DellClientClientActions variable of steps whose name contains
                // "Configure BIOS" is updated.
                XmlNodeList lastNodeCodesTS = taskSequenceXml.SelectNodes("//step[contains(@name,'Configure BIOS')]/defaultVarList/variable[@name='DellClientClientActions']");
                XmlNodeList lastNodeCodesConfig = ConfigXml.SelectNodes("//ResultCodes");
                lastNodeCodesTS = Replace(originalResultCodesTS, lastNodeCodesTS);
                // Both calls modify the documents in place; the returned lists only point back to
                // the same nodes.
                lastNodeCodesConfig = ReplaceConfig(originalResultCodesTS, lastNodeCodesConfig);

                return taskSequenceXml;
            }

            return taskSequenceXml;
        }


        /// <summary>
        /// Only Package entries whose Title matches the toolkit resource name, ignoring case, are
        /// acted on. The first such entry with a package found rewrites the document and returns.
        /// When no package is found, the loop keeps going through later entries.
        /// </summary>
        public XmlDocument FixCCTKPackageReference(
            WqlConnectionManager Connection, 
            XmlDocument taskSequenceXml,
            XmlDocument configXml)
        {
            Log.Debug("CreateTaskSequenceDialog_ExtensionsUtils.FixCCTKPackageReference: Entering");
            // From the configXml, Get the Published packageID of the CCTK
            XmlNodeList packagesList = IntegrationKitUtilities.GetXmlNodeList(configXml, @"//CustomRebootOptions/PackageIdReplacement/Package");
            foreach (XmlNode node in packagesList)
            {
                string packageId = IntegrationKitUtilities.GetXmlAttribute(node, "ID");
                string packageTitle = IntegrationKitUtilities.GetXmlAttribute(node, "Title");
                if (String.Compare(Resources.ClientToolKit, packageTitle, ignoreCase: true) == 0)
                {
                    // replace it into the TS
                    string taskSequenceStringContent = taskSequenceXml.OuterXml;
                    // Get the latest version of the CCTK package
                    IResultObject cctkPackage = GetLatestPackage(Connection, Resources.ClientToolKit);
                    if (cctkPackage == null)
                    {
                        // Without a package, the command line node of the second matched step is
                        // set to the wrapper batch file name instead.
                        MessageBox.Show(@"No CCTK package has been detected. Please import CCTK SCE to be able to change BIOS configuration.");
                        // Item(1) is the second step in document order under the nested group
                        // path; ChildNodes[1].FirstChild is the text node that receives the
                        // command line.
                        if (taskSequenceXml.SelectNodes("/SmsTaskSequencePackage/SequenceData/sequence/group/group/step").Item(1).ChildNodes[1].FirstChild != null)
                        {
                            taskSequenceXml.SelectNodes("/SmsTaskSequencePackage/SequenceData/sequence/group/group/step").Item(1).ChildNodes[1].FirstChild.InnerText = "CCTKSCEWrapper.bat";
                        }
                        
                    }
                    else
                    {
                        string newPackageId = IntegrationKitUtilities.GetROStringProperty(cctkPackage, "PackageID");
                        // This is a plain text replacement over the whole serialized sequence, so
                        // every occurrence of the old ID, in any attribute or text, takes the new
                        // value.
                        taskSequenceStringContent = taskSequenceStringContent.Replace(packageId, newPackageId);
                        taskSequenceXml.RemoveAll();
                        taskSequenceXml.LoadXml(taskSequenceStringContent);
                        // Backslashes are doubled and single quotes escaped so the ID can sit
                        // inside the quoted WQL string literal.
                        string escapedPackageId = (newPackageId ?? "").Replace("\\", "\\\\").Replace("'", "\\'");
                        IResultObject results = Connection.QueryProcessor.ExecuteQuery("Select CommandLine From SMS_Program Where PackageID='" + escapedPackageId + "'");
                        if (results != null)
                        {
                            // Every returned program writes to the same node, so the last command
                            // line in the results is the one kept.
                            foreach (IResultObject obj in results)
                            {
                                if (taskSequenceXml.SelectNodes("/SmsTaskSequencePackage/SequenceData/sequence/group/group/step").Item(1).ChildNodes[1].FirstChild != null)
                                {
                                    taskSequenceXml.SelectNodes("/SmsTaskSequencePackage/SequenceData/sequence/group/group/step").Item(1).ChildNodes[1].FirstChild.InnerText = obj["CommandLine"].StringValue;
                                }
                            }
                        }
                        return taskSequenceXml;
                    }
                }
            }
            // Return the not changed
            return taskSequenceXml;
        }

    }
}
