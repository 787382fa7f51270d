/*
 * TextBlock subclass whose static constructor redirects the default style key to this type, so the
 * theme's own style for it applies.
 */
using System.Windows;
using System.Windows.Controls;

namespace ControlLibrary.Controls.BasicControls
{
    public class Torritix_TextBlock : TextBlock
    {
        static Torritix_TextBlock()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(Torritix_TextBlock), new FrameworkPropertyMetadata(typeof(Torritix_TextBlock)));
        }
    }
}
