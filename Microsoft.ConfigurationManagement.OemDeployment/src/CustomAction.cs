using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Xml;
using System.Windows.Forms;
using System.Globalization;
using AdminUI.TaskSequenceEditor;
using Microsoft.ConfigurationManagement.OemDeployment.Properties;
using Microsoft.ConfigurationManagement.DialogFramework;

namespace Microsoft.ConfigurationManagement.OemDeployment
{
	/// <summary>
	/// This class organizes the customization of the OSD Task sequence editor
	/// </summary>
	public class CustomAction
	{
		/// <summary>
		/// Return the available customizations from your custom DLL
		/// </summary>
		/// <returns></returns>
		public IList<TSEditorPackage> GetTSEditorPackages()
		{
			TSEditorPackage oemActions = new TSEditorPackage();
			//load all actions defined in this package
			oemActions.TaskSequenceActionInformations.Add(new ActionCategoryInformation(Resources.ActionCategoryCustomCategory, new Bitmap(this.GetType(), "images.generic.bmp")));
			oemActions.TaskSequenceActionInformations.Add(new ActionInformation(Resources.ServerDeploymentCustomAction,
				new Bitmap(this.GetType(), "images.generic.bmp"),
				typeof(OemAction),
				new MethodHandler(PerformPackageEdit),
				false));

			IList<TSEditorPackage> packages = new List<TSEditorPackage>();
			//and return it to the editor
			packages.Add(oemActions);
			return packages;
		} // GetTSEditorPackages

		/// <summary>
		/// Called to save a newly created (or edited) task step to the running tasksequence
		/// </summary>
		/// <param name="doc"></param>
		/// <param name="added"></param>
		/// <returns></returns>
		public bool DoOEMPostSave(XmlDocument doc, ref bool added)
		{
			// Returning false tells the caller to abort the save; only XML errors are caught, and
			// any other exception reaches the caller.
			try
			{
				string tempString;
				//find if the OEM task environment has been invoked
				OemTaskSequenceInformation taskInfo = (OemTaskSequenceInformation)TaskSequenceInformation.Instance;
				// When the OEM environment did not load, the document is left as it is and the
				// save still counts as a success.
				if (taskInfo.TaskSequenceErrors != LaunchConfigurationError.Success)
				{
					//nothing to do at this point, return
					return true;
				}

				XmlElement tsRoot = doc.DocumentElement;
				if (tsRoot != null)
				{
					XmlElement configRoot = taskInfo.OEMConfigurationRoot;

					//clear out the old values; doesn't matter if there are any new ones that need to be added
					List<XmlNode> oldSteps = new List<XmlNode>();
					foreach (XmlNode node in tsRoot.SelectNodes("//step[@type='" + Settings.ActionToolName + "']"))
					{
						oldSteps.Add(node);
					}
					foreach (XmlNode node in oldSteps)
					{
						while (node.HasChildNodes)
						{
							node.RemoveChild(node.FirstChild);
						}
						node.Attributes.RemoveAll();
						node.ParentNode.RemoveChild(node);
					}

					//add the task steps to the task sequence
					foreach (XmlNode node in configRoot.SelectNodes("//" + Settings.OEMTaskSequenceElementName + "/step"))
					{
						//Get the task step name
						string stepName = "";
						tempString = GetAttributeText(node, "name");
						if (!string.IsNullOrEmpty(tempString))
						{
							stepName = tempString;
						}

						//Get the task step description
						string stepDescription = "";
						if (!string.IsNullOrEmpty(GetAttributeText(node, "description")))
						{
							stepDescription = GetAttributeText(node, "description");
						}

						//Get the task step properties
						Hashtable properties = new Hashtable();
						tempString = GetAttributeText(node, "configFile");
						if (!string.IsNullOrEmpty(tempString))
						{
							properties.Add("ConfigFile", tempString);
						}

						tempString = node.Attributes["package"].Value;

						//the mandatory property that will be used for variable substitution
						properties.Add("Package", tempString);

						//pass on the default command line properties as well
						tempString = GetAttributeText(node, "arguments");
						if (!string.IsNullOrEmpty(tempString))
						{
							properties.Add("CommandLine", tempString);
						}

						//pass on the timeout only if it has been specified
						tempString = GetAttributeText(node, "timeout");
						if (!string.IsNullOrEmpty(tempString))
						{
							properties.Add("TimeOut", tempString);
						}

						//create the actual task step element
						XmlElement newStep = taskInfo.CreateActionElement(Settings.ActionToolName,
							stepName,
							stepDescription,
							properties);
						//add it to the document
						tsRoot.AppendChild(newStep);
					}
				}
			} // try
			catch (XmlException txe)
			{
				//display the error
				string msg = string.Format(CultureInfo.CurrentCulture, Resources.ErrorDialog_XmlException, txe.Message);
				DialogErrorBox.Show(msg, txe.Message);

				//log the error
				msg = string.Format(CultureInfo.CurrentCulture, Resources.ErrorLog_XmlException, txe.StackTrace);
				LogTraces.WriteLine(msg);
				//indicate that there was a failure and we need to abort this operation
				return false;
			}	  //catch
			//indicate success
			return true;
		} // DoOEMPostSave

		private static string GetAttributeText(XmlNode node, string name)
		{
			XmlAttribute attribute = node.Attributes[name];
			return (attribute == null) ? string.Empty : attribute.Value;
		}

		/// <summary>
		/// Called from the customization method to display the customized editor step
		/// </summary>
		/// <param name="parent"></param>
		/// <param name="action"></param>
		/// <param name="isNew"></param>
		/// <returns></returns>
		private static bool PerformPackageEdit(DialogHandleInformation parent, Type action, bool isNew)
		{
			//Create a new dialog to handle the editing
			ActionDialog actionEditor = new ActionDialog(parent, isNew);

			//Show the new dialog and get the response from it
			return (actionEditor.ShowDialog(parent.Owner) == DialogResult.OK);
		} // PerformPackageEdit

	}   //CustomAction Class
}
