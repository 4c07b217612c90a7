// Stand-in for Spire.Pdf (no package registry serves it), backed by PDFsharp.
namespace Spire.Pdf.Graphics
{
    /// <summary>
    /// Page margins. The callers only create empty margins, so a page's client area is the whole
    /// page.
    /// </summary>
    public class PdfMargins
    {
    }
}
