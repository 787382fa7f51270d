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
    /// Interaction logic for IntelManageabilityConfiguration3.xaml
    /// </summary>
    public partial class IntelManageabilityConfiguration3 : UserControlHelper, IValidatePage
    {
        private MainWindow win;

        public IntelManageabilityConfiguration3()
        {
            this.InitializeComponent();
            this.win = (MainWindow)System.Windows.Application.Current.MainWindow;
            this.Loaded += new RoutedEventHandler(this.IntelManageabilityConfiguration3_Loaded);
        }

        /// <summary>
        /// Helper to return specific model for this configuration type
        /// </summary>
        /// <returns></returns>
        private ConfigureIntelManageabilityModel GetViewModel()
        {
            return this.win.ViewModel as ConfigureIntelManageabilityModel;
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
                ConfigureIntelManageabilityModel imvModel = this.GetViewModel();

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
                    // Only reached after CreateOrUpdateTask succeeds, so nothing unsaved is
                    // queued.
                    MainView.TaskQueueCommand.Execute(null, null);
                }
            }

            return isValid;
        }

        private void IntelManageabilityConfiguration3_Loaded(object sender, RoutedEventArgs e)
        {
            ConfigureIntelManageabilityModel viewModel = this.GetViewModel();

            // Logged without throwing; the page then has no DataContext and its bindings show
            // nothing.
            if (viewModel == null)
            {
                Log.write(LogLevel.WARN, "GUI-IMN1: Invalid model");
                return;
            }
            this.DataContext = viewModel;
        }

        #endregion
    }
}
