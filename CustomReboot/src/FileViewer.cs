namespace Microsoft.ConfigurationManagement.IntegrationDevelopmentKit.CustomReboot
{
    using System;
    using System.Drawing;
    using System.Net;
    using System.Text.RegularExpressions;
    using System.Windows.Forms;

    /// <summary>
    /// A read-only viewer for a text or a short HTML page (help and result messages). HTML is
    /// shown as its text: paragraphs and line breaks become new lines, other markup is dropped.
    /// </summary>
    public class FileViewer : Form
    {
        private TextBox textBoxContent;
        private Button buttonClose;

        public FileViewer()
        {
            this.textBoxContent = new TextBox();
            this.buttonClose = new Button();
            this.SuspendLayout();

            this.textBoxContent.Multiline = true;
            this.textBoxContent.ReadOnly = true;
            this.textBoxContent.ScrollBars = ScrollBars.Vertical;
            this.textBoxContent.Dock = DockStyle.Fill;
            this.textBoxContent.TabStop = false;

            Panel buttonPanel = new Panel();
            buttonPanel.Dock = DockStyle.Bottom;
            buttonPanel.Height = 35;
            this.buttonClose.Text = "OK";
            this.buttonClose.Size = new Size(75, 23);
            this.buttonClose.Dock = DockStyle.Right;
            this.buttonClose.DialogResult = DialogResult.OK;
            buttonPanel.Padding = new Padding(0, 6, 6, 6);
            buttonPanel.Controls.Add(this.buttonClose);

            this.ClientSize = new Size(420, 227);
            this.MinimumSize = new Size(436, 266);
            this.Controls.Add(this.textBoxContent);
            this.Controls.Add(buttonPanel);
            this.AcceptButton = this.buttonClose;
            this.CancelButton = this.buttonClose;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.ShowInTaskbar = false;
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Callers set a small Width and Height; the viewer opens at least at its minimum size, in
        /// the middle of the screen.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            this.Size = new Size(Math.Max(this.Width, this.MinimumSize.Width), Math.Max(this.Height, this.MinimumSize.Height));
            this.CenterToScreen();
            base.OnLoad(e);
        }

        /// <summary>Plain text to show.</summary>
        public string EditText
        {
            get { return this.textBoxContent.Text; }
            set { this.textBoxContent.Text = value; }
        }

        /// <summary>An HTML page to show as text.</summary>
        public string EditHTML
        {
            set
            {
                string text = Regex.Replace(value ?? string.Empty, @"<\s*(br|/p|/h\d|/li)\s*/?>", Environment.NewLine, RegexOptions.IgnoreCase);
                text = Regex.Replace(text, "<[^>]*>", string.Empty);
                this.textBoxContent.Text = WebUtility.HtmlDecode(text).Trim();
            }
        }
    }
}
