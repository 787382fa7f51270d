using System.Windows.Forms;
using Microsoft.ConfigurationManagement.OemDeployment.Properties;
using AdminUI.TaskSequenceEditor;

namespace Microsoft.ConfigurationManagement.OemDeployment
{
	/// <summary>
	/// This class is the handler for OEM configuration instruction GUI
	/// </summary>
	public partial class DefaultCommandLine : RunCmdLineOptionsBase
	{
	}	//DefaultCommandLine Class
}
