/*
 * Binds the power-control screen to the main window's power-management view model on load, and
 * refuses validation while the power command list is left at its first entry.
 */
using Torritix.AMTPlugin.Business.Repository;
using Torritix.AMTPlugin.Presentation.UserControls.Common;
using Torritix.AMTPlugin.Presentation.ViewModels;
using Torritix.AMTPlugin.Utils;
using Torritix.AMTPlugin.Utils.Logging;
using System.Windows;
using System.Windows.Controls;

namespace Torritix.AMTPlugin.Presentation.UserControls.Screens
{
    /// <summary>
    /// Interaction logic for PowerManagement.xaml
    /// </summary>
    public partial class PowerManagement : UserControl, IValidatePage
    {
        MainWindow win;

        public PowerManagement()
        {
            InitializeComponent();

            win = Application.Current.MainWindow as MainWindow;
            Loaded += new RoutedEventHandler(PowerManagement_Loaded);
        }

        void PowerManagement_Loaded(object sender, RoutedEventArgs e)
        {
            PowerManagementModel model = win.ViewModel as PowerManagementModel;
            if (null == model)
            {
                // If the main window's view model is not a PowerManagementModel, the error is
                // logged and no DataContext is set.
                Log.write(LogLevel.ERROR, "GUI-PML1: Invalid model");
                return;
            }

            // Create binding for view model
            DataContext = model;
        }

        #region IPage Members

        public bool Validate()
        {
            bool bRetVal = true;

            // Check to see that an option has been selected
            if (0 == cbPwrCtrl.SelectedIndex)
            {
                // Index 0 is treated as no command chosen, so the first entry never passes; a
                // SelectedIndex of -1 is not 0 and so does pass this check.
                bRetVal = false;
                win.ShowMessageBox(Properties.Settings.Default.Err_NoPwrCmd, true, cbPwrCtrl);
            }

            return bRetVal;
        }

        #endregion

    }
}
