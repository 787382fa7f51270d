/*
 * Stand-in for CodeReason.Reports' ReportDocument, which no served package holds. The plug-in
 * screens give it a template (XamlData), a name, a title and a folder for the template's relative
 * image paths, and show the XPS document it makes in a DocumentViewer.
 *
 * The template is the XAML of a FlowDocument. In its text:
 *  - [ReportName], [ReportTitle] and [Key] for each key of ReportData.ReportDocumentValues are put
 *    in place of the mark;
 *  - a Table whose Tag is the TableName of one of ReportData.DataTables is filled with that table:
 *    its last TableRowGroup holds one template row, whose [Column] marks name the table's columns;
 *    the row is repeated for each data row (an empty table keeps no row). The groups above it
 *    (e.g. the header) stay as written.
 * The document is laid out into pages and written to an XPS package kept in memory.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.IO.Packaging;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Markup;
using System.Windows.Xps;
using System.Windows.Xps.Packaging;

namespace CodeReason.Reports
{
    public class ReportDocument
    {
        private static readonly Regex Mark = new Regex(@"\[(\w+)\]");

        public string ReportName { get; set; }

        public string ReportTitle { get; set; }

        /// <summary>The template: the XAML of a FlowDocument.</summary>
        public string XamlData { get; set; }

        /// <summary>The folder that relative paths in the template (images) are read from.</summary>
        public string XamlImagePath { get; set; }

        private FlowDocument CreateFlowDocument(ReportData data)
        {
            ParserContext context = new ParserContext();
            if (!string.IsNullOrEmpty(XamlImagePath))
                context.BaseUri = new Uri(Path.GetFullPath(XamlImagePath) + Path.DirectorySeparatorChar);
            FlowDocument document = (FlowDocument)XamlReader.Parse(XamlData, context);

            Dictionary<string, object> values = new Dictionary<string, object>(data.ReportDocumentValues);
            values["ReportName"] = ReportName;
            values["ReportTitle"] = ReportTitle;

            foreach (Run run in Descendants(document.Blocks).OfType<Run>())
                run.Text = Replace(run.Text, name => values.ContainsKey(name) ? values[name] : null, false);
            foreach (Table table in Descendants(document.Blocks).OfType<Table>().ToList())
            {
                DataTable source = data.DataTables.FirstOrDefault(t => t != null && Equals(t.TableName, table.Tag));
                if (source != null)
                    FillTable(table, source);
            }
            return document;
        }

        public XpsDocument CreateXpsDocument(ReportData data)
        {
            FlowDocument document = CreateFlowDocument(data);

            MemoryStream stream = new MemoryStream();
            Package package = Package.Open(stream, FileMode.Create, FileAccess.ReadWrite);
            string packageUri = "pack://report" + Guid.NewGuid().ToString("N") + ".xps";
            PackageStore.AddPackage(new Uri(packageUri), package);
            XpsDocument xps = new XpsDocument(package, CompressionOption.NotCompressed, packageUri);
            XpsDocumentWriter writer = XpsDocument.CreateXpsDocumentWriter(xps);
            writer.Write(((IDocumentPaginatorSource)document).DocumentPaginator);
            return xps;
        }

        private static void FillTable(Table table, DataTable source)
        {
            if (table.RowGroups.Count == 0)
                return;
            TableRowGroup group = table.RowGroups[table.RowGroups.Count - 1];
            if (group.Rows.Count == 0)
                return;
            string rowXaml = XamlWriter.Save(group.Rows[0]);
            group.Rows.Clear();
            foreach (DataRow dataRow in source.Rows)
            {
                TableRow row = (TableRow)XamlReader.Parse(rowXaml);
                foreach (Run run in row.Cells.SelectMany(c => Descendants(c.Blocks)).OfType<Run>())
                    run.Text = Replace(run.Text, name => source.Columns.Contains(name) ? dataRow[name] : null, true);
                group.Rows.Add(row);
            }
        }

        private static string Replace(string text, Func<string, object> lookup, bool columnsOnly)
        {
            if (string.IsNullOrEmpty(text))
                return text;
            return Mark.Replace(text, m =>
            {
                object value = lookup(m.Groups[1].Value);
                if (value == null)
                    return columnsOnly ? string.Empty : m.Value;
                return value == DBNull.Value ? string.Empty : Convert.ToString(value);
            });
        }

        private static IEnumerable<TextElement> Descendants(IEnumerable<Block> blocks)
        {
            foreach (Block block in blocks)
            {
                yield return block;
                IEnumerable<TextElement> children = Enumerable.Empty<TextElement>();
                if (block is Paragraph)
                    children = Inlines(((Paragraph)block).Inlines);
                else if (block is Section)
                    children = Descendants(((Section)block).Blocks);
                else if (block is List)
                    children = ((List)block).ListItems.SelectMany(i => Descendants(i.Blocks));
                else if (block is Table)
                    children = ((Table)block).RowGroups.SelectMany(g => g.Rows).SelectMany(r => r.Cells).SelectMany(c => Descendants(c.Blocks));
                foreach (TextElement child in children)
                    yield return child;
            }
        }

        private static IEnumerable<TextElement> Inlines(InlineCollection inlines)
        {
            foreach (Inline inline in inlines)
            {
                yield return inline;
                if (inline is Span)
                    foreach (TextElement child in Inlines(((Span)inline).Inlines))
                        yield return child;
            }
        }
    }
}
