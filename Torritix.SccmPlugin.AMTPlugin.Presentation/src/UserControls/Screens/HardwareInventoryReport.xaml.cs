/*
 * Hosts a client selector for a hardware inventory report screen and binds the main window's
 * current view model once the control loads. Validation delegates to the selector and saves its
 * selection only on success.
 */
using Torritix.SccmPlugin.AMTPlugin.Presentation.ViewModels;
using System.Windows;
using System.Windows.Controls;
using Torritix.SccmPlugin.AMTPlugin.Utils;
using Torritix.SccmPlugin.AMTPlugin.Utils.Logging;
using Torritix.SccmPlugin.AMTPlugin.Presentation.UserControls.Common;

namespace Torritix.SccmPlugin.AMTPlugin.Presentation.UserControls.Screens
{
    /// <summary>
    /// Interaction logic for HardwareInventoryReport.xaml
    /// </summary>
    public partial class HardwareInventoryReport : UserControl, IValidatePage
    {
        MainWindow win;
        public HardwareInventoryReport()
        {
            InitializeComponent();
            // Cached once here; the explicit cast throws if the application's main window is not a
            // MainWindow.
            win = (MainWindow)Application.Current.MainWindow;
            this.Loaded += new RoutedEventHandler(HardwareInventoryReport_Loaded);
        }

        /// <summary>
        /// Reads the window's view model on each call, so it reflects whatever model is current at
        /// that moment.
        /// </summary>
        private HardwareInventoryReportModel GetViewModel()
        {
            return win.ViewModel as HardwareInventoryReportModel;
        }

        void HardwareInventoryReport_Loaded(object sender, RoutedEventArgs e)
        {
            HardwareInventoryReportModel vm = GetViewModel();
            // When the current model is another type, the as-cast yields null and DataContext
            // stays unset.
            if (vm == null)
            {
                Log.write(LogLevel.WARN, "Invalid model in HardwareInventoryReport_Loaded");
                return;
            }
            this.DataContext = vm;
        }

        public bool Validate()
        {
            bool valid = selClients.Validate();
            // Selected clients are saved only when validation passes; the selector's result is
            // returned either way.
            if (valid)
            {
                HardwareInventoryReportModel vm = GetViewModel();
                selClients.SaveSelectedClients();
            }
            return valid;
        }
    }
}
