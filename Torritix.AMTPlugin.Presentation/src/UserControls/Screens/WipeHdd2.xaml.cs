/*
 * Binds the hard-disk wipe client-selection step to the main window's WipeHddModel and, on
 * validation, delegates to the embedded client selector.
 */
using System.Windows;
using System.Windows.Controls;
using Torritix.AMTPlugin.Presentation.UserControls.Common;
using Torritix.AMTPlugin.Presentation.ViewModels;
using Torritix.AMTPlugin.Utils.Logging;

namespace Torritix.AMTPlugin.Presentation.UserControls.Screens
{
    /// <summary>
    /// Interaction logic for WipeHdd2.xaml
    /// </summary>
    public partial class WipeHdd2 : UserControl, IValidatePage
    {
        readonly MainWindow win;
        public WipeHdd2()
        {
            this.InitializeComponent();
            win = (MainWindow)Application.Current.MainWindow;
            this.Loaded += WipeHdd2Loaded;
        }

        private void WipeHdd2Loaded(object sender, RoutedEventArgs e)
        {
            var model = win.ViewModel as WipeHddModel;
            if (model == null)
            {
                Log.write(Utils.LogLevel.ERROR, "GUI-WIM1: Invalid model");
                return;
            }
            this.DataContext = model;
        }

        public bool Validate()
        {
            // Selected clients are saved only when the selector's own validation passes, so
            // nothing is saved when that check fails.
            var isValid = selClients.Validate();
            if (isValid) selClients.SaveSelectedClients();
            return isValid;
        }
    }
}
