using System.Windows;
using System.Windows.Documents;
using System.Windows.Controls;

namespace Torritix.SccmPlugin.AMTPlugin.Business.Repository
{
    public static class PrintService
    {
        public static void Print(string text, string printCaption)
        {
            // Create a documing with the text given and required print margins
            FlowDocument doc = new FlowDocument(
                new Paragraph(new Run(text)));
            doc.PagePadding = new Thickness(100);
            // Create the Print Dialog object and show it
            PrintDialog printDlg = new PrintDialog();
            if (printDlg.ShowDialog() != true)
                return;
            // print the document
            printDlg.PrintDocument(((IDocumentPaginatorSource)doc).DocumentPaginator, printCaption);
        }
    }
}
