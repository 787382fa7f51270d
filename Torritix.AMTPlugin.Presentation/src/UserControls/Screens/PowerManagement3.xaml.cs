/*
 * The scheduling page for power management tasks. On load it binds to the window's
 * PowerManagementModel. Validate follows a fixed order: check the schedule control, copy its date
 * and time onto the model's task, create or update the task, and run the main view's task queue
 * command only if the save succeeded.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

using Torritix.AMTPlugin.Business;
using Torritix.AMTPlugin.Presentation.ViewModels;
using Torritix.AMTPlugin.Presentation.UserControls.Common;
using Torritix.AMTPlugin.Business.Enums;
using Torritix.AMTPlugin.Presentation.Common;
using Torritix.AMTPlugin.Utils;
using Torritix.AMTPlugin.Utils.Logging;

namespace Torritix.AMTPlugin.Presentation.UserControls.Screens
{
    /// <summary>
    /// The PowerManagement UserControl
    /// </summary>
    public partial class PowerManagement3 : UserControlHelper, IValidatePage
    {
        #region Screen Control fields

        /// <summary>
        /// Set in the constructor and used only to reach the window's current view model.
        /// </summary>
        MainWindow win;

        #endregion Screen Control fields

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the PowerManagement3 class.
        /// </summary>
        public PowerManagement3()
        {
            InitializeComponent();
            win = (MainWindow)System.Windows.Application.Current.MainWindow;
            this.Loaded += new RoutedEventHandler(PowerManagement3_Loaded);                      
        }

        #endregion Constructor

        #region Private Methods

        private PowerManagementModel GetViewModel()
        {
            // Returns null when the window's view model is not a PowerManagementModel; Loaded
            // guards against that.
            return win.ViewModel as PowerManagementModel;
        }

        private void PowerManagement3_Loaded(object sender, RoutedEventArgs e)
        {
            PowerManagementModel viewModel = GetViewModel();
            if (viewModel == null)
            {
                // Logs and returns, leaving the page without a DataContext.
                Log.write(LogLevel.CRITICAL, "GUI-PMN1: Invalid model");
                return;
            }

            this.DataContext = viewModel;
        }

        #endregion Private Methods 

        #region IValidatePage Members

        /// <summary>
        /// Performs validation on the page.
        /// </summary>
        public bool Validate()
        {
            // An invalid date or time entry ends validation before the task is touched.
            if (!schedTask.Validate())
                return false;

            PowerManagementModel viewModel = GetViewModel();

            // The scheduled time is written only after the schedule check passes, so the task
            // never receives an unchecked value.
            viewModel.Task.ScheduledTime = schedTask.GetScheduledDateTime(true);
                      

            // Create the Task
            bool result = TaskHelper.CreateOrUpdateTask(viewModel.Task);
            // On a failed save, the task queue command is skipped and false is returned.
            if (result)
            {
                // The task queue command runs with a null parameter and a null target.
                MainView.TaskQueueCommand.Execute(null, null);
            }

            return result;
        }
        #endregion IValidatePage Members
    }
}
