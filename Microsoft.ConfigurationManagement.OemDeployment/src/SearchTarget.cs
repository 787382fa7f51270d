using System.IO;
using Microsoft.Win32;

namespace Microsoft.ConfigurationManagement.OemDeployment
{
	public class SearchTarget
	{
		/// <summary>
		///  Determines the OEM installation path from the registry
		/// </summary>
		/// <returns>The installation path, or null if it is not set</returns>
		public static string GetInstallationPath()
		{
			const string installDirName = "InstallationDirectory";
			string pathValue = null;

			// The shared lock keeps registry access in step with other users of Settings.RegLock.
			lock (Settings.RegLock)
			{
				RegistryKey key = Registry.LocalMachine.OpenSubKey(
					Path.Combine(Settings.RegBaseKey, Settings.RegVendorKey),
					false);

				if (key != null)
				{
					object rawValue;
					rawValue = key.GetValue(installDirName);
					if (rawValue != null)
					{
						//make sure the path exists up to the node and return that private path
						pathValue = (string)rawValue;
						// An empty registry value is treated the same as a missing one.
						if (pathValue.Length < 1) pathValue = null;
					}
					key.Close();
				}
			}

			return pathValue;
		}

		/// <summary>
		///  Determines the tools path for the specified vendor
		/// </summary>
		/// <returns>The full path up to the placement folder, or null if the installation path is not set</returns>
		public static string GetVendorManagerPath(string vendorName)
		{
			//returns the base OEM installation directory
			string pathValue = SearchTarget.GetInstallationPath();

			if (null == pathValue) return null;

			// Case-insensitive; the default vendor uses the installation directory itself, any
			// other vendor a subfolder named after it.
			if (string.Compare(vendorName, Settings.RegVendorKeyDefault, true) != 0)
			{
				//to handle the default Settings.RegVendorKeyDefault tools base path directly under {product installation directory}
				pathValue = Path.Combine(pathValue, vendorName);
			}

			return pathValue;
		}
	}
}
