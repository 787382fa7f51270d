/*
 * A report setup page that binds to IntelManageabilityReportModel on load and hands validation to
 * its selClients control. The chosen clients are saved only after that control reports valid
 * input. If the window's view model is not the expected type, the page logs and stays unbound.
 */
using System.Windows;
using System.Windows.Controls;
using Torritix.AMTPlugin.Business;
using Torritix.AMTPlugin.Business.Enums;
using Torritix.AMTPlugin.Business.Types;
using Torritix.AMTPlugin.Presentation.Common;
using Torritix.AMTPlugin.Presentation.UserControls.Common;
using Torritix.AMTPlugin.Presentation.ViewModels;
using Torritix.AMTPlugin.Utils;
using Torritix.AMTPlugin.Utils.Logging;

namespace Torritix.AMTPlugin.Presentation.UserControls.Screens
{
    /// <summary>
    /// Interaction logic for IntelManageabilityReport.xaml
    /// </summary>
    public partial class IntelManageabilityReport : UserControl, IValidatePage
    {
        #region Screen Control fields

        /// <summary>
        /// Set in the constructor and used only to read the window's current view model.
        /// </summary>
        MainWindow win;

        #endregion Screen Control fields

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the IntelManageabilityReport class.
        /// </summary>
        public IntelManageabilityReport()
        {
            InitializeComponent();
            win = (MainWindow)System.Windows.Application.Current.MainWindow;
            this.Loaded += new RoutedEventHandler(IntelManageabilityReport_Loaded);
        }

        #endregion Constructor

        #region Private Methods

        private IntelManageabilityReportModel GetViewModel()
        {
            // Returns null when the window's view model is of another type, because of the 'as'.
            return win.ViewModel as IntelManageabilityReportModel;
        }

        private void IntelManageabilityReport_Loaded(object sender, RoutedEventArgs e)
        {
            IntelManageabilityReportModel viewModel = GetViewModel();
            if (viewModel == null)
            {
                // Logs with its code; the DataContext is then never set for this load.
                Log.write(LogLevel.CRITICAL, "GUI-IML1: Invalid model");
                return;
            }

            // Save the data context
            this.DataContext = viewModel;
        }

        #endregion Private Methods

        #region IValidatePage Members

        /// <summary>
        /// Performs validation on the page.
        /// </summary>
        public bool Validate()
        {
            // Nothing is saved when the client selection fails its own checks.
            if (!selClients.Validate())
                return false;

            // Runs only after validation succeeds, so a failed check leaves the stored selection
            // unchanged.
            selClients.SaveSelectedClients();

            return true;
        }

        #endregion IValidatePage Members
    }
}
