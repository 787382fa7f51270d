using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Management.Automation.Runspaces;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Security.Principal;
using System.Windows.Forms;
using Microsoft.Win32;
using Torritix.AMTPlugin.Utils;
using KVMView.Properties;
using Intel.Manageability;
using Intel.Manageability.KVM;
using WSManAutomation;


namespace KVMView
{
    public class ConnectForm : System.Windows.Forms.Form
    {
        internal const int BCM_FIRST = 0x1600; //Normal button
        internal const int BCM_SETSHIELD = (BCM_FIRST + 0x000C); //Elevated button

        [DllImport("user32", EntryPoint = "SendMessage")]
        public extern static UInt32 SendMessage
            (IntPtr hWnd, UInt32 msg, UInt32 wParam, UInt32 lParam);
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.ComboBox HostComboBox;
        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage tabPage1;
        private System.Windows.Forms.TabPage tabPage2;
        private System.Windows.Forms.Button MyOkButton;
        private System.Windows.Forms.Button MyCancelButton;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label UserLabel1;
        private System.Windows.Forms.Button MyHelpButton;
        private System.Windows.Forms.Button HideOptionsButton;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.TextBox PasswordTextBox;
        private System.Windows.Forms.TextBox UserNameTextBox;
        private System.Windows.Forms.Label PassLabel;
        private System.Windows.Forms.Label UserLable;
        private System.Windows.Forms.ComboBox HostComboBox2;
        private System.Windows.Forms.CheckBox UseTlsCheckBox;
        private System.Windows.Forms.CheckBox RandomRFBCheckBox;
        private System.Windows.Forms.CheckBox UseRFBCheckBox;
        private System.Windows.Forms.Label RfbLabel;
        private System.Windows.Forms.CheckBox UseLogonCheckBox;
        private System.Windows.Forms.TextBox RFBtextBox;
        private System.Windows.Forms.Label ConsentLabel;
        private System.Windows.Forms.CheckBox UseOptInCheckBox;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.Label ConsentSecondsLabel;
        private System.Windows.Forms.NumericUpDown OptinNumericUpDown;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.NumericUpDown IdleNumericUpDown;
        private System.Windows.Forms.Label label16;
        private System.Windows.Forms.ComboBox ScreenComboBox;
        private System.Windows.Forms.Label label15;
        private System.Windows.Forms.ComboBox LinkPrefComboBox;
        private System.Windows.Forms.TabPage tabPage3;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.Label label17;
        private System.Windows.Forms.Button CertsButton;
        private System.Windows.Forms.CheckBox AllowSaveCheckBox;
        private System.Windows.Forms.Label labelShow;
        private System.Windows.Forms.Button ShowOptionsButton;
        private System.Windows.Forms.Label UsernameLabel;
        private System.Windows.Forms.Label AuthLabel;
        private System.Windows.Forms.Label SessionLabel;
        private System.Windows.Forms.TabPage tabPage4;
        private System.Windows.Forms.GroupBox groupBox4;
        private System.Windows.Forms.Label IderFileLabel;
        private System.Windows.Forms.Button IderButton;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.OpenFileDialog openFileDialog1;
        private System.Windows.Forms.Label RedirectionLabel;
        private System.Windows.Forms.Label KerberosLabel;
        private System.Windows.Forms.Label KerberosAllLabel;
        private System.Diagnostics.Process process1;
        private GroupBox groupBox5;
        private Label label8;
        private Button WinRMbutton;
        private CheckBox UseDnsCheckBox;
        private Button SaveButton;
        private System.Windows.Forms.CheckBox HidePassCheckbox;
        private ComboBox LogComboBox;
        private Label label9;
        private CheckBox ConfigKVMCheckbox;

        public ConnectForm()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            CenterToParent();
        }

        public void HideOptions()
        {
            CenterToScreen();
            // hide some controls
            this.HideOptionsButton_Click(this, new System.EventArgs());
        }

        public void SetIderMode()
        {
            // only show the ider tab page.
            this.tabControl1.SelectTab("tabPage4");
            foreach (System.Windows.Forms.TabPage page in this.tabControl1.TabPages)
                if (!page.Name.Equals("tabPage4"))
                    this.tabControl1.TabPages.Remove(page);

            // use the connect button as a mount button instead.
            MyOkButton.DialogResult = DialogResult.Retry;

            // disable unused buttons
            HideOptionsButton.Enabled = false;
            SaveButton.Enabled = false;

            // enable button when file selected.
            MyOkButton.Enabled = File.Exists(Settings.Default.IDERImage);
        }

        public void UpdateStatus()
        {
            WindowsIdentity identity = WindowsIdentity.GetCurrent();
            string authStatus = Resources.STATUS_USING_DIGEST;

            if (this.UseLogonCheckBox.Checked)
            {
                authStatus = Resources.STATUS_USING_KERBEROS;
                UsernameLabel.Text = identity.Name;
            }
            else
                UsernameLabel.Text = Settings.Default.UserName;

            if (this.UseTlsCheckBox.Checked)
                authStatus = string.Format(Resources.STATUS_AUTH_WITH_TLS, authStatus);
            AuthLabel.Text = string.Format(authStatus);

            if (this.UseRFBCheckBox.Checked)
                SessionLabel.Text = Resources.STATUS_USING_RFB;
            else
                SessionLabel.Text = Resources.STATUS_USING_REDIRECTION;

        }

        private void ConnectForm_Load(object sender, System.EventArgs e)
        {
            HostComboBox.Text = Settings.Default.Host;
            HostComboBox2.Text = HostComboBox.Text;

            if (ViewerSettings.Default.Hosts == null)
            {
                ViewerSettings.Default.Hosts = new StringCollection();
            }

            WindowsIdentity identity = WindowsIdentity.GetCurrent();
            WindowsPrincipal principal = new WindowsPrincipal(identity);

            // if we aren't admin add the shield
            if (!principal.IsInRole(WindowsBuiltInRole.Administrator))
            {
                this.WinRMbutton.FlatStyle = FlatStyle.System;
                SendMessage(this.WinRMbutton.Handle, BCM_SETSHIELD, 0, 0xFFFFFFFF);
                process1.StartInfo.Verb = "runas";
            }


            foreach (string host in ViewerSettings.Default.Hosts)
            {
                HostComboBox.Items.Add(host);
                HostComboBox2.Items.Add(host);
            }

            if ((Settings.Default.Password.Trim().Equals(string.Empty) )&& (Settings.Default.UserName.Trim().Equals(string.Empty)))
                this.UseLogonCheckBox.Checked = true;

            UserNameTextBox.Text = Settings.Default.UserName;
            PasswordTextBox.Text = Settings.Default.Password;


            if (Settings.Default.SaveCredentials)
                this.AllowSaveCheckBox.Checked = true;

            if (Settings.Default.UseTLS)
                this.UseTlsCheckBox.Checked = true;

            if (Settings.Default.UseRFB)
                this.UseRFBCheckBox.Checked = true;

            if (Settings.Default.RandomRFB)
                this.RandomRFBCheckBox.Checked = true;

            RFBtextBox.Text = Settings.Default.RFBPassword;

            if (Settings.Default.OptInPolicy)
                UseOptInCheckBox.Checked = true;

            OptinNumericUpDown.Value = Settings.Default.OptInPolicyTimeout;

            IdleNumericUpDown.Value = Settings.Default.SessionTimeout;

            ScreenComboBox.SelectedIndex = Settings.Default.DefaultScreen;

            if (Settings.Default.LinkPreference <= 0)
                Settings.Default.LinkPreference = 2;

            LinkPrefComboBox.SelectedIndex = (int)Settings.Default.LinkPreference - 1;

            if (Settings.Default.ResolveDNS)
                this.UseDnsCheckBox.Checked = true;

            if (!Settings.Default.IDERImage.Equals(string.Empty))
            {
                IderFileLabel.Text = Settings.Default.IDERImage;
                IderFileLabel.Tag = Settings.Default.IDERImage;
            }

            if (Settings.Default.HidePasswordChars)
                this.HidePassCheckbox.Checked = true;

            if (Settings.Default.LogLevel.Equals(KVMSettings.NormalLogging))
                this.LogComboBox.SelectedIndex = 0;
            else if (Settings.Default.LogLevel.Equals(KVMSettings.VerboseLogging))
                this.LogComboBox.SelectedIndex = 1;

            if (Settings.Default.EnableRedirection)
                this.ConfigKVMCheckbox.Checked = true;

            this.UpdateStatus();
        }

        private void HideOptionsButton_Click(object sender, System.EventArgs e)
        {
            HostComboBox.Text = HostComboBox2.Text;

            ShowOptionsButton.Visible = true;
            HideOptionsButton.Visible = false;

            MyOkButton.SetBounds(0, ShowOptionsButton.Location.Y, 0, 0, BoundsSpecified.Y);
            MyCancelButton.SetBounds(0, ShowOptionsButton.Location.Y, 0, 0, BoundsSpecified.Y);
            MyHelpButton.SetBounds(0, ShowOptionsButton.Location.Y, 0, 0, BoundsSpecified.Y);
            SaveButton.SetBounds(0, ShowOptionsButton.Location.Y, 0, 0, BoundsSpecified.Y);

            UpdateStatus();

            tabControl1.Visible = false;

            int width = this.Size.Height - HideOptionsButton.Location.Y;
            this.SetBounds(0, 0, 0, ShowOptionsButton.Location.Y + width, BoundsSpecified.Height);
        }

        private void ShowOptionsButton_Click(object sender, System.EventArgs e)
        {
            HostComboBox2.Text = HostComboBox.Text;

            tabControl1.Visible = true;
            ShowOptionsButton.Visible = false;
            HideOptionsButton.Visible = true;

            MyOkButton.SetBounds(0, HideOptionsButton.Location.Y, 0, 0, BoundsSpecified.Y);
            MyCancelButton.SetBounds(0, HideOptionsButton.Location.Y, 0, 0, BoundsSpecified.Y);
            MyHelpButton.SetBounds(0, HideOptionsButton.Location.Y, 0, 0, BoundsSpecified.Y);
            SaveButton.SetBounds(0, HideOptionsButton.Location.Y, 0, 0, BoundsSpecified.Y);

            int width = this.Size.Height - ShowOptionsButton.Location.Y;
            this.SetBounds(0, 0, 0, HideOptionsButton.Location.Y + width, BoundsSpecified.Height);
        }

        private void UseLogonCheckBox_CheckedChanged(object sender, System.EventArgs e)
        {


            UserLable.Visible = !UseLogonCheckBox.Checked;
            UserNameTextBox.Visible = !UseLogonCheckBox.Checked;
            PasswordTextBox.Visible = !UseLogonCheckBox.Checked;
            PassLabel.Visible = !UseLogonCheckBox.Checked;
            KerberosLabel.Visible = false;
            KerberosAllLabel.Visible = false;

            if (UseRFBCheckBox.Checked && UseLogonCheckBox.Checked)
                KerberosLabel.Visible = UseLogonCheckBox.Checked;
            else if (UseLogonCheckBox.Checked)
                KerberosAllLabel.Visible = true;

            this.AllowSaveCheckBox.Visible = !UseLogonCheckBox.Checked;

            if (!UseLogonCheckBox.Checked)
            {
                // always show the password
                this.HidePassCheckbox.Visible = true;
                return;
            }

            // don't show if using kerberos
            if ((!this.UseRFBCheckBox.Checked) || (this.UseRFBCheckBox.Checked && this.RandomRFBCheckBox.Checked))
            {
                this.HidePassCheckbox.Visible = false;
            }
        }

        private void UseRFBCheckBox_CheckedChanged(object sender, System.EventArgs e)
        {
            RandomRFBCheckBox.Visible = UseRFBCheckBox.Checked;
            RedirectionLabel.Visible = !UseRFBCheckBox.Checked;

            RandomRFBCheckBox.Visible = UseRFBCheckBox.Checked;

            KerberosLabel.Visible = false;
            KerberosAllLabel.Visible = false;

            if (UseRFBCheckBox.Checked && UseLogonCheckBox.Checked)
                KerberosLabel.Visible = UseLogonCheckBox.Checked;
            else if (UseLogonCheckBox.Checked)
                KerberosAllLabel.Visible = true;

            RandomRFBCheckBox_CheckedChanged(RandomRFBCheckBox, new EventArgs());
        }

        private void RandomRFBCheckBox_CheckedChanged(object sender, System.EventArgs e)
        {
            if (UseRFBCheckBox.Checked)
            {
                RFBtextBox.Visible = !RandomRFBCheckBox.Checked;
                RfbLabel.Visible = !RandomRFBCheckBox.Checked;

                if (RandomRFBCheckBox.Checked && UseLogonCheckBox.Checked)
                {
                    this.HidePassCheckbox.Visible = false;
                    this.AllowSaveCheckBox.Visible = false;
                }
                else
                {
                    this.HidePassCheckbox.Visible = true;
                    this.AllowSaveCheckBox.Visible = true;
                }
            }
            else
            {
                RFBtextBox.Visible = false;
                RfbLabel.Visible = false;
                RandomRFBCheckBox.Visible = false;

                if (UseLogonCheckBox.Checked)
                {
                    this.HidePassCheckbox.Visible = false;
                    this.AllowSaveCheckBox.Visible = false;
                }
            }
        }

        private void CertsButton_Click(object sender, System.EventArgs e)
        {
            CertForm form = new CertForm();
            form.CertFile = KVMSettings.CertificateFile;

            if (form.ShowDialog() == DialogResult.OK)
                form.SaveCerts();
        }

        private void IderButton_Click(object sender, System.EventArgs e)
        {

            if (this.IderFileLabel.Tag != null)
            {
                this.openFileDialog1.InitialDirectory = Path.GetDirectoryName(IderFileLabel.Text);
                this.openFileDialog1.FileName = Path.GetFileName(IderFileLabel.Text);
                this.openFileDialog1.DefaultExt = Path.GetExtension(IderFileLabel.Text);
            }
            openFileDialog1.RestoreDirectory = false;
            openFileDialog1.Filter = Resources.IDER_FILTERS;
            openFileDialog1.Title = Resources.IDER_OPEN;
            if (openFileDialog1.ShowDialog() == DialogResult.OK)
            {
                IderFileLabel.Text = openFileDialog1.FileName;
                IderFileLabel.Tag = openFileDialog1.FileName;

                // enable button for mounting when file selected.
                if (MyOkButton.DialogResult == DialogResult.Retry)
                    MyOkButton.Enabled = File.Exists(openFileDialog1.FileName);
            }

        }

        private void UseOptInCheckBox_CheckedChanged(object sender, System.EventArgs e)
        {
            ConsentLabel.Enabled = UseOptInCheckBox.Checked;
            OptinNumericUpDown.Enabled = UseOptInCheckBox.Checked;
            ConsentSecondsLabel.Enabled = UseOptInCheckBox.Checked;
        }

        private void MyOkButton_Click(object sender, EventArgs e)
        {
            if (MyOkButton.DialogResult == DialogResult.Retry)
            {
                Settings.Default.IDERImage = IderFileLabel.Text;
            }
            else
            {
                this.SaveButton_Click(this.SaveButton, new EventArgs());
            }
        }

        private void process1_OutputDataReceived(object sender, System.Diagnostics.DataReceivedEventArgs e)
        {
        }

        private void WinRMbutton_Click(object sender, EventArgs e)
        {
            try
            {
                process1.StartInfo.FileName = "\"" + Assembly.GetExecutingAssembly().Location + "\"";
                process1.StartInfo.Arguments = "-winrm";
                process1.Start();
                process1.WaitForExit();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        private void SaveButton_Click(object sender, System.EventArgs e)
        {

            string host = HostComboBox.Text;
            string user = UserNameTextBox.Text;
            string pass = PasswordTextBox.Text;
            string rfbpass = this.RFBtextBox.Text;
            string priv = Settings.Default.AdminUser; // always restore this setting
            string privpass = Settings.Default.AdminPassword; // always restore this setting

            try
            {

                Settings.Default.Host = string.Empty; // don't save the host

                if (UseLogonCheckBox.Checked)
                {
                    user = string.Empty;
                    pass = string.Empty;
                }

                if (this.RandomRFBCheckBox.Checked)
                {
                    rfbpass = KVMSettings.GenerateRFB();
                }

                Settings.Default.UserName = user;
                Settings.Default.Password = pass;
                Settings.Default.RFBPassword = rfbpass;

                if (!AllowSaveCheckBox.Checked)
                {
                    // clear out credentials if not allowed to save them
                    Settings.Default.UserName = string.Empty;
                    Settings.Default.Password = string.Empty;

                    // clear out password even if random is set.
                    Settings.Default.RFBPassword = string.Empty;
                }

                Settings.Default.AdminUser = string.Empty;
                Settings.Default.AdminPassword = string.Empty;


                if (HideOptionsButton.Visible)
                {
                    host = HostComboBox2.Text;
                }

                Settings.Default.SaveCredentials = AllowSaveCheckBox.Checked;

                Settings.Default.UseTLS = UseTlsCheckBox.Checked;

                Settings.Default.UseRFB = UseRFBCheckBox.Checked;
                Settings.Default.RandomRFB = RandomRFBCheckBox.Checked;

                Settings.Default.OptInPolicy = UseOptInCheckBox.Checked;
                Settings.Default.OptInPolicyTimeout = (uint)OptinNumericUpDown.Value;

                Settings.Default.SessionTimeout = (uint)IdleNumericUpDown.Value;

                Settings.Default.DefaultScreen = ScreenComboBox.SelectedIndex;

                Settings.Default.LinkPreference = (uint)LinkPrefComboBox.SelectedIndex + 1;

                Settings.Default.ResolveDNS = UseDnsCheckBox.Checked;

                if (this.IderFileLabel.Tag != null)
                    Settings.Default.IDERImage = this.IderFileLabel.Tag.ToString();


                if (LogComboBox.SelectedIndex == 0)
                {
                    Settings.Default.LogLevel = KVMSettings.NormalLogging;
                    File.WriteAllText(KVMSettings.IniFile, Resources.mc_ini_1);
                }
                else if (LogComboBox.SelectedIndex == 1)
                {
                    Settings.Default.LogLevel = KVMSettings.VerboseLogging;
                    File.WriteAllText(KVMSettings.IniFile, Resources.mc_ini_2);
                }

                Settings.Default.EnableRedirection = this.ConfigKVMCheckbox.Checked;

                Settings.Default.Save();

                Settings.Default.Host = host;
                Settings.Default.UserName = user;
                Settings.Default.Password = pass;
                Settings.Default.RFBPassword = rfbpass;
                Settings.Default.AdminUser = priv;
                Settings.Default.AdminPassword = privpass;


            }
            catch (Exception exception)
            {
                Settings.Default.Host = host;
                Settings.Default.UserName = user;
                Settings.Default.Password = pass;
                Settings.Default.RFBPassword = rfbpass;
                Settings.Default.AdminUser = priv;
                Settings.Default.AdminPassword = privpass;
                MessageBox.Show(exception.Message, Application.ProductName);
            }
        }

        private void tabPage1_CausesValidationChanged(object sender, EventArgs e)
        {
            this.SaveButton.Enabled = true;
        }

        private void HidePassCheckbox_CheckedChanged(object sender, EventArgs e)
        {
            RFBtextBox.UseSystemPasswordChar = HidePassCheckbox.Checked;
            PasswordTextBox.UseSystemPasswordChar = HidePassCheckbox.Checked;
        }

        private void MyHelpButton_Click(object sender, EventArgs e)
        {
            Help.ShowHelp(this, KVMSettings.HelpFile, HelpNavigator.TopicId, "15");
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ConnectForm));
            this.panel1 = new System.Windows.Forms.Panel();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.HostComboBox = new System.Windows.Forms.ComboBox();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.UseDnsCheckBox = new System.Windows.Forms.CheckBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.HidePassCheckbox = new System.Windows.Forms.CheckBox();
            this.KerberosAllLabel = new System.Windows.Forms.Label();
            this.KerberosLabel = new System.Windows.Forms.Label();
            this.RedirectionLabel = new System.Windows.Forms.Label();
            this.AllowSaveCheckBox = new System.Windows.Forms.CheckBox();
            this.UseTlsCheckBox = new System.Windows.Forms.CheckBox();
            this.RFBtextBox = new System.Windows.Forms.TextBox();
            this.UseLogonCheckBox = new System.Windows.Forms.CheckBox();
            this.RfbLabel = new System.Windows.Forms.Label();
            this.UserNameTextBox = new System.Windows.Forms.TextBox();
            this.RandomRFBCheckBox = new System.Windows.Forms.CheckBox();
            this.UserLable = new System.Windows.Forms.Label();
            this.UseRFBCheckBox = new System.Windows.Forms.CheckBox();
            this.PassLabel = new System.Windows.Forms.Label();
            this.PasswordTextBox = new System.Windows.Forms.TextBox();
            this.HostComboBox2 = new System.Windows.Forms.ComboBox();
            this.label7 = new System.Windows.Forms.Label();
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.LinkPrefComboBox = new System.Windows.Forms.ComboBox();
            this.label16 = new System.Windows.Forms.Label();
            this.ScreenComboBox = new System.Windows.Forms.ComboBox();
            this.label15 = new System.Windows.Forms.Label();
            this.label14 = new System.Windows.Forms.Label();
            this.IdleNumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.ConsentLabel = new System.Windows.Forms.Label();
            this.OptinNumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.UseOptInCheckBox = new System.Windows.Forms.CheckBox();
            this.ConsentSecondsLabel = new System.Windows.Forms.Label();
            this.label13 = new System.Windows.Forms.Label();
            this.tabPage4 = new System.Windows.Forms.TabPage();
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this.IderFileLabel = new System.Windows.Forms.Label();
            this.IderButton = new System.Windows.Forms.Button();
            this.label6 = new System.Windows.Forms.Label();
            this.tabPage3 = new System.Windows.Forms.TabPage();
            this.ConfigKVMCheckbox = new System.Windows.Forms.CheckBox();
            this.LogComboBox = new System.Windows.Forms.ComboBox();
            this.label9 = new System.Windows.Forms.Label();
            this.groupBox5 = new System.Windows.Forms.GroupBox();
            this.label8 = new System.Windows.Forms.Label();
            this.WinRMbutton = new System.Windows.Forms.Button();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.label17 = new System.Windows.Forms.Label();
            this.CertsButton = new System.Windows.Forms.Button();
            this.MyOkButton = new System.Windows.Forms.Button();
            this.MyCancelButton = new System.Windows.Forms.Button();
            this.label4 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.UserLabel1 = new System.Windows.Forms.Label();
            this.MyHelpButton = new System.Windows.Forms.Button();
            this.HideOptionsButton = new System.Windows.Forms.Button();
            this.labelShow = new System.Windows.Forms.Label();
            this.ShowOptionsButton = new System.Windows.Forms.Button();
            this.UsernameLabel = new System.Windows.Forms.Label();
            this.AuthLabel = new System.Windows.Forms.Label();
            this.SessionLabel = new System.Windows.Forms.Label();
            this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
            this.process1 = new System.Diagnostics.Process();
            this.SaveButton = new System.Windows.Forms.Button();
            this.panel1.SuspendLayout();
            this.tabControl1.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.tabPage2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.IdleNumericUpDown)).BeginInit();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.OptinNumericUpDown)).BeginInit();
            this.tabPage4.SuspendLayout();
            this.groupBox4.SuspendLayout();
            this.tabPage3.SuspendLayout();
            this.groupBox5.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("panel1.BackgroundImage")));
            this.panel1.Controls.Add(this.label2);
            this.panel1.Controls.Add(this.label1);
            this.panel1.Location = new System.Drawing.Point(1, -3);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(425, 77);
            this.panel1.TabIndex = 0;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.BackColor = System.Drawing.Color.Transparent;
            this.label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 15.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label2.ForeColor = System.Drawing.Color.White;
            this.label2.Location = new System.Drawing.Point(103, 34);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(131, 25);
            this.label2.TabIndex = 1;
            this.label2.Text = "Connection";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.BackColor = System.Drawing.Color.Transparent;
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 12.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.ForeColor = System.Drawing.Color.White;
            this.label1.Location = new System.Drawing.Point(104, 12);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(185, 20);
            this.label1.TabIndex = 0;
            this.label1.Text = "KVM Remote Control";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(12, 104);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(55, 13);
            this.label3.TabIndex = 1;
            this.label3.Text = "&Computer:";
            // 
            // HostComboBox
            // 
            this.HostComboBox.FormattingEnabled = true;
            this.HostComboBox.Location = new System.Drawing.Point(73, 101);
            this.HostComboBox.Name = "HostComboBox";
            this.HostComboBox.Size = new System.Drawing.Size(226, 21);
            this.HostComboBox.TabIndex = 2;
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.tabPage1);
            this.tabControl1.Controls.Add(this.tabPage2);
            this.tabControl1.Controls.Add(this.tabPage4);
            this.tabControl1.Controls.Add(this.tabPage3);
            this.tabControl1.Location = new System.Drawing.Point(15, 89);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(400, 375);
            this.tabControl1.TabIndex = 3;
            // 
            // tabPage1
            // 
            this.tabPage1.Controls.Add(this.UseDnsCheckBox);
            this.tabPage1.Controls.Add(this.groupBox2);
            this.tabPage1.Controls.Add(this.HostComboBox2);
            this.tabPage1.Controls.Add(this.label7);
            this.tabPage1.Location = new System.Drawing.Point(4, 22);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage1.Size = new System.Drawing.Size(392, 349);
            this.tabPage1.TabIndex = 0;
            this.tabPage1.Text = "General";
            this.tabPage1.UseVisualStyleBackColor = true;
            this.tabPage1.CausesValidationChanged += new System.EventHandler(this.tabPage1_CausesValidationChanged);
            // 
            // UseDnsCheckBox
            // 
            this.UseDnsCheckBox.AutoSize = true;
            this.UseDnsCheckBox.Location = new System.Drawing.Point(93, 51);
            this.UseDnsCheckBox.Name = "UseDnsCheckBox";
            this.UseDnsCheckBox.Size = new System.Drawing.Size(177, 17);
            this.UseDnsCheckBox.TabIndex = 13;
            this.UseDnsCheckBox.Text = "Use DNS to resolve host names";
            this.UseDnsCheckBox.UseVisualStyleBackColor = true;
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.HidePassCheckbox);
            this.groupBox2.Controls.Add(this.KerberosAllLabel);
            this.groupBox2.Controls.Add(this.KerberosLabel);
            this.groupBox2.Controls.Add(this.RedirectionLabel);
            this.groupBox2.Controls.Add(this.AllowSaveCheckBox);
            this.groupBox2.Controls.Add(this.UseTlsCheckBox);
            this.groupBox2.Controls.Add(this.RFBtextBox);
            this.groupBox2.Controls.Add(this.UseLogonCheckBox);
            this.groupBox2.Controls.Add(this.RfbLabel);
            this.groupBox2.Controls.Add(this.UserNameTextBox);
            this.groupBox2.Controls.Add(this.RandomRFBCheckBox);
            this.groupBox2.Controls.Add(this.UserLable);
            this.groupBox2.Controls.Add(this.UseRFBCheckBox);
            this.groupBox2.Controls.Add(this.PassLabel);
            this.groupBox2.Controls.Add(this.PasswordTextBox);
            this.groupBox2.Location = new System.Drawing.Point(19, 74);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(360, 264);
            this.groupBox2.TabIndex = 12;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Authentication settings";
            // 
            // HidePassCheckbox
            // 
            this.HidePassCheckbox.AutoSize = true;
            this.HidePassCheckbox.Location = new System.Drawing.Point(9, 120);
            this.HidePassCheckbox.Name = "HidePassCheckbox";
            this.HidePassCheckbox.Size = new System.Drawing.Size(116, 17);
            this.HidePassCheckbox.TabIndex = 15;
            this.HidePassCheckbox.Text = "Hide password text";
            this.HidePassCheckbox.UseVisualStyleBackColor = true;
            this.HidePassCheckbox.CheckedChanged += new System.EventHandler(this.HidePassCheckbox_CheckedChanged);
            // 
            // KerberosAllLabel
            // 
            this.KerberosAllLabel.Location = new System.Drawing.Point(11, 55);
            this.KerberosAllLabel.Name = "KerberosAllLabel";
            this.KerberosAllLabel.Size = new System.Drawing.Size(305, 41);
            this.KerberosAllLabel.TabIndex = 14;
            this.KerberosAllLabel.Text = "Kerberos authentication will be used for configuration and the redirection ports." +
                "";
            this.KerberosAllLabel.Visible = false;
            // 
            // KerberosLabel
            // 
            this.KerberosLabel.Location = new System.Drawing.Point(11, 52);
            this.KerberosLabel.Name = "KerberosLabel";
            this.KerberosLabel.Size = new System.Drawing.Size(305, 41);
            this.KerberosLabel.TabIndex = 13;
            this.KerberosLabel.Text = "Kerberos authentication will be used for configuration.";
            this.KerberosLabel.Visible = false;
            // 
            // RedirectionLabel
            // 
            this.RedirectionLabel.AutoSize = true;
            this.RedirectionLabel.Location = new System.Drawing.Point(6, 219);
            this.RedirectionLabel.Name = "RedirectionLabel";
            this.RedirectionLabel.Size = new System.Drawing.Size(163, 13);
            this.RedirectionLabel.TabIndex = 12;
            this.RedirectionLabel.Text = "The  redirection port will be used.";
            // 
            // AllowSaveCheckBox
            // 
            this.AllowSaveCheckBox.AutoSize = true;
            this.AllowSaveCheckBox.Location = new System.Drawing.Point(9, 143);
            this.AllowSaveCheckBox.Name = "AllowSaveCheckBox";
            this.AllowSaveCheckBox.Size = new System.Drawing.Size(164, 17);
            this.AllowSaveCheckBox.TabIndex = 11;
            this.AllowSaveCheckBox.Text = "Allow credentials to be saved";
            this.AllowSaveCheckBox.UseVisualStyleBackColor = true;
            // 
            // UseTlsCheckBox
            // 
            this.UseTlsCheckBox.AutoSize = true;
            this.UseTlsCheckBox.Location = new System.Drawing.Point(9, 166);
            this.UseTlsCheckBox.Name = "UseTlsCheckBox";
            this.UseTlsCheckBox.Size = new System.Drawing.Size(170, 17);
            this.UseTlsCheckBox.TabIndex = 2;
            this.UseTlsCheckBox.Text = "Use TLS server authentication";
            this.UseTlsCheckBox.UseVisualStyleBackColor = true;
            // 
            // RFBtextBox
            // 
            this.RFBtextBox.Location = new System.Drawing.Point(115, 235);
            this.RFBtextBox.Name = "RFBtextBox";
            this.RFBtextBox.Size = new System.Drawing.Size(215, 20);
            this.RFBtextBox.TabIndex = 8;
            this.RFBtextBox.Visible = false;
            // 
            // UseLogonCheckBox
            // 
            this.UseLogonCheckBox.AutoSize = true;
            this.UseLogonCheckBox.Location = new System.Drawing.Point(14, 22);
            this.UseLogonCheckBox.Name = "UseLogonCheckBox";
            this.UseLogonCheckBox.Size = new System.Drawing.Size(192, 17);
            this.UseLogonCheckBox.TabIndex = 3;
            this.UseLogonCheckBox.Text = "Use currently logged on credentials";
            this.UseLogonCheckBox.UseVisualStyleBackColor = true;
            this.UseLogonCheckBox.CheckedChanged += new System.EventHandler(this.UseLogonCheckBox_CheckedChanged);
            // 
            // RfbLabel
            // 
            this.RfbLabel.AutoSize = true;
            this.RfbLabel.Location = new System.Drawing.Point(32, 238);
            this.RfbLabel.Name = "RfbLabel";
            this.RfbLabel.Size = new System.Drawing.Size(77, 13);
            this.RfbLabel.TabIndex = 10;
            this.RfbLabel.Text = "&RFBPassword:";
            this.RfbLabel.Visible = false;
            // 
            // UserNameTextBox
            // 
            this.UserNameTextBox.Location = new System.Drawing.Point(99, 52);
            this.UserNameTextBox.Name = "UserNameTextBox";
            this.UserNameTextBox.Size = new System.Drawing.Size(190, 20);
            this.UserNameTextBox.TabIndex = 4;
            // 
            // RandomRFBCheckBox
            // 
            this.RandomRFBCheckBox.AutoSize = true;
            this.RandomRFBCheckBox.Location = new System.Drawing.Point(33, 212);
            this.RandomRFBCheckBox.Name = "RandomRFBCheckBox";
            this.RandomRFBCheckBox.Size = new System.Drawing.Size(158, 17);
            this.RandomRFBCheckBox.TabIndex = 7;
            this.RandomRFBCheckBox.Text = "Use random RFB password ";
            this.RandomRFBCheckBox.UseVisualStyleBackColor = true;
            this.RandomRFBCheckBox.Visible = false;
            this.RandomRFBCheckBox.CheckedChanged += new System.EventHandler(this.RandomRFBCheckBox_CheckedChanged);
            // 
            // UserLable
            // 
            this.UserLable.AutoSize = true;
            this.UserLable.Location = new System.Drawing.Point(19, 55);
            this.UserLable.Name = "UserLable";
            this.UserLable.Size = new System.Drawing.Size(65, 13);
            this.UserLable.TabIndex = 2;
            this.UserLable.Text = "&Digest User:";
            // 
            // UseRFBCheckBox
            // 
            this.UseRFBCheckBox.AutoSize = true;
            this.UseRFBCheckBox.Location = new System.Drawing.Point(9, 189);
            this.UseRFBCheckBox.Name = "UseRFBCheckBox";
            this.UseRFBCheckBox.Size = new System.Drawing.Size(110, 17);
            this.UseRFBCheckBox.TabIndex = 6;
            this.UseRFBCheckBox.Text = "Use st&andard port";
            this.UseRFBCheckBox.UseVisualStyleBackColor = true;
            this.UseRFBCheckBox.CheckedChanged += new System.EventHandler(this.UseRFBCheckBox_CheckedChanged);
            // 
            // PassLabel
            // 
            this.PassLabel.AutoSize = true;
            this.PassLabel.Location = new System.Drawing.Point(19, 83);
            this.PassLabel.Name = "PassLabel";
            this.PassLabel.Size = new System.Drawing.Size(56, 13);
            this.PassLabel.TabIndex = 3;
            this.PassLabel.Text = "&Password:";
            // 
            // PasswordTextBox
            // 
            this.PasswordTextBox.Location = new System.Drawing.Point(99, 80);
            this.PasswordTextBox.Name = "PasswordTextBox";
            this.PasswordTextBox.Size = new System.Drawing.Size(190, 20);
            this.PasswordTextBox.TabIndex = 5;
            // 
            // HostComboBox2
            // 
            this.HostComboBox2.FormattingEnabled = true;
            this.HostComboBox2.Location = new System.Drawing.Point(93, 22);
            this.HostComboBox2.Name = "HostComboBox2";
            this.HostComboBox2.Size = new System.Drawing.Size(261, 21);
            this.HostComboBox2.TabIndex = 1;
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(16, 25);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(55, 13);
            this.label7.TabIndex = 0;
            this.label7.Text = "&Computer:";
            // 
            // tabPage2
            // 
            this.tabPage2.Controls.Add(this.LinkPrefComboBox);
            this.tabPage2.Controls.Add(this.label16);
            this.tabPage2.Controls.Add(this.ScreenComboBox);
            this.tabPage2.Controls.Add(this.label15);
            this.tabPage2.Controls.Add(this.label14);
            this.tabPage2.Controls.Add(this.IdleNumericUpDown);
            this.tabPage2.Controls.Add(this.groupBox1);
            this.tabPage2.Controls.Add(this.label13);
            this.tabPage2.Location = new System.Drawing.Point(4, 22);
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage2.Size = new System.Drawing.Size(392, 349);
            this.tabPage2.TabIndex = 1;
            this.tabPage2.Text = "Session Settings";
            this.tabPage2.UseVisualStyleBackColor = true;
            // 
            // LinkPrefComboBox
            // 
            this.LinkPrefComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.LinkPrefComboBox.FormattingEnabled = true;
            this.LinkPrefComboBox.Items.AddRange(new object[] {
            "ME owns Wireless",
            "OS owns Wireless"});
            this.LinkPrefComboBox.Location = new System.Drawing.Point(133, 207);
            this.LinkPrefComboBox.Name = "LinkPrefComboBox";
            this.LinkPrefComboBox.Size = new System.Drawing.Size(121, 21);
            this.LinkPrefComboBox.TabIndex = 11;
            // 
            // label16
            // 
            this.label16.AutoSize = true;
            this.label16.Location = new System.Drawing.Point(21, 207);
            this.label16.Name = "label16";
            this.label16.Size = new System.Drawing.Size(84, 13);
            this.label16.TabIndex = 10;
            this.label16.Text = "Link preference:";
            // 
            // ScreenComboBox
            // 
            this.ScreenComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ScreenComboBox.FormattingEnabled = true;
            this.ScreenComboBox.Items.AddRange(new object[] {
            "Primary",
            "Secondary"});
            this.ScreenComboBox.Location = new System.Drawing.Point(133, 175);
            this.ScreenComboBox.Name = "ScreenComboBox";
            this.ScreenComboBox.Size = new System.Drawing.Size(121, 21);
            this.ScreenComboBox.TabIndex = 9;
            // 
            // label15
            // 
            this.label15.AutoSize = true;
            this.label15.Location = new System.Drawing.Point(21, 178);
            this.label15.Name = "label15";
            this.label15.Size = new System.Drawing.Size(79, 13);
            this.label15.TabIndex = 8;
            this.label15.Text = "Default screen:";
            // 
            // label14
            // 
            this.label14.AutoSize = true;
            this.label14.Location = new System.Drawing.Point(200, 142);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(43, 13);
            this.label14.TabIndex = 7;
            this.label14.Text = "minutes";
            // 
            // IdleNumericUpDown
            // 
            this.IdleNumericUpDown.Location = new System.Drawing.Point(133, 140);
            this.IdleNumericUpDown.Maximum = new decimal(new int[] {
            255,
            0,
            0,
            0});
            this.IdleNumericUpDown.Name = "IdleNumericUpDown";
            this.IdleNumericUpDown.Size = new System.Drawing.Size(61, 20);
            this.IdleNumericUpDown.TabIndex = 6;
            this.IdleNumericUpDown.Value = new decimal(new int[] {
            60,
            0,
            0,
            0});
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.ConsentLabel);
            this.groupBox1.Controls.Add(this.OptinNumericUpDown);
            this.groupBox1.Controls.Add(this.UseOptInCheckBox);
            this.groupBox1.Controls.Add(this.ConsentSecondsLabel);
            this.groupBox1.Location = new System.Drawing.Point(15, 15);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(362, 107);
            this.groupBox1.TabIndex = 5;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "User consent policy";
            // 
            // ConsentLabel
            // 
            this.ConsentLabel.AutoSize = true;
            this.ConsentLabel.Location = new System.Drawing.Point(6, 71);
            this.ConsentLabel.Name = "ConsentLabel";
            this.ConsentLabel.Size = new System.Drawing.Size(86, 13);
            this.ConsentLabel.TabIndex = 1;
            this.ConsentLabel.Text = "Consent timeout:";
            // 
            // OptinNumericUpDown
            // 
            this.OptinNumericUpDown.Increment = new decimal(new int[] {
            60,
            0,
            0,
            0});
            this.OptinNumericUpDown.Location = new System.Drawing.Point(98, 69);
            this.OptinNumericUpDown.Maximum = new decimal(new int[] {
            4096,
            0,
            0,
            0});
            this.OptinNumericUpDown.Minimum = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.OptinNumericUpDown.Name = "OptinNumericUpDown";
            this.OptinNumericUpDown.Size = new System.Drawing.Size(50, 20);
            this.OptinNumericUpDown.TabIndex = 2;
            this.OptinNumericUpDown.Value = new decimal(new int[] {
            300,
            0,
            0,
            0});
            // 
            // UseOptInCheckBox
            // 
            this.UseOptInCheckBox.AutoSize = true;
            this.UseOptInCheckBox.Location = new System.Drawing.Point(9, 35);
            this.UseOptInCheckBox.Name = "UseOptInCheckBox";
            this.UseOptInCheckBox.Size = new System.Drawing.Size(127, 17);
            this.UseOptInCheckBox.TabIndex = 0;
            this.UseOptInCheckBox.Text = "Require user consent";
            this.UseOptInCheckBox.UseVisualStyleBackColor = true;
            this.UseOptInCheckBox.CheckedChanged += new System.EventHandler(this.UseOptInCheckBox_CheckedChanged);
            // 
            // ConsentSecondsLabel
            // 
            this.ConsentSecondsLabel.AutoSize = true;
            this.ConsentSecondsLabel.Location = new System.Drawing.Point(154, 71);
            this.ConsentSecondsLabel.Name = "ConsentSecondsLabel";
            this.ConsentSecondsLabel.Size = new System.Drawing.Size(47, 13);
            this.ConsentSecondsLabel.TabIndex = 3;
            this.ConsentSecondsLabel.Text = "seconds";
            // 
            // label13
            // 
            this.label13.AutoSize = true;
            this.label13.Location = new System.Drawing.Point(21, 142);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(106, 13);
            this.label13.TabIndex = 4;
            this.label13.Text = "Session idle timeout: ";
            // 
            // tabPage4
            // 
            this.tabPage4.Controls.Add(this.groupBox4);
            this.tabPage4.Location = new System.Drawing.Point(4, 22);
            this.tabPage4.Name = "tabPage4";
            this.tabPage4.Size = new System.Drawing.Size(392, 349);
            this.tabPage4.TabIndex = 3;
            this.tabPage4.Text = "Media Redirection";
            this.tabPage4.UseVisualStyleBackColor = true;
            // 
            // groupBox4
            // 
            this.groupBox4.Controls.Add(this.IderFileLabel);
            this.groupBox4.Controls.Add(this.IderButton);
            this.groupBox4.Controls.Add(this.label6);
            this.groupBox4.Location = new System.Drawing.Point(17, 9);
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.Size = new System.Drawing.Size(363, 134);
            this.groupBox4.TabIndex = 0;
            this.groupBox4.TabStop = false;
            this.groupBox4.Text = "IDER image";
            // 
            // IderFileLabel
            // 
            this.IderFileLabel.AutoEllipsis = true;
            this.IderFileLabel.Location = new System.Drawing.Point(12, 53);
            this.IderFileLabel.Name = "IderFileLabel";
            this.IderFileLabel.Size = new System.Drawing.Size(334, 23);
            this.IderFileLabel.TabIndex = 2;
            this.IderFileLabel.Text = "No file selected";
            // 
            // IderButton
            // 
            this.IderButton.Location = new System.Drawing.Point(271, 97);
            this.IderButton.Name = "IderButton";
            this.IderButton.Size = new System.Drawing.Size(75, 23);
            this.IderButton.TabIndex = 1;
            this.IderButton.Text = "Browse...";
            this.IderButton.UseVisualStyleBackColor = true;
            this.IderButton.Click += new System.EventHandler(this.IderButton_Click);
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(12, 27);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(237, 13);
            this.label6.TabIndex = 0;
            this.label6.Text = "Image file to use for media redirection operations:";
            // 
            // tabPage3
            // 
            this.tabPage3.Controls.Add(this.ConfigKVMCheckbox);
            this.tabPage3.Controls.Add(this.LogComboBox);
            this.tabPage3.Controls.Add(this.label9);
            this.tabPage3.Controls.Add(this.groupBox5);
            this.tabPage3.Controls.Add(this.groupBox3);
            this.tabPage3.Location = new System.Drawing.Point(4, 22);
            this.tabPage3.Name = "tabPage3";
            this.tabPage3.Size = new System.Drawing.Size(392, 349);
            this.tabPage3.TabIndex = 2;
            this.tabPage3.Text = "Advanced";
            this.tabPage3.UseVisualStyleBackColor = true;
            // 
            // ConfigKVMCheckbox
            // 
            this.ConfigKVMCheckbox.AutoSize = true;
            this.ConfigKVMCheckbox.Location = new System.Drawing.Point(14, 234);
            this.ConfigKVMCheckbox.Name = "ConfigKVMCheckbox";
            this.ConfigKVMCheckbox.Size = new System.Drawing.Size(238, 17);
            this.ConfigKVMCheckbox.TabIndex = 5;
            this.ConfigKVMCheckbox.Text = "Configure KVM Access Point on session start";
            this.ConfigKVMCheckbox.UseVisualStyleBackColor = true;
            // 
            // LogComboBox
            // 
            this.LogComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.LogComboBox.FormattingEnabled = true;
            this.LogComboBox.Items.AddRange(new object[] {
            "Normal",
            "Verbose"});
            this.LogComboBox.Location = new System.Drawing.Point(65, 268);
            this.LogComboBox.Name = "LogComboBox";
            this.LogComboBox.Size = new System.Drawing.Size(121, 21);
            this.LogComboBox.TabIndex = 4;
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(11, 271);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(48, 13);
            this.label9.TabIndex = 3;
            this.label9.Text = "Logging:";
            // 
            // groupBox5
            // 
            this.groupBox5.Controls.Add(this.label8);
            this.groupBox5.Controls.Add(this.WinRMbutton);
            this.groupBox5.Location = new System.Drawing.Point(14, 121);
            this.groupBox5.Name = "groupBox5";
            this.groupBox5.Size = new System.Drawing.Size(368, 98);
            this.groupBox5.TabIndex = 2;
            this.groupBox5.TabStop = false;
            this.groupBox5.Text = "Windows Remote Management";
            // 
            // label8
            // 
            this.label8.Location = new System.Drawing.Point(23, 26);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(320, 26);
            this.label8.TabIndex = 1;
            this.label8.Text = "Enable configuration of  unencrypted clients. ";
            // 
            // WinRMbutton
            // 
            this.WinRMbutton.Location = new System.Drawing.Point(26, 55);
            this.WinRMbutton.Name = "WinRMbutton";
            this.WinRMbutton.Size = new System.Drawing.Size(85, 23);
            this.WinRMbutton.TabIndex = 0;
            this.WinRMbutton.Text = "Enable";
            this.WinRMbutton.UseVisualStyleBackColor = true;
            this.WinRMbutton.Click += new System.EventHandler(this.WinRMbutton_Click);
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.label17);
            this.groupBox3.Controls.Add(this.CertsButton);
            this.groupBox3.Location = new System.Drawing.Point(14, 15);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(368, 100);
            this.groupBox3.TabIndex = 0;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "TLS Server Authentication";
            // 
            // label17
            // 
            this.label17.Location = new System.Drawing.Point(24, 23);
            this.label17.Name = "label17";
            this.label17.Size = new System.Drawing.Size(276, 22);
            this.label17.TabIndex = 1;
            this.label17.Text = "Configure the TLS certificates used to verify the session.";
            // 
            // CertsButton
            // 
            this.CertsButton.Location = new System.Drawing.Point(27, 54);
            this.CertsButton.Name = "CertsButton";
            this.CertsButton.Size = new System.Drawing.Size(84, 23);
            this.CertsButton.TabIndex = 0;
            this.CertsButton.Text = "Certificates...";
            this.CertsButton.UseVisualStyleBackColor = true;
            this.CertsButton.Click += new System.EventHandler(this.CertsButton_Click);
            // 
            // MyOkButton
            // 
            this.MyOkButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.MyOkButton.Location = new System.Drawing.Point(97, 470);
            this.MyOkButton.Name = "MyOkButton";
            this.MyOkButton.Size = new System.Drawing.Size(75, 23);
            this.MyOkButton.TabIndex = 4;
            this.MyOkButton.Text = "&Connect";
            this.MyOkButton.UseVisualStyleBackColor = true;
            this.MyOkButton.Click += new System.EventHandler(this.MyOkButton_Click);
            // 
            // MyCancelButton
            // 
            this.MyCancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.MyCancelButton.Location = new System.Drawing.Point(259, 470);
            this.MyCancelButton.Name = "MyCancelButton";
            this.MyCancelButton.Size = new System.Drawing.Size(75, 23);
            this.MyCancelButton.TabIndex = 5;
            this.MyCancelButton.Text = "Cancel";
            this.MyCancelButton.UseVisualStyleBackColor = true;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(12, 182);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(68, 13);
            this.label4.TabIndex = 6;
            this.label4.Text = "Session port:";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(12, 160);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(78, 13);
            this.label5.TabIndex = 7;
            this.label5.Text = "Authentication:";
            // 
            // UserLabel1
            // 
            this.UserLabel1.AutoSize = true;
            this.UserLabel1.Location = new System.Drawing.Point(12, 138);
            this.UserLabel1.Name = "UserLabel1";
            this.UserLabel1.Size = new System.Drawing.Size(61, 13);
            this.UserLabel1.TabIndex = 8;
            this.UserLabel1.Text = "User name:";
            // 
            // MyHelpButton
            // 
            this.MyHelpButton.Location = new System.Drawing.Point(259, 470);
            this.MyHelpButton.Name = "MyHelpButton";
            this.MyHelpButton.Size = new System.Drawing.Size(75, 23);
            this.MyHelpButton.TabIndex = 9;
            this.MyHelpButton.Text = "&Help";
            this.MyHelpButton.UseVisualStyleBackColor = true;
            this.MyHelpButton.Visible = false;
            this.MyHelpButton.Click += new System.EventHandler(this.MyHelpButton_Click);
            // 
            // HideOptionsButton
            // 
            this.HideOptionsButton.Location = new System.Drawing.Point(340, 470);
            this.HideOptionsButton.Name = "HideOptionsButton";
            this.HideOptionsButton.Size = new System.Drawing.Size(75, 23);
            this.HideOptionsButton.TabIndex = 10;
            this.HideOptionsButton.Text = "&Options <<";
            this.HideOptionsButton.UseVisualStyleBackColor = true;
            this.HideOptionsButton.Click += new System.EventHandler(this.HideOptionsButton_Click);
            // 
            // labelShow
            // 
            this.labelShow.AutoSize = true;
            this.labelShow.Location = new System.Drawing.Point(4, 470);
            this.labelShow.Name = "labelShow";
            this.labelShow.Size = new System.Drawing.Size(103, 13);
            this.labelShow.TabIndex = 11;
            this.labelShow.Text = "Controls Behind Tab";
            this.labelShow.Visible = false;
            // 
            // ShowOptionsButton
            // 
            this.ShowOptionsButton.Location = new System.Drawing.Point(340, 217);
            this.ShowOptionsButton.Name = "ShowOptionsButton";
            this.ShowOptionsButton.Size = new System.Drawing.Size(75, 23);
            this.ShowOptionsButton.TabIndex = 12;
            this.ShowOptionsButton.Text = "&Options >>";
            this.ShowOptionsButton.UseVisualStyleBackColor = true;
            this.ShowOptionsButton.Click += new System.EventHandler(this.ShowOptionsButton_Click);
            // 
            // UsernameLabel
            // 
            this.UsernameLabel.AutoSize = true;
            this.UsernameLabel.Location = new System.Drawing.Point(96, 138);
            this.UsernameLabel.Name = "UsernameLabel";
            this.UsernameLabel.Size = new System.Drawing.Size(53, 13);
            this.UsernameLabel.TabIndex = 13;
            this.UsernameLabel.Text = "Unknown";
            // 
            // AuthLabel
            // 
            this.AuthLabel.AutoSize = true;
            this.AuthLabel.Location = new System.Drawing.Point(96, 160);
            this.AuthLabel.Name = "AuthLabel";
            this.AuthLabel.Size = new System.Drawing.Size(53, 13);
            this.AuthLabel.TabIndex = 14;
            this.AuthLabel.Text = "Unknown";
            // 
            // SessionLabel
            // 
            this.SessionLabel.AutoSize = true;
            this.SessionLabel.Location = new System.Drawing.Point(96, 182);
            this.SessionLabel.Name = "SessionLabel";
            this.SessionLabel.Size = new System.Drawing.Size(53, 13);
            this.SessionLabel.TabIndex = 15;
            this.SessionLabel.Text = "Unknown";
            // 
            // openFileDialog1
            // 
            this.openFileDialog1.FileName = "openFileDialog1";
            this.openFileDialog1.Filter = "ISO Image Files (*.iso)|*.iso|ISO Image Files (*.img)|*.img";
            this.openFileDialog1.Title = "Open ISO File";
            // 
            // process1
            // 
            this.process1.StartInfo.Domain = "";
            this.process1.StartInfo.FileName = "WinRMConfig.bat";
            this.process1.StartInfo.LoadUserProfile = false;
            this.process1.StartInfo.Password = null;
            this.process1.StartInfo.StandardErrorEncoding = null;
            this.process1.StartInfo.StandardOutputEncoding = null;
            this.process1.StartInfo.UserName = "";
            this.process1.SynchronizingObject = this;
            this.process1.OutputDataReceived += new System.Diagnostics.DataReceivedEventHandler(this.process1_OutputDataReceived);
            // 
            // SaveButton
            // 
            this.SaveButton.Location = new System.Drawing.Point(178, 470);
            this.SaveButton.Name = "SaveButton";
            this.SaveButton.Size = new System.Drawing.Size(75, 23);
            this.SaveButton.TabIndex = 16;
            this.SaveButton.Text = "&Apply";
            this.SaveButton.UseVisualStyleBackColor = true;
            this.SaveButton.Click += new System.EventHandler(this.SaveButton_Click);
            // 
            // ConnectForm
            // 
            this.AcceptButton = this.MyOkButton;
            this.AccessibleRole = System.Windows.Forms.AccessibleRole.Cursor;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.MyCancelButton;
            this.ClientSize = new System.Drawing.Size(427, 505);
            this.Controls.Add(this.SaveButton);
            this.Controls.Add(this.labelShow);
            this.Controls.Add(this.HideOptionsButton);
            this.Controls.Add(this.tabControl1);
            this.Controls.Add(this.UserLabel1);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.MyCancelButton);
            this.Controls.Add(this.MyOkButton);
            this.Controls.Add(this.HostComboBox);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.ShowOptionsButton);
            this.Controls.Add(this.UsernameLabel);
            this.Controls.Add(this.AuthLabel);
            this.Controls.Add(this.SessionLabel);
            this.Controls.Add(this.MyHelpButton);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Name = "ConnectForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "KVMView Connection";
            this.Load += new System.EventHandler(this.ConnectForm_Load);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.tabControl1.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.tabPage1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.tabPage2.ResumeLayout(false);
            this.tabPage2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.IdleNumericUpDown)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.OptinNumericUpDown)).EndInit();
            this.tabPage4.ResumeLayout(false);
            this.groupBox4.ResumeLayout(false);
            this.groupBox4.PerformLayout();
            this.tabPage3.ResumeLayout(false);
            this.tabPage3.PerformLayout();
            this.groupBox5.ResumeLayout(false);
            this.groupBox3.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
