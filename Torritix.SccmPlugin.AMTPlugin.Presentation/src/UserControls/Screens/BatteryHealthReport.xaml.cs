/*
 * Code-behind for the battery health report screen: once loaded it takes its data from the main
 * window's current view model, and on validation it checks and stores the client selection.
 */
using System.Windows;
using System.Windows.Controls;
using Torritix.SccmPlugin.AMTPlugin.Presentation.UserControls.Common;
using Torritix.SccmPlugin.AMTPlugin.Presentation.ViewModels;
using Torritix.SccmPlugin.AMTPlugin.Utils;
using Torritix.SccmPlugin.AMTPlugin.Utils.Logging;

namespace Torritix.SccmPlugin.AMTPlugin.Presentation.UserControls.Screens
{
    /// <summary>
    /// Interaction logic for BatteryHealthReport.xaml
    /// </summary>
    public partial class BatteryHealthReport : UserControl, IValidatePage
    {
        /// <summary>
        /// Cached once in the constructor; both the view model lookup and the Loaded handler depend
        /// on it.
        /// </summary>
        MainWindow win;

        #region Initialization

        public BatteryHealthReport()
        {
            InitializeComponent();
            win = (MainWindow)Application.Current.MainWindow;
            this.Loaded += BatteryHealthReport_Loaded;
        }

        private BatteryHealthReportModel GetViewModel()
        {
            var vm = win.ViewModel as BatteryHealthReportModel;
            return vm;
        }

        /// <summary>
        /// DataContext is assigned only here; if the main window holds a view model of another
        /// type, the error is logged and DataContext stays as it was.
        /// </summary>
        private void BatteryHealthReport_Loaded(object sender, RoutedEventArgs e)
        {
            var vm = GetViewModel();
            if (vm == null) { Log.write(LogLevel.ERROR, "Invalid model in BatteryHealthReport_Loaded"); return; }

            DataContext = vm;
        }

        #endregion

        /// <summary>
        /// Selected clients are saved only when the selector validates, and its result is passed
        /// straight back to the caller.
        /// </summary>
        public bool Validate()
        {
            var isValid = selClients.Validate();
            if (isValid)
            {
                var vm = GetViewModel();
                selClients.SaveSelectedClients();
            }
            return isValid;
        }
    }
}
