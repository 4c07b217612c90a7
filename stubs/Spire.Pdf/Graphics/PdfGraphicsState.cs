// Stand-in for Spire.Pdf (no package registry serves it), backed by PDFsharp.
using PdfSharp.Drawing;

namespace Spire.Pdf.Graphics
{
    /// <summary>A state saved by PdfCanvas.Save: the transparency, and the PDFsharp state while drawn.</summary>
    public class PdfGraphicsState
    {
        internal readonly float Alpha;
        internal XGraphicsState Saved;

        internal PdfGraphicsState(float alpha)
        {
            Alpha = alpha;
        }
    }
}
