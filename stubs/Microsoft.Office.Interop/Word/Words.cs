// Stand-in for Microsoft.Office.Interop.Word.Words (the Word COM interop, which no package
// serves). Word is a host program: a plain stand-in that keeps in memory what the code puts in.
// The first and last word of a document, as ranges at the start and end of its text.

namespace Microsoft.Office.Interop.Word
{
    public class Words
    {
        private readonly _Document document;

        internal Words(_Document document)
        {
            this.document = document;
        }

        public Range First
        {
            get { return new Range(document, 0); }
        }

        public Range Last
        {
            get { return new Range(document, document.content.Length); }
        }
    }
}
