// Stand-in for DevExpress (XtraRichEdit.API.Native DocumentRange): the characters from Start up to, not
// including, End. A paragraph's range ends after its paragraph mark.
namespace DevExpress.XtraRichEdit.API.Native
{
    public class DocumentRange
    {
        internal DocumentRange(int start, int end)
        {
            StartIndex = start;
            EndIndex = end;
        }

        internal int StartIndex { get; private set; }
        internal int EndIndex { get; private set; }

        public DocumentPosition Start
        {
            get { return new DocumentPosition(StartIndex); }
        }

        public DocumentPosition End
        {
            get { return new DocumentPosition(EndIndex); }
        }

        public int Length
        {
            get { return EndIndex - StartIndex; }
        }

        public bool Contains(DocumentPosition position)
        {
            return position.ToInt() >= StartIndex && position.ToInt() < EndIndex;
        }
    }
}
