using System.Windows;
using System.Windows.Controls;
using Torritix.SccmPlugin.AMTPlugin.Utils;
using Torritix.SccmPlugin.AMTPlugin.Utils.Logging;
using Torritix.SccmPlugin.AMTPlugin.Presentation.UserControls.Common;
using Torritix.SccmPlugin.AMTPlugin.Presentation.ViewModels;
using Torritix.SccmPlugin.AMTPlugin.Presentation.Common;

namespace Torritix.SccmPlugin.AMTPlugin.Presentation.UserControls.Screens
{
    /// <summary>
    /// Interaction logic for BootConfiguration3.xaml
    /// </summary>
    public partial class BootConfiguration3 : UserControlHelper,  IValidatePage
    {
        #region Member Variables

        MainWindow win;

        #endregion

        #region Constructors

        /// <summary>
        /// Constructor. Perform basic setup for this object.
        /// </summary>
        public BootConfiguration3()
        {
            InitializeComponent();
            win = (MainWindow)Application.Current.MainWindow;
            this.Loaded += new RoutedEventHandler(BootConfiguration3_Loaded); 
        }
        #endregion

        #region VMUIBinding

        private BootConfigurationModel GetViewModel()
        {
            return (win.ViewModel as BootConfigurationModel);
        }
        /// <summary>
        /// This method is called when the page has finished loading.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BootConfiguration3_Loaded(object sender, RoutedEventArgs e)
        {
            BootConfigurationModel vm = GetViewModel();
            if (vm == null)
            {
                Log.write(LogLevel.ERROR, "Invalid model in BootConfiguration3_Loaded");
                return;
            }
            this.DataContext = vm;

            // Trigger property change so all the ComboBoxItem items for "boot order" can execute
            // the code to mark as selected.
            vm.OnPropertyChanged("BootOrder");
        }
        #endregion

        #region Validate and Cancel

        /// <summary>
        /// This method is used to validate the information entered by the user.
        /// </summary>
        /// <returns></returns>
        public bool Validate()
        {
            bool ok = this.schedTask.Validate();
            if (ok)
            {
                BootConfigurationModel vm = GetViewModel();
                vm.Task.ScheduledTime = this.schedTask.GetScheduledDateTime(true);
                ok = TaskHelper.CreateOrUpdateTask(vm.Task);
                if (ok)
                {
                    MainView.TaskQueueCommand.Execute(null, null);
                }
            }

            return ok;
        }

        #endregion Validate and Cancel
    }
}
