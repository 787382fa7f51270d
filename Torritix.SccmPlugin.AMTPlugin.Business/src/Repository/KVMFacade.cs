/*
 * Starts a KVM session for one client by handing it to the storage object that StorageFacade
 * returns, and passes back that storage's bool result unchanged.
 */
using Torritix.SccmPlugin.AMTPlugin.Data.Storage;
using Torritix.SccmPlugin.AMTPlugin.Data.Tasks;

namespace Torritix.SccmPlugin.AMTPlugin.Business.Repository
{
    public static class KVMFacade
    {
        public static bool EstablishKVMSession(Client client)
        {
            IStorage storage = StorageFacade.GetStorage();
            return storage.EstablishKVMSession(client);
        }
    }
}
