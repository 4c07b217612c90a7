// Stand-in for Microsoft.Office.Interop.PowerPoint.Master (the PowerPoint COM interop, which no
// package serves). PowerPoint is a host program: a plain stand-in that keeps in memory what the
// code puts in. The slide master and its layouts.

namespace Microsoft.Office.Interop.PowerPoint
{
    public class Master
    {
        public CustomLayouts CustomLayouts { get; } = new CustomLayouts();
    }
}
