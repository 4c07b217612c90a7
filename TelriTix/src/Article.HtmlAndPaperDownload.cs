/*
 * Builds the HTML for an online article and fetches and checks the image of a paper article, along
 * with its metadata from a search API server. OnlineArticleMakeHtmlData turns the stored contents
 * into two pages. strOnlineArticleHTML uses the extended-article settings and has no source link.
 * strOnlineArticleViewHTML uses the view settings, which are remembered in the contentview* fields
 * so OnlineArticleStyleChange can later rewrite its CSS in place. DownloadArticleFileNoThread
 * reuses a cached image that passes a size check and a CRC check (CheckCRCToServer); otherwise it
 * downloads the article image, or a page image that CutArticleImageFromPage crops, and then makes
 * a thumbnail. The two server-query methods post the serial, parse the XML reply into fields and
 * use the update timestamp to flag changed articles, while bDownloadSearchArticleEnd reports
 * completion to other code.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Net;
using System.Windows.Media;
using System.Xml;
using static TelriTix.MainWindow;

namespace TelriTix
{
    public partial class Article : INotifyPropertyChanged
    {

        /// <summary>
        /// Produces both HTML strings, fills colOnlineArticleViewContents with ordered text and
        /// "&lt;img&gt;"+src pieces, then replaces strOnlineArticleContents and strContents with
        /// the contents stripped of breaks and image tags. A non-empty strOnlineArticleHTML counts
        /// as already built, so the work normally happens once per article. Because the contents
        /// are overwritten with stripped text, a rebuild after clearing the HTML would start from
        /// text that has no &lt;BR&gt; or image tags left.
        /// </summary>
        public void OnlineArticleMakeHtmlData()
        {

            // Guard against a second concurrent run. The flag is set before any other check, and
            // every return path below clears it again.
            if (this.bWorkingDownloadOnlineArticleData)
                return;

            this.bWorkingDownloadOnlineArticleData = true;

            // KeyUpSignalInputEvent sets bDownSate while a key is held, so the build is skipped
            // during input. The guard flag is cleared so a later call can try again.
            if (this.bDownSate)
            {
                this.bWorkingDownloadOnlineArticleData = false;
                return;
            }

            // Empty HTML means not built yet, so completion is marked false until the build
            // succeeds. Otherwise the existing HTML is kept and completion is reported at once.
            if (strOnlineArticleHTML == "")
            {
                this.bDownloadSearchArticleEnd = false;
            }
            else
            {
                this.bDownloadSearchArticleEnd = true;
                this.bWorkingDownloadOnlineArticleData = false;
                return;

            }

            try
            {
                string strVCont = this.strOnlineArticleContents;
                strVCont = StringUtil.StringTrimEx(strVCont);
                strVCont = strVCont.Replace("\n", "<BR>"); //regardless of compact view or extend view
                // "\n" is replaced before "\r" is removed, so a CRLF pair yields exactly one
                // marker: "a\r\nb" becomes "a<BR>b". These markers later become paragraph breaks
                // in the HTML and CRLF in the piece list.
                strVCont = strVCont.Replace("\r", "");
                strVCont = new Util().HtmlImgTagMaxWidthSet(strVCont);
                // The subtitle is HTML-encoded and put in front only when it does not already
                // appear anywhere in the contents, so it never shows twice. The contents
                // themselves are not encoded, because they are embedded as markup.
                if (this.strSubTitle != "") // 부제목이 있다면
                    if (strVCont.IndexOf(this.strSubTitle) == -1) // 기사에 부제목이 없다면
                        strVCont = System.Net.WebUtility.HtmlEncode(this.strSubTitle) + "<BR>" + strVCont;

                // A reporter name longer than three characters that does not end with the
                // three-character suffix literal gets that suffix added inside the brackets. A
                // name of three characters or fewer, or one that already ends with the suffix, is
                // bracketed as is. The result goes in front of the subtitle line.
                if (this.strReporter != "")
                    if (this.strReporter.Length > 3)
                        if (this.strReporter.Substring(this.strReporter.Length - 3, 3) != " 기자")
                            strVCont = "[" + System.Net.WebUtility.HtmlEncode(this.strReporter) + " 기자]<BR>" + strVCont;
                        else
                            strVCont = "[" + System.Net.WebUtility.HtmlEncode(this.strReporter) + "]<BR>" + strVCont;
                    else
                        strVCont = "[" + System.Net.WebUtility.HtmlEncode(this.strReporter) + "]<BR>" + strVCont;



                // Reads this.strMediaDate as at least eight characters at fixed offsets, e.g.
                // "12345678" gives "1234-56-78". A shorter value throws here, and the outer catch
                // then returns with no HTML and bDownloadSearchArticleEnd still false.
                string strMediaDate = this.strMediaDate.Substring(0, 4) + "-" + this.strMediaDate.Substring(4, 2) + "-" + this.strMediaDate.Substring(6, 2);

                bool bLogoImage = false;
                string strLogoName = "";
                // Lookup by article mode and media name. An empty path means the header shows the
                // encoded media name as text instead of a logo image.
                strLogoName = this.window.exlogoinfo.GetMediaLogoFilePath(this.nArticleMode, this.strMediaData);
                if (strLogoName != string.Empty)
                    bLogoImage = true;

                //기본 언어셋 보정처리 코드 추가 
                string _strHtmlMetaSetTag = "<meta http-equiv=\"X-UA-Compatible\" content=\"IE=edge\"/>";

                // With the compatibility setting off, no meta tag is written. With it on, a
                // browser major version below 11 gets a tag pinned to that version, e.g. 9 gives
                // "IE=IE9"; version 11 or above keeps "IE=edge".
                if (!window.setting.bCompatibleUse)
                {
                    _strHtmlMetaSetTag = "";
                }
                else if (window.li.IEMajorVersion < 11)
                {
                    _strHtmlMetaSetTag = "<meta http-equiv=\"X-UA-Compatible\" content=\"IE=IE" + window.li.IEMajorVersion.ToString() + "\"/>";
                }

                // Each colour setting becomes six hex digits for CSS: R=255, G=0, B=16 gives
                // "FF0010". Alpha is dropped. The "000000" literal and the font defaults on the
                // following lines are overwritten right away by the settings.
                string cldt = "000000";
                System.Drawing.Color colExtentedArticleDateDefaultFontColor = this.window.setting.colExtentedArticleDateDefaultFontColor;
                cldt = string.Format("{0:X2}{1:X2}{2:X2}", (int)colExtentedArticleDateDefaultFontColor.R, (int)colExtentedArticleDateDefaultFontColor.G, (int)colExtentedArticleDateDefaultFontColor.B);

                string strDanmujadtFont = "맑은 고딕";
                strDanmujadtFont = this.window.setting.strExtentedArticleDateDefaultFontName;

                string strDanmujadtFontSize = "10";
                strDanmujadtFontSize = window.setting.nExtentedArticleDateDefaultFontSize.ToString();

                string clht = "000000";
                System.Drawing.Color colExtentedArticleTitleDefaultFontColor = this.window.setting.colExtentedArticleTitleDefaultFontColor;
                clht = string.Format("{0:X2}{1:X2}{2:X2}", (int)colExtentedArticleTitleDefaultFontColor.R, (int)colExtentedArticleTitleDefaultFontColor.G, (int)colExtentedArticleTitleDefaultFontColor.B);

                string strDanmujahtFont = "맑은 고딕";
                strDanmujahtFont = this.window.setting.strExtentedArticleTitleDefaultFontName;

                string strDanmujahtFontSize = "10";
                strDanmujahtFontSize = window.setting.nExtentedArticleTitleDefaultFontSize.ToString();


                string clct = "000000";
                System.Drawing.Color colExtentedArticleContentsDefaultFontColor = this.window.setting.colExtentedArticleContentsDefaultFontColor;
                clct = string.Format("{0:X2}{1:X2}{2:X2}", (int)colExtentedArticleContentsDefaultFontColor.R, (int)colExtentedArticleContentsDefaultFontColor.G, (int)colExtentedArticleContentsDefaultFontColor.B);

                string strDanmujactFont = "맑은 고딕";
                strDanmujactFont = this.window.setting.strExtentedArticleContentsDefaultFontName;

                string strDanmujactFontSize = "10";
                strDanmujactFontSize = window.setting.nExtentedArticleContentsDefaultFontSize.ToString();

                string strDanmujactLineSpacingl = "100";
                strDanmujactLineSpacingl = window.setting.nExtentedArticleContentsDefaultLineSpace.ToString();

                string strDanmujactParagraphSpacingl = "8";
                strDanmujactParagraphSpacingl = window.setting.nExtentedArticleContentsDefaultParagraphSpace.ToString();

                // The contentview* fields record the exact strings the view page is built with.
                // CheckOnlineArticleStyleChange compares them with the settings, and
                // OnlineArticleStyleChange searches for them inside the CSS text, so all three
                // places must format values the same way.
                System.Drawing.Color colOnlineArticleViewContentsDefaultFontColor = this.window.setting.colOnlineArticleViewContentsDefaultFontColor;
                contentviewcolorstring = string.Format("{0:X2}{1:X2}{2:X2}", (int)colExtentedArticleContentsDefaultFontColor.R, (int)colExtentedArticleContentsDefaultFontColor.G, (int)colExtentedArticleContentsDefaultFontColor.B);

                contentviewfontname = window.setting.strOnlineArticleViewContentsDefaultFontName;

                contentviewfontsize = window.setting.nOnlineArticleViewContentsDefaultFontSize.ToString();

                contentviewlinespace = window.setting.nOnlineArticleViewContentsDefaultLineSpace.ToString();

                contentviewparagraphspace = window.setting.nOnlineArticleViewContentsDefaultParagraphLineSpace.ToString();

                contentviewmargin = window.setting.nOnlineArticleViewMargin.ToString();
                // The indent is stored as "10" or "0" pixels. The two style methods below use the
                // same mapping; if it differed, their Replace would find nothing.
                if (window.setting.bOnlineArticleViewContentsParagraphIndent)
                    contentvieparagraphindent = "10";
                else
                    contentvieparagraphindent = "0";
                // Page stored in strOnlineArticleHTML: body fixed at 590px, with contents font,
                // size and colour plus paragraph spacing in pt taken from the extended-article
                // settings. Padding and indent are fixed at zero.
                string s = "<html><head><meta http-equiv=\"content-type\" content=\"text/html; charset=utf-8\">\r\n"
                            + _strHtmlMetaSetTag +
                           "\r\n<style type=\"text/css\">\r\nbody{width:590px; margin:0; padding:10; }\r\n" +
                           ".ft_mg{font-family:\"" + strDanmujactFont + "\",Dotum,\"돋움\",sans-serif; letter-spacing:-1px;}\r\n" +
                           "h3{font-family:\"" + strDanmujahtFont + "\" width:100%; float:left; margin:10px; font-weight: bold; font-size:" + strDanmujahtFontSize + "pt; color:#" + clht + "; }\r\n" +
                           "p {float:left; width:100%; }\r\n" +
                           ".cont{ font-size:" + strDanmujactFontSize + "pt; color:#" + clct + "; line-height:" + contentviewlinespace + "%;}\r\n" +
                           ".contimg {text-align:center; float:left; width:100%; }\r\n" +
                           ".contimg img {float:none; }\r\n" +
                           ".logo{width:100%; float:left; font-size:20pt; font-weight:bold; color:#333; }\r\n" +
                           ".logo img{float:left; border:0; height:26px; width:auto;}\r\n" +
                           ".date{width:100%; float:left; text-align:right; font-size:" + strDanmujadtFontSize + "pt; color:#" + cldt + "; letter-spacing:0; font-family:\"" + strDanmujadtFont + "\"; }\r\n" +
                           ".nbsp{width:100%; float:left; text-align:right; font-size:1pt; line-height:10% }\r\n" +
                           ".writer{width:100%; float:left; margin-bottom:20px;}\r\n" +
                           ".paragraph p{margin:0pt 0pt " + strDanmujactParagraphSpacingl + "pt 0pt;}\r\n" +
                           ".wrappd{padding:0px;}\r\n" +
                           ".indent p{text-indent:0px;}\r\n" +
                           "</style>\r\n</head>\r\n" +
                           "<body>\r\n";


                // View page with body width between 590 and 800px. Contents font, size, colour,
                // line height, paragraph margin (px), padding and indent come from the
                // contentview* values. The rule text must match the search strings in
                // OnlineArticleStyleChange character for character, including the space in ".cont{
                // font-size:".
                string s2 = "<html><head><meta http-equiv=\"content-type\" content=\"text/html; charset=utf-8\">\r\n"
                            + _strHtmlMetaSetTag +
                               "\r\n<style type=\"text/css\">\r\nbody{min-width:590px; max-width:800px; margin:0; padding:0;  }\r\n" +
                               ".ft_mg{font-family:\"" + contentviewfontname + "\",Dotum,\"돋움\",sans-serif; letter-spacing:-1px;}\r\n" +
                               "h3{font-family:\"" + strDanmujahtFont + "\" width:100%; float:left; margin:10px; font-weight: bold; font-size:" + strDanmujahtFontSize + "pt; color:#" + clht + "; }\r\n" +
                               "p {float:left; width:100%; }\r\n" +
                               ".cont{ font-size:" + contentviewfontsize + "pt; color:#" + contentviewcolorstring + "; line-height:" + contentviewlinespace + "%;}\r\n" + //clct -> contentviewcolorstring, strDanmujactLineSpacingl -> contentviewlinespace
                               ".contimg {text-align:center; float:left; width:100%; }\r\n" +
                               ".contimg img {float:none; }\r\n" +
                               ".logo{width:100%; float:left; font-size:20pt; font-weight:bold; color:#333; }\r\n" +
                               ".logo img{float:left; border:0; height:26px; width:auto;}\r\n" +
                               ".date{width:100%; float:left; text-align:right; font-size:" + strDanmujadtFontSize + "pt; color:#" + cldt + "; letter-spacing:0; font-family:\"" + strDanmujadtFont + "\"; }\r\n" +
                               ".nbsp{width:100%; float:left; text-align:right; font-size:1pt; line-height:10% }\r\n" +
                               ".writer{width:100%; float:left; margin-bottom:20px;}\r\n" +
                               ".paragraph p{margin:" + contentviewparagraphspace + "px 0;}\r\n" + //strDanmujactParagraphSpacingl -> contentviewparagraphspace
                               ".wrappd{padding:" + contentviewmargin + "px;}\r\n" +
                               ".indent p{text-indent:" + contentvieparagraphindent + "px;}\r\n" +
                               "</style>\r\n</head>\r\n" +
                               "<body>\r\n";

                // Header block. It opens the wrapping div with the indent, wrappd, paragraph and
                // ft_mg classes, which strBodyHtml closes, then shows the logo image or media
                // name, followed by the date.
                string strMedia = "";
                if (bLogoImage == false)
                    strMedia = "\r\n<div class=\"indent wrappd paragraph ft_mg\">\r\n<div class=\"logo\">" + System.Net.WebUtility.HtmlEncode(this.strMediaData) + "</div>" + "\r\n<div class=\"date\">" + System.Net.WebUtility.HtmlEncode(this.strMediaDate) + "</div>\r\n<div class=\"nbsp\">&nbsp;</div>\r\n";
                else
                    strMedia = "\r\n<div class=\"indent wrappd paragraph ft_mg\">\r\n<div class=\"logo\"><img src = \"" + System.Net.WebUtility.HtmlEncode(strLogoName) + "\" alt=\"\" /></div>" + "\r\n<div class=\"date\">" + System.Net.WebUtility.HtmlEncode(this.strMediaDate) + "</div>\r\n<div class=\"nbsp\">&nbsp;</div>\r\n";

                string strTitle1 = "<h3>" + System.Net.WebUtility.HtmlEncode(this.strTitle) + "</h3>\r\n";

                // The link row goes only into the view page. When IsNaverSearchMedia is set and
                // OnlineRefLink is not empty, a link to OnlineRefLink is placed before the article
                // link.
                string strLink = "<div class=\"date\"><a href=\"" + System.Net.WebUtility.HtmlEncode(this.strOnlineArticleURL) + "\" target='_blank'>[원문보기]</a></div>\r\n";

                if (this.IsNaverSearchMedia)
                {
                    if (this.OnlineRefLink != "")
                    {
                        strLink = "<div class=\"date\"><a href=\"" + System.Net.WebUtility.HtmlEncode(this.OnlineRefLink) + "\" target='_blank'>[수집 원문보기]</a>&nbsp;&nbsp;<a href=\"" + System.Net.WebUtility.HtmlEncode(this.strOnlineArticleURL) + "\" target='_blank'>[원문보기]</a></div>\r\n";
                    }
                }

                string strBodyHtml = "";

                // When strAirNewsImageUrl is set, the body opens with that image centred. Its
                // onError handler swaps in a fixed fallback image if loading fails.
                if (this.strAirNewsImageUrl == "")
                    strBodyHtml = "<p class=\"cont\">" + strVCont + "</p>\r\n</div>\r\n</body>\r\n</html>";
                else
                    strBodyHtml = "<p class=\"contimg\"><img src=\"" + this.strAirNewsImageUrl + "\" style=\"display:block;margin-left:auto;margin-right:auto;max-width:300;max-height:600;\" onError = \"this.src='http://203.0.113.10/AEF/Logo/messages/default.jpg'\" /></p><p class=\"cont\">" + strVCont + "</p>\r\n</div>\r\n</body>\r\n</html>";

                // Double markers are replaced first so a blank line gives one paragraph break
                // rather than an empty paragraph. "a<BR><BR>b" becomes "a</p>\r\n<p
                // class=\"cont\">b", the same result as a single marker.
                strBodyHtml = strBodyHtml.Replace("<BR><BR>", "</p>\r\n<p class=\"cont\">");
                strBodyHtml = strBodyHtml.Replace("<BR>", "</p>\r\n<p class=\"cont\">");

                this.strOnlineArticleViewHTML = s2 + strMedia + strTitle1 + strLink + strBodyHtml;
                this.strOnlineArticleHTML = s + strMedia + strTitle1 + strBodyHtml;

                // Splits the contents, with markers turned back into CRLF, into ordered pieces:
                // the text before each <img ...> tag, then "<img>" plus its src value. For
                // example, x<img src="a.jpg">y gives "x", "<img>a.jpg", "y".
                this.colOnlineArticleViewContents.Clear();
                string strText = strVCont.Replace("<BR>", "\r\n");
                int nPrevIndex = 0;
                int nIndex1 = -1;
                int nIndex2 = 0;
                int nIndex3 = -1;

                for (; ; )
                {
                    // nIndex2 is where the tag starts, nIndex1 is the last character before it,
                    // and nIndex3 is its closing '>'. With no further tag, the rest is added as
                    // the final piece, which is an empty string when the text ends with a tag.
                    nIndex2 = strText.IndexOf("<img", nPrevIndex);
                    if (nIndex2 < 0)
                    {
                        string strText1 = strText.Substring(nPrevIndex);
                        this.colOnlineArticleViewContents.Add(strText1);
                        break;
                    }

                    nIndex1 = nIndex2 - 1;
                    nIndex3 = strText.IndexOf(">", nIndex2 + 4);
                    // A tag with no closing '>' ends the split, and the remainder, including the
                    // partial tag, is added as text.
                    if (nIndex3 < 0)
                    {
                        this.colOnlineArticleViewContents.Add(strText.Substring(nPrevIndex));
                        break;
                    }

                    try
                    {
                        // The length works out to nIndex2 - nPrevIndex. It is empty when a tag
                        // directly follows the previous one, and such empty pieces are skipped.
                        string parag1 = strText.Substring(nPrevIndex, nIndex1 - nPrevIndex + 1);
                        if (parag1 != "")
                            this.colOnlineArticleViewContents.Add(parag1);

                        // nPrevIndex moves past the tag before src is parsed, so a parse exception
                        // caught below still lets the loop advance instead of finding the same tag
                        // forever.
                        nPrevIndex = nIndex3 + 1;

                        string strImageTag = strText.Substring(nIndex2, nIndex3 - nIndex2 + 1);
                        // Only the double-quoted src="..." form is read. If extraction throws, the
                        // tag adds no image piece and the scan continues with the next tag.
                        int nTempIndex = strImageTag.IndexOf("src=\"");
                        int nTempIndex2 = strImageTag.IndexOf("\"", nTempIndex + 5);
                        string strImageSrc = strImageTag.Substring(nTempIndex + 5, nTempIndex2 - nTempIndex - 5);

                        // The first non-empty src becomes strAirNewsImageUrl only if none was set.
                        // The HTML strings above are already stored, so they do not change.
                        if (strImageSrc != "" && this.strAirNewsImageUrl == "")
                            this.strAirNewsImageUrl = strImageSrc;

                        if (strImageSrc != "")
                            this.colOnlineArticleViewContents.Add("<img>" + strImageSrc);

                    }
                    catch (Exception ex)
                    {
                        Trace.WriteLine(ex.Message);
                    }
                }

                // Plain text for strContents: markers are removed rather than turned into
                // newlines, and each pass cuts the first remaining "<img" through its next '>'.
                // This happens after the HTML is stored, so the HTML keeps its tags and breaks.
                strVCont = strVCont.Replace("<BR>", "");

                for (; ; )
                {
                    int nTmpIndex = strVCont.IndexOf("<img");

                    if (nTmpIndex < 0)
                        break;

                    int nTmpIndex2 = strVCont.IndexOf(">", nTmpIndex + 4);

                    strVCont = strVCont.Remove(nTmpIndex, nTmpIndex2 - nTmpIndex + 1);
                }

                strOnlineArticleContents = strVCont.Trim();
                this.strContents = strOnlineArticleContents;


            }
            catch (Exception ex)
            {
                // Any exception leaves bDownloadSearchArticleEnd false and clears only the guard.
                // If it was thrown after both HTML strings were stored, they stay, and the next
                // call returns early as already built.
                Trace.WriteLine(ex.Message);
                this.bWorkingDownloadOnlineArticleData = false;
                return;
            }

            // Success path: the time is stamped and completion is marked, and only then is the
            // guard cleared.
            this.timeImageDown = System.DateTime.Now;
            this.bDownloadSearchArticleEnd = true;
            this.bWorkingDownloadOnlineArticleData = false;

            return;
        }


        public bool OnlineHtmlViewCSSChanged
        {
            get
            {
                return this._OnlineHtmlViewCSSChanged;
            }
            set
            {
                // PropertyChanged is raised on every set, even when the value does not change.
                this._OnlineHtmlViewCSSChanged = value;
                this.OnPropertyChanged("OnlineHtmlViewCSSChanged");
            }
        }

        public void ChangeOnlineArticleHtmlCSS()
        {
            string strTempData = this.strOnlineArticleViewHTML;
        }

        /// <summary>
        /// True when the view HTML was made with other contents style settings (font, size, line
        /// and paragraph spacing, margin, indent) than the current ones.
        /// </summary>
        public bool CheckOnlineArticleStyleChange()
        {
            // Values are compared as strings in the same ToString forms stored during the build,
            // so a font size of 10 matches only while the stored text is "10".
            return contentviewfontname != window.setting.strOnlineArticleViewContentsDefaultFontName
                || contentviewfontsize != window.setting.nOnlineArticleViewContentsDefaultFontSize.ToString()
                || contentviewlinespace != window.setting.nOnlineArticleViewContentsDefaultLineSpace.ToString()
                || contentviewparagraphspace != window.setting.nOnlineArticleViewContentsDefaultParagraphLineSpace.ToString()
                || contentviewmargin != window.setting.nOnlineArticleViewMargin.ToString()
                || contentvieparagraphindent != (window.setting.bOnlineArticleViewContentsParagraphIndent ? "10" : "0");
        }

        /// <summary>
        /// Rewrites the contents style rules of the view HTML with the current settings and keeps
        /// the new values, so the view shows the article in the new style without downloading it
        /// again.
        /// </summary>
        public void OnlineArticleStyleChange()
        {
            string fontname = window.setting.strOnlineArticleViewContentsDefaultFontName;
            string fontsize = window.setting.nOnlineArticleViewContentsDefaultFontSize.ToString();
            string linespace = window.setting.nOnlineArticleViewContentsDefaultLineSpace.ToString();
            string paragraphspace = window.setting.nOnlineArticleViewContentsDefaultParagraphLineSpace.ToString();
            string margin = window.setting.nOnlineArticleViewMargin.ToString();
            string paragraphindent = window.setting.bOnlineArticleViewContentsParagraphIndent ? "10" : "0";

            string html = this.strOnlineArticleViewHTML;
            // Each Replace looks for the exact rule text with the old value as written in the view
            // page. For example, changing the size from 10 to 12 turns ".cont{ font-size:10pt;"
            // into ".cont{ font-size:12pt;". If the old value is no longer in the text, that rule
            // stays as it was.
            html = html.Replace(".ft_mg{font-family:\"" + contentviewfontname + "\"", ".ft_mg{font-family:\"" + fontname + "\"");
            html = html.Replace(".cont{ font-size:" + contentviewfontsize + "pt;", ".cont{ font-size:" + fontsize + "pt;");
            // The line-height pattern has no class prefix. In the view page only the .cont rule
            // ends with "line-height:N%;}".
            html = html.Replace("line-height:" + contentviewlinespace + "%;}", "line-height:" + linespace + "%;}");
            html = html.Replace(".paragraph p{margin:" + contentviewparagraphspace + "px 0;", ".paragraph p{margin:" + paragraphspace + "px 0;");
            html = html.Replace(".paragraph p{margin:0pt 0pt " + contentviewparagraphspace + "pt 0pt;", ".paragraph p{margin:0pt 0pt " + paragraphspace + "pt 0pt;");
            html = html.Replace(".wrappd{padding:" + contentviewmargin + "px;", ".wrappd{padding:" + margin + "px;");
            html = html.Replace(".indent p{text-indent:" + contentvieparagraphindent + "px;", ".indent p{text-indent:" + paragraphindent + "px;");

            // The new values are stored only after the rewrite. Storing them first would make
            // every search pattern use the new values and match nothing, and the next change
            // relies on these being current.
            contentviewfontname = fontname;
            contentviewfontsize = fontsize;
            contentviewlinespace = linespace;
            contentviewparagraphspace = paragraphspace;
            contentviewmargin = margin;
            contentvieparagraphindent = paragraphindent;

            this.strOnlineArticleViewHTML = html;
        }
        /// <summary>
        /// Starts _backgroundWorker only when it is idle; a call while it runs is ignored. In
        /// SearchMode with bEnableKeyCheck, it also subscribes KeyUpSignalInputEvent to the
        /// window's key-up event, and the handler removes itself after a held key-up.
        /// </summary>
        public void DownloadArticleFileInBackground(bool bEnableKeyCheck = false)
        {
            if (this._backgroundWorker.IsBusy == false)
            {
                if (this.window.nMode == ViewMode.SearchMode)
                {
                    if (bEnableKeyCheck)
                    {
                        this.window.OnKeyUpSignalInputEvent += new MainWindow.OnKeyUpSignalInputHandler(this.KeyUpSignalInputEvent);
                    }
                }
                this._backgroundWorker.RunWorkerAsync();
            }
        }

        /// <summary>
        /// With bSignal true, it spins on the calling thread until 500 ms of wall-clock time have
        /// passed, then clears bDownSate so OnlineArticleMakeHtmlData can run and unsubscribes.
        /// With bSignal false, it sets bDownSate, which blocks the HTML build, and stays
        /// subscribed. Either way it returns the new bDownSate.
        /// </summary>
        private bool KeyUpSignalInputEvent(bool bSignal)
        {
            // Ticks divided by TicksPerMillisecond gives a millisecond count, so the loop compares
            // elapsed milliseconds against 500.
            this.lStartMilliseconds = DateTime.Now.Ticks / TimeSpan.TicksPerMillisecond;
            if (bSignal)
            {
                do
                {
                    this.lEndMilliseconds = DateTime.Now.Ticks / TimeSpan.TicksPerMillisecond;
                }
                while (this.lEndMilliseconds - this.lStartMilliseconds < 500);  //500ms 동안 Key Up 상태를 유지하면

                this.bDownSate = false;
                if (this.window != null)
                {
                    // Removing works with a new delegate instance because delegates with the same
                    // target and method compare equal.
                    this.window.OnKeyUpSignalInputEvent -= new MainWindow.OnKeyUpSignalInputHandler(this.KeyUpSignalInputEvent);
                }
            }
            else
            {
                this.lStartMilliseconds = this.lEndMilliseconds;
                this.bDownSate = true;
            }
            return this.bDownSate;

        }

        /// <summary>
        /// DownloadArticleFileNoThread on a worker thread.
        /// </summary>
        public System.Threading.Tasks.Task<bool> DownloadArticleFile()
        {
            return System.Threading.Tasks.Task.Run(() => DownloadArticleFileNoThread());
        }

        /// <summary>
        /// Returns MakeThumbnail's result on success and false otherwise. Only PaperArticle and
        /// CropPaperArticle modes do anything. The order is: check the cached image; then step 1,
        /// the article image from the server with a CRC check; then step 2, the page image; then
        /// step 3, cropping the page by coordinates.
        /// </summary>
        public bool DownloadArticleFileNoThread()
        {
            WebClient wc;
            bool result = false;

            try
            {
                if (this._nArticleMode != ArticleMode.PaperArticle && this._nArticleMode != ArticleMode.CropPaperArticle)
                    return result;

                this.bDownloadSearchArticleEnd = false;

                // A cached image of 1000 bytes or less counts as broken and is deleted. The path
                // field is blanked during the delete and then restored, so it holds the same path
                // afterwards and the download steps run because the file is gone.
                if (File.Exists(this.strArticleImageLocalPath))
                {
                    if (new FileInfo(this.strArticleImageLocalPath).Length <= 1000)
                    {
                        string strImagePath = this.strArticleImageLocalPath;
                        this.strArticleImageLocalPath = "";
                        File.Delete(strImagePath);
                        this.strArticleImageLocalPath = strImagePath;
                    }
                    else
                    {

                        // While window.LoadingProcessing is set, a cached file over 1000 bytes is
                        // used without the server CRC round trip.
                        if (this.window.LoadingProcessing)
                        {
                            this.bDownloadSearchArticleEnd = true;
                            result = MakeThumbnail(0.3, 0.6);
                            return result;
                        }

                        // CheckCRCToServer returns 1 on a match, -1 on a mismatch and 0 when
                        // nothing was checked. Anything but 1 deletes the image, its thumbnail and
                        // the ".gamma" file beside it, so all are made again after the fresh
                        // download.
                        if (CheckCRCToServer(strArticleImageLocalPath) != 1)
                        {
                            string strImagePath = this.strArticleImageLocalPath;
                            strArticleImageLocalPath = "";
                            File.Delete(strImagePath);
                            if (File.Exists(this.strThmImageLocalPath))
                            {
                                try
                                {
                                    File.Delete(this.strThmImageLocalPath);
                                }
                                catch(Exception ex)
                                {
                                    Trace.WriteLine(ex.Message);
                                }
                            }

                            if (File.Exists(strImagePath + ".gamma"))
                            {
                                try
                                {
                                    File.Delete(strImagePath + ".gamma");
                                }
                                catch(Exception ex)
                                {
                                    Trace.WriteLine(ex.Message);
                                }
                            }
                            strArticleImageLocalPath = strImagePath;

                        }
                        else
                        {
                            this.bDownloadSearchArticleEnd = true;
                            result = MakeThumbnail(0.3, 0.6);
                            return result;
                        }
                    }
                }

                // One WebClient is used for both the article and page downloads.
                // CutArticleImageFromPage creates its own if it still has to fetch the page.
                wc = new WebClient();
                

                //1)Try article image from article image server
                if (!System.IO.File.Exists(this.strArticleImageLocalPath) && this.strArticleImageServerPath.Equals("") == false)
                {
                    
                    try
                    {
                        // The stale temp file is removed first; File.Delete does not throw for a
                        // missing file. The download lands in the temp path and moves to the final
                        // path only if it is at least 1000 bytes and its CRC matches the
                        // Content-CRC response header, ignoring case. Otherwise the final file
                        // stays missing and step 2 runs.
                        System.IO.File.Delete(this.strArticleImageLocalTempPath);

                        wc.DownloadFile(this.strArticleImageServerPath, this.strArticleImageLocalTempPath);


                        if (new FileInfo(this.strArticleImageLocalTempPath).Length < 1000)
                        {

                            File.Delete(this.strArticleImageLocalTempPath);

                        }
                        else
                        {
                            //CRC check
                            string tempserverCRC = "";
                            string tempfileCRC = "";

                            // ResponseHeaders holds the headers of the last request, here the
                            // article image download.
                            var responceHeaders = wc.ResponseHeaders.GetValues("Content-CRC");
                            if (responceHeaders.Length > 0)
                                tempserverCRC = responceHeaders[0];

                            tempfileCRC = new Util().GetCRCFromFile(this.strArticleImageLocalTempPath);


                            if (tempserverCRC != "" && tempfileCRC != "" && tempserverCRC.ToUpper() == tempfileCRC.ToUpper())
                            {
                                //rename file after check done
                                if (File.Exists(this.strArticleImageLocalTempPath))
                                    File.Move(this.strArticleImageLocalTempPath, this.strArticleImageLocalPath);
                            }
                        }
                      }
                    catch(WebException ex)
                    {
                        // Download or check failures are swallowed so control falls through to the
                        // page-image step.
                        string strMessage = ex.Message;
                    }
                    catch(Exception ex)
                    {
                        string strMessage = ex.Message;
                    }


                }


                // Step 2 runs only when no article image exists. A cached page image under 1000
                // bytes is deleted, and a new one is moved into place on size alone, without the
                // CRC check used in step 1.
                if (!System.IO.File.Exists(this.strArticleImageLocalPath))
                {
                    if (System.IO.File.Exists(this.strPageImageLocalPath) && (new FileInfo(this.strPageImageLocalPath).Length < 1000))
                        System.IO.File.Delete(this.strPageImageLocalPath);

                    //2)Try page image from page Image server
                    if (System.IO.File.Exists(this.strPageImageLocalPath) == false && this.strPageImageServerPath != "")
                    {
                        try
                        {
                            System.IO.File.Delete(this.strPageImageLocalTempPath);
                            
                            wc.DownloadFile(this.strPageImageServerPath, this.strPageImageLocalTempPath);

                            if (new FileInfo(this.strPageImageLocalTempPath).Length < 1000)
                            {
                                File.Delete(this.strPageImageLocalTempPath);
                            }
                            if (File.Exists(this.strPageImageLocalTempPath))
                                 File.Move(this.strPageImageLocalTempPath, this.strPageImageLocalPath);
                      


                        }
                        catch (WebException ex)
                        {
                            string strMessage = ex.Message;
                        }

                        catch(Exception ex)
                        {
                            string strMessage = ex.Message;
                        }


                    }


                    //3)cut article image using coordinates  
                    if (System.IO.File.Exists(this.strPageImageLocalPath) == false)
                        return false;

                    if (!this.CutArticleImageFromPage()) //coordinate is invalid
                    {
                        this.bDownloadSearchArticleEnd = true;
                        return false;
                    }
                }

                // The image now exists, from the cache, step 1 or the cut. The time is stamped and
                // completion is marked before the thumbnail is made.
                this.timeImageDown = System.DateTime.Now;
                this.bDownloadSearchArticleEnd = true;

                result = this.MakeThumbnail(0.3, 0.6);

                return result;

            }
            catch (Exception ex)
            {
                // An unexpected exception returns false, leaving bDownloadSearchArticleEnd as it
                // was at that point.
                Trace.WriteLine(ex.Message);
            }

            return false;

        }

        /// <summary>
        /// GetPaperArticlesDataFromServerNoThread_V2 on a worker thread; bRefresh asks for mode 1
        /// (client refresh) instead of 0.
        /// </summary>
        public System.Threading.Tasks.Task<bool> GetPaperArticlesDataFromServer_V2(bool bRefresh = false)
        {
            return System.Threading.Tasks.Task.Run(() => GetPaperArticlesDataFromServerNoThread_V2(bRefresh ? 1 : 0));
        }

        /// <summary>
        /// With _mode 0, every field below is updated. Mode 1 leaves serial, page, date, title,
        /// category, text, author and coordinate alone but still updates the subtitle and matching
        /// fields. Mode 2 updates only the media-name fallback, the sentiment values and the update
        /// timestamp. Returns true only when a /response element is found.
        /// </summary>
        public bool GetPaperArticlesDataFromServerNoThread_V2(int _mode = 0) //_mode 0 default 1 client refresh 2 match only 
        {
            try
            {

                // Non-paper modes and serials containing "_UC" return false without a request.
                if ((this._nArticleMode != ArticleMode.PaperArticle && this._nArticleMode != ArticleMode.CropPaperArticle) || strSerial.IndexOf("_UC") != -1)
                {
                    return false;
                }

                string address = "http://" + si.GetServerAddress("SEARCH_API_SERVER") + "/nsearch/paperView";
                // The GUID makes every request body distinct even for the same serial.
                string postData = "article_serial=" + this.strSerial + "&incContent=true" + "&dummy=" + new Util().MakeGUID();

                string responseStr = "";

                responseStr = this.window.si.GetHttpData(address, postData, 1, false, 0);

                XmlDocument doc = new XmlDocument();
                // An empty or malformed reply throws here; the catch logs it and returns false.
                doc.LoadXml(responseStr);

                XmlElement rootElement = doc.DocumentElement;

                XmlNode node = doc.SelectSingleNode("/response");

                if (node != null)
                {
                    XmlNode attribNode = node.Attributes.GetNamedItem("id");
                    if (attribNode != null && _mode == 0)
                    {
                        // The serial is read at fixed offsets: characters 0-7 as year, month and
                        // day, 8-11 as the media code used below, and 12-14 as the page code,
                        // upper-cased with a suffix added. A serial shorter than 15 characters
                        // throws and ends the parse with false.
                        this.strSerial = attribNode.InnerText;
                        this.strPageName = this.strSerial.Substring(12, 3).ToUpper() + "면";

                        string year = this.strSerial.Substring(0, 4);
                        string mon = this.strSerial.Substring(4, 2);
                        string day = this.strSerial.Substring(6, 2);

                        this.strMediaDate = year + "-" + mon + "-" + day;


                    }

                    // "//" paths search the whole document, not only under the response node, and
                    // the first match is used.
                    attribNode = node.SelectSingleNode("//title");

                    if (attribNode != null && _mode == 0)
                        this.strTitle = attribNode.InnerText;

                    attribNode = node.SelectSingleNode("//titleSub");

                    if (attribNode != null && _mode != 2)
                        this.strSubTitle = attribNode.InnerText;
                    // When no media name is set, it is looked up by the four-character code at
                    // offset 8. A missing key throws KeyNotFoundException, which is traced, and
                    // the name stays empty.
                    if (this.strMediaData == "")
                    {
                        try
                        {
                            this.strMediaData = this.window.MediaData.dicCodeMediaName[this.strSerial.Substring(8, 4)];
                        }
                        catch (Exception ex)
                        {
                            Trace.WriteLine(ex.Message);
                        }
                    }

                    attribNode = node.SelectSingleNode("//category");

                    if (attribNode != null && _mode == 0)
                        this.strCategory = attribNode.InnerText;

                    attribNode = node.SelectSingleNode("//text");

                    if (attribNode != null && _mode == 0)
                        this.strContents = attribNode.InnerText;

                    attribNode = node.SelectSingleNode("//author");

                    if (attribNode != null && _mode == 0)
                        this.strReporter = attribNode.InnerText;

                    attribNode = node.SelectSingleNode("//coordinate");

                    if (attribNode != null && _mode == 0)
                        this.strCoordinate = attribNode.InnerText;

                    attribNode = node.SelectSingleNode("//mapSerialOnline");

                    if (attribNode != null && _mode != 2)
                        this.strMatchingOnlineArticleSerial = attribNode.InnerText;

                    attribNode = node.SelectSingleNode("//mapUrlOnline");

                    if (attribNode != null && _mode != 2)
                        this.strMatchingOnlineArticleURL = attribNode.InnerText;
                    attribNode = node.SelectSingleNode("//sentiment");
                    // int.Parse and float.Parse use the current culture. A value they cannot read
                    // throws to the outer catch, returning false with the fields set before it
                    // already changed.
                    if (attribNode != null && attribNode.InnerText != "")
                        this.Sentiment = int.Parse(attribNode.InnerText);

                    attribNode = node.SelectSingleNode("//posRate");
                    if (attribNode != null && attribNode.InnerText != "")
                        this.SentimentRatePos = float.Parse(attribNode.InnerText);

                    attribNode = node.SelectSingleNode("//midRate");
                    if (attribNode != null && attribNode.InnerText != "")
                        this.SentimentRateNeu = float.Parse(attribNode.InnerText);

                    attribNode = node.SelectSingleNode("//negRate");
                    if (attribNode != null && attribNode.InnerText != "")
                        this.SentimentRateNeg = float.Parse(attribNode.InnerText);

                    attribNode = node.SelectSingleNode("//update");

                    // The timestamp is accepted only when it has exactly 14 characters, the length
                    // of the pattern literal. The first value is just recorded; a later different
                    // value sets bPaperArticleUpdated, which is never cleared here.
                    if (attribNode != null && attribNode.InnerText.Length == "yyyyMMddHHmmss".Length)
                    {
                        if (this.strPaperArticleLastUpdateDateTime == "")
                        {
                            this.strPaperArticleLastUpdateDateTime = attribNode.InnerText;
                        }
                        else
                        {

                            if (this.strPaperArticleLastUpdateDateTime != attribNode.InnerText)
                            {
                                this.bPaperArticleUpdated = true;
                            }
                            this.strPaperArticleLastUpdateDateTime = attribNode.InnerText;
                        }
                    }

                    this.bIsCheckedMatchingAndSubtitle = true;

                    return true;

                }

            }


            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
                // HResult is logged as eight hex digits; for example, -2146233088 prints as
                // "80131500".
                Log4NetUtil.LogMessageToFile(LogLevel.Error, ex.Message + " (Error Code : 0x" + ex.HResult.ToString("X8") + ")");
                Log4NetUtil.LogMessageToFile(LogLevel.Error, " - HelpLink : " + ex.HelpLink);
                Log4NetUtil.LogMessageToFile(LogLevel.Error, " - Source : " + ex.Source);
                Log4NetUtil.LogMessageToFile(LogLevel.Error, " - StackTrace  : " + ex.StackTrace);
                Log4NetUtil.LogMessageToFile(LogLevel.Error, " - TargetSite  : " + ex.TargetSite?.ToString());
                return false;
            }

            return false;
        }

        /// <summary>
        /// Sends the same request as the V2 method but only refreshes strContents and the sentiment
        /// values. A changed timestamp triggers a CRC check of the cached image, and only a
        /// mismatch (-1) sets bPaperArticleUpdated; an unchecked result (0) does not. Returns true
        /// whenever /response exists, changed or not.
        /// </summary>
        public bool CheckPaperArticlesUpdatedNoThread()
        {
            try
            {
                if ((this._nArticleMode != ArticleMode.PaperArticle && this._nArticleMode != ArticleMode.CropPaperArticle) || strSerial.IndexOf("_UC") != -1)
                {
                    return false;
                }

                string address = "http://" + si.GetServerAddress("SEARCH_API_SERVER") + "/nsearch/paperView";
                string postData = "article_serial=" + this.strSerial + "&incContent=true" + "&dummy=" + new Util().MakeGUID();

                string responseStr = "";

                responseStr = this.window.si.GetHttpData(address, postData, 1, false, 0);

                XmlDocument doc = new XmlDocument();
                doc.LoadXml(responseStr);

                XmlElement rootElement = doc.DocumentElement;

                XmlNode node = doc.SelectSingleNode("/response");

                if (node != null)
                {



                    string strNewUpdateDateTime = "";
                    bool bUpdated = false;

                    XmlNode attribNode;


                    attribNode = node.SelectSingleNode("//text");

                    if (attribNode != null)
                        this.strContents = attribNode.InnerText;

                    attribNode = node.SelectSingleNode("//sentiment");
                    if (attribNode != null && attribNode.InnerText != "")
                        this.Sentiment = int.Parse(attribNode.InnerText);

                    attribNode = node.SelectSingleNode("//posRate");
                    if (attribNode != null && attribNode.InnerText != "")
                        this.SentimentRatePos = float.Parse(attribNode.InnerText);

                    attribNode = node.SelectSingleNode("//midRate");
                    if (attribNode != null && attribNode.InnerText != "")
                        this.SentimentRateNeu = float.Parse(attribNode.InnerText);

                    attribNode = node.SelectSingleNode("//negRate");
                    if (attribNode != null && attribNode.InnerText != "")
                        this.SentimentRateNeg = float.Parse(attribNode.InnerText);

                    attribNode = node.SelectSingleNode("//update");

                    if (attribNode != null && attribNode.InnerText.Length == "yyyyMMddHHmmss".Length)
                    {
                        // The first timestamp seen is only recorded and never counts as an update.
                        if (this.strPaperArticleLastUpdateDateTime == "")
                        {
                            this.strPaperArticleLastUpdateDateTime = attribNode.InnerText;
                        }
                        else if (this.strPaperArticleLastUpdateDateTime != attribNode.InnerText)
                        {


                            strNewUpdateDateTime = attribNode.InnerText;
                            bUpdated = true;

                        }
                    }

                    if (bUpdated)
                    {
                        this.strPaperArticleLastUpdateDateTime = strNewUpdateDateTime;

                        // An empty path makes CheckCRCToServer check strArticleImageLocalPath.
                        if (CheckCRCToServer("") == -1)
                        {
                            this.bPaperArticleUpdated = true;

                        }

                        bIsCheckedMatchingAndSubtitle = true;


                    }

                    return true;

                }

            }


            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
                Log4NetUtil.LogMessageToFile(LogLevel.Error, ex.Message + " (Error Code : 0x" + ex.HResult.ToString("X8") + ")");
                Log4NetUtil.LogMessageToFile(LogLevel.Error, " - HelpLink : " + ex.HelpLink);
                Log4NetUtil.LogMessageToFile(LogLevel.Error, " - Source : " + ex.Source);
                Log4NetUtil.LogMessageToFile(LogLevel.Error, " - StackTrace  : " + ex.StackTrace);
                Log4NetUtil.LogMessageToFile(LogLevel.Error, " - TargetSite  : " + ex.TargetSite?.ToString());
                return false;
            }

            return false;
        }
        /// <summary>
        /// Returns 1 when the local file's CRC equals the server's value, ignoring case and
        /// surrounding whitespace, and -1 when they differ. It returns 0 when the local CRC is
        /// empty, when strArticleImageServerPath is empty, or when the request throws.
        /// </summary>
        public int CheckCRCToServer(string strFilePath = "")
        {
            int nResult = 0;

            string strTargetFilePath = strFilePath;



            if (strTargetFilePath == "")
            {
                strTargetFilePath = this.strArticleImageLocalPath;
            }

            string strCRC = new Util().GetCRCFromFile(strTargetFilePath);


            if (strCRC == "")
            {
                return nResult;  //not checked            
            }
            if (this.strArticleImageServerPath == "")
            {
                return nResult; //not checked
            }

            string strURL = "http://" + si.GetServerAddress("SEARCH_API_SERVER") + "/nsearch/paperCrc";
            string chkData = "chk_serial=" + this.strSerial + "&dummy=" + new Util().MakeGUID();

            // A non-empty SEARCH_API_PATH in Server.ini replaces the whole "/nsearch/" segment,
            // slashes included: a value of "/api/" gives ".../api/paperCrc". The pattern check
            // also rejects null.
            INI serverIni = new INI(window.li.strApplicationDataPath + Path.DirectorySeparatorChar.ToString() + "Server.ini", true);
            if (serverIni.GetString("UserServer", "SEARCH_API_PATH") is string strSearchApiPath && strSearchApiPath != "")
                strURL = strURL.Replace("/nsearch/", strSearchApiPath);
            try
            {
                //method send post
                string chkValue = si.GetHttpData(strURL, chkData).Trim();

                //compare crc
                if(strCRC.ToUpper() == chkValue.ToUpper())
                {
                    nResult = 1;
                }
                else
                {
                    nResult = -1;
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }
            return nResult;
        }
        /// <summary>
        /// Writes strArticleImageLocalPath from the page image using the points from
        /// GetCoordinateCollection(1); null or empty coordinates return false. Exceptions return
        /// false after releasing the page image, which Image.FromFile keeps locked until it is
        /// disposed.
        /// </summary>
        bool CutArticleImageFromPage()
        {

            PointCollection pc = GetCoordinateCollection(1);

            if (pc == null)
                return false;

            if (pc.Count == 0)
                return false;

            Image originalImage = null;

            try
            {
                // A missing page is downloaded straight to its final path, with none of the size
                // checks used by the caller.
                if (System.IO.File.Exists(this.strPageImageLocalPath) == false)
                {
                    WebClient wc = new WebClient();
                    wc.DownloadFile(this.strPageImageServerPath, this.strPageImageLocalPath);
                }

                if (System.IO.File.Exists(this.strPageImageLocalPath) == false)
                    return false;

                originalImage = Image.FromFile(this.strPageImageLocalPath);

                Size originalImageSize = new Size();

                originalImageSize.Width = originalImage.Width;
                originalImageSize.Height = originalImage.Height;

                // When point 0 is (0,0) and point 2 equals the image's width and height, the
                // region is the whole page, so the file is copied over the article path instead of
                // being redrawn.
                if (pc[0].X == 0 && pc[0].Y == 0 && pc[2].X == originalImageSize.Width && pc[2].Y == originalImageSize.Height)
                {
                    System.IO.File.Copy(this.strPageImageLocalPath, this.strArticleImageLocalPath, true);
                    originalImage.Dispose();
                    originalImage = null;
                    return true;
                }


                int i;

                System.Drawing.Drawing2D.GraphicsPath gp = new System.Drawing.Drawing2D.GraphicsPath();

                // Each pair of consecutive points adds one segment to the path, and the region
                // fills the resulting figure as if it were closed.
                for (i = 1; i < pc.Count; i++)
                {

                    System.Drawing.PointF pf1 = new System.Drawing.PointF((float)pc[i - 1].X, (float)pc[i - 1].Y);
                    System.Drawing.PointF pf2 = new System.Drawing.PointF((float)pc[i].X, (float)pc[i].Y);

                    gp.AddLine(pf1, pf2);

                }

                System.Drawing.Region rg = new System.Drawing.Region(gp);
                System.Drawing.RectangleF rf = gp.GetBounds();

                // The bitmap has the size of the polygon's bounds, truncated to whole pixels, e.g.
                // 300.7 becomes 300. A zero size throws and the method returns false.
                Bitmap target = new Bitmap((int)rf.Width, (int)rf.Height);
                System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(target);

                g.Clear(System.Drawing.Color.White);
                // Moving the clip region and the drawn page by the bounds' top-left corner puts
                // the polygon at the origin. For bounds at (100,200) with size 300x400, the page
                // is drawn at (-100,-200) into a 300x400 bitmap. Pixels outside the polygon stay
                // white.
                rg.Translate(-rf.X, -rf.Y);

                g.SetClip(rg, System.Drawing.Drawing2D.CombineMode.Intersect);
                g.DrawImage(originalImage, -rf.X, -rf.Y, (float)originalImage.Width, (float)originalImage.Height);

                target.Save(this.strArticleImageLocalPath);

                target.Dispose();
                target = null;

                g.Dispose();

                originalImage.Dispose();
                originalImage = null;
            }
            catch (Exception ex)
            {
                if (originalImage != null)
                {
                    originalImage.Dispose();
                    originalImage = null;
                }
                string strMessage = ex.Message;
                return false;
            }

            return true;
        }
    }
}
