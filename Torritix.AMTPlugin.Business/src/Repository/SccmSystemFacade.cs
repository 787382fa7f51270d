/*
 * Passes SCCM system requests straight through to the storage object returned by StorageFacade,
 * logging an entry line on each call. GetSccmSystems returns the systems storage reports, and
 * SetSbsSystems hands a list of discovered systems to storage and returns whatever SccmSystem
 * collection storage gives back.
 */
using System.Collections.Generic;
using Torritix.AMTPlugin.Data.Tasks;
using Torritix.AMTPlugin.Data.Storage;
using Torritix.AMTPlugin.Business.Utilities;
using Torritix.AMTPlugin.Utils;
using Torritix.AMTPlugin.Utils.Logging;

namespace Torritix.AMTPlugin.Business.Repository
{
    public static class SccmSystemFacade
    {
        /// <summary>
        /// Gets collection of Sccm Systems 
        /// </summary>
        /// <returns></returns>
        public static IEnumerable<SccmSystem> GetSccmSystems()
        {
            Log.write(LogLevel.INFO, "RPOSIT-GSS1: Entering ");
            IStorage storage = StorageFacade.GetStorage();
            return storage.GetSccmSystems();
        }

        public static IEnumerable<SccmSystem> SetSbsSystems(List<DiscoveredSystem> DiscoveredClients)
        {
            Log.write(LogLevel.INFO, "RPOSIT-SSS1: Entering ");
            IStorage storage = StorageFacade.GetStorage();
            return storage.SetSbsSystems(DiscoveredClients);
        }

    }
}
