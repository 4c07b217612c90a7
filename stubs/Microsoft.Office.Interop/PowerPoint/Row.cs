// Stand-in for Microsoft.Office.Interop.PowerPoint.Row (the PowerPoint COM interop, which no
// package serves). PowerPoint is a host program: a plain stand-in that keeps in memory what the
// code puts in. A table row: its cells and height.

namespace Microsoft.Office.Interop.PowerPoint
{
    public class Row
    {
        internal Row(int numColumns)
        {
            Cells = new CellRange(numColumns);
        }

        public CellRange Cells { get; private set; }

        public float Height { get; set; }
    }
}
