// Stand-in for DevExpress (XtraRichEdit.API.Native SubDocument): the text of a rich-text document as a
// row of characters, each with its own font, paragraph marks ending the paragraphs and pictures taking
// one character each; the last paragraph mark always stays. Part of a plain stand-in for the rich-text
// engine: it holds and edits text, fonts, paragraph layout and pictures, and writes simple HTML.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using DevExpress.Office;
using DevExpress.Office.Services;
using DevExpress.Office.Utils;
using DevExpress.XtraRichEdit.Export;

namespace DevExpress.XtraRichEdit.API.Native
{
    public class SubDocument
    {
        internal SubDocument()
        {
            Chars = new List<DocumentChar>();
            DefaultCharacters = CharacterProperties.CreateDefaults();
            DefaultParagraphs = ParagraphProperties.CreateDefaults();
            Reset();
        }

        internal List<DocumentChar> Chars { get; private set; }
        internal CharacterProperties DefaultCharacters { get; private set; }
        internal ParagraphProperties DefaultParagraphs { get; private set; }
        internal DocumentUnit DocumentUnit { get; set; }
        internal int SelectionStart { get; private set; }
        internal int SelectionEnd { get; private set; }

        /// <summary>
        /// The provider registered with the editor's IUriProviderService, for HTML export.
        /// </summary>
        internal Func<IUriProvider> RegisteredUriProvider { get; set; }

        internal event EventHandler Changed;
        internal event EventHandler SelectionChanged;

        internal float UnitsPerInch
        {
            get
            {
                switch (DocumentUnit)
                {
                    case DocumentUnit.Point: return 72f;
                    case DocumentUnit.Millimeter: return 25.4f;
                    case DocumentUnit.Centimeter: return 2.54f;
                    default: return 300f;
                }
            }
        }

        /// <summary>
        /// The text as the editor shows it: paragraph marks as line feeds, without the last one.
        /// </summary>
        internal string DisplayText
        {
            get { return new string(Chars.Take(Chars.Count - 1).Select(c => c.Ch).ToArray()); }
        }

        public DocumentRange Range
        {
            get { return new DocumentRange(0, Chars.Count); }
        }

        public ParagraphCollection Paragraphs
        {
            get { return new ParagraphCollection(this); }
        }

        public DocumentImageCollection Images
        {
            get { return new DocumentImageCollection(this); }
        }

        public DocumentPosition CreatePosition(int start)
        {
            return new DocumentPosition(ClampPosition(start));
        }

        public DocumentRange CreateRange(DocumentPosition start, int length)
        {
            int nStart = ClampPosition(start.ToInt());
            return new DocumentRange(nStart, Math.Min(nStart + Math.Max(length, 0), Chars.Count));
        }

        /// <summary>
        /// Inserts the text at the position; a line break in it starts a new paragraph. The text takes
        /// the font of the character before it in the same paragraph.
        /// </summary>
        public void InsertText(DocumentPosition position, string text)
        {
            InsertTextCore(ClampPosition(position.ToInt()), text);
            OnChanged();
        }

        public void Delete(DocumentRange range)
        {
            if (DeleteCore(range.StartIndex, range.EndIndex))
            {
                OnChanged();
            }
        }

        /// <summary>
        /// The text of the range, with a paragraph mark read as a line break (the last one as nothing)
        /// and pictures left out.
        /// </summary>
        public string GetText(DocumentRange range)
        {
            StringBuilder text = new StringBuilder();
            for (int i = Math.Max(range.StartIndex, 0); i < Math.Min(range.EndIndex, Chars.Count); i++)
            {
                DocumentChar ch = Chars[i];
                if (ch.IsParagraphMark)
                {
                    if (i < Chars.Count - 1) text.Append("\r\n");
                }
                else if (ch.Image == null)
                {
                    text.Append(ch.Ch);
                }
            }
            return text.ToString();
        }

        public string GetHtmlText(DocumentRange range, IUriProvider provider)
        {
            return GetHtmlText(range, provider, null);
        }

        public string GetHtmlText(DocumentRange range, IUriProvider provider, HtmlDocumentExporterOptions options)
        {
            if (provider == null && (options == null || !options.EmbedImages) && RegisteredUriProvider != null)
            {
                provider = RegisteredUriProvider();
            }
            return new HtmlExporter(this, provider, options != null && options.EmbedImages).Export(range);
        }

        public DocumentRange[] FindAll(string text, SearchOptions options)
        {
            List<DocumentRange> found = new List<DocumentRange>();
            if (string.IsNullOrEmpty(text)) return found.ToArray();
            string all = new string(Chars.Select(c => c.Ch).ToArray());
            int nIndex = all.IndexOf(text, StringComparison.OrdinalIgnoreCase);
            while (nIndex >= 0)
            {
                found.Add(new DocumentRange(nIndex, nIndex + text.Length));
                nIndex = all.IndexOf(text, nIndex + text.Length, StringComparison.OrdinalIgnoreCase);
            }
            return found.ToArray();
        }

        public CharacterProperties BeginUpdateCharacters(DocumentRange range)
        {
            List<DocumentChar> chars = CharsIn(range);
            // Paragraph marks count only when the range holds nothing else.
            if (chars.Any(c => !c.IsParagraphMark))
            {
                chars = chars.Where(c => !c.IsParagraphMark).ToList();
            }
            if (chars.Count == 0)
            {
                chars.Add(Chars[ClampPosition(range.StartIndex)]);
            }
            CharacterProperties common = chars[0].Properties.Resolve(DefaultCharacters);
            foreach (DocumentChar ch in chars.Skip(1))
            {
                common.KeepCommon(ch.Properties.Resolve(DefaultCharacters));
            }
            common.Range = range;
            return common;
        }

        public void EndUpdateCharacters(CharacterProperties properties)
        {
            if (properties.Range == null || properties.Edits.Count == 0) return;
            foreach (DocumentChar ch in CharsIn(properties.Range))
            {
                properties.ApplyTo(ch.Properties);
            }
            OnChanged();
        }

        /// <summary>
        /// The layout of the paragraphs that the range touches (for an empty range, the paragraph it
        /// is in).
        /// </summary>
        public ParagraphProperties BeginUpdateParagraphs(DocumentRange range)
        {
            List<Paragraph> paragraphs = ListParagraphs().Where(p => Touches(p.Range, range)).ToList();
            if (paragraphs.Count == 0)
            {
                paragraphs.Add(ParagraphAt(ClampPosition(range.StartIndex)));
            }
            ParagraphProperties common = paragraphs[0].Resolved;
            foreach (Paragraph paragraph in paragraphs.Skip(1))
            {
                common.KeepCommon(paragraph.Resolved);
            }
            common.Paragraphs.AddRange(paragraphs);
            return common;
        }

        public void EndUpdateParagraphs(ParagraphProperties properties)
        {
            if (properties.Edits.Count == 0) return;
            foreach (Paragraph paragraph in properties.Paragraphs)
            {
                properties.ApplyTo(paragraph.Properties);
            }
            OnChanged();
        }

        internal void OnChanged()
        {
            EventHandler handler = Changed;
            if (handler != null) handler(this, EventArgs.Empty);
        }

        /// <summary>
        /// Empties the document to one empty paragraph with the default layout.
        /// </summary>
        internal void Reset()
        {
            Chars.Clear();
            Chars.Add(NewParagraphMark(new ParagraphProperties(), new CharacterProperties()));
            Select(0, 0);
        }

        internal void Select(int start, int end)
        {
            SelectionStart = ClampPosition(Math.Min(start, end));
            SelectionEnd = start == end ? SelectionStart : Math.Max(SelectionStart, Math.Min(Math.Max(start, end), Chars.Count));
            EventHandler handler = SelectionChanged;
            if (handler != null) handler(this, EventArgs.Empty);
        }

        /// <summary>
        /// A position where text can go: from the start up to the last paragraph mark.
        /// </summary>
        internal int ClampPosition(int position)
        {
            return Math.Max(0, Math.Min(position, Chars.Count - 1));
        }

        internal List<Paragraph> ListParagraphs()
        {
            return Chars.Where(c => c.IsParagraphMark).Select(c => c.Paragraph).ToList();
        }

        /// <summary>
        /// The paragraph that the character at the position belongs to.
        /// </summary>
        internal Paragraph ParagraphAt(int position)
        {
            for (int i = ClampPosition(position); i < Chars.Count; i++)
            {
                if (Chars[i].IsParagraphMark) return Chars[i].Paragraph;
            }
            return Chars[Chars.Count - 1].Paragraph;
        }

        internal int InsertTextCore(int position, string text)
        {
            text = text.Replace("\r\n", "\n").Replace('\r', '\n');
            CharacterProperties properties = PropertiesForInsert(position);
            for (int i = 0; i < text.Length; i++)
            {
                DocumentChar ch;
                if (text[i] == DocumentChar.ParagraphMark)
                    ch = NewParagraphMark(ParagraphAt(position + i).Properties.Clone(), properties.Clone());
                else
                    ch = new DocumentChar(text[i], properties.Clone());
                Chars.Insert(position + i, ch);
            }
            MoveSelectionForInsert(position, text.Length);
            return position + text.Length;
        }

        internal DocumentImage InsertImageCore(int position, OfficeImage officeImage)
        {
            DocumentImage image = new DocumentImage(this, officeImage);
            DocumentChar ch = new DocumentChar(DocumentChar.ImageMark, PropertiesForInsert(position));
            ch.Image = image;
            Chars.Insert(position, ch);
            MoveSelectionForInsert(position, 1);
            return image;
        }

        internal bool DeleteCore(int start, int end)
        {
            start = Math.Max(start, 0);
            end = Math.Min(end, Chars.Count - 1);
            if (end <= start) return false;
            Chars.RemoveRange(start, end - start);
            SelectionStart = MoveForDelete(SelectionStart, start, end);
            SelectionEnd = MoveForDelete(SelectionEnd, start, end);
            return true;
        }

        private static int MoveForDelete(int position, int start, int end)
        {
            if (position >= end) return position - (end - start);
            return Math.Min(position, start);
        }

        private void MoveSelectionForInsert(int position, int length)
        {
            if (SelectionStart >= position) SelectionStart += length;
            if (SelectionEnd >= position) SelectionEnd += length;
        }

        private DocumentChar NewParagraphMark(ParagraphProperties paragraphProperties, CharacterProperties characterProperties)
        {
            DocumentChar mark = new DocumentChar(DocumentChar.ParagraphMark, characterProperties);
            mark.Paragraph = new Paragraph(this, mark, paragraphProperties);
            return mark;
        }

        /// <summary>
        /// New text takes the font of the character before it in its paragraph, else of the character
        /// after it.
        /// </summary>
        private CharacterProperties PropertiesForInsert(int position)
        {
            if (position > 0 && !Chars[position - 1].IsParagraphMark)
            {
                return Chars[position - 1].Properties.Clone();
            }
            return Chars[ClampPosition(position)].Properties.Clone();
        }

        private List<DocumentChar> CharsIn(DocumentRange range)
        {
            int nStart = Math.Max(range.StartIndex, 0);
            int nEnd = Math.Min(range.EndIndex, Chars.Count);
            return nEnd > nStart ? Chars.GetRange(nStart, nEnd - nStart) : new List<DocumentChar>();
        }

        private static bool Touches(DocumentRange paragraph, DocumentRange range)
        {
            if (range.Length == 0)
            {
                return paragraph.StartIndex <= range.StartIndex && range.StartIndex < paragraph.EndIndex;
            }
            return paragraph.StartIndex < range.EndIndex && paragraph.EndIndex > range.StartIndex;
        }
    }
}
