// Stand-in for Spire.Pdf (no package registry serves it), backed by PDFsharp.
using Spire.Pdf.Graphics;

namespace Spire.Pdf.Grid
{
    /// <summary>The pens of a cell's four edges; each starts as a thin black line.</summary>
    public class PdfBorders
    {
        public PdfBorders()
        {
            Left = new PdfPen(new PdfRGBColor(0, 0, 0), 1f);
            Right = new PdfPen(new PdfRGBColor(0, 0, 0), 1f);
            Top = new PdfPen(new PdfRGBColor(0, 0, 0), 1f);
            Bottom = new PdfPen(new PdfRGBColor(0, 0, 0), 1f);
        }

        public PdfPen Left { get; set; }

        public PdfPen Right { get; set; }

        public PdfPen Top { get; set; }

        public PdfPen Bottom { get; set; }
    }
}
