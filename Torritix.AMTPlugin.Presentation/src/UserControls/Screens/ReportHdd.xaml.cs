/*
 * Binds the hard-disk report screen to the main window's WipeHddModel when it loads, logging an
 * error and leaving DataContext unset if the window holds another model.
 */
using System.Windows;
using System.Windows.Controls;
using Torritix.AMTPlugin.Presentation.ViewModels;
using Torritix.AMTPlugin.Utils.Logging;

namespace Torritix.AMTPlugin.Presentation.UserControls.Screens
{
    /// <summary>
    /// Interaction logic for ReportHdd.xaml
    /// </summary>
    public partial class ReportHdd : UserControl
    {
        readonly MainWindow win;

        public ReportHdd()
        {
            this.InitializeComponent();
            win = (MainWindow)Application.Current.MainWindow;
            this.Loaded += WipeHdd_Loaded;
        }

        private void WipeHdd_Loaded(object sender, RoutedEventArgs e)
        {
            // The WipeHdd2 screen uses this same WipeHddModel type.
            var model = win.ViewModel as WipeHddModel;
            if (model == null)
            {
                Log.write(Utils.LogLevel.ERROR, "GUI-WHL1: Invalid model");
                return;
            }
            this.DataContext = model;
        }
    }
}
