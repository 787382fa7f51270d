using System;
using Torritix.SccmPlugin.AMTPlugin.Data.Storage;

namespace Torritix.SccmPlugin.AMTPlugin.Business.Repository
{
    /// <summary>
    /// Database interactions and certificate processing
    /// </summary>
    public class StorageFacade
    {
        /// <summary>
        /// Gets the storage (Logs initialization)
        /// </summary>
        /// <returns>IStorage object</returns>
        public static IStorage GetStorage()
        {
            return GetStorage(true);
        }

        /// <summary>
        /// Gets the storage
        /// </summary>
        /// <param name="log">flag indicating if initialization should be logged</param>
        /// <returns>IStorage object</returns>
        public static IStorage GetStorage(Boolean log)
        {
            var store = new Data.Storage.Storage(log);
            ForceExit.ForceDBErrorExit(store.InitSuccessful);
            return store;
        }
    }
}
