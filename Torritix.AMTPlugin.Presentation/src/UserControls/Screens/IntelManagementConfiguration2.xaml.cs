using System.Windows;
using System.Windows.Controls;
using Torritix.AMTPlugin.Presentation.Common;
using Torritix.AMTPlugin.Presentation.ViewModels;
using Torritix.AMTPlugin.Presentation.UserControls.Common;
using Torritix.AMTPlugin.Utils;
using Torritix.AMTPlugin.Utils.Logging;

namespace Torritix.AMTPlugin.Presentation.UserControls.Screens
{
    /// <summary>
    /// Interaction logic for IntelManageabilityConfiguration2.xaml
    /// </summary>

    public partial class IntelManageabilityConfiguration2 : UserControl, IValidatePage
    {
        #region Properties
        /// <summary>
        /// The window is cast once in the constructor, so this control assumes the application's
        /// main window is a MainWindow.
        /// </summary>
        MainWindow win;
        #endregion

        #region Constructor
        public IntelManageabilityConfiguration2 ()
        {
            InitializeComponent () ;

            // keep a reference to the MainWindow
            win = (MainWindow) App.Current.MainWindow ;

            Loaded += new RoutedEventHandler (IntelManageabilityConfiguration2_Loaded) ;
        }

        private void IntelManageabilityConfiguration2_Loaded (object sender, RoutedEventArgs e)
        {
            // get the current data model
            ConfigureIntelManageabilityModel model = win.ViewModel as ConfigureIntelManageabilityModel ;
            
            // verify we're getting a valid model
            if (model == null) 
            { 
                // With a wrong model type the DataContext is left unset and the page shows no
                // bound data.
                Log.write (LogLevel.ERROR, "GUI-IMM1: Invalid model") ; 
                return ; 
            }

            // set the datacontext
            DataContext = model ;
        }
        #endregion

        #region IValidate
        /// <summary>
        /// Validate the Select client Control at the bottom of the page
        /// </summary>
        /// <returns></returns>
        public bool Validate()
        {
            // save any changed data to the model
            bool valid = selClients.Validate();
            // Selections are saved only after they pass validation, so a failed page leaves the
            // model unchanged.
            if (valid)
            {
                selClients.SaveSelectedClients();
            }
            return valid;
        }
        #endregion
    }
}
