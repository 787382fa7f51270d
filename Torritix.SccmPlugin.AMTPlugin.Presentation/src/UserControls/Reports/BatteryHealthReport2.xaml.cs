/*
 * A report page binds to the BatteryHealthReportModel held by the main window and, on validation,
 * turns the embedded schedule control's input into a saved task. The view model is not stored here
 * but is looked up on the window each time it is needed. When the page loads, it becomes the
 * DataContext. Validate runs the schedule checks, writes the scheduled time onto the model's task
 * and saves the task through TaskHelper. Only after a successful save does it execute the task
 * queue command.
 */
using Torritix.SccmPlugin.AMTPlugin.Presentation.Common;
using Torritix.SccmPlugin.AMTPlugin.Presentation.UserControls.Common;
using Torritix.SccmPlugin.AMTPlugin.Presentation.ViewModels;
using Torritix.SccmPlugin.AMTPlugin.Utils.Logging;
using Microsoft.Windows.Controls;

using System.Windows;

using System.Windows.Controls;
using Torritix.SccmPlugin.AMTPlugin.Utils;
using Torritix.SccmPlugin.AMTPlugin.Data.Tasks;
using Torritix.SccmPlugin.AMTPlugin.Presentation.ScreenOptions;


namespace Torritix.SccmPlugin.AMTPlugin.Presentation.UserControls.Reports
{
    /// <summary>
    /// Interaction logic for BatteryHealthReport2.xaml
    /// </summary>
    public partial class BatteryHealthReport2 : UserControlHelper, IValidatePage
    {
        private MainWindow win;

        public BatteryHealthReport2()
        {
            InitializeComponent();

            win = (MainWindow)System.Windows.Application.Current.MainWindow;            
            this.Loaded += BatteryHealthReport2_Loaded;

        }//End Constructor

        #region Helper methods        

        /// <summary>
        /// View model is always stored on the main window
        /// </summary>
        /// <returns></returns>
        private BatteryHealthReportModel GetViewModel()
        {
            // The as cast yields null when the window holds a different kind of model.
            return win.ViewModel as BatteryHealthReportModel;            
        }
        #endregion

        #region Event Handlers

        /// <summary>
        /// All data should be loaded on the event here.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BatteryHealthReport2_Loaded(object sender, RoutedEventArgs e)
        {            
           
            BatteryHealthReportModel viewModel = GetViewModel();
            // In that case the error is logged and the DataContext is left unchanged.
            if (viewModel == null)
            {
                Log.write(LogLevel.ERROR, "Invalid model in BatteryHealthReport2_Loaded");                
                return;
            }
                 
            this.DataContext = viewModel;
            
        }//End BatteryHealthReport2_Loaded 
        #endregion

        #region IValidatePage Members

        public bool Validate()
        {
            
            bool success = this.schedTask.Validate();
            if (success)
            {
                // Validate does not check this model for null as the Loaded handler does.
                BatteryHealthReportModel viewModel = this.GetViewModel();

                // Passing true means a "run now" choice, with no calendar date, is scheduled at
                // the current time.
                viewModel.Task.ScheduledTime = this.schedTask.GetScheduledDateTime(true);

                // The save result replaces success, so valid input still makes Validate return
                // false when saving fails.
                success = TaskHelper.CreateOrUpdateTask(viewModel.Task);

                if (success)
                {
                    // Moving to the task queue happens only after the task was created or updated.
                    MainView.TaskQueueCommand.Execute(null, null);
                }
            }


            return success;
        }

        #endregion
    }
}
