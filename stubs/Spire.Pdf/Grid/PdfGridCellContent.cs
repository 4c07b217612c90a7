// Stand-in for Spire.Pdf (no package registry serves it), backed by PDFsharp.
using System.Drawing;
using Spire.Pdf.Graphics;

namespace Spire.Pdf.Grid
{
    /// <summary>An image in a grid cell, drawn at ImageSize (points).</summary>
    public class PdfGridCellContent
    {
        public PdfImage Image { get; set; }

        public SizeF ImageSize { get; set; }
    }
}
