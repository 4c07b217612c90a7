// Stand-in for DevExpress (rich-text engine HTML export): writes a range of a document as simple HTML,
// one <p> per paragraph with its alignment and spacing, a <span> per run of equal font, and <img> for
// pictures. The head holds a <style type="text/css"> block. Part of a plain stand-in for the engine.
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Net;
using System.Text;
using DevExpress.Office.Services;
using DevExpress.XtraRichEdit.API.Native;

namespace DevExpress.XtraRichEdit.Export
{
    internal class HtmlExporter
    {
        private readonly SubDocument document;
        private readonly IUriProvider provider;
        private readonly bool bEmbedImages;

        internal HtmlExporter(SubDocument document, IUriProvider provider, bool embedImages)
        {
            this.document = document;
            this.provider = provider;
            bEmbedImages = embedImages;
        }

        internal string Export(DocumentRange range)
        {
            StringBuilder html = new StringBuilder();
            html.Append("<html>\r\n<head>\r\n<meta http-equiv=\"Content-Type\" content=\"text/html; charset=utf-8\" />\r\n");
            html.Append("<style type=\"text/css\">\r\np{margin:0pt}\r\n</style>\r\n</head>\r\n<body>\r\n");
            foreach (Paragraph paragraph in document.ListParagraphs())
            {
                DocumentRange bounds = paragraph.Range;
                if (bounds.StartIndex >= range.EndIndex || bounds.EndIndex <= range.StartIndex) continue;

                html.Append("<p style=\"").Append(ParagraphStyle(paragraph.Resolved)).Append("\">");
                int nLength = html.Length;
                // The paragraph mark itself is not written.
                AppendRuns(html, Math.Max(bounds.StartIndex, range.StartIndex), Math.Min(bounds.EndIndex - 1, range.EndIndex));
                if (html.Length == nLength) html.Append("&nbsp;");
                html.Append("</p>\r\n");
            }
            html.Append("</body>\r\n</html>\r\n");
            return html.ToString();
        }

        private void AppendRuns(StringBuilder html, int start, int end)
        {
            int i = start;
            while (i < end)
            {
                if (document.Chars[i].Image != null)
                {
                    AppendImage(html, document.Chars[i].Image);
                    i++;
                    continue;
                }
                string style = CharacterStyle(document.Chars[i]);
                StringBuilder text = new StringBuilder();
                while (i < end && document.Chars[i].Image == null && CharacterStyle(document.Chars[i]) == style)
                {
                    text.Append(document.Chars[i].Ch);
                    i++;
                }
                html.Append("<span style=\"").Append(style).Append("\">").Append(WebUtility.HtmlEncode(text.ToString())).Append("</span>");
            }
        }

        private void AppendImage(StringBuilder html, DocumentImage image)
        {
            string src = null;
            if (!bEmbedImages && provider != null)
            {
                src = provider.CreateImageUri("", image.Image, "");
            }
            // A picture that the provider gives no address for is written into the HTML.
            if (string.IsNullOrEmpty(src))
            {
                using (MemoryStream stream = new MemoryStream())
                {
                    image.Image.NativeImage.Save(stream, ImageFormat.Png);
                    src = "data:image/png;base64," + Convert.ToBase64String(stream.ToArray());
                }
            }
            SizeF size = image.PixelSize;
            html.Append("<img src=\"").Append(WebUtility.HtmlEncode(src)).Append("\" width=\"").Append((int)Math.Round(size.Width))
                .Append("\" height=\"").Append((int)Math.Round(size.Height)).Append("\" alt=\"\" />");
        }

        private string CharacterStyle(DocumentChar ch)
        {
            CharacterProperties properties = ch.Properties.Resolve(document.DefaultCharacters);
            Color color = properties.ForeColor.Value;
            return "font-family:" + properties.FontName +
                ";font-size:" + properties.FontSize.Value.ToString(CultureInfo.InvariantCulture) +
                "pt;color:#" + color.R.ToString("X2") + color.G.ToString("X2") + color.B.ToString("X2") +
                ";font-weight:" + (properties.Bold.Value ? "bold" : "normal") +
                ";font-style:" + (properties.Italic.Value ? "italic" : "normal") +
                ";text-decoration:" + (properties.Underline.Value == UnderlineType.Single ? "underline" : "none");
        }

        private string ParagraphStyle(ParagraphProperties properties)
        {
            string style = "text-align:" + properties.Alignment.Value.ToString().ToLowerInvariant() +
                ";margin:" + Points(properties.SpacingBefore.Value) + "pt 0pt " + Points(properties.SpacingAfter.Value) + "pt 0pt";
            if (properties.LineSpacingType.Value == ParagraphLineSpacing.Exactly)
            {
                style += ";line-height:" + Points(properties.LineSpacing.Value) + "pt";
            }
            return style;
        }

        private string Points(float value)
        {
            return (value / document.UnitsPerInch * 72).ToString("0.##", CultureInfo.InvariantCulture);
        }
    }
}
