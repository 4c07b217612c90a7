// Stand-in for Microsoft.Office.Interop.PowerPoint.Slides (the PowerPoint COM interop, which no
// package serves). PowerPoint is a host program: a plain stand-in that keeps in memory what the
// code puts in. A presentation's slides, numbered from 1.
using System.Collections.Generic;

namespace Microsoft.Office.Interop.PowerPoint
{
    public class Slides
    {
        private readonly List<_Slide> slides = new List<_Slide>();

        public _Slide AddSlide(int index, CustomLayout customLayout)
        {
            _Slide slide = new _Slide();
            slides.Insert(index - 1, slide);
            return slide;
        }

        public SlideRange Range(int index)
        {
            return new SlideRange(slides[index - 1]);
        }
    }
}
