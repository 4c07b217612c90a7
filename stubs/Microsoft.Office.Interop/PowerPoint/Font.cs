// Stand-in for Microsoft.Office.Interop.PowerPoint.Font (the PowerPoint COM interop, which no
// package serves). PowerPoint is a host program: a plain stand-in that keeps in memory what the
// code puts in. Character formatting of a text range.
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.PowerPoint
{
    public class Font
    {
        public string Name { get; set; }

        public float Size { get; set; }

        public MsoTriState Bold { get; set; }

        public MsoTriState Italic { get; set; }

        public MsoTriState Underline { get; set; }

        public ColorFormat Color { get; } = new ColorFormat();
    }
}
