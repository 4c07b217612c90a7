// Stand-in for DevExpress (XtraRichEdit.API.Native Document): the document of the rich-text editor, with
// its caret, selection, default font and paragraph layout and measuring unit. Part of a plain stand-in
// for the rich-text engine (see SubDocument).
using DevExpress.Office;

namespace DevExpress.XtraRichEdit.API.Native
{
    public class Document : SubDocument
    {
        internal Document()
        {
        }

        public DocumentPosition CaretPosition
        {
            get { return new DocumentPosition(SelectionEnd); }
            set { Select(value.ToInt(), value.ToInt()); }
        }

        public DocumentRange Selection
        {
            get { return new DocumentRange(SelectionStart, SelectionEnd); }
            set { Select(value.StartIndex, value.EndIndex); }
        }

        public CharacterProperties DefaultCharacterProperties
        {
            get { return DefaultCharacters; }
        }

        public ParagraphProperties DefaultParagraphProperties
        {
            get { return DefaultParagraphs; }
        }

        public DocumentUnit Unit
        {
            get { return DocumentUnit; }
            set { DocumentUnit = value; }
        }

        public string Text
        {
            get { return GetText(Range); }
        }

        public void SelectAll()
        {
            Select(0, Chars.Count - 1);
        }
    }
}
