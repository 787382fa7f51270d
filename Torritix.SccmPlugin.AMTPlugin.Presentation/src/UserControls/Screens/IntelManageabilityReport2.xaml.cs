/*
 * Backs a wizard screen that binds itself to the main window's view model once loaded and saves
 * its scheduled task when validated. Validate checks the schedule control first, copies the chosen
 * date-time into the model's task, and stores the task. The task-queue command runs only if that
 * save succeeds.
 */
using System.Windows;
using System.Windows.Controls;
using Torritix.SccmPlugin.AMTPlugin.Presentation.Common;
using ViewModel = Torritix.SccmPlugin.AMTPlugin.Presentation.ViewModels;
using Torritix.SccmPlugin.AMTPlugin.Presentation.UserControls.Common;
using Data = Torritix.SccmPlugin.AMTPlugin.Data;
using Torritix.SccmPlugin.AMTPlugin.Utils.Logging;
using LogLevel = Torritix.SccmPlugin.AMTPlugin.Utils.LogLevel;


namespace Torritix.SccmPlugin.AMTPlugin.Presentation.UserControls.Screens
{
    /// <summary>
    /// Interaction logic for IntelManageabilityReport2.xaml
    /// </summary>
    public partial class IntelManageabilityReport2 : UserControlHelper, IValidatePage
    {
        MainWindow win;

        public IntelManageabilityReport2()
        {
            InitializeComponent();

            // The main window is captured once here, but its ViewModel is read again on every
            // GetViewModel call, so later model changes are seen.
            this.win = (MainWindow)Application.Current.MainWindow;

            this.Loaded += new RoutedEventHandler(IntelManageabilityReport2_Loaded);
        }

        private ViewModel.IntelManageabilityReportModel GetViewModel()
        {
            return win.ViewModel as ViewModel.IntelManageabilityReportModel;
        }

        void IntelManageabilityReport2_Loaded(object sender, RoutedEventArgs e)
        {
            var viewModel = GetViewModel();

            // If the window's model is not the expected type, the error is logged and DataContext
            // stays unset, leaving the bindings empty.
            if (viewModel == null)
            {
                Log.write(LogLevel.ERROR, "Invalid model in IntelManageabilityReport2_Loaded");
                return;
            }

            this.DataContext = viewModel;
        }

        public bool Validate()
        {
            bool valid = schedTask.Validate();

            if (valid)
            {
                var viewModel = GetViewModel();

                //passed validation, let's assign the datetime value and save.
                viewModel.Task.ScheduledTime = schedTask.GetScheduledDateTime(true);

                //commit any changes to the database
                valid = TaskHelper.CreateOrUpdateTask(viewModel.Task);

                // At this point valid holds the save result, so a failed save makes Validate
                // return false and skips the queue command.
                if (valid)
                    MainView.TaskQueueCommand.Execute(null, null);
            }

            return valid;
        }
    }
}
