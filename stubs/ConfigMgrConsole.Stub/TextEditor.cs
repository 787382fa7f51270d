// Stand-in for the console integration kit's text editor window (TextEditor): shows a text or an
// HTML page (as its text) to read, or a text to create or edit. ActionType "readonly" shows the
// text with a Close button; any other type ("create", "import", "edit") lets the user change it
// and closes with OK (the text is then EditText) or Cancel.
using System;
using System.Drawing;
using System.Net;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace Microsoft.ConfigurationManagement.IntegrationDevelopmentKit
{
    public class TextEditor : Form
    {
        readonly TextBox textBox = new TextBox();
        readonly Button okButton = new Button();
        readonly Button cancelButton = new Button();
        string actionType = "edit";

        public TextEditor()
        {
            textBox.Multiline = true;
            textBox.ScrollBars = ScrollBars.Both;
            textBox.WordWrap = false;
            textBox.Dock = DockStyle.Fill;
            textBox.Font = new Font(FontFamily.GenericMonospace, 9F);
            okButton.Text = "OK";
            okButton.DialogResult = DialogResult.OK;
            okButton.Dock = DockStyle.Right;
            cancelButton.Text = "Cancel";
            cancelButton.DialogResult = DialogResult.Cancel;
            cancelButton.Dock = DockStyle.Right;
            Panel buttons = new Panel { Dock = DockStyle.Bottom, Height = 35, Padding = new Padding(0, 6, 6, 6) };
            buttons.Controls.Add(okButton);
            buttons.Controls.Add(cancelButton);
            Controls.Add(textBox);
            Controls.Add(buttons);
            ClientSize = new Size(560, 400);
            AcceptButton = okButton;
            CancelButton = cancelButton;
            StartPosition = FormStartPosition.CenterParent;
            ShowInTaskbar = false;
        }

        /// <summary>readonly, create, import or edit.</summary>
        public string ActionType
        {
            get { return actionType; }
            set
            {
                actionType = value;
                bool readOnly = string.Equals(value, "readonly", StringComparison.OrdinalIgnoreCase);
                textBox.ReadOnly = readOnly;
                cancelButton.Visible = !readOnly;
                okButton.Text = readOnly ? "Close" : "OK";
            }
        }

        public string EditText
        {
            get { return textBox.Text; }
            set { textBox.Text = value; }
        }

        /// <summary>An HTML page, shown as its text (paragraphs and breaks become new lines).</summary>
        public string EditHtml
        {
            set
            {
                string text = Regex.Replace(value ?? string.Empty, @"<\s*(br|/p|/h\d|/li)\s*/?>", Environment.NewLine, RegexOptions.IgnoreCase);
                textBox.Text = WebUtility.HtmlDecode(Regex.Replace(text, "<[^>]*>", string.Empty)).Trim();
            }
        }
    }
}
