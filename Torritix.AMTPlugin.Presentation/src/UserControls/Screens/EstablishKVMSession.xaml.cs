using System.Windows;
using System.Windows.Controls;
using Torritix.AMTPlugin.Data.Tasks;
using Torritix.AMTPlugin.Presentation.UserControls.Common;
using Torritix.AMTPlugin.Presentation.ViewModels;

namespace Torritix.AMTPlugin.Presentation.UserControls.Screens
{
    /// <summary>
    /// this is the wrapper class for the EstablishKvmSession Usercontrol.
    /// it contains everything necessary to operate the EstablishKvmSession usercontrol. 
    /// </summary>
    public partial class EstablishKVMSession : System.Windows.Controls.UserControl, IValidatePage
    {
        private MainWindow win;

        /// <summary>
        /// Default constructor for the establishkvmsession screen
        /// </summary>
        public EstablishKVMSession()
        {
            InitializeComponent();
            // Unlike ExportCertificateHash there is no design-mode check, so this cast runs in the
            // designer too.
            win = (MainWindow)Application.Current.MainWindow;
            Loaded += new RoutedEventHandler(EstablishKVMSession_Loaded);
        }

        /// <summary>
        /// Gets the ViewModel(EstablishKvmSessionModel) of the current Window.
        /// </summary>
        EstablishKVMSessionModel GetViewModel()
        {
            // Returns null when the window's ViewModel is of another type, and the page then has
            // no data context.
            return win.ViewModel as EstablishKVMSessionModel;
        }

        /// <summary>
        /// Handles the loaded event of the EstablishKVMSession UserControl
        /// assigns the value win.ViewModel to its Datacontext
        /// </summary>
        void EstablishKVMSession_Loaded(object sender, RoutedEventArgs e)
        {
            EstablishKVMSessionModel viewModel = GetViewModel();
            DataContext = viewModel;           
        }

        /// <summary>
        /// Validates the establishkvmsession screen
        /// </summary>
        /// <returns>Nothing is validated</returns>
        public bool Validate()
        {
            // Always passes, since this screen has no input to check.
            return true;
        }
    }
}
