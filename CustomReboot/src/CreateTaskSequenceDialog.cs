namespace Microsoft.ConfigurationManagement.IntegrationDevelopmentKit.CustomReboot
{
    using Microsoft.ConfigurationManagement.AdminConsole;
    using Microsoft.ConfigurationManagement.ManagementProvider;
    using Microsoft.ConfigurationManagement.ManagementProvider.WqlQueryEngine;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Drawing;
    using System.IO;
    using System.Windows.Forms;
    using System.Xml;
    using Microsoft.ConfigurationManagement.OemDeployment.Dell.SccmPlugin.Utils;

    public partial class CreateTaskSequenceDialog : SmsCustomDialog
    {
        private const string DUMMY_X86_BOOT_IMAGE_ID = "XXX00000";
        private const string DUMMY_REBOOT_PACKAGE_ID = "XXX00001";
        private const string DUMMY_OEM_TOOLKIT_PACKAGE_ID = "XXX00002";
        private const string DUMMY_OS_INSTALL_PACKAGE_ID = "XXX00003";
        private const string DUMMY_SMSCLIENT_PACKAGE_ID = "XXX00004";
        private const string DUMMY_UNATTEND_PACKAGE_ID = "XXX00005";
        private const string DUMMY_OS_IMAGE_PACKAGE_ID = "XXX00006";
        private const string DUMMY_SYSPREP_PACKAGE_ID = "XXX00007";
        private const string DUMMY_DATA_IMAGE_PACKAGE_ID = "XXX00008";
        private const string DUMMY_DRIVER_PACKAGE_ID = "XXX00009";

        private string deploymentWmiClassName;
        private string rebootWmiClassName;
        private string baseRegistryKey;
        private string baseRegistryKey64;
        private string oemName;
        private string oemShortName;
        private bool cboBusy;

        private WqlConnectionManager conn;
        private SmsPageData pageData;
        private SmsFormData formData;
        
        protected string selectedOsPackage = string.Empty;
        protected string selectedOsConfigPackage = string.Empty;
        protected string selectedSmsClientPackage;
        protected bool isMergeAction;

        private int consoleFolderId;

        protected List<IResultObject> osList = new List<IResultObject>();
        protected List<IResultObject> sysprepList = new List<IResultObject>();

        protected XmlDocument taskSequenceXml = new XmlDocument();
        protected XmlDocument templateXml = new XmlDocument();
        protected XmlDocument configXml = new XmlDocument();
        protected ToolTip toolTip1 = new ToolTip();
        
        public XmlDocument NewTaskSequenceXml = new XmlDocument();
        public string SelectedTaskSequenceName;
        public string TemplateFileName;
        public string SelectedUserAccount;
        public string SelectedUserPassword;
        public bool boolSysprepPackage = true;
        public bool boolcmbSysprepPackage = true;
        public string strDialogName;
        public string groupHardwareText;
        public string strRtbSelectThe;


        public string DeploymentWmiClassName
        {
            get { return this.deploymentWmiClassName; }
            set { this.deploymentWmiClassName = value; }
        }

        public string RebootWmiClassName
        {
            get { return this.rebootWmiClassName; }
            set { this.rebootWmiClassName = value; }
        }

        public string BaseRegistryKey
        {
            get { return this.baseRegistryKey; }
            set { this.baseRegistryKey = value; }
        }

        public string BaseRegistryKey64
        {
            get { return this.baseRegistryKey64; }
            set { this.baseRegistryKey64 = value; }
        }

        public string OemName
        {
            get { return this.oemName; }
            set { this.oemName = value; }
        }

        public string OemShortName
        {
            get { return this.oemShortName; }
            set { this.oemShortName = value; }
        }

        public bool ConfigureBIOS
        {
            get
            {
                if (this.clbServerConfigItems.CheckedItems.Count > 0)
                    return true;
                else
                    return false;
            }
        }

        public WqlConnectionManager Connection
        {
            get { return this.conn; }
            set { this.conn = value; }
        }

        public SmsPageData MyPageData
        {
            get { return this.pageData;}
            set { this.pageData = value; }
        }

        public SmsFormData MyFormData
        {
            get { return this.formData; }
            set { this.formData = value; }
        }

        public int ConsoleFolderId
        {
            get { return this.consoleFolderId; }
            set { this.consoleFolderId = value; }
        }

		/// <summary>
		/// Create constructor. Connection and folder are set later in Initialize, and
		/// NewTaskSequenceXml stays an empty document until Create is pressed.
		/// </summary>
		public CreateTaskSequenceDialog()
		{
			InitializeComponent();
            SetupErrorProvider();
			SetupCustomProperties();
		}

		public CreateTaskSequenceDialog(ConnectionManagerBase connectionManager)
			: this()
		{
			this.Connection = (WqlConnectionManager)connectionManager;
		}

        /// <summary>
        /// Merge constructor. It rejects a null connection or XML and records the existing task
        /// sequence so the template steps can be merged into it. It then reads the current package
        /// choices before FillForm, so the combo boxes can reselect them.
        /// </summary>
        public CreateTaskSequenceDialog(ConnectionManagerBase connectionManager,
            XmlDocument currentTaskSequenceXml, string baseRegKey, string templateFile)
        {
            if (connectionManager == null)
                throw new ArgumentNullException("connectionManager");

            if (currentTaskSequenceXml == null)
                throw new ArgumentNullException("currentTaskSequenceXml");

            // A null NewTaskSequenceXml marks this instance as a merge; btnCreate_Click assigns it
            // only after the merge succeeds.
            this.NewTaskSequenceXml = null; // null is the flag value if we are doing a Merge action

            this.taskSequenceXml = currentTaskSequenceXml;
            this.isMergeAction = true;

            this.BaseRegistryKey64 = baseRegKey;
            this.TemplateFileName = templateFile;

            InitializeComponent();
            SetupErrorProvider();
            SetupCustomProperties();

            this.Connection = (WqlConnectionManager)connectionManager;
            // This must run before FillForm. It can disable the OS group, and FillForm then skips
            // filling and validating the OS lists.
            this.ReadCurrentTaskSequenceSettings(currentTaskSequenceXml);
            this.FillForm();
        }

        /// <summary>
        /// The console calls this for a new task sequence. The connection must be taken from the
        /// base class before FillForm, because the list fill methods stop with a message when
        /// Connection is null.
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();

            this.Connection = (WqlConnectionManager)base.ConnectionManager;
            this.MyPageData = pageData;
            this.MyFormData = formData;

            this.FillForm();

            // The folder ID is set only when the dialog was opened on a folder node. Otherwise it
            // stays 0, and the package is left in the root node.
            if (base.SelectedObject != null && base.SelectedObject.ObjectClass == "SMS_ObjectContainerNode")
            {
                this.ConsoleFolderId = base.SelectedObject["ContainerNodeID"].IntegerValue;
            }
        }

        /// <summary>
        /// This sets custom properties.  Drived applications should override this for their needs.
        /// </summary>
        protected virtual void SetupCustomProperties()
        {
            if (!string.IsNullOrEmpty(this.groupHardwareText))
            {
                this.grpServerHardware.Text = this.groupHardwareText;
            }
            if (!string.IsNullOrEmpty(this.strRtbSelectThe))
            {
                this.rtbSelectThe.Text = this.strRtbSelectThe;
            }
        }

        /// <summary>
        /// Resets the three remembered package values, then fills them from the existing task
        /// sequence so FillOSList and FillSysprepList can reselect the same entries.
        /// </summary>
        private void ReadCurrentTaskSequenceSettings(XmlDocument currentTaskSequenceXml)
        {
            if (currentTaskSequenceXml == null)
                throw new ArgumentNullException("currentTaskSequenceXml");

            this.selectedOsPackage = String.Empty;
            this.selectedOsConfigPackage = String.Empty;
            this.selectedSmsClientPackage = String.Empty;

            XmlNode xnApplyOsNode = null;
            xnApplyOsNode = IntegrationKitUtilities.GetXmlNode(currentTaskSequenceXml,
                "//step[@type='SMS_TaskSequence_ApplyOperatingSystemAction']");
            if (xnApplyOsNode != null)
            {
                // A path that starts with // is evaluated from the document root, even with a step
                // node as context. These lookups therefore return the first matching variable
                // anywhere in the task sequence.
                XmlNode xnImagePackage = IntegrationKitUtilities.GetXmlNode(xnApplyOsNode, "//variable[@name='ImagePackageID']");
                XmlNode xnInstallPackage = IntegrationKitUtilities.GetXmlNode(xnApplyOsNode, "//variable[@name='InstallPackageID']");
                // An image package takes precedence. The install package ID is read only when no
                // ImagePackageID variable exists.
                if (xnImagePackage != null)
                {
                    this.selectedOsPackage = IntegrationKitUtilities.GetXmlNodeValue(xnApplyOsNode,
                        "//variable[@name='ImagePackageID']");
                    this.selectedOsConfigPackage = IntegrationKitUtilities.GetXmlNodeValue(xnApplyOsNode,
                        "//variable[@name='ConfigFilePackage']");
                }
                else if (xnInstallPackage != null)
                {
                    this.selectedOsPackage = IntegrationKitUtilities.GetXmlNodeValue(xnApplyOsNode,
                        "//variable[@name='InstallPackageID']");
                    this.selectedOsConfigPackage = IntegrationKitUtilities.GetXmlNodeValue(xnApplyOsNode,
                        "//variable[@name='ConfigFilePackage']");
                }
            }
            else
            {
                // This is an older Custom Reboot task sequence that doesn't have an Apply OS step.
                // So, just disable all of the OS choices on the form
                this.grpOperatingSystem.Enabled = false;
                this.cmbOSPackage.Enabled = false;
                this.cmbSysprepPackage.Enabled = false;
                this.radScriptedInstall.Enabled = false;
                this.radWimImage.Enabled = false;
                this.lblInstallationType.Enabled = false;
            }
            
            XmlNode xnSetupOsNode = null;
            xnSetupOsNode = IntegrationKitUtilities.GetXmlNode(currentTaskSequenceXml,
                "//step[@type='SMS_TaskSequence_SetupWindowsAndSMSAction']");
            if (xnSetupOsNode != null)
            {
                this.selectedSmsClientPackage = IntegrationKitUtilities.GetXmlNodeValue(xnSetupOsNode,
                    "//variable[@name='_SMSClientPackageID']");
            }
        }

        /// <summary>
        /// Order matters. configXml must be loaded before FillConfigList reads it. Both XML loads
        /// show their own message and return null on failure.
        /// </summary>
        private void FillForm()
        {
            this.configXml = this.LoadOemConfigXml(this.BaseRegistryKey64);
            this.templateXml = this.LoadTemplateXml(this.BaseRegistryKey64, this.TemplateFileName);
            this.FillConfigList();
            
            if (this.grpOperatingSystem.Enabled)
            {
                // Setting Checked raises radWimImage_CheckedChanged, which fills the OS list and
                // validates it. The calls below fill the sysprep list for the case where the radio
                // button was already checked.
                this.radWimImage.Checked = true; // default is to use the WIM image
                this.FillSysprepList();
            }

            if (string.IsNullOrEmpty(this.SelectedTaskSequenceName))
            {
                this.txtTaskSequenceName.Text = Properties.Resources.Text_DefaultTaskSequenceName;
            }
            else
            {
                this.txtTaskSequenceName.Text = this.SelectedTaskSequenceName;
            }
        
            // These placeholder texts are compared by the Enter, Leave and Validate handlers.
            // While a box still holds its placeholder, validation reports an error.
            this.txtPassword1.Text = Properties.Resources.Text_PasswordDefault;
            this.txtPassword2.Text = Properties.Resources.Text_PasswordVerifyDefault;
            this.txtUserName.Text = Properties.Resources.Text_UserAccountDefault;

            //// Trigger graphical validation (no client-side code, though)
            if (this.grpOperatingSystem.Enabled)
            {
                this.ValidateOsList();
                this.ValidateSysprepList();
            }
            this.ValidateUserName();
            this.ValidatePassword();
            this.ValidateConfigList();
            this.txtTaskSequenceName.Focus();
        }

        /// <summary>
        /// Rebuilds the OS combo from either image packages or install packages, depending on the
        /// radio button. Entries 0 and 1 are always the "select" and "select later" prompts, and
        /// package names start at index 2.
        /// </summary>
        private void FillOSList()
        {
            if (this.Connection == null)
            {
                MessageBox.Show("FillOSList: Connection not set yet.");
                return;
            }

            // cboBusy keeps ValidateOsList and ValidateSysprepList from flagging the "select"
            // prompt. Clearing and reselecting raises SelectedIndexChanged several times during
            // the refill. The flag must be reset at the end, or validation stays off.
            this.cboBusy = true;
            this.cmbOSPackage.Items.Clear();

            if (this.radWimImage.Checked)
            {
                this.osList = IntegrationKitUtilities.GetAllPackagesByType(this.Connection, IntegrationKitUtilities.PackageType.OperatingImage);
            }
            else
            {
                this.osList = IntegrationKitUtilities.GetAllPackagesByType(this.Connection, IntegrationKitUtilities.PackageType.OperatingSystemInstallPackage);
            }

            // Insert(0) followed by Add puts "select" at index 0 and "select later" at index 1.
            // cmbOSPackage_SelectedIndexChanged subtracts 2 based on that layout.
            this.cmbOSPackage.Items.Insert(0, Properties.Resources.Text_Select);
            this.cmbOSPackage.Items.Add(Properties.Resources.Text_SelectLater);

            // A null or empty query result leaves only the two prompt entries, and the user can
            // still pick "select later".
            if (this.osList != null && this.osList.Count > 0)
            {
                // add all items to combo
                foreach (IResultObject ro in this.osList)
                {
                    string temp = IntegrationKitUtilities.GetROStringProperty(ro, "Name");
                    if (!string.IsNullOrEmpty(temp))
                    {
                        this.cmbOSPackage.Items.Add(temp);
                        // A merge remembers the package ID of the task sequence; the list shows names.
                        if (IntegrationKitUtilities.GetROStringProperty(ro, "PackageID") == this.selectedOsPackage)
                            this.selectedOsPackage = temp;
                    }
                } // end for - each IResultObject
            }

            this.cmbOSPackage.SelectedText = "";
            // Index 0 is selected first, so a previous choice that is no longer in the list falls
            // back to the prompt. The remembered package name is restored only when it is still
            // present.
            this.cmbOSPackage.SelectedIndex = 0;
            if (this.cmbOSPackage.Items.Contains(this.selectedOsPackage))
            {
                this.cmbOSPackage.SelectedItem = this.selectedOsPackage;
            }

            this.cboBusy = false;
        }

        /// <summary>
        /// Does nothing while the sysprep combo is disabled, for example for an older task sequence
        /// that has no Apply OS step. The list is always filled from standard packages, whichever
        /// install type is chosen.
        /// </summary>
        private void FillSysprepList()
        {
            if (this.cmbSysprepPackage.Enabled)
            {
                if (this.Connection == null)
                {
                    MessageBox.Show("FillSysprepList: Connection not set yet.");
                    return;
                }

                this.cboBusy = true;
                this.cmbSysprepPackage.Items.Clear();

                this.sysprepList = IntegrationKitUtilities.GetAllPackagesByType(this.Connection, IntegrationKitUtilities.PackageType.Standard);

                this.cmbSysprepPackage.Items.Insert(0, Properties.Resources.Text_Select);
                this.cmbSysprepPackage.Items.Add(Properties.Resources.Text_SelectLater);
                if (this.sysprepList != null && this.sysprepList.Count > 0)
                {
                    // add all items to combo
                    foreach (IResultObject ro in this.sysprepList)
                    {
                        string temp = IntegrationKitUtilities.GetROStringProperty(ro, "Name");
                        if (!string.IsNullOrEmpty(temp))
                        {
                            this.cmbSysprepPackage.Items.Add(temp);
                            if (IntegrationKitUtilities.GetROStringProperty(ro, "PackageID") == this.selectedOsConfigPackage)
                                this.selectedOsConfigPackage = temp;
                        }
                    } // end for - each IResultObject
                }

                // Same fallback as the OS list: show the prompt, then restore the remembered
                // package only if its name is still listed.
                this.cmbSysprepPackage.SelectedIndex = 0;
                if (this.cmbSysprepPackage.Items.Contains(this.selectedOsConfigPackage))
                {
                    this.cmbSysprepPackage.SelectedItem = this.selectedOsConfigPackage;
                }

                this.cboBusy = false;
            }
        }

        /// <summary>
        /// Fills the hardware check list from the DisplayName of each HardwareConfigItem in the OEM
        /// config. Items without a display name are skipped. If configXml is missing, a single
        /// placeholder entry and a message are shown instead.
        /// </summary>
        private void FillConfigList()
        {
            XmlNodeList xnListHardwareConfigItems = IntegrationKitUtilities.GetXmlNodeList(this.configXml,
                "//HardwareConfigItems/HardwareConfigItem");
            if (xnListHardwareConfigItems != null)
            {
                // add all items to combo
                foreach (XmlNode xnHcItem in xnListHardwareConfigItems)
                {
                    string temp = IntegrationKitUtilities.GetXmlNodeValue(xnHcItem, ".//DisplayName");
                    if (!string.IsNullOrEmpty(temp))
                    {
                        this.clbServerConfigItems.Items.Add(temp);
                    }
                } // end for - each HardwareConfigItem
            }
            else
            {
                this.clbServerConfigItems.Items.Add("Error loading names");
                MessageBox.Show("Error loading hardware config items from the configuration XML file");
            }
        }

        /// <summary>
        /// Attempts to load the sharedTemplate.xml file, either from the location provided,
        /// or by looking at defaults.  Saves a little bit of overall time by exiting if the
        /// file is already loaded.
        /// </summary>
        /// <param name="baseRegKey">The base registry key for the OEM</param>
        /// <param name="templateFileName">The file name of the template - null or empty, use default</param>
        /// <returns>The XmlDocument containing the template</returns>
        private XmlDocument LoadTemplateXml(string baseRegKey, string templateFileName)
        {
            // When no template file name is given, the name comes from the registry under
            // BaseRegistryKey64. The baseRegKey argument is not read here.
            string installDir = string.Empty;
            if (string.IsNullOrEmpty(templateFileName))
            {
                if (string.IsNullOrEmpty(this.BaseRegistryKey64))
                {
                    return null;
                }
                templateFileName = IntegrationKitUtilities.GetSafeRegistryStringValue(
                    "HKEY_LOCAL_MACHINE", this.BaseRegistryKey64, Properties.Resources.Registry_RebootTaskSequenceFullTemplate);
                // A registry value that is not an existing path is treated as relative to the
                // installation directory. A trailing backslash is added before joining, so
                // "C:\Kit" plus "t.xml" becomes "C:\Kit\t.xml".
                if (!File.Exists(templateFileName))
                {
                    installDir = IntegrationKitUtilities.GetSafeRegistryStringValue(
                        "HKEY_LOCAL_MACHINE", this.BaseRegistryKey64, Properties.Resources.Registry_InstallationDirectory);
                    if (!installDir.EndsWith("\\"))
                    {
                        installDir += "\\";
                    }
                    if (File.Exists(installDir + templateFileName))
                    {
                        templateFileName = installDir + templateFileName;
                    }
                }
            }

            XmlDocument template = new XmlDocument();
            // Only XmlException is caught here. Other failures from Load, such as a missing file,
            // propagate to the caller.
            try
            {
                template.Load(templateFileName);
            }
            catch (XmlException ex)
            {
                MessageBox.Show("Exception occurred trying to load the task sequence template XML File" +
                    ex.InnerException);
                return null;
            }
            return template;
        }

        /// <summary>
        ///  Attempts to load the model specific XML configuration file.
        /// </summary>
        /// <param name="baseRegKey">The OEM Toolkit reg key</param>
        /// <returns>A valid XmlDocument object, or null</returns>
        private XmlDocument LoadOemConfigXml(string baseRegKey)
        {
            try
            {
                string configFile = IntegrationKitUtilities.GetSafeRegistryStringValue(
                    "HKEY_LOCAL_MACHINE", baseRegKey, Properties.Resources.Registry_XMLConfigurationFile);
                string installDir = IntegrationKitUtilities.GetSafeRegistryStringValue(
                    "HKEY_LOCAL_MACHINE", baseRegKey, Properties.Resources.Registry_InstallationDirectory);
                if (string.IsNullOrEmpty(installDir))
                {
                    MessageBox.Show(string.Format("LoadOemConfigXml: " + Properties.Resources.LoadXmlDocument_InstallDirKeyNotFound,
                        (baseRegKey + "\\" + Properties.Resources.Registry_InstallationDirectory), installDir));
                    return null;
                }
                if (string.IsNullOrEmpty(configFile))
                {
                    MessageBox.Show("LoadOemConfigXml: " + Properties.Resources.LoadXmlDocument_ConfigXmlKeyNotFound,
                        baseRegKey + "\\" + Properties.Resources.Registry_XMLConfigurationFile);
                    return null;
                }
                if (!Directory.Exists(installDir))
                {
                    MessageBox.Show(string.Format("LoadOemConfigXml: " + Properties.Resources.LoadXmlDocument_InstallDirNotFound,
                        (baseRegKey + "\\" + Properties.Resources.Registry_InstallationDirectory), installDir));
                    return null;
                }

                // A file name without a backslash is resolved against the installation directory.
                // A name that already contains a backslash is only checked as given.
                if (!File.Exists(configFile))
                {
                    if (!configFile.Contains("\\"))
                    {
                        if (!installDir.EndsWith("\\"))
                        {
                            installDir += "\\";
                        }
                        configFile = installDir + configFile;
                    }
                    if (!File.Exists(configFile))
                    {
                        MessageBox.Show(string.Format("LoadOemConfigXml: " + Properties.Resources.LoadXmlDocument_ConfigXmlNotFound,
                            (baseRegKey + "\\" + Properties.Resources.Registry_XMLConfigurationFile),
                            (baseRegKey + "\\" + Properties.Resources.Registry_InstallationDirectory),
                            installDir));
                        return null;
                    }
                }

                XmlDocument doc = new XmlDocument();
                try
                {
                    doc.Load(configFile);
                }
                catch (XmlException xex)
                {
                    MessageBox.Show(string.Format("XML Exception occurred loading configuration XML file",
                        xex.TargetSite, xex.LineNumber, xex.LinePosition, xex.SourceUri,
                        xex.Data, xex.InnerException, xex.GetType().Name, xex.GetType().FullName,
                        xex.GetType().Attributes, xex.GetType().DeclaringMethod));
                    return null;
                }
                return doc;
            }
            catch (Exception ex)
            {
                MessageBox.Show("LoadOemConfigXml: Exception occurred: " + ex.Message + "\n" + ex.StackTrace);
                return null;
            }
        }

        /// <summary>
        /// Creates one ErrorProvider per validated control. IsPageValid treats an empty error
        /// string on each of them as valid. These must exist before FillForm runs the Validate
        /// methods.
        /// </summary>
        protected virtual void SetupErrorProvider()
        {
            try
            {
                this.epOsList = new System.Windows.Forms.ErrorProvider();
                this.epOsList.SetIconAlignment(this.cmbOSPackage, ErrorIconAlignment.MiddleRight);
                this.epOsList.SetIconPadding(this.cmbOSPackage, 2);
                this.epOsList.BlinkStyle = ErrorBlinkStyle.NeverBlink;

                this.epPassword1 = new System.Windows.Forms.ErrorProvider();
                this.epPassword1.SetIconAlignment(this.txtPassword1, ErrorIconAlignment.MiddleRight);
                this.epPassword1.SetIconPadding(this.txtPassword1, 2);
                this.epPassword1.BlinkStyle = ErrorBlinkStyle.NeverBlink;

                this.epPassword2 = new System.Windows.Forms.ErrorProvider();
                this.epPassword2.SetIconAlignment(this.txtPassword2, ErrorIconAlignment.MiddleRight);
                this.epPassword2.SetIconPadding(this.txtPassword2, 2);
                this.epPassword2.BlinkStyle = ErrorBlinkStyle.NeverBlink;

                this.epSysprep = new System.Windows.Forms.ErrorProvider();
                this.epSysprep.SetIconAlignment(this.cmbSysprepPackage, ErrorIconAlignment.MiddleRight);
                this.epSysprep.SetIconPadding(this.cmbSysprepPackage, 2);
                this.epSysprep.BlinkStyle = ErrorBlinkStyle.NeverBlink;

                this.epUserAccount = new System.Windows.Forms.ErrorProvider();
                this.epUserAccount.SetIconAlignment(this.txtUserName, ErrorIconAlignment.MiddleRight);
                this.epUserAccount.SetIconPadding(this.txtUserName, 2);
                this.epUserAccount.BlinkStyle = ErrorBlinkStyle.NeverBlink;

                this.epConfigList = new System.Windows.Forms.ErrorProvider();
                this.epConfigList.SetIconAlignment(this.clbServerConfigItems, ErrorIconAlignment.MiddleRight);
                this.epConfigList.SetIconPadding(this.clbServerConfigItems, 2);
                this.epConfigList.BlinkStyle = ErrorBlinkStyle.NeverBlink;
            }
            catch (Exception ex)
            {
                MessageBox.Show("Exception occurred while setting up error providers.\n" + ex.InnerException);
            }
        }

        /// <summary>
        /// Step removal runs on the template before any package IDs are replaced. The result is
        /// returned even if removal stopped partway, because the callees log exceptions instead of
        /// rethrowing them.
        /// </summary>
        private XmlDocument RemoveUnusedStepsFromTemplate(XmlDocument template,
            XmlDocument oemConfigXml, CheckedListBox.CheckedItemCollection checkedOemItems, 
            bool scriptedInstall)
        {
            Log.Debug("CreateTaskSequenceDialog.RemoveUnusedStepsFromTemplate: Entering");

            // iterate through the xml document and remove unselected items

            template = this.RemoveConfigureBiosStepsFromTemplate(template, oemConfigXml,
                checkedOemItems, scriptedInstall);
            template = this.RemoveSCCM2012SP1andAboveSpecificStepsFromTemplate(template);
            
            return template;
        }

        /// <summary>
        /// Removes configuration utility "BIOS Configuration" steps based on what 
        /// was selected in the "Order Assembly Configuration" page
        /// </summary>
        /// <param name="template">template xml</param>
        /// <param name="oemConfigXml">OEM configXml</param>
        /// <param name="checkedOemItems">user selected utilities</param>
        /// <param name="scriptedInstall">true/false</param>
        /// <returns></returns>
        private XmlDocument RemoveConfigureBiosStepsFromTemplate(XmlDocument template, 
            XmlDocument oemConfigXml, CheckedListBox.CheckedItemCollection checkedOemItems, 
            bool scriptedInstall)
        {
            Log.Debug("CreateTaskSequenceDialog.RemoveConfigureBiosStepsFromTemplate: Entering");
            try
            {
                if (template == null)
                    throw new ArgumentNullException("templateXml");
                
                if (oemConfigXml == null)
                    throw new ArgumentNullException("oemConfigXml");

                if (checkedOemItems == null)
                    throw new ArgumentNullException("checkedOemItems");

                // Only steps of the DeploymentWmiClassName class are candidates. A step is
                // kept if its matching HardwareConfigItem display name is checked, and removed
                // otherwise. Steps that match no ActionName are kept.
                XmlNodeList xnlist = IntegrationKitUtilities.GetXmlNodeList(template,
                    "//step[@type='" + this.DeploymentWmiClassName + "']");
                
                // remove certain steps
                if (xnlist != null)
                {
                    XmlNode node = null;
                    for (int x = 0; x < xnlist.Count; x++)
                    {
                        bool needsRemove = true;
                        node = xnlist[x];
                        string name = IntegrationKitUtilities.GetXmlAttribute(node, "name");

                        // get a list of nodes to be removed
                        XmlNodeList configList = IntegrationKitUtilities.GetXmlNodeList(oemConfigXml,
                            "//HardwareConfigItem");
                        // Without config items no step can be matched, so the loop ends and every
                        // candidate step stays.
                        if (configList == null)
                            break;
                        string displayName = string.Empty;
                        foreach (XmlNode hcSection in configList)
                        {
                            string actionName = IntegrationKitUtilities.GetXmlNodeValue(hcSection, ".//ActionName");
                            // Matching is a substring test on the step name. The first
                            // HardwareConfigItem whose ActionName occurs in the name wins.
                            if (name.Contains(actionName))
                            {
                                // found the bios configuration step
                                displayName = IntegrationKitUtilities.GetXmlNodeValue(hcSection, ".//DisplayName");
                                break;
                            }
                        }
                        
                        if (!string.IsNullOrEmpty(displayName))
                        {
                            // found the bios configuration step
                            foreach (object o in checkedOemItems)
                            {
                                // look in the checked items
                                // if name is in XML file, then keep this step
                                if (string.Compare(o.ToString(), displayName, StringComparison.OrdinalIgnoreCase) == 0)
                                {
                                    needsRemove = false;
                                }
                            }

                            // if the displayName is not in the checked items,
                            // Then the flag needsRemove will still be true, so we remove this XmlNode from the task sequence
                            if (needsRemove)
                            {
                                XmlNode parent = node.ParentNode;
                                if (parent != null)
                                {
                                    parent.RemoveChild(node);
                                }
                            }
                        }
                    }
                }
                // Remove the wrong Control call
                //  for OS Installation steps - depending upon the selected workflow
                //      "Apply Operating System"  vs.  "Apply Operating System Image", below...
                // If they chose to install the OS from Image File, then no...
                if (scriptedInstall)
                {
                    // remove the step that installs the OS from image (*.wim) file

                    // only one xmlNode should be returned, since we are specifying a fully qualified name
                    XmlNode scriptNode = IntegrationKitUtilities.GetXmlNode(template,
                        "//step[@type='SMS_TaskSequence_ApplyOperatingSystemAction']" +
                        "[@name='Apply Operating System Image']");
                    if (scriptNode != null)
                    {
                        // remove it
                        scriptNode.ParentNode.RemoveChild(scriptNode);
                    }
                }
                else
                {
                    // remove the step that installs the OS from sysprep deploy.cab (wizard file)
                    // only one xmlNode should be returned, since we are specifying a fully qualified name
                    XmlNode wimNode = IntegrationKitUtilities.GetXmlNode(template,
                        "//step[@type='SMS_TaskSequence_ApplyOperatingSystemAction']"+ 
                        "[@name='Apply Operating System']");
                    if (wimNode != null)
                    {
                        // remove it
                        wimNode.ParentNode.RemoveChild(wimNode);
                    }
                }
            }
            catch (Exception ex)
            {
                IntegrationKitUtilities.LogException(IntegrationKitUtilities.LogFile, ex);
            }

            return template;
        }

        /// <summary>
        ///  Removes the CustomReboot OSD task sequence steps that are not supported in ConfigMgr 2012 Service Pack 1 and above.
        ///  Certain steps from the CustomReboot task sequence template were set to include supported (or not supported) 
        ///  versions of ConfigMgr 2012 Service Pack 1 and above.  These steps will be removed if the ConfigMgr server version
        ///  determined by IntegrationKitUtilities.IsConfigMgr2012SP1AndAbove variable is set to false, hence the return of all 
        ///  steps up until ConfigMrg 2012 Service Pack 1.
        /// </summary>
        /// <param name="template">The template xml object that was initially loaded by the CustomReboot IDK prior to merge.</param>
        /// <returns>the XmlDocument of the template xml that was passed in for use by the calling method</returns>
        private XmlDocument RemoveSCCM2012SP1andAboveSpecificStepsFromTemplate(XmlDocument template)
        {
            Log.Debug("CreateTaskSequenceDialog.RemoveSCCM2012SP1andAboveSpecificStepsFromTemplate: Entering");
            // If the server that the CustomReboot IDK is executing on is determined to be anything 
            // less than ConfigMgr 2012 Service Pack 1, then proceed to remove the task sequence steps 
            // from before the 2012 Service Pack 1 version of ConfigMgr that are not supported or otherwise 
            // will throw an error if executed.  
            if (!IntegrationKitUtilities.IsConfigMgr2012SP1AndAbove)
            {
                try
                {
                    // only one xmlNode should be returned, since we are specifying a fully qualified name

                    // Below, we will take a snapshot of the customreboottemplate.xml's step nodes and execute a conditional 
                    // that will determine their removal based upon their suitability in just base ConfigMgr 2012 (pre-2012 Service Pack 1).
                    // There are currently 4 steps in our step library that are currently being affected by this.

                    //******************** BIG NOTE *********************************
                    // Furthermore, any and all task sequence steps that are being added to our current step library (customreboottemplate.xml)
                    // that necessitate support for 2012 SP1 or higher, should follow the same naming convention that the following steps
                    // are following.  If not, they will not be removed and the task sequence (that utilizes them) will certainly throw
                    // exceptions and fail during execution.
                    //******************** ============== ***************************
                    

                    /* Remove the "Disable BigNote Replacement Bitlocker (Windows 8-Only)"  RemediationStep Type: SMS_TaskSequence_DisableBitLockerAction step 
                    * This step has been replaced by the Bitlocker step group (which includes next 3 steps below) that provide for 
                    * Bitlocker use in SCCM 2012 Service Pack 1
                    */
                    XmlNode xnodeDBitlocker = IntegrationKitUtilities.GetXmlNode(template,
                    "//step[@type='SMS_TaskSequence_DisableBitLockerAction']" +
                    "[@name='Disable BitLocker(Windows 8-Only)']");
                    // Each lookup may return null when the template lacks the step.
                    // RemoveXMLNodeFromXMLDoc ignores null, so missing steps are skipped silently.
                    RemoveXMLNodeFromXMLDoc(xnodeDBitlocker);

                    /* Remove the "Pre-provision Replacement BitLocker (Windows 8-Only)" RemediationStep Type: SMS_TaskSequence_OfflineEnableBitLockerAction step
                    * This step has been replaced by the Bitlocker step group (which includes next 3 steps below) that provide for 
                    * Bitlocker use in SCCM 2012 Service Pack 1
                    */
                    XmlNode xnodeOfflineBitlocker = IntegrationKitUtilities.GetXmlNode(template, 
                    "//step[@type='SMS_TaskSequence_OfflineEnableBitLockerAction']" +
                    "[@name='Pre-provision BitLocker(Windows 8-Only)']");
                    RemoveXMLNodeFromXMLDoc(xnodeOfflineBitlocker);

                    /* Remove the "Enable Replacement Bitlocker (Windows 8-Only)"  RemediationStep Type: SMS_TaskSequence_EnableBitLockerAction step 
                    * This step has been replaced by the Bitlocker step group (which includes next 3 steps below) that provide for 
                    * Bitlocker use in SCCM 2012 Service Pack 1
                    */
                    XmlNode xnodeEnBitlocker = IntegrationKitUtilities.GetXmlNode(template,
                    "//step[@type='SMS_TaskSequence_EnableBitLockerAction']" +
                    "[@name='Enable Bitlocker(Windows 8-Only)']");
                    RemoveXMLNodeFromXMLDoc(xnodeEnBitlocker);

                    /* Remove the "Format and Partition - UEFI" Minimum Support = 2012 with SP1 
                    * RemediationStep Type: SMS_TaskSequence_PartitionDiskAction step 
                    * This step is a 2012 SP1 step that does not get removed on lower version of ConfigMgr 
                    */
                    XmlNode xnodePartitionDisk = IntegrationKitUtilities.GetXmlNode(template,
                    "//step[@type='SMS_TaskSequence_PartitionDiskAction']" +
                    "[@name='Format and Partition - UEFI']");
                    RemoveXMLNodeFromXMLDoc(xnodePartitionDisk);
                }
                catch (Exception ex)
                {
                    IntegrationKitUtilities.LogException(IntegrationKitUtilities.LogFile, ex);
            }
            }

            return template;
        }

        /// <summary>
        /// This method handles the actual removal process of the XmlNode that named was passed in.
        /// Specifically, this method handles the removal of SCM task sequence XmlNodes that must be 
        /// removed at runtime due to compatabiltity issues with the SCM version of ConfigMgr server.
        /// </summary>
        /// <param name="xmlNode"></param>
        private void RemoveXMLNodeFromXMLDoc(XmlNode xmlNode)
        {
            Log.Debug("CreateTaskSequenceDialog.RemoveXMLNodeFromXMLDoc: Entering");
            // Remove the SCM-specific step so as to avoid Task Sequence Failure in execution
            try
            {
                // Ensure that the XMLNode we go to remove exists
                if (xmlNode != null)
                {
                    // retrieve the XMLNode's Parent XMLNode
                    XmlNode nodeParent = xmlNode.ParentNode;
                    
                    // Remove the child XMLNode from its parent
                    nodeParent.RemoveChild(xmlNode);
                }
            }
            catch (Exception ex)
            {
                IntegrationKitUtilities.LogException(IntegrationKitUtilities.LogFile, ex);
            }
        }

        /// <summary>
        /// Works on the serialized text, so every occurrence of a placeholder ID is replaced,
        /// wherever it appears in the document. Both OS placeholders get the same ID, because only
        /// one Apply OS step is left after removal.
        /// </summary>
        private XmlDocument ReplaceSelectionPackageIds(XmlDocument template)
        {
            if (template == null)
                throw new ArgumentNullException("templateXml");

            // The dummy package ids get replaced with the package ids of the selected packages.
            // If no package was selected, the dummy package ids stay in the template.
            string osDeploymentPackageId = this.GetSelectedPackageId(cmbOSPackage);
            string osSysprepPackageId = this.GetSelectedPackageId(cmbSysprepPackage);

            string templateOuterXmlStr = template.OuterXml;
            if (!string.IsNullOrEmpty(osDeploymentPackageId))
            {
                templateOuterXmlStr = templateOuterXmlStr.Replace(DUMMY_OS_INSTALL_PACKAGE_ID, osDeploymentPackageId);
                templateOuterXmlStr = templateOuterXmlStr.Replace(DUMMY_OS_IMAGE_PACKAGE_ID, osDeploymentPackageId);
            }

            if (!string.IsNullOrEmpty(osSysprepPackageId))
            {
                templateOuterXmlStr = templateOuterXmlStr.Replace(DUMMY_UNATTEND_PACKAGE_ID, osSysprepPackageId);
                templateOuterXmlStr = templateOuterXmlStr.Replace(DUMMY_SYSPREP_PACKAGE_ID, osSysprepPackageId);
            }

            // The document is rebuilt from the edited text so the changes take effect. The same
            // XmlDocument instance is returned.
            if (!string.IsNullOrEmpty(templateOuterXmlStr))
            {
                template.RemoveAll();
                template.LoadXml(templateOuterXmlStr);
            }

            return template;
        }

        /// <summary>
        /// Order: resolve the boot image, build the sequence from the XML, set the account on the
        /// reboot steps, then create the package, name it, attach the sequence and save. Any null
        /// result stops with a message and returns null, before Put is called.
        /// </summary>
        private IResultObject CreateTaskSequenceFromUpdatedTemplate(XmlDocument template)
        {
            string bootPackageId = string.Empty;
            // The boot image ID is looked up through the x86 boot placeholder in the OEM config.
            // It is written to the package just before Put.
            bootPackageId = CustomRebootUtils.GetPackageIdFromReplacementString(this.Connection, this.configXml, DUMMY_X86_BOOT_IMAGE_ID);

            IResultObject ret = IntegrationKitUtilities.CreateTaskSequenceFromXml(
                this.Connection, template);
            if (ret == null)
            {
                MessageBox.Show("CreateTaskSequenceTemplate: Unable to create an instance of SMS_TaskSequence.");
                return null;
            }

            ret = CustomRebootUtils.UpdateUserNameAndPasswordInRebootTask(ret,
                this.RebootWmiClassName, this.txtUserName.Text, this.txtPassword1.Text);
            if (ret == null)
            {
                MessageBox.Show("CreateTaskSequenceTemplate: Unable to update the username and password in the task sequence actions");
                return null;
            }

            IResultObject taskSequencePackage = IntegrationKitUtilities.CreateTaskSequencePackage(
                this.Connection);
            if (taskSequencePackage == null)
            {
                MessageBox.Show("CreateTaskSequenceTemplate: Unable to create an instance of SMS_TaskSequencePackage.");
                return null;
            }

            // An empty name falls back to the default, and the text box is updated so the
            // duplicate-name suffix below is built from the same name.
            if (string.IsNullOrEmpty(this.txtTaskSequenceName.Text))
            {
                taskSequencePackage["Name"].StringValue = Properties.Resources.Text_DefaultTaskSequenceName;
                this.txtTaskSequenceName.Text = Properties.Resources.Text_DefaultTaskSequenceName;
            }
            else
            {
                taskSequencePackage["Name"].StringValue = this.txtTaskSequenceName.Text;
            }

            taskSequencePackage = IntegrationKitUtilities.AddTaskSequenceToPackage(this.Connection,
                taskSequencePackage, ret);
            if (taskSequencePackage == null)
            {
                MessageBox.Show("CreateTaskSequenceTemplate: Unable to add the task sequence to the Task Sequence Package.");
                return null;
            }

            // see if there is already a task sequence with this name
            // and if there is, add -<PackageID> to the end of the name
            IResultObject pkgDupeName = IntegrationKitUtilities.GetPackageByName(this.Connection,
                taskSequencePackage["Name"].StringValue,
                IntegrationKitUtilities.PackageType.TaskSequencePackage, null);
            // The lookup runs after the sequence is attached, so the package can find itself; only
            // another package of that name counts. Only the name typed in the text box is
            // shortened, never the ID.
            if (pkgDupeName != null && IntegrationKitUtilities.GetROStringProperty(pkgDupeName, "PackageID") !=
                IntegrationKitUtilities.GetROStringProperty(taskSequencePackage, "PackageID"))
            {
                // already a package with this name
                string shortName = this.txtTaskSequenceName.Text;
                // 64 - 19 - 6 keeps at most 39 characters. For example, a 50-character name is cut
                // to its first 39 before " - " and the PackageID are appended.
                if (shortName.Length > (64 - 19 - 6))
                {
                    shortName = shortName.Remove((64 - 19 - 6));
                }
                taskSequencePackage["Name"].StringValue = shortName +
                    " - " + IntegrationKitUtilities.GetROStringProperty(taskSequencePackage, "PackageID");
            }

            // Update properties
            taskSequencePackage["BootImageID"].StringValue = bootPackageId;
            taskSequencePackage["Duration"].IntegerValue = 360;
            taskSequencePackage["Description"].StringValue = "";
            taskSequencePackage["Category"].StringValue = "";
            // Put saves the name, boot image and other properties to the server. Until then they
            // are only set on the local object.
            taskSequencePackage.Put();

            if (taskSequencePackage == null)
                return null;
            return taskSequencePackage;
        }

        /// <summary>
        /// Returns the PackageID of the package stored in the combo's Tag, or an empty string when
        /// nothing real is selected.
        /// </summary>
        private string GetSelectedPackageId(ComboBox combo)
        {
            if (combo.Tag != null)
            {
                IResultObject ro = (IResultObject)combo.Tag;
                if (ro != null)
                {
                    return IntegrationKitUtilities.GetROStringProperty(ro, "PackageID");
                }
            }
            return string.Empty;
        }

        protected void ShowFileViewerDialog(string type, string title, string content)
        {
            FileViewer dLog = new FileViewer();
            dLog.Height = 200;
            dLog.Width = 200;
            dLog.Text = title;
            if (type.ToLower() == "text")
            {
                dLog.EditText = content;
            }
            else
            {
                dLog.EditHTML = content;
            }

            dLog.ShowDialog();
        }

        #region button handlers

        /// <summary>
        /// Clears the account placeholder on entry. The comparison ignores case under the current
        /// culture, the same as ValidateUserName.
        /// </summary>
        private void txtUserName_Enter(object sender, EventArgs e)
        {
            if (string.Compare(this.txtUserName.Text, Properties.Resources.Text_UserAccountDefault,
                StringComparison.CurrentCultureIgnoreCase) == 0)
            {
                this.txtUserName.Text = string.Empty;
            }
        }

        private void txtUserName_TextChanged(object sender, EventArgs e)
        {
            this.ValidateUserName();
        }

        /// <summary>
        /// An empty box gets the placeholder back, which ValidateUserName then reports as an error.
        /// </summary>
        private void txtUserName_Leave(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(this.txtUserName.Text))
            {
                this.txtUserName.Text = Properties.Resources.Text_UserAccountDefault;
                this.txtPassword2.Enabled = false;
            }
            this.ValidateUserName();
        }

        /// <summary>
        /// Typing a first password enables the confirm box again, which txtUserName_Leave or
        /// txtPassword2_Leave may have disabled.
        /// </summary>
        private void txtPassword1_TextChanged(object sender, EventArgs e)
        {
            this.txtPassword2.Enabled = true;
            this.ValidatePassword();
        }

        private void txtPassword2_TextChanged(object sender, EventArgs e)
        {
            this.ValidatePassword();
        }

        /// <summary>
        /// The text is masked only after the placeholder is cleared, so the placeholder itself
        /// stays readable.
        /// </summary>
        private void txtPassword1_Enter(object sender, EventArgs e)
        {
            if (string.Compare(this.txtPassword1.Text, Properties.Resources.Text_PasswordDefault,
                StringComparison.OrdinalIgnoreCase) == 0)
            {
                this.txtPassword1.Text = string.Empty;
                this.txtPassword1.UseSystemPasswordChar = true;
            }
        }

        /// <summary>
        /// Emptying the first password resets both boxes to readable placeholders, so they must be
        /// typed again as a pair.
        /// </summary>
        private void txtPassword1_Leave(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(this.txtPassword1.Text))
            {
                this.txtPassword1.Text = Properties.Resources.Text_PasswordDefault;
                this.txtPassword2.Text = Properties.Resources.Text_PasswordVerifyDefault;

                this.txtPassword1.UseSystemPasswordChar = false;
                this.txtPassword2.UseSystemPasswordChar = false;

                this.txtPassword2.Enabled = true;
            }

            this.ValidatePassword();
        }

        private void txtPassword2_Enter(object sender, EventArgs e)
        {
            if (string.Compare(this.txtPassword2.Text, Properties.Resources.Text_PasswordVerifyDefault,
                StringComparison.OrdinalIgnoreCase) == 0)
            {
                this.txtPassword2.Text = string.Empty;
                this.txtPassword2.UseSystemPasswordChar = true;
            }

            this.ValidatePassword();
        }

        private void txtPassword2_Leave(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(this.txtPassword2.Text))
            {
                this.txtPassword2.Text = Properties.Resources.Text_PasswordVerifyDefault;
                this.txtPassword2.UseSystemPasswordChar = false;
            }

            // While the first password is still its placeholder, the confirm box stays disabled.
            if (string.Compare(this.txtPassword1.Text, Properties.Resources.Text_PasswordDefault,
                StringComparison.OrdinalIgnoreCase) == 0)
            {
                this.txtPassword2.Enabled = false;
            }

            this.ValidatePassword();
        }

        private void clbServerConfigItems_Leave(object sender, EventArgs e)
        {
            this.ValidateConfigList();
        }

        /// <summary>
        /// Switching the install type refills the OS list from the other package type. The
        /// remembered selection is kept only if that name also exists in the new list.
        /// </summary>
        private void radWimImage_CheckedChanged(object sender, EventArgs e)
        {
            this.FillOSList();
            this.FillSysprepList();
            this.ValidateOsList();
            this.ValidateSysprepList();
            this.lblSysprepPackage.Text = Properties.Resources.CTSD_SysprepInfText;
        }

        private void radScriptedInstall_CheckedChanged(object sender, EventArgs e)
        {
            this.FillOSList();
            this.FillSysprepList();
            this.ValidateOsList();
            this.ValidateSysprepList();
            this.lblSysprepPackage.Text = Properties.Resources.CTSD_UnattendXmlText;
        }

        private void cmbOSPackage_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Entries 0 and 1 are the two prompts, so package i sits at index i + 2. Anything
            // outside osList clears Tag, which leaves the placeholder IDs in the template.
            int selIndex = this.cmbOSPackage.SelectedIndex - 2;
            if (selIndex > -1 && selIndex < this.osList.Count)
            {
                this.cmbOSPackage.Tag = this.osList[selIndex];
            }
            else
            {
                this.cmbOSPackage.Tag = null;
            }
            // A refill (cboBusy) selects the prompt before it restores the remembered package.
            if (!this.cboBusy)
                this.selectedOsPackage = IntegrationKitUtilities.GetComboBoxControlValue(this.cmbOSPackage);

            this.ValidateOsList();
        }

        private void cmbSysprepPackage_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Same offset of 2 as the OS combo: prompts at indexes 0 and 1, packages from index 2.
            int selIndex = this.cmbSysprepPackage.SelectedIndex - 2;
            if (selIndex > -1 && selIndex < this.sysprepList.Count)
            {
                this.cmbSysprepPackage.Tag = this.sysprepList[selIndex];
            }
            else
            {
                this.cmbSysprepPackage.Tag = null;
            }
            // Same as the OS combo: a refill must not overwrite the remembered package.
            if (!this.cboBusy)
                this.selectedOsConfigPackage = IntegrationKitUtilities.GetComboBoxControlValue(this.cmbSysprepPackage);

            this.ValidateSysprepList();
        }

        /// <summary>
        /// Order: remove steps, replace IDs, fix the remaining package references, then merge into
        /// the existing sequence or use the template as is, and finally create the package. Only
        /// SmsException is caught here.
        /// </summary>
        protected virtual void btnCreate_Click(object sender, EventArgs e)
        {
            if (this.IsPageValid())
            {
                IResultObject progPkg = null;

                if (this.Connection == null)
                {
                    MessageBox.Show("CreateTaskSequenceTemplate: Connection to SCCM server not set yet.");
                    return;
                }

                try
                {
                    // The edits are stored back into templateXml, so a second Create in the same
                    // dialog would start from the already edited template.
                    this.templateXml = this.RemoveUnusedStepsFromTemplate(this.templateXml,
                        this.configXml, this.clbServerConfigItems.CheckedItems, this.radScriptedInstall.Checked);
                    this.templateXml = ReplaceSelectionPackageIds(this.templateXml);

                    this.templateXml = CustomRebootUtils.FixPackageReferencesInTaskSequence(this.Connection,
                        this.templateXml, this.configXml);
                    if (this.templateXml == null)
                    {
                        MessageBox.Show("An error occurred in CreateTaskSequenceTemplate(): TemplateXml was null after fixing package references.");
                        return;
                    }

                    if (this.taskSequenceXml == null)
                    {
                        MessageBox.Show("An error occurred in CreateTaskSequenceTemplate(): Property TaskSequenceXml was null.");                        
                        return;
                    }

                    if (this.isMergeAction)
                    {
                        this.NewTaskSequenceXml = CustomRebootUtils.MergeTaskSequencesForCustomReboot(this.taskSequenceXml, this.templateXml);
                        if (this.NewTaskSequenceXml == null)
                        {
                            MessageBox.Show("An error occurred in CreateTaskSequenceTemplate(): NewTaskSequenceXml was null after MergeTaskSequencesForCustomReboot().");
                            return;
                        }
                    }
                    else
                    {
                        this.NewTaskSequenceXml = this.templateXml;
                    }

                    progPkg = this.CreateTaskSequenceFromUpdatedTemplate(this.NewTaskSequenceXml);
                    if (progPkg == null)
                    {
                        MessageBox.Show("CreateTaskSequenceTemplate: Could not create task sequence package!");
                        return;
                    }
                }
                catch (SmsException ex)
                {
                    MessageBox.Show(Properties.Resources.CTS_Exception_CreatingTaskSequence + "\n" + ex.Message + ex.InnerException + ex.Details);
                    return;
                }



                if (progPkg != null)
                {
                    string packageName = IntegrationKitUtilities.GetROStringProperty(progPkg, "Name");

                    string implicitMessage = Properties.Resources.CTSD_FinishDialogHtmlTop + packageName + Properties.Resources.CTSD_FinishDialogHtmlBottom;
                    FileViewer fvDialogResult = new FileViewer();
                    fvDialogResult.Height = 100;
                    fvDialogResult.Width = 200;
                    fvDialogResult.Text = Properties.Resources.CTSD_FinishDialogTitle;
                    fvDialogResult.EditHTML = implicitMessage;
                    fvDialogResult.ShowDialog();

                    // A folder ID above 0 files the new package in that console folder. If that
                    // fails, the package stays in the root node and the root is refreshed instead.
                    if (this.consoleFolderId > 0)
                    {
                        string newPackageId = IntegrationKitUtilities.GetROStringProperty(progPkg, "PackageID");
                        progPkg = IntegrationKitUtilities.CreateConsoleFolderItem(this.Connection, newPackageId,
                            IntegrationKitUtilities.ContainerItemType.TaskSequencePackage, this.consoleFolderId);
                        if (progPkg != null)
                        {
                            IResultObject refreshObject = IntegrationKitUtilities.GetFolderById(
                                this.Connection, this.ConsoleFolderId);
                            this.AddRefreshResultObject(refreshObject, PropertyDataUpdateAction.RefreshResultObject);
                        }
                        else
                        {
                            MessageBox.Show("Unable to place the task sequence package in the current sub-folder. " +
                                "It will be created in the root Task Sequences node.");
                            this.AddRefreshResultObject(null, PropertyDataUpdateAction.RefreshResultObject);
                        }
                    }
                    else
                    {
                        this.AddRefreshResultObject(null, PropertyDataUpdateAction.RefreshResultObject);
                    }
                }

                // The update delegate and the OK result are reached once validation passed and no
                // step returned early, even when progPkg is null.
                this.InvokeUpdateDelegate();
                this.DialogResult = DialogResult.OK;
                Close();
            }
            else
            {
                MessageBox.Show(Properties.Resources.Error_FixPageErrors);
            }
        }

        protected void btnCancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            Close();
        }

        protected void btnHelp_Click(object sender, EventArgs e)
        {
            string title = Properties.Resources.CTSD_HelpTitle;
            string content = Properties.Resources.CTSD_HelpText;

            ShowFileViewerDialog("html", title, content);
        }

        /// <summary>
        /// returns whether the page is valid or not
        /// </summary>
        /// <returns></returns>
        public bool IsPageValid()
        {
            if (this.epUserAccount.GetError(this.txtUserName) == ""
                    && this.epPassword1.GetError(this.txtPassword1) == ""
                    && this.epPassword2.GetError(this.txtPassword2) == ""
                    && this.epOsList.GetError(this.cmbOSPackage) == ""
                    && this.epSysprep.GetError(this.cmbSysprepPackage) == ""
                    && this.epConfigList.GetError(this.clbServerConfigItems) == "")
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// The placeholder counts as empty. Any other text must pass IsValidDomainUserName; the
        /// expected form is "Domain\Username".
        /// </summary>
        private void ValidateUserName()
        {
            try
            {
                if (string.Compare(this.txtUserName.Text, Properties.Resources.Text_UserAccountDefault,
                    StringComparison.CurrentCultureIgnoreCase) == 0)
                {
                    this.epUserAccount.SetError(this.txtUserName, "Please specify a user account.");
                    return;
                }

                if (IntegrationKitUtilities.IsValidDomainUserName(this.txtUserName.Text))
                {
                    this.epUserAccount.SetError(this.txtUserName, "");
                }
                else
                {
                    this.epUserAccount.SetError(this.txtUserName, "Please specify a user account in the form of 'Domain\\Username'.");
                }
            }
            catch (Exception ex)
            {
                this.epUserAccount.SetError(this.txtUserName, "Exception occurred when trying to validate.\n" + ex.InnerException);
            }
        }

        /// <summary>
        /// The confirm error set first can be replaced below by the match check, but only when the
        /// first password is real and not blank.
        /// </summary>
        private void ValidatePassword()
        {
            if (string.Compare(this.txtPassword2.Text, Properties.Resources.Text_PasswordVerifyDefault,
                StringComparison.OrdinalIgnoreCase) == 0)
            {
                this.epPassword2.SetError(this.txtPassword2, "Password must be entered.");
            }

            // Check to see if the first password field is the default
            if (string.Compare(this.txtPassword1.Text, Properties.Resources.Text_PasswordDefault,
                StringComparison.OrdinalIgnoreCase) == 0)
            {
                this.epPassword1.SetError(this.txtPassword1, "Password must be entered.");
                return;
            }

            // is the first password valid?
            if (this.txtPassword1.Text.Trim().Length == 0)
            {
                this.epPassword1.SetError(this.txtPassword1, "Invalid password - cannot be blank");
                return;
            }

            this.epPassword1.SetError(this.txtPassword1, "");

            // Check to see if the two passwords match
            if (this.txtPassword2.Text == this.txtPassword1.Text)
            {
                this.epPassword2.SetError(this.txtPassword2, "");
            }
            else
                this.epPassword2.SetError(this.txtPassword2, "Passwords must match");
        }

        private void ValidateOsList()
        {

            // Validate the OS Installation list
            // Check to see if nothing has been selected
            if (!this.cboBusy && string.Compare(IntegrationKitUtilities.GetComboBoxControlValue(this.cmbOSPackage), Properties.Resources.Text_Select,
                StringComparison.OrdinalIgnoreCase) == 0)
            {
                this.epOsList.SetError(this.cmbOSPackage, "Please select an item from the list");
                return;
            }

            this.epOsList.SetError(this.cmbOSPackage, "");
        }

        private void ValidateSysprepList()
        {
            // The error is cleared first, so a disabled sysprep combo never blocks IsPageValid.
            this.epSysprep.SetError(cmbSysprepPackage, "");

            if (this.cmbSysprepPackage.Enabled)
            {
                // Check to see if nothing has been selected
                if (!this.cboBusy && string.Compare(IntegrationKitUtilities.GetComboBoxControlValue(this.cmbSysprepPackage), Properties.Resources.Text_Select,
                    StringComparison.OrdinalIgnoreCase) == 0)
                {
                    this.epSysprep.SetError(this.cmbSysprepPackage, "Please select an item from the list");
                    return;
                }
            
                this.epSysprep.SetError(this.cmbSysprepPackage, "");
            }
        }

        private void ValidateConfigList()
        {
            this.epConfigList.SetError(this.clbServerConfigItems, "");

            // Check to see if nothing has been selected
            if (this.clbServerConfigItems.CheckedItems.Count > 0)
            {
                this.epConfigList.SetError(this.clbServerConfigItems, "");
                return;
            }

            this.epConfigList.SetError(this.clbServerConfigItems, "Please select an item from the list");
        }

        #endregion
    }
}
