/*
 * Adds a header to a TextBox, along with a reset command that clears the text and a focus command
 * that raises the TextHasFocus flag. After HasFocusCommand runs, the next mouse press anywhere in
 * the application's main window clears the flag and returns keyboard focus to this box. That press
 * also removes the handler, so each command run covers exactly one press.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Interactivity;

namespace ControlLibrary.Controls
{
    public class Torritix_AutoCompleteTextBox : TextBox
    {
        public static readonly RoutedCommand ResetCommand = new RoutedCommand();
        public static readonly RoutedCommand HasFocusCommand = new RoutedCommand();

        public object Header
        {
            get { return GetValue(HeaderProperty); }
            set { SetValue(HeaderProperty, value); }
        }

        public static readonly DependencyProperty HeaderProperty =
            DependencyProperty.Register("Header", typeof(object), typeof(Torritix_AutoCompleteTextBox), new FrameworkPropertyMetadata(null));

        public bool TextHasFocus
        {
            get { return (bool)GetValue(TextHasFocusProperty); }
            set { SetValue(TextHasFocusProperty, value); }
        }

        public static readonly DependencyProperty TextHasFocusProperty =
            DependencyProperty.Register("TextHasFocus", typeof(bool), typeof(Torritix_AutoCompleteTextBox), new FrameworkPropertyMetadata(false));

        static Torritix_AutoCompleteTextBox()
        {
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(Torritix_AutoCompleteTextBox), new FrameworkPropertyMetadata(typeof(Torritix_AutoCompleteTextBox)));
        }

        public Torritix_AutoCompleteTextBox()
        {
            // Bound on the box itself, so the commands are handled only when executed on the box
            // or routed to it from inside its template.
            CommandBindings.Add(new CommandBinding(ResetCommand, Reset_Executed, Reset_CanExecute));
            CommandBindings.Add(new CommandBinding(HasFocusCommand, HasFocus_Executed, HasFocus_CanExecute));
        }

        private void Reset_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = true;
        }

        private void Reset_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            this.Text = null;
            e.Handled = true;
        }

        private void HasFocus_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = true;
        }

        private void HasFocus_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            TextHasFocus = true;
            // The preview event tunnels down from the window, so the press is seen before the
            // clicked element handles it; presses in other windows are not seen.
            Application.Current.MainWindow.PreviewMouseDown += MainWindow_PreviewMouseDown;
            e.Handled = true;
        }

        private void MainWindow_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            TextHasFocus = false;
            this.Focus();
            // If HasFocusCommand ran twice before a press, the handler is attached twice; both
            // copies run on that press and each removes one, so none remain.
            Application.Current.MainWindow.PreviewMouseDown -= MainWindow_PreviewMouseDown;
        }
    }
}
