/*
 * Shows the provisioning report for the task in the main window's ProvisioningReportModel and
 * exports it on request. The report is fetched and rendered only when the control is visible at
 * load time, and export is enabled only when the report has rows.
 */
using System.Windows;
using System.Windows.Controls;
using Torritix.AMTPlugin.Business.Enums;
using Torritix.AMTPlugin.Business.Repository;
using Torritix.AMTPlugin.Presentation.Common;
using Torritix.AMTPlugin.Presentation.UserControls.Common;
using Torritix.AMTPlugin.Presentation.ViewModels;
using Torritix.AMTPlugin.Utils.Logging;

namespace Torritix.AMTPlugin.Presentation.UserControls.Screens
{
    public partial class ProvisioningReport3 : UserControl, IValidateAndExportPage
    {
        readonly MainWindow win;
        /// <summary>
        /// Set on each visible load; Export passes whatever the last load produced, which stays
        /// null if no report was fetched.
        /// </summary>
        private Business.Types.Report rpt;

        public ProvisioningReport3()
        {
            this.InitializeComponent();
            win = (MainWindow) Application.Current.MainWindow;
            this.Loaded += ProvisioningReport3_Loaded;
        }

        private void ProvisioningReport3_Loaded(object sender, RoutedEventArgs e)
        {
            var model = win.ViewModel as ProvisioningReportModel;
            if(model == null)
            {
                Log.write(Utils.LogLevel.ERROR, "GUI-PRN1: Invalid model");
                return;
            }

            this.DataContext = model;

            // only load the report while the screen is visible
            if (!this.IsVisible) return;
            rpt = ReportHelper.GetReport(model.Task, ReportType.Provisioning);
            if (rpt == null) return;
         
            ReportHelper.RenderReport(documentViewer, rpt);
            model.CanExport = rpt.Data.Rows.Count > 0;
        }

        /// <summary>
        /// A report page has no input to check, so moving on is always allowed.
        /// </summary>
        public bool Validate()
        {
            return true;
        }

        public void Export()
        {
            ExportService.ExportReport(rpt);
        }
    }
}
