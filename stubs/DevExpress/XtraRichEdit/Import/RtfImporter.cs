// Stand-in for DevExpress (rich-text engine RTF import): reads the text of an RTF file into a document;
// \par and \line start paragraphs, \'hh and \u characters are decoded with the file's code page, and
// font tables, styles, pictures and other destinations are skipped, as is all formatting. Part of a
// plain stand-in for the engine.
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using DevExpress.XtraRichEdit.API.Native;

namespace DevExpress.XtraRichEdit.Import
{
    internal static class RtfImporter
    {
        private static readonly Regex controlRegex = new Regex(@"\\([a-zA-Z]+)(-?\d+)? ?|\\(.)", RegexOptions.Singleline);
        /// <summary>
        /// Groups that open with one of these words, or with \*, are dropped along with everything
        /// inside them, so pictures, headers, footers and field codes are lost; DevExpress's own
        /// RTF import keeps all of these in the document, along with fonts, colors and styles.
        /// </summary>
        private static readonly string[] skippedDestinations =
        {
            "fonttbl", "colortbl", "stylesheet", "info", "pict", "object", "header", "headerl", "headerr", "headerf",
            "footer", "footerl", "footerr", "footerf", "listtable", "listoverridetable", "rsidtbl", "generator",
            "themedata", "colorschememapping", "latentstyles", "datastore", "xmlnstbl", "fldinst", "pntext"
        };

        /// <summary>
        /// Adds the RTF's text to the end of the document.
        /// </summary>
        internal static void Load(SubDocument document, string rtf)
        {
            document.InsertTextCore(document.Chars.Count - 1, ToText(rtf));
        }

        private static string ToText(string rtf)
        {
            StringBuilder text = new StringBuilder();
            List<byte> bytes = new List<byte>();
            Stack<bool> skipStack = new Stack<bool>();
            Stack<int> ucStack = new Stack<int>();
            Encoding encoding = Encoding.GetEncoding(1252);
            bool bSkip = false;
            int nUnicodeSkip = 1;
            int nToSkip = 0;
            int i = 0;
            while (i < rtf.Length)
            {
                char ch = rtf[i];
                if (ch == '\\' && i + 3 < rtf.Length && rtf[i + 1] == '\'')
                {
                    // \'hh is one byte of the code page; bytes are decoded together so that double-byte
                    // characters come out whole.
                    string hex = rtf.Substring(i + 2, 2);
                    i += 4;
                    if (nToSkip > 0)
                        nToSkip--;
                    else if (!bSkip)
                        bytes.Add(Convert.ToByte(hex, 16));
                    continue;
                }
                if (bytes.Count > 0)
                {
                    text.Append(encoding.GetString(bytes.ToArray()));
                    bytes.Clear();
                }
                if (ch == '{')
                {
                    skipStack.Push(bSkip);
                    ucStack.Push(nUnicodeSkip);
                    i++;
                }
                else if (ch == '}')
                {
                    if (skipStack.Count > 0)
                    {
                        bSkip = skipStack.Pop();
                        nUnicodeSkip = ucStack.Pop();
                    }
                    i++;
                }
                else if (ch == '\\')
                {
                    Match control = controlRegex.Match(rtf, i);
                    i += Math.Max(control.Length, 1);
                    string word = control.Groups[1].Value;
                    int nParam;
                    int.TryParse(control.Groups[2].Value, out nParam);
                    if (word.Length == 0)
                    {
                        char symbol = control.Groups[3].Success ? control.Groups[3].Value[0] : ' ';
                        if (symbol == '*')
                            bSkip = true;
                        else if (!bSkip && (symbol == '\\' || symbol == '{' || symbol == '}'))
                            text.Append(symbol);
                        else if (!bSkip && symbol == '~')
                            text.Append('\u00A0');
                    }
                    else if (Array.IndexOf(skippedDestinations, word) >= 0)
                        bSkip = true;
                    else if (word == "ansicpg")
                        encoding = Encoding.GetEncoding(nParam);
                    else if (word == "uc")
                        nUnicodeSkip = nParam;
                    else if (bSkip)
                        continue;
                    else if (word == "par" || word == "line")
                        text.Append('\n');
                    else if (word == "tab")
                        text.Append('\t');
                    else if (word == "u")
                    {
                        text.Append((char)(nParam < 0 ? nParam + 65536 : nParam));
                        nToSkip = nUnicodeSkip;
                    }
                }
                else
                {
                    i++;
                    if (ch == '\r' || ch == '\n') continue;
                    if (nToSkip > 0)
                        nToSkip--;
                    else if (!bSkip)
                        text.Append(ch);
                }
            }
            if (bytes.Count > 0)
            {
                text.Append(encoding.GetString(bytes.ToArray()));
            }
            return text.ToString();
        }
    }
}
