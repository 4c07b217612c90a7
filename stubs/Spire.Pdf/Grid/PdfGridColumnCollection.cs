// Stand-in for Spire.Pdf (no package registry serves it), backed by PDFsharp.
using System.Collections.Generic;

namespace Spire.Pdf.Grid
{
    public class PdfGridColumnCollection
    {
        private readonly List<PdfGridColumn> columns = new List<PdfGridColumn>();
        private readonly PdfGrid grid;

        internal PdfGridColumnCollection(PdfGrid grid)
        {
            this.grid = grid;
        }

        internal int Count
        {
            get { return columns.Count; }
        }

        public PdfGridColumn this[int index]
        {
            get { return columns[index]; }
        }

        /// <summary>Adds count columns.</summary>
        public void Add(int count)
        {
            for (int i = 0; i < count; i++)
                columns.Add(new PdfGridColumn(grid));
        }
    }
}
