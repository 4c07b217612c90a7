// Stand-in for Spire.Pdf (no package registry serves it), backed by PDFsharp.
using Spire.Pdf.Graphics;

namespace Spire.Pdf.Grid
{
    public class PdfGridCell
    {
        internal PdfGridCell()
        {
            Style = new PdfGridCellStyle();
            ColumnSpan = 1;
            RowSpan = 1;
        }

        public PdfGridCellStyle Style { get; set; }

        /// <summary>Text (or any object, drawn as its text) or a PdfGridCellContentList of images.</summary>
        public object Value { get; set; }

        public PdfStringFormat StringFormat { get; set; }

        /// <summary>How many columns, from this one rightwards, the cell covers.</summary>
        public int ColumnSpan { get; set; }

        /// <summary>How many rows, from this one downwards, the cell covers.</summary>
        public int RowSpan { get; set; }
    }
}
