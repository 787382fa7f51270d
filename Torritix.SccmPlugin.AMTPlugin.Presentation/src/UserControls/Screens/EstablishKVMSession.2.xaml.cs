/*
 * Code-behind for a KVM session screen: once loaded it binds itself to the main window's current
 * view model if that model is an EstablishKVMSessionModel, and as a validated page it always
 * reports success.
 */
using System.Windows;
using System.Windows.Controls;

using Torritix.SccmPlugin.AMTPlugin.Presentation.UserControls.Common;
using Torritix.SccmPlugin.AMTPlugin.Presentation.ViewModels;
using Torritix.SccmPlugin.AMTPlugin.Utils.Logging;

namespace Torritix.SccmPlugin.AMTPlugin.Presentation.UserControls.Screens
{
    /// <summary>
    /// Interaction logic for EstablishKVMSession.xaml
    /// </summary>
    public partial class EstablishKVMSession : UserControl,IValidatePage
    {
        private MainWindow win;

        public EstablishKVMSession()
        {
            InitializeComponent();

            this.win = (MainWindow)Application.Current.MainWindow;
            this.Loaded += EstablishKVMSession_Loaded;
        }

        #region helper methods
        private EstablishKVMSessionModel GetViewModel()
        {
            // Returns null when the window's current view model is of another type.
            return win.ViewModel as EstablishKVMSessionModel;
        }

        #endregion helper methods

        #region event handlers
        private void EstablishKVMSession_Loaded(object sender, RoutedEventArgs e)
        {
            EstablishKVMSessionModel viewModel = GetViewModel();
            

            // A model of another type yields null, which becomes the DataContext as is.
            this.DataContext = viewModel;
        }

        #endregion event handlers
        #region IValidatePage Members

        public bool Validate()
        {
            return true;
        }


     

        #endregion
    }
}
