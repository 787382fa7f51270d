/*
 * Shows the current user's task queue in a list view and enables task actions according to the
 * selected task's type and status. Loaded fetches the tasks through TaskFacade and wraps them in a
 * TaskListModel that becomes the DataContext. After that, manual refreshes, idle-time auto
 * refreshes and the cancel and re-run actions update that model in place. The last selected task
 * is remembered in a field so that refreshes can select it again and rebuild the button states.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Threading;

using Torritix.AMTPlugin;
using Torritix.AMTPlugin.Data;
using Torritix.AMTPlugin.Business.Repository;
using Torritix.AMTPlugin.Data.Tasks;
using Torritix.AMTPlugin.Presentation.ViewModels;
using Torritix.AMTPlugin.Presentation.Properties;
using Torritix.AMTPlugin.Utils;
using Torritix.AMTPlugin.Presentation.ExtensionMethods;
using Torritix.AMTPlugin.Business.Utilities;
using Torritix.AMTPlugin.Utils.SettingsIO;

namespace Torritix.AMTPlugin.Presentation.UserControls.Screens
{
    /// <summary>
    /// Interaction logic for TaskList.xaml
    /// </summary>
    public partial class TaskList : UserControl
    {
        private MainWindow win;       
        /// <summary>
        /// Ticks every 15 seconds at ApplicationIdle priority, so refreshes run only when the
        /// dispatcher has no more urgent work. Ticks reload without logging.
        /// </summary>
        private DispatcherTimer _autoRefresh = new DispatcherTimer(DispatcherPriority.ApplicationIdle) { Interval = TimeSpan.FromSeconds(15) };
        /// <summary>
        /// Set on every non-null selection and kept after the selection clears, so a refresh can
        /// find the same TaskID in the reloaded list.
        /// </summary>
        private Task _lastSelectedTask;

        #region constructors
        public TaskList()
        {
            InitializeComponent();
            // The designer's default for IsInDesignMode is true, so the window lookup, the Loaded
            // and Unloaded hooks and the timer are wired only at run time. Unloaded stops the
            // timer; Loaded starts it again.
            if ((Boolean)DesignerProperties.IsInDesignModeProperty.GetMetadata(typeof(DependencyObject)).DefaultValue == false)
            {
                win = (MainWindow)Application.Current.MainWindow;
                Loaded += this.TaskList_Loaded;
                Unloaded += delegate(object a, RoutedEventArgs c) { this._autoRefresh.Stop(); };
                this._autoRefresh.Tick += delegate(object a, EventArgs c) { RefreshTaskList(false); };
            }
        }
        #endregion

        #region private methods
        private TaskListModel GetViewModel()
        {
            return this.DataContext as TaskListModel;
        }

        /// <summary>
        /// Only raises PropertyChanged for Tasks on the existing model, so bindings re-read it.
        /// Unlike the private overload, it does not fetch tasks again.
        /// </summary>
        public void RefreshTaskList()
        {
            TaskListModel lModel = this.GetViewModel();
            if (lModel == null) return;
            lModel.OnPropertyChanged("Tasks");
        }

        private void TaskList_Loaded(object sender, RoutedEventArgs e)
        {
            // A second design-mode check, so the handler does nothing in the designer even if it
            // is attached there.
            if ((Boolean)DesignerProperties.IsInDesignModeProperty.GetMetadata(typeof(DependencyObject)).DefaultValue)
            {
                return;
            }

            // When the control loads while hidden, only the timer is stopped. The model and the
            // selection handler are set up only on a visible load.
            if (this.IsVisible)
            {
                // IsWorking brackets the synchronous load. The initial load passes true, so it is
                // logged.
                App.Instance.IsWorking = true;
                TaskListModel lModel = new TaskListModel(this.LoadTaskList(true));
                this.DataContext = lModel;

                lvTasks.SelectionChanged += new SelectionChangedEventHandler(lvTasks_SelectionChanged);

                App.Instance.IsWorking = false;

                // Auto refresh starts only when the task queue setting allows it. Otherwise the
                // list changes only through the Refresh button or the task actions.
                if (SettingsHelper.GetTaskQueueAutoRefresh())
                    _autoRefresh.Start();
            }
            else
            {
                _autoRefresh.Stop();
            }
        }
        
        void lvTasks_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (lvTasks.SelectedItem != null)
            {
                // The selected item is cast straight to TaskUI, so every list item must be a
                // TaskUI.
                _lastSelectedTask = ((TaskUI)lvTasks.SelectedItem).Task;
            }

            this.UpdateButtonStates();
        }

        /// <summary>
        /// Refresh is not touched here, so a list with no selection can still be reloaded.
        /// </summary>
        private void DisableAllButtonsExceptRefresh()
        {
            this.uiCancel.IsEnabled = false;
            this.uiView.IsEnabled = false;
            this.uiEdit.IsEnabled = false;
            this.uiRetrieve.IsEnabled = false;
            this.uiClone.IsEnabled = false;
            this.uiReRun.IsEnabled = false;
        }

        /// <summary>
        /// Chooses the enabled state of each action button from the selected task's status.
        /// Retrieve also depends on the task type, through retrieveFlag. Any status not named below
        /// leaves the buttons as they were.
        /// </summary>
        private void UpdateButtonStates()
        {
            if (lvTasks.SelectedIndex == -1)
            {
                this.DisableAllButtonsExceptRefresh();
                return;
            }

            Task lTask = ((TaskUI)lvTasks.SelectedItem).Task;
            
            // Example: a KVMReports task that is CompletedWithErrors gives reportFlag true and
            // retrieveFlag true, so Retrieve is enabled. A Queued report task gives retrieveFlag
            // false, because Queued is not a finished state.
            bool reportFlag = this.IsReport(lTask),
                 retrieveFlag = (reportFlag) ? this.RetrieveReportStatus(lTask.Status) : false;


            // A processing task can be cancelled and edited, but not re-run.
            if (lTask.Status == TaskStatus.Processing)
            {
                this.uiCancel.IsEnabled = true;
                this.uiView.IsEnabled = true;
                this.uiEdit.IsEnabled = true;
                this.uiRetrieve.IsEnabled = retrieveFlag;

                this.uiClone.IsEnabled = true;
                this.uiReRun.IsEnabled = false;
            }
            else if (lTask.Status == TaskStatus.Queued)
            {
                this.uiCancel.IsEnabled = true;
                this.uiView.IsEnabled = true;
                this.uiEdit.IsEnabled = false; 
                this.uiRetrieve.IsEnabled = retrieveFlag;

                this.uiClone.IsEnabled = true;
                this.uiReRun.IsEnabled = false;

            }
            else if (lTask.Status == TaskStatus.CompletedWithSuccess)
            {
                this.uiCancel.IsEnabled = false;
                this.uiView.IsEnabled = true;
                this.uiEdit.IsEnabled = false;
                this.uiRetrieve.IsEnabled = retrieveFlag;

                this.uiClone.IsEnabled = true;
                this.uiReRun.IsEnabled = true;
            }
            else if (lTask.Status == TaskStatus.CompletedWithErrors)        //task completed with errors
            {
                this.uiCancel.IsEnabled = false;
                this.uiView.IsEnabled = true;
                this.uiEdit.IsEnabled = false;
                this.uiRetrieve.IsEnabled = retrieveFlag;

                this.uiClone.IsEnabled = true;
                this.uiReRun.IsEnabled = true;
            }
            else if (lTask.Status == TaskStatus.CompletedWithFailures)        //task completed with failures
            {
                this.uiCancel.IsEnabled = false;
                this.uiView.IsEnabled = true;
                this.uiEdit.IsEnabled = false;
                this.uiRetrieve.IsEnabled = retrieveFlag;

                this.uiClone.IsEnabled = true;
                this.uiReRun.IsEnabled = true;
            }
            else if (lTask.Status == TaskStatus.Failed)        // task Failed
            {
                this.uiCancel.IsEnabled = false;
                this.uiView.IsEnabled = true;
                this.uiEdit.IsEnabled = false;
                this.uiRetrieve.IsEnabled = retrieveFlag;//Task's report status
                this.uiClone.IsEnabled = true; 
                this.uiReRun.IsEnabled = true;
            }
        }

        /// <summary>
        /// Report tasks are the four report TaskTypes. Only they can have Retrieve enabled.
        /// </summary>
        private bool IsReport(Task t)
        {
            return t.TaskType.In(new TaskType[]{  TaskType.ComplianceReports,
                                                  TaskType.DiscoveryReports,
                                                  TaskType.MediaReports,
                                                  TaskType.KVMReports});
        }
        /// <summary>
        /// True for the finished states (failed or completed). Queued and Processing return false.
        /// </summary>
        private bool RetrieveReportStatus(TaskStatus status)
        {
            return status.In(new TaskStatus[]{TaskStatus.Failed,
                                              TaskStatus.CompletedWithFailures,
                                              TaskStatus.CompletedWithFailures,
                                              TaskStatus.CompletedWithSuccess,
                                              TaskStatus.CompletedWithErrors});
        }

        private void RefreshButton_Click(object sender, RoutedEventArgs e)
        {
            RefreshTaskList(true);
        }

        /// <summary>
        /// The log flag is passed to the facade. Manual refreshes pass true and timer ticks pass
        /// false.
        /// </summary>
        private void RefreshTaskList(bool log)
        {
            TaskListModel vm = this.DataContext as TaskListModel;
            if (vm == null) return;

            try
            {
                App.Instance.IsWorking = true;                

                // Copies the list view's current sort descriptions before the update, so they can
                // be added back afterwards.
                SortDescription[] actualDescription = new SortDescription[lvTasks.Items.SortDescriptions.Count];
                lvTasks.Items.SortDescriptions.CopyTo(actualDescription, 0);

                // Update returns whether the model applied the new list. Reselection, button
                // states and sort restoration happen only when it returns true.
                bool flag =
                vm.Update(LoadTaskList(log));
                if(flag)
                {
                    if (_lastSelectedTask != null)
                    {
                        // The selection is matched by TaskID, because the reloaded list holds new
                        // TaskUI objects.
                        foreach (TaskUI ui in lvTasks.Items)
                        {
                            if (ui.Task.TaskID == _lastSelectedTask.TaskID)
                            {
                                lvTasks.SelectedItem = ui;
                                break;
                            }
                        }
                    }
                    this.UpdateButtonStates();

                    foreach (SortDescription currentDescription in actualDescription)
                    {
                        this.lvTasks.Items.SortDescriptions.Add(currentDescription);
                    }
                }
            }
            finally
            {
                // The finally block clears IsWorking even when the update throws.
                App.Instance.IsWorking = false;
            }                
        }

        private void ViewButton_Click(object sender, RoutedEventArgs e)
        {
            if (lvTasks.SelectedItem == null) return;
            Task task = ((TaskUI)lvTasks.SelectedItem).Task;

            // Opens a dialog whose content is a TaskView for the selected task. The
            // do-not-show-again option is turned off.
            ControlLibrary.Controls.Dialog.DialogBox _box = new ControlLibrary.Controls.Dialog.DialogBox();
            _box.Title = FindResource("localAlertDefaultTitle") as string;
            _box.EnableDoNotShowThisAgain = false;
            _box.IconType = ControlLibrary.Controls.Dialog.IconType.Task;
            _box.MainContent = new Screens.TaskView(task);
            _box.Show();
        }

        /// <summary>
        /// One handler serves several buttons and tells them apart by sender.
        /// </summary>
        private void EditButton_Click(object sender, RoutedEventArgs e)
        {
            if (lvTasks.SelectedItem != null)
            {
                Task task = ((TaskUI)lvTasks.SelectedItem).Task;
                if (sender == this.uiClone)
                {
                    // For Clone, PrepareForClone is called on the selected task object itself
                    // before the edit command gets it.
                    task.PrepareForClone();
                }
                // fromReport is true for every sender except the Retrieve button.
                bool fromReport = (sender != this.uiRetrieve);
                                
                    MainView.EditTaskCommand.Execute(new Torritix.AMTPlugin.Presentation.Common.EditTask(task, fromReport), null); 
                }
            }

        private void ReRunButton_Click(object sender, RoutedEventArgs e)
        {
            // There is no null check on the selection here, so this relies on Re-run being enabled
            // only while a task is selected.
            TaskUI taskUI = (TaskUI)lvTasks.SelectedItem;
            Task task = taskUI.Task;
            // A task with no clients left is refused with a message, before the facade is called.
            if (task.Clients.Count <= 0)
            {
                win.ShowMessageBox("Re-run cannot be performed as the selected client(s) are no longer available", true);
                return;
            }
            bool success = false;
            try
            {
                Data.Tasks.Task reRunTask;
                // On success, the facade returns the new task through reRunTask, and that task
                // replaces the selected row.
                success = TaskFacade.ReRunTask(task, out reRunTask);
                this.ReplaceTaskInList(success, this.lvTasks.SelectedIndex, reRunTask, taskUI);
            }
            catch (Exception ex)
            {
                Logger.LogError(ex);
                success = false;
            }

            if (!success)
            {
                win.ShowMessageBox(Settings.Default.Err_NoReRun, Settings.Default.Msg_CntAdmin, true);
            }
            else
            {
                win.uiMainView.SetStatus(win.GetResource("localTaskReRunSuccess"));
            }

        }

        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            TaskUI taskUI = (TaskUI)lvTasks.SelectedItem;
            Task task = taskUI.Task;
            bool success = true;
            try
            {
                Data.Tasks.Task cancelledTask;
                // Cancelling goes by TaskID. The task that comes back replaces the selected row.
                success = TaskFacade.CancelTask(task.TaskID, out cancelledTask);
                this.ReplaceTaskInList(success, this.lvTasks.SelectedIndex, cancelledTask, taskUI);
            }
            catch (Exception ex)
            {
                Logger.LogError(ex);
                success = false;
            }

            if (!success)
            {
                win.ShowMessageBox(Settings.Default.Err_NoCnclTsk, Settings.Default.Msg_CntAdmin, true);
            }
            else
            {
                win.uiMainView.SetStatus(win.GetResource("localTaskCancelSuccess"));
            }
        }

        /// <summary>
        /// Does nothing unless the action succeeded. Otherwise it swaps the model entry that has
        /// updatedTask's TaskID for a new TaskUI that keeps the old row's status dictionary, then
        /// selects the row matching _lastSelectedTask again.
        /// </summary>
        private void ReplaceTaskInList(bool success, int selectedindex, Task updatedTask, TaskUI taskUI)
        {
            if (!success)
            {
                return;
            }

            int updateselectedindex = 0;
            int currentselectedindex = 0;
            TaskListModel vm = this.GetViewModel();
            if (vm != null)
            {
                // The loop does not break, so the last entry with a matching TaskID is the one
                // replaced. If none matches, the index stays 0.
                for (int i = 0; i < vm.Tasks.Count; i++)
                {
                    if (vm.Tasks[i].Task.TaskID == updatedTask.TaskID)
                    {
                        updateselectedindex = i;
                    }
                }

                vm.Tasks[updateselectedindex] = new TaskUI(updatedTask, taskUI.StatusDictionary);

                // The selection is looked up in lvTasks.Items, not vm.Tasks, because the view's
                // order can differ from the model's order when it is sorted.
                for (int i = 0; i < lvTasks.Items.Count; i++)
                {
                    if (((TaskUI)lvTasks.Items[i]).Task.TaskID == _lastSelectedTask.TaskID)
                    {
                        currentselectedindex = i;
                    }
                }

                lvTasks.SelectedIndex = currentselectedindex;
            }
        }

        private ICollection<Task> LoadTaskList(bool log)
        {
            ICollection<Task> result;
            try
            {
                // On failure, the error is logged, a message box is shown and an empty list is
                // returned. Loaded and refresh then show an empty queue.
                result = TaskFacade.GetTasks(0, log);
            }
            catch (Exception e)
            {
                result = new List<Task>();
                Logger.LogError(e);
                win.ShowMessageBox(Settings.Default.Err_TaskLoad, true);
            }
            return result;
        }

        private void lvTasks_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // A double-click opens the task view only when View is enabled, so it follows the same
            // rules as the button.
            if (this.uiView.IsEnabled)
            {
                ViewButton_Click(sender, new RoutedEventArgs());
            }
        }
        #endregion
    }
}
