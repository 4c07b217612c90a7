/*
 * Rebuilds one scrap Article from an XML node, reading each child element by name and copying its
 * inner text onto the article only when that element exists. The article's mode, read first,
 * decides two things: where the article object comes from, and which groups of fields are read. A
 * PaperArticle is fetched or added by serial through GetorAddArticlebySerial, while every other
 * mode gets a new Article. Along the way the method checks for a duplicate serial in scrapData,
 * attaches a new article to a scrap group, and deletes leftover "_cr" image files. It also points
 * file paths and embedded logo paths at the current folders in li and clears paths whose files are
 * missing. IsPathInsideFolder keeps a stored image path from leaving the scrap folder.
 */
using System;
using System.Collections.ObjectModel;
using System.Xml;
using System.Windows;
using System.IO;
using System.Diagnostics;

namespace TelriTix
{
    /// <summary>
    /// MainWindow.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class MainWindow : Window
    {

        /// <summary>
        /// Returns null only when bIsScrapList is true and scrapData already holds an article with
        /// the same serial; otherwise returns the filled article. bAddToGroup puts a group-less
        /// article into the first scrap group, and AddScrapGroupDisable stops unknown group names
        /// from creating new groups. Parse errors before the final try block, for example a bad
        /// enum name, a bad OnlineRefType or a bad text box setting, are not caught here and reach
        /// the caller.
        /// </summary>
        public Article GetAritlceFromXml(XmlNode ParentNode, bool bAddToGroup, bool bIsScrapList, bool AddScrapGroupDisable)
        {
            // A single Util instance is reused for every string-to-size, font, point and colour
            // conversion below.
            Util u = new Util();
            // An absent strSerial element leaves the serial empty, so the duplicate check compares
            // against an empty serial.
            string strSerial = "";
            XmlNode findNode = ParentNode.SelectSingleNode("strSerial");
            if (findNode != null)
            {
                strSerial = findNode.InnerText;
            }

            // Defaults to PaperArticle when the XML has no nArticleMode element.
            ArticleMode nArticleMode = ArticleMode.PaperArticle;
            findNode = ParentNode.SelectSingleNode("nArticleMode");
            if (findNode != null)
            {
                // Enum.Parse takes a member name or its numeric text and throws on anything else;
                // nothing in this method catches that.
                nArticleMode = (ArticleMode)Enum.Parse(typeof(ArticleMode), findNode.InnerText);
            }

            // Scans every article already in scrapData.colScrapArticle for the same serial. The
            // result is also used later to skip attaching the article to a group, so an article
            // already scrapped is never added to a group twice.
            bool bIsSame = false;
            foreach(Article ascheck in scrapData.colScrapArticle)
            {
                if(ascheck.strSerial == strSerial)
                {
                    bIsSame = true;
                    break;
                }
            }

            // A duplicate leads to a null return only when loading a scrap list. Otherwise the
            // article is still built and returned, just without group attachment.
            if (bIsSame == true)
            {
                if (bIsScrapList == true)
                    return null;
            }


            String strMediaDate = "";
            findNode = ParentNode.SelectSingleNode("strMediaDate");
            if (findNode != null)
            {
                strMediaDate = findNode.InnerText;
            }

            String strMediaData = "";
            findNode = ParentNode.SelectSingleNode("strMediaData");
            if (findNode != null)
            {
                strMediaData = findNode.InnerText;
            }

            Article ar = null;

            // A paper article is looked up or added by its serial and handed back through ar.
            // Every other mode, including CropPaperArticle, is built fresh from the window state
            // si, this window, the mode and the media values read above.
            if (nArticleMode == ArticleMode.PaperArticle)
            {
                GetorAddArticlebySerial(strSerial, ref ar, false);
            }
            else
            {
                ar = new Article(si, this, nArticleMode, strMediaDate, strMediaData);
                ar.strSerial = strSerial;
            }

            // For the two paper modes, the mode and media values from the XML overwrite what the
            // article held. This matters when ar came from the serial lookup rather than the
            // constructor. strCoordinate is read only for these two modes.
            if(ar.nArticleMode == ArticleMode.PaperArticle || ar.nArticleMode == ArticleMode.CropPaperArticle)
            {
                ar.nArticleMode = nArticleMode;
                ar.strMediaDate = strMediaDate;
                ar.strMediaData = strMediaData;
                findNode = ParentNode.SelectSingleNode("strCoordinate");
                if (findNode != null)
                {
                    ar.strCoordinate = findNode.InnerText;
                }
            }

            findNode = ParentNode.SelectSingleNode("strTitle");
            if (findNode != null)
            {
                ar.strTitle = findNode.InnerText;
            }

            findNode = ParentNode.SelectSingleNode("strPageName");
            if (findNode != null)
            {
                // An empty strPageName element leaves the article's current page name untouched.
                if(findNode.InnerText != "")
                {
                    ar.strPageName = findNode.InnerText;

                    // For paper modes the serial decides the page name. Characters 12 to 14 of the
                    // serial are upper-cased and "면" is appended. The two names are compared with
                    // "면" removed from both, so a stored "A01" matches a serial-derived "A01면" and
                    // keeps the stored text. A stored "B02" against a serial giving "A01면" is
                    // replaced by "A01면".
                    if (ar.nArticleMode == ArticleMode.PaperArticle || ar.nArticleMode == ArticleMode.CropPaperArticle)
                    {
                        string strPageNameFromSerial = ar.strSerial.Substring(12, 3).ToUpper() + "면";
                        if (strPageNameFromSerial.Replace("면","") != ar.strPageName.Replace("면", ""))
                        {
                            ar.strPageName = strPageNameFromSerial;
                        }
                    }
                }
            }

            findNode = ParentNode.SelectSingleNode("strKeyword");
            if (findNode != null)
            {
                ar.strKeyword = findNode.InnerText;
            }

            findNode = ParentNode.SelectSingleNode("strSearchResultKeywords");
            if (findNode != null)
            {
                ar.strSearchResultKeywords = findNode.InnerText;
            }

            findNode = ParentNode.SelectSingleNode("strSearchKeyword");
            if (findNode != null)
            {
                ar.strSearchResultKeywords = findNode.InnerText;
            }

            findNode = ParentNode.SelectSingleNode("strCategory");
            if (findNode != null)
            {
                ar.strCategory = findNode.InnerText;
            }

            findNode = ParentNode.SelectSingleNode("strReporter");
            if (findNode != null)
            {
                ar.strReporter = findNode.InnerText;
            }

            findNode = ParentNode.SelectSingleNode("strSubTitle");
            if (findNode != null)
            {
                ar.strSubTitle = findNode.InnerText;
            }

            findNode = ParentNode.SelectSingleNode("strPaperArticleLastUpdateDateTime");
            if (findNode != null)
            {
                ar.strPaperArticleLastUpdateDateTime = findNode.InnerText;
            }

            findNode = ParentNode.SelectSingleNode("strContents");
            if (findNode != null)
            {
                // An empty strContents element does not erase contents the article already has.
                if(findNode.InnerText != "")
                    ar.strContents = findNode.InnerText;
            }

            findNode = ParentNode.SelectSingleNode("sizeOrgArticlePixel");
            if (findNode != null)
            {
                ar.sizeOrgArticlePixel = u.StringToSize(findNode.InnerText);
            }

            // Group attachment applies to these five modes only, needs a strGroupName element, and
            // happens only when the serial was not found in scrapData.
            if (ar.nArticleMode == ArticleMode.PaperArticle || ar.nArticleMode == ArticleMode.CropPaperArticle || ar.nArticleMode == ArticleMode.UserMakeArticle || ar.nArticleMode == ArticleMode.OnlineArticle || ar.nArticleMode == ArticleMode.AirNewsArticle)
            {
                findNode = ParentNode.SelectSingleNode("strGroupName");
                if (findNode != null)
                {
                    String strGroupName = findNode.InnerText;

                    if (bIsSame == false)
                    {
                        if (strGroupName != "")
                        {
                            bool bGroupExsited = false;

                            // Group names are matched exactly. The first group with an equal name
                            // receives the article, and the break stops it from being added to a
                            // later group with the same name.
                            foreach (ScrapGroup sgg in scrapData.colScrapGroup)
                            {
                                if (sgg.strName == strGroupName)
                                {
                                    bGroupExsited = true;
                                    ar.strGroupName = sgg.strName;
                                    ar.Parent_ScrapGroup = sgg;
                                    sgg.colScrapArticle.Add(ar);
                                    // Raises the change notification by hand so that views bound
                                    // to the group's article collection refresh after the Add.
                                    sgg.OnPropertyChanged("colScrapArticle");

                                    break;
                                }
                            }

                            // An unknown group name creates a new group in scrapData unless
                            // AddScrapGroupDisable is set. With it set, the article stays without
                            // a group.
                            if(bGroupExsited == false && AddScrapGroupDisable == false)
                            {
                                ScrapGroup newsg = new ScrapGroup(strGroupName, scrapData);
                                scrapData.colScrapGroup.Add(newsg);
                                ar.strGroupName = newsg.strName;
                                ar.Parent_ScrapGroup = newsg;
                                newsg.colScrapArticle.Add(ar);
                                newsg.OnPropertyChanged("colScrapArticle");
                            }
                        }
                        else
                        {
                            // An empty group name puts the article into the first scrap group only
                            // when bAddToGroup is set, and only for paper, online and air-news
                            // articles. Crop and user-made articles with an empty group name stay
                            // ungrouped. This branch expects colScrapGroup to hold at least one
                            // group.
                            if (bAddToGroup == true)
                            {
                                if (ar.nArticleMode == ArticleMode.PaperArticle || ar.nArticleMode == ArticleMode.OnlineArticle || ar.nArticleMode == ArticleMode.AirNewsArticle)
                                {
                                    ScrapGroup newsg = this.scrapData.colScrapGroup[0];
                                    ar.strGroupName = newsg.strName;
                                    ar.Parent_ScrapGroup = newsg;
                                    newsg.colScrapArticle.Add(ar);
                                    newsg.OnPropertyChanged("colScrapArticle");
                                }
                            }
                        }
                    }
                }
            }

            // For these five modes the stored image path is treated as relative to
            // li.strScrapArticlePath and rebuilt under it.
            if (ar.nArticleMode == ArticleMode.UserMakeArticle || ar.nArticleMode == ArticleMode.OnlineArticle || ar.nArticleMode == ArticleMode.AirNewsArticle || ar.nArticleMode == ArticleMode.ImageArticle || ar.nArticleMode == ArticleMode.AefCompatibleArticle)
            {
                findNode = ParentNode.SelectSingleNode("strArticleImageLocalPath");
                if (findNode != null)
                {
                    if(findNode.InnerText != "")
                    {
                        ar.strArticleImageLocalPath = li.strScrapArticlePath + Path.DirectorySeparatorChar + findNode.InnerText;
                        // If the joined path resolves outside the scrap folder, for example
                        // through "..\" segments, it is cleared. The empty path then has no
                        // extension, so the cleanup loop below is skipped and the existence check
                        // leaves it empty.
                        if (IsPathInsideFolder(li.strScrapArticlePath, ar.strArticleImageLocalPath) == false)
                        {
                            ar.strArticleImageLocalPath = "";
                        }
                        
                        string strFilename = ar.strArticleImageLocalPath;
                        string strExtension = Path.GetExtension(strFilename);
                        if (strExtension != "")
                        {
                            // Deletes up to 40 leftover numbered variants of the image. An image
                            // "a.png" yields the candidates "a_cr0000.png" through "a_cr0039.png".
                            // Replace acts on every occurrence of the extension text in the path,
                            // and a failed delete is only traced.
                            for(int i=0; i<40; i++)
                            {
                                string recheckFilename = strFilename.Replace(strExtension, "_cr" + i.ToString("D4") + strExtension);
                                if(File.Exists(recheckFilename) == true)
                                {
                                    try
                                    {
                                        File.Delete(recheckFilename);
                                    }
                                    catch (Exception ex)
                                    {
                                        Trace.WriteLine(ex.Message);
                                    }
                                }
                            }
                        }
                        // An image path whose file no longer exists is cleared, so later code sees
                        // an empty string rather than a dangling path.
                        if(File.Exists(ar.strArticleImageLocalPath) == false)
                        {
                            ar.strArticleImageLocalPath = "";
                        }
                    }
                }
            }

            if (ar.nArticleMode == ArticleMode.UserMakeArticle)
            {
                findNode = ParentNode.SelectSingleNode("strUserMakeArticleLinkURL");
                if (findNode != null)
                {
                    ar.strUserMakeArticleLinkURL = findNode.InnerText;
                }
            }

            if (ar.nArticleMode == ArticleMode.OnlineArticle)
            {
                findNode = ParentNode.SelectSingleNode("strOnlineArticleURL");
                if (findNode != null)
                {
                    ar.strOnlineArticleURL = findNode.InnerText;
                }

                findNode = ParentNode.SelectSingleNode("strOnlineArticleDateTime");
                if (findNode != null)
                {
                    // Strips colons, hyphens and spaces, so a value shaped like "YYYY-MM-DD
                    // hh:mm:ss" is stored as "YYYYMMDDhhmmss".
                    String compactDateTime = findNode.InnerText;
                    compactDateTime = compactDateTime.Replace(":", "");
                    compactDateTime = compactDateTime.Replace("-", "");
                    compactDateTime = compactDateTime.Replace(" ", "");
                    ar.strOnlineArticleDateTime = compactDateTime;
                }

                findNode = ParentNode.SelectSingleNode("strOnlineArticleMediaCode");
                if (findNode != null)
                {
                    ar.strOnlineArticleMediaCode = findNode.InnerText;
                }

                findNode = ParentNode.SelectSingleNode("strOnlineArticleContents");
                if (findNode != null)
                {
                    ar.strOnlineArticleContents = findNode.InnerText;
                }

                findNode = ParentNode.SelectSingleNode("strOnlineArticleSummaryContents");
                if (findNode != null)
                {
                    ar.strOnlineArticleSummaryContents = findNode.InnerText;
                }

                findNode = ParentNode.SelectSingleNode("strOnlineArticleCrawlTime");
                if (findNode != null)
                {
                    ar.strOnlineArticleCrawlTime = findNode.InnerText;
                }

                findNode = ParentNode.SelectSingleNode("strOnlineArticleCrawlTimeOrg");
                if (findNode != null)
                {
                    ar.strOnlineArticleCrawlTimeOrg = findNode.InnerText;
                }

                findNode = ParentNode.SelectSingleNode("strOnlineArticleHTML");
                if (findNode != null)
                {
                    // Saved HTML can embed absolute logo paths from the folders current at save
                    // time. This block re-points them at the current logo folders in ar.window.li.
                    ar.strOnlineArticleHTML = findNode.InnerText;

                    // A custom-logo match takes priority over a default-logo match when the HTML
                    // contains both.
                    int nLogoPos = ar.strOnlineArticleHTML.IndexOf("\\TelriTix\\CustomLogo\\");
                    int nLogoPosDefault = ar.strOnlineArticleHTML.IndexOf("\\TelriTix\\Logo\\");
                    if (nLogoPos != -1 || nLogoPosDefault != -1)
                    {
                        int nLogoPosFound = nLogoPos;
                        if (nLogoPosFound == -1)
                            nLogoPosFound = nLogoPosDefault;
                        // The src value is taken as the text between the nearest double quote
                        // before the match and the first double quote after it. Only this first
                        // match decides which folder text is replaced.
                        int sLogoPos = ar.strOnlineArticleHTML.LastIndexOf("\"", nLogoPosFound);
                        int eLogoPos = ar.strOnlineArticleHTML.IndexOf("\"", nLogoPosFound);
                        string strLogoSRC = ar.strOnlineArticleHTML.Substring(sLogoPos + 1, (eLogoPos - sLogoPos) - 1);
                        // Removing "\" plus the file name leaves only the folder. For example,
                        // "C:\x\TelriTix\Logo\a.png" becomes "C:\x\TelriTix\Logo".
                        string strLogoPath = strLogoSRC.Replace(Path.DirectorySeparatorChar + Path.GetFileName(strLogoSRC), "");

                        string strNewLogoPath = "";
                        // Nothing is rewritten when the extracted folder already equals either
                        // current logo folder. Otherwise every occurrence of the old folder text
                        // in the HTML is replaced with the current folder of the matching kind.
                        if (strLogoPath != ar.window.li.strCustomLogoPath && strLogoPath != ar.window.li.strLogoPath)
                        {
                            if (nLogoPos != -1)
                            {
                                strNewLogoPath = ar.window.li.strCustomLogoPath;
                            }
                            else if (nLogoPosDefault != -1)
                            {
                                strNewLogoPath = ar.window.li.strLogoPath;
                            }

                            ar.strOnlineArticleHTML = ar.strOnlineArticleHTML.Replace(strLogoPath, strNewLogoPath);
                        }
                    }
                }

                findNode = ParentNode.SelectSingleNode("strOnlineArticleViewHTML");
                if (findNode != null)
                {
                    // Same logo-folder rewrite as for strOnlineArticleHTML, applied to the view
                    // HTML.
                    ar.strOnlineArticleViewHTML = findNode.InnerText;

                    int nLogoPos = ar.strOnlineArticleViewHTML.IndexOf("\\TelriTix\\CustomLogo\\");
                    int nLogoPosDefault = ar.strOnlineArticleViewHTML.IndexOf("\\TelriTix\\Logo\\");
                    if (nLogoPos != -1 || nLogoPosDefault != -1)
                    {
                        int nLogoPosFound = nLogoPos;
                        if (nLogoPosFound == -1)
                            nLogoPosFound = nLogoPosDefault;
                        int sLogoPos = ar.strOnlineArticleViewHTML.LastIndexOf("\"", nLogoPosFound);
                        int eLogoPos = ar.strOnlineArticleViewHTML.IndexOf("\"", nLogoPosFound);
                        string strLogoSRC = ar.strOnlineArticleViewHTML.Substring(sLogoPos + 1, (eLogoPos - sLogoPos) - 1);
                        string strLogoPath = strLogoSRC.Replace(Path.DirectorySeparatorChar + Path.GetFileName(strLogoSRC), "");

                        string strNewLogoPath = "";
                        if (strLogoPath != ar.window.li.strCustomLogoPath && strLogoPath != ar.window.li.strLogoPath)
                        {
                            if (nLogoPos != -1)
                            {
                                strNewLogoPath = ar.window.li.strCustomLogoPath;
                            }
                            else if (nLogoPosDefault != -1)
                            {
                                strNewLogoPath = ar.window.li.strLogoPath;
                            }

                            ar.strOnlineArticleViewHTML = ar.strOnlineArticleViewHTML.Replace(strLogoPath, strNewLogoPath);
                        }
                    }
                }

                findNode = ParentNode.SelectSingleNode("OnlineRefType");
                if (findNode != null)
                {
                    // int.Parse here is outside the try block, so non-numeric text propagates out
                    // of this method.
                    ar.OnlineRefType = int.Parse(findNode.InnerText);
                }

                findNode = ParentNode.SelectSingleNode("OnlineRefName");
                if (findNode != null)
                {
                    ar.OnlineRefName = findNode.InnerText;
                }

                findNode = ParentNode.SelectSingleNode("OnlineRefLink");
                if (findNode != null)
                {
                    ar.OnlineRefLink = findNode.InnerText;
                }

                // Only the exact text "1" sets the flag. Any other value leaves the article's
                // current value rather than forcing false.
                findNode = ParentNode.SelectSingleNode("UserEditedOnlineArticle");
                if (findNode != null)
                {
                    if(findNode.InnerText == "1")
                    {                        
                        ar.UserEditedOnlineArticle = true;
                    }
                }
            }

            // Air-news articles read the same URL, compacted date-time, contents and
            // logo-rewritten HTML fields as online articles, then their own image, video, program
            // and id fields.
            if (ar.nArticleMode == ArticleMode.AirNewsArticle)
            {
                findNode = ParentNode.SelectSingleNode("strOnlineArticleURL");
                if (findNode != null)
                {
                    ar.strOnlineArticleURL = findNode.InnerText;
                }

                findNode = ParentNode.SelectSingleNode("strOnlineArticleDateTime");
                if (findNode != null)
                {
                    // Same compaction as for online articles, for example "YYYY-MM-DD hh:mm:ss"
                    // becomes "YYYYMMDDhhmmss".
                    String compactDateTime = findNode.InnerText;
                    compactDateTime = compactDateTime.Replace(":", "");
                    compactDateTime = compactDateTime.Replace("-", "");
                    compactDateTime = compactDateTime.Replace(" ", "");
                    ar.strOnlineArticleDateTime = compactDateTime;
                }

                findNode = ParentNode.SelectSingleNode("strOnlineArticleContents");
                if (findNode != null)
                {
                    ar.strOnlineArticleContents = findNode.InnerText;
                }
                findNode = ParentNode.SelectSingleNode("strOnlineArticleHTML");
                if (findNode != null)
                {
                    // The same logo-folder rewrite as in the online branch, repeated for this HTML
                    // field.
                    ar.strOnlineArticleHTML = findNode.InnerText;

                    int nLogoPos = ar.strOnlineArticleHTML.IndexOf("\\TelriTix\\CustomLogo\\");
                    int nLogoPosDefault = ar.strOnlineArticleHTML.IndexOf("\\TelriTix\\Logo\\");
                    if (nLogoPos != -1 || nLogoPosDefault != -1)
                    {
                        int nLogoPosFound = nLogoPos;
                        if (nLogoPosFound == -1)
                            nLogoPosFound = nLogoPosDefault;
                        int sLogoPos = ar.strOnlineArticleHTML.LastIndexOf("\"", nLogoPosFound);
                        int eLogoPos = ar.strOnlineArticleHTML.IndexOf("\"", nLogoPosFound);
                        string strLogoSRC = ar.strOnlineArticleHTML.Substring(sLogoPos + 1, (eLogoPos - sLogoPos) - 1);
                        string strLogoPath = strLogoSRC.Replace(Path.DirectorySeparatorChar + Path.GetFileName(strLogoSRC), "");

                        string strNewLogoPath = "";
                        if (strLogoPath != ar.window.li.strCustomLogoPath && strLogoPath != ar.window.li.strLogoPath)
                        {
                            if (nLogoPos != -1)
                            {
                                strNewLogoPath = ar.window.li.strCustomLogoPath;
                            }
                            else if (nLogoPosDefault != -1)
                            {
                                strNewLogoPath = ar.window.li.strLogoPath;
                            }

                            ar.strOnlineArticleHTML = ar.strOnlineArticleHTML.Replace(strLogoPath, strNewLogoPath);
                        }
                    }
                }

                findNode = ParentNode.SelectSingleNode("strOnlineArticleViewHTML");
                if (findNode != null)
                {
                    // Logo-folder rewrite for the air-news view HTML, following the same
                    // custom-before-default rule.
                    ar.strOnlineArticleViewHTML = findNode.InnerText;

                    int nLogoPos = ar.strOnlineArticleViewHTML.IndexOf("\\TelriTix\\CustomLogo\\");
                    int nLogoPosDefault = ar.strOnlineArticleViewHTML.IndexOf("\\TelriTix\\Logo\\");
                    if (nLogoPos != -1 || nLogoPosDefault != -1)
                    {
                        int nLogoPosFound = nLogoPos;
                        if (nLogoPosFound == -1)
                            nLogoPosFound = nLogoPosDefault;
                        int sLogoPos = ar.strOnlineArticleViewHTML.LastIndexOf("\"", nLogoPosFound);
                        int eLogoPos = ar.strOnlineArticleViewHTML.IndexOf("\"", nLogoPosFound);
                        string strLogoSRC = ar.strOnlineArticleViewHTML.Substring(sLogoPos + 1, (eLogoPos - sLogoPos) - 1);
                        string strLogoPath = strLogoSRC.Replace(Path.DirectorySeparatorChar + Path.GetFileName(strLogoSRC), "");

                        string strNewLogoPath = "";
                        if (strLogoPath != ar.window.li.strCustomLogoPath && strLogoPath != ar.window.li.strLogoPath)
                        {
                            if (nLogoPos != -1)
                            {
                                strNewLogoPath = ar.window.li.strCustomLogoPath;
                            }
                            else if (nLogoPosDefault != -1)
                            {
                                strNewLogoPath = ar.window.li.strLogoPath;
                            }

                            ar.strOnlineArticleViewHTML = ar.strOnlineArticleViewHTML.Replace(strLogoPath, strNewLogoPath);
                        }
                    }
                }

                findNode = ParentNode.SelectSingleNode("strAirNewsImageUrl");
                if (findNode != null)
                {
                    ar.strAirNewsImageUrl = findNode.InnerText;
                }

                findNode = ParentNode.SelectSingleNode("strAirNewsMP4Url");
                if (findNode != null)
                {
                    ar.strAirNewsMP4Url = findNode.InnerText;
                }

                findNode = ParentNode.SelectSingleNode("strAirNewsCutImageURL");
                if (findNode != null)
                {
                    ar.strAirNewsCutImageURL = findNode.InnerText;
                }

                findNode = ParentNode.SelectSingleNode("strAirNewsProgram");
                if (findNode != null)
                {
                    ar.strAirNewsProgram = findNode.InnerText;
                }

                // The XML element is named strNewsId, while the article field it fills is
                // strAirNewsID.
                findNode = ParentNode.SelectSingleNode("strNewsId");
                if (findNode != null)
                {
                    ar.strAirNewsID = findNode.InnerText;
                }
            }

            if (ar.nArticleMode == ArticleMode.OnlineArticle || ar.nArticleMode == ArticleMode.UserMakeArticle || ar.nArticleMode == ArticleMode.AirNewsArticle)
            {
                findNode = ParentNode.SelectSingleNode("strUserArticleEAZFilePath");
                if (findNode != null)
                {
                    // Only the file name of the stored path is kept and joined onto the current
                    // scrap folder, so any directory in the saved value is dropped. The path is
                    // cleared when that file is missing.
                    String strUserArticleEAZFilename = Path.GetFileName(findNode.InnerText);
                    ar.strUserArticleEAZFilePath = li.strScrapArticlePath + Path.DirectorySeparatorChar + strUserArticleEAZFilename;
                    if(File.Exists(ar.strUserArticleEAZFilePath) == false)
                    {
                        ar.strUserArticleEAZFilePath = "";
                    }
                }

                findNode = ParentNode.SelectSingleNode("ExMediaOnlineArticleString");
                if (findNode != null)
                {
                    ar.ExMediaOnlineArticleString = findNode.InnerText;
                }
            }

            if (ar.nArticleMode == ArticleMode.TextBoxArticle)
            {
                findNode = ParentNode.SelectSingleNode("strTBText");
                if (findNode != null)
                {
                    ar.strTBText = findNode.InnerText;
                }

                findNode = ParentNode.SelectSingleNode("ftTBFont");
                if (findNode != null)
                {
                    ar.ftTBFont = u.StringToFont(findNode.InnerText);
                }

                findNode = ParentNode.SelectSingleNode("szTB");
                if (findNode != null)
                {
                    ar.szTB = u.StringToSize(findNode.InnerText);
                }

                findNode = ParentNode.SelectSingleNode("ptTBPosition");
                if (findNode != null)
                {
                    ar.ptTBPosition = u.StringToPoint(findNode.InnerText);
                }

                findNode = ParentNode.SelectSingleNode("colTBText");
                if (findNode != null)
                {
                    ar.colTBText = u.StringToColor(findNode.InnerText);
                }

                findNode = ParentNode.SelectSingleNode("alignTBTextBlock");
                if (findNode != null)
                {
                    // The older text-block alignment maps Left, Center and Right onto the
                    // horizontal box alignment. Other values, such as Justify, leave it unchanged.
                    TextAlignment ta = (TextAlignment)Enum.Parse(typeof(TextAlignment), findNode.InnerText);

                    if (ta == TextAlignment.Left)
                        ar.alignHorTBTextBox = HorizontalAlignment.Left;
                    else if (ta == TextAlignment.Center)
                        ar.alignHorTBTextBox = HorizontalAlignment.Center;
                    else if (ta == TextAlignment.Right)
                        ar.alignHorTBTextBox = HorizontalAlignment.Right;
                }

                // Read after alignTBTextBlock, so an explicit alignHorTBTextBox element overrides
                // the value mapped from the text alignment.
                findNode = ParentNode.SelectSingleNode("alignHorTBTextBox");
                if (findNode != null)
                {
                    ar.alignHorTBTextBox = (HorizontalAlignment)Enum.Parse(typeof(HorizontalAlignment), findNode.InnerText);
                }

                findNode = ParentNode.SelectSingleNode("alignVerTBTextBox");
                if (findNode != null)
                {
                    ar.alignVerTBTextBox = (VerticalAlignment)Enum.Parse(typeof(VerticalAlignment), findNode.InnerText);
                }

                findNode = ParentNode.SelectSingleNode("isTBBackgroundTransparent");
                if (findNode != null)
                {
                    // bool.Parse accepts only "True" or "False" in any case, with surrounding
                    // whitespace, and throws otherwise.
                    ar.isTBBackgroundTransparent = bool.Parse(findNode.InnerText);
                }

                findNode = ParentNode.SelectSingleNode("colTBTextBackground");
                if (findNode != null)
                {
                    ar.colTBTextBackground = u.StringToColor(findNode.InnerText);
                }

                findNode = ParentNode.SelectSingleNode("colTBBorder");
                if (findNode != null)
                {
                    ar.colTBBorder = u.StringToColor(findNode.InnerText);
                }

                findNode = ParentNode.SelectSingleNode("dTBBorderLineThickness");
                if (findNode != null)
                {
                    // double.Parse uses the current culture, so the decimal separator in the saved
                    // value must match it.
                    ar.dTBBorderLineThickness = double.Parse(findNode.InnerText);
                }
            }

            if (ar.nArticleMode == ArticleMode.AefCompatibleArticle)
            {
                findNode = ParentNode.SelectSingleNode("strAefCompatibleArticleGUID");
                if (findNode != null)
                {
                    ar.strAefCompatibleArticleGUID = findNode.InnerText;
                }

                findNode = ParentNode.SelectSingleNode("strAefCompatibleArticleSubIndex");
                if (findNode != null)
                {
                    ar.strAefCompatibleArticleSubIndex = int.Parse(findNode.InnerText);
                }

                findNode = ParentNode.SelectSingleNode("strAefCompatibleArticleContentsString");
                if (findNode != null)
                {
                    ar.strAefCompatibleArticleContentsString = findNode.InnerText;
                }

                findNode = ParentNode.SelectSingleNode("strAefCompatibleArticleImageFileList");
                if (findNode != null)
                {
                    ar.strAefCompatibleArticleImageFileList = findNode.InnerText;
                }
            }            

            findNode = ParentNode.SelectSingleNode("colMarker");
            if (findNode != null)
            {
                // The marker collection is replaced by a new empty one whenever the element
                // exists, even if no marker survives the filtering below.
                ar.colMarker = new ObservableCollection<Marker>();
                string strMarkerString = findNode.InnerText;
                if (strMarkerString != null || strMarkerString != "")
                {
                    // Markers are separated by '◆'. Each piece is trimmed, blank pieces are
                    // skipped, and a parsed marker is kept only if it has a non-empty word. "◆ x
                    // ◆◆ y" therefore gives at most two markers.
                    string[] colMarkerStringMultiple = strMarkerString.Split(new char[] { '◆' });
                    foreach (string markerstring in colMarkerStringMultiple)
                    {
                        string markerstringTrimmed = markerstring.Trim();
                        if (markerstringTrimmed == "")
                            continue;
                        Marker m = new Marker();
                        m.SetMarkerFromString(markerstringTrimmed);
                        if(m.strWord != null && m.strWord != "")
                            ar.colMarker.Add(m);
                    }
                }
            }

            // These temporary-box and matching-serial fields are read for every article mode.
            findNode = ParentNode.SelectSingleNode("strTempBoxGUID");
            if (findNode != null)
            {
                ar.strTempBoxGUID = findNode.InnerText;
            }

            findNode = ParentNode.SelectSingleNode("strMatchingOnlineArticleSerial");
            if (findNode != null)
            {
                ar.strMatchingOnlineArticleSerial = findNode.InnerText;
            }

            findNode = ParentNode.SelectSingleNode("strMatchingOnlineArticleURL");
            if (findNode != null)
            {
                ar.strMatchingOnlineArticleURL = findNode.InnerText;
            }

            findNode = ParentNode.SelectSingleNode("strMatchingPaperArticleSerial");
            if (findNode != null)
            {
                ar.strMatchingPaperArticleSerial = findNode.InnerText;
            }

            // Parse failures from here on are only traced. Fields set before the failing element
            // keep their values, the rest of the block is skipped, and the article is still
            // returned.
            try
            {
                findNode = ParentNode.SelectSingleNode("strExtentedArticleTitleDefaultFontName");
                if (findNode != null)
                {
                    ar.strExtentedArticleTitleDefaultFontName = findNode.InnerText;
                }

                findNode = ParentNode.SelectSingleNode("nExtentedArticleTitleDefaultFontSize");
                if (findNode != null)
                {
                    // int.Parse rejects decimals and empty text, and a failure here skips every
                    // element after it in this block.
                    ar.nExtentedArticleTitleDefaultFontSize = int.Parse(findNode.InnerText);
                }

                findNode = ParentNode.SelectSingleNode("colExtentedArticleTitleDefaultFontColor");
                if (findNode != null)
                {
                    // StringToDColor is a separate Util conversion from the StringToColor used for
                    // the text box colours above.
                    ar.colExtentedArticleTitleDefaultFontColor = u.StringToDColor(findNode.InnerText);
                }

                findNode = ParentNode.SelectSingleNode("strExtentedArticleContentsDefaultFontName");
                if (findNode != null)
                {
                    ar.strExtentedArticleContentsDefaultFontName = findNode.InnerText;
                }

                findNode = ParentNode.SelectSingleNode("nExtentedArticleContentsDefaultFontSize");
                if (findNode != null)
                {
                    ar.nExtentedArticleContentsDefaultFontSize = int.Parse(findNode.InnerText);
                }

                findNode = ParentNode.SelectSingleNode("colExtentedArticleContentsDefaultFontColor");
                if (findNode != null)
                {
                    ar.colExtentedArticleContentsDefaultFontColor = u.StringToDColor(findNode.InnerText);
                }

                findNode = ParentNode.SelectSingleNode("nExtentedArticleContentsDefaultParagraphLineSpace");
                if (findNode != null)
                {
                    ar.nExtentedArticleContentsDefaultParagraphLineSpace = int.Parse(findNode.InnerText);
                }

                findNode = ParentNode.SelectSingleNode("nExtentedArticleContentsDefaultParagraphSpace");
                if (findNode != null)
                {
                    ar.nExtentedArticleContentsDefaultParagraphSpace = int.Parse(findNode.InnerText);
                }

                findNode = ParentNode.SelectSingleNode("strArticleUserURLLink");
                if(findNode != null)
                {
                    ar.strArticleUserURLLink = findNode.InnerText;
                }

                findNode = ParentNode.SelectSingleNode("bIsExistVideoClipOnNews");
                if (findNode != null)
                {
                    // Unlike UserEditedOnlineArticle, this flag is set to false explicitly for any
                    // value other than "1" after trimming.
                    if (findNode.InnerText.Trim() == "1")
                    {
                        ar.bIsExistVideoClipOnNews = true;
                    }
                    else
                    {
                        ar.bIsExistVideoClipOnNews = false;
                    }
                }

                findNode = ParentNode.SelectSingleNode("Sentiment");
                if (findNode != null)
                {
                    ar.Sentiment = int.Parse(findNode.InnerText);
                }

                findNode = ParentNode.SelectSingleNode("SentimentRatePos");
                if (findNode != null)
                {
                    // The three sentiment rates are parsed independently with the current culture,
                    // and nothing here checks that they add up to any total.
                    ar.SentimentRatePos = float.Parse(findNode.InnerText);
                }

                findNode = ParentNode.SelectSingleNode("SentimentRateNeu");
                if (findNode != null)
                {
                    ar.SentimentRateNeu = float.Parse(findNode.InnerText);
                }

                findNode = ParentNode.SelectSingleNode("SentimentRateNeg");
                if (findNode != null)
                {
                    ar.SentimentRateNeg = float.Parse(findNode.InnerText);
                }

                findNode = ParentNode.SelectSingleNode("nNaverCommentCount");
                if (findNode != null)
                {
                    ar.nNaverCommentCount = int.Parse(findNode.InnerText);
                }

                findNode = ParentNode.SelectSingleNode("strPrimaryArticleSerial");
                if (findNode != null)
                {
                    ar.strPrimaryArticleSerial = findNode.InnerText;
                }

                findNode = ParentNode.SelectSingleNode("bPrintTime");
                if (findNode != null)
                {
                    // Same rule as the video-clip flag: trimmed "1" means true and anything else
                    // means false.
                    if (findNode.InnerText.Trim() == "1")
                    {
                        ar.bPrintTime = true;
                    }
                    else
                    {
                        ar.bPrintTime = false;
                    }
                }
            }
            catch(Exception ex1)
            {
                Trace.WriteLine(ex1.Message);
            }

            // ar is returned whether or not it was attached to a group. Callers that need grouping
            // check Parent_ScrapGroup themselves.
            return ar;
        }

        /// <summary>
        /// Reports whether strPath resolves to a location under strBasePath, comparing full paths
        /// without regard to case.
        /// </summary>
        private static bool IsPathInsideFolder(string strBasePath, string strPath)
        {
            try
            {
                // The trailing separator stops a sibling folder with a longer name from passing.
                // With a base of "C:\Scrap", the path "C:\ScrapOld\a.png" does not start with
                // "C:\Scrap\" and is rejected. GetFullPath also collapses ".." segments before the
                // comparison.
                string strBaseFull = Path.GetFullPath(strBasePath + Path.DirectorySeparatorChar);
                string strFull = Path.GetFullPath(strPath);
                return strFull.StartsWith(strBaseFull, StringComparison.OrdinalIgnoreCase);
            }
            catch (Exception ex)
            {
                // A path that GetFullPath cannot resolve, such as one with invalid characters,
                // counts as outside the folder.
                Trace.WriteLine(ex.Message);
                return false;
            }
        }
    }
}
