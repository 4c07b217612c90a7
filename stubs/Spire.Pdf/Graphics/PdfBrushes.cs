// Stand-in for Spire.Pdf (no package registry serves it), backed by PDFsharp.
namespace Spire.Pdf.Graphics
{
    public static class PdfBrushes
    {
        /// <summary>Paints nothing: a brush with no colour.</summary>
        public static PdfBrush Transparent
        {
            get { return new PdfSolidBrush(PdfRGBColor.Empty); }
        }
    }
}
