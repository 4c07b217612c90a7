// Stand-in for Spire.Pdf (no package registry serves it), backed by PDFsharp.
using PdfSharp.Pdf;
using PdfSharp.Pdf.IO;
using Spire.Pdf.Bookmarks;

namespace Spire.Pdf
{
    /// <summary>A PDF document, new or read from a file, over a PDFsharp document.</summary>
    public class PdfDocument
    {
        internal readonly PdfSharp.Pdf.PdfDocument Document;

        /// <summary>A new, empty document.</summary>
        public PdfDocument() : this(new PdfSharp.Pdf.PdfDocument())
        {
        }

        /// <summary>Reads the file to change it and save it again.</summary>
        public PdfDocument(string filename) : this(PdfReader.Open(filename, PdfDocumentOpenMode.Modify))
        {
        }

        private PdfDocument(PdfSharp.Pdf.PdfDocument document)
        {
            Document = document;
            Pages = new PdfPageCollection(document);
            Bookmarks = new PdfBookmarkCollection();
            FileInfo = new PdfFileInfo();
        }

        public PdfPageCollection Pages { get; private set; }

        public PdfBookmarkCollection Bookmarks { get; private set; }

        public PdfFileInfo FileInfo { get; private set; }

        /// <summary>A new document holding all pages of the files, in order.</summary>
        public static PdfDocument MergeFiles(string[] inputFiles)
        {
            PdfSharp.Pdf.PdfDocument merged = new PdfSharp.Pdf.PdfDocument();
            foreach (string file in inputFiles)
            {
                using (PdfSharp.Pdf.PdfDocument source = PdfReader.Open(file, PdfDocumentOpenMode.Import))
                {
                    foreach (PdfPage page in source.Pages)
                        merged.AddPage(page);
                }
            }
            return new PdfDocument(merged);
        }

        public void Save(string filename, FileFormat fileFormat)
        {
            SaveToFile(filename);
        }

        /// <summary>Writes the pages' drawing, links and the bookmarks into the document, then saves it.</summary>
        public void SaveToFile(string filename)
        {
            foreach (PdfPageBase page in Pages)
            {
                page.Canvas.Flush();
                PdfNewPage newPage = page as PdfNewPage;
                if (newPage != null)
                    newPage.Annotations.WriteTo(newPage, this);
            }
            Bookmarks.WriteTo(this);
            Document.Save(filename);
        }

        public void Close()
        {
            Document.Close();
        }
    }
}
