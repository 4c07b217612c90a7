/*
 * Refreshes one article's online content and rebuilds its HTML. Both refresh methods clear the
 * busy flag, re-download through one of two download methods chosen by
 * ShowOnlineSearchArticleContextViewEnable, and can then delete the cached image, its numbered
 * crop variants, the per-serial temp folder and the scrap .eaz/.html files.
 * ReturnToOriginalOnlineArticleData first detaches every placed FennevelArticle through
 * RemoveFennevelArticle, then starts the awaitable refresh on the thread pool.
 * RemoveKeywordHighlight returns the stored HTML with two kinds of highlight spans unwrapped.
 * AirNewsArticleMakeHtmlData turns the plain-text body into a view HTML and a scrap HTML, guarded
 * by bWorkingDownloadOnlineArticleData.
 */
using System;
using System.Net;
using System.Drawing;
using System.Net.Http;
using System.Net.Http.Headers;
using System.IO;
using System.Windows;
using System.Windows.Media;
using System.Collections.Generic;
using System.Windows.Media.Effects;
using System.ComponentModel;
using System.Threading.Tasks;
using System.Xml.Serialization;
using System.Security.Cryptography;
using System.IO.Compression;
using System.Diagnostics;
using System.Windows.Controls;

using System.Web;




namespace TelriTix
{
    public partial class Article : INotifyPropertyChanged
    {
        /// <summary>
        /// Because this method is async void, callers cannot await it or learn whether the download
        /// worked. Every exception from the download or the cleanup is caught and logged below.
        /// bFileDel chooses whether local files are deleted after the download.
        /// </summary>
        public async void RefreshOnlineArticleData(Boolean bFileDel)
        {
            try
            {
                // Clearing the busy flag first lets a new run start even if an earlier one left it
                // set. AirNewsArticleMakeHtmlData returns at once while this flag is true.
                bWorkingDownloadOnlineArticleData = false;

                // 일반 미디어 기사일 경우는 DownloadOnlineSearchArticleData(), airnews 기사일 경우는 DownloadOnlineSearchArticleDataNoText() 이다.
                if (this.ShowOnlineSearchArticleContextViewEnable == true)
                {
                    await this.DownloadOnlineSearchArticleData(true);
                }
                else
                {
                    await this.DownloadOnlineSearchArticleDataNoText();
                }

                //파일 지우기
                if (bFileDel)
                {
                    // The path is captured before the field is blanked, because the crop-variant
                    // names below are derived from it.
                    String sDel = this.strArticleImageLocalPath;

                    if (File.Exists(sDel))
                    {
                        try
                        {
                            File.Delete(sDel);
                        }
                        catch (Exception ex)
                        {
                            Trace.WriteLine(ex.Message);
                        }
                    }
                    // The field is blanked whether or not the delete succeeded, so the article no
                    // longer refers to the old image file.
                    this.strArticleImageLocalPath = "";
                    // Path.GetExtension returns an empty string for a path with no extension, and
                    // in that case the crop-variant loop is skipped.
                    String ext = Path.GetExtension(sDel);

                    if (ext != "")
                    {
                        // Only indices 0 to 39 are probed. A crop variant numbered 40 or higher is
                        // left on disk.
                        for (int i = 0; i < 40; i++)
                        {
                            // D4 pads the index to four digits. For a.jpg and i = 7 this gives
                            // a_cr0007.jpg, so the names probed run from a_cr0000.jpg to
                            // a_cr0039.jpg.
                            String tSec = sDel.Replace(ext, "_cr" + i.ToString("D4") + ext);
                            if (File.Exists(tSec))
                            {
                                try
                                {
                                    File.Delete(tSec);
                                }
                                catch (Exception ex)
                                {
                                    Trace.WriteLine(ex.Message);
                                }
                            }
                        }
                    }

                    // The per-article temp folder is keyed by strSerial. Its three known files are
                    // deleted one by one, then the folder itself is removed recursively.
                    String datapath = window.li.strTempPath + Path.DirectorySeparatorChar + this.strSerial;
                    String datapath1 = datapath + Path.DirectorySeparatorChar + "data.html";
                    String datapath2 = datapath + Path.DirectorySeparatorChar + "data_view.html";
                    String datapath3 = datapath + Path.DirectorySeparatorChar + "data.rtf";


                    // Scrap copies sit directly in strScrapArticlePath, named after the serial
                    // with .eaz and .html extensions.
                    String datapath5 = window.li.strScrapArticlePath + Path.DirectorySeparatorChar + this.strSerial + ".eaz";
                    String datapath6 = window.li.strScrapArticlePath + Path.DirectorySeparatorChar + this.strSerial + ".html";

                    // These deletes have no inner try, unlike the image deletes. A locked file
                    // throws to the outer catch and the remaining deletes are skipped.
                    if (File.Exists(datapath1))
                    {
                        File.Delete(datapath1);
                    }
                    if (File.Exists(datapath2))
                    {
                        File.Delete(datapath2);
                    }
                    if (File.Exists(datapath3))
                    {
                        File.Delete(datapath3);
                    }
                    if (File.Exists(datapath5))
                    {
                        File.Delete(datapath5);
                    }
                    if (File.Exists(datapath6))
                    {
                        File.Delete(datapath6);
                    }

                    if (Directory.Exists(datapath))
                    {
                        // The recursive delete also removes any other files or subfolders left
                        // under the serial folder.
                        Directory.Delete(datapath, true);
                    }
                }
            }
            catch (Exception e)
            {
                // The HResult is written as eight hex digits, so -2147467259 prints as 0x80004005.
                // The other exception fields follow, one log line each.
                Trace.WriteLine(e.Message);
                Log4NetUtil.LogMessageToFile(LogLevel.Error, e.Message + " (Error Code : 0x" + e.HResult.ToString("X8") + ")");
                Log4NetUtil.LogMessageToFile(LogLevel.Error, " - HelpLink : " + e.HelpLink);
                Log4NetUtil.LogMessageToFile(LogLevel.Error, " - Source : " + e.Source);
                Log4NetUtil.LogMessageToFile(LogLevel.Error, " - StackTrace  : " + e.StackTrace);
                Log4NetUtil.LogMessageToFile(LogLevel.Error, " - TargetSite  : " + e.TargetSite);
            }
            finally
            {

            }
        }

        /// <summary>
        /// This is the awaitable twin of RefreshOnlineArticleData, with the same cleanup. It
        /// returns the download result, or false if anything throws, including a cleanup failure
        /// after a successful download.
        /// </summary>
        public async Task<bool> RefreshOnlineArticleDataThread(Boolean bFileDel)
        {
            try
            {
                bWorkingDownloadOnlineArticleData = false;

                Boolean bret = false;
                // 일반 미디어 기사일 경우는 DownloadOnlineSearchArticleData(), airnews 기사일 경우는 DownloadOnlineSearchArticleDataNoText() 이다.
                if(this.ShowOnlineSearchArticleContextViewEnable == true)
                {
                    // This is the same branch as the async void version; only the boolean result
                    // is kept here.
                    bret = await this.DownloadOnlineSearchArticleData(true);
                }
                else
                {
                    bret = await this.DownloadOnlineSearchArticleDataNoText();
                }

                
                //파일 지우기
                if (bFileDel)
                {
                    String sDel = this.strArticleImageLocalPath;

                    if (File.Exists(sDel))
                    {
                        try
                        {
                            File.Delete(sDel);
                        }
                        catch (Exception ex)
                        {
                            Trace.WriteLine(ex.Message);
                        }
                    }
                    this.strArticleImageLocalPath = "";
                    String ext = Path.GetExtension(sDel);

                    if (ext != "")
                    {
                        for (int i = 0; i < 40; i++)
                        {
                            // The crop-variant names are derived the same way as in
                            // RefreshOnlineArticleData, e.g. a.jpg with i = 12 gives a_cr0012.jpg.
                            String tSec = sDel.Replace(ext, "_cr" + i.ToString("D4") + ext);
                            if (File.Exists(tSec))
                            {
                                try
                                {
                                    File.Delete(tSec);
                                }
                                catch (Exception ex)
                                {
                                    Trace.WriteLine(ex.Message);
                                }
                            }
                        }
                    }

                    String datapath = window.li.strTempPath + Path.DirectorySeparatorChar + this.strSerial;
                    String datapath1 = datapath + Path.DirectorySeparatorChar + "data.html";
                    String datapath2 = datapath + Path.DirectorySeparatorChar + "data_view.html";
                    String datapath3 = datapath + Path.DirectorySeparatorChar + "data.rtf";

                    String datapath5 = window.li.strScrapArticlePath + Path.DirectorySeparatorChar + this.strSerial + ".eaz";
                    String datapath6 = window.li.strScrapArticlePath + Path.DirectorySeparatorChar + this.strSerial + ".html";

                    if (File.Exists(datapath1))
                    {
                        File.Delete(datapath1);
                    }
                    if (File.Exists(datapath2))
                    {
                        File.Delete(datapath2);
                    }
                    if (File.Exists(datapath3))
                    {
                        File.Delete(datapath3);
                    }
                    if (File.Exists(datapath5))
                    {
                        File.Delete(datapath5);
                    }
                    if (File.Exists(datapath6))
                    {
                        File.Delete(datapath6);
                    }

                    if (Directory.Exists(datapath))
                    {
                        Directory.Delete(datapath, true);
                    }
                }
                // The download result is returned only after the cleanup ends, so an awaiting
                // caller sees the files already removed.
                return bret;
            }
            catch (Exception e)
            {
                Trace.WriteLine(e.Message);
                Log4NetUtil.LogMessageToFile(LogLevel.Error, e.Message + " (Error Code : 0x" + e.HResult.ToString("X8") + ")");
                Log4NetUtil.LogMessageToFile(LogLevel.Error, " - HelpLink : " + e.HelpLink);
                Log4NetUtil.LogMessageToFile(LogLevel.Error, " - Source : " + e.Source);
                Log4NetUtil.LogMessageToFile(LogLevel.Error, " - StackTrace  : " + e.StackTrace);
                Log4NetUtil.LogMessageToFile(LogLevel.Error, " - TargetSite  : " + e.TargetSite);
            }
            finally
            {

            }

            // This line is reached only after the catch block has logged an exception.
            return false;
        }

        // 스크랩되어 있는 기사를 원래 기사로 복귀시킬때 사용됨
        public void ReturnToOriginalOnlineArticleData()
        {
            try
            {
                // The user is asked to confirm only when the article has placed copies. With none,
                // the refresh starts without a prompt.
                if (colFennevelArticle.Count > 0)
                {
                    // Any answer other than Yes returns before anything is removed, and the
                    // refresh is skipped too.
                    if (MessageBoxResult.Yes != CustomMessageBox.Show("용지에 배치된 해당 기사가 삭제됩니다. 계속 진행하시겠습니까?",
                                    Default.MESSAGEBOX_HEADER,
                                    MessageBoxButton.YesNo,
                                    MessageBoxImage.Asterisk, true)) return;

                    foreach (FennevelArticle da in colFennevelArticle)
                    {
                        RemoveFennevelArticle(da);
                    }
                    // The collection is emptied in one step after every copy has been detached,
                    // and bound views are then notified once.
                    colFennevelArticle.Clear();
                    OnPropertyChanged("colFennevelArticle");
                }
                // Task.Run starts the download and file deletion on a thread-pool thread without
                // awaiting it. UserEditedOnlineArticle is reset at once, before the refresh
                // finishes, and the returned bool is not observed.
                Task.Run(() => RefreshOnlineArticleDataThread(true));
                this.UserEditedOnlineArticle = false;
            }
            catch (Exception e)
            {
                Log4NetUtil.LogMessageToFile(LogLevel.Error, e.Message + " (Error Code : 0x" + e.HResult.ToString("X8") + ")");
                Log4NetUtil.LogMessageToFile(LogLevel.Error, " - HelpLink : " + e.HelpLink);
                Log4NetUtil.LogMessageToFile(LogLevel.Error, " - Source : " + e.Source);
                Log4NetUtil.LogMessageToFile(LogLevel.Error, " - StackTrace  : " + e.StackTrace);
                Log4NetUtil.LogMessageToFile(LogLevel.Error, " - TargetSite  : " + e.TargetSite);
            }
            finally
            {

            }
        }



        public void RemoveFennevelArticle(FennevelArticle da)
        {
            try
            {
                // The article and its thumbnail copy are both uninitialised before any collection
                // is changed.
                da.UnInitFennevelArticle();
                if (da.ThumbnailArticle != null) da.ThumbnailArticle.UnInitFennevelArticle();

                // 기사를 되돌린다. 
                ScrapWorkUtil.AddScrapFennevelArticleWork(da, null, null, null, null, false, null, null, null, null, null, null, -1);

                // 해당 기사에 종속되어 있는 다햄이 기사가 있다면 모두 삭제한다.
                if (da.colFennevelArticle.Count > 0)
                {
                    // The loop walks a copy of the list. When a child's ParentArticle is da
                    // itself, the removal changes the list being enumerated, and a direct foreach
                    // over it would throw.
                    foreach (FennevelArticle daRemove in new List<FennevelArticle>(da.colFennevelArticle))
                    {
                        daRemove.ParentArticle.colFennevelArticle.Remove(daRemove);
                        daRemove.ParentArticle.OnPropertyChanged("colFennevelArticle");
                    }
                }
                                                
                #region 스크랩된 기사를 스크랩된 용지에서 제거하거나 최초의 스크랩보드에 배치된 스크랩된 기사를 새로운 용지에 배치하도록함

                // 스크랩된 기사가 있는 스크랩된 용지(스크랩보드)에서 다햄이 제거되었음
                // 스크랩보드에 관련된 ScrapArticle을 제거한다.
                if (da.ParentScrapPage != null)
                {
                    // The thumbnail is kept in a separate list on the same page, so it is removed
                    // from there as well.
                    da.ParentScrapPage.colScrapArticle.Remove(da);
                    if (da.ThumbnailArticle != null)
                        da.ParentScrapPage.colScrapArticleThumb.Remove(da.ThumbnailArticle);
                }
                else  // 새로운 용지에 최초 배치되어 있는 스크랩된 기사 : 스크랩보드에 가지 못한 상태
                {
                    // An article that has not reached any scrap page is taken off the shared
                    // canvas list instead.
                    window.scrapData.colOnScrapCanvasArticle.Remove(da);
                    window.scrapData.OnPropertyChanged("colOnScrapCanvasArticle");
                }
                #endregion


                // Change notifications are raised only after all removals, so bindings refresh
                // against the final state.
                if (Parent_ScrapGroup != null)
                    Parent_ScrapGroup.OnPropertyChanged("colScrapArticle");
                if (da.ParentScrapPage != null)
                {
                    da.ParentScrapPage.OnPropertyChanged("colScrapArticle");
                    da.ParentScrapPage.OnPropertyChanged("colScrapArticleThumb");
                }
            }
            catch (Exception e)
            {
                Trace.WriteLine(e.Message);
                Log4NetUtil.LogMessageToFile(LogLevel.Error, e.Message + " (Error Code : 0x" + e.HResult.ToString("X8") + ")");
                Log4NetUtil.LogMessageToFile(LogLevel.Error, " - HelpLink : " + e.HelpLink);
                Log4NetUtil.LogMessageToFile(LogLevel.Error, " - Source : " + e.Source);
                Log4NetUtil.LogMessageToFile(LogLevel.Error, " - StackTrace  : " + e.StackTrace);
                Log4NetUtil.LogMessageToFile(LogLevel.Error, " - TargetSite  : " + e.TargetSite);
            }
            finally
            {

            }

        }


        /// <summary>
        /// The method works on a copy of _strOnlineArticleHTML and returns the result; the field
        /// itself is left unchanged.
        /// </summary>
        public string RemoveKeywordHighlight()
        {
            string retstr = _strOnlineArticleHTML;



            // The first form is a span whose opening tag starts with id="highlight" and may carry
            // more attributes. That is why the end of the tag is found by the next '>'.
            string strstart = "<span id=\"highlight\"";

            while (true)
            {
                int s1 = retstr.IndexOf(strstart);
                if (s1 < 0) break;

                int e1 = retstr.IndexOf(">", (s1 + strstart.Length));

                // sourcestr is the whole opening tag, for example <span id="highlight" class="k">.
                string sourcestr = retstr.Substring(s1, (e1 - s1) + 1);

                // e1 is reused for the first </span> after the opening tag. The +7 below is the
                // length of </span>.
                e1 = retstr.IndexOf("</span>", (s1 + strstart.Length));

                // For ab<span id="highlight">key</span>cd, allstr is the whole span and deststr
                // ends up as key, so retstr becomes abkeycd.
                string allstr = retstr.Substring(s1, (e1 - s1) + 7);

                string deststr = allstr.Replace(sourcestr, "");
                deststr = deststr.Replace("</span>", "");

                // Replace swaps every identical occurrence at once. Each pass removes at least the
                // span that was found, and the loop ends when no opening tag is left.
                retstr = retstr.Replace(allstr, deststr);
            }

            // The second form is an inline-styled span. Only this exact style string, with this
            // exact spacing and quoting, is matched.
            string strstart2 = "<span style='color:red; font-weight:bold; text-decoration:underline;'>";

            if (retstr.IndexOf(strstart2) != -1)
            {
                while (true)
                {
                    int s1 = retstr.IndexOf(strstart2);
                    if (s1 < 0) break;

                    int e1 = retstr.IndexOf("</span>", (s1 + strstart2.Length));

                    string allstr = retstr.Substring(s1, (e1 - s1) + 7);

                    string deststr = allstr.Replace(strstart2, "");
                    deststr = deststr.Replace("</span>", "");

                    retstr = retstr.Replace(allstr, deststr);
                }
            }

            return retstr;
        }



        // 본문 데이터(strOnlineArticleContents)로 보기용 HTML과 스크랩용 HTML을 만든다.
        public void AirNewsArticleMakeHtmlData()
        {
            // Reentry guard. Every return below clears the flag again.
            if (this.bWorkingDownloadOnlineArticleData == true) return;

            // The flag stays set for the whole build and is cleared on every exit path.
            this.bWorkingDownloadOnlineArticleData = true;

            // When bDownSate is true the method does nothing, and bDownloadSearchArticleEnd keeps
            // its current value.
            if (this.bDownSate == true)
            {
                this.bWorkingDownloadOnlineArticleData = false;
                return;
            }
           
            // A non-empty strOnlineArticleHTML counts as already built: the end flag is set and
            // nothing is regenerated. Only an empty string triggers a build.
            if ( this.strOnlineArticleHTML == "" )
                this.bDownloadSearchArticleEnd = false;
            else
            {
                this.bDownloadSearchArticleEnd = true;
                this.bWorkingDownloadOnlineArticleData = false;
                return;
            }

            try
            {
                // The text is trimmed and HTML-encoded, then newlines become <BR> and carriage
                // returns are dropped. Encoding must come first, or the inserted tag would be
                // escaped. For example a<b followed by CRLF and c becomes a&lt;b<BR>c.
                string content = this.strOnlineArticleContents;
                content = StringUtil.StringTrimEx(content);
                content = WebUtility.HtmlEncode(content);
                content = content.Replace("\n", "<BR>");
                content = content.Replace("\r", "");

                bool bMediaLogoValid = false;
                String strMediaLogoName = "";

                // An empty logo path means there is no logo file, and the media name is then shown
                // as text.
                strMediaLogoName = window.exlogoinfo.GetMediaLogoFilePath(nArticleMode, strMediaData);

                if (strMediaLogoName != "")
                {
                    bMediaLogoValid = true;
                }

                String strMediaDateTemp = this.strMediaDate;

                bool bUseCompatibleView = window.setting.bCompatibleUse;

                // The compatibility meta tag is omitted when the setting is off. It is IE=edge
                // when the installed major version is 11 or more, and otherwise it is pinned to
                // that version, so version 9 gives IE=IE9.
                string headrstr = "<meta http-equiv=\"X-UA-Compatible\" content=\"IE=edge\"/>";

                if (bUseCompatibleView == false)
                {
                    headrstr = "";
                }
                else
                {
                    if (window.li.IEMajorVersion < 11)
                    {
                        headrstr = "<meta http-equiv=\"X-UA-Compatible\" content=\"IE=IE" + window.li.IEMajorVersion.ToString() + "\"/>";
                    }
                }

                // Colours are written as six hex digits without '#', so R=255, G=128, B=0 gives
                // FF8000. The literal defaults are overwritten by the settings straight away.
                string ndcolordate = @"000000";
                System.Drawing.Color coltempcolor = window.setting.colExtentedArticleDateDefaultFontColor;
                ndcolordate = string.Format("{0:X2}{1:X2}{2:X2}", coltempcolor.R, coltempcolor.G, coltempcolor.B);
                string ndfontnamedate = "맑은 고딕";
                ndfontnamedate = window.setting.strExtentedArticleDateDefaultFontName;
                string ndfontsizedate = "10";
                ndfontsizedate = window.setting.nExtentedArticleDateDefaultFontSize.ToString();

                string ndcolortitle = @"000000";
                coltempcolor = window.setting.colExtentedArticleTitleDefaultFontColor;
                ndcolortitle = string.Format("{0:X2}{1:X2}{2:X2}", coltempcolor.R, coltempcolor.G, coltempcolor.B);
                string ndfontnametitle = "맑은 고딕";
                ndfontnametitle = window.setting.strExtentedArticleTitleDefaultFontName;
                string ndfontsizetitle = "10";
                ndfontsizetitle = window.setting.nExtentedArticleTitleDefaultFontSize.ToString();

                string ndcolorcontents = @"000000";
                coltempcolor = window.setting.colExtentedArticleContentsDefaultFontColor;
                ndcolorcontents = string.Format("{0:X2}{1:X2}{2:X2}", coltempcolor.R, coltempcolor.G, coltempcolor.B);
                string ndfontnamecontents = "맑은 고딕";
                ndfontnamecontents = window.setting.strExtentedArticleContentsDefaultFontName;
                string ndfontsizecontents = "10";
                ndfontsizecontents = window.setting.nExtentedArticleContentsDefaultFontSize.ToString();
                string ndparagraphspace = "8";
                ndparagraphspace = window.setting.nExtentedArticleContentsDefaultParagraphSpace.ToString();

                coltempcolor = window.setting.colOnlineArticleViewContentsDefaultFontColor;


                // These view values go into instance fields rather than locals, so they keep the
                // last view settings used by a build.
                contentviewcolorstring = string.Format("{0:X2}{1:X2}{2:X2}", coltempcolor.R, coltempcolor.G, coltempcolor.B);
                contentviewfontname = window.setting.strOnlineArticleViewContentsDefaultFontName;
                contentviewfontsize = window.setting.nOnlineArticleViewContentsDefaultFontSize.ToString();
                contentviewlinespace = window.setting.nOnlineArticleViewContentsDefaultLineSpace.ToString();
                contentviewparagraphspace = window.setting.nOnlineArticleViewContentsDefaultParagraphLineSpace.ToString();
                contentviewmargin = window.setting.nOnlineArticleViewMargin.ToString();
                // Paragraph indent is either 10px or 0px; it is not a configurable amount.
                if (window.setting.bOnlineArticleViewContentsParagraphIndent == true)
                {
                    contentvieparagraphindent = "10";
                }
                else
                {
                    contentvieparagraphindent = "0";
                }


                // The scrap stylesheet uses a fixed 590px body, no wrapper padding and no indent,
                // with the contents font, size and colour from the extended-article settings.
                string styleSheet = @"<html><head><meta http-equiv=""content-type"" content=""text/html; charset=utf-8"">" + "\r\n" +
                                        headrstr + "\r\n" +
                                        "<style type=\"text/css\">\r\n" +
                                        "body{width:590px; margin:0; padding:10; }\r\n" +
                                        ".ft_mg{font-family:\"" + ndfontnamecontents + "\",Dotum,\"돋움\",sans-serif; letter-spacing:-1px;}\r\n" +
                                        "h3{font-family:\"" + ndfontnametitle + "\" width:100%; float:left; margin:10px; font-weight: bold; font-size:" + ndfontsizetitle + "pt; color:#" + ndcolortitle + "; }\r\n" +
                                        "p {float:left; width:100%; }\r\n" +
                                        ".cont{ font-size:" + ndfontsizecontents + "pt; color:#" + ndcolorcontents + "; line-height:" + contentviewlinespace + "%;}\r\n" +
                                        ".contimg {text-align:center; float:left; width:100%; }\r\n" +
                                        ".contimg img {float:none; }\r\n" +
                                        ".logo{width:100%; float:left; font-size:20pt; font-weight:bold; color:#333; }\r\n" +
                                        ".logo img{float:left; border:0; height:26px; width:auto;}\r\n" +
                                        ".date{width:100%; float:left; text-align:right; font-size:" + ndfontsizedate + "pt; color:#" + ndcolordate + "; letter-spacing:0; font-family:\"" + ndfontnamedate + "\"; }\r\n" +
                                        ".nbsp{width:100%; float:left; text-align:right; font-size:1pt; line-height:10% }\r\n" +
                                        ".writer{width:100%; float:left; margin-bottom:20px;}\r\n" +
                                        ".paragraph p{margin:0pt 0pt " + ndparagraphspace + "pt 0pt;}\r\n" +
                                        ".wrappd{padding:0px;}\r\n" +
                                        ".indent p{text-indent:0px;}\r\n" +
                                        "</style>\r\n</head>\r\n<body>\r\n";


                // The view stylesheet takes font, size, colour, paragraph spacing, padding and
                // indent from the view settings. It lets the body width vary from 590px to 800px.
                string styleSheetView = @"<html><head><meta http-equiv=""content-type"" content=""text/html; charset=utf-8"">" + "\r\n" +
                                        headrstr + "\r\n" +
                                        "<style type=\"text/css\">\r\n" +
                                        "body{min-width:590px; max-width:800px; margin:0; padding:0;  }\r\n" +
                                        ".ft_mg{font-family:\"" + contentviewfontname + "\",Dotum,\"돋움\",sans-serif; letter-spacing:-1px;}\r\n" +
                                        "h3{font-family:\"" + ndfontnametitle + "\" font-weight:bold; font-size:" + ndfontsizetitle + "pt; color:#" + ndcolortitle + "; margin-bottom:10pt; }\r\n" +
                                        "p {float:left; width:100%; }\r\n" +
                                        ".cont{ font-size:" + contentviewfontsize + "pt; color:#" + contentviewcolorstring + "; line-height:" + contentviewlinespace + "%;}\r\n" +
                                        ".contimg {text-align:center; float:left; width:100%; }\r\n" +
                                        ".contimg img {float:none; }\r\n" +
                                        ".logo{width:100%; float:left; font-size:20pt; font-weight:bold; color:#333; }\r\n" +
                                        ".logo img{float:left; border:0; height:26px; width:auto;}\r\n" +
                                        ".date{width:100%; float:left; text-align:right; font-size:" + ndfontsizedate + "pt; color:#" + ndcolordate + "; letter-spacing:0; font-family:\"" + ndfontnamedate + "\"; }\r\n" +
                                        ".nbsp{width:100%; float:left; text-align:right; font-size:5pt; }\r\n" +
                                        ".writer{width:100%; float:left; margin-bottom:20px;}\r\n" +
                                        ".paragraph p{margin:0pt 0pt " + contentviewparagraphspace + "pt 0pt;}\r\n" +
                                        ".wrappd{padding:" + contentviewmargin + "px;}\r\n" +
                                        ".indent p{text-indent:" + contentvieparagraphindent + "px;}\r\n" +
                                        "</style>\r\n</head>\r\n<body>\r\n";

                string logostr = "";

                if (bMediaLogoValid == false)
                {
                    // The media name and date are HTML-encoded. The wrapper div opened here is
                    // closed at the end of contentstr, which ties these pieces together.
                    logostr = "\r\n" + @"<div class=""indent wrappd paragraph ft_mg"">" + "\r\n" +
                                            @"<div class=""logo"">" + WebUtility.HtmlEncode(strMediaData) + @"</div>" + "\r\n" +
                                            @"<div class=""date"">" + WebUtility.HtmlEncode(strMediaDateTemp) + @"</div>" + "\r\n" +
                                            @"<div class=""nbsp"">&nbsp;</div>" + "\r\n";
                }
                else
                {
                    // The logo image takes the place of the media name text. The date row is the
                    // same in both branches.
                    logostr = "\r\n" + @"<div class=""indent wrappd paragraph ft_mg"">" + "\r\n" +
                                            @"<div class=""logo""><img src = """ + strMediaLogoName + @""" alt="""" /></div>" + "\r\n" +
                                            @"<div class=""date"">" + WebUtility.HtmlEncode(strMediaDateTemp) + "</div>" + "\r\n" +
                                            @"<div class=""nbsp"">&nbsp;</div>" + "\r\n";
                }

                string titlestr = @"<h3>" + WebUtility.HtmlEncode(this.strTitle) + "</h3>\r\n";

                // This original-article link row is added only to the view HTML, never to the
                // scrap HTML.
                string newsurlstr = @"<div class=""date""><a href=""" + WebUtility.HtmlEncode(this.strOnlineArticleURL) + @""" target='_blank'>[원문보기]</a></div>" + "\r\n";

                // For Naver-search media that has a reference link, two links are shown, with the
                // collected-source link first.
                if (IsNaverSearchMedia && this.OnlineRefLink != "")
                {
                    newsurlstr = @"<div class=""date""><a href=""" + WebUtility.HtmlEncode(this.OnlineRefLink) + @""" target='_blank'>[수집 원문보기]</a>&nbsp;&nbsp;<a href=""" + WebUtility.HtmlEncode(this.strOnlineArticleURL) + @""" target='_blank'>[원문보기]</a></div>" + "\r\n";
                }

                string contentstr = "";

                // With no image URL the body is only text paragraphs. Otherwise an image paragraph
                // comes first, and a fixed fallback image is loaded if the image fails.
                if (this.strAirNewsImageUrl == "")
                {
                    contentstr = @"<p class=""cont"">" + content + "</p>\r\n</div>\r\n</body>\r\n</html>";
                }
                else
                {
                    contentstr = @"<p class=""contimg""><img src=""" + WebUtility.HtmlEncode(this.strAirNewsImageUrl) + @""" style=""display:block;margin-left:auto;margin-right:auto;max-width:300;max-height:600;"" onError = ""this.src='http://203.0.113.10/Logo/messages/default.jpg'"" /></p>" + @"<p class=""cont"">" + content + "</p>\r\n</div>\r\n</body>\r\n</html>";
                }

                // 줄바꿈(<BR>)은 문단으로 바꾼다.
                contentstr = contentstr.Replace(@"<BR><BR>", @"</p>" + "\r\n" + @"<p class=""cont"">");
                // Double <BR> is replaced first, so a blank line becomes one paragraph break
                // rather than an empty paragraph. For example a<BR><BR>b<BR>c yields three cont
                // paragraphs: a, b and c.
                contentstr = contentstr.Replace(@"<BR>", @"</p>" + "\r\n" + @"<p class=""cont"">");



                // Both outputs share the logo, title and body. Only the view version gets the view
                // stylesheet and the link row.
                strOnlineArticleViewHTML = styleSheetView + logostr + titlestr + newsurlstr + contentstr;
                strOnlineArticleHTML = styleSheet + logostr + titlestr + contentstr;
            }
            catch (Exception e)
            {
                Trace.WriteLine(e.Message);
                // On failure the end flag stays false and the busy flag is cleared, so a later
                // call tries again.
                this.bWorkingDownloadOnlineArticleData = false;
                return;
            }

            // The build time and the end flag are set only when no exception occurred, so together
            // they mark a successful build.
            this.timeImageDown = DateTime.Now;
            this.bDownloadSearchArticleEnd = true;
            this.bWorkingDownloadOnlineArticleData = false;


            return;

        }
    }

}
