// Stand-in for Microsoft.Office.Interop.PowerPoint.Column (the PowerPoint COM interop, which no
// package serves). PowerPoint is a host program: a plain stand-in that keeps in memory what the
// code puts in. A table column's width in points.

namespace Microsoft.Office.Interop.PowerPoint
{
    public class Column
    {
        public float Width { get; set; }
    }
}
