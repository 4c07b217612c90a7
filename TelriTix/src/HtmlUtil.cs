/*
 * Cleans an HTML string with plain, case-sensitive text searches, and can place HTML on the
 * Windows clipboard. HtmlConvert runs a fixed series of passes over one working string. It makes
 * cuts for pages that mention particular news hosts and removes the first head block. It also
 * removes whole script, form, iframe and style blocks, drops some anchors and images that contain
 * "javascript:", and strips span, table, row and cell tags and class attributes while keeping
 * their inner text. CopyToClipboard does not use HtmlConvert; it wraps a string in the CF_HTML
 * header before setting it.
 */
using DevExpress.Spreadsheet;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;

namespace TelriTix
{
    public class HtmlUtil
    {
        /// <summary>
        /// Returns the cleaned string. A null argument throws at Trim. Each pass works on the
        /// result of the one before, so reordering passes changes what later searches can find.
        /// </summary>
        public string HtmlConvert(string orghtml)
        {
            string html = "";

            html = orghtml.Trim();


            //다음 -> 광고만
            int pos1 = -1;
            int pos2 = -1;
            if (html.IndexOf("daum.net") > -1 || html.IndexOf("daumcdn.net") > -1)
            {
                // The search for the closing text starts 11 characters on, which is the length of
                // the opening marker. The closing text is 9 characters long, so the Remove spans
                // both markers and everything between them.
                pos1 = html.IndexOf("<!-- 기사 툴박스");
                if (pos1 > -1)
                {
                    pos2 = html.IndexOf("뉴스 본문 -->", pos1 + 11);
                    if (pos2 > -1)
                    {
                        html = html.Remove(pos1, pos2 + 9 - pos1);
                    }
                }
            }

            // Only the first head block is removed. For "<head><title>x</title></head><body>",
            // pos1 is 0 and "/head>" is at 23, so Remove(0, 29) leaves "<body>". The host check
            // below runs after this step, so it only sees text outside the head.
            pos1 = html.IndexOf("<head");
            pos2 = 0;
            if (pos1 > -1)
            {
                pos2 = html.IndexOf("/head>", pos1 + 5);
                if (pos2 > -1)
                {
                    html = html.Remove(pos1, pos2 + 6 - pos1);
                }
            }

            //조선 ->기사인쇄, 100자평
            if (html.IndexOf("news.chosun.com") > -1)
            {
                pos1 = html.IndexOf("\"기사 인쇄\"");
                if (pos1 > -1)
                {
                    // Walks back from the quoted label to the nearest "<ul" before it, then
                    // removes through the first "/ul>" after that point.
                    pos1 = html.LastIndexOf("<ul", pos1);
                    pos2 = 0;
                    if (pos1 > -1)
                    {
                        pos2 = html.IndexOf("/ul>", pos1 + 3);
                        if (pos2 > -1)
                        {
                            html = html.Remove(pos1, pos2 + 4 - pos1);
                        }
                    }

                }

                // Makes the same cut for the list holding the second label; if the label or either
                // list bound is missing, the text stays as it is.
                pos1 = html.IndexOf("\"100자평");
                if (pos1 > -1)
                {
                    pos1 = html.LastIndexOf("<ul", pos1);
                    pos2 = 0;
                    if (pos1 > -1)
                    {
                        pos2 = html.IndexOf("/ul>", pos1 + 3);
                        if (pos2 > -1)
                        {
                            html = html.Remove(pos1, pos2 + 4 - pos1);
                        }
                    }

                }
            }

            // Each block loop searches from one past the last match, so a match at index 0 is not
            // found. A block with no closing tag is left in place while the search moves on, which
            // keeps the loop finite.
            pos1 = 0;
            while (true)
            {
                pos1 = html.IndexOf("<script", pos1 + 1);
                pos2 = 0;
                if (pos1 > -1)
                {
                    pos2 = html.IndexOf("/script>", pos1 + 7);
                    if (pos2 > -1)
                    {
                        html = html.Remove(pos1, pos2 + 8 - pos1);
                    }
                }
                else
                {
                    break;
                }
            }


            pos1 = 0;
            while (true)
            {
                // Matching is case-sensitive, so upper-case blocks need their own pass; other
                // mixed spellings are not matched.
                pos1 = html.IndexOf("<SCRIPT", pos1 + 1);
                pos2 = 0;
                if (pos1 > -1)
                {
                    pos2 = html.IndexOf("/SCRIPT>", pos1 + 7);
                    if (pos2 > -1)
                    {
                        html = html.Remove(pos1, pos2 + 8 - pos1);
                    }
                }
                else
                {
                    break;
                }
            }

            pos1 = 0;
            while (true)
            {
                pos1 = html.IndexOf("<form", pos1 + 1);
                pos2 = 0;
                if (pos1 > -1)
                {
                    pos2 = html.IndexOf("/form>", pos1 + 5);
                    if (pos2 > -1)
                    {
                        html = html.Remove(pos1, pos2 + 6 - pos1);
                    }
                }
                else
                {
                    break;
                }
            }

            pos1 = 0;
            while (true)
            {
                pos1 = html.IndexOf("<iframe", pos1 + 1);
                pos2 = 0;
                if (pos1 > -1)
                {
                    pos2 = html.IndexOf("/iframe>", pos1 + 7);
                    if (pos2 > -1)
                    {
                        html = html.Remove(pos1, pos2 + 8 - pos1);
                    }
                }
                else
                {
                    break;
                }
            }

            pos1 = 0;
            while (true)
            {
                // Only an opening anchor tag whose text contains "javascript:" is removed; its
                // link text and closing "</a>" remain, and other anchors are kept.
                pos1 = html.IndexOf("<a ", pos1 + 2);
                pos2 = 0;
                if (pos1 > -1)
                {
                    pos2 = html.IndexOf(">", pos1 + 3);
                    if (pos2 > -1)
                    {
                        if (html.Substring(pos1, pos2 + 1 - pos1).IndexOf("javascript:") > -1)
                        {
                            html = html.Remove(pos1, pos2 + 1 - pos1);
                        }
                    }
                }
                else
                {
                    break;
                }
            }

            pos1 = 0;
            while (true)
            {
                // This loop and the style loop search from the match itself, not one past it, so
                // they must break when no closing text exists, or they would find the same match
                // forever. Each named anchor is removed together with everything up to the next
                // "/a>".
                pos1 = html.IndexOf("<a name=", pos1);
                pos2 = 0;
                if (pos1 > -1)
                {
                    pos2 = html.IndexOf("/a>", pos1 +8);
                    if (pos2 > -1)
                    {
                        html = html.Remove(pos1, pos2 + 3 - pos1);
                    }
                    else
                    {
                        break;
                    }
                }
                else
                {
                    break;
                }
            }

            pos1 = 0;
            while (true)
            {
                // An inline-data image is removed only when a "/>" follows it and its tag text
                // contains "javascript:"; 15 is the length of the search text.
                pos1 = html.IndexOf("<img src=\"data:", pos1 + 1);
                pos2 = 0;
                if (pos1 > -1)
                {
                    pos2 = html.IndexOf("/>", pos1 + 15);
                    if (pos2 > -1)
                    {
                        if (html.Substring(pos1, pos2 + 2 - pos1).IndexOf("javascript:") > -1)
                        {
                            html = html.Remove(pos1, pos2 + 2 - pos1);
                        }
                    }
                }
                else
                {
                    break;
                }
            }

            pos1 = 0;
            while (true)
            {
                // Drops each span opening tag up to its first ">" and keeps the inner text;
                // closing tags are removed by the Replace below.
                pos1 = html.IndexOf("<span", pos1+1);
                pos2 = 0;
                if (pos1 > -1)
                {
                    pos2 = html.IndexOf(">", pos1 + 5);
                    if (pos2 > -1)
                    {
                        html = html.Remove(pos1, pos2 + 1 - pos1);
                    }
                }
                else
                {
                    break;
                }
            }

            html = html.Replace("</span>", "");


            pos1 = 0;
            while (true)
            {
                // Table, row and cell tags are flattened the same way, which leaves the cell text
                // in sequence. The "<tr" search also matches any other tag name that begins with
                // those letters.
                pos1 = html.IndexOf("<table", pos1+1);
                pos2 = 0;
                if (pos1 > -1)
                {
                    pos2 = html.IndexOf(">", pos1 + 6);
                    if (pos2 > -1)
                    {
                        html = html.Remove(pos1, pos2 + 1 - pos1);
                    }
                }
                else
                {
                    break;
                }
            }

            html = html.Replace("</table>", "");

            pos1 = 0;
            while (true)
            {
                pos1 = html.IndexOf("<tr", pos1 + 1);
                pos2 = 0;
                if (pos1 > -1)
                {
                    pos2 = html.IndexOf(">", pos1 + 3);
                    if (pos2 > -1)
                    {
                        html = html.Remove(pos1, pos2 + 1 - pos1);
                    }
                }
                else
                {
                    break;
                }
            }

            html = html.Replace("</tr>", "");

            pos1 = 0;
            while (true)
            {
                pos1 = html.IndexOf("<td", pos1 + 1);
                pos2 = 0;
                if (pos1 > -1)
                {
                    pos2 = html.IndexOf(">", pos1 + 3);
                    if (pos2 > -1)
                    {
                        html = html.Remove(pos1, pos2 + 1 - pos1);
                    }
                }
                else
                {
                    break;
                }
            }

            html = html.Replace("</td>", "");


            pos1 = 0;
            while (true)
            {
                // Removes each class attribute together with its leading space. For <p class="a">,
                // pos1 is 2, the closing quote is found from index 10 at 11, and Remove(2, 10)
                // leaves <p>.
                pos1 = html.IndexOf(" class=\"", pos1 + 1);
                pos2 = 0;
                if (pos1 > -1)
                {
                    pos2 = html.IndexOf("\"", pos1 + 8);
                    if (pos2 > -1)
                    {
                        html = html.Remove(pos1, pos2 + 1 - pos1);
                    }
                }
                else
                {
                    break;
                }
            }




            pos1 = 0;
            while (true)
            {
                pos1 = html.IndexOf("<style", pos1);
                pos2 = 0;
                if (pos1 > -1)
                {
                    pos2 = html.IndexOf("/style>", pos1 + 6);
                    if (pos2 > -1)
                    {
                        html = html.Remove(pos1, pos2 + 7 - pos1);
                    }
                    else
                    {
                        break;
                    }
                }
                else
                {
                    break;
                }
            }

            // Drops the fragment marker comments that CF_HTML clipboard data places around its
            // fragment.
            html = html.Replace("<!--StartFragment-->", "");
            html = html.Replace("<!--EndFragment-->", "");
            return html;
        }

        /// <summary>
        /// Builds the Windows CF_HTML clipboard format: a text header with UTF-8 byte offsets,
        /// followed by the HTML. The fragment spans the whole content.
        /// </summary>
        public void CopyToClipboard(string fullHtmlContent)
        {
            StringBuilder completeHtmlContent = new StringBuilder();
            // Each placeholder is eight characters, and each formatted offset is eight digits. The
            // replacements therefore keep the header length, and start stays valid after them, as
            // long as offsets stay below 100,000,000.
            string fullHtmlTag =
            "Version:1.0\r\n                    StartHTML:<<<<<<<1\r\n                    EndHTML:<<<<<<<2\r\n                    StartFragment:<<<<<<<3\r\n                    EndFragment:<<<<<<<4";

            completeHtmlContent.Append(fullHtmlTag);

            // The offsets count UTF-8 bytes, and the HTML begins right after the ASCII
            // header.
            int start = completeHtmlContent.Length;

            // Append your data in between the tags
            completeHtmlContent.Append(fullHtmlContent);

            // end adds the HTML's UTF-8 byte count, not its character count: "<b>가</b>" has 8
            // characters but 10 bytes.
            int end = start + Encoding.UTF8.GetByteCount(completeHtmlContent.ToString(start, completeHtmlContent.Length - start));

            // Back-fill the offset values for the particular tags
            completeHtmlContent.Replace("<<<<<<<1", start.ToString("0#######"));
            completeHtmlContent.Replace("<<<<<<<2", end.ToString("0#######"));
            completeHtmlContent.Replace("<<<<<<<3", start.ToString("0#######"));
            completeHtmlContent.Replace("<<<<<<<4", end.ToString("0#######"));

            // Copy to clipboard
            Clipboard.Clear();
            // Like other WPF Clipboard calls, Clear and SetText must run on an STA thread, such as
            // the UI thread.
            Clipboard.SetText(completeHtmlContent.ToString(), TextDataFormat.Html);
        }
    }
}
