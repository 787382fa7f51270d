/*
 * Replaces the toolkit DataGridTextColumn's cell elements with TextBlocks that wrap their text and
 * are bound to the column's Binding.
 */
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Controls.Primitives;
using System.Windows.Controls;

namespace ControlLibrary.Controls.TorritixDataGrid
{
    public class Torritix_WrappingTextColumn : System.Windows.Controls.DataGridTextColumn
    {

        /// <summary>
        /// Editing mode also gets a wrapping TextBlock bound the same way, so the cell shows
        /// identical text whether or not it is being edited.
        /// </summary>
        protected override System.Windows.FrameworkElement GenerateEditingElement(System.Windows.Controls.DataGridCell cell, object dataItem)
        {
            var tb = new TextBlock();
            tb.SetBinding(TextBlock.TextProperty, this.Binding);
            tb.TextWrapping = TextWrapping.Wrap;
            return tb;
        }

        protected override System.Windows.FrameworkElement GenerateElement(System.Windows.Controls.DataGridCell cell, object dataItem)
        {
            var tb = new TextBlock();
            tb.SetBinding(TextBlock.TextProperty, this.Binding);
            tb.TextWrapping = TextWrapping.Wrap;
            return tb;
        }
    }
}
