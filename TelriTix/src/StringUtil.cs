using System.Text;
using System.Text.RegularExpressions;

namespace TelriTix
{
    /// <summary>
    /// Clean-up of the article texts that come from the search and article servers.
    /// </summary>
    public static class StringUtil
    {
        /// <summary>
        /// Longest text the article view shows; LongArticleShorten cuts longer ones.
        /// </summary>
        public const int MAX_ARTICLE_LENGTH = 10000;

        // Characters after which a line break ends a sentence and is kept by LineArrange.
        const string SENTENCE_END = ".?!\"'”’)]>:…";

        /// <summary>
        /// Trims spaces, tabs, no-break and full-width spaces from the text and from the ends of
        /// each of its lines; the line breaks stay. A null text gives "".
        /// </summary>
        public static string StringTrimEx(string str)
        {
            if (str == null)
                return "";
            str = Regex.Replace(str, @"[ \t\u00A0\u3000]+(?=\r?\n)|(?<=\n)[ \t\u00A0\u3000]+", "");
            return str.Trim();
        }

        /// <summary>
        /// Removes every &lt;img ...&gt; tag, whatever its case.
        /// </summary>
        public static string RemoveHtmlImgTag(string str)
        {
            if (str == null)
                return "";
            return Regex.Replace(str, @"<img\b[^>]*>", "", RegexOptions.IgnoreCase);
        }

        /// <summary>
        /// Removes the smile marks of the search texts: a caret, two or more underscores and a
        /// caret, as in "^__^" or "^__________^".
        /// </summary>
        public static string RemoveSmileMark(string str)
        {
            if (str == null)
                return "";
            return Regex.Replace(str, @"\^_{2,}\^", "");
        }

        /// <summary>
        /// Returns the text unchanged when it has at most MAX_ARTICLE_LENGTH characters, else its
        /// first MAX_ARTICLE_LENGTH characters; a tag cut in two is left out whole. Callers see
        /// the cut by the shorter length.
        /// </summary>
        public static string LongArticleShorten(string str)
        {
            if (str == null)
                return "";
            if (str.Length <= MAX_ARTICLE_LENGTH)
                return str;

            string strShort = str.Substring(0, MAX_ARTICLE_LENGTH);
            int nTagStart = strShort.LastIndexOf('<');
            if (nTagStart > strShort.LastIndexOf('>'))
                strShort = strShort.Substring(0, nTagStart);
            return strShort;
        }

        /// <summary>
        /// Removes the line breaks inside sentences: a line that does not end a sentence (see
        /// SENTENCE_END) is joined to the next one with a space. Blank lines stay as one blank
        /// line between paragraphs; "\r\n" becomes "\n".
        /// </summary>
        public static string LineArrange(string str)
        {
            if (str == null)
                return "";

            StringBuilder sb = new StringBuilder();
            bool bOpenSentence = false;
            bool bBlankLine = false;
            foreach (string strLine in str.Replace("\r\n", "\n").Split('\n'))
            {
                string line = strLine.Trim();
                if (line == "")
                {
                    bBlankLine = sb.Length > 0;
                    bOpenSentence = false;
                    continue;
                }

                if (bBlankLine)
                    sb.Append("\n\n");
                else if (bOpenSentence)
                    sb.Append(' ');
                else if (sb.Length > 0)
                    sb.Append('\n');

                sb.Append(line);
                bOpenSentence = SENTENCE_END.IndexOf(line[line.Length - 1]) == -1;
                bBlankLine = false;
            }
            return sb.ToString();
        }
    }
}
