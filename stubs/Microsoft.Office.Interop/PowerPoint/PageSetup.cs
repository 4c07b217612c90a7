// Stand-in for Microsoft.Office.Interop.PowerPoint.PageSetup (the PowerPoint COM interop, which no
// package serves). PowerPoint is a host program: a plain stand-in that keeps in memory what the
// code puts in. The slide size and orientation.
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.PowerPoint
{
    public class PageSetup
    {
        public PpSlideSizeType SlideSize { get; set; }

        public MsoOrientation SlideOrientation { get; set; }
    }
}
