// Stand-in for Microsoft.Office.Interop.Word.Shading (the Word COM interop, which no package
// serves). Word is a host program: a plain stand-in that keeps in memory what the code puts in.
// The background colour of a row or cell.

namespace Microsoft.Office.Interop.Word
{
    public class Shading
    {
        public WdColor BackgroundPatternColor { get; set; }
    }
}
