using System.Windows;
using System.Windows.Controls;

using Torritix.AMTPlugin.Presentation.Common;
using Torritix.AMTPlugin.Presentation.Properties;
using Torritix.AMTPlugin.Presentation.ViewModels;
using Torritix.AMTPlugin.Utils;
using Torritix.AMTPlugin.Utils.Logging;
using Torritix.AMTPlugin.Presentation.UserControls.Common;

namespace Torritix.AMTPlugin.Presentation.UserControls.Screens
{
    /// <summary>
    /// Interaction logic for BatteryHealthReport.xaml
    /// </summary>
    public partial class BatteryHealthReport : UserControl, IValidatePage
    {
        #region Members

        /// <summary>
        /// Application main window
        /// </summary>
        private MainWindow win;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="BatteryHealthReport" /> class.
        /// </summary>
        public BatteryHealthReport()
        {
            InitializeComponent();

            win = (MainWindow)Application.Current.MainWindow;
            Loaded += BatteryHealthReport_Loaded;
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// Gets the view model of the main window.
        /// </summary>
        /// <returns>BatteryHealthReportModel</returns>
        private BatteryHealthReportModel GetViewModel()
        {
            return win.ViewModel as BatteryHealthReportModel;
        }

        /// <summary>
        /// Method to handle screen Loaded event.
        /// </summary>
        private void BatteryHealthReport_Loaded(object sender, RoutedEventArgs e)
        {
            BatteryHealthReportModel model = GetViewModel();
            if (model == null)
            {
                Log.write(LogLevel.ERROR, "GUI-BHR1: Invalid model");
                return;
            }
            DataContext = model;
        }

        #endregion

        #region IValidatePage members

        /// <summary>
        /// Validates the selection made on the user interface
        /// </summary>
        public bool Validate()
        {
            bool status = selClients.Validate();

            if (status)
            {
                BatteryHealthReportModel model = GetViewModel();

                selClients.SaveSelectedClients();
            }

            return status;
        }

        #endregion
    }
}
