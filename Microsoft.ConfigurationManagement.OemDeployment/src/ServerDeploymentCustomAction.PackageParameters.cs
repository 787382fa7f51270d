/*
 * Fills the task-sequence action page's command-line, additional command-line, timeout,
 * replacement-behavior and password controls from two XML sources: a master configuration document
 * and a properties document of saved values. The master document is searched for the node
 * "//ConfigurationType[@DisplayName='type']/action", using the values chosen in the
 * configuration-type and action combo boxes. FillPackageParameters is the entry point: it checks
 * the three validity flags, finds that node, reads its UserInputType attribute, and dispatches to
 * the get or set filler. Each filler finds the node again and calls FillCommandLines for an option
 * list from the XML, or FillFileNamesInCommandLine for files in the package source folder. Saved
 * values are mostly restored only when ConfigurationAndActionSelectedAreSavedValues reports that
 * the saved selection matches the current one. Errors are shown in a message box and logged, and
 * the affected controls are disabled.
 */
using System;
using System.IO;
using System.Xml;
using System.Windows.Forms;
using Microsoft.ConfigurationManagement;
using Microsoft.ConfigurationManagement.AdminConsole;
using Microsoft.ConfigurationManagement.ManagementProvider;
using Microsoft.ConfigurationManagement.IntegrationDevelopmentKit;
using Microsoft.ConfigurationManagement.AdminConsole.TaskSequenceEditor;
using Microsoft.ConfigurationManagement.ManagementProvider.WqlQueryEngine;
using Microsoft.ConfigurationManagement.AdminConsole.DialogFramework;
using Microsoft.ConfigurationManagement.OemDeployment.Properties;

namespace Microsoft.ConfigurationManagement.OemDeployment
{
    public partial class ServerDeploymentCustomAction : SmsOsdEditorPageControl
    {
        /// <summary>
        /// Fills the command line first, then the additional command line and the timeout, all for
        /// the current configuration type and action. The propertiesXmlDoc argument is passed down
        /// to the command-line fillers. FillAdditionalCommandLine and FillTimeout read the
        /// PropertiesXml member instead.
        /// </summary>
        protected void FillPackageParameters(XmlDocument propertiesXmlDoc)
        {
            LogLine("FillPackageParameters:\tStarting...");
            try
            {
                // if any of the three required fields are invalid, disable any fields that require those to be set, and return

                if (!IsValidConfigType || !IsValidAction || !IsValidPackage)
                {
                    // Package controls stay enabled so a package can still be picked, while
                    // everything that depends on all three selections is disabled.
                    enablePackageControls();
                    disableCommandLineControls();
                    disableAdditionalCommandLineControls();

                    return;
                }

                XmlNode result = null;
                LogLine("FillPackageParameters:\ttrying to look up XML");


                // For example, config type "Server" with action "Get" gives
                // //ConfigurationType[@DisplayName='Server']/Get. The action text becomes an
                // element step, so an action that is not a valid XPath name makes SelectSingleNode
                // throw, and the catch at the end of this method handles it.
                string nodeText = "//ConfigurationType[@DisplayName='" + IntegrationKitUtilities.GetComboBoxControlValue(comboBoxConfigType) +
                    "']/" + IntegrationKitUtilities.GetComboBoxControlValue(comboBoxAction);
                LogLine("FillPackageParameters:\tXML lookup string:\t" + nodeText);

                // get the XML based on what config and action have been chosen
                result = MasterConfigurationXml.DocumentElement.SelectSingleNode(nodeText);
                // No node for this type/action pair: a message is shown, the dependent controls
                // are disabled, and the additional command line and timeout are not filled.
                if (result == null)
                {
                    MessageBox.Show("Error: Could not locate the action type in the XML file!");
                    LogLine("FillPackageParameters:\tError: Could not locate the action type in the XML file!");
                    disableAdditionalCommandLineControls();
                    disableCommandLineControls();
                    return;
                }

                // now that we've found the configuration type and action type, use the "UserInputType"
                // attribute to determine how to fill the first text box
                string userInputType = IntegrationKitUtilities.GetXmlAttribute(result, "UserInputType");

                LogLine("FillPackageParameters:\tfound UserinputType in XML: " + userInputType);

                // The attribute value is lowercased, so "CmdLine" and "cmdline" land in the same
                // case here.
                switch (userInputType.ToLowerInvariant())
                {
                    // "cmdline" and "filename" run identical code here; the get or set filler
                    // reads UserInputType again and chooses between FillCommandLines and
                    // FillFileNamesInCommandLine.
                    case "cmdline":
                        // The get filler compares UserInputType exactly, while the set filler
                        // ignores case. A mixed-case value therefore reaches FillCommandLines or
                        // FillFileNamesInCommandLine only on the set path; on the get path it just
                        // logs.
                        if (IsGetAction())
                        {
                            FillCommandLineForGetAction(propertiesXmlDoc);
                        }
                        else
                        {
                            FillCommandLineForSetAction(propertiesXmlDoc);
                        }
                        break;

                    case "filename":
                        if (IsGetAction())
                        {
                            FillCommandLineForGetAction(propertiesXmlDoc);
                        }
                        else
                        {
                            FillCommandLineForSetAction(propertiesXmlDoc);
                        }
                        break;

                    // This action takes no user input. The command-line box becomes a single-line
                    // box showing the no-options text, and the password and additional
                    // command-line controls are disabled.
                    case "none":
                        LogLine("FillPackageParameters:\tnone");
                        disableCommandLineControls();
                        // insert text cmd line.text.empty  

                        this.labelCmdLine.Text = string.Empty;
                        this.comboBoxCmdLine.Items.Add(OemDeployment.Properties.Resources.TSA_CommandLine_DefaultText_NoOptions);
                        this.comboBoxCmdLine.DropDownStyle = ComboBoxStyle.Simple;
                        disableAdditionalCommandLineControls();
                        disablePasswordControls();
                        LogLine("FillPackageParameters:\tending...");
                        // Returning here skips FillAdditionalCommandLine and FillTimeout, so for
                        // "none" actions the timeout control is not refreshed by this method.
                        return;

                    // Any other UserInputType value, such as an empty one, is reported and
                    // disables the command-line, additional command-line and password controls
                    // without filling the rest.
                    default: // no case matches - error handling
                        MessageBox.Show("Error: User Input type found in XML was invalid");
                        LogLine("FillPackageParameters:\tError: User Input type found in XML was invalid");
                        disableAdditionalCommandLineControls();
                        disableCommandLineControls();
                        disablePasswordControls();
                        LogLine("FillPackageParameters:\tending...");
                        return;
                }

                // continue filling the other fields
                FillAdditionalCommandLine();
                FillTimeout();


                LogLine("FillPackageParameters:\tending...");
            }
            catch (Exception ex)
            {
                // Any exception in the lookup or the fillers, including a bad XPath or a failed
                // timeout parse from FillTimeout, ends up here. The additional and main
                // command-line controls are disabled.
                MessageBox.Show("FillPackageParameters:\tException Error: " + ex.Message);
                LogException(ex);
                disableAdditionalCommandLineControls();
                disableCommandLineControls();
            }
        }


        /// <summary>
        /// lookup all files of the correct type in the package directory and put them in the command line combo box
        /// NOTE: saved values are checked against the *files*, since this was called by the OS drop down, which has the file names, not the configItem names
        /// </summary>
        /// <param name="node"></param>
        protected void FillFileNamesInCommandLine(XmlNode node, XmlDocument propertiesXmlDoc)
        {
            // Works in one of two modes. In free-typing mode the user enters a file name in a
            // single-line box. In list mode the box lists the matching files found in a samples
            // folder under the package source path, optionally headed by editor entries.
            try
            {
                enableCommandLineControls();

                string fileExtension = IntegrationKitUtilities.GetXmlAttribute(node, "FileExtension");
                string samplesDirectoryName = IntegrationKitUtilities.GetXmlAttribute(node, "SamplesPath");
                string packageSourcePath = IntegrationKitUtilities.GetROStringProperty(SelectedPackage, "PkgSourcePath");
                // Read from the propertiesXmlDoc argument; some branches below read the
                // PropertiesXml member instead when the saved selection matches.
                string commandLineProperty = GetPropertyFromValuesXml(propertiesXmlDoc, "CommandLine");
                string embeddedFileProperty = GetPropertyFromValuesXml(propertiesXmlDoc, "EmbeddedFile");
                // InputFileEditor decides whether Create and Import entries are placed at the top
                // of the file list.
                string inputFileEditorValue = IntegrationKitUtilities.GetXmlAttribute(node, "InputFileEditor");

                // Free-typing mode is used when any one of the file extension, the samples folder
                // name or the package source path is empty.
                if ((string.IsNullOrEmpty(fileExtension)) || (string.IsNullOrEmpty(samplesDirectoryName)) || (string.IsNullOrEmpty(packageSourcePath)))
                {
                    // allow user to type the value in the command line combo box
                    LogLine("FillFileNamesInCommandLine:\tUser to type in file Name");

                    this.labelCmdLine.Text = OemDeployment.Properties.Resources.TSA_CommandLine_DefaultText_Get;

                    this.comboBoxCmdLine.BeginUpdate();

                    // Simple style turns the combo box into an always-open text field the user can
                    // type into.
                    this.comboBoxCmdLine.DropDownStyle = ComboBoxStyle.Simple;
                    this.comboBoxCmdLine.Items.Clear();

                    // look up saved values and put them in the box
                    if (ConfigurationAndActionSelectedAreSavedValues())
                    {
                        // When the saved configuration and action equal the current ones, the
                        // saved command line from the PropertiesXml member replaces the value read
                        // from the argument.
                        commandLineProperty = GetPropertyFromValuesXml(PropertiesXml, "CommandLine");
                    }

                    // if there was a saved property Value for the setOption, place it in the box
                    if ((!string.IsNullOrEmpty(commandLineProperty)) &&
                        (String.Compare(commandLineProperty, OemDeployment.Properties.Resources.TSA_Controls_DefaultSelectText, StringComparison.InvariantCultureIgnoreCase) != 0))
                    {
                        LogLine("FillFileNamesInCommandLine:\tinserting saved property Value from PropertyManager");

                        // The items were just cleared and nothing has been added since, so this
                        // check is false here. In effect the saved value is shown only for get
                        // actions, which insert it at index 0; for set actions the box stays
                        // empty.
                        if (comboBoxCmdLine.Items.Contains(commandLineProperty))
                        {
                            comboBoxCmdLine.SelectedItem = commandLineProperty;
                        }
                        else if (IsGetAction())
                        {
                            comboBoxCmdLine.Items.Insert(0, commandLineProperty);
                            comboBoxCmdLine.SelectedItem = commandLineProperty;
                        }
                    }

                    this.comboBoxCmdLine.EndUpdate();
                }
                else
                {
                    // user not free to type a file name
                    LogLine("FillFileNamesInCommandLine:\tFound extension and source path");

                    // Determine if the teh specified file exist (check for dir existence)
                    if (!Directory.Exists(packageSourcePath + Path.DirectorySeparatorChar + samplesDirectoryName))
                    {
                        string errorStr = "The directory location for the configuration files was not found.\n\n" +
                                      "Either you do not have access to this directory, or it does not exist.\n" +
                                      "The directory path needed is:\n " + samplesDirectoryName;
                        MessageBox.Show(errorStr);
                        LogLine(errorStr);

                        // A missing samples folder makes the package invalid. The selection is
                        // cleared and the package box shows the invalid text. The method returns
                        // before BeginUpdate and before ValidateCommandLine.
                        this.SelectedPackage = null;
                        this.textBoxPackage.Text = OemDeployment.Properties.Resources.TSA_Package_SelectPackageTextInvalid;
                        IsValidPackage = false;
                        return;
                    }



                    DirectoryInfo sampleDir = new DirectoryInfo(packageSourcePath + Path.DirectorySeparatorChar + samplesDirectoryName);

                    this.comboBoxCmdLine.BeginUpdate();
                    // ControlIsBusy is raised while the list is rebuilt and cleared again after
                    // the file scan.
                    ControlIsBusy = true;
                    this.comboBoxCmdLine.Items.Clear();

                    // inject the create and import selection, as well as Select... at the front of the dropdown, if it's set to 
                    // add those items.
                    if (!string.IsNullOrEmpty(inputFileEditorValue) && string.Compare(inputFileEditorValue, "None", StringComparison.OrdinalIgnoreCase) != 0)
                    {
                        this.comboBoxCmdLine.Items.Insert(0, OemDeployment.Properties.Resources.TSA_Controls_DefaultSelectText);
                        LogLine("FillFileNamesInCommandLine: The " + inputFileEditorValue + " file editor has been enabled for this action");
                        this.comboBoxCmdLine.Items.Insert(1, OemDeployment.Properties.Resources.TSA_CommandLine_DefaultText_ConfigurationFileCreateSelectionText);
                        this.comboBoxCmdLine.Items.Insert(2, OemDeployment.Properties.Resources.TSA_CommandLine_DefaultText_ConfigurationFileImportSelectionText);

                    }



                    // FileExtension may hold several extensions separated by '|'; "xml|ini" runs
                    // one search for "*.xml" and one for "*.ini" in the samples folder.
                    string[] allowedExtensions = fileExtension.Split('|');

                    foreach (string extension in allowedExtensions)
                    {
                        // look for correct files 
                        foreach (FileInfo xmlFile in sampleDir.GetFiles("*." + extension))
                        {
                            LogLine("FillFileNamesInCommandLine:\tadding file to dropdown: " + xmlFile.Name);

                            this.comboBoxCmdLine.Items.Add(xmlFile.Name);
                            // Each added file is selected in turn, so the last file found stays
                            // selected until the select prompt is chosen further down.
                            this.comboBoxCmdLine.SelectedItem = xmlFile.Name;
                        }
                    }

                    ControlIsBusy = false;

                    // check for no files found
                    if (this.comboBoxCmdLine.Items.Count < 1)
                    {
                        // The box shows the no-files text and the package box shows the
                        // empty-package message. The command-line controls are disabled, and
                        // ConfigFilesInPackage is cleared so callers can tell the package has no
                        // usable files.
                        this.ConfigFilesInPackage = false;
                        LogLine("FillFileNamesInCommandLine:\tERROR: no files found in package directory");

                        this.comboBoxCmdLine.Items.Insert(0, OemDeployment.Properties.Resources.TSA_CommandLine_DefaultText_NoFilesFound);
                        this.comboBoxCmdLine.SelectedItem = OemDeployment.Properties.Resources.TSA_CommandLine_DefaultText_NoFilesFound;
                        this.comboBoxCmdLine.EndUpdate();

                        // we couldn't find any files of this type in the package - it's not valid
                        this.textBoxPackage.Text = OemDeployment.Properties.Resources.TSA_Package_Error_PackageEmpty;
                        disableCommandLineControls();
                    }
                    else
                    {
                        // add a default text so people can see what to do
                        if (!comboBoxCmdLine.Items.Contains(OemDeployment.Properties.Resources.TSA_Controls_DefaultSelectText))
                        {
                            this.comboBoxCmdLine.Items.Insert(0, OemDeployment.Properties.Resources.TSA_Controls_DefaultSelectText);

                        }
                        this.comboBoxCmdLine.SelectedItem = OemDeployment.Properties.Resources.TSA_Controls_DefaultSelectText;

                        // files were found 
                        LogLine("FillFileNamesInCommandLine:\tFiles were found in package directory");
                        // ConfigFilesInPackage is set here only for set actions; for get actions
                        // it keeps whatever value it had.
                        if (IsSetAction())
                        {
                            ConfigFilesInPackage = true;
                        }

                        // Saved values are restored only when the command line is non-empty and is
                        // not the select prompt (ordinal comparison, case ignored).
                        if ((!string.IsNullOrEmpty(commandLineProperty)) &&
                                (String.Compare(commandLineProperty, OemDeployment.Properties.Resources.TSA_Controls_DefaultSelectText, StringComparison.OrdinalIgnoreCase) != 0))
                        // if we already find some saved values that are set to something other than Select a configuration"
                        {
                            if (this.ConfigurationAndActionSelectedAreSavedValues())
                            // and the configuration and actions selected match the saved ones
                            {
                                // A saved "configuration file built by editor" entry is not a real
                                // file in the folder. It is inserted at index 1, just below the
                                // prompt, and the Tag keeps the saved EmbeddedFile value so the
                                // embedded content stays linked to that choice.
                                if (String.Compare(commandLineProperty, OemDeployment.Properties.Resources.TSA_CommandLine_DefaultText_ConfigurationFileBuiltByEditor, StringComparison.CurrentCultureIgnoreCase) == 0)
                                // and they are set to configuration file built by editor
                                {
                                    if (!comboBoxCmdLine.Items.Contains(commandLineProperty))
                                    {
                                        this.comboBoxCmdLine.Items.Insert(1, commandLineProperty); // insert it
                                    }
                                    this.comboBoxCmdLine.Tag = GetPropertyFromValuesXml(PropertiesXml, "EmbeddedFile");
                                }

                            }
                            else
                            // saved values don't match current combo box values - just clear out the values in the grid, but not the props file

                            {
                                // When the saved configuration or action differs from the current
                                // selection, the Tag and the EmbeddedFile value in
                                // propertiesXmlDoc are blanked. The saved command line itself is
                                // left in place.
                                this.comboBoxCmdLine.Tag = null;

                                // set the embedded file param to null in the grid to reflect the choice in the cmdline
                                PutValueInPropertiesXml(propertiesXmlDoc, "EmbeddedFile", "");


                                if (this.comboBoxCmdLine.Items.Contains(OemDeployment.Properties.Resources.TSA_CommandLine_DefaultText_ConfigurationFileBuiltByEditor))
                                {
                                    // If a built-by-editor entry is in the list it is removed and
                                    // the first item, normally the select prompt, is selected.
                                    this.comboBoxCmdLine.Items.Remove(OemDeployment.Properties.Resources.TSA_CommandLine_DefaultText_ConfigurationFileBuiltByEditor);
                                    this.comboBoxCmdLine.SelectedIndex = 0;
                                }
                            }

                            // The saved value is selected only if it is in the list. For example,
                            // a saved "a.xml" is selected when that file was found; a file no
                            // longer in the folder leaves the prompt selected.
                            if (comboBoxCmdLine.Items.Contains(commandLineProperty))
                            {
                                this.comboBoxCmdLine.SelectedItem = commandLineProperty; // place saved value into the box
                            }
                        }

                        // DropDown style makes the list editable, so the user can pick a listed
                        // file or type over it.
                        this.comboBoxCmdLine.DropDownStyle = ComboBoxStyle.DropDown;
                        this.comboBoxCmdLine.EndUpdate();
                    }
                    }

                // Runs after both modes, including the no-files case; it is skipped by the
                // missing-folder return and by exceptions.
                ValidateCommandLine();
            }
            catch (Exception ex)
            {

                // Any failure, such as an unreadable folder, leaves the box showing the no-files
                // text. The package box shows the empty-package message and the command-line
                // controls are disabled.
                MessageBox.Show(ex.Message);
                LogException(ex);
                this.comboBoxCmdLine.Items.Add(OemDeployment.Properties.Resources.TSA_CommandLine_DefaultText_NoFilesFound);
                this.comboBoxCmdLine.SelectedItem = OemDeployment.Properties.Resources.TSA_CommandLine_DefaultText_NoFilesFound;
                this.comboBoxCmdLine.EndUpdate();
                ControlIsBusy = false;
                this.textBoxPackage.Text = OemDeployment.Properties.Resources.TSA_Package_Error_PackageEmpty;
                disableCommandLineControls();
            }
        }


        /// <summary>
        /// Fill the Sample dropdown with configItem names from the XML file
        /// </summary>
        /// <param name="node"></param>
        protected void FillCommandLines(XmlNode node)
        {
            // Fills the command-line box from the Name attributes of the node's CmdLineOption
            // children, puts the select prompt first, and then restores a matching saved value.
            LogLine("FillCommandLines:\tStarting...");
            // Options here come from the XML and not from package files, so the flag is cleared
            // for this mode.
            ConfigFilesInPackage = false;

            enableCommandLineControls();

            // read the child nodes for each of the sampleConfigItem nodes and fill the dropdown list
            this.comboBoxCmdLine.BeginUpdate();
            ControlIsBusy = true;
            this.comboBoxCmdLine.Items.Clear();

            LogLine("FillCommandLines:\tnow reading XML for sample command lines");

            // fill the control with the "Name" attributes of the commandline nodes
            XmlNodeList cmdLineOptionNodes = IntegrationKitUtilities.GetXmlNodeList(node, "./CmdLineOption");

            if ((cmdLineOptionNodes != null) && (cmdLineOptionNodes.Count > 0))
            {
                // Password controls are disabled when the action offers predefined command-line
                // options.
                disablePasswordControls();

                // there are child nodes of "cmd line option" type - read them in and put them in the appropriate place
                for (int cmdLineCtr = 0; cmdLineCtr < cmdLineOptionNodes.Count; cmdLineCtr++)
                {
                    string cmdLineName = IntegrationKitUtilities.GetXmlAttribute(cmdLineOptionNodes[cmdLineCtr], "Name");

                    // Options without a Name are skipped, so the list can end up shorter than the
                    // number of nodes.
                    if (!String.IsNullOrEmpty(cmdLineName))
                    {
                        comboBoxCmdLine.Items.Add(cmdLineName);
                    }
                }
            }
            else
            {
                LogLine("FillCommandLines:\tno 'CmdLineOption' child nodes found");
            }



            ControlIsBusy = false;

            // set the default Value in the commandline dropdown
            comboBoxCmdLine.Items.Insert(0, OemDeployment.Properties.Resources.TSA_Controls_DefaultSelectText);
            comboBoxCmdLine.SelectedItem = OemDeployment.Properties.Resources.TSA_Controls_DefaultSelectText;
            LogLine("FillCommandLines:\tsetting defaultpropertyValuee to '" + OemDeployment.Properties.Resources.TSA_Controls_DefaultSelectText + "'");

            string commandLinePropertyValue = string.Empty;
            // The saved command line is used only when the saved configuration and action match
            // the current ones; otherwise it stays empty and nothing is restored.
            if (ConfigurationAndActionSelectedAreSavedValues())
            {
                commandLinePropertyValue = GetPropertyFromValuesXml(PropertiesXml, "CommandLine");
            }


            // More than one item means at least one named option exists. For example, two options
            // give three items and an editable drop-down list.
            if (comboBoxCmdLine.Items.Count > 1)
            {
                this.comboBoxCmdLine.DropDownStyle = ComboBoxStyle.DropDown;
                LogLine("FillCommandLines:\tsetting box to dropdown");

                // if there was a saved property value for the command line parameter, place it in the box
                if ((!string.IsNullOrEmpty(commandLinePropertyValue)) &&
                    (String.Compare(commandLinePropertyValue, OemDeployment.Properties.Resources.TSA_Controls_DefaultSelectText, StringComparison.OrdinalIgnoreCase) != 0))
                {
                    LogLine("FillCommandLines:\tinserting saved property value from PropertyManager");

                    // A saved value that is not among the options is inserted at index 0, ahead of
                    // the prompt.
                    if (!comboBoxCmdLine.Items.Contains(commandLinePropertyValue))
                    {
                        comboBoxCmdLine.Items.Insert(0, commandLinePropertyValue); // insert in place
                    }

                    this.comboBoxCmdLine.SelectedItem = commandLinePropertyValue; // select it
                    // The command line is marked valid on restore without being checked against
                    // the option list.
                    this.isValidCmdLine = true; // set valid
                }
            }
            else
            {
                // With no named options only the prompt is present, so the box becomes a
                // single-line field for typing the command line.
                this.comboBoxCmdLine.DropDownStyle = ComboBoxStyle.Simple;
                LogLine("FillCommandLines:\tsetting box to single line");

                // if there was a saved property Value for the command line parameter, place it in the box
                if ((!string.IsNullOrEmpty(commandLinePropertyValue)) &&
                    (String.Compare(commandLinePropertyValue, OemDeployment.Properties.Resources.TSA_Controls_DefaultSelectText, StringComparison.OrdinalIgnoreCase) != 0))
                {
                    LogLine("FillCommandLines:\tinserting saved property value from PropertyManager");
                    // In this branch the saved value is always inserted at index 0, in front of
                    // the prompt.
                    this.comboBoxCmdLine.Items.Insert(0, commandLinePropertyValue); // insert it
                    this.comboBoxCmdLine.SelectedItem = commandLinePropertyValue; // select it
                    this.isValidCmdLine = true; // set valid
                }
            }


            this.comboBoxCmdLine.EndUpdate();
            // ControlIsBusy was already cleared before the prompt was inserted; this repeats it
            // after EndUpdate.
            ControlIsBusy = false;
        }


        /// <summary>
        /// Fill the command line for the get action
        /// </summary>
        /// <param name="propertiesXmlDoc"></param>
        protected void FillCommandLineForGetAction(XmlDocument propertiesXmlDoc)
        {
            try
            {
                LogLine("FillCommandLineForGetAction:\tStarting...");
                // Without a selected package the method returns silently and leaves the controls
                // as they are.
                if (this.SelectedPackage == null)
                {
                    return;
                }

                // Builds the same "//ConfigurationType[@DisplayName='type']/action" query used by
                // FillPackageParameters, from the two combo boxes.
                XmlNode configurationNode = MasterConfigurationXml.DocumentElement.SelectSingleNode("//ConfigurationType[@DisplayName='" + IntegrationKitUtilities.GetComboBoxControlValue(comboBoxConfigType) + "']/" + IntegrationKitUtilities.GetComboBoxControlValue(comboBoxAction));

                if (configurationNode == null)
                {
                    MessageBox.Show("FillCommandLineForSetAction: Could not locate this action type in the XML file!");
                    LogLine("FillCommandLineForSetAction:\tError: Could not locate this action type in the XML file!");
                    return;
                }

                LogLine("FillCommandLineForGetAction:\tFound XML");

                // The viewer button is hidden for get actions before either filler runs.
                this.buttonLaunchViewer.Visible = false;

                string userInputType = IntegrationKitUtilities.GetXmlAttribute(configurationNode, "UserInputType");

                // An exact, case-sensitive comparison: only the lowercase values "cmdline" and
                // "filename" match.
                if (userInputType == "cmdline")
                {
                    LogLine("FillCommandLineForGetAction: \t>>>\tcalling FillCommandLines");
                    FillCommandLines(configurationNode);
                    LogLine("FillCommandLineForGetAction: \t<<<\treturned from FillCommandLines");
                }
                else if (userInputType == "filename")
                {
                    LogLine("FillCommandLineForGetAction:\t>>>\tcalling FillCmdLine_FileNames");
                    FillFileNamesInCommandLine(configurationNode, propertiesXmlDoc);
                    LogLine("FillCommandLineForGetAction:\t<<<\treturned from FillCmdLine_FileNames");

                }
                else
                {
                    // Any other value is only logged; the command-line box keeps its previous
                    // items.
                    LogLine("FillCommandLineForSetAction:\tError: actionType was neither 'cmdline' or 'filename' - error");
                }

            }

            catch (Exception ex)
            {
                MessageBox.Show("FillCommandLineForGetAction:\tException Error: " + ex.Message);
                LogException(ex);
                // Unlike the set filler, failures here also disable the command-line controls.
                disableCommandLineControls();
            }

        }

        /// <summary>
        /// Fill the command line for the Set action
        /// </summary>
        /// <param name="propertiesXmlDoc"></param>
        protected void FillCommandLineForSetAction(XmlDocument propertiesXmlDoc)
        {
            LogLine("FillCommandLineForSetAction:\tStarting...");
            // Returns when no package is selected or when either combo box still shows the select
            // prompt, so the lookup below always has real selections.
            if ((this.SelectedPackage == null) || IntegrationKitUtilities.GetComboBoxControlValue(comboBoxConfigType) == OemDeployment.Properties.Resources.TSA_Controls_DefaultSelectText ||
                    IntegrationKitUtilities.GetComboBoxControlValue(comboBoxAction) == OemDeployment.Properties.Resources.TSA_Controls_DefaultSelectText)
            {
                LogLine("FillCommandLineForSetAction:\tPackageID has not been set yet.");
                return;
            }



            LogLine("FillCommandLineForSetAction:\tFound package, config type and action are valid");
            try
            {
                string xmlNodeText = "//ConfigurationType[@DisplayName='" + IntegrationKitUtilities.GetComboBoxControlValue(comboBoxConfigType) +
                                    "']/" + IntegrationKitUtilities.GetComboBoxControlValue(comboBoxAction);
                XmlNode result = MasterConfigurationXml.DocumentElement.SelectSingleNode(xmlNodeText);

                if (result == null)
                {
                    MessageBox.Show("FillCommandLineForSetAction: Could not locate this action type in the XML file!");
                    LogLine("FillCommandLineForSetAction:\tError: Could not locate this action type in the XML file!");
                    return;
                }

                LogLine("FillCommandLineForSetAction:\tFound XML");
                string userInputType = IntegrationKitUtilities.GetXmlAttribute(result, "UserInputType");

                // Matching ignores case, so "FileName" and "filename" both go to the file-list
                // filler.
                if (string.Compare(userInputType, "cmdline", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    LogLine("FillCommandLineForSetAction:\t>>>\tcallinFillCommandLineses");
                    FillCommandLines(result);
                    LogLine("FillCommandLineForSetAction:\t<<<\treturned froFillCommandLineses");
                }
                else if (string.Compare(userInputType, "filename", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    LogLine("FillCommandLineForSetAction:\t>>>\tcallinFillCmdLine_FileNames");
                    FillFileNamesInCommandLine(result, propertiesXmlDoc);
                    LogLine("FillCommandLineForSetAction:\t<<<\treturned froFillCmdLine_FileNames");

                }
                else
                {
                    LogLine("FillCommandLineForSetAction:\tError: actionType was neither 'cmdline' or 'filename' - error");
                }

            }
            catch (Exception ex)
            {
                // Exceptions are shown and logged, but the controls are left in whatever state the
                // failed filler left them.
                MessageBox.Show(ex.Message);
                LogException(ex);
            }

            LogLine("FillCommandLineForSetAction:\tending...");
        }



        /// <summary>
        /// Fill the Additional Command Line info
        /// </summary>
        protected void FillAdditionalCommandLine()
        {
            // Fills the additional command-line box from the AddlCmdLineOption children, sets the
            // parameters check box from the XML default or the saved value, and restores a
            // matching saved entry.
            LogLine("FillAdditionalCommandLine:\tStarting...");
            try
            {
                // Only the configuration type and action are checked here; the package selection
                // does not matter for additional parameters.
                if (!IsValidConfigType || !IsValidAction)
                {
                    LogLine("FillAdditionalCommandLine:\tthere are errors on the config type or action type - skipping");
                    disableAdditionalCommandLineControls();
                    return;
                }



                // The items are cleared before any lookup, so every early return below leaves the
                // box empty as well as disabled.
                comboBoxAddlCmdLine.Items.Clear();

                string nodeText = "//ConfigurationType[@DisplayName='" + IntegrationKitUtilities.GetComboBoxControlValue(comboBoxConfigType) +
                    "']/" + IntegrationKitUtilities.GetComboBoxControlValue(comboBoxAction);
                // look up XML
                XmlNode nodePkg = IntegrationKitUtilities.GetXmlNode(MasterConfigurationXml, nodeText);

                // see if the node exists
                if (nodePkg == null)
                {
                    LogLine("FillAdditionalCommandLine:\t nodepkg was null");
                    disableAdditionalCommandLineControls();
                    return;
                }

                // confirm that the XML specifies that this action type allowed additional cmd line parameters
                if (string.Compare(IntegrationKitUtilities.GetXmlAttribute(nodePkg,
                    "AddlCmdLineEnabled"), "true", StringComparison.OrdinalIgnoreCase) != 0)
                {
                    LogLine("FillAdditionalCommandLine:\t AddlCmdLine was false");
                    disableAdditionalCommandLineControls();
                    return;
                }

                // confirm that the node has child nodes
                if (!nodePkg.HasChildNodes)
                {
                    LogLine("FillAdditionalCommandLine:\t did not find XML node!!!");
                    disableAdditionalCommandLineControls();
                    return;
                }

                // Controls are enabled only after the node exists, allows extra parameters and has
                // children.
                enableAdditionalCommandLineControls();

                // read the child nodes for each of the "AddlCmdLineOption" nodes and fill the dropdown list
                this.ControlIsBusy = true;
                comboBoxAddlCmdLine.BeginUpdate();
                LogLine("FillAdditionalCommandLine:\tfound XML info for this config type and action - now reading XML");

                // get all the child nodes and write their "Name" attributes into the combo box

                nodeText = "//ConfigurationType[@DisplayName='" + IntegrationKitUtilities.GetComboBoxControlValue(comboBoxConfigType)
                + "']/" + IntegrationKitUtilities.GetComboBoxControlValue(comboBoxAction) + @"/AddlCmdLineOption";

                XmlNodeList nodes = IntegrationKitUtilities.GetXmlNodeList(nodePkg, nodeText);

                if ((nodes != null) && (nodes.Count > 0))
                {
                    for (int i = 0; i < nodes.Count; i++)
                    {
                        string name = IntegrationKitUtilities.GetXmlAttribute(nodes[i], "Name");

                        if (name != null)
                        {
                            comboBoxAddlCmdLine.Items.Add(name);
                        }
                    }
                }
                else
                {
                    LogLine("FillAdditionalCommandLine:\t AddlCmdLineNodes was null");
                }

                // set the number of lines in the dropdown list
                if (comboBoxAddlCmdLine.Items.Count < 2)
                {
                    this.comboBoxAddlCmdLine.DropDownStyle = ComboBoxStyle.Simple;
                    LogLine("FillAdditionalCommandLine:\t setting box to single line");

                    if (OemDeployment.Properties.Resources.TSA_AddlCmdLineDefaultText != null)
                    {
                        comboBoxAddlCmdLine.Items.Insert(0, OemDeployment.Properties.Resources.TSA_AddlCmdLineDefaultText);
                        comboBoxAddlCmdLine.SelectedItem = OemDeployment.Properties.Resources.TSA_AddlCmdLineDefaultText;
                    }
                }
                else
                {
                    this.comboBoxAddlCmdLine.DropDownStyle = ComboBoxStyle.DropDown;
                    LogLine("FillAdditionalCommandLine:\t setting box to dropdown");

                    if (OemDeployment.Properties.Resources.TSA_AddlCmdLineDefaultText != null)
                    {
                        comboBoxAddlCmdLine.Items.Insert(0, OemDeployment.Properties.Resources.TSA_AddlCmdLineDefaultText);
                        comboBoxAddlCmdLine.SelectedItem = OemDeployment.Properties.Resources.TSA_AddlCmdLineDefaultText;
                    }

                }

                // placeholder for later in this function
                string itemsInComboBox = string.Empty;


                // If the XML specifies that additional cmd line is checked by default, check it AND gray it out. 
                if ((string.Equals(IntegrationKitUtilities.GetXmlAttribute(nodePkg, "AddlCmdLineChecked"), "true", StringComparison.OrdinalIgnoreCase)) ||
                    (string.Equals(GetPropertyFromValuesXml(PropertiesXml, "CkAddlCmdLine"), "true", StringComparison.OrdinalIgnoreCase)))
                {
                    checkBoxCmdLineParameters.Checked = true;
                }
                else
                {
                    checkBoxCmdLineParameters.Checked = false;
                }

                // When the XML forces the check box on, it is also disabled so the user cannot
                // clear it.
                if (string.Equals(IntegrationKitUtilities.GetXmlAttribute(nodePkg, "AddlCmdLineChecked"), "true", StringComparison.OrdinalIgnoreCase))
                {
                    checkBoxCmdLineParameters.Enabled = false;
                }
                else
                {
                    checkBoxCmdLineParameters.Enabled = true;
                }

                // if there's a saved value present for this action, and it's for the same action as is selected, fill it in
                if (ConfigurationAndActionSelectedAreSavedValues())
                {
                    itemsInComboBox = GetPropertyFromValuesXml(PropertiesXml, "AddlCmdLine");
                }

                // A restored value that is not the default text is selected if listed, or
                // otherwise inserted at index 0. In both cases the additional command line is
                // marked valid.
                if ((!string.IsNullOrEmpty(itemsInComboBox)) &&
                    (String.Compare(itemsInComboBox, OemDeployment.Properties.Resources.TSA_AddlCmdLineDefaultText, StringComparison.OrdinalIgnoreCase) != 0))
                {
                    LogLine("FillAdditionalCommandLine:\tinserting saved property value from PropertyManager");

                    if (comboBoxAddlCmdLine.Items.Contains(itemsInComboBox))
                    {
                        comboBoxAddlCmdLine.SelectedItem = itemsInComboBox;
                    }
                    else
                    {
                        comboBoxAddlCmdLine.Items.Insert(0, itemsInComboBox);
                        comboBoxAddlCmdLine.SelectedItem = itemsInComboBox;
                    }

                    this.IsValidAdditionalCommandLine = true;
                }

                ControlIsBusy = false;
                comboBoxAddlCmdLine.EndUpdate();
            }
            catch (Exception ex)
            {
                // On failure the controls are disabled, the field is marked invalid and
                // ControlIsBusy is cleared, so the page does not stay in the busy state.
                disableAdditionalCommandLineControls();
                isValidAdditionalCommandLine = false;
                MessageBox.Show(ex.Message);
                LogException(ex);
                this.ControlIsBusy = false;
            }
        }


        /// <summary>
        /// Fill in the saved timeout
        /// </summary>
        protected void FillTimeout()
        {
            LogLine("FillTimeout(): starting...");
            // Reads the saved timeout from the PropertiesXml member, not from the document passed
            // to FillPackageParameters.
            string timeout = GetPropertyFromValuesXml(this.PropertiesXml, "Timeout");

            // The value is parsed with the invariant culture. A non-numeric value throws here, and
            // this method has no catch, so the caller's handler receives it. "0", a negative
            // number or an empty value takes the else branch.
            if ((!string.IsNullOrEmpty(timeout)) && (int.Parse(timeout, System.Globalization.CultureInfo.InvariantCulture) > 0))
            {
                // The value is parsed again for the spinner; a number outside the spinner's
                // Minimum and Maximum makes the Value setter throw ArgumentOutOfRangeException.
                this.numericUpDownTimeout.Value = (decimal)(int.Parse(GetPropertyFromValuesXml(this.PropertiesXml, "Timeout"), System.Globalization.CultureInfo.InvariantCulture));
                enableAllTimeoutControls();
            }
            else
            {
                // Without a positive saved timeout only the base timeout control is enabled, and
                // the spinner keeps its current value.
                enableTimeoutControl();
            }

            LogLine("FillTimeout(): ending...");
        }






        /// <summary>
        /// Fill in the saved brof the part of the TSA
        /// </summary>
        protected void FillReplacementBehavior()
        {
            // Restores which null-variable radio button is selected. Use-null wins when both saved
            // flags are "true", and it is also the default when neither is set.
            LogLine("FillReplacementBehavior(): starting...");
            // Comparisons ignore case using the current culture, so "True" and "TRUE" are both
            // accepted.
            if (string.Compare(GetPropertyFromValuesXml(PropertiesXml, "CkUseNullVariable"), "true", StringComparison.CurrentCultureIgnoreCase) == 0)
            {
                radioUseNullVariable.Checked = true;
            }
            else if (string.Compare(GetPropertyFromValuesXml(PropertiesXml, "CkFailOnNullVariable"), "true", StringComparison.CurrentCultureIgnoreCase) == 0)
            {
                radioFailOnNullVariable.Checked = true;
            }
            else
            {
                radioUseNullVariable.Checked = true;
            }
            LogLine("FillReplacementBehavior(): ending...");
        }




        /// <summary>
        /// Fill in the saved of the part of the TSA
        /// </summary>
        protected void FillFileVariableReplacement()
        {
            LogLine("FillFileVariableReplacement(): starting...");
            // The replacement controls are enabled before the saved state is applied, so the check
            // box is always usable after this call.
            enableParameterReplacementControls();

            // Only a saved CkParameterReplacement of "true", case ignored, checks the box; a
            // missing or other value clears it.
            if (string.Compare(GetPropertyFromValuesXml(PropertiesXml, "CkParameterReplacement"), "true", StringComparison.CurrentCultureIgnoreCase) == 0)
            {
                checkBoxReplaceVarsInFiles.Checked = true;
            }
            else
            {
                checkBoxReplaceVarsInFiles.Checked = false;
            }
            LogLine("FillFileVariableReplacement(): ending...");
        }


        /// <summary>
        /// Insert the saved value for the replace pw behavior using either the 
        /// value in the package or the saved property value - whichever is valid
        /// </summary>
        protected void FillReplacePasswordVar()
        {
            // The task password from the property manager takes priority; the saved CkUsePassword
            // flag is used only when that password is empty.
            LogLine("FillReplacePasswordVar():  Starting...");

            try
            {

                // if the one from the property grid isn't null, use it - package always wins.
                // try to grab the var if it's in there
                string taskSecurePW = IntegrationKitUtilities.GetPropertyManagerStringProperty(MyPropertyManager, "TaskPassword");

                // if the one from the package is not null, show it
                if ((taskSecurePW != null) && (!string.IsNullOrEmpty(taskSecurePW)))
                {
                    // When a package password exists, the replace check box is ticked and both
                    // password boxes are filled with it.
                    enablePasswordControls();
                    checkBoxReplacePassword.Checked = true;
                    textBoxReplacePW.Text = taskSecurePW;
                    textBoxReplacePWVerify.Text = taskSecurePW;
                    textBoxReplacePWVerify.UseSystemPasswordChar = true; // read from package

                    // The verify box is masked and disabled because its value came from the
                    // package and needs no second entry; the main box's masking is not changed
                    // here.
                    textBoxReplacePWVerify.Enabled = false;
                }
                else
                {
                    // show the one from the saved property grid
                    enablePasswordControls();

                    // Without a package password, the check box follows the saved CkUsePassword
                    // flag (case ignored), and both boxes are emptied so the user must type the
                    // password again.
                    if (string.Compare(GetPropertyFromValuesXml(PropertiesXml, "CkUsePassword"), "true", StringComparison.CurrentCultureIgnoreCase) == 0)
                    {
                        checkBoxReplacePassword.Checked = true;
                    }
                    else
                    {
                        checkBoxReplacePassword.Checked = false;
                    }

                    textBoxReplacePW.Text = string.Empty;
                    textBoxReplacePWVerify.Text = string.Empty;
                    textBoxReplacePWVerify.UseSystemPasswordChar = true;

                    LogLine("FillReplacePasswordVar():  Password controls enabled.");
                }

            }
            catch (Exception ex)
            {
                // Failures are only logged; no message box is shown, and the password controls
                // stay as they were when the exception occurred.
                LogException(ex);
            }
        }
    }
}
