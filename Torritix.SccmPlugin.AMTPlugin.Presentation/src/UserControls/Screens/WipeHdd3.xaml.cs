/*
 * Screen code-behind for scheduling a wipe task. On load it binds to a WipeHddModel taken from the
 * main window. On validation it checks the schedule control, stamps the chosen time onto the
 * model's task, creates or updates that task, and then runs the task queue command. If any step
 * fails, Validate returns false.
 */
using System.Windows;
using System.Windows.Controls;
using Torritix.SccmPlugin.AMTPlugin.Data.Tasks;
using Torritix.SccmPlugin.AMTPlugin.Presentation.Common;
using Torritix.SccmPlugin.AMTPlugin.Presentation.UserControls.Common;
using Torritix.SccmPlugin.AMTPlugin.Presentation.ViewModels;
using Torritix.SccmPlugin.AMTPlugin.Utils;
using Torritix.SccmPlugin.AMTPlugin.Utils.Logging;

namespace Torritix.SccmPlugin.AMTPlugin.Presentation.UserControls.Screens
{
    /// <summary>
    /// Interaction logic for WipeHdd3.xaml
    /// </summary>
    public partial class WipeHdd3 : UserControlHelper, IValidatePage
    {
        private MainWindow win;

        public WipeHdd3()
        {
            InitializeComponent();
            win = (MainWindow)System.Windows.Application.Current.MainWindow;
            this.Loaded += new RoutedEventHandler(WipeHdd3Loaded);

        }
        private WipeHddModel GetViewModel()
        {
            return win.ViewModel as WipeHddModel;
        }

        private void WipeHdd3Loaded(object sender, RoutedEventArgs e)
        {
            WipeHddModel model = GetViewModel();
            if (model == null)
            {
                Log.write(LogLevel.ERROR, "Invalid model in WipeHdd3_Loaded");
                return;
            }
            DataContext = model;
        }

        public bool Validate()
        {
            bool status = schedTask.Validate();
            if (status)
            {
                WipeHddModel model = GetViewModel();
                // The time must be set before CreateOrUpdateTask so that the stored task carries
                // it.
                model.Task.ScheduledTime = schedTask.GetScheduledDateTime(true);

                status = TaskHelper.CreateOrUpdateTask(model.Task);
                if (status)
                {
                    // Runs only after a successful save, with a null parameter and a null target.
                    MainView.TaskQueueCommand.Execute(null, null);
                }
            }
            return status;
        }
    }
}
