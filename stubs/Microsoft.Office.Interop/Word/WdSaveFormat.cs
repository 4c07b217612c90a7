// Stand-in for Microsoft.Office.Interop.Word.WdSaveFormat: a file format to save in.
// Part of the stand-in for the Word COM interop, which no package serves.
// Numbers as the Office API documents them; only the members TelriTix uses.
namespace Microsoft.Office.Interop.Word
{
    public enum WdSaveFormat
    {
        wdFormatPDF = 17,
        wdFormatOpenDocumentText = 23
    }
}
