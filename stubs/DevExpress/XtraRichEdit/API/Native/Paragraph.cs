// Stand-in for DevExpress (XtraRichEdit.API.Native Paragraph): a paragraph of a document, from its first
// character up to and including its paragraph mark. Its index and range follow later edits.
using System;

namespace DevExpress.XtraRichEdit.API.Native
{
    /// <summary>
    /// This stub gives a paragraph only alignment, line spacing and spacing before and after,
    /// unlike the DevExpress Paragraph, which also has indents, among other settings.
    /// </summary>
    public class Paragraph
    {
        private readonly SubDocument document;

        internal Paragraph(SubDocument document, DocumentChar mark, ParagraphProperties properties)
        {
            this.document = document;
            Mark = mark;
            Properties = properties;
        }

        internal DocumentChar Mark { get; private set; }
        internal ParagraphProperties Properties { get; private set; }

        public int Index
        {
            get
            {
                int nIndex = 0;
                foreach (DocumentChar ch in document.Chars)
                {
                    if (ch == Mark) return nIndex;
                    if (ch.IsParagraphMark) nIndex++;
                }
                throw new InvalidOperationException("The paragraph is no longer in the document.");
            }
        }

        public DocumentRange Range
        {
            get
            {
                int nEnd = document.Chars.IndexOf(Mark);
                if (nEnd < 0) throw new InvalidOperationException("The paragraph is no longer in the document.");
                int nStart = nEnd;
                while (nStart > 0 && !document.Chars[nStart - 1].IsParagraphMark)
                {
                    nStart--;
                }
                return new DocumentRange(nStart, nEnd + 1);
            }
        }

        public ParagraphAlignment Alignment
        {
            get { return Resolved.Alignment.Value; }
            set { Properties.Alignment = value; document.OnChanged(); }
        }

        public ParagraphLineSpacing LineSpacingType
        {
            get { return Resolved.LineSpacingType.Value; }
            set { Properties.LineSpacingType = value; document.OnChanged(); }
        }

        public float LineSpacing
        {
            get { return Resolved.LineSpacing.Value; }
            set { Properties.LineSpacing = value; document.OnChanged(); }
        }

        public float SpacingBefore
        {
            get { return Resolved.SpacingBefore.Value; }
            set { Properties.SpacingBefore = value; document.OnChanged(); }
        }

        public float SpacingAfter
        {
            get { return Resolved.SpacingAfter.Value; }
            set { Properties.SpacingAfter = value; document.OnChanged(); }
        }

        internal ParagraphProperties Resolved
        {
            get { return Properties.Resolve(document.DefaultParagraphs); }
        }
    }
}
