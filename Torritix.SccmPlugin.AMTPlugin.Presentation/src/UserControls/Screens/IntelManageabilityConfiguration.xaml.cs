/*
 * Code-behind for a configuration page that binds to the main window's view model and takes part
 * in page validation. The main window is captured at construction. The Loaded handler then sets
 * the data context, and Validate checks the two power package combo boxes.
 */
namespace Torritix.SccmPlugin.AMTPlugin.Presentation.UserControls.Screens
{
    #region Namespaces
    using Torritix.SccmPlugin.AMTPlugin.Presentation.Properties;
    using Torritix.SccmPlugin.AMTPlugin.Presentation.UserControls.Common;
    using Torritix.SccmPlugin.AMTPlugin.Presentation.ViewModels;
    using Utils.Logging;
    using System.Windows;
    using System.Windows.Controls;
    #endregion

    /// <summary>
    /// Interaction logic for IntelManageabilityConfiguration.xaml
    /// </summary>
    public partial class IntelManageabilityConfiguration : UserControl, IValidatePage
    {
        private MainWindow win;

        public IntelManageabilityConfiguration()
        {
            InitializeComponent();
            win = (MainWindow)System.Windows.Application.Current.MainWindow;
            this.Loaded += IntelManageabilityConfiguration_Loaded;
        }

        /// <summary>
        /// Fails only when both combo boxes remain at index 0; desktop at 0 with mobile at 2
        /// passes. On failure, the main window shows the Err_NoPwrPckg warning.
        /// </summary>
        public bool Validate()
        {
            bool isValid = true;

            if (cbDeskPwrPack.SelectedIndex == 0 && cbMblPwrPack.SelectedIndex == 0)
            {
                win.ShowWarningMessageBox(Presentation.Properties.Settings.Default.Err_NoPwrPckg, true);
                isValid = false;
            }

            return isValid;
        }

        /// <summary>
        /// If the main window's view model is of another type, the error is logged and the data
        /// context is left unchanged.
        /// </summary>
        private void IntelManageabilityConfiguration_Loaded(object sender, RoutedEventArgs e)
        {
            ConfigureIntelManageabilityModel vm = win.ViewModel as ConfigureIntelManageabilityModel;
            if (vm == null)
            {
                Torritix.SccmPlugin.AMTPlugin.Utils.Logging.Log.write(Torritix.SccmPlugin.AMTPlugin.Utils.LogLevel.Error, "Invalid model in IntelManageabilityConfiguration_Loaded");
                return;
            }
            this.DataContext = vm;
        }
    }
}
