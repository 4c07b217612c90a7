// Stand-in for DevExpress (XtraRichEdit.API.Native ParagraphCollection): the paragraphs of a document in
// order; Insert splits a paragraph.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace DevExpress.XtraRichEdit.API.Native
{
    public class ParagraphCollection : IEnumerable<Paragraph>
    {
        private readonly SubDocument document;

        internal ParagraphCollection(SubDocument document)
        {
            this.document = document;
        }

        public int Count
        {
            get { return document.Chars.Count(c => c.IsParagraphMark); }
        }

        public Paragraph this[int index]
        {
            get { return document.ListParagraphs()[index]; }
        }

        /// <summary>
        /// Puts a paragraph break at the position and returns the paragraph after it; the text before
        /// the position becomes the paragraph before it, with the same layout.
        /// </summary>
        public Paragraph Insert(DocumentPosition position)
        {
            int nPosition = document.ClampPosition(position.ToInt());
            document.InsertTextCore(nPosition, DocumentChar.ParagraphMark.ToString());
            document.OnChanged();
            return document.ParagraphAt(nPosition + 1);
        }

        public IEnumerator<Paragraph> GetEnumerator()
        {
            return document.ListParagraphs().GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
