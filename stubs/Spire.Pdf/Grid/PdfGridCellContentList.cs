// Stand-in for Spire.Pdf (no package registry serves it), backed by PDFsharp.
using System.Collections.Generic;

namespace Spire.Pdf.Grid
{
    /// <summary>Images for one grid cell, drawn side by side.</summary>
    public class PdfGridCellContentList
    {
        public PdfGridCellContentList()
        {
            List = new List<PdfGridCellContent>();
        }

        public List<PdfGridCellContent> List { get; private set; }
    }
}
