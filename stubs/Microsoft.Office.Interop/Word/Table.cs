// Stand-in for Microsoft.Office.Interop.Word.Table (the Word COM interop, which no package
// serves). Word is a host program: a plain stand-in that keeps in memory what the code puts in.
// A table of rows of cells, numbered from 1, with its columns and its range.

namespace Microsoft.Office.Interop.Word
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

        public Range Range { get; } = new Range();

        public Cell Cell(int row, int column)
        {
            return Rows[row].Cells[column];
        }
    }
}
