using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Torritix.AMTPlugin.Presentation.Common;
using Torritix.AMTPlugin.Business.Repository;
using Torritix.AMTPlugin.Utils.SettingsIO;
using Torritix.AMTPlugin.Presentation.UserControls.Screens;
using ControlLibrary.Primitives.ViewSwitcher;
using Torritix.AMTPlugin.Utils.Logging;
using System.Windows.Threading;
using System.Windows.Media.Animation;
using System.ComponentModel;
using Torritix.AMTPlugin.Data.Tasks;
using Torritix.AMTPlugin.Business.Utilities;
using System.Collections.Generic;
using Torritix.AMTPlugin.Presentation.UserControls.Common;

namespace Torritix.AMTPlugin.Presentation
{
    /// <summary>
    /// Interaction logic for MainView.xaml
    /// </summary>
    public partial class MainView : UserControl
    {
        #region Command Bindings
        /// <summary>
        /// Each command is static, so any element inside this view can raise it; the bindings
        /// registered in the constructor decide which handler runs.
        /// </summary>
        public static readonly RoutedCommand HomeCommand = new RoutedCommand();
        public static readonly RoutedCommand CertificateCommand = new RoutedCommand();
        public static readonly RoutedCommand ConfigCommand = new RoutedCommand();
        public static readonly RoutedCommand OperationsCommand = new RoutedCommand();
        public static readonly RoutedCommand ReportsCommand = new RoutedCommand();
        public static readonly RoutedCommand PreferencesCommand = new RoutedCommand();
        public static readonly RoutedCommand TaskQueueCommand = new RoutedCommand();
        public static readonly RoutedCommand EditTaskCommand = new RoutedCommand();

        #endregion

        #region DependencyProperties
        /// <summary>
        /// Defaults to Collapsed, so the Preferences nav item stays hidden until MainView_Loaded
        /// has read the program settings.
        /// </summary>
        public static readonly DependencyProperty SBSBasicPrefsMainVisibilityProperty =
            DependencyProperty.Register("SBSBasicPrefsMainVisibility", typeof(Visibility), typeof(MainView), new FrameworkPropertyMetadata(Visibility.Collapsed));
        #endregion

        #region Properties
        public Visibility SBSBasicPrefsMainVisibility
        {
            get { return (Visibility)GetValue(SBSBasicPrefsMainVisibilityProperty); }
            set { SetValue(SBSBasicPrefsMainVisibilityProperty, value); }
        }
        #endregion

        #region Constructor
        public MainView()
        {
            InitializeComponent();

            // wire-up the mouse-move event for the window drag
            uiMasthead.MouseMove += new MouseEventHandler(MasterHeader_MouseMove);

            // register all the commands
            CommandBindings.Add(new CommandBinding(CertificateCommand, CertificateCommand_Executed));
            CommandBindings.Add(new CommandBinding(ConfigCommand, ConfigCommand_Executed));
            CommandBindings.Add(new CommandBinding(OperationsCommand, OperationsCommand_Executed));
            CommandBindings.Add(new CommandBinding(ReportsCommand, ReportsCommand_Executed));
            CommandBindings.Add(new CommandBinding(PreferencesCommand, PreferencesCommand_Executed));
            CommandBindings.Add(new CommandBinding(TaskQueueCommand, TaskQueueCommand_Executed));
            CommandBindings.Add(new CommandBinding(HomeCommand, HomeCommand_Executed));
            CommandBindings.Add(new CommandBinding(EditTaskCommand, EditTaskCommand_Executed));

            // Load program settings
            Loaded += new RoutedEventHandler(MainView_Loaded);
        }

        private void MainView_Loaded(object sender, RoutedEventArgs e)
        {
            // If the settings fail to load, the Preferences item keeps its default Collapsed
            // visibility.
            if (SettingsIO.loadProgramSettings())
            {
                // Preferences are hidden only when the selection mode is exactly "Basic" (ordinal,
                // case-sensitive compare) and isSBS is true; every other combination shows them.
                // Both casts throw if the stored values are of another type.
                SBSBasicPrefsMainVisibility = ((string.Compare((string)SettingsIO.readProgramSetting("PluginSelectionMode"), "Basic") == 0)
                    && (bool)SettingsIO.readProgramSetting("isSBS")) ? Visibility.Collapsed : Visibility.Visible;
            }
        }
        #endregion

        #region Misc Methods
        /// <summary>
        /// This interface is provided for minor status bar messages or 
        /// other visual notifications not requiring a popup
        /// </summary>
        /// <param name="message">Informative message to display</param>
        public void SetStatus(string message)
        {
        }

        /// <summary>
        /// Drag the window
        /// </summary>
        private void MasterHeader_MouseMove(object sender, MouseEventArgs e)
        {
            // Only a held left button starts a drag, so plain hovering over the masthead does
            // nothing.
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                ((ControlLibrary.Controls.Torritix_Window)Application.Current.MainWindow).DragIt();
            }
        }
        #endregion

        /// <summary>
        /// Edit Task Command. Navigates to right Presentation View based on task type.
        /// </summary>
        /// <param name="sender">sender object</param>
        /// <param name="e">event args</param>
        private void EditTaskCommand_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            EditTask editTask = e.Parameter as EditTask;
            
            // Anything other than an EditTask parameter, including null, is ignored.
            if (editTask == null)
            {
                return;
            }

            // A scheduled task has to be claimed for update first; if the facade refuses, no
            // screen is switched and edit mode is not entered.
            if (editTask.Schedule)
            {
                bool result = TaskFacade.BeginOrEndUpdateTask(editTask.Task.TaskID, true);
                if (!result)
                {
                    return;
                }
            }
 
           // Select Left Nav control based on task type
            switch (editTask.Task.TaskType)
            {
                case TaskType.PowerProfile:
                case TaskType.Boot:
                case TaskType.Bios:
                case TaskType.BiosPassword:
                    ConfigCommand_Executed(sender, e);
                    break;
                case TaskType.PowerManagement:
                case TaskType.WipeClienDiskSchedule:
                case TaskType.WipeClienDiskRetrieve:
                    OperationsCommand_Executed(sender, e);
                    break;
                case TaskType.PowerProfileReport:
                case TaskType.ProvisioningReport:
                case TaskType.BatteryHealthReport:
                case TaskType.HardwareInventoryReport:
                    ReportsCommand_Executed(sender, e);
                    break;
                default:
                    // An unknown type leaves the nav unchanged but still falls through to set edit
                    // mode below.
                    Logger.LogError("Unknown Task" + editTask.Task.TaskType);
                    break;
            }

            // reset task edit variables in the window once the appropriate edit view is selected
            MainWindow window = (MainWindow)App.Instance.MainWindow;
            // These values must be set before the dispatched edit screen opens, because that
            // screen reads them when it runs later at Loaded priority.
            window.TaskEditMode = true;
            window.TaskForEdit = editTask.Task;

            // Make delegate calls to open the right edit view
            switch (editTask.Task.TaskType)
            {
                case TaskType.PowerProfile:
                    DispatchUIEvent(() => { uiConfig.uiConfigPowerProfileButton_Click(editTask.Task, new RoutedEventArgs()); });
                    break;
                case TaskType.Boot:
                    DispatchUIEvent(() => { uiConfig.uiConfigBoot_Click(editTask.Task, new RoutedEventArgs()); });
                    break;
                case TaskType.Bios:
                    DispatchUIEvent(() => { uiConfig.uiConfigBios_Click(editTask.Task, new RoutedEventArgs()); });
                    break;
                case TaskType.BiosPassword:
                    DispatchUIEvent(() => { uiConfig.uiConfigBIOSPasswordButton_Click(editTask.Task, new RoutedEventArgs()); });
                    break;
                case TaskType.PowerManagement:
                    DispatchUIEvent(() => { uiOps.uiOpsPowerManageButton_Click(editTask.Task, new RoutedEventArgs()); });
                    break;
                case TaskType.WipeClienDiskSchedule:
                    DispatchUIEvent(() => { uiOps.uiScheduleWipeClientDiskButton_Click(editTask.Task, new RoutedEventArgs()); });
                    break;
                case TaskType.WipeClienDiskRetrieve:
                    DispatchUIEvent(() => { uiOps.uiRetrieveWipeClientDiskButton_Click(editTask.Task, new RoutedEventArgs()); });
                    break;
                case TaskType.PowerProfileReport:
                    // Report types share one task type for both modes, and the Schedule flag picks
                    // the schedule or the retrieve screen.
                    if (editTask.Schedule)
                    {
                        DispatchUIEvent(() => { uiReports.PowerProfileReportSchedule(); });
                    }
                    else
                    {
                        DispatchUIEvent(() => { uiReports.PowerProfileReportRetrieve(); });
                    }
                    break;
                case TaskType.ProvisioningReport:
                    if (editTask.Schedule)
                    {
                        DispatchUIEvent(() => { uiReports.ProvisioningReportSchedule(); });
                    }
                    else
                    {
                        DispatchUIEvent(() => { uiReports.ProvisioningReportRetrieve(); });
                    }
                    break;
                case TaskType.BatteryHealthReport:
                    if (editTask.Schedule)
                    {
                        DispatchUIEvent(() => { uiReports.BatteryHealthReportSchedule(); });
                    }
                    else
                    {
                        DispatchUIEvent(() => { uiReports.BatteryHealthReportRetrieve(); });
                    }
                    break;
                case TaskType.HardwareInventoryReport:
                    if (editTask.Schedule)
                    {
                        DispatchUIEvent(() => { uiReports.HardwareInventoryReportSchedule(); });
                    }
                    else
                    {
                        DispatchUIEvent(() => { uiReports.HardwareInventoryReportRetrieve(); });
                    }
                    break;
                default:
                    Logger.LogError("Unknown Task" + editTask.Task.TaskType);
                    break;
            }
        }

        /// <summary>
        /// Makes Delegate Calls to open the task edit views
        /// </summary>
        /// <param name="action">delegate for view to navigate to</param>
        private void DispatchUIEvent(System.Action action)
        {
            // Loaded priority runs after pending layout and render work, so the newly selected
            // view exists when the action runs.
            this.Dispatcher.BeginInvoke(DispatcherPriority.Loaded, action);
        }
        

        /// <summary>
        /// Home Page Command
        /// </summary>
        private void HomeCommand_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // switch the current user control, based on the command binding
            LeftNav.SelectedItem = LeftNav_Home;
        }

        /// <summary>
        /// Export Certificate Hash Command
        /// </summary>
        private void CertificateCommand_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // switch the current user control, based on the command binding
            LeftNav.SelectedItem = LeftNav_Certificate;
        }

        /// <summary>
        /// Configuration Command
        /// </summary>
        private void ConfigCommand_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // switch the current user control, based on the command binding
            LeftNav.SelectedItem = LeftNav_Config;
        }

        /// <summary>
        /// Operations Command
        /// </summary>
        private void OperationsCommand_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // switch the current user control, based on the command binding
            LeftNav.SelectedItem = LeftNav_Operations;
        }

        /// <summary>
        /// Reports Command
        /// </summary>
        private void ReportsCommand_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // switch the current user control, based on the command binding
            LeftNav.SelectedItem = LeftNav_Reports;
        }

        /// <summary>
        /// Preferences Command
        /// </summary>
        private void PreferencesCommand_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // switch the current user control, based on the command binding
            LeftNav.SelectedItem = LeftNav_Prefs;
        }

        /// <summary>
        /// Task Queue
        /// </summary>
        private void TaskQueueCommand_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // switch the current user control, based on the command binding
            LeftNav.SelectedItem = LeftNav_TaskQueue;
        }

        /// <summary>
        /// Helper that ends "Edit Task" if the view is in edit mode while trying
        /// to switch to a different nav option.
        /// </summary>
        private void EndUpdateIfEditing()
        {
            // In the designer there is no MainWindow to cast, so the method returns before
            // touching it.
            if ((bool)DesignerProperties.IsInDesignModeProperty.GetMetadata(typeof(DependencyObject)).DefaultValue) {return;}

            MainWindow window = (MainWindow)App.Instance.MainWindow;
            window.EndUpdateTaskIfEditing();
        }

        /// <summary>
        /// Helper to reset Views if the Left nav button is clicked while
        /// a task edit is progress. Do not set any status messages to user
        /// in default edit mode
        /// </summary>
        private void ResetViews()
        {
            EndUpdateIfEditing();
        }
        #region Event Handlers

        /// Resets views incase we are in an edit task mode
        private void LeftNav_Home_Selected(object sender, RoutedEventArgs e) { ResetViews(); }
        private void LeftNav_Config_Selected(object sender, RoutedEventArgs e) { ResetViews(); }
        private void LeftNav_Operations_Selected(object sender, RoutedEventArgs e) { ResetViews(); }
        private void LeftNav_Reports_Selected(object sender, RoutedEventArgs e) { ResetViews(); }
        private void LeftNav_Prefs_Selected(object sender, RoutedEventArgs e) { ResetViews(); }
        private void LeftNav_TaskQueue_Selected(object sender, RoutedEventArgs e) { ResetViews(); }
        private void LeftNav_Certificate_Selected(object sender, RoutedEventArgs e) { ResetViews(); }

        /// <summary>
        /// Showing "Busy Picker" on View Switching
        /// </summary>
        private void uiViewSwitcher_ViewSwitchStart(object sender, RoutedEventArgs e)
        {
            // Working stays set until ViewSwitchEnd fires; a switch that never ends would leave it
            // set.
            App.Instance.IsWorking = true;
        }
        /// <summary>
        /// Ending Busy Picker
        /// </summary>
        private void uiViewSwitcher_ViewSwitchEnd(object sender, RoutedEventArgs e)
        {
            App.Instance.IsWorking = false;
        }
        #endregion
    }
}
