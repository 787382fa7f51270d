/*
 * Replaces the viewer's print command with a dialog preset to the default local print queue in
 * landscape, then writes the shown document to the chosen queue as XPS.
 */
using System.Windows.Controls;
using System.Printing;
using System.Windows.Documents;
using System.Windows.Xps;

namespace Torritix.AMTPlugin.Presentation.Common
{
    public class PrintDocumentViewer : DocumentViewer
    {
        protected override void OnPrintCommand()
        {
            PrintDialog printDialog = new PrintDialog();
            printDialog.PrintQueue = LocalPrintServer.GetDefaultPrintQueue();
            printDialog.PrintTicket = printDialog.PrintQueue.DefaultPrintTicket;
            // The viewer's Document must be a FixedDocumentSequence, since this cast throws on any
            // other type.
            FixedDocumentSequence doc = (FixedDocumentSequence)this.Document;

            //Set the default print ticket to landscape
            printDialog.PrintTicket.PageOrientation = PageOrientation.Landscape;

            if (printDialog.ShowDialog() == true)
            {
                doc.PrintTicket = printDialog.PrintTicket;
                XpsDocumentWriter xpsd = PrintQueue.CreateXpsDocumentWriter(printDialog.PrintQueue);
                // WriteAsync returns before printing finishes.
                xpsd.WriteAsync(doc, printDialog.PrintTicket);
            }
        }
    }
}
