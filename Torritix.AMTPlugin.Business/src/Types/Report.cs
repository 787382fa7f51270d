/*
 * Holds one report: its type, its tabular data as a DataTable, a title and a template file path.
 */
using System.Data;
using Torritix.AMTPlugin.Business.Enums;

namespace Torritix.AMTPlugin.Business.Types
{
    public class Report
    {
        public ReportType ReportType { get; set; }
        public DataTable Data { get; set; }
        public string Title { get; set; }
        public string TemplateFilePath { get; set; }
    }
}
