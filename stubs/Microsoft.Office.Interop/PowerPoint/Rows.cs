// Stand-in for Microsoft.Office.Interop.PowerPoint.Rows (the PowerPoint COM interop, which no
// package serves). PowerPoint is a host program: a plain stand-in that keeps in memory what the
// code puts in. A table's rows, numbered from 1.
using System.Collections.Generic;

namespace Microsoft.Office.Interop.PowerPoint
{
    public class Rows
    {
        private readonly List<Row> rows = new List<Row>();

        internal Rows(int numRows, int numColumns)
        {
            for (int i = 0; i < numRows; i++)
                rows.Add(new Row(numColumns));
        }

        public int Count
        {
            get { return rows.Count; }
        }

        public Row this[int index]
        {
            get { return rows[index - 1]; }
        }
    }
}
