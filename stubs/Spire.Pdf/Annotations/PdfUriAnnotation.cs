// Stand-in for Spire.Pdf (no package registry serves it), backed by PDFsharp.
using System.Drawing;
using PdfSharp.Pdf;
using PdfSharp.Pdf.Annotations;

namespace Spire.Pdf.Annotations
{
    /// <summary>A link that opens a web address.</summary>
    public class PdfUriAnnotation : PdfAnnotation
    {
        private readonly string uri;

        public PdfUriAnnotation(RectangleF rectangle, string uri) : base(rectangle)
        {
            this.uri = uri;
        }

        internal override bool SetAction(PdfLinkAnnotation link, PdfDocument document)
        {
            PdfDictionary action = new PdfDictionary(document.Document);
            action.Elements.SetName("/S", "/URI");
            action.Elements.SetString("/URI", uri);
            link.Elements["/A"] = action;
            return true;
        }
    }
}
