using System;
using System.IO;
using System.Windows.Forms;
using Microsoft.ConfigurationManagement.OemDeployment.Properties;
using Microsoft.ConfigurationManagement.DialogFramework;
using AdminUI.TaskSequenceEditor;

namespace Microsoft.ConfigurationManagement.OemDeployment
{
	public partial class FormEditText 
	{
		/// <summary>
		/// Event responds to the selection of Add a new text file
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void addNewText_Click(object sender, EventArgs e)
		{
			//Redirect to base function
			buttonNewText_Click(sender, e);
		}	//addNewText_Click

		/// <summary>
		/// Button event click action for buttonSaveFileAs
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void saveFileAs_Click(object sender, EventArgs e)
		{
			SaveFileDialog saveFileDialog1 = new SaveFileDialog();
			saveFileDialog1.CheckPathExists = true;
			saveFileDialog1.InitialDirectory = OemTaskSequenceInformation.WizardPath;
			saveFileDialog1.Filter = Resources.SaveFile_INI_TXT__CFG_XML;
			saveFileDialog1.FileName = Settings.ConfigFileDefaultNameXML;
			saveFileDialog1.OverwritePrompt = true;
			saveFileDialog1.RestoreDirectory = true;
			if (saveFileDialog1.ShowDialog(this) == DialogResult.OK)
			{
				if (!string.IsNullOrEmpty(saveFileDialog1.FileName))
				{
					groupBox.Text = Path.GetFileName(saveFileDialog1.FileName);
					_SavePath = saveFileDialog1.FileName;
					if (this._taskInfo != null)
					{
						this._taskInfo.ConfigurationPath = saveFileDialog1.FileName;
						// Saving through OK can close the form; the OverwritePrompt change after
						// it has no effect on the dialog already shown.
						buttonOK_Click(null, null);     //WARNING, this takes us out of the form!
						saveFileDialog1.OverwritePrompt = false;
					}
				}
			}
		}	//saveFileAs_Click

		/// <summary>
		/// Event responds to the press of the Ok button
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void buttonOK_Click(object sender, EventArgs e)
		{
			if (this._taskInfo != null)
			{
				// An empty path or the default config base name forces Save As, so the sample file
				// is never overwritten; Save As then calls back here with the new path.
				if (string.IsNullOrEmpty(_SavePath.ToString()) || _SavePath.ToString().Contains(Settings.ConfigFileBaseName))
				{
					saveFileAs_Click(null, null);
					return;
				}
				else if (SaveContents(_SavePath.ToString(), fileContent, _taskInfo))
				{
					//close the dialog, we're done
					this.DialogResult = DialogResult.OK;
				}
			}
		}	//buttonOK_Click

		/// <summary>
		/// Event responds to the press of the Cancel button
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void buttonCancel_Click(object sender, EventArgs e)
		{
			this.DialogResult = DialogResult.Cancel;
		}	//buttonCancel_Click
	}		//FormEditText class
}
