// Stand-in for Microsoft.Office.Interop.PowerPoint.SlideRange (the PowerPoint COM interop, which no
// package serves). PowerPoint is a host program: a plain stand-in that keeps in memory what the
// code puts in. One or more slides addressed together; here the one slide it
// was taken for.
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.PowerPoint
{
    public class SlideRange
    {
        private readonly _Slide slide;

        internal SlideRange(_Slide slide)
        {
            this.slide = slide;
            Background = new ShapeRange(slide.BackgroundFill);
        }

        public MsoTriState FollowMasterBackground
        {
            get { return slide.FollowMasterBackground; }
            set { slide.FollowMasterBackground = value; }
        }

        public ShapeRange Background { get; private set; }
    }
}
