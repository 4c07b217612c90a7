// Stand-in for Microsoft.Office.Interop.PowerPoint.Borders (the PowerPoint COM interop, which no
// package serves). PowerPoint is a host program: a plain stand-in that keeps in memory what the
// code puts in. The borders of one cell or of a row's cells, one line per side.
using System.Collections.Generic;
using System.Linq;

namespace Microsoft.Office.Interop.PowerPoint
{
    public class Borders
    {
        private readonly IList<Cell> cells;

        internal Borders(IList<Cell> cells)
        {
            this.cells = cells;
        }

        public LineFormat this[PpBorderType side]
        {
            get
            {
                if (cells.Count == 1)
                    return cells[0].Border(side);
                return new LineFormat(cells.Select(c => c.Border(side)).ToList());
            }
        }
    }
}
