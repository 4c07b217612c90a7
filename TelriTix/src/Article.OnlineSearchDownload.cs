/*
 * Fetches one article's online view as XML from a search API server and turns it into two HTML
 * pages and a tag-free text copy stored on the Article. Both download methods follow the same
 * path: a busy-flag and cached-page check, a request built from window settings and Server.ini, up
 * to three fetch attempts, and XML parsing into title, body, media and date fields. HTML is then
 * assembled from font, color and spacing settings: strOnlineArticleHTML is the fixed-width page,
 * strOnlineArticleViewHTML the resizable view page, and strOnlineArticleContents the plain text.
 * The full variant also applies line arrangement, subtitle and reporter headers, length shortening
 * and keyword highlighting, and flips IsLineArranged. The NoText variant skips those steps and
 * resets IsLineArranged to false. bWorkingDownloadOnlineArticleData is set on entry and cleared
 * before each later return, so an overlapping call returns false.
 */
#region

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Net;
using System.Text;
using System.Threading;
using System.Web;
using System.Xml;
using System.Drawing;
using Path = System.IO.Path;

#endregion

// 검색 어설 코드 (웹 출력 포함)

namespace TelriTix
{
    public partial class Article : INotifyPropertyChanged
    {
        /// <summary>
        /// DownloadOnlineSearchArticleDataNoThread on a worker thread.
        /// </summary>
        public System.Threading.Tasks.Task<bool> DownloadOnlineSearchArticleData(bool refresh = false, bool linearrange = false)
        {
            // Runs the synchronous download on the thread pool so the caller can await it. The
            // task's result is the same bool the NoThread method returns, where true means the
            // HTML fields were filled or were already cached.
            return System.Threading.Tasks.Task.Run(() => DownloadOnlineSearchArticleDataNoThread(refresh, linearrange));
        }

        /// <summary>
        /// 온라인 데이터 다운로드 함수
        /// 2020-07-13 수정
        /// 저장 데이터를 이용한 출력
        /// </summary>
        public bool DownloadOnlineSearchArticleDataNoThread(bool refresh = false, bool linearrange = false)
        {
            // Re-entry guard: while a download is in progress, any further call returns false at
            // once without touching other state.
            if (bWorkingDownloadOnlineArticleData) return false;
            bWorkingDownloadOnlineArticleData = true;
            // Without refresh or linearrange, the method serves from cache. If bDownSate is set it
            // refuses with false, and if strOnlineArticleHTML already holds a page it returns true
            // without a request. Only an empty cached page falls through to the network fetch.
            if (!refresh && !linearrange)
            {
                if (bDownSate)
                {
                    bWorkingDownloadOnlineArticleData = false;
                    return false;
                }
                if (strOnlineArticleHTML == "")
                    bDownloadSearchArticleEnd = false;
                else
                {
                    bDownloadSearchArticleEnd = true;
                    bWorkingDownloadOnlineArticleData = false;
                    return true;
                }
            }
            
            // The host comes from the SEARCH_API_SERVER entry. The path stays fixed unless
            // Server.ini overrides it below.
            string strURL = "http://" + window.si.GetServerAddress("SEARCH_API_SERVER") + "/nsearch/onlineView";
            string apiPath = window.li.strApplicationDataPath;
            apiPath = apiPath + Path.DirectorySeparatorChar + "Server.ini";
            string aPath, aURL, param, strGetData;
            // Server.ini is read from the application data path on every call.
            INI ini = new INI(apiPath, true);
            // SEARCH_API_PATH replaces the whole "/nsearch/" segment, both slashes included, so a
            // value such as "/other/" yields .../other/onlineView. A missing or empty value keeps
            // the default path.
            aPath = ini.GetString("UserServer", "SEARCH_API_PATH");
            if (aPath != null && aPath != "")
            {
                strURL = strURL.Replace("/nsearch/", aPath);
            }

            // The article URL is turned into bytes with the system default encoding before
            // percent-encoding, so non-ASCII characters are escaped as that encoding's byte
            // values.
            aURL = HttpUtility.UrlEncode(Encoding.Default.GetBytes(strOnlineArticleURL));
            // The dummy parameter carries a fresh MakeGUID value on each call, which makes every
            // request string distinct. showF=true is sent only by this full variant.
            param = "smId=" + window.ui.strID + "&url=" + aURL + "&code=" + strOnlineArticleMediaCode + "&article_serial_id=" + strSerial + "&ver=" + window.ApplicationVersionInfo + "&dummy=" + new Util().MakeGUID() + "&showF=true";
            // Image proxying is requested when the setting is on, or for the one media code tested
            // here whatever the setting says.
            if (window.setting.UseOnlineArticleImageProxy || strOnlineArticleMediaCode == "1880")
            {
                param += "&imgProxy=true";
            }

            // A refresh adds source=db to the request and, after parsing, also reads crawlTime.
            if (refresh)
            {
                param += "&source=db";
            }
            param += "&ltgtEscape=true";
            strGetData = null;

            // Up to three attempts, with a 100 ms pause after each miss. An attempt counts once
            // the trimmed reply contains an XML declaration; any text before it is cut off. For
            // example, "abc<?xml ..." has IndexOf 3, so three characters are removed, and the loop
            // stops. An empty or declaration-less reply is retried, and after the third miss
            // strGetData keeps the last reply as it is.
            for (int i = 0; i < 3; i++)
            {
                // Each attempt sends the request through a fresh clone of window.si.
                strGetData = window.si.Clone().GetHttpData(strURL, param, 1);
                strGetData = strGetData.TrimStart();
                if (strGetData != "")
                {
                    if (strGetData.TrimStart().IndexOf("<?xml") > 0)
                    {
                        strGetData = strGetData.Remove(0, strGetData.TrimStart().IndexOf("<?xml"));
                        strGetData = strGetData.TrimStart();
                        break;
                    }
                    else if (strGetData.TrimStart().IndexOf("<?xml") == 0)
                    {
                        strGetData = strGetData.TrimStart();
                        break;
                    }

                }
                Thread.Sleep(100);
            }

            // Only an empty final reply is rejected here. A non-empty reply without a declaration
            // still goes on to the parser.
            if (strGetData == "")
            {
                bWorkingDownloadOnlineArticleData = false;
                return false;
            }
            string status_code = "";
            string status_text = "";
            string title_data = "";
            string media_date = "";
            string media_update = "";
            string contents_data = "";
            XmlDocument xmlDoc = new XmlDocument();
            // With XmlResolver set to null, LoadXml does not resolve external DTDs or entities
            // named in the reply.
            xmlDoc.XmlResolver = null;
            // A parse error, or a missing status_code, status_text, title, text, date or update
            // node, throws into the catch below, which only traces the message. Fields assigned
            // before the throw keep their values and the method goes on to the status check. The
            // // paths search the whole document, not only below <response>.
            try
            {
                xmlDoc.LoadXml(strGetData);
                XmlNode rootNode = xmlDoc.SelectSingleNode("//response");
                status_code = rootNode.SelectSingleNode("//status_code").InnerText;
                status_text = rootNode.SelectSingleNode("//status_text").InnerText;
                // The title is HTML-decoded twice, so doubly escaped text such as "&amp;quot;"
                // becomes "&quot;" and then a plain quote. It is then trimmed and passed through
                // convertXmlEscapeChars.
                title_data = WebUtility.HtmlDecode(rootNode.SelectSingleNode("//title").InnerText);
                title_data = WebUtility.HtmlDecode(title_data).Trim();
                title_data = new Util().convertXmlEscapeChars(title_data);
                contents_data = rootNode.SelectSingleNode("//text").InnerText;
                // Escaped angle brackets are shielded with temporary markers so HtmlDecode
                // resolves every other entity but leaves these as entities. For example, "a
                // &lt;b&gt; &amp; c" comes out as "a &lt;b&gt; & c", and the browser shows the
                // brackets as text instead of reading a tag.
                contents_data = contents_data.Replace("&lt;", "&+lt+;");
                contents_data = contents_data.Replace("&gt;", "&+gt+;");
                contents_data = WebUtility.HtmlDecode(contents_data);
                contents_data = contents_data.Replace("&+lt+;", "&lt;");
                contents_data = contents_data.Replace("&+gt+;", "&gt;");

                // mediaName, mediaCode and url are optional. When present, they overwrite the
                // article's stored values, so the fields sent in the request can be replaced by
                // what the server reports.
                XmlNode mediaNode = rootNode.SelectSingleNode("//mediaName");
                if (mediaNode != null)
                {
                    strMediaData = mediaNode.InnerText;
                }

                XmlNode mediaCodeNode = rootNode.SelectSingleNode("//mediaCode");
                if (mediaCodeNode != null)
                {
                    strOnlineArticleMediaCode = mediaCodeNode.InnerText;
                }

                XmlNode URLNode = rootNode.SelectSingleNode("//url");
                if (URLNode != null)
                {
                    strOnlineArticleURL = URLNode.InnerText;
                }



                // The update value is expected as at least twelve digits, yyyyMMddHHmm.
                // strOnlineArticleDateTime keeps it raw and strMediaDate gets yyyy-MM-dd. The
                // displayed media_update gets yyyy-MM-dd HH:mm, or just the date when HHmm is
                // 0000. A shorter value makes Substring throw into the catch. The date node must
                // exist, but its text is replaced by the value derived from update.
                media_date = rootNode.SelectSingleNode("//date").InnerText;
                media_update = rootNode.SelectSingleNode("//update").InnerText.Trim();

                strOnlineArticleDateTime = media_update;
                media_date = media_update.Substring(0, 4) + "-" + media_update.Substring(4, 2) + "-" + media_update.Substring(6, 2);
                strMediaDate = media_date;
                if (media_update.Substring(8, 4) == "0000")
                {
                    media_update = media_update.Substring(0, 4) + "-" + media_update.Substring(4, 2) + "-" + media_update.Substring(6, 2);
                }
                else
                {
                    media_update = media_update.Substring(0, 4) + "-" + media_update.Substring(4, 2) + "-" + media_update.Substring(6, 2) + " " + media_update.Substring(8, 2) + ":" + media_update.Substring(10, 2);
                }

                //naverapi용 추가
                var commentCountNode = rootNode.SelectSingleNode("//commentCount");
                // The comment count is wrapped in parentheses, so 12 becomes "(12)", and the
                // change is announced for binding.
                if (commentCountNode != null)
                {
                    strNaverCommentCount = "(" + commentCountNode.InnerText + ")";
                    OnPropertyChanged("strNaverCommentCount");
                }

                // crawlTime is read only on refresh. The notification raised names
                // strCrawlTimeInfo, not the field that is set.
                if (refresh)
                {
                    XmlNode crawlTimeNode = rootNode.SelectSingleNode("//crawlTime");
                    if (crawlTimeNode != null)
                    {
                        strOnlineArticleCrawlTime = crawlTimeNode.InnerText;
                        OnPropertyChanged("strCrawlTimeInfo");
                    }
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }

            // If parsing failed before the status nodes were read, both strings are still empty
            // and the method returns false here.
            if (status_code != "200" && status_text != "OK")
            {
                bWorkingDownloadOnlineArticleData = false;
                return false;
            }

            try
            {
                string content1_text = "";

                // The body is trimmed, optionally collapsed, line-arranged and image-resized
                // before the subtitle, reporter and shortening steps add their own text, so that
                // added text is not reprocessed.
                contents_data = StringUtil.StringTrimEx(contents_data);

                // Blank lines are collapsed when the global setting asks for it, or when a
                // linearrange call finds the text not yet arranged. Replace works left to right
                // without overlap, so "\n\n\n" becomes "\n\n", not "\n".
                if (window.setting.bOnlineArticle2LineTo1Line || (linearrange && !IsLineArranged))
                    contents_data = contents_data.Replace("\n\n", "\n");

                // LineArrange runs only while IsLineArranged is false. Because a successful run
                // flips that flag at the end, consecutive successful downloads alternate between
                // arranged and unarranged text.
                if (!IsLineArranged)
                    contents_data = StringUtil.LineArrange(contents_data);
                contents_data = new Util().HtmlImgTagMaxWidthSet(contents_data, 300, 600);

                // The subtitle is prefixed on its own line only when it is non-empty and not
                // already contained in the body, so it does not appear twice.
                if (strSubTitle != "" && contents_data.IndexOf(strSubTitle) == -1)
                {
                    contents_data = strSubTitle + "<BR>" + contents_data;
                }

                // The reporter line gains the " 기자" suffix only when the name is longer than three
                // characters and does not already end with it. So "ABCD" becomes "[ABCD 기자]",
                // while "ABCD 기자", and any name of three or fewer characters such as "AB", are
                // bracketed as they are.
                if (strReporter != "")
                {
                    if (strReporter.Length > 3)
                    {
                        if (strReporter.Substring(strReporter.Length - 3, 3) != " 기자")
                        {
                            contents_data = "[" + strReporter + " 기자]<BR>" + contents_data;
                        }
                        else
                        {
                            contents_data = "[" + strReporter + "]<BR>" + contents_data;
                        }
                    }
                    else
                    {
                        contents_data = "[" + strReporter + "]<BR>" + contents_data;
                    }
                }

                // When the shortened text is shorter than the original, it replaces the body and a
                // notice span is appended; an unchanged length keeps the full body. This runs
                // before highlighting, so both copies below carry the same cut.
                string abbreviation = StringUtil.LongArticleShorten(contents_data);
                if (abbreviation.Length < contents_data.Length)
                {
                    abbreviation = abbreviation + "\n\n<span id=\"comment\" font-weight:bold;'>[기사 내용이 너무 길어서 모두 표시할 수 없습니다]</span>";
                    contents_data = abbreviation;
                }

                // From here on, contents_data stays unhighlighted and content1_text receives the
                // highlight spans. The two copies differ only in this way.
                content1_text = contents_data;

                if (strKeyword != "")
                {
                    Color col = window.setting.HighlightOnlineTextColor;
                    // The color components become a six-digit hex code; for example, R=255, G=128,
                    // B=0 gives "FF8000".
                    string strHighlight = String.Format("{0:X2}{1:X2}{2:X2}", col.R, col.G, col.B);
                    string highlightText = "<span id=\"highlight\" style='color:#" + strHighlight + "; font-weight:bold;";

                    if (window.setting.bOnlineHighlightUnderlineEnable)
                    {
                        highlightText += " text-decoration:underline;'>";
                    }
                    else
                    {
                        highlightText += "'>";
                    }

                    // Keywords are separated by spaces, and underscores stand for spaces inside a
                    // phrase. Every match is first swapped for a numbered placeholder, and the
                    // placeholders are expanded to spans only after all keywords are done. This
                    // way a later keyword cannot match text inside an earlier span's markup, such
                    // as "color" or "span".
                    string[] strList = strKeyword.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);

                    List<String> replacements = new List<string>();

                    int keyIndex = 0;

                    foreach (var key in strList)
                    {
                        string keyText = key.Replace("_", " ");
                        // Placeholders carry three-digit numbers. Keywords "abc def_g" give
                        // [KEY000] for abc, [KEY001] for ABC, [KEY002] for def g and [KEY003] for
                        // DEF G. Matching is case-sensitive, so only the exact and the
                        // all-uppercase spellings get highlighted.
                        string search = "[KEY" + keyIndex.ToString("D3") + "]";
                        string change = highlightText + keyText + "</span>";

                        content1_text = content1_text.Replace(keyText, search);

                        // Each placeholder and its span are stored as one string joined by ◈ and
                        // split again below. A pair that does not split into exactly two parts is
                        // skipped.
                        string concat = search + "◈" + change;
                        replacements.Add(concat);

                        // The uppercase variant gets its own index only when it differs from the
                        // keyword, so all-caps and caseless keywords such as Hangul use a single
                        // index.
                        if (!keyText.Equals(keyText.ToUpper()))
                        {
                            keyIndex++;
                            search = "[KEY" + keyIndex.ToString("D3") + "]";
                            change = highlightText + keyText.ToUpper() + "</span>";

                            content1_text = content1_text.Replace(keyText.ToUpper(), search);
                            concat = search + "◈" + change;
                            replacements.Add(concat);
                        }

                        keyIndex++;

                    }

                    foreach (string change in replacements)
                    {
                        string[] placeholderAndSpan = change.Split(new char[] { '◈' }, StringSplitOptions.RemoveEmptyEntries);
                        if (placeholderAndSpan.Length == 2)
                        {
                            content1_text = content1_text.Replace(placeholderAndSpan[0], placeholderAndSpan[1]);
                        }
                    }
                }

                // Newlines become <BR> in both copies, and the paragraph split below relies on
                // this.
                contents_data = contents_data.Replace("\n", "<BR>");
                content1_text = content1_text.Replace("\n", "<BR>");

                #region 2012-12-06 고정수정(소스 정리)

                bool bLogoImage = false;
                string strLogoImg = "";
                // When a logo file path is found for the article mode and media name, the header
                // shows that image; otherwise it shows the HTML-encoded media name as text.
                strLogoImg = window.exlogoinfo.GetMediaLogoFilePath(nArticleMode, strMediaData);
                if (strLogoImg != "")
                {
                    bLogoImage = true;
                }

                // No compatibility meta tag is written when bCompatibleUse is off. When it is on,
                // the tag is IE=edge unless the detected IE major version is below 11, in which
                // case it pins that version; for example, 9 gives IE=IE9.
                string strCompatible = "<meta http-equiv=\"X-UA-Compatible\" content=\"IE=edge\"/>";    //IE7(IE5,IE6) 문제해결용
                if (!window.setting.bCompatibleUse)
                {
                    strCompatible = "";    //IE7(IE5,IE6) 문제해결용 사용
                }
                else
                {
                    if (window.li.IEMajorVersion < 11)
                    {
                        strCompatible = "<meta http-equiv=\"X-UA-Compatible\" content=\"IE=IE" + window.li.IEMajorVersion.ToString() + "\"/>";    //IE10 문제해결용 사용
                    }
                }

                // Each default assigned before a setting read is overwritten at once, so the
                // settings alone decide the date, title and body fonts, colors and spacing of the
                // fixed-width page.
                string colorcode = "000000";
                Color col2 = window.setting.colExtentedArticleDateDefaultFontColor;
                colorcode = String.Format("{0:X2}{1:X2}{2:X2}", col2.R, col2.G, col2.B);
                string fontcode = "맑은 고딕";
                fontcode = window.setting.strExtentedArticleDateDefaultFontName;
                string fontsize = "10";
                fontsize = window.setting.nExtentedArticleDateDefaultFontSize.ToString();

                string colorcode_1 = "000000";
                Color col2_1 = window.setting.colExtentedArticleTitleDefaultFontColor;
                colorcode_1 = String.Format("{0:X2}{1:X2}{2:X2}", col2_1.R, col2_1.G, col2_1.B);
                string fontcode_1 = "맑은 고딕";
                fontcode_1 = window.setting.strExtentedArticleTitleDefaultFontName;
                string fontsize_1 = "10";
                fontsize_1 = window.setting.nExtentedArticleTitleDefaultFontSize.ToString();

                string colorcode_2 = "000000";
                Color col2_2 = window.setting.colExtentedArticleContentsDefaultFontColor;
                colorcode_2 = String.Format("{0:X2}{1:X2}{2:X2}", col2_2.R, col2_2.G, col2_2.B);
                string fontcode_2 = "맑은 고딕";
                fontcode_2 = window.setting.strExtentedArticleContentsDefaultFontName;
                string fontsize_2 = "10";
                fontsize_2 = window.setting.nExtentedArticleContentsDefaultFontSize.ToString();


                string linesize_2 = "18";
                linesize_2 = window.setting.nExtentedArticleContentsDefaultLineSpace.ToString();

                string paragraphsize_2 = "8";
                paragraphsize_2 = window.setting.nExtentedArticleContentsDefaultParagraphSpace.ToString();

                // The view-page values go into class fields rather than locals, so they outlive
                // this call.
                Color col3 = window.setting.colOnlineArticleViewContentsDefaultFontColor;
                contentviewcolorstring = String.Format("{0:X2}{1:X2}{2:X2}", col2_2.R, col2_2.G, col2_2.B);
                contentviewfontname = window.setting.strOnlineArticleViewContentsDefaultFontName;
                contentviewfontsize = window.setting.nOnlineArticleViewContentsDefaultFontSize.ToString();
                contentviewlinespace = window.setting.nOnlineArticleViewContentsDefaultLineSpace.ToString();
                contentviewparagraphspace = window.setting.nOnlineArticleViewContentsDefaultParagraphLineSpace.ToString();
                contentviewmargin = window.setting.nOnlineArticleViewMargin.ToString();
                // The paragraph indent is 10px when the setting is on, otherwise 0.
                if (window.setting.bOnlineArticleViewContentsParagraphIndent) contentvieparagraphindent = "10";
                else contentvieparagraphindent = "0";

                // Head of the fixed-width page: a 590px body, point-based line height and
                // paragraph spacing from the ExtentedArticle settings, and zero wrapper padding
                // and indent.
                string defaulthtml = @"<html><head><meta http-equiv=""content-type"" content=""text/html; charset=utf-8"">
" + strCompatible + @"
<style type=""text/css"">
body{width:590px; margin:0; padding:10; }
.ft_mg{font-family:""" + fontcode_2 + @""",Dotum,""돋움"",sans-serif; letter-spacing:-1px;}
h3{font-family:""" + fontcode_1 + @""" font-weight:bold; font-size:" + fontsize_1 + @"pt; color:#" + colorcode_1 + @"; margin-bottom:10pt; }
p {float:left; width:100%; }
.cont{ font-size:" + fontsize_2 + @"pt; color:#" + colorcode_2 + @"; line-height:" + linesize_2 + @"pt;mso-line-height-rule:exactly}
.contimg {text-align:center; float:left; width:100%; }
.contimg img {float:none; }
.logo{width:100%; float:left; font-size:20pt; font-weight:bold; color:#333; }
.logo img{float:left; border:0; height:26px; width:auto;}
.date{width:100%; float:left; text-align:right; font-size:" + fontsize + "pt; color:#" + colorcode + "; letter-spacing:0; font-family:\"" + fontcode + @"""; }
.nbsp{width:100%; float:left; text-align:right; font-size:5pt; }
.writer{width:100%; float:left; margin-bottom:20px;}
.paragraph p{margin:0pt 0pt " + paragraphsize_2 + @"pt 0pt;}
.wrappd{padding:0px;}
.indent p{text-indent:0px;}
</style>
</head>
<body>
";

                // Head of the view page: a body between 590px and 800px wide, line height as a
                // percentage, and paragraph spacing, margin and indent in pixels from the
                // OnlineArticleView settings. The title and date styles match the fixed page.
                string viewdefaulthtml = @"<html><head><meta http-equiv=""content-type"" content=""text/html; charset=utf-8"">
" + strCompatible + @"
<style type=""text/css"">
body{min-width:590px; max-width:800px; margin:0; padding:0;  }
.ft_mg{font-family:""" + contentviewfontname + @""",Dotum,""돋움"",sans-serif; letter-spacing:-1px;}
h3{font-family:""" + fontcode_1 + @""" width:100%; float:left; margin:10px; font-weight: bold; font-size:" + fontsize_1 + @"pt; color:#" + colorcode_1 + @"; }
p {float:left; width:100%; }
.cont{ font-size:" + contentviewfontsize + @"pt; color:#" + contentviewcolorstring + @"; line-height:" + contentviewlinespace + @"%;}
.contimg {text-align:center; float:left; width:100%; }
.contimg img {float:none; }
.logo{width:100%; float:left; font-size:20pt; font-weight:bold; color:#333; }
.logo img{float:left; border:0; height:26px; width:auto;}
.date{width:100%; float:left; text-align:right; font-size:" + fontsize + "pt; color:#" + colorcode + "; letter-spacing:0; font-family:\"" + fontcode + @"""; }
.nbsp{width:100%; float:left; text-align:right; font-size:1pt; line-height:10% }
.writer{width:100%; float:left; margin-bottom:20px;}
.paragraph p{margin:" + contentviewparagraphspace + @"px 0;}
.wrappd{padding:" + contentviewmargin + @"px;}
.indent p{text-indent:" + contentvieparagraphindent + @"px;}
</style>
</head>
<body>
";

                string viewcontent2 = "";
                if (!bLogoImage)
                {
                    viewcontent2 = @"
<div class=""indent wrappd paragraph ft_mg"">
<div class=""logo"">" + WebUtility.HtmlEncode(strMediaData) + @"</div>
<div class=""date"">" + WebUtility.HtmlEncode(media_update) + @"</div>
<div class=""nbsp"">&nbsp;</div>
";
                }
                else
                {
                    viewcontent2 = @"
<div class=""indent wrappd paragraph ft_mg"">
<div class=""logo""><img src = """ + strLogoImg + @""" alt="""" /></div>
<div class=""date"">" + WebUtility.HtmlEncode(media_update) + @"</div>
<div class=""nbsp"">&nbsp;</div>
";
                }
                // The title is HTML-encoded for display, while the body is inserted as markup so
                // that its own tags render.
                string viewcontent3 = "<h3>" + WebUtility.HtmlEncode(title_data) + "</h3>" + "\r\n";

                //웹에 표시되는 화면요소
                string viewcontent4 = "<p class=\"cont\">" + content1_text + "</p>" + "\r\n" + "</div>" + "\r\n" + "</body>" + "\r\n" + "</html>";

                //윈도우기사모음의 내부적으로 인식되는 문자열(title은 내용보기에 의해 출력되지 않음)
                string sendwebcontent4 = "<p class=\"cont\">" + contents_data + "</p>" + "\r\n" + "</div>" + "\r\n" + "</body>" + "\r\n" + "</html>";

                // Each <img starts a centered contimg paragraph. <BR><BR> is replaced before <BR>,
                // so a blank line becomes a single paragraph break instead of an empty paragraph:
                // "a<BR><BR>b" ends paragraph a and opens one cont paragraph for b.
                viewcontent4 = viewcontent4.Replace("<img", "</p>\r\n<p class=\"contimg\"><img");
                sendwebcontent4 = sendwebcontent4.Replace("<img", "</p>\r\n<p class=\"contimg\"><img");
                viewcontent4 = viewcontent4.Replace("<BR><BR>", "</p>\r\n<p class=\"cont\">");
                sendwebcontent4 = sendwebcontent4.Replace("<BR><BR>", "</p>\r\n<p class=\"cont\">");
                viewcontent4 = viewcontent4.Replace("<BR>", "</p>\r\n<p class=\"cont\">");
                sendwebcontent4 = sendwebcontent4.Replace("<BR>", "</p>\r\n<p class=\"cont\">");

                // With highlighting disabled, the view page uses the plain copy.
                // strOnlineArticleHTML always gets the highlighted copy.
                if (window.setting.bDisableOnlineSearchArticleHighlight)
                {
                    strOnlineArticleViewHTML = viewdefaulthtml + viewcontent2 + viewcontent3 + sendwebcontent4;
                }
                else
                {
                    strOnlineArticleViewHTML = viewdefaulthtml + viewcontent2 + viewcontent3 + viewcontent4;
                }

                strOnlineArticleHTML = defaulthtml + viewcontent2 + viewcontent3 + viewcontent4;

                // Line breaks are removed from the title before it is stored in strTitle.
                title_data = title_data.Replace("\r", null);
                title_data = title_data.Replace("\n", null);

                strTitle = title_data.Trim();

                #endregion

                // The plain-text copy drops every <BR>, including those added for the subtitle and
                // reporter, so lines join with no separator. Image tags are then cut out and the
                // remaining entities decoded.
                contents_data = contents_data.Replace("<BR>", "");

                while (true)
                {
                    // Each pass removes the first "<img" tag, from its start through the next ">"
                    // after it, until none is left.
                    int start_tag_index = contents_data.IndexOf("<img");
                    if (start_tag_index < 0) break;
                    int end_tag_index = contents_data.IndexOf(">", start_tag_index + 4);
                    contents_data = contents_data.Remove(start_tag_index, (end_tag_index - start_tag_index) + 1);
                }

                // Decoding here turns the &lt; and &gt; kept earlier into literal brackets in
                // strOnlineArticleContents.
                strOnlineArticleContents = WebUtility.HtmlDecode(contents_data.Trim());
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
                bWorkingDownloadOnlineArticleData = false;
                return false;
            }

            // On success, the timestamp and the end flag are set, the busy flag is cleared and
            // IsLineArranged is flipped.
            timeImageDown = DateTime.Now;
            bDownloadSearchArticleEnd = true;
            bWorkingDownloadOnlineArticleData = false;
            IsLineArranged = !IsLineArranged;
            return true;
        }


        /// <summary>
        /// 온라인 데이터 다운로드 함수
        /// 2020-07-13 수정
        /// 저장 데이터를 이용한 출력
        /// </summary>
        public bool DownloadOnlineSearchArticleDataNoTextNoThread()
        {
            // Same guard and cache check as the full variant, but with no refresh or linearrange
            // path, so a cached page is always returned as it is.
            if (bWorkingDownloadOnlineArticleData) return false;
            bWorkingDownloadOnlineArticleData = true;
            if (bDownSate)
            {
                bWorkingDownloadOnlineArticleData = false;
                return false;
            }
            if (strOnlineArticleHTML == "")
                bDownloadSearchArticleEnd = false;
            else
            {
                bDownloadSearchArticleEnd = true;
                bWorkingDownloadOnlineArticleData = false;
                return true;
            }

            string strURL = "http://" + window.si.GetServerAddress("SEARCH_API_SERVER") + "/nsearch/onlineView";
            string apiPath = window.li.strApplicationDataPath;
            apiPath = apiPath + Path.DirectorySeparatorChar + "Server.ini";
            string aPath, aURL, param, strGetData;
            INI ini = new INI(apiPath, true);
            aPath = ini.GetString("UserServer", "SEARCH_API_PATH");
            if (aPath != null && aPath != "")
            {
                strURL = strURL.Replace("/nsearch/", aPath);
            }

            aURL = HttpUtility.UrlEncode(Encoding.Default.GetBytes(strOnlineArticleURL));
            // The request matches the full variant without showF and without source, so the server
            // gets no refresh hint.
            param = "smId=" + window.ui.strID + "&url=" + aURL + "&code=" + strOnlineArticleMediaCode + "&article_serial_id=" + strSerial + "&ver=" + window.ApplicationVersionInfo + "&dummy=" + new Util().MakeGUID();
            if (window.setting.UseOnlineArticleImageProxy || strOnlineArticleMediaCode == "1880")
            {
                param += "&imgProxy=true";
            }
            param += "&ltgtEscape=true";
            strGetData = null;

            // Same three-attempt fetch as the full variant: a reply counts once an XML declaration
            // is found, leading text is cut off, and an empty final reply returns false.
            for (int i = 0; i < 3; i++)
            {
                strGetData = window.si.Clone().GetHttpData(strURL, param, 1);
                strGetData = strGetData.TrimStart();
                if (strGetData != "")
                {
                    if (strGetData.TrimStart().IndexOf("<?xml") > 0)
                    {
                        strGetData = strGetData.Remove(0, strGetData.TrimStart().IndexOf("<?xml"));
                        strGetData = strGetData.TrimStart();
                        break;
                    }
                    else if (strGetData.TrimStart().IndexOf("<?xml") == 0)
                    {
                        strGetData = strGetData.TrimStart();
                        break;
                    }

                }
                Thread.Sleep(100);
            }

            if (strGetData == "")
            {
                bWorkingDownloadOnlineArticleData = false;
                return false;
            }
            string status_code = "";
            string status_text = "";
            string title_data = "";
            string media_date = "";
            string media_update = "";
            string contents_data = "";
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.XmlResolver = null;
            try
            {
                // Parsing matches the full variant up to the date handling. commentCount and
                // crawlTime are not read here.
                xmlDoc.LoadXml(strGetData);
                XmlNode rootNode = xmlDoc.SelectSingleNode("//response");
                status_code = rootNode.SelectSingleNode("//status_code").InnerText;
                status_text = rootNode.SelectSingleNode("//status_text").InnerText;
                title_data = WebUtility.HtmlDecode(rootNode.SelectSingleNode("//title").InnerText);
                title_data = WebUtility.HtmlDecode(title_data).Trim();
                title_data = new Util().convertXmlEscapeChars(title_data);
                contents_data = rootNode.SelectSingleNode("//text").InnerText;
                contents_data = contents_data.Replace("&lt;", "&+lt+;");
                contents_data = contents_data.Replace("&gt;", "&+gt+;");
                contents_data = WebUtility.HtmlDecode(contents_data);
                contents_data = contents_data.Replace("&+lt+;", "&lt;");
                contents_data = contents_data.Replace("&+gt+;", "&gt;");

                XmlNode mediaNode = rootNode.SelectSingleNode("//mediaName");
                if (mediaNode != null)
                {
                    strMediaData = mediaNode.InnerText;
                }

                XmlNode mediaCodeNode = rootNode.SelectSingleNode("//mediaCode");
                if (mediaCodeNode != null)
                {
                    strOnlineArticleMediaCode = mediaCodeNode.InnerText;
                }

                XmlNode URLNode = rootNode.SelectSingleNode("//url");
                if (URLNode != null)
                {
                    strOnlineArticleURL = URLNode.InnerText;
                }

                media_date = rootNode.SelectSingleNode("//date").InnerText;
                media_update = rootNode.SelectSingleNode("//update").InnerText.Trim();

                strOnlineArticleDateTime = media_update;
                media_date = media_update.Substring(0, 4) + "-" + media_update.Substring(4, 2) + "-" + media_update.Substring(6, 2);
                strMediaDate = media_date;
                if (media_update.Substring(8, 4) == "0000")
                {
                    media_update = media_update.Substring(0, 4) + "-" + media_update.Substring(4, 2) + "-" + media_update.Substring(6, 2);
                }
                else
                {
                    media_update = media_update.Substring(0, 4) + "-" + media_update.Substring(4, 2) + "-" + media_update.Substring(6, 2) + " " + media_update.Substring(8, 2) + ":" + media_update.Substring(10, 2);
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }

            // If parsing failed early, both status strings are still empty and the method returns
            // false here.
            if (status_code != "200" && status_text != "OK")
            {
                bWorkingDownloadOnlineArticleData = false;
                return false;
            }

            try
            {

                // Only trimming and image resizing are applied, with 400 instead of 300 as the
                // first size argument. There is no line arrangement, subtitle, reporter,
                // shortening or highlighting. Newlines are not turned into <BR>, so only <BR> tags
                // already in the body split paragraphs.
                contents_data = StringUtil.StringTrimEx(contents_data);
                contents_data = new Util().HtmlImgTagMaxWidthSet(contents_data, 400, 600);


                bool bLogoImage = false;
                string strLogoImg = "";
                strLogoImg = window.exlogoinfo.GetMediaLogoFilePath(nArticleMode, strMediaData);
                if (strLogoImg != "")
                {
                    bLogoImage = true;
                }

                string strCompatible = "<meta http-equiv=\"X-UA-Compatible\" content=\"IE=edge\"/>";    //IE7(IE5,IE6) 문제해결용
                if (!window.setting.bCompatibleUse)
                {
                    strCompatible = "";    //IE7(IE5,IE6) 문제해결용 사용
                }
                else
                {
                    if (window.li.IEMajorVersion < 11)
                    {
                        strCompatible = "<meta http-equiv=\"X-UA-Compatible\" content=\"IE=IE" + window.li.IEMajorVersion.ToString() + "\"/>";    //IE10 문제해결용 사용
                    }
                }

                string colorcode = "000000";
                Color col2 = window.setting.colExtentedArticleDateDefaultFontColor;
                colorcode = String.Format("{0:X2}{1:X2}{2:X2}", col2.R, col2.G, col2.B);
                string fontcode = "맑은 고딕";
                fontcode = window.setting.strExtentedArticleDateDefaultFontName;
                string fontsize = "10";
                fontsize = window.setting.nExtentedArticleDateDefaultFontSize.ToString();

                string colorcode_1 = "000000";
                Color col2_1 = window.setting.colExtentedArticleTitleDefaultFontColor;
                colorcode_1 = String.Format("{0:X2}{1:X2}{2:X2}", col2_1.R, col2_1.G, col2_1.B);
                string fontcode_1 = "맑은 고딕";
                fontcode_1 = window.setting.strExtentedArticleTitleDefaultFontName;
                string fontsize_1 = "10";
                fontsize_1 = window.setting.nExtentedArticleTitleDefaultFontSize.ToString();

                string colorcode_2 = "000000";
                Color col2_2 = window.setting.colExtentedArticleContentsDefaultFontColor;
                colorcode_2 = String.Format("{0:X2}{1:X2}{2:X2}", col2_2.R, col2_2.G, col2_2.B);
                string fontcode_2 = "맑은 고딕";
                fontcode_2 = window.setting.strExtentedArticleContentsDefaultFontName;
                string fontsize_2 = "10";
                fontsize_2 = window.setting.nExtentedArticleContentsDefaultFontSize.ToString();

                string linesize_2 = "18";
                linesize_2 = window.setting.nExtentedArticleContentsDefaultLineSpace.ToString();

                string paragraphsize_2 = "8";
                paragraphsize_2 = window.setting.nExtentedArticleContentsDefaultParagraphSpace.ToString();

                // As in the full variant, the view-page style values are stored in class fields
                // for later use.
                Color col3 = window.setting.colOnlineArticleViewContentsDefaultFontColor;
                contentviewcolorstring = String.Format("{0:X2}{1:X2}{2:X2}", col3.R, col3.G, col3.B);
                contentviewfontname = window.setting.strOnlineArticleViewContentsDefaultFontName;
                contentviewfontsize = window.setting.nOnlineArticleViewContentsDefaultFontSize.ToString();
                contentviewlinespace = window.setting.nOnlineArticleViewContentsDefaultLineSpace.ToString();
                contentviewparagraphspace = window.setting.nOnlineArticleViewContentsDefaultParagraphLineSpace.ToString();
                contentviewmargin = window.setting.nOnlineArticleViewMargin.ToString();
                if (window.setting.bOnlineArticleViewContentsParagraphIndent) contentvieparagraphindent = "10";
                else contentvieparagraphindent = "0";

                string defaulthtml = @"<html><head><meta http-equiv=""content-type"" content=""text/html; charset=utf-8"">
" + strCompatible + @"
<style type=""text/css"">
body{width:590px; margin:0; padding:10; }
.ft_mg{font-family:""" + fontcode_2 + @""",Dotum,""돋움"",sans-serif; letter-spacing:-1px;}
h3{font-family:""" + fontcode_1 + @""" font-weight:bold; font-size:" + fontsize_1 + @"pt; color:#" + colorcode_1 + @"; margin-bottom:10pt; }
p {float:left; width:100%; }
.cont{ font-size:" + fontsize_2 + @"pt; color:#" + colorcode_2 + @"; line-height:" + linesize_2 + @"pt;mso-line-height-rule:exactly}
.contimg {text-align:center; float:left; width:100%; }
.contimg img {float:none; }
.logo{width:100%; float:left; font-size:20pt; font-weight:bold; color:#333; }
.logo img{float:left; border:0; height:26px; width:auto;}
.date{width:100%; float:left; text-align:right; font-size:" + fontsize + @"pt; color:#" + colorcode + @"; letter-spacing:0; font-family:""" + fontcode + @"""; }
.nbsp{width:100%; float:left; text-align:right; font-size:1pt; line-height:10% }
.writer{width:100%; float:left; margin-bottom:20px;}
.paragraph p{margin:0pt 0pt " + paragraphsize_2 + @"pt 0pt;}
.wrappd{padding:0px;}
.indent p{text-indent:0px;}
</style>
</head>
<body>
";

                string viewdefaulthtml = @"<html><head><meta http-equiv=""content-type"" content=""text/html; charset=utf-8"">
" + strCompatible + @"
<style type=""text/css"">
body{min-width:590px; max-width:800px; margin:0; padding:0;  }
.ft_mg{font-family:""" + contentviewfontname + @""",Dotum,""돋움"",sans-serif; letter-spacing:-1px;}
h3{font-family:""" + fontcode_1 + @""" width:100%; float:left; margin:10px; font-weight: bold; font-size:" + fontsize_1 + @"pt; color:#" + colorcode_1 + @"; }
p {float:left; width:100%; }
.cont{ font-size:" + contentviewfontsize + @"pt; color:#" + contentviewcolorstring + @"; line-height:" + contentviewlinespace + @"%;}
.contimg {text-align:center; float:left; width:100%; }
.contimg img {float:none; }
.logo{width:100%; float:left; font-size:20pt; font-weight:bold; color:#333; }
.logo img{float:left; border:0; height:26px; width:auto;}
.date{width:100%; float:left; text-align:right; font-size:" + fontsize + @"pt; color:#" + colorcode + @"; letter-spacing:0; font-family:""" + fontcode + @"""; }
.nbsp{width:100%; float:left; text-align:right; font-size:1pt; line-height:10% }
.writer{width:100%; float:left; margin-bottom:20px;}
.paragraph p{margin:" + contentviewparagraphspace + @"px 0;}
.wrappd{padding:" + contentviewmargin + @"px;}
.indent p{text-indent:" + contentvieparagraphindent + @"px;}
</style>
</head>
<body>
";

                string viewcontent2 = "";
                if (!bLogoImage)
                {
                    viewcontent2 = @"
<div class=""indent wrappd paragraph ft_mg"">
<div class=""logo"">" + WebUtility.HtmlEncode(strMediaData) + @"</div>
<div class=""date"">" + WebUtility.HtmlEncode(media_update) + @"</div>
<div class=""nbsp"">&nbsp;</div>
";
                }
                else
                {
                    viewcontent2 = @"
<div class=""indent wrappd paragraph ft_mg"">
<div class=""logo""><img src = """ + strLogoImg + @""" alt="""" /></div>
<div class=""date"">" + WebUtility.HtmlEncode(media_update) + @"</div>
<div class=""nbsp"">&nbsp;</div>
";
                }

                // One body copy feeds both pages, so they differ only in their heads and in the
                // popup image swap below.
                string viewcontent3 = "<h3>" + System.Net.WebUtility.HtmlEncode(title_data) + "</h3>" + "\r\n";
                //웹에 표시되는 화면요소
                string viewcontent4 = "<p class=\"cont\">" + contents_data + "</p>" + "\r\n" + "</div>" + "\r\n" + "</body>" + "\r\n" + "</html>";
                viewcontent4 = viewcontent4.Replace("<img", "</p>\r\n<p class=\"contimg\"><img");
                viewcontent4 = viewcontent4.Replace("<BR><BR>", "</p>\r\n<p class=\"cont\">");
                viewcontent4 = viewcontent4.Replace("<BR>", "</p>\r\n<p class=\"cont\">");

                strOnlineArticleViewHTML = viewdefaulthtml + viewcontent2 + viewcontent3 + viewcontent4;

                strOnlineArticleHTML = defaulthtml + viewcontent2 + viewcontent3 + viewcontent4;


                // The popup image path gets a different replacement in each page: popup_sm5.png in
                // the view page and popup_link.png in the fixed page.
                strOnlineArticleViewHTML = strOnlineArticleViewHTML.Replace("/v2.src/images/popup.png", "/v2.src/images/popup_sm5.png");
                strOnlineArticleHTML = strOnlineArticleHTML.Replace("/v2.src/images/popup.png", "/v2.src/images/popup_link.png");

                title_data = title_data.Replace("\r", null);
                title_data = title_data.Replace("\n", null);

                strTitle = title_data.Trim();

                // The plain text is derived as in the full variant: <BR> removed, image tags cut
                // out, entities decoded.
                contents_data = contents_data.Replace("<BR>", "");

                while (true)
                {
                    int start_tag_index = contents_data.IndexOf("<img");
                    if (start_tag_index < 0) break;
                    int end_tag_index = contents_data.IndexOf(">", start_tag_index + 4);
                    contents_data = contents_data.Remove(start_tag_index, (end_tag_index - start_tag_index) + 1);
                }

                strOnlineArticleContents = WebUtility.HtmlDecode(contents_data.Trim());
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
                bWorkingDownloadOnlineArticleData = false;
                return false;
            }

            // Success resets IsLineArranged to false instead of flipping it, so a following full
            // download applies LineArrange.
            timeImageDown = DateTime.Now;
            bDownloadSearchArticleEnd = true;
            bWorkingDownloadOnlineArticleData = false;
            IsLineArranged = false;
            return true;
        }
    }
}
