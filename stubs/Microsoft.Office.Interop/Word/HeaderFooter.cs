// Stand-in for Microsoft.Office.Interop.Word.HeaderFooter (the Word COM interop, which no package
// serves). Word is a host program: a plain stand-in that keeps in memory what the code puts in.
// A header or footer: its text range, its page numbers and whether it repeats
// the previous section's.

namespace Microsoft.Office.Interop.Word
{
    public class HeaderFooter
    {
        public bool LinkToPrevious { get; set; } = true;

        public Range Range { get; } = new Range();

        public PageNumbers PageNumbers { get; } = new PageNumbers();
    }
}
