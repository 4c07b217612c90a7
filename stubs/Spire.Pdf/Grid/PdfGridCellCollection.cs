// Stand-in for Spire.Pdf (no package registry serves it), backed by PDFsharp.
using System.Collections;
using System.Collections.Generic;

namespace Spire.Pdf.Grid
{
    public class PdfGridCellCollection : IEnumerable<PdfGridCell>
    {
        private readonly List<PdfGridCell> cells = new List<PdfGridCell>();

        internal PdfGridCellCollection(int count)
        {
            for (int i = 0; i < count; i++)
                cells.Add(new PdfGridCell());
        }

        public int Count
        {
            get { return cells.Count; }
        }

        public PdfGridCell this[int index]
        {
            get { return cells[index]; }
        }

        public IEnumerator<PdfGridCell> GetEnumerator()
        {
            return cells.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
