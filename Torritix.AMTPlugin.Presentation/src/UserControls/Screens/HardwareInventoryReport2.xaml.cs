using System.Windows;
using System.Windows.Controls;
using Torritix.AMTPlugin.Data.Tasks;
using Torritix.AMTPlugin.Presentation.Common;
using Torritix.AMTPlugin.Presentation.UserControls.Common;
using Torritix.AMTPlugin.Presentation.ViewModels;
using Torritix.AMTPlugin.Utils;
using Torritix.AMTPlugin.Utils.Logging;

namespace Torritix.AMTPlugin.Presentation.UserControls.Screens
{
    /// <summary>
    /// Interaction logic for HardwareInventoryReport2.xaml
    /// </summary>
    public partial class HardwareInventoryReport2 : UserControlHelper, IValidatePage
    {
        private MainWindow win;

        public HardwareInventoryReport2()
        {
            this.InitializeComponent();
            this.win = (MainWindow)System.Windows.Application.Current.MainWindow;
            this.Loaded += new RoutedEventHandler(this.HardwareInventoryReport2_Loaded);
        }

        /// <summary>
        /// Helper to return specific model for this report type
        /// </summary>
        /// <returns></returns>
        private HardwareInventoryReportModel GetViewModel()
        {
            return this.win.ViewModel as HardwareInventoryReportModel;
        }

        #region IValidatePage Members


        /// <summary>
        /// Saves and queues the task as a side effect, so each successful call writes the task
        /// again.
        /// </summary>
        public bool Validate()
        {
            // Validate Part Two of the graphical report
            bool isValid = this.schedTask.Validate();

            if (isValid)
            {
                // Get a reference to the view model - the current page is the ReportPartTwo UserControl
                HardwareInventoryReportModel imvModel = this.GetViewModel();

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
                    // Queueing is triggered only after a successful save.
                    MainView.TaskQueueCommand.Execute(null, null);
                }
            }

            return isValid;
        }

        /// <summary>
        /// Helper method to gain a reference to the view model
        /// and set it as the DataContext for this user control
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void HardwareInventoryReport2_Loaded(object sender, RoutedEventArgs e)
        {
            HardwareInventoryReportModel viewModel = this.GetViewModel();

            // Logged without throwing; the page then has no DataContext and its bindings show
            // nothing.
            if (viewModel == null)
            {
                Log.write(LogLevel.WARN, "GUI-HIS1: Invalid model");
                return;
            }
            this.DataContext = viewModel;
        }
        #endregion
    
    }
}
