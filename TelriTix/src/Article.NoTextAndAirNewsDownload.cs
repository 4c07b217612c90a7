/*
 * Downloads one article's full text from the search API server and turns it into two HTML pages
 * plus a plain-text copy, all stored on the shared Article fields.
 * DownloadOnlineSearchArticleDataNoText handles ordinary online articles and
 * DownloadAirNewsSearchArticleData handles broadcast items, but both follow the same path: a
 * busy-flag guard, an HTTP request retried up to three times, XML parsing into fields, HTML
 * assembly from window.setting, and a final plain-text pass. strOnlineArticleViewHTML is the
 * on-screen page and strOnlineArticleHTML is the saved page. A non-empty strOnlineArticleHTML
 * makes any later call return true without downloading again, and
 * bWorkingDownloadOnlineArticleData blocks a second call while one is in progress.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;
using DevExpress.Xpf.Core;
using System.Windows;
using System.Drawing;
using System.Xml;
using System.Net;
using System.ComponentModel;
using System.IO;
using System.Web;
using System.Runtime.InteropServices;
using System.Threading;
using TelriTix;

namespace TelriTix
{
    public partial class Article : INotifyPropertyChanged
	{
        /// <summary>
        /// Returns true once the article HTML exists, whether it was built now or earlier. Returns
        /// false when another download holds the busy flag, when bDownSate is set, when the
        /// response is empty, when the status check fails, or when HTML assembly throws. On success
        /// it sets strOnlineArticleViewHTML, strOnlineArticleHTML, strOnlineArticleContents and
        /// strTitle, and it may overwrite the media name, media code, URL and date fields with
        /// server values.
        /// </summary>
        public async System.Threading.Tasks.Task<bool> DownloadOnlineSearchArticleDataNoText()
        {
            // The busy flag is shared with DownloadAirNewsSearchArticleData, so only one of the
            // two downloads runs per Article at a time. This early return leaves the flag alone
            // because the running call still owns it.
            if (bWorkingDownloadOnlineArticleData == true)
            {
                return false;
            }
            // The flag is set before the first await, and every later return path clears it again.
            bWorkingDownloadOnlineArticleData = true;

            // While bDownSate is true, nothing is fetched and the caller gets false.
            if (bDownSate == true)
            {
                bWorkingDownloadOnlineArticleData = false;
                return false;
            }

            // A non-empty strOnlineArticleHTML means the article is already built, so the call
            // returns true at once. Clearing that field is the only way to force a new download.
            if (strOnlineArticleHTML == "")
            {
                bDownloadSearchArticleEnd = false;
            }
            else
            {
                bDownloadSearchArticleEnd = true;
                bWorkingDownloadOnlineArticleData = false;
                return true;
            }

            // The base endpoint comes from the SEARCH_API_SERVER address. A non-empty
            // SEARCH_API_PATH in the user's Server.ini then replaces the "/nsearch/" segment, so
            // that value needs its own leading and trailing slashes to keep the URL valid.
            String strScript = "http://" + window.si.GetServerAddress("SEARCH_API_SERVER") + "/nsearch/onlineView";
            String strPath = window.li.strApplicationDataPath + System.IO.Path.DirectorySeparatorChar + "Server.ini";
            INI ini = new INI(strPath, true);
            String strPath2 = ini.GetString("UserServer", "SEARCH_API_PATH");
            if (strPath2 != null && strPath2 != "")
            {
                strScript = strScript.Replace("/nsearch/", strPath2);
            }

            String strEvUrl;
            // The article URL is turned into bytes with Encoding.Default, which is the system ANSI
            // code page on .NET Framework. Those bytes are then percent-encoded, so any non-ASCII
            // characters in the URL are sent in that code page.
            byte[] encBytes = Encoding.Default.GetBytes(strOnlineArticleURL);
            strEvUrl = HttpUtility.UrlEncode(encBytes);

            // Sends the user ID, the encoded article URL, the media code, the serial, the
            // application version, and a dummy value from Util.MakeGUID as form parameters.
            String strQuery = "smId=" + window.ui.strID + "&url=" + strEvUrl + "&code=" + strOnlineArticleMediaCode + "&article_serial_id=" + strSerial + "&ver=" + window.ApplicationVersionInfo + "&dummy=" + new Util().MakeGUID();
            // The image-proxy flag is added when the user setting asks for it, and always for
            // media code "1880".
            if (window.setting.UseOnlineArticleImageProxy || strOnlineArticleMediaCode == "1880")
            {
                strQuery += "&imgProxy=true";
            }

            strQuery += "&ltgtEscape=true";

            String strBufferInfo = null;
            int nCount = 0;
            // Makes up to three attempts with a 100 ms blocking pause between them. An attempt
            // counts as good once the trimmed reply contains "<?xml". If all three attempts fail,
            // the last reply is still kept, and only an empty reply stops the method right after
            // the loop.
            while (nCount < 3)
            {
                strBufferInfo = await window.si.Clone().GetHttpDataAsync(strScript, strQuery, 1, false, 0);
                strBufferInfo = strBufferInfo.TrimStart(new Char[] { });
                // TrimStart with an empty char array removes leading whitespace. If "<?xml"
                // appears later in the reply, everything before it is cut away. For example,
                // "junk<?xml ..." becomes "<?xml ...", so that LoadXml accepts the document.
                if (strBufferInfo != "" && strBufferInfo.TrimStart(new Char[] { }).IndexOf("<?xml") > 0)
                {
                    strBufferInfo = strBufferInfo.Remove(0, strBufferInfo.TrimStart(new Char[] { }).IndexOf("<?xml"));
                    strBufferInfo = strBufferInfo.TrimStart(new Char[] { });
                    break;
                }
                else if (strBufferInfo != "" && strBufferInfo.TrimStart(new Char[] { }).IndexOf("<?xml") == 0)
                {
                    strBufferInfo = strBufferInfo.TrimStart(new Char[] { });
                    break;
                }

                nCount++;
                Thread.Sleep(100);
            }

            // A reply that is non-empty but not XML gets past this check. LoadXml then throws, the
            // exception is caught below, and the status check returns false because the status
            // fields are still "".
            if (strBufferInfo == "")
            {
                bWorkingDownloadOnlineArticleData = false;
                return false;
            }

            String strStatusCode = "";
            String strStatusText = "";
            String strOnlineContentTitle = "";
            String strOnlineContentDate = "";
            String strOnlineContentDateTime = "";
            String strOnlineContentText = "";

            XmlDocument doc = new XmlDocument();

            // Every exception in this block is only traced, and execution continues. If a later
            // line throws, for example on a short date, the status, title and text values read
            // before that point are kept and used.
            try
            {
                doc.LoadXml(strBufferInfo);

                // Every lookup below uses "//" XPath, so each one matches the first element with
                // that name anywhere in the document, not only inside response. A missing
                // status_code, status_text, title, text, date or update node causes a
                // NullReferenceException, which the catch handles.
                XmlNode oContentInfo = doc.SelectSingleNode("//response");

                strStatusCode = oContentInfo.SelectSingleNode("//status_code").InnerText;
                strStatusText = oContentInfo.SelectSingleNode("//status_text").InnerText;
                // The title is HTML-decoded twice, so double-escaped input such as "&amp;amp;"
                // comes out as "&". It is then trimmed and passed through
                // Util.convertXmlEscapeChars.
                strOnlineContentTitle = System.Net.WebUtility.HtmlDecode(oContentInfo.SelectSingleNode("//title").InnerText);
                strOnlineContentTitle = System.Net.WebUtility.HtmlDecode(strOnlineContentTitle).Trim();

                strOnlineContentTitle = new Util().convertXmlEscapeChars(strOnlineContentTitle);

                // 쌍괄호를 일시적으로 다른 특수문자으로 바꾼다음에 다시 HtmlDecode로 돌린다.
                // 쌍괄호부터 함부로 HtmlDecode하면 쌍괄호가 그냥 꺾쇠로 바뀌어버려서 앞뒤를 파악할 수 없게 된다.
                strOnlineContentText = oContentInfo.SelectSingleNode("//text").InnerText;
                // This protects escaped angle brackets. "&lt;b&gt; &amp;" becomes "&+lt+;b&+gt+;
                // &amp;", decoding then gives "&+lt+;b&+gt+; &", and the markers are switched back
                // to give "&lt;b&gt; &". Only the other entities end up decoded.
                strOnlineContentText = strOnlineContentText.Replace("&lt;", "&+lt+;");
                strOnlineContentText = strOnlineContentText.Replace("&gt;", "&+gt+;");
                strOnlineContentText = System.Net.WebUtility.HtmlDecode(strOnlineContentText);
                strOnlineContentText = strOnlineContentText.Replace("&+lt+;", "&lt;");
                strOnlineContentText = strOnlineContentText.Replace("&+gt+;", "&gt;");

                XmlNode o;
                
                // The optional nodes mediaName, mediaCode and url replace the current field values
                // only when they are present. When one is missing, the value the Article already
                // had is kept.
                o = oContentInfo.SelectSingleNode("//mediaName");
                if (o != null)
                {
                    strMediaData = o.InnerText;
                }

                o = oContentInfo.SelectSingleNode("//mediaCode");
                if (o != null)
                {
                    strOnlineArticleMediaCode = o.InnerText;
                }

                o = oContentInfo.SelectSingleNode("//url");
                if (o != null)
                {
                    strOnlineArticleURL = o.InnerText;
                }

                // The date node must exist, but its value is overwritten two lines later. The
                // update value is expected to hold digits in the form yyyyMMddHHmm, and the raw
                // value is stored in strOnlineArticleDateTime.
                strOnlineContentDate = oContentInfo.SelectSingleNode("//date").InnerText;
                strOnlineContentDateTime = oContentInfo.SelectSingleNode("//update").InnerText.Trim();

                strOnlineArticleDateTime = strOnlineContentDateTime;

                // Characters 0–3, 4–5 and 6–7 are joined as yyyy-MM-dd to form strMediaDate. A
                // value shorter than 8 characters throws here, and one shorter than 12 throws at
                // the next Substring. The catch absorbs both.
                strOnlineContentDate = strOnlineContentDateTime.Substring(0, 4) + "-" + strOnlineContentDateTime.Substring(4, 2) + "-" + strOnlineContentDateTime.Substring(6, 2);
                strMediaDate = strOnlineContentDate;

                // When characters 8–11 are "0000", only the date is shown, so "yyyyMMdd0000"
                // becomes "yyyy-MM-dd". Any other time gives "yyyy-MM-dd HH:mm".
                if (strOnlineContentDateTime.Substring(8, 4) == "0000")
                {
                    strOnlineContentDateTime = strOnlineContentDateTime.Substring(0, 4) + "-" + strOnlineContentDateTime.Substring(4, 2) + "-" + strOnlineContentDateTime.Substring(6, 2);
                }
                else
                {
                    strOnlineContentDateTime = strOnlineContentDateTime.Substring(0, 4) + "-" + strOnlineContentDateTime.Substring(4, 2) + "-" + strOnlineContentDateTime.Substring(6, 2) + " " + strOnlineContentDateTime.Substring(8, 2) + ":" + strOnlineContentDateTime.Substring(10, 2);
                }
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine(ex.Message);
            }

            // The method stops here only when both the code is not "200" and the text is not "OK".
            // If either one matches, parsing counts as good enough to build the HTML.
            if (strStatusCode != "200" && strStatusText != "OK")
            {
                bWorkingDownloadOnlineArticleData = false;
                return false;
            }

            try
            {
                // From this point any exception aborts the whole method, clears the busy flag and
                // returns false, so none of the final HTML fields are assigned.
                strOnlineContentText = StringUtil.StringTrimEx(strOnlineContentText);
                strOnlineContentText = new Util().HtmlImgTagMaxWidthSet(strOnlineContentText, 400, 600);

                // If LongArticleShorten returns a shorter string, the cut text is used and a bold
                // notice is added saying the article is too long to show in full. A text that does
                // not need shortening is left unchanged.
                String l_ResultText = StringUtil.LongArticleShorten(strOnlineContentText);
                if (l_ResultText.Length < strOnlineContentText.Length)
                {
                    l_ResultText += "\n\n" + @"<span id=""comment"" style='font-weight:bold;'>[기사 내용이 너무 길어서 모두 표시할 수 없습니다]</span>";
                    strOnlineContentText = l_ResultText;
                }

                Boolean bIsLocalLogoImagePath = false;
                String strLocalMediaLogoFilePath = "";
                // GetMediaLogoFilePath returns "" when there is no local logo for this article
                // mode and media name. In that case the media name is written as text instead of
                // an image.
                strLocalMediaLogoFilePath = window.exlogoinfo.GetMediaLogoFilePath(nArticleMode, strMediaData);
                if (strLocalMediaLogoFilePath != "")
                {
                    bIsLocalLogoImagePath = true;
                }

                // The X-UA-Compatible meta tag is left out when bCompatibleUse is false. When it
                // is true and IE is older than 11, it pins that version, so a major version of 9
                // gives content="IE=IE9". Otherwise it uses IE=edge.
                String l_X_UA_Compatible_Publish = @"<meta http-equiv=""X-UA-Compatible"" content=""IE=edge""/>";
                if (window.setting.bCompatibleUse == false)
                {
                    l_X_UA_Compatible_Publish = "";
                }
                else
                {
                    if (window.li.IEMajorVersion < 11)
                        l_X_UA_Compatible_Publish = "<meta http-equiv=\"X-UA-Compatible\" content=\"IE=IE" + window.li.IEMajorVersion.ToString() + @"""/>";
                }

                ////////////// Option Code Snipet
                String l_strDateColor = @"000000";
                Color l_DateColorOriginal = window.setting.colExtentedArticleDateDefaultFontColor;
                // Each colour is written as six uppercase hex digits in the order R, G, B. For
                // example, R=255, G=128, B=0 gives "FF8000", which is used after a "#" in the CSS.
                // The literal values assigned just before each setting are overwritten right away.
                l_strDateColor = String.Format("{0:X2}{1:X2}{2:X2}", l_DateColorOriginal.R, l_DateColorOriginal.G, l_DateColorOriginal.B);
                String l_strDateFontName = "맑은 고딕";
                l_strDateFontName = window.setting.strExtentedArticleDateDefaultFontName;
                String l_strDateFontSize = "10";
                l_strDateFontSize = window.setting.nExtentedArticleDateDefaultFontSize.ToString();

                String l_strTitleColor = @"000000";
                Color l_TitleColorOriginal = window.setting.colExtentedArticleTitleDefaultFontColor;
                l_strTitleColor = String.Format("{0:X2}{1:X2}{2:X2}", l_TitleColorOriginal.R, l_TitleColorOriginal.G, l_TitleColorOriginal.B);
                String l_strTitleFontName = "맑은 고딕";
                l_strTitleFontName = window.setting.strExtentedArticleTitleDefaultFontName;
                String l_strTitleFontSize = "10";
                l_strTitleFontSize = window.setting.nExtentedArticleTitleDefaultFontSize.ToString();

                String l_strContentsColor = @"000000";
                Color l_ContentsColorOriginal = window.setting.colExtentedArticleContentsDefaultFontColor;
                l_strContentsColor = String.Format("{0:X2}{1:X2}{2:X2}", l_ContentsColorOriginal.R, l_ContentsColorOriginal.G, l_ContentsColorOriginal.B);
                String l_strContentsFontName = "맑은 고딕";
                l_strContentsFontName = window.setting.strExtentedArticleContentsDefaultFontName;
                String l_strContentsFontSize = "10";
                l_strContentsFontSize = window.setting.nExtentedArticleContentsDefaultFontSize.ToString();
                String l_strContentsLineSpace = "18";
                l_strContentsLineSpace = window.setting.nExtentedArticleContentsDefaultLineSpace.ToString();
                String l_strContentsParagraphSpace = "8";
                l_strContentsParagraphSpace = window.setting.nExtentedArticleContentsDefaultParagraphSpace.ToString();

                // Viewer part
                Color l_ColorOriginal = window.setting.colOnlineArticleViewContentsDefaultFontColor;
                // These content-view fields are shared with the other download method, so
                // whichever method runs last decides their values. They feed only the on-screen
                // stylesheet.
                contentviewcolorstring = String.Format("{0:X2}{1:X2}{2:X2}", l_ColorOriginal.R, l_ColorOriginal.G, l_ColorOriginal.B);
                contentviewfontname = window.setting.strOnlineArticleViewContentsDefaultFontName;
                contentviewfontsize = window.setting.nOnlineArticleViewContentsDefaultFontSize.ToString();
                contentviewlinespace = window.setting.nOnlineArticleViewContentsDefaultLineSpace.ToString();
                contentviewparagraphspace = window.setting.nOnlineArticleViewContentsDefaultParagraphLineSpace.ToString();
                contentviewmargin = window.setting.nOnlineArticleViewMargin.ToString();
                // A paragraph indent of 10 px is used when the setting is on, and 0 px when it is
                // off.
                if (window.setting.bOnlineArticleViewContentsParagraphIndent == true)
                    contentvieparagraphindent = "10";
                else
                    contentvieparagraphindent = "0";

                // Save part
                // 저장되는 volatile HTML (서버에서 가져온)은 항상 고정 설정
                String l_strUpload = @"<html><head><meta http-equiv=""content-type"" content=""text/html; charset=utf-8"">" + "\r\n"
                    + l_X_UA_Compatible_Publish
                    + "\r\n"
                    + @"<style type=""text/css"">" + "\r\n"
                    + "body{width:590px; margin:0; padding:10; }" + "\r\n"
                    + @".ft_mg{font-family:"""
                    + l_strContentsFontName
                    + @""",Dotum,""돋움"",sans-serif; letter-spacing:-1px;}" + "\r\n"
                    + @"h3{font-family:"""
                    + l_strTitleFontName
                    + @""" font-weight:bold; font-size:"
                    + l_strTitleFontSize
                    + @"pt; color:#"
                    + l_strTitleColor
                    + @"; margin-bottom:10pt; }" + "\r\n"
                    + "p {float:left; width:100%; }" + "\r\n"
                    + @".cont{ font-size:"
                    + l_strContentsFontSize
                    + @"pt; color:#"
                    + l_strContentsColor
                    + @"; line-height:"
                    + l_strContentsLineSpace
                    + @"pt;mso-line-height-rule:exactly}" + "\r\n"
                    + ".contimg {text-align:center; float:left; width:100%; }" + "\r\n"
                    + ".contimg img {float:none; }" + "\r\n"
                    + ".logo{width:100%; float:left; font-size:20pt; font-weight:bold; color:#333; }" + "\r\n"
                    + ".logo img{float:left; border:0; height:26px; width:auto;}" + "\r\n"
                    + @".date{width:100%; float:left; text-align:right; font-size:"
                    + l_strDateFontSize
                    + @"pt; color:#"
                    + l_strDateColor
                    + @"; letter-spacing:0; font-family:"""
                    + l_strDateFontName
                    + @"""; }" + "\r\n"
                    + ".nbsp{width:100%; float:left; text-align:right; font-size:5pt; }" + "\r\n"
                    + ".writer{width:100%; float:left; margin-bottom:20px;}" + "\r\n"
                    + @".paragraph p{margin:0pt 0pt "
                    + l_strContentsParagraphSpace
                    + @"pt 0pt;}" + "\r\n"
                    + ".wrappd{padding:0px;}" + "\r\n"
                    + ".indent p{text-indent:0px;}" + "\r\n"
                    + "</style>\r\n</head>\r\n<body>\r\n";
                // The on-screen head differs from the saved head above in several ways. Its body
                // width is between 590 and 800 px instead of a fixed 590 px. Line height is a
                // percentage instead of pt, paragraph spacing is in px, and the wrapper padding
                // and indent come from the view settings. Both heads end with an open body tag.
                String l_strView = @"<html><head><meta http-equiv=""content-type"" content=""text/html; charset=utf-8"">" + "\r\n"
                    + l_X_UA_Compatible_Publish
                    + "\r\n"
                    + @"<style type=""text/css"">" + "\r\n"
                    + "body{min-width:590px; max-width:800px; margin:0; padding:0;  }" + "\r\n"
                    + @".ft_mg{font-family:"""
                    + contentviewfontname
                    + @""",Dotum,""돋움"",sans-serif; letter-spacing:-1px;}" + "\r\n"
                    + @"h3{font-family:"""
                    + l_strTitleFontName
                    + @""" width:100%; float:left; margin:10px; font-weight: bold; font-size:"
                    + l_strTitleFontSize
                    + @"pt; color:#"
                    + l_strTitleColor
                    + @"; }" + "\r\n"
                    + "p {float:left; width:100%; }" + "\r\n"
                    + @".cont{ font-size:"
                    + contentviewfontsize
                    + @"pt; color:#"
                    + contentviewcolorstring
                    + @"; line-height:"
                    + contentviewlinespace
                    + @"%;}" + "\r\n"
                    + ".contimg {text-align:center; float:left; width:100%; }" + "\r\n"
                    + ".contimg img {float:none; }" + "\r\n"
                    + ".logo{width:100%; float:left; font-size:20pt; font-weight:bold; color:#333; }" + "\r\n"
                    + ".logo img{float:left; border:0; height:26px; width:auto;}" + "\r\n"
                    + @".date{width:100%; float:left; text-align:right; font-size:"
                    + l_strDateFontSize
                    + @"pt; color:#"
                    + l_strDateColor
                    + @"; letter-spacing:0; font-family:"""
                    + l_strDateFontName
                    + @"""; }" + "\r\n"
                    + ".nbsp{width:100%; float:left; text-align:right; font-size:1pt; line-height:10% }" + "\r\n"
                    + ".writer{width:100%; float:left; margin-bottom:20px;}" + "\r\n"
                    + @".paragraph p{margin:"
                    + contentviewparagraphspace + "px 0;"
                    + @"}" + "\r\n"
                    + @".wrappd{padding:"
                    + contentviewmargin + "px;"
                    + @"}" + "\r\n"
                    + @".indent p{text-indent:"
                    + contentvieparagraphindent + "px;"
                    + @"}" + "\r\n"
                    + "</style>\r\n</head>\r\n<body>\r\n";

                // This block opens the wrapper div that l_strContentCodeEnd closes later, so the
                // two must be changed together to keep the markup balanced.
                String l_strLogoAndDate = "";
                if (bIsLocalLogoImagePath == false)
                {
                    l_strLogoAndDate = "\r\n"
                        + @"<div class=""indent wrappd paragraph ft_mg"">" + "\r\n"
                        + @"<div class=""logo"">" + System.Net.WebUtility.HtmlEncode(strMediaData) + @"</div>" + "\r\n"
                        + @"<div class=""date"">" + System.Net.WebUtility.HtmlEncode(strOnlineContentDateTime) + @"</div>" + "\r\n"
                        + @"<div class=""nbsp"">&nbsp;</div>" + "\r\n";
                }
                else
                {
                    l_strLogoAndDate = "\r\n"
                        + @"<div class=""indent wrappd paragraph ft_mg"">" + "\r\n"
                        + @"<div class=""logo""><img src = """ + strLocalMediaLogoFilePath + @""" alt="""" /></div>" + "\r\n"
                        + @"<div class=""date"">" + System.Net.WebUtility.HtmlEncode(strOnlineContentDateTime) + @"</div>" + "\r\n"
                        + @"<div class=""nbsp"">&nbsp;</div>" + "\r\n";
                }

                // The title and the date are HTML-encoded here. The body text is inserted without
                // encoding because it already contains markup.
                String l_strTitleAndReporter = @"<h3>" + System.Net.WebUtility.HtmlEncode(strOnlineContentTitle) + @"</h3>" + "\r\n";

                String l_strContentCodeBegin = @"<p class=""cont"">";
                String l_strContentCodeEnd = "</p>\r\n</div>\r\n</body>\r\n</html>";

                // The whole text first sits in one "cont" paragraph. The replacements below then
                // split it into several paragraphs.
                String l_strContentsBody = l_strContentCodeBegin + strOnlineContentText + l_strContentCodeEnd;

                // Each inline image closes the current text paragraph and opens a centered
                // "contimg" paragraph. The text after the image stays inside that image paragraph
                // until the next break.
                l_strContentsBody = l_strContentsBody.Replace("<img", @"</p>" + "\r\n" + @"<p class=""contimg""><img");
                // The double break must be replaced before the single one. In the other order,
                // "<BR><BR>" would turn into two paragraph splits and leave an empty paragraph
                // between them. Only the uppercase form "<BR>" is matched.
                l_strContentsBody = l_strContentsBody.Replace("<BR><BR>", @"</p>" + "\r\n" + @"<p class=""cont"">");
                l_strContentsBody = l_strContentsBody.Replace("<BR>", @"</p>" + "\r\n" + @"<p class=""cont"">");

                // Both pages share the same logo, title and body, and differ only in their head.
                // The popup icon path is then changed separately in each page.
                strOnlineArticleViewHTML = l_strView + l_strLogoAndDate + l_strTitleAndReporter + l_strContentsBody;
                strOnlineArticleHTML = l_strUpload + l_strLogoAndDate + l_strTitleAndReporter + l_strContentsBody;
                strOnlineArticleViewHTML = strOnlineArticleViewHTML.Replace("/v2.src/images/popup.png", "/v2.src/images/popup_sm5.png");

                strOnlineArticleHTML = strOnlineArticleHTML.Replace("/v2.src/images/popup.png", "/v2.src/images/popup_link.png");

                // 참조기사 읽기 XML 파일에는 \r\n이 개행으로 들어온다.
                strOnlineContentTitle = strOnlineContentTitle.Replace("\r", null);
                strOnlineContentTitle = strOnlineContentTitle.Replace("\n", null);
                // Carriage returns and line feeds are removed from the title before it is stored
                // in strTitle, so the title is always a single line.
                strTitle = strOnlineContentTitle.Trim();

                strOnlineContentText = strOnlineContentText.Replace("<BR>", "");

                // 미디어스에서는 본문 텍스트 내부에 img 태그가 들어감.
                // 그래서 IMG라는 텍스트가 포함된 꺾쇠문자는 잘라버리는 방식으로 한다.
                bool bLoop =true;
                // Removes each "<img ... >" tag from the plain text. The search for ">" starts
                // just after the four characters of "<img", so "a<img src=x>b" becomes "ab".
                while (bLoop == true)
                {
                    int nImgTagTextAt = strOnlineContentText.IndexOf("<img");
                    if (nImgTagTextAt < 0)
                    {
                        bLoop = false;
                        break;
                    }
                    int nImgTagEndAt = strOnlineContentText.IndexOf(">", nImgTagTextAt + 4);
                    strOnlineContentText = strOnlineContentText.Remove(nImgTagTextAt, nImgTagEndAt - nImgTagTextAt + 1);
                }

                // Decoding here also turns the kept "&lt;" and "&gt;" entities into real angle
                // brackets in the plain-text copy.
                strOnlineArticleContents = System.Net.WebUtility.HtmlDecode(strOnlineContentText.Trim());
            }
            catch (Exception ex)
            {
                // An exception during HTML assembly leaves the HTML fields as they were. This
                // includes an empty strOnlineArticleHTML, so a later call will try the download
                // again.
                System.Diagnostics.Trace.WriteLine(ex.Message);
                bWorkingDownloadOnlineArticleData = false;
                return false;
            }

            // The time is recorded and the finished flag is set. IsLineArranged is reset so that
            // layout is redone for the new content.
            timeImageDown = DateTime.Now;
            bDownloadSearchArticleEnd = true;
            bWorkingDownloadOnlineArticleData = false;

            IsLineArranged = false;
            return true;
        }


        // 에어뉴스

        public async System.Threading.Tasks.Task<bool> DownloadAirNewsSearchArticleData()
        {
            // Downloads a broadcast article. It has the same guard, retry and HTML steps as the
            // method above, but its request parameters are encrypted and its XML is read child by
            // child. It also prefixes reporter and subtitle lines, and it can highlight search
            // keywords in the on-screen page.
            if (bWorkingDownloadOnlineArticleData == true)
            {
                return false;
            }
            // The same busy flag as the other download is used, and every later return clears it.
            bWorkingDownloadOnlineArticleData = true;

            if (bDownSate == true)
            {
                bWorkingDownloadOnlineArticleData = false;
                return false;
            }
            // As in the other method, already-built HTML makes the call return true without a
            // request.
            if (strOnlineArticleHTML == "")
            {
                bDownloadSearchArticleEnd = false;
            }
            else
            {
                bDownloadSearchArticleEnd = true;
                bWorkingDownloadOnlineArticleData = false;
                return true;
            }

            String strScript = "http://" + window.si.GetServerAddress("SEARCH_API_SERVER") + "/broad/broadDown";

            String l_strAirnewsParaPlain = "";
            // The serial is sent when it is known. When strSerial is "", the air-news ID is sent
            // instead.
            l_strAirnewsParaPlain = "mode=content" + "&articleSerial=" + strSerial;
            if (strSerial == "")
            {
                l_strAirnewsParaPlain = "mode=content" + "&newsId=" + strAirNewsID;
            }

            Util cryptUtil = new Util();
            String l_strAirnewsCypher;
            // The plain parameter string is encrypted with AirNewsAPIParamEncrypt, using the user
            // ID, and sent as ev2 next to that user ID.
            l_strAirnewsCypher = cryptUtil.AirNewsAPIParamEncrypt(l_strAirnewsParaPlain, window.ui.strID);

            String strQuery = "smId=" + window.ui.strID + "&ev2=" + l_strAirnewsCypher + "&dummy=" + cryptUtil.MakeGUID();

            String strBufferInfo = null;
            int nCount = 0;
            // These are the same three tries with the same XML-prefix trimming as the other
            // method. As there, only a fully empty reply stops the method right after the loop.
            while (nCount < 3)
            {
                strBufferInfo = await window.si.Clone().GetHttpDataAsync(strScript, strQuery, 1, false, 0);
                strBufferInfo = strBufferInfo.TrimStart(new Char[] { });
                if (strBufferInfo != "" && strBufferInfo.TrimStart(new Char[] { }).IndexOf("<?xml") > 0)
                {
                    strBufferInfo = strBufferInfo.Remove(0, strBufferInfo.TrimStart(new Char[] { }).IndexOf("<?xml"));
                    strBufferInfo = strBufferInfo.TrimStart(new Char[] { });
                    break;
                }
                else if (strBufferInfo != "" && strBufferInfo.TrimStart(new Char[] { }).IndexOf("<?xml") == 0)
                {
                    strBufferInfo = strBufferInfo.TrimStart(new Char[] { });
                    break;
                }

                nCount++;
                Thread.Sleep(100);
            }

            if (strBufferInfo == "")
            {
                bWorkingDownloadOnlineArticleData = false;
                return false;
            }

            // The title starts from the current strTitle and is replaced from the XML only when
            // that field is empty.
            String strOnlineContentTitle = strTitle;
            String strOnlineContentDateTime = "";
            String strOnlineContentText = "";

            XmlDocument doc = new XmlDocument();

            try
            {
                // Unlike the first method, any parse or date-format exception here returns false
                // straight away.
                doc.LoadXml(strBufferInfo);

                XmlNode oContentInfo = doc.SelectSingleNode("//response");

                // Only the direct children of response are read, and they are matched by exact,
                // case-sensitive name. Unknown elements are skipped, and a missing element leaves
                // its field unchanged.
                foreach (XmlNode _n in oContentInfo.ChildNodes)
                {
                    switch (_n.Name)
                    {
                        case "NEWS_SRC":
                            strAirNewsImageUrl = _n.InnerText;
                            break;
                        case "CATEGORIS":
                            strCategory = _n.InnerText;
                            break;
                        case "NEWS_REPORT":
                            strReporter = _n.InnerText;
                            break;
                        // bDownloaded is only ever set to true here, never back to false. Any
                        // value other than exactly "true" leaves it unchanged.
                        case "downloaded":
                            if(_n.InnerText == "true")
                                bDownloaded = true;
                            break;
                        case "NEWS_CONTENT":
                            // The content is decoded, trimmed and passed through
                            // convertXmlEscapeChars. All break forms are then turned into CRLF, so
                            // the text from this point on uses newlines and not break tags.
                            strOnlineContentText = System.Net.WebUtility.HtmlDecode(_n.InnerText).Trim();

                            strOnlineContentText = new Util().convertXmlEscapeChars(strOnlineContentText);

                            // 읽기 기사의 경우는 <br > 이런 개행 문자열이 텍스트 중간에 들어가므로 이 부분 가공 필요.
                            strOnlineContentText = strOnlineContentText.Replace("<br", "<BR"); // 미디어스 문자열 트랩

                            // Lowercase "<br" was raised to "<BR" on the previous line. Because of
                            // that, these three patterns also cover "<br>", "<br/>" and "<br />".
                            strOnlineContentText = strOnlineContentText.Replace("<BR>", "\r\n");
                            strOnlineContentText = strOnlineContentText.Replace("<BR/>", "\r\n");
                            strOnlineContentText = strOnlineContentText.Replace("<BR />", "\r\n");
                            // 중간에 텍스트 개행문자열 때문에 StringTrim으로 공백 제거되지 않는 경우를 구제함.
                            strOnlineContentText = StringUtil.StringTrimEx(strOnlineContentText);

                            // strOnlineArticleContents is set early from this value but replaced
                            // at the end of the method. strContents keeps this single-line form,
                            // so "a\r\nb" becomes "a b".
                            strOnlineArticleContents = strOnlineContentText;

                            // 기사 내용을 저장할 때는 기사 리스트에 한 줄로 표시하기 때문에 제어문자 개행 문제가 될 수 있다. 
                            strContents = strOnlineArticleContents.Replace("\n", " ");
                            strContents = strContents.Replace("\r", "");

                            break;
                        case "Vod_url":
                            strAirNewsMP4Url = _n.InnerText;
                            break;
                        case "Image_url":
                            strAirNewsCutImageURL = _n.InnerText;
                            break;
                        case "NEWS_MAINTITLE":
                            // A title from the server is used only when strTitle is empty, so a
                            // title the Article already had is never replaced.
                            if(strTitle == "")
                            {
                                // 기사 본문 객체의 타이틀 속성이 비어 있는 경우에만 API 서버 가져온 것을 사용한다.
                                strOnlineContentTitle = System.Net.WebUtility.HtmlDecode(_n.InnerText).Trim();

                                strOnlineContentTitle = new Util().convertXmlEscapeChars(strOnlineContentTitle);

                                strTitle = strOnlineContentTitle;
                            }
                            break;
                        case "NEWS_URL":
                            strOnlineArticleURL = _n.InnerText;
                            break;
                        case "NEWS_SITE":
                            strAirNewsProgram = _n.InnerText;
                            break;
                        // NEWS_DATE must have at least 12 characters in the form yyyyMMddHHmm. The
                        // raw value is kept in strOnlineArticleDateTime and the date part in
                        // strMediaDate. Unlike the first method, the time is always shown, even
                        // when it is "0000".
                        case "NEWS_DATE":
                            strOnlineContentDateTime = _n.InnerText;
                            
                            strOnlineArticleDateTime = strOnlineContentDateTime;

                            strMediaDate = strOnlineContentDateTime.Substring(0, 4) + "-" + strOnlineContentDateTime.Substring(4, 2) + "-" + strOnlineContentDateTime.Substring(6, 2);

                            // For example, "yyyyMMddHHmm" becomes "yyyy-MM-dd HH:mm". A shorter
                            // value throws, and the download returns false.
                            strOnlineContentDateTime = strOnlineContentDateTime.Substring(0, 4) + "-" + strOnlineContentDateTime.Substring(4, 2) + "-" + strOnlineContentDateTime.Substring(6, 2) + " "
                                + strOnlineContentDateTime.Substring(8, 2) + ":" + strOnlineContentDateTime.Substring(10, 2);
                            break;
                        case "md_name":
                            strMediaData = _n.InnerText;
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                // A parse failure returns false. Fields already set from earlier child nodes keep
                // their new values.
                System.Diagnostics.Trace.WriteLine(ex.Message);
                bWorkingDownloadOnlineArticleData = false;
                return false;
            }

            try
            {
                // 원문에 각 문단 및 기사 단위 앞뒤 탭코드나 스페이스가 들어있을 수도 있다. 이런 경우 view가 잘못될 수 있으므로 반드시 제거
                strOnlineContentText = StringUtil.StringTrimEx(strOnlineContentText);

                // 참조기사 XML 콘텐츠에도 HTML img 태그의 크기 width나 height 속성이 태그 상에 직접 지정되기도 함.
                // 최대 크기 300 x 600 지정
                strOnlineContentText = new Util().HtmlImgTagMaxWidthSet(strOnlineContentText, 300, 600);

                // 기자명칭표시
                if (strSubTitle != "" && strOnlineContentText.IndexOf(strSubTitle) == -1)
                {
                    // The subtitle is added only when it is not already in the text. The reporter
                    // line below is added after it, so in the final text the reporter line comes
                    // first, then the subtitle, then the body.
                    strOnlineContentText = strSubTitle + "<BR>" + strOnlineContentText;
                }
                // The reporter name is HTML-encoded and put in brackets. If the name already ends
                // with " 기자" (a space and two characters), it is used as it is. If it is longer
                // than three characters and lacks that ending, " 기자" is added. A name of three
                // characters or fewer is used as it is.
                if (strReporter != "")
                {
                    // 맨뒤가 기자라는 문자열이 또 나오면 뺀다
                    if (strReporter.Length > 3)
                    {
                        if (strReporter.Substring(strReporter.Length - 3, 3) != " 기자")
                        {
                            strOnlineContentText = @"[" + System.Net.WebUtility.HtmlEncode(strReporter) + @" 기자]" + "<BR>" + strOnlineContentText;
                        }
                        else
                        {
                            strOnlineContentText = @"[" + System.Net.WebUtility.HtmlEncode(strReporter) + @"]" + "<BR>" + strOnlineContentText;
                        }
                    }
                    else
                    {
                        strOnlineContentText = @"[" + System.Net.WebUtility.HtmlEncode(strReporter) + @"]" + "<BR>" + strOnlineContentText;
                    }
                }

                // The same shortening and notice as in the other method are applied, before
                // highlighting. The notice is therefore in both the plain text and the highlighted
                // text.
                String l_ResultText = StringUtil.LongArticleShorten(strOnlineContentText);
                if (l_ResultText.Length < strOnlineContentText.Length)
                {
                    l_ResultText += "\n\n" + @"<span id=""comment"" style='font-weight:bold;'>[기사 내용이 너무 길어서 모두 표시할 수 없습니다]</span>";
                    strOnlineContentText = l_ResultText;
                }


                // From here the method keeps two copies: strOnlineContentText stays free of
                // highlights, and l_strTemp gets the highlight spans.
                String l_strTemp = strOnlineContentText;

                if (strKeyword != "")
                {
                    Color l_ColorOriginal = window.setting.HighlightOnlineTextColor;
                    // The highlight colour is turned into RRGGBB hex, and the span style also gets
                    // underline when that setting is on.
                    String l_ColorString = String.Format("{0:X2}{1:X2}{2:X2}", l_ColorOriginal.R, l_ColorOriginal.G, l_ColorOriginal.B);

                    String l_SpanStyle = "<span id=\"highlight\" style='color:#" + l_ColorString + "; font-weight:bold;";
                    if (window.setting.bOnlineHighlightUnderlineEnable == true)
                    {
                        l_SpanStyle += " text-decoration:underline;'>";
                    }
                    else
                    {
                        l_SpanStyle += "'>";
                    }

                    // Keywords are split on spaces, with empty parts dropped. In each keyword, an
                    // underscore stands for a space inside a phrase.
                    String[] keywords = strKeyword.Split(new Char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);

                    List<string> listSpanReplace = new List<string>();
                    int nKeyCount = 0;
                    foreach (String keywordword1 in keywords)
                    {

                        // Each keyword first becomes a numbered token, and the tokens are replaced
                        // with spans only after all keywords are done. Without this second pass, a
                        // later keyword could match text inside the span markup added for an
                        // earlier keyword.
                        String keyword1 = keywordword1.Replace("_", " ");
                        String strKeywordSpan = "[KEY" + nKeyCount.ToString("D3") + "]";
                        String strKeywordActualHighlight = l_SpanStyle + keyword1 + "</span>";

                        // Matching is ordinal and case-sensitive, so only the exact keyword and
                        // its uppercase form are highlighted.
                        l_strTemp = l_strTemp.Replace(keyword1, strKeywordSpan);

                        // Each pair joins the token and its span with '◈'. A keyword containing
                        // '◈' splits into more than two parts and is skipped by the length check
                        // below.
                        String strKeywordReplacePair = strKeywordSpan + "◈" + strKeywordActualHighlight;

                        listSpanReplace.Add(strKeywordReplacePair);

                        // 덜 확정인 대소문자 변환 하이라이팅 품
                        if (keyword1.Equals(keyword1.ToUpper()) == false)
                        {
                            // 키워드를 대문자로 바꾼것
                            // 위에서 문자열 바꾸면서 증가시켰던 것 반드시 여기서도 똑같이 추가
                            nKeyCount++;

                            // The uppercase form gets its own token, so "ab cd" gives [KEY000] for
                            // ab, [KEY001] for AB, [KEY002] for cd and [KEY003] for CD. An
                            // all-uppercase keyword uses only one number.
                            strKeywordSpan = "[KEY" + nKeyCount.ToString("D3") + "]";
                            strKeywordActualHighlight = l_SpanStyle + keyword1.ToUpper() + "</span>";

                            l_strTemp = l_strTemp.Replace(keyword1.ToUpper(), strKeywordSpan);

                            strKeywordReplacePair = strKeywordSpan + "◈" + strKeywordActualHighlight;

                            listSpanReplace.Add(strKeywordReplacePair);
                        }

                        // The counter goes up once per keyword here, besides the extra step for an
                        // uppercase form. This keeps every token in one call different from the
                        // others.
                        nKeyCount++;
                    }
                    // Tokens are replaced in the order they were added, and each becomes its
                    // styled span with the original keyword text inside.
                    foreach (String keywordCombo in listSpanReplace)
                    {
                        String[] keywordPairs = keywordCombo.Split(new Char[] { '◈' }, StringSplitOptions.RemoveEmptyEntries);
                        if (keywordPairs.Length == 2)
                            l_strTemp = l_strTemp.Replace(keywordPairs[0], keywordPairs[1]);
                    }

                }
                // Newlines become "<BR>" again in both copies so that the paragraph splitting
                // below works on them. A "\r" before each newline stays in the text.
                strOnlineContentText = strOnlineContentText.Replace("\n", "<BR>");
                l_strTemp = l_strTemp.Replace("\n", "<BR>");

                // When this option is on, each pair of breaks is collapsed to one, so blank lines
                // between paragraphs disappear in both copies.
                if (window.setting.bOnlineArticle2LineTo1Line)
                {
                    strOnlineContentText = strOnlineContentText.Replace("<BR><BR>", "<BR>");
                    l_strTemp = l_strTemp.Replace("<BR><BR>", "<BR>");
                }
                Boolean bIsLocalLogoImagePath = false;
                String strLocalMediaLogoFilePath = "";
                // As in the other method, a logo path of "" means the media name is written as
                // text.
                strLocalMediaLogoFilePath = window.exlogoinfo.GetMediaLogoFilePath(nArticleMode, strMediaData);
                if (strLocalMediaLogoFilePath != "")
                {
                    bIsLocalLogoImagePath = true;
                }

                // The same compatibility-tag rule is used here: the tag is left out when
                // bCompatibleUse is false, a version earlier than 11 is pinned, and IE=edge is
                // used otherwise.
                String l_X_UA_Compatible_Publish = @"<meta http-equiv=""X-UA-Compatible"" content=""IE=edge""/>";
                if (window.setting.bCompatibleUse == false)
                {
                    l_X_UA_Compatible_Publish = "";
                }
                else
                {
                    if (window.li.IEMajorVersion < 11)
                        l_X_UA_Compatible_Publish = "<meta http-equiv=\"X-UA-Compatible\" content=\"IE=IE" + window.li.IEMajorVersion.ToString() + @"""/>";
                }

                ////////////// Option Code Snipet
                String l_strDateColor = @"000000";
                // These date, title and content style values build the saved-page stylesheet. The
                // literal defaults assigned just before them are overwritten straight away.
                Color l_DateColorOriginal = window.setting.colExtentedArticleDateDefaultFontColor;
                l_strDateColor = String.Format("{0:X2}{1:X2}{2:X2}", l_DateColorOriginal.R, l_DateColorOriginal.G, l_DateColorOriginal.B);
                String l_strDateFontName = "맑은 고딕";
                l_strDateFontName = window.setting.strExtentedArticleDateDefaultFontName;
                String l_strDateFontSize = "10";
                l_strDateFontSize = window.setting.nExtentedArticleDateDefaultFontSize.ToString();

                String l_strTitleColor = @"000000";
                Color l_TitleColorOriginal = window.setting.colExtentedArticleTitleDefaultFontColor;
                l_strTitleColor = String.Format("{0:X2}{1:X2}{2:X2}", l_TitleColorOriginal.R, l_TitleColorOriginal.G, l_TitleColorOriginal.B);
                String l_strTitleFontName = "맑은 고딕";
                l_strTitleFontName = window.setting.strExtentedArticleTitleDefaultFontName;
                String l_strTitleFontSize = "10";
                l_strTitleFontSize = window.setting.nExtentedArticleTitleDefaultFontSize.ToString();

                String l_strContentsColor = @"000000";
                Color l_ContentsColorOriginal = window.setting.colExtentedArticleContentsDefaultFontColor;
                l_strContentsColor = String.Format("{0:X2}{1:X2}{2:X2}", l_ContentsColorOriginal.R, l_ContentsColorOriginal.G, l_ContentsColorOriginal.B);
                String l_strContentsFontName = "맑은 고딕";
                l_strContentsFontName = window.setting.strExtentedArticleContentsDefaultFontName;
                String l_strContentsFontSize = "10";
                l_strContentsFontSize = window.setting.nExtentedArticleContentsDefaultFontSize.ToString();
                String l_strContentsLineSpace = "18";
                l_strContentsLineSpace = window.setting.nExtentedArticleContentsDefaultLineSpace.ToString();
                String l_strContentsParagraphSpace = "8";
                l_strContentsParagraphSpace = window.setting.nExtentedArticleContentsDefaultParagraphSpace.ToString();

                // Viewer part
                Color l_ColorOriginalView = window.setting.colOnlineArticleViewContentsDefaultFontColor;
                // These content-view fields are the same shared fields the other download sets,
                // and they style only the on-screen page.
                contentviewcolorstring = String.Format("{0:X2}{1:X2}{2:X2}", l_ColorOriginalView.R, l_ColorOriginalView.G, l_ColorOriginalView.B);
                contentviewfontname = window.setting.strOnlineArticleViewContentsDefaultFontName;
                contentviewfontsize = window.setting.nOnlineArticleViewContentsDefaultFontSize.ToString();
                contentviewlinespace = window.setting.nOnlineArticleViewContentsDefaultLineSpace.ToString();
                contentviewparagraphspace = window.setting.nOnlineArticleViewContentsDefaultParagraphLineSpace.ToString();
                contentviewmargin = window.setting.nOnlineArticleViewMargin.ToString();
                if (window.setting.bOnlineArticleViewContentsParagraphIndent == true)
                    contentvieparagraphindent = "10";
                else
                    contentvieparagraphindent = "0";

                // Save part
                // 저장되는 volatile HTML (서버에서 가져온)은 항상 고정 설정
                String l_strUpload = @"<html><head><meta http-equiv=""content-type"" content=""text/html; charset=utf-8"">" + "\r\n"
                    + l_X_UA_Compatible_Publish
                    + "\r\n"
                    + @"<style type=""text/css"">" + "\r\n"
                    + "body{width:590px; margin:0; padding:10; }" + "\r\n"
                    + @".ft_mg{font-family:"""
                    + l_strContentsFontName
                    + @""",Dotum,""돋움"",sans-serif; letter-spacing:-1px;}" + "\r\n"
                    + @"h3{font-family:"""
                    + l_strTitleFontName
                    + @""" font-weight:bold; font-size:"
                    + l_strTitleFontSize
                    + @"pt; color:#"
                    + l_strTitleColor
                    + @"; margin-bottom:10pt; }" + "\r\n"
                    + "p {float:left; width:100%; }" + "\r\n"
                    + @".cont{ font-size:"
                    + l_strContentsFontSize
                    + @"pt; color:#"
                    + l_strContentsColor
                    + @"; line-height:"
                    + l_strContentsLineSpace
                    + @"pt;mso-line-height-rule:exactly}" + "\r\n"
                    + ".contimg {text-align:center; float:left; width:100%; }" + "\r\n"
                    + ".contimg img {float:none; }" + "\r\n"
                    + ".logo{width:100%; float:left; font-size:20pt; font-weight:bold; color:#333; }" + "\r\n"
                    + ".logo img{float:left; border:0; height:26px; width:auto;}" + "\r\n"
                    + @".date{width:100%; float:left; text-align:right; font-size:"
                    + l_strDateFontSize
                    + @"pt; color:#"
                    + l_strDateColor
                    + @"; letter-spacing:0; font-family:"""
                    + l_strDateFontName
                    + @"""; }" + "\r\n"
                    + ".nbsp{width:100%; float:left; text-align:right; font-size:5pt; }" + "\r\n"
                    + ".writer{width:100%; float:left; margin-bottom:20px;}" + "\r\n"
                    + @".paragraph p{margin:0pt 0pt "
                    + l_strContentsParagraphSpace
                    + @"pt 0pt;}" + "\r\n"
                    + ".wrappd{padding:0px;}" + "\r\n"
                    + ".indent p{text-indent:0px;}" + "\r\n"
                    + "</style>\r\n</head>\r\n<body>\r\n";
                // This builds the on-screen head from the view settings, as in the other method.
                // The saved head above uses the fixed extended-article settings.
                String l_strView = @"<html><head><meta http-equiv=""content-type"" content=""text/html; charset=utf-8"">" + "\r\n"
                    + l_X_UA_Compatible_Publish
                    + "\r\n"
                    + @"<style type=""text/css"">" + "\r\n"
                    + "body{min-width:590px; max-width:800px; margin:0; padding:0;  }" + "\r\n"
                    + @".ft_mg{font-family:"""
                    + contentviewfontname
                    + @""",Dotum,""돋움"",sans-serif; letter-spacing:-1px;}" + "\r\n"
                    + @"h3{font-family:"""
                    + l_strTitleFontName
                    + @""" width:100%; float:left; margin:10px; font-weight: bold; font-size:"
                    + l_strTitleFontSize
                    + @"pt; color:#"
                    + l_strTitleColor
                    + @"; }" + "\r\n"
                    + "p {float:left; width:100%; }" + "\r\n"
                    + @".cont{ font-size:"
                    + contentviewfontsize
                    + @"pt; color:#"
                    + contentviewcolorstring
                    + @"; line-height:"
                    + contentviewlinespace
                    + @"%;}" + "\r\n"
                    + ".contimg {text-align:center; float:left; width:100%; }" + "\r\n"
                    + ".contimg img {float:none; }" + "\r\n"
                    + ".logo{width:100%; float:left; font-size:20pt; font-weight:bold; color:#333; }" + "\r\n"
                    + ".logo img{float:left; border:0; height:26px; width:auto;}" + "\r\n"
                    + @".date{width:100%; float:left; text-align:right; font-size:"
                    + l_strDateFontSize
                    + @"pt; color:#"
                    + l_strDateColor
                    + @"; letter-spacing:0; font-family:"""
                    + l_strDateFontName
                    + @"""; }" + "\r\n"
                    + ".nbsp{width:100%; float:left; text-align:right; font-size:1pt; line-height:10% }" + "\r\n"
                    + ".writer{width:100%; float:left; margin-bottom:20px;}" + "\r\n"
                    + @".paragraph p{margin:"
                    + contentviewparagraphspace + "px 0;"
                    + @"}" + "\r\n"
                    + @".wrappd{padding:"
                    + contentviewmargin + "px;"
                    + @"}" + "\r\n"
                    + @".indent p{text-indent:"
                    + contentvieparagraphindent + "px;"
                    + @"}" + "\r\n"
                    + "</style>\r\n</head>\r\n<body>\r\n";


                // This opens the wrapper div that l_strContentCodeEnd closes, so both must stay in
                // step.
                String l_strLogoAndDate = "";
                if (bIsLocalLogoImagePath == false)
                {
                    l_strLogoAndDate = "\r\n"
                        + @"<div class=""indent wrappd paragraph ft_mg"">" + "\r\n"
                        + @"<div class=""logo"">" + System.Net.WebUtility.HtmlEncode(strMediaData) + @"</div>" + "\r\n"
                        + @"<div class=""date"">" + System.Net.WebUtility.HtmlEncode(strOnlineContentDateTime) + @"</div>" + "\r\n"
                        + @"<div class=""nbsp"">&nbsp;</div>" + "\r\n";
                }
                else
                {
                    l_strLogoAndDate = "\r\n"
                        + @"<div class=""indent wrappd paragraph ft_mg"">" + "\r\n"
                        + @"<div class=""logo""><img src = """ + strLocalMediaLogoFilePath + @""" alt="""" /></div>" + "\r\n"
                        + @"<div class=""date"">" + System.Net.WebUtility.HtmlEncode(strOnlineContentDateTime) + @"</div>" + "\r\n"
                        + @"<div class=""nbsp"">&nbsp;</div>" + "\r\n";
                }

                // The title is HTML-encoded here. The body copies are inserted as markup.
                String l_strTitleAndReporter = @"<h3>" + System.Net.WebUtility.HtmlEncode(strOnlineContentTitle) + @"</h3>" + "\r\n";

                String l_strContentCodeBegin = @"<p class=""cont"">";
                String l_strContentCodeEnd = "</p>\r\n</div>\r\n</body>\r\n</html>";

                // Two bodies are built: one from the plain text and one from the highlighted copy.
                // Each gets the same image and paragraph splitting below.
                String l_strContentsBody = l_strContentCodeBegin + strOnlineContentText + l_strContentCodeEnd;
                String l_strContentsBody4View = l_strContentCodeBegin + l_strTemp + l_strContentCodeEnd;

                // Image tags start their own centered paragraph in both bodies, as in the other
                // method.
                l_strContentsBody = l_strContentsBody.Replace("<img", @"</p>" + "\r\n" + @"<p class=""contimg""><img");
                l_strContentsBody4View = l_strContentsBody4View.Replace("<img", @"</p>" + "\r\n" + @"<p class=""contimg""><img");

                // The double break is replaced before the single break so that no empty paragraph
                // appears. If the 2-to-1 option already ran, no double breaks remain at this
                // point.
                l_strContentsBody = l_strContentsBody.Replace("<BR><BR>", @"</p>" + "\r\n" + @"<p class=""cont"">");
                l_strContentsBody4View = l_strContentsBody4View.Replace("<BR><BR>", @"</p>" + "\r\n" + @"<p class=""cont"">");

                l_strContentsBody = l_strContentsBody.Replace("<BR>", @"</p>" + "\r\n" + @"<p class=""cont"">");
                l_strContentsBody4View = l_strContentsBody4View.Replace("<BR>", @"</p>" + "\r\n" + @"<p class=""cont"">");

                // The on-screen page uses the plain body only when highlighting is turned off.
                if (window.setting.bDisableOnlineSearchArticleHighlight)
                {
                    strOnlineArticleViewHTML = l_strView + l_strLogoAndDate + l_strTitleAndReporter + l_strContentsBody;
                }
                else
                {
                    strOnlineArticleViewHTML = l_strView + l_strLogoAndDate + l_strTitleAndReporter + l_strContentsBody4View;
                }
                // The saved page always uses the highlighted body, whatever the highlight setting.
                // When strKeyword is empty, the two bodies are the same.
                strOnlineArticleHTML = l_strUpload + l_strLogoAndDate + l_strTitleAndReporter + l_strContentsBody4View;

                // The plain-text copy comes from the unhighlighted text. Its breaks are removed,
                // not turned back into newlines, so the lines run together.
                strOnlineContentText = strOnlineContentText.Replace("<BR>", "");

                // Each "<img ... >" tag is removed in the same way as in the other method.
                while (true)
                {
                    int nImgTagTextAt = strOnlineContentText.IndexOf("<img");
                    if (nImgTagTextAt < 0)
                    {
                        break;
                    }
                    int nImgTagEndAt = strOnlineContentText.IndexOf(">", nImgTagTextAt + 4);
                    strOnlineContentText = strOnlineContentText.Remove(nImgTagTextAt, nImgTagEndAt - nImgTagTextAt + 1);
                }

                // This replaces the strOnlineArticleContents value set during parsing, so the
                // final value is the decoded plain text with the reporter prefix and any
                // shortening notice.
                strOnlineArticleContents = System.Net.WebUtility.HtmlDecode(strOnlineContentText.Trim());
            }
            catch (Exception ex)
            {
                // An exception here leaves strOnlineArticleHTML as it was, so a later call can
                // retry the download.
                System.Diagnostics.Trace.WriteLine(ex.Message);
                bWorkingDownloadOnlineArticleData = false;
                return false;
            }

            // The time is recorded, the finished flag is set, and the busy flag is cleared.
            // IsLineArranged is reset so that layout is redone.
            timeImageDown = DateTime.Now;
            bDownloadSearchArticleEnd = true;
            bWorkingDownloadOnlineArticleData = false;

            IsLineArranged = false;

            return true;
        }
    }
}
