// Stand-in for Spire.Pdf (no package registry serves it), backed by PDFsharp.
using PdfSharp.Pdf;
using Spire.Pdf.Annotations;

namespace Spire.Pdf
{
    /// <summary>A page added to a document; its link annotations are written when the document is saved.</summary>
    public class PdfNewPage : PdfPageBase
    {
        internal PdfNewPage(PdfPage page) : base(page)
        {
            Annotations = new PdfAnnotationCollection();
        }

        public PdfAnnotationCollection Annotations { get; private set; }
    }
}
