// Stand-in for Spire.Pdf (no package registry serves it), backed by PDFsharp.
using System.Collections.Generic;

namespace Spire.Pdf.Annotations
{
    public class PdfAnnotationCollection
    {
        private readonly List<PdfAnnotation> annotations = new List<PdfAnnotation>();

        public void Add(PdfAnnotation annotation)
        {
            annotations.Add(annotation);
        }

        internal void WriteTo(PdfPageBase page, PdfDocument document)
        {
            foreach (PdfAnnotation annotation in annotations)
                annotation.WriteTo(page, document);
            annotations.Clear();
        }
    }
}
