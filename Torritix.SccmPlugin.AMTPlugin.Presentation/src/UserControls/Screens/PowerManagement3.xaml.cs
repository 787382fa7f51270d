/*
 * Code-behind for the power management screen. It binds to the PowerManagementModel found on the
 * main window when loaded. Validate checks the schedule control, copies its time onto the model's
 * task, stores the task through TaskHelper, and runs the task queue command once that succeeds.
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
	/// Interaction logic for PowerManagement3.xaml
	/// </summary>
	public partial class PowerManagement3 : UserControlHelper, IValidatePage
	{
        private MainWindow win;

        public PowerManagement3()
        {
            InitializeComponent();
            // Throws if Application.Current.MainWindow is any other window type.
            win = (MainWindow)Application.Current.MainWindow;

            this.Loaded += PowerManagement3_Loaded;
        }

        private PowerManagementModel GetViewModel()
        {
            return win.ViewModel as PowerManagementModel;
        }

        void PowerManagement3_Loaded(object sender, RoutedEventArgs e)
        {
            var model = GetViewModel();

            // When the main window's model is not a PowerManagementModel, it is logged and nothing
            // is bound.
            if (model == null)
            {
                Log.write(LogLevel.CrtError, "Invalid model in PowerManagement3_Loaded");
                return;
            }

			this.DataContext = model;
		}

        public bool Validate()
        {
            var valid = schedTask.Validate();

            // A failed schedule check returns false before the task is touched.
            if (valid == true)
            {
                var model = this.GetViewModel();

				model.Task.ScheduledTime = schedTask.GetScheduledDateTime(true);

                valid = TaskHelper.CreateOrUpdateTask(model.Task);

				if (valid == true)
				{
					// Skipped when CreateOrUpdateTask returns false.
					MainView.TaskQueueCommand.Execute(null, null);
				}
            }

            return valid;
        }
    }
}
