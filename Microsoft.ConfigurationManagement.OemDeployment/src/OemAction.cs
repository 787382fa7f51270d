using System;
using System.Xml;
using System.Collections;
using Microsoft.ConfigurationManagement.OemDeployment.Properties;
using AdminUI.TaskSequenceEditor;

namespace Microsoft.ConfigurationManagement.OemDeployment
{
	/// <summary>
	/// Handles configuration options and tasksequence steps insertion
	/// </summary>
	public class OemAction : RunCmdLineActionBase
	{
		public OemAction()
		{
			_name = Resources.TSA_AddNewOemActionTitle;
			_executableName = Settings.ActionToolName;
		} // OemAction constructor

		/// <summary>
		/// Builds a step from a stored element; the tool name is set before loading so the step
		/// always keeps the fixed action type.
		/// </summary>
		public OemAction(XmlElement ActionElement, OemTaskSequenceInformation TaskInfo)
		{
			LogTraces.WriteLine("OemAction :: contructor with parameters");
			_executableName = Settings.ActionToolName;
			FromXMLElement(ActionElement, TaskInfo);
		} // OemAction constructor

		/// <summary>
		/// Provide the values to store for this tasksequence step
		/// </summary>
		/// <returns></returns>
		protected override Hashtable GetCustomProperties()
		{
			// Keys match those read back in FromXMLElement; empty config file, command line and
			// timeout are left out, while Package is always written, even when null or empty.
			Hashtable properties = new Hashtable();
			string tempString = this.ConfigFile;
			if (!string.IsNullOrEmpty(tempString))
				properties.Add("ConfigFile", tempString);

			//the mandatory property that will be used for variable substitution
			tempString = this.Package;
			properties.Add("Package", tempString);

			//pass on the default command line properties as well
			tempString = this.CommandLine;
			if (!string.IsNullOrEmpty(tempString))
				properties.Add("CommandLine", tempString);

			//pass on the timeout only if it has been specified
			tempString = this.TimeOut;
			if (!string.IsNullOrEmpty(tempString))
				properties.Add("TimeOut", tempString);

			return properties;
		} // GetCustomProperties

		/// <summary>
		/// Receives task sequence step values and converts them to the data elements of steps
		/// </summary>
		/// <param name="ActionElement"></param>
		/// <param name="CommonTaskInfo"></param>
		protected override void FromXMLElement(XmlElement ActionElement, TaskSequenceInformation CommonTaskInfo)
		{
			// A null element leaves the step with its defaults and skips the base load as well.
			if (object.ReferenceEquals(ActionElement, null)) return;

			base.FromXMLElement(ActionElement, CommonTaskInfo);

			// The cast throws if the editor passes task information of another type; this step
			// needs the OEM-specific package selection.
			OemTaskSequenceInformation taskInfo = (OemTaskSequenceInformation)CommonTaskInfo;

			//Get the task step properties
			XmlNodeList propertyList = ActionElement.GetElementsByTagName("property");
			foreach (XmlElement property in propertyList)
			{
				string propertyName = property.GetAttribute("name");
				if ("ConfigFile".Equals(propertyName))
					this.ConfigFile = property.GetAttribute("value");
				if ("CommandLine".Equals(propertyName))
					this.CommandLine = property.GetAttribute("value");
				// The package is resolved using whatever ConfigFile holds at this point, so a
				// ConfigFile property that comes after Package in the element is not used for that
				// lookup.
				if ("Package".Equals(propertyName))
				{
					//at this point we have now enough info to load the original configuration file
					taskInfo.UpdatePackageSelection(property.GetAttribute("value"), null, this.ConfigFile);
					this.Package = taskInfo.SelectedPackageName;
				}
				if ("TimeOut".Equals(propertyName))
					this.TimeOut = property.GetAttribute("value");
			}
		} // FromXMLElement
	}
}
