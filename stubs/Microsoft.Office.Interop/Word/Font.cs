// Stand-in for Microsoft.Office.Interop.Word.Font (the Word COM interop, which no package
// serves). Word is a host program: a plain stand-in that keeps in memory what the code puts in.
// Character formatting of a range. Bold and Italic are 0 or 1 as in Word.

namespace Microsoft.Office.Interop.Word
{
    public class Font
    {
        public string Name { get; set; }

        public float Size { get; set; }

        public int Bold { get; set; }

        public int Italic { get; set; }

        public WdColor Color { get; set; }

        public WdUnderline Underline { get; set; }

        public WdColor UnderlineColor { get; set; }
    }
}
