// Stand-in for Microsoft.Office.Interop.Word.Section (the Word COM interop, which no package
// serves). Word is a host program: a plain stand-in that keeps in memory what the code puts in.
// A section: its page setup and its primary header and footer. A new section
// starts with the page setup of the one before, as Word's section break does.

namespace Microsoft.Office.Interop.Word
{
    public class Section
    {
        internal Section()
        {
        }

        internal Section(PageSetup previous)
        {
            PageSetup.CopyFrom(previous);
        }

        public PageSetup PageSetup { get; } = new PageSetup();

        public HeadersFooters Headers { get; } = new HeadersFooters();

        public HeadersFooters Footers { get; } = new HeadersFooters();
    }
}
