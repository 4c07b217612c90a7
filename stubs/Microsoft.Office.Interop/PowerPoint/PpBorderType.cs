// Stand-in for Microsoft.Office.Interop.PowerPoint.PpBorderType: a table border side.
// Part of the stand-in for the PowerPoint COM interop, which no package serves.
// Numbers as the Office API documents them; only the members TelriTix uses.
namespace Microsoft.Office.Interop.PowerPoint
{
    public enum PpBorderType
    {
        ppBorderTop = 1,
        ppBorderLeft = 2,
        ppBorderBottom = 3,
        ppBorderRight = 4
    }
}
