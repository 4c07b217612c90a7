// Stand-in for DevExpress (XtraRichEdit.API.Native DocumentImageCollection): the pictures of a document
// in order; Insert puts a picture at a position.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DevExpress.Office.Utils;

namespace DevExpress.XtraRichEdit.API.Native
{
    /// <summary>
    /// This stub offers only Count, the indexer, enumeration and Insert, unlike DevExpress, which
    /// also has Append, among other members.
    /// </summary>
    public class DocumentImageCollection : IEnumerable<DocumentImage>
    {
        private readonly SubDocument document;

        internal DocumentImageCollection(SubDocument document)
        {
            this.document = document;
        }

        public int Count
        {
            get { return document.Chars.Count(c => c.Image != null); }
        }

        public DocumentImage this[int index]
        {
            get { return List()[index]; }
        }

        public DocumentImage Insert(DocumentPosition position, DocumentImageSource source)
        {
            DocumentImage image = document.InsertImageCore(document.ClampPosition(position.ToInt()), new OfficeImage(source.Image, ""));
            document.OnChanged();
            return image;
        }

        public IEnumerator<DocumentImage> GetEnumerator()
        {
            return List().GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        private List<DocumentImage> List()
        {
            return document.Chars.Where(c => c.Image != null).Select(c => c.Image).ToList();
        }
    }
}
