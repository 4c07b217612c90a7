/*
 * Loads a saved scrap XML file into the window's shared scrapData collections, either replacing
 * the current scrap, appending to it, or only adding its scrap-list articles and groups. The file
 * is parsed in fixed order: groups, scrap-list articles, temp-box articles, temp-box and canvas
 * items, pages with their background and placed items, and subtitles. Once parsing is done, the
 * articles that were gathered are downloaded synchronously and missing article images are
 * rendered. In premium mode, image articles listed in dicPremiumData are fetched again, and
 * IsPathInFolder confirms each target file path first. The cursor, the loading window and
 * LoadingProcessing are set before the load and always restored in the finally block.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using System.Xml;

namespace TelriTix 
{
    public partial class MainWindow : Window, INotifyPropertyChanged 
    {  
        /// <summary>
        /// Runs entirely on the calling thread. Apart from the confirmation dialog and the
        /// offscreen image window, it blocks until every parse, download and image step has
        /// finished. The flags are checked in order defaultmode, PremiumDownloadMode, RestoreMode,
        /// and only the first true one counts. AddToListOnly matters only when none of the other
        /// three is set, and it also limits parsing to groups and scrap-list articles.
        /// </summary>
        public void XmlOpenTo5mfThread(string strFilePath, bool RestoreMode = false, bool PremiumDownloadMode = false, bool defaultmode = false, bool AddToListOnly = false)
        {
            // Used only to turn the page offset strings into sizes.
            Util ut = new Util();
            // False means the existing pages are cleared once, just before the first loaded page
            // is added, so the file replaces them. True means loaded pages are appended after the
            // current ones.
            bool bEditScrapMode = true;
            // Default mode does not call ScrapEditNewScrap but still replaces the existing pages.
            if (defaultmode)
            {
                bEditScrapMode = false;
            }
            else if (PremiumDownloadMode)
            {
                // Premium and restore loads always start from a fresh scrap and replace its pages.
                ScrapEditNewScrap();
                bEditScrapMode = false;
            }
            else if (RestoreMode)
            {
                ScrapEditNewScrap();
                bEditScrapMode = false;
            }
            else
            {
                if (!AddToListOnly)
                {
                    // A scrap with a single page and no articles of any kind counts as empty, so
                    // it is replaced without asking.
                    if (this.scrapData.colScrapPage.Count > 1 || this.scrapData.colScrapArticle.Count > 0 || this.scrapData.colOnScrapPageArticle.Count > 0)
                    {
                        // Yes keeps bEditScrapMode true, so pages are appended. No starts a new
                        // scrap, and the file's pages replace the old ones. Cancel, or closing the
                        // box, returns before the cursor or loading window is touched.
                        MessageBoxResult ret = CustomMessageBox.Show("현재 스크랩 뒤에 붙이시겠습니까?", Default.MESSAGEBOX_HEADER, MessageBoxButton.YesNoCancel, true);
                        if (ret == MessageBoxResult.No || ret == MessageBoxResult.Yes)
                        {
                            if (ret == MessageBoxResult.No)
                            {
                                ScrapEditNewScrap();
                                bEditScrapMode = false;
                            }
                        }
                        else
                            return;
                    }
                    else
                    {
                        ScrapEditNewScrap();
                        bEditScrapMode = false;
                    }
                }
                else
                {
                    // List-only loads still call ScrapEditNewScrap, but they add no pages, so the
                    // page-clearing step below never runs.
                    ScrapEditNewScrap();
                    bEditScrapMode = false;
                }

            }

            // Passed to every article parser below. It is true only when cloud sync is on and this
            // is a full load rather than a list-only one.
            bool bListCloudSyncMode = false;
            if (this.setting.ScrapListCloudSyncEnable && !AddToListOnly)
                bListCloudSyncMode = true;
            // 부하가 걸리는 작업이므로 먼저 커서를 바꿔준다.
            Mouse.OverrideCursor = Cursors.Wait;
            // Owned by this window, and closed in the finally block whatever the load's outcome.
            LoadingWindow LoadingWin = new LoadingWindow("저장파일 여는 중...", "");
            LoadingWin.Owner = this;
            LoadingWin.Show();


            // The flag stays set for the whole load. It is cleared when the method ends, even
            // after an exception.
            LoadingProcessing = true;
            try
            {

            XmlDocument xmlDoc = new XmlDocument();
            // With no resolver, external DTDs and entities referenced by the file are not fetched
            // while it loads.
            xmlDoc.XmlResolver = null;

            bool bLoadXmlError = false;
            try
            {
                // A failure here is only logged. The fallback below then retries with edited text.
                xmlDoc.Load(strFilePath);
            }
            catch(Exception ex)
            {
                Trace.WriteLine(ex.Message);
                bLoadXmlError = true;
            }
            if (bLoadXmlError) // URL이 포함된 특수문자 들어있는 경우 파싱 예외 처리
            {
                // Fallback path: the raw text is edited so that strContents bodies are removed,
                // and the result is parsed from a string.
                string strOrgXmlText = File.ReadAllText(strFilePath);
                int nStartXmlFind = -1;
                int nEndXmlFind = 1;
                int nErrTextLength = 0;
                while (true)
                {
                    if (nEndXmlFind < 0 || nEndXmlFind > strOrgXmlText.Length)
                        break;
                    // 13 is the length of the "<strContents>" tag, so nStartXmlFind + 13 is where
                    // the body starts. Each search begins at the previous closing tag. The first
                    // search begins at index 1.
                    nStartXmlFind = strOrgXmlText.IndexOf("<strContents>", nEndXmlFind);
                    nEndXmlFind = strOrgXmlText.IndexOf("</strContents>", nStartXmlFind + 13);
                    nErrTextLength = nEndXmlFind - nStartXmlFind - 13;

                    // The loop ends when no further opening or closing tag is found, or when a
                    // body is already empty.
                    if (nStartXmlFind > -1 && nEndXmlFind > -1 && nErrTextLength > 0)
                    {
                        strOrgXmlText = strOrgXmlText.Remove(nStartXmlFind + 13, nErrTextLength);
                        // After the removal, the closing tag moves left by the removed length. For
                        // example, "<strContents>a&b</strContents>" at index 0 gives an end of 16
                        // and a length of 3. The text becomes "<strContents></strContents>" and
                        // the end becomes 13.
                        nEndXmlFind = nEndXmlFind - nErrTextLength;
                    }
                    else
                        break;
                }
                // The retry parses the edited text with every strContents body emptied. If the
                // file still fails to parse, LoadXml throws and the load stops.
                xmlDoc.LoadXml(strOrgXmlText);
            }

            // Each ScrapGroup/strName in the file becomes a group name. A group already in
            // colScrapGroup with the same name is not added again.
            XmlNodeList xmlArticleGroupNodeList = xmlDoc.SelectNodes("/Fennevel/Scrap/ScrapGroup/strName");
            foreach (XmlNode xmlNode in xmlArticleGroupNodeList)
            {
                string strGroupName = Default.GROUP_NAME;
                if(xmlNode != null)
                    strGroupName = xmlNode.InnerText;

                bool bFound = false;
                foreach (ScrapGroup scGroup in this.scrapData.colScrapGroup)
                {
                    if (scGroup.strName == strGroupName)
                    {

                        bFound = true;
                        break;
                    }
                }
                if (!bFound)
                {
                    // New groups are created only when cloud sync is off or this is a list-only
                    // load. A full load with sync on creates none here.
                    if (!this.setting.ScrapListCloudSyncEnable || AddToListOnly)
                    {
                        if (this.setting.ScrapListCloudSyncEnable)
                        {
                            // With sync on, the group is added on the server first. An empty
                            // sequence string means the server add gave no sequence, and no local
                            // group is created.
                            string strGroupSeq = SyncToServerGroupAdd(strGroupName);
                            if (strGroupSeq != "")
                            {
                                ScrapGroup newGroup = new ScrapGroup(strGroupName, this.scrapData);
                                newGroup.FolderServerSeq = strGroupSeq;
                                // The count before Add is the new group's index in colScrapGroup.
                                newGroup.FolderServerOrder = this.scrapData.colScrapGroup.Count;
                                this.scrapData.colScrapGroup.Add(newGroup);
                            }
                        }
                        else
                        {
                            ScrapGroup newGroup = new ScrapGroup(strGroupName, this.scrapData);
                            this.scrapData.colScrapGroup.Add(newGroup);
                        }
                    }
                }

            }
            // Scrap-list articles are read under the same condition as group creation above.
            if (!this.setting.ScrapListCloudSyncEnable || AddToListOnly)
            {
                xmlArticleGroupNodeList = xmlDoc.SelectNodes("/Fennevel/Scrap/ScrapList/Article");
                foreach (XmlNode xmlszScrapListArticle in xmlArticleGroupNodeList)
                {
                    Article newArticle = GetAritlceFromXml(xmlszScrapListArticle, true, true, bListCloudSyncMode);
                    if (newArticle != null)
                    {
                        // Each parsed list article is marked scrapped, and its current parent
                        // group is copied into Temp_ScrapGroup.
                        newArticle.Temp_ScrapGroup = newArticle.Parent_ScrapGroup;
                        newArticle.bIsScrapped = true;
                        if (this.setting.ScrapListCloudSyncEnable)
                        {
                            // With sync on, the loop pauses 80 ms after each article.
                            Thread.Sleep(80);
                        }

                    }
                }
            }

            //임시함 
            xmlArticleGroupNodeList = xmlDoc.SelectNodes("/Fennevel/Scrap/ScrapTempBox/Article");
            List<Article> szTempArticleList = new List<Article>();
            if (!AddToListOnly)
            {
                foreach (XmlNode xmlArticle in xmlArticleGroupNodeList)
                {
                    // If a temp-box article has the same serial as one already in colScrapArticle,
                    // the existing instance is used instead of the parsed copy.
                    Article newArticle = GetAritlceFromXml(xmlArticle, false, false, bListCloudSyncMode);
                    if (newArticle != null)
                    {
                        foreach (Article dupArticle in this.scrapData.colScrapArticle)
                        {
                            if (dupArticle.strSerial == newArticle.strSerial)
                            {
                                newArticle = dupArticle;
                                break;
                            }
                        }
                        szTempArticleList.Add(newArticle);

                    }
                }

                // The whole batch is handed to the temp box in one call, after every article has
                // been parsed.
                gridScrapTempBox.AddArticlesToScrapTempBox(szTempArticleList, false, true);
            }
            xmlArticleGroupNodeList = xmlDoc.SelectNodes("/Fennevel/Scrap/ScrapTempBoxFennevelArticle/FennevelArticle");
            new List<FennevelArticle>();
            if (!AddToListOnly)
            {
                foreach (XmlNode xmlFennevelArticle in xmlArticleGroupNodeList)
                {
                    FennevelArticle newFennevelArticle = GetFennevelAritlceFromXml(xmlFennevelArticle, null,null, bListCloudSyncMode, true);
                    if (newFennevelArticle != null)
                    {
                        // An article that fails to be added to the temp-box collection is logged
                        // and skipped, and the loop goes on.
                        try
                        {
                            this.scrapData.colScrapTempBoxFennevelArticle.Add(newFennevelArticle);
                        }
                        catch (Exception ex)
                        {
                            Trace.WriteLine(ex.Message);
                        }
                    }
                }
            }
            xmlArticleGroupNodeList = xmlDoc.SelectNodes("/Fennevel/Scrap/ScrapCanvas/FennevelArticle");
            if (!AddToListOnly)
            foreach (XmlNode xmlFennevelArticle in xmlArticleGroupNodeList)
            {
                // The returned canvas item is not used here.
                GetFennevelAritlceFromXml(xmlFennevelArticle, null, null, bListCloudSyncMode);
            }

            // Stay 0 unless some page carries size nodes. They feed the default page size set
            // after the page loop.
            int nFirstPageWidth = 0;
            int nFirstPageHeight = 0;
            ScrapPage lastScrapPage = null;

            if (!AddToListOnly)
            {
                xmlArticleGroupNodeList = xmlDoc.SelectNodes("/Fennevel/Scrap/ScrapPages/ScrapPage");
                foreach (XmlNode xmlScrapPage in xmlArticleGroupNodeList)
                {
                    // Convert.ToInt32 and bool.Parse throw on malformed text. The outer catch then
                    // ends the load, and everything added up to that point stays in scrapData.
                    int nRotate = 0;
                    XmlNode xmlTempNode = xmlScrapPage.SelectSingleNode("nRotate");
                    if (xmlTempNode != null)
                    {
                        nRotate = Convert.ToInt32(xmlTempNode.InnerText);
                    }
                    bool bTemplateApply = false;
                    xmlTempNode = xmlScrapPage.SelectSingleNode("IsPageTemplateApply");
                    if (xmlTempNode != null)
                    {
                        bTemplateApply = bool.Parse(xmlTempNode.InnerText);
                    }

                    // Used only when the page has no nPageSizeWidth or nPageSizeHeight node.
                    int nWidth = 793;
                    xmlTempNode = xmlScrapPage.SelectSingleNode("nPageSizeWidth");
                    if (xmlTempNode != null)
                    {
                        nWidth = Convert.ToInt32(xmlTempNode.InnerText);
                        // Records the first width found in the file. Later pages do not overwrite
                        // it.
                        if (nFirstPageWidth == 0)
                            nFirstPageWidth = nWidth;
                    }
                    int nHeight = 1122;
                    xmlTempNode = xmlScrapPage.SelectSingleNode("nPageSizeHeight");
                    if (xmlTempNode != null)
                    {
                        nHeight = Convert.ToInt32(xmlTempNode.InnerText);
                        if (nFirstPageHeight == 0)
                            nFirstPageHeight = nHeight;
                    }
                    // Page margins come from the current settings, not from the file.
                    int nLeft = this.setting.nPageOffsetLeft;
                    int nTop = this.setting.nPageOffsetTop;
                    int nRight = this.setting.nPageOffsetRight;
                    int nBottom = this.setting.nPageOffsetBottom;
                    ScrapPage newPage = new ScrapPage(nWidth, nHeight, scrapData, nLeft, nTop, nRight, nBottom);
                    lastScrapPage = newPage;
                    newPage.nRotate = nRotate;
                    newPage.IsPageTemplateApply = bTemplateApply;
                    xmlTempNode = xmlScrapPage.SelectSingleNode("OffsetLeftTop");
                    if (xmlTempNode != null)
                    {
                        newPage.OffsetLeftTop = ut.StringToSize(xmlTempNode.InnerText);
                    }
                    xmlTempNode = xmlScrapPage.SelectSingleNode("OffsetRightBottom");
                    if (xmlTempNode != null)
                    {
                        newPage.OffsetRightBottom = ut.StringToSize(xmlTempNode.InnerText);
                    }
                    xmlTempNode = xmlScrapPage.SelectSingleNode("ScrapBackground");
                    XmlNode xmlTempNodeChild = xmlTempNode.SelectSingleNode("strPageVerImagePath");
                    if (xmlTempNodeChild != null)
                    {
                        newPage.scrapPageBackground.strPageVerImagePath = xmlTempNodeChild.InnerText;
                        if (newPage.scrapPageBackground.strPageVerImagePath != "")
                        {
                            // A background image path whose folder differs from the current scrap
                            // article folder gets that folder replaced. For example,
                            // "D:\Old\bg.jpg" with article path "C:\Scrap" becomes
                            // "C:\Scrap\bg.jpg". Replace rewrites every occurrence of the old
                            // folder text in the path.
                            string TempFolder = System.IO.Path.GetDirectoryName(newPage.scrapPageBackground.strPageVerImagePath);
                            if (!TempFolder.Equals(this.li.strScrapArticlePath))
                            {
                                newPage.scrapPageBackground.strPageVerImagePath = newPage.scrapPageBackground.strPageVerImagePath.Replace(TempFolder, this.li.strScrapArticlePath);
                            }
                        }
                    }
                    xmlTempNodeChild = xmlTempNode.SelectSingleNode("strPageHorImagePath");
                    if (xmlTempNodeChild != null)
                    {
                        newPage.scrapPageBackground.strPageHorImagePath = xmlTempNodeChild.InnerText;
                        if (newPage.scrapPageBackground.strPageHorImagePath != "")
                        {
                            string TempFolder = System.IO.Path.GetDirectoryName(newPage.scrapPageBackground.strPageHorImagePath);
                            if (!TempFolder.Equals(this.li.strScrapArticlePath))
                            {
                                newPage.scrapPageBackground.strPageHorImagePath = newPage.scrapPageBackground.strPageHorImagePath.Replace(TempFolder, this.li.strScrapArticlePath);
                            }
                        }
                    }
                    xmlTempNodeChild = xmlTempNode.SelectSingleNode("ImageSizeRatio");
                    if (xmlTempNodeChild != null)
                    {
                        newPage.scrapPageBackground.ImageSizeRatio = Convert.ToInt32(xmlTempNodeChild.InnerText);
                    }
                    xmlTempNodeChild = xmlTempNode.SelectSingleNode("ImageAlphaRatio");
                    if (xmlTempNodeChild != null)
                    {
                        newPage.scrapPageBackground.ImageAlphaRatio = Convert.ToInt32(xmlTempNodeChild.InnerText);
                    }
                    xmlTempNodeChild = xmlTempNode.SelectSingleNode("ImageDrawType");
                    if (xmlTempNodeChild != null)
                    {
                        newPage.scrapPageBackground.ImageDrawType = Convert.ToInt32(xmlTempNodeChild.InnerText);
                    }
                    xmlTempNodeChild = xmlTempNode.SelectSingleNode("bOffsetBackground");
                    if (xmlTempNodeChild != null)
                    {
                        // Stored as integer text, where any nonzero value means true.
                        newPage.scrapPageBackground.bOffsetBackground = Convert.ToBoolean(Convert.ToInt32(xmlTempNodeChild.InnerText));
                    }

                    XmlNodeList xmlFennevelArticleList = xmlScrapPage.SelectNodes("FennevelArticle");
                    foreach (XmlNode xmlFennevelArticle in xmlFennevelArticleList)
                    {
                        // Items on a page are parsed against newPage, and the page is passed to
                        // the parser as their parent.
                        FennevelArticle newFennevelArticle = GetFennevelAritlceFromXml(xmlFennevelArticle, newPage, null, bListCloudSyncMode);
                        // 새버전에서 상단 헤더는 기존의 데이타를 갖고 있기때문에 변경되어야 하는 부분이 있음.
                        if (newFennevelArticle != null && newFennevelArticle.nSetHeaderMode != -1)
                        {
                            // Raising the change event for a set header mode lets listeners
                            // re-apply the header to the loaded item.
                            newFennevelArticle.OnPropertyChanged("nSetHeaderMode");
                        }
                    }



                    // Runs at most once per call, because the flag is set to true right after.
                    // IsScrapPageRemoving is raised only while the old pages and the page
                    // selection are cleared.
                    if (!bEditScrapMode)
                    {
                        this.scrapData.IsScrapPageRemoving = true;
                        this.scrapData.colScrapPage.Clear();
                        this.colSelectedPages.Clear();
                        this.scrapData.IsScrapPageRemoving = false;
                        bEditScrapMode = true;
                    }

                    this.scrapData.colScrapPage.Add(newPage);
                }
            }
            // Orders the default size so that width is never larger than height. A first page of
            // 1122 by 793 gives a default width of 793 and a height of 1122. If no size nodes were
            // found, both defaults become 0.
            if (nFirstPageWidth < nFirstPageHeight)
            {
                this.scrapData.nDefaultPageSizeWidth = nFirstPageWidth;
                this.scrapData.nDefaultPageSizeHeight = nFirstPageHeight;
            }
            else
            {
                this.scrapData.nDefaultPageSizeWidth = nFirstPageHeight;
                this.scrapData.nDefaultPageSizeHeight = nFirstPageWidth;
            }



            // 스크랩한 자막 정보 읽기
            xmlArticleGroupNodeList = xmlDoc.SelectNodes("/Fennevel/Scrap/Subtitles/Subtitle");
            if (!AddToListOnly)
            {
                foreach (XmlNode xmlsubtitleItem in xmlArticleGroupNodeList)
                {
                    // Subtitles are added without a null or duplicate check.
                    FennevelArticle newSubtitle = GetSubtitleFromXml(xmlsubtitleItem);
                    this.scrapData.colSubtitle.Add(newSubtitle);

                }
            }



            // Adds an article only if no article with the same serial is already in the list. Each
            // call scans the whole list.
            Action<Article, List<Article>> AddArticleOnce = new Action<Article, List<Article>>((ar, list) =>
            {
                bool bDuplicateCheck = false;
                foreach (Article szar in list)
                {
                    if (szar.strSerial == ar.strSerial)
                    {
                        bDuplicateCheck = true;
                        break;
                    }
                }
                if (!bDuplicateCheck)
                    list.Add(ar);
            });
            // For an item with child items, each child's parent article is collected. Otherwise,
            // the item's own parent article is collected. Only user-made articles are added.
            Action<FennevelArticle, List<Article>> AddUserMadeParentArticles = new Action<FennevelArticle, List<Article>>((da, list) =>
            {
                if (da.colFennevelArticle.Count > 0)
                {
                    foreach (FennevelArticle daGrid in da.colFennevelArticle)
                    {
                        Article TempArticle = daGrid.ParentArticle;
                        if (TempArticle.nArticleMode == ArticleMode.UserMakeArticle)
                            AddArticleOnce(TempArticle, list);
                    }
                }
                else
                {
                    Article TempArticle = da.ParentArticle;
                    if (TempArticle.nArticleMode != ArticleMode.UserMakeArticle)
                        return;
                    AddArticleOnce(TempArticle, list);
                }
            });
            // scrapArticleList holds the articles to download. canvasAndPageList holds every page
            // and canvas item whose image is checked afterwards.
            List<Article> scrapArticleList = new List<Article>();
            List<FennevelArticle> canvasAndPageList = new List<FennevelArticle>();

            // These collections are read after parsing, so they include both the earlier content
            // and the newly loaded articles.
            if (!this.setting.ScrapListCloudSyncEnable)
            {
                foreach (Article article in this.scrapData.colScrapArticle)
                {
                    AddArticleOnce(article, scrapArticleList);
                }

            }
            if (!AddToListOnly)
            {

                foreach (Article article in this.scrapData.colScrapTempBoxArticle)
                {
                    AddArticleOnce(article, scrapArticleList);
                }

                foreach (FennevelArticle fennevelArticle in this.scrapData.colOnScrapPageArticle)
                {
                    AddUserMadeParentArticles(fennevelArticle, scrapArticleList);
                    canvasAndPageList.Add(fennevelArticle);
                }
                foreach (FennevelArticle fennevelArticle in this.scrapData.colOnScrapCanvasArticle)
                {
                    AddUserMadeParentArticles(fennevelArticle, scrapArticleList);
                    canvasAndPageList.Add(fennevelArticle);
                }

            }

            // Only user-made, crop-paper and online articles are downloaded here. Each one has
            // bDownSate reset and bLoop set before its synchronous download.
            foreach (Article article in scrapArticleList)
            {
                if (article.nArticleMode == ArticleMode.UserMakeArticle)
                {

                    article.bDownSate = false;
                    article.bLoop = true;
                    article.DownloadArticleFileNoThread();
                }
                else if (article.nArticleMode == ArticleMode.CropPaperArticle)
                {
                    article.bDownSate = false;
                    article.bLoop = true;
                    article.DownloadArticleFileNoThread();
                }
                else if (article.nArticleMode == ArticleMode.OnlineArticle)
                {
                    article.bDownSate = false;
                    article.bLoop = true;
                    // Online articles load their full context data only when context view is
                    // enabled. Otherwise, the no-text variant is used.
                    if (article.ShowOnlineSearchArticleContextViewEnable)
                        article.DownloadOnlineSearchArticleDataNoThread(false, false);
                    else
                        article.DownloadOnlineSearchArticleDataNoTextNoThread();
                    // Waits 10 ms after each online article before the next one.
                    Thread.Sleep(10);
                }
            }
            // Skips an item only when the one just before it had the same parent serial and that
            // parent's image exists. Repeats that are not adjacent are checked again.
            string strBeforeSerial = "";
            foreach (FennevelArticle fennevelArticle in canvasAndPageList)
            {
                Article parentArticle = fennevelArticle.ParentArticle;
                // For these modes, a missing local image is rendered from the article's HTML.
                if (parentArticle.nArticleMode == ArticleMode.UserMakeArticle || parentArticle.nArticleMode == ArticleMode.OnlineArticle || parentArticle.nArticleMode == ArticleMode.AirNewsArticle)
                {
                    if (strBeforeSerial == parentArticle.strSerial && File.Exists(parentArticle.strArticleImageLocalPath))
                        continue;
                    strBeforeSerial = parentArticle.strSerial;
                    // 이미지가 없는 경우 강제로 생성해준다.
                    if (!File.Exists(parentArticle.strArticleImageLocalPath))
                    {
                        try
                        {
                            string strImagePath = ImageTools.ArticleHtmlToImageFile(parentArticle, "jpg", "", IntPtr.Zero);
                            // "NO_DATA" skips the rest of this item, including the size and
                            // premium handling below.
                            if (strImagePath == "NO_DATA")
                                continue;
                            if (strImagePath != "")
                            {
                                parentArticle.strArticleImageLocalPath = strImagePath;
                            }
                            else
                            {
                                // An empty result falls back to an image window. It is placed far
                                // off screen at top 5000 and shown modally, so the loop waits
                                // until it closes.
                                ExtendedArticleImageMakeWindow newWindow = new ExtendedArticleImageMakeWindow(this, parentArticle, ".jpg", false, "");
                                newWindow.WindowStartupLocation = WindowStartupLocation.Manual;
                                newWindow.Left = 0;
                                newWindow.Top = 5000;
                                newWindow.ShowDialog();
                            }

                            // The original pixel size is read from the image file only when either
                            // dimension is still 0.
                            if (parentArticle.sizeOrgArticlePixel.Width == 0 || parentArticle.sizeOrgArticlePixel.Height == 0)
                            {
                                System.Drawing.Image TempImage = System.Drawing.Image.FromFile(parentArticle.strArticleImageLocalPath);
                                parentArticle.sizeOrgArticlePixel = new Size(TempImage.Width, TempImage.Height);
                            }
                        }
                        catch (Exception ex)
                        {
                            Trace.WriteLine(ex.Message);
                            continue;
                        }
                    }
                }
                // In any non-premium load, every item whose image exists gets its pixel size
                // filled in.
                if (!PremiumDownloadMode)
                {
                    if (File.Exists(parentArticle.strArticleImageLocalPath))
                    {
                        try
                        {
                            if (parentArticle.sizeOrgArticlePixel.Width == 0 || parentArticle.sizeOrgArticlePixel.Height == 0)
                            {
                                System.Drawing.Image TempImage = System.Drawing.Image.FromFile(parentArticle.strArticleImageLocalPath);
                                parentArticle.sizeOrgArticlePixel = new Size(TempImage.Width, TempImage.Height);
                            }
                        }
                        catch (Exception ex)
                        {
                            Trace.WriteLine(ex.Message);
                        }
                    }
                }
                else if (parentArticle.nArticleMode == ArticleMode.ImageArticle || parentArticle.nArticleMode == ArticleMode.AefCompatibleArticle)
                {
                    //문화포털이미지 파일인경우
                    string strMoLabSerial = parentArticle.strSerial.Substring(0, 32) ;
                    // The premium lookup key is the first 32 characters of the parent serial. An
                    // existing image is deleted when that key is in dicPremiumData, so it is
                    // downloaded again. Otherwise, the existing image is kept, its size is filled
                    // in, and the download is skipped.
                    if (File.Exists(parentArticle.strArticleImageLocalPath)) // 이미지가 존재 하는 경우 
                    {
                        if (dicPremiumData.ContainsKey(strMoLabSerial) && PremiumDownloadMode) // 스크랩 파일을 새로 만드는 경우는 항상 새로 다운로드 시킨다.
                        {
                            try
                            {
                                File.Delete(parentArticle.strArticleImageLocalPath);
                            }
                            catch (Exception ex)
                            {
                                Trace.WriteLine(ex.Message);
                            }

                        }
                        else
                        {
                            try
                            {
                                if (parentArticle.sizeOrgArticlePixel.Width == 0 || parentArticle.sizeOrgArticlePixel.Height == 0)
                                {
                                    System.Drawing.Image TempImage = System.Drawing.Image.FromFile(parentArticle.strArticleImageLocalPath);
                                    parentArticle.sizeOrgArticlePixel = new Size(TempImage.Width, TempImage.Height);
                                }
                                continue;
                            }
                            catch (Exception ex)
                            {
                                Trace.WriteLine(ex.Message);
                                continue;
                            }
                        }

                    }
                    // Only serials with a premium entry are downloaded. The stored GUID identifies
                    // the file on the premium server.
                    if (dicPremiumData.ContainsKey(strMoLabSerial))
                    {
                        string strGUID = dicPremiumData[strMoLabSerial];
                        // The server address comes from si, and the query carries the premium ID,
                        // strPremiumDownloadDate and the GUID. thumb=0 is sent for the full image.
                        string strUrl = "http://" + this.si.GetServerAddress("PREMIUM_DIST_SERVER") + @"/server/molab_down.php?userinfo=" + ui.strPremiumID + "&date=" + strPremiumDownloadDate + "&guid=" + strGUID + "&thumb=0";
                        // Saved in the scrap article folder as the serial followed by "_0.png".
                        // Because the serial comes from the file, the resulting path is checked
                        // before writing.
                        string strFileName = li.strScrapArticlePath + Path.DirectorySeparatorChar + parentArticle.strSerial + "_0.png";
                        if (!IsPathInFolder(li.strScrapArticlePath, strFileName))
                            continue;
                        try
                        {
                            WebClient client = new WebClient();

                            client.DownloadFile(strUrl, strFileName);
                            if (File.Exists(strFileName))
                            {
                                FileInfo fileInfo = new FileInfo(strFileName);
                                // A file of 1000 bytes or less is not accepted. It is deleted and
                                // downloaded once more. If the second result is under 1000 bytes
                                // it is deleted too, and the article keeps its old path.
                                if (fileInfo.Length > 1000)
                                {
                                    parentArticle.strArticleImageLocalPath = strFileName;
                                    try
                                    {
                                        if (parentArticle.sizeOrgArticlePixel.Width == 0 || parentArticle.sizeOrgArticlePixel.Height == 0)
                                        {
                                            System.Drawing.Image TempImage = System.Drawing.Image.FromFile(parentArticle.strArticleImageLocalPath);
                                            parentArticle.sizeOrgArticlePixel = new Size(TempImage.Width, TempImage.Height);
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        Trace.WriteLine(ex.Message);
                                    }
                                }
                                else
                                {
                                    File.Delete(strFileName);
                                    WebClient webclient = new WebClient();
                                    webclient.DownloadFile(strUrl, strFileName);
                                    if (File.Exists(strFileName))
                                    {
                                        FileInfo fileInfo2 = new FileInfo(strFileName);
                                        if (fileInfo2.Length < 1000)
                                        {
                                            File.Delete(strFileName);
                                        }
                                        else
                                        {
                                            parentArticle.strArticleImageLocalPath = strFileName;
                                            try
                                            {
                                                if (parentArticle.sizeOrgArticlePixel.Width == 0 || parentArticle.sizeOrgArticlePixel.Height == 0)
                                                {
                                                    System.Drawing.Image TempImage = System.Drawing.Image.FromFile(parentArticle.strArticleImageLocalPath);
                                                    parentArticle.sizeOrgArticlePixel = new Size(TempImage.Width, TempImage.Height);
                                                }
                                            }
                                            catch (Exception ex)
                                            {
                                                Trace.WriteLine(ex.Message);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            Trace.WriteLine(ex.Message);
                        }
                    }
                }
            }

            // Failures in this refresh step are logged on their own and do not affect the data
            // already loaded.
            try
            {


                // Layout 갱신
                this.scrapData.OnPropertyChanged("colScrapPage");
                this.scrapData.OnPropertyChanged("colScrapTempBoxArticle");
                this.scrapData.OnPropertyChanged("colScrapGroup");
                // The last page read from the file becomes the current edit page. A list-only load
                // leaves the edit page unchanged.
                if (lastScrapPage != null)
                    ScrapPageUtil.CurrentEditPage = lastScrapPage;

                // 컬럼폭 갱신
                this.gridScrapTempBox.tempScrapArticleListView.UpdateLayout();
                // The four temp-box list views are refreshed one after another so their column
                // widths follow the new items.
                this.gridScrapTempBox.tempScrapArticleListViewL.UpdateLayout();
                this.gridScrapTempBox.tempScrapArticleListViewS.UpdateLayout();
                this.gridScrapTempBox.tempScrapArticleListViewXL.UpdateLayout();
            }
            catch(Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }
            }
            catch (Exception ex)
            {
                // Any uncaught failure in parsing or post-processing ends here. Content added
                // before the failure is kept.
                Trace.WriteLine(ex.Message);
            }
            finally
            {
            LoadingProcessing = false;
            // Runs on every path after LoadingProcessing is set, including exceptions.
            LoadingWin.Close();
            Mouse.OverrideCursor = null;
            }


        }

        /// <summary>
        /// Checks that strFileName resolves directly inside strFolder and not in a subfolder or
        /// elsewhere. For folder "C:\Scrap", "C:\Scrap\x_0.png" gives true. A name whose "..\"
        /// segments resolve outside the folder gives false. Path errors are logged and give false.
        /// </summary>
        private static bool IsPathInFolder(string strFolder, string strFileName)
        {
            try
            {
                // Appending a dummy "_" entry and taking its directory turns strFolder into a
                // normalized full path, the same form GetDirectoryName gives for the file. The
                // comparison ignores case.
                string strExpected = Path.GetDirectoryName(Path.GetFullPath(strFolder + Path.DirectorySeparatorChar + "_"));
                string strActual = Path.GetDirectoryName(Path.GetFullPath(strFileName));
                return string.Equals(strExpected, strActual, StringComparison.OrdinalIgnoreCase);
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
                return false;
            }
        }
    }
}
