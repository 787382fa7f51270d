/*
 * Replaces the viewer's print command: printing starts from the default local print queue with a
 * landscape ticket, and the user confirms in a print dialog. The shown fixed document sequence is
 * then written asynchronously to whichever queue and ticket the dialog returns.
 */
using System.Printing;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Xps;

namespace Torritix.SccmPlugin.AMTPlugin.Presentation.Common
{
    public class PrintDocumentViewer : DocumentViewer
    {
        protected override void OnPrintCommand()
        {
            PrintDialog printDialog = new PrintDialog();
            printDialog.PrintQueue = LocalPrintServer.GetDefaultPrintQueue();
            printDialog.PrintTicket = printDialog.PrintQueue.DefaultPrintTicket;
            FixedDocumentSequence document = this.Document as FixedDocumentSequence;
            // Setting landscape before ShowDialog makes it the starting orientation in the dialog,
            // which the user may still change.
            printDialog.PrintTicket.PageOrientation = PageOrientation.Landscape;

            if (printDialog.ShowDialog() == true)
            {
                // The ticket now holds the user's dialog choices, so the document and the writer
                // both carry the same settings.
                document.PrintTicket = printDialog.PrintTicket;
                XpsDocumentWriter writer = PrintQueue.CreateXpsDocumentWriter(printDialog.PrintQueue);
                writer.WriteAsync(document, printDialog.PrintTicket);
            }
        }
    }
}
