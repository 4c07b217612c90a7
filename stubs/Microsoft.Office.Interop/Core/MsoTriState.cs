// Stand-in for Microsoft.Office.Core.MsoTriState: a tri-state flag.
// Part of the stand-in for office.dll's shared Office types, which no package serves.
// Numbers as the Office API documents them; only the members TelriTix uses.
namespace Microsoft.Office.Core
{
    public enum MsoTriState
    {
        msoTrue = -1,
        msoFalse = 0,
        msoCTrue = 1
    }
}
