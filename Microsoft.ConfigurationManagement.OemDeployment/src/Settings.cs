using System;
using System.IO;
using System.Windows.Forms;
using System.Security.Cryptography;
using System.Security.Principal;
using System.Globalization;
using Microsoft.Win32;
using Microsoft.ConfigurationManagement.OemDeployment.Properties;
using AdminUI.TaskSequenceEditor;
using Microsoft.ConfigurationManagement.DialogFramework;

namespace Microsoft.ConfigurationManagement.OemDeployment
{
	/// <summary>
	/// Manages the OEM information and the interactions with tasks and the interactions with the tasksequence
	/// </summary>
	public partial class Settings
	{
		public static string ActionToolName
		{
			get
			{
				//return the friendly generic name
				return "RunOemConfigAction";
			}
		} // ActionToolName

		public static string OEMTaskSequenceElementName
		{
			get
			{
				//return the friendly generic name
				return "ServerDeploymentConfiguration";
			}
		} // OEMTaskSequenceElementName

		/// <summary>
		/// RegVendorKey returns the destination directory for the binary components of the SDK
		/// This is largely deprecated, but provided for backwards compatibility.
		/// </summary>
		public static string RegVendorKey
		{
			get
			{
				// The short name is upper-cased with the current culture, so the key path can
				// differ between cultures.
				return Resources.Registry_BaseVendorKey + "\\" + OEMShortName.ToUpper(CultureInfo.CurrentCulture);
			}
		} // RegVendorKey

		/// <summary>
		/// The location of a particular target SCCM installation path (x86)
		///				HKLM\SOFTWARE\Microsoft\SMS\Setup -- Installation Directory
		/// </summary>
		public static string RegBaseKey
		{
			get
			{
				return Resources.Registry_BaseSCCMKey;
			}
		} // RegBaseKey

		/// <summary>
		/// The location of a particular target SCCM installation path (x64)
		///				HKLM\SOFTWARE\Wow6432Node\Microsoft\SMS\Setup -- Installation Directory
		/// </summary>
		public static string RegBaseKey64
		{
			get
			{
				return Resources.Registry_BaseSCCMKey64bit;
			}
		} // RegBaseKey64

		public static bool RebootInProcess;
	}   //Settings Class
}
