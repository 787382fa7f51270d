/*
 * Defines a content control whose look comes from the default style keyed by its type, with one
 * extra flag, EnableClosing.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace ControlLibrary.Controls
{
    public class Torritix_InformationPanel : ContentControl
    {
        /// <summary>
        /// Defaults to false; the class only stores the value and takes no action on it.
        /// </summary>
        public static readonly DependencyProperty EnableClosingProperty = DependencyProperty.Register("EnableClosing", typeof(bool), typeof(Torritix_InformationPanel), new FrameworkPropertyMetadata(false));
        public bool EnableClosing
        {
            get { return (bool)GetValue(EnableClosingProperty); }
            set { SetValue(EnableClosingProperty, value); }
        }

        static Torritix_InformationPanel()
        {
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(Torritix_InformationPanel), new FrameworkPropertyMetadata(typeof(Torritix_InformationPanel)));
        }

        public Torritix_InformationPanel()
        {
        }
    }
}
