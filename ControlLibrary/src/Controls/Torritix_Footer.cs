/*
 * Declares a content control with no behavior of its own, whose look comes entirely from the
 * default style registered for its type.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace ControlLibrary.Controls
{
    public class Torritix_Footer : ContentControl
    {
        static Torritix_Footer()
        {
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(Torritix_Footer), new FrameworkPropertyMetadata(typeof(Torritix_Footer)));
        }

        public Torritix_Footer()
        {

        }
    }
}
