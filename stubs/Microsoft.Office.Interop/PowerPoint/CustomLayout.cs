// Stand-in for Microsoft.Office.Interop.PowerPoint.CustomLayout (the PowerPoint COM interop, which no
// package serves). PowerPoint is a host program: a plain stand-in that keeps in memory what the
// code puts in. A layout that a slide is added with.

namespace Microsoft.Office.Interop.PowerPoint
{
    public class CustomLayout
    {
    }
}
