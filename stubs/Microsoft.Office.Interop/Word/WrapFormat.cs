// Stand-in for Microsoft.Office.Interop.Word.WrapFormat (the Word COM interop, which no package
// serves). Word is a host program: a plain stand-in that keeps in memory what the code puts in.
// How text wraps around a shape.

namespace Microsoft.Office.Interop.Word
{
    public class WrapFormat
    {
        public WdWrapType Type { get; set; }
    }
}
