/*
 * Shows the hardware inventory report for the main window's current view model and exports it. On
 * load it binds the view model and, only when the control is visible, renders the report into the
 * document viewer. Export builds a separate report from the task's clients instead of reusing the
 * rendered one.
 */
using System.Windows.Controls;
using Torritix.SccmPlugin.AMTPlugin.Presentation.ViewModels;
using Torritix.SccmPlugin.AMTPlugin.Data.Tasks;
using Torritix.SccmPlugin.AMTPlugin.Business.Repository;
using Torritix.SccmPlugin.AMTPlugin.Presentation.Common;
using Torritix.SccmPlugin.AMTPlugin.Business.Enums;
using System.Windows;
using Torritix.SccmPlugin.AMTPlugin.Presentation.UserControls.Common;
using Torritix.SccmPlugin.AMTPlugin.Business.Types;
using Torritix.SccmPlugin.AMTPlugin.Presentation.Properties;
using Torritix.SccmPlugin.AMTPlugin.Utils;
using Torritix.SccmPlugin.AMTPlugin.Utils.Logging;

namespace Torritix.SccmPlugin.AMTPlugin.Presentation.UserControls.Screens
{
    /// <summary>
    /// Interaction logic for HardwareInventoryReport3.xaml
    /// </summary>
    public partial class HardwareInventoryReport3 : UserControl, IValidateAndExportPage
    {
        private MainWindow win;
        public HardwareInventoryReport3()
        {
            InitializeComponent();

            // The cast throws if the application's main window is not a MainWindow.
            win = (MainWindow)Application.Current.MainWindow;
            this.Loaded += new RoutedEventHandler(HardwareInventoryReport3_Loaded);
        }

        private HardwareInventoryReportModel GetViewModel()
        {
            // Yields null when the current view model is of another type.
            return win.ViewModel as HardwareInventoryReportModel;
        }

        private Report rpt;
        private void HardwareInventoryReport3_Loaded(object sender, RoutedEventArgs e)
        {
            HardwareInventoryReportModel viewModel = GetViewModel();

            if (viewModel == null)
            {
                Log.write(LogLevel.ERROR, "Invalid model in HardwareInventoryReport3_Loaded");
                return;
            }

            this.DataContext = viewModel;

            // Hidden instances stop after binding, so no report is built for them.
            if (!this.IsVisible) // performance enhancement
                return;

            rpt = ReportHelper.GetReport(viewModel.Task, ReportType.HardwareInventory);
            // With no report, CanExport keeps its previous value.
            if (rpt == null) return;
            ReportHelper.RenderReport(documentViewer, rpt);

            // For example, zero rows disables export and three rows enables it.
            viewModel.CanExport = rpt.Data.Rows.Count > 0;
        }

        public bool Validate()
        {
            // This page has nothing to check, so it always reports valid.
            return true;
        }


        public void Export()
        {
            HardwareInventoryReportModel viewModel = GetViewModel();
            Report report = ReportFacade.GetHardwareInventoryReportExport(viewModel.Task.Clients);
            // The export title comes from application settings, not from the rendered report.
            report.Title = Settings.Default.Title_HardInvRpt;
            ExportService.ExportReport(report);
        }
    }
}
