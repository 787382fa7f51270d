namespace Microsoft.ConfigurationManagement.IntegrationDevelopmentKit.CustomReboot
{
    using Microsoft.ConfigurationManagement.AdminConsole;
    using Microsoft.ConfigurationManagement.AdminConsole.TaskSequenceEditor;
    using Microsoft.ConfigurationManagement.ManagementProvider;
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    /// <summary>
    /// The task sequence editor page of the custom reboot step (class RebootWmiClassName). The step
    /// keeps its name and description and the account the reboot uses to reach the network share:
    /// properties UserAccount and UserPassword. Derived pages set the OEM values in
    /// SetupCustomProperties.
    /// </summary>
    public class CustomRebootAction : SmsOsdEditorPageControl
    {
        private string deploymentWmiClassName = "CtmSrvOsdDeploy";
        private string rebootWmiClassName = "CtmSrvOsdReboot";
        private string baseRegistryKey;
        private string baseRegistryKey64;
        private string oemName;
        private string oemShortName;
        private string taskStepName = "Custom Reboot";

        private IContainer components;
        private ErrorProvider epUserAccount;
        private ErrorProvider epPassword;
        protected TextBox textBoxName;
        protected TextBox textBoxDescription;
        protected TextBox textBoxUserAccount;
        protected TextBox textBoxPassword;
        protected TextBox textBoxPasswordVerify;
        protected LinkLabel linkSupport;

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

        public string TaskStepName
        {
            get { return this.taskStepName; }
            set { this.taskStepName = value; }
        }

        /// <summary>
        /// Designer constructor: no step to edit.
        /// </summary>
        public CustomRebootAction()
        {
            InitializeComponent();
            SetupCustomProperties();
        }

        /// <summary>
        /// The editor's constructor: the step is the page data's property manager. A new step
        /// (no name yet) gets TaskStepName.
        /// </summary>
        public CustomRebootAction(SmsPageData pageData)
            : base(pageData)
        {
            InitializeComponent();
            SetupCustomProperties();

            this.Initialized = false;
            string name = IntegrationKitUtilities.GetROStringProperty(this.PropertyManager, "Name");
            this.textBoxName.Text = string.IsNullOrEmpty(name) ? this.TaskStepName : name;
            this.textBoxDescription.Text = IntegrationKitUtilities.GetROStringProperty(this.PropertyManager, "Description") ?? string.Empty;
            this.textBoxUserAccount.Text = IntegrationKitUtilities.GetROStringProperty(this.PropertyManager, "UserAccount") ?? string.Empty;
            this.textBoxPassword.Text = IntegrationKitUtilities.GetROStringProperty(this.PropertyManager, "UserPassword") ?? string.Empty;
            this.textBoxPasswordVerify.Text = this.textBoxPassword.Text;
            this.ValidatePage();
            this.Initialized = true;
        }

        /// <summary>
        /// Sets the OEM names, registry keys, step name and class names. Derived pages override it.
        /// </summary>
        protected virtual void SetupCustomProperties()
        {
        }

        /// <summary>
        /// Shows who supplies the step. Derived pages open their own About box.
        /// </summary>
        protected virtual void linkSupport_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            MessageBox.Show(this.OemName + " " + this.TaskStepName + "\n" +
                IntegrationKitUtilities.GetAssemblyVersion(typeof(CustomRebootAction)), this.TaskStepName);
        }

        /// <summary>
        /// The account must have the form Domain\Username and the two passwords must match.
        /// </summary>
        private bool ValidatePage()
        {
            bool valid = true;
            if (IntegrationKitUtilities.IsValidDomainUserName(this.textBoxUserAccount.Text))
            {
                this.epUserAccount.SetError(this.textBoxUserAccount, "");
            }
            else
            {
                this.epUserAccount.SetError(this.textBoxUserAccount, "Please specify a user account in the form of 'Domain\\Username'.");
                valid = false;
            }

            if (this.textBoxPassword.Text.Length == 0)
            {
                this.epPassword.SetError(this.textBoxPasswordVerify, "Password must be entered.");
                valid = false;
            }
            else if (this.textBoxPassword.Text != this.textBoxPasswordVerify.Text)
            {
                this.epPassword.SetError(this.textBoxPasswordVerify, "Passwords must match");
                valid = false;
            }
            else
            {
                this.epPassword.SetError(this.textBoxPasswordVerify, "");
            }
            return valid;
        }

        private void control_TextChanged(object sender, EventArgs e)
        {
            this.ValidatePage();
            if (this.Initialized)
            {
                this.SetDirtyFlag(true);
            }
        }

        /// <summary>
        /// Writes the page to the step when it is valid; otherwise points the editor at the field.
        /// </summary>
        protected override bool ApplyChanges(out Control errorControl, out bool showError)
        {
            if (!this.ValidatePage())
            {
                errorControl = this.epUserAccount.GetError(this.textBoxUserAccount) != "" ? this.textBoxUserAccount : this.textBoxPasswordVerify;
                showError = true;
                return false;
            }

            this.PropertyManager["Name"].StringValue = this.textBoxName.Text;
            this.PropertyManager["Description"].StringValue = this.textBoxDescription.Text;
            this.PropertyManager["UserAccount"].StringValue = this.textBoxUserAccount.Text;
            this.PropertyManager["UserPassword"].StringValue = this.textBoxPassword.Text;
            return base.ApplyChanges(out errorControl, out showError);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new Container();
            this.epUserAccount = new ErrorProvider(this.components);
            this.epPassword = new ErrorProvider(this.components);
            this.textBoxName = new TextBox();
            this.textBoxDescription = new TextBox();
            this.textBoxUserAccount = new TextBox();
            this.textBoxPassword = new TextBox();
            this.textBoxPasswordVerify = new TextBox();
            this.linkSupport = new LinkLabel();
            this.SuspendLayout();

            this.AddField("Name:", this.textBoxName, 12);
            this.AddField("Description:", this.textBoxDescription, 40);
            this.textBoxDescription.Multiline = true;
            this.textBoxDescription.Height = 48;
            this.AddField("Network account:", this.textBoxUserAccount, 100);
            this.AddField("Password:", this.textBoxPassword, 128);
            this.AddField("Confirm password:", this.textBoxPasswordVerify, 156);
            this.textBoxPassword.UseSystemPasswordChar = true;
            this.textBoxPasswordVerify.UseSystemPasswordChar = true;
            this.epUserAccount.BlinkStyle = ErrorBlinkStyle.NeverBlink;
            this.epPassword.BlinkStyle = ErrorBlinkStyle.NeverBlink;

            this.linkSupport.Text = "About";
            this.linkSupport.AutoSize = true;
            this.linkSupport.Location = new Point(12, 196);
            this.linkSupport.LinkClicked += new LinkLabelLinkClickedEventHandler(this.linkSupport_LinkClicked);
            this.Controls.Add(this.linkSupport);

            this.Name = "CustomRebootAction";
            this.Size = new Size(420, 230);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private void AddField(string label, TextBox box, int top)
        {
            Label caption = new Label();
            caption.Text = label;
            caption.AutoSize = true;
            caption.Location = new Point(12, top + 3);
            box.Location = new Point(130, top);
            box.Size = new Size(260, 20);
            box.TextChanged += new EventHandler(this.control_TextChanged);
            this.Controls.Add(caption);
            this.Controls.Add(box);
        }
    }

    /// <summary>
    /// The options page beside the custom reboot step's page.
    /// </summary>
    [ToolboxItem(false)]
    public class CustomRebootOptions : TaskSequenceOptionControl
    {
        public CustomRebootOptions()
            : base()
        {
        }

        public CustomRebootOptions(SmsPageData pageData)
            : base(pageData)
        {
        }
    }
}
