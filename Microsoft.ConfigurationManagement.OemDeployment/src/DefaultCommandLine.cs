using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using Microsoft.ConfigurationManagement.OemDeployment.Properties;
using AdminUI.TaskSequenceEditor;
using Microsoft.ConfigurationManagement.DialogFramework;

namespace Microsoft.ConfigurationManagement.OemDeployment
{
	/// <summary>
	/// This class is the handler for OEM XML configuration file selection
	/// </summary>
	public partial class DefaultCommandLine : RunCmdLineOptionsBase
	{
		public DefaultCommandLine() : base()
		{
			//no-op
		} // constructor

		/// <summary>Required designer variable.</summary>
		private IContainer components = null;

		/// <summary>
		/// The cast throws if the editor attached is not a CustomCommandLine.
		/// </summary>
		public CustomCommandLine CustomEditor
		{
			get { return (CustomCommandLine)AbstractEditor; }
		}

		/// <summary>
		/// Change the options that will used to generate the tool options of this step.
		/// </summary>
		/// <returns></returns>
		public override string GetCommandLine()
		{
			// Get the list of parameters that are going to be in the tool line
			string commandLine = CustomEditor.GetDefaultCommandLine() + CustomEditor.PackageCommandLine;

			//Check whether there is a variable name defined that we can use for storing the return status of the task.
			string varName = GetCurrentVariable();
			// The variable is wrapped in % so the task sequence substitutes its value when the
			// step runs; a null name leaves this switch out.
			if (varName != null) commandLine += " /SMSTSLastActionReturnCode=\"%" + varName + "%\"";

			//Remaining Readonly startup properties
			commandLine += " " + CustomEditor.CommandLineParameters;

			return commandLine;
		} // GetCommandLine
	}
}
