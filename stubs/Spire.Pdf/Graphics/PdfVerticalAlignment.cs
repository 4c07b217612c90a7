// Stand-in for Spire.Pdf (no package registry serves it), backed by PDFsharp.
namespace Spire.Pdf.Graphics
{
    public enum PdfVerticalAlignment
    {
        Top,
        Middle,
        Bottom
    }
}
