/*
 * Loads option lists and text content from XML, either from disk or embedded in the executing
 * assembly, and binds option lists to WPF combo and list boxes. ReadXmlConfig picks the location,
 * using the Cfg_UseDiscreteXML setting when Default is passed. It then either loads a file under
 * the current directory or builds a manifest resource name from a group prefix plus the relative
 * path. Embedded XML documents go into a static cache shared by all callers, while disk files and
 * embedded text are read fresh on each call. LoadComboBox chains these steps: it reads the
 * document, maps each Option element to a ListBoxOption, optionally prepends a prompt, and binds
 * the result.
 */
using System.Linq;
using System.Reflection;
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Linq;
using System.Windows.Controls;

namespace Torritix.SccmPlugin.AMTPlugin.Presentation.Common
{
    public static class ContentHelper
    {
        /// <summary>
        /// Keyed by the file name passed to GetResourceXmlFile, without the prefix. Entries are
        /// only ever added, so the first loaded instance of a document is returned for the rest of
        /// the process.
        /// </summary>
        static Dictionary<string, XDocument> _xmlCache = new Dictionary<string, XDocument>();

        /// <summary>
        /// Manifest resource name prefixes. The relative path is appended as-is, so it must be the
        /// remaining dotted part of the resource name.
        /// </summary>
        const string ScreenOptionsPath = @"Torritix.SccmPlugin.AMTPlugin.Presentation.ScreenOptions.XML.";
        const string ConfigurationPath = @"Torritix.SccmPlugin.AMTPlugin.Presentation.Configuration.";
        const string ReportPath = @"Torritix.SccmPlugin.AMTPlugin.Presentation.Reports.Templates.";

        public enum ProjectResourcePath
        {
            ScreenOptions,
            Configuration,
            Reports

        }

        public enum XmlFileLocation
        {
            Discrete,
            Embedded,
            Default
        }

        /// <summary>
        /// Evaluated once when the class is first used, so later changes to the setting do not
        /// change it.
        /// </summary>
        static ContentHelper.XmlFileLocation defaultXmlLocation = Properties.Settings.Default.Cfg_UseDiscreteXML ? XmlFileLocation.Discrete : XmlFileLocation.Embedded;

        public static void LoadComboBox(ComboBox comboBox, string relPath)
        {
            ContentHelper.LoadComboBox(comboBox, relPath, string.Empty);
        }

        /// <summary>
        /// Option elements are read by attribute position, whatever the attribute names. The first
        /// attribute becomes Display and the last becomes SelectValue, so attributes display="Yes"
        /// then selValue="1" yield Display "Yes" and SelectValue "1". An element with a single
        /// attribute uses it for both.
        /// </summary>
        public static void LoadComboBox(ComboBox comboBox, string relPath,string selText)
        {
            XDocument xmlDoc = ReadXmlConfig(relPath, ContentHelper.XmlFileLocation.Default);
            var options = (from p in xmlDoc.Descendants("Option")
                           select new Torritix.SccmPlugin.AMTPlugin.Presentation.ScreenOptions.ListBoxOption()
                           { Display = p.FirstAttribute.Value, SelectValue = p.LastAttribute.Value }).ToList();

            // The prompt entry has no SelectValue and is drawn in silver. Inserting it at index 0
            // makes it the item chosen by SelectedIndex = 0 below.
            if (!string.IsNullOrEmpty(selText))
            {
                var brush = System.Windows.Media.Brushes.Silver;
                options.Insert(0, new Torritix.SccmPlugin.AMTPlugin.Presentation.ScreenOptions.ListBoxOption() { Display = selText, Foreground = brush });
            }

            comboBox.ItemsSource = options;

            comboBox.DisplayMemberPath = "Display";
            comboBox.SelectedValuePath = "SelectValue";
            // Selects the prompt when one was given, otherwise the first option from the XML.
            comboBox.SelectedIndex = 0;
        }

        /// <summary>
        /// Uses the same positional attribute mapping as LoadComboBox, without a prompt or binding.
        /// </summary>
        public static List<ScreenOptions.ListBoxOption> OptionsFromXML(XDocument xmlDoc)
        {

            var options = (from p in xmlDoc.Descendants("Option")
                           select new Torritix.SccmPlugin.AMTPlugin.Presentation.ScreenOptions.ListBoxOption()
                           { Display = p.FirstAttribute.Value, SelectValue = p.LastAttribute.Value }).ToList();
            return options;
        }

        public static System.Collections.Generic.Dictionary<int, string> XMLConfigFileToDictionary(XDocument xmlConfig)
        {
            

            Dictionary<int, string> resultCodeDictionary = new Dictionary<int, string>();
            // Unlike the option mappers, this reads attributes by name. selValue must parse as an
            // Int32 or Convert.ToInt32 throws FormatException, and a repeated selValue makes
            // Dictionary.Add throw ArgumentException.
            xmlConfig.Descendants("Option").ToList().ForEach(option =>
            {
                resultCodeDictionary.Add(Convert.ToInt32(option.Attribute("selValue").Value), option.Attribute("display").Value);
            });
            return resultCodeDictionary;
        }

        /// <summary>
        /// Maps a resource group to its manifest name prefix. Only values outside the three enum
        /// members reach the default case, which logs and returns an empty prefix.
        /// </summary>
        static string GetProjectResourcePath(ContentHelper.ProjectResourcePath path)
        {
            switch (path)
            {
                case ContentHelper.ProjectResourcePath.ScreenOptions:
                    return ScreenOptionsPath;
                case ContentHelper.ProjectResourcePath.Configuration:
                    return ConfigurationPath;
                case ContentHelper.ProjectResourcePath.Reports:
                    return ReportPath;
                default:
                    Torritix.SccmPlugin.AMTPlugin.Utils.Logging.Log.write(Torritix.SccmPlugin.AMTPlugin.Utils.LogLevel.Info, "No ProjectResourcePath found" + path.ToString());
                    return string.Empty;
            }
        }

        public static XDocument ReadXmlConfig(string relPath, ContentHelper.XmlFileLocation xmlFileLocation)
        {
            // Assumes the ScreenOptions prefix when the content is embedded.
            return ReadXmlConfig(relPath, xmlFileLocation, ContentHelper.ProjectResourcePath.ScreenOptions);
        }

        /// <summary>
        /// Default resolves to the configured location. Discrete loads relPath relative to the
        /// process's current directory on every call, with no caching. Embedded prepends the group
        /// prefix: for example, ScreenOptions with relPath Foo.xml looks up
        /// Torritix.SccmPlugin.AMTPlugin.Presentation.ScreenOptions.XML.Foo.xml.
        /// </summary>
        public static XDocument ReadXmlConfig(string relPath, ContentHelper.XmlFileLocation xmlFileLocation, ContentHelper.ProjectResourcePath projectResourcePath)
        {
            ContentHelper.XmlFileLocation xmlLocation = (xmlFileLocation == ContentHelper.XmlFileLocation.Default) ? defaultXmlLocation : xmlFileLocation;
            switch (xmlLocation)
            {
                case ContentHelper.XmlFileLocation.Discrete:
                    string combinedPath = Path.Combine(Environment.CurrentDirectory, relPath);
                    return XDocument.Load(combinedPath);
                case ContentHelper.XmlFileLocation.Embedded:
                default:
                    return GetResourceXmlFile(GetProjectResourcePath(projectResourcePath), relPath);
            }
        }

        /// <summary>
        /// If the resource name is not found, GetManifestResourceStream returns null and the
        /// StreamReader constructor throws ArgumentNullException, so nothing is cached.
        /// </summary>
        public static XDocument GetResourceXmlFile(string nameSpace, string filename)
        {
            if (_xmlCache.ContainsKey(filename))
                return _xmlCache[filename];

            XDocument returnxmldoc = null;
            Assembly assembly = Assembly.GetExecutingAssembly();
            using (Stream stream = assembly.GetManifestResourceStream(nameSpace + filename))
            using (TextReader tr = new StreamReader(stream))
            {
                returnxmldoc = XDocument.Load(tr);
            }
            _xmlCache.Add(filename, returnxmldoc);
            return returnxmldoc;
        }

        public static string ReadStringFromEmbeddedResourceOrFlatFile(string relPath)
        {

            // There is no location parameter; only the configured location applies. Embedded reads
            // strip directories with Path.GetFileName and always use the Reports prefix, so
            // Templates\Summary.html becomes the Reports.Templates.Summary.html resource.
            switch (defaultXmlLocation)
            {
                case ContentHelper.XmlFileLocation.Discrete:
                    string combinedPath = Path.Combine(Environment.CurrentDirectory, relPath);
                    using (System.IO.StreamReader sr = new System.IO.StreamReader(new System.IO.FileStream(combinedPath, System.IO.FileMode.Open, System.IO.FileAccess.Read)))
                    {
                        return sr.ReadToEnd();
                    }
                case ContentHelper.XmlFileLocation.Embedded:
                default:
                    string filename = Path.GetFileName(relPath);
                    return GetResourceStringFile(GetProjectResourcePath(ContentHelper.ProjectResourcePath.Reports), filename);
            }
        }

        /// <summary>
        /// Reads the whole resource as text on every call, without the cache.
        /// </summary>
        public static string GetResourceStringFile(string nameSpace, string filename)
        {
            Assembly assembly = Assembly.GetExecutingAssembly();

            using (Stream stream = assembly.GetManifestResourceStream(nameSpace + filename))
            using (TextReader tr = new StreamReader(stream))
            {
                return tr.ReadToEnd();
            }
        }

        /// <summary>
        /// Uses the same member paths as LoadComboBox but leaves the selection unset.
        /// </summary>
        public static void LoadListBox(System.Windows.Controls.ListBox listBox, System.Collections.Generic.List<ScreenOptions.ListBoxOption> list)
        {
            listBox.ItemsSource = list;
            listBox.DisplayMemberPath = "Display";
            listBox.SelectedValuePath = "SelectValue";
        }
    }


}
