namespace Microsoft.ConfigurationManagement.IntegrationDevelopmentKit.CustomReboot
{
    using Microsoft.ConfigurationManagement.ManagementProvider;
    using Microsoft.ConfigurationManagement.ManagementProvider.WqlQueryEngine;
    using System;
    using System.Collections.Generic;
    using System.Xml;
    using Microsoft.ConfigurationManagement.OemDeployment.Dell.SccmPlugin.Utils;

    /// <summary>
    /// Template and task sequence work for the custom reboot task sequence. The OEM configuration
    /// lists the template's placeholder package IDs with the title of the site package each stands
    /// for: //CustomRebootOptions/PackageIdReplacement/Package with the attributes ID and Title.
    /// </summary>
    public static class CustomRebootUtils
    {
        /// <summary>
        /// Returns the PackageID of the site package whose name is the title the configuration gives
        /// for the placeholder, or an empty string when either is missing.
        /// </summary>
        public static string GetPackageIdFromReplacementString(WqlConnectionManager connection,
            XmlDocument configXml, string placeholderId)
        {
            Log.Debug("CustomRebootUtils.GetPackageIdFromReplacementString: Entering with " + placeholderId);
            XmlNodeList packages = IntegrationKitUtilities.GetXmlNodeList(configXml,
                "//CustomRebootOptions/PackageIdReplacement/Package");
            if (connection == null || packages == null)
            {
                return string.Empty;
            }

            foreach (XmlNode package in packages)
            {
                if (string.Compare(IntegrationKitUtilities.GetXmlAttribute(package, "ID"), placeholderId,
                    StringComparison.OrdinalIgnoreCase) != 0)
                {
                    continue;
                }

                string title = IntegrationKitUtilities.GetXmlAttribute(package, "Title");
                if (string.IsNullOrEmpty(title))
                {
                    return string.Empty;
                }

                IResultObject sitePackage = IntegrationKitUtilities.GetPackageByName(connection, title,
                    IntegrationKitUtilities.PackageType.AnyPackage, null);
                string packageId = IntegrationKitUtilities.GetROStringProperty(sitePackage, "PackageID");
                return packageId ?? string.Empty;
            }

            return string.Empty;
        }

        /// <summary>
        /// Replaces every placeholder package ID that the configuration lists with the ID of its
        /// site package. Placeholders whose package is not on the site stay as they are. Returns
        /// null when there is no template.
        /// </summary>
        public static XmlDocument FixPackageReferencesInTaskSequence(WqlConnectionManager connection,
            XmlDocument templateXml, XmlDocument configXml)
        {
            Log.Debug("CustomRebootUtils.FixPackageReferencesInTaskSequence: Entering");
            if (templateXml == null || templateXml.DocumentElement == null)
            {
                return null;
            }

            XmlNodeList packages = IntegrationKitUtilities.GetXmlNodeList(configXml,
                "//CustomRebootOptions/PackageIdReplacement/Package");
            if (packages == null)
            {
                return templateXml;
            }

            string templateText = templateXml.OuterXml;
            foreach (XmlNode package in packages)
            {
                string placeholderId = IntegrationKitUtilities.GetXmlAttribute(package, "ID");
                string packageId = GetPackageIdFromReplacementString(connection, configXml, placeholderId);
                if (!string.IsNullOrEmpty(placeholderId) && !string.IsNullOrEmpty(packageId))
                {
                    templateText = templateText.Replace(placeholderId, packageId);
                }
            }

            XmlDocument fixedXml = new XmlDocument();
            fixedXml.LoadXml(templateText);
            return fixedXml;
        }

        /// <summary>
        /// Sets the account and password on every step of the reboot class, in groups too. Returns
        /// the task sequence, or null when there is none.
        /// </summary>
        public static IResultObject UpdateUserNameAndPasswordInRebootTask(IResultObject taskSequence,
            string rebootWmiClassName, string userName, string password)
        {
            Log.Debug("CustomRebootUtils.UpdateUserNameAndPasswordInRebootTask: Entering");
            if (taskSequence == null)
            {
                return null;
            }

            UpdateRebootSteps(taskSequence, rebootWmiClassName, userName, password);
            return taskSequence;
        }

        private static void UpdateRebootSteps(IResultObject parent, string rebootWmiClassName,
            string userName, string password)
        {
            List<IResultObject> steps = parent.GetArrayItems("Steps");
            foreach (IResultObject step in steps)
            {
                if (step.ObjectClass == "SMS_TaskSequence_Group")
                {
                    UpdateRebootSteps(step, rebootWmiClassName, userName, password);
                }
                else if (string.Compare(step.ObjectClass, rebootWmiClassName, StringComparison.OrdinalIgnoreCase) == 0)
                {
                    step["UserAccount"].StringValue = userName;
                    step["UserPassword"].StringValue = password;
                }
            }
            parent.SetArrayItems("Steps", steps);
        }

        /// <summary>
        /// Adds the template's top-level groups and steps that the current task sequence does not
        /// have (matched by name) after its own, in template order. The current document keeps its
        /// form (a bare sequence or an exported package). Returns null when either has no sequence.
        /// </summary>
        public static XmlDocument MergeTaskSequencesForCustomReboot(XmlDocument currentTaskSequenceXml,
            XmlDocument templateXml)
        {
            Log.Debug("CustomRebootUtils.MergeTaskSequencesForCustomReboot: Entering");
            if (currentTaskSequenceXml == null || templateXml == null)
            {
                return null;
            }

            XmlDocument merged = (XmlDocument)currentTaskSequenceXml.CloneNode(true);
            XmlNode currentSequence = IntegrationKitUtilities.GetXmlNode(merged, "//sequence");
            XmlNode templateSequence = IntegrationKitUtilities.GetXmlNode(templateXml, "//sequence");
            if (currentSequence == null || templateSequence == null)
            {
                return null;
            }

            foreach (XmlNode node in templateSequence.ChildNodes)
            {
                if (node.Name != "group" && node.Name != "step")
                {
                    continue;
                }

                string name = IntegrationKitUtilities.GetXmlAttribute(node, "name");
                if (currentSequence.SelectSingleNode("*[@name=\"" + name.Replace("\"", "") + "\"]") == null)
                {
                    currentSequence.AppendChild(merged.ImportNode(node, true));
                }
            }

            return merged;
        }
    }
}
