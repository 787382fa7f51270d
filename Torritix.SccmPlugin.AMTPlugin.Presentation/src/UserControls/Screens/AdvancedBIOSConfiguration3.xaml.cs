/*
 * Code-behind for a scheduling screen of the advanced BIOS configuration task. On load it binds to
 * the AdvancedBIOSConfigurationModel held by the main window and refreshes the selections combo
 * box. Validate checks the schedule control, stores the chosen time on the model's task, saves the
 * task, and runs the task queue command once the save succeeds.
 */
using System.Windows;
using System.Windows.Controls;
using Torritix.SccmPlugin.AMTPlugin.Business.Types;
using Torritix.SccmPlugin.AMTPlugin.Data.Tasks;
using Torritix.SccmPlugin.AMTPlugin.Presentation.UserControls.Common;
using Torritix.SccmPlugin.AMTPlugin.Presentation.ViewModels;

namespace Torritix.SccmPlugin.AMTPlugin.Presentation.UserControls.Screens
{
    /// <summary>
    /// Interaction logic for AdvancedBIOSConfiguration3.xaml
    /// </summary>
    public partial class AdvancedBIOSConfiguration3 : UserControlHelper, IValidatePage
    {
        private MainWindow win;

        public AdvancedBIOSConfiguration3()
        {
            InitializeComponent();
            win = (MainWindow)Application.Current.MainWindow;

            // The view model is looked up when the control loads, not in the constructor.
            Loaded += new RoutedEventHandler(AdvancedBIOSConfiguration3_Loaded);
        }

        private AdvancedBIOSConfigurationModel GetViewModel()
        {
            return win.ViewModel as AdvancedBIOSConfigurationModel;
        }

        private void AdvancedBIOSConfiguration3_Loaded(object sender, RoutedEventArgs e)
        {
            AdvancedBIOSConfigurationModel model = GetViewModel();
            // If the main window holds a model of another type, the screen stays unbound and only
            // an error is logged.
            if (model == null)
            {
                Utils.Logging.Log.write(Utils.LogLevel.error, "Invalid model in AdvancedBIOSConfiguration3_Loaded");
                return;
            }
            base.DataContext = model;

            // The combo box's ItemsSource binding is refreshed only after DataContext has been
            // set.
            Presentation.Common.XamlCodeBehindHelper.UpdateTarget(cbSelections);
        }
        #region IValidatePage Members

        public bool Validate()
        {
            // Nothing is saved unless the schedule control validates. The task queue command runs
            // only when CreateOrUpdateTask reports success, and its result becomes the page's
            // result.
            bool isValid = schedTask.Validate();
            if (isValid)
            {
                AdvancedBIOSConfigurationModel model = GetViewModel();
                model.Task.ScheduledTime = schedTask.GetScheduledDateTime(true);
                isValid = Presentation.Common.TaskHelper.CreateOrUpdateTask(model.Task);
                if (isValid)
                    MainView.TaskQueueCommand.Execute(null, null);
            }
            return isValid;
        }

        #endregion
    }
}
