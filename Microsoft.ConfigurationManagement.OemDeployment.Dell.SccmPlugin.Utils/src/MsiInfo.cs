using System;

namespace Microsoft.ConfigurationManagement.OemDeployment.Dell.SccmPlugin.Utils
{
    public partial class MsiInfo
    {
        /// <summary>
        /// Reads one value of the package's Property table (for example ProductVersion), or null when
        /// the table has no such property. The whole table is read and compared here, since the
        /// installer interface offers no record to bind a query parameter to.
        /// </summary>
        private static String GetFromMsi(WindowsInstaller.Database msiDatabase, String property)
        {
            WindowsInstaller.View view = msiDatabase.OpenView("SELECT `Property`, `Value` FROM `Property`");
            view.Execute(null);
            for (WindowsInstaller.Record record = view.Fetch(); record != null; record = view.Fetch())
            {
                if (String.Equals(record[1], property, StringComparison.Ordinal))
                {
                    return record[2];
                }
            }
            return null;
        }
    }
}
