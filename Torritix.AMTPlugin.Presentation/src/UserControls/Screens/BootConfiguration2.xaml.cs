/*
 * Boot-configuration wizard page. On load it takes the main window's view model as its
 * DataContext, and as an IValidatePage it blocks moving on until its client selector validates.
 */
using System.Windows;
using System.Windows.Controls;
using Torritix.AMTPlugin.Presentation.UserControls.Common;
using Torritix.AMTPlugin.Presentation.ViewModels;
using Torritix.AMTPlugin.Utils;
using Torritix.AMTPlugin.Utils.Logging;

namespace Torritix.AMTPlugin.Presentation.UserControls.Screens {
    
    
    /// <summary>
    /// BootConfiguration2
    /// </summary>
    public partial class BootConfiguration2 : UserControl, IValidatePage {
        
        private MainWindow win;
        
        /// <summary>
        /// BootConfiguration2 Constructor
        /// </summary>
        public BootConfiguration2() {
            this.InitializeComponent();
            
            // The main window is read once here; it supplies the view model at load time.
            this.win = ((MainWindow)(global::System.Windows.Application.Current.MainWindow));
            this.Loaded += new System.Windows.RoutedEventHandler(this.BootConfiguration2_Loaded);
        }
        
        private void BootConfiguration2_Loaded(object sender, RoutedEventArgs e) {
            // If the main window holds another model type, an error is logged and the DataContext
            // is left unset.
            BootConfigurationModel model = this.win.ViewModel as BootConfigurationModel;
            if (model == null) {
                Log.write(LogLevel.Error, "GUI-BCM1: Invalid model");
                return;
            }
            
            this.DataContext = model;
        }
        
        public bool Validate() {
            bool isValid = this.selClients.Validate();
            if (isValid) {
                // Selected clients are saved only after validation passes; nothing is saved on a
                // failed check.
                this.selClients.SaveSelectedClients();
            }
            
            return isValid;
        }
    }
}
