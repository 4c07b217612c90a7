// Stand-in for DevExpress.Spreadsheet.Borders (DevExpress Spreadsheet, not served by a registry).
// The outline of a range: each side is set on the cells along that edge.
namespace DevExpress.Spreadsheet
{
    public class Borders
    {
        private readonly Range range;

        internal Borders(Range range)
        {
            this.range = range;
        }

        public Border LeftBorder
        {
            get { return new Border(new Range(range.Worksheet, range.TopRowIndex, range.LeftColumnIndex, range.BottomRowIndex, range.LeftColumnIndex), f => f.Left); }
        }

        public Border RightBorder
        {
            get { return new Border(new Range(range.Worksheet, range.TopRowIndex, range.RightColumnIndex, range.BottomRowIndex, range.RightColumnIndex), f => f.Right); }
        }

        public Border TopBorder
        {
            get { return new Border(new Range(range.Worksheet, range.TopRowIndex, range.LeftColumnIndex, range.TopRowIndex, range.RightColumnIndex), f => f.Top); }
        }

        public Border BottomBorder
        {
            get { return new Border(new Range(range.Worksheet, range.BottomRowIndex, range.LeftColumnIndex, range.BottomRowIndex, range.RightColumnIndex), f => f.Bottom); }
        }
    }
}
