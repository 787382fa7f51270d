using System.Drawing;
using System.Windows.Forms;
using Microsoft.ConfigurationManagement.AdminConsole.TaskSequenceEditor;

namespace Microsoft.ConfigurationManagement.OemDeployment
{
    public partial class ServerDeploymentCustomAction : SmsOsdEditorPageControl
    {
        #region Component Designer generated code

        /// <summary>
        /// Builds the page: the header (logo, header text, About link), the name and description
        /// box, the error display that replaces them when the page cannot be used, and three tabs
        /// (1: configuration type, action, package, command lines, time-out; 2: variables and the
        /// replacement password; 3: log collection and its network folder). The tabs show image 0
        /// of imageList1 (the error image) when a validator marks them. The error providers are
        /// created later by SetupErrorProvider.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.pictureBoxOEMLogo = new PictureBox();
            this.textBoxFormHeader = new RichTextBox();
            this.linkSupport = new LinkLabel();
            this.groupBox1 = new GroupBox();
            this.labelName = new Label();
            this.textBoxName = new TextBox();
            this.labelDescription = new Label();
            this.textBoxDescription = new TextBox();
            this.richTextBoxMainFormErrorDisplay = new RichTextBox();
            this.tabControl1 = new TabControl();
            this.tabPage1 = new TabPage();
            this.tabPage2 = new TabPage();
            this.tabPage3 = new TabPage();
            this.imageList1 = new ImageList(this.components);
            this.buttonParametersHelp = new Button();
            this.labelConfigurationType = new Label();
            this.comboBoxConfigType = new ComboBox();
            this.labelAction = new Label();
            this.comboBoxAction = new ComboBox();
            this.label3 = new Label();
            this.textBoxPackage = new TextBox();
            this.labelCmdLine = new Label();
            this.comboBoxCmdLine = new ComboBox();
            this.buttonLaunchViewer = new Button();
            this.checkBoxCmdLineParameters = new CheckBox();
            this.comboBoxAddlCmdLine = new ComboBox();
            this.checkBoxTimeout = new CheckBox();
            this.numericUpDownTimeout = new NumericUpDown();
            this.labelMinutes = new Label();
            this.radioUseNullVariable = new RadioButton();
            this.radioFailOnNullVariable = new RadioButton();
            this.checkBoxReplaceVarsInFiles = new CheckBox();
            this.checkBoxReplacePassword = new CheckBox();
            this.textBoxReplacePW = new TextBox();
            this.textBoxReplacePWVerify = new TextBox();
            this.checkBoxAddlVariables = new CheckBox();
            this.dataGridAddlVariables = new DataGridView();
            this.variableName = new DataGridViewTextBoxColumn();
            this.variableValue = new DataGridViewTextBoxColumn();
            this.variableType = new DataGridViewComboBoxColumn();
            this.varDelete = new DataGridViewButtonColumn();
            this.checkBoxCollectLogs = new CheckBox();
            this.checkBoxDebugLogging = new CheckBox();
            this.label2 = new Label();
            this.textBoxLogPath = new TextBox();
            this.buttonBrowseLogPath = new Button();
            this.label4 = new Label();
            this.textBoxLogPathAccount = new TextBox();
            this.label5 = new Label();
            this.textBoxLogPathPW = new TextBox();
            this.label1 = new Label();
            this.textBoxLogPathPWVerify = new TextBox();
            this.checkBoxMapDrive = new CheckBox();
            this.comboBoxMappedDrive = new ComboBox();
            this.checkBoxRetainNetworkSettings = new CheckBox();
            this.openFileDialog1 = new OpenFileDialog();
            this.saveFileDialog1 = new SaveFileDialog();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxOEMLogo)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownTimeout)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridAddlVariables)).BeginInit();
            this.groupBox1.SuspendLayout();
            this.tabControl1.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.tabPage2.SuspendLayout();
            this.tabPage3.SuspendLayout();
            this.SuspendLayout();
            // 
            // pictureBoxOEMLogo
            // 
            this.pictureBoxOEMLogo.Location = new Point(8, 8);
            this.pictureBoxOEMLogo.Name = "pictureBoxOEMLogo";
            this.pictureBoxOEMLogo.Size = new Size(64, 44);
            this.pictureBoxOEMLogo.SizeMode = PictureBoxSizeMode.Zoom;
            this.pictureBoxOEMLogo.TabStop = false;
            // 
            // textBoxFormHeader
            // 
            this.textBoxFormHeader.BackColor = SystemColors.Window;
            this.textBoxFormHeader.BorderStyle = BorderStyle.None;
            this.textBoxFormHeader.Font = new Font("Microsoft Sans Serif", 11F, FontStyle.Bold);
            this.textBoxFormHeader.Location = new Point(80, 8);
            this.textBoxFormHeader.Name = "textBoxFormHeader";
            this.textBoxFormHeader.ReadOnly = true;
            this.textBoxFormHeader.ScrollBars = RichTextBoxScrollBars.None;
            this.textBoxFormHeader.Size = new Size(370, 44);
            this.textBoxFormHeader.TabStop = false;
            // 
            // linkSupport
            // 
            this.linkSupport.AutoSize = true;
            this.linkSupport.Location = new Point(462, 10);
            this.linkSupport.Name = "linkSupport";
            this.linkSupport.TabIndex = 3;
            this.linkSupport.TabStop = true;
            this.linkSupport.Text = "About";
            this.linkSupport.LinkClicked += new LinkLabelLinkClickedEventHandler(this.linkSupport_LinkClicked);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.labelName);
            this.groupBox1.Controls.Add(this.textBoxName);
            this.groupBox1.Controls.Add(this.labelDescription);
            this.groupBox1.Controls.Add(this.textBoxDescription);
            this.groupBox1.Location = new Point(8, 58);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new Size(504, 76);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            // 
            // labelName
            // 
            this.labelName.AutoSize = true;
            this.labelName.Location = new Point(10, 20);
            this.labelName.Name = "labelName";
            this.labelName.Text = "Name:";
            // 
            // textBoxName
            // 
            this.textBoxName.Location = new Point(100, 17);
            this.textBoxName.Name = "textBoxName";
            this.textBoxName.Size = new Size(370, 20);
            this.textBoxName.TabIndex = 0;
            // 
            // labelDescription
            // 
            this.labelDescription.AutoSize = true;
            this.labelDescription.Location = new Point(10, 47);
            this.labelDescription.Name = "labelDescription";
            this.labelDescription.Text = "Description:";
            // 
            // textBoxDescription
            // 
            this.textBoxDescription.Location = new Point(100, 44);
            this.textBoxDescription.Name = "textBoxDescription";
            this.textBoxDescription.Size = new Size(370, 20);
            this.textBoxDescription.TabIndex = 1;
            // 
            // richTextBoxMainFormErrorDisplay
            // 
            this.richTextBoxMainFormErrorDisplay.BackColor = SystemColors.Control;
            this.richTextBoxMainFormErrorDisplay.BorderStyle = BorderStyle.None;
            this.richTextBoxMainFormErrorDisplay.Location = new Point(8, 58);
            this.richTextBoxMainFormErrorDisplay.Name = "richTextBoxMainFormErrorDisplay";
            this.richTextBoxMainFormErrorDisplay.ReadOnly = true;
            this.richTextBoxMainFormErrorDisplay.Size = new Size(504, 140);
            this.richTextBoxMainFormErrorDisplay.TabStop = false;
            this.richTextBoxMainFormErrorDisplay.Visible = false;
            // 
            // imageList1
            // 
            this.imageList1.ColorDepth = ColorDepth.Depth32Bit;
            this.imageList1.ImageSize = new Size(16, 16);
            this.imageList1.Images.Add(SystemIcons.Error.ToBitmap());
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.tabPage1);
            this.tabControl1.Controls.Add(this.tabPage2);
            this.tabControl1.Controls.Add(this.tabPage3);
            this.tabControl1.ImageList = this.imageList1;
            this.tabControl1.Location = new Point(8, 140);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new Size(504, 300);
            this.tabControl1.TabIndex = 1;
            // 
            // tabPage1
            // 
            this.tabPage1.Controls.Add(this.labelConfigurationType);
            this.tabPage1.Controls.Add(this.comboBoxConfigType);
            this.tabPage1.Controls.Add(this.labelAction);
            this.tabPage1.Controls.Add(this.comboBoxAction);
            this.tabPage1.Controls.Add(this.label3);
            this.tabPage1.Controls.Add(this.textBoxPackage);
            this.tabPage1.Controls.Add(this.labelCmdLine);
            this.tabPage1.Controls.Add(this.comboBoxCmdLine);
            this.tabPage1.Controls.Add(this.buttonLaunchViewer);
            this.tabPage1.Controls.Add(this.checkBoxCmdLineParameters);
            this.tabPage1.Controls.Add(this.comboBoxAddlCmdLine);
            this.tabPage1.Controls.Add(this.checkBoxTimeout);
            this.tabPage1.Controls.Add(this.numericUpDownTimeout);
            this.tabPage1.Controls.Add(this.labelMinutes);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Padding = new Padding(3);
            this.tabPage1.TabIndex = 0;
            this.tabPage1.Text = "Configuration";
            this.tabPage1.UseVisualStyleBackColor = true;
            this.tabPage1.Click += new System.EventHandler(this.tabPage1_Click);
            // 
            // labelConfigurationType
            // 
            this.labelConfigurationType.AutoSize = true;
            this.labelConfigurationType.Location = new Point(10, 15);
            this.labelConfigurationType.Name = "labelConfigurationType";
            this.labelConfigurationType.Text = "Configuration type:";
            // 
            // comboBoxConfigType
            // 
            this.comboBoxConfigType.DropDownStyle = ComboBoxStyle.DropDownList;
            this.comboBoxConfigType.Location = new Point(150, 12);
            this.comboBoxConfigType.Name = "comboBoxConfigType";
            this.comboBoxConfigType.Size = new Size(310, 21);
            this.comboBoxConfigType.TabIndex = 0;
            this.comboBoxConfigType.SelectedIndexChanged += new System.EventHandler(this.comboBoxConfigurationType_SelectedIndexChanged);
            // 
            // labelAction
            // 
            this.labelAction.AutoSize = true;
            this.labelAction.Location = new Point(10, 45);
            this.labelAction.Name = "labelAction";
            this.labelAction.Text = "Action:";
            // 
            // comboBoxAction
            // 
            this.comboBoxAction.DropDownStyle = ComboBoxStyle.DropDownList;
            this.comboBoxAction.Location = new Point(150, 42);
            this.comboBoxAction.Name = "comboBoxAction";
            this.comboBoxAction.Size = new Size(310, 21);
            this.comboBoxAction.TabIndex = 1;
            this.comboBoxAction.SelectedIndexChanged += new System.EventHandler(this.comboBoxAction_SelectedIndexChanged);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new Point(10, 75);
            this.label3.Name = "label3";
            this.label3.Text = "Package:";
            // 
            // textBoxPackage
            // 
            this.textBoxPackage.Location = new Point(150, 72);
            this.textBoxPackage.Name = "textBoxPackage";
            this.textBoxPackage.ReadOnly = true;
            this.textBoxPackage.Size = new Size(310, 20);
            this.textBoxPackage.TabIndex = 2;
            // 
            // labelCmdLine
            // 
            this.labelCmdLine.AutoSize = true;
            this.labelCmdLine.Enabled = false;
            this.labelCmdLine.Location = new Point(10, 105);
            this.labelCmdLine.Name = "labelCmdLine";
            this.labelCmdLine.Text = "Command line:";
            // 
            // comboBoxCmdLine
            // 
            this.comboBoxCmdLine.Enabled = false;
            this.comboBoxCmdLine.Location = new Point(150, 102);
            this.comboBoxCmdLine.Name = "comboBoxCmdLine";
            this.comboBoxCmdLine.Size = new Size(230, 21);
            this.comboBoxCmdLine.TabIndex = 3;
            this.comboBoxCmdLine.SelectedIndexChanged += new System.EventHandler(this.comboBoxCommandLine_SelectedIndexChanged);
            this.comboBoxCmdLine.Leave += new System.EventHandler(this.comboBoxCommandLine_Leave);
            // 
            // buttonLaunchViewer
            // 
            this.buttonLaunchViewer.Location = new Point(386, 101);
            this.buttonLaunchViewer.Name = "buttonLaunchViewer";
            this.buttonLaunchViewer.Size = new Size(74, 23);
            this.buttonLaunchViewer.TabIndex = 4;
            this.buttonLaunchViewer.Text = "View...";
            this.buttonLaunchViewer.Visible = false;
            this.buttonLaunchViewer.Click += new System.EventHandler(this.buttonLaunchViewer_Click);
            // 
            // checkBoxCmdLineParameters
            // 
            this.checkBoxCmdLineParameters.AutoSize = true;
            this.checkBoxCmdLineParameters.Enabled = false;
            this.checkBoxCmdLineParameters.Location = new Point(10, 134);
            this.checkBoxCmdLineParameters.Name = "checkBoxCmdLineParameters";
            this.checkBoxCmdLineParameters.TabIndex = 5;
            this.checkBoxCmdLineParameters.Text = "More parameters:";
            this.checkBoxCmdLineParameters.CheckedChanged += new System.EventHandler(this.checkBoxAdditionalCommandLine_CheckedChanged);
            // 
            // comboBoxAddlCmdLine
            // 
            this.comboBoxAddlCmdLine.Enabled = false;
            this.comboBoxAddlCmdLine.Location = new Point(150, 132);
            this.comboBoxAddlCmdLine.Name = "comboBoxAddlCmdLine";
            this.comboBoxAddlCmdLine.Size = new Size(310, 21);
            this.comboBoxAddlCmdLine.TabIndex = 6;
            this.comboBoxAddlCmdLine.SelectedIndexChanged += new System.EventHandler(this.comboBoxAdditionalCommandLine_SelectedIndexChanged);
            this.comboBoxAddlCmdLine.Leave += new System.EventHandler(this.comboBoxAdditionalCommandLine_Leave);
            // 
            // checkBoxTimeout
            // 
            this.checkBoxTimeout.AutoSize = true;
            this.checkBoxTimeout.Location = new Point(10, 164);
            this.checkBoxTimeout.Name = "checkBoxTimeout";
            this.checkBoxTimeout.TabIndex = 7;
            this.checkBoxTimeout.Text = "Time-out:";
            this.checkBoxTimeout.CheckedChanged += new System.EventHandler(this.checkBoxTimeout_CheckedChanged);
            // 
            // numericUpDownTimeout
            // 
            this.numericUpDownTimeout.Enabled = false;
            this.numericUpDownTimeout.Location = new Point(150, 162);
            this.numericUpDownTimeout.Maximum = new decimal(1440);
            this.numericUpDownTimeout.Minimum = new decimal(1);
            this.numericUpDownTimeout.Name = "numericUpDownTimeout";
            this.numericUpDownTimeout.Size = new Size(60, 20);
            this.numericUpDownTimeout.TabIndex = 8;
            this.numericUpDownTimeout.Value = new decimal(15);
            this.numericUpDownTimeout.ValueChanged += new System.EventHandler(this.numericUpDownTimeout_ValueChanged);
            // 
            // labelMinutes
            // 
            this.labelMinutes.AutoSize = true;
            this.labelMinutes.Enabled = false;
            this.labelMinutes.Location = new Point(216, 165);
            this.labelMinutes.Name = "labelMinutes";
            this.labelMinutes.Text = "minutes";
            // 
            // tabPage2
            // 
            this.tabPage2.Controls.Add(this.radioUseNullVariable);
            this.tabPage2.Controls.Add(this.radioFailOnNullVariable);
            this.tabPage2.Controls.Add(this.checkBoxReplaceVarsInFiles);
            this.tabPage2.Controls.Add(this.checkBoxReplacePassword);
            this.tabPage2.Controls.Add(this.textBoxReplacePW);
            this.tabPage2.Controls.Add(this.textBoxReplacePWVerify);
            this.tabPage2.Controls.Add(this.checkBoxAddlVariables);
            this.tabPage2.Controls.Add(this.dataGridAddlVariables);
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.Padding = new Padding(3);
            this.tabPage2.TabIndex = 1;
            this.tabPage2.Text = "Variables";
            this.tabPage2.UseVisualStyleBackColor = true;
            this.tabPage2.Click += new System.EventHandler(this.tabPage2_Click);
            // 
            // radioUseNullVariable
            // 
            this.radioUseNullVariable.AutoSize = true;
            this.radioUseNullVariable.Checked = true;
            this.radioUseNullVariable.Location = new Point(10, 10);
            this.radioUseNullVariable.Name = "radioUseNullVariable";
            this.radioUseNullVariable.TabIndex = 0;
            this.radioUseNullVariable.TabStop = true;
            this.radioUseNullVariable.Text = "Use an empty value for a variable that has no value";
            this.radioUseNullVariable.CheckedChanged += new System.EventHandler(this.radioUseNullVariable_CheckedChanged);
            // 
            // radioFailOnNullVariable
            // 
            this.radioFailOnNullVariable.AutoSize = true;
            this.radioFailOnNullVariable.Location = new Point(10, 33);
            this.radioFailOnNullVariable.Name = "radioFailOnNullVariable";
            this.radioFailOnNullVariable.TabIndex = 1;
            this.radioFailOnNullVariable.Text = "Fail the step when a variable has no value";
            this.radioFailOnNullVariable.CheckedChanged += new System.EventHandler(this.radioFailOnNullVariable_CheckedChanged);
            // 
            // checkBoxReplaceVarsInFiles
            // 
            this.checkBoxReplaceVarsInFiles.AutoSize = true;
            this.checkBoxReplaceVarsInFiles.Location = new Point(10, 62);
            this.checkBoxReplaceVarsInFiles.Name = "checkBoxReplaceVarsInFiles";
            this.checkBoxReplaceVarsInFiles.TabIndex = 2;
            this.checkBoxReplaceVarsInFiles.Text = "Replace variables in the configuration file";
            this.checkBoxReplaceVarsInFiles.CheckedChanged += new System.EventHandler(this.checkBoxReplaceVariablesInFiles_CheckedChanged);
            // 
            // checkBoxReplacePassword
            // 
            this.checkBoxReplacePassword.AutoSize = true;
            this.checkBoxReplacePassword.Location = new Point(10, 90);
            this.checkBoxReplacePassword.Name = "checkBoxReplacePassword";
            this.checkBoxReplacePassword.TabIndex = 3;
            this.checkBoxReplacePassword.Text = "Replace the password variable with:";
            this.checkBoxReplacePassword.CheckedChanged += new System.EventHandler(this.checkBoxReplacePassword_CheckedChanged);
            // 
            // textBoxReplacePW
            // 
            this.textBoxReplacePW.Enabled = false;
            this.textBoxReplacePW.Location = new Point(28, 114);
            this.textBoxReplacePW.Name = "textBoxReplacePW";
            this.textBoxReplacePW.Size = new Size(200, 20);
            this.textBoxReplacePW.TabIndex = 4;
            this.textBoxReplacePW.UseSystemPasswordChar = true;
            this.textBoxReplacePW.TextChanged += new System.EventHandler(this.textBoxReplacePassword_TextChanged);
            // 
            // textBoxReplacePWVerify
            // 
            this.textBoxReplacePWVerify.Enabled = false;
            this.textBoxReplacePWVerify.Location = new Point(250, 114);
            this.textBoxReplacePWVerify.Name = "textBoxReplacePWVerify";
            this.textBoxReplacePWVerify.Size = new Size(200, 20);
            this.textBoxReplacePWVerify.TabIndex = 5;
            this.textBoxReplacePWVerify.Enter += new System.EventHandler(this.textBoxReplacePasswordVerify_Enter);
            this.textBoxReplacePWVerify.TextChanged += new System.EventHandler(this.textBoxReplacePasswordVerify_TextChanged);
            this.textBoxReplacePWVerify.Leave += new System.EventHandler(this.textBoxReplacePasswordVerify_Leave);
            // 
            // checkBoxAddlVariables
            // 
            this.checkBoxAddlVariables.AutoSize = true;
            this.checkBoxAddlVariables.Location = new Point(10, 144);
            this.checkBoxAddlVariables.Name = "checkBoxAddlVariables";
            this.checkBoxAddlVariables.TabIndex = 6;
            this.checkBoxAddlVariables.Text = "Set these variables:";
            this.checkBoxAddlVariables.CheckedChanged += new System.EventHandler(this.checkBoxAdditionalVariables_CheckedChanged);
            // 
            // variableName
            // 
            this.variableName.HeaderText = "Name";
            this.variableName.Name = "variableName";
            this.variableName.Width = 130;
            // 
            // variableValue
            // 
            this.variableValue.HeaderText = "Value";
            this.variableValue.Name = "variableValue";
            this.variableValue.Width = 140;
            // 
            // variableType
            // 
            this.variableType.HeaderText = "Type";
            this.variableType.Items.AddRange(new object[] { "Task Sequence", "Environment" });
            this.variableType.Name = "variableType";
            this.variableType.Width = 110;
            // 
            // varDelete
            // 
            this.varDelete.HeaderText = "";
            this.varDelete.Name = "varDelete";
            this.varDelete.Text = "Delete";
            this.varDelete.UseColumnTextForButtonValue = true;
            this.varDelete.Width = 55;
            // 
            // dataGridAddlVariables
            // 
            this.dataGridAddlVariables.Columns.AddRange(new DataGridViewColumn[] { this.variableName, this.variableValue, this.variableType, this.varDelete });
            this.dataGridAddlVariables.Enabled = false;
            this.dataGridAddlVariables.Location = new Point(10, 167);
            this.dataGridAddlVariables.Name = "dataGridAddlVariables";
            this.dataGridAddlVariables.RowHeadersVisible = false;
            this.dataGridAddlVariables.Size = new Size(460, 100);
            this.dataGridAddlVariables.TabIndex = 7;
            this.dataGridAddlVariables.Visible = false;
            this.dataGridAddlVariables.CellValidating += new DataGridViewCellValidatingEventHandler(this.dataGridAdditionalVariables_CellValidating);
            this.dataGridAddlVariables.CellEndEdit += new DataGridViewCellEventHandler(this.dataGridAdditionalVariables_CellEndEdit);
            this.dataGridAddlVariables.CellClick += new DataGridViewCellEventHandler(this.dataGridAdditionalVariables_CellClick);
            // 
            // tabPage3
            // 
            this.tabPage3.Controls.Add(this.checkBoxCollectLogs);
            this.tabPage3.Controls.Add(this.checkBoxDebugLogging);
            this.tabPage3.Controls.Add(this.label2);
            this.tabPage3.Controls.Add(this.textBoxLogPath);
            this.tabPage3.Controls.Add(this.buttonBrowseLogPath);
            this.tabPage3.Controls.Add(this.label4);
            this.tabPage3.Controls.Add(this.textBoxLogPathAccount);
            this.tabPage3.Controls.Add(this.label5);
            this.tabPage3.Controls.Add(this.textBoxLogPathPW);
            this.tabPage3.Controls.Add(this.label1);
            this.tabPage3.Controls.Add(this.textBoxLogPathPWVerify);
            this.tabPage3.Controls.Add(this.checkBoxMapDrive);
            this.tabPage3.Controls.Add(this.comboBoxMappedDrive);
            this.tabPage3.Controls.Add(this.checkBoxRetainNetworkSettings);
            this.tabPage3.Name = "tabPage3";
            this.tabPage3.Padding = new Padding(3);
            this.tabPage3.TabIndex = 2;
            this.tabPage3.Text = "Logs and Network";
            this.tabPage3.UseVisualStyleBackColor = true;
            this.tabPage3.Click += new System.EventHandler(this.tabPage3_Click);
            // 
            // checkBoxCollectLogs
            // 
            this.checkBoxCollectLogs.AutoSize = true;
            this.checkBoxCollectLogs.Location = new Point(10, 10);
            this.checkBoxCollectLogs.Name = "checkBoxCollectLogs";
            this.checkBoxCollectLogs.TabIndex = 0;
            this.checkBoxCollectLogs.Text = "Copy the log files to a network folder";
            this.checkBoxCollectLogs.CheckedChanged += new System.EventHandler(this.checkBoxCollectLogs_CheckedChanged);
            // 
            // checkBoxDebugLogging
            // 
            this.checkBoxDebugLogging.AutoSize = true;
            this.checkBoxDebugLogging.Location = new Point(300, 10);
            this.checkBoxDebugLogging.Name = "checkBoxDebugLogging";
            this.checkBoxDebugLogging.TabIndex = 1;
            this.checkBoxDebugLogging.Text = "Debug logging";
            this.checkBoxDebugLogging.CheckedChanged += new System.EventHandler(this.checkBoxDebugLogging_CheckedChanged);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new Point(10, 43);
            this.label2.Name = "label2";
            this.label2.Text = "Network folder:";
            // 
            // textBoxLogPath
            // 
            this.textBoxLogPath.Location = new Point(150, 40);
            this.textBoxLogPath.Name = "textBoxLogPath";
            this.textBoxLogPath.Size = new Size(230, 20);
            this.textBoxLogPath.TabIndex = 2;
            this.textBoxLogPath.TextChanged += new System.EventHandler(this.textBoxLogPath_TextChanged);
            // 
            // buttonBrowseLogPath
            // 
            this.buttonBrowseLogPath.Location = new Point(386, 39);
            this.buttonBrowseLogPath.Name = "buttonBrowseLogPath";
            this.buttonBrowseLogPath.Size = new Size(74, 23);
            this.buttonBrowseLogPath.TabIndex = 3;
            this.buttonBrowseLogPath.Text = "Browse...";
            this.buttonBrowseLogPath.Click += new System.EventHandler(this.buttonBrowseLogPath_Click);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new Point(10, 73);
            this.label4.Name = "label4";
            this.label4.Text = "Account:";
            // 
            // textBoxLogPathAccount
            // 
            this.textBoxLogPathAccount.Location = new Point(150, 70);
            this.textBoxLogPathAccount.Name = "textBoxLogPathAccount";
            this.textBoxLogPathAccount.Size = new Size(310, 20);
            this.textBoxLogPathAccount.TabIndex = 4;
            this.textBoxLogPathAccount.Enter += new System.EventHandler(this.textBoxLogPathAccount_Enter);
            this.textBoxLogPathAccount.Leave += new System.EventHandler(this.textBoxLogPathAccount_Leave);
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new Point(10, 103);
            this.label5.Name = "label5";
            this.label5.Text = "Password:";
            // 
            // textBoxLogPathPW
            // 
            this.textBoxLogPathPW.Location = new Point(150, 100);
            this.textBoxLogPathPW.Name = "textBoxLogPathPW";
            this.textBoxLogPathPW.Size = new Size(310, 20);
            this.textBoxLogPathPW.TabIndex = 5;
            this.textBoxLogPathPW.UseSystemPasswordChar = true;
            this.textBoxLogPathPW.Enter += new System.EventHandler(this.textBoxLogPathPassword_Enter);
            this.textBoxLogPathPW.TextChanged += new System.EventHandler(this.textBoxLogPathPassword_TextChanged);
            this.textBoxLogPathPW.Leave += new System.EventHandler(this.textBoxLogPathPassword_Leave);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new Point(10, 133);
            this.label1.Name = "label1";
            this.label1.Text = "Confirm password:";
            // 
            // textBoxLogPathPWVerify
            // 
            this.textBoxLogPathPWVerify.Location = new Point(150, 130);
            this.textBoxLogPathPWVerify.Name = "textBoxLogPathPWVerify";
            this.textBoxLogPathPWVerify.Size = new Size(310, 20);
            this.textBoxLogPathPWVerify.TabIndex = 6;
            this.textBoxLogPathPWVerify.UseSystemPasswordChar = true;
            this.textBoxLogPathPWVerify.Enter += new System.EventHandler(this.textBoxLogPathPasswordVerify_Enter);
            this.textBoxLogPathPWVerify.TextChanged += new System.EventHandler(this.textBoxLogPathPasswordVerify_TextChanged);
            this.textBoxLogPathPWVerify.Leave += new System.EventHandler(this.textBoxLogPathPasswordVerify_Leave);
            // 
            // checkBoxMapDrive
            // 
            this.checkBoxMapDrive.AutoSize = true;
            this.checkBoxMapDrive.Location = new Point(10, 162);
            this.checkBoxMapDrive.Name = "checkBoxMapDrive";
            this.checkBoxMapDrive.TabIndex = 7;
            this.checkBoxMapDrive.Text = "Map the folder to drive:";
            this.checkBoxMapDrive.CheckedChanged += new System.EventHandler(this.checkBoxMapDrive_CheckedChanged);
            // 
            // comboBoxMappedDrive
            // 
            this.comboBoxMappedDrive.DropDownStyle = ComboBoxStyle.DropDownList;
            this.comboBoxMappedDrive.Enabled = false;
            this.comboBoxMappedDrive.Location = new Point(180, 160);
            this.comboBoxMappedDrive.Name = "comboBoxMappedDrive";
            this.comboBoxMappedDrive.Size = new Size(90, 21);
            this.comboBoxMappedDrive.TabIndex = 8;
            this.comboBoxMappedDrive.SelectedIndexChanged += new System.EventHandler(this.comboBoxMappedDrive_SelectedIndexChanged);
            // 
            // checkBoxRetainNetworkSettings
            // 
            this.checkBoxRetainNetworkSettings.AutoSize = true;
            this.checkBoxRetainNetworkSettings.Location = new Point(10, 192);
            this.checkBoxRetainNetworkSettings.Name = "checkBoxRetainNetworkSettings";
            this.checkBoxRetainNetworkSettings.TabIndex = 9;
            this.checkBoxRetainNetworkSettings.Text = "Use the network settings of an earlier step";
            this.checkBoxRetainNetworkSettings.CheckedChanged += new System.EventHandler(this.checkBoxRetainNetworkSettings_CheckedChanged);
            // 
            // buttonParametersHelp
            // 
            this.buttonParametersHelp.Location = new Point(392, 446);
            this.buttonParametersHelp.Name = "buttonParametersHelp";
            this.buttonParametersHelp.Size = new Size(120, 23);
            this.buttonParametersHelp.TabIndex = 2;
            this.buttonParametersHelp.Text = "Parameters Help";
            this.buttonParametersHelp.Click += new System.EventHandler(this.buttonParametersHelp_Click);
            // 
            // ServerDeploymentCustomAction
            // 
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.pictureBoxOEMLogo);
            this.Controls.Add(this.textBoxFormHeader);
            this.Controls.Add(this.linkSupport);
            this.Controls.Add(this.richTextBoxMainFormErrorDisplay);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.tabControl1);
            this.Controls.Add(this.buttonParametersHelp);
            this.Name = "ServerDeploymentCustomAction";
            this.Size = new Size(520, 476);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxOEMLogo)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownTimeout)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridAddlVariables)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.tabPage1.ResumeLayout(false);
            this.tabPage1.PerformLayout();
            this.tabPage2.ResumeLayout(false);
            this.tabPage2.PerformLayout();
            this.tabPage3.ResumeLayout(false);
            this.tabPage3.PerformLayout();
            this.tabControl1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
