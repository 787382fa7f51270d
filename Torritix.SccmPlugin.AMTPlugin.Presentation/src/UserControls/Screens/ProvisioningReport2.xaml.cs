/*
 * Screen for a provisioning report task. It binds to the main window's ProvisioningReportModel
 * when loaded. When validated, it checks the scheduling control, stores its time on the model's
 * task, saves the task through TaskHelper, and then runs MainView.TaskQueueCommand.
 */
using Torritix.SccmPlugin.AMTPlugin.Presentation.Common;
using Torritix.SccmPlugin.AMTPlugin.Presentation.Properties;
using Torritix.SccmPlugin.AMTPlugin.Presentation.UserControls.Common;
using Torritix.SccmPlugin.AMTPlugin.Presentation.ViewModels;
using Torritix.SccmPlugin.AMTPlugin.Utils;
using Torritix.SccmPlugin.AMTPlugin.Utils.Logging;
using System.Windows;
using System.Windows.Controls;


namespace Torritix.SccmPlugin.AMTPlugin.Presentation.UserControls.Screens
{
    /// <summary>
    /// Interaction logic for ProvisioningReport2.xaml
    /// </summary>
    public partial class ProvisioningReport2 : UserControlHelper, IValidatePage
    {
        private MainWindow win;

        public ProvisioningReport2()
        {
            InitializeComponent();
            win = (MainWindow)Application.Current.MainWindow;
            Loaded += ProvisioningReport2_Loaded;
        }

        /// <summary>
        /// Returns null when the main window's current view model is some other type.
        /// </summary>
        private ProvisioningReportModel GetViewModel()
        {
            return win.ViewModel as ProvisioningReportModel;
        }

        private void ProvisioningReport2_Loaded(object sender, RoutedEventArgs e)
        {
            var model = GetViewModel();
            // With the wrong model the error is logged and DataContext is left as it was.
            if (model == null)
            {
                Log.write(Torritix.SccmPlugin.AMTPlugin.Utils.LogLevel.ERROR, "Invalid model in ProvisioningReport2_Loaded");
                return;
            }
            this.DataContext = model;
        }

        #region IValidatePage Members

        /// <summary>
        /// Each step runs only if the one before succeeded. The result is false when the schedule
        /// is invalid or the save reports failure, and a host such as PreferencesMain's Save
        /// handler treats that as a failed page.
        /// </summary>
        public bool Validate()
        {
            bool isValidTask = schedTask.Validate();
            if (isValidTask)
            {
                var model = GetViewModel();
                model.Task.ScheduledTime = schedTask.GetScheduledDateTime(true);//always set the schedule time
                isValidTask = TaskHelper.CreateOrUpdateTask(model.Task);
                if (isValidTask)
                {
                    MainView.TaskQueueCommand.Execute(null, null);
                }
            }
            return isValidTask;
        }

        #endregion
    }
}
