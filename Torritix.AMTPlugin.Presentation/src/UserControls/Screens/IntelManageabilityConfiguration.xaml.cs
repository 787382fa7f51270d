/*
 * Binds the manageability configuration screen to the main window's
 * ConfigureIntelManageabilityModel once it loads, and blocks leaving the page until at least one
 * power package is chosen.
 */
using System.Windows;
using System.Windows.Controls;
using Torritix.AMTPlugin.Presentation.UserControls.Common;
using Torritix.AMTPlugin.Presentation.ViewModels;
using Torritix.AMTPlugin.Utils.Logging;

namespace Torritix.AMTPlugin.Presentation.UserControls.Screens
{
    /// <summary>
    /// Interaction logic for IntelManageabilityConfiguration.xaml
    /// </summary>
    public partial class IntelManageabilityConfiguration : UserControl, IValidatePage
    {
        readonly MainWindow win;

        public IntelManageabilityConfiguration()
        {
            InitializeComponent();
            win = (MainWindow)Application.Current.MainWindow;
            this.Loaded += IntelManageabilityConfiguration_Loaded;
        }

        public bool Validate()
        {
            var isValid = true;
            // Index 0 in each combo is the no-selection entry, so validation fails only when
            // neither the desktop box nor the mobile box has a package chosen.
            if(cbDeskPwrPack.SelectedIndex == 0 && cbMblPwrPack.SelectedIndex == 0)
            {
                win.ShowWarningMessageBox(Properties.Settings.Default.Err_NoPwrPckg, true);
                isValid = false;
            }
            return isValid;
        }

        private void IntelManageabilityConfiguration_Loaded(object sender, RoutedEventArgs e)
        {
            // If the window holds another model type, the error is logged and DataContext stays
            // unset, so the bindings show nothing.
            var model = win.ViewModel as ConfigureIntelManageabilityModel;
            if (model == null)
            {
                Log.write(Utils.LogLevel.ERROR, "GUI-IML1: Invalid model");
                return;
            }
            this.DataContext = model;
        }
    }
}
