/*
 * Stand-in for CodeReason.Reports' ReportData, which no served package holds: the values and tables
 * that a report template is filled with (see ReportDocument).
 */
using System.Collections.Generic;
using System.Data;

namespace CodeReason.Reports
{
    public class ReportData
    {
        public ReportData()
        {
            ReportDocumentValues = new Dictionary<string, object>();
            DataTables = new List<DataTable>();
        }

        /// <summary>Values put in place of the template's [Name] marks (e.g. "PrintDate").</summary>
        public Dictionary<string, object> ReportDocumentValues { get; private set; }

        /// <summary>The tables whose rows fill the template's tables of the same TableName.</summary>
        public List<DataTable> DataTables { get; private set; }
    }
}
