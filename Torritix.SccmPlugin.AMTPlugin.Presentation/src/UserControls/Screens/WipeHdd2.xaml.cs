/*
 * Second wipe screen, bound to the same WipeHddModel type read from the main window at load. A
 * missing or mismatched model is logged, and the data context is left unset. It also validates as
 * a page: selClients checks the selection and saves it when valid.
 */
using System.Windows;
using System.Windows.Controls;
using Torritix.SccmPlugin.AMTPlugin.Presentation.UserControls.Common;
using Torritix.SccmPlugin.AMTPlugin.Presentation.ViewModels;
using Torritix.SccmPlugin.AMTPlugin.Utils;

namespace Torritix.SccmPlugin.AMTPlugin.Presentation.UserControls.Screens
{
    public partial class WipeHdd2 : UserControl, IValidatePage
    {
        private MainWindow win;

        public WipeHdd2()
        {
            InitializeComponent();
            win = (MainWindow)Application.Current.MainWindow;
            this.Loaded += WipeHdd2Loaded;
        }

        private void WipeHdd2Loaded(object sender, RoutedEventArgs e)
        {
            // The as-cast gives null for any other model type, which leads to the logged error
            // below.
            WipeHddModel model = win.ViewModel as WipeHddModel;
            if (model == null)
            {
                Utils.Logging.Log.write(LogLevel.Error, "Invalid model in WipeHdd2_Loaded");
                return;
            }
            this.DataContext = model;
        }

        public bool Validate()
        {
            // Returns selClients' verdict unchanged, after saving when that verdict is true.
            bool valid = selClients.Validate();
            if (valid)
            {
                selClients.SaveSelectedClients();
            }
            return valid;
        }
    }
}
