// Stand-in for Microsoft.Office.Interop.PowerPoint.Shape (the PowerPoint COM interop, which no
// package serves). PowerPoint is a host program: a plain stand-in that keeps in memory what the
// code puts in. A shape: a picture, a text box or label, a table, or a table cell's
// shape, with its place and size in points, text, outline, fill and click action.

namespace Microsoft.Office.Interop.PowerPoint
{
    public class Shape
    {
        public float Left { get; set; }

        public float Top { get; set; }

        public float Width { get; set; }

        public float Height { get; set; }

        public Table Table { get; internal set; }

        public TextFrame TextFrame { get; } = new TextFrame();

        public LineFormat Line { get; } = new LineFormat();

        public FillFormat Fill { get; } = new FillFormat();

        public ActionSettings ActionSettings { get; } = new ActionSettings();

        public void IncrementRotation(float increment)
        {
        }
    }
}
