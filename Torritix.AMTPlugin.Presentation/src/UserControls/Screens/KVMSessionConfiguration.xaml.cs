/*
 * Gives the KVM session settings screen its data and its save step. The constructor stores the
 * main window and waits for Loaded, at which point the control binds to the window's current view
 * model, but only if that model is a KVMSessionConfigurationModel. Validate saves that model. Only
 * a successful save shows an alert and a status message.
 */
namespace Torritix.AMTPlugin.Presentation.UserControls.Screens
{
    using System.Windows;
    using System.Windows.Controls;
    using Torritix.AMTPlugin.Presentation.UserControls.Common;
    using Torritix.AMTPlugin.Utils;
    using Torritix.AMTPlugin.Utils.Logging;
    using Torritix.AMTPlugin.Presentation.ViewModels;

    /// <summary>
    /// Interaction logic for kvmsessionconfiguration.xaml
    /// </summary>
    public partial class KVMSessionConfiguration : UserControl, IValidatePage
    {
        MainWindow win;

        public KVMSessionConfiguration()
        {
            InitializeComponent();
            // The cast throws InvalidCastException if the application's main window is not a
            // MainWindow.
            win = (MainWindow)Application.Current.MainWindow;
            Loaded += new RoutedEventHandler(KVMSessionConfiguration_Loaded);
        }

        /// <summary>
        /// Updates the GUI with the model properties
        /// </summary>
        void KVMSessionConfiguration_Loaded(object sender, RoutedEventArgs e)
        {
            KVMSessionConfigurationModel model = win.ViewModel as KVMSessionConfigurationModel;

            if (model == null)
            {
                Log.write(LogLevel.DEBUG, "GUI-KSL Invalid model");
                return;
            }

            this.DataContext = model;
        }

        public bool Validate()
        {
            KVMSessionConfigurationModel model = win.ViewModel as KVMSessionConfigurationModel;
            bool saved = model.Save();

            // Both the alert and the status text use the same resource key, so one string drives
            // both messages.
            if (saved)
            {
                App.Instance.ShowWindowAlert("localPreferenceSaved", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                win.uiMainView.SetStatus(win.GetResource("localPreferenceSaved"));
            }

            return saved;
        }

    }
}
