/*
 * The scheduling page for the same BIOS configuration model. On load it binds to the model and
 * refreshes the cbSelections binding target. On validation it checks the schedule control, copies
 * the chosen date and time onto the model's task, then creates or updates that task. Only when
 * that save succeeds does it run the main view's task queue command.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using Torritix.AMTPlugin.Business;
using Torritix.AMTPlugin.Data.Tasks;
using Torritix.AMTPlugin.Presentation.ViewModels;
using Torritix.AMTPlugin.Presentation.UserControls.Common;
using Torritix.AMTPlugin.Utils;
using Torritix.AMTPlugin.Utils.Logging;
using Torritix.AMTPlugin.Presentation.Common;

namespace Torritix.AMTPlugin.Presentation.UserControls.Screens
{
    /// <summary>
    /// The AdvancedBIOSConfiguration UserControl
    /// </summary>
    public partial class AdvancedBIOSConfiguration3 : UserControlHelper, IValidatePage
    {
        #region Screen Control fields

        /// <summary>
        /// Set in the constructor; used only to reach the window's current view model.
        /// </summary>
        private MainWindow win;

        #endregion Screen Control fields

        #region Constructor 

        /// <summary>
        /// Initializes a new instance of the AdvancedBIOSConfiguration3 class.
        /// </summary>
        public AdvancedBIOSConfiguration3()
        {
            InitializeComponent();
            win = (MainWindow)System.Windows.Application.Current.MainWindow;
            this.Loaded += new RoutedEventHandler(AdvancedBIOSConfiguration3_Loaded);            
        }

        #endregion Constructor

        #region Private Methods

        private AdvancedBIOSConfigurationModel GetViewModel() 
        {
            return win.ViewModel as AdvancedBIOSConfigurationModel;
        }

        #endregion

        #region Event Handlers

        private void AdvancedBIOSConfiguration3_Loaded(object sender, RoutedEventArgs e)
        {
            AdvancedBIOSConfigurationModel viewModel = GetViewModel();
            if (viewModel == null)
            {
                Log.write(LogLevel.CRITICAL, "GUI-ABN1: Invalid model");
                return;
            }

            // Save the data context
            this.DataContext = viewModel;  
            // This is called after DataContext is assigned, so it acts on bindings that now
            // resolve against this model.
            XamlCodeBehindHelper.UpdateTarget(this.cbSelections);
        }

        #endregion Event Handlers

        #region IValidatePage Members

        /// <summary>
        /// Performs validation on the page.
        /// </summary>
        public bool Validate()
        {
            // validate the user's date/time entry
            if (!schedTask.Validate())
                return false;

            // Get the viewmodel
            AdvancedBIOSConfigurationModel viewModel = GetViewModel();

            // Only save to the viewModel if ready 
            viewModel.Task.ScheduledTime = schedTask.GetScheduledDateTime(true);                     

            // Create & save the Task
            bool result = TaskHelper.CreateOrUpdateTask(viewModel.Task);
            // The result of the create-or-update call decides both the return value and whether
            // the task queue is run.
            if (result)
            {
                // Runs only after a successful save, with both the command parameter and the
                // target passed as null.
                MainView.TaskQueueCommand.Execute(null, null);
            }

            // False leaves the task unsaved from this page's view, whether the schedule check or
            // the save failed.
            return result;
        }

        #endregion IValidatePage Members
    }
}
