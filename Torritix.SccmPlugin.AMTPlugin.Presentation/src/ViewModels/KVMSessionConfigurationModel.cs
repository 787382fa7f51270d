/*
 * View model that loads KVM settings through SettingsFacade when it is created. Save writes the
 * same Preferences instance back.
 */
using Torritix.SccmPlugin.AMTPlugin.Data.Settings.KVM;
using Torritix.SccmPlugin.AMTPlugin.Data.Tasks;
using Torritix.SccmPlugin.AMTPlugin.Business.Repository;

namespace Torritix.SccmPlugin.AMTPlugin.Presentation.ViewModels
{
    public class KVMSessionConfigurationModel : BaseViewModel
    {
        public KVMSessionConfigurationModel()
        {
            Preferences = SettingsFacade.LoadKVMSettings();
        }

        public bool Save()
        {
            // Returns SettingsFacade's result as is; Preferences is not reloaded afterwards.
            return SettingsFacade.SaveKVMSettings(Preferences);
        }

        public KVMSettings Preferences { get; private set; }
    }
}
