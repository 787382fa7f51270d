/*
 * Backs a client selection screen for a hardware inventory report. On load the main window's view
 * model becomes the data context when it is a HardwareInventoryReportModel. Validate checks the
 * client selection and, when it passes, saves the selected clients.
 */
using System.Windows;
using System.Windows.Controls;

using Torritix.AMTPlugin.Presentation.UserControls.Common;
using Torritix.AMTPlugin.Presentation.ScreenOptions;
using Torritix.AMTPlugin.Presentation.ViewModels;
using Torritix.AMTPlugin.Data.Tasks;
using Torritix.AMTPlugin.Presentation.UserControls;

namespace Torritix.AMTPlugin.Presentation.UserControls.Screens
{
    /// <summary>
    /// Interaction logic for HardwareIventoryReport.xaml
    /// </summary>
    public partial class HardwareInventoryReport : UserControl, IValidatePage
    {
        private MainWindow win;
        public HardwareInventoryReport()
        {
            InitializeComponent();
            // The main window is captured here, so GetViewModel reads whatever view model the
            // window holds at the time of each call.
            win = (MainWindow)Application.Current.MainWindow;
            this.Loaded += new RoutedEventHandler(HardwareInventoryReport_Loaded);
        }

        private HardwareInventoryReportModel GetViewModel()
        {
            return win.ViewModel as HardwareInventoryReportModel;
        }

        private void HardwareInventoryReport_Loaded(object sender, RoutedEventArgs e)
        {
            HardwareInventoryReportModel model = GetViewModel();
            if (model == null)
            {
                Torritix.AMTPlugin.Utils.Logging.Log.write(Torritix.AMTPlugin.Utils.LogLevel.DEBUG, "GUI-HIR1: Invalid model");
                return;
            }

            //Set the user control's data context to our view model.
            this.DataContext = model;
        }

        public bool Validate()
        {
            bool err = selClients.Validate();
            if (err)
            {
                HardwareInventoryReportModel model = GetViewModel();
                selClients.SaveSelectedClients();
            }

            // Returns the selection check's result, and clients are saved only when that result is
            // true.
            return err;
        }
    }
}
