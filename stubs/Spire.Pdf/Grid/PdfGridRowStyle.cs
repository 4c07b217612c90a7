// Stand-in for Spire.Pdf (no package registry serves it), backed by PDFsharp.
using Spire.Pdf.Graphics;

namespace Spire.Pdf.Grid
{
    public class PdfGridRowStyle
    {
        /// <summary>Fills the row's cells that have no background of their own.</summary>
        public PdfBrush BackgroundBrush { get; set; }
    }
}
