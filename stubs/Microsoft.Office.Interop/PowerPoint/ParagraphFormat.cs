// Stand-in for Microsoft.Office.Interop.PowerPoint.ParagraphFormat (the PowerPoint COM interop, which no
// package serves). PowerPoint is a host program: a plain stand-in that keeps in memory what the
// code puts in. Paragraph formatting of a text range.

namespace Microsoft.Office.Interop.PowerPoint
{
    public class ParagraphFormat
    {
        public PpParagraphAlignment Alignment { get; set; }
    }
}
