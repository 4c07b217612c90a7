// Stand-in for Spire.Pdf (no package registry serves it), backed by PDFsharp.
using System.Collections.Generic;
using PdfSharp.Pdf;
using Spire.Pdf.General;

namespace Spire.Pdf.Bookmarks
{
    public class PdfBookmarkCollection
    {
        private readonly List<PdfBookmark> bookmarks = new List<PdfBookmark>();

        public PdfBookmark Add(string title)
        {
            PdfBookmark bookmark = new PdfBookmark(title);
            bookmarks.Add(bookmark);
            return bookmark;
        }

        /// <summary>Adds each bookmark whose destination page exists to the outline, in order.</summary>
        internal void WriteTo(PdfDocument document)
        {
            foreach (PdfBookmark bookmark in bookmarks)
            {
                PdfDestination destination = bookmark.Action == null ? null : bookmark.Action.Destination;
                PdfPageBase target = destination == null ? null : destination.Target(document);
                // Bookmarks without a target page are dropped here; Spire.Pdf keeps them in the
                // outline.
                if (target == null)
                    continue;
                PdfOutline outline = document.Document.Outlines.Add(bookmark.Title, target.Page);
                if (destination.Mode == PdfDestinationMode.FitToPage)
                {
                    outline.PageDestinationType = PdfPageDestinationType.Fit;
                }
                else
                {
                    outline.PageDestinationType = PdfPageDestinationType.Xyz;
                    outline.Left = destination.Location.X;
                    outline.Top = target.GetClientSize().Height - destination.Location.Y;
                }
            }
            bookmarks.Clear();
        }
    }
}
