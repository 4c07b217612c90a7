// Stand-in for Microsoft.Office.Interop.Word.InlineShapes (the Word COM interop, which no package
// serves). Word is a host program: a plain stand-in that keeps in memory what the code puts in.
// The pictures in a range's text. ConvertToShape makes them floating.

namespace Microsoft.Office.Interop.Word
{
    public class InlineShapes
    {
        public InlineShape AddPicture(string fileName, ref object linkToFile, ref object saveWithDocument, ref object range)
        {
            return new InlineShape();
        }
    }
}
