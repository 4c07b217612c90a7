// Stand-in for Spire.Pdf (no package registry serves it), backed by PDFsharp.
using System.Drawing;
using PdfSharp.Pdf;

namespace Spire.Pdf.General
{
    /// <summary>
    /// A place in the document: a page, or the zero-based number of a page that may not exist
    /// yet (it is looked up when the document is saved), and a point on it.
    /// </summary>
    public class PdfDestination
    {
        private readonly PdfNewPage page;
        private readonly int pageNumber;
        private readonly float zoom;

        public PdfDestination(PdfNewPage page, PointF location)
        {
            this.page = page;
            pageNumber = -1;
            Location = location;
        }

        public PdfDestination(int pageNumber, PointF location, float zoom)
        {
            this.pageNumber = pageNumber;
            this.zoom = zoom;
            Location = location;
        }

        public PdfDestinationMode Mode { get; set; }

        internal PointF Location { get; private set; }

        internal PdfPageBase Target(PdfDocument document)
        {
            if (page != null)
                return page;
            return pageNumber >= 0 && pageNumber < document.Pages.Count ? document.Pages[pageNumber] : null;
        }

        /// <summary>The PDF destination array: [page /Fit] or [page /XYZ left top zoom]; null without its page.</summary>
        internal PdfArray ToPdfArray(PdfDocument document)
        {
            PdfPageBase target = Target(document);
            if (target == null)
                return null;
            PdfArray array = new PdfArray(document.Document);
            array.Elements.Add(target.Page.Reference);
            if (Mode == PdfDestinationMode.FitToPage)
            {
                array.Elements.Add(new PdfName("/Fit"));
            }
            else
            {
                array.Elements.Add(new PdfName("/XYZ"));
                array.Elements.Add(new PdfReal(Location.X));
                array.Elements.Add(new PdfReal(target.GetClientSize().Height - Location.Y));
                array.Elements.Add(new PdfReal(zoom));
            }
            return array;
        }
    }
}
