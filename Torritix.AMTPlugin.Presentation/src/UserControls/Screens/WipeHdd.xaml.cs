/*
 * Binds the disk-wipe screen to the main window's WipeHddModel when the control loads; unlike the
 * other screens here it doesn't implement IValidatePage, so it has no Validate step.
 */
using System.Windows;
using System.Windows.Controls;
using Torritix.AMTPlugin.Presentation.UserControls.Common;
using Torritix.AMTPlugin.Presentation.ViewModels;
using Torritix.AMTPlugin.Utils;
using Torritix.AMTPlugin.Utils.Logging;

namespace Torritix.AMTPlugin.Presentation.UserControls.Screens
{
    /// <summary>
    /// Interaction logic for WipeHdd.xaml
    /// </summary>
    public partial class WipeHdd : UserControl
    {
        MainWindow win;

        /// <summary>
        /// Creates a new instance of WipeHdd
        /// </summary>
        public WipeHdd()
        {
            InitializeComponent();

            win = Application.Current.MainWindow as MainWindow;
            Loaded += new RoutedEventHandler(WipeHdd_Loaded);
        }

        void WipeHdd_Loaded(object sender, System.Windows.RoutedEventArgs e)
        {
            WipeHddModel model = win.ViewModel as WipeHddModel;
            // A missing or mismatched view model is logged and leaves the control without a
            // DataContext.
            if (null == model)
            {
                Log.write(LogLevel.ERROR, "GUI-WIL1: Invalid model");
                return;
            }
            
            // Create binding for view model
            DataContext = model;
        }
    }
}
