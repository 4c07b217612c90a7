// Stand-in for DevExpress.Spreadsheet.PageOrientation (DevExpress Spreadsheet, not served by a registry).
// Page orientation, read by name from the export format settings.
namespace DevExpress.Spreadsheet
{
    public enum PageOrientation
    {
        Portrait,
        Landscape
    }
}
