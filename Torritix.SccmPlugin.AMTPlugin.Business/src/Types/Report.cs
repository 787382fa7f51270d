/*
 * Holds one report's type, title, template file path and data table as plain settable properties,
 * with no validation or behavior.
 */
using Torritix.SccmPlugin.AMTPlugin.Business.Enums;
using System.Data;

namespace Torritix.SccmPlugin.AMTPlugin.Business.Types
{
    /// <summary>
    /// Data points to excel
    /// </summary>
    public class Report
    {
        public ReportType ReportType { get; set; }
        public DataTable Data { get; set; }
        public string Title { get; set; }
        public string TemplateFilePath { get; set; }
    }
}
