// Stand-in for Spire.Pdf (no package registry serves it), backed by PDFsharp.
namespace Spire.Pdf.Grid
{
    public class PdfGridColumn
    {
        internal PdfGridColumn(PdfGrid grid)
        {
            Grid = grid;
        }

        /// <summary>The grid the column belongs to.</summary>
        public PdfGrid Grid { get; private set; }

        /// <summary>The column's width in points.</summary>
        public float Width { get; set; }
    }
}
