// Stand-in for Microsoft.Office.Interop.Word.WdOrientation: page orientation.
// Part of the stand-in for the Word COM interop, which no package serves.
// Numbers as the Office API documents them; only the members TelriTix uses.
namespace Microsoft.Office.Interop.Word
{
    public enum WdOrientation
    {
        wdOrientPortrait = 0,
        wdOrientLandscape = 1
    }
}
