/*
 * Code-behind for the hard disk report screen: once loaded it binds to the main window's view
 * model if that model is a RetrieveWipeDataModel. As an IValidatePage it passes only when the
 * embedded client selector validates, saving the selection at that point.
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
    /// Interaction logic for ReportHdd2.xaml
    /// </summary>
    public partial class ReportHdd2 : UserControl, Common.IValidatePage
    {
        #region Private members

        /// <summary>
        /// Main window captured at construction and used to fetch the view model on each load.
        /// </summary>
        MainWindow win;

        #endregion

        #region ReportHdd2 Constructor 

        public ReportHdd2()
        {
            InitializeComponent();
            // App.Current.MainWindow must already be a MainWindow when the control is built, or
            // the cast throws.
            this.win = (MainWindow)App.Current.MainWindow;
            this.Loaded += new RoutedEventHandler(ReportHdd2Loaded);
        }

        #endregion
       
        #region Event Handlers

        /// <summary>
        /// Loaded event Handler for the hard disk report screen
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ReportHdd2Loaded(object sender, RoutedEventArgs e)
        {
            var model = win.ViewModel as RetrieveWipeDataModel;
            // When the model is missing or of another type, the error is logged and DataContext
            // keeps its inherited value.
            if (model == null)
            {
                Log.write(LogLevel.ERROR, "GUI-WHM1: Invalid model");
                return;
            }

            DataContext = model;
        }

        /// <summary>
        /// Validate function used to select clients
        /// </summary>
        /// <returns></returns>
        public bool Validate()
        {
            // Saving happens only on success; a failed check returns false and saves nothing.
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
