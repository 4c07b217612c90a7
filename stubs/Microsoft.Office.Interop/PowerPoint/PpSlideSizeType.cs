// Stand-in for Microsoft.Office.Interop.PowerPoint.PpSlideSizeType: a slide size.
// Part of the stand-in for the PowerPoint COM interop, which no package serves.
// Numbers as the Office API documents them; only the members TelriTix uses.
namespace Microsoft.Office.Interop.PowerPoint
{
    public enum PpSlideSizeType
    {
        ppSlideSizeA4Paper = 3,
        ppSlideSizeA3Paper = 9,
        ppSlideSizeB4ISOPaper = 10
    }
}
