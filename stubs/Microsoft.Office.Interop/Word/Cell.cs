// Stand-in for Microsoft.Office.Interop.Word.Cell (the Word COM interop, which no package
// serves). Word is a host program: a plain stand-in that keeps in memory what the code puts in.
// A table cell: its range, shading and vertical alignment, and the cells merged
// into it.
using System.Collections.Generic;

namespace Microsoft.Office.Interop.Word
{
    public class Cell
    {
        private readonly List<Cell> merged = new List<Cell>();

        public Range Range { get; } = new Range();

        public Shading Shading { get; } = new Shading();

        public WdCellVerticalAlignment VerticalAlignment { get; set; }

        public void Merge(Cell mergeTo)
        {
            if (mergeTo != this && !merged.Contains(mergeTo))
            {
                Range.Text += mergeTo.Range.Text;
                merged.Add(mergeTo);
            }
        }
    }
}
