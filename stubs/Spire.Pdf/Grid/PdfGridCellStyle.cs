// Stand-in for Spire.Pdf (no package registry serves it), backed by PDFsharp.
using Spire.Pdf.Graphics;

namespace Spire.Pdf.Grid
{
    public class PdfGridCellStyle
    {
        internal PdfGridCellStyle()
        {
            Borders = new PdfBorders();
        }

        public PdfTrueTypeFont Font { get; set; }

        public PdfBrush TextBrush { get; set; }

        public PdfBrush BackgroundBrush { get; set; }

        /// <summary>The cell's edges; null draws none.</summary>
        public PdfBorders Borders { get; set; }
    }
}
