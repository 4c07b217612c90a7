// Stand-in for Microsoft.Office.Interop.Word.Row (the Word COM interop, which no package
// serves). Word is a host program: a plain stand-in that keeps in memory what the code puts in.
// A table row: its cells, height, shading and range.

namespace Microsoft.Office.Interop.Word
{
    public class Row
    {
        internal Row(int numColumns)
        {
            Cells = new Cells(numColumns);
        }

        public Cells Cells { get; private set; }

        public float Height { get; set; }

        public WdRowHeightRule HeightRule { get; set; }

        public Shading Shading { get; } = new Shading();

        public Range Range { get; } = new Range();
    }
}
