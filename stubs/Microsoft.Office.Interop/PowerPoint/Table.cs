// Stand-in for Microsoft.Office.Interop.PowerPoint.Table (the PowerPoint COM interop, which no
// package serves). PowerPoint is a host program: a plain stand-in that keeps in memory what the
// code puts in. A table of rows of cells, numbered from 1, with its columns.

namespace Microsoft.Office.Interop.PowerPoint
{
    public class Table
    {
        internal Table(int numRows, int numColumns)
        {
            Rows = new Rows(numRows, numColumns);
            Columns = new Columns(numColumns);
        }

        public Rows Rows { get; private set; }

        public Columns Columns { get; private set; }

        public Cell Cell(int row, int column)
        {
            return Rows[row].Cells[column];
        }

        public void ApplyStyle(string styleID, bool saveFormatting)
        {
        }
    }
}
