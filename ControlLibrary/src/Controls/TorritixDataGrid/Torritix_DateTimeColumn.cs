/*
 * Grid text column that shows its bound value in M/d/yyyy form, meaning month, day and year
 * without leading zeros, with the separator taken from the culture. It uses a read-only TextBlock
 * for both viewing and editing.
 */
using System.Windows;
using System.Windows.Data;
using System.Windows.Controls;
using System.Windows.Controls;

namespace ControlLibrary.Controls.TorritixDataGrid
{
    public class Torritix_DateTimeColumn : System.Windows.Controls.DataGridTextColumn
    {
        private string _stringFormat = "{0:M/d/yyyy}";
        private BindingBase _binding;

        /// <summary>
        /// Keeps a reference to the column's Binding and sets its StringFormat before the base
        /// class handles the change, so cells built afterwards show the formatted text.
        /// </summary>
        protected override void OnBindingChanged(BindingBase oldBinding, BindingBase newBinding)
        {
            _binding = this.Binding;
            _binding.StringFormat = _stringFormat;
            base.OnBindingChanged(oldBinding, newBinding);
        }

        protected override FrameworkElement GenerateEditingElement(System.Windows.Controls.DataGridCell cell, object dataItem)
        {
            TextBlock textBlock = new TextBlock();
            textBlock.SetBinding(TextBlock.TextProperty, _binding);
            return textBlock;
        }

        protected override FrameworkElement GenerateElement(System.Windows.Controls.DataGridCell cell, object dataItem)
        {
            TextBlock textBlock = new TextBlock();
            textBlock.SetBinding(TextBlock.TextProperty, _binding);
            return textBlock;
        } 
    }
}
