// Stand-in for Microsoft.Office.Core.MsoLineDashStyle: a dash style.
// Part of the stand-in for office.dll's shared Office types, which no package serves.
// Numbers as the Office API documents them; only the members TelriTix uses.
namespace Microsoft.Office.Core
{
    public enum MsoLineDashStyle
    {
        msoLineSolid = 1
    }
}
