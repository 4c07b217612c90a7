// Stand-in for Microsoft.Office.Interop.PowerPoint.TextFrame (the PowerPoint COM interop, which no
// package serves). PowerPoint is a host program: a plain stand-in that keeps in memory what the
// code puts in. The text of a shape, where it is anchored and how the shape sizes
// to it.
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.PowerPoint
{
    public class TextFrame
    {
        public TextRange TextRange { get; } = new TextRange();

        public MsoVerticalAnchor VerticalAnchor { get; set; }

        public PpAutoSize AutoSize { get; set; }
    }
}
