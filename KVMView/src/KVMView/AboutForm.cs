/*
 * Help > About: the program's name and version, and the version of the viewer SDK it runs on.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace KVMView
{
	/// <summary>
	/// About dialog of the viewer.
	/// </summary>
	public class AboutForm : Form
	{
		private Label productLabel;
		private Label versionLabel;
		private Button okButton;

		public AboutForm()
		{
			InitializeComponent();
			productLabel.Text = Application.ProductName;
			string sdkVersion;
			try
			{
				sdkVersion = EldaLio.VNCViewerSDK.VNCViewerSDK.Version.ToString();
			}
			catch (Exception ex)
			{
				// the viewer SDK could not be loaded
				sdkVersion = ex.Message;
			}
			versionLabel.Text = String.Format("Version {0}{1}Viewer SDK {2}", GetType().Assembly.GetName().Version, Environment.NewLine, sdkVersion);
		}

		private void InitializeComponent()
		{
			this.productLabel = new System.Windows.Forms.Label();
			this.versionLabel = new System.Windows.Forms.Label();
			this.okButton = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// productLabel
			// 
			this.productLabel.Font = new System.Drawing.Font(this.Font.FontFamily, 12F, System.Drawing.FontStyle.Bold);
			this.productLabel.Location = new System.Drawing.Point(12, 12);
			this.productLabel.Name = "productLabel";
			this.productLabel.Size = new System.Drawing.Size(300, 24);
			this.productLabel.TabIndex = 0;
			// 
			// versionLabel
			// 
			this.versionLabel.Location = new System.Drawing.Point(12, 44);
			this.versionLabel.Name = "versionLabel";
			this.versionLabel.Size = new System.Drawing.Size(300, 40);
			this.versionLabel.TabIndex = 1;
			// 
			// okButton
			// 
			this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.okButton.Location = new System.Drawing.Point(237, 92);
			this.okButton.Name = "okButton";
			this.okButton.Size = new System.Drawing.Size(75, 23);
			this.okButton.TabIndex = 2;
			this.okButton.Text = "OK";
			// 
			// AboutForm
			// 
			this.AcceptButton = this.okButton;
			this.CancelButton = this.okButton;
			this.ClientSize = new System.Drawing.Size(324, 127);
			this.Controls.Add(this.productLabel);
			this.Controls.Add(this.versionLabel);
			this.Controls.Add(this.okButton);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "AboutForm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "About KVMView";
			this.ResumeLayout(false);
		}
	}
}
