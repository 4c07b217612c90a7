// Stand-in for DevExpress.Spreadsheet.BorderLineStyle (DevExpress Spreadsheet, not served by a registry).
// A border line style. TelriTix reads the names from its export format settings,
// so all the line styles of the .xlsx format are here.
namespace DevExpress.Spreadsheet
{
    public enum BorderLineStyle
    {
        None,
        Thin,
        Medium,
        Dashed,
        Dotted,
        Thick,
        Double,
        Hair,
        MediumDashed,
        DashDot,
        MediumDashDot,
        DashDotDot,
        MediumDashDotDot,
        SlantDashDot
    }
}
