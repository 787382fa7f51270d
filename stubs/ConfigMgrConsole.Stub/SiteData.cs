// Stand-in for a Configuration Manager site: its objects (packages, programs, distribution points,
// task sequence packages, console folders ...) held in memory, loaded from and saved to a site data
// file. WqlConnectionManager answers the console code's queries from it and Put()/Delete() change it.
//
// Site data file (XML):
//
//   <Site Code="ABC" Server="CM01" Version="5.00.7958.1000">
//     <Registry>                                  console machine settings; ApplyRegistry() writes them
//       <Key Path="HKEY_LOCAL_MACHINE\SOFTWARE\Vendor\Kit">
//         <Value Name="InstallationDirectory">%SITEDIR%/kit</Value>           (Kind="String" is the default)
//         <Value Name="DebugLogging" Kind="DWord">0</Value>
//       </Key>
//     </Registry>
//     <Objects>                                   one element per object, named by its class
//       <SMS_Package PackageID="ABC00001" Name="Sysprep files" Version="1.0" PkgSourcePath="\\CM01\Src\Sysprep" />
//       <SMS_Program PackageID="ABC00001" ProgramName="Run" CommandLine="run.cmd" />
//       <SMS_ImagePackage PackageID="ABC00002" Name="Windows Server image" />
//       <SMS_BootImagePackage PackageID="ABC00003" Name="Boot image (x86)" />
//       <SMS_SystemResourceList RoleName="SMS Distribution Point" SiteCode="ABC" ServerName="DP01"
//                               NALPath='["Display=\\DP01\"]MSWNET:["SMS_SITE=ABC"]\\DP01\' />
//       <SMS_ObjectContainerNode ContainerNodeID="1" Name="Servers" ObjectType="20" ParentContainerNodeID="0" />
//       <SMS_TaskSequencePackage PackageID="ABC00004" Name="Existing">
//         <Sequence><sequence version="3.00">...</sequence></Sequence>
//       </SMS_TaskSequencePackage>
//     </Objects>
//   </Site>
//
// - Attributes are property values (strings; IntegerValue parses them). A child element is a
//   property too: its inner XML when it holds elements (an XML-valued property such as Sequence),
//   else its text. Save() writes XML-valued properties back as child elements.
// - %SITEDIR% in any value stands for the full path of the folder that holds the data file.
// - Classes are free; these are known: the package classes (SMS_Package, SMS_ImagePackage,
//   SMS_BootImagePackage, SMS_OperatingSystemInstallPackage, SMS_TaskSequencePackage,
//   SMS_DriverPackage, SMS_SoftwareUpdatesPackage) are all found by a query on
//   SMS_PackageBaseclass; a new one gets PackageID <Code><5 hex digits> and its PackageType when
//   saved. A new SMS_ObjectContainerNode gets the next ContainerNodeID, a new
//   SMS_ObjectContainerItem the next MemberID.
// - Version: 5.00.7804 and above is ConfigMgr 2012, 5.00.7958 and above 2012 SP1
//   (IntegrationKitUtilities.IsConfigMgr2012AndAbove / IsConfigMgr2012SP1AndAbove).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using Microsoft.ConfigurationManagement.ManagementProvider;
using Microsoft.ConfigurationManagement.ManagementProvider.WqlQueryEngine;
using Microsoft.Win32;

namespace Microsoft.ConfigurationManagement.ManagementProvider
{
    /// <summary>One stored site object.</summary>
    public class SiteInstance
    {
        internal SiteInstance(string className)
        {
            ClassName = className;
            Values = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
            Names = new List<string>();
        }

        public string ClassName { get; private set; }
        internal Dictionary<string, object> Values { get; private set; }
        internal List<string> Names { get; private set; }

        /// <summary>The property's value as text, or null.</summary>
        public string this[string name]
        {
            get
            {
                object value;
                return Values.TryGetValue(name, out value) && value != null ? Convert.ToString(value, CultureInfo.InvariantCulture) : null;
            }
        }

        internal void Set(string name, object value)
        {
            if (!Values.ContainsKey(name))
                Names.Add(name);
            Values[name] = value;
        }
    }

    /// <summary>A site held in memory.</summary>
    public class SiteData
    {
        static readonly string[] PackageClasses = {
            "SMS_Package", "SMS_ImagePackage", "SMS_BootImagePackage", "SMS_OperatingSystemInstallPackage",
            "SMS_TaskSequencePackage", "SMS_DriverPackage", "SMS_SoftwareUpdatesPackage" };
        static readonly int[] PackageTypes = { 0, 257, 258, 259, 4, 3, 5 };

        readonly List<SiteInstance> instances = new List<SiteInstance>();
        readonly List<KeyValuePair<string, XmlElement>> registry = new List<KeyValuePair<string, XmlElement>>();
        string siteDir = "";

        public SiteData(string siteCode, string serverName, string version)
        {
            SiteCode = siteCode;
            ServerName = serverName;
            Version = version;
        }

        public string SiteCode { get; private set; }
        public string ServerName { get; private set; }
        public string Version { get; private set; }

        /// <summary>Every stored object, in the order they were loaded or added.</summary>
        public IList<SiteInstance> Instances { get { return instances.AsReadOnly(); } }

        public static SiteData Load(string path)
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(path);
            XmlElement root = doc.DocumentElement;
            if (root == null || root.Name != "Site")
                throw new FormatException(path + ": the root element must be <Site>.");
            SiteData site = new SiteData(root.GetAttribute("Code"), root.GetAttribute("Server"), root.GetAttribute("Version"));
            site.siteDir = Path.GetDirectoryName(Path.GetFullPath(path));
            foreach (XmlElement key in root.SelectNodes("Registry/Key"))
                site.registry.Add(new KeyValuePair<string, XmlElement>(key.GetAttribute("Path"), key));
            foreach (XmlElement element in root.SelectNodes("Objects/*"))
            {
                SiteInstance instance = new SiteInstance(element.Name);
                foreach (XmlAttribute attribute in element.Attributes)
                    instance.Set(attribute.Name, site.Expand(attribute.Value));
                foreach (XmlElement property in element.ChildNodes.OfType<XmlElement>())
                {
                    bool isXml = property.ChildNodes.OfType<XmlElement>().Any();
                    instance.Set(property.Name, site.Expand(isXml ? property.InnerXml : property.InnerText));
                }
                site.instances.Add(instance);
            }
            return site;
        }

        /// <summary>Writes the site (objects and registry section) back as a site data file.</summary>
        public void Save(string path)
        {
            XmlDocument doc = new XmlDocument();
            XmlElement root = doc.CreateElement("Site");
            doc.AppendChild(root);
            root.SetAttribute("Code", SiteCode);
            root.SetAttribute("Server", ServerName);
            root.SetAttribute("Version", Version);
            if (registry.Count > 0)
            {
                XmlElement registryElement = doc.CreateElement("Registry");
                root.AppendChild(registryElement);
                foreach (KeyValuePair<string, XmlElement> key in registry)
                    registryElement.AppendChild(doc.ImportNode(key.Value, true));
            }
            XmlElement objects = doc.CreateElement("Objects");
            root.AppendChild(objects);
            foreach (SiteInstance instance in instances)
            {
                XmlElement element = doc.CreateElement(instance.ClassName);
                foreach (string name in instance.Names)
                {
                    string text = instance[name];
                    if (text == null)
                        continue;
                    if (text.TrimStart().StartsWith("<", StringComparison.Ordinal))
                    {
                        XmlElement property = doc.CreateElement(name);
                        property.InnerXml = text;
                        element.AppendChild(property);
                    }
                    else
                    {
                        element.SetAttribute(name, text);
                    }
                }
                objects.AppendChild(element);
            }
            doc.Save(path);
        }

        /// <summary>
        /// Writes the registry section into this machine's registry (under Mono: the folder that
        /// MONO_REGISTRY_PATH names).
        /// </summary>
        public void ApplyRegistry()
        {
            foreach (KeyValuePair<string, XmlElement> key in registry)
            {
                foreach (XmlElement value in key.Value.SelectNodes("Value"))
                {
                    string text = Expand(value.InnerText);
                    if (value.GetAttribute("Kind") == "DWord")
                        Microsoft.Win32.Registry.SetValue(key.Key, value.GetAttribute("Name"), int.Parse(text, CultureInfo.InvariantCulture), RegistryValueKind.DWord);
                    else
                        Microsoft.Win32.Registry.SetValue(key.Key, value.GetAttribute("Name"), text, RegistryValueKind.String);
                }
            }
        }

        string Expand(string value)
        {
            return value.Replace("%SITEDIR%", siteDir);
        }

        /// <summary>Objects of the class or of a class derived from it.</summary>
        public IEnumerable<SiteInstance> InstancesOf(string className)
        {
            bool basePackages = string.Equals(className, "SMS_PackageBaseclass", StringComparison.OrdinalIgnoreCase);
            return instances.Where(i => string.Equals(i.ClassName, className, StringComparison.OrdinalIgnoreCase)
                || (basePackages && IsPackageClass(i.ClassName))).ToList();
        }

        static bool IsPackageClass(string className)
        {
            return PackageClasses.Contains(className, StringComparer.OrdinalIgnoreCase);
        }

        internal ResultObject Copy(ConnectionManagerBase connection, SiteInstance instance, IList<string> properties)
        {
            ResultObject copy = new ResultObject(connection, instance.ClassName, false);
            copy.Source = instance;
            foreach (string name in instance.Names)
            {
                if (properties == null || properties.Contains(name, StringComparer.OrdinalIgnoreCase))
                    copy.Set(name, instance.Values[name]);
            }
            return copy;
        }

        internal void Put(ResultObject o)
        {
            SiteInstance instance = o.Source;
            if (instance == null)
            {
                instance = new SiteInstance(o.ObjectClass);
                AssignKeys(o);
                instances.Add(instance);
                o.Source = instance;
            }
            foreach (string name in o.Names)
                instance.Set(name, o.Values[name]);
        }

        internal void Delete(SiteInstance instance)
        {
            instances.Remove(instance);
        }

        void AssignKeys(ResultObject o)
        {
            int packageClass = Array.FindIndex(PackageClasses, c => string.Equals(c, o.ObjectClass, StringComparison.OrdinalIgnoreCase));
            if (packageClass >= 0)
            {
                if (string.IsNullOrEmpty(o["PackageID"].StringValue))
                    o["PackageID"].StringValue = NextPackageId();
                if (o.Get("PackageType") == null)
                    o["PackageType"].IntegerValue = PackageTypes[packageClass];
                if (o.Get("SourceVersion") == null)
                    o["SourceVersion"].IntegerValue = 1;
            }
            else if (string.Equals(o.ObjectClass, "SMS_ObjectContainerNode", StringComparison.OrdinalIgnoreCase))
            {
                if (o["ContainerNodeID"].IntegerValue == 0)
                    o["ContainerNodeID"].IntegerValue = NextNumber(o.ObjectClass, "ContainerNodeID");
            }
            else if (string.Equals(o.ObjectClass, "SMS_ObjectContainerItem", StringComparison.OrdinalIgnoreCase))
            {
                if (o["MemberID"].IntegerValue == 0)
                    o["MemberID"].IntegerValue = NextNumber(o.ObjectClass, "MemberID");
            }
        }

        string NextPackageId()
        {
            int highest = 0;
            foreach (SiteInstance instance in instances.Where(i => IsPackageClass(i.ClassName)))
            {
                string id = instance["PackageID"];
                int number;
                if (id != null && id.StartsWith(SiteCode, StringComparison.OrdinalIgnoreCase)
                    && int.TryParse(id.Substring(SiteCode.Length), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out number))
                    highest = Math.Max(highest, number);
            }
            return SiteCode + (highest + 1).ToString("X5", CultureInfo.InvariantCulture);
        }

        int NextNumber(string className, string property)
        {
            int highest = 0;
            foreach (SiteInstance instance in InstancesOf(className))
            {
                int number;
                if (int.TryParse(instance[property], NumberStyles.Integer, CultureInfo.InvariantCulture, out number))
                    highest = Math.Max(highest, number);
            }
            return highest + 1;
        }
    }
}
