// Stand-in for the integration kit's site object installer: it carries out InstallConfiguration XML
// files (create or delete console folders, packages and programs) on the site through the
// connection manager. Boot image (WIM) work needs the Windows imaging tools, which can't be had
// here: those calls report failure.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using Microsoft.ConfigurationManagement.ManagementProvider;
using Microsoft.ConfigurationManagement.ManagementProvider.WqlQueryEngine;

namespace Microsoft.ConfigurationManagement.IntegrationDevelopmentKit
{
    public class SccmObjectInstaller
    {
        public enum InstallerReturnValue
        {
            Success,
            FileMissing,
            Failure
        }

        public string LogDir;
        public WqlConnectionManager Connection;
        public StringBuilder LogString = new StringBuilder();

        /// <summary>Checks that a site connection is there to install into.</summary>
        public InstallerReturnValue SetupInstall()
        {
            Log("SetupInstall: " + (Connection == null ? "no site connection" : "site " + Connection.NamedValueDictionary["ConnectedSiteCode"]));
            return Connection == null ? InstallerReturnValue.Failure : InstallerReturnValue.Success;
        }

        /// <summary>
        /// Carries out the file's InstallActions in order: Folders, Packages (SWDPackage, Action
        /// Create or Delete), Programs. 0 on success; otherwise 1 with the reason in failureMessage.
        /// </summary>
        public int InstallComponentsFromXmlFile(string fileName, string logDir, out string failureMessage)
        {
            failureMessage = string.Empty;
            try
            {
                if (Connection == null)
                    throw new InvalidOperationException("No site connection.");
                XmlDocument doc = new XmlDocument();
                doc.Load(fileName);
                Dictionary<string, int> folders = new Dictionary<string, int>();
                foreach (XmlElement folder in doc.SelectNodes("/InstallConfiguration/InstallActions/Folders/Folder"))
                    folders[folder.GetAttribute("ID")] = CreateFolder(folder);
                foreach (XmlElement package in doc.SelectNodes("/InstallConfiguration/InstallActions/Packages/SWDPackage"))
                {
                    if (package.GetAttribute("Action") == "Delete")
                        DeletePackage(package);
                    else
                        CreatePackage(package, folders);
                }
                foreach (XmlElement program in doc.SelectNodes("/InstallConfiguration/InstallActions/Programs/Program"))
                    CreateProgram(program);
                return 0;
            }
            catch (Exception ex)
            {
                failureMessage = ex.Message;
                Log("InstallComponentsFromXmlFile: " + fileName + ": " + ex.Message);
                return 1;
            }
        }

        static string Text(XmlElement element, string child)
        {
            XmlNode node = element.SelectSingleNode(child);
            return node == null ? string.Empty : node.InnerText.Trim();
        }

        List<IResultObject> Query(string query)
        {
            return Connection.QueryProcessor.ExecuteQuery(query).Cast<IResultObject>().ToList();
        }

        static string Quote(string value)
        {
            return "'" + value.Replace("\\", "\\\\").Replace("'", "\\'") + "'";
        }

        int CreateFolder(XmlElement folder)
        {
            string name = Text(folder, "Name");
            int objectType = Text(folder, "ObjectType") == "Package" ? 2 : 20;
            IResultObject existing = Query("SELECT * FROM SMS_ObjectContainerNode WHERE Name = " + Quote(name)
                + " AND ObjectType = " + objectType.ToString(CultureInfo.InvariantCulture)).FirstOrDefault();
            if (existing != null)
                return existing["ContainerNodeID"].IntegerValue;
            IResultObject node = Connection.CreateInstance("SMS_ObjectContainerNode");
            node["Name"].StringValue = name;
            node["ObjectType"].IntegerValue = objectType;
            node["ParentContainerNodeID"].IntegerValue = 0;
            node.Put();
            Log("Created folder " + name);
            return node["ContainerNodeID"].IntegerValue;
        }

        string SourcePath(XmlElement package)
        {
            XmlElement source = package.SelectSingleNode("PkgSourcePath") as XmlElement;
            if (source == null)
                return string.Empty;
            string path = source.InnerText.Trim();
            if (source.GetAttribute("IsRelative") == "true" && source.GetAttribute("RelativeTo") == "SiteUncShare")
                path = "\\\\" + Connection.NamedValueDictionary["ServerName"] + "\\SMS_" + Connection.NamedValueDictionary["ConnectedSiteCode"] + "\\" + path;
            return path;
        }

        void CreatePackage(XmlElement package, Dictionary<string, int> folders)
        {
            IResultObject created = Connection.CreateInstance("SMS_Package");
            created["Name"].StringValue = Text(package, "Name");
            created["Description"].StringValue = Text(package, "Description");
            created["Version"].StringValue = Text(package, "Version");
            created["Manufacturer"].StringValue = Text(package, "Manufacturer");
            created["PkgSourcePath"].StringValue = SourcePath(package);
            created["PkgSourceFlag"].IntegerValue = 2;
            created.Put();
            Log("Created package " + created["PackageID"].StringValue + " " + created["Name"].StringValue);
            XmlElement folder = package.SelectSingleNode("Folder") as XmlElement;
            int folderId;
            if (folder != null && folders.TryGetValue(folder.GetAttribute("FolderName"), out folderId))
            {
                IResultObject item = Connection.CreateInstance("SMS_ObjectContainerItem");
                item["InstanceKey"].StringValue = created["PackageID"].StringValue;
                item["ObjectType"].IntegerValue = 2;
                item["ContainerNodeID"].IntegerValue = folderId;
                item.Put();
            }
        }

        void DeletePackage(XmlElement package)
        {
            string name = Text(package, "Name");
            string version = Text(package, "Version");
            if (!new IntegrationKitUtilities().DeletePackage(Connection, name, IntegrationKitUtilities.PackageType.Standard, version))
                throw new InvalidOperationException("No package " + name + " " + version + " to delete.");
            Log("Deleted package " + name + " " + version);
        }

        void CreateProgram(XmlElement program)
        {
            string packageId = Text(program, "PackageID");
            if (IntegrationKitUtilities.GetPackageById(Connection, packageId, IntegrationKitUtilities.PackageType.AnyPackage) == null)
                throw new InvalidOperationException("No package " + packageId + " for program " + Text(program, "ProgramName") + ".");
            IResultObject created = Connection.CreateInstance("SMS_Program");
            created["PackageID"].StringValue = packageId;
            created["ProgramName"].StringValue = Text(program, "ProgramName");
            created["CommandLine"].StringValue = Text(program, "CommandLine");
            created["Description"].StringValue = Text(program, "Description");
            created["WorkingDirectory"].StringValue = Text(program, "WorkingDirectory");
            created.Put();
            Log("Created program " + created["ProgramName"].StringValue + " in " + packageId);
        }

        void Log(string line)
        {
            LogString.AppendLine(line);
        }

        public InstallerReturnValue MountWimFile(string wimFile, string mountPath)
        {
            Log("MountWimFile: the imaging tools are not available");
            return InstallerReturnValue.Failure;
        }

        public InstallerReturnValue UnMountWimFile(string mountPath, bool commit)
        {
            Log("UnMountWimFile: the imaging tools are not available");
            return InstallerReturnValue.Failure;
        }

        public InstallerReturnValue CreateBootWim(XmlNode bootImagePackageNode, FileInfo wimFile)
        {
            Log("CreateBootWim: the imaging tools are not available");
            return InstallerReturnValue.Failure;
        }

        public FileInfo GetExistingBootWim(XmlNode bootImagePackageNode)
        {
            return null;
        }

        public InstallerReturnValue ProcessBootImageInjection(XmlNode injectNode)
        {
            Log("ProcessBootImageInjection: the imaging tools are not available");
            return InstallerReturnValue.Failure;
        }
    }
}
