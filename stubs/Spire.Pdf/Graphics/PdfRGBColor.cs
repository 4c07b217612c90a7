// Stand-in for Spire.Pdf (no package registry serves it), backed by PDFsharp.
using PdfSharp.Drawing;

namespace Spire.Pdf.Graphics
{
    /// <summary>An RGB colour. Empty (the default value) stands for no colour.</summary>
    public struct PdfRGBColor
    {
        private readonly byte r, g, b;
        private readonly bool set;

        public PdfRGBColor(byte r, byte g, byte b)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            set = true;
        }

        public PdfRGBColor(System.Drawing.Color color) : this(color.R, color.G, color.B)
        {
        }

        public static PdfRGBColor Empty
        {
            get { return new PdfRGBColor(); }
        }

        public bool IsEmpty
        {
            get { return !set; }
        }

        public static implicit operator PdfRGBColor(System.Drawing.Color color)
        {
            return new PdfRGBColor(color);
        }

        internal XColor ToXColor(float alpha)
        {
            return XColor.FromArgb((int)(alpha * 255 + 0.5f), r, g, b);
        }
    }
}
