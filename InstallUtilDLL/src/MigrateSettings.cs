using System;
using System.IO;
using System.Linq;
using System.Security.AccessControl;
using System.Xml;

namespace InstallUtilDLL
{
    public class MigrateSettings
    {
        public void MigrateDefaultSettings()
        {
            string keyName = @"SOFTWARE\Torritix\ClientIntegrationPack\AMTPlugin";

            bool migrateToWOW6432RegistryLocation = true;

            #region Strings
            RegistryHelper registryHelper = new RegistryHelper();
            
            // DBConnString
            registryHelper.WriteRegistry(
                keyName,
                "DBConnString",
                "",
                "string",
                migrateToWOW6432RegistryLocation);

            // LogLevel
            registryHelper.WriteRegistry(
                keyName,
                "LogLevel",
                "Normal",
                "string",
                migrateToWOW6432RegistryLocation);

            // LogLocation
            registryHelper.WriteRegistry(
                keyName,
                "LogLocation",
                @"%ProgramData%\Dell\AMTPlugin",
                "string",
                migrateToWOW6432RegistryLocation);
            
            // Kerberos
            registryHelper.WriteRegistry(
                keyName,
                "Kerberos",
                "0",
                "int",
                migrateToWOW6432RegistryLocation);

            // TaskHistoryLimit
            registryHelper.WriteRegistry(
                keyName,
                "TaskHistoryLimit",
                "100",
                "int",
                migrateToWOW6432RegistryLocation);

            // TaskQueueRefresh
            registryHelper.WriteRegistry(
                keyName,
                "TaskQueueRefresh",
                "0",
                "int",
                migrateToWOW6432RegistryLocation);
            #endregion
        }

        public void MigrateAllSettings(string regKey, string xmlPath, string xmlFileName, string xmlNodeNames, string strMigrateToWOW6432RegistryLocation)
        {
            bool migrateToWOW6432RegistryLocation = (strMigrateToWOW6432RegistryLocation == "Yes");
            XmlDocument xMLDoc = new XmlDocument();

            string fileContents = String.Empty;
            fileContents = File.ReadAllText(xmlPath + @"\" + xmlFileName);

            if (String.IsNullOrEmpty(fileContents))
            {
                return;
            }

            xMLDoc.LoadXml(fileContents);

            string[] nodeNames = xmlNodeNames.Split(',');

            foreach (string xmlNodeName in nodeNames)
            {
                MigrateSetting(regKey, xMLDoc, xmlNodeName.Trim(), migrateToWOW6432RegistryLocation);
            }
        }

        private void MigrateSetting(string regKey, XmlDocument xMLDoc, string xmlNodeName, bool migrateToWOW6432RegistryLocation)
        {
            string sValue = GetNodeValue(xMLDoc, xmlNodeName);
            string sType = GetNodeType(xMLDoc, xmlNodeName);

            if (sValue == null || sType == null)
            {
                return;
            }

            if (String.Equals(sType.Trim().ToLower(), @"bool"))
            {
                sValue = ConvertBoolToInt(sValue).ToString();
            }

            RegistryHelper registryHelper = new RegistryHelper();
            
            registryHelper.WriteRegistry(regKey,
                                         xmlNodeName,
                                         sValue,
                                         sType,
                                         migrateToWOW6432RegistryLocation);
        }

        private int ConvertBoolToInt(string boolValue)
        {
            if(String.Equals(boolValue.Trim().ToLower(),"false"))
            {
                return 0;
            }
            else
            {
                return 1;
            }
        }

        private static string GetNodeValue(XmlDocument xMLDoc, string xmlNodeName)
        {
            XmlNode nd = GetXmlNode(xMLDoc, "/ProgramSettings/Setting[Name=" + ToXPathLiteral(xmlNodeName) + "]/Value");
            return nd == null ? null : nd.InnerText;
        }

        private static string GetNodeType(XmlDocument xMLDoc, string xmlNodeName)
        {
            XmlNode nd = GetXmlNode(xMLDoc, "/ProgramSettings/Setting[Name=" + ToXPathLiteral(xmlNodeName) + "]/Type");
            return nd == null ? null : nd.InnerText;
        }

        /// <summary>
        /// Builds an XPath string literal for the given value so that quotes in it
        /// cannot change the query.
        /// </summary>
        /// <param name="value">the value to quote</param>
        /// <returns>the quoted XPath literal</returns>
        private static string ToXPathLiteral(string value)
        {
            if (value == null)
            {
                value = String.Empty;
            }
            if (!value.Contains("'"))
            {
                return "'" + value + "'";
            }
            if (!value.Contains("\""))
            {
                return "\"" + value + "\"";
            }
            return "concat('" + value.Replace("'", "',\"'\",'") + "')";
        }


        /// <summary>
        /// if the doc or the query is null the method will throw an exception
        /// if the query syntax is wrong the method will throw an exception
        /// </summary>
        /// <param name="doc">the xml doc that needs to be queried</param>
        /// <param name="query">the query to select the single node</param>
        /// <returns>the first matching node or null</returns>
        private static XmlNode GetXmlNode(XmlDocument doc, string query)
        {
            if (doc == null)
            {
                throw new ArgumentException("invalid Parameter", "doc");
            }

            if (query == null)
            {
                throw new ArgumentException("invalid Parameter", "query");
            }
            return doc.SelectSingleNode(query);
        }

    }
}
