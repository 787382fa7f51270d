/*
 * Builds and displays reports for the query tasks. GetReport picks a data source, a title and a
 * XAML template from the task's type, then stamps the requested report type. RenderReport fills a
 * CodeReason.Reports document from that template and the report's data table, and shows the
 * resulting XPS sequence in a DocumentViewer. Both methods catch any exception, log it and show an
 * error through the main window instead of throwing, so callers must cope with a null or
 * unrendered report.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using CodeReason.Reports;
using Torritix.AMTPlugin.Business.Repository;
using Torritix.AMTPlugin.Data.Tasks;
using Torritix.AMTPlugin.Presentation.Properties;
using Torritix.AMTPlugin.Business.Enums;
using System.Printing;
using System.IO;
using Torritix.AMTPlugin.Business.Utilities;
using Torritix.AMTPlugin.Business.Types;

namespace Torritix.AMTPlugin.Presentation.Common
{
    public static class ReportHelper
    {
        /// <summary>
        /// Captured once when the class is first used, so Application.Current.MainWindow must
        /// already be a MainWindow by then, or the cast fails the type's initialization.
        /// </summary>
        static MainWindow win = (MainWindow)Application.Current.MainWindow;
        public static Report GetReport(Task task, ReportType rptType)
        {
            Report rpt = null;
            try
            {
                // Task types other than these four skip every case and return null without any
                // message.
                switch (task.TaskType)
                {
                    case TaskType.QueryIntelManageability:
                        rpt = ReportFacade.GetIntelManageabilityReport(task.Clients);
                        rpt.Title = Settings.Default.Title_IntelMngRpt;
                        // string.Format joins the base path and the file name with no separator,
                        // so Rpt_BaseTemplatePath must end in one.
                        rpt.TemplateFilePath = string.Format("{0}{1}", Settings.Default.Rpt_BaseTemplatePath, @"IntelManageabilityReport.xaml");
                        break;
                    case TaskType.QueryProvisioning:
                        rpt = ReportFacade.GetProvisioningReport(task.Clients);
                        rpt.Title = Settings.Default.Title_ProvRpt;
                        rpt.TemplateFilePath = string.Format("{0}{1}", Settings.Default.Rpt_BaseTemplatePath, @"ProvisioningReport.xaml");
                        break;
                    case TaskType.QueryBatteryHealth:
                        // The battery report also receives three XML configuration documents read
                        // from the default location, alongside the clients.
                        rpt = ReportFacade.GetBatteryHealthReport(
                            task.Clients,
                            ContentHelper.ReadXmlConfig("HealthState.xml", ContentHelper.XmlFileLocation.Default),
                            ContentHelper.ReadXmlConfig("BatteryStatus.xml", ContentHelper.XmlFileLocation.Default),
                            ContentHelper.ReadXmlConfig("BatteryChemistry.xml", ContentHelper.XmlFileLocation.Default));
                        rpt.Title = Settings.Default.Title_BattHlthRpt;
                        rpt.TemplateFilePath = string.Format("{0}{1}", Settings.Default.Rpt_BaseTemplatePath, @"BattHealthReport.xaml");
                        break;
                    case TaskType.QueryHardwareInventory:
                        rpt = ReportFacade.GetHardwareInventoryReport(task.Clients);
                        rpt.Title = Settings.Default.Title_HardInvRpt;
                        rpt.TemplateFilePath = string.Format("{0}{1}", Settings.Default.Rpt_BaseTemplatePath, @"HardwareInventoryReport.xaml");
                        break;
                }
                // Guarded because rpt stays null when no case matched.
                if (rpt != null) rpt.ReportType = rptType;
            }
            catch (Exception e)
            {
                // A facade returning null makes the Title assignment throw, which lands here; rpt
                // is then returned null, or partly set if the failure came later.
                Logger.LogError(e);
                win.ShowMessageBox(Settings.Default.Err_GetRpt, true);
            }

            return rpt;
        }
        /// <summary>
        /// Expects a report from GetReport with Title, TemplateFilePath and Data set; a null rpt
        /// throws inside the try and is reported as an error.
        /// </summary>
        public static void RenderReport(DocumentViewer documentViewer, Report rpt)
        {
            try
            {
                //create the document
                ReportDocument rptDoc = new ReportDocument();

                //document options
                rptDoc.ReportName = rpt.Title;
                rptDoc.ReportTitle = rpt.Title;
                rptDoc.XamlData = ContentHelper.ReadStringFromEmbeddedResourceOrFlatFile(rpt.TemplateFilePath);
                // Images in the template resolve against the template folder under the process's
                // current directory, not the executable's folder.
                rptDoc.XamlImagePath = Path.Combine(Environment.CurrentDirectory, Settings.Default.Rpt_BaseTemplatePath);

                //create the report data
                ReportData data = new ReportData();
                // PrintDate is taken at render time, so each render shows its own time.
                data.ReportDocumentValues.Add("PrintDate", DateTime.Now);
                data.DataTables.Add(rpt.Data);

                //load the xps document
                var rptXps = rptDoc.CreateXpsDocument(data);
                // The viewer's document is replaced only as the last step, so on any failure it
                // keeps its previous content.
                documentViewer.Document = rptXps.GetFixedDocumentSequence();
            }
            catch (Exception e)
            {
                Logger.LogError(e);
                win.ShowMessageBox(Settings.Default.Err_Rpt, Settings.Default.Msg_CntAdmin, true);
            }
        }
    }
}
