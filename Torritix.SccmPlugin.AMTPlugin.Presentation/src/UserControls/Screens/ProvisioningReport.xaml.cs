/*
 * Screen bound to a ProvisioningReportModel read from the main window once the control has loaded.
 * A missing or differently typed model is logged as an error, and the data context is left unset.
 * Validation delegates to selClients and saves the selected clients only when they pass.
 */
using System.Windows;
using System.Windows.Controls;
using Torritix.SccmPlugin.AMTPlugin.Presentation.UserControls.Common;
using Torritix.SccmPlugin.AMTPlugin.Presentation.ViewModels;
using Torritix.SccmPlugin.AMTPlugin.Utils;

namespace Torritix.SccmPlugin.AMTPlugin.Presentation.UserControls.Screens
{
    public partial class ProvisioningReport : UserControl, IValidatePage
    {
        private MainWindow win;

        public ProvisioningReport()
        {
            InitializeComponent();
            win = (MainWindow)Application.Current.MainWindow;
            this.Loaded += ProvisioningReport_Loaded;
        }

        private ProvisioningReportModel GetViewModel()
        {
            // Returns null when the window's view model is not a ProvisioningReportModel, which
            // the caller checks.
            return win.ViewModel as ProvisioningReportModel;
        }

        private void ProvisioningReport_Loaded(object sender, RoutedEventArgs e)
        {
            ProvisioningReportModel model = GetViewModel();
            if (model == null)
            {
                Utils.Logging.Log.write(LogLevel.Error, "Invalid model in ProvisioningReport_Loaded");
                return;
            }
            this.DataContext = model;
        }

        public bool Validate()
        {
            // Validate and SaveSelectedClients run in this order, so an invalid selection is never
            // saved.
            bool valid = selClients.Validate();
            if (valid)
            {
                selClients.SaveSelectedClients();
            }
            return valid;
        }
    }
}
