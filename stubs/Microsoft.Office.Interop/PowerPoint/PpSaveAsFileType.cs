// Stand-in for Microsoft.Office.Interop.PowerPoint.PpSaveAsFileType: a file format to save in.
// Part of the stand-in for the PowerPoint COM interop, which no package serves.
// Numbers as the Office API documents them; only the members TelriTix uses.
namespace Microsoft.Office.Interop.PowerPoint
{
    public enum PpSaveAsFileType
    {
        ppSaveAsDefault = 11
    }
}
