// Stand-in for Microsoft.Office.Interop.Word.PageSetup (the Word COM interop, which no package
// serves). Word is a host program: a plain stand-in that keeps in memory what the code puts in.
// A section's page size, orientation, margins and header/footer distances, in points.

namespace Microsoft.Office.Interop.Word
{
    public class PageSetup
    {
        public WdPaperSize PaperSize { get; set; }

        public WdOrientation Orientation { get; set; }

        public float PageWidth { get; set; }

        public float PageHeight { get; set; }

        public float LeftMargin { get; set; }

        public float TopMargin { get; set; }

        public float RightMargin { get; set; }

        public float BottomMargin { get; set; }

        public float HeaderDistance { get; set; }

        public float FooterDistance { get; set; }

        internal void CopyFrom(PageSetup other)
        {
            PaperSize = other.PaperSize;
            Orientation = other.Orientation;
            PageWidth = other.PageWidth;
            PageHeight = other.PageHeight;
            LeftMargin = other.LeftMargin;
            TopMargin = other.TopMargin;
            RightMargin = other.RightMargin;
            BottomMargin = other.BottomMargin;
            HeaderDistance = other.HeaderDistance;
            FooterDistance = other.FooterDistance;
        }
    }
}
