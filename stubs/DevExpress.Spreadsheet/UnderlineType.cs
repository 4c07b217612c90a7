// Stand-in for DevExpress.Spreadsheet.UnderlineType (DevExpress Spreadsheet, not served by a registry).
// A font's underline.
namespace DevExpress.Spreadsheet
{
    public enum UnderlineType
    {
        None,
        Single
    }
}
