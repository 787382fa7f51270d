/*
 * A wizard page that opens a KVM session for one selected client. On load it binds to the main
 * window's current view model, but only when that model is an EstablishKVMSessionModel. Validate
 * first checks and saves the single client picked in selClients. It then calls
 * KVMFacade.EstablishKVMSession with the model's client and shows an error alert if that fails.
 * The page passes only when both the selection and the session succeed.
 */
using System.Windows.Controls;
using Torritix.SccmPlugin.AMTPlugin.Presentation.ViewModels;
using Torritix.SccmPlugin.AMTPlugin.Business.Repository;
using Torritix.SccmPlugin.AMTPlugin.Data.Tasks;
using Torritix.SccmPlugin.AMTPlugin.Presentation.UserControls.Common;
using Torritix.SccmPlugin.AMTPlugin.Utils.Logging;
using System.Windows;

namespace Torritix.SccmPlugin.AMTPlugin.Presentation.UserControls.Screens
{
    /// <summary>
    /// Interaction logic for EstablishKVMSession.xaml
    /// </summary>
    public partial class EstablishKVMSession2 : UserControl, IValidatePage
    {
        private MainWindow win;
        public EstablishKVMSession2()
        {
            InitializeComponent();

            // The main window is cached once at construction; if Application.Current.MainWindow is
            // not a MainWindow, the cast throws InvalidCastException.
            win = (MainWindow)Application.Current.MainWindow;
            this.Loaded += new RoutedEventHandler(EstablishKVMSession2_Loaded);
        }

        private EstablishKVMSessionModel GetViewModel()
        {
            return win.ViewModel as EstablishKVMSessionModel;
        }

        void EstablishKVMSession2_Loaded(object sender, RoutedEventArgs e)
        {
            EstablishKVMSessionModel viewModel = GetViewModel();

            // When the window holds a view model of another type, DataContext is left as it was.
            if (viewModel == null) 
            {
                return;
            }
            DataContext = viewModel;
        }        

        public bool Validate()
        {
            bool result = false;

            EstablishKVMSessionModel viewModel = GetViewModel();
            // A failed selection check returns false without any session attempt or alert here.
            if (ValidateModel(viewModel)) 
            {
                // The selection has already been saved by ValidateModel before viewModel.Client is
                // read here.
                result = KVMFacade.EstablishKVMSession(viewModel.Client);

                if (!result)
                { 
                    App.Instance.ShowWindowAlert("localOpsKvmFailed", MessageBoxButton.OK, MessageBoxImage.Error);
                }
            }
        
            return result;
        }

        private bool ValidateModel(EstablishKVMSessionModel model)
        {
            // Saving happens only after the single-selection check passes, so a failed check
            // leaves the stored selection untouched.
            if (selClients.ValidateSingleSelection())
            {
                selClients.SaveSingleSelectedClient();
                return true;
            }
            return false;
        }
    }
}
