// Stand-in for Spire.Pdf (no package registry serves it), backed by PDFsharp.
namespace Spire.Pdf.Grid
{
    public class PdfGridRow
    {
        internal PdfGridRow(int columns)
        {
            Cells = new PdfGridCellCollection(columns);
            Style = new PdfGridRowStyle();
        }

        public PdfGridCellCollection Cells { get; private set; }

        /// <summary>The row's height in points; 0 makes it as high as its content.</summary>
        public float Height { get; set; }

        public PdfGridRowStyle Style { get; private set; }
    }
}
