/*
 * Screen bound to a BIOSPasswordModel taken from the main window's view model when the control
 * loads. GetViewModel does the typed lookup and returns null for any other model type. In that
 * case the load handler logs an error and leaves the data context as it was. Page validation is
 * handed to selClients.
 */
using System.Windows;
using System.Windows.Controls;
using Torritix.SccmPlugin.AMTPlugin.Presentation.UserControls.Common;
using Torritix.SccmPlugin.AMTPlugin.Presentation.ViewModels;
using Torritix.SccmPlugin.AMTPlugin.Utils;

namespace Torritix.SccmPlugin.AMTPlugin.Presentation.UserControls.Screens
{
    public partial class BIOSPassword2 : UserControl, IValidatePage
    {
        private MainWindow win;

        public BIOSPassword2()
        {
            InitializeComponent();
            win = (MainWindow)Application.Current.MainWindow;
            this.Loaded += BIOSPassword2_Loaded;
        }

        private BIOSPasswordModel GetViewModel()
        {
            // The as-cast yields null instead of throwing when the window holds a model of another
            // type.
            return win.ViewModel as BIOSPasswordModel;
        }

        private void BIOSPassword2_Loaded(object sender, RoutedEventArgs e)
        {
            BIOSPasswordModel model = GetViewModel();
            if (model == null)
            {
                Utils.Logging.Log.write(LogLevel.Error, "Invalid model in BIOSPassword2_Loaded");
                return;
            }
            this.DataContext = model;
        }

        public bool Validate()
        {
            // A valid selection is saved before true is returned; an invalid one is returned as
            // false without saving.
            bool valid = selClients.Validate();
            if (valid)
            {
                selClients.SaveSelectedClients();
            }
            return valid;
        }
    }
}
