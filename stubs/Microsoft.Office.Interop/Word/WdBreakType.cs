// Stand-in for Microsoft.Office.Interop.Word.WdBreakType: a break kind.
// Part of the stand-in for the Word COM interop, which no package serves.
// Numbers as the Office API documents them; only the members TelriTix uses.
namespace Microsoft.Office.Interop.Word
{
    public enum WdBreakType
    {
        wdSectionBreakNextPage = 2,
        wdLineBreak = 6
    }
}
