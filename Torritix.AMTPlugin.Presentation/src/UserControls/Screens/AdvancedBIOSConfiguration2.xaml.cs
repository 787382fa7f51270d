/*
 * Binds this screen to the main window's current view model when it loads and, on validation,
 * checks the client selection and writes it to the task only when that check passes.
 */
using Torritix.AMTPlugin.Data.Tasks;
using Torritix.AMTPlugin.Presentation.UserControls.Common;
using Torritix.AMTPlugin.Presentation.ViewModels;
using Torritix.AMTPlugin.Utils;
using Torritix.AMTPlugin.Utils.Logging;
using System.Windows;
using System.Windows.Controls;

namespace Torritix.AMTPlugin.Presentation.UserControls.Screens
{
    /// <summary>
    /// Interaction logic for AdvancedBIOSConfiguration2.xaml
    /// </summary>
    public partial class AdvancedBIOSConfiguration2 : UserControl, IValidatePage
    {
        MainWindow win;

        public AdvancedBIOSConfiguration2()
        {
            InitializeComponent();

            // Only the window is captured here; its ViewModel is read later in Loaded, so the
            // model has to be in place before the control loads.
            win = Application.Current.MainWindow as MainWindow;
            Loaded += new RoutedEventHandler(AdvancedBIOSConfiguration2_Loaded);
        }

        void AdvancedBIOSConfiguration2_Loaded(object sender, RoutedEventArgs e)
        {
            AdvancedBIOSConfigurationModel model = win.ViewModel as AdvancedBIOSConfigurationModel;
            // When the window's view model is of another type, the error is logged and DataContext
            // stays unset, leaving the bindings empty.
            if (null == model)
            {
                Log.write(LogLevel.ERROR, "GUI-ABM1:  Invalid model ");
                return;
            }

            // Create binding for view model
            DataContext = model;
        }


        #region IValidatePage Members

        public bool Validate()
		{
            bool bRetVal = selClients.Validate();
            if (bRetVal)
				{
					// Save changes to the task
					selClients.SaveSelectedClients();
				}

            return bRetVal;
        }

        #endregion

    }
}
