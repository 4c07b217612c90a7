// Stand-in for the DevExpress.Spreadsheet.Export.OpenXml namespace (DevExpress Spreadsheet, not served by a
// registry). 005_TelriTix imports it and uses nothing from it; this holder only makes the
// namespace exist.
namespace DevExpress.Spreadsheet.Export.OpenXml
{
    internal static class NamespaceHolder
    {
    }
}
