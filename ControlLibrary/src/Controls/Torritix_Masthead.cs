/*
 * A content control with its own default style that, on a double-click anywhere on it, runs
 * WindowCommands.MaximizeCommand with the application's main window as the target, whichever
 * window the masthead is placed in.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ControlLibrary.Commands;

namespace ControlLibrary.Controls
{
    public class Torritix_Masthead : ContentControl
    {
        static Torritix_Masthead()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(Torritix_Masthead),
                new FrameworkPropertyMetadata(typeof(Torritix_Masthead)));
        }

        public Torritix_Masthead()
        {
            this.MouseDoubleClick += this.Torritix_Masthead_MouseDoubleClick;
        }

        private void Torritix_Masthead_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            WindowCommands.MaximizeCommand.Execute(null, Application.Current.MainWindow);
        }
    }
}
