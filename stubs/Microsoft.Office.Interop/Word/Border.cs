// Stand-in for Microsoft.Office.Interop.Word.Border (the Word COM interop, which no package
// serves). Word is a host program: a plain stand-in that keeps in memory what the code puts in.
// One border side.

namespace Microsoft.Office.Interop.Word
{
    public class Border
    {
        public WdLineStyle LineStyle { get; set; }

        public WdLineWidth LineWidth { get; set; }

        public WdColor Color { get; set; }
    }
}
