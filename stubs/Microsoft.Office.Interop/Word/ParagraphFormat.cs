// Stand-in for Microsoft.Office.Interop.Word.ParagraphFormat (the Word COM interop, which no package
// serves). Word is a host program: a plain stand-in that keeps in memory what the code puts in.
// Paragraph formatting of a range.

namespace Microsoft.Office.Interop.Word
{
    public class ParagraphFormat
    {
        public WdParagraphAlignment Alignment { get; set; }

        public float SpaceAfter { get; set; }

        public float LineSpacing { get; set; }
    }
}
