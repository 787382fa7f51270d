/*
 * A page that renders a battery health report for the model's task in a document viewer and can
 * export it. Loaded binds to the BatteryHealthReportModel, then builds and renders the report only
 * while the control is visible. CanExport is set from whether the report has data rows. Export
 * hands over the report stored by the last such load, and Validate accepts the page
 * unconditionally.
 */
using System.Windows;
using System.Windows.Controls;


using Torritix.AMTPlugin.Presentation.Common;
using Torritix.AMTPlugin.Presentation.ViewModels;
using Torritix.AMTPlugin.Presentation.UserControls.Common;
using Torritix.AMTPlugin.Business.Enums;
using System.Printing;
using Torritix.AMTPlugin.Business;
using Torritix.AMTPlugin.Business.Types;

using Torritix.AMTPlugin.Data.Tasks;
using Torritix.AMTPlugin.Business.Repository;
using Torritix.AMTPlugin.Utils;

namespace Torritix.AMTPlugin.Presentation.UserControls.Screens
{
    /// <summary>
    /// Interaction logic for BatteryHealthReport3.xaml
    /// </summary>
    public partial class BatteryHealthReport3 : UserControl, IValidateAndExportPage, IValidatePage
    {
        #region Screen Control fields

        
        MainWindow win;
        /// <summary>
        /// Set only in Loaded and read by Export; it stays null until a visible load returns a
        /// report.
        /// </summary>
        Report rpt; 

        #endregion Screen Control fields
        
        #region Constructor

        /// <summary>
        /// Initializes a new instance of the BatteryHealthReport3 class.
        /// </summary>
        public BatteryHealthReport3()
        {
            InitializeComponent();
            win = (MainWindow)System.Windows.Application.Current.MainWindow;

            this.Loaded += new RoutedEventHandler(BatteryHealthReport3_Loaded);
        }

        #endregion Constructor

        #region Event Handlers

        private void BatteryHealthReport3_Loaded(object sender, RoutedEventArgs e)
        {
            BatteryHealthReportModel viewModel = win.ViewModel as BatteryHealthReportModel;
            if (viewModel == null)
            {
                Utils.Logging.Log.write(LogLevel.CRITICAL, "GUI-BHT Invalid model");
                return;
            }

            this.DataContext = viewModel;

            // Loaded can fire while the control is hidden, and in that case report building is
            // skipped.
            if (!IsVisible)
                return;

            rpt = ReportHelper.GetReport(viewModel.Task, ReportType.BattHealth);
            // A null report stops here, leaving CanExport and the viewer as they were.
            if (rpt == null)
                return;

            ReportHelper.RenderReport(documentViewer, rpt);
            // For example, a report with 0 rows sets CanExport to false, and 12 rows sets it to
            // true.
            viewModel.CanExport = rpt.Data.Rows.Count > 0;
        }  

        #endregion Event Handlers

        #region IValidatePage Members

        /// <summary>
        /// Performs validation on the page.
        /// </summary>
        public bool Validate()
        {
            // The page has no inputs to check, so it always passes.
            return true;           
        }

        #endregion IValidatePage Members

        #region IValidateAndExportPage Members

        /// <summary>
        /// Export the current report.
        /// </summary>
        public void Export()
        {       
            // Passes whatever rpt holds, including null if no visible load ever produced a report.
            ExportService.ExportReport(rpt);
        }

        #endregion IValidateAndExportPage Members
    }
}
