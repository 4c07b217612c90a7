// Stand-in for Spire.Pdf (no package registry serves it), backed by PDFsharp.
using System.Collections.Generic;

namespace Spire.Pdf.Grid
{
    public class PdfGridRowCollection
    {
        private readonly List<PdfGridRow> rows = new List<PdfGridRow>();
        private readonly PdfGrid grid;

        internal PdfGridRowCollection(PdfGrid grid)
        {
            this.grid = grid;
        }

        public int Count
        {
            get { return rows.Count; }
        }

        public PdfGridRow this[int index]
        {
            get { return rows[index]; }
        }

        /// <summary>Adds a row with one cell for each column of the grid.</summary>
        public PdfGridRow Add()
        {
            PdfGridRow row = new PdfGridRow(grid.Columns.Count);
            rows.Add(row);
            return row;
        }

        public void RemoveAt(int index)
        {
            rows.RemoveAt(index);
        }
    }
}
