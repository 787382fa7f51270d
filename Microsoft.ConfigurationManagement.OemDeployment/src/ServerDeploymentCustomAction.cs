using System.Windows.Forms;
using System;
using System.Xml;
using System.IO;
using Microsoft.ConfigurationManagement.AdminConsole;
using Microsoft.ConfigurationManagement.AdminConsole.TaskSequenceEditor;
using Microsoft.ConfigurationManagement.ManagementProvider;
using Microsoft.ConfigurationManagement.ManagementProvider.WqlQueryEngine;
using Microsoft.ConfigurationManagement.ManagementProvider.Internal;
using System.ComponentModel;

namespace Microsoft.ConfigurationManagement.OemDeployment
{
    /// <summary>
    /// Control to create Task Sequence Actions for Customized OEM Deployment.
    /// </summary>
    public partial class ServerDeploymentCustomAction :  SmsOsdEditorPageControl
    {
        /// <summary>
        /// The help api identifier for this control
        /// </summary>
        public const string TASK_SEQUENCE_HELP_ID = "27b1bcd0-a0ac-4bbe-ae86-01c4bd052a4d";

        #region Controls

        /// <summary>
        /// This is the designer-managed container that holds the non-visual components. Dispose
        /// releases it in one call.
        /// </summary>
        private IContainer components;
        /// <summary>
        /// Each input validated on the page has its own error provider. One control's error icon
        /// can then be set or cleared without affecting the others.
        /// </summary>
        private ErrorProvider epTaskName;
        private ErrorProvider epTaskDescription;
        private ErrorProvider epConfigType;
        private ErrorProvider epAction;
        private ErrorProvider epCmdLine;
        private ErrorProvider epAddlCmdLine;
        /// <summary>
        /// The replace-password pair follows the same rule as the log path password pair: one
        /// provider per text box.
        /// </summary>
        private ErrorProvider epReplacePW1;
        private ErrorProvider epReplacePW2;
        /// <summary>
        /// There are separate providers for the password box and its verify box. A mismatch can
        /// then be flagged on either field on its own.
        /// </summary>
        private ErrorProvider epLogPathPW2;
        private ErrorProvider epLogPathPW1;
        private ErrorProvider epLogPath;
        private ErrorProvider epLogPathAccount;
        private ErrorProvider epAddlVarList;
        /// <summary>
        /// The mapped-drive selection has its own provider, so a drive rejected by the drive check
        /// can be marked apart from the log path fields.
        /// </summary>
        private ErrorProvider epMappedDrive;
        /// <summary>
        /// The three tab pages line up with the per-tab validity flags isValidTab1, isValidTab2 and
        /// isValidTab3.
        /// </summary>
        private TabControl tabControl1;
        private TabPage tabPage1;
        private TabPage tabPage2;
        private TabPage tabPage3;
        /// <summary>
        /// The log path, account and password fields are protected rather than private. Derived
        /// pages can then read or preset them.
        /// </summary>
        protected TextBox textBoxLogPath;
        protected CheckBox checkBoxAddlVariables;
        private Label label2;
        protected TextBox textBoxLogPathAccount;
        protected Button buttonBrowseLogPath;
        private Label label3;
        private TextBox textBoxPackage;
        /// <summary>
        /// These two radio buttons are alternatives for handling a variable that has no value:
        /// either fail, or use the empty value.
        /// </summary>
        protected RadioButton radioFailOnNullVariable;
        protected RadioButton radioUseNullVariable;
        protected ImageList imageList1;
        protected CheckBox checkBoxMapDrive;
        private Label label5;
        private Label label4;
        protected CheckBox checkBoxRetainNetworkSettings;
        /// <summary>
        /// The additional-variables grid holds one row per variable. Its columns are name, value, a
        /// type chosen from a combo box, and a delete button.
        /// </summary>
        protected DataGridView dataGridAddlVariables;
        private OpenFileDialog openFileDialog1;
        private SaveFileDialog saveFileDialog1;
        private GroupBox groupBox1;
        protected TextBox textBoxDescription;
        protected TextBox textBoxName;
        private Label labelDescription;
        private Label labelName;
        private Label labelAction;
        protected ComboBox comboBoxConfigType;
        private Label labelConfigurationType;
        protected TextBox textBoxReplacePWVerify;
        protected CheckBox checkBoxReplacePassword;
        protected TextBox textBoxReplacePW;
        protected CheckBox checkBoxCmdLineParameters;
        protected ComboBox comboBoxAddlCmdLine;
        protected ComboBox comboBoxCmdLine;
        private Label labelCmdLine;
        /// <summary>
        /// The timeout value is paired with checkBoxTimeout and the minutes label, so the number is
        /// read as minutes.
        /// </summary>
        protected NumericUpDown numericUpDownTimeout;
        protected CheckBox checkBoxTimeout;
        private Label labelMinutes;
        protected Button buttonParametersHelp;
        protected CheckBox checkBoxReplaceVarsInFiles;
        private Label label1;
        protected CheckBox checkBoxDebugLogging;
        protected CheckBox checkBoxCollectLogs;
        protected ComboBox comboBoxMappedDrive;
        protected TextBox textBoxLogPathPWVerify;
        protected TextBox textBoxLogPathPW;
        /// <summary>
        /// A header text box and a rich text box carry the form header and the main-form error
        /// text. Both are rich text so the content can be formatted.
        /// </summary>
        protected RichTextBox textBoxFormHeader;
        protected PictureBox pictureBoxOEMLogo;
        protected DataGridViewTextBoxColumn variableName;
        protected DataGridViewTextBoxColumn variableValue;
        protected DataGridViewComboBoxColumn variableType;
        protected DataGridViewButtonColumn varDelete;
        protected RichTextBox richTextBoxMainFormErrorDisplay;
        protected LinkLabel linkSupport;
        protected ComboBox comboBoxAction;
        protected Button buttonLaunchViewer;

        #endregion

        #region Define local variables

        /// <summary>
        /// WMI class name for OEM deployment tool
        /// </summary>
        private string deploymentWmiClassName = "CtmSrvOsdDeploy";

        /// <summary>
        /// WMI class name for OEM Reboot Custom actiory
        /// </summary>
        private string rebootWmiClassName = "CtmSrvOsdReboot";

        /// <summary>
        /// path in the registry where we should look for OEM-specific Configuration Manager 2007 settings.
        /// </summary>
        private string baseRegistryKey = @"SOFTWARE\\Microsoft\\SMS\\Operating System Deployment\\Software Updates";

        /// <summary>
        /// path in the registry where we should look for OEM-specific Configuration Manager 2007 settings (64-bit).
        /// </summary>
        private string baseRegistryKey64 = @"SOFTWARE\\Wow6432Node\\Microsoft\\SMS\\Operating System Deployment\\Software Updates";

        /// <summary>
        /// Name of currently selected Task Sequence.
        /// </summary>
        public string SelectedTaskSequenceName = string.Empty;

        /// <summary>
        /// For use in the title of several variables
        /// </summary>
        private string oemName;

        /// <summary>
        /// For use in the commandline of a few variables
        /// </summary>
        private string oemShortName;

        /// <summary>
        /// Used for logging errors and information events while this application is running.
        /// </summary>
        private StreamWriter logFile;

        /// <summary>
        /// Boolean to say if user has specified some additional start up parameters in the workspace and which should be stored inside the OemConfig.xml files in the package.
        /// </summary>
        private bool debugEnabled = false;

        /// <summary>
        /// Path to the location where the include and extract utilities for config files are installed.
        /// </summary>
        private string installDir;

        /// <summary>
        /// True if we will need to add a reboot before restarting config manager
        /// </summary>
        private bool isRebootActionAdded;

        /// <summary>
        /// True if a merge of mof files found errors
        /// </summary>
        private bool mergeErrorOccurred;

        /// <summary>
        /// True if the package we are configuring is an actual OEM package and the contents of files like the Oem*.xml and RunActionList.xml we need to modify are all inside it.
        /// </summary>
        private bool configFilesInPackage;

        /// <summary>
        /// Reference to the currently selected SCCM software distribution package, which can be modified by this custom action plug-in.
        /// </summary>
        private IResultObject selectedPackage = null;

        /// <summary>
        /// Xml document object for the configuration xml file which contains our custom packages and variables
        /// </summary>
        private XmlDocument masterConfigurationXml = null;

        /// <summary>
        /// Xml document object for the configuration xml file which contains the OEM branding and launch details like version etc..
        /// </summary>
        private XmlDocument propertiesXml = null;

        /// <summary>
        /// Flag used in main form to stop reselection of package when busy job runs on the control.
        /// </summary>
        private bool controlIsBusy = false;

        /// <summary>
        /// Package Id string for the current package which this workspace is modifying.
        /// </summary>
        private string packageId;

        /// <summary>
        /// Connection manager object for communicating with the SCCM server.
        /// </summary>
        private ConnectionManagerBase connection;

        /// <summary>
        /// Latest custom action object that we have received for this step.
        /// </summary>
        private IResultObject myPropertyManager;

        /// <summary>
        /// Path to the OEM launcher which can customize a build environment.
        /// </summary>
        private string controlLauncher;

        #region Verification Methods
        /// <summary>
        /// Boolean to indicate whether stuff in Tab 1 inside the workspace is all valid.
        /// </summary>
        private bool isValidTab1;

        /// <summary>
        /// Boolean to indicate whether stuff in Tab 2 inside the workspace is all valid.
        /// </summary>
        private bool isValidTab2;

        /// <summary>
        /// Boolean to indicate whether stuff in Tab 3 inside the workspace is all valid.
        /// </summary>
        private bool isValidTab3;

        /// <summary>
        /// Boolean to indicate whether a configuration type has been selected.
        /// </summary>
        private bool isValidConfigType = false;

        /// <summary>
        /// Boolean to indicate whether action selection field has content entered.
        /// </summary>
        private bool isValidAction = false;

        /// <summary>
        /// Boolean to indicate whether a SCCM package has been selected.
        /// </summary>
        private bool isValidPackage = false;

        /// <summary>
        /// Boolean to indicate whether the command line field has content.
        /// </summary>
        private bool isValidCmdLine = false;

        /// <summary>
        /// Boolean to indicate whether the additional parameters field has content if required.
        /// </summary>
        private bool isValidAdditionalCommandLine = false;

        /// <summary>
        /// Boolean to indicate if the selected drive is appropriate for admins (not a floppy or cd rom etc.)
        /// </summary>
        private bool isValidDrive = false;

        /// <summary>
        /// Boolean to indicate if the task title provided has the minimum required content.
        /// </summary>
        private bool isValidTaskName = false;

        /// <summary>
        /// Boolean to indicate if the task description provided has the minimum required content.
        /// </summary>
        private bool isValidTaskDescription = false;

        /// <summary>
        /// Boolean to indicate if stuff required for provide passwords for variables has been checked and correct.
        /// </summary>
        private bool isValidVariablePassword = false;

        /// <summary>
        /// Boolean to specify if the additional variables section has been checked and correct.
        /// </summary>
        private bool isValidAdditionalVariables = false;

        /// <summary>
        /// Boolean to specify if the log file path textbox has been checked and all content valid.
        /// </summary>
        private bool isValidLogPath = false;

        /// <summary>
        /// Boolean to specify if the logon account section has been checked and is all valid.
        /// </summary>
        private bool isValidLogPathAccount = false;

        /// <summary>
        /// Boolean to specify if the log file path password section has been checked and is all valid.
        /// </summary>
        private bool isValidLogPathPassword = false;

        #endregion

        #endregion

        #region Strings to be localized

        /// <summary>
        /// Text when a new oem action has been added.
        /// </summary>
        public string strTSA_AddNewOemActionText = "The OEM deployment utility action {0} was added to the task sequence.";

        /// <summary>
        /// Title of a dialog telling user that a new oem action has been added.
        /// </summary>
        public string strTSA_AddNewOemActionTitle = "Deployment Tool Added To Task sequence";

        /// <summary>
        /// Text of a dialog which appears when the task sequence we are currently editing does not yet have the command line actions which we require to automate the reset of the computer.
        /// </summary>
        public string strNotify_RebootActionIssue = "OEM Deployment Tool custom plug-ins need to have some additional new command line actions in the task sequence before they can continue. Would you like to add these actions to the task sequence now? If you choose No you can add these commands later by opening the Custom OEM plug-ins first, then using the '+' button from the ribbon bar to add a Reboot control back into your task sequence.";

        /// <summary>
        /// Title of a dialog shown when OEM Deployment Tool adds an additional control to a task sequence.
        /// </summary>
        public string strNotify_RebootActionIssueTitle = "New Custom Controls Needed";

        /// <summary>
        /// Dialog title when task sequence we are editing is changed to different ts.
        /// </summary>
        public string strTaskSequenceDialog = "The task sequence name textbox field does not match your current task sequence.\r\nDo you wish to continue and change the currently displayed task sequence?";

        /// <summary>
        /// Title for task sequence mismatch dialog.
        /// </summary>
        public string strTaskSequenceName = "Task Sequence Name Mismatch";
        #endregion

        /// <summary>
        /// Clean up our workspace.
        /// </summary>
        /// <param name="disposing">Indicates whether or not out workspace is being disposed or finalized.</param>
        protected override void Dispose(bool disposing)
        {
            // Only the managed-dispose path releases the designer container; during finalization
            // (disposing false) other managed objects may already be collected, so they must not
            // be touched here.
            if (disposing && (this.components != null))
            {
                // Disposing the container releases every component registered with it, such as the
                // error providers, image list and file dialogs. Controls placed on the form are
                // disposed through the base control's child collection instead.
                this.components.Dispose();
            }

            // The base call must always run, after the container is released and whatever the
            // value of disposing. It lets the editor page base class and the Windows Forms control
            // hierarchy free their own handles and child controls. Skipping it would leak window
            // handles.
            base.Dispose(disposing);
        }
    }
}
