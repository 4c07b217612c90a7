// Stand-in for DevExpress (XtraRichEdit.API.Native DocumentPosition): an offset in the document, counted
// in characters; a paragraph mark and a picture count one each.
namespace DevExpress.XtraRichEdit.API.Native
{
    public class DocumentPosition
    {
        private readonly int nPosition;

        internal DocumentPosition(int position)
        {
            nPosition = position;
        }

        public int ToInt()
        {
            return nPosition;
        }

        public static implicit operator int(DocumentPosition position)
        {
            return position.nPosition;
        }

        public static bool operator ==(DocumentPosition a, DocumentPosition b)
        {
            if (ReferenceEquals(a, null) || ReferenceEquals(b, null)) return ReferenceEquals(a, b);
            return a.nPosition == b.nPosition;
        }

        public static bool operator !=(DocumentPosition a, DocumentPosition b)
        {
            return !(a == b);
        }

        public static bool operator <(DocumentPosition a, DocumentPosition b)
        {
            return a.nPosition < b.nPosition;
        }

        public static bool operator >(DocumentPosition a, DocumentPosition b)
        {
            return a.nPosition > b.nPosition;
        }

        public static bool operator <=(DocumentPosition a, DocumentPosition b)
        {
            return a.nPosition <= b.nPosition;
        }

        public static bool operator >=(DocumentPosition a, DocumentPosition b)
        {
            return a.nPosition >= b.nPosition;
        }

        public override bool Equals(object obj)
        {
            DocumentPosition other = obj as DocumentPosition;
            return other != null && other.nPosition == nPosition;
        }

        public override int GetHashCode()
        {
            return nPosition;
        }

        public override string ToString()
        {
            return nPosition.ToString();
        }
    }
}
