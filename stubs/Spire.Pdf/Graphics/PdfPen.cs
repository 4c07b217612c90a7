// Stand-in for Spire.Pdf (no package registry serves it), backed by PDFsharp.
using PdfSharp.Drawing;

namespace Spire.Pdf.Graphics
{
    public class PdfPen
    {
        public PdfPen(PdfRGBColor color, float width) : this(new PdfSolidBrush(color), width)
        {
        }

        public PdfPen(PdfBrush brush, float width)
        {
            Brush = brush;
            Width = width;
        }

        public PdfBrush Brush { get; set; }

        public float Width { get; set; }

        /// <summary>The colour of the pen's brush; Empty for a transparent pen.</summary>
        public PdfRGBColor Color
        {
            get { return Brush.Color; }
        }

        /// <summary>The PDFsharp pen at the given opacity, or null where nothing is drawn.</summary>
        internal XPen ToXPen(float alpha)
        {
            return Color.IsEmpty ? null : new XPen(Color.ToXColor(alpha), Width);
        }
    }
}
