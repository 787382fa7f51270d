/*
 * Screen bound to the main window's WipeHddModel once loaded. Any other model type is logged as an
 * error, and the data context is left unset. Unlike the second wipe screen, it does not take part
 * in page validation.
 */
using System.Windows;
using System.Windows.Controls;
using Torritix.SccmPlugin.AMTPlugin.Presentation.ViewModels;
using Torritix.SccmPlugin.AMTPlugin.Utils;

namespace Torritix.SccmPlugin.AMTPlugin.Presentation.UserControls.Screens
{
    public partial class WipeHdd : UserControl
    {
        private MainWindow win;

        public WipeHdd()
        {
            InitializeComponent();
            win = (MainWindow)Application.Current.MainWindow;
            this.Loaded += WipeHdd_Loaded;
        }

        private void WipeHdd_Loaded(object sender, RoutedEventArgs e)
        {
            // The model is read at load time, so it must already be on the window when the control
            // is shown.
            WipeHddModel model = win.ViewModel as WipeHddModel;
            if (model == null)
            {
                Utils.Logging.Log.write(LogLevel.Error, "Invalid model in WipeHdd_Loaded");
                return;
            }
            this.DataContext = model;
        }
    }
}
