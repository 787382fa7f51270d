/*
 * A RadioButton whose default style key is its own type, so the theme's style for
 * Torritix_RadioButton replaces the stock look.
 */
using System.Windows;
using System.Windows.Controls;

namespace ControlLibrary.Controls.BasicControls
{
    public class Torritix_RadioButton : RadioButton
    {
        static Torritix_RadioButton()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(Torritix_RadioButton),
                new FrameworkPropertyMetadata(typeof(Torritix_RadioButton)));
        }
    }
}
