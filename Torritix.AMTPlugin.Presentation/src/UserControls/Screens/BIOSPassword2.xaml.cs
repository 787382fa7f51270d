/*
 * Code-behind for a screen that, once loaded, binds itself to the main window's current view model
 * if that model is a BIOSPasswordModel. As an IValidatePage it accepts the page only when the
 * embedded client selector validates, and saves the selection at that point.
 */
using System.Windows.Controls;
using System.Windows;
using Torritix.AMTPlugin.Presentation.ViewModels;
using Torritix.AMTPlugin.Utils;
using Torritix.AMTPlugin.Utils.Logging;
using Torritix.AMTPlugin.Data.Tasks;
using Torritix.AMTPlugin.Business.Repository;
using Torritix.AMTPlugin.Presentation.Properties;
using Torritix.AMTPlugin.Presentation.UserControls.Common;

namespace Torritix.AMTPlugin.Presentation.UserControls.Screens
{
    /// <summary>
    /// Interaction logic for BIOSPassword2.xaml
    /// </summary>
    public partial class BIOSPassword2 : UserControl, Common.IValidatePage
    {
        #region Private members

        /// <summary>
        /// Main window captured at construction; it supplies the view model on each load.
        /// </summary>
        MainWindow win;

        #endregion

        #region BIOSPassword2 Constructor 

        public BIOSPassword2()
        {
            InitializeComponent();
            // App.Current.MainWindow must already be a MainWindow when this control is
            // constructed, or the cast throws.
            this.win = (MainWindow)App.Current.MainWindow;
            this.Loaded += new RoutedEventHandler(BIOSPassword2_Loaded);
        }
        #endregion

        #region Private Method

        /// <summary>
        /// Helper function to get the view model
        /// </summary>
        /// <returns></returns>
        private BIOSPasswordModel GetViewModel()
        {
            // Returns null when the window's view model is of another type; the Loaded handler
            // checks for that.
            return win.ViewModel as BIOSPasswordModel;
        }

        #endregion
        
        #region Event Handlers

        /// <summary>
        /// Loaded event Handler for the BIOS password screen
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BIOSPassword2_Loaded(object sender, RoutedEventArgs e)
        {
            var model = GetViewModel();
            // With a wrong model the error is logged and DataContext is left as inherited from the
            // parent.
            if (model == null)
            {
                Log.write(LogLevel.ERROR, "GUI-BPM1: Invalid model");
                return;
            }

            // Runs on every Loaded event, so the screen picks up whatever model the window holds
            // at that moment.
            DataContext = model;
        }

        /// <summary>
        /// Validate function used to select clients
        /// </summary>
        /// <returns></returns>
        public bool Validate()
        {
            // Clients are saved only after validation succeeds; a failed check returns false
            // without saving.
            bool isValid = selClients.Validate();
            if (isValid)
            {
                this.selClients.SaveSelectedClients();
            }

            return isValid;
        }

        #endregion

       
    }
}
