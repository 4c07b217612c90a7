// Stand-in for Spire.Pdf (no package registry serves it), backed by PDFsharp.
using System.Drawing;

namespace Spire.Pdf.Graphics
{
    /// <summary>
    /// A reusable drawing of a given size. What its Graphics records is drawn, clipped to the
    /// size, wherever the template is drawn; drawing added to it later still shows there, as with
    /// a PDF form XObject.
    /// </summary>
    public class PdfTemplate
    {
        public PdfTemplate(float width, float height) : this(new SizeF(width, height))
        {
        }

        public PdfTemplate(SizeF size)
        {
            Reset(size);
        }

        public PdfCanvas Graphics { get; private set; }

        public float Width
        {
            get { return Graphics.Size.Width; }
        }

        public float Height
        {
            get { return Graphics.Size.Height; }
        }

        /// <summary>Clears the drawing and gives the template a new size.</summary>
        public void Reset(SizeF size)
        {
            Graphics = new PdfCanvas(null, size);
        }
    }
}
