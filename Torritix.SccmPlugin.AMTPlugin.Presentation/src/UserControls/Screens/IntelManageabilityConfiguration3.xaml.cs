/*
 * Code-behind for a configuration screen: on load it binds to the main window's
 * ConfigureIntelManageabilityModel, and on validation it reads the schedule from the schedTask
 * control, saves the task through TaskHelper and, when saving succeeds, runs the task queue
 * command.
 */
using System.Windows;
using System.Windows.Controls;
using Torritix.SccmPlugin.AMTPlugin.Presentation.UserControls.Common;
using Torritix.SccmPlugin.AMTPlugin.Presentation.ViewModels;
using Torritix.SccmPlugin.AMTPlugin.Utils;
using Torritix.SccmPlugin.AMTPlugin.Utils.Logging;
using Torritix.SccmPlugin.AMTPlugin.Presentation.Common;

namespace Torritix.SccmPlugin.AMTPlugin.Presentation.UserControls.Screens
{
    /// <summary>
    /// Interaction logic for IntelManageabilityConfiguration3.xaml
    /// </summary>
    public partial class IntelManageabilityConfiguration3 : UserControlHelper, IValidatePage
    {
        private MainWindow win;

        public IntelManageabilityConfiguration3()
        {
            InitializeComponent();

            this.win = (MainWindow)Application.Current.MainWindow;
            this.Loaded += IntelManageabilityConfiguration3_Loaded;
        }

        #region helper methods
        private ConfigureIntelManageabilityModel GetViewModel()
        {
            return win.ViewModel as ConfigureIntelManageabilityModel;
        }

        #endregion helper methods

        #region event handlers
        private void IntelManageabilityConfiguration3_Loaded(object sender, RoutedEventArgs e)
        {
            ConfigureIntelManageabilityModel viewModel = GetViewModel();
            // A view model of another type is logged and the DataContext is left unchanged.
            if (viewModel == null)
            {
                Log.write(LogLevel.Warn, "Invalid model in IntelManageabilityConfiguration3_Loaded");
                return;
            }

            this.DataContext = viewModel;
        }

        #endregion event handlers

        #region IValidatePage Members

        public bool Validate()
        {
            // The schedule control is checked first so an invalid schedule stops validation before
            // anything is saved.
            bool result = schedTask.Validate();
            if (result)
            {
                ConfigureIntelManageabilityModel viewModel = GetViewModel();
                // The schedule is stored on the task before saving so the saved task carries it.
                viewModel.Task.ScheduledTime = schedTask.GetScheduledDateTime(true);

                // The save result becomes this page's validation result, and a failed save skips
                // the task queue command.
                result = TaskHelper.CreateOrUpdateTask(viewModel.Task);
                if (result)
                    MainView.TaskQueueCommand.Execute(null, null);
            }

            return result;
        }
        #endregion
    }
}
