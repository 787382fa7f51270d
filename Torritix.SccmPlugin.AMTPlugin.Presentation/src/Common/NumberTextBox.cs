/*
 * A TextBox that rejects typed input unless int.TryParse accepts it; for example, "7" passes and
 * "a" is dropped.
 */
using System.Windows.Controls;

namespace Torritix.SccmPlugin.AMTPlugin.Presentation.Common
{
    public class NumberTextBox : TextBox
    {
        protected override void OnPreviewTextInput(System.Windows.Input.TextCompositionEventArgs e)
        {
            // Setting Handled to true stops the typed text from being inserted.
            e.Handled = !AreAllValidNumericChars(e.Text);
            base.OnPreviewTextInput(e);
        }
        private bool AreAllValidNumericChars(string s)
        {
            int result;
            return int.TryParse(s, out result);
        }
    }
}
