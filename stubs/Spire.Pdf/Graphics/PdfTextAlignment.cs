// Stand-in for Spire.Pdf (no package registry serves it), backed by PDFsharp.
namespace Spire.Pdf.Graphics
{
    // TelriTix parses "0", "1" and "2" into this enum, so the values are Left, Center, Right in that order.
    public enum PdfTextAlignment
    {
        Left = 0,
        Center = 1,
        Right = 2
    }
}
