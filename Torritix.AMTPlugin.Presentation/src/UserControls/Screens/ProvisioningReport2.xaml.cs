/*
 * Hosts the provisioning report screen and binds it to the main window's ProvisioningReportModel
 * when loaded. Validation first checks the schedule control, then copies the chosen time into the
 * model's task and creates or updates that task. The task queue command runs only after the save
 * succeeds.
 */
using Torritix.AMTPlugin.Presentation.Common;
using Torritix.AMTPlugin.Presentation.UserControls.Common;
using Torritix.AMTPlugin.Presentation.ViewModels;
using Torritix.AMTPlugin.Utils;
using Torritix.AMTPlugin.Utils.Logging;
using System.Windows;
using System.Windows.Controls;

namespace Torritix.AMTPlugin.Presentation.UserControls.Screens
{
    /// <summary>
    /// User control provisioning report
    /// </summary>
    public partial class ProvisioningReport2 : UserControlHelper, IValidatePage
    {
        private MainWindow win;

        /// <summary>
        /// Initializes a new instance of the <see cref="ProvisioningReport2"/> class.
        /// </summary>
        public ProvisioningReport2()
        {
            this.InitializeComponent();
            win = (MainWindow)Application.Current.MainWindow;
            this.Loaded += ProvisioningReport2_Loaded;
        }

        /// <summary>
        /// Reads win.ViewModel on every call rather than caching it, so it returns whatever model
        /// is current, or null if that model is not a ProvisioningReportModel.
        /// </summary>
        private ProvisioningReportModel GetViewModel()
        {
            return win.ViewModel as ProvisioningReportModel;
        }

        private void ProvisioningReport2_Loaded(object sender, System.Windows.RoutedEventArgs e)
        {
            var viewModel = GetViewModel();
            if (viewModel == null)
            {
                Log.write(LogLevel.ERROR, "GUI-PRM Invalid model");
                return;
            }
            this.DataContext = viewModel;
        }

        /// <summary>
        /// Validates this instance.
        /// </summary>
        /// <returns>is validate? </returns>
        public bool Validate()
        {
            bool isValidate = schedTask.Validate();
            if (isValidate)
            {
                // Assumes the current model is a ProvisioningReportModel; a null here makes the
                // next line throw NullReferenceException.
                ProvisioningReportModel viewModel = GetViewModel();
                // The time is set before CreateOrUpdateTask so that the stored task carries the
                // chosen schedule.
                viewModel.Task.ScheduledTime = this.schedTask.GetScheduledDateTime(true);

                // The save result replaces the validation result, so a failed save reports the
                // page as invalid.
                isValidate = TaskHelper.CreateOrUpdateTask(viewModel.Task);

                if (isValidate)
                    MainView.TaskQueueCommand.Execute(null, null);
            }

            return isValidate;
        }
    }
}
