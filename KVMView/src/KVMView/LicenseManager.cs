/*
 * Returns a fixed licence key string when a plugin subkey exists under HKEY_LOCAL_MACHINE, and
 * null otherwise. Each call is logged, and the opened key is closed before returning.
 */
using Microsoft.Win32;
using Torritix.AMTPlugin.Utils;
using Torritix.AMTPlugin.Utils.Logging;

namespace KVMView
{
	/// <summary>
	/// Get the license key based on the computer
	/// </summary>
	public class LicenseManager
	{
		/// <summary>
		/// Get the license key for the local machine
		/// </summary>
		/// <returns>A string representation of the license key, or null if the key cannot be found</returns>
		public static string GetLicenseKey()
		{
			Log.write(LogLevel.DETAILS, "KVMVUE-GLK1: Entering ");
			RegistryKey masterKey = Registry.LocalMachine;
			RegistryKey keyMigrate = masterKey.OpenSubKey(@"Software\Torritix\ClientIntegrationPack\AMTPlugin");
			if( keyMigrate != null )
			{
				keyMigrate.Close();
				return "XXXXX-XXXXX-XXXXX-XXXXX-XXXXX";
			}
			return null;
		}
	}
}
