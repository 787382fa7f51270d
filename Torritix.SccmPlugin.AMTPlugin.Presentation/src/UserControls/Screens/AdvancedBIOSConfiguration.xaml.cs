/*
 * Code-behind for a BIOS attribute page that shows the main window's current view model and checks
 * it before the page is left. When the page loads, the model becomes the DataContext and gets a
 * PropertyChanged handler, and Unloaded removes that handler again. A change to DiscreteXML makes
 * the model switch file sources. The model is passed a callback that can clear the discrete radio
 * button. Validate refreshes the task from the screen and rejects it when no BIOS attribute is in
 * the task.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Torritix.SccmPlugin.AMTPlugin.Presentation.Common;
using Torritix.SccmPlugin.AMTPlugin.Presentation.UserControls.Common;
using Torritix.SccmPlugin.AMTPlugin.Presentation.ViewModels;
using Torritix.SccmPlugin.AMTPlugin.Utils;
using Torritix.SccmPlugin.AMTPlugin.Utils.Logging;
using Microsoft.Windows.Controls;
using System.ComponentModel;

namespace Torritix.SccmPlugin.AMTPlugin.Presentation.UserControls.Screens
{
    /// <summary>
    /// Interaction logic for AdvancedBIOSConfiguration.xaml
    /// </summary>
    public partial class AdvancedBIOSConfiguration : UserControl, IValidatePage
    {
        /// <summary>
        /// The main window is cached at construction, and the view model, resources and message box
        /// all come from it.
        /// </summary>
        private MainWindow win;

        public AdvancedBIOSConfiguration()
        {
            InitializeComponent();
            win = (MainWindow)System.Windows.Application.Current.MainWindow;
            this.Loaded += new RoutedEventHandler(AdvancedBIOSConfiguration_Loaded);
            this.Unloaded += new RoutedEventHandler(AdvancedBIOSConfiguration_Unloaded);
        }

        private void AdvancedBIOSConfiguration_Unloaded(object sender, RoutedEventArgs e)
        {
            var model = DataContext as AdvancedBIOSConfigurationModel;
            if (model != null)
                model.PropertyChanged -= new PropertyChangedEventHandler(ModelPropertyChanged);
        }

        private AdvancedBIOSConfigurationModel GetViewModel()
        {
            return win.ViewModel as AdvancedBIOSConfigurationModel;
        }

        /// <summary>
        /// UpdateTask runs first so the count reflects the current on-screen selection; when it is
        /// empty the message is shown next to uiDataGrid and navigation is refused.
        /// </summary>
        public bool Validate()
        {
            bool status = true;
            AdvancedBIOSConfigurationModel model = GetViewModel();
            model.UpdateTask();

            if (model.Task.ColBIOSAttributes.Count == 0)
            {
                // Nothing is selected
                win.ShowMessageBox(win.GetResource("localPleaseSelect"), true, uiDataGrid);
                status = false;
            }

            return status;
        }

        private void AdvancedBIOSConfiguration_Loaded(object sender, RoutedEventArgs e)
        {
            var model = GetViewModel();
            if (model == null)
            {
                Log.write(LogLevel.ERROR, "Invalid model in AdvancedBIOSConfiguration_Loaded");
                return;
            }
            DataContext = model;
            // Removing before adding keeps a single subscription when the page loads more than
            // once, since delegates from the same method and target compare equal and removing an
            // absent one does nothing.
            model.PropertyChanged -= new PropertyChangedEventHandler(ModelPropertyChanged);
            model.PropertyChanged += new PropertyChangedEventHandler(ModelPropertyChanged);
        }

        private void ModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if(e.PropertyName.Equals("DiscreteXML")){
            
                var model = GetViewModel();
                // The delegate lets the model uncheck rbDiscrete without holding a reference to
                // this control.
                AdvancedBIOSConfigurationModel.DisableDiscreteCheckBoxDelegate disableDelegate = new AdvancedBIOSConfigurationModel.DisableDiscreteCheckBoxDelegate(DisableDiscreteCheckbox);
                model.SwitchFileSources(model.DiscreteXML, disableDelegate);
            }
        }

        public void DisableDiscreteCheckbox()
        {
            this.rbDiscrete.IsChecked = false;
        }
    }
}
