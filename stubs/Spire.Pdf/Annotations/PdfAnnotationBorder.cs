// Stand-in for Spire.Pdf (no package registry serves it), backed by PDFsharp.
namespace Spire.Pdf.Annotations
{
    public class PdfAnnotationBorder
    {
        /// <summary>A border of the given width; 0 draws none.</summary>
        public PdfAnnotationBorder(float borderWidth)
        {
            Width = borderWidth;
        }

        internal float Width { get; private set; }
    }
}
