// Stand-in for Microsoft.Office.Interop.Word.Tables (the Word COM interop, which no package
// serves). Word is a host program: a plain stand-in that keeps in memory what the code puts in.
// A document's tables.
using System.Collections.Generic;

namespace Microsoft.Office.Interop.Word
{
    public class Tables
    {
        private readonly List<Table> tables = new List<Table>();

        public Table Add(Range range, int numRows, int numColumns, ref object defaultTableBehavior, ref object autoFitBehavior)
        {
            Table table = new Table(numRows, numColumns);
            tables.Add(table);
            return table;
        }
    }
}
