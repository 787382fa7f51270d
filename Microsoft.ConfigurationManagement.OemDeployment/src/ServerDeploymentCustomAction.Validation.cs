using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Forms;
using System.Xml;
using Microsoft.ConfigurationManagement.AdminConsole.TaskSequenceEditor;
using Microsoft.ConfigurationManagement.IntegrationDevelopmentKit;
using Microsoft.ConfigurationManagement.OemDeployment.Properties;

namespace Microsoft.ConfigurationManagement.OemDeployment
{
    /// <summary>
    /// This class handles display and user interaction for a Server Deployment custom action in a task sequence.
    /// </summary>
    public partial class ServerDeploymentCustomAction : SmsOsdEditorPageControl
    {
        #region Validation

        #region Setup ErrorProviders
        /// <summary>
        /// Creates the error providers for each control.
        /// </summary>
        protected virtual void SetupErrorProvider()
        {
            LogLine("SetupErrorProvider: starting...");

            try
            {
                // Error provider for Task Name.
                epTaskName = new ErrorProvider();
                epTaskName.SetIconAlignment(textBoxName, ErrorIconAlignment.MiddleRight);
                epTaskName.SetIconPadding(textBoxName, 2);
                epTaskName.BlinkStyle = ErrorBlinkStyle.NeverBlink;

                // Error provider for Task Description.
                epTaskDescription = new ErrorProvider();
                epTaskDescription.SetIconAlignment(textBoxDescription, ErrorIconAlignment.MiddleRight);
                epTaskDescription.SetIconPadding(textBoxDescription, 2);
                epTaskDescription.BlinkStyle = ErrorBlinkStyle.NeverBlink;

                // Error provider for Task comboBoxConfigType.
                epConfigType = new ErrorProvider();
                epConfigType.SetIconAlignment(comboBoxConfigType, ErrorIconAlignment.MiddleRight);
                epConfigType.SetIconPadding(comboBoxConfigType, 2);
                epConfigType.BlinkStyle = ErrorBlinkStyle.NeverBlink;

                // Error provider for Task comboBoxAction.
                epAction = new ErrorProvider();
                epAction.SetIconAlignment(comboBoxAction, ErrorIconAlignment.MiddleRight);
                epAction.SetIconPadding(comboBoxAction, 2);
                epAction.BlinkStyle = ErrorBlinkStyle.NeverBlink;

                // Error provider for Command Line.
                epCmdLine = new ErrorProvider();
                epCmdLine.SetIconAlignment(comboBoxCmdLine, ErrorIconAlignment.MiddleRight);
                epCmdLine.SetIconPadding(comboBoxCmdLine, 2);
                epCmdLine.BlinkStyle = ErrorBlinkStyle.NeverBlink;

                // Error provider for Additional Command Line
                epAddlCmdLine = new ErrorProvider();
                epAddlCmdLine.SetIconAlignment(comboBoxAddlCmdLine, ErrorIconAlignment.MiddleRight);
                epAddlCmdLine.SetIconPadding(comboBoxAddlCmdLine, 2);
                epAddlCmdLine.BlinkStyle = ErrorBlinkStyle.NeverBlink;

                // Error provider for Mapped Drive
                epMappedDrive = new ErrorProvider();
                epMappedDrive.SetIconAlignment(comboBoxMappedDrive, ErrorIconAlignment.MiddleRight);
                epMappedDrive.SetIconPadding(comboBoxMappedDrive, 2);
                epMappedDrive.BlinkStyle = ErrorBlinkStyle.NeverBlink;

                // Error provider for Variable Password
                epReplacePW1 = new ErrorProvider();
                epReplacePW1.SetIconAlignment(textBoxReplacePW, ErrorIconAlignment.MiddleRight);
                epReplacePW1.SetIconPadding(textBoxReplacePW, 2);
                epReplacePW1.BlinkStyle = ErrorBlinkStyle.NeverBlink;

                epReplacePW2 = new ErrorProvider();
                epReplacePW2.SetIconAlignment(textBoxReplacePWVerify, ErrorIconAlignment.MiddleRight);
                epReplacePW2.SetIconPadding(textBoxReplacePWVerify, 2);
                epReplacePW2.BlinkStyle = ErrorBlinkStyle.NeverBlink;

                // Error provider for Log path password
                epLogPathPW1 = new ErrorProvider();
                epLogPathPW1.SetIconAlignment(textBoxLogPathPW, ErrorIconAlignment.MiddleRight);
                epLogPathPW1.SetIconPadding(textBoxLogPathPW, 2);
                epLogPathPW1.BlinkStyle = ErrorBlinkStyle.NeverBlink;

                epLogPathPW2 = new ErrorProvider();
                epLogPathPW2.SetIconAlignment(textBoxLogPathPWVerify, ErrorIconAlignment.MiddleRight);
                epLogPathPW2.SetIconPadding(textBoxLogPathPWVerify, 2);
                epLogPathPW2.BlinkStyle = ErrorBlinkStyle.NeverBlink;

                // Error provider for Log path
                epLogPath = new ErrorProvider();
                epLogPath.SetIconAlignment(textBoxLogPath, ErrorIconAlignment.MiddleRight);
                epLogPath.SetIconPadding(textBoxLogPath, 2);
                epLogPath.BlinkStyle = ErrorBlinkStyle.NeverBlink;

                // Error Provider for the LogPathAccount control.
                epLogPathAccount = new ErrorProvider();
                epLogPathAccount.SetIconAlignment(textBoxLogPathAccount, ErrorIconAlignment.MiddleRight);
                epLogPathAccount.SetIconPadding(textBoxLogPathAccount, 2);
                epLogPathAccount.BlinkStyle = ErrorBlinkStyle.NeverBlink;

                // Error provider for Addl Vars
                epAddlVarList = new ErrorProvider();
                epAddlVarList.SetIconAlignment(dataGridAddlVariables, ErrorIconAlignment.MiddleRight);
                epAddlVarList.SetIconPadding(dataGridAddlVariables, 2);
                epAddlVarList.BlinkStyle = ErrorBlinkStyle.NeverBlink;

                LogLine("SetupErrorProvider:\tDone setting up providers.");
            }
            catch (Exception ex)
            {
                LogException(ex);
            }
        }
        #endregion Setup ErrorProviders

        /// <summary>
        /// Performs validation of all controls on all tabs.
        /// This is used when switching between tabs to ensure that users have not entered invalid data.
        /// </summary>
        protected void ValidateAllControls()
        {
            LogLine("ValidateAllControls:\tStarting...");

            try
            {
                // Validate work on each config tab.
                ValidateTaskName();
                ValidateTaskDescription();

                // Validate tab 1
                ValidateTab1();

                // Validate Tab 2
                ValidateTab2();

                // Validate tab 3
                ValidateTab3();

                LogLine("ValidateAllControls:\tEnding...");
            }
            catch (Exception ex)
            {
                LogException(ex);
            }
        }
        /// <summary>
        /// To be called after validating all controls, this function checks the validity flags for each field
        /// on each tab and returns true only if all are valid. This can be used to enable or disable buttons (such
        /// as an OK button): the button is only enabled when all fields are valid.
        /// </summary>
        protected bool AllControlsAreValid()
        {
            LogLine("AllControlsAreValid:\tStarting...");
            bool result = true;

            try
            {
                // Tab 1
                if (!IsValidTab1)
                {
                    result = false;
                }

                // Tab 2
                if (!IsValidTab2)
                {
                    result = false;
                }

                // Tab 3
                if (!IsValidTab3)
                {
                    result = false;
                }

                // Task Name.
                if (!IsValidTaskName)
                {
                    result = false;
                }

                // Task Description.
                if (!IsValidTaskDescription)
                {
                    result = false;
                }

                LogLine("AllControlsAreValid:\tFinished validation of all controls. Status: " + result.ToString());
                return result;
            }
            catch (Exception ex)
            {
                LogException(ex);
                return false;
            }
        }
        /// <summary>
        /// Validates the task taskName to make sure that it is not empty.
        /// </summary>
        protected void ValidateTaskName()
        {
            try
            {
                // Make sure the page is done initializing before we try to do validations or we may get some strange results.
                if (Initialized)
                {
                    // A name made only of spaces trims to empty and is rejected.
                    if (!String.IsNullOrEmpty(textBoxName.Text.Trim()))
                    {
                        // Everything is valid.
                        epTaskName.SetError(textBoxName, "");
                        IsValidTaskName = true;
                        LogLine("ValidateTaskName:\ttextboxName is valid - ExitingValidateTaskName");
                    }
                    else
                    {
                        LogLine("ValidateTaskName:\tNot Valid.");
                        IsValidTaskName = false;
                        epTaskName.SetError(textBoxName, "Task Sequence Name is invalid");
                    }
                }
            }
            catch (Exception ex)
            {
                LogException(ex);
                IsValidTaskName = false;
            }
        }
        /// <summary>
        /// Validates the task Description. Any description, including an empty one, is valid.
        /// </summary>
        protected void ValidateTaskDescription()
        {
            try
            {
                // A description is always valid, so this only clears any icon and sets the flag.
                epTaskDescription.SetError(textBoxDescription, "");
                IsValidTaskDescription = true;
                LogLine("ValidateTaskDescription:\tValid");
            }
            catch (Exception ex)
            {
                LogException(ex);
                IsValidTaskDescription = false;
            }
        }

        #region Tab 1 Validation
        protected bool ValidateTab1()
        {
            LogLine("ValidateTab1:\tStarting...");
            bool result = true;

            ValidateConfigurationType();
            ValidateAction();

            // Unless BOTH the config type and action are valid, we cannot do any other validation.
            if (!isValidConfigType)
            {
                result = false;
            }

            if (!IsValidAction)
            {
                result = false;
            }

            // Package and command-line checks read the configuration type and action combos, so
            // they run only after both of those are valid. Otherwise their earlier flags are left
            // as they were.
            if (isValidConfigType && isValidAction)
            {
                ValidatePackage();

                ValidateCommandLine();
                ValidateAdditionalCommandLine();

                if (!isValidPackage)
                {
                    result = false;
                }

                if (!IsValidCmdLine)
                {
                    result = false;
                }

                if (!IsValidAdditionalCommandLine)
                {
                    result = false;
                }

            }
            LogLine("ValidateTab1:\tFinished validation of controls. Status: " + result.ToString());

            // Every tab result goes through SetTab1Error. This clears the tab icon that individual
            // validators may have set earlier in the same pass.
            if (!result)
            {
                SetTab1Error(true);
            }
            else
            {
                SetTab1Error(false);
            }

            return result;
        }
        /// <summary>
        /// Marks tab 1 appropriately when validation fails, returing the page to normal once the page
        /// is valid.
        /// </summary>
        /// <param name="isError"></param>
        protected void SetTab1Error(bool isError)
        {
            // Image index 0 shows the error image on the tab and -1 removes it. The cached tab
            // flag always changes together with the icon.
            if (isError)
            {
                tabPage1.ImageIndex = 0;
                isValidTab1 = false;
            }
            else
            {
                tabPage1.ImageIndex = -1;
                isValidTab1 = true;
            }
        }
        /// <summary>
        /// Validates the Configuration Type control
        /// </summary>
        protected void ValidateConfigurationType()
        {
            try
            {
                // While ControlIsBusy is set, the check is skipped entirely and the previous
                // IsValidConfigType value stays in force.
                if (!ControlIsBusy)
                {
                    // ClientType: Anything BUT the messages below are valid.
                    if (comboBoxConfigType.Enabled && comboBoxConfigType.SelectedIndex > -1 && IntegrationKitUtilities.GetComboBoxControlValue(comboBoxConfigType) != Resources.TSA_Controls_DefaultSelectText)
                    {
                        LogLine("ValidateConfigurationType:\tValid");
                        epConfigType.SetError(comboBoxConfigType, "");
                        IsValidConfigType = true;
                    }
                    else
                    {
                        LogLine("ValidateConfigurationType:\tNot Valid - still set to default text");
                        epConfigType.SetError(comboBoxConfigType, "Invalid Configuration Type");
                        IsValidConfigType = false;
                        // The tab icon is set at once, so the tab is marked even when the
                        // validator is called on its own and not through ValidateTab1.
                        SetTab1Error(true);
                    }

                }

            }
            catch (Exception ex)
            {
                LogException(ex);
                IsValidConfigType = false;
            }
        }
        /// <summary>
        /// Validates the Action control - must choose one (for approriate CAs)
        /// </summary>
        protected void ValidateAction()
        {
            try
            {
                if (!ControlIsBusy)
                {
                    if (comboBoxAction.Enabled && comboBoxAction.SelectedIndex > -1 && IntegrationKitUtilities.GetComboBoxControlValue(comboBoxAction) != Resources.TSA_Controls_DefaultSelectText)
                    {
                        epAction.SetError(comboBoxAction, "");
                        LogLine("ValidateAction:\t\tValid");
                        IsValidAction = true;
                    }
                    else
                    {
                        epAction.SetError(comboBoxAction, "Invalid Action Selected");
                        LogLine("ValidateAction:\t\tNot Valid - Still set to default text");
                        IsValidAction = false;
                        SetTab1Error(true);
                    }

                }
            }
            catch (Exception ex)
            {
                LogException(ex);
                IsValidAction = false;
                SetTab1Error(true);
            }
        }
        /// <summary>
        /// Validates the Package property
        /// </summary>
        protected void ValidatePackage()
        {
            try
            {
                // The package is checked against the configuration type, so without a valid type
                // there is nothing to compare it with.
                if (!isValidConfigType)
                {
                    LogLine("ValidatePackage: Configuration type not valid. Skipping package validation.");
                    IsValidPackage = false;
                    return;
                }

                // Verify that the package is enabled.
                if (!this.textBoxPackage.Enabled)
                {
                    // Clear out the associated object.
                    SelectedPackage = null;
                    LogLine("ValidatePackage: Package control is not enabled, so invalid by default");
                    IsValidPackage = false;
                    return;
                }

                // Check to see if a package has been selected. If not, prompt the user to select one.
                if (SelectedPackage == null)
                {
                    // The box is given the select-a-package prompt text so the user can see that a
                    // choice is still required.
                    textBoxPackage.Text = Resources.TSA_Package_SelectPackageText;
                    LogLine("ValidatePackage: Not Valid - no package selected");
                    IsValidPackage = false;
                    return;

                }

                // Also verify that the package type is correct -- i.e., ensure the CA type coming in AND the actual package match correctly.
                string query = "//ConfigurationType[@DisplayName='" + IntegrationKitUtilities.GetComboBoxControlValue(comboBoxConfigType) + "']";
                // Query the configuration xml for the needed nodes, or node values.
                XmlNode myXmlNode = this.MasterConfigurationXml.DocumentElement.SelectSingleNode(query);
                if (myXmlNode == null)
                {
                    LogLine("ValidatePackage: Unable to find the package name in the Configuration XML for the selected config type. This is an error!");
                    LogLine("ValidatePackage: Query used : " + query);
                    IsValidPackage = false;
                    return;
                }


                // The configuration type's node names the package it expects in its PackageName
                // attribute, and the selected package's Name must equal it, ignoring case, for the
                // package to be valid.
                string configCategory = IntegrationKitUtilities.GetXmlAttribute(myXmlNode, "PackageName");

                LogLine("ValidatePackage: Selected package Name: " + configCategory);
                string packageName = IntegrationKitUtilities.GetROStringProperty(SelectedPackage, "Name");
                LogLine("ValidatePackage: Package Name in XML  : " + packageName);
                // Verify that the package name in XML, and the actual package name are the same.
                if (String.Compare(packageName, configCategory, StringComparison.OrdinalIgnoreCase) == 0)
                {
                    // This is a match, so is valid.
                    LogLine("ValidatePackage: Valid");
                    IsValidPackage = true;
                    // Remove the node from the error list.
                    if (this.RootDialog != null && this.ParentNode != null)
                        RootDialog.AllInvalidReferenceNodes.Remove(this.ParentNode.NodeId);
                }
                else
                {
                    LogLine("ValidatePackage: Package Nams do not match. Resetting package ID for form.");
                    SelectedPackage = null;
                    // Clearing the stored PackageID along with SelectedPackage keeps the saved
                    // step from pointing at a package that does not match the chosen configuration
                    // type.
                    myPropertyManager["PackageID"].ObjectValue = null;

                    // The install directory is read from the registry only the first time it is
                    // needed and then kept in installDir, so later mismatches do not read it
                    // again.
                    if (String.IsNullOrEmpty(installDir))
                    {
                        installDir = IntegrationKitUtilities.GetSafeRegistryStringValue("HKEY_LOCAL_MACHINE", BaseRegistryKey64, Resources.Registry_InstallationDirectory);
                    }

                    MessageBox.Show(string.Format(Resources.TSA_Package_Error_InvalidPackage, configCategory, installDir));
                    LogLine("ValidatePackage:\tNot Valid - nullpropertyValuee");
                    IsValidPackage = false;

                }

            }
            catch (Exception ex)
            {
                LogException(ex);
                SelectedPackage = null;
                myPropertyManager["PackageID"].ObjectValue = null;
                IsValidPackage = false;
            }
        }

        /// <summary>
        /// Validates the Command line control - must choose one (for approriate CAs).
        /// </summary>
        protected void ValidateCommandLine()
        {
            try
            {
                if (comboBoxCmdLine.Enabled)
                {
                    string selectedText = IntegrationKitUtilities.GetComboBoxControlValue(comboBoxCmdLine);

                    // Only need to validate things like Commmand line name if the action selected is a "Set" action.
                    if (IsSetAction())
                    {
                        // Anything selected other than the default message is valid, unless a configuration must still be created or imported.
                        if (selectedText != null && String.Compare(selectedText, Resources.TSA_Controls_DefaultSelectText, StringComparison.CurrentCultureIgnoreCase) != 0)
                        {
                            // The action combo text is used as the name of a child element under
                            // the matched ConfigurationType. That node decides whether the viewer
                            // button applies to this selection.
                            string xmlQuery = "//ConfigurationType[@DisplayName='" + IntegrationKitUtilities.GetComboBoxControlValue(comboBoxConfigType) + "']/" + IntegrationKitUtilities.GetComboBoxControlValue(comboBoxAction);
                            XmlNode actionNode = MasterConfigurationXml.DocumentElement.SelectSingleNode(xmlQuery);

                            // When IsControlDisabled reports the viewer button as disabled for
                            // this configuration, the selection is accepted and any earlier
                            // error icon is cleared.
                            if (!IsControlDisabled(buttonLaunchViewer, actionNode))
                            {
                                // The Create and Import entries are placeholders. The user still
                                // has to produce a configuration, so they count as invalid and the
                                // viewer button is shown to let them do it.
                                if (String.Compare(selectedText, Resources.TSA_CommandLine_DefaultText_ConfigurationFileCreateSelectionText, StringComparison.CurrentCultureIgnoreCase) == 0 ||
                                            String.Compare(selectedText, Resources.TSA_CommandLine_DefaultText_ConfigurationFileImportSelectionText, StringComparison.CurrentCultureIgnoreCase) == 0)
                                {
                                    epCmdLine.SetError(comboBoxCmdLine, "Click the button to the right to import or create the configuration");
                                    IsValidCmdLine = false;
                                    LogLine("ValidateCommandLine:\tSet to 'Create' or 'Import' - user must choose.");
                                    buttonLaunchViewer.Enabled = true;
                                    buttonLaunchViewer.Visible = true;
                                }
                                else
                                {
                                    epCmdLine.SetError(comboBoxCmdLine, "");
                                    IsValidCmdLine = true;
                                    LogLine("ValidateCommandLine:\tValid");

                                    // Show the button if a config file is available for this selection.
                                    if (ConfigFilesInPackage)
                                    {
                                        buttonLaunchViewer.Enabled = true;
                                        buttonLaunchViewer.Visible = true;
                                    }
                                    else
                                    {
                                        buttonLaunchViewer.Enabled = false;
                                        buttonLaunchViewer.Visible = false;
                                    }
                                }
                            }
                            else
                            {
                                epCmdLine.SetError(comboBoxCmdLine, "");
                                IsValidCmdLine = true;
                                LogLine("ValidateCommandLine:\tValid");
                            }
                        }
                        else
                        {
                            epCmdLine.SetError(comboBoxCmdLine, "Invalid command line or file taskName");
                            IsValidCmdLine = false;
                            LogLine("ValidateCommandLine:\tNot Valid - Still set to default text");
                            buttonLaunchViewer.Enabled = false;
                            SetTab1Error(true);
                        }
                    }
                    else
                    {
                        if (selectedText != null && String.Compare(selectedText, Resources.TSA_Controls_DefaultSelectText, StringComparison.CurrentCultureIgnoreCase) != 0)
                        {
                            epCmdLine.SetError(comboBoxCmdLine, "");
                            IsValidCmdLine = true;
                            LogLine("ValidateCommandLine:\tValid");
                        }
                        else
                        {
                            epCmdLine.SetError(comboBoxCmdLine, "Invalid File Name entered");
                            IsValidCmdLine = false;
                            LogLine("##### ValidateCommandLine:\tNot Valid - has an invalid fileName");
                            SetTab1Error(true);
                        }

                    }
                }
                else
                {
                    epCmdLine.SetError(comboBoxCmdLine, "");
                    IsValidCmdLine = true;
                    LogLine("ValidateCommandLine:\tControl is not enabled, so valid by default");
                    buttonLaunchViewer.Enabled = false;
                }
            }
            catch (Exception ex)
            {
                LogException(ex);
                IsValidCmdLine = false;
                SetTab1Error(true);
            }
        }
        /// <summary>
        /// Validates the Additional Command line control.
        /// </summary>
        protected void ValidateAdditionalCommandLine()
        {
            LogLine("ValidateAdditionalCommandLine:\tStarting...");

            try
            {
                // Allow validation only if validation has not been bypassed while the CA is initializing.
                if (!ControlIsBusy)
                {
                    // A hidden or disabled additional command line does not apply, so it passes.
                    if (comboBoxAddlCmdLine.Enabled && comboBoxAddlCmdLine.Visible)
                    {
                        // For list-style combos a real selected item is required. For other styles
                        // the typed text is checked, and any text other than the default text
                        // passes, including an empty string.
                        if (comboBoxAddlCmdLine.DropDownStyle == ComboBoxStyle.DropDownList)
                        {
                            if (comboBoxAddlCmdLine.SelectedIndex > -1 && String.Compare(IntegrationKitUtilities.GetComboBoxControlValue(comboBoxAddlCmdLine), Resources.TSA_AddlCmdLineDefaultText, StringComparison.CurrentCultureIgnoreCase) != 0)
                            {
                                epAddlCmdLine.SetError(comboBoxAddlCmdLine, "");
                                IsValidAdditionalCommandLine = true;
                                LogLine("ValidateAdditionalCommandLine:\tValid");
                            }
                            else
                            {
                                epAddlCmdLine.SetError(comboBoxAddlCmdLine, "Please enter a valid command line");
                                IsValidAdditionalCommandLine = false;
                                LogLine("ValidateAdditionalCommandLine:\tNot Valid - Still set to the default selection");
                                SetTab1Error(true);
                            }
                        }
                        else
                        {
                            if (String.Compare(comboBoxAddlCmdLine.Text, Resources.TSA_AddlCmdLineDefaultText, StringComparison.CurrentCultureIgnoreCase) != 0)
                            {
                                epAddlCmdLine.SetError(comboBoxAddlCmdLine, "");
                                IsValidAdditionalCommandLine = true;
                                LogLine("ValidateAdditionalCommandLine:\tValid");
                            }
                            else
                            {
                                epAddlCmdLine.SetError(comboBoxAddlCmdLine, "Please enter a valid command line");
                                IsValidAdditionalCommandLine = false;
                                LogLine("ValidateAdditionalCommandLine:\tNot Valid - Still at the default text");
                                SetTab1Error(true);
                            }
                        }
                    }
                    else
                    {
                        epAddlCmdLine.SetError(comboBoxAddlCmdLine, "");
                        IsValidAdditionalCommandLine = true;
                        LogLine("ValidateAdditionalCommandLine:\tcomboBoxAddlCmdLine is not enabled - show as valid by default");
                    }
                }
                else
                {
                    LogLine("ValidateAdditionalCommandLine:\tControl is still busy. Skipping validation.");
                }
                LogLine("ValidateAdditionalCommandLine:\tStarting...");
            }
            catch (Exception ex)
            {
                LogException(ex);
                IsValidAdditionalCommandLine = false;
                SetTab1Error(true);
            }
        }
        #endregion Tab 1 Validation
        #region Tab2 Validation
        /// <summary>
        /// Validates all controls on tab 2.
        /// </summary>
        /// <returns>True if all controls on the tab are valid.</returns>
        protected bool ValidateTab2()
        {
            LogLine("ValidateTab2:\tStarting...");
            bool result = true;

            // Both validators run before their flags are read, so both fields show their current
            // state.
            ValidateVariablePassword();
            ValidateAdditionalVariables();

            if (!IsValidVariablePassword)
            {
                result = false;
            }

            if (!IsValidAdditionalVariables)
            {
                result = false;
            }


            LogLine("ValidateTab2:\tFinished validation of controls. Status: " + result.ToString(CultureInfo.InvariantCulture));

            if (!result)
            {
                SetTab2Error(true);
            }
            else
            {
                SetTab2Error(false);
            }

            return result;
        }
        /// <summary>
        /// Marks tab 2 appropriately when validation fails, returing the page to normal once the page
        /// is valid.
        /// </summary>
        /// <param name="isError"></param>
        protected void SetTab2Error(bool isError)
        {
            if (isError)
            {
                tabPage2.ImageIndex = 0;
                isValidTab2 = false;
            }
            else
            {
                tabPage2.ImageIndex = -1;
                isValidTab2 = true;
            }
        }
        /// <summary>
        /// Validates the replacement password and its verification.
        /// </summary>
        protected void ValidateVariablePassword()
        {
            try
            {
                if (checkBoxReplacePassword.Enabled && checkBoxReplacePassword.Checked)
                {
                    // First, the prompt is considered "invalid"
                    if (textBoxReplacePWVerify.Text == Resources.PasswordVerifyPrompt)
                    {
                        IsValidVariablePassword = false;
                        epReplacePW2.SetError(textBoxReplacePWVerify, "Passwords must match");
                    }

                    // The main password must not be blank (normally a valid password cannot be blank anyway)
                    if (textBoxReplacePW.Text.Trim().Length == 0)
                    {
                        IsValidVariablePassword = false;
                        epReplacePW1.SetError(textBoxReplacePW, "Invalid password - cannot be blank");
                    }
                    else
                    {
                        epReplacePW1.SetError(textBoxReplacePW, "");

                        // The comparison is exact and case-sensitive, because passwords must match
                        // character for character.
                        if (textBoxReplacePWVerify.Text == textBoxReplacePW.Text)
                        {
                            IsValidVariablePassword = true;
                            epReplacePW2.SetError(textBoxReplacePWVerify, "");
                        }
                        else
                        {
                            IsValidVariablePassword = false;
                            epReplacePW2.SetError(textBoxReplacePWVerify, "Passwords must match");
                        }

                    }

                }
                else
                {
                    // Disable controls that ordinarily wouldn't be
                    textBoxReplacePW.Enabled = false;
                    textBoxReplacePWVerify.Text = String.Empty;
                    textBoxReplacePWVerify.Enabled = false;
                    epReplacePW1.SetError(textBoxReplacePW, "");
                    epReplacePW2.SetError(textBoxReplacePWVerify, "");
                    IsValidVariablePassword = true;
                }

                // The tab is flagged here as well as in ValidateTab2, so a password check run on
                // its own still marks the tab.
                if (!IsValidVariablePassword)
                {
                    SetTab2Error(true);
                }
            }
            catch (Exception ex)
            {
                LogException(ex);
                IsValidVariablePassword = false;
            }
        }
        /// <summary>
        /// Validation rules for the Additional Variables tab. Unlike Tab 1, these need not be 'valid', since they are optional (and could possibly never be used or edited).
        /// </summary>
        protected void ValidateAdditionalVariables()
        {
            try
            {   
                // Test to see if validation is needed by checking the state if one control. If it's disabled, no validation is needed.
                if (dataGridAddlVariables.Enabled)
                {
                    IsValidAdditionalVariables = true;
                    epAddlVarList.SetError(dataGridAddlVariables, "");
                    LogLine("ValidateAdditionalVariables:\t\tValid");
                }
                else
                {
                    // By default, these are valid when the grid is disabled
                    IsValidAdditionalVariables = true;
                    epAddlVarList.SetError(dataGridAddlVariables, "");
                    LogLine("ValidateAdditionalVariables:\t\tControl is not enabled - valid by default");

                }
            }
            catch (Exception ex)
            {
                LogException(ex);
                IsValidAdditionalVariables = false;
                epAddlVarList.SetError(dataGridAddlVariables, "Exception occurred when trying to validate.");
                LogLine("ValidateAdditionalVariables:\t\tNot valid");
                SetTab2Error(true);
            }
        }

        #endregion Tab2 Validation
        #region Tab3 Validation
        /// <summary>
        /// Validates all controls on tab 3.
        /// </summary>
        /// <returns>True if all controls on the tab are valid.</returns>
        protected bool ValidateTab3()
        {
            LogLine("ValidateTab3:\tStarting...");
            bool result = true;

            ValidateDrive();
            ValidateLogPath();
            ValidateLogPathAccount();
            // Every tab 3 validator runs before any flag is read, so all invalid fields get their
            // icons in one pass.
            ValidateLogPathPassword();

            if (!IsValidLogPath)
            {
                result = false;
            }

            if (!IsValidLogPathAccount)
            {
                result = false;
            }

            if (!IsValidLogPathPassword)
            {
                result = false;
            }

            if (!IsValidDrive)
            {
                result = false;
            }

            LogLine("ValidateTab3:\tFinished validation of controls. Status: " + result.ToString(CultureInfo.InvariantCulture));

            if (!result)
            {
                SetTab3Error(true);
            }
            else
            {
                SetTab3Error(false);
            }

            return result;
        }
        /// <summary>
        /// Marks tab 3 appropriately when validation fails, returing the page to normal once the page
        /// is valid.
        /// </summary>
        /// <param name="isError"></param>
        protected void SetTab3Error(bool isError)
        {
            if (isError)
            {
                tabPage3.ImageIndex = 0;
                isValidTab3 = false;
            }
            else
            {
                tabPage3.ImageIndex = -1;
                isValidTab3 = true;
            }
        }
        /// <summary>
        /// Validates the mapped drive selection.
        /// </summary>
        protected void ValidateDrive()
        {
            try
            {
                if (!ControlIsBusy)
                {
                    // A drive is required only when mapping is checked.
                    if (checkBoxMapDrive.Checked)
                    {
                        if (comboBoxMappedDrive.SelectedIndex > -1 && IntegrationKitUtilities.GetComboBoxControlValue(comboBoxMappedDrive) != Resources.TSA_Controls_DefaultSelectText)
                        {
                            epMappedDrive.SetError(comboBoxMappedDrive, "");
                            IsValidDrive = true;
                            LogLine("ValidateDrive:\t\tValid");
                        }
                        else
                        {
                            epMappedDrive.SetError(comboBoxMappedDrive, "Drive selected is invalid.");
                            IsValidDrive = false;
                            LogLine("ValidateDrive:\t\tNot valid");
                            SetTab3Error(true);
                        }
                    }
                    else
                    {
                        epMappedDrive.SetError(comboBoxMappedDrive, "");
                        IsValidDrive = true;
                        LogLine("ValidateDrive:\t\tValid - checkBoxMapDrive is not checked");

                    }

                }

            }
            catch (Exception ex)
            {
                LogException(ex);
                IsValidDrive = false;
                SetTab3Error(true);
            }
        }
        /// <summary>
        /// Validates that the log path is a valid network path.
        /// </summary>
        protected void ValidateLogPath()
        {
            try
            {
                if (textBoxLogPath.Enabled)
                {
                    // When enabled, the path must pass IsValidNetworkPath. When disabled, it
                    // passes.
                    if (IntegrationKitUtilities.IsValidNetworkPath(textBoxLogPath.Text))
                    {
                        isValidLogPath = true;
                        epLogPath.SetError(textBoxLogPath, "");
                        LogLine("ValidateLogPath:\t\tValid");
                    }
                    else
                    {
                        isValidLogPath = false;
                        epLogPath.SetError(textBoxLogPath, "Invalid network path specified.");
                        LogLine("ValidateLogPath:\t\tNot valid");
                        SetTab3Error(true);
                    }
                }
                else
                {
                    isValidLogPath = true;
                    epLogPath.SetError(textBoxLogPath, "");
                    LogLine("ValidateLogPath:\t\tControl is not enabled - valid by default");
                }
            }
            catch (Exception ex)
            {
                LogException(ex);
                isValidLogPath = false;
                epLogPath.SetError(textBoxLogPath, "Exception occurred when trying to validate.");
                LogLine("ValidateLogPath:\t\tNot valid");
                SetTab3Error(true);
            }
        }

        /// <summary>
        /// Validates the account used to access the log path. It must be given in the form 'Domain\Username'.
        /// </summary>
        protected void ValidateLogPathAccount()
        {
            try
            {
                if (textBoxLogPathAccount.Enabled)
                {
                    // Make sure we have a true value and it's not the default text
                    if (String.Compare(textBoxLogPathAccount.Text, Resources.TSA_LogFileAccount_DefaultText, StringComparison.CurrentCultureIgnoreCase) != 0)
                    {
                        if (IntegrationKitUtilities.IsValidDomainUserName(textBoxLogPathAccount.Text))
                        {
                            isValidLogPathAccount = true;
                            // Remove the error from the control since this is valid
                            epLogPathAccount.SetError(textBoxLogPathAccount, "");
                            LogLine("ValidateLogPathAccount:\t\tValid");
                            return;
                        }
                        else
                        {
                            isValidLogPathAccount = false;
                            // Add an error provider prompt to the control to let the user know that the account is invalid.
                            epLogPathAccount.SetError(textBoxLogPathAccount, "Please specify a user account in the form of 'Domain\\Username'.");
                            LogLine("ValidateLogPathAccount:\t\tNot valid");
                            SetTab3Error(true);
                        }
                    }
                    else
                    {
                        isValidLogPathAccount = false;
                        // Add an error provider prompt to the control to let the user know that the account is missing.
                        epLogPathAccount.SetError(textBoxLogPathAccount, "Please specify a user account.");
                        LogLine("ValidateLogPathAccount:\t\tNot valid");
                        SetTab3Error(true);
                    }

                }
                else
                {
                    isValidLogPathAccount = true;
                    epLogPathAccount.SetError(textBoxLogPathAccount, "");
                    LogLine("ValidateLogPathAccount:\t\tControl not enabled - valid by default");
                }
            }
            catch (Exception ex)
            {
                LogException(ex);
                isValidLogPathAccount = false;
                epLogPathAccount.SetError(textBoxLogPathAccount, "Exception occurred when trying to validate.");
                LogLine("ValidateLogPathAccount:\t\tNot valid");
                SetTab3Error(true);
            }
        }
        #endregion Tab3 Validation

        #endregion Validation
    }
}
