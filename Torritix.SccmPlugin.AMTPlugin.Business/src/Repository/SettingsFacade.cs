using Torritix.SccmPlugin.AMTPlugin.Data.Settings.KVM;
using Torritix.SccmPlugin.AMTPlugin.Data.Storage;
using Torritix.SccmPlugin.AMTPlugin.Data.Tasks;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace Torritix.SccmPlugin.AMTPlugin.Business.Repository
{
    /// <summary>
    /// Settings-related storage facade
    /// </summary>
    public static class SettingsFacade
    {
        /// <summary>
        /// Sets credentials to be stored in the database
        /// </summary>
        /// <param name="winDomain">Windows domain</param>
        /// <param name="winUsername">Windows username</param>
        /// <param name="winPassword">Windows password</param>
        /// <param name="meDomain">Management Engine domain</param>
        /// <param name="meUsername">Management Engine username</param>
        /// <param name="mePassword">Management Engine password</param>
        /// <returns>Outcome of the operation</returns>
        public static bool SetCredentials(String winDomain, String winUsername, String winPassword,
                                          String meDomain, String meUsername, String mePassword)
        {
            IStorage store = StorageFacade.GetStorage();
            var winFullUsername = winDomain.Length == 0 ? winUsername : String.Format(@"{0}\{1}", winDomain, winUsername);
            var meFullUsername = meDomain.Length == 0 ? meUsername : String.Format(@"{0}\{1}", meDomain, meUsername);

            return store.SetCredentials(meFullUsername, mePassword, winFullUsername, winPassword);
        }

        /// <summary>
        /// Loads KVM access settings from the database
        /// </summary>
        /// <returns>KVM access settings</returns>
        public static KVMSettings LoadKVMSettings()
        {
            IStorage store = StorageFacade.GetStorage();
            return store.GetKVMSettings();
        }

        /// <summary>
        /// Saves KVM access settings into the database
        /// </summary>
        /// <param name="kvmSettings">KVM access settings</param>
        /// <returns>Outcome of the operation</returns>
        public static bool SaveKVMSettings(KVMSettings kvmSettings)
        {
            IStorage store = StorageFacade.GetStorage();
            return store.SetKVMSettings(kvmSettings);
        }

        /// <summary>
        /// Creates a security certificate package
        /// </summary>
        /// <param name="currentPassword">Current provisioning certificate password</param>
        /// <param name="newPassword">New provisioning certificate password</param>
        /// <param name="usbDrive">Target USB drive to create the package on</param>
        /// <param name="setupVersion">Setup version</param>
        /// <param name="requireKvmUserConsent">Require KVM user consent</param>
        /// <param name="formatUSBDrive">Format USB drive</param>
        /// <param name="oobProvisioning">Out of box provisioning</param>
        /// <param name="consumable">Consumble or not</param>
        /// <param name="certificates">Collection of Certificates</param>
        /// <param name="systems">Number of systems package is applicable to</param>
        /// <param name="fileSystem">Filesystem to use if the USB drive needs to be formatted</param>
        /// <returns>Outcome of the operation</returns>
        public static bool CreateCertificate(String currentPassword, String newPassword,
                                             String usbDrive, String setupVersion, bool requireKvmUserConsent, bool formatUSBDrive, bool oobProvisioning,
                                             bool consumable, int systems,
                                             FileSystem fileSystem,
                                             ICollection<Certificate> certificates)
        {
            IStorage store = StorageFacade.GetStorage();
            return store.ExportCertificateHash(currentPassword, newPassword, usbDrive, setupVersion,
                                               formatUSBDrive, fileSystem,oobProvisioning, consumable ? systems : 0, requireKvmUserConsent, certificates);
        }
    }
}
