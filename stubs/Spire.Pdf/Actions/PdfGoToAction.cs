// Stand-in for Spire.Pdf (no package registry serves it), backed by PDFsharp.
using System.Drawing;
using Spire.Pdf.General;

namespace Spire.Pdf.Actions
{
    /// <summary>Goes to a destination in the same document.</summary>
    public class PdfGoToAction
    {
        /// <summary>Goes to the top of the page.</summary>
        public PdfGoToAction(PdfNewPage page) : this(new PdfDestination(page, PointF.Empty))
        {
        }

        public PdfGoToAction(PdfDestination destination)
        {
            Destination = destination;
        }

        internal PdfDestination Destination { get; private set; }
    }
}
