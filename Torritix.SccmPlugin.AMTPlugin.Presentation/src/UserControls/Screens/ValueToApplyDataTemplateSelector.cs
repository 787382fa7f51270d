/*
 * Picks the cell template for a BIOS grid row: a combo box when the row offers more than one
 * option, otherwise a template with no choice.
 */
using System.Windows.Controls;
using System.Windows;
using Torritix.SccmPlugin.AMTPlugin.Presentation.ViewModels;

namespace Torritix.SccmPlugin.AMTPlugin.Presentation.UserControls.Screens
{
    public class ValueToApplyDataTemplateSelector : DataTemplateSelector
    {
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            FrameworkElement elemnt = container as FrameworkElement;

            if (elemnt != null && item != null)
            {
                // This is a direct cast, so any item that is not a BIOSDataGridRow throws here.
                BIOSDataGridRow row = (BIOSDataGridRow)item;
                if (row.Options.Count > 1)
                {
                    return elemnt.FindResource("ComboBoxDataTemplate") as DataTemplate;
                }
                else
                {
                    // Rows with zero or one option end up here.
                    return elemnt.FindResource("NoChoiceItemDataTemplate") as DataTemplate;
                }
            }

            return base.SelectTemplate(item, container);
        }
    }
}
