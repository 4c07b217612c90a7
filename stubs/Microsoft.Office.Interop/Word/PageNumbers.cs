// Stand-in for Microsoft.Office.Interop.Word.PageNumbers (the Word COM interop, which no package
// serves). Word is a host program: a plain stand-in that keeps in memory what the code puts in.
// The page numbers of a header or footer.

namespace Microsoft.Office.Interop.Word
{
    public class PageNumbers
    {
        public bool RestartNumberingAtSection { get; set; }

        public int StartingNumber { get; set; }

        public void Add(WdPageNumberAlignment pageNumberAlignment, object firstPage)
        {
        }
    }
}
