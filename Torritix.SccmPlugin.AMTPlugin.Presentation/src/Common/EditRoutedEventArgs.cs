using System.Windows;

namespace Torritix.SccmPlugin.AMTPlugin.Presentation.Common
{
    //custom class for handling the Edit event
    public class EditRoutedEventArgs : RoutedEventArgs
    {
        public EditRoutedEventArgs()
        {
        }
    }
}
