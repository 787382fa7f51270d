using System.Windows;
using System.Windows.Controls;

using Torritix.AMTPlugin.Data.Tasks;
using Torritix.AMTPlugin.Presentation.Common;
using Torritix.AMTPlugin.Presentation.Properties;
using Torritix.AMTPlugin.Presentation.ViewModels;
using Torritix.AMTPlugin.Utils.Logging;
using Torritix.AMTPlugin.Presentation.UserControls.Common;

namespace Torritix.AMTPlugin.Presentation.UserControls.Screens
{
    /// <summary>
    /// Interaction logic for BIOSPassword3.xaml
    /// </summary>
    public partial class BIOSPassword3 : UserControlHelper, IValidatePage
    {
        #region Members

        /// <summary>
        /// Application main window
        /// </summary>
        private MainWindow win;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="BIOSPassword3" /> class.
        /// </summary>
        public BIOSPassword3()
        {
            InitializeComponent();
            win = (MainWindow)Application.Current.MainWindow;
            Loaded += BIOSPassword3_Loaded;
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// Gets the view model of the main window.
        /// </summary>
        /// <returns>BIOSPasswordModel</returns>
        private BIOSPasswordModel GetViewModel()
        {
            return win.ViewModel as BIOSPasswordModel;
        }

        /// <summary>
        /// Called when screen is loaded.
        /// </summary>
        private void BIOSPassword3_Loaded(object sender, RoutedEventArgs e)
        {
            BIOSPasswordModel model = GetViewModel();
            if (model != null)
            {
                DataContext = model;
                model.OnPropertyChanged("ClearOrSetAdminPassword");
                model.OnPropertyChanged("ClearOrSetSystemPassword");
            }
        }

        #endregion

        #region IValidatePage members

        /// <summary>
        /// Validates the selection made on the user interface
        /// </summary>
        public bool Validate()
        {
            bool status = schedTask.Validate();

            if (status)
            {
                BIOSPasswordModel model = GetViewModel();
                model.Task.ScheduledTime = schedTask.GetScheduledDateTime(true);
                status = TaskHelper.CreateOrUpdateTask(model.Task);
                if (status)
                {
                    MainView.TaskQueueCommand.Execute(null, null);
                }
            }
               
            return status;
        }

        #endregion
    }
}
