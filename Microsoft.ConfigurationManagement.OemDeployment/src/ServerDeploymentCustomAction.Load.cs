/*
 * Builds and fills the property page for an OEM server deployment step in the Configuration
 * Manager task sequence editor. The page takes its choices from a master configuration XML, loaded
 * through the 64-bit registry key, and its saved control values from the "ControlValues" property
 * of the step's property manager. The main constructor loads both documents and treats missing
 * saved values as a first load, which may end with only a message shown. Otherwise it fills the
 * header and three tabs and then validates. Tab 1 must run in order: FillConfigurationTypes raises
 * IsValidConfigType, and both FillActionTypes and FillPackage need that flag before they do any
 * work.
 */
using System;
using System.Xml;
using System.Windows.Forms;
using Microsoft.ConfigurationManagement.AdminConsole;
using Microsoft.ConfigurationManagement.AdminConsole.TaskSequenceEditor;
using Microsoft.ConfigurationManagement.ManagementProvider;
using Microsoft.ConfigurationManagement.ManagementProvider.WqlQueryEngine;

namespace Microsoft.ConfigurationManagement.OemDeployment
{
    using System.ComponentModel;
    using System.IO;
    using Microsoft.ConfigurationManagement.IntegrationDevelopmentKit;
    using Microsoft.ConfigurationManagement.OemDeployment.Properties;

    public partial class ServerDeploymentCustomAction : SmsOsdEditorPageControl
    {
        #region PUBLIC Properties
        public String DeploymentWmiClassName
        {
            get { return deploymentWmiClassName; }
            set { deploymentWmiClassName = value; }
        }

        public String RebootWmiClassName
        {
            get { return rebootWmiClassName; }
            set { rebootWmiClassName = value; }
        }

        public String BaseRegistryKey
        {
            get { return baseRegistryKey; }
            set { baseRegistryKey = value; }
        }

        /// <summary>
        /// Used twice below: passed to LoadXmlDocument to find the master configuration XML, and
        /// read under HKEY_LOCAL_MACHINE by FillPackage to get the installation directory.
        /// </summary>
        public String BaseRegistryKey64
        {
            get { return baseRegistryKey64; }
            set { baseRegistryKey64 = value; }
        }

        public String OemName
        {
            get { return oemName; }
            set { oemName = value; }
        }

        public String OemShortName
        {
            get { return oemShortName; }
            set { oemShortName = value; }
        }

        public StreamWriter LogFile
        {
            get { return logFile; }
            set { logFile = value; }
        }

        public bool DebugEnabled
        {
            get { return debugEnabled; } 
            set { debugEnabled = value; }
        }

        public bool ConfigFilesInPackage
        {
            get { return configFilesInPackage; }
            set { configFilesInPackage = value; }
        }

        /// <summary>
        /// Holds the package result object that FillPackage resolved. It is assigned only when that
        /// package has a non-empty PackageID.
        /// </summary>
        public IResultObject SelectedPackage
        {
            get { return selectedPackage; }
            set { selectedPackage = value; }
        }

        /// <summary>
        /// The master configuration document. Its ConfigurationType elements, matched by
        /// DisplayName, supply the configuration types, the enabled Get/Set actions, the
        /// PackageName and the ParamsHelpText for the page. A null value stops the constructor
        /// before any tab is filled.
        /// </summary>
        public XmlDocument MasterConfigurationXml
        {
            get { return masterConfigurationXml; }
            set { masterConfigurationXml = value; }
        }

        /// <summary>
        /// Saved control values read from the property manager. The constructor takes null to mean
        /// the form is loading for the first time, and skips filling the form if it is still null
        /// after the first-load branch.
        /// </summary>
        public XmlDocument PropertiesXml
        {
            get { return propertiesXml; }
            set { propertiesXml = value; }
        }

        /// <summary>
        /// Raised while FillConfigurationTypes and FillActionTypes repopulate their combo boxes and
        /// lowered after EndUpdate, so other code can tell the combos are being rebuilt.
        /// </summary>
        public bool ControlIsBusy
        {
            get { return controlIsBusy; }
            set { controlIsBusy = value; }
        }

        /// <summary>
        /// First holds the PackageID read from the saved values. FillPackage then overwrites it
        /// with the ID of the package it actually resolved.
        /// </summary>
        public String PackageId
        {
            get { return packageId; }
            set { packageId = value; }
        }

        /// <summary>
        /// Cast to WqlConnectionManager for every package lookup in FillPackage. A connection of
        /// another type throws there, and FillPackage's catch block disables the controls.
        /// </summary>
        public ConnectionManagerBase Connection
        {
            get { return connection; }
            set { connection = value; }
        }

        /// <summary>
        /// The step's property manager. It is the source of the saved "ControlValues" XML and of
        /// the fallback "Name", and FillPackage writes or clears its "PackageID" entry.
        /// </summary>
        public IResultObject MyPropertyManager
        {
            get { return myPropertyManager; }
            set { myPropertyManager = value; }
        }

        /// <summary>
        /// Defaults to the resource text for this action. SetTaskStepName treats a name box equal
        /// to it, ignoring case, as never edited by the user, so it may replace that text.
        /// </summary>
        public String TaskStepName
        {
            get { return taskStepName; }
            set { taskStepName = value; }
        }

        public String ControlLauncher
        {
            get { return controlLauncher; }
            set { controlLauncher = value; }
        }

        /// <summary>
        /// Comma-separated list of drive letters, each written with a trailing colon.
        /// </summary>
        public String ValidDrives
        {
            get { return validDrives; }
            set { validDrives = value; }
        }

        /// <summary>
        /// Set true only by FillConfigurationTypes, when a saved config type matches a listed item,
        /// and never lowered there. FillActionTypes, FillPackage and SetTaskStepName each do
        /// nothing useful until it is true.
        /// </summary>
        public bool IsValidConfigType
        {
            get { return isValidConfigType; }
            set { isValidConfigType = value; }
        }

        /// <summary>
        /// Set true by FillActionTypes when the saved ActionType is one of the listed actions.
        /// SetTaskStepName requires it together with IsValidConfigType.
        /// </summary>
        public bool IsValidAction
        {
            get { return isValidAction; }
            set { isValidAction = value; }
        }

        /// <summary>
        /// True only after FillPackage has resolved a package with a non-empty PackageID. Every
        /// failure path in FillPackage sets it false.
        /// </summary>
        public bool IsValidPackage
        {
            get { return isValidPackage; }
            set { isValidPackage = value; }
        }

        public bool IsValidCmdLine
        {
            get { return isValidCmdLine; }
            set { isValidCmdLine = value; }
        }

        public bool IsValidAdditionalCommandLine
        {
            get { return isValidAdditionalCommandLine; }
            set { isValidAdditionalCommandLine = value; }
        }

        public bool IsValidDrive
        {
            get { return isValidDrive; }
            set { isValidDrive = value; }
        }

        public bool IsValidTaskName
        {
            get { return isValidTaskName; }
            set { isValidTaskName = value; }
        }

        public bool IsValidTaskDescription
        {
            get { return isValidTaskDescription; }
            set { isValidTaskDescription = value; }
        }

        public bool IsValidVariablePassword
        {
            get { return isValidVariablePassword; }
            set { isValidVariablePassword = value; }
        }

        public bool IsValidAdditionalVariables
        {
            get { return isValidAdditionalVariables; }
            set { isValidAdditionalVariables = value; }
        }

        public bool IsValidLogPath
        {
            get { return isValidLogPath; }
            set { isValidLogPath = value; }
        }

        public bool IsValidLogPathAccount
        {
            get { return isValidLogPathAccount; }
            set { isValidLogPathAccount = value; }
        }

        public bool IsValidLogPathPassword
        {
            get { return isValidLogPathPassword; }
            set { isValidLogPathPassword = value; }
        }

        public bool IsValidTab1
        {
            get { return isValidTab1; }
            set { isValidTab1 = value; }
        }

        public bool IsValidTab2
        {
            get { return isValidTab2; }
            set { isValidTab2 = value; }
        }

        public bool IsValidTab3
        {
            get { return isValidTab3; }
            set { isValidTab3 = value; }
        }

        #endregion PUBLIC Properties

        #region Properties

        private XmlDocument templateXml = new XmlDocument();
        private XmlDocument configXml = new XmlDocument();
        /// <summary>
        /// The default step name comes from resources. It is the value SetTaskStepName compares
        /// against to decide whether the name box may be rewritten.
        /// </summary>
        private String taskStepName = Resources.ServerDeploymentCustomAction;
        /// <summary>
        /// Comma-separated drive letters in "X:" form, exposed through ValidDrives.
        /// </summary>
        private String validDrives = "D:,E:,F:,G:,H:,I:,J:,K:,L:,M:,N:,O:,P:,Q:,R:,S:,T:,U:,V:,W:,Y:,Z:";
        /// <summary>
        /// Formatted into the merge-finish message when first-load actions have added reboot
        /// actions; it stays empty unless assigned before that point.
        /// </summary>
        private String newTaskSequenceName = string.Empty;

        //This is used if you want to override the default OEM Property page with your own form/dialog
        public string overrideClass = "Microsoft.ConfigurationManagement.IntegrationDevelopmentKit.CustomReboot.CreateTaskSequenceDialog,CustomReboot";

        #endregion Properties

        #region PUBLIC Methods

        /// <summary>
        /// Sets the resource strings and builds the controls only. No connection, property manager
        /// or XML is loaded, so the Fill methods would find MasterConfigurationXml and
        /// PropertiesXml unset.
        /// </summary>
        public ServerDeploymentCustomAction()
        {
            AssignProperties();
            InitializeComponent();
        }

        /// <summary>
        /// The primary constructor - the one that will be called from outside
        /// </summary>
        /// <param name="pageData">Page data is used to retrieve connection info and other general variables</param>
        public ServerDeploymentCustomAction(SmsPageData pageData)
            : base(pageData)
        {
            // Any exception in the load sequence is shown in a message box and logged, not
            // rethrown. The control can therefore be left partly filled, with Initialized still
            // false.
            try
            {
                #region Assign Local Variables & Load Initial XML docs
                // Stored first because FillPackage casts this connection for all of its package
                // queries.
                Connection = pageData.ConnectionManager;
                MyPropertyManager = PropertyManager;

                // AssignProperties runs before InitializeComponent, the same order as in the
                // parameterless constructor.
                AssignProperties();
                InitializeComponent();
                SetupCustomProperties();

                // Kept false while controls are filled and set true only after filling, just
                // before ValidateAllControls. The early returns below leave it false.
                Initialized = false;
                LogLine("ServerDeploymentCustomAction: Initialized. Loading configuration XML");
                // A null result means the page cannot be built, and the branch below shows only
                // the error display.
                MasterConfigurationXml = LoadXmlDocument(BaseRegistryKey64);

                // Hides the tabs, logo, header and group box and returns, skipping
                // personalization, the saved values, filling and validation.
                if (MasterConfigurationXml == null)
                {
                    LogLine("ServerDeploymentCustomAction: Configuration XML value was null!");
                    richTextBoxMainFormErrorDisplay.Visible = true;
                    tabControl1.Visible = false;
                    pictureBoxOEMLogo.Visible = false;
                    textBoxFormHeader.Visible = false;
                    groupBox1.Visible = false;
                    return;
                }
                #endregion Assign Local Variables & Load Initial XML docs

                // Runs only once the master XML is known to be present.
                PersonalizeForm();
                SetupErrorProvider();

                #region Load the PropertiesXML - First load checks

                // Without a property manager no saved values are read, so the first-load branch
                // below runs if PropertiesXml is null.
                if (MyPropertyManager != null)
                {
                    LogLine("ServerDeploymentCustomAction: Loading control property values.");
                    // Saved control values live as XML in the "ControlValues" property.
                    PropertiesXml = IntegrationKitUtilities.GetXmlFromPropertyManager(MyPropertyManager, "ControlValues");
                }
                else
                {
                    LogLine("ServerDeploymentCustomAction(): MyPropertyManager was null!");
                }

                //if it's still null, must be first load of form
                if (PropertiesXml == null)
                {
                    LogLine("ServerDeploymentCustomAction: Properties XML value was null. This must be the first load of the form");
                    RunFirstLoadActions();
                    // On a merge error the form is blanked with the error text and the constructor
                    // returns. Filling and validation are skipped, and Initialized stays false.
                    if (mergeErrorOccurred)
                    {
                        LogLine("ServerDeploymentCustomAction: A merge error occurred!");
                        SetBlankFormText(Resources.TSA_Error_MergeErrorOccurred);
                        return;
                    }

                    // When reboot actions were added, the form shows the finish message naming the
                    // new task sequence. PropertiesXml stays null, so the fill block below is
                    // skipped, yet Initialized is still set and validation still runs.
                    if (isRebootActionAdded)
                    {
                        LogLine("ServerDeploymentCustomAction: Reboot actions were added to the task sequence");
                        SetBlankFormText(string.Format(Resources.MergeFinishDialogText, newTaskSequenceName));
                    }
                    else
                    {
                        LogLine("ServerDeploymentCustomAction: Creating the initial values to load the form.");
                        // Otherwise a base values document is built so the form can be filled with
                        // defaults.
                        PropertiesXml = CreateBasePropertiesXml();
                    }
                }
                #endregion Load the PropertiesXML - First load checks

                #region Load the form from PropertiesXML
                // The header comes first, then tabs 1 to 3, with tooltips last, after all controls
                // hold their values.
                if (PropertiesXml != null)
                {
                    LogLine("ServerDeploymentCustomAction: Loading the form.");
                    //now the values can be retrieved and set into the display controls
                    FillHeader();
                    FillTab1();
                    FillTab2();
                    FillTab3();

                    SetupToolTips();
                }

                #endregion Load the form from PropertiesXML

                Initialized = true;

                #region Validate the form & controls
                // Validation runs after Initialized is set true and after every fill step.
                ValidateAllControls();
                #endregion Validate the form & controls

            }
            catch (Exception ex)
            {
                // ex.InnerException may be null; string concatenation renders it as an empty
                // string.
                MessageBox.Show("Main: Exception error: " + ex.Message + "\n" + ex.InnerException + "\n" + ex.Data);
                LogException(ex);
            }
        }

        /// <summary>
        /// Copies four localized resource strings into instance fields. Both constructors call it
        /// before InitializeComponent.
        /// </summary>
        public void AssignProperties()
        {
            #region String Values
            strTSA_AddNewOemActionText = Resources.TSA_AddNewOemActionText;
            strTSA_AddNewOemActionTitle = Resources.TSA_AddNewOemActionTitle;
            strNotify_RebootActionIssue = Resources.Notify_RebootActionIssue;
            strNotify_RebootActionIssueTitle = Resources.Notify_RebootActionIssueTitle;
            #endregion String Values
        }

        /// <summary>
        /// Hides all controls but the header error label and displays the error with wordwrap on
        /// </summary>
        /// <param name="formText">The message to display</param>
        protected void SetBlankFormText(String formText)
        {
            // Leaves the logo and header text visible, unlike the constructor's branch for a
            // missing master XML, which also hides those.
            try
            {
                groupBox1.Visible = false;
                tabControl1.Visible = false;
                buttonParametersHelp.Visible = false;
                richTextBoxMainFormErrorDisplay.Text = formText;
                richTextBoxMainFormErrorDisplay.Visible = true;

            }
            catch (Exception exc)
            {
                // The rethrow sends the exception on to the caller; inside the main constructor,
                // its catch block logs it.
                MessageBox.Show("An exception occurred while setting the form.\n\n" + exc.Message);
                throw;
            }
        }

        #endregion PUBLIC Methods

        #region Protected Methods

        /// <summary>
        /// The order matters. FillConfigurationTypes must run first because it sets
        /// IsValidConfigType, which FillActionTypes and FillPackage check before doing anything.
        /// </summary>
        protected void FillTab1()
        {
            FillConfigurationTypes( PropertiesXml );
            FillActionTypes( PropertiesXml );
            FillPackage( PropertiesXml );
            FillTimeout();
        }

        /// <summary>
        /// Fills the second tab's replacement and variable controls in a fixed order.
        /// </summary>
        protected void FillTab2()
        {
            FillReplacementBehavior();
            FillFileVariableReplacement();
            FillReplacePasswordVar();
            FillAdditionalVariables();
        }

        /// <summary>
        /// Fills the logging, drive and network controls on the third tab.
        /// </summary>
        protected void FillTab3()
        {
            FillLogCheckBox();
            FillLogPath();
            FillLogAccount();
            FillLogPassword();
            FillLogDriveCheckBox();
            FillDrives();
            FillRetainNetwork();
        }

        /// <summary>
        /// Deals with displays of form header stuff (name & description)
        /// </summary>
        protected void FillHeader()
        {
            // Only a null saved value triggers a fallback, so a saved empty string is shown as
            // empty. The name falls back to the property manager's "Name" and the description to
            // an empty string.
            LogLine("FillHeader: Starting...");
            //name and desc are not done as controls - only displayed
            String savedValue = GetPropertyFromValuesXml(PropertiesXml, "Name");
            if (savedValue != null)
            {
                textBoxName.Text = savedValue;
            }
            else { textBoxName.Text = IntegrationKitUtilities.GetPropertyManagerStringProperty(MyPropertyManager, "Name"); }

            savedValue = GetPropertyFromValuesXml(PropertiesXml, "Description");
            if (savedValue != null)
            {
                textBoxDescription.Text = savedValue;
            }
            else { textBoxDescription.Text = string.Empty; }

        }

        /// <summary>
        /// Called under certain circumstances to construct a good value for the TS step name - user can override the value which 'breaks' this logic
        /// </summary>
        protected void SetTaskStepName()
        {
            // Does nothing unless both the action and the config type are valid. Example: with
            // action "Set" and config "RAID", an empty or whitespace-only name becomes "Set RAID".
            LogLine("SetTaskStepName: Starting...");
            if (IsValidAction && IsValidConfigType)
            {
                String curOperation = string.Empty;
                String operationName = IntegrationKitUtilities.GetComboBoxControlValue(comboBoxAction);

                #region If the textbox name is empty, automatially set the textbox name to operation name + configweaver text
                if (String.IsNullOrEmpty(textBoxName.Text) || string.IsNullOrEmpty(textBoxName.Text.Trim()))
                {
                    textBoxName.Text = operationName + " " + IntegrationKitUtilities.GetComboBoxControlValue(comboBoxConfigType);
                    LogLine("SetTaskStepName:\t set textboxName to : " + textBoxName.Text);
                }
                #endregion If the textbox name is empty, automatially set the textbox name to operation name + configweaver text

                #region If there is a value in the textbox, see if it has to be updated based on combo selection
                else
                {
                    // curOperation starts as the full box text and is cut down below to the part
                    // after the action name.
                    curOperation = textBoxName.Text;

                    #region Only update if the textbox currently begins with the selected operation type or action type name
                    // Rewrites only a name that equals the default step name or starts with the
                    // currently selected action. If the action has changed, for example from Get
                    // to Set, "Get RAID" no longer matches and is kept as user-edited.
                    if (String.Compare(textBoxName.Text, TaskStepName, StringComparison.OrdinalIgnoreCase) == 0
                        || curOperation.StartsWith(IntegrationKitUtilities.GetComboBoxControlValue(comboBoxAction), StringComparison.OrdinalIgnoreCase))
                    {
                        //ok, the textbox only has the action type and config type - so it's not
                        //a user-set-value so go ahead and switch it out
                        if (String.Compare(textBoxName.Text, TaskStepName, StringComparison.OrdinalIgnoreCase) == 0)
                        {
                            // The default step name is replaced with the selected config type.
                            curOperation = IntegrationKitUtilities.GetComboBoxControlValue(comboBoxConfigType);
                        }
                        else if (!String.IsNullOrEmpty(operationName))
                        {
                            // This strips the action prefix. For example, with "Set" selected,
                            // "Set RAID" becomes "RAID".
                            curOperation = curOperation.Substring(operationName.Length).Trim();
                        }

                        //if there's an action type name in the text and it's a valid config type
                        //then we're good
                        if (!String.IsNullOrEmpty(curOperation) && comboBoxConfigType.Items.Contains(curOperation.Trim()))
                        {
                            // Example: name "Set RAID" with config changed to "BIOS" leaves
                            // "RAID", a listed config item, so the name becomes "Set BIOS". "Set
                            // my RAID" leaves "my RAID", which is not listed, so it is kept.
                            // Items.Contains compares case-sensitively.
                            textBoxName.Text = operationName + " " + IntegrationKitUtilities.GetComboBoxControlValue(comboBoxConfigType);
                            LogLine("SetTaskStepName:\t set textboxName to : " + textBoxName.Text);
                        }
                    }
                    #endregion Only update if the textbox currently begins with the selected operation type or action type name
                    else
                    {
                        LogLine("SetTaskStepName:\t Task step name was user-modified, so it was left alone : " + textBoxName.Text);
                    }
                }
                #endregion If there is a value in the textbox, see if it has to be updated based on combo selection
            }

            LogLine("SetTaskStepName: Ending...");
        }

        /// <summary>
        /// Methods to handle various form controls
        /// </summary>
        public virtual void FillHelpButton()
        {
            // The tag is cleared first so the HTML/TXT branch's += starts from null and holds only
            // the file text.
            buttonParametersHelp.Tag = null;

            LogLine("FillHelpButton: Looking up parameter help from XML");
            // Looks up the ParamsHelpText child of the ConfigurationType whose DisplayName matches
            // the selected config type.
            XmlNode nodeHelp = IntegrationKitUtilities.GetXmlNode(MasterConfigurationXml, "//ConfigurationType[@DisplayName='" + IntegrationKitUtilities.GetComboBoxControlValue(comboBoxConfigType) + "']/ParamsHelpText");
            if (nodeHelp != null)
            {
                #region Found help for the config+action

                // Format is upper-cased, so "xml", "Xml" and "XML" all take the same branch.
                String format = IntegrationKitUtilities.GetXmlAttribute(nodeHelp, "Format").ToUpperInvariant();
                if (format == "XML")
                {
                    #region XML - tag set from the XML node text

                    LogLine("FillHelpButton: Found parameter help in XML");
                    buttonParametersHelp.Visible = true;
                    // XML format: the help text is the node's own inner text, shown through the
                    // button's tag.
                    buttonParametersHelp.Tag = nodeHelp.InnerText;
                    #endregion XML - tag set from the XML node text
                }
                else
                {
                    #region HTML/TXT/CHM
                    // For HTML and TXT, HelpFile is a file path read from disk.
                    String path = IntegrationKitUtilities.GetXmlAttribute(nodeHelp, "HelpFile");
                    if (format == "HTML" || format == "TXT")
                    {
                        if (File.Exists(path))
                        {
                            using (StreamReader sr = new StreamReader(path))
                            {
                                // The whole file becomes the tag text, and the reader is disposed
                                // when the using block ends.
                                buttonParametersHelp.Tag += sr.ReadToEnd();
                            }
                            buttonParametersHelp.Visible = true;

                        }
                        else
                        {
                            LogLine("FillHelpButton: Did not find help file: " + path);
                            // The tag gets a formatted "not found" message naming the path, but
                            // the button's visibility is not changed here.
                            buttonParametersHelp.Tag = String.Format(Resources.HelpButton_Error_HelpFileNotFound, path);
                        }
                    }
                    else if (format == "CHM")
                    {
                    }
                    else
                    {
                        LogLine("FillHelpButton: Invalid format of help file specified");
                        // Any other format hides the button and leaves the tag null.
                        buttonParametersHelp.Visible = false;
                    }
                    #endregion HTML/TXT/CHM
                }
                #endregion Found help for the config+action
            }
            else
            {
                #region Didn't find any help for the config+action

                LogLine("FillHelpButton: Could not find any parameters help for this configuration/action type");
                buttonParametersHelp.Tag = Resources.HelpButton_Error_NoHelpFound;
                // With no help node, the tag holds the no-help message and the button is hidden.
                buttonParametersHelp.Visible = false;

                #endregion Didn't find any help for the config+action
            }
        }

        protected void FillConfigurationTypes(XmlDocument propertiesXmlDoc)
        {
            LogLine("FillConfigurationTypes: Starting...");

            try
            {
                // The list is rebuilt from scratch on every call.
                comboBoxConfigType.Items.Clear();

                LogLine("FillConfigurationTypes: Looking up Configuration Types from XML");
                // Collects every ConfigurationType element anywhere in the master document, in
                // document order.
                XmlNodeList nodeList = MasterConfigurationXml.GetElementsByTagName("ConfigurationType");
                if (nodeList == null || nodeList.Count == 0)
                {
                    //should never get to this section
                    MessageBox.Show("FillConfigurationTypes: ERROR:\tCould not load XML DisplayName elements.\nPlease check XML file.");
                    LogLine("FillConfigurationTypes: ERROR:\tCould not load XML DisplayName elements.\nPlease check XML file.");
                    // With no configuration types, both combos are disabled and the method returns
                    // before BeginUpdate and before ControlIsBusy is raised.
                    disableConfigurationTypeControls();
                    disableActionTypeControls();
                    return;
                }

                LogLine("FillConfigurationTypes: Found XML nodes for configuration type");
                //change combobox to begin updating
                comboBoxConfigType.BeginUpdate();
                ControlIsBusy = true;
                LogLine("FillConfigurationTypes: Adding config types to the dropdown. Total items: " + nodeList.Count);
                //now add the displayname option
                for (int cnt = 0; cnt < nodeList.Count; cnt++)
                {
                    // Elements without a DisplayName attribute are skipped.
                    String displayName = IntegrationKitUtilities.GetXmlAttribute(nodeList[cnt], "DisplayName");
                    if (displayName != null)
                    {
                        comboBoxConfigType.Items.Add(displayName);
                        LogLine("FillConfigurationTypes: Adding: '" + displayName + "' to comboBox");
                    }
                }
                LogLine("FillConfigurationTypes: Finished adding config types");

                //add the default select to the options
                LogLine("FillConfigurationTypes: Adding the default selection: " + Resources.TSA_Controls_DefaultSelectText);
                // The "select" prompt goes at index 0, after the real types have been added, so it
                // is always the first entry.
                comboBoxConfigType.Items.Insert(0, Resources.TSA_Controls_DefaultSelectText);

                //now find out which is selected by looking at the values XML option
                LogLine("FillConfigurationTypes: Seeing if a configtype is saved in PropertyManager");
                // The saved value is read from PropertiesXml, not from the method's parameter.
                String configtype = GetPropertyFromValuesXml(PropertiesXml, "ConfigType");

                //if it's not blank, and
                //if it's not select text, and
                //it is a valid configtype
                if (!String.IsNullOrEmpty(configtype) && String.Compare(configtype, Resources.TSA_Controls_DefaultSelectText, StringComparison.OrdinalIgnoreCase) != 0 && comboBoxConfigType.Items.Contains(configtype))
                {
                    // A saved type is selected only if it is non-empty, differs from the prompt
                    // ignoring case, and matches a listed item exactly. Only then is
                    // IsValidConfigType raised.
                    comboBoxConfigType.SelectedItem = configtype;
                    LogLine("FillConfigurationTypes: Setting default selection to saved property value of " + configtype);
                    IsValidConfigType = true;
                }
                else
                {
                    // Otherwise the prompt stays selected and IsValidConfigType is left as it was.
                    comboBoxConfigType.SelectedItem = Resources.TSA_Controls_DefaultSelectText;
                    LogLine("FillConfigurationTypes: comboBoxConfgurationType set to default of: " + comboBoxConfigType.SelectedItem);
                }
                // EndUpdate and lowering ControlIsBusy happen only on the normal path; the catch
                // block below only logs.
                comboBoxConfigType.EndUpdate();
                ControlIsBusy = false;
                LogLine("FillConfigurationTypes: ending...");

            }
            catch (Exception exc)
            {
                LogException(exc);
            }

        }

        /// <summary>
        /// Populates actiontype combo with list from XML specified
        /// </summary>
        protected void FillActionTypes(XmlDocument propertiesXmlDoc)
        {
            LogLine("FillActionTypes: Starting...");
            try
            {
                // A config type that is not valid leaves the action combo disabled, so no action
                // can be chosen before a type is.
                if (!IsValidConfigType)
                {
                    LogLine("FillActionTypes: Config type is not valid - disabling action type control");
                    disableActionTypeControls();
                    return;
                }
                String basePath = "//ConfigurationType[@DisplayName='" + IntegrationKitUtilities.GetComboBoxControlValue(comboBoxConfigType) + "']";

                LogLine("FillActionTypes: Looking up Action Types from XML under this node = " + basePath);
                // Finds the ConfigurationType element for the selected display name; its child
                // elements are the actions.
                XmlNode node = MasterConfigurationXml.DocumentElement.SelectSingleNode(basePath);
                if (node == null)
                {
                    MessageBox.Show("Error: Could not find any enabled actions information for this configuration type");
                    LogLine("FillActionTypes: Error: Could not find any enabled actions information for this configuration type");
                    // Returns without disabling or enabling the action controls.
                    return;
                }

                //get the enabled action type nodes under the config type node
                XmlNodeList nodeList = IntegrationKitUtilities.GetXmlNodeList(node, "child::*[attribute::Enable='true']");
                if (nodeList == null || nodeList.Count == 0)
                {
                    MessageBox.Show("Error: Could not find any enabled actions information for this configuration type");
                    LogLine("FillActionTypes: Error: Could not find any enabled actions information for this configuration type");
                    return;
                }

                LogLine("FillActionTypes: Found [" + nodeList.Count + "] Action Types in XML");
                comboBoxAction.BeginUpdate();
                ControlIsBusy = true;

                //now add the displayname option
                comboBoxAction.Items.Clear();
                string actionName;
                foreach (XmlNode item in nodeList)
                {
                    actionName = string.Empty;
                    // Element names Get and Set, matched ignoring case, map to localized labels.
                    // Any other enabled element is logged and skipped.
                    if (string.Compare(item.Name, "Get", StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        actionName = Resources.TSA_ActionType_Get;
                    }
                    else if (string.Compare(item.Name, "Set", StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        actionName = Resources.TSA_ActionType_Set;
                    }

                    if (!string.IsNullOrEmpty(actionName))
                    {
                        comboBoxAction.Items.Add(actionName);
                        comboBoxAction.SelectedItem = actionName;
                        LogLine("FillActionTypes: Found an enabled action: " + actionName);
                    }
                    else
                    {
                        LogLine("FillActionTypes: Action name element '" + item.Name + "' was invalid.");
                    }
                }

                // Example: children <Get Enable="true"/> and <Set Enable="false"/> give the list
                // [prompt, Get label], with the prompt selected.
                comboBoxAction.Items.Insert(0, Resources.TSA_Controls_DefaultSelectText);
                comboBoxAction.SelectedItem = Resources.TSA_Controls_DefaultSelectText;
                LogLine("FillActionTypes: Setting action to default propertyValue: " + Resources.TSA_Controls_DefaultSelectText);

                #region See if there's a Value we can show in the actionType control
                {
                    String savedValue = GetPropertyFromValuesXml(PropertiesXml, "ActionType");
                    // The saved action is selected only if it is one of the localized labels now
                    // in the list. Only then is IsValidAction set true.
                    if (!String.IsNullOrEmpty(savedValue) && comboBoxAction.Items.Contains(savedValue))
                    {
                        comboBoxAction.SelectedItem = savedValue;
                        LogLine("FillActionTypes: Found a saved property value - setting it in display");
                        IsValidAction = true;
                    }

                    comboBoxAction.EndUpdate();
                    ControlIsBusy = false;
                    // Action controls are enabled only after a complete fill; the early returns
                    // above never reach this line.
                    enableActionTypeControls();
                }
                #endregion See if there's a Value we can show in the actionType control

            }
            catch (Exception exc)
            {
                MessageBox.Show("Exception Error: " + exc.Message);
                LogException(exc);
            }

            LogLine("FillActionTypes: ending...");

        }

        /// <summary>
        /// First, determines the package name for the configType via the XML file.
        /// Then, tries to validate the PackageId saved in values section.
        /// If fails, tries to get the package by name
        /// Then fills properties display into parameter list display part of FillPackageTypeParameters
        /// </summary>
        protected void FillPackage(XmlDocument propertiesXmlDoc)
        {
            try
            {
                LogLine("FillPackage: Starting...");
                //must have a valid configtype or this function is called out of order
                if (!isValidConfigType)
                {
                    LogLine("FillPackage: Cannot set package info since Configuration Type is invalid.");
                    IsValidPackage = false;
                    if (myPropertyManager != null)
                    {
                        myPropertyManager["PackageID"].ObjectValue = null;
                    }
                    return;
                }

                //get the install directory to be sure
                if (String.IsNullOrEmpty(installDir))
                {
                    installDir = IntegrationKitUtilities.GetSafeRegistryStringValue("HKEY_LOCAL_MACHINE", BaseRegistryKey64, Resources.Registry_InstallationDirectory);
                }
                LogLine("FillPackage: InstallDir is : " + installDir);

                enablePackageControls();

                IResultObject packageObject = null;

                // Uses the same XPath form as the other lookups to find the ConfigurationType for
                // the selected display name.
                String pathTemp = "//ConfigurationType[@DisplayName='" + IntegrationKitUtilities.GetComboBoxControlValue(comboBoxConfigType) + "']";

                #region Get the PackageName from XML
                LogLine("FillPackage:\tXML lookup string:\t " + pathTemp);
                XmlNode nodePkg = IntegrationKitUtilities.GetXmlNode(MasterConfigurationXml, pathTemp);
                if (nodePkg == null)
                {
                    LogLine("FillPackage:\tCould not get the Config Types node from XML!");
                    IsValidPackage = false;
                    myPropertyManager["PackageID"].ObjectValue = null;
                    return;
                }

                // PackageName on the config node names the package to look up when the saved ID is
                // missing or stale.
                string packageName = IntegrationKitUtilities.GetXmlAttribute(nodePkg, "PackageName");
                LogLine("FillPackage:\tPackageName from nodePkg: " + packageName);

                if (String.IsNullOrEmpty(packageName))
                {
                    LogLine("FillPackage:\tCould not get Package Name from XML!");
                    myPropertyManager["PackageID"].ObjectValue = null;
                    IsValidPackage = false;
                    disableAllControls();
                    // The ArgumentException is caught by this method's own catch block, which logs
                    // it, clears PackageID again and disables all controls.
                    throw new ArgumentException("Could not get package name from the Configuration XML file", "packageName");
                }
                #endregion Get the PackageName from XML
                
                #region Get the Appropriate Package object
                // The saved PackageID decides the path. An empty ID means a lookup by name; a
                // non-empty ID is tried first and falls back to the name.
                PackageId = GetPropertyFromValuesXml(PropertiesXml, "PackageID");
                if (String.IsNullOrEmpty(PackageId))
                {
                    // validate the package exists on SCCM
                    LogLine("FillPackage: PackageId saved in properties was null. Trying to get the package from SCCM via its name in XML");
                    IResultObject packages = IntegrationKitUtilities.GetPackageByName((WqlConnectionManager)Connection, packageName, IntegrationKitUtilities.PackageType.AnyPackage, null);
                    if (packages != null)
                    {
                        // Only the first package returned by the name query is used.
                        foreach (IResultObject pkg in packages)
                        {
                            packageObject = pkg;
                            break;
                        }
                    }
                }
                else
                {
                    /*
                    * There was a packageID value saved in the values - first try to get the stored PackageID from SCCM
                    * to see if it still exists. If it doesn't, look the package up by its name from the XML
                    * in case it was deleted & republished
                    */
                    LogLine("FillPackage:\tPackageID from saved values: " + PackageId);
                    IResultObject packages = null;

                    LogLine("FillPackage:\tCalling GetInstance(SMS_Package.PackageID='" + PackageId + "')");
                    // Fetches by ID first; a null result means the stored package no longer
                    // exists.
                    packageObject = IntegrationKitUtilities.GetPackageById((WqlConnectionManager)Connection, PackageId, IntegrationKitUtilities.PackageType.AnyPackage);

                    if (packageObject == null)
                    {
                        LogLine("FillPackage:\tPackage ID on the page was invalid (could be the Package got deleted and replaced)");

                        #region Try to get the Package by name instead
                        LogLine("FillPackage:\tTrying to look up the package by name (" + packageName + ")");
                        // Falls back to the XML package name, so a package that was deleted and
                        // published again under a new ID is found.
                        packages = IntegrationKitUtilities.GetPackageByName((WqlConnectionManager)Connection, packageName, IntegrationKitUtilities.PackageType.AnyPackage, null);
                        if (packages != null)
                        {
                            LogLine("FillPackage:\tGetPackageByName returned an object: " + packages.GetType().Name);
                            packageObject = null;
                            foreach (IResultObject pkg in packages)
                            {
                                // Resource packages can only exist once, so return the first package we get                            
                                packageObject = pkg;
                                break;
                            }
                        }
                        #endregion Try to get the Package by name instead
                    }
                }

                #endregion Get the Appropriate Package object

                #region Update the display with the correct package if we found it
                if (packageObject != null)
                {
                    LogLine("FillPackage:\tpackageObject is not null. Type is: " + packageObject.GetType().Name);
                    // The ID shown and stored comes from the resolved package, not from the saved
                    // value, so a stale saved ID gets replaced.
                    PackageId = IntegrationKitUtilities.GetROStringProperty(packageObject, "PackageID");

                    if (!String.IsNullOrEmpty(PackageId))
                    {
                        LogLine("FillPackage: getting 'Name' property from package: " + PackageId);
                        textBoxPackage.Text = IntegrationKitUtilities.GetROStringProperty(packageObject, "Name");
                        LogLine("FillPackage: set textboxPackage.text to : " + textBoxPackage.Text);
                        SelectedPackage = packageObject;
                        // Persists the resolved ID to the property manager so the step keeps the
                        // current package.
                        myPropertyManager["PackageID"].StringValue = PackageId;
                        LogLine("FillPackage:\t>>>\tcalling FillPackageParameters()");

                        // IsValidPackage is raised before FillPackageParameters, so that call
                        // already sees a valid package.
                        IsValidPackage = true;
                        FillPackageParameters(propertiesXmlDoc);
                        LogLine("FillPackage:\t<<<\treturning from FillPackageParameters()");
                        #endregion Update the display with the correct package if we found it

                        #region ElseCouldn't find the package at all
                    }
                    else
                    {
                        #region Null/Empty PackageID
                        LogLine("FillPackage: Error: package object returned was null");
                        // A package with an empty PackageID is handled like a missing one: the ID
                        // is cleared, the error message names the package and install directory,
                        // and all controls are disabled.
                        myPropertyManager["PackageID"].ObjectValue = null;
                        MessageBox.Show(string.Format(Resources.TSA_Package_Error_InvalidPackage, packageName, installDir));
                        IsValidPackage = false;
                        disableAllControls();
                        #endregion Null/Empty PackageID
                    }
                }
                else
                {
                    #region Null PackageObject
                    LogLine("FillPackage: Error: package object returned was null");
                    // No package was found by ID or by name, so the same error handling applies.
                    myPropertyManager["PackageID"].ObjectValue = null;
                    MessageBox.Show(string.Format(Resources.TSA_Package_Error_InvalidPackage, packageName, installDir));
                    IsValidPackage = false;
                    disableAllControls();
                    #endregion Null PackageObject
                }
            }
            catch (Exception exc)
            {
                LogException(exc);
                // The catch block checks the property manager for null before clearing PackageID,
                // then marks the package invalid and disables all controls.
                if (myPropertyManager != null)
                {
                    myPropertyManager["PackageID"].ObjectValue = null;
                }
                IsValidPackage = false;
                disableAllControls();
            }
            #endregion ElseCouldn't find the package at all
        }

        #endregion Protected Methods

    }
}
