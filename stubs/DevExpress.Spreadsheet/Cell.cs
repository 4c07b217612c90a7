// Stand-in for DevExpress.Spreadsheet.Cell (DevExpress Spreadsheet, not served by a registry).
// One cell: a range of one row and one column.
namespace DevExpress.Spreadsheet
{
    public class Cell : Range
    {
        internal Cell(Worksheet sheet, int rowIndex, int columnIndex)
            : base(sheet, rowIndex, columnIndex, rowIndex, columnIndex)
        {
        }

        public void SetValue(object value)
        {
            Value = value;
        }
    }
}
