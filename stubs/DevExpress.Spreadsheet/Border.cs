// Stand-in for DevExpress.Spreadsheet.Border (DevExpress Spreadsheet, not served by a registry).
// One side of a range's outline: its line style and colour.
using System;
using System.Drawing;

namespace DevExpress.Spreadsheet
{
    public class Border
    {
        private readonly Range edge;
        private readonly Func<CellFormat, CellFormat.Side> side;

        internal Border(Range edge, Func<CellFormat, CellFormat.Side> side)
        {
            this.edge = edge;
            this.side = side;
        }

        public BorderLineStyle LineStyle
        {
            set { edge.ForEachCell(c => side(c.Format).LineStyle = value); }
        }

        public Color Color
        {
            set { edge.ForEachCell(c => side(c.Format).Color = value); }
        }
    }
}
