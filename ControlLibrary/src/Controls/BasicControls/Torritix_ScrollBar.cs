/*
 * Declares an empty Control subclass whose static and instance constructors run no statements.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace ControlLibrary.Controls.BasicControls
{
    public class Torritix_ScrollBar : Control
    {
        static Torritix_ScrollBar()
        {
        }

        public Torritix_ScrollBar()
        {
            
        }

    }
}
