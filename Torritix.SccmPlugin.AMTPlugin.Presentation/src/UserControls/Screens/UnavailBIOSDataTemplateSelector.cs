/*
 * Chooses a cell template for a TaskViewRow: a combo box template when the row offers more than
 * one option, otherwise a template for a row with no choice.
 */
namespace Torritix.SccmPlugin.AMTPlugin.Presentation.UserControls.Screens
{
    #region Namespaces
    using System.Windows;
    using System.Windows.Controls;
    using System.Linq;
    using Torritix.SccmPlugin.AMTPlugin.Presentation.ViewModels;
    #endregion

    /// <summary>
    /// This data template selector is used to select the appropriate 
    /// template for the particular view model type. 
    /// </summary>
    public class UnavailBIOSDataTemplateSelector : DataTemplateSelector
    {

        /// <summary>
        /// Templates are looked up from the container upward through its resources. A null item, or
        /// a container that is not a FrameworkElement, falls to the base selector, and any item
        /// that is not a TaskViewRow fails the cast.
        /// </summary>
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            FrameworkElement element = container as FrameworkElement;
            if (element != null && item != null)
            {
                TaskViewRow row = (TaskViewRow)item;
                if (row.Options.Count() > 1)
                    return element.FindResource("ComboBoxDataTemplate") as DataTemplate;
                else
                    return element.FindResource("NoChoiceItemDataTemplate") as DataTemplate;

            }
            return base.SelectTemplate(item, container);
        }
    }

    
}
