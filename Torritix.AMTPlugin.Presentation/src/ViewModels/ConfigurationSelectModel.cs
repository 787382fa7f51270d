/*
 * Decides whether the plugin's selection mode is Basic by loading the program settings and
 * comparing the PluginSelectionMode value to the Basic enum name, ignoring case. A failed settings
 * load or any other value gives false, and exceptions from the settings layer are thrown again to
 * the caller.
 */
using Torritix.AMTPlugin.Utils;
using Torritix.AMTPlugin.Utils.SettingsIO;

namespace Torritix.AMTPlugin.Presentation.ViewModels
{
    public class ConfigurationSelectModel : BaseViewModel
    {
        public ConfigurationSelectModel()
        {

        }

        /// <summary>
        /// For example, a stored "basic" or "BASIC" returns true, while "Advanced" returns false.
        /// </summary>
        public bool isSelectionModeBasic()
        {
           
            try
            {                
                // The settings must load successfully before the value is read; if loading fails,
                // the method returns false without reading it.
                if (SettingsIO.loadProgramSettings())
                {
                    // A missing setting makes the cast result null, so the comparison yields false.
                    if (((string)SettingsIO.readProgramSetting("PluginSelectionMode"))?.ToUpper() == (PluginModeSelectionType.Basic.ToString().ToUpper()))
                    {
                        return true;
                    }
                    else
                        return false;
                }
                else
                    return false;
            }

            catch (System.Exception ex) 
            {
                // Any exception from loading or reading the settings reaches the caller instead of
                // being turned into false.
                throw (ex);
            }
        }
    }
}
