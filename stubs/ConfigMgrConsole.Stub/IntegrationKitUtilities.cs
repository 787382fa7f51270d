// Stand-in for the console integration kit's helper library (IntegrationKitUtilities): XML, registry,
// combo box and validation helpers do their work here; every site call goes through the connection
// manager (WQL queries, CreateInstance, Put, Delete) to the in-memory site (SiteData.cs).
// Package types map to site classes: Standard, Software and CCM -> SMS_Package; BootImage ->
// SMS_BootImagePackage; OperatingImage -> SMS_ImagePackage; OperatingSystemInstallPackage ->
// SMS_OperatingSystemInstallPackage; TaskSequencePackage -> SMS_TaskSequencePackage; AnyPackage ->
// SMS_PackageBaseclass (all of them).
// A task sequence (SMS_TaskSequence) is an embedded object whose "Steps" hold its steps and groups
// (SMS_TaskSequence_Group); a step's class is its XML "type" and its properties are Name,
// Description, Enabled, ContinueOnError and each defaultVarList variable that names a property.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Xml;
using Microsoft.ConfigurationManagement.ManagementProvider;
using Microsoft.ConfigurationManagement.ManagementProvider.WqlQueryEngine;

namespace Microsoft.ConfigurationManagement.IntegrationDevelopmentKit
{
    public class IntegrationKitUtilities
    {
        public enum PackageType
        {
            AnyPackage,
            Standard,
            Software,
            CCM,
            BootImage,
            OperatingImage,
            OperatingSystemInstallPackage,
            TaskSequencePackage
        }

        public enum ContainerItemType
        {
            TaskSequencePackage = 20
        }

        /// <summary>The trace log the kit's callers write exceptions to (null: none).</summary>
        public static StreamWriter LogFile;

        /// <summary>Set from the site's version when a site is loaded (SiteData.cs).</summary>
        public static bool IsConfigMgr2012AndAbove;

        public static bool IsConfigMgr2012SP1AndAbove;

        /// <summary>Sets the version flags from a site version such as 5.00.7958.1000.</summary>
        internal static void SetSiteVersion(string version)
        {
            Version parsed;
            if (!Version.TryParse(version, out parsed))
                parsed = new Version(0, 0);
            IsConfigMgr2012AndAbove = parsed >= new Version(5, 0, 7804);
            IsConfigMgr2012SP1AndAbove = parsed >= new Version(5, 0, 7958);
        }

        #region XML, combo box and property helpers

        public static XmlNode GetXmlNode(XmlNode node, string xpath)
        {
            if (node == null || string.IsNullOrEmpty(xpath))
                return null;
            try
            {
                return node.SelectSingleNode(xpath);
            }
            catch (System.Xml.XPath.XPathException)
            {
                return null;
            }
        }

        /// <summary>The nodes found (maybe none), or null when there is no node to search.</summary>
        public static XmlNodeList GetXmlNodeList(XmlNode node, string xpath)
        {
            if (node == null || string.IsNullOrEmpty(xpath))
                return null;
            try
            {
                return node.SelectNodes(xpath);
            }
            catch (System.Xml.XPath.XPathException)
            {
                return null;
            }
        }

        /// <summary>The text of the node found, or an empty string.</summary>
        public static string GetXmlNodeValue(XmlNode node, string xpath)
        {
            XmlNode found = GetXmlNode(node, xpath);
            return found == null ? string.Empty : found.InnerText;
        }

        /// <summary>The attribute's value, or an empty string.</summary>
        public static string GetXmlAttribute(XmlNode node, string name)
        {
            if (node == null || node.Attributes == null || node.Attributes[name] == null)
                return string.Empty;
            return node.Attributes[name].Value;
        }

        /// <summary>The property's text, or null when the object or property is missing.</summary>
        public static string GetROStringProperty(IResultObject resultObject, string propertyName)
        {
            if (resultObject == null)
                return null;
            try
            {
                return resultObject[propertyName].StringValue;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>The selected entry's text, else what the box shows.</summary>
        public static string GetComboBoxControlValue(ComboBox comboBox)
        {
            if (comboBox == null)
                return string.Empty;
            return comboBox.SelectedItem != null ? comboBox.SelectedItem.ToString() : comboBox.Text;
        }

        public static string GetAssemblyVersion(Type type)
        {
            return type.Assembly.GetName().Version.ToString();
        }

        /// <summary>The date the type's assembly file was written (short date).</summary>
        public static string GetAssemblyDate(Type type)
        {
            return File.GetLastWriteTime(type.Assembly.Location).ToShortDateString();
        }

        /// <summary>An XML-valued property of the object, or null when it is missing, empty or no XML.</summary>
        public static XmlDocument GetXmlFromPropertyManager(IResultObject propertyManager, string propertyName)
        {
            string text = GetROStringProperty(propertyManager, propertyName);
            if (string.IsNullOrEmpty(text))
                return null;
            XmlDocument doc = new XmlDocument();
            try
            {
                doc.LoadXml(text);
            }
            catch (XmlException)
            {
                return null;
            }
            return doc;
        }

        /// <summary>Stores the document as the object's property; false when there is no object or document.</summary>
        public static bool SaveXmlToPropertyManager(IResultObject propertyManager, string propertyName, XmlDocument doc)
        {
            if (propertyManager == null || doc == null)
                return false;
            propertyManager[propertyName].StringValue = doc.OuterXml;
            return true;
        }

        /// <summary>The property's text, or null when it is missing or empty.</summary>
        public static string GetPropertyManagerStringProperty(IResultObject propertyManager, string propertyName)
        {
            string value = GetROStringProperty(propertyManager, propertyName);
            return string.IsNullOrEmpty(value) ? null : value;
        }

        /// <summary>A time as an XML Schema dateTime with its offset.</summary>
        public static string GetXsdDateTime(DateTime time)
        {
            return XmlConvert.ToString(time, XmlDateTimeSerializationMode.Local);
        }

        #endregion

        #region Registry

        /// <summary>The string value, or null when the key or value is missing.</summary>
        public static string GetSafeRegistryStringValue(string hive, string key, string valueName)
        {
            try
            {
                object value = Microsoft.Win32.Registry.GetValue(hive + "\\" + key, valueName, null);
                return value == null ? null : value.ToString();
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>The DWORD value, or -1 when the key or value is missing.</summary>
        public static int GetSafeRegistryDwordValue(string hive, string key, string valueName)
        {
            try
            {
                object value = Microsoft.Win32.Registry.GetValue(hive + "\\" + key, valueName, null);
                return value == null ? -1 : Convert.ToInt32(value, CultureInfo.InvariantCulture);
            }
            catch (Exception)
            {
                return -1;
            }
        }

        /// <summary>
        /// A value under the site's own key: HKLM\SOFTWARE\Microsoft\ConfigMgr10\subKey from 2012 on,
        /// HKLM\SOFTWARE\Microsoft\SMS\subKey before. Null when missing.
        /// </summary>
        public static string GetConfigMgrRegistryStringValue(string subKey, string valueName)
        {
            string root = IsConfigMgr2012AndAbove ? @"SOFTWARE\Microsoft\ConfigMgr10\" : @"SOFTWARE\Microsoft\SMS\";
            return GetSafeRegistryStringValue("HKEY_LOCAL_MACHINE", root + subKey, valueName);
        }

        #endregion

        #region Logging and checks

        public static void LogException(StreamWriter log, Exception ex)
        {
            if (log == null || ex == null)
                return;
            try
            {
                log.WriteLine(DateTime.Now.ToString("s", CultureInfo.InvariantCulture) + " Exception: " + ex);
                log.Flush();
            }
            catch (Exception)
            {
            }
        }

        static readonly Regex DomainUser = new Regex(@"^[^\\/:*?""<>|\s]+\\[^\\/:*?""<>|@]+$");

        /// <summary>True for an account written as Domain\Username.</summary>
        public static bool IsValidDomainUserName(string userName)
        {
            return !string.IsNullOrEmpty(userName) && DomainUser.IsMatch(userName.Trim());
        }

        static readonly Regex VariableName = new Regex(@"^[A-Za-z][A-Za-z0-9_]*$");

        /// <summary>True for a task sequence variable name a user may set (letters, digits, _; not starting with _).</summary>
        public static bool IsValidVariableName(string name)
        {
            return !string.IsNullOrEmpty(name) && VariableName.IsMatch(name);
        }

        static readonly Regex NetworkPath = new Regex(@"^\\\\[^\\/:*?""<>|\s]+(\\[^\\/:*?""<>|]+)+\\?$");

        /// <summary>True for a UNC path \\server\share[\folder...].</summary>
        public static bool IsValidNetworkPath(string path)
        {
            return !string.IsNullOrEmpty(path) && NetworkPath.IsMatch(path.Trim());
        }

        /// <summary>True when another row of the grid already has this value in its first column.</summary>
        public static bool GridValueExists(string value, DataGridView grid)
        {
            foreach (DataGridViewRow row in grid.Rows)
            {
                if (row.IsNewRow || row == grid.CurrentRow)
                    continue;
                if (string.Equals(Convert.ToString(row.Cells[0].Value, CultureInfo.InvariantCulture), value, StringComparison.OrdinalIgnoreCase))
                    return true;
            }
            return false;
        }

        #endregion

        #region Packages

        static string ClassOf(PackageType type)
        {
            switch (type)
            {
                case PackageType.Standard:
                case PackageType.Software:
                case PackageType.CCM:
                    return "SMS_Package";
                case PackageType.BootImage:
                    return "SMS_BootImagePackage";
                case PackageType.OperatingImage:
                    return "SMS_ImagePackage";
                case PackageType.OperatingSystemInstallPackage:
                    return "SMS_OperatingSystemInstallPackage";
                case PackageType.TaskSequencePackage:
                    return "SMS_TaskSequencePackage";
                default:
                    return "SMS_PackageBaseclass";
            }
        }

        /// <summary>A value quoted for a WQL string.</summary>
        static string Quote(string value)
        {
            return "'" + value.Replace("\\", "\\\\").Replace("'", "\\'") + "'";
        }

        static List<IResultObject> Query(WqlConnectionManager connection, string query)
        {
            List<IResultObject> found = new List<IResultObject>();
            foreach (IResultObject o in connection.QueryProcessor.ExecuteQuery(query))
                found.Add(o);
            return found;
        }

        public static List<IResultObject> GetAllPackagesByType(WqlConnectionManager connection, PackageType type)
        {
            ArgumentNotNull(connection, "connection");
            return Query(connection, "SELECT * FROM " + ClassOf(type));
        }

        /// <summary>The first package of the type with this name (and version, when given), or null.</summary>
        public static IResultObject GetPackageByName(WqlConnectionManager connection, string name, PackageType type, string version)
        {
            ArgumentNotNull(connection, "connection");
            ArgumentNotNullOrEmpty(name, "name");
            string query = "SELECT * FROM " + ClassOf(type) + " WHERE Name = " + Quote(name);
            if (!string.IsNullOrEmpty(version))
                query += " AND Version = " + Quote(version);
            return Query(connection, query).FirstOrDefault();
        }

        public static IResultObject GetPackageById(WqlConnectionManager connection, string packageId, PackageType type)
        {
            ArgumentNotNull(connection, "connection");
            ArgumentNotNullOrEmpty(packageId, "packageId");
            return Query(connection, "SELECT * FROM " + ClassOf(type) + " WHERE PackageID = " + Quote(packageId)).FirstOrDefault();
        }

        /// <summary>Deletes the package of the type with this name and version, with its programs and distribution point assignments.</summary>
        public bool DeletePackage(WqlConnectionManager connection, string name, PackageType type, string version)
        {
            IResultObject package = GetPackageByName(connection, name, type, version);
            if (package == null)
                return false;
            string id = GetROStringProperty(package, "PackageID");
            foreach (IResultObject o in Query(connection, "SELECT * FROM SMS_Program WHERE PackageID = " + Quote(id)))
                o.Delete();
            foreach (IResultObject o in Query(connection, "SELECT * FROM SMS_DistributionPoint WHERE PackageID = " + Quote(id)))
                o.Delete();
            package.Delete();
            return true;
        }

        #endregion

        #region Distribution points

        public static List<IResultObject> GetListDistributionPointsForSite(WqlConnectionManager connection)
        {
            ArgumentNotNull(connection, "connection");
            return Query(connection, "SELECT * FROM SMS_SystemResourceList WHERE RoleName = 'SMS Distribution Point' AND SiteCode = "
                + Quote((string)connection.NamedValueDictionary["ConnectedSiteCode"]));
        }

        /// <summary>Adds an SMS_DistributionPoint for the package on that server (kept if already there).</summary>
        public static bool AssignPackageToDistributionPoint(WqlConnectionManager connection, IResultObject distributionPoint, string packageId)
        {
            ArgumentNotNull(distributionPoint, "distributionPoint");
            ArgumentNotNullOrEmpty(packageId, "packageId");
            if (GetPackageById(connection, packageId, PackageType.AnyPackage) == null)
                return false;
            string nalPath = GetROStringProperty(distributionPoint, "NALPath");
            if (Query(connection, "SELECT * FROM SMS_DistributionPoint WHERE PackageID = " + Quote(packageId)
                + " AND ServerNALPath = " + Quote(nalPath)).Count > 0)
                return true;
            IResultObject assignment = connection.CreateInstance("SMS_DistributionPoint");
            assignment["PackageID"].StringValue = packageId;
            assignment["ServerNALPath"].StringValue = nalPath;
            assignment["SiteCode"].StringValue = GetROStringProperty(distributionPoint, "SiteCode");
            assignment["SourceSite"].StringValue = (string)connection.NamedValueDictionary["ConnectedSiteCode"];
            assignment.Put();
            return true;
        }

        /// <summary>Refreshes the package's content on its distribution points (its SourceVersion goes up); null when it doesn't exist.</summary>
        public static IResultObject UpdateTheDP(WqlConnectionManager connection, string packageId, PackageType type)
        {
            IResultObject package = GetPackageById(connection, packageId, type);
            if (package == null)
                return null;
            package["SourceVersion"].IntegerValue = package["SourceVersion"].IntegerValue + 1;
            package["LastRefreshTime"].StringValue = DateTime.Now.ToString("yyyyMMddHHmmss.000000+000", CultureInfo.InvariantCulture);
            package.Put();
            return package;
        }

        #endregion

        #region Folders and task sequences

        public static IResultObject GetFolderById(WqlConnectionManager connection, int folderId)
        {
            return Query(connection, "SELECT * FROM SMS_ObjectContainerNode WHERE ContainerNodeID = " + folderId.ToString(CultureInfo.InvariantCulture)).FirstOrDefault();
        }

        /// <summary>Files the object in the console folder; null when the folder doesn't exist.</summary>
        public static IResultObject CreateConsoleFolderItem(WqlConnectionManager connection, string instanceKey, ContainerItemType type, int folderId)
        {
            if (GetFolderById(connection, folderId) == null)
                return null;
            IResultObject item = connection.CreateInstance("SMS_ObjectContainerItem");
            item["InstanceKey"].StringValue = instanceKey;
            item["ObjectType"].IntegerValue = (int)type;
            item["ContainerNodeID"].IntegerValue = folderId;
            item.Put();
            return item;
        }

        /// <summary>
        /// The task sequence open in the editor (null outside it); taskSequenceAction is the step of
        /// the page's node.
        /// </summary>
        public static IResultObject GetTaskSequenceOpenInEditor(WqlConnectionManager connection,
            Microsoft.ConfigurationManagement.AdminConsole.TaskSequenceEditor.TaskSequenceEditorDialog rootDialog,
            Microsoft.ConfigurationManagement.AdminConsole.TaskSequenceEditor.TaskSequenceNode parentNode,
            out IResultObject taskSequenceAction)
        {
            taskSequenceAction = parentNode == null ? null : parentNode.Step;
            return rootDialog == null ? null : rootDialog.TaskSequence;
        }

        /// <summary>
        /// The steps of the class in the task sequence, groups included, in order; kind names the
        /// sort of step for the caller (Deployment, Reboot ...). Null when there is no task sequence.
        /// </summary>
        public static List<IResultObject> GetTaskStepsOfType(ConnectionManagerBase connection, IResultObject taskSequence, string className, string kind)
        {
            if (taskSequence == null)
                return null;
            List<IResultObject> found = new List<IResultObject>();
            foreach (IResultObject step in taskSequence.GetArrayItems("Steps"))
            {
                if (step.ObjectClass == "SMS_TaskSequence_Group")
                    found.AddRange(GetTaskStepsOfType(connection, step, className, kind));
                else if (string.Equals(step.ObjectClass, className, StringComparison.OrdinalIgnoreCase))
                    found.Add(step);
            }
            return found;
        }

        public static IResultObject CreateTaskSequencePackage(WqlConnectionManager connection)
        {
            return connection.CreateInstance("SMS_TaskSequencePackage");
        }

        /// <summary>
        /// Builds the task sequence object from a task sequence XML: a bare &lt;sequence&gt; or a
        /// document that holds one (such as an exported SmsTaskSequencePackage). Null when it has none.
        /// </summary>
        public static IResultObject CreateTaskSequenceFromXml(WqlConnectionManager connection, XmlDocument taskSequenceXml)
        {
            XmlElement sequence = taskSequenceXml == null ? null
                : (taskSequenceXml.DocumentElement != null && taskSequenceXml.DocumentElement.Name == "sequence"
                    ? taskSequenceXml.DocumentElement : taskSequenceXml.SelectSingleNode("//sequence") as XmlElement);
            if (sequence == null)
                return null;
            ResultObject taskSequence = (ResultObject)connection.CreateEmbeddedObjectInstance("SMS_TaskSequence");
            taskSequence.SourceXml = (XmlElement)sequence.CloneNode(true);
            taskSequence.SetArrayItems("Steps", ReadSteps(connection, sequence));
            return taskSequence;
        }

        static List<IResultObject> ReadSteps(WqlConnectionManager connection, XmlElement parent)
        {
            List<IResultObject> steps = new List<IResultObject>();
            foreach (XmlElement element in parent.ChildNodes.OfType<XmlElement>())
            {
                if (element.Name != "step" && element.Name != "group")
                    continue;
                ResultObject step = (ResultObject)connection.CreateEmbeddedObjectInstance(
                    element.Name == "group" ? "SMS_TaskSequence_Group" : element.GetAttribute("type"));
                step.SourceXml = (XmlElement)element.CloneNode(true);
                step["Name"].StringValue = element.GetAttribute("name");
                step["Description"].StringValue = element.GetAttribute("description");
                step["Enabled"].ObjectValue = element.GetAttribute("disable") != "true";
                step["ContinueOnError"].ObjectValue = element.GetAttribute("continueOnError") == "true";
                if (element.Name == "group")
                {
                    step.SetArrayItems("Steps", ReadSteps(connection, element));
                }
                else
                {
                    foreach (XmlElement variable in element.SelectNodes("defaultVarList/variable[@property]"))
                        step[variable.GetAttribute("property")].StringValue = variable.InnerText;
                }
                steps.Add(step);
            }
            return steps;
        }

        /// <summary>The &lt;sequence&gt; XML of a task sequence object.</summary>
        internal static string GetTaskSequenceXml(IResultObject taskSequence)
        {
            ResultObject ts = (ResultObject)taskSequence;
            XmlDocument doc = new XmlDocument();
            XmlElement sequence = ts.SourceXml != null ? (XmlElement)doc.ImportNode(ts.SourceXml, true) : doc.CreateElement("sequence");
            if (ts.SourceXml == null)
                sequence.SetAttribute("version", "3.00");
            doc.AppendChild(sequence);
            WriteSteps(doc, sequence, ts.GetArrayItems("Steps"));
            return doc.OuterXml;
        }

        static void WriteSteps(XmlDocument doc, XmlElement parent, List<IResultObject> steps)
        {
            foreach (XmlElement old in parent.ChildNodes.OfType<XmlElement>().Where(e => e.Name == "step" || e.Name == "group").ToList())
                parent.RemoveChild(old);
            foreach (ResultObject step in steps.Cast<ResultObject>())
            {
                bool isGroup = step.ObjectClass == "SMS_TaskSequence_Group";
                XmlElement element = step.SourceXml != null ? (XmlElement)doc.ImportNode(step.SourceXml, true) : doc.CreateElement(isGroup ? "group" : "step");
                if (!isGroup)
                    element.SetAttribute("type", step.ObjectClass);
                element.SetAttribute("name", GetROStringProperty(step, "Name") ?? "");
                SetOrRemove(element, "description", GetROStringProperty(step, "Description"));
                SetOrRemove(element, "disable", false.Equals(step["Enabled"].ObjectValue) ? "true" : null);
                SetOrRemove(element, "continueOnError", true.Equals(step["ContinueOnError"].ObjectValue) ? "true" : null);
                if (isGroup)
                {
                    WriteSteps(doc, element, step.GetArrayItems("Steps"));
                }
                else
                {
                    foreach (string name in step.PropertyNames.Where(n => Array.IndexOf(new[] { "Name", "Description", "Enabled", "ContinueOnError" }, n) < 0))
                    {
                        XmlElement varList = element.SelectSingleNode("defaultVarList") as XmlElement;
                        if (varList == null)
                            varList = (XmlElement)element.AppendChild(doc.CreateElement("defaultVarList"));
                        XmlElement variable = varList.SelectSingleNode("variable[@property='" + name + "']") as XmlElement;
                        if (variable == null)
                        {
                            variable = (XmlElement)varList.AppendChild(doc.CreateElement("variable"));
                            variable.SetAttribute("name", name);
                            variable.SetAttribute("property", name);
                        }
                        variable.InnerText = GetROStringProperty(step, name) ?? "";
                    }
                }
                parent.AppendChild(element);
            }
        }

        static void SetOrRemove(XmlElement element, string attribute, string value)
        {
            if (string.IsNullOrEmpty(value))
                element.RemoveAttribute(attribute);
            else
                element.SetAttribute(attribute, value);
        }

        /// <summary>Sets the package's sequence and saves the package (it gets its PackageID); null on failure.</summary>
        public static IResultObject AddTaskSequenceToPackage(WqlConnectionManager connection, IResultObject taskSequencePackage, IResultObject taskSequence)
        {
            if (taskSequencePackage == null || taskSequence == null)
                return null;
            taskSequencePackage["Sequence"].StringValue = GetTaskSequenceXml(taskSequence);
            taskSequencePackage.Put();
            return taskSequencePackage;
        }

        #endregion

        public static void ArgumentNotNull(object argument, string name)
        {
            if (argument == null)
                throw new ArgumentNullException(name);
        }

        public static void ArgumentNotNullOrEmpty(string argument, string name)
        {
            if (string.IsNullOrEmpty(argument))
                throw new ArgumentException("The argument must not be empty.", name);
        }
    }
}
