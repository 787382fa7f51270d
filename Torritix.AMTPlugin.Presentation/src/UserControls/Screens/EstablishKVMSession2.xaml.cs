/*
 * Shows a single-client picker bound to the main window's KVM model and, on validation, saves the
 * chosen client and asks KVMFacade to open a KVM session for it, alerting the user if that fails.
 * The page passes only when the single-selection check succeeds and the session call returns true.
 */
using Torritix.AMTPlugin.Business.Repository;
using Torritix.AMTPlugin.Presentation.UserControls.Common;
using Torritix.AMTPlugin.Presentation.ViewModels;
using System.Windows;
using System.Windows.Controls;

namespace Torritix.AMTPlugin.Presentation.UserControls.Screens
{
    /// <summary>
    /// Interaction logic for EstablishKVMSession2.xaml
    /// </summary>
    public partial class EstablishKVMSession2 : UserControl, IValidatePage
    {
        MainWindow win;
        /// <summary>
        /// Creates a new instance of EstablishKVMSession2
        /// </summary>
        public EstablishKVMSession2()
        {
            InitializeComponent();

            win = Application.Current.MainWindow as MainWindow;
            Loaded += new System.Windows.RoutedEventHandler(EstablishKVMSession2_Loaded);
        }

        private EstablishKVMSessionModel GetViewModel()
        {
            return win.ViewModel as EstablishKVMSessionModel;
        }

        void EstablishKVMSession2_Loaded(object sender, RoutedEventArgs e)
        {
            EstablishKVMSessionModel model = GetViewModel();
            // Without a matching model this returns silently, with no log entry, and DataContext
            // stays unset.
            if (null == model) { return; }

            // Create binding for view model
            DataContext = model;
        }

        #region IPage Members

        public bool Validate()
        {
            bool bRetVal = false;
            EstablishKVMSessionModel model = GetViewModel();
            if (ValidateModel(model))
            {
                // Runs only after ValidateModel accepted and saved the selection; a false result
                // shows the localized failure alert and the page reports invalid.
                bRetVal = KVMFacade.EstablishKVMSession(model.Client); 
                if (!bRetVal)
                   App.Instance.ShowWindowAlert("localOpsKvmFailed", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            return bRetVal;
        }

        private bool ValidateModel(EstablishKVMSessionModel model)
        {
            // Validate selected client count.
            if (selClients.ValidateSingleSelection())
            {
                // The selection is stored only once the single-selection check passes; otherwise
                // nothing is saved and false is returned.
                selClients.SaveSingleSelectedClient();
                return true;
            }

            // Finished with validation, return whether successful.
            return false;
        }

        #endregion


    }
}
