// Stand-in for Microsoft.Office.Interop.PowerPoint._Slide (the PowerPoint COM interop, which no
// package serves). PowerPoint is a host program: a plain stand-in that keeps in memory what the
// code puts in. A slide: its shapes and background.
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.PowerPoint
{
    public class _Slide
    {
        public PpSlideLayout Layout { get; set; }

        public Shapes Shapes { get; } = new Shapes();

        internal FillFormat BackgroundFill { get; } = new FillFormat();

        internal MsoTriState FollowMasterBackground { get; set; } = MsoTriState.msoTrue;
    }
}
