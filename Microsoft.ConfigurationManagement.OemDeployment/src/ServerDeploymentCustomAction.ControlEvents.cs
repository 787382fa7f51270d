/*
 * Handles the control events of a task sequence step editor page: each handler responds to one
 * control change by enabling, hiding or clearing the dependent controls, re-running validation,
 * and setting the dirty flag. Validation goes through ValidateTab1/2/3 or a narrower validator.
 * Each validator sets a validity property such as IsValidCmdLine or IsValidLogPath, which the
 * handler then reads to decide whether to call SetMyDirtyFlag(true). Several selection handlers do
 * nothing while ControlIsBusy is set. The retain-network-settings handler also does nothing until
 * Initialized is true. The configuration type drives a fixed chain: action types are filled first,
 * then the package, then the package parameters, and each step depends on the one before being
 * valid. Help text and the editor to launch are looked up in MasterConfigurationXml by the display
 * name of the selected configuration type.
 */
namespace Microsoft.ConfigurationManagement.OemDeployment
{
    using Microsoft.ConfigurationManagement.IntegrationDevelopmentKit;
    using Microsoft.ConfigurationManagement.AdminConsole.TaskSequenceEditor;
    using System;
    using System.Windows.Forms;
    using System.Xml;

    #region Class ServerDeploymentCustomAction

    public partial class ServerDeploymentCustomAction : SmsOsdEditorPageControl
    {
        #region Control Events

        /// <summary>
        /// Click event handler for the help button - determine service type, then start help viewer
        /// </summary>
        private void buttonParametersHelp_Click(object sender, EventArgs e)
        {
            LogLine("buttonParametersHelp_Click:\tStarting...");

            // An exception from the XML lookup, the attribute reads or the viewer is logged here
            // and not shown to the user, so a help failure does not escape the click handler.
            try
            {
                // pass the button tag to help viewer
                String Title = IntegrationKitUtilities.GetComboBoxControlValue(comboBoxConfigType) + " Help";
                String NoteText = "  ";
                String Content = String.Empty;
                // The XPath is built from the selected combo text. For example, selecting "X"
                // gives //ConfigurationType[@DisplayName='X']/ParamsHelpText. If no node matches,
                // the else branch hides the help button instead of showing anything.
                XmlNode Node = MasterConfigurationXml.DocumentElement.SelectSingleNode("//ConfigurationType[@DisplayName='" + IntegrationKitUtilities.GetComboBoxControlValue(comboBoxConfigType) + "']/ParamsHelpText");
                if (Node != null)
                {
                    String ContentType = IntegrationKitUtilities.GetXmlAttribute(Node, "Format");
                    // The Format attribute is compared upper-cased, so "html", "Html" and "HTML"
                    // all match. HTML, TXT and XML open the built-in viewer, CHM opens Windows
                    // help, and any other format does nothing.
                    if ((ContentType.ToUpperInvariant() == "HTML") || (ContentType.ToUpperInvariant() == "TXT") || (ContentType.ToUpperInvariant() == "XML"))
                    {
                        // The help text comes from the button's Tag, which is set elsewhere in the
                        // class. The XML node here only supplies the format.
                        Content = (String)buttonParametersHelp.Tag;
                        LogLine("buttonParametersHelp_Click:\tpassing to viewer: ");
                        LogLine("Title:       " + Title);
                        LogLine("NoteText:    " + NoteText);
                        LogLine("Content:     " + Content);
                        LogLine("ContentType: " + ContentType);

                        if (Content != null)
                        {
                            LogLine("buttonParametersHelp_Click:\tStarting Help Viewer...");
                        }
                        else
                        {
                            LogLine("buttonParametersHelp_Click:\tbutton tag content was null!");
                            // Substituting an error message means the viewer still opens, with
                            // something readable, when the Tag was empty.
                            Content = "\n\nError: Could not load help contents to display";
                        }

                        // Open the Integration Kit Text Editor to display the content 
                        TextEditor TxtEd = new TextEditor();
                        TxtEd.Text = Title;
                        // The viewer is read-only, and ShowDialog makes it modal, so the page
                        // waits until the user closes it.
                        TxtEd.ActionType = "readonly";

                        // Pass in the desired content;
                        if ((ContentType.ToUpperInvariant() == "TXT") || (ContentType.ToUpperInvariant() == "XML"))
                        {
                            TxtEd.EditText = Content;
                        }
                        else if (ContentType.ToUpperInvariant() == "HTML")
                        {
                            TxtEd.EditHtml = Content;
                        }
                        TxtEd.ShowDialog();
                    }
                    else if (ContentType.ToUpperInvariant() == "CHM")
                    {
                        // For CHM, the help file and the topic are read from the HelpFile and
                        // HelpTopic attributes of the same ParamsHelpText node, and the page is
                        // passed as the parent window.
                        Help.ShowHelp(this, IntegrationKitUtilities.GetXmlAttribute(Node, "HelpFile"), HelpNavigator.Topic, IntegrationKitUtilities.GetXmlAttribute(Node, "HelpTopic"));
                    }
                }
                else
                {
                    LogLine("ComboBoxConfigType_SelectedIndexChanged:\tCould not find any parameters help for this configuration/action type");
                    // Hiding the button stops the user from asking for help on a configuration
                    // type that has no ParamsHelpText entry.
                    buttonParametersHelp.Visible = false;
                }
            }
            catch (Exception Ex)
            {
                LogException(Ex);
            }
        }

        /// <summary>
        /// Click event on TabPage1 that can be used to validate tabs if user doesn't visit  Tabs 1..3 before switching to Tab 4
        /// </summary>
        private void tabPage1_Click(object sender, EventArgs e)
        {
            // Runs the three tab validators in order, so errors on tabs the user never opened are
            // still flagged.
            ValidateTab1();
            ValidateTab2();
            ValidateTab3();
        }

        private void comboBoxConfigurationType_SelectedIndexChanged(object sender, EventArgs e)
        {
            // While ControlIsBusy is set, selection changes are ignored, so filling this combo
            // from code does not re-run the whole fill chain.
            if (!ControlIsBusy)
            {
                try
                {
                    LogLine("ComboBoxConfigType_SelectedIndexChanged:\tStarting...");
                    // ValidateConfigurationType sets IsValidConfigType, which picks between the
                    // fill branch and the disable-everything branch below.
                    ValidateConfigurationType();

                    // Fill the files:
                    if (IsValidConfigType)
                    {
                        // Clearing the name before SetTaskStepName keeps a name built for the
                        // previous configuration type from carrying over.
                        textBoxName.Text = String.Empty;          // Wipe out the name, it is no longer valid
                        SetTaskStepName();
                        FillHelpButton();
                        // Action types are filled first because their validity, read through
                        // IsValidAction, decides whether the package and parameters can be loaded
                        // at all.
                        FillActionTypes(PropertiesXml);

                        if (IsValidAction)
                        {
                            // If the current package is still valid, only its parameters are
                            // refilled and the page is marked dirty. Otherwise the package list is
                            // refilled before the parameters, and the dirty flag is left as it
                            // was.
                            ValidatePackage();
                            if (IsValidPackage)
                            {
                                FillPackageParameters(PropertiesXml);
                                SetMyDirtyFlag(true);
                            }
                            else
                            {
                                FillPackage(PropertiesXml);
                                FillPackageParameters(PropertiesXml);
                            }
                        }
                        else
                        {
                            // Without a valid action there is no command line to build, so both
                            // command line groups are turned off.
                            disableCommandLineControls();
                            disableAdditionalCommandLineControls();
                        }
                    }
                    else
                    {
                        // With no valid configuration type, every dependent group is disabled and
                        // the help button is hidden, so nothing can be edited against a missing
                        // type.
                        disableActionTypeControls();
                        disablePackageControls();
                        disableCommandLineControls();
                        disableAdditionalCommandLineControls();
                        disablePasswordControls();
                        disableParameterReplacementControls();
                        disableLogControls();
                        buttonParametersHelp.Visible = false;
                    }
                    LogLine("comboBoxConfigurationType_SelectedIndexChanged: Ending ...");
                }
                catch (Exception Ex)
                {
                    // Unlike the help click, failures here are both shown in a message box and
                    // logged.
                    MessageBox.Show(Ex.Message);
                    LogException(Ex);
                }
            }
        }

        /// <summary>
        /// Selection changes to the available actions will force a check to the selection and update certain data as needed.
        /// </summary>
        private void comboBoxAction_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!ControlIsBusy)
            {
                LogLine("comboBoxAction_SelectedIndexChanged: Starting...");
                try
                {
                    // ValidateAction sets isValidAction. Nothing below runs when it is false, so
                    // an invalid action leaves the package and its parameters as they were.
                    ValidateAction();
                    if (isValidAction)
                    {
                        SetTaskStepName();
                        FillPackage(PropertiesXml);
                        FillPackageParameters(PropertiesXml);

                        // Get actions always keep the log path controls enabled. For other actions
                        // the path controls are disabled only when log collection is off, because
                        // collecting logs also needs them.
                        if (IsGetAction())
                        {
                            // Need to enable log path controls for Get actions
                            enableLogPathControls();
                        }
                        else if (!checkBoxCollectLogs.Checked)
                        {
                            // Need to clear out Log Collection and path controls for Action requiring stored network credentials
                            disableLogPathControls();
                        }
                        // After refilling the package and parameters, every control is
                        // re-validated, and the page is marked dirty whatever the result.
                        ValidateAllControls();
                        SetMyDirtyFlag(true);
                    }
                }
                catch (Exception Ex)
                {
                    LogException(Ex);
                }
                LogLine("comboBoxAction_SelectedIndexChanged:\tEnding...");
            }
        }

        private void comboBoxCommandLine_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!ControlIsBusy)
            {
                LogLine("comboBoxCommandLine_SelectedIndexChanged:\tStarting...");
                // The launch button caption follows the command line choice, compared
                // case-insensitively under the current culture. The create text gives the Create
                // caption, the import text gives Import, the built-by-editor text gives Launch,
                // and any other entry, including typed text, gives the default caption.
                if (String.Compare(IntegrationKitUtilities.GetComboBoxControlValue(comboBoxCmdLine), Microsoft.ConfigurationManagement.OemDeployment.Properties.Resources.TSA_CommandLine_DefaultText_ConfigurationFileCreateSelectionText, StringComparison.CurrentCultureIgnoreCase) == 0)
                {
                    buttonLaunchViewer.Text = Microsoft.ConfigurationManagement.OemDeployment.Properties.Resources.TSA_LaunchButton_Text_Create;
                }
                else if (String.Compare(IntegrationKitUtilities.GetComboBoxControlValue(comboBoxCmdLine), Microsoft.ConfigurationManagement.OemDeployment.Properties.Resources.TSA_CommandLine_DefaultText_ConfigurationFileImportSelectionText, StringComparison.CurrentCultureIgnoreCase) == 0)
                {
                    buttonLaunchViewer.Text = Microsoft.ConfigurationManagement.OemDeployment.Properties.Resources.TSA_LaunchButton_Text_Import;
                }
                else if (String.Compare(IntegrationKitUtilities.GetComboBoxControlValue(comboBoxCmdLine), Microsoft.ConfigurationManagement.OemDeployment.Properties.Resources.TSA_CommandLine_DefaultText_ConfigurationFileBuiltByEditor, StringComparison.CurrentCultureIgnoreCase) == 0)
                {
                    buttonLaunchViewer.Text =  Microsoft.ConfigurationManagement.OemDeployment.Properties.Resources.TSA_LaunchButton_Text_Launch;
                }
                else
                {
                    buttonLaunchViewer.Text = Microsoft.ConfigurationManagement.OemDeployment.Properties.Resources.TSA_LaunchButton_Text_Default;
                }
                // Validation runs after the caption is set. The page becomes dirty only when
                // IsValidCmdLine is true.
                ValidateTab1();
                if (IsValidCmdLine)
                {
                    SetMyDirtyFlag(true);
                }
            }
        }

        private void comboBoxCommandLine_Leave(object sender, EventArgs e)
        {
            // Need to ensure user removes/replaces use of default selections
            ValidateTab1();
        }

        private void buttonLaunchViewer_Click(object sender, EventArgs e)
        {
            LogLine("buttonLaunchViewer_Click:\tStarting...");

            // Gather:
            //   Task Step type
            //   Task Step action type
            //   Input file
            //   Input file editor to use
            XmlNode Node = MasterConfigurationXml.DocumentElement.SelectSingleNode("//ConfigurationType[@DisplayName='" + IntegrationKitUtilities.GetComboBoxControlValue(comboBoxConfigType) + "']/" + IntegrationKitUtilities.GetComboBoxControlValue(comboBoxAction));
            String EditorType = string.Empty;
            String ActionType = string.Empty;

            if (Node != null)
            {
                // The InputFileEditor attribute names the editor to launch. When it is null, the
                // else branch opens "texteditor" in edit mode instead.
                EditorType = IntegrationKitUtilities.GetXmlAttribute(Node, "InputFileEditor");
                if (EditorType != null)
                {
                    // Call the editor defined in the XML with the requested action
                    if (String.Compare(IntegrationKitUtilities.GetComboBoxControlValue(comboBoxCmdLine), Microsoft.ConfigurationManagement.OemDeployment.Properties.Resources.TSA_CommandLine_DefaultText_ConfigurationFileCreateSelectionText, StringComparison.CurrentCultureIgnoreCase) == 0)
                    {
                        ActionType = "create";
                    }
                    else if (String.Compare(IntegrationKitUtilities.GetComboBoxControlValue(comboBoxCmdLine), Microsoft.ConfigurationManagement.OemDeployment.Properties.Resources.TSA_CommandLine_DefaultText_ConfigurationFileImportSelectionText, StringComparison.CurrentCultureIgnoreCase) == 0)
                    {
                        ActionType = "import";
                    }
                    else
                    {
                        ActionType = "edit";
                    }
                    LaunchConfigurationEditor(EditorType, ActionType);
                }
                else
                {
                    LogLine("buttonLaunchViewer_Click:\tStartingTextEditorr...");
                    LaunchConfigurationEditor("texteditor", "edit");
                }
            }
        }

        /// <summary>
        /// CheckChanged event.  Enable/disable the additional command line box as the checkbox changes.
        /// </summary>
        private void checkBoxAdditionalCommandLine_CheckedChanged(object sender, EventArgs e)
        {
            LogLine("checkBoxAdditionalCommandLine_CheckedChanged:\tStarting...");
            LogLine("checkBoxAdditionalCommandLine_CheckedChanged:\tcheckBoxCmdLineParameters.Checked= " + checkBoxCmdLineParameters.Checked.ToString());
            // Checking the box shows and enables the combo. Unchecking only disables it and sets
            // SelectionLength to zero, so the combo stays visible and keeps its text.
            if (checkBoxCmdLineParameters.Checked)   // Use Additional Parameters?
            {
                comboBoxAddlCmdLine.Visible = true;
                comboBoxAddlCmdLine.Enabled = true;
            }
            else
            {
                comboBoxAddlCmdLine.SelectionLength = 0;
                comboBoxAddlCmdLine.Enabled = false;
            }
            // ValidateTab1 sets IsValidAdditionalCommandLine. The dirty flag is set only when that
            // flag is true.
            ValidateTab1();
            if (IsValidAdditionalCommandLine)
            {
                SetMyDirtyFlag(true);
            }
        }

        private void comboBoxAdditionalCommandLine_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!ControlIsBusy)
            {
                LogLine("comboBoxAdditionalCommandLine_SelectedIndexChanged:\tStarting/ending...");
                // The same tab 1 validation runs on a selection change, and again the page is
                // marked dirty only when the additional command line is valid.
                ValidateTab1();
                if (IsValidAdditionalCommandLine)
                {
                    SetMyDirtyFlag(true);
                }
            }
        }

        private void comboBoxAdditionalCommandLine_Leave(object sender, EventArgs e)
        {
            LogLine("comboBoxAdditionalCommandLine_Leave:\tStarting/ending...");
            // Leaving the combo re-validates tab 1 but never changes the dirty flag.
            ValidateTab1();
        }

        private void checkBoxTimeout_CheckedChanged(object sender, EventArgs e)
        {
            LogLine("checkBoxTimeout_CheckedChanged:\tStarting...");
            LogLine("checkBoxTimeout_CheckedChanged:\tcheckBoxTimeout.Checked= " + checkBoxTimeout.Checked);
            try
            {
                // The timeout value and its minutes label are enabled and disabled together.
                // Disabling them leaves the numeric value as it was.
                if (checkBoxTimeout.Checked)   // Use Timeout?
                {
                    numericUpDownTimeout.Enabled = true;
                    labelMinutes.Enabled = true;
                }
                else
                {
                    numericUpDownTimeout.Enabled = false;
                    labelMinutes.Enabled = false;
                }
                SetMyDirtyFlag(true);     // always force validate to enable save buttons...
            }
            catch (Exception Ex)
            {
                MessageBox.Show(Ex.Message);
                LogException(Ex);
            }
        }

        private void numericUpDownTimeout_ValueChanged(object sender, EventArgs e)
        {
            // There is no range check here. The NumericUpDown control keeps the value within its
            // own Minimum and Maximum.
            SetMyDirtyFlag(true);     // always force validate to enable save buttons...
        }

        /// <summary>
        /// Click event handler on TabPage2 that can be used to validate tabs if user doesn't visit  Tabs 1..3 before switching to Tab 4
        /// </summary>
        private void tabPage2_Click(object sender, EventArgs e)
        {
            // Does the same three-tab validation as the tab 1 click, for a user who clicks this
            // tab first.
            ValidateTab1();
            ValidateTab2();
            ValidateTab3();
        }

        private void radioUseNullVariable_CheckedChanged(object sender, EventArgs e)
        {
            // WinForms raises CheckedChanged on both the radio button being checked and the one
            // being cleared, so one click sets the flag twice, which has the same effect as
            // setting it once.
            SetMyDirtyFlag(true);
        }

        private void radioFailOnNullVariable_CheckedChanged(object sender, EventArgs e)
        {
            SetMyDirtyFlag(true);
        }

        private void checkBoxReplacePassword_CheckedChanged(object sender, EventArgs e)
        {
            // Unchecking clears and disables both password fields, so no earlier password stays on
            // the page. Checking enables them and writes the confirm prompt into the verify box
            // with masking off, so the prompt can be read.
            if (!checkBoxReplacePassword.Checked)    // Use replacement password?
            {
                textBoxReplacePW.Text = string.Empty;
                textBoxReplacePWVerify.Text = string.Empty;
                textBoxReplacePW.Enabled = false;
                textBoxReplacePWVerify.Enabled = false;
            }
            else
            {
                textBoxReplacePW.Enabled = true;
                textBoxReplacePWVerify.Enabled = true;
                textBoxReplacePWVerify.Text = Microsoft.ConfigurationManagement.OemDeployment.Properties.Resources.TSA_Password_DefaultText_ConfirmPassword;
                textBoxReplacePWVerify.UseSystemPasswordChar = false;
            }
            // ValidateTab2 sets IsValidVariablePassword. The page becomes dirty only when that
            // flag is true.
            ValidateTab2();
            if (IsValidVariablePassword)
            {
                SetMyDirtyFlag(true);
            }
        }

        private void textBoxReplacePassword_TextChanged(object sender, EventArgs e)
        {
            // The verify box is disabled after a successful confirmation (see the verify Leave
            // handler). Re-enabling it here forces the user to confirm again after any change to
            // the password.
            textBoxReplacePWVerify.Enabled = true;
            ValidateVariablePassword();
        }

        private void textBoxReplacePasswordVerify_Enter(object sender, EventArgs e)
        {
            // Entering the verify box while it shows the PasswordVerifyPrompt text clears it and
            // turns masking on, so the confirmation is typed hidden.
            if (textBoxReplacePWVerify.Text == Microsoft.ConfigurationManagement.OemDeployment.Properties.Resources.PasswordVerifyPrompt)
            {
                textBoxReplacePWVerify.Text = "";
                textBoxReplacePWVerify.UseSystemPasswordChar = true;
            }
        }

        private void textBoxReplacePasswordVerify_TextChanged(object sender, EventArgs e)
        {
            ValidateVariablePassword();
        }

        private void textBoxReplacePasswordVerify_Leave(object sender, EventArgs e)
        {
            // Leaving the verify box blank or whitespace-only puts the prompt back, unmasked. When
            // the password pair then validates, the verify box is locked until the password
            // changes.
            if (textBoxReplacePWVerify.Text.Trim().Length == 0)
            {
                textBoxReplacePWVerify.Text = Microsoft.ConfigurationManagement.OemDeployment.Properties.Resources.PasswordVerifyPrompt;
                textBoxReplacePWVerify.UseSystemPasswordChar = false;
            }
            ValidateTab2();
            if (IsValidVariablePassword)
            {
                textBoxReplacePWVerify.Enabled = false;
                SetMyDirtyFlag(true);
            }
        }

        private void checkBoxReplaceVariablesInFiles_CheckedChanged(object sender, EventArgs e)
        {
            if (checkBoxAddlVariables.Checked)    // Use AddlVariables?
            {
                dataGridAddlVariables.Visible = true;
                dataGridAddlVariables.Enabled = true;
            }
            else
            {
                dataGridAddlVariables.Visible = false;
                dataGridAddlVariables.Enabled = false;
                // Clearing the rows when the box is unchecked throws away every variable entered,
                // so checking the box again starts from an empty grid.
                dataGridAddlVariables.Rows.Clear();
            }
            SetMyDirtyFlag(true);     // always force validate to enable save buttons...
        }

        private void checkBoxAdditionalVariables_CheckedChanged(object sender, EventArgs e)
        {
            if (checkBoxAddlVariables.Checked)    // Use AddlVariables?
            {
                dataGridAddlVariables.Visible = true;
                dataGridAddlVariables.Enabled = true;
            }
            else
            {
                dataGridAddlVariables.Visible = false;
                dataGridAddlVariables.Enabled = false;
                // Unchecking removes all rows, and the new-row branch of the delete-cell click
                // handler unchecks this box when no data rows remain, so the grid and the checkbox
                // stay in step.
                dataGridAddlVariables.Rows.Clear();
            }
            SetMyDirtyFlag(true);     // always force validate to enable save buttons...
        }

        /// <summary>
        /// Always validate the datagrid contents on a per-cell basis.  This function checks against restricted and invalid names.  
        /// If pattern fails validation, set appropriate error in gridview.
        /// </summary>
        private void dataGridAdditionalVariables_CellValidating(object sender, DataGridViewCellValidatingEventArgs e)
        {
            // The column name is upper-cased before the switch, so "VariableName" and
            // "variablename" both reach the first case. Any column not listed only has its errors
            // cleared.
            switch (dataGridAddlVariables.Columns[e.ColumnIndex].Name.ToUpperInvariant())
            {
                case "VARIABLENAME":
                    // An empty name shows a message and reverts the cell with CancelEdit. The
                    // return skips the remaining checks, and e.Cancel is not set, so focus can
                    // still leave the cell.
                    if (String.IsNullOrEmpty(e.FormattedValue.ToString()))
                    {
                        MessageBox.Show(Microsoft.ConfigurationManagement.OemDeployment.Properties.Resources.TSA_DataGrid_Error_NoVarName);
                        dataGridAddlVariables.CancelEdit();
                        return;
                    }
                    // An invalid name marks both the cell and the error provider, and e.Cancel =
                    // true keeps the user in the cell until the name is fixed.
                    if (!IntegrationKitUtilities.IsValidVariableName(e.FormattedValue.ToString()))
                    {
                        dataGridAddlVariables.Rows[e.RowIndex].Cells[e.ColumnIndex].ErrorText = Microsoft.ConfigurationManagement.OemDeployment.Properties.Resources.TSA_DataGrid_Error_BadVarName;
                        epAddlVarList.SetError(dataGridAddlVariables, Microsoft.ConfigurationManagement.OemDeployment.Properties.Resources.TSA_DataGrid_Error_BadVarName);
                        MessageBox.Show(Microsoft.ConfigurationManagement.OemDeployment.Properties.Resources.TSA_DataGrid_Error_BadVarName);
                        e.Cancel = true;
                    }
                    else if ((e.RowIndex > 0) && (IntegrationKitUtilities.GridValueExists(e.FormattedValue.ToString(), dataGridAddlVariables)))
                    {
                        epAddlVarList.SetError(dataGridAddlVariables, Microsoft.ConfigurationManagement.OemDeployment.Properties.Resources.TSA_DataGrid_Error_VarExists);
                        MessageBox.Show(Microsoft.ConfigurationManagement.OemDeployment.Properties.Resources.TSA_DataGrid_Error_VarExists);
                        dataGridAddlVariables.CancelEdit();
                    }
                    break;
                case "VARIABLEVALUE":
                    // The value column has no checks, so any value, including an empty one, is
                    // accepted and earlier errors are cleared.
                    dataGridAddlVariables.Rows[e.RowIndex].Cells[e.ColumnIndex].ErrorText = "";
                    epAddlVarList.SetError(dataGridAddlVariables, "");
                    break;
                case "VARIABLETYPE":
                    // An empty type is handled like an empty name: a message, a reverted cell and
                    // an early return. A chosen type clears the errors.
                    if (String.IsNullOrEmpty(e.FormattedValue.ToString()))
                    {
                        epAddlVarList.SetError(dataGridAddlVariables, Microsoft.ConfigurationManagement.OemDeployment.Properties.Resources.TSA_DataGrid_Error_SelectType);
                        MessageBox.Show(Microsoft.ConfigurationManagement.OemDeployment.Properties.Resources.TSA_DataGrid_Error_SelectType);
                        dataGridAddlVariables.CancelEdit();
                        return;
                    }
                    else
                    {
                        dataGridAddlVariables.Rows[e.RowIndex].Cells[e.ColumnIndex].ErrorText = "";
                        epAddlVarList.SetError(dataGridAddlVariables, "");
                    }
                    break;
                default:
                    dataGridAddlVariables.Rows[e.RowIndex].Cells[e.ColumnIndex].ErrorText = "";
                    epAddlVarList.SetError(dataGridAddlVariables, "");
                    break;
            }
        }

        /// <summary>
        /// Once the validation completes remove any error content in the cell.
        /// </summary>
        private void dataGridAdditionalVariables_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            // This clears the row's ErrorText and the cell's ErrorText that CellValidating set, so
            // no cell error remains after the edit ends.
            dataGridAddlVariables.Rows[e.RowIndex].ErrorText = String.Empty;
            dataGridAddlVariables.Rows[e.RowIndex].Cells[e.ColumnIndex].ErrorText = String.Empty;
            // The dirty flag is set after every finished edit, even one that CellValidating
            // reverted.
            epAddlVarList.SetError(dataGridAddlVariables, "");
            SetMyDirtyFlag(true);     // always force validate to enable save buttons...
        }

        private void dataGridAdditionalVariables_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            // Header cells report an index of -1, so only clicks on real cells in the varDelete
            // column act as a delete.
            if ((e.RowIndex >= 0) && (e.ColumnIndex >= 0) && (dataGridAddlVariables.Columns[e.ColumnIndex].Name == "varDelete"))
            {
                // EndEdit commits any pending edit first, so CellValidating runs before the row is
                // removed.
                dataGridAddlVariables.EndEdit();
                // If the edit cell is NOT in a new row the simple delete the entire row
                if (!dataGridAddlVariables.CurrentRow.IsNewRow)
                {
                    // This removes the grid's current row. Clicking a cell makes its row current.
                    dataGridAddlVariables.Rows.Remove(dataGridAddlVariables.CurrentRow);
                }
                else // The edited cell IS in a new row - in this case we need to reset the additional variables checkbox
                {
                    // The new-row placeholder cannot be removed. If it is row 0, the grid has no
                    // data rows, so the feature is turned off by unchecking its checkbox, whose
                    // handler hides and clears the grid.
                    if (e.RowIndex == 0)
                    {
                        checkBoxAddlVariables.Checked = false;
                    }
                }
                SetMyDirtyFlag(true);     // always force validate to enable save buttons...
            }
        }

        /// <summary>
        /// Click event on TabPage3 that can be used to validate tabs if user doesn't visit  Tabs 1..3 before switching to Tab 4
        /// </summary>
        private void tabPage3_Click(object sender, EventArgs e)
        {
            ValidateTab1();
            ValidateTab2();
            // The same three-tab validation as the other tab clicks runs here.
            ValidateTab3();
        }

        /// <summary>
        /// Checkbox that determines if the logs are copied
        /// </summary>
        private void checkBoxCollectLogs_CheckedChanged(object sender, EventArgs e)
        {
            LogLine("checkBoxCollectLogs_CheckedChanged:\tStarting...");
            LogLine("checkBoxCollectLogs_CheckedChanged:\tcheckBoxCollectLogs.Checked= " + checkBoxCollectLogs.Checked);
            try
            {
                // Checking enables debug logging. The log path controls and the retain box are
                // enabled only when retain is not already checked, because retained settings keep
                // those path controls locked.
                if (checkBoxCollectLogs.Checked)
                {
                    if (!checkBoxRetainNetworkSettings.Checked)
                    {
                        checkBoxRetainNetworkSettings.Enabled = true;
                        enableLogPathControls();
                    }
                    checkBoxDebugLogging.Enabled = true;
                }
                else
                {
                    // Unchecking disables debug logging and also unchecks it, so a hidden debug
                    // setting cannot stay on. The path controls are disabled unless this is a Get
                    // action.
                    if (!IsGetAction())         // if this is a request of type "get <>", the network data should already be in this OSD.
                    {
                        disableLogPathControls();
                    }
                    checkBoxDebugLogging.Checked = false;
                    checkBoxDebugLogging.Enabled = false;
                }
                ValidateTab3();
                SetMyDirtyFlag(true);     // always force validate to enable save buttons...
            }
            catch (Exception Ex)
            {
                MessageBox.Show(Ex.Message);
                LogException(Ex);
            }
        }

        private void checkBoxDebugLogging_CheckedChanged(object sender, EventArgs e)
        {
            SetMyDirtyFlag(true);     // always force validate to enable save buttons...
        }

        private void checkBoxRetainNetworkSettings_CheckedChanged(object sender, EventArgs e)
        {
            LogLine("checkBoxRetainNetworkSettings_CheckedChanged:\tStarting...");
            LogLine("checkBoxRetainNetworkSettings_CheckedChanged:\tcheckBoxRetainNetworkSettings.Checked= " + checkBoxRetainNetworkSettings.Checked);
            try
            {
                // Until Initialized is set, any change to Checked returns at this point, although
                // the two log lines above still run.
                if (!Initialized)
                {
                    return;
                }
                if (checkBoxRetainNetworkSettings.Checked)  // If true, it should copy the settings from the logfilepath info...
                {
                    // When InsertPreviousNetworkSettings returns true, the copied path, account
                    // and password fields and the browse button are locked, so the values taken
                    // from the earlier step cannot be edited here.
                    if (InsertPreviousNetworkSettings())
                    {
                        // Lock down the control so the log path doesn't change underneath previous steps:
                        LogLine("checkBoxRetainNetworkSettings_CheckedChanged:\tInserted previous network path settings");
                        textBoxLogPath.Enabled = false;
                        textBoxLogPathAccount.Enabled = false;
                        textBoxLogPathPW.Enabled = false;
                        textBoxLogPathPWVerify.Enabled = false;
                        textBoxLogPathPWVerify.UseSystemPasswordChar = true;
                        buttonBrowseLogPath.Enabled = false;
                    }
                    else
                    {
                        // When nothing could be inserted and every path field is empty with no
                        // drive selected, the box is unchecked again, which runs this handler once
                        // more with Checked false, and a not-found message is shown. If some
                        // fields hold data, a partial message is shown and the box stays checked.
                        if ((String.IsNullOrEmpty(textBoxLogPath.Text)) &
                            (String.IsNullOrEmpty(textBoxLogPathAccount.Text)) &
                            (String.IsNullOrEmpty(textBoxLogPathPW.Text)) &
                            (comboBoxMappedDrive.SelectedIndex == -1))
                        {
                            checkBoxRetainNetworkSettings.Checked = false;
                            MessageBox.Show(Microsoft.ConfigurationManagement.OemDeployment.Properties.Resources.TSA_RetainNetworkFolder_Error_SettingsNotFound);
                            LogLine("checkBoxRetainNetworkSettings_CheckedChanged:\tNo prior network settings found to insert.");
                        }
                        else
                        {
                            MessageBox.Show(Microsoft.ConfigurationManagement.OemDeployment.Properties.Resources.TSA_RetainNetworkFolder_Error_SettingsNotFoundPartial);
                        }
                    }
                }
                else if ((checkBoxCollectLogs.Checked) || (IsGetAction()))
                {
                    LogLine("checkBoxRetainNetworkSettings_CheckedChanged:\tInserted previous network path settings");
                    enableLogPathControls();

                    //Now set the behavior of the drive letter info
                    checkBoxMapDrive.Enabled = true;
                    if (checkBoxMapDrive.Checked)
                    {
                        comboBoxMappedDrive.Enabled = true;
                    }
                    else
                    {
                        // Setting SelectedIndex to 0 raises SelectedIndexChanged, whose handler
                        // runs ValidateDrive unless ControlIsBusy is set.
                        comboBoxMappedDrive.SelectedIndex = 0;          // Default to clearing the selected item.
                        comboBoxMappedDrive.Enabled = false;
                    }
                }
                // Every branch that gets past the Initialized check ends with tab 3 validation and
                // the dirty flag.
                ValidateTab3();
                SetMyDirtyFlag(true);     // always force validate to enable save buttons...
            }
            catch (Exception Ex)
            {
                MessageBox.Show(Ex.Message);
                LogException(Ex);
            }
        }

        private void checkBoxMapDrive_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                // Checking the box enables the drive map control. Unchecking disables it only for
                // actions that are not Get actions, so a Get action keeps its drive mapping.
                if (checkBoxMapDrive.Checked)
                {
                    enableDriveMapControl();
                }
                else if (!IsGetAction())    // If we are requesting information back, need to retain the path
                {
                    disableDriveMapControl();
                }
                ValidateTab3();
                SetMyDirtyFlag(true);     // always force validate to enable save buttons...
            }
            catch (Exception Ex)
            {
                MessageBox.Show(Ex.Message);
                LogException(Ex);
            }
        }

        private void comboBoxMappedDrive_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!ControlIsBusy)
            {
                LogLine("comboBoxMappedDrive_SelectedIndexChanged:\tStarting...");
                LogLine("comboBoxMappedDrive_SelectedIndexChanged:\tcomboBoxMappedDrive.SelectedItem = " + IntegrationKitUtilities.GetComboBoxControlValue(comboBoxMappedDrive));
                // ValidateDrive sets IsValidDrive, and the page becomes dirty only when the drive
                // is valid. Tab 3 is re-validated either way.
                ValidateDrive();
                if (IsValidDrive)
                {
                    SetMyDirtyFlag(true);     // always force validate to enable save buttons...
                }
                ValidateTab3();
                LogLine("comboBoxMappedDrive_SelectedIndexChanged:\tEnding...");
            }
        }

        private void textBoxLogPath_TextChanged(object sender, EventArgs e)
        {
            // Validation runs on every keystroke, and the page becomes dirty only once
            // isValidLogPath is true.
            ValidateLogPath();
            if (isValidLogPath)
            {
                SetMyDirtyFlag(true);     // always force validate to enable save buttons...
            }
        }

        private void buttonBrowseLogPath_Click(object sender, EventArgs e)
        {
        }

        private void textBoxLogPathAccount_Leave(object sender, EventArgs e)
        {
            // A blank account gets the default placeholder text back on leave. The Enter handler
            // below clears it again by a case-insensitive match, so typed text equal to the
            // placeholder is also cleared.
            if (String.IsNullOrEmpty(textBoxLogPathAccount.Text))
            {
                textBoxLogPathAccount.Text = Microsoft.ConfigurationManagement.OemDeployment.Properties.Resources.TSA_LogFileAccount_DefaultText;
            }
            ValidateTab3();
        }

        private void textBoxLogPathAccount_Enter(object sender, EventArgs e)
        {
            if (String.Compare(textBoxLogPathAccount.Text, Microsoft.ConfigurationManagement.OemDeployment.Properties.Resources.TSA_LogFileAccount_DefaultText, StringComparison.CurrentCultureIgnoreCase) == 0)
            {
                textBoxLogPathAccount.Text = String.Empty;
            }
        }

        private void textBoxLogPathPassword_TextChanged(object sender, EventArgs e)
        {
            // Typing a password shows and re-enables the verify box, which is disabled after a
            // successful confirmation, so any change must be confirmed again.
            textBoxLogPathPWVerify.Visible = true;
            textBoxLogPathPWVerify.Enabled = true;
            ValidateLogPathPassword();
        }

        private void textBoxLogPathPassword_Enter(object sender, EventArgs e)
        {
            // Entering the password box clears a prompt left in the verify box and masks it, so it
            // is ready for the confirmation.
            if (textBoxLogPathPWVerify.Text == Microsoft.ConfigurationManagement.OemDeployment.Properties.Resources.PasswordVerifyPrompt)
            {
                textBoxLogPathPWVerify.Text = "";
                textBoxLogPathPWVerify.UseSystemPasswordChar = true;
            }
        }

        private void textBoxLogPathPassword_Leave(object sender, EventArgs e)
        {
            // Leaving the password box clears that prompt the same way before tab 3 is validated.
            if (textBoxLogPathPWVerify.Text == Microsoft.ConfigurationManagement.OemDeployment.Properties.Resources.PasswordVerifyPrompt)
            {
                textBoxLogPathPWVerify.Text = "";
                textBoxLogPathPWVerify.UseSystemPasswordChar = true;
            }
            ValidateTab3();
        }

        private void textBoxLogPathPasswordVerify_Enter(object sender, EventArgs e)
        {
            if (textBoxLogPathPWVerify.Text == Microsoft.ConfigurationManagement.OemDeployment.Properties.Resources.PasswordVerifyPrompt)
            {
                textBoxLogPathPWVerify.Text = "";
            }
            // Masking is turned on every time the box is entered, even when it already holds typed
            // text.
            textBoxLogPathPWVerify.UseSystemPasswordChar = true;
        }

        private void textBoxLogPathPasswordVerify_TextChanged(object sender, EventArgs e)
        {
            ValidateLogPathPassword();
        }

        private void textBoxLogPathPasswordVerify_Leave(object sender, EventArgs e)
        {
            // A blank or whitespace-only verify box gets the prompt back, unmasked. A valid pair
            // locks the verify box and marks the page dirty. The password TextChanged handler
            // unlocks it again.
            if (textBoxLogPathPWVerify.Text.Trim().Length == 0)
            {
                textBoxLogPathPWVerify.Text = Microsoft.ConfigurationManagement.OemDeployment.Properties.Resources.PasswordVerifyPrompt;
                textBoxLogPathPWVerify.UseSystemPasswordChar = false;
            }
            ValidateTab3();
            if (IsValidLogPathPassword)
            {
                textBoxLogPathPWVerify.Enabled = false;
                SetMyDirtyFlag(true);     // always force validate to enable save buttons...
            }
        }

        #endregion Control Events

    }

    #endregion Class ServerDeploymentCustomAction

}
