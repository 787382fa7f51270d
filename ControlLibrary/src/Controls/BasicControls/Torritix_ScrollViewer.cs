/*
 * ScrollViewer subclass with an empty static constructor; it keeps ScrollViewer's default style.
 */
using System.Windows.Controls;
using System.Windows;

namespace ControlLibrary.Controls.BasicControls
{
    public class Torritix_ScrollViewer : ScrollViewer
    {
        static Torritix_ScrollViewer()
        {
        }
    }
}
