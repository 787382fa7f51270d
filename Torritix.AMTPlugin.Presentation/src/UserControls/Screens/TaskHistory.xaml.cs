/*
 * Binds the task-history preferences screen to the main window's view model and, when validated,
 * saves the model, announces the save with an alert and a status-bar message, and accepts the
 * page.
 */
using System.Windows;
using System.Windows.Controls;
using Torritix.AMTPlugin.Presentation.UserControls.Common;
using Torritix.AMTPlugin.Presentation.ViewModels;
using Torritix.AMTPlugin.Utils;
using Torritix.AMTPlugin.Utils.Logging;

namespace Torritix.AMTPlugin.Presentation.UserControls.Screens
{
    /// <summary>
    /// Interaction logic for TaskHistory.xaml
    /// </summary>
    public partial class TaskHistory : UserControl, IValidatePage
    {
        MainWindow win;
        /// <summary>
        /// Copy of model.Limit taken each time the control loads.
        /// </summary>
        int lastLimit = 0;

        /// <summary>
        /// Creates a new instance of TaskHistory
        /// </summary>
        public TaskHistory()
        {
            InitializeComponent();

            win = Application.Current.MainWindow as MainWindow;
            Loaded += new RoutedEventHandler(TaskHistory_Loaded);
        }

        TaskHistoryModel GetViewModel()
        {
            return win.ViewModel as TaskHistoryModel;
        }

        void TaskHistory_Loaded(object sender, RoutedEventArgs e)
        {
            TaskHistoryModel model = GetViewModel();
            if (null == model)
            {
                Log.write(LogLevel.ERROR, "GUI-THL1: Invalid model");
                return;
            }

            // Create binding for view model
            DataContext = model;
            // Captured after DataContext is assigned and only when a TaskHistoryModel was found;
            // otherwise it keeps its earlier value, 0 on first load.
            lastLimit = model.Limit;
        }

        #region IValidatePage Members

        public bool Validate()
        {
            // Unlike Loaded, there is no null check here, so the window's view model must be a
            // TaskHistoryModel whenever Validate runs.
            TaskHistoryModel model = GetViewModel();

            // Save limit
            model.Save();

            // Signal item finished.
            App.Instance.ShowWindowAlert("localPreferenceSaved", MessageBoxButton.OK, MessageBoxImage.Information);
            // The same resource key drives both the alert and the status-bar text, so both show
            // one message.
            win.uiMainView.SetStatus(win.GetResource("localPreferenceSaved"));

            // Finished with validation, return whether successful.
            return true;
        }

        #endregion
    }
}
