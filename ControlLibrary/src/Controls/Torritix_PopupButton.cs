/*
 * A button that opens its ContextMenu on an ordinary left click, anchored to the button itself.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;


namespace ControlLibrary.Controls
{
    public class Torritix_PopupButton : Button
    {
        static Torritix_PopupButton()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(Torritix_PopupButton),
                new FrameworkPropertyMetadata(typeof(Torritix_PopupButton)));
        }

        public Torritix_PopupButton()
        {
            Click += new RoutedEventHandler(PopupButton_Click);
        }

        void PopupButton_Click(object sender, RoutedEventArgs e)
        {
            //popup the contextmenu
            if (ContextMenu != null)
            {
                // Anchors the menu to this button before it opens, so it appears next to the
                // button.
                ContextMenu.PlacementTarget = this;
                ContextMenu.IsOpen = true;
            }

            // Marks every click handled so it does not bubble further, even when there is no
            // ContextMenu to show.
            e.Handled = true;
        }
    }
}
