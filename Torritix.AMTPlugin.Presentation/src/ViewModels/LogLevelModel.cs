/*
 * Edits the log level and log file location. The options come from LogLevelOptions.xml, the
 * current values come from settings, and changes stay in memory until Save writes both back.
 */
using System.Collections.Generic;
using Torritix.AMTPlugin.Presentation.ScreenOptions;
using Torritix.AMTPlugin.Presentation.Common;
using Torritix.AMTPlugin.Utils;
using Torritix.AMTPlugin.Utils.SettingsIO;
using System.Xml.Linq;

namespace Torritix.AMTPlugin.Presentation.ViewModels
{
    public class LogLevelModel : BaseViewModel
    {
        private LogLevel _logLevel;
        private string _logLocation;

        public LogLevelModel()
        {
            XDocument doc = ContentHelper.ReadXmlConfig("LogLevelOptions.xml", ContentHelper.XmlFileLocation.Default);
            List<ListBoxOption> options = ContentHelper.OptionsFromXML(doc);
            // The option list is loaded once here, and its private setter keeps outside code from
            // replacing it.
            LogLevelOptions = options;

            LogLevel = SettingsHelper.GetLogLevel();
            LogLocation = SettingsHelper.GetLogLocation();
        }

        public void Save()
        {
            SettingsHelper.SetLogLevel(LogLevel);
            SettingsHelper.SetLogLocation(LogLocation);
        }

        public List<ListBoxOption> LogLevelOptions { get; private set; }

        public LogLevel LogLevel
        {
            get { return _logLevel; }
            // Raising PropertyChanged on each set keeps bound controls in step, and nothing is
            // persisted here.
            set { _logLevel = value; OnPropertyChanged("LogLevel"); }
        }

        public string LogLocation
        {
            get { return _logLocation; }
            set { _logLocation = value; OnPropertyChanged("LogLocation"); }
        }
    }
}
