// Stand-in for Microsoft.Office.Interop.Word.Cells (the Word COM interop, which no package
// serves). Word is a host program: a plain stand-in that keeps in memory what the code puts in.
// A row's cells, numbered from 1. Merge joins them into the first.
using System.Collections.Generic;

namespace Microsoft.Office.Interop.Word
{
    public class Cells
    {
        private readonly List<Cell> cells = new List<Cell>();

        internal Cells(int numColumns)
        {
            for (int i = 0; i < numColumns; i++)
                cells.Add(new Cell());
        }

        public int Count
        {
            get { return cells.Count; }
        }

        public Cell this[int index]
        {
            get { return cells[index - 1]; }
        }

        public void Merge()
        {
            for (int i = 1; i < cells.Count; i++)
                cells[0].Merge(cells[i]);
        }
    }
}
