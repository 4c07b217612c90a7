// Stand-in for Microsoft.Office.Interop.PowerPoint.Columns (the PowerPoint COM interop, which no
// package serves). PowerPoint is a host program: a plain stand-in that keeps in memory what the
// code puts in. A table's columns, numbered from 1.
using System.Collections.Generic;

namespace Microsoft.Office.Interop.PowerPoint
{
    public class Columns
    {
        private readonly List<Column> columns = new List<Column>();

        internal Columns(int numColumns)
        {
            for (int i = 0; i < numColumns; i++)
                columns.Add(new Column());
        }

        public Column this[int index]
        {
            get { return columns[index - 1]; }
        }
    }
}
