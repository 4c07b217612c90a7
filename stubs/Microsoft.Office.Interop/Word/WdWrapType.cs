// Stand-in for Microsoft.Office.Interop.Word.WdWrapType: how text wraps around a shape.
// Part of the stand-in for the Word COM interop, which no package serves.
// Numbers as the Office API documents them; only the members TelriTix uses.
namespace Microsoft.Office.Interop.Word
{
    public enum WdWrapType
    {
        wdWrapBehind = 5
    }
}
