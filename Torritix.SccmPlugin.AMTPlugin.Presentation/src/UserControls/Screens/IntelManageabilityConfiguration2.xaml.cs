/*
 * Screen code-behind that, once loaded, binds itself to the main window's view model when that
 * model is a ConfigureIntelManageabilityModel. On validation it checks the client selection
 * control and saves the chosen clients only if the check passes.
 */
using System.Windows;
using System.Windows.Controls;
using Torritix.SccmPlugin.AMTPlugin.Presentation.Common;
using Torritix.SccmPlugin.AMTPlugin.Presentation.UserControls.Common;
using Torritix.SccmPlugin.AMTPlugin.Presentation.ViewModels;
using Torritix.SccmPlugin.AMTPlugin.Utils;
using Torritix.SccmPlugin.AMTPlugin.Utils.Logging;

namespace Torritix.SccmPlugin.AMTPlugin.Presentation.UserControls.Screens
{
    /// <summary>
    /// Interaction logic for IntelManageabilityConfiguration2.xaml
    /// </summary>
    public partial class IntelManageabilityConfiguration2 : UserControl, IValidatePage
    {
        private MainWindow win;

        public IntelManageabilityConfiguration2()
        {
            InitializeComponent();
            // The main window is captured at construction, but its ViewModel is only read later,
            // in the Loaded handler.
            win = (MainWindow)System.Windows.Application.Current.MainWindow;
            this.Loaded += new RoutedEventHandler(IntelManageabilityConfiguration2_Loaded);
        }

        private void IntelManageabilityConfiguration2_Loaded(object sender, RoutedEventArgs e)
        {
            // If the model has another type, the error is logged and DataContext is left unset.
            var model = win.ViewModel as ConfigureIntelManageabilityModel;
            if (model == null)
            {
                Log.write(LogLevel.ERROR, "Invalid model in IntelManageabilityConfiguration2_Loaded");
                return;
            }
            DataContext = model;
        }

        public bool Validate()
        {
            // Clients are saved only after a passing check, and the check's result is returned
            // unchanged.
            bool bCheck = selClients.Validate();
            if (bCheck)
            {
                selClients.SaveSelectedClients();
            }
            return bCheck;
        }
    }
}
