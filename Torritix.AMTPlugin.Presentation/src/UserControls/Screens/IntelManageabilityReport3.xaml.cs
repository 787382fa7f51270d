/*
 * Report screen that, once loaded and visible, fetches the Intel manageability report for the view
 * model's task, renders it in the document viewer and enables export only when the report has
 * rows; validation always passes, and export writes the stored report.
 */
using System.Windows;
using System.Windows.Controls;
using Torritix.AMTPlugin.Business.Enums;
using Torritix.AMTPlugin.Business.Repository;
using Torritix.AMTPlugin.Business.Types;
using Torritix.AMTPlugin.Presentation.Common;
using Torritix.AMTPlugin.Presentation.UserControls.Common;
using Torritix.AMTPlugin.Presentation.ViewModels;
using Torritix.AMTPlugin.Presentation.ScreenOptions;
using Torritix.AMTPlugin.Utils;
using Torritix.AMTPlugin.Utils.Logging;

namespace Torritix.AMTPlugin.Presentation.UserControls.Screens
{
    /// <summary>
    /// Interaction logic for IntelManageabilityReport3.xaml
    /// </summary>
    public partial class IntelManageabilityReport3 : UserControl, IValidateAndExportPage
    {
        #region internals

        private MainWindow win;
        /// <summary>
        /// Set only by the Loaded handler, so it stays null if the screen was not visible or no
        /// report came back.
        /// </summary>
        private Report rpt;

        #endregion

        #region Constructor

        public IntelManageabilityReport3()
        {
            this.InitializeComponent();
            win = (MainWindow)App.Current.MainWindow;
            Loaded += new RoutedEventHandler(IntelManageabilityReport3_Loaded);
        }

        void IntelManageabilityReport3_Loaded(object sender, RoutedEventArgs e)
        {
            IntelManageabilityReportModel model = win.ViewModel as IntelManageabilityReportModel;
            if (model == null)
            {
                Log.write(LogLevel.ERROR, "GUI-IMN1: Invalid model");
                return;
            }
            DataContext = model;
            // DataContext is assigned before this check, so the bindings work even when a hidden
            // control skips loading the report.
            if (!IsVisible) 
                return;
            rpt = ReportHelper.GetReport(model.Task, ReportType.IntelManageability);
            if (rpt == null) return;

            ReportHelper.RenderReport(documentViewer, rpt);
            model.CanExport = rpt.Data.Rows.Count > 0;
        }

        #endregion

        #region IValidateAndExportPage Members

        public bool Validate()
        {
            return true;
        } /* ** Validate ** */

        public void Export()
        {
            ExportService.ExportReport(rpt);
        }
        #endregion

    }
}
