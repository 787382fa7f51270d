/*
 * Blocks typed text unless the composed characters parse as an Int32; marking the event handled
 * before the base call keeps rejected input out of the box.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;

namespace Torritix.AMTPlugin.Presentation.Common
{
    public class NumberTextBox : TextBox
    {
        protected override void OnPreviewTextInput(TextCompositionEventArgs e)
        {
            e.Handled = !AreAllValidNumericChars(e.Text);
            base.OnPreviewTextInput(e);
        }

        private bool AreAllValidNumericChars(string s)
        {
            int rtrn = 0;
            // A lone sign such as "-" fails to parse, so it cannot be typed on its own.
            return Int32.TryParse(s, out rtrn);
        }
    }
}
