// Stand-in for Microsoft.Office.Interop.Word.WdLineWidth: a border line width in eighths of a point.
// Part of the stand-in for the Word COM interop, which no package serves.
// Numbers as the Office API documents them; only the members TelriTix uses.
namespace Microsoft.Office.Interop.Word
{
    public enum WdLineWidth
    {
        wdLineWidth025pt = 2
    }
}
