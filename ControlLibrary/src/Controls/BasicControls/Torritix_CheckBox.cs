/*
 * A CheckBox subtype whose static constructor points the default style key at its own type, so WPF
 * looks up its look by this type in theme resources instead of reusing the standard CheckBox
 * template.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media.Animation;

namespace ControlLibrary.Controls.BasicControls
{
    public class Torritix_CheckBox : CheckBox
    {
        static Torritix_CheckBox()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(Torritix_CheckBox),
                new FrameworkPropertyMetadata(typeof(Torritix_CheckBox)));
        }

        /// <summary>
        /// Intializes the My checkbox.
        /// </summary>
        public Torritix_CheckBox()
            : base()
        {
        }

    }
}
