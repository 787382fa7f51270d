/*
 * Each entry point opens a fresh store through StorageFacade.GetStorage, which ends the process if
 * the store can't initialize, and passes its arguments through. Credentials get their domain
 * folded into the user name, and the Kerberos flag is set from the ME account before they are
 * stored.
 */
using System.Collections.Generic;
using Torritix.AMTPlugin.Data.Settings;
using Torritix.AMTPlugin.Data.Settings.KVM;
using Torritix.AMTPlugin.Data.Storage;
using Torritix.AMTPlugin.Data.Tasks;
using Torritix.AMTPlugin.Utils;
using Torritix.AMTPlugin.Utils.Logging;
using Torritix.AMTPlugin.Utils.SettingsIO;

namespace Torritix.AMTPlugin.Business.Repository
{
    public static class SettingsFacade
    {
        public static bool SetCredentials(string winDomain, string winUsername, string winPassword, string meDomain, string meUsername, string mePassword)
        {
            Log.write(LogLevel.VERBOSE, "RPOSIT-SCS1: Entering ");
            IStorage store = StorageFacade.GetStorage();

            // Include full username/domain name in store
            string cleanWinUsername = (winDomain.Trim().Length == 0) ?
                winUsername : string.Format("{0}\\{1}", winDomain, winUsername);

            // Windows Vista/Win7 support:  set user@domain flag and always send domain\user, kerberos is set based on this
            string cleanMeUsername = (meDomain.Trim().Length == 0) ? 
                meUsername : string.Format("{0}\\{1}", meDomain, meUsername);

            if (!string.IsNullOrEmpty(meDomain.Trim()) || meUsername.Contains( "\\" ) )
            {
                SettingsHelper.SetKerberos( true );
            }
            else
            {
                SettingsHelper.SetKerberos( false );
            }

            // The store takes the ME credentials before the Windows ones; its boolean result is
            // returned unchanged.
            return store.SetCredentials(cleanMeUsername, mePassword, cleanWinUsername, winPassword);
        }

        public static KVMSettings LoadKVMSettings()
        {
            Log.write(LogLevel.VERBOSE, "RPOSIT-LKS1: Entering ");
            IStorage store = StorageFacade.GetStorage();
            return store.GetKVMSettings();
        }

        public static bool SaveKVMSettings(KVMSettings kvmSettings)
        {
            Log.write(LogLevel.VERBOSE, "RPOSIT-SKS1: Entering ");
            IStorage store = StorageFacade.GetStorage();
            return store.SetKVMSettings(kvmSettings);
        }
        
        public static bool CreateCertificate(
            string currentPassword,
            string newPassword,
            string usbDrive,
            string setupVersion,
            bool requireKvmUserConsent,
            bool formatUSBDrive,
            bool oobProvisioning,
            bool consumable,
            int systems,
            FileSystem fileSystem,
            ICollection<Certificate> certificates)
        {
            Log.write(LogLevel.VERBOSE, "RPOSIT-CCT1: Entering ");
            IStorage store = StorageFacade.GetStorage();
            // The system count is passed only when consumable is set; otherwise 0 is sent, e.g.
            // consumable false with systems 50 passes 0.
            bool ret = store.ExportCertificateHash(currentPassword, newPassword, usbDrive, setupVersion, formatUSBDrive,
                                                   fileSystem, oobProvisioning, consumable ? systems : 0, requireKvmUserConsent, certificates);
            return ret;
          }
  }
}
