/*
 * Loads KVM settings through SettingsFacade when created and writes the same Preferences object
 * back on Save, returning the facade's result.
 */
using Torritix.AMTPlugin.Business.Repository;
using Torritix.AMTPlugin.Data.Settings.KVM;

namespace Torritix.AMTPlugin.Presentation.ViewModels
{
   public class KVMSessionConfigurationModel : BaseViewModel
   {
      public KVMSessionConfigurationModel()
      {
        Preferences = SettingsFacade.LoadKVMSettings();
         
      }
      
      public bool Save()
      {
         return SettingsFacade.SaveKVMSettings(Preferences);
      }
      public KVMSettings Preferences { get; private set; }
   }
}
