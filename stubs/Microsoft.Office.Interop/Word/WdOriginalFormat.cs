// Stand-in for Microsoft.Office.Interop.Word.WdOriginalFormat: the format to save in on close.
// Part of the stand-in for the Word COM interop, which no package serves.
// Numbers as the Office API documents them; only the members TelriTix uses.
namespace Microsoft.Office.Interop.Word
{
    public enum WdOriginalFormat
    {
        wdOriginalDocumentFormat = 1
    }
}
