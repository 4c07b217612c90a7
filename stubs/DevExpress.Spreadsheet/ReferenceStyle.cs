// Stand-in for DevExpress.Spreadsheet.ReferenceStyle (DevExpress Spreadsheet, not served by a registry).
// How a range reference is written.
namespace DevExpress.Spreadsheet
{
    public enum ReferenceStyle
    {
        A1
    }
}
