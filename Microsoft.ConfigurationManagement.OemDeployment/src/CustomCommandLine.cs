using System.Globalization;
using System.Windows.Forms;
using System.Text;
using AdminUI.TaskSequenceEditor;
using Microsoft.ConfigurationManagement.OemDeployment.Properties;

namespace Microsoft.ConfigurationManagement.OemDeployment
{
	/// <summary>
	/// This class is the GUI selection properties for configuration instructions
	/// </summary>
	public class CustomCommandLine : DefaultCommandLine
	{
		/// <summary>
		/// Specialized constructor for use only by derived classes.
		/// </summary>
		public CustomCommandLine() : base()
		{
			//no-op
		} // Constructor

		/// <summary>
		/// Get the list of parameters that are going to be in the tool line
		/// </summary>
		/// <returns></returns>
		public override string GetDefaultCommandLine()
		{
			// Example: config file a.xml with the retain setting on gives '
			// /<ParameterConfigFile>:"a.xml" /<ParameterRetainNetworkFolder>', each part starting
			// with a space.
			StringBuilder cmdLine = new StringBuilder();

			//from the base properties
			cmdLine.AppendFormat(CultureInfo.InvariantCulture, " /{0}:\"{1}\"", Settings.ParameterConfigFile, this.ConfigFile);

			// Check the NETWORK setting
			if (Settings.GetRegisteredDownloadRetainFolder() > 0)
			{
				cmdLine.AppendFormat(CultureInfo.InvariantCulture, " /{0}", Settings.ParameterRetainNetworkFolder);
			}

			return cmdLine.ToString();
		} // GetDefaultCommandLine
	}   //Overall Class
}
