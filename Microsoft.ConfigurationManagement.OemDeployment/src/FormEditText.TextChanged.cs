using System;
using System.Windows.Forms;
using Microsoft.ConfigurationManagement.OemDeployment.Properties;
using Microsoft.ConfigurationManagement.DialogFramework;
using AdminUI.TaskSequenceEditor;

namespace Microsoft.ConfigurationManagement.OemDeployment
{
	public partial class FormEditText 
	{
		/// <summary>
		/// Change in the content event handler
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void textBox_TextChanged(object sender, EventArgs e)
		{
			// Clearing and then appending keeps the same StringBuilder, so holders of the
			// reference always see the current text.
			fileContent.Length = 0;
			fileContent.Append(textBox.Text);	//export the modelled strings to the external handler
		}	//textBox_TextChanged
	}
}
