/*
 * Radio button with an extra Header property that takes any object and has no default value. The
 * static constructor overrides the default style key, so WPF looks up this type's own theme style
 * instead of RadioButton's.
 */
using System.Windows;
using System.Windows.Controls;
namespace ControlLibrary.Controls
{
    public class Torritix_ChooserRadioButton : RadioButton
    {
        public static readonly DependencyProperty HeaderProperty = DependencyProperty.Register("Header", typeof(object), typeof(Torritix_ChooserRadioButton), new FrameworkPropertyMetadata(null));
        static Torritix_ChooserRadioButton()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(Torritix_ChooserRadioButton), new FrameworkPropertyMetadata(typeof(Torritix_ChooserRadioButton)));
        }
        public object Header
        {
            get
            {
                return GetValue(HeaderProperty);
            }
            set
            {
                SetValue(HeaderProperty, value);
            }
        }
    }
}
