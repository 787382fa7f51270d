/*
 * Lists SCCM systems by asking the storage object from StorageFacade, fetched anew on each call,
 * and returns its sequence as is, without filtering or copying.
 */
using System.Collections.Generic;
using Torritix.SccmPlugin.AMTPlugin.Data.Storage;
using Torritix.SccmPlugin.AMTPlugin.Data.Tasks;

namespace Torritix.SccmPlugin.AMTPlugin.Business.Repository
{
    public static class SccmSystemFacade
    {
        public static IEnumerable<SccmSystem> GetSccmSystems()
        {
            IStorage storage = StorageFacade.GetStorage();
            return storage.GetSccmSystems();
        }
    }
}
