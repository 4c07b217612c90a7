// Stand-in for Microsoft.Office.Interop.Word.WdPaperSize: a paper size.
// Part of the stand-in for the Word COM interop, which no package serves.
// Numbers as the Office API documents them; only the members TelriTix uses.
namespace Microsoft.Office.Interop.Word
{
    public enum WdPaperSize
    {
        wdPaperA3 = 6,
        wdPaperA4 = 7
    }
}
