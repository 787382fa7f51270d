/*
 * Loads the step's saved settings into this editor page's controls and writes them back when the
 * user applies changes. Most Fill methods read named entries from the PropertiesXml values
 * document. The log share password is read separately from the property manager.
 * InsertPreviousNetworkSettings fills the network share fields from steps already in the task
 * sequence open in the editor. On apply, ApplyChanges validates the controls and then calls
 * SetProperties, which stores the passwords, rebuilds the values XML from the controls through
 * SaveControlsToXml and CreateBasePropertiesXml, and then builds the client task sequence commands
 * from the master configuration.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using AdminUI.XmlEditor;
using System.Xml;
using Microsoft.ConfigurationManagement.AdminConsole;
using Microsoft.ConfigurationManagement.AdminConsole.AppManFoundation;
using Microsoft.ConfigurationManagement.AdminConsole.Dialogs;
using Microsoft.ConfigurationManagement.AdminConsole.TaskSequenceEditor;
using Microsoft.ConfigurationManagement.ManagementProvider;
using Microsoft.ConfigurationManagement.ManagementProvider.WqlQueryEngine;
using Microsoft.ConfigurationManagement.AdminConsole.Application.Controls;
using Microsoft.ConfigurationManagement.IntegrationDevelopmentKit;
using Microsoft.ConfigurationManagement.OemDeployment.Properties;
using System.Security.Principal;
using System.Windows.Forms.VisualStyles;

namespace Microsoft.ConfigurationManagement.OemDeployment
{
	public partial class ServerDeploymentCustomAction : SmsOsdEditorPageControl
	{
		#region Functions to set dynamic values to controls

		/// <summary>
		/// Restores the additional-variables checkbox and grid from the CkAddlVariables and
		/// AddlVariable entries. The match with "true" ignores case, so "True" also counts. Any
		/// other value, including a missing entry, unchecks the box and hides and disables the grid
		/// without reading the list.
		/// </summary>
		protected void FillAdditionalVariables()
		{
			LogLine("FillAdditionalVariables(): starting...");
			//Check whether the variables have already been chosen:
			if (string.Compare(GetPropertyFromValuesXml(PropertiesXml,"CkAddlVariables"), "true", StringComparison.CurrentCultureIgnoreCase) == 0)
			{
				checkBoxAddlVariables.Checked = true;

				dataGridAddlVariables.Enabled = true;
				dataGridAddlVariables.Visible = true;

				// The empty dictionary is replaced at once by the lookup result, which may be
				// null, so the null check below is what guards the loop.
				Dictionary<string, string> varList = new Dictionary<string, string>();
				varList = GetListFromValuesXml(PropertiesXml, "AddlVariable");

				if (varList != null)
				{	
					string varType;
					string varName;
					string varValue;

					foreach (KeyValuePair<string, string> variableEntry in varList)
					{
						varType = string.Empty;
						varName = string.Empty;
						varValue = string.Empty;

						// A key with a bracketed prefix carries its type. For "[Collection]MyVar",
						// "]" is at index 11, so Substring(1, 10) gives "Collection" and
						// Substring(12) gives "MyVar". A key that starts with "[" must also
						// contain "]", or the length passed to Substring is negative.
						if (variableEntry.Key.StartsWith("["))
						{
							varType = variableEntry.Key.Substring(1, variableEntry.Key.IndexOf("]")-1);
							varName = variableEntry.Key.Substring(variableEntry.Key.IndexOf("]")+1);
						}
						else //TS variables don't have a type in the XML
						{
							varType = "Task Sequence";
							varName = variableEntry.Key;
						}
						varValue = variableEntry.Value;

						// The values are passed in the order name, value, type, so the grid's
						// columns must be in that order.
						dataGridAddlVariables.Rows.Add(new object[] { varName, varValue, varType });
						LogLine("FillAdditionalVariables(): Adding variable to the datagrid: " + varName + " = " + varValue + " (type = " + varType + ")");
					}
				}
				else
				{
					LogLine("FillAdditionalVariables(): No variables found");
				}
			}
			else
			{
				checkBoxAddlVariables.Checked = false;
				dataGridAddlVariables.Enabled = false;
				dataGridAddlVariables.Visible = false;
			}
			LogLine("FillAdditionalVariables(): ending...");
		}

		/// <summary>
		/// When ChkLogFile is "true", enables the log path controls and sets debug logging from
		/// DebugLogging. Otherwise both checkboxes are cleared and debug logging is disabled. The
		/// path controls are disabled only when IsGetAction() is false.
		/// </summary>
		protected void FillLogCheckBox()
		{
			LogLine("FillLogCheckBox(): starting...");
			if (string.Compare(GetPropertyFromValuesXml(PropertiesXml, "ChkLogFile"), "true", StringComparison.CurrentCultureIgnoreCase) == 0)
			{
				checkBoxCollectLogs.Checked = true;
				enableLogPathControls();
				if (string.Compare(GetPropertyFromValuesXml(PropertiesXml, "DebugLogging"), "true", StringComparison.CurrentCultureIgnoreCase) == 0)
				{
					checkBoxDebugLogging.Checked = true;
				}
				else
				{
					checkBoxDebugLogging.Checked = false;
				}
			}
			else
			{
				// For a get action the log path controls keep their current enabled state even
				// when log collection is off.
				if(!IsGetAction())
				{
					disableLogPathControls();
				}

				checkBoxCollectLogs.Checked = false;
				checkBoxDebugLogging.Checked = false;
				checkBoxDebugLogging.Enabled = false;
			}
			LogLine("FillLogCheckBox(): ending...");
		}

		/// <summary>
		/// Restores the retain-network checkbox. It locks the network share controls only when the
		/// path, account and password boxes are non-empty and a drive entry is selected. Because it
		/// reads those controls as they stand, they must be filled first. The placeholder entry
		/// that FillDrives selects sits at index 0, which is not -1, so it already counts as a
		/// selection.
		/// </summary>
		protected void FillRetainNetwork()
		{
			LogLine("FillRetainNetwork(): starting...");
			if (string.Compare(GetPropertyFromValuesXml(PropertiesXml, "ChkRetainNetwork"), "true", StringComparison.CurrentCultureIgnoreCase) == 0)
			{
				checkBoxRetainNetworkSettings.Checked = true;
				
				// If everything required is filled-in, disable the network controls
				if (string.IsNullOrEmpty(textBoxLogPath.Text) == false &&
					string.IsNullOrEmpty(textBoxLogPathAccount.Text) == false &&
					string.IsNullOrEmpty(textBoxLogPathPW.Text) == false &&
					comboBoxMappedDrive.SelectedIndex != -1
					)
				{
					textBoxLogPath.Enabled = false;
					textBoxLogPathAccount.Enabled = false;
					textBoxLogPathPW.Enabled = false;
					textBoxLogPathPWVerify.Enabled = false;
					checkBoxMapDrive.Enabled = false;
					comboBoxMappedDrive.Enabled = false;
					buttonBrowseLogPath.Enabled = false;
				}
			}
			else
			{
				checkBoxRetainNetworkSettings.Checked = false;
			}
			LogLine("FillRetainNetwork(): ending...");
		}

		/// <summary>
		/// A missing LogFilePath entry comes back as null and becomes an empty box rather than
		/// leaving earlier text.
		/// </summary>
		protected void FillLogPath()
		{
			LogLine("FillLogPath(): starting...");
			string installPath = GetPropertyFromValuesXml(PropertiesXml, "LogFilePath");
			if (installPath != null)
			{
				textBoxLogPath.Text = installPath;
			}
			else
			{
				textBoxLogPath.Text = string.Empty;
			}
			LogLine("FillLogPath(): ending...");
		}

		/// <summary>
		/// Same pattern as FillLogPath for the LogPathAccount entry. FillLogPassword depends on
		/// this box, so this must run before it.
		/// </summary>
		protected void FillLogAccount()
		{
			LogLine("FillLogAccount(): starting...");
			string deploymentAccount = GetPropertyFromValuesXml(PropertiesXml, "LogPathAccount");
			if (deploymentAccount != null)
			{
				textBoxLogPathAccount.Text = deploymentAccount;
			}
			else
			{
				textBoxLogPathAccount.Text = string.Empty;
			}
			LogLine("FillLogAccount(): ending...");
		}

		/// <summary>
		/// The password is not kept in the values XML, so it is read from the LogPathPassword
		/// property-manager entry instead. It is read only when the account box is non-empty. Both
		/// boxes are cleared first, so with no account they stay empty.
		/// </summary>
		protected void FillLogPassword()
		{
			LogLine("FillLogPassword(): starting...");
			textBoxLogPathPW.Text = string.Empty;
			textBoxLogPathPWVerify.Text = string.Empty;

			if(!string.IsNullOrEmpty(textBoxLogPathAccount.Text))
			{
				string deploymentPassword = IntegrationKitUtilities.GetPropertyManagerStringProperty(MyPropertyManager, "LogPathPassword");
				if (deploymentPassword != null) 
				{
					// A found password fills both boxes. The verify box is then masked and
					// disabled, because a stored password does not need to be typed twice.
					textBoxLogPathPW.Text = deploymentPassword;
					textBoxLogPathPWVerify.Text = deploymentPassword;
					textBoxLogPathPWVerify.UseSystemPasswordChar = true;
					textBoxLogPathPWVerify.Enabled = false;
				}
			}
			LogLine("FillLogPassword(): ending...");
		}

		/// <summary>
		/// Fills the log share path, account, password and drive from other steps in the task
		/// sequence open in the editor. It tries Deployment steps first, then
		/// connect-network-folder steps, then Reboot steps, and stops once path, account and
		/// password are all non-empty. Returns false when no task sequence can be found or on any
		/// exception.
		/// </summary>
		protected bool InsertPreviousNetworkSettings()
		{
			try 
			{
				LogLine("InsertPreviousNetworkSettings(): starting...");
				// The boxes are cleared before any lookup, so an early false return leaves them
				// empty instead of keeping older values.
				textBoxLogPath.Text = string.Empty;
				textBoxLogPathAccount.Text = string.Empty;
				textBoxLogPathPW.Text = string.Empty;
				textBoxLogPathPWVerify.Text = string.Empty;
				bool returnValue = false;

				if (RootDialog == null)
				{
					LogLine("InsertPreviousNetworkSettings(): RootDialog was null. Returning FALSE.");
					return false;
				}

				IResultObject taskSequenceAction = null;
				IResultObject taskSequence = IntegrationKitUtilities.GetTaskSequenceOpenInEditor((WqlConnectionManager)Connection, RootDialog, ParentNode, out taskSequenceAction);
				if (taskSequence == null)
				{
					LogLine("InsertPreviousNetworkSettings(): Task sequence returned from GetTaskSequenceOpenInEditor was null. Returning FALSE.");
					return false;
				}
				else
				{
					LogLine("InsertPreviousNetworkSettings(): Found a task sequence with this name");

					string prevLogFilePath = string.Empty;
					string prevUserName = string.Empty;
					string prevPassword = string.Empty;
					string prevMappedDrive = string.Empty;

					// The "install" steps may have the username/pw and file path we need
					List<IResultObject> deploymentSteps = new List<IResultObject>();
					// Steps of this page's own WMI class hold the path, account and drive in their
					// ControlValues XML. The password is held in a separate LogPathPassword
					// property.
					deploymentSteps = IntegrationKitUtilities.GetTaskStepsOfType(connection, taskSequence, deploymentWmiClassName, "Deployment");
					if (deploymentSteps != null)
					{
						foreach (IResultObject step in deploymentSteps)
						{
							LogLine("InsertPreviousNetworkSettings(): Found a 'Deployment' step.");
							XmlDocument docControlValues = new XmlDocument();
							string checkControlValues = IntegrationKitUtilities.GetROStringProperty(step, "ControlValues");
							// The found values are not reset for each step. A step with empty
							// ControlValues therefore keeps the path and account taken from an
							// earlier step, while its own password read below replaces the earlier
							// one.
							if (string.IsNullOrEmpty(checkControlValues) == false)
							{
								docControlValues.LoadXml(checkControlValues);
								prevLogFilePath = GetPropertyFromValuesXml(docControlValues, "LogFilePath");
								prevUserName = GetPropertyFromValuesXml(docControlValues, "LogPathAccount");
								prevMappedDrive = GetPropertyFromValuesXml(docControlValues, "MappedDrive");
							}
							else
							{
								LogLine("InsertPreviousNetworkSettings(): ControlValues property was empty");
							}

							prevPassword = IntegrationKitUtilities.GetROStringProperty(step, "LogPathPassword");
							if (string.IsNullOrEmpty(prevPassword) == false)
							{
								LogLine("InsertPreviousNetworkSettings(): LogPathPassword property found");
							}
							else
							{
								LogLine("InsertPreviousNetworkSettings(): LogPathPassword property was was empty");
							}
							// Only a Deployment step that yields all three values sets the result
							// to true. Partial finds here leave it false unless a later pass finds
							// a step.
							if (!(string.IsNullOrEmpty(prevLogFilePath)) && !(string.IsNullOrEmpty(prevUserName)) && !(string.IsNullOrEmpty(prevPassword)))
							{
								returnValue = true;
								break;
							}
							
						}
					}

					// If we didn't find a network connection in the deployment steps, check the ConnectNetworkFolderAction steps:
					if (string.IsNullOrEmpty(prevLogFilePath) || string.IsNullOrEmpty(prevUserName) || string.IsNullOrEmpty(prevPassword))
					{
						// The "connect network folder" step may have the username/pw and file path we need
						deploymentSteps = IntegrationKitUtilities.GetTaskStepsOfType(connection, taskSequence, "SMS_TaskSequence_ConnectNetworkFolderAction", "ConnectNetworkFolderAction");
						if (deploymentSteps != null)
						{
							foreach (IResultObject step in deploymentSteps)
							{
								returnValue = true;
								prevUserName = IntegrationKitUtilities.GetROStringProperty(step, "Username");
								prevPassword = IntegrationKitUtilities.GetROStringProperty(step, "Password");
								prevLogFilePath = IntegrationKitUtilities.GetROStringProperty(step, "Path");
								prevMappedDrive = IntegrationKitUtilities.GetROStringProperty(step, "DriveLetter");
								if (!(string.IsNullOrEmpty(prevLogFilePath)) && !(string.IsNullOrEmpty(prevUserName)) && !(string.IsNullOrEmpty(prevPassword)))
								{
									returnValue = true;
									break;
								}
							}
						}
					}

				// if we still didn't find it, look in reboot steps
					if (string.IsNullOrEmpty(prevLogFilePath) || string.IsNullOrEmpty(prevUserName) || string.IsNullOrEmpty(prevPassword))
					{
						// The "Custom Server Reboot" step may have the username/pw we need
						deploymentSteps = IntegrationKitUtilities.GetTaskStepsOfType(connection, taskSequence, rebootWmiClassName, "Reboot");
						if (deploymentSteps != null)
						{
							// Without a complete set, the loop runs to the end, so the last Reboot
							// step's credentials are kept.
							foreach (IResultObject step in deploymentSteps)
							{
								// We know we found something, so return true
								returnValue = true;
								LogLine("InsertPreviousNetworkSettings(): Found a 'Reboot' step.");
								prevUserName = IntegrationKitUtilities.GetROStringProperty(step, "UserAccount");
								prevPassword = IntegrationKitUtilities.GetROStringProperty(step, "UserPassword");
								// Still may not have all fields - prevLogFilePath value may be missing
								if (!(string.IsNullOrEmpty(prevLogFilePath)) && !(string.IsNullOrEmpty(prevUserName)) && !(string.IsNullOrEmpty(prevPassword)))
								{
									returnValue = true;
									break;
								}
							}
						}
					}

					// The password is deliberately left out of these log lines, while the path,
					// account and drive are written.
					LogLine("InsertPreviousNetworkSettings(): inserting any available properties for network share:");
					LogLine("InsertPreviousNetworkSettings(): Path:" + prevLogFilePath);
					LogLine("InsertPreviousNetworkSettings(): Account:" + prevUserName);
					LogLine("InsertPreviousNetworkSettings(): Drive:" + prevMappedDrive);

					// Only non-empty values are copied, so a field not found stays as cleared at
					// the start.
					if (string.IsNullOrEmpty(prevLogFilePath) == false)
					{
						textBoxLogPath.Text = prevLogFilePath;
					}

					if (string.IsNullOrEmpty(prevUserName) == false)
					{
						textBoxLogPathAccount.Text = prevUserName;
					}

					// The drive is applied only if the combo already lists it, so FillDrives must
					// have populated the items before this runs.
					if (string.IsNullOrEmpty(prevMappedDrive) == false && comboBoxMappedDrive.Items.Contains(prevMappedDrive))
					{
						comboBoxMappedDrive.SelectedItem = prevMappedDrive;
						checkBoxMapDrive.Checked = true;
						LogLine("InsertPreviousNetworkSettings(): Drive:" + prevMappedDrive);
					}

					if (string.IsNullOrEmpty(prevPassword) == false)
					{
						textBoxLogPathPW.Text = prevPassword;
						textBoxLogPathPWVerify.Text = prevPassword;
					}
		
					LogLine("InsertPreviousNetworkSettings(): ending...");
					// True can mean partial data. A connect or Reboot step that was merely present
					// sets it, whether or not all three values were found.
					return returnValue;
				}
			}
			catch (RankException ex)
			{
				MessageBox.Show("Exception occurred:" + "\n" + ex.Message + "\n" + ex.StackTrace + "\n" + ex.Data + " \n" + ex.InnerException);
				return false;
			}
			catch (Exception ex)
			{
				MessageBox.Show("Exception occurred:" + "\n" + ex.Message + "\n" + ex.StackTrace + "\n" + ex.Data + " \n" + ex.InnerException);
				return false;
			}
		}

		/// <summary>
		/// Checks the map-drive box and enables the drive combo when CkMapDrive is "true". The
		/// false branch unchecks the box but leaves the combo's enabled state as it was.
		/// </summary>
		protected void FillLogDriveCheckBox()
		{
			LogLine("FillLogDriveCheckBox(): starting...");
			if (string.Compare(GetPropertyFromValuesXml(PropertiesXml, "CkMapDrive"), "true", StringComparison.CurrentCultureIgnoreCase) == 0)
			{
				checkBoxMapDrive.Checked = true;
				comboBoxMappedDrive.Enabled = true;
			}
			else
			{
				checkBoxMapDrive.Checked = false;
			}
			LogLine("FillLogCheckBox(): ending...");
		}

		/// <summary>
		/// Fills the drive combo from the comma-separated ValidDrives value and then selects the
		/// saved MappedDrive. For "E:,F:,G:", three items are appended, the placeholder text is
		/// inserted at index 0, and the placeholder is selected. That leaves four entries. Entries
		/// are not trimmed, so "E:, F:" adds " F:".
		/// </summary>
		protected void FillDrives()
		{
			try
			{
				LogLine("FillDrives:\t\tStarting...");
				if (string.IsNullOrEmpty(ValidDrives) == false)
				{
					// BeginUpdate and EndUpdate suspend redrawing while items are added. The busy
					// flag is raised for the same span.
					comboBoxMappedDrive.BeginUpdate();
					ControlIsBusy = true;
					string[] drives = ValidDrives.Split(new char[] { ',' });
					foreach (string drive in drives)
					{
						comboBoxMappedDrive.Items.Add(drive);
					}
					LogLine("FillDrives:\t\tadded drives to dropdown");
					if (comboBoxMappedDrive.Items.Contains(Resources.TSA_Controls_DefaultSelectText) == false)
					{
						comboBoxMappedDrive.Items.Insert(0, Resources.TSA_Controls_DefaultSelectText);
					}
					comboBoxMappedDrive.SelectedItem = Resources.TSA_Controls_DefaultSelectText;
					string savedDriveValue = GetPropertyFromValuesXml(PropertiesXml, "MappedDrive");
					// A saved value equal to the placeholder text is ignored. This covers the case
					// where SaveControlsToXml stored the placeholder while the map-drive box was
					// checked.
					if (savedDriveValue != null && savedDriveValue != Resources.TSA_Controls_DefaultSelectText)
					{
						// The saved drive must match an item exactly, including case and spacing,
						// to be selected and to check the map-drive box.
						if (comboBoxMappedDrive.Items.Contains(savedDriveValue))
						{
							LogLine("FillDrives:\t\tinserting savepropertyValueue from PropertyManager");
							comboBoxMappedDrive.SelectedItem = savedDriveValue;
							checkBoxMapDrive.Checked = true;
						}
						// Otherwise the default selection text stays selected
					}
					comboBoxMappedDrive.EndUpdate();
					controlIsBusy = false;
				}
				else
				{
					// An empty or missing ValidDrives value leaves the combo untouched and tells
					// the user, so the drive list stays empty.
					MessageBox.Show("Could not find the ValidDrives property");
					LogLine("FillDrives:\tERROR: Could not find the ValidDrives property");
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message);
				LogException(ex);
			}
			LogLine("FillDrives:\t\tending...");
		}
		#endregion

		#region Functions to setup metadata controls
		/// <summary>
		/// Attaches tooltips to the drive combo and the log checkbox. ShowAlways lets them appear
		/// even when the form is not the active window. Errors are only logged.
		/// </summary>
		protected void SetupToolTips()
		{
			LogLine("SetupToolTips: Starting...");
			try
			{
				ToolTip toolTipMapDrive = new ToolTip();
				toolTipMapDrive.ShowAlways = true;
				toolTipMapDrive.SetToolTip(comboBoxMappedDrive, Resources.TSA_ToolTip_SelectDrive);
				ToolTip toolTipCollectLogs = new ToolTip();
				toolTipCollectLogs.ShowAlways = true;
				toolTipCollectLogs.SetToolTip(checkBoxCollectLogs,Resources.TSA_ToolTip_LogFile);
				LogLine("SetupToolTips: Ending...");
			}
			catch(Exception ex)
			{
				LogException(ex);
			}
		}
		#endregion

		#region Functions to manage property values
		
		// SetProperties is in charge of actually saving the values to WMI
		private void SetProperties()
		{
			// Writes to the property manager in a fixed order: first the name and package ID, then
			// the two passwords, then the ControlValues XML. The client commands are built only
			// after that XML saves successfully. Any exception is logged and rethrown so that
			// ApplyChanges returns false.
			try
			{
				LogLine("SetProperties:   Starting...");
				LogLine("SetProperties:\tSaving the name and packageID values to WMI");
				MyPropertyManager["Name"].StringValue = textBoxName.Text;
				MyPropertyManager["PackageId"].StringValue = PackageId;
				// Save the password if entered:
				if (checkBoxReplacePassword.Enabled && checkBoxReplacePassword.Checked)
				{
					LogLine("SetProperties:\tSaving the password replacement value to 'TaskPassword' variable in WMI");
					MyPropertyManager["TaskPassword"].StringValue = textBoxReplacePW.Text;
				}
				else
				{
					// Save this 'null' value to the propertyValue manager to avoid old data on page reopen
					MyPropertyManager["TaskPassword"].ObjectValue = null;
				}

				// Save the network password - the only place to store a password is here, so we won't save it in control values.
				if (string.IsNullOrEmpty(textBoxLogPathPW.Text) == false)
				{
					LogLine("SetProperties:\tSaving the network share password value to 'LogPathPassword' variable in WMI");
					MyPropertyManager["LogPathPassword"].StringValue = textBoxLogPathPW.Text;
				}
				else
				{
					// Save this 'null' value to the propertyValue manager to avoid old data on page reopen
					MyPropertyManager["LogPathPassword"].ObjectValue = null;
				}

				// SaveControlsToXml also replaces PropertiesXml with the new document as a side
				// effect.
				XmlDocument doc = SaveControlsToXml();
				if (IntegrationKitUtilities.SaveXmlToPropertyManager(MyPropertyManager, "ControlValues", doc))
				{
					LogLine("SetProperties:   Master properties XML successfully saved. Now formatting client task steps.");

					// For config type "Web Server" and action "Install", this gives
					// "//ConfigurationType[@DisplayName='Web Server']/Install". The action value
					// becomes an element name, and the display name must not contain an
					// apostrophe, which would end the quoted literal.
					string masterConfigTypeXPath = string.Format(
							"//ConfigurationType[@DisplayName='{0}']/{1}",
							IntegrationKitUtilities.GetComboBoxControlValue(comboBoxConfigType),
							IntegrationKitUtilities.GetComboBoxControlValue(comboBoxAction));

					// pass the main configuration definition to send to BuildClientTaskSequenceCommands for parsing
					BuildClientTaskSequenceCommands(MyPropertyManager, MasterConfigurationXml, masterConfigTypeXPath);
				}
				else
				{
					LogLine("SetProperties:   Failed to save properties XML to property manager!");
					throw new InvalidOperationException("Failed to save properties XML to property manager.");
				}
				LogLine("SetProperties:   Ending...");
			}
			catch (Exception ex)
			{
				LogException(ex);
				throw;
			}
		}
		
		/// <summary>
		/// Rebuilds the values XML from scratch rather than editing PropertiesXml, so any entry not
		/// written here is dropped. Each PutValueInPropertiesXml call returns the document, which
		/// is reassigned every time. Returns null if the base document cannot be created or any
		/// step throws.
		/// </summary>
		private XmlDocument SaveControlsToXml()
		{
			try
			{
				LogLine("SaveControlsToXml: starting...");

				XmlDocument doc = CreateBasePropertiesXml();
				if (doc != null)
				{
					LogLine("SaveControlsToXml: Got a valid xml document to start: \n\n" + doc.OuterXml + "\n\n");

					LogLine("SaveControlsToXml: Saving Name");
					if (textBoxName.Text != null)
					{
						doc = PutValueInPropertiesXml(doc, "Name", textBoxName.Text);
					}

					LogLine("SaveControlsToXml: Saving Description");
					if (textBoxDescription.Text != null)
					{
						doc = PutValueInPropertiesXml(doc, "Description", textBoxDescription.Text);
					}
					else
					{
						doc = PutValueInPropertiesXml(doc, "Description", String.Empty);
					}

					LogLine("SaveControlsToXml: Saving Config Type");
					doc = PutValueInPropertiesXml(doc, "ConfigType", IntegrationKitUtilities.GetComboBoxControlValue(comboBoxConfigType));

					LogLine("SaveControlsToXml: Saving Action");
					doc = PutValueInPropertiesXml(doc, "ActionType", IntegrationKitUtilities.GetComboBoxControlValue(comboBoxAction));

					LogLine("SaveControlsToXml: Saving Package ID");
					doc = PutValueInPropertiesXml(doc, "PackageID", packageId);

					LogLine("SaveControlsToXml: Saving command line");

					// Uses the same XPath as SetProperties to find this action's node in the
					// master configuration, which supplies the SamplesPath attributes read below.
					XmlNode actionNode = IntegrationKitUtilities.GetXmlNode( 
						MasterConfigurationXml,
						string.Format(
							"//ConfigurationType[@DisplayName='{0}']/{1}",
							IntegrationKitUtilities.GetComboBoxControlValue(comboBoxConfigType),
							IntegrationKitUtilities.GetComboBoxControlValue(comboBoxAction)));

					// When the command line shows the editor-built configuration text, the file
					// name is taken from the combo's Tag and CommandLineWithPath is stored empty.
					// Tag must be set in this case, or ToString throws and the method returns
					// null.
					if (string.Compare(IntegrationKitUtilities.GetComboBoxControlValue(comboBoxCmdLine), Resources.TSA_CommandLine_DefaultText_ConfigurationFileBuiltByEditor, StringComparison.CurrentCultureIgnoreCase) == 0)
					{
						// Special handling for the configuration file that is built in the UI
						string fileName = comboBoxCmdLine.Tag.ToString();
						doc = PutValueInPropertiesXml(doc, "EmbeddedFile", fileName);
						doc = PutValueInPropertiesXml(doc, "CommandLine", Resources.TSA_CommandLine_DefaultText_ConfigurationFileBuiltByEditor);
						doc = PutValueInPropertiesXml(doc, "CommandLineWithPath", "");
					}
					else
					{
						// clearing this existing value on a reopen to avoid the wrong xml value being written
						comboBoxCmdLine.Tag = null;

						// For example, SamplesPath "C:\Samples" with UseSamplesPathInCmdLine
						// "true" and command "setup.ini" gives CommandLineWithPath
						// "C:\Samples\setup.ini". It also writes CmdLineIsFileName as "true".
						string samplesPath = IntegrationKitUtilities.GetXmlAttribute(actionNode, "SamplesPath");
						string useSamplesPath = IntegrationKitUtilities.GetXmlAttribute(actionNode, "UseSamplesPathInCmdLine");
						bool bUseSamplePath = false;
						if (string.IsNullOrEmpty(useSamplesPath) == false)
						{
							LogLine("SaveControlsToXml: 'Use samples path in command line' value = '" + useSamplesPath + "'");
							try
							{
								// bool.Parse accepts "true" or "false" in any case. Any other text
								// raises FormatException, which is treated as false.
								bUseSamplePath = bool.Parse(useSamplesPath);
							}
							catch (FormatException)
							{
								bUseSamplePath = false;
							}
						}

						string commandLine = IntegrationKitUtilities.GetComboBoxControlValue(comboBoxCmdLine);
						doc = PutValueInPropertiesXml(doc, "CommandLine", commandLine);
						LogLine("SaveControlsToXml: CommandLine saved as " + commandLine);

						string commandLineWithPath = string.Empty;
						if ((samplesPath != null) && bUseSamplePath)
						{
							commandLineWithPath = samplesPath + "\\" + commandLine;
							doc = PutValueInPropertiesXml(doc, "CmdLineIsFileName", "true");
						}
						else
						{
							// When the samples path is not used, CmdLineIsFileName is never
							// written. Because the document is fresh, the entry is then simply
							// absent rather than "false".
							commandLineWithPath = commandLine;
						}
						doc = PutValueInPropertiesXml(doc, "CommandLineWithPath", commandLineWithPath);
						LogLine("SaveControlsToXml: CommandLineWithPath saved as " + commandLineWithPath);

						//since another method ('Build configuration file automatically') may have set the EmbeddedFile attribute, and we're no
						//  longer using it, we'll explicity remove it here...
						doc = PutValueInPropertiesXml(doc, "EmbeddedFile", "");
					}

					LogLine("SaveControlsToXml: Saving add'l command line");
					// A disabled checkbox (the configuration offers no extra parameters) counts as
					// unchecked, so a disabled but checked option saves no extra command line.
					if (checkBoxCmdLineParameters.Enabled && checkBoxCmdLineParameters.Checked)
					{
						string commandLine = IntegrationKitUtilities.GetComboBoxControlValue(comboBoxAddlCmdLine);
						doc = PutValueInPropertiesXml(doc, "CkAddlCmdLine", "true");
						doc = PutValueInPropertiesXml(doc, "AddlCmdLine", commandLine);
						LogLine("SaveControlsToXml: AddlCmdLine saved as " + commandLine);
					}
					else
					{
						doc = PutValueInPropertiesXml(doc, "CkAddlCmdLine", "false");
                        doc = PutValueInPropertiesXml(doc, "AddlCmdLine", "");
						LogLine("SaveControlsToXml: AddlCmdLine saved as null");
					}

					LogLine("SaveControlsToXml: Saving timeout");
					// The invariant culture always writes "." as the decimal separator, for
					// example 30.5 as "30.5". An off or disabled timeout is stored as "0".
					if (checkBoxTimeout.Enabled && checkBoxTimeout.Checked)
					{
						doc = PutValueInPropertiesXml(doc, "CkTimeout", "true");
						doc = PutValueInPropertiesXml(doc, "Timeout", numericUpDownTimeout.Value.ToString(System.Globalization.CultureInfo.InvariantCulture));
                        
					}
					else
					{
						doc = PutValueInPropertiesXml(doc, "CkTimeout", "false");
						doc = PutValueInPropertiesXml(doc, "Timeout", "0");
					}

					LogLine("SaveControlsToXml: Saving null propertyValue action radio button");
					// The two radio entries are always written as opposites, so exactly one of
					// them is "true".
					if (radioUseNullVariable.Checked)
					{
						doc = PutValueInPropertiesXml(doc, "CkUseNullVariable", "true");
						doc = PutValueInPropertiesXml(doc, "CkFailOnNullVariable", "false");
					}
					else
					{
						doc = PutValueInPropertiesXml(doc, "CkUseNullVariable", "false");
						doc = PutValueInPropertiesXml(doc, "CkFailOnNullVariable", "true");
					}

					LogLine("SaveControlsToXml: Saving parameter replacement checkbox");
					if (checkBoxReplaceVarsInFiles.Checked)
					{
						doc = PutValueInPropertiesXml(doc, "CkParameterReplacement", "true");
					}
					else
					{
						doc = PutValueInPropertiesXml(doc, "CkParameterReplacement", "false");
					}

					LogLine("SaveControlsToXml: Saving password checkbox");
					// A disabled password checkbox saves "false" even if it is still checked,
					// matching SetProperties.
					if (checkBoxReplacePassword.Enabled && checkBoxReplacePassword.Checked)
					{
						doc = PutValueInPropertiesXml(doc, "CkUsePassword", "true");
					}
					else
					{
						doc = PutValueInPropertiesXml(doc, "CkUsePassword", "false");
					}

					LogLine("SaveControlsToXml: Saving additional variables checkbox");
					// Only a checked box writes the grid rows. An unchecked box writes just
					// CkAddlVariables "false", so its rows are not kept. FillAdditionalVariables
					// does not read AddlVariable in that case either.
					if (checkBoxAddlVariables.Checked)
					{
						doc = PutValueInPropertiesXml(doc, "CkAddlVariables", "true");

						Dictionary<string, string> varList = new Dictionary<string, string>();
						varList = GetAdditionalVariablesList(dataGridAddlVariables);

						if (varList != null)
						{
							doc = PutListInPropertiesXml(doc, "AddlVariable", varList);
						}
						else
						{
							doc = PutValueInPropertiesXml(doc, "AddlVariable", "");
						}
						
					}
					else
					{
						doc = PutValueInPropertiesXml(doc, "CkAddlVariables", "false");
					}

					LogLine("SaveControlsToXml: Saving log checkbox");
					// DebugLogging is forced to "false" whenever log collection is off, which
					// matches FillLogCheckBox clearing it on load.
					if (checkBoxCollectLogs.Checked)
					{
						doc = PutValueInPropertiesXml(doc, "ChkLogFile", "true");
						if(checkBoxDebugLogging.Checked)
						{
							doc = PutValueInPropertiesXml(doc, "DebugLogging", "true");
						}
						else
						{
							doc = PutValueInPropertiesXml(doc, "DebugLogging", "false");
						}
					}
					else
					{
						doc = PutValueInPropertiesXml(doc, "ChkLogFile", "false");
						doc = PutValueInPropertiesXml(doc, "DebugLogging", "false");
					}

					LogLine("SaveControlsToXml: Saving retain network settings checkbox");
					if (checkBoxRetainNetworkSettings.Checked)
					{
						doc = PutValueInPropertiesXml(doc, "ChkRetainNetwork", "true");
					}
					else
					{
						doc = PutValueInPropertiesXml(doc, "ChkRetainNetwork", "false");
					}

					LogLine("SaveControlsToXml: Saving log file path");
					// The path and account are saved whether or not log collection is on, because
					// InsertPreviousNetworkSettings and FillRetainNetwork read them independently.
					// The password goes to the property manager in SetProperties instead.
					if (textBoxLogPath.Text != null)
					{
						doc = PutValueInPropertiesXml(doc, "LogFilePath", textBoxLogPath.Text);
						LogLine("SaveControlsToXml: LogFilePath saved as " + textBoxLogPath.Text);
					}
					else
					{
						doc = PutValueInPropertiesXml(doc, "LogFilePath", "");
						LogLine("SaveControlsToXml: LogFilePath saved as null");
					}

					LogLine("SaveControlsToXml: Saving log file account info");
					if (textBoxLogPathAccount.Text != null)
					{
						doc = PutValueInPropertiesXml(doc, "LogPathAccount", textBoxLogPathAccount.Text);
						LogLine("SaveControlsToXml: LogPathAccount saved as " + textBoxLogPathAccount.Text);
					}
					else
					{
						doc = PutValueInPropertiesXml(doc, "LogPathAccount", "");
						LogLine("SaveControlsToXml: LogPathAccount saved as null");
					}

					LogLine("SaveControlsToXml: Saving map drive checkbox");
					// With the box checked, the combo's current value is stored even when it is
					// the placeholder text. FillDrives skips that value on reload.
					if (checkBoxMapDrive.Checked)
					{
						doc = PutValueInPropertiesXml(doc, "CkMapDrive", "true");
						LogLine("SaveControlsToXml: Saving mapped drive");
						doc = PutValueInPropertiesXml(doc, "MappedDrive", IntegrationKitUtilities.GetComboBoxControlValue(comboBoxMappedDrive));
					}
					else
					{
						doc = PutValueInPropertiesXml(doc, "CkMapDrive", "false");
						LogLine("SaveControlsToXml: Mapped drive saved as null");
						doc = PutValueInPropertiesXml(doc, "MappedDrive", "");
					}

					// Normalize merges adjacent text nodes so each value is read back as a single
					// text node.
					doc.Normalize();

					LogLine("SaveControlsToXml: Finished putting values in the XML: \n\n" + doc.OuterXml + " \n\n");
					// Updating PropertiesXml here means later Fill calls and saves see the values
					// just written.
					PropertiesXml = doc;  //Save to the class variable

					LogLine("SaveControlsToXml: ending...");
					return doc;
				}
				LogLine("SaveControlsToXml: Could not create a property values XML file!");
				return null;
			}
			catch (Exception ex)
			{
				LogLine("SaveControlsToXml: Exception encountered!");
				LogException(ex);
				return null;
			}
		}
		/// <summary>
		/// ApplyChanges is called when the user clicks OK or Apply
		/// </summary>
		/// <returns>false if the data is not valid and should not be saved</returns>
		protected override bool ApplyChanges(out Control errorControl, out bool showError)
		{
			// Nothing is saved unless every control validates. The error message depends on
			// whether a reboot action was added. On invalid data or any exception, it returns
			// false with no error control and showError false. The base ApplyChanges is called
			// only after SetProperties completes without throwing.
			try
			{
				LogLine("ApplyChanges: Now in ApplyChanges");

				// only apply changes if data is valid
				if (AllControlsAreValid())
				{
					LogLine("ApplyChanges:   >> no errors - calling SetProperties.");
					// SetProperties throws if saving failed, so the base ApplyChanges runs only
					// after a successful save.
					SetProperties();
					LogLine("ApplyChanges:\t<<<\treturned from SetProperties to ApplyChanges.");
					return base.ApplyChanges(out errorControl, out showError);
				}

				string applyErrorMessage = string.Empty;
				if (this.isRebootActionAdded)
				{
					applyErrorMessage = Resources.TSA_Error_ApplyBlank;
				} else
				{
					applyErrorMessage = Resources.TSA_Error_ApplyNotValid;
				} 
				MessageBox.Show(applyErrorMessage);
				LogLine("ApplyChanges: " + applyErrorMessage);
				errorControl = null;
				showError = false;
				return false;
			}
			catch (Exception ex)
			{
				LogException(ex);
				errorControl = null;
				showError = false;
				return false;
			}
		}

		/// <summary>
		/// Returns a new document containing only an XML declaration and an empty Values root, for
		/// SaveControlsToXml to fill. The first XmlDocument created is discarded once the parsed
		/// one is found. Returns null if the Values node cannot be found or loading throws.
		/// </summary>
		private XmlDocument CreateBasePropertiesXml()
		{	
			try
			{	
				LogLine("CreateBasePropertiesXml: Creating new content values");
				
				XmlDocument newPropertiesXml = new XmlDocument();

				XmlDocument doc = new XmlDocument();
				doc.LoadXml("<?xml version='1.0' ?><Values></Values>");
				XmlNode topNode = IntegrationKitUtilities.GetXmlNode(doc, "//Values");
				if(topNode != null)
				{
					LogLine("GetXmlFromPropertyManager: Created the top-level values node in the xml propertiesXml.");
					newPropertiesXml = doc;
				}
				else
				{
					LogLine("GetXmlFromPropertyManager: #### ERROR #### Failed to create the top-level values node in the xml propertiesXml!");
					newPropertiesXml = null;
				}

				if(newPropertiesXml != null)
				{
					LogLine("GetXmlFromPropertyManager: Created a blank xml document for the values.");
					LogLine("GetXmlFromPropertyManager: Loaded XML content:\n\n" + newPropertiesXml.OuterXml + "\n\n");
					return newPropertiesXml;
				}
				else
				{
					LogLine("GetXmlFromPropertyManager: Failed to create the xml document for the values!");
					return null;
				}
			}
			catch(Exception ex)
			{
				LogException(ex);
				return null;
			}
		}
		#endregion
	}
}
