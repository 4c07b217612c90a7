// Stand-in for Microsoft.Office.Interop.Word.HeadersFooters (the Word COM interop, which no package
// serves). Word is a host program: a plain stand-in that keeps in memory what the code puts in.
// A section's headers or footers by kind.
using System.Collections.Generic;

namespace Microsoft.Office.Interop.Word
{
    public class HeadersFooters
    {
        private readonly Dictionary<WdHeaderFooterIndex, HeaderFooter> items = new Dictionary<WdHeaderFooterIndex, HeaderFooter>();

        public HeaderFooter this[WdHeaderFooterIndex index]
        {
            get
            {
                HeaderFooter item;
                if (!items.TryGetValue(index, out item))
                {
                    item = new HeaderFooter();
                    items[index] = item;
                }
                return item;
            }
        }
    }
}
