// Stand-in for DevExpress.Spreadsheet.ColumnCollection (DevExpress Spreadsheet, not served by a registry).
// A worksheet's columns by letter, e.g. "A".
namespace DevExpress.Spreadsheet
{
    public class ColumnCollection
    {
        private readonly Worksheet sheet;

        internal ColumnCollection(Worksheet sheet)
        {
            this.sheet = sheet;
        }

        public Column this[string columnName]
        {
            get { return new Column(sheet, sheet.Range.Parse(columnName + "1").LeftColumnIndex); }
        }
    }
}
