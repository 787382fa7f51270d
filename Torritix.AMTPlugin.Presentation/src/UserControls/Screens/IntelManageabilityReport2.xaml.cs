using System.Windows;
using System.Windows.Controls;
using Torritix.AMTPlugin.Data.Tasks;
using Torritix.AMTPlugin.Presentation.Common;
using Torritix.AMTPlugin.Presentation.ViewModels;
using Torritix.AMTPlugin.Presentation.UserControls.Common;
using Torritix.AMTPlugin.Utils;
using Torritix.AMTPlugin.Utils.Logging;

namespace Torritix.AMTPlugin.Presentation.UserControls.Screens
{
	/// <summary>
	/// Interaction logic for IntelManageabilityReport2.xaml
	/// </summary>
	public partial class IntelManageabilityReport2 : UserControlHelper, IValidatePage
	{
        private MainWindow win;

		public IntelManageabilityReport2()
		{
			this.InitializeComponent();
            this.win = (MainWindow)System.Windows.Application.Current.MainWindow;
            this.Loaded += new RoutedEventHandler(this.IntelManageabilityReport2_Loaded);
        }

        /// <summary>
        /// Helper to return specific model for this report type
        /// </summary>
        /// <returns></returns>
		private IntelManageabilityReportModel GetViewModel()
		{
            return this.win.ViewModel as IntelManageabilityReportModel;
		}

        #region IValidatePage Members

        /// <summary>
        /// Saves and queues the task as a side effect, so calling it again creates or updates the
        /// task once more.
        /// </summary>
        public bool Validate()
        {
            // Validate Part Two of the graphical report
            bool isValid = this.schedTask.Validate();

            // The model is only touched after the schedule is valid, so a rejected page leaves the
            // task unchanged.
            if (isValid)
            {
                // Get a reference to the view model - the current page is the ReportPartTwo UserControl
                IntelManageabilityReportModel imvModel = this.GetViewModel();

                // Set the scheduled execution date
                imvModel.Task.ScheduledTime = this.schedTask.GetScheduledDateTime(true);

                // Create / Update / run the task.
                isValid = TaskHelper.CreateOrUpdateTask(imvModel.Task);

                // Just look after the execution part here; none of the 
                // CreateOrUpdateTask methods is capable of parsing the 
                // View Model data, they only use the Task.Clients collection (used to ref *only* - the view model
                // uses the AllClients + SelectedClients combo)
                if (isValid)
                {
                    // The queue command only runs after a successful save, so a failed save never
                    // queues a stale task.
                    MainView.TaskQueueCommand.Execute(null, null);
                }
            }

            return isValid;
        }

        #endregion

        /// <summary>
        /// Helper method to gain a reference to the view model
        /// and set it as the DataContext for this user control
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void IntelManageabilityReport2_Loaded(object sender, RoutedEventArgs e)
        {
            IntelManageabilityReportModel viewModel = this.GetViewModel();

            // A wrong model type is logged and the page is left without a DataContext, so its
            // bindings stay empty.
            if (viewModel == null)
            {
                Log.write(LogLevel.WARN, "GUI-IMM1: Invalid model");
                return;
            }
            this.DataContext = viewModel;
        }

	}
}
