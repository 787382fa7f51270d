/*
 * A wizard page for BIOS configuration that binds to the main window's
 * AdvancedBIOSConfigurationModel and checks that at least one BIOS attribute is in the model's
 * task before the page is accepted. Loaded sets the DataContext and subscribes to the model's
 * PropertyChanged. Unloaded unsubscribes from the instance held in DataContext. When DiscreteXML
 * changes, the page asks the model to switch file sources and hands it a callback that unchecks
 * the discrete radio button. A template selector in the same file picks the combo box template for
 * grid rows that have more than one option.
 */
using System;
using System.Windows;
using System.Windows.Controls;

using Torritix.AMTPlugin.Presentation.UserControls.Common;
using Torritix.AMTPlugin.Business;
using Torritix.AMTPlugin.Presentation.ViewModels;
using Torritix.AMTPlugin.Utils;
using Torritix.AMTPlugin.Utils.Logging;
using Torritix.AMTPlugin.Business.Types;
using Torritix.AMTPlugin.Business.ExtensionMethods;

namespace Torritix.AMTPlugin.Presentation.UserControls.Screens
{
    /// <summary>
    /// The AdvancedBIOSConfiguration UserControl
    /// </summary>
    public partial class AdvancedBIOSConfiguration : UserControl, IValidatePage
    {
        #region Screen Control fields

        /// <summary>
        /// Captured once in the constructor; it supplies the shared view model, resource strings
        /// and the message box used by this page.
        /// </summary>
        private MainWindow win;        

        #endregion Screen Control fields

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the AdvancedBIOSConfiguration class.
        /// </summary>
        public AdvancedBIOSConfiguration()
        {
            InitializeComponent();
            // An explicit cast, so construction throws if the application's main window is not a
            // MainWindow.
            win = (MainWindow)System.Windows.Application.Current.MainWindow;
            this.Loaded += new RoutedEventHandler(AdvancedBIOSConfiguration_Loaded);
            this.Unloaded += new RoutedEventHandler(AdvancedBIOSConfiguration_Unloaded);
        }

        #endregion Constructor

        #region Private Methods 

        private AdvancedBIOSConfigurationModel GetViewModel()
        {
            // Because of the 'as', this returns null when the window's current view model is of
            // another type; Loaded checks for that null.
            return win.ViewModel as AdvancedBIOSConfigurationModel;
        }

        #endregion Private Methods

        #region IValidatePage Members

        /// <summary>
        /// Performs validation on the page.
        /// </summary>
        public bool Validate()
        {
            bool result = true;

            AdvancedBIOSConfigurationModel viewModel = GetViewModel();
            // Runs before the count check, so the check reads Task.ColBIOSAttributes as it stands
            // after the update.
            viewModel.UpdateTask();

            // if the number of selected rows is zero, there's noting to configure                      
            if (viewModel.Task.ColBIOSAttributes.Count == 0)
            {
                // The localized "localPleaseSelect" text is shown, and uiDataGrid is passed to the
                // message box along with it.
                win.ShowMessageBox(win.GetResource("localPleaseSelect"), true, uiDataGrid);
                // False tells the IValidatePage caller that this page did not pass.
                result = false;
            }

            return result;
        }

        #endregion IValidatePage Members

        #region Event Handlers

        private void AdvancedBIOSConfiguration_Loaded(object sender, RoutedEventArgs e)
        {
            AdvancedBIOSConfigurationModel viewModel = GetViewModel();
            if (viewModel == null)
            {
                // The handler logs with its code and returns without a DataContext, so the page's
                // bindings stay empty.
                Log.write(LogLevel.CRITICAL, "GUI-ABL1: Invalid model");
                return;
            }

            // Save the model
            this.DataContext = viewModel;

            // The handler is added on every load and removed first, so a control loaded more than once
            // keeps a single subscription.
            viewModel.PropertyChanged -= ModelPropertyChanged;
            viewModel.PropertyChanged += ModelPropertyChanged;
        }

        private void AdvancedBIOSConfiguration_Unloaded(object sender, RoutedEventArgs e)
        {
            // Reads the model from DataContext rather than the main window, so it unsubscribes
            // from the same instance that Loaded subscribed to.
            AdvancedBIOSConfigurationModel viewModel = this.DataContext as AdvancedBIOSConfigurationModel;
            if (viewModel != null)
            {
                viewModel.PropertyChanged -= ModelPropertyChanged;
            }
        }

        private void ModelPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Every other property name is ignored; only a change to DiscreteXML triggers a source
            // switch.
            if (e.PropertyName.Equals("DiscreteXML"))
            {
                AdvancedBIOSConfigurationModel viewModel = GetViewModel();
                // Wrapping DisableDiscreteCheckbox in the model's delegate type lets the model
                // uncheck the radio button without holding a reference to this control.
                AdvancedBIOSConfigurationModel.DisableDiscreteCheckBoxDelegate viewUpdate = DisableDiscreteCheckbox;
                viewModel.SwitchFileSources(viewModel.DiscreteXML, viewUpdate);
            }
        }

        /// <summary>
        /// The model calls this through the delegate above; all it does is clear rbDiscrete.
        /// </summary>
        public void DisableDiscreteCheckbox()
        {
            rbDiscrete.IsChecked = false;
        }
        #endregion Event Handlers
    }

    /// <summary>
    /// Helper class.  Replaces the datatemplate for the ComboBox (place in the Value To Apply cell)
    /// with the no-choice template when there is only one option
    /// </summary>
    public class ValueToApplyDataTemplateSelector : DataTemplateSelector
    {
        /// <summary>
        /// A row with two or more Options gets ComboBoxDataTemplate, and a row with one or none
        /// gets NoChoiceItemDataTemplate. For example, 3 options gives the combo box and 1 option
        /// gives the no-choice template.
        /// </summary>
        public override System.Windows.DataTemplate SelectTemplate(object item, System.Windows.DependencyObject container)
        {
            FrameworkElement element = container as FrameworkElement;
            if (element != null && item != null)
            {
                // A hard cast, so any item that is not a BIOSDataGridRow throws here.
                BIOSDataGridRow myItem = (BIOSDataGridRow)item;
                if (myItem.Options.Count > 1)
                {
                    // FindResource searches up the element tree from the cell's container and
                    // throws if the key is not found.
                    return element.FindResource("ComboBoxDataTemplate") as DataTemplate;
                }
                else
                {
                    return element.FindResource("NoChoiceItemDataTemplate") as DataTemplate;
                }
            }

            // A null item, or a container that is not a FrameworkElement, falls back to the base
            // selector, which returns null.
            return base.SelectTemplate(item, container);
        }
    }
}
