// Stand-in for Microsoft.Office.Interop.Word.Rows (the Word COM interop, which no package
// serves). Word is a host program: a plain stand-in that keeps in memory what the code puts in.
// A table's rows, numbered from 1, and where the table is placed.
using System.Collections.Generic;

namespace Microsoft.Office.Interop.Word
{
    public class Rows
    {
        private readonly List<Row> rows = new List<Row>();

        internal Rows(int numRows, int numColumns)
        {
            for (int i = 0; i < numRows; i++)
                rows.Add(new Row(numColumns));
        }

        public Row this[int index]
        {
            get { return rows[index - 1]; }
        }

        public float HorizontalPosition { get; set; }

        public float VerticalPosition { get; set; }

        public WdRelativeHorizontalPosition RelativeHorizontalPosition { get; set; }

        public WdRelativeVerticalPosition RelativeVerticalPosition { get; set; }
    }
}
