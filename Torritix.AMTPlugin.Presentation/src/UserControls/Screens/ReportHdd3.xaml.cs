using System.Windows;
using System.Windows.Controls;
using Torritix.AMTPlugin.Data.Tasks;
using Torritix.AMTPlugin.Presentation.Common;
using Torritix.AMTPlugin.Presentation.Properties;
using Torritix.AMTPlugin.Presentation.ViewModels;
using Torritix.AMTPlugin.Utils;
using Torritix.AMTPlugin.Utils.Logging;
using Torritix.AMTPlugin.Presentation.UserControls.Common;

namespace Torritix.AMTPlugin.Presentation.UserControls.Screens
{
    /// <summary>
    /// Interaction logic for ReportHdd3.xaml
    /// </summary>
    public partial class ReportHdd3 : UserControlHelper, IValidatePage
    {
        /// <summary>
        /// Application main window
        /// </summary>
        private MainWindow win;

        /// <summary>
        /// Initializes a new instance of the <see cref="ReportHdd3" /> class.
        /// </summary>
        public ReportHdd3()
        {
            InitializeComponent();
            win = (MainWindow)Application.Current.MainWindow;
            Loaded += ReportHdd3Loaded;
        }

        /// <summary>
        /// Gets the view model of the main window.
        /// </summary>
        /// <returns>RetrieveWipeDataModel</returns>
        private RetrieveWipeDataModel GetViewModel()
        {
            return win.ViewModel as RetrieveWipeDataModel;
        }

        /// <summary>
        /// Called when ReportHdd3 screen is loaded.
        /// </summary>
        /// <param name="sender">The sender</param>
        /// <param name="e">The event arguments</param>
        private void ReportHdd3Loaded(object sender, RoutedEventArgs e)
        {
            RetrieveWipeDataModel model = GetViewModel();
            if (model == null)
            {
                Log.write(LogLevel.ERROR, "GUI-WHN1:Invalid model");
                return;
            }
            DataContext = model;
        }

        #region IValidatePage members

        /// <summary>
        /// Validates the data on the screen
        /// </summary>
        /// <returns>True if the selections made on the screen are valid, false otherwise</returns>
        public bool Validate()
        {
            bool status = schedTask.Validate();

            if (status)
            {
                RetrieveWipeDataModel model = GetViewModel();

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
