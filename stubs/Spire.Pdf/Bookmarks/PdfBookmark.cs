// Stand-in for Spire.Pdf (no package registry serves it), backed by PDFsharp.
using Spire.Pdf.Actions;

namespace Spire.Pdf.Bookmarks
{
    /// <summary>An entry of the document outline; it becomes a PDFsharp outline when the document is saved.</summary>
    public class PdfBookmark
    {
        internal PdfBookmark(string title)
        {
            Title = title;
        }

        internal string Title { get; private set; }

        public PdfGoToAction Action { get; set; }
    }
}
