// Stand-in for Spire.Pdf (no package registry serves it), backed by PDFsharp.
using System.Collections.Generic;
using System.Drawing;
using PdfSharp.Drawing;
using PdfSharp.Pdf;

namespace Spire.Pdf.Graphics
{
    /// <summary>A TrueType font, embedded by PDFsharp; also lays text out into lines.</summary>
    public class PdfTrueTypeFont
    {
        private static readonly object measureLock = new object();
        private static XGraphics measure;

        internal readonly XFont XFont;

        static PdfTrueTypeFont()
        {
            FontResolver.Register();
        }

        public PdfTrueTypeFont(Font font, bool unicode)
        {
            XFontStyleEx style = (XFontStyleEx)(int)(font.Style & (FontStyle.Bold | FontStyle.Italic | FontStyle.Underline | FontStyle.Strikeout));
            XFont = new XFont(font.FontFamily.Name, font.SizeInPoints, style, new XPdfFontOptions(unicode ? PdfFontEncoding.Unicode : PdfFontEncoding.WinAnsi));
        }

        /// <summary>The font in the TrueType file at fontFile.</summary>
        public PdfTrueTypeFont(string fontFile, float size)
        {
            XFont = new XFont(fontFile, size, XFontStyleEx.Regular, new XPdfFontOptions(PdfFontEncoding.Unicode));
        }

        /// <summary>The width of the text on one line and the height of one line.</summary>
        public SizeF MeasureString(string text)
        {
            return new SizeF(Width(text), LineHeight);
        }

        /// <summary>The size the text takes when laid out into lines of at most size.Width.</summary>
        public SizeF MeasureString(string text, SizeF size, PdfStringFormat format)
        {
            float width = 0;
            List<string> lines = Lines(text, size.Width, format.WordWrap);
            foreach (string line in lines)
                width = System.Math.Max(width, Width(line));
            return new SizeF(width, lines.Count * LineHeight);
        }

        internal float LineHeight
        {
            get { return (float)XFont.GetHeight(); }
        }

        internal float Width(string text)
        {
            lock (measureLock)
            {
                if (measure == null)
                    measure = XGraphics.CreateMeasureContext(new XSize(2000, 2000), XGraphicsUnit.Point, XPageDirection.Downwards);
                return (float)measure.MeasureString(text, XFont).Width;
            }
        }

        /// <summary>
        /// Breaks the text at its line breaks and, unless wrap is None or width is not positive,
        /// wherever a line would grow wider than width: between words for Word (inside a word only
        /// when it is wider than a line), anywhere for Character.
        /// </summary>
        internal List<string> Lines(string text, float width, PdfWordWrapType wrap)
        {
            List<string> lines = new List<string>();
            foreach (string paragraph in (text ?? "").Replace("\r\n", "\n").Split('\n'))
            {
                string line = "";
                float lineWidth = 0;
                foreach (char c in paragraph)
                {
                    float charWidth = Width(c.ToString());
                    if (wrap != PdfWordWrapType.None && width > 0 && line.Length > 0 && lineWidth + charWidth > width)
                    {
                        int cut = wrap == PdfWordWrapType.Word ? line.LastIndexOf(' ') : -1;
                        if (cut > 0)
                        {
                            lines.Add(line.Substring(0, cut));
                            line = line.Substring(cut + 1);
                        }
                        else
                        {
                            lines.Add(line);
                            line = "";
                        }
                        if (line.Length == 0 && c == ' ' && wrap == PdfWordWrapType.Word)
                        {
                            lineWidth = 0;
                            continue;
                        }
                        lineWidth = Width(line);
                    }
                    line += c;
                    lineWidth += charWidth;
                }
                lines.Add(line);
            }
            return lines;
        }
    }
}
