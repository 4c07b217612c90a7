// Stand-in for Microsoft.Office.Interop.Word.WdBorderType: a border side.
// Part of the stand-in for the Word COM interop, which no package serves.
// Numbers as the Office API documents them; only the members TelriTix uses.
namespace Microsoft.Office.Interop.Word
{
    public enum WdBorderType
    {
        wdBorderTop = -1,
        wdBorderLeft = -2,
        wdBorderBottom = -3,
        wdBorderRight = -4
    }
}
