using System;
using System.IO;
using System.Text;
using System.Windows.Forms;
using Microsoft.ConfigurationManagement.OemDeployment.Properties;
using Microsoft.ConfigurationManagement.DialogFramework;

namespace Microsoft.ConfigurationManagement.OemDeployment
{
	/// <summary>
	/// This class is to provide a basic editor handler for xml configuration instructions
	/// </summary>
	public partial class FormEditText
	{

		/// <summary>
		/// save the file to the package
		/// </summary>
		/// <param name="filename"></param>
		/// <param name="fileContent"></param>
		/// <param name="taskInfo"></param>
		/// <returns></returns>
		public bool SaveContents(string filename,
			StringBuilder fileContent,
			OemTaskSequenceInformation taskInfo)
		{
			try
			{
				//confirm that the editor is hosted
				if (!taskInfo.IsPackageSelectionValid)
				{
					// With no valid package the user must confirm and choose a save location;
					// declining or cancelling returns false without writing.
					if (MessageBox.Show(Resources.TextEditor_NotifySaveFileToPackageNotice,
						Resources.TextEditor_Notify_SaveFileToPackageTitle,
						MessageBoxButtons.YesNo,
						MessageBoxIcon.Exclamation,
						MessageBoxDefaultButton.Button1) != DialogResult.Yes)
						return false;

					//launch a file save dialog
					SaveFileDialog saveChanges = new SaveFileDialog();
					saveChanges.CheckPathExists = true;
					saveChanges.InitialDirectory = OemTaskSequenceInformation.WizardPath;
					saveChanges.Filter = Resources.SaveFile_INI_TXT__CFG_XML;
					if (string.IsNullOrEmpty(filename))
						saveChanges.FileName = Settings.ConfigFileDefaultNameXML;
					else
						saveChanges.FileName = filename;
					saveChanges.OverwritePrompt = true;
					saveChanges.RestoreDirectory = true;
					saveChanges.Title = Resources.SaveFile_XML;
					if (saveChanges.ShowDialog(this) == DialogResult.OK)
					{
						if (!string.IsNullOrEmpty(saveChanges.FileName))
							filename = saveChanges.FileName;
					}
					else
					{
						return false;
					}
				}

				//continue saving data
				if (!string.IsNullOrEmpty(filename))
				{
					// Overwrites any existing file; the writer is disposed even if Write throws,
					// and the exception is shown to the user.
					using (StreamWriter newFileStream = new StreamWriter(filename, false))
					if (newFileStream != null)
					{
						//create all text lines from the newmodel combo box entries
						newFileStream.Write(fileContent);
						newFileStream.Close();
						return true;
					}
				}
			}	//try
			catch (Exception ex)
			{
				//report all exceptions
				MessageBox.Show(Resources.TSA_Error_FileSaveError + Environment.NewLine + ex.Message, Resources.TextEditor_Notify_SaveFileToPackageTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			return false;
		}	//SaveContents
	}
}
