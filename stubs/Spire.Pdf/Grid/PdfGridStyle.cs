// Stand-in for Spire.Pdf (no package registry serves it), backed by PDFsharp.
namespace Spire.Pdf.Grid
{
    public class PdfGridStyle
    {
        internal PdfGridStyle()
        {
            CellPadding = new PdfPaddings(0, 0, 0, 0);
        }

        /// <summary>The padding of every cell of the grid.</summary>
        public PdfPaddings CellPadding { get; set; }
    }
}
