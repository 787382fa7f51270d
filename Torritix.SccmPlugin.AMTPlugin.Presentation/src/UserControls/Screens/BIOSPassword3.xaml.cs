/*
 * Scheduling screen for the BIOS password task. On load it binds to the BIOSPasswordModel held by
 * the main window. Validate saves the task with the time chosen in the schedule control.
 */
using System.Windows;
using System.Windows.Controls;
using Torritix.SccmPlugin.AMTPlugin.Business.Repository;
using Torritix.SccmPlugin.AMTPlugin.Data.Tasks;
using Torritix.SccmPlugin.AMTPlugin.Presentation.UserControls.Common;
using Torritix.SccmPlugin.AMTPlugin.Presentation.ViewModels;

namespace Torritix.SccmPlugin.AMTPlugin.Presentation.UserControls.Screens
{
    /// <summary>
    /// Interaction logic for BIOSPassword3.xaml
    /// </summary>
    public partial class BIOSPassword3 : UserControlHelper, IValidatePage
    {
        private MainWindow win;

        public BIOSPassword3()
        {
            InitializeComponent();
            win = (MainWindow)Application.Current.MainWindow;

            Loaded += new RoutedEventHandler(BIOSPassword3_Loaded);
        }

        private BIOSPasswordModel GetViewModel()
        {
            return win.ViewModel as BIOSPasswordModel;
        }

        private void BIOSPassword3_Loaded(object sender, RoutedEventArgs e)
        {
            BIOSPasswordModel model = GetViewModel();
            // A model of another type is ignored here and nothing is logged.
            if (model != null)
            {
                base.DataContext = model;//doing this here assures that the controls get bound with data befor using them in code
                // Raising these two change notifications after DataContext is set makes the newly
                // bound controls read the current ClearOrSet values.
                model.OnPropertyChanged("ClearOrSetAdminPassword");
                model.OnPropertyChanged("ClearOrSetSystemPassword");
            }
        }

        #region IValidatePage Members

        public bool Validate()
        {
            // Steps run in a fixed order: schedule check, store the time, save the task, and run
            // the task queue command only if the save succeeded.
            bool isValid = schedTask.Validate();
            if (isValid)
            {
                BIOSPasswordModel model = GetViewModel();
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
