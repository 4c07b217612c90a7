// Stand-in for DevExpress.Spreadsheet.SpreadsheetVerticalAlignment (DevExpress Spreadsheet, not served by a registry).
// A cell's vertical alignment.
namespace DevExpress.Spreadsheet
{
    public enum SpreadsheetVerticalAlignment
    {
        Bottom,
        Top,
        Center
    }
}
