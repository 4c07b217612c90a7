// Stand-in for Spire.Pdf (no package registry serves it), backed by PDFsharp.
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using PdfSharp.Drawing;
using PdfSharp.Pdf;
using Spire.Pdf.Graphics;

namespace Spire.Pdf
{
    /// <summary>The pages of a document, kept in step with the PDFsharp document's pages.</summary>
    public class PdfPageCollection : IEnumerable<PdfPageBase>
    {
        private readonly PdfSharp.Pdf.PdfDocument document;
        private readonly List<PdfPageBase> pages = new List<PdfPageBase>();

        internal PdfPageCollection(PdfSharp.Pdf.PdfDocument document)
        {
            this.document = document;
            foreach (PdfPage page in document.Pages)
                pages.Add(new PdfPageBase(page));
        }

        public int Count
        {
            get { return pages.Count; }
        }

        internal PdfPageBase this[int index]
        {
            get { return pages[index]; }
        }

        /// <summary>Adds a page of the given size in points.</summary>
        public PdfNewPage Add(SizeF size, PdfMargins margins)
        {
            PdfPage page = document.AddPage();
            page.Width = XUnit.FromPoint(size.Width);
            page.Height = XUnit.FromPoint(size.Height);
            PdfNewPage newPage = new PdfNewPage(page);
            pages.Add(newPage);
            return newPage;
        }

        public void RemoveAt(int index)
        {
            document.Pages.RemoveAt(index);
            pages.RemoveAt(index);
        }

        public IEnumerator<PdfPageBase> GetEnumerator()
        {
            return pages.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
