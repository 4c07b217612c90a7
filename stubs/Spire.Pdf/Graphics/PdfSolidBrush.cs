// Stand-in for Spire.Pdf (no package registry serves it), backed by PDFsharp.
using PdfSharp.Drawing;

namespace Spire.Pdf.Graphics
{
    public class PdfSolidBrush : PdfBrush
    {
        private readonly PdfRGBColor color;

        public PdfSolidBrush(PdfRGBColor color)
        {
            this.color = color;
        }

        internal override PdfRGBColor Color
        {
            get { return color; }
        }

        internal override XBrush ToXBrush(float alpha)
        {
            return color.IsEmpty ? null : new XSolidBrush(color.ToXColor(alpha));
        }
    }
}
