// Stand-in for Microsoft.Office.Interop.Word.Tables (the Word COM interop, which no package
// serves). Word is a host program: a plain stand-in that keeps in memory what the code puts in.
// A document's tables.

namespace Microsoft.Office.Interop.Word
{
    public class Tables
    {
        public Table Add(Range range, int numRows, int numColumns, ref object defaultTableBehavior, ref object autoFitBehavior)
        {
            return new Table(numRows, numColumns);
        }
    }
}
