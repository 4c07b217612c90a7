// Stand-in for Microsoft.Office.Interop.Word.Column (the Word COM interop, which no package
// serves). Word is a host program: a plain stand-in that keeps in memory what the code puts in.
// A table column's width in points.

namespace Microsoft.Office.Interop.Word
{
    public class Column
    {
        public float Width { get; set; }
    }
}
