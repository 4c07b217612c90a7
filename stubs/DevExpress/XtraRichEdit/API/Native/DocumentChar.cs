// Stand-in for DevExpress (rich-text document model): one character of a document with its own font;
// a paragraph mark carries its paragraph, a picture its image.
namespace DevExpress.XtraRichEdit.API.Native
{
    internal class DocumentChar
    {
        internal const char ParagraphMark = '\n';
        internal const char ImageMark = '\uFFFC';

        internal DocumentChar(char ch, CharacterProperties properties)
        {
            Ch = ch;
            Properties = properties;
        }

        internal char Ch { get; private set; }
        internal CharacterProperties Properties { get; private set; }
        internal Paragraph Paragraph { get; set; }
        internal DocumentImage Image { get; set; }

        internal bool IsParagraphMark
        {
            get { return Paragraph != null; }
        }
    }
}
