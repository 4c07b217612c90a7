// Stand-in for Spire.Pdf (no package registry serves it), backed by PDFsharp.
using System.Drawing;
using PdfSharp.Drawing;
using PdfSharp.Pdf;
using PdfSharp.Pdf.Annotations;
using Spire.Pdf.Graphics;

namespace Spire.Pdf.Annotations
{
    /// <summary>A link area on a page, written as a PDF link annotation when the document is saved.</summary>
    public abstract class PdfAnnotation
    {
        private readonly RectangleF rectangle;

        protected PdfAnnotation(RectangleF rectangle)
        {
            this.rectangle = rectangle;
        }

        public PdfAnnotationBorder Border { get; set; }

        /// <summary>The border colour; Empty leaves it to the viewer.</summary>
        public PdfRGBColor Color { get; set; }

        /// <summary>Puts what the link does into it; false where it has nowhere to go.</summary>
        internal abstract bool SetAction(PdfLinkAnnotation link, PdfDocument document);

        internal void WriteTo(PdfPageBase page, PdfDocument document)
        {
            PdfLinkAnnotation link = new PdfLinkAnnotation(document.Document);
            if (!SetAction(link, document))
                return;
            float height = page.GetClientSize().Height;
            link.Rectangle = new PdfRectangle(new XRect(rectangle.X, height - rectangle.Bottom, rectangle.Width, rectangle.Height));
            if (Border != null)
                link.Elements["/Border"] = new PdfArray(document.Document, new PdfInteger(0), new PdfInteger(0), new PdfReal(Border.Width));
            if (!Color.IsEmpty)
                link.Color = Color.ToXColor(1f);
            page.Page.Annotations.Add(link);
        }
    }
}
