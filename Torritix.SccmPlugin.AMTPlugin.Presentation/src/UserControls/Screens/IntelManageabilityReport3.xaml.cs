/*
 * Shows the Intel manageability report in a document viewer, taking its data context from the main
 * window's view model. On load it gets the report for the model's task, renders it, and enables
 * export only when the report has rows. Export hands over the report kept from the last load.
 */
using System.Windows;
using System.Windows.Controls;

using Torritix.SccmPlugin.AMTPlugin.Business.Enums;
using Torritix.SccmPlugin.AMTPlugin.Business.Repository;
using Torritix.SccmPlugin.AMTPlugin.Business.Types;
using Torritix.SccmPlugin.AMTPlugin.Presentation.UserControls.Common;
using Torritix.SccmPlugin.AMTPlugin.Presentation.ViewModels;
using Torritix.SccmPlugin.AMTPlugin.Presentation.Common;
using Torritix.SccmPlugin.AMTPlugin.Utils;
using Torritix.SccmPlugin.AMTPlugin.Utils.Logging;

namespace Torritix.SccmPlugin.AMTPlugin.Presentation.UserControls.Screens
{
    /// <summary>
    /// Interaction logic for IntelManageabilityReport3.xaml
    /// </summary>
    public partial class IntelManageabilityReport3 : UserControl, IValidateAndExportPage
    {
        private MainWindow win;
        private Report rpt;

        public IntelManageabilityReport3()
        {
            InitializeComponent();

            // The main window is cast once here, but its ViewModel is read again on each Loaded
            // event.
            this.win = (MainWindow)Application.Current.MainWindow;
            this.Loaded += IntelManageabilityReport3_Loaded;
        }

        private void IntelManageabilityReport3_Loaded(object sender, RoutedEventArgs e)
        {
            IntelManageabilityReportModel viewModel = this.win.ViewModel as IntelManageabilityReportModel;
            if (viewModel == null)
            {
                Log.write(LogLevel.Warn, "Invalid model in IntelManageabilityReport3_Loaded");
                return;
            }

            this.DataContext = viewModel;

            // The data context is set even while hidden; only report generation is skipped.
            if (this.IsVisible == false)
                return;

            //generate report and set to document view
            rpt = ReportHelper.GetReport(viewModel.Task, ReportType.IntelManageability);
            // When no report comes back, CanExport keeps its previous value.
            if (rpt == null)
                return;

            ReportHelper.RenderReport(this.documentViewer, rpt);
            // A report with zero rows leaves export disabled.
            viewModel.CanExport = rpt.Data.Rows.Count > 0;
        }

        #region IValidateAndExportPage Members

        public bool Validate()
        {
            // Nothing on this page is checked, so validation always passes.
            return true;
        }
        public void Export()
        {
            ExportService.ExportReport(rpt);
        }

        #endregion
    }
}
