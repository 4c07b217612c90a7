// Stand-in for Microsoft.Office.Interop.Word.Range (the Word COM interop, which no package
// serves). Word is a host program: a plain stand-in that keeps in memory what the code puts in.
// A range: in a document, a position in its text and the section there; in a
// table cell or shape, the cell's own text with its font, paragraph format, borders and pictures.

namespace Microsoft.Office.Interop.Word
{
    public class Range
    {
        private readonly _Document document;
        private readonly int start;

        public Range()
        {
        }

        internal Range(_Document document, int start)
        {
            this.document = document;
            this.start = start;
        }

        public string Text { get; set; } = "";

        public Font Font { get; } = new Font();

        public ParagraphFormat ParagraphFormat { get; } = new ParagraphFormat();

        public Borders Borders { get; } = new Borders();

        public InlineShapes InlineShapes { get; } = new InlineShapes();

        public PageSetup PageSetup
        {
            get { return document.Sections[document.Sections.Count].PageSetup; }
        }

        public void Select()
        {
        }

        public void InsertBreak(WdBreakType type)
        {
            if (type == WdBreakType.wdSectionBreakNextPage)
            {
                document.content.Insert(start, '\f');
                document.Sections.Add(new Section(PageSetup));
            }
            else
            {
                document.content.Insert(start, '\v');
            }
        }

        public int Delete(ref object unit, ref object count)
        {
            if (document == null || start >= document.content.Length)
                return 0;
            document.content.Remove(start, 1);
            return 1;
        }
    }
}
