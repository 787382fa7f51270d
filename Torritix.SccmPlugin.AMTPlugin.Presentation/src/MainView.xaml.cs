/*
 * Hosts the plugin's main screen: a left navigation list whose selection picks the visible screen,
 * driven by static routed commands that each select one navigation item. Editing a queued task
 * enters through EditTaskCommand, which may first reserve the task for update, then selects the
 * screen matching the task type, marks the main window as editing that task and finally queues
 * that screen's own entry action on the dispatcher. Every navigation item's Selected handler
 * funnels into ResetViews, which asks the main window to end any task update still open. The view
 * switcher's start and end events raise and clear the application's busy flag.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Torritix.SccmPlugin.AMTPlugin.Data;
using Torritix.SccmPlugin.AMTPlugin.Data.Tasks;
using ControlLibrary.Controls;
using Torritix.SccmPlugin.AMTPlugin.Business.Repository;
using Torritix.SccmPlugin.AMTPlugin.Business.Utilities;
using Torritix.SccmPlugin.AMTPlugin.Presentation.Common;
using Torritix.SccmPlugin.AMTPlugin.Presentation.UserControls.Screens;
using Torritix.SccmPlugin.AMTPlugin.Presentation.ViewModels;
using Application = System.Windows.Application;
using MessageBox = System.Windows.MessageBox;

namespace Torritix.SccmPlugin.AMTPlugin.Presentation
{
    /// <summary>
    /// Interaction logic for MainView.xaml
    /// </summary>    
    public partial class MainView : UserControl 
    {
        /// <summary>
        /// Static routed commands let any element inside this view request navigation; each one is
        /// handled by the binding the constructor adds to this control's CommandBindings, so the
        /// command must route through this control to take effect.
        /// </summary>
        public static readonly RoutedCommand HomeCommand = new RoutedCommand();
        public static readonly RoutedCommand CertificateCommand = new RoutedCommand();
        public static readonly RoutedCommand ConfigCommand = new RoutedCommand();
        public static readonly RoutedCommand OperationsCommand = new RoutedCommand();
        public static readonly RoutedCommand ReportsCommand = new RoutedCommand();
        public static readonly RoutedCommand PreferencesCommand = new RoutedCommand();
        public static readonly RoutedCommand TaskQueueCommand = new RoutedCommand();
        public static readonly RoutedCommand EditTaskCommand = new RoutedCommand();

        public MainView()
        {
            InitializeComponent();

            // Dragging on the masthead moves the whole application window.
            uiMasthead.MouseMove += MasterHeader_MouseMove;

            CommandBindings.Add(new CommandBinding(CertificateCommand, CertificateCommand_Executed));
            CommandBindings.Add(new CommandBinding(ConfigCommand, ConfigCommand_Executed));
            CommandBindings.Add(new CommandBinding(OperationsCommand, OperationsCommand_Executed));
            CommandBindings.Add(new CommandBinding(ReportsCommand, ReportsCommand_Executed));
            CommandBindings.Add(new CommandBinding(PreferencesCommand, PreferencesCommand_Executed));
            CommandBindings.Add(new CommandBinding(TaskQueueCommand, TaskQueueCommand_Executed));
            CommandBindings.Add(new CommandBinding(HomeCommand, HomeCommand_Executed));
            CommandBindings.Add(new CommandBinding(EditTaskCommand, EditTaskCommand_Executed));
        }

        public void SetStatus(string message)
        {
        }


        #region Event Handlers

        /// <summary>
        /// Acts only while the left button is held; the cast expects the application's main window
        /// to be a Torritix_Window.
        /// </summary>
        void MasterHeader_MouseMove(object sender, MouseEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed){
                Torritix_Window mw = (Torritix_Window)((Application.Current.MainWindow));
                mw.DragIt();
            }
        }

        /// <summary>
        /// The parameter must be an EditTask, and anything else is ignored. A scheduled task is
        /// first reserved for update through TaskFacade, and a false result stops here before any
        /// navigation or edit state changes.
        /// </summary>
        private void EditTaskCommand_Executed(object sender, ExecutedRoutedEventArgs e)
        {     
            var editTask = e.Parameter as EditTask;
            if (editTask == null)
                return;
            if (editTask.Schedule)
            {
                var isValid = TaskFacade.BeginOrEndUpdateTask(editTask.Task.TaskID, true);
                if (!isValid)
                {                        
                        return;
                }
            }
            
               
            // The first pass only navigates: it reuses the command handlers to select the left-nav
            // item whose screen owns the task type, so WipeClientDisk selects Operations and
            // BatteryHealthReport selects Reports. An unknown type is logged and navigation is
            // left unchanged.
            switch (editTask.Task.TaskType)
            {
                case TaskType.ConfigurePowerProfile:
                case TaskType.ConfigureBoot:
                case TaskType.ConfigureBios:
                case TaskType.ConfigureBiosPassword:
                    ConfigCommand_Executed(sender, e);
                    break;
                case TaskType.PowerManage:
                case TaskType.WipeClientDisk:
                    OperationsCommand_Executed(sender, e);
                    break;
                case TaskType.PowerProfileReport:
                case TaskType.ProvisioningStatusReport:
                case TaskType.BatteryHealthReport:
                case TaskType.HardwareInventoryReport:
                    ReportsCommand_Executed(sender, e);
                    break;
                default:
                    Logger.LogError("Unknown Task" + editTask.Task.TaskType);
                    break;
            }
            
            // Edit state is set after the navigation step, which may already have run ResetViews
            // through a Selected handler.
            var win = (MainWindow)App.Instance.MainWindow;
            win.TaskEditMode = true;
            win.TaskForEdit = editTask.Task;

            // The second pass opens the task on the screen just selected. Config and operations
            // screens receive the task itself as the click sender, while report screens take no
            // task and open either their schedule or their retrieve view according to
            // editTask.Schedule.
            switch (editTask.Task.TaskType)
            {
                case TaskType.ConfigurePowerProfile:
                    DispatchUIEvent(() => uiConfig.uiConfigPowerProfileButton_Click(editTask.Task, new RoutedEventArgs()));
                    break;
                case TaskType.ConfigureBoot:
                    DispatchUIEvent(() => uiConfig.uiConfigBoot_Click(editTask.Task, new RoutedEventArgs()));                    
                    break;
                case TaskType.ConfigureBios:
                    DispatchUIEvent(() => uiConfig.uiConfigBios_Click(editTask.Task, new RoutedEventArgs()));    
                    break;
                case TaskType.ConfigureBiosPassword:
                    DispatchUIEvent(() => uiConfig.uiConfigBIOSPasswordButton_Click(editTask.Task, new RoutedEventArgs()));    
                    break;
                case TaskType.PowerManage:
                    DispatchUIEvent(() => uiOps.uiOpsPowerManageButton_Click(editTask.Task, new RoutedEventArgs()));    
                    break;
                case TaskType.WipeClientDisk:
                    DispatchUIEvent(() => uiOps.uiWipeClientDiskButton_Click(editTask.Task, new RoutedEventArgs()));    
                    break;
                case TaskType.PowerProfileReport:
                    if (editTask.Schedule)
                    {
                        DispatchUIEvent(() => uiReports.PowerProfileReportSchedule());                        
                    }
                    else
                    {
                        DispatchUIEvent(() => uiReports.PowerProfileReportRetrieve());                        
                    }
                    break;
                case TaskType.ProvisioningStatusReport:
                    if (editTask.Schedule)
                    {
                        DispatchUIEvent(() => uiReports.ProvisioningReportSchedule());                        
                    }
                    else
                    {
                        DispatchUIEvent(() => uiReports.ProvisioningReportRetrieve());                        
                    }
                    break;
                case TaskType.BatteryHealthReport:
                    if (editTask.Schedule)
                    {
                        DispatchUIEvent(() => uiReports.BatteryHealthReportSchedule());                        
                    }
                    else
                    {
                        DispatchUIEvent(() => uiReports.BatteryHealthReportRetrieve());                        
                    }
                    break;
                case TaskType.HardwareInventoryReport:
                    if (editTask.Schedule)
                    {
                        DispatchUIEvent(() => uiReports.HardwareInventoryReportSchedule());                        
                    }
                    else
                    {
                        DispatchUIEvent(() => uiReports.HardwareInventoryReportRetrieve());                        
                    }
                    break;
                default:
                    Logger.LogError("Unknown Task" + editTask.Task.TaskType);                
                    break;                
            }
        }

        /// <summary>
        /// Queues the action at Loaded priority instead of running it now, so it executes after the
        /// dispatcher finishes higher-priority work such as layout and rendering of the newly
        /// selected screen.
        /// </summary>
        void DispatchUIEvent(Action action)
        {
            Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Loaded, action);
        }

        void HomeCommand_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            LeftNav.SelectedItem = LeftNav_Home;
        }

        void CertificateCommand_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            LeftNav.SelectedItem = LeftNav_Certificate;
        }


        void ConfigCommand_Executed(object sender, ExecutedRoutedEventArgs e)
        {

            LeftNav.SelectedItem = LeftNav_Config;
        }

        void OperationsCommand_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            LeftNav.SelectedItem = LeftNav_Operations;
        }

        void ReportsCommand_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            LeftNav.SelectedItem = LeftNav_Reports;
        }

        void PreferencesCommand_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            LeftNav.SelectedItem = LeftNav_Prefs;
        }

        /// <summary>
        /// Besides navigating, reloads the task list so the queue shows current tasks.
        /// </summary>
        void TaskQueueCommand_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            LeftNav.SelectedItem = LeftNav_TaskQueue;
            uiTaskLst.RefreshTaskList();
        }
        #endregion Event Handlers

        #region General Navigation Management

        /// <summary>
        /// Returns early in the designer, where the IsInDesignMode default metadata is true, so
        /// design-time rendering does not reach the application's main window.
        /// </summary>
        void EndUpdateIfEditing()
        {
            if ((bool) DesignerProperties.IsInDesignModeProperty.GetMetadata(typeof (DependencyObject)).DefaultValue)
                return;
            MainWindow win = (MainWindow) App.Instance.MainWindow;
            win.EndUpdateTaskIfEditing();
        }

        /// <summary>
        /// Runs on every left-nav selection; its only step is ending a task update that is still
        /// open.
        /// </summary>
        void ResetViews()
        {
            EndUpdateIfEditing(); 
        }


        #endregion General Navigation Management
        #region Left Nav Event Handlers
        /// <summary>
        /// Every Selected handler has the same behavior: moving to any screen ends a task update
        /// still open, such as one reserved by EditTaskCommand_Executed.
        /// </summary>
        private void LeftNav_Home_Selected(object sender, RoutedEventArgs e)
        {
            ResetViews();
        }

        private void LeftNav_Config_Selected(object sender, RoutedEventArgs e)
        {
            ResetViews();
        }

        private void LeftNav_Operations_Selected(object sender, RoutedEventArgs e)
        {
            ResetViews();
        }

        private void LeftNav_Reports_Selected(object sender, RoutedEventArgs e)
        {
            ResetViews();
        }

        private void LeftNav_Prefs_Selected(object sender, RoutedEventArgs e)
        {
            ResetViews();
        }

        private void LeftNav_TaskQueue_Selected(object sender, RoutedEventArgs e)
        {
            ResetViews();
        }

        private void LeftNav_Certificate_Selected(object sender, RoutedEventArgs e)
        {
            ResetViews();
        }
        #endregion Left Nav Event Handlers

        /// <summary>
        /// Marks the application busy for the length of a screen switch; ViewSwitchEnd clears the
        /// flag again.
        /// </summary>
        private void uiViewSwitcher_ViewSwitchStart(object sender, RoutedEventArgs e)
        {
            App.Instance.IsWorking = true;
        }

        private void uiViewSwitcher_ViewSwitchEnd(object sender, RoutedEventArgs e)
        {
            App.Instance.IsWorking = false;
        }
    }
}
