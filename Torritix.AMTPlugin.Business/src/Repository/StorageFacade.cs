/*
 * Creates a new storage object on every call and checks that it initialized; if it didn't,
 * ForceExit ends the process, so a caller never receives a failed store. The parameterless
 * overload passes true for logging.
 */
using Torritix.AMTPlugin.Data.Storage;
using Torritix.AMTPlugin.Utils;
using Torritix.AMTPlugin.Utils.Logging;
using Settings = Torritix.AMTPlugin.Business.Properties.Settings;

namespace Torritix.AMTPlugin.Business.Repository
{
    public class StorageFacade
    {
        public static IStorage GetStorage()
        {
            Log.write(LogLevel.VERBOSE, "RPOSIT-GS1: Entering");
            return GetStorage(true);
        }

        public static IStorage GetStorage(bool log)
        {
            Log.write(LogLevel.VERBOSE, "RPOSIT-GS2: Entering ");
            IStorage storage = new Storage(log);
            ForceExit.ForceDBErrorExit(storage.InitSuccessful);
            return storage;
        }

    }
}
