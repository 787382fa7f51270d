using System.Security.Cryptography;
using Microsoft.Win32;
using Microsoft.ConfigurationManagement.DialogFramework;
using CustomReboot;
using AdminUI.TaskSequenceEditor;
using Microsoft.ConfigurationManagement.OemDeployment.Properties;

namespace Microsoft.ConfigurationManagement.OemDeployment
{
	/// <summary>
	/// This class merges configuration file values with a custom reboot task sequence template file and generates a new output task sequence upon sucessfully merging.
	/// </summary>
	public partial class MergeTemplate : RebootMergeDialog
	{
	}   //MergeTemplate Class
}
