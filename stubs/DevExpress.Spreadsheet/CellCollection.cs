// Stand-in for DevExpress.Spreadsheet.CellCollection (DevExpress Spreadsheet, not served by a registry).
// A worksheet's cells by row and column index, from 0.
namespace DevExpress.Spreadsheet
{
    public class CellCollection
    {
        private readonly Worksheet sheet;

        internal CellCollection(Worksheet sheet)
        {
            this.sheet = sheet;
        }

        public Cell this[int rowIndex, int columnIndex]
        {
            get { return new Cell(sheet, rowIndex, columnIndex); }
        }
    }
}
