/*
 * Ends the whole process with exit code -1 when the data store failed to initialize, after a
 * blocking error box built from the application settings text; a successful initialization returns
 * without effect.
 */
using System;
using System.Windows;
using Torritix.AMTPlugin.Business.Properties;
using Torritix.AMTPlugin.Utils;
using Torritix.AMTPlugin.Utils.Logging;

namespace Torritix.AMTPlugin.Business.Repository
{
    public static class ForceExit
    {
        public static void ForceDBErrorExit(bool initialized)
        {

            Log.write(LogLevel.VERBOSE, "RPOSIT-FEE1: Entering , initialized:" + initialized.ToString());
            if (!initialized)
            {
                MessageBox.Show(Settings.Default.Err_DBNotFound, Settings.Default.Caption_DBNotFound, MessageBoxButton.OK, MessageBoxImage.Hand);
                Environment.Exit(-1);
            }
        }
    }
}
