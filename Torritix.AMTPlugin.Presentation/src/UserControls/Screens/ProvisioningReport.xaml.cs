/*
 * Code-behind for the provisioning report screen. When the control loads, it takes its view model
 * from the application's main window. On validation it defers to the selClients child control, and
 * it saves that control's selected clients only if validation passed.
 */
using System.Windows;
using System.Windows.Controls;
using Torritix.AMTPlugin.Presentation.UserControls.Common;
using Torritix.AMTPlugin.Presentation.ViewModels;
using Torritix.AMTPlugin.Data.Tasks;
using Torritix.AMTPlugin.Utils;
using Torritix.AMTPlugin.Utils.Logging;

namespace Torritix.AMTPlugin.Presentation.UserControls.Screens
{
    /// <summary>
    /// Interaction logic for ProvisioningReport.xaml
    /// </summary>
    public partial class ProvisioningReport : UserControl, IValidatePage
    {
        private MainWindow win;

        public ProvisioningReport()
        {
            this.InitializeComponent();
            // The application's main window must already exist and be a MainWindow when this
            // control is constructed, or the cast throws.
            this.win = (MainWindow)System.Windows.Application.Current.MainWindow;
            this.Loaded += new RoutedEventHandler(ProvisioningReport_Loaded);
        }

        ProvisioningReportModel GetViewModel()
        {
            return this.win.ViewModel as ProvisioningReportModel;
        }

        void ProvisioningReport_Loaded(object sender, RoutedEventArgs e)
        {
            // A view model of another type becomes null through the as cast. That case is logged
            // and DataContext is left unset.
            var viewModel = this.GetViewModel();
            if (viewModel == null)
            {
                Log.write(LogLevel.ERROR, "GUI-PRL1: Invalid model");
                return;
            }
            this.DataContext = viewModel;
        }

        // We need this method because we are being called by the mainwindow
        public bool Validate()
        {
            bool selectValid = this.selClients.Validate();
            if (selectValid)
            {
                this.GetViewModel();
                
                this.selClients.SaveSelectedClients();
            }
            return selectValid;
        }
    }
}
