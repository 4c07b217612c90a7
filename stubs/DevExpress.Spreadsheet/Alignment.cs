// Stand-in for DevExpress.Spreadsheet.Alignment (DevExpress Spreadsheet, not served by a registry).
// The alignment of a range's cells.
namespace DevExpress.Spreadsheet
{
    /// <summary>
    /// Properties are write-only here, unlike DevExpress, where they can also be read.
    /// </summary>
    public class Alignment
    {
        private readonly Range range;

        internal Alignment(Range range)
        {
            this.range = range;
        }

        public SpreadsheetHorizontalAlignment Horizontal
        {
            set { range.ForEachCell(c => c.Format.Horizontal = value); }
        }

        public SpreadsheetVerticalAlignment Vertical
        {
            set { range.ForEachCell(c => c.Format.Vertical = value); }
        }

        public bool WrapText
        {
            set { range.ForEachCell(c => c.Format.WrapText = value); }
        }

        public bool ShrinkToFit
        {
            set { range.ForEachCell(c => c.Format.ShrinkToFit = value); }
        }
    }
}
