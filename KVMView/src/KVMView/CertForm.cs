/*
 * The trusted root certificates that TLS sessions check a device's certificate against, kept as
 * PEM in the file CertFile names (KVMSettings.CertificateFile). The dialog lists them; they can be
 * imported from the machine's root certificate store (LoadStore) or removed, and SaveCerts writes
 * the list back to the file. RemoteSessionForm fills an empty file without showing the dialog.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Torritix.AMTPlugin.Utils;
using Torritix.AMTPlugin.Utils.Logging;

namespace KVMView
{
	/// <summary>
	/// Certificates dialog of the connection options.
	/// </summary>
	public class CertForm : Form
	{
		private const string PEM_BEGIN = "-----BEGIN CERTIFICATE-----";
		private const string PEM_END = "-----END CERTIFICATE-----";

		private readonly List<X509Certificate2> _certificates = new List<X509Certificate2>();
		private string _certFile;

		private ListView certListView;
		private Button importButton;
		private Button removeButton;
		private Button okButton;
		private Button cancelButton;

		public CertForm()
		{
			InitializeComponent();
		}

		/// <summary>
		/// The PEM file of the certificates; setting it reads the certificates it already holds.
		/// </summary>
		public string CertFile
		{
			get { return _certFile; }
			set
			{
				_certFile = value;
				_certificates.Clear();
				if (File.Exists(_certFile))
				{
					foreach (Match block in Regex.Matches(File.ReadAllText(_certFile), Regex.Escape(PEM_BEGIN) + "(.*?)" + Regex.Escape(PEM_END), RegexOptions.Singleline))
					{
						Add(new X509Certificate2(Convert.FromBase64String(block.Groups[1].Value)));
					}
				}
				RefreshList();
			}
		}

		/// <summary>
		/// Adds the certificates of the machine's trusted root store that the list does not hold yet.
		/// </summary>
		public void LoadStore()
		{
			Log.write(LogLevel.DETAILS, "KVMVUE-CLS1: Entering ");
			X509Store store = new X509Store(StoreName.Root, StoreLocation.LocalMachine);
			store.Open(OpenFlags.ReadOnly);
			try
			{
				foreach (X509Certificate2 certificate in store.Certificates)
				{
					Add(certificate);
				}
			}
			finally
			{
				store.Close();
			}
			RefreshList();
			Log.write(LogLevel.DETAILS, "KVMVUE-CLS2: Exiting with {0} certificates", _certificates.Count);
		}

		/// <summary>
		/// Writes the listed certificates to CertFile, PEM encoded.
		/// </summary>
		public void SaveCerts()
		{
			StringBuilder pem = new StringBuilder();
			foreach (X509Certificate2 certificate in _certificates)
			{
				string base64 = Convert.ToBase64String(certificate.RawData);
				pem.Append(PEM_BEGIN).Append('\n');
				for (int i = 0; i < base64.Length; i += 64)
				{
					pem.Append(base64.Substring(i, Math.Min(64, base64.Length - i))).Append('\n');
				}
				pem.Append(PEM_END).Append('\n');
			}
			File.WriteAllText(_certFile, pem.ToString());
			Log.write(LogLevel.DETAILS, "KVMVUE-CSC1: {0} certificates saved to {1}", _certificates.Count, _certFile);
		}

		private void Add(X509Certificate2 certificate)
		{
			if (!_certificates.Exists(c => c.Thumbprint == certificate.Thumbprint))
			{
				_certificates.Add(certificate);
			}
		}

		private void RefreshList()
		{
			certListView.Items.Clear();
			foreach (X509Certificate2 certificate in _certificates)
			{
				ListViewItem item = new ListViewItem(certificate.GetNameInfo(X509NameType.SimpleName, false));
				item.SubItems.Add(certificate.GetNameInfo(X509NameType.SimpleName, true));
				item.SubItems.Add(certificate.NotAfter.ToShortDateString());
				item.Tag = certificate;
				certListView.Items.Add(item);
			}
		}

		private void importButton_Click(object sender, EventArgs e)
		{
			try
			{
				LoadStore();
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
			}
		}

		private void removeButton_Click(object sender, EventArgs e)
		{
			foreach (ListViewItem item in certListView.SelectedItems)
			{
				_certificates.Remove((X509Certificate2)item.Tag);
			}
			RefreshList();
		}

		private void InitializeComponent()
		{
			this.certListView = new System.Windows.Forms.ListView();
			this.importButton = new System.Windows.Forms.Button();
			this.removeButton = new System.Windows.Forms.Button();
			this.okButton = new System.Windows.Forms.Button();
			this.cancelButton = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// certListView
			// 
			this.certListView.Columns.Add("Issued to", 170);
			this.certListView.Columns.Add("Issued by", 170);
			this.certListView.Columns.Add("Expires", 80);
			this.certListView.FullRowSelect = true;
			this.certListView.Location = new System.Drawing.Point(12, 12);
			this.certListView.Name = "certListView";
			this.certListView.Size = new System.Drawing.Size(440, 220);
			this.certListView.TabIndex = 0;
			this.certListView.View = System.Windows.Forms.View.Details;
			// 
			// importButton
			// 
			this.importButton.Location = new System.Drawing.Point(12, 242);
			this.importButton.Name = "importButton";
			this.importButton.Size = new System.Drawing.Size(120, 23);
			this.importButton.TabIndex = 1;
			this.importButton.Text = "&Import from store";
			this.importButton.Click += new System.EventHandler(this.importButton_Click);
			// 
			// removeButton
			// 
			this.removeButton.Location = new System.Drawing.Point(138, 242);
			this.removeButton.Name = "removeButton";
			this.removeButton.Size = new System.Drawing.Size(75, 23);
			this.removeButton.TabIndex = 2;
			this.removeButton.Text = "&Remove";
			this.removeButton.Click += new System.EventHandler(this.removeButton_Click);
			// 
			// okButton
			// 
			this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.okButton.Location = new System.Drawing.Point(296, 242);
			this.okButton.Name = "okButton";
			this.okButton.Size = new System.Drawing.Size(75, 23);
			this.okButton.TabIndex = 3;
			this.okButton.Text = "OK";
			// 
			// cancelButton
			// 
			this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cancelButton.Location = new System.Drawing.Point(377, 242);
			this.cancelButton.Name = "cancelButton";
			this.cancelButton.Size = new System.Drawing.Size(75, 23);
			this.cancelButton.TabIndex = 4;
			this.cancelButton.Text = "Cancel";
			// 
			// CertForm
			// 
			this.AcceptButton = this.okButton;
			this.CancelButton = this.cancelButton;
			this.ClientSize = new System.Drawing.Size(464, 277);
			this.Controls.Add(this.certListView);
			this.Controls.Add(this.importButton);
			this.Controls.Add(this.removeButton);
			this.Controls.Add(this.okButton);
			this.Controls.Add(this.cancelButton);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "CertForm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "TLS Certificates";
			this.ResumeLayout(false);
		}
	}
}
