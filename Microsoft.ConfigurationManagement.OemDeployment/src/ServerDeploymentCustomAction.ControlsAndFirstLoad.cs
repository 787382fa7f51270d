namespace Microsoft.ConfigurationManagement.OemDeployment
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Windows.Forms;
    using System.Xml;
    using Microsoft.ConfigurationManagement.AdminConsole;
    using Microsoft.ConfigurationManagement.AdminConsole.TaskSequenceEditor;
    using Microsoft.ConfigurationManagement.IntegrationDevelopmentKit;
    using Microsoft.ConfigurationManagement.ManagementProvider;
    using Microsoft.ConfigurationManagement.ManagementProvider.WqlQueryEngine;
    using Microsoft.ConfigurationManagement.OemDeployment.Properties;

    public partial class ServerDeploymentCustomAction : SmsOsdEditorPageControl
    {
        #region OEM values and branding

        /// <summary>
        /// Sets the OEM values of the page: the trace log (keyed off BaseRegistryKey64), the OEM
        /// names and the deployment step's class. Derived pages override it with their own registry
        /// keys, names, class names and overrideClass.
        /// </summary>
        protected virtual void SetupCustomProperties()
        {
            InitializeTraceLog(BaseRegistryKey64, Resources.LogFileName);
            OemName = Resources.OEMName;
            OemShortName = Resources.OEMShortName;
            DeploymentWmiClassName = Resources.WmiClassName;
        }

        /// <summary>
        /// Shows the OEM logo and the centred form header.
        /// </summary>
        protected virtual void PersonalizeForm()
        {
            pictureBoxOEMLogo.Image = Resources.OEMLogo;
            textBoxFormHeader.Text = Resources.textBoxFormHeader;
            textBoxFormHeader.SelectAll();
            textBoxFormHeader.SelectionAlignment = HorizontalAlignment.Center;
        }

        /// <summary>
        /// Opens the About box.
        /// </summary>
        protected virtual void linkSupport_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            About about = new About();
            about.Show();
        }

        #endregion

        #region Enable and disable groups of controls

        protected void enableActionTypeControls()
        {
            labelAction.Enabled = true;
            comboBoxAction.Enabled = true;
        }

        protected void disableActionTypeControls()
        {
            labelAction.Enabled = false;
            comboBoxAction.Enabled = false;
        }

        protected void disableConfigurationTypeControls()
        {
            labelConfigurationType.Enabled = false;
            comboBoxConfigType.Enabled = false;
        }

        protected void enablePackageControls()
        {
            label3.Enabled = true;
            textBoxPackage.Enabled = true;
        }

        protected void disablePackageControls()
        {
            label3.Enabled = false;
            textBoxPackage.Enabled = false;
        }

        protected void enableCommandLineControls()
        {
            labelCmdLine.Enabled = true;
            comboBoxCmdLine.Enabled = true;
        }

        protected void disableCommandLineControls()
        {
            labelCmdLine.Enabled = false;
            comboBoxCmdLine.Enabled = false;
            buttonLaunchViewer.Enabled = false;
        }

        /// <summary>
        /// The extra command line box follows its check box.
        /// </summary>
        protected void enableAdditionalCommandLineControls()
        {
            checkBoxCmdLineParameters.Enabled = true;
            comboBoxAddlCmdLine.Enabled = checkBoxCmdLineParameters.Checked;
        }

        protected void disableAdditionalCommandLineControls()
        {
            checkBoxCmdLineParameters.Enabled = false;
            comboBoxAddlCmdLine.Enabled = false;
        }

        /// <summary>
        /// A saved time-out: the check box is checked and the value can be changed.
        /// </summary>
        protected void enableAllTimeoutControls()
        {
            checkBoxTimeout.Enabled = true;
            checkBoxTimeout.Checked = true;
            numericUpDownTimeout.Enabled = true;
            labelMinutes.Enabled = true;
        }

        /// <summary>
        /// Only the check box; the value follows it (checkBoxTimeout_CheckedChanged).
        /// </summary>
        protected void enableTimeoutControl()
        {
            checkBoxTimeout.Enabled = true;
            numericUpDownTimeout.Enabled = checkBoxTimeout.Checked;
            labelMinutes.Enabled = checkBoxTimeout.Checked;
        }

        protected void enableDriveMapControl()
        {
            comboBoxMappedDrive.Enabled = true;
        }

        protected void disableDriveMapControl()
        {
            comboBoxMappedDrive.Enabled = false;
        }

        /// <summary>
        /// The network folder, its account and password, the drive mapping and the earlier-step
        /// settings; the drive box follows its check box.
        /// </summary>
        protected void enableLogPathControls()
        {
            label2.Enabled = true;
            textBoxLogPath.Enabled = true;
            buttonBrowseLogPath.Enabled = true;
            label4.Enabled = true;
            textBoxLogPathAccount.Enabled = true;
            label5.Enabled = true;
            textBoxLogPathPW.Enabled = true;
            label1.Enabled = true;
            textBoxLogPathPWVerify.Enabled = true;
            checkBoxMapDrive.Enabled = true;
            comboBoxMappedDrive.Enabled = checkBoxMapDrive.Checked;
            checkBoxRetainNetworkSettings.Enabled = true;
        }

        protected void disableLogPathControls()
        {
            label2.Enabled = false;
            textBoxLogPath.Enabled = false;
            buttonBrowseLogPath.Enabled = false;
            label4.Enabled = false;
            textBoxLogPathAccount.Enabled = false;
            label5.Enabled = false;
            textBoxLogPathPW.Enabled = false;
            label1.Enabled = false;
            textBoxLogPathPWVerify.Enabled = false;
            checkBoxMapDrive.Enabled = false;
            comboBoxMappedDrive.Enabled = false;
            checkBoxRetainNetworkSettings.Enabled = false;
        }

        protected void disableLogControls()
        {
            checkBoxCollectLogs.Enabled = false;
            checkBoxDebugLogging.Enabled = false;
            disableLogPathControls();
        }

        protected void enableParameterReplacementControls()
        {
            radioUseNullVariable.Enabled = true;
            radioFailOnNullVariable.Enabled = true;
            checkBoxReplaceVarsInFiles.Enabled = true;
        }

        protected void disableParameterReplacementControls()
        {
            radioUseNullVariable.Enabled = false;
            radioFailOnNullVariable.Enabled = false;
            checkBoxReplaceVarsInFiles.Enabled = false;
        }

        /// <summary>
        /// The replacement password boxes follow their check box.
        /// </summary>
        protected void enablePasswordControls()
        {
            checkBoxReplacePassword.Enabled = true;
            textBoxReplacePW.Enabled = checkBoxReplacePassword.Checked;
            textBoxReplacePWVerify.Enabled = checkBoxReplacePassword.Checked;
        }

        protected void disablePasswordControls()
        {
            checkBoxReplacePassword.Enabled = false;
            textBoxReplacePW.Enabled = false;
            textBoxReplacePWVerify.Enabled = false;
        }

        /// <summary>
        /// Blocks the page (no usable package): every input group is disabled.
        /// </summary>
        protected void disableAllControls()
        {
            disableConfigurationTypeControls();
            disableActionTypeControls();
            disablePackageControls();
            disableCommandLineControls();
            disableAdditionalCommandLineControls();
            checkBoxTimeout.Enabled = false;
            numericUpDownTimeout.Enabled = false;
            disableParameterReplacementControls();
            disablePasswordControls();
            checkBoxAddlVariables.Enabled = false;
            dataGridAddlVariables.Enabled = false;
            disableLogControls();
        }

        #endregion

        #region First load and configuration editor

        /// <summary>
        /// Runs when a new step is opened (no saved ControlValues). When the task sequence open in
        /// the editor has no reboot step of RebootWmiClassName, and the user agrees, the dialog
        /// named by overrideClass merges the reboot steps of the merge template into a copy of that
        /// task sequence, saved as a new task sequence (named after the current one, with
        /// MergedCustomRebootTaskSequenceNameSuffix). Sets newTaskSequenceName and
        /// isRebootActionAdded on success, mergeErrorOccurred when the task sequence or the merge
        /// fails; nothing is done outside the editor, when the steps exist, or when the user says
        /// No or cancels the dialog.
        /// </summary>
        protected void RunFirstLoadActions()
        {
            LogLine("RunFirstLoadActions: Starting...");
            isRebootActionAdded = false;
            mergeErrorOccurred = false;
            try
            {
                IResultObject editedStep = null;
                IResultObject taskSequence = IntegrationKitUtilities.GetTaskSequenceOpenInEditor((WqlConnectionManager)Connection, RootDialog, ParentNode, out editedStep);
                if (taskSequence == null)
                {
                    LogLine("RunFirstLoadActions: No task sequence is open in an editor.");
                    return;
                }

                List<IResultObject> rebootSteps = IntegrationKitUtilities.GetTaskStepsOfType(Connection, taskSequence, RebootWmiClassName, "Reboot");
                if (rebootSteps != null && rebootSteps.Count > 0)
                {
                    LogLine("RunFirstLoadActions: The task sequence already has reboot steps.");
                    return;
                }

                if (MessageBox.Show(strNotify_RebootActionIssue, strNotify_RebootActionIssueTitle, MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                {
                    return;
                }

                // The editor's title is "<task sequence name> Task Sequence Editor".
                SelectedTaskSequenceName = RootDialog.Text.Replace(Resources.TSA_DefaultTaskSequenceEditorTitle, string.Empty).Trim();
                if (string.IsNullOrEmpty(SelectedTaskSequenceName))
                {
                    MessageBox.Show(Resources.Error_TaskSequenceNameNotFound);
                    mergeErrorOccurred = true;
                    return;
                }

                List<IResultObject> packages = new List<IResultObject>();
                foreach (IResultObject package in IntegrationKitUtilities.GetAllPackagesByType((WqlConnectionManager)Connection, IntegrationKitUtilities.PackageType.TaskSequencePackage))
                {
                    if (string.Compare(IntegrationKitUtilities.GetROStringProperty(package, "Name"), SelectedTaskSequenceName, StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        packages.Add(package);
                    }
                }
                if (packages.Count != 1)
                {
                    MessageBox.Show(string.Format(packages.Count == 0 ? Resources.Error_TaskSequenceMatchNotFound : Resources.Error_MultipleTaskSequencesByThisName, SelectedTaskSequenceName));
                    mergeErrorOccurred = true;
                    return;
                }

                XmlDocument currentTaskSequenceXml = new XmlDocument();
                currentTaskSequenceXml.LoadXml(IntegrationKitUtilities.GetROStringProperty(packages[0], "Sequence"));

                // A template name that is not an existing path is taken relative to the installation directory.
                string templateFile = IntegrationKitUtilities.GetSafeRegistryStringValue("HKEY_LOCAL_MACHINE", BaseRegistryKey64, Resources.Registry_RebootTaskSequenceMergeTemplate);
                if (!string.IsNullOrEmpty(templateFile) && !File.Exists(templateFile) && !string.IsNullOrEmpty(installDir))
                {
                    templateFile = (installDir.EndsWith(@"\") ? installDir : installDir + @"\") + templateFile;
                }

                LogLine("RunFirstLoadActions: Opening " + overrideClass + " with the template " + templateFile);
                SmsCustomDialog dialog = (SmsCustomDialog)Activator.CreateInstance(Type.GetType(overrideClass, true),
                    Connection, currentTaskSequenceXml, BaseRegistryKey64, templateFile);
                // The dialog keeps the hardware steps and sets the account on the reboot steps of this page's classes.
                dialog.GetType().GetProperty("DeploymentWmiClassName").SetValue(dialog, DeploymentWmiClassName, null);
                dialog.GetType().GetProperty("RebootWmiClassName").SetValue(dialog, RebootWmiClassName, null);
                string proposedName = SelectedTaskSequenceName + Resources.MergedCustomRebootTaskSequenceNameSuffix;
                Control[] nameBoxes = dialog.Controls.Find("txtTaskSequenceName", true);
                if (nameBoxes.Length > 0)
                {
                    nameBoxes[0].Text = proposedName;
                }

                if (dialog.ShowDialog() != DialogResult.OK)
                {
                    LogLine("RunFirstLoadActions: The merge dialog was cancelled.");
                    return;
                }

                newTaskSequenceName = nameBoxes.Length > 0 ? nameBoxes[0].Text : proposedName;
                isRebootActionAdded = true;
                MessageBox.Show(string.Format(Resources.Notify_RebootActionCreatedNewTaskSequence, newTaskSequenceName), Resources.Notify_RebootActionCreatedNewTaskSequenceTitle);
            }
            catch (Exception ex)
            {
                LogException(ex);
                mergeErrorOccurred = true;
            }
        }

        /// <summary>
        /// Creates, imports or edits the configuration file of the step in the text editor (the
        /// only editor type; an empty type means it too). The result is kept in the command line
        /// box's Tag and the box shows the built-by-editor entry; SaveControlsToXml stores it as
        /// the step's EmbeddedFile. Edit starts from the file built before, else from the selected
        /// sample file of the package.
        /// </summary>
        protected void LaunchConfigurationEditor(string editorType, string actionType)
        {
            LogLine("LaunchConfigurationEditor: " + editorType + " " + actionType);
            try
            {
                if (!string.IsNullOrEmpty(editorType) && string.Compare(editorType, "texteditor", StringComparison.OrdinalIgnoreCase) != 0)
                {
                    MessageBox.Show(Resources.TSA_Error_InvalidEditor);
                    return;
                }

                string content = string.Empty;
                if (actionType == "import")
                {
                    openFileDialog1.Filter = Resources.SaveFile_INI_TXT__CFG_XML;
                    if (openFileDialog1.ShowDialog() != DialogResult.OK)
                    {
                        return;
                    }
                    content = File.ReadAllText(openFileDialog1.FileName);
                }
                else if (actionType == "edit")
                {
                    if (comboBoxCmdLine.Tag != null)
                    {
                        content = comboBoxCmdLine.Tag.ToString();
                    }
                    else
                    {
                        XmlNode actionNode = IntegrationKitUtilities.GetXmlNode(MasterConfigurationXml, "//ConfigurationType[@DisplayName='" + IntegrationKitUtilities.GetComboBoxControlValue(comboBoxConfigType) + "']/" + IntegrationKitUtilities.GetComboBoxControlValue(comboBoxAction));
                        string sampleFile = IntegrationKitUtilities.GetROStringProperty(SelectedPackage, "PkgSourcePath") + Path.DirectorySeparatorChar
                            + IntegrationKitUtilities.GetXmlAttribute(actionNode, "SamplesPath") + Path.DirectorySeparatorChar + IntegrationKitUtilities.GetComboBoxControlValue(comboBoxCmdLine);
                        if (File.Exists(sampleFile))
                        {
                            content = File.ReadAllText(sampleFile);
                        }
                    }
                }

                TextEditor editor = new TextEditor();
                editor.Text = IntegrationKitUtilities.GetComboBoxControlValue(comboBoxConfigType) + " - " + IntegrationKitUtilities.GetComboBoxControlValue(comboBoxAction);
                editor.ActionType = actionType;
                editor.EditText = content;
                if (editor.ShowDialog() != DialogResult.OK)
                {
                    return;
                }
                if (string.IsNullOrEmpty(editor.EditText) || editor.EditText.Trim().Length == 0)
                {
                    MessageBox.Show(Resources.TSA_Error_ContentEmpty);
                    return;
                }

                comboBoxCmdLine.Tag = editor.EditText;
                string builtByEditor = Resources.TSA_CommandLine_DefaultText_ConfigurationFileBuiltByEditor;
                if (!comboBoxCmdLine.Items.Contains(builtByEditor))
                {
                    comboBoxCmdLine.Items.Insert(Math.Min(1, comboBoxCmdLine.Items.Count), builtByEditor);
                }
                comboBoxCmdLine.SelectedItem = builtByEditor;
                ValidateTab1();
                SetMyDirtyFlag(true);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                LogException(ex);
            }
        }

        #endregion
    }
}
