// Stand-in for Microsoft.Office.Interop.Word.InlineShape (the Word COM interop, which no package
// serves). Word is a host program: a plain stand-in that keeps in memory what the code puts in.
// A picture in a range's text.

namespace Microsoft.Office.Interop.Word
{
    public class InlineShape
    {
        public Shape ConvertToShape()
        {
            return new Shape(new Range());
        }
    }
}
