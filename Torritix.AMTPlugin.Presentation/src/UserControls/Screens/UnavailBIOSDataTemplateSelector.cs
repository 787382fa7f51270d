/*
 * Chooses the row template for a TaskViewRow: a combo box when the row offers more than one
 * option, otherwise a fixed no-choice template.
 */
using System.Windows;
using System.Windows.Controls;
using Torritix.AMTPlugin.Presentation.ViewModels;

namespace Torritix.AMTPlugin.Presentation.UserControls.Screens
{
    public class UnavailBIOSDataTemplateSelector : DataTemplateSelector
    {
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            FrameworkElement element = container as FrameworkElement;
            // Null items and containers that are not a FrameworkElement fall back to the base
            // selector; any other non-null item must be a TaskViewRow or the cast throws.
            if (element != null && item != null)
            {
                TaskViewRow taskViewRow = (TaskViewRow)item;
                if (taskViewRow.Options.Count > 1)
                {
                    return element.FindResource("ComboBoxDataTemplate") as DataTemplate;
                }
                else return element.FindResource("NoChoiceItemDataTemplate") as DataTemplate;
            }
            return base.SelectTemplate(item, container);
        }


    }
}
