// Stand-in for Microsoft.Office.Interop.PowerPoint.TextRange (the PowerPoint COM interop, which no
// package serves). PowerPoint is a host program: a plain stand-in that keeps in memory what the
// code puts in. Text with its font and paragraph format.

namespace Microsoft.Office.Interop.PowerPoint
{
    public class TextRange
    {
        public string Text { get; set; } = "";

        public Font Font { get; } = new Font();

        public ParagraphFormat ParagraphFormat { get; } = new ParagraphFormat();
    }
}
