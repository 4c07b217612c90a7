// Stand-in for Microsoft.Office.Interop.Word.LineFormat (the Word COM interop, which no package
// serves). Word is a host program: a plain stand-in that keeps in memory what the code puts in.
// A shape's outline.

namespace Microsoft.Office.Interop.Word
{
    public class LineFormat
    {
        public Microsoft.Office.Core.MsoTriState Visible { get; set; }

        public float Weight { get; set; }

        public Microsoft.Office.Core.MsoLineDashStyle DashStyle { get; set; }

        public ColorFormat ForeColor { get; } = new ColorFormat();
    }
}
