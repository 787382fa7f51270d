/*
 * A view model for logging settings loads the level choices from LogLevelOptions.xml and the
 * current level and location from SettingsHelper. Bound controls edit those values, and each
 * setter raises a property change. Nothing is written back until Save is called, which stores both
 * values through SettingsHelper.
 */
using System.Collections.Generic;

using System.Xml.Linq;
using Torritix.SccmPlugin.AMTPlugin.Presentation.ScreenOptions;
using Torritix.SccmPlugin.AMTPlugin.Presentation.Common;
using Torritix.SccmPlugin.AMTPlugin.Utils.SettingsIO;


namespace Torritix.SccmPlugin.AMTPlugin.Presentation.ViewModels
{
    public class LogLevelModel : BaseViewModel
    {
        private Torritix.SccmPlugin.AMTPlugin.Utils.LogLevel _logLevel;
        private string _logLocation;

        public LogLevelModel()
        {
            System.Xml.Linq.XDocument doc = ContentHelper.ReadXmlConfig("LogLevelOptions.xml", ContentHelper.XmlFileLocation.Default);
            // The parsed XML becomes the list of choices shown for the log level.
            var optionsList = ContentHelper.OptionsFromXML(doc);
            this.LogLevelOptions = optionsList;

            // Assigned through the properties, so change notifications also fire during
            // construction.
            this.LogLevel = SettingsHelper.GetLogLevel();
            this.LogLocation = SettingsHelper.GetLogLocation();
        }

        /// <summary>
        /// Writes the level first and then the location; it does not check whether either value
        /// changed.
        /// </summary>
        public void Save()
        {
            SettingsHelper.SetLogLevel(this.LogLevel);
            SettingsHelper.SetLogLocation(this.LogLocation);
        }

        #region Properties

        /// <summary>
        /// The private setter means the option list is fixed after construction.
        /// </summary>
        public List<ListBoxOption> LogLevelOptions { get; private set; }

        public Torritix.SccmPlugin.AMTPlugin.Utils.LogLevel LogLevel
        {
            get
            {
                return _logLevel;
            }
            set
            {
                _logLevel = value;
                OnPropertyChanged("LogLevel");
            }
        }

        public string LogLocation
        {
            get
            {
                return _logLocation;
            }
            set
            {

                _logLocation = value;
                OnPropertyChanged("LogLocation");
            }
        }

        #endregion
    }
}
