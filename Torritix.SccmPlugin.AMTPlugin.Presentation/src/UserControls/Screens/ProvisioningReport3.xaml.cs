/*
 * Shows a provisioning report for the task held by the main window's view model. On load, the
 * control binds the model, fetches the report and renders it into the document viewer. It then
 * sets CanExport from whether the report has rows, and Export writes out that same cached report.
 * Validation always passes.
 */
using System.Windows;
using System.Windows.Controls;
using Torritix.SccmPlugin.AMTPlugin.Presentation.UserControls.Common;
using Torritix.SccmPlugin.AMTPlugin.Utils;
using Torritix.SccmPlugin.AMTPlugin.Utils.Logging;
using Torritix.SccmPlugin.AMTPlugin.Presentation.ViewModels;
using Torritix.SccmPlugin.AMTPlugin.Business.Types;
using Torritix.SccmPlugin.AMTPlugin.Business.Enums;
using Torritix.SccmPlugin.AMTPlugin.Presentation.Common;
using Torritix.SccmPlugin.AMTPlugin.Business.Repository;

namespace Torritix.SccmPlugin.AMTPlugin.Presentation.UserControls.Screens
{
    /// <summary>
    /// Interaction logic for ProvisioningReport3.xaml
    /// </summary>
    public partial class ProvisioningReport3 : UserControl, IValidateAndExportPage
    {
        #region Member Variables

        MainWindow win;

        /// <summary>
        /// Cached by the Loaded handler and reused by Export; it stays null if loading exits early.
        /// </summary>
        Report rpt;

        #endregion

        #region Constructors

        /// <summary>
        /// Constructor. Perform basic setup for this object.
        /// </summary>
        public ProvisioningReport3()
        {
            InitializeComponent();
            // The cast assumes the application's main window is a MainWindow; any other window
            // type throws InvalidCastException here.
            win = (MainWindow)Application.Current.MainWindow;
            this.Loaded += new RoutedEventHandler(ProvisioningReport3_Loaded);
        }

        #endregion

        #region VMUIBinding

        /// <summary>
        /// This method is called when the page has finished loading.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ProvisioningReport3_Loaded(object sender, RoutedEventArgs e)
        {
            ProvisioningReportModel vm = win.ViewModel as ProvisioningReportModel;
            if (vm == null)
            {
                Log.write(LogLevel.ERROR, "Invalid model in ProvisioningReport3_Loaded");
                return;
            }
            this.DataContext = vm;

            // Report fetching and rendering are skipped while the control is hidden, which leaves
            // rpt unset.
            if (!IsVisible) return;

            rpt = ReportHelper.GetReport(vm.Task, ReportType.Provisioning);
            if (rpt == null) return;

            ReportHelper.RenderReport(documentViewer, rpt);
           
            // A report with zero rows leaves CanExport false, for example.
            vm.CanExport = (rpt.Data.Rows.Count > 0);
        }
        #endregion
        #region IValidatePage

        public bool Validate()
        {
            return true;
        }
        #endregion IValidatePage

        public void Export()
        {
            ExportService.ExportReport(rpt);
        }
    }
}
