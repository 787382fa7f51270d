using System.IO;
using System.Xml;
using AdminUI.TaskSequenceEditor;

namespace Microsoft.ConfigurationManagement.OemDeployment
{
	/// <summary>
	/// The OEM package of the task sequence open in the older editor: a package is a folder (under
	/// the vendor's tools folder when not rooted) and holds the step's configuration file
	/// </summary>
	public partial class OemTaskSequenceInformation : TaskSequenceInformation
	{
		private string _selectedPackageName;
		private bool _packageSelectionValid = false;
		private string _configurationPath;

		/// <summary>
		/// The OEM options sit in the task sequence document itself
		/// </summary>
		public OemTaskSequenceInformation(XmlDocument taskSequenceDocument)
			: base(taskSequenceDocument)
		{
			oemConfigRoot = taskSequenceDocument.DocumentElement;
		}

		/// <summary>
		/// The vendor's tools folder, or null when the installation path is not registered
		/// </summary>
		public static string WizardPath
		{
			get
			{
				return SearchTarget.GetVendorManagerPath(Settings.OEMShortName);
			}
		}

		public string SelectedPackageName
		{
			get { return _selectedPackageName; }
		}

		/// <summary>
		/// True when the selected package's folder exists
		/// </summary>
		public bool IsPackageSelectionValid
		{
			get { return _packageSelectionValid; }
		}

		/// <summary>
		/// The configuration file: in the package's folder when the package is valid, else as given
		/// </summary>
		public string ConfigurationPath
		{
			get { return _configurationPath; }
			set { _configurationPath = value; }
		}

		/// <summary>
		/// Selects the package (its folder) and the configuration file in it; the package's name
		/// is the value itself when no name is given
		/// </summary>
		public void UpdatePackageSelection(string package, string packageName, string configFile)
		{
			string packageFolder = package;
			if (!string.IsNullOrEmpty(packageFolder) && !Path.IsPathRooted(packageFolder) && (WizardPath != null))
				packageFolder = Path.Combine(WizardPath, packageFolder);

			_packageSelectionValid = !string.IsNullOrEmpty(packageFolder) && Directory.Exists(packageFolder);
			_selectedPackageName = string.IsNullOrEmpty(packageName) ? package : packageName;
			if (_packageSelectionValid && !string.IsNullOrEmpty(configFile))
				_configurationPath = Path.Combine(packageFolder, configFile);
			else
				_configurationPath = configFile;
		}
	}   //OemTaskSequenceInformation Class
}
