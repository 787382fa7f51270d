/*
 * Establishes a KVM session for a client by fetching the current storage object from StorageFacade
 * and returning that storage's boolean result unchanged, after logging entry.
 */
using Torritix.AMTPlugin.Data.Storage;
using Torritix.AMTPlugin.Data.Tasks;
using System;
using Torritix.AMTPlugin.Utils;
using Torritix.AMTPlugin.Utils.Logging;

namespace Torritix.AMTPlugin.Business.Repository
{
    public static class KVMFacade
    {
        //To establish KVM session
        public static Boolean EstablishKVMSession(Client client)
        {
            Log.write(LogLevel.INFO, "RPOSIT-EKS1: Entering ");
            IStorage storage = StorageFacade.GetStorage();
            return storage.EstablishKVMSession(client);
        }
    }
}
