/*
 * Shows the details of one task through a TaskViewModel, built on load from the task given to the
 * constructor and the main window's client list. Outside design mode, the constructor stores the
 * task, captures the main window and subscribes to Loaded. The export button sorts the model's
 * export rows by the grid's current sort column, turns them into a table, and exports it as a
 * report titled with the task description. If the table is empty, no report is exported.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Windows;
using System.ComponentModel;
using System.Windows.Controls;
using System.Printing;

using Torritix.AMTPlugin.Data.Tasks;
using Torritix.AMTPlugin.Business;
using Torritix.AMTPlugin.Business.Types;
using Torritix.AMTPlugin.Business.Enums;
using Torritix.AMTPlugin.Business.ExtensionMethods;
using Torritix.AMTPlugin.Presentation.ViewModels;
using Torritix.AMTPlugin.Presentation.Common;
using Torritix.AMTPlugin.Utils;
using Torritix.AMTPlugin.Utils.Logging;
using Torritix.AMTPlugin.Business.Repository;

namespace Torritix.AMTPlugin.Presentation.UserControls.Screens
{
    /// <summary>
    /// Interaction logic for TaskView.xaml
    /// </summary>
    public partial class TaskView : UserControl
    {
        #region Screen Control fields

        MainWindow win;
        /// <summary>
        /// Stored only outside design mode. It is null when the parameterless constructor is used,
        /// and Loaded then logs and stops.
        /// </summary>
        Task _task;
        
        #endregion Screen Control fields

        #region Constructor

        /// <summary>
        /// Passes a null task, so a TaskView built this way never creates a view model on load.
        /// </summary>
        public TaskView()
            : this(null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the TaskView class. 
        /// <param name="task">The Task</param>
        /// </summary>
        public TaskView(Task task)
        {
            InitializeComponent();

            // The default value of IsInDesignMode is true only inside a designer, where task,
            // window and Loaded setup are all skipped.
            if (!(bool)DesignerProperties.IsInDesignModeProperty.GetMetadata(typeof(DependencyObject)).DefaultValue)
            {
                _task = task;
                win = (MainWindow)System.Windows.Application.Current.MainWindow;
                this.Loaded += new RoutedEventHandler(TaskView_Loaded);
            }
        }

        #endregion Constructor

        #region Private Methods

        private TaskViewModel GetViewModel()
        {
            return this.DataContext as TaskViewModel;
        }

        private void TaskView_Loaded(object sender, RoutedEventArgs e)
        {
            if (_task == null)
            {
                Log.write(LogLevel.CRITICAL, "GUI-TVL1: Bad task Loaded");
                return;
            }

            // A new view model is built on every load, so reloading the control discards any
            // earlier model state.
            TaskViewModel viewModel = new TaskViewModel(_task, win.Clients);
            
            this.DataContext = viewModel;
        }
        #endregion Private Methods

        #region Screen Events
        private void ExportButton_Click(object sender, RoutedEventArgs e)
        {
            TaskViewModel viewModel = GetViewModel();

            // Takes the grid's last sort column that is not TaskResultCode, so export follows the
            // column the user sorted by.
            string sortProperty = GetSortProperty(viewModel.Rows.SortDescriptions);
            var export = viewModel.ExportRows.Select(row => row);
            // Sorting is ascending on that one key, whichever direction the grid's own sort uses.
            export = SortByProperty(sortProperty, export);

            // Builds the table from the sorted rows, using the model's report column titles as
            // headers.
            var table = ConvertDataTable.ToAdoTable<TaskViewRow>(export, viewModel.GetReportColumnTitles(), r => new object[] { export });

            // An empty table ends the export, so no report or export dialog is produced.
            if (table.Rows.Count == 0)
            {
                return;
            }

            Report rpt = ReportFacade.ReportFromDataTable(table);
            // The task's description is inserted into the Export_TaskView format string from
            // settings.
            rpt.Title = String.Format(Torritix.AMTPlugin.Presentation.Properties.Settings.Default.Export_TaskView, viewModel.BaseTask.Description);
            ExportService.ExportReport(rpt);
        }

        


        #endregion Screen Events       

        #region Helper methods
        /// <summary>
        /// Maps a column name to its key, for example "Model" sorts by Model; an empty or unknown
        /// name falls through to TaskResultCode.
        /// </summary>
        private IEnumerable<TaskViewRow> SortByProperty(string sortProperty, IEnumerable<TaskViewRow> export)
        {
            switch (sortProperty)
            {
                case "FQDN":
                    return export.OrderBy(x => x.FQDN);
                case "ServiceTag":
                    return export.OrderBy(x => x.ServiceTag);
                case "Model":
                    return export.OrderBy(x => x.Model);
                case "OS":
                    return export.OrderBy(x => x.OS);
                case "Description":
                    return export.OrderBy(x => x.Description);
                case "UnavailableBIOSAttrs":
                    return export.OrderBy(x => x.UnavailableBIOSAttrs);
                default:
                    return export.OrderBy(x => x.TaskResultCode);
            }
        }

        private string GetSortProperty(SortDescriptionCollection sortDescriptionCollection)
        {
            string sortProperty = string.Empty;

            // SortDescription is a struct, so when nothing matches, LastOrDefault gives a default
            // whose PropertyName is null, which the ?? turns into an empty string. For example,
            // [TaskResultCode, FQDN] gives "FQDN", while [TaskResultCode] alone gives "", which
            // sorts by TaskResultCode.
            sortProperty = sortDescriptionCollection.LastOrDefault(sd => !sd.PropertyName.Equals("TaskResultCode")).PropertyName ?? string.Empty;
            return sortProperty;
        }
        #endregion Helper methods
    }
}
