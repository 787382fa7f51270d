using Torritix.AMTPlugin.Business.Enums;
using Torritix.AMTPlugin.Business.Repository;
using Torritix.AMTPlugin.Business.Types;
using Torritix.AMTPlugin.Data.Tasks;
using Torritix.AMTPlugin.Presentation.Common;
using Torritix.AMTPlugin.Presentation.Properties;
using Torritix.AMTPlugin.Presentation.UserControls.Common;
using Torritix.AMTPlugin.Presentation.ViewModels;
using Torritix.AMTPlugin.Utils;
using Torritix.AMTPlugin.Utils.Logging;
using System.Windows;
using System.Windows.Controls;

namespace Torritix.AMTPlugin.Presentation.UserControls.Screens
{
    /// <summary>
    /// Interaction logic for HardwareInventoryReport3.xaml
    /// </summary>
    public partial class HardwareInventoryReport3 : UserControl, IValidateAndExportPage
    {
        MainWindow win;
        // Report should persist with control for export later.
        Report rpt;

        /// <summary>
        /// The window and its ViewModel are read at construction and on each load, so this control
        /// assumes the main window is a MainWindow whose ViewModel is a
        /// HardwareInventoryReportModel.
        /// </summary>
        public HardwareInventoryReport3()
        {
            InitializeComponent();

            win = Application.Current.MainWindow as MainWindow;
            Loaded += new RoutedEventHandler(HardwareInventoryReport3_Loaded);
        }

        private HardwareInventoryReportModel GetViewModel()
        {
            return win.ViewModel as HardwareInventoryReportModel;
        }

        private void HardwareInventoryReport3_Loaded(object sender, RoutedEventArgs e)
        {
            HardwareInventoryReportModel model = GetViewModel();
            if (null == model)
            {
                Log.write(LogLevel.ERROR, "GUI-HIT1: Invalid model");
                return;
            }

            // Create binding for view model
            DataContext = model;

            // Loaded will be called repeatedly any time a user navigates back to this control.  We can save some time here avoiding
            // running many reports unless the control is actually visible.
            if (!IsVisible)
            {
                return;
            }

            // The rendered report is kept in the field, but Export builds a separate export report
            // from the task's clients instead of reusing it.
            rpt = ReportHelper.GetReport((Task)model.Task, ReportType.HardwareInventory);

            // Return if the report cannot be generated.
            if (null == rpt) { return; }

            // CanExport is set only after a report is built, so a null report leaves it at
            // whatever value it had before.
            ReportHelper.RenderReport(documentViewer, rpt);

            // Do not export empty reports.
            model.CanExport = rpt.Data.Rows.Count > 0;
        }
        #region IPage Members

        /// <summary>
        /// Nothing on this page needs checking, so it always accepts.
        /// </summary>
        public bool Validate()
        {
            return true;
        }

        #endregion

        #region IValidateAndExportPage Members

        public void Export()
        {
            HardwareInventoryReportModel model = GetViewModel();
            // The model is not null-checked here; Export relies on the page having loaded with a
            // HardwareInventoryReportModel.
            Report rpt = ReportFacade.GetHardwareInventoryReportExport(model.Task.Clients);
            rpt.Title = Settings.Default.Title_HardInvRpt;
            ExportService.ExportReport(rpt);            
        }

        #endregion
    }
}
