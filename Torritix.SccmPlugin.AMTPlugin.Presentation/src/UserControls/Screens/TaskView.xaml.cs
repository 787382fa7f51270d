/*
 * Code-behind for a task results view that builds a TaskViewModel from its task and the main
 * window's clients and exports the rows as a report. Export reads the grid's current sort column
 * and orders ExportRows by it. It then turns them into a DataTable with the model's column titles
 * and hands the resulting report to ExportService.
 */
namespace Torritix.SccmPlugin.AMTPlugin.Presentation.UserControls.Screens
{
    #region  Namespaces
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Windows.Controls;
    using Data.Tasks;
    using Properties;
    using ViewModels;
    using Business.Repository;
    using Business.ExtensionMethods;
    using System.Data;
    using Utils.Logging;
    using System.Linq;
    using System;
    using System.Windows;
    using System.Windows.Controls.Primitives;
    #endregion

    /// <summary>
    /// Interaction logic for TaskView.xaml
    /// </summary>
    public partial class TaskView : UserControl
    {
        private MainWindow win;
        Task _task;

        /// <summary>
        /// Passes a null task, so Loaded only logs an error and no view model is set.
        /// </summary>
        public TaskView()
            : this(null)
        {
        }

        public TaskView(Task task)
        {
            InitializeComponent();
            // IsInDesignModeProperty defaults to true inside the designer, where this setup is
            // skipped so that no MainWindow or task is needed.
            if (!(bool)DependencyPropertyDescriptor.FromProperty(DesignerProperties.IsInDesignModeProperty, typeof(DependencyObject)).Metadata.DefaultValue)
            {
                _task = task;
                win = (MainWindow)System.Windows.Application.Current.MainWindow;
                this.Loaded += TaskView_Loaded;
            }
        }

        TaskViewModel GetViewModel()
        {
            return DataContext as TaskViewModel;
        }

        /// <summary>
        /// Loaded can fire more than once, and each time it builds a new view model that replaces
        /// the data context.
        /// </summary>
        void TaskView_Loaded(object sender, System.Windows.RoutedEventArgs e)
        {
            if (_task == null)
            {
                Torritix.SccmPlugin.AMTPlugin.Utils.Logging.Log.write(Torritix.SccmPlugin.AMTPlugin.Utils.LogLevel.Error, "Bad task in TaskView_Loaded");
                return;
            }

            TaskViewModel vm  = new TaskViewModel(_task,win.Clients);
            DataContext = vm;
        }

        void ExportButton_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            TaskViewModel tvm = GetViewModel();

            // The sort column is taken from the on-screen row view, so the export follows the
            // column the user sorted by.
            string sortProperty = GetSortProperty(tvm.Rows.SortDescriptions);
            var export = tvm.ExportRows.Select(row=>row);

            export = SortByProperty(sortProperty, export);
            DataTable exportTable = export.ToAdoTable<TaskViewRow>(tvm.GetReportColumnTitles(), r => new object[] { export });

            //don't export if no rows
            if (exportTable.Rows.Count == 0)
                return;

            Business.Types.Report report = ReportFacade.ReportFromDataTable(exportTable);
            // Export_TaskView is used as a format string filled with the task description.
            report.Title = string.Format(Properties.Settings.Default.Export_TaskView, tvm.BaseTask.Description);
            ExportService.ExportReport(report);
        }

        /// <summary>
        /// Always sorts ascending, whatever the grid's sort direction. TaskResultCode, an empty
        /// name and any unlisted column all fall through to ordering by TaskResultCode.
        /// </summary>
        IEnumerable<TaskViewRow> SortByProperty(string sortProperty, IEnumerable<TaskViewRow> export)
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
                    return export.OrderBy(x=>x.TaskResultCode);

            }
        }
 
        /// <summary>
        /// Takes the last sort description on a column other than TaskResultCode, so Model then
        /// TaskResultCode returns Model. When there is none, LastOrDefault yields a default
        /// SortDescription whose PropertyName is null, which gives an empty string.
        /// </summary>
        string GetSortProperty(SortDescriptionCollection sortDescriptionCollection)
        {
            string returnvalue = string.Empty;

            //completed will default to last every time if not the sorted column
            returnvalue = sortDescriptionCollection.LastOrDefault(sd => !sd.PropertyName.Equals("TaskResultCode")).PropertyName ?? string.Empty;
            return returnvalue;
        }
    }
}
