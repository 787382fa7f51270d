/*
 * Content control whose default style is looked up in theme resources under its own type key.
 */
using System.Windows.Controls;
using System.Windows;

namespace ControlLibrary.Controls
{
    public class Torritix_PageInfo:ContentControl
    {
        static Torritix_PageInfo()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(Torritix_PageInfo),
            new FrameworkPropertyMetadata(typeof(Torritix_PageInfo)));
        }

    }
}
