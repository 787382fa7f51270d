/*
 * Loads option lists and report templates either from files in the current directory or from
 * resources embedded in this assembly, and binds the options to WPF combo and list boxes as
 * ListBoxOption items. ReadXmlConfig picks the source from the requested location, falling back to
 * a setting read once at type load, and maps a ProjectResourcePath to a resource name prefix.
 * Embedded XML goes through GetResourceXmlFile, which caches parsed documents in a shared
 * dictionary. Report text makes the same discrete-or-embedded choice but is read afresh on each
 * call.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Controls;
using System.Windows.Media;
using System.Xml.Linq;
using Torritix.AMTPlugin.Presentation.Properties;
using Torritix.AMTPlugin.Presentation.ScreenOptions;
using Torritix.AMTPlugin.Utils.Logging;
using Torritix.AMTPlugin.Utils.SettingsIO;

namespace Torritix.AMTPlugin.Presentation.Common
{
    /// <summary>
    /// Loads the contents for an object based on an XML file.
    /// </summary>
    #region Contents Helper

    public static class ContentHelper
    {
        /// <summary>
        /// Manifest resource name prefixes; the file name is appended directly, so each prefix ends
        /// with a dot.
        /// </summary>
        private const string ScreenOptionsPath = "Torritix.AMTPlugin.Presentation.ScreenOptions.XML.";
        private const string ConfigurationPath = "Torritix.AMTPlugin.Presentation.Configuration.";
        private const string ReportPath = "Torritix.AMTPlugin.Presentation.Reports.Templates.";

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
            // Uses the setting from Settings to use discrete or not
            Default,
        }

        #region Combo Cbx

        /// <summary>
        /// Same as the three-argument overload with no placeholder entry, so the first XML option
        /// is selected.
        /// </summary>
        public static void LoadComboBox(ComboBox comboBox, string relPath)
        {
            LoadComboBox(comboBox, relPath, string.Empty);
        }

        /// <summary>
        /// Loads ComboBox XML
        /// </summary>
        /// <param name="comboBox">Combobox for the options</param>
        /// <param name="relPath">location of the xml for the options</param>
        /// <param name="selText">Display text for no selection, if empty not added</param>
        public static void LoadComboBox(ComboBox comboBox, string relPath, string selText)
        {
            var xmlDoc = ReadXmlConfig(relPath, XmlFileLocation.Default);
            // Attributes are taken by position, not by name: the first is shown and the last is
            // the selected value, so an element with one attribute uses it for both.
            var values = xmlDoc.Descendants("Option").Select(
                p => new ListBoxOption { Display = p.FirstAttribute.Value, SelectValue = p.LastAttribute.Value }).ToList();
            if(!string.IsNullOrEmpty(selText))
            {
                var brush = Brushes.Silver;
               // The placeholder has no SelectValue, so choosing it leaves SelectedValue null; it
               // goes in at index 0 so that the SelectedIndex below picks it.
               values.Insert(0, new ListBoxOption { Display = selText, Foreground = brush });
            }
            comboBox.ItemsSource = values;
            comboBox.DisplayMemberPath = "Display";
            comboBox.SelectedValuePath = "SelectValue";
            comboBox.SelectedIndex = 0;
        }

        public static List<ListBoxOption> OptionsFromXML(XDocument xmlDoc)
        {
            return xmlDoc.Descendants("Option").Select(
                p => new ListBoxOption { Display = p.FirstAttribute.Value, SelectValue = p.LastAttribute.Value }).ToList();
        }

        /// <summary>
        /// Unlike the loaders above, attributes are read by the names selValue and display; a
        /// non-numeric selValue makes Convert.ToInt32 throw, and a repeated value makes
        /// Dictionary.Add throw.
        /// </summary>
        public static Dictionary<int, string> XMLConfigFileToDictionary(XDocument xmlConfig)
        {
            var resultCodeDictionary = new Dictionary<int, string>();
            xmlConfig.Descendants("Option").ToList().ForEach(
                option => resultCodeDictionary.Add(Convert.ToInt32(option.Attribute("selValue").Value), option.Attribute("display").Value));
            return resultCodeDictionary;
        }

        #endregion

        #region Embedded XML

        private static string GetProjectResourcePath(ProjectResourcePath path)
        {
            switch (path)
            {
                case ProjectResourcePath.ScreenOptions:
                    return ScreenOptionsPath;
                case ProjectResourcePath.Configuration:
                    return ConfigurationPath;
                case ProjectResourcePath.Reports:
                    return ReportPath;
            }
            // Reached only for a value outside the three named members; the empty prefix then
            // makes the resource name the bare file name.
            Log.write(Utils.LogLevel.WARNING, "GUI-GRP1: No ProjectResourcePath found" + path);
            return string.Empty;
        }

        public static XDocument ReadXmlConfig(string relPath, XmlFileLocation xmlFileLocation)
        {
            return ReadXmlConfig(relPath, xmlFileLocation, ProjectResourcePath.ScreenOptions);
        }

        public static XDocument ReadXmlConfig(string relPath, XmlFileLocation xmlFileLocation, ProjectResourcePath projectResourcePath)
        {
            // Default defers to the setting captured in defaultXmlLocation; Discrete or Embedded
            // passed explicitly overrides it.
            var location = xmlFileLocation == XmlFileLocation.Default ? defaultXmlLocation : xmlFileLocation;
            if (location == XmlFileLocation.Discrete)
            {
                // Discrete files are resolved against the process's current directory and loaded
                // on every call, bypassing the cache.
                var path = Path.Combine(Environment.CurrentDirectory, relPath);
                return XDocument.Load(path);
            }
            return GetResourceXmlFile(GetProjectResourcePath(projectResourcePath), relPath);
        }

        public static XDocument GetResourceXmlFile(string nameSpace, string filename)
        {
            // The cache is keyed by file name alone, so once a name is loaded, later calls get
            // that document whatever namespace they pass. The same XDocument instance is returned
            // each time, so changes to it are seen by every caller.
            if (_xmlCache.ContainsKey(filename)) return _xmlCache[filename];

            XDocument xdoc = null;
            var assembly = Assembly.GetExecutingAssembly();
            // GetManifestResourceStream returns null for an unknown name, and the StreamReader
            // constructor then throws ArgumentNullException.
            using (var stream = assembly.GetManifestResourceStream(nameSpace + filename))
            {
                using (var reader = new StreamReader(stream))
                {
                    xdoc = XDocument.Load(reader);
                }
            }
            _xmlCache.Add(filename, xdoc);
            return xdoc;
        }

        // For sending reports
        public static string ReadStringFromEmbeddedResourceOrFlatFile(string relPath)
        {
            if (defaultXmlLocation == XmlFileLocation.Discrete)
            {
                Path.Combine(Environment.CurrentDirectory, relPath);

                var dir = new DirectoryInfo(Environment.CurrentDirectory);
                // relPath is used as a search pattern in the current directory, and the first
                // match is read; with no match, files[0] throws IndexOutOfRangeException.
                var files = dir.GetFiles(relPath);

                using (var sr = new StreamReader(new FileStream(files[0].FullName, FileMode.Open, FileAccess.Read)))
                {
                    return sr.ReadToEnd();
                }
            }
            // Directory parts of relPath are dropped because embedded report templates are looked
            // up by file name under the Reports prefix.
            var filename = Path.GetFileName(relPath);
            return GetResourceStringFile(GetProjectResourcePath(ProjectResourcePath.Reports), filename);
        }

        public static string GetResourceStringFile(string nameSpace, string filename)
        {
            var assembly = Assembly.GetExecutingAssembly();
            using (var stream = assembly.GetManifestResourceStream(nameSpace + filename))
            {
                using (var reader = new StreamReader(stream))
                {
                    return reader.ReadToEnd();
                }
            }
        }

        #endregion

        #region List Box

        public static void LoadListBox(ListBox listBox, List<ListBoxOption> list)
        {
            listBox.ItemsSource = list;
            listBox.DisplayMemberPath = "Display";
            listBox.SelectedValuePath = "SelectValue";
        }

        #endregion

        private static readonly Dictionary<string, XDocument> _xmlCache = new Dictionary<string, XDocument>();
        /// <summary>
        /// Evaluated once when the class is first used, so a later change to Cfg_UseDiscreteXML has
        /// no effect within this process.
        /// </summary>
        private static XmlFileLocation defaultXmlLocation = Settings.Default.Cfg_UseDiscreteXML ? XmlFileLocation.Discrete : XmlFileLocation.Embedded;
    }

    #endregion

}
