using Torritix.SccmPlugin.AMTPlugin.Business;
using Torritix.SccmPlugin.AMTPlugin.Data.Tasks;
using Torritix.SccmPlugin.AMTPlugin.Presentation.Common;
using Torritix.SccmPlugin.AMTPlugin.Presentation.ViewModels;
using Torritix.SccmPlugin.AMTPlugin.Utils;
using Torritix.SccmPlugin.AMTPlugin.Utils.Logging;
using System.Windows;
using System.Windows.Controls;

namespace Torritix.SccmPlugin.AMTPlugin.Presentation.UserControls.Screens
{
    /// <summary>
    /// Interaction logic for PowerManagement2.xaml
    /// </summary>
    public partial class PowerManagement2 : UserControl, UserControls.Common.IValidatePage
    {
        private MainWindow win;

        /// <summary>
        /// Initializes a new instance of the <see cref="PowerManagement2"/> class.
        /// </summary>
        public PowerManagement2()
        {
            this.InitializeComponent();
            // Throws InvalidCastException if the main window is not a MainWindow.
            win = (MainWindow)Application.Current.MainWindow;
            this.Loaded += PowerManagement2_Loaded;
        }

        /// <summary>
        /// If the current view model is not a PowerManagementModel, the error is logged and
        /// DataContext stays unset.
        /// </summary>
        private void PowerManagement2_Loaded(object sender, RoutedEventArgs e)
        {
            var viewModel = win.ViewModel as PowerManagementModel;
            if (viewModel == null)
            {
                Log.write(LogLevel.ERROR, "GUI-PMM1: Invalid model");
                return;
            }
            this.DataContext = viewModel;
        }

        /// <summary>
        /// Validates this instance.
        /// </summary>
        /// <returns>is vaildate?</returns>
        public bool Validate()
        {
            // The client selection is saved only when validation passes, so an invalid selection
            // is never persisted. The page's validity is exactly the selection's validity.
            bool isValidate = selClients.Validate();
            if (isValidate) selClients.SaveSelectedClients();
            return isValidate;
        }
    }
}
