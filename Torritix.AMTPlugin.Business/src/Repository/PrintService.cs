/*
 * Prints a plain text string through the WPF print dialog: the text becomes a single-paragraph
 * FlowDocument with padding, and its paginator is sent to the chosen printer under the given
 * caption.
 */
using Torritix.AMTPlugin.Utils;
using Torritix.AMTPlugin.Utils.Logging;
using System.Windows.Documents;
using System.Windows.Controls;
using System.Windows;
namespace Torritix.AMTPlugin.Business.Repository
{
    public static class PrintService
    {
        #region Methods

        public static void Print(string text, string printCaption)
        {
            Log.write(LogLevel.INFO, "RPOSIT-PRN1: Entering PrintService Print ");
            // FlowDocument implements IDocumentPaginatorSource, which supplies the paginator that
            // PrintDocument needs below.
            FlowDocument document = new FlowDocument(new Paragraph(new Run(text)));
            //Adding padding to doc for pagination
            document.PagePadding = new Thickness(100);

            PrintDialog pd = new PrintDialog();
            // Printing runs only when the dialog is confirmed.
            if (pd.ShowDialog() == true)
                pd.PrintDocument(((IDocumentPaginatorSource)document).DocumentPaginator, printCaption);  
        }
        #endregion
    }
}
