/*
 * Shows the task queue in a list and enables the action buttons that fit the selected task's
 * status. On load it builds a TaskListModel from the repository and sets it as the DataContext. A
 * timer may then reload the list every 15 seconds while the control stays loaded. View, edit,
 * clone, retrieve, re-run and cancel act on the selected task. Re-run and cancel swap the returned
 * task into the view model in place of the selected row. After each reload, the field holding the
 * last selected task lets the same task be selected again by TaskID, and the sort order and button
 * states are restored.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Torritix.SccmPlugin.AMTPlugin.Presentation.Common;
using Torritix.SccmPlugin.AMTPlugin.Presentation.ExtensionMethods;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using Data = Torritix.SccmPlugin.AMTPlugin.Data;
using ViewModel = Torritix.SccmPlugin.AMTPlugin.Presentation.ViewModels;
using View = Torritix.SccmPlugin.AMTPlugin.Presentation.UserControls.Screens;
using SettingsIO = Torritix.SccmPlugin.AMTPlugin.Utils.SettingsIO;
using Business = Torritix.SccmPlugin.AMTPlugin.Business;
using BUtils = Torritix.SccmPlugin.AMTPlugin.Business.Utilities;
using System.Windows.Threading;
using ControlLibrary.Controls.Dialog;
using System.ComponentModel;



namespace Torritix.SccmPlugin.AMTPlugin.Presentation.UserControls.Screens
{
    /// <summary>
    /// Interaction logic for TaskList.xaml
    /// </summary>
    public partial class TaskList : UserControl
    {
        /// <summary>
        /// Main window, used for error message boxes and for the status line after re-run or cancel
        /// succeeds.
        /// </summary>
        MainWindow win;
        /// <summary>
        /// Last non-null selection, kept so a reload that rebuilds the rows can select the same
        /// task again by TaskID.
        /// </summary>
        Data.Tasks.Task _lastSelectedTask = null;
        /// <summary>
        /// Runs at ApplicationIdle priority, so an automatic reload waits until the dispatcher has
        /// no higher-priority work. It is started only from TaskList_Loaded.
        /// </summary>
        private DispatcherTimer _autoRefresh = new DispatcherTimer(DispatcherPriority.ApplicationIdle)
        {
            Interval = TimeSpan.FromSeconds(15)
        };

        public TaskList()
        {
            InitializeComponent();

            // The default value of IsInDesignModeProperty is true inside the designer, so no
            // window lookup or event wiring happens there.
            if (!((bool)System.ComponentModel.DesignerProperties.IsInDesignModeProperty.GetMetadata(typeof(DependencyObject)).DefaultValue))
            {
                this.win = (MainWindow)System.Windows.Application.Current.MainWindow;

                this.Loaded += new RoutedEventHandler(TaskList_Loaded);
                // Stopping on Unloaded keeps the timer from reloading a control that is no longer
                // shown.
                this.Unloaded += new RoutedEventHandler((s, args) => { _autoRefresh.Stop(); });
                // Automatic reloads pass false, so only manual refreshes and the first load ask
                // GetTasks to log.
                _autoRefresh.Tick += new EventHandler((s, args) => { RefreshTaskList(false); });
            }
        }

        private ViewModel.TaskListModel GetViewModel()
        {
            return this.DataContext as ViewModel.TaskListModel;
        }

        /// <summary>
        /// Unlike the private overload, this only raises PropertyChanged for Tasks on the current
        /// view model. It does not query the repository, and it does nothing if the DataContext is
        /// not a TaskListModel.
        /// </summary>
        public void RefreshTaskList()
        {
            var viewModel = GetViewModel();

            if (viewModel == null)
                return;

            viewModel.OnPropertyChanged("Tasks");
        }

        void TaskList_Loaded(object sender, RoutedEventArgs e)
        {
            if ((bool)System.ComponentModel.DesignerProperties.IsInDesignModeProperty.GetMetadata(typeof(DependencyObject)).DefaultValue)
                return;

            // Loaded can fire while the control is hidden; in that case no data is loaded and the
            // auto-refresh timer is stopped.
            if (IsVisible)
            {
                App.Instance.IsWorking = true;

                // Each visible load builds a new view model from a fresh, logged query, replacing
                // any previous DataContext.
                ViewModel.TaskListModel viewModel = new ViewModel.TaskListModel(LoadTaskList(true));
                DataContext = viewModel;

                lvTasks.SelectionChanged += new SelectionChangedEventHandler(lvTasks_SelectionChanged);
                App.Instance.IsWorking = false;

                // Auto-refresh depends on a stored user setting, so with it off the list only
                // changes through the Refresh button or re-run and cancel.
                if (SettingsIO.SettingsHelper.GetTaskQueueAutoRefresh())
                    _autoRefresh.Start();   
            }
            else
                _autoRefresh.Stop();

        }        

        void lvTasks_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // A null selection, for example while rows are replaced, keeps the previous remembered
            // task rather than clearing it.
            if (lvTasks.SelectedItem != null)
                this._lastSelectedTask = ((ViewModel.TaskUI)lvTasks.SelectedItem).Task;

            UpdateButtonStates();
        }

        private void DisableAllButtonsExceptRefresh()
        {
            uiCancel.IsEnabled = false;
            uiView.IsEnabled = false;
            uiEdit.IsEnabled = false;
            uiRetrieve.IsEnabled = false;
            uiClone.IsEnabled = false;
            uiReRun.IsEnabled = false;
        }

        private void UpdateButtonStates()
        {
            // SelectedIndex is -1 when nothing is selected, such as after a reload that could not
            // find the remembered task.
            if (lvTasks.SelectedIndex == -1)
            {
                //otherwise user will be still allowed to update the selected row, which 
                //could result in a crash
                DisableAllButtonsExceptRefresh();
            }
            else
            {
                Data.Tasks.Task t = ((ViewModel.TaskUI)lvTasks.SelectedItem).Task;

                bool isReport = IsReport(t);
                // Retrieve is offered only for report tasks whose status is in the set from
                // RetrieveReportStatus. For example, a HardwareInventoryReport that Succeeded
                // gives true, while a Running one gives false.
                bool canRetrieveReport = isReport ? RetrieveReportStatus(t.Status) : false;

                // Only Scheduling allows Edit, and only Scheduling and Running allow Cancel.
                // Re-run is offered only for the four finished statuses. A status matched by no
                // branch leaves every button as it was.
                if (t.Status == Data.Tasks.TaskStatus.Scheduling)
                {
                    uiCancel.IsEnabled = true;
                    uiView.IsEnabled = true;
                    uiEdit.IsEnabled = true;
                    uiRetrieve.IsEnabled = canRetrieveReport;
                    uiClone.IsEnabled = true;
                    uiReRun.IsEnabled = false;
                }
                else if (t.Status == Data.Tasks.TaskStatus.Running)
                {
                    uiCancel.IsEnabled = true;
                    uiView.IsEnabled = true;
                    uiEdit.IsEnabled = false;
                    uiRetrieve.IsEnabled = canRetrieveReport;
                    uiClone.IsEnabled = true;
                    uiReRun.IsEnabled = false;
                }
                else if (t.Status == Data.Tasks.TaskStatus.NoRange)
                {
                    uiCancel.IsEnabled = false;
                    uiView.IsEnabled = true;
                    uiEdit.IsEnabled = false;
                    uiRetrieve.IsEnabled = canRetrieveReport;
                    uiClone.IsEnabled = true;
                    uiReRun.IsEnabled = true;
                }
                else if (t.Status == Data.Tasks.TaskStatus.InvalidRetrieveLocation)
                {
                    uiCancel.IsEnabled = false;
                    uiView.IsEnabled = true;
                    uiEdit.IsEnabled = false;
                    uiRetrieve.IsEnabled = canRetrieveReport;
                    uiClone.IsEnabled = true;
                    uiReRun.IsEnabled = true;
                }
                else if (t.Status == Data.Tasks.TaskStatus.SucceededWithErrors)
                {
                    uiCancel.IsEnabled = false;
                    uiView.IsEnabled = true;
                    uiEdit.IsEnabled = false;
                    uiRetrieve.IsEnabled = canRetrieveReport;
                    uiClone.IsEnabled = true;
                    uiReRun.IsEnabled = true;
                }
                else if (t.Status == Data.Tasks.TaskStatus.Succeeded)
                {
                    uiCancel.IsEnabled = false;
                    uiView.IsEnabled = true;
                    uiEdit.IsEnabled = false;
                    uiRetrieve.IsEnabled = canRetrieveReport;
                    uiClone.IsEnabled = true;
                    uiReRun.IsEnabled = true;
                }
            }
        }

        private bool IsReport(Data.Tasks.Task t)
        {
            // The task type is compared through the In extension with these four report types.
            List<Data.Tasks.TaskType> reportValues = new List<Data.Tasks.TaskType>() { Data.Tasks.TaskType.PowerProfileReport, Data.Tasks.TaskType.ProvisioningStatusReport, Data.Tasks.TaskType.BatteryHealthReport, Data.Tasks.TaskType.HardwareInventoryReport };
            
            return t.TaskType.In(reportValues.ToArray());

        }
        
        private bool RetrieveReportStatus(Data.Tasks.TaskStatus status)
        {
            // These are the finished statuses for which a report may be retrieved. Scheduling and
            // Running are not in the set.
            List<Data.Tasks.TaskStatus> successStatus = new List<Data.Tasks.TaskStatus>() 
            { 
                Data.Tasks.TaskStatus.Succeeded, 
                Data.Tasks.TaskStatus.SucceededWithErrors, 
                Data.Tasks.TaskStatus.SucceededWithErrors, 
                Data.Tasks.TaskStatus.NoRange, 
                Data.Tasks.TaskStatus.InvalidRetrieveLocation
            };
            
            return status.In(successStatus.ToArray());
        }

        private void RefreshButton_Click(object sender, RoutedEventArgs e)
        {
            RefreshTaskList(true);
        }

        private void RefreshTaskList(bool log)
        {
            var viewModel = this.DataContext as ViewModel.TaskListModel;

            if (viewModel == null)
                return;

            // The finally block clears IsWorking even if loading or updating the view model
            // throws.
            try
            {
                App.Instance.IsWorking = true;

                //store sort order
                SortDescription[] descriptions = new SortDescription[lvTasks.Items.SortDescriptions.Count];
                lvTasks.Items.SortDescriptions.CopyTo(descriptions, 0);

                // Selection, button states and sort order are restored only when Update reports
                // success.
                bool success = viewModel.Update(LoadTaskList(log));

                if (success)
                {
                    if (this._lastSelectedTask != null)
                        foreach (ViewModel.TaskUI t in lvTasks.Items)
                            if (t.Task.TaskID == this._lastSelectedTask.TaskID)
                            {
                                lvTasks.SelectedItem = t;
                                break;
                            }


                    // Called directly as well, because setting SelectedItem raises no event when
                    // no row matched or the row was already selected.
                    UpdateButtonStates();

                    //restore sort order
                    foreach (SortDescription sortDescription in descriptions)
                        lvTasks.Items.SortDescriptions.Add(sortDescription);
                }

            }
            finally
            {
                App.Instance.IsWorking = false;
            }
        }

        private void ViewButton_Click(object sender, RoutedEventArgs e)
        {
            if (lvTasks.SelectedItem == null)
                return;

            Data.Tasks.Task t = ((ViewModel.TaskUI)lvTasks.SelectedItem).Task;

            // Show opens the dialog without waiting, so the list stays usable while the task
            // details are shown.
            var wnd = new DialogBox()
            {
                Title = FindResource("localAlertDefaultTitle") as string,                
                EnableDoNotShowThisAgain = false,
                IconType = IconType.Information,
                MainContent = new View.TaskView(t)

            };

            wnd.Show();
        }

        /// <summary>
        /// This handler serves the Edit, Clone and Retrieve buttons, which are told apart by
        /// comparing sender.
        /// </summary>
        private void EditButton_Click(object sender, RoutedEventArgs e)
        {
            if (lvTasks.SelectedItem != null)
            {
                Data.Tasks.Task t = ((ViewModel.TaskUI)lvTasks.SelectedItem).Task;

                // Clone calls PrepareForClone on the selected task object itself before it is
                // passed to the edit command.
                if (sender == uiClone)
                    t.PrepareForClone();

                // The second EditTask argument is false only when Retrieve raised the click.
                MainView.EditTaskCommand.Execute(new EditTask(t, sender != uiRetrieve),null);
            }
        }

        private void ReRunButton_Click(object sender, RoutedEventArgs e)
        {
            // There is no null check here; the handler relies on Re-run being enabled only when a
            // row is selected, as UpdateButtonStates arranges.
            ViewModel.TaskUI tui = (ViewModel.TaskUI)lvTasks.SelectedItem;
            Data.Tasks.Task t = tui.Task;

            bool success = false;

            try
            {
                Data.Tasks.Task reRunTask;

                success = Business.Repository.TaskFacade.ReRunTask(t, out reRunTask);

                // Any exception in ReRunTask or in the swap is caught below, logged and reported
                // like a false result.
                ReplaceTaskInList(success, lvTasks.SelectedIndex, reRunTask, tui);
            }
            catch (Exception ex)
            {
                BUtils.Logger.LogError(ex);
                success = false;
            }

            if (!success)
            {
                win.ShowMessageBox(Torritix.SccmPlugin.AMTPlugin.Presentation.Properties.Settings.Default.Err_NoReRun, Torritix.SccmPlugin.AMTPlugin.Presentation.Properties.Settings.Default.Msg_CntAdmin, true);
            }
            else
            {
                win.uiMainView.SetStatus(win.GetResource("localTaskReRunSuccess"));
            }
        }

        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {            
            ViewModel.TaskUI tui = (ViewModel.TaskUI)lvTasks.SelectedItem;
            Data.Tasks.Task t = tui.Task;
            bool success = true;

            try
            {
                Data.Tasks.Task cancelledTask;

                // The cancel goes through the repository by TaskID, and the task it returns
                // replaces the selected row.
                success = Business.Repository.TaskFacade.CancelTask(t.TaskID, out cancelledTask);

                ReplaceTaskInList(success, lvTasks.SelectedIndex, cancelledTask, tui);
            }
            catch (Exception ex)
            {
                BUtils.Logger.LogError(ex);
                success = false;
            }

            if (!success)
            {
                win.ShowMessageBox(Torritix.SccmPlugin.AMTPlugin.Presentation.Properties.Settings.Default.Err_NoCnclTsk, Torritix.SccmPlugin.AMTPlugin.Presentation.Properties.Settings.Default.Msg_CntAdmin, true);
            }
            else
            {
                win.uiMainView.SetStatus(win.GetResource("localTaskCancelSuccess"));
            }
        }

        /// <summary>
        /// Replace the original task with an updated task object
        /// </summary>
        private void ReplaceTaskInList(bool success, int index, Data.Tasks.Task updatedTask, ViewModel.TaskUI originalTaskUI)
        {
            // On failure the list is left unchanged; the caller shows the error message.
            if (!success)
                return;

            var vm = GetViewModel();

            if (vm != null)
            {
                // The new row reuses the original row's StatusDictionary, so it is built the same
                // way as the row it replaces.
                ViewModel.TaskUI updatedTaskUI = new ViewModel.TaskUI(updatedTask, originalTaskUI.StatusDictionary);
                // The row is replaced at the original TaskUI's position in the view model. If that
                // row is no longer in Tasks, IndexOf gives -1, the indexer throws, and the
                // caller's catch handles it.
                vm.Tasks[vm.Tasks.IndexOf(originalTaskUI)] = updatedTaskUI;
                // Selecting the new row raises SelectionChanged, which updates the remembered task
                // and the buttons to the new status.
                lvTasks.SelectedItem = updatedTaskUI;
            }
        }

        private ICollection<Data.Tasks.Task> LoadTaskList(bool log)
        {
            ICollection<Data.Tasks.Task> tasks;

            try
            {
                
                tasks = Business.Repository.TaskFacade.GetTasks(0,log);
            }
            catch (Exception ex)
            {
                // On failure an empty list is returned, so callers always get a collection and the
                // view shows no tasks after the error message.
                tasks = new List<Data.Tasks.Task>();
                BUtils.Logger.LogError(ex);
                win.ShowMessageBox(Torritix.SccmPlugin.AMTPlugin.Presentation.Properties.Settings.Default.Err_TaskLoad, true);
            }
            return tasks;
        }

        private void lvTasks_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // A double-click opens the view only when the View button is enabled, so it follows
            // the same selection and status rules.
            if (uiView.IsEnabled)
                ViewButton_Click(sender, new RoutedEventArgs());
        }
    }
}
