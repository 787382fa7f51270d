/*
 * Screen that binds to the main window's current view model once the control has loaded. That
 * model must be an AdvancedBIOSConfigurationModel; any other type logs an error and leaves the
 * data context unset. As a validating page, it hands the check to the embedded selClients control.
 */
using System.Windows;
using System.Windows.Controls;
using Torritix.SccmPlugin.AMTPlugin.Presentation.UserControls.Common;
using Torritix.SccmPlugin.AMTPlugin.Presentation.ViewModels;
using Torritix.SccmPlugin.AMTPlugin.Utils;

namespace Torritix.SccmPlugin.AMTPlugin.Presentation.UserControls.Screens
{
    public partial class AdvancedBIOSConfiguration2 : UserControl, IValidatePage
    {
        private MainWindow win;

        public AdvancedBIOSConfiguration2()
        {
            InitializeComponent();
            // The window is captured once in the constructor, but its view model is only read
            // later in Loaded.
            win = (MainWindow)Application.Current.MainWindow;
            this.Loaded += AdvancedBIOSConfiguration2_Loaded;
        }

        private void AdvancedBIOSConfiguration2_Loaded(object sender, RoutedEventArgs e)
        {
            AdvancedBIOSConfigurationModel model = win.ViewModel as AdvancedBIOSConfigurationModel;
            if (model == null)
            {
                Utils.Logging.Log.write(LogLevel.Error, "Invalid model in AdvancedBIOSConfiguration2_Loaded");
                return;
            }
            this.DataContext = model;
        }

        public bool Validate()
        {
            // The selection is saved only after validation passes, so nothing is saved when
            // Validate returns false.
            bool valid = selClients.Validate();
            if (valid)
            {
                selClients.SaveSelectedClients();
            }
            return valid;
        }
    }
}
