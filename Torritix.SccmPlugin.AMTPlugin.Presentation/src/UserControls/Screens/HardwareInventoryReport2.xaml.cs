/*
 * Code-behind for the hardware inventory report screen. On load it binds to the
 * HardwareInventoryReportModel that the main window holds. On validation it checks the schedule
 * control, copies the chosen time onto the model's task, saves the task through TaskHelper, and
 * only then runs the task queue command.
 */
using System.Windows;
using Torritix.SccmPlugin.AMTPlugin.Presentation.ViewModels;
using Torritix.SccmPlugin.AMTPlugin.Presentation.UserControls.Common;
using Torritix.SccmPlugin.AMTPlugin.Presentation.Common;
using Torritix.SccmPlugin.AMTPlugin.Utils;
using Torritix.SccmPlugin.AMTPlugin.Utils.Logging;

namespace Torritix.SccmPlugin.AMTPlugin.Presentation.UserControls.Screens
{
	/// <summary>
	/// Interaction logic for HardwareInventoryReport2.xaml
	/// </summary>
	public partial class HardwareInventoryReport2 : UserControlHelper, IValidatePage
	{
        /// <summary>
        /// Held for the control's lifetime; its ViewModel is read again on each GetViewModel call.
        /// </summary>
        private MainWindow win;

        public HardwareInventoryReport2()
        {
            InitializeComponent();
            // The cast throws if the application's main window is not a MainWindow.
            win = (MainWindow)Application.Current.MainWindow;

            this.Loaded += HardwareInventoryReport2_Loaded;
        }

        private HardwareInventoryReportModel GetViewModel()
        {
            return win.ViewModel as HardwareInventoryReportModel;
        }

        void HardwareInventoryReport2_Loaded(object sender, RoutedEventArgs e)
        {
            var model = GetViewModel();

            // A missing or differently typed view model is logged, and DataContext is left
            // unchanged.
            if (model == null)
            {
                Log.write(LogLevel.CrtError, "Invalid model in HardwareInventoryReport2_Loaded");
                return;
            }

			this.DataContext = model;
		}

        public bool Validate()
        {
            var valid = schedTask.Validate();

            // Each step runs only when the one before returned true, so the first false is
            // returned and later steps are skipped.
            if (valid == true)
            {
                var model = this.GetViewModel();

				model.Task.ScheduledTime = schedTask.GetScheduledDateTime(true);

                valid = TaskHelper.CreateOrUpdateTask(model.Task);

				if (valid == true)
				{
					// Runs only after the task was created or updated successfully.
					MainView.TaskQueueCommand.Execute(null, null);
				}
            }

            return valid;
        }
    }
}
