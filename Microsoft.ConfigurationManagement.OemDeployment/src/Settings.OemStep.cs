using System.IO;
using Microsoft.Win32;
using Microsoft.ConfigurationManagement.OemDeployment.Properties;

namespace Microsoft.ConfigurationManagement.OemDeployment
{
	/// <summary>
	/// The names, switches and registry values of the older editor's OEM step
	/// </summary>
	public partial class Settings
	{
		/// <summary>
		/// Serializes the reads of the vendor's registry key
		/// </summary>
		public static readonly object RegLock = new object();

		public static string OEMShortName
		{
			get
			{
				return Resources.OEMShortName;
			}
		} // OEMShortName

		/// <summary>
		/// The vendor whose tools sit directly under the product installation directory
		/// </summary>
		public static string RegVendorKeyDefault
		{
			get
			{
				return "Default";
			}
		} // RegVendorKeyDefault

		/// <summary>
		/// The tool's switch that names its configuration file
		/// </summary>
		public static string ParameterConfigFile
		{
			get
			{
				return "ConfigFile";
			}
		} // ParameterConfigFile

		/// <summary>
		/// The tool's switch that keeps the network folder it downloaded to
		/// </summary>
		public static string ParameterRetainNetworkFolder
		{
			get
			{
				return "RetainNetworkFolder";
			}
		} // ParameterRetainNetworkFolder

		/// <summary>
		/// The base name of the default (sample) configuration file, which is never overwritten
		/// </summary>
		public static string ConfigFileBaseName
		{
			get
			{
				return OEMShortName + "Config";
			}
		} // ConfigFileBaseName

		public static string ConfigFileDefaultNameXML
		{
			get
			{
				return ConfigFileBaseName + ".xml";
			}
		} // ConfigFileDefaultNameXML

		/// <summary>
		/// The element (and name) of the OEM options in the task sequence
		/// </summary>
		public static string DefaultPackageName
		{
			get
			{
				return "DefaultPackage";
			}
		} // DefaultPackageName

		/// <summary>
		/// The DWORD DownloadRetainFolder under the vendor key (0 when it is not set): above 0 the
		/// tool keeps its network folder
		/// </summary>
		public static int GetRegisteredDownloadRetainFolder()
		{
			lock (RegLock)
			{
				RegistryKey key = Registry.LocalMachine.OpenSubKey(Path.Combine(RegBaseKey, RegVendorKey), false);
				if (key != null)
				{
					object value = key.GetValue("DownloadRetainFolder");
					key.Close();
					if (value is int)
						return (int)value;
				}
			}
			return 0;
		} // GetRegisteredDownloadRetainFolder
	}   //Settings Class
}
