// Stand-in for DevExpress.Spreadsheet.MergeCellsMode (DevExpress Spreadsheet, not served by a registry).
// How cells are merged.
namespace DevExpress.Spreadsheet
{
    public enum MergeCellsMode
    {
        Default
    }
}
