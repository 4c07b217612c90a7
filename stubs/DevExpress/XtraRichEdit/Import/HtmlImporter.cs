// Stand-in for DevExpress (rich-text engine HTML import): reads the text of an HTML page into a document.
// Block elements (p, div, h1-h6, li, tr, ...) and <br> become paragraphs and <img> becomes a picture with
// the size the tag asks for; other markup, the head, scripts and styles are dropped. Part of a plain
// stand-in for the engine.
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Net;
using System.Text.RegularExpressions;
using DevExpress.Office.Utils;
using DevExpress.XtraRichEdit.API.Native;

namespace DevExpress.XtraRichEdit.Import
{
    internal class HtmlImporter
    {
        private static readonly Regex tagRegex = new Regex(@"<!--.*?-->|<(/?)([a-zA-Z][a-zA-Z0-9]*)([^>]*)>", RegexOptions.Singleline);
        private static readonly string[] blockTags = { "p", "div", "h1", "h2", "h3", "h4", "h5", "h6", "li", "tr", "table", "ul", "ol", "blockquote", "pre", "center" };

        private readonly SubDocument document;
        private readonly string strBaseDirectory;
        private bool bHasContent = false;
        private bool bPendingBreak = false;

        private HtmlImporter(SubDocument document, string baseDirectory)
        {
            this.document = document;
            strBaseDirectory = baseDirectory;
        }

        /// <summary>
        /// Adds the HTML's text and pictures to the end of the document; relative picture addresses
        /// are read from baseDirectory.
        /// </summary>
        internal static void Load(SubDocument document, string html, string baseDirectory)
        {
            new HtmlImporter(document, baseDirectory).Read(html);
        }

        private void Read(string html)
        {
            html = Regex.Replace(html, @"<(head|script|style)\b.*?</\1\s*>", "", RegexOptions.Singleline | RegexOptions.IgnoreCase);
            int nLast = 0;
            foreach (Match tag in tagRegex.Matches(html))
            {
                AddText(html.Substring(nLast, tag.Index - nLast));
                nLast = tag.Index + tag.Length;
                if (!tag.Groups[2].Success) continue;

                string name = tag.Groups[2].Value.ToLowerInvariant();
                bool bClosing = tag.Groups[1].Value == "/";
                if (name == "br")
                {
                    FlushBreak();
                    AddBreak();
                }
                else if (name == "img" && !bClosing)
                {
                    AddImage(tag.Groups[3].Value);
                }
                else if (Array.IndexOf(blockTags, name) >= 0)
                {
                    // A block ends its paragraph; the break is written once more content follows.
                    if (bClosing)
                        bPendingBreak = true;
                    else if (bPendingBreak)
                        FlushBreak();
                    else if (bHasContent)
                        AddBreak();
                }
            }
            AddText(html.Substring(nLast));
        }

        private void AddText(string raw)
        {
            string text = WebUtility.HtmlDecode(Regex.Replace(raw, @"[ \t\r\n]+", " "));
            // White space between blocks is no text.
            if (text.Trim(' ').Length == 0 && (bPendingBreak || !bHasContent)) return;
            FlushBreak();
            if (!bHasContent) text = text.TrimStart(' ');
            if (text.Length == 0) return;
            document.InsertTextCore(document.Chars.Count - 1, text.Replace("\n", " "));
            bHasContent = true;
        }

        private void AddImage(string attributes)
        {
            string src = Attribute(attributes, "src");
            if (string.IsNullOrEmpty(src)) return;
            try
            {
                Image image = LoadImage(src);
                FlushBreak();
                DocumentImage docImage = document.InsertImageCore(document.Chars.Count - 1, new OfficeImage(image, src));
                float width, height;
                bool bWidth = float.TryParse(Attribute(attributes, "width"), out width) && width > 0;
                bool bHeight = float.TryParse(Attribute(attributes, "height"), out height) && height > 0;
                SizeF pixels = docImage.PixelSize;
                // A size given on one side only keeps the picture's proportions.
                float scaleX = bWidth ? width / pixels.Width : (bHeight ? height / pixels.Height : 1);
                float scaleY = bHeight ? height / pixels.Height : scaleX;
                docImage.SetScaleCore(scaleX, scaleY);
                bHasContent = true;
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }
        }

        private Image LoadImage(string src)
        {
            byte[] data;
            Uri uri;
            if (src.StartsWith("data:", StringComparison.OrdinalIgnoreCase))
            {
                data = Convert.FromBase64String(src.Substring(src.IndexOf(',') + 1));
            }
            else if (Uri.TryCreate(src, UriKind.Absolute, out uri) && !uri.IsFile)
            {
                using (WebClient client = new WebClient())
                {
                    data = client.DownloadData(uri);
                }
            }
            else
            {
                string path = uri != null ? uri.LocalPath : Path.Combine(strBaseDirectory ?? "", Uri.UnescapeDataString(src));
                data = File.ReadAllBytes(path);
            }
            // The stream stays open for the life of the picture, as System.Drawing needs.
            return Image.FromStream(new MemoryStream(data));
        }

        private void FlushBreak()
        {
            if (bPendingBreak)
            {
                bPendingBreak = false;
                AddBreak();
            }
        }

        private void AddBreak()
        {
            document.InsertTextCore(document.Chars.Count - 1, DocumentChar.ParagraphMark.ToString());
            bHasContent = false;
        }

        private static string Attribute(string attributes, string name)
        {
            Match match = Regex.Match(attributes, @"\b" + name + @"\s*=\s*(?:""([^""]*)""|'([^']*)'|([^\s>]+))", RegexOptions.IgnoreCase);
            if (!match.Success) return null;
            string value = match.Groups[1].Success ? match.Groups[1].Value : (match.Groups[2].Success ? match.Groups[2].Value : match.Groups[3].Value);
            return WebUtility.HtmlDecode(value);
        }
    }
}
