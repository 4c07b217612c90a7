// Stand-in for Microsoft.Office.Interop.Word.InlineShape (the Word COM interop, which no package
// serves). Word is a host program: a plain stand-in that keeps in memory what the code puts in.
// A picture in a range's text.

namespace Microsoft.Office.Interop.Word
{
    public class InlineShape
    {
        internal InlineShape(string fileName)
        {
            FileName = fileName;
        }

        internal string FileName { get; private set; }

        public Shape ConvertToShape()
        {
            Shape shape = new Shape(new Range());
            shape.PictureFileName = FileName;
            return shape;
        }
    }
}
