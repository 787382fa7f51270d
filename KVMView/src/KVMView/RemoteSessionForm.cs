/*
 * Runs one remote keyboard-video-mouse session inside a Windows Forms window, from first setup to
 * shutdown. When the form is shown, a BackgroundWorker does the WS-Management work for the
 * session: certificate loading, DNS resolution and enabling redirection. Its completion handler
 * then calls Start, which connects the embedded VNC viewer either directly or through a local
 * proxy from the KVM library. Viewer callbacks arrive off the UI thread and are marshalled back
 * with BeginInvoke. They switch the form between its connected view (remote panel) and its message
 * view (rich text box), and SetConnectionState keeps the menus in step. Power actions and IDE-R
 * disk-image boots each open and close their own WS-Management session, and window and viewing
 * preferences are restored in Load and saved in FormClosing.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Net;
using System.Windows.Forms;
using System.Threading;
using EldaLio.VNCViewerControl;
using EldaLio.VNCViewerSDK;
using Intel.Manageability.KVM;
using Intel.Manageability.IMR;
using Torritix.AMTPlugin.Utils;
using Torritix.AMTPlugin.Utils.Logging;

namespace KVMView
{
	/// <summary>
	/// Main window: owns the VNC viewer control, the shared WsmanConfig session object and the
	/// BackgroundWorker that drives it, and toggles between a remote-screen panel and a message log
	/// that fill the same area.
	/// </summary>
	public class RemoteSessionForm : Form
	{
		// used for marshalling viewer callbacks onto the UI thread
		private delegate void ServerInitHandler_D(IVNCViewerEvents sender, Size desktopSize, string desktopName, VNCPixelFormat serverNativePixelFormat);
		private delegate void ViewerEvents_OnStatusCallback_D(IVNCViewerEvents sender, VNCViewerStatus status, string closeReason);
		private delegate void onDesktopResizeCallback_D(IVNCViewerEvents sender, Size size);

		private System.ComponentModel.IContainer components = null;
		private System.ComponentModel.BackgroundWorker backgroundWorker1;
		private System.Windows.Forms.RichTextBox richTextBox1;
		private System.Windows.Forms.StatusStrip statusStrip1;
		private System.Windows.Forms.MenuStrip menuStrip1;
		private System.Windows.Forms.ToolStripMenuItem fileToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem openToolStripMenuItem;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator;
		private System.Windows.Forms.ToolStripMenuItem exitToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem toolsToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem customizeToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem helpToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem contentsToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem indexToolStripMenuItem;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator5;
		private System.Windows.Forms.ToolStripMenuItem aboutToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem connectionToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem startToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem stopToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem refreshToolStripMenuItem;
		private System.Windows.Forms.ToolStripSeparator toolStripMenuItem1;
		private System.Windows.Forms.ToolStripMenuItem scaleToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem fullScreenToolStripMenuItem;
		private System.Windows.Forms.Panel panelRemote;
		private System.Windows.Forms.ToolStripMenuItem powerControlToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem powerOnToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem rebootWithIDERToolStripMenuItem;
		private System.Windows.Forms.ToolStripSeparator toolStripMenuItem3;
		private System.Windows.Forms.ToolStripMenuItem ctrlAltDelToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem colorQualityToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem maxToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem mediumToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem lowToolStripMenuItem;
		private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabelScreen;
		private System.Windows.Forms.ToolStripMenuItem endIDERSessionToolStripMenuItem;
		private System.Windows.Forms.OpenFileDialog openFileDialog1;
		private System.Windows.Forms.ToolStripStatusLabel toolStripTime;
		private System.Windows.Forms.Timer timer1;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
		private System.Windows.Forms.ToolStripMenuItem rebootToBIOSToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem rebootToDiagnosticsToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem rebootToOSToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem linkPreferenceToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem oSOwnsTheWirlessLinkToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem mEOwnsTheWirelessLinkToolStripMenuItem;

		/// <summary>
		/// Viewer control created in InitializeVNCControl and hosted in panelRemote; every display,
		/// key and pixel-format call goes through it.
		/// </summary>
		private VNCViewerControl _viewerPanel;
		/// <summary>
		/// True from ServerInitHandler until Stop calls SetConnectionState(false); the status
		/// callback uses it to tell a failed first connection from the end of a working session,
		/// and FormClosing uses it to decide whether to prompt.
		/// </summary>
		private bool _connected;
		/// <summary>
		/// Session state handed to the worker through CreateUserState; RunWorkerCompleted copies
		/// the worker's result back into this instance.
		/// </summary>
		private WsmanConfig _wsmanConfig; // Used with BackgroundWorker via RunWorkAsync
		/// <summary>
		/// Stays false until the first Stop, so the first Start keeps the initial log text, and
		/// every later Start clears the log before writing.
		/// </summary>
		private bool _clearMessages;
		/// <summary>
		/// When set, Stop and the Start menu item run the worker in the RandomRFBClear state, and
		/// FormClosing clears it before stopping.
		/// </summary>
		private bool _restoreRFB;
		/// <summary>
		/// IMR client handle written by IMR_AddClient during an IDE-R reboot and reused by every
		/// later IDE-R call, including the end-session handler.
		/// </summary>
		private uint _clientId;
		/// <summary>
		/// Set in Load only when no host was configured at start, so that the host the user then
		/// types is added to the saved host list after the first successful connection.
		/// </summary>
		private bool _cacheHost;
		/// <summary>
		/// Viewer license key, fetched lazily on the first proxied connection; while the lookup
		/// keeps returning null it is retried on every start.
		/// </summary>
		private string _licenseKey;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			// Only the designer's component container is disposed here; the viewer control is a
			// child of panelRemote and goes with the form's controls.
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// Builds the menus and layout: panelRemote and richTextBox1 both fill the client area and
		/// only one is visible at a time, the status strip holds the screen size at index 0 and the
		/// elapsed time at index 1 (other methods address them by those indices), the timer ticks
		/// once a second, and Start, Stop, Refresh and End IDE-R begin disabled until a connection
		/// or session enables them.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RemoteSessionForm));
			this.backgroundWorker1 = new System.ComponentModel.BackgroundWorker();
			this.richTextBox1 = new System.Windows.Forms.RichTextBox();
			this.statusStrip1 = new System.Windows.Forms.StatusStrip();
			this.toolStripStatusLabelScreen = new System.Windows.Forms.ToolStripStatusLabel();
			this.toolStripTime = new System.Windows.Forms.ToolStripStatusLabel();
			this.menuStrip1 = new System.Windows.Forms.MenuStrip();
			this.fileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.openToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator = new System.Windows.Forms.ToolStripSeparator();
			this.exitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.connectionToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.startToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.stopToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.refreshToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
			this.colorQualityToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.maxToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.mediumToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.lowToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.scaleToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.fullScreenToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.customizeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.ctrlAltDelToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.powerControlToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.powerOnToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			this.rebootToOSToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.rebootToDiagnosticsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.rebootToBIOSToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItem3 = new System.Windows.Forms.ToolStripSeparator();
			this.rebootWithIDERToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.endIDERSessionToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.linkPreferenceToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.oSOwnsTheWirlessLinkToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.mEOwnsTheWirelessLinkToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.helpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.contentsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.indexToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
			this.aboutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.panelRemote = new System.Windows.Forms.Panel();
			this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
			this.timer1 = new System.Windows.Forms.Timer(this.components);
			this.statusStrip1.SuspendLayout();
			this.menuStrip1.SuspendLayout();
			this.SuspendLayout();
			// 
			// backgroundWorker1
			// 
			this.backgroundWorker1.WorkerReportsProgress = true;
			this.backgroundWorker1.DoWork += new System.ComponentModel.DoWorkEventHandler(this.backgroundWorker1_DoWork);
			this.backgroundWorker1.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.backgroundWorker1_ProgressChanged);
			this.backgroundWorker1.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.backgroundWorker1_RunWorkerCompleted);
			// 
			// richTextBox1
			// 
			this.richTextBox1.BackColor = System.Drawing.Color.Black;
			this.richTextBox1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.richTextBox1.ForeColor = System.Drawing.Color.White;
			this.richTextBox1.Location = new System.Drawing.Point(0, 24);
			this.richTextBox1.Name = "richTextBox1";
			this.richTextBox1.ReadOnly = true;
			this.richTextBox1.Size = new System.Drawing.Size(651, 489);
			this.richTextBox1.TabIndex = 3;
			this.richTextBox1.Text = "Initializing Viewer...\n";
			// 
			// statusStrip1
			// 
			this.statusStrip1.GripStyle = System.Windows.Forms.ToolStripGripStyle.Visible;
			this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.toolStripStatusLabelScreen,
			this.toolStripTime});
			this.statusStrip1.Location = new System.Drawing.Point(0, 513);
			this.statusStrip1.Name = "statusStrip1";
			this.statusStrip1.Size = new System.Drawing.Size(651, 22);
			this.statusStrip1.TabIndex = 4;
			// 
			// toolStripStatusLabelScreen
			// 
			this.toolStripStatusLabelScreen.Name = "toolStripStatusLabelScreen";
			this.toolStripStatusLabelScreen.Size = new System.Drawing.Size(0, 17);
			// 
			// toolStripTime
			// 
			this.toolStripTime.Name = "toolStripTime";
			this.toolStripTime.Size = new System.Drawing.Size(0, 17);
			// 
			// menuStrip1
			// 
			this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.fileToolStripMenuItem,
			this.connectionToolStripMenuItem,
			this.toolsToolStripMenuItem,
			this.helpToolStripMenuItem});
			this.menuStrip1.Location = new System.Drawing.Point(0, 0);
			this.menuStrip1.Name = "menuStrip1";
			this.menuStrip1.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
			this.menuStrip1.Size = new System.Drawing.Size(651, 24);
			this.menuStrip1.TabIndex = 5;
			this.menuStrip1.Text = "menuStrip1";
			// 
			// fileToolStripMenuItem
			// 
			this.fileToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.openToolStripMenuItem,
			this.toolStripSeparator,
			this.exitToolStripMenuItem});
			this.fileToolStripMenuItem.Name = "fileToolStripMenuItem";
			this.fileToolStripMenuItem.Size = new System.Drawing.Size(37, 20);
			this.fileToolStripMenuItem.Text = "&File";
			// 
			// openToolStripMenuItem
			// 
			this.openToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("openToolStripMenuItem.Image")));
			this.openToolStripMenuItem.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.openToolStripMenuItem.Name = "openToolStripMenuItem";
			this.openToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.O)));
			this.openToolStripMenuItem.Size = new System.Drawing.Size(146, 22);
			this.openToolStripMenuItem.Text = "&Open";
			this.openToolStripMenuItem.Visible = false;
			// 
			// toolStripSeparator
			// 
			this.toolStripSeparator.Name = "toolStripSeparator";
			this.toolStripSeparator.Size = new System.Drawing.Size(143, 6);
			this.toolStripSeparator.Visible = false;
			// 
			// exitToolStripMenuItem
			// 
			this.exitToolStripMenuItem.Name = "exitToolStripMenuItem";
			this.exitToolStripMenuItem.Size = new System.Drawing.Size(146, 22);
			this.exitToolStripMenuItem.Text = "E&xit";
			this.exitToolStripMenuItem.Click += new System.EventHandler(this.exitToolStripMenuItem_Click_1);
			// 
			// connectionToolStripMenuItem
			// 
			this.connectionToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.startToolStripMenuItem,
			this.stopToolStripMenuItem,
			this.refreshToolStripMenuItem,
			this.toolStripMenuItem1,
			this.colorQualityToolStripMenuItem,
			this.scaleToolStripMenuItem,
			this.fullScreenToolStripMenuItem});
			this.connectionToolStripMenuItem.Name = "connectionToolStripMenuItem";
			this.connectionToolStripMenuItem.Size = new System.Drawing.Size(81, 20);
			this.connectionToolStripMenuItem.Text = "Connection";
			// 
			// startToolStripMenuItem
			// 
			this.startToolStripMenuItem.Enabled = false;
			this.startToolStripMenuItem.Name = "startToolStripMenuItem";
			this.startToolStripMenuItem.Size = new System.Drawing.Size(144, 22);
			this.startToolStripMenuItem.Text = "Start";
			this.startToolStripMenuItem.Click += new System.EventHandler(this.startToolStripMenuItem_Click);
			// 
			// stopToolStripMenuItem
			// 
			this.stopToolStripMenuItem.Enabled = false;
			this.stopToolStripMenuItem.Name = "stopToolStripMenuItem";
			this.stopToolStripMenuItem.Size = new System.Drawing.Size(144, 22);
			this.stopToolStripMenuItem.Text = "Stop";
			this.stopToolStripMenuItem.Click += new System.EventHandler(this.stopToolStripMenuItem_Click);
			// 
			// refreshToolStripMenuItem
			// 
			this.refreshToolStripMenuItem.Enabled = false;
			this.refreshToolStripMenuItem.Name = "refreshToolStripMenuItem";
			this.refreshToolStripMenuItem.Size = new System.Drawing.Size(144, 22);
			this.refreshToolStripMenuItem.Text = "Refresh";
			this.refreshToolStripMenuItem.Click += new System.EventHandler(this.refreshToolStripMenuItem_Click);
			// 
			// toolStripMenuItem1
			// 
			this.toolStripMenuItem1.Name = "toolStripMenuItem1";
			this.toolStripMenuItem1.Size = new System.Drawing.Size(141, 6);
			// 
			// colorQualityToolStripMenuItem
			// 
			this.colorQualityToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.maxToolStripMenuItem,
			this.mediumToolStripMenuItem,
			this.lowToolStripMenuItem});
			this.colorQualityToolStripMenuItem.Name = "colorQualityToolStripMenuItem";
			this.colorQualityToolStripMenuItem.Size = new System.Drawing.Size(144, 22);
			this.colorQualityToolStripMenuItem.Text = "Color Quality";
			// 
			// maxToolStripMenuItem
			// 
			this.maxToolStripMenuItem.CheckOnClick = true;
			this.maxToolStripMenuItem.Name = "maxToolStripMenuItem";
			this.maxToolStripMenuItem.Size = new System.Drawing.Size(128, 22);
			this.maxToolStripMenuItem.Text = "Maximum";
			this.maxToolStripMenuItem.Click += new System.EventHandler(this.maxToolStripMenuItem_Click);
			// 
			// mediumToolStripMenuItem
			// 
			this.mediumToolStripMenuItem.CheckOnClick = true;
			this.mediumToolStripMenuItem.Name = "mediumToolStripMenuItem";
			this.mediumToolStripMenuItem.Size = new System.Drawing.Size(128, 22);
			this.mediumToolStripMenuItem.Text = "Medium";
			this.mediumToolStripMenuItem.Click += new System.EventHandler(this.mediumToolStripMenuItem_Click);
			// 
			// lowToolStripMenuItem
			// 
			this.lowToolStripMenuItem.CheckOnClick = true;
			this.lowToolStripMenuItem.Name = "lowToolStripMenuItem";
			this.lowToolStripMenuItem.Size = new System.Drawing.Size(128, 22);
			this.lowToolStripMenuItem.Text = "Low";
			this.lowToolStripMenuItem.Click += new System.EventHandler(this.lowToolStripMenuItem_Click);
			// 
			// scaleToolStripMenuItem
			// 
			this.scaleToolStripMenuItem.Name = "scaleToolStripMenuItem";
			this.scaleToolStripMenuItem.Size = new System.Drawing.Size(144, 22);
			this.scaleToolStripMenuItem.Text = "Scale Video";
			this.scaleToolStripMenuItem.Click += new System.EventHandler(this.scaleToolStripMenuItem_Click);
			// 
			// fullScreenToolStripMenuItem
			// 
			this.fullScreenToolStripMenuItem.Name = "fullScreenToolStripMenuItem";
			this.fullScreenToolStripMenuItem.Size = new System.Drawing.Size(144, 22);
			this.fullScreenToolStripMenuItem.Text = "Full Screen";
			this.fullScreenToolStripMenuItem.Click += new System.EventHandler(this.fullScreenToolStripMenuItem_Click);
			// 
			// toolsToolStripMenuItem
			// 
			this.toolsToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.customizeToolStripMenuItem,
			this.ctrlAltDelToolStripMenuItem,
			this.powerControlToolStripMenuItem,
			this.linkPreferenceToolStripMenuItem});
			this.toolsToolStripMenuItem.Name = "toolsToolStripMenuItem";
			this.toolsToolStripMenuItem.Size = new System.Drawing.Size(48, 20);
			this.toolsToolStripMenuItem.Text = "&Tools";
			this.toolsToolStripMenuItem.Click += new System.EventHandler(this.toolsToolStripMenuItem_Click);
			// 
			// customizeToolStripMenuItem
			// 
			this.customizeToolStripMenuItem.Name = "customizeToolStripMenuItem";
			this.customizeToolStripMenuItem.Size = new System.Drawing.Size(164, 22);
			this.customizeToolStripMenuItem.Text = "&Customize";
			this.customizeToolStripMenuItem.Visible = false;
			// 
			// ctrlAltDelToolStripMenuItem
			// 
			this.ctrlAltDelToolStripMenuItem.Name = "ctrlAltDelToolStripMenuItem";
			this.ctrlAltDelToolStripMenuItem.Size = new System.Drawing.Size(164, 22);
			this.ctrlAltDelToolStripMenuItem.Text = "Send Ctrl-Alt-Del";
			this.ctrlAltDelToolStripMenuItem.Click += new System.EventHandler(this.ctrlAltDelToolStripMenuItem_Click);
			// 
			// powerControlToolStripMenuItem
			// 
			this.powerControlToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.powerOnToolStripMenuItem,
			this.toolStripSeparator1,
			this.rebootToOSToolStripMenuItem,
			this.rebootToDiagnosticsToolStripMenuItem,
			this.rebootToBIOSToolStripMenuItem,
			this.toolStripMenuItem3,
			this.rebootWithIDERToolStripMenuItem,
			this.endIDERSessionToolStripMenuItem});
			this.powerControlToolStripMenuItem.Name = "powerControlToolStripMenuItem";
			this.powerControlToolStripMenuItem.Size = new System.Drawing.Size(164, 22);
			this.powerControlToolStripMenuItem.Text = "Power Control";
			// 
			// powerOnToolStripMenuItem
			// 
			this.powerOnToolStripMenuItem.Name = "powerOnToolStripMenuItem";
			this.powerOnToolStripMenuItem.Size = new System.Drawing.Size(193, 22);
			this.powerOnToolStripMenuItem.Text = "Power On";
			this.powerOnToolStripMenuItem.Click += new System.EventHandler(this.powerOnToolStripMenuItem_Click);
			// 
			// toolStripSeparator1
			// 
			this.toolStripSeparator1.Name = "toolStripSeparator1";
			this.toolStripSeparator1.Size = new System.Drawing.Size(190, 6);
			// 
			// rebootToOSToolStripMenuItem
			// 
			this.rebootToOSToolStripMenuItem.Name = "rebootToOSToolStripMenuItem";
			this.rebootToOSToolStripMenuItem.Size = new System.Drawing.Size(193, 22);
			this.rebootToOSToolStripMenuItem.Text = "Reboot To OS";
			this.rebootToOSToolStripMenuItem.Click += new System.EventHandler(this.rebootToOSToolStripMenuItem_Click);
			// 
			// rebootToDiagnosticsToolStripMenuItem
			// 
			this.rebootToDiagnosticsToolStripMenuItem.Name = "rebootToDiagnosticsToolStripMenuItem";
			this.rebootToDiagnosticsToolStripMenuItem.Size = new System.Drawing.Size(193, 22);
			this.rebootToDiagnosticsToolStripMenuItem.Text = "Reboot To Diagnostics";
			this.rebootToDiagnosticsToolStripMenuItem.Click += new System.EventHandler(this.rebootToDiagnosticsToolStripMenuItem_Click);
			// 
			// rebootToBIOSToolStripMenuItem
			// 
			this.rebootToBIOSToolStripMenuItem.Name = "rebootToBIOSToolStripMenuItem";
			this.rebootToBIOSToolStripMenuItem.Size = new System.Drawing.Size(193, 22);
			this.rebootToBIOSToolStripMenuItem.Text = "Reboot To BIOS";
			this.rebootToBIOSToolStripMenuItem.Click += new System.EventHandler(this.rebootToBIOSToolStripMenuItem_Click);
			// 
			// toolStripMenuItem3
			// 
			this.toolStripMenuItem3.Name = "toolStripMenuItem3";
			this.toolStripMenuItem3.Size = new System.Drawing.Size(190, 6);
			// 
			// rebootWithIDERToolStripMenuItem
			// 
			this.rebootWithIDERToolStripMenuItem.Name = "rebootWithIDERToolStripMenuItem";
			this.rebootWithIDERToolStripMenuItem.Size = new System.Drawing.Size(193, 22);
			this.rebootWithIDERToolStripMenuItem.Text = "Reboot with IDE-R";
			this.rebootWithIDERToolStripMenuItem.Click += new System.EventHandler(this.rebootWithIDERToolStripMenuItem_Click);
			// 
			// endIDERSessionToolStripMenuItem
			// 
			this.endIDERSessionToolStripMenuItem.Enabled = false;
			this.endIDERSessionToolStripMenuItem.Name = "endIDERSessionToolStripMenuItem";
			this.endIDERSessionToolStripMenuItem.Size = new System.Drawing.Size(193, 22);
			this.endIDERSessionToolStripMenuItem.Text = "End IDE-R Session";
			this.endIDERSessionToolStripMenuItem.Click += new System.EventHandler(this.endIDERSessionToolStripMenuItem_Click);
			// 
			// linkPreferenceToolStripMenuItem
			// 
			this.linkPreferenceToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.oSOwnsTheWirlessLinkToolStripMenuItem,
			this.mEOwnsTheWirelessLinkToolStripMenuItem});
			this.linkPreferenceToolStripMenuItem.Name = "linkPreferenceToolStripMenuItem";
			this.linkPreferenceToolStripMenuItem.Size = new System.Drawing.Size(164, 22);
			this.linkPreferenceToolStripMenuItem.Text = "Link Preference";
			// 
			// oSOwnsTheWirlessLinkToolStripMenuItem
			// 
			this.oSOwnsTheWirlessLinkToolStripMenuItem.Name = "oSOwnsTheWirlessLinkToolStripMenuItem";
			this.oSOwnsTheWirlessLinkToolStripMenuItem.Size = new System.Drawing.Size(188, 22);
			this.oSOwnsTheWirlessLinkToolStripMenuItem.Text = "OS owns Wireless";
			this.oSOwnsTheWirlessLinkToolStripMenuItem.Click += new System.EventHandler(this.oSOwnsTheWirlessLinkToolStripMenuItem_Click);
			// 
			// mEOwnsTheWirelessLinkToolStripMenuItem
			// 
			this.mEOwnsTheWirelessLinkToolStripMenuItem.Name = "mEOwnsTheWirelessLinkToolStripMenuItem";
			this.mEOwnsTheWirelessLinkToolStripMenuItem.Size = new System.Drawing.Size(188, 22);
			this.mEOwnsTheWirelessLinkToolStripMenuItem.Text = "ME owns the Wireless";
			this.mEOwnsTheWirelessLinkToolStripMenuItem.Click += new System.EventHandler(this.mEOwnsTheWirelessLinkToolStripMenuItem_Click);
			// 
			// helpToolStripMenuItem
			// 
			this.helpToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.contentsToolStripMenuItem,
			this.indexToolStripMenuItem,
			this.toolStripSeparator5,
			this.aboutToolStripMenuItem});
			this.helpToolStripMenuItem.Name = "helpToolStripMenuItem";
			this.helpToolStripMenuItem.Size = new System.Drawing.Size(44, 20);
			this.helpToolStripMenuItem.Text = "&Help";
			// 
			// contentsToolStripMenuItem
			// 
			this.contentsToolStripMenuItem.Name = "contentsToolStripMenuItem";
			this.contentsToolStripMenuItem.Size = new System.Drawing.Size(160, 22);
			this.contentsToolStripMenuItem.Text = "&Contents";
			this.contentsToolStripMenuItem.Visible = false;
			this.contentsToolStripMenuItem.Click += new System.EventHandler(this.contentsToolStripMenuItem_Click);
			// 
			// indexToolStripMenuItem
			// 
			this.indexToolStripMenuItem.Name = "indexToolStripMenuItem";
			this.indexToolStripMenuItem.Size = new System.Drawing.Size(160, 22);
			this.indexToolStripMenuItem.Text = "&Index";
			this.indexToolStripMenuItem.Visible = false;
			this.indexToolStripMenuItem.Click += new System.EventHandler(this.indexToolStripMenuItem_Click);
			// 
			// toolStripSeparator5
			// 
			this.toolStripSeparator5.Name = "toolStripSeparator5";
			this.toolStripSeparator5.Size = new System.Drawing.Size(157, 6);
			this.toolStripSeparator5.Visible = false;
			// 
			// aboutToolStripMenuItem
			// 
			this.aboutToolStripMenuItem.Name = "aboutToolStripMenuItem";
			this.aboutToolStripMenuItem.Size = new System.Drawing.Size(160, 22);
			this.aboutToolStripMenuItem.Text = "About KVMView";
			this.aboutToolStripMenuItem.Click += new System.EventHandler(this.aboutToolStripMenuItem_Click);
			// 
			// panelRemote
			// 
			this.panelRemote.AutoSize = true;
			this.panelRemote.BackColor = System.Drawing.Color.Black;
			this.panelRemote.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.panelRemote.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panelRemote.Location = new System.Drawing.Point(0, 24);
			this.panelRemote.Name = "panelRemote";
			this.panelRemote.Size = new System.Drawing.Size(651, 489);
			this.panelRemote.TabIndex = 6;
			this.panelRemote.Visible = false;
			// 
			// openFileDialog1
			// 
			this.openFileDialog1.FileName = "openFileDialog1";
			// 
			// timer1
			// 
			this.timer1.Interval = 1000;
			this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
			// 
			// RemoteSessionForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
			this.ClientSize = new System.Drawing.Size(651, 535);
			this.Controls.Add(this.panelRemote);
			this.Controls.Add(this.richTextBox1);
			this.Controls.Add(this.statusStrip1);
			this.Controls.Add(this.menuStrip1);
			this.DoubleBuffered = true;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MainMenuStrip = this.menuStrip1;
			this.MinimumSize = new System.Drawing.Size(399, 399);
			this.Name = "RemoteSessionForm";
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "KVMView";
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.RemoteSessionForm_FormClosing);
			this.Load += new System.EventHandler(this.RemoteSessionForm_Load);
			this.Shown += new System.EventHandler(this.RemoteSessionForm_Shown);
			this.statusStrip1.ResumeLayout(false);
			this.statusStrip1.PerformLayout();
			this.menuStrip1.ResumeLayout(false);
			this.menuStrip1.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion

		/// <summary>
		/// Default constructor, initializes and loads values into controls for viewing
		/// </summary>
		public RemoteSessionForm()
		{
			// Designer setup must come first because the next line hands backgroundWorker1 to the
			// session object.
			InitializeComponent();
			_wsmanConfig = new WsmanConfig();
			_wsmanConfig.Worker = backgroundWorker1;
			// Every flag starts cleared; no license key is looked up until the first proxied
			// connection.
			_connected = false;
			_clearMessages = false;
			_restoreRFB = false;
			_cacheHost = false;
			_licenseKey = null;
		}

		/// <summary>
		/// Initialize the KVM library
		/// </summary>
		private void InitializeKVMLib()
		{
			// Runs from Load after the viewer control exists; an exception thrown here is caught
			// there and shown in the log.
			WsmanConfig.LogDebug("Entering", "KVMVUE-IKL1");
			// A non-zero return from KVMInit aborts initialisation before Settings and Proxy are
			// created, so nothing later sees a half-initialised library.
			int ret = KVMLibSDK.KVMInit(string.Empty, String.Empty, string.Empty);
			if (ret != 0)
			{
				throw new ApplicationException(Properties.Resources.KVM_LIB_INIT_ERRROR);
			}
			// Settings supplies the host and port that StartViewer, StopViewer and
			// SetConnectionState read, so it must be assigned before any connection attempt.
			KVMLibSDK.Settings = new KVMLibSettings();
			KVMLibSDK.Proxy = new KVMLibProxy();
		}

		/// <summary>
		/// Creates the VNCViewControl through code to take advantage of event handlers
		/// </summary>
		private void InitializeVNCControl()
		{
			// Builds the viewer in code so that the four viewer callbacks can be wired to this
			// form before it is added to panelRemote.
			WsmanConfig.LogDebug("Entering", "KVMVUE-IVC1");
			_viewerPanel = new VNCViewerControl();
			_viewerPanel.BorderStyle = BorderStyle.None;
			// These callbacks may fire on a viewer thread, so each handler below checks
			// InvokeRequired and re-posts itself to the UI thread.
			_viewerPanel.ViewerEvents.OnServerInitCallback += new VNCViewerServerInitCallbackHandler(ServerInitHandler);
			_viewerPanel.ViewerEvents.OnStatusCallback += new VNCViewerStatusCallbackHandler(ViewerEvents_OnStatusCallback);
			_viewerPanel.ViewerEvents.OnCredentialsCallback += new VNCViewerCredentialsCallbackHandler(CredentialsHandler);
            _viewerPanel.ViewerEvents.OnDesktopResizeCallback +=new VNCViewerDesktopResizeCallbackHandler(ViewerEvents_OnDesktopResizeCallback);
			// Fill docking with Anchor None is the scaled layout; scaleToolStripMenuItem_Click
			// switches Dock to None and sets explicit bounds when scaling is off.
			_viewerPanel.Dock = DockStyle.Fill;
			_viewerPanel.Anchor = AnchorStyles.None;
			panelRemote.Controls.Add(_viewerPanel);
		}

		/// <summary>
		/// Event handler called once the server connection is initialized, shows the remote screen
		/// </summary>
		/// <param name="sender">Viewer events source</param>
		/// <param name="desktopSize">Size of the remote desktop</param>
		/// <param name="desktopName">Name of the remote desktop</param>
		/// <param name="serverNativePixelFormat">Pixel format of the server</param>
		private void ServerInitHandler(IVNCViewerEvents sender, Size desktopSize, string desktopName, VNCPixelFormat serverNativePixelFormat)
		{
			// BeginInvoke queues the same handler with the same arguments on the UI thread and
			// returns at once, so the viewer thread is not blocked; reading Handle in Load makes
			// sure the window handle exists by then.
			if (this.InvokeRequired)
			{
				ServerInitHandler_D callback = new ServerInitHandler_D(ServerInitHandler);
				this.BeginInvoke(callback, new object[]{ sender, desktopSize, desktopName, serverNativePixelFormat });
				return;
			}
			
			// From here on the code runs on the UI thread and switches the form into its connected
			// state.
			WsmanConfig.LogDebug("Entering", "KVMVUE-OSC1") ;
            // Sends a Shift press before anything else; this waits two seconds on the UI thread
            // first.
            ActivateScreen();
			// show duration timer and cache starting time
			timer1.Tag = DateTime.UtcNow;
			timer1.Enabled = true;
			stopToolStripMenuItem.Enabled = true;
			startToolStripMenuItem.Enabled = false;
			this.Text = String.Format(Properties.Resources.STATUS_CONNECTED, KVMLibSDK.Settings.GetHost());
			// Shows the remote resolution, for example a 1024 by 768 desktop gives "1024x768" in
			// the first status label.
			statusStrip1.Items[0].Text = desktopSize.Width.ToString() + "x" + desktopSize.Height.ToString();
			ShowMessage(Properties.Resources.STATUS_SUCCEEDED);
            // SetConnectionState also replays the saved scale, full-screen and colour-quality
            // choices against the fresh connection.
            SetConnectionState(true);
			// Swaps the message log for the remote screen; Stop swaps them back.
			panelRemote.Visible = true;
			richTextBox1.Visible = false;

			 // New host names are added at the front of the saved list only once, and only when
			 // the host was entered at start-up rather than preconfigured.
			 if (_cacheHost && ! ViewerSettings.Default.Hosts.Contains(Properties.Settings.Default.Host) )
			{
				ViewerSettings.Default.Hosts.Insert(0, Properties.Settings.Default.Host);
				ViewerSettings.Default.Save();
			}
		}

		/// <summary>
		/// Waits two seconds, then sends a Shift key down and up to the remote machine.
		/// </summary>
		private void ActivateScreen()
		{
			WsmanConfig.LogDebug("Entering", "KVMVUE-ASC1") ;
            // The pause runs on the UI thread, so the window does not respond for those two
            // seconds.
            Thread.Sleep(2000);
            // need to send a shift in order to activate the remote system
            _viewerPanel.Viewer.SendKeyEvent(VNCKeyEventType.Down, VNCViewerSDK.SpecialKeyToXKeySymbol((uint)System.Windows.Forms.Keys.ShiftKey));
			_viewerPanel.Viewer.SendKeyEvent(VNCKeyEventType.Up, VNCViewerSDK.SpecialKeyToXKeySymbol((uint)System.Windows.Forms.Keys.ShiftKey));
		}
	
		/// <summary>
		/// Event handler requesting authentication information from the client side, 
		/// supplies RFB password if able
		/// </summary>
		/// <param name="sender">Viewer events source</param>
		/// <param name="usernameRequired">Authentication property</param>
		/// <param name="username">Username out parameter from event</param>
		/// <param name="passwordRequired">Authentication property</param>
		/// <param name="password">Password out parameter from event</param>
		private void CredentialsHandler(IVNCViewerEvents sender, bool usernameRequired, out string username, bool passwordRequired, out string password)
		{
			// Both out parameters must be assigned; the username is always sent empty.
			username = string.Empty;
			password = string.Empty;

			// The stored RFB password is only supplied when the server asks for one; otherwise an
			// empty password is returned.
			if (passwordRequired)
			{
				password = Properties.Settings.Default.RFBPassword;
			}
		}

		/// <summary>
		///  Event to resize desktop to the specified deskop size
		/// </summary>
		/// <param name="sender">Viewer events source</param>
		/// <param name="size">desktop size</param>
		private void ViewerEvents_OnDesktopResizeCallback(IVNCViewerEvents sender, Size size)
		{
			// Marshals to the UI thread the same way as ServerInitHandler before touching the
			// control.
			if (this.InvokeRequired)
			{
				onDesktopResizeCallback_D callback = new onDesktopResizeCallback_D(ViewerEvents_OnDesktopResizeCallback);
				this.BeginInvoke(callback, new object[] { sender, size });
				return;
			}

			// Resizes the viewer control to the new remote desktop size reported by the server.
			_viewerPanel.Size = size;
		}

		/// <summary>
		/// Event for status changes from the VNC viewer, drills back to state machine for updates
		/// </summary>
		/// <param name="sender">Viewer events source</param>
		/// <param name="status">New viewer status</param>
		/// <param name="closeReason">Reason the connection was closed</param>
		private void ViewerEvents_OnStatusCallback(IVNCViewerEvents sender, VNCViewerStatus status, string closeReason)
		{
			// Any status reported here ends the session: the handler always finishes by calling
			// Stop.
			if (this.InvokeRequired)
			{
				ViewerEvents_OnStatusCallback_D OnStatusCallbackHandler = new ViewerEvents_OnStatusCallback_D(ViewerEvents_OnStatusCallback);
				this.BeginInvoke(OnStatusCallbackHandler, new object[] { sender, status, closeReason });
				return;
			}

			WsmanConfig.LogDebug("Entering", "KVMVUE-OSC1");
			// return form to static state in case there is no error
			this.Text = Application.ProductName;
			stopToolStripMenuItem.Enabled = false;
			startToolStripMenuItem.Enabled = true;

			WsmanConfig.LogDebug(String.Format("Connected = {0}; VNC Viewer Status = {1}", _connected, status), "KVMVUE-OSC2");
			// A disconnect or close while _connected is still false means the server never
			// completed initialisation, so the user gets a warning box naming the host instead of
			// a plain log line.
			if (!_connected 
				&& (status == VNCViewerStatus.Disconnected || status == VNCViewerStatus.ConnectionClosed) )
			{
				string message = String.Format(Properties.Resources.STATUS_UNABLE_TO_CONNECT, Properties.Settings.Default.Host);
				ShowMessage(message);
				MessageBox.Show(message, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
				WsmanConfig.LogDebug("Connection closing due to: " + closeReason, "KVMVUE-OSC3");
			}
			else
			{
				// For any other status, including a disconnect after a working session, only the
				// mapped text is logged.
				ShowMessage(GetViewStatusText(status));
			}

			// Stop resets menus, timer and status strip, disconnects the viewer and may launch the
			// RandomRFBClear worker.
			Stop();
		}

		/// <summary>
		///  Retrieve status message from VNC Viewer updates for status bar
		/// </summary>
		/// <param name="status">enumeration from VNC viewer describing status</param>
		private string GetViewStatusText(VNCViewerStatus status)
		{
			// Statuses without a case, such as Connected, map to an empty string, which
			// ShowMessage logs as a blank line.
			string result = string.Empty;

			switch (status)
			{
				case VNCViewerStatus.AuthenticationFailure:
					result = Properties.Resources.STATUS_AUTHENTICATION_FAILD;
					break;
				case VNCViewerStatus.ConnectionClosed:
					result = Properties.Resources.STATUS_CLOSED;
					break;
				case VNCViewerStatus.ConnectionRefused:
					result = Properties.Resources.STATUS_REFUSED;
					break;
				case VNCViewerStatus.ConnectionTimedOut:
					result = Properties.Resources.STATUS_TIMEOUT;
					break;
				case VNCViewerStatus.Disconnected:
					result = Properties.Resources.STATUS_DISCONNECTED;
					break;
				case VNCViewerStatus.DNSFailure:
					result = Properties.Resources.STATUS_DNS_FAILURE;
					break;
				case VNCViewerStatus.Exited:
					result = Properties.Resources.STATUS_EXITED;
					break;
				case VNCViewerStatus.HostUnreachable:
					result = Properties.Resources.STATUS_HOST_UNREACHABLE;
					break;
				case VNCViewerStatus.NetworkUnreachable:
					result = Properties.Resources.STATUS_NO_NETWORK;
					break;
				case VNCViewerStatus.ServerSignatureFailure:
					result = Properties.Resources.STATUS_SIGNATURE_FAILURE;
					break;
				case VNCViewerStatus.ServerUnsupported:
					result = Properties.Resources.STATUS_UNSUPPORTED;
					break;
				case VNCViewerStatus.Stopped:
					result = Properties.Resources.STATUS_STOPPED;
					break;
				default:
					break;
			}

			return result;
		}

		/// <summary>
		/// Updates the users on a text window in the Viewer
		/// </summary>
		/// <param name="message">Message to be displayed</param>
		private void ShowMessage(string message)
		{
			// Skips output once the log box has been disposed; otherwise it makes the log visible,
			// appends the message and a newline, and scrolls to the end.
			if (!richTextBox1.IsDisposed)
			{
				// Making the log visible here does not hide panelRemote; ServerInitHandler hides
				// the log again after connecting.
				richTextBox1.Visible = true;
				richTextBox1.AppendText(message);
                richTextBox1.AppendText(Environment.NewLine);
                richTextBox1.ScrollToCaret();
			}
		}

		/// <summary>
		/// Handler for starting the VNC viewer control in the application window
		/// </summary>
		/// <returns>0 if successful, non-zero if not</returns>
		private int StartViewer()
		{
			// Stays 0 on the direct path, so only a failed KVMStart produces a non-zero result.
			int ret = 0;
		
			WsmanConfig.LogDebug("Entering", "KVMVUE-SVR1") ;
			// The certificate file is given to the KVM library before either connection path is
			// taken.
			KVMLibSDK.KVMSetCertificates(KVMSettings.CertificateFile, string.Empty, string.Empty);
			// Check to see if proxy layer is required
			if (KVMLibSDK.Settings.GetPort() == 5900)
			{
				// Port 5900 connects the viewer straight to the host; any other port goes through
				// the local proxy that KVMStart opens.
				_viewerPanel.Connect(KVMLibSDK.Settings.GetHost());
			}
			else
			{
				ushort localPort = 0;
				ret = KVMLibSDK.KVMStart(ref localPort);
				if (ret != 0)
				{
					ShowMessage(Properties.Resources.STATUS_START_FAILED);
				}
				else
				{
					string host = IPAddress.Loopback.ToString() + ":" + localPort;
					ShowMessage(String.Format(Properties.Resources.STATUS_PROXY_CONNECT, host));
					// The license key is only looked up and applied on the proxy path; the direct
					// path never sets one.
					_viewerPanel.Connect(host);

					if (_licenseKey == null)
					{
						_licenseKey = LicenseManager.GetLicenseKey();
					}
					if (_licenseKey != null)
					{ // We are enterprise
						_viewerPanel.Viewer.SetLicense(_licenseKey);
					}
					else
					{ // We are community, continue but warn
						// A missing license does not stop the connection; the user only sees a
						// warning in the log.
						ShowMessage(String.Format(Properties.Resources.STATUS_NO_LICENSE));
					}
				}
			}
			WsmanConfig.LogDebug("Exiting", "KVMVUE-SVR2") ;
			return ret;
		}

		/// <summary>
		/// Stops the current session on the VNC viewer control
		/// </summary>
		private int StopViewer()
		{
			// Returns 0 for direct connections, otherwise the result of KVMStop.
			int ret = 0;

			WsmanConfig.LogDebug("Entering", "KVMVUE-SPV1") ;
			// The viewer is disconnected before the proxy is stopped, mirroring the order used in
			// StartViewer.
			_viewerPanel.Disconnect();

			// Uses the same port test as StartViewer so the proxy is only stopped when it was
			// started.
			if (KVMLibSDK.Settings.GetPort() != 5900)
			{
				ret = KVMLibSDK.KVMStop();
			}

			WsmanConfig.LogDebug("Exiting", "KVMVUE-SPV2") ;
			return ret;
		}

		 /// <summary>
		///  Sets the status of the buttons for the Toolbar Buttons when we are connected to a remote system
		/// </summary>
		/// <param name="enabled">state for toggling the buttons, true for 'on', false for 'off'</param>
		private void SetConnectionState(bool enabled)
		{
	        WsmanConfig.LogDebug("Entering", "KVMVUE-SCS1") ;
			// The enabled flag also becomes the form's connected state, which the status callback
			// and FormClosing rely on.
			_connected = enabled;
			maxToolStripMenuItem.Enabled = enabled;
			mediumToolStripMenuItem.Enabled = enabled;
			lowToolStripMenuItem.Enabled = enabled;
			refreshToolStripMenuItem.Enabled = enabled;
			// The power menu is always made visible here, but its actions are only enabled when
			// connected and WS-Management is available.
			powerControlToolStripMenuItem.Visible = true;
			powerOnToolStripMenuItem.Enabled = enabled && WsmanConfig.CanWsman;
			rebootWithIDERToolStripMenuItem.Enabled = enabled  && WsmanConfig.CanWsman;
			rebootToOSToolStripMenuItem.Enabled = enabled && WsmanConfig.CanWsman;
			rebootToBIOSToolStripMenuItem.Enabled = enabled && WsmanConfig.CanWsman;
			rebootToDiagnosticsToolStripMenuItem.Enabled = enabled && WsmanConfig.CanWsman;
			ctrlAltDelToolStripMenuItem.Enabled = enabled;

			// With no host configured, Start stays disabled whatever the connection state.
			if (KVMLibSDK.Settings.GetHost().Length == 0)
			{
				startToolStripMenuItem.Enabled = false;
			}

			// Calling the handlers with null EventArgs re-applies the current checked state
			// instead of toggling it, so saved preferences take effect on the new connection.
			if (enabled)
			{
				// retain checked menus
				scaleToolStripMenuItem_Click(scaleToolStripMenuItem, null);
				fullScreenToolStripMenuItem_Click(fullScreenToolStripMenuItem, null);
				// Only the first checked quality is re-applied; with none checked the viewer keeps
				// its default pixel format.
				if (maxToolStripMenuItem.Checked)
				{
					maxToolStripMenuItem_Click(maxToolStripMenuItem, null);
				}
				else if (mediumToolStripMenuItem.Checked)
				{
					mediumToolStripMenuItem_Click(mediumToolStripMenuItem, null);
				}
				else if (lowToolStripMenuItem.Checked)
				{
					lowToolStripMenuItem_Click(lowToolStripMenuItem, null);
				}
			}
		}

		/// <summary>
		/// Collects viewer diagnostics: scaling reads like "1920x1080 scaled to 1280x720",
		/// lastUseEncoding is the name of the VNCEncoding value last used, and requestedEncoding is
		/// the viewer's PreferredEncoding parameter.
		/// </summary>
		private void GetConnectionDataParameters(out string scaling, out string lastUseEncoding, out string requestedEncoding)
		{
			scaling = String.Format("{0}x{1} scaled to {2}x{3}",
				_viewerPanel.GetProperty(VNCViewerProperty.ServerDesktopWidth),
				_viewerPanel.GetProperty(VNCViewerProperty.ServerDesktopHeight),
				_viewerPanel.ServerDesktopDisplaySize.Width,
				_viewerPanel.ServerDesktopDisplaySize.Height);
			lastUseEncoding = ((VNCEncoding)_viewerPanel.GetProperty(VNCViewerProperty.LastUsedEncoding)).ToString();
			requestedEncoding = _viewerPanel.GetParameter("PreferredEncoding");
		}

       /// <summary>
        /// Init Link Preference settings
        /// </summary>
        private void InitLinkPreferenceMenuItems()
		{
			// Runs each time the Tools menu is clicked so the link items reflect the current
			// setting.
			WsmanConfig.LogDebug("Entering", "KVMVUE-ILP1");
			// Clears both checks and enables them only when a wireless link is available; the
			// stored preference is applied afterwards.
			EnableLinkPreferenceMenuItems();
			try
			{
                if (Properties.Settings.Default.WirelessLinkAvailable == true)
                {
                    // The stored preference is converted through KVMSettings; any failure here is
                    // only logged, leaving both items unchecked.
                    LinkPreference value = KVMSettings.GetLinkPreference(Properties.Settings.Default.LinkPreference);
                    SetLinkPreferenceMenuItem(value);
				}
			}
			catch (Exception exception)
			{
				Log.write(LogLevel.ERROR, exception, "KVMVUE-ILP");
			}
		}

        /// <summary>
        /// Clear LinkPreference menu items and enable them when a wireless link is available
        /// </summary>
        private void EnableLinkPreferenceMenuItems()
        {
            // Both checks are cleared first so a stale choice never stays ticked.
            oSOwnsTheWirlessLinkToolStripMenuItem.Checked = false;
            mEOwnsTheWirelessLinkToolStripMenuItem.Checked = false;
            oSOwnsTheWirlessLinkToolStripMenuItem.Enabled = Properties.Settings.Default.WirelessLinkAvailable;
            mEOwnsTheWirelessLinkToolStripMenuItem.Enabled = Properties.Settings.Default.WirelessLinkAvailable;
        }

        /// <summary>
        /// Set or clear LinkPreference menu items
        /// </summary>
        private void SetLinkPreferenceMenuItem(LinkPreference linkPreference)
        {
            // Without a wireless link the items stay unchecked, whatever preference is passed.
            if (Properties.Settings.Default.WirelessLinkAvailable == true)
            {
				// Host maps to the OS item and ME to the other; any other value leaves both
				// unchecked.
				oSOwnsTheWirlessLinkToolStripMenuItem.Checked = (linkPreference == LinkPreference.Host);
				mEOwnsTheWirelessLinkToolStripMenuItem.Checked = (linkPreference == LinkPreference.ME);
            }
        }

		// ------------------------------------------------------- //
		// ---------------------- PUBLIC API --------------------- //
		// ------------------------------------------------------- //
		#region PublicAPI

		/// <summary>
		/// Initiates and starts the VNC Viewer, connects to IP and port set in Properties.Settings.Default.Host
		/// </summary>
		public void Start()
		{
		  	// Called from RunWorkerCompleted, from the options dialog and from nothing that checks
		  	// for an existing session, so it does no teardown of its own.
		  	WsmanConfig.LogDebug("Entering", "KVMVUE-STR1") ;
			// Connects only while the process exit code is still 0; otherwise Start just logs
			// entry and exit.
			if (Environment.ExitCode == 0)
			{
				this.Text = String.Format(Properties.Resources.STATUS_CONNECTING, KVMLibSDK.Settings.GetHost());
				// Before the first Stop the initial log text is kept; every later start begins
				// with an empty log.
				if (_clearMessages)
				{
					richTextBox1.Clear();
				}
				ShowMessage(this.Text);
				// StartViewer's return code is not used here; a failed proxy start shows up only
				// as a log message.
				StartViewer();
			}
		  	WsmanConfig.LogDebug("Exiting", "KVMVUE-STR2") ;
		}

		/// <summary>
		/// Stops the VNC Viewer and returns the form to its disconnected state
		/// </summary>
		public void Stop()
		{
			// Safe to call repeatedly: it is reached from the Stop menu, from every viewer status
			// callback and from FormClosing.
			WsmanConfig.LogDebug("Entering", "KVMVUE-STP1") ;

			// resume normal state
			SetConnectionState(false);
			panelRemote.Visible = false;
			richTextBox1.Visible = true;

			// turn off timer and clear statusbar
			timer1.Enabled = false;
			// Both status labels are emptied: index 1 holds the duration and index 0 the screen
			// size.
			statusStrip1.Items[1].Text = string.Empty;
			statusStrip1.Items[0].Text = string.Empty;
			StopViewer();

            // From now on each Start clears the log first.
            _clearMessages = true;
			// The IsBusy check avoids starting the worker while a previous run is still active,
			// since RunWorkerAsync throws in that case.
			if (_restoreRFB && !backgroundWorker1.IsBusy)
			{
                // When this RandomRFBClear run completes, RunWorkerCompleted calls Start again if
                // a host is configured.
                backgroundWorker1.RunWorkerAsync(_wsmanConfig.CreateUserState(WsmanConfig.WsmanState.RandomRFBClear));
			}
            // The flag is cleared whether or not the worker could be started.
            _restoreRFB = false;

			WsmanConfig.LogDebug("Exiting", "KVMVUE-STP2") ;
		}

		#endregion //PublicAPI

		// ------------------------------------------------------- //
		// ----------------------- HANDLERS ---------------------- //
		// ------------------------------------------------------- //
		#region Handlers

		/// <summary>
		/// Event fires when the form is loaded in order to initialize values used by form
		/// </summary>
		/// <param name="sender">State object for whatever initiated the event</param>
		/// <param name="e">Event arguments, not used</param>
		private void RemoteSessionForm_Load(object sender, EventArgs e)
		{
			// Load order: truncate the log file, configure WinRM, build the viewer, initialise the
			// KVM library, then load credentials and restore window and menu settings.
			WsmanConfig.LogDebug("Entering", "KVMVUE-RSL1");
			try
			{
                // Empties the log file so each run starts a fresh log.
                File.WriteAllText(WsmanConfig.LogFile, string.Empty);
				KVMSettings.ConfigWinRm();
				InitializeVNCControl();
				InitializeKVMLib();
				
			}
			catch (System.Exception ex)
			{
				// Any start-up failure is shown in the log, and setting _wsmanConfig to null makes
				// the Shown handler skip the background worker.
				ShowMessage(ex.Message);
				WsmanConfig.LogDebug(ex.StackTrace, "KVMVUE-RSL2");
				_wsmanConfig = null;
			}

			// Credentials are loaded even when initialisation above failed.
			KVMSettings.LoadCredentials();

			// Restore Settings
            ViewerSettings viewerSettings = ViewerSettings.Default;
            // A zero or negative saved width or height means nothing was saved yet, so the
            // designer size and centred position are kept.
            if (viewerSettings.WindowWidth > 0 && viewerSettings.WindowHeight > 0)
            {
                this.SetBounds(viewerSettings.XLocation, viewerSettings.YLocation,
                        viewerSettings.WindowWidth, viewerSettings.WindowHeight);
            }
            // The saved int is converted back to a FormWindowState; FormClosing only ever stores
            // Normal or Maximized.
            this.WindowState = (FormWindowState)Enum.ToObject(typeof(FormWindowState), viewerSettings.WindowState);

            // Stored quality codes: 0 is Maximum, 1 Medium, 2 Low; any other value leaves all
            // three unchecked.
            switch (viewerSettings.ColorQuality)
            {
                case 0:
                    maxToolStripMenuItem.Checked = true;
                    break;
                case 1:
                    mediumToolStripMenuItem.Checked = true;
                    break;
                case 2:
                    lowToolStripMenuItem.Checked = true;
                    break;
            }
            // adjusts menus settings
            fullScreenToolStripMenuItem.Checked = viewerSettings.FullScreen;
            scaleToolStripMenuItem.Checked = viewerSettings.Scale;

			// The power menu is hidden when WS-Management is unavailable; SetConnectionState makes
			// it visible again after a connection.
			powerControlToolStripMenuItem.Visible = WsmanConfig.CanWsman;
 
 			// Reading Handle creates the window handle now, which the BeginInvoke calls in the
 			// viewer callbacks need.
 			IntPtr forcehandle = this.Handle;
			// Remembered so ServerInitHandler can save a host that the user enters in the dialog
			// below.
			_cacheHost = (Properties.Settings.Default.Host.Equals(string.Empty));
			if (Properties.Settings.Default.Host.Equals(string.Empty))
			{
				// With no host configured, the connect dialog is shown with its options hidden.
				ConnectForm dlg = new ConnectForm();
				dlg.HideOptions();
				if (dlg.ShowDialog() == DialogResult.Cancel)
				{
					// Cancelling the dialog closes the form during Load.
					Close();
				}
				else
				{
					// A newly entered host resets the WS-Management session before the Shown
					// handler starts the worker.
					if (_wsmanConfig != null)
					{
						_wsmanConfig.ResetSession();
					}
				}
			}
			
			WsmanConfig.LogDebug("Exiting", "KVMVUE-RSL3");
		}

		private void RemoteSessionForm_Shown(object sender, EventArgs e)
		{
			// Starts the background setup only if Load completed without an exception; completion
			// then calls Start.
			if (_wsmanConfig != null)
			{
               backgroundWorker1.RunWorkerAsync(_wsmanConfig.CreateUserState(WsmanConfig.WsmanState.Enabled));
			}
		}

		/// <summary>
		/// Event fires when the form is closing (ie. pressing the 'X') Stop the VNC component
		/// </summary>
		/// <param name="sender">State object for whatever initiated the event</param>
		/// <param name="e">Event arguments, not used</param>
		private void RemoteSessionForm_FormClosing(object sender, FormClosingEventArgs e)
		{
			// Prompts only while connected; a disconnected form closes straight away after saving
			// settings.
			WsmanConfig.LogDebug("Entering", "KVMVUE-RSC1") ;

            if (_connected)
			{
				// Answering No cancels the close and skips saving settings.
				if (MessageBox.Show(Properties.Resources.EXIT_PROMPT, Application.ProductName, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
				{
					e.Cancel = true;
					return;
				}
			    if (_restoreRFB)
			    {
                    backgroundWorker1_DoWork(this, new DoWorkEventArgs(null));
			   }
				// Cleared before Stop so Stop does not launch another background RandomRFBClear
				// run while the form closes.
				_restoreRFB = false;
				Stop();
				// An open IDE-R session is closed through the same handler as the menu item.
				if (endIDERSessionToolStripMenuItem.Enabled)
				{
					endIDERSessionToolStripMenuItem_Click(this, new EventArgs());
				}
			}

			// Save Settings
            ViewerSettings viewerSettings = ViewerSettings.Default;
			// Position and size are saved only in the Normal state, so closing while maximised
			// keeps the last restored bounds.
			if (this.WindowState == FormWindowState.Normal)
			{
                viewerSettings.XLocation = this.Location.X;
                viewerSettings.YLocation = this.Location.Y;
                viewerSettings.WindowWidth = this.Width;
                viewerSettings.WindowHeight = this.Height;
			}

            // Minimised is saved as Normal, so the window never reopens minimised.
            if (this.WindowState == FormWindowState.Maximized)
            {
                viewerSettings.WindowState = (int)FormWindowState.Maximized;
            }
            else
            {
                viewerSettings.WindowState = (int)FormWindowState.Normal;
            }

            viewerSettings.FullScreen = fullScreenToolStripMenuItem.Checked;

            viewerSettings.Scale = scaleToolStripMenuItem.Checked;

            // Uses the same 0, 1, 2 codes that Load reads; if none is checked the previously saved
            // value stays.
            if (maxToolStripMenuItem.Checked)
            {
                viewerSettings.ColorQuality = 0;
            }
            else if (mediumToolStripMenuItem.Checked)
            {
                viewerSettings.ColorQuality = 1;
            }
            else if (lowToolStripMenuItem.Checked)
            {
                viewerSettings.ColorQuality = 2;
            }

            // Persists all viewer settings in one save.
            viewerSettings.Save();

			WsmanConfig.LogDebug("Exiting", "KVMVUE-RSC2") ;
		}

		/// <summary>
		/// Event fires when BackgroundWorker completes, stores the session and reconnects
		/// </summary>
		/// <param name="sender">State object for whatever initiated the event</param>
		/// <param name="e">Event arguments with the session as Result</param>
		private void backgroundWorker1_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			// Runs on the UI thread after every worker run, whatever state the run was started
			// with.
			WsmanConfig.LogDebug("Entering", "KVMVUE-RWK1");
			// Result is only set when redirection was enabled in DoWork; otherwise the current
			// session object is kept.
			if (e.Error != null)
			{
				ShowMessage(e.Error.Message);
				WsmanConfig.LogDebug(e.Error.StackTrace, "KVMVUE-RWK3");
			}
			else if (e.Result != null)
			{
				((WsmanConfig)e.Result).CopyTo(_wsmanConfig);
			}

			// Reconnect
			if (Properties.Settings.Default.Host.Length > 0)
			{
				Start();
			}
			WsmanConfig.LogDebug("Exiting", "KVMVUE-RWK2");
		}

		/// <summary>
		/// Event fires when BackgroundWorker gets a status update, displays message in statusbar
		/// </summary>
		/// <param name="sender">State object for whatever initiated the event</param>
		/// <param name="e">Event arguments with message as UserState argument</param>
		private void backgroundWorker1_ProgressChanged(object sender, ProgressChangedEventArgs e)
		{
			// Progress value 1 means the message is the new window title; any other value is
			// appended to the log.
			if (e.ProgressPercentage == 1)
			{
				this.Text = e.UserState.ToString();
			}
			else
			{
				ShowMessage(e.UserState.ToString());
			}
		}

		/// <summary>
		/// This event fires when the backgroundWorker is called with a method to contact the platform
		/// </summary>
		/// <param name="sender">State object for whatever initiated the event, in this case a BackgroundWorker</param>
		/// <param name="e">Event arguments</param>
		private void backgroundWorker1_DoWork(object sender, DoWorkEventArgs e)
		{
			// The argument is the state object from CreateUserState; its State selects which steps
			// run below.
			WsmanConfig session = (WsmanConfig)e.Argument;
			// Runs on the worker thread, so form controls must only be updated through
			// ReportProgress.
			var settings = Properties.Settings.Default;
			WsmanConfig.LogDebug("Entering", "KVMVUE-BWD1") ;
			// With TLS on, an empty certificate file is filled from the machine certificate store
			// before any connection.
			if (session.State == WsmanConfig.WsmanState.Enabled && Properties.Settings.Default.UseTLS)
			{
				session.LogMessage(Properties.Resources.STATUS_USING_TLS, "KVMVUE-BWD2");
				FileInfo fileInfo = new FileInfo(KVMSettings.CertificateFile);
				// An existing non-empty file is left as it is.
				if (fileInfo.Length == 0)
				{
					session.LogMessage(Properties.Resources.STATUS_LOADING_CERTS, "KVMVUE-BWD3");
					CertForm certForm = new CertForm();
					certForm.CertFile = fileInfo.FullName;
					certForm.LoadStore(); // Import from machine cert store
					certForm.SaveCerts();
				}
			}

			if (session.State == WsmanConfig.WsmanState.Enabled)
			{ // Going to enable or update states
				// DNS resolution runs for every Enabled run, even in configuration mode with no
				// host.
				session.ResolveDNS();
				// An empty host means the tool is running in configuration mode; only a log line
				// is written.
				if (settings.Host.Equals(string.Empty))
				{
					session.LogMessage(Properties.Resources.CONFIG_MODE, "KVMVUE-BWD4");
				}
				else
				{
					string statusMsg = string.Format(Properties.Resources.STATUS_CONNECTING, settings.Host);
					// Reports the title only while the worker is running, since the handler can
					// also be invoked directly rather than through RunWorkerAsync.
					if (backgroundWorker1.IsBusy)
					{
						backgroundWorker1.ReportProgress(1, statusMsg);
					}
					session.LogMessage(statusMsg, "KVMVUE-BWD5");
				}
				if (settings.UseRFB)
				{
					session.LogMessage(Properties.Resources.STATUS_USING_RFB, "KVMVUE-BWD6");
				}
			}

			// Redirection is enabled only when configured and WS-Management is available; only
			// then does Result carry the session back to the UI thread.
			if (session.State == WsmanConfig.WsmanState.Enabled)
			{
				// enable KVM redirection when configured and WS-Management is available
				if (Properties.Settings.Default.EnableRedirection && WsmanConfig.CanWsman)
				{
					// Order matters: a session is created, KVM is enabled over it, and the session
					// is reset before being handed back.
					session.CreateSession();
					session.EnableKVM();
					session.ResetSession();
					e.Result = session;
				}
			}
			// The RandomRFBClear state only disables RFB and sets no Result.
			if (session.State == WsmanConfig.WsmanState.RandomRFBClear)
			{
				session.DisableRFB();
			}
			WsmanConfig.LogDebug("Exiting", "KVMVUE-BWD7") ;
		}

		/// <summary>
		/// Handler for 'Options...' menu button under 'File' 
		/// </summary>
		/// <param name="sender">State object for whatever initiated the event</param>
		/// <param name="e">Event arguments, not used</param>
		private void optionsToolStripMenuItem_Click(object sender, EventArgs e)
		{
			// Shows the connect dialog and reconnects on OK; other results leave the form as it
			// is.
			WsmanConfig.LogDebug("Entering", "KVMVUE-OTS1");
			Cursor.Current = Cursors.WaitCursor;
			ConnectForm cfDlg = null;

			// A ConnectForm passed as sender is reused, which lets the IDE-R handler show a dialog
			// it has already set up and then read its DialogResult.
			if (sender is ConnectForm)
			{
				cfDlg = (ConnectForm)sender;
			}
			else
			{
				cfDlg = new ConnectForm();
			}

			// On OK the Start item follows whether a host is now set, the WS-Management session is
			// reset, and Start connects.
			if (cfDlg.ShowDialog() == DialogResult.OK)
			{
				startToolStripMenuItem.Enabled = (Properties.Settings.Default.Host.Length > 0);
				_wsmanConfig.ResetSession();
				Start();
			}

		  	WsmanConfig.LogDebug("Exiting", "KVMVUE-OTS1");
		}

		/// <summary>
		/// Handler for 'About...' menu button under 'Help' 
		/// </summary>
		/// <param name="sender">State object for whatever initiated the event</param>
		/// <param name="e">Event arguments, not used</param>
		private void aboutToolStripMenuItem_Click(object sender, EventArgs e)
		{
			AboutForm aboutDlg = new AboutForm();
			aboutDlg.ShowDialog();
		}

		/// <summary>
		/// Handler for Connect Button, where we bring up connection screen if no host or stop current connection and start up again
		/// </summary>
		/// <param name="sender">State object for whatever initiated the event</param>
		/// <param name="e">Event arguments, not used</param>
		private void startToolStripMenuItem_Click(object sender, EventArgs e)
		{
			// Whitespace-only host names count as empty and trigger the connect dialog.
			if (Properties.Settings.Default.Host.Trim().Equals(string.Empty))
			{
				ConnectForm dlg = new ConnectForm();
				dlg.HideOptions();
				if (dlg.ShowDialog() == DialogResult.Cancel)
				{ // no host has been entered
					return;
				}
			}
			// The worker state is chosen from _restoreRFB; either way RunWorkerCompleted calls
			// Start when the run finishes.
			if (_restoreRFB)
			{
                backgroundWorker1.RunWorkerAsync(_wsmanConfig.CreateUserState(WsmanConfig.WsmanState.RandomRFBClear));
			}
			else
			{
                backgroundWorker1.RunWorkerAsync(_wsmanConfig.CreateUserState(WsmanConfig.WsmanState.Enabled));
			}
		}

		/// <summary>
		/// Handler for Disconnect Button, where we stop the VNC Viewer
		/// </summary>
		/// <param name="sender">State object for whatever initiated the event</param>
		/// <param name="e">Event arguments, not used</param>
		private void stopToolStripMenuItem_Click(object sender, EventArgs e)
		{
			Stop();
		}

		/// <summary>
		/// Each quality item unchecks the other two, so at most one stays checked; Maximum sets a
		/// 16-bit RGB565 pixel format.
		/// </summary>
		private void maxToolStripMenuItem_Click(object sender, EventArgs e)
		{
			lowToolStripMenuItem.Checked = false;
			mediumToolStripMenuItem.Checked = false;
			_viewerPanel.SetPixelFormat(System.Drawing.Imaging.PixelFormat.Format16bppRgb565);
		}

		private void mediumToolStripMenuItem_Click(object sender, EventArgs e)
		{
			// Medium sets a 16-bit RGB555 pixel format.
			lowToolStripMenuItem.Checked = false;
			maxToolStripMenuItem.Checked = false;
			_viewerPanel.SetPixelFormat(System.Drawing.Imaging.PixelFormat.Format16bppRgb555);
		}

		private void lowToolStripMenuItem_Click(object sender, EventArgs e)
		{
			// Low sets an 8-bit indexed pixel format.
			mediumToolStripMenuItem.Checked = false;
			maxToolStripMenuItem.Checked = false;
			_viewerPanel.SetPixelFormat(System.Drawing.Imaging.PixelFormat.Format8bppIndexed);
		}
		
		/// <summary>
		/// Presses Ctrl, Alt (Keys.Menu) and Delete in that order, then releases them in the same
		/// order, with each Windows key code converted to an X key symbol.
		/// </summary>
		private void ctrlAltDelToolStripMenuItem_Click(object sender, EventArgs e)
		{
			_viewerPanel.Viewer.SendKeyEvent(VNCKeyEventType.Down, VNCViewerSDK.SpecialKeyToXKeySymbol((uint)Keys.ControlKey));
			_viewerPanel.Viewer.SendKeyEvent(VNCKeyEventType.Down, VNCViewerSDK.SpecialKeyToXKeySymbol((uint)Keys.Menu));
			_viewerPanel.Viewer.SendKeyEvent(VNCKeyEventType.Down, VNCViewerSDK.SpecialKeyToXKeySymbol((uint)Keys.Delete));
			_viewerPanel.Viewer.SendKeyEvent(VNCKeyEventType.Up, VNCViewerSDK.SpecialKeyToXKeySymbol((uint)Keys.ControlKey));
			_viewerPanel.Viewer.SendKeyEvent(VNCKeyEventType.Up, VNCViewerSDK.SpecialKeyToXKeySymbol((uint)Keys.Menu));
			_viewerPanel.Viewer.SendKeyEvent(VNCKeyEventType.Up, VNCViewerSDK.SpecialKeyToXKeySymbol((uint)Keys.Delete));
		}

		/// <summary>
		/// handler for the scaling menu item
		/// </summary>
		private void scaleToolStripMenuItem_Click(object sender, EventArgs e)
		{
			// A null EventArgs comes from SetConnectionState and re-applies the current setting; a
			// real click flips it first.
			if (e != null)
            {
                scaleToolStripMenuItem.Checked = !scaleToolStripMenuItem.Checked;
            }
			// Scaled mode fills the panel with no scrollbars and shows the status strip unless the
			// window is maximised.
			if (scaleToolStripMenuItem.Checked)
			{
				_viewerPanel.Dock = DockStyle.Fill;
				panelRemote.AutoScroll = false;
				if (this.WindowState != FormWindowState.Maximized)
				{
					statusStrip1.Visible = true;
				}
			}
			else
			{
				statusStrip1.Visible = false;
				panelRemote.AutoScroll = true;
				// Setting Dock to Fill and then None resets the docking before explicit bounds are
				// applied.
				_viewerPanel.Dock = DockStyle.Fill;
				_viewerPanel.Dock = DockStyle.None;
                // Unscaled, the control is sized to the remote desktop; for example a 1920 by 1080
                // desktop in a 651-wide panel gives scrollbars from AutoScroll.
                _viewerPanel.SetBounds(0, 0, _viewerPanel.GetProperty(VNCViewerProperty.ServerDesktopWidth) , _viewerPanel.GetProperty(VNCViewerProperty.ServerDesktopHeight));
			}
			// Repaints the panel after the layout change.
			panelRemote.Refresh();
		}

		/// <summary>
		/// handler for the full screen viewer menu item
		/// </summary>
		private void fullScreenToolStripMenuItem_Click(object sender, EventArgs e)
		{
			// Same null-EventArgs replay rule as the scale handler.
			if (e != null)
            {
                fullScreenToolStripMenuItem.Checked = !fullScreenToolStripMenuItem.Checked;
            }
			// Full screen removes the border, maximises and hides the status strip.
			if (fullScreenToolStripMenuItem.Checked)
			{
				statusStrip1.Visible = false;
				this.FormBorderStyle = FormBorderStyle.None;
				this.WindowState = FormWindowState.Maximized;
				((ToolStripMenuItem)sender).Checked = true;
			}
			else
			{
				// Leaving full screen restores a sizable, normal window; the status strip returns
				// only when scaling is on (AutoScroll off).
				this.FormBorderStyle = FormBorderStyle.Sizable;
				this.WindowState = FormWindowState.Normal;
				if (! panelRemote.AutoScroll)
				{
					statusStrip1.Visible = true;
				}
			}
			panelRemote.Refresh();
		}

		/// <summary>
		/// Event to stop the viewer, exits the program
		/// </summary>
		/// <param name="sender">State object for whatever initiated the event</param>
		/// <param name="e">Event arguments, not used</param>
		private void exitToolStripMenuItem_Click_1(object sender, EventArgs e)
		{
			// Closing runs FormClosing, which prompts if connected and saves settings.
			this.Close();
		}

		/// <summary>
		/// Ask the viewer to refresh screen updates
		/// </summary>
		/// <param name="sender">State object for whatever initiated the event</param>
		/// <param name="e">Event arguments, not used</param>
		private void refreshToolStripMenuItem_Click(object sender, EventArgs e)
		{
			// Asks the viewer to redraw the remote screen.
			_viewerPanel.RefreshScreen();
		}

		/// <summary>
		/// Launch the help content file
		/// </summary>
		/// <param name="sender">State object for whatever initiated the event</param>
		/// <param name="e">Event arguments, not used</param>
		private void contentsToolStripMenuItem_Click(object sender, EventArgs e)
		{
			// Opens the help file's table of contents.
			Help.ShowHelp(this, KVMSettings.HelpFile, HelpNavigator.TableOfContents);
		}

		/// <summary>
		/// Launch the help index file
		/// </summary>
		/// <param name="sender">State object for whatever initiated the event</param>
		/// <param name="e">Event arguments, not used</param>
		private void indexToolStripMenuItem_Click(object sender, EventArgs e)
		{
			// Opens the help file's index.
			Help.ShowHelp(this, KVMSettings.HelpFile, HelpNavigator.Index);
		}

		/// <summary>
		/// Launch the help search file
		/// </summary>
		/// <param name="sender">State object for whatever initiated the event</param>
		/// <param name="e">Event arguments, not used</param>
		private void searchToolStripMenuItem_Click(object sender, EventArgs e)
		{
			// Opens the help file's search page with "Menu bar" as the search term.
			Help.ShowHelp(this, KVMSettings.HelpFile, HelpNavigator.Find, "Menu bar");
		}

		/// <summary>
		/// timer event for updating connection duration in the statusbar
		/// </summary>
		/// <param name="sender">State object for whatever initiated the event</param>
		/// <param name="e">Event arguments, not used</param>
		private void timer1_Tick(object sender, EventArgs e)
		{
			// The start time comes from the Tag set in ServerInitHandler.
			DateTime start = (DateTime)timer1.Tag;
			TimeSpan duration = DateTime.UtcNow.Subtract(start);
			// The first eight characters of the TimeSpan text are hours, minutes and seconds; for
			// example 75.3 seconds gives "00:01:15.3000000", shown as "00:01:15".
			statusStrip1.Items[1].Text = duration.ToString().Substring(0, 8);
		}

        private void toolsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Refreshes the link items each time the Tools menu is clicked.
            InitLinkPreferenceMenuItems();
        }

        private void oSOwnsTheWirlessLinkToolStripMenuItem_Click(object sender, EventArgs e)
        {
			// Each action opens its own WS-Management session, sends one request and closes it
			// again.
			WsmanConfig.LogDebug("Entering", "KVMVUE-OWC1");
			_wsmanConfig.StartWSManSession();
			// Hands the wireless link to the host OS, with the configured maximum timeout.
			_wsmanConfig.SetLinkPreference(LinkPreference.Host, Properties.Settings.Default.LPTimeoutMax);
			_wsmanConfig.EndWSManSession();
		}

        private void mEOwnsTheWirelessLinkToolStripMenuItem_Click(object sender, EventArgs e)
        {
			WsmanConfig.LogDebug("Entering", "KVMVUE-MWC1");
			_wsmanConfig.StartWSManSession();
			// Hands the wireless link to the ME, with the configured maximum timeout.
			_wsmanConfig.SetLinkPreference(LinkPreference.ME, Properties.Settings.Default.LPTimeoutMax);
			_wsmanConfig.EndWSManSession();
        }

		/// <summary>
		/// Request for Power on action
		/// </summary>
		/// <param name="sender">State object for whatever initiated the event</param>
		/// <param name="e">Event arguments, not used</param>
        private void powerOnToolStripMenuItem_Click(object sender, EventArgs e)
        {
			// Opens a WS-Management session, sends the power-on request, then closes the session.
			WsmanConfig.LogDebug("Entering", "KVMVUE-POC1");
        	_wsmanConfig.StartWSManSession();
        	_wsmanConfig.PowerOn();
			_wsmanConfig.EndWSManSession();
        }

		/// <summary>
		/// Request to shut down the OS
		/// </summary>
		/// <param name="sender">State object for whatever initiated the event</param>
		/// <param name="e">Event arguments, not used</param>
        private void shutdownToolStripMenuItem_Click(object sender, EventArgs e)
        {
			// Same open, request, close pattern, here asking the remote OS to shut down.
			WsmanConfig.LogDebug("Entering", "KVMVUE-SDC1");
            _wsmanConfig.StartWSManSession();
            _wsmanConfig.ShutdownOS();
			_wsmanConfig.EndWSManSession();
        }

		/// <summary>
		/// Request to reboot to the OS menu item
		/// </summary>
		/// <param name="sender">State object for whatever initiated the event</param>
		/// <param name="e">Event arguments, not used</param>
		private void rebootToOSToolStripMenuItem_Click(object sender, EventArgs e)
        {
			// Same open, request, close pattern for a reboot into the OS.
			WsmanConfig.LogDebug("Entering", "KVMVUE-ROC1");
            _wsmanConfig.StartWSManSession();
            _wsmanConfig.RebootToOS();
			_wsmanConfig.EndWSManSession();
        }

		/// <summary>
		/// Request to reboot to diagnostics menu item
		/// </summary>
		/// <param name="sender">State object for whatever initiated the event</param>
		/// <param name="e">Event arguments, not used</param>
        private void rebootToDiagnosticsToolStripMenuItem_Click(object sender, EventArgs e)
        {
			// Same open, request, close pattern for a reboot into diagnostics.
			WsmanConfig.LogDebug("Entering", "KVMVUE-RDC1");
			_wsmanConfig.StartWSManSession();
            _wsmanConfig.RebootToDiagnostics();
			_wsmanConfig.EndWSManSession();
        }

		/// <summary>
		/// Request to reboot to BIOS menu item
		/// </summary>
		/// <param name="sender">State object for whatever initiated the event</param>
		/// <param name="e">Event arguments, not used</param>
		private void rebootToBIOSToolStripMenuItem_Click(object sender, EventArgs e)
        {
			// Same open, request, close pattern for a reboot into BIOS setup.
			WsmanConfig.LogDebug("Entering", "KVMVUE-RBC1");
			_wsmanConfig.StartWSManSession();
            _wsmanConfig.RebootToBIOS();
			_wsmanConfig.EndWSManSession();
        }

		/// <summary>
		/// Reboot with IDER enabled and image in place, calls the ConnectForm()
		/// </summary>
		/// <param name="sender">State object for whatever initiated the event</param>
		/// <param name="e">Event arguments, not used</param>
        private void rebootWithIDERToolStripMenuItem_Click(object sender, EventArgs e)
        {
			// Sequence: show the IDE-R dialog, initialise IMR, add a client, open the IDE-R
			// session with the chosen image, enable the device at once, then reboot over
			// WS-Management; any exception ends in a message box.
			WsmanConfig.LogDebug("Entering", "KVMVUE-RIC1");
            try
            {
               // IMR_Init fills this version structure through its ref parameter.
               IMRLibSDK.IMRVersion version = new IMRLibSDK.IMRVersion();

               // display dialog
               ConnectForm form = new ConnectForm();
               // The dialog is put in IDE-R mode and shown through the options handler; an OK
               // result reconnects there instead of continuing here.
               form.SetIderMode();
               optionsToolStripMenuItem_Click(form, new EventArgs());
               // Only a Retry result carries on with the IDE-R reboot.
               if (form.DialogResult != DialogResult.Retry)
               {
                  return;
               }

               // ide-r reboot new..
               IMRLibSDK.IMRResult ret = IMRLibSDK.IMR_Init(ref version, KVMSettings.IniFile);
               Guid guid = Guid.Empty;

               // Create the Client 
               IMRLibSDK.ClientType type = IMRLibSDK.ClientType.CLI_TCP;
               if (Properties.Settings.Default.UseTLS)
               {
               	type = IMRLibSDK.ClientType.CLI_TLS;
               }
               // The client id written here is kept in _clientId for every later IDE-R call and
               // for ending the session.
               ret = IMRLibSDK.IMR_AddClient(type, Properties.Settings.Default.Host, ref guid, out _clientId);
               ret = IMRLibSDK.IMR_SetCertificateInfo(KVMSettings.CertificateFile, string.Empty, string.Empty);

               // Set the Session Property
               IMRLibSDK.TCPSessionParamsEx param = new IMRLibSDK.TCPSessionParamsEx();
               // Session parameters: version 2, the stored user name and password, and no proxy.
               param.version = 2;
               param.user_name = Properties.Settings.Default.UserName;
               param.user_pswd = Properties.Settings.Default.Password;
               param.proxy_type = IMRLibSDK.ProxyType.PROXY_NO_PROXY;
               param.proxy_server = null;
               param.proxy_user = null;
               param.proxy_pswd = null;
               param.proxy_port = 0;

               // Perform IDER Re-Direction
               IMRLibSDK.IDERTout tout = new IMRLibSDK.IDERTout();
               // Receive timeout is 10 000 ms, heartbeat 5 000 ms, transmit 0.
               tout.rx_timeout = 10 * 1000;
               tout.tx_timeout = 0;
               tout.hb_timeout = 5 * 1000;
            
               // Mode "0" sends the image as the floppy; a name ending in ".iso" (case-sensitive)
               // switches to "1" and sends it as the CD image, with the IniFile path filling the
               // other slot, e.g. "boot.iso" gives floppy IniFile and CD "boot.iso".
               string cdmode = "0";
               string imageFile = KVMSettings.IniFile;
               string floppyFile = KVMSettings.IniFile;
               if (Properties.Settings.Default.IDERImage.EndsWith(".iso"))
               {
               	cdmode = "1";
               	imageFile = Properties.Settings.Default.IDERImage;
               }
               else
               {
               	floppyFile = Properties.Settings.Default.IDERImage;
               }
               // A non-zero result from opening the session throws, and the catch below turns it
               // into a message box with the end-session item still disabled.
               ret = IMRLibSDK.IMR_IDEROpenTCPSessionEx(_clientId, ref param, ref tout, floppyFile, imageFile);
               if (ret != 0)
               {
                   IMRLibSDK.IMR_Close();
                   throw new ApplicationException(Properties.Resources.IDER_ERROR);
               }

               // Once the session is open it can be ended from the menu even if a later step
               // fails.
               endIDERSessionToolStripMenuItem.Enabled = true;

               // Get Device State 
               IMRLibSDK.IDERDeviceState state = new IMRLibSDK.IDERDeviceState();
               ret = IMRLibSDK.IMR_IDERGetDeviceState(_clientId, ref state); 

               // Set Device State by enabling 
               IMRLibSDK.IDERDeviceCmd cmd = new IMRLibSDK.IDERDeviceCmd();
               // Asks for the primary device to be enabled immediately.
               cmd.pri_op = IMRLibSDK.SetOperation.IDER_ENABLE;
               cmd.pri_timing = IMRLibSDK.SetOption.IDER_SET_IMMEDIATELY;
               IMRLibSDK.IDERDeviceResult result = new IMRLibSDK.IDERDeviceResult();
               ret = IMRLibSDK.IMR_IDERSetDeviceState(_clientId, ref cmd, ref result); 

               // Get Session Information
               IMRLibSDK.IDERStatistics stat = new IMRLibSDK.IDERStatistics();
               ret = IMRLibSDK.IMR_IDERGetSessionStatistics(_clientId, ref stat); 
               
               // The reboot is sent last, in the mode chosen above, so the machine boots from the
               // redirected image.
               _wsmanConfig.StartWSManSession();
               _wsmanConfig.RebootWithIDER(cdmode);
               _wsmanConfig.EndWSManSession();
            }
            catch (Exception ex)
            {
               // Every failure in the sequence is reported here as a plain message box.
               MessageBox.Show(ex.Message, Application.ProductName, MessageBoxButtons.OK);
            }
			WsmanConfig.LogDebug("Exiting", "KVMVUE-RIC2");
        }

		/// <summary>
		/// End the IDE-R Session menu item, calls the IDE-R handler to shut things down
		/// </summary>
		/// <param name="sender">State object for whatever initiated the event</param>
		/// <param name="e">Event arguments, not used</param>
        private void endIDERSessionToolStripMenuItem_Click(object sender, EventArgs e)
        {
			// Also called from FormClosing when an IDE-R session is still open.
			WsmanConfig.LogDebug("Entering", "KVMVUE-EIC1");

            // End the IDER session
            IMRLibSDK.IMR_IDERCloseSession(_clientId);
            IMRLibSDK.IMR_Close();

            // Swaps the menu state back so a new IDE-R reboot can be started.
            rebootWithIDERToolStripMenuItem.Enabled = true;
            endIDERSessionToolStripMenuItem.Enabled = false;
        }
		#endregion // Handlers
	}
}
