// Stand-in for Microsoft.Office.Interop.PowerPoint.ShapeRange (the PowerPoint COM interop, which no
// package serves). PowerPoint is a host program: a plain stand-in that keeps in memory what the
// code puts in. Shapes addressed together; here a slide's background and its fill.

namespace Microsoft.Office.Interop.PowerPoint
{
    public class ShapeRange
    {
        internal ShapeRange(FillFormat fill)
        {
            Fill = fill;
        }

        public FillFormat Fill { get; private set; }
    }
}
