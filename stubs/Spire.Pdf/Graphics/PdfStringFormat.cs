// Stand-in for Spire.Pdf (no package registry serves it), backed by PDFsharp.
namespace Spire.Pdf.Graphics
{
    public class PdfStringFormat
    {
        public PdfStringFormat() : this(PdfTextAlignment.Left, PdfVerticalAlignment.Top)
        {
        }

        public PdfStringFormat(PdfTextAlignment alignment) : this(alignment, PdfVerticalAlignment.Top)
        {
        }

        public PdfStringFormat(PdfTextAlignment alignment, PdfVerticalAlignment lineAlignment)
        {
            Alignment = alignment;
            LineAlignment = lineAlignment;
            WordWrap = PdfWordWrapType.Word;
            LineLimit = true;
        }

        public PdfTextAlignment Alignment { get; set; }

        public PdfVerticalAlignment LineAlignment { get; set; }

        public PdfWordWrapType WordWrap { get; set; }

        /// <summary>When true, only lines that fit wholly in the layout height are drawn (at least one).</summary>
        public bool LineLimit { get; set; }
    }
}
