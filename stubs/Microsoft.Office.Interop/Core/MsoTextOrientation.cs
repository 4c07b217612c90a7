// Stand-in for Microsoft.Office.Core.MsoTextOrientation: text orientation.
// Part of the stand-in for office.dll's shared Office types, which no package serves.
// Numbers as the Office API documents them; only the members TelriTix uses.
namespace Microsoft.Office.Core
{
    public enum MsoTextOrientation
    {
        msoTextOrientationHorizontal = 1
    }
}
