/*
 * Implements a password entry that can show its text masked or in plain form. It stacks a
 * PasswordBox and a TextBox in the same Grid cell and toggles which one is collapsed. The IsMasked
 * dependency property drives the switch: its change callback calls IsMaskedChanged, which copies
 * the current text into the box about to appear before swapping visibility, so the value survives
 * each toggle. Password reads and writes whichever box matches IsMasked. The two focus handlers
 * forward focus that lands on the Grid to that same box, and both inner change events feed one
 * TextChanged event.
 */
using System;

using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ControlLibrary.Controls
{
    /// <summary>
    /// Provides an advance password box control to provide both plain text and masked text.
    /// </summary>
    public class Torritix_PasswordBox : Grid
    {

        /// <summary>
        /// This is an empty event to wrap  TextChanged event for the both internal controls.
        /// </summary>
        public event EventHandler TextChanged = delegate { };

        /// <summary>
        /// Gets or sets a value indicating whether display password in masked text or plain text.
        /// </summary>
        public bool IsMasked
        {
            get { return (bool)GetValue(IsMaskedProperty); }
            set
            {
                SetValue(IsMaskedProperty, value);
            }
        }

        public String Password
        {
            // Reads only the box that matches IsMasked; the hidden box keeps whatever text it had
            // at the last toggle.
            get { return IsMasked ? _passwordBox.Password : _textBox.Text; }
            set
            {
                // Writing while masked leaves the TextBox untouched; IsMaskedChanged copies the
                // value across on the next toggle.
                if(IsMasked)
                    _passwordBox.Password = value;
                else
                    _textBox.Text = value;
            }
        }

        PasswordBox _passwordBox = new PasswordBox { Focusable = true, IsTabStop = true };
        TextBox _textBox = new TextBox { Focusable = true, IsTabStop = true };

        #region IsMasked DependencyProperty

        /// <summary>
        /// Defaults to false, and the change callback runs only when the value actually changes,
        /// not for the default.
        /// </summary>
        public static readonly DependencyProperty IsMaskedProperty = DependencyProperty.Register(
            "IsMasked",
            typeof(bool),
            typeof(Torritix_PasswordBox),
            new FrameworkPropertyMetadata(false, OnIsMaskedChanged));

        protected static void OnIsMaskedChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            Torritix_PasswordBox theBox = (Torritix_PasswordBox)d;
            theBox.IsMaskedChanged();
        }

        #endregion

        public Torritix_PasswordBox()
        {
            _passwordBox.PasswordChanged += _passwordBox_PasswordChanged;
            _textBox.TextChanged += _textBox_TextChanged;

            // Both children land in row 0, column 0, so they overlap and visibility alone decides
            // which one is seen.
            Children.Add(_passwordBox);
            Children.Add(_textBox);

            GotFocus += new RoutedEventHandler(Torritix_PasswordBox_GotFocus);
            GotKeyboardFocus += new KeyboardFocusChangedEventHandler(Torritix_PasswordBox_GotKeyboardFocus);
        }

        private void Torritix_PasswordBox_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            // Focus that moves from one inner box is left as is; focus from anywhere else is sent
            // to the box chosen by IsMasked.
            if (e.OldFocus == _passwordBox || e.OldFocus == _textBox)
            {
                // already in my box, exit
                e.Handled = false;
                return;
            }

            if (IsMasked)
            {
                Keyboard.Focus(_passwordBox);
            }
            else
            {
                Keyboard.Focus(_textBox);
            }
            e.Handled = true;
        }

        private void Torritix_PasswordBox_GotFocus(object sender, RoutedEventArgs e)
        {
            // GotFocus bubbles up from the inner boxes, so a Source of either box means focus
            // already reached an inner box and must not be redirected.
            if (e.Source == _passwordBox || e.Source == _textBox)
            {
                // already in my box, exit
                e.Handled = false;
                return;
            }

            if (IsMasked)
            {
                _passwordBox.Focus();
            }
            else
            {
                _textBox.Focus();
            }
            e.Handled = true;
        }

        private void _textBox_TextChanged(Object sender, TextChangedEventArgs e)
        {
            // Both inner events raise the same TextChanged with a null sender and empty args.
            TextChanged(null, EventArgs.Empty);
        }

        private void _passwordBox_PasswordChanged(Object sender, RoutedEventArgs e)
        {
            TextChanged(null, EventArgs.Empty);
        }

        /// <summary>
        /// handle the changing of IsMasked.
        /// </summary>
        private void IsMaskedChanged()
        {
            if (_passwordBox == null || _textBox == null)
                return;

            if (IsMasked) // should be masked now
            {
                // The copy happens before the visibility swap, so the newly visible box starts
                // with the text typed into the one being hidden.
                _passwordBox.Password = _textBox.Text;
                _passwordBox.Visibility = Visibility.Visible;
                _textBox.Visibility = Visibility.Collapsed;
            }
            else
            {
                _textBox.Text = _passwordBox.Password;
                _passwordBox.Visibility = Visibility.Collapsed;
                _textBox.Visibility = Visibility.Visible;
            }
        }
    }
}
