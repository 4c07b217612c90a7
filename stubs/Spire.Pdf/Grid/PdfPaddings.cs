// Stand-in for Spire.Pdf (no package registry serves it), backed by PDFsharp.
namespace Spire.Pdf.Grid
{
    /// <summary>The space between a cell's edges and its content, in points.</summary>
    public class PdfPaddings
    {
        public PdfPaddings(float left, float right, float top, float bottom)
        {
            Left = left;
            Right = right;
            Top = top;
            Bottom = bottom;
        }

        public float Left { get; private set; }

        public float Right { get; private set; }

        internal float Top { get; private set; }

        internal float Bottom { get; private set; }
    }
}
