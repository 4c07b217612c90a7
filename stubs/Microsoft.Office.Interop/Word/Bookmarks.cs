// Stand-in for Microsoft.Office.Interop.Word.Bookmarks (the Word COM interop, which no package
// serves). Word is a host program: a plain stand-in that keeps in memory what the code puts in.
// A document's bookmarks by name.
using System.Collections.Generic;

namespace Microsoft.Office.Interop.Word
{
    public class Bookmarks
    {
        private readonly Dictionary<string, object> bookmarks = new Dictionary<string, object>();

        public void Add(string name, object range)
        {
            bookmarks[name] = range;
        }
    }
}
