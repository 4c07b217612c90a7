// Stand-in for Microsoft.Office.Interop.Word.TextFrame (the Word COM interop, which no package
// serves). Word is a host program: a plain stand-in that keeps in memory what the code puts in.
// The text of a text box and where it is anchored vertically.

namespace Microsoft.Office.Interop.Word
{
    public class TextFrame
    {
        public Range TextRange { get; } = new Range();

        public Microsoft.Office.Core.MsoVerticalAnchor VerticalAnchor { get; set; }
    }
}
