/*
 * Shows the battery health report for the current task in a document viewer and lets the page
 * export it. When the control loads, it binds to the main window's view model. Only if the control
 * is visible does it fetch the report, render it and enable export when the report has rows.
 * Validate always passes. Export relies on the report cached by the Loaded handler.
 */
using System.Windows;
using System.Windows.Controls;
using Torritix.SccmPlugin.AMTPlugin.Business.Repository;
using Torritix.SccmPlugin.AMTPlugin.Business.Types;
using Torritix.SccmPlugin.AMTPlugin.Business.Enums;
using Torritix.SccmPlugin.AMTPlugin.Data;
using Torritix.SccmPlugin.AMTPlugin.Business;
using Torritix.SccmPlugin.AMTPlugin.Presentation.UserControls.Common;
using Torritix.SccmPlugin.AMTPlugin.Presentation.ViewModels;
using Torritix.SccmPlugin.AMTPlugin.Presentation.Common;
using Torritix.SccmPlugin.AMTPlugin.Utils;
using Torritix.SccmPlugin.AMTPlugin.Utils.Logging;

namespace Torritix.SccmPlugin.AMTPlugin.Presentation.UserControls.Screens
{
    /// <summary>
    /// Interaction logic for BatteryHealthReport3.xaml
    /// </summary>
    public partial class BatteryHealthReport3 : UserControl, IValidateAndExportPage, IValidatePage
    {
        private MainWindow win;
        /// <summary>
        /// Set only by the Loaded handler; stays null when the control is hidden or no report is
        /// found.
        /// </summary>
        private Report rpt;

        #region Initialization

        public BatteryHealthReport3()
        {
            InitializeComponent();
            win = (MainWindow)Application.Current.MainWindow;
            this.Loaded += BatteryHealthReport3_Loaded;
        }


        private void BatteryHealthReport3_Loaded(object sender, RoutedEventArgs e)
        {
            var vm = win.ViewModel as BatteryHealthReportModel;
            if (vm == null)
            {
                Log.write(LogLevel.ERROR, "Invalid model in BatteryHealthReport3_Loaded");
                return;
            }

            DataContext = vm;
            // DataContext is assigned before this check, so bindings work even when rendering is
            // skipped.
            if (!IsVisible)
                return;
            
            rpt = ReportHelper.GetReport(vm.Task, Business.Enums.ReportType.BattHealth);
            if (rpt == null)
                return;

            ReportHelper.RenderReport(documentViewer, rpt);
            // A report with zero rows sets CanExport to false.
            vm.CanExport = rpt.Data.Rows.Count > 0;
        }

        #endregion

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
