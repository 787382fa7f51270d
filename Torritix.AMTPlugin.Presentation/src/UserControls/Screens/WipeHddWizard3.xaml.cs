/*
 * Code-behind for a wizard page that binds the main window's WipeHddModel as its DataContext. Its
 * Validate stores the time chosen in the schedTask control on the model's task, creates or updates
 * that task through TaskHelper, and on success runs the main view's task queue command.
 */
using System.Windows;
using Torritix.AMTPlugin.Data.Tasks;
using Torritix.AMTPlugin.Presentation.Common;
using Torritix.AMTPlugin.Presentation.Properties;
using Torritix.AMTPlugin.Presentation.UserControls.Common;
using Torritix.AMTPlugin.Presentation.ViewModels;
using Torritix.AMTPlugin.Utils.Logging;

namespace Torritix.AMTPlugin.Presentation.UserControls.Screens
{
    public partial class WipeHdd3 : UserControlHelper, IValidatePage
    {
        private MainWindow win;

        public WipeHdd3()
        {
            InitializeComponent();
            win = (MainWindow)Application.Current.MainWindow;
            this.Loaded += WipeHdd3Loaded;
        }

        WipeHddModel GetViewModel()
        {
            return win.ViewModel as WipeHddModel;
        }

        private void WipeHdd3Loaded(object sender, RoutedEventArgs e)
        {
            WipeHddModel viewModel = GetViewModel();

            if (viewModel == null)
            {
                Log.write(Utils.LogLevel.ERROR, "GUI-WIN1: Invalid model");
                return;
            }
			
            DataContext = viewModel;
        }

        /// <summary>
        /// Nothing is saved when the schedule control reports invalid input. The queue command runs
        /// only after CreateOrUpdateTask also succeeds.
        /// </summary>
        public bool Validate()
        {
            bool isValid = schedTask.Validate();

            if (isValid)
            {
                WipeHddModel viewModel = GetViewModel();

                // The time must be written before CreateOrUpdateTask so that the stored task
                // carries it.
                viewModel.Task.ScheduledTime = schedTask.GetScheduledDateTime(true);
				
                isValid = TaskHelper.CreateOrUpdateTask(viewModel.Task);
            }

            if (isValid)
                MainView.TaskQueueCommand.Execute(null, null);
            return isValid;
        }

    }
}
