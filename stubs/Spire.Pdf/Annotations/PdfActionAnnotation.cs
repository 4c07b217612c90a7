// Stand-in for Spire.Pdf (no package registry serves it), backed by PDFsharp.
using System.Drawing;
using PdfSharp.Pdf;
using PdfSharp.Pdf.Annotations;
using Spire.Pdf.Actions;

namespace Spire.Pdf.Annotations
{
    /// <summary>A link that goes to a place in the same document.</summary>
    public class PdfActionAnnotation : PdfAnnotation
    {
        private readonly PdfGoToAction action;

        public PdfActionAnnotation(RectangleF rectangle, PdfGoToAction action) : base(rectangle)
        {
            this.action = action;
        }

        /// <summary>The link's description (its tooltip in viewers).</summary>
        public string Text { get; set; }

        internal override bool SetAction(PdfLinkAnnotation link, PdfDocument document)
        {
            PdfArray destination = action.Destination.ToPdfArray(document);
            if (destination == null)
                return false;
            link.Elements["/Dest"] = destination;
            if (Text != null)
                link.Elements.SetString("/Contents", Text);
            return true;
        }
    }
}
