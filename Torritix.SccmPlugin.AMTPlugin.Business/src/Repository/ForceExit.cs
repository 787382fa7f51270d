using System;

namespace Torritix.SccmPlugin.AMTPlugin.Business.Repository
{
    /// <summary>
    /// Allows the exit of the Provisioning console if there is no database present
    /// </summary>
    public static class ForceExit
    {
        /// <summary>
        /// Exits the console with a message box popup that explains why.
        /// </summary>
        /// <param name="initialized">Database intialization</param>
        public static void ForceDBErrorExit(Boolean initialized)
        {
            if (!initialized)
            {
                System.Windows.MessageBox.Show(Properties.Settings.Default.Err_DBNotFound, Properties.Settings.Default.Caption_DBNotFound,
                                               System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Hand);
                Environment.Exit(-1);
            }
        }
    }
}
