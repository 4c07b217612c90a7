// Stand-in for Microsoft.Office.Interop.Word.View (the Word COM interop, which no package
// serves). Word is a host program: a plain stand-in that keeps in memory what the code puts in.
// A window's view type.

namespace Microsoft.Office.Interop.Word
{
    public class View
    {
        public WdViewType Type { get; set; }
    }
}
