// Stand-in for Microsoft.Office.Interop.PowerPoint.Cell (the PowerPoint COM interop, which no
// package serves). PowerPoint is a host program: a plain stand-in that keeps in memory what the
// code puts in. A table cell: its shape (text and fill) and its borders.
using System.Collections.Generic;

namespace Microsoft.Office.Interop.PowerPoint
{
    public class Cell
    {
        private readonly Dictionary<PpBorderType, LineFormat> sides = new Dictionary<PpBorderType, LineFormat>();

        public Cell()
        {
            Borders = new Borders(new[] { this });
        }

        public Shape Shape { get; } = new Shape();

        public Borders Borders { get; private set; }

        internal LineFormat Border(PpBorderType side)
        {
            LineFormat line;
            if (!sides.TryGetValue(side, out line))
            {
                line = new LineFormat();
                sides[side] = line;
            }
            return line;
        }

        public void Merge(Cell mergeTo)
        {
        }
    }
}
