// Stand-in for Microsoft.Office.Interop.PowerPoint.PpAutoSize: how a text frame sizes to its text.
// Part of the stand-in for the PowerPoint COM interop, which no package serves.
// Numbers as the Office API documents them; only the members TelriTix uses.
namespace Microsoft.Office.Interop.PowerPoint
{
    public enum PpAutoSize
    {
        ppAutoSizeNone = 0
    }
}
