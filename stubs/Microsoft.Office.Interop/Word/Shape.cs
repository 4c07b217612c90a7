// Stand-in for Microsoft.Office.Interop.Word.Shape (the Word COM interop, which no package
// serves). Word is a host program: a plain stand-in that keeps in memory what the code puts in.
// A floating shape: a picture or a text box, with its place,
// size, line, text frame, rotation and wrapping, and the range it is anchored to.

namespace Microsoft.Office.Interop.Word
{
    public class Shape
    {
        internal Shape(Range anchor)
        {
            Anchor = anchor;
        }

        public Range Anchor { get; private set; }

        public float Left { get; set; }

        public float Top { get; set; }

        public float Width { get; set; }

        public float Height { get; set; }

        public WdRelativeHorizontalPosition RelativeHorizontalPosition { get; set; }

        public WdRelativeVerticalPosition RelativeVerticalPosition { get; set; }

        public TextFrame TextFrame { get; } = new TextFrame();

        public LineFormat Line { get; } = new LineFormat();

        public ThreeDFormat ThreeD { get; } = new ThreeDFormat();

        public WrapFormat WrapFormat { get; } = new WrapFormat();
    }
}
