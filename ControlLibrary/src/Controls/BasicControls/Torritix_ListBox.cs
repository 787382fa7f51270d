/*
 * ListBox subclass that adds nothing and keeps ListBox's default style.
 */
using System.Windows;
using System.Windows.Controls;

namespace ControlLibrary.Controls.BasicControls
{
    public class Torritix_ListBox : ListBox
    {
        static Torritix_ListBox()
        {
        }
    }
}
