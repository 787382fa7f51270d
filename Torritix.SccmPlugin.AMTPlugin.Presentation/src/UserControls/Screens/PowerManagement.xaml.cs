/*
 * Binds a power-management screen to the main window's view model and checks its input before the
 * wizard moves on. On Loaded, the window's current ViewModel becomes the DataContext only when it
 * is a PowerManagementModel. Validate is the IValidatePage check that the wizard's Next/Finish
 * handler calls, where false cancels the click.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Torritix.SccmPlugin.AMTPlugin.Presentation.UserControls.Common;
using Torritix.SccmPlugin.AMTPlugin.Utils.Logging;
using Torritix.SccmPlugin.AMTPlugin.Presentation.ViewModels;
using Torritix.SccmPlugin.AMTPlugin.Presentation.Properties;

namespace Torritix.SccmPlugin.AMTPlugin.Presentation.UserControls.Screens
{
    /// <summary>
    /// Interaction logic for PowerManagement.xaml
    /// </summary>
    public partial class PowerManagement : UserControl, IValidatePage
    {
        private MainWindow win;

        public PowerManagement()
        {
            InitializeComponent();
            win = (MainWindow)Application.Current.MainWindow;
            Loaded += new RoutedEventHandler(PowerManagement_Loaded);
        }

        void PowerManagement_Loaded(object sender, RoutedEventArgs e)
        {
            // A null or other model type is logged, and any earlier DataContext is left in place.
            PowerManagementModel m = win.ViewModel as PowerManagementModel;
            if (null == m)
            {
                Log.write( Torritix.SccmPlugin.AMTPlugin.Utils.LogLevel.ERROR, "Invalid model in PowerManagement_Loaded" );
                return;
            }
            this.DataContext = m;
        }

        public bool Validate()
        {
            Boolean result = true;
            // Selected index 0 counts as no power command chosen, so the user is shown an error
            // tied to the combo box.
            if (cbPwrCtrl.SelectedIndex == 0)
            {
                result = false;
                win.ShowMessageBox(Settings.Default.Err_NoPwrCmd, true, cbPwrCtrl);
            }

            return result;
        }    
    }
}
