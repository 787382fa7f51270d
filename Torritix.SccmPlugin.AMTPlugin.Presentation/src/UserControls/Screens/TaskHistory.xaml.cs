/*
 * Screen code-behind that binds to the main window's view model when it is a TaskHistoryModel and
 * records the model's Limit at load. On validation it saves the model, shows an information alert,
 * and sets the main view's status to the same resource message.
 */
using System.Windows;
using System.Windows.Controls;
using Torritix.SccmPlugin.AMTPlugin.Presentation.Common;
using Torritix.SccmPlugin.AMTPlugin.Presentation.UserControls.Common;
using Torritix.SccmPlugin.AMTPlugin.Presentation.ViewModels;
using Torritix.SccmPlugin.AMTPlugin.Utils;
using Torritix.SccmPlugin.AMTPlugin.Utils.Logging;
using Microsoft.Windows.Controls;

namespace Torritix.SccmPlugin.AMTPlugin.Presentation.UserControls.Screens
{
    /// <summary>
    /// Interaction logic for TaskHistory.xaml
    /// </summary>
    public partial class TaskHistory : UserControl, IValidatePage
    {
        private MainWindow win;
        private int lastLimit;

        public TaskHistory()
        {
            InitializeComponent();
            win = (MainWindow)System.Windows.Application.Current.MainWindow;
            this.Loaded += new RoutedEventHandler(TaskHistory_Loaded);
        }

        private TaskHistoryModel GetViewModel()
        {
            return win.ViewModel as TaskHistoryModel;
        }

        /// <summary>
        /// If the view model has another type, the error is logged and DataContext stays unset.
        /// </summary>
        private void TaskHistory_Loaded(object sender, RoutedEventArgs e)
        {
            TaskHistoryModel model = GetViewModel();
            if (model == null)
            {
                Log.write(LogLevel.ERROR, "Invalid model in TaskHistory_Loaded");
                return;
            }
            DataContext = model;
            lastLimit = model.Limit;
        }

        /// <summary>
        /// Returns true in every case once the save has run; the alert key and the status text use
        /// the same resource name.
        /// </summary>
        public bool Validate()
        {
            TaskHistoryModel model = GetViewModel();
            model.Save();

            App.Instance.ShowWindowAlert("localPreferenceSaved", MessageBoxButton.OK, MessageBoxImage.Information);
            win.uiMainView.SetStatus(win.GetResource("localPreferenceSaved"));

            return true;
        }
    }
}
