// Stand-in for Microsoft.Office.Core.MsoVerticalAnchor: text anchoring in a frame.
// Part of the stand-in for office.dll's shared Office types, which no package serves.
// Numbers as the Office API documents them; only the members TelriTix uses.
namespace Microsoft.Office.Core
{
    public enum MsoVerticalAnchor
    {
        msoAnchorTop = 1,
        msoAnchorMiddle = 3,
        msoAnchorBottom = 4
    }
}
