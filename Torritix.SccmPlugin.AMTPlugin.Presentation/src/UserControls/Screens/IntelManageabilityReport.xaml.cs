/*
 * Screen whose data context is the main window's IntelManageabilityReportModel, looked up when the
 * control loads. GetViewModel returns null for any other model type, and the Loaded handler then
 * logs an error and binds nothing. The page's Validate result comes from selClients, which also
 * saves the selection when that result is true.
 */
using System.Windows;
using System.Windows.Controls;
using Torritix.SccmPlugin.AMTPlugin.Presentation.UserControls.Common;
using Torritix.SccmPlugin.AMTPlugin.Presentation.ViewModels;
using Torritix.SccmPlugin.AMTPlugin.Utils;

namespace Torritix.SccmPlugin.AMTPlugin.Presentation.UserControls.Screens
{
    public partial class IntelManageabilityReport : UserControl, IValidatePage
    {
        private MainWindow win;

        public IntelManageabilityReport()
        {
            InitializeComponent();
            win = (MainWindow)Application.Current.MainWindow;
            this.Loaded += IntelManageabilityReport_Loaded;
        }

        private IntelManageabilityReportModel GetViewModel()
        {
            return win.ViewModel as IntelManageabilityReportModel;
        }

        /// <summary>
        /// Loaded can fire again when the control re-enters the visual tree, and each time the data
        /// context is re-read from the window's current model.
        /// </summary>
        private void IntelManageabilityReport_Loaded(object sender, RoutedEventArgs e)
        {
            IntelManageabilityReportModel model = GetViewModel();
            if (model == null)
            {
                Utils.Logging.Log.write(LogLevel.Error, "Invalid model in IntelManageabilityReport_Loaded");
                return;
            }
            this.DataContext = model;
        }

        public bool Validate()
        {
            // Saving runs only on the valid path, so callers see false with the selection left
            // unsaved.
            bool valid = selClients.Validate();
            if (valid)
            {
                selClients.SaveSelectedClients();
            }
            return valid;
        }
    }
}
