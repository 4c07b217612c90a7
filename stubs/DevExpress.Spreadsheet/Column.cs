// Stand-in for DevExpress.Spreadsheet.Column (DevExpress Spreadsheet, not served by a registry).
// One column; its width is taken in the workbook's current unit.
namespace DevExpress.Spreadsheet
{
    public class Column
    {
        private readonly Worksheet sheet;
        private readonly int index;

        internal Column(Worksheet sheet, int index)
        {
            this.sheet = sheet;
            this.index = index;
        }

        public double ColumnWidth
        {
            set { sheet.columnWidths[index] = Units.PointsToColumnWidth(Units.ToPoints(value, sheet.Workbook.Unit)); }
        }
    }
}
