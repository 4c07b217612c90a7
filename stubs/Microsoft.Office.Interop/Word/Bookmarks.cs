// Stand-in for Microsoft.Office.Interop.Word.Bookmarks (the Word COM interop, which no package
// serves). Word is a host program: a plain stand-in. A document's bookmarks by name.

namespace Microsoft.Office.Interop.Word
{
    public class Bookmarks
    {
        public void Add(string name, object range)
        {
        }
    }
}
