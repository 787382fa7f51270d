/*
 * Builds report objects for tasks and renders them into a WPF DocumentViewer. GetReport calls a
 * ReportFacade method chosen by the task's type, then sets the report's title from settings and a
 * XAML template path built from Rpt_BaseTemplatePath. RenderReport later reads that template, adds
 * the report's data table and a print date, and turns the result into an XPS document for the
 * viewer. Both methods catch every exception, log it and show an error through the main window, so
 * callers get null from GetReport or an unchanged viewer from RenderReport rather than an
 * exception.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Shapes;
using Torritix.SccmPlugin.AMTPlugin.Business.Enums;
using Torritix.SccmPlugin.AMTPlugin.Business.Repository;
using Torritix.SccmPlugin.AMTPlugin.Business.Types;
using Torritix.SccmPlugin.AMTPlugin.Business.Utilities;
using Torritix.SccmPlugin.AMTPlugin.Presentation.ExtensionMethods;
using Torritix.SccmPlugin.AMTPlugin.Presentation.Properties;
using CodeReason.Reports;
using System.IO;
using Torritix.SccmPlugin.AMTPlugin.Data.Tasks;

namespace Torritix.SccmPlugin.AMTPlugin.Presentation.Common
{
    public static class ReportHelper
    {
        /// <summary>
        /// Read once, when the class is first used, so Application.Current.MainWindow must already
        /// be a MainWindow by then; both error paths show their messages through it.
        /// </summary>
        private static MainWindow win = (MainWindow)Application.Current.MainWindow;

        public static Report GetReport(Task task, ReportType rptType)
        {
            Report report = null;
            try
            {
                // Each case asks ReportFacade for the data, then sets a title from settings and a
                // template path made by appending a fixed file name to Rpt_BaseTemplatePath.
                switch (task.TaskType)
                {
                    case TaskType.IntelManageability:
                        report = ReportFacade.GetIntelManageabilityReport(task.Clients);
                        report.Title = Settings.Default.Title_IntelMngRpt;
                        report.TemplateFilePath = string.Format("{0}{1}", Settings.Default.Rpt_BaseTemplatePath, "IntelManageabilityReport.xaml");
                        break;
                    case TaskType.Provision:
                        report = ReportFacade.GetProvisioningReport(task.Clients);
                        report.Title = Settings.Default.Title_ProvRpt;
                        report.TemplateFilePath = string.Format("{0}{1}", Settings.Default.Rpt_BaseTemplatePath, "ProvisioningReport.xaml");
                        break;
                    case TaskType.BatteryReport:
                        // The battery report also takes three XML lookup files, all read from the
                        // default location before the facade is called.
                        report = ReportFacade.GetBatteryHealthReport(task.Clients, ContentHelper.ReadXmlConfig("HealthState.xml", ContentHelper.XmlFileLocation.Default),
                                                                     ContentHelper.ReadXmlConfig("BatteryStatus.xml", ContentHelper.XmlFileLocation.Default),
                                                                     ContentHelper.ReadXmlConfig("BatteryChemistry.xml", ContentHelper.XmlFileLocation.Default));
                        report.Title = Settings.Default.Title_BattHlthRpt;
                        report.TemplateFilePath = string.Format("{0}{1}", Settings.Default.Rpt_BaseTemplatePath, "BattHealthReport.xaml");
                        break;
                    case TaskType.HardwareInventory:
                        report = ReportFacade.GetHardwareInventoryReport(task.Clients);
                        report.Title = Settings.Default.Title_HardInvRpt;
                        report.TemplateFilePath = string.Format("{0}{1}", Settings.Default.Rpt_BaseTemplatePath, "HardwareInventoryReport.xaml");
                        break;
                }
                // A task type with no case leaves report null, so this assignment throws; the
                // catch then shows Err_GetRpt and the method returns null.
                report.ReportType = rptType;
            }
            catch (Exception ex)
            {
                Logger.LogError(ex);
                win.ShowMessageBox(Settings.Default.Err_GetRpt, true);
            }
            return report;
        }

        public static void RenderReport(System.Windows.Controls.DocumentViewer documentViewer, Report rpt)
        {
            try
            {
                ReportDocument rptDoc = new ReportDocument();
                rptDoc.ReportName = rpt.Title;
                rptDoc.ReportTitle = rpt.Title;
                // The template path set by GetReport is read here, either as an embedded resource
                // or as a file.
                rptDoc.XamlData = ContentHelper.ReadStringFromEmbeddedResourceOrFlatFile(rpt.TemplateFilePath);
                // Images named in the template are looked up under the current working directory
                // joined with the template base path, so the result depends on the process's
                // working directory at render time.
                rptDoc.XamlImagePath = System.IO.Path.Combine(Environment.CurrentDirectory, Settings.Default.Rpt_BaseTemplatePath);

                //transform the data into something the report handles much easier
                ReportData rpdoc = new ReportData();
                // PrintDate is the moment of rendering, not the time the task ran.
                rpdoc.ReportDocumentValues.Add("PrintDate", DateTime.Now);
                rpdoc.DataTables.Add(rpt.Data);

                // The XPS document is built from the template plus the values and tables added
                // above, and its fixed document sequence replaces whatever the viewer showed
                // before.
                System.Windows.Xps.Packaging.XpsDocument doc = rptDoc.CreateXpsDocument(rpdoc);
                documentViewer.Document = doc.GetFixedDocumentSequence();
            }
            catch (Exception ex)
            {
                Logger.LogError(ex);
                win.ShowMessageBox(Settings.Default.Err_Rpt, Settings.Default.Msg_CntAdmin, true);
            }
        }
    }
}
