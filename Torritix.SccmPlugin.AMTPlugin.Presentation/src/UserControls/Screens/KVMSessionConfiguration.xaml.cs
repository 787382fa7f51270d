/*
 * A wizard page for KVM session preferences that binds to the main window's view model when it is
 * a KVMSessionConfigurationModel, and logs an error otherwise. Validate saves that model and
 * returns the result of Save. On success it shows an information alert and sets the main view's
 * status text from the same "localPreferenceSaved" resource.
 */
using System.Windows.Controls;
using Torritix.SccmPlugin.AMTPlugin.Presentation.ViewModels;
using Torritix.SccmPlugin.AMTPlugin.Presentation.UserControls.Common;
using Torritix.SccmPlugin.AMTPlugin.Utils;
using Torritix.SccmPlugin.AMTPlugin.Utils.Logging;
using System.Windows;

namespace Torritix.SccmPlugin.AMTPlugin.Presentation.UserControls.Screens
{
    /// <summary>
    /// Interaction logic for KVMSessionConfiguration.xaml
    /// </summary>
    public partial class KVMSessionConfiguration : UserControl, IValidatePage
    {
        private MainWindow win;
        public KVMSessionConfiguration()
        {
            InitializeComponent();

            win = (MainWindow)Application.Current.MainWindow;
            this.Loaded += new RoutedEventHandler(KVMSessionConfiguration_Loaded);
        }

        void KVMSessionConfiguration_Loaded(object sender, RoutedEventArgs e)
        {
            // The model is read from the window on each load, not kept in a field.
            KVMSessionConfigurationModel viewModel = win.ViewModel as KVMSessionConfigurationModel;

            if (viewModel == null)
            {
                Log.write(LogLevel.ERROR, "Invalid model in KVMSessionConfiguration_Loaded");
                return;
            }

            DataContext = viewModel;
        }

        public bool Validate()
        {
            // Validate reads the model from the window again rather than from DataContext.
            KVMSessionConfigurationModel model = win.ViewModel as KVMSessionConfigurationModel;
            bool result = model.Save();

            // When Save fails, no message is shown here; only false is returned.
            if (result)
            {
                App.Instance.ShowWindowAlert("localPreferenceSaved", MessageBoxButton.OK, MessageBoxImage.Information);
                win.uiMainView.SetStatus(win.GetResource("localPreferenceSaved"));
            }
        
            return result;
        }
    }
}
