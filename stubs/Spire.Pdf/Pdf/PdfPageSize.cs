// Stand-in for Spire.Pdf (no package registry serves it), backed by PDFsharp.
using System.Drawing;

namespace Spire.Pdf
{
    /// <summary>Paper sizes in points (1/72 inch), portrait.</summary>
    public static class PdfPageSize
    {
        public static SizeF A4
        {
            get { return FromMillimetres(210, 297); }
        }

        public static SizeF A3
        {
            get { return FromMillimetres(297, 420); }
        }

        /// <summary>ISO B4, 250 × 353 mm.</summary>
        public static SizeF B4
        {
            get { return FromMillimetres(250, 353); }
        }

        private static SizeF FromMillimetres(float width, float height)
        {
            return new SizeF(width * 72 / 25.4f, height * 72 / 25.4f);
        }
    }
}
