// Stand-in for DevExpress.Spreadsheet.SpreadsheetHorizontalAlignment (DevExpress Spreadsheet, not served by a registry).
// A cell's horizontal alignment (General: by value type).
namespace DevExpress.Spreadsheet
{
    public enum SpreadsheetHorizontalAlignment
    {
        General,
        Left,
        Center,
        Right
    }
}
