using System;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace Microsoft.ConfigurationManagement.OemDeployment
{
	/// <summary>
	/// The form half of the configuration file editor: it edits the text of one file (its name in
	/// the group box title) and hands it to the caller's StringBuilder; OK saves it to the file
	/// (Save As for a new file or the default configuration), New starts an empty file
	/// </summary>
	public partial class FormEditText : Form
	{
		private string _SavePath = string.Empty;
		private OemTaskSequenceInformation _taskInfo;
		private StringBuilder fileContent;

		/// <summary>
		/// Opens the editor on the file's content; the content is kept current in fileContent
		/// </summary>
		public FormEditText(string filename, StringBuilder fileContent, OemTaskSequenceInformation taskInfo)
		{
			InitializeComponent();
			this.fileContent = (fileContent != null) ? fileContent : new StringBuilder();
			_taskInfo = taskInfo;
			if (!string.IsNullOrEmpty(filename))
			{
				_SavePath = filename;
				groupBox.Text = Path.GetFileName(filename);
			}
			textBox.Text = this.fileContent.ToString();
		}	//constructor

		/// <summary>
		/// Starts a new, empty file, saved with Save As
		/// </summary>
		private void buttonNewText_Click(object sender, EventArgs e)
		{
			textBox.Clear();
			_SavePath = string.Empty;
			groupBox.Text = Settings.ConfigFileDefaultNameXML;
		}	//buttonNewText_Click

		/// <summary>Required designer variable.</summary>
		private System.ComponentModel.IContainer components = null;
		private GroupBox groupBox;
		private TextBox textBox;
		private ContextMenuStrip contextMenu;
		private ToolStripMenuItem addNewText;
		private Button buttonNewText;
		private Button buttonSaveFileAs;
		private Button buttonOK;
		private Button buttonCancel;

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
			this.components = new System.ComponentModel.Container();
			this.groupBox = new GroupBox();
			this.textBox = new TextBox();
			this.contextMenu = new ContextMenuStrip(this.components);
			this.addNewText = new ToolStripMenuItem();
			this.buttonNewText = new Button();
			this.buttonSaveFileAs = new Button();
			this.buttonOK = new Button();
			this.buttonCancel = new Button();
			this.groupBox.SuspendLayout();
			this.contextMenu.SuspendLayout();
			this.SuspendLayout();
			//
			// groupBox
			//
			this.groupBox.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			this.groupBox.Controls.Add(this.textBox);
			this.groupBox.Location = new System.Drawing.Point(12, 12);
			this.groupBox.Name = "groupBox";
			this.groupBox.Size = new System.Drawing.Size(560, 380);
			this.groupBox.Text = Settings.ConfigFileDefaultNameXML;
			//
			// textBox
			//
			this.textBox.Multiline = true;
			this.textBox.ScrollBars = ScrollBars.Both;
			this.textBox.WordWrap = false;
			this.textBox.ContextMenuStrip = this.contextMenu;
			this.textBox.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			this.textBox.Location = new System.Drawing.Point(6, 19);
			this.textBox.Size = new System.Drawing.Size(548, 355);
			this.textBox.Font = new System.Drawing.Font(System.Drawing.FontFamily.GenericMonospace, 9F);
			this.textBox.Name = "textBox";
			this.textBox.TextChanged += new EventHandler(this.textBox_TextChanged);
			//
			// contextMenu
			//
			this.contextMenu.Items.Add(this.addNewText);
			this.contextMenu.Name = "contextMenu";
			this.addNewText.Name = "addNewText";
			this.addNewText.Text = "Add a new text file";
			this.addNewText.Click += new EventHandler(this.addNewText_Click);
			//
			// buttons
			//
			this.buttonNewText.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			this.buttonNewText.Location = new System.Drawing.Point(12, 402);
			this.buttonNewText.Name = "buttonNewText";
			this.buttonNewText.Size = new System.Drawing.Size(75, 23);
			this.buttonNewText.Text = "&New";
			this.buttonNewText.Click += new EventHandler(this.buttonNewText_Click);
			this.buttonSaveFileAs.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			this.buttonSaveFileAs.Location = new System.Drawing.Point(93, 402);
			this.buttonSaveFileAs.Name = "buttonSaveFileAs";
			this.buttonSaveFileAs.Size = new System.Drawing.Size(90, 23);
			this.buttonSaveFileAs.Text = "Save &As...";
			this.buttonSaveFileAs.Click += new EventHandler(this.saveFileAs_Click);
			this.buttonOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			this.buttonOK.Location = new System.Drawing.Point(416, 402);
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.Size = new System.Drawing.Size(75, 23);
			this.buttonOK.Text = "OK";
			this.buttonOK.Click += new EventHandler(this.buttonOK_Click);
			this.buttonCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			this.buttonCancel.Location = new System.Drawing.Point(497, 402);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new System.Drawing.Size(75, 23);
			this.buttonCancel.Text = "Cancel";
			this.buttonCancel.Click += new EventHandler(this.buttonCancel_Click);
			//
			// FormEditText
			//
			this.CancelButton = this.buttonCancel;
			this.ClientSize = new System.Drawing.Size(584, 437);
			this.Controls.Add(this.groupBox);
			this.Controls.Add(this.buttonNewText);
			this.Controls.Add(this.buttonSaveFileAs);
			this.Controls.Add(this.buttonOK);
			this.Controls.Add(this.buttonCancel);
			this.MinimizeBox = false;
			this.Name = "FormEditText";
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "Configuration File Editor";
			this.groupBox.ResumeLayout(false);
			this.groupBox.PerformLayout();
			this.contextMenu.ResumeLayout(false);
			this.ResumeLayout(false);
		}
	}
}
