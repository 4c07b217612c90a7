// Stand-in for Microsoft.Office.Interop.PowerPoint.CellRange (the PowerPoint COM interop, which no
// package serves). PowerPoint is a host program: a plain stand-in that keeps in memory what the
// code puts in. A row's cells, numbered from 1. A border set through it is set
// on each of its cells.
using System.Collections.Generic;

namespace Microsoft.Office.Interop.PowerPoint
{
    public class CellRange
    {
        private readonly List<Cell> cells = new List<Cell>();

        internal CellRange(int numColumns)
        {
            for (int i = 0; i < numColumns; i++)
                cells.Add(new Cell());
            Borders = new Borders(cells);
        }

        public Cell this[int index]
        {
            get { return cells[index - 1]; }
        }

        public Borders Borders { get; private set; }
    }
}
