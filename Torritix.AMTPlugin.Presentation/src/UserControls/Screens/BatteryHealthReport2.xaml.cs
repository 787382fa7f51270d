/*
 * Backs a scheduling screen for a battery health report task. The main window is captured at
 * construction, and its view model becomes the data context on load when it is a
 * BatteryHealthReportModel. Validate stores the chosen schedule on the model's task, saves the
 * task and then runs the task queue command.
 */
using System.Windows;
using System.Windows.Controls;

using Torritix.AMTPlugin.Presentation.UserControls.Common;
using Torritix.AMTPlugin.Presentation.ViewModels;
using Torritix.AMTPlugin.Presentation.Common;
using Torritix.AMTPlugin.Data.Tasks;
namespace Torritix.AMTPlugin.Presentation.UserControls.Screens
{
    /// <summary>
    /// Interaction logic for BatteryHealthReport.xaml
    /// </summary>
    public partial class BatteryHealthReport2 : UserControlHelper, IValidatePage
    {
        private MainWindow win;
        public BatteryHealthReport2()
        {
            InitializeComponent();
            win = (MainWindow)Application.Current.MainWindow;
            this.Loaded += new RoutedEventHandler(BatteryHealthReport2_Loaded);
        }

        private BatteryHealthReportModel GetViewModel()
        {
            return win.ViewModel as BatteryHealthReportModel;
        }

        private void BatteryHealthReport2_Loaded(object sender, RoutedEventArgs e)
        {
            BatteryHealthReportModel model = GetViewModel();
            // A view model of another type leaves the data context unset and only logs a debug
            // message.
            if (model == null)
            {
                Torritix.AMTPlugin.Utils.Logging.Log.write(Torritix.AMTPlugin.Utils.LogLevel.DEBUG, "GUI-BHS1: Invalid model");
                return;
            }

            //Set the user control's data context to our view model.
            this.DataContext = model;
        }

        #region IValidatePage Members

        public bool Validate()
        {
            // Each step runs only when the previous one returned true, and the last result reached
            // is returned.
            bool err = schedTask.Validate();

            if (err)
            {
                BatteryHealthReportModel model = GetViewModel();
                model.Task.ScheduledTime = schedTask.GetScheduledDateTime(true);
                err = TaskHelper.CreateOrUpdateTask(model.Task);

                if (err)
                {
                    MainView.TaskQueueCommand.Execute(null, null);
                }
            }

            return err;
        }

        #endregion
    }
}
