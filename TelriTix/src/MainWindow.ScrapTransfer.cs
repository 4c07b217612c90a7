/*
 * Rebuilds scrap-page articles from saved XML and pushes newly scrapped articles to a remote scrap
 * list. GetFennevelAritlceFromXml finds or builds the shared Article by serial, places a
 * FennevelArticle on a page or under a parent, copies its layout and table fields, and builds its
 * ArticleData entries through GetAritlceDataFromXml. It then recurses into nested FennevelArticle
 * nodes. GetSubtitleFromXml only records subtitle references as indexes and GUIDs, so
 * EstablishSubtitleLink must run after scrapData's subtitle and article collections are filled.
 * The rest handles temp-box splitter sizes saved to settings, scrap group rename and delete,
 * Article creation by serial, and AddScrapArticle, which files an article into a group, records
 * its serial and, when cloud sync is on, starts an upload in the background.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Xml;

namespace TelriTix
{
    public partial class MainWindow
    {
        #region xml -> 기사(객체)

        /// <summary>
        /// 기사객체 얻자
        /// </summary>
        /// <param name="ParentNode"></param>
        /// <returns></returns>
        public FennevelArticle GetFennevelAritlceFromXml(XmlNode ParentNode, ScrapPage page, FennevelArticle ParentFennevelArticle, bool AddScrapGroupDisable, bool IsTempArticle = false)
        {

            // Util supplies the string-to-size, string-to-point and string-to-rect parsers used
            // below, so the stored text formats are whatever those converters accept.
            Util util = new Util();

            // The serial is the key that lets several FennevelArticle nodes reuse one Article
            // already held in scrapData.colScrapArticle instead of building a new one for each
            // node.
            string strSerialCode = "";
            XmlNode childnode = ParentNode.SelectSingleNode("strSerial");
            if (childnode != null)
            {
                strSerialCode = childnode.InnerText;
            }
            Article article = null;

            // This is a linear scan where the first Article with an equal serial wins.
            foreach (Article _art in scrapData.colScrapArticle)
            {
                if (_art.strSerial == strSerialCode)
                {
                    article = _art;
                    break;
                }
            }
            // No loaded Article has this serial, so one is built from the nested Article element.
            // If that element is also absent, article stays null and the method returns null at
            // the check below.
            if (article == null)
            {
                XmlNode archNode = ParentNode.SelectSingleNode("Article");
                if (archNode != null)
                {
                    // The Article is built with both boolean flags false, and AddScrapGroupDisable
                    // is passed through unchanged.
                    article = GetAritlceFromXml(archNode, false, false, AddScrapGroupDisable);
                }
            }
            else if (article.nArticleMode == ArticleMode.UserMakeArticle || article.nArticleMode == ArticleMode.OnlineArticle || article.nArticleMode == ArticleMode.AirNewsArticle)
            {
                // For an existing user-made, online or air-news Article, the stored copy is parsed
                // only to refresh the local image path. The path is taken only if that file exists
                // on disk, and every other field of the existing Article is kept.
                XmlNode archNode = ParentNode.SelectSingleNode("Article");
                if (archNode != null)
                {
                    Article art_temp = GetAritlceFromXml(archNode, false, false, AddScrapGroupDisable);
                    if (File.Exists(art_temp.strArticleImageLocalPath))
                    {
                        article.strArticleImageLocalPath = art_temp.strArticleImageLocalPath;
                    }
                }
            }

            if (article == null)
            {
                return null;
            }

            // nZOrder stays -1 when the file has no nZOrder element. It is only used by the two
            // page-placement calls below.
            int nZOrder = -1;
            childnode = ParentNode.SelectSingleNode("nZOrder");
            if (childnode != null)
            {
                nZOrder = Convert.ToInt32(childnode.InnerText);
            }
            FennevelArticle fennevelArticle = null;
            // There are three placement routes. A parent makes this a stored-grouping child and
            // the page is ignored. A paper article goes through AddFennevelAritcleAndPage, and
            // every other mode goes through the Ex variant. For a temp article with no parent,
            // nothing is created, so the method returns null.
            if (ParentFennevelArticle != null)
            {
                fennevelArticle = article.AddFennevelAritcleForStoredGrouping(ParentFennevelArticle);
            }
            else if (article.nArticleMode == ArticleMode.PaperArticle)
            {
                if (!IsTempArticle)
                {
                    fennevelArticle = article.AddFennevelAritcleAndPage(page, nZOrder, null);
                }
            }
            else
            {
                if (!IsTempArticle)
                {
                    fennevelArticle = article.AddFennevelAritcleAndPageEx(page, nZOrder, null);
                }
            }
            // A null here ends the load for this node, and none of the nested ArticleData or
            // FennevelArticle children are read.
            if (fennevelArticle == null)
            {
                return null;
            }
            // bAddScrapPageWork is held false while the fields below are filled. It is set back to
            // true just before the return.
            fennevelArticle.bAddScrapPageWork = false;

            childnode = ParentNode.SelectSingleNode("strGUID");
            if (childnode != null)
            {
                fennevelArticle.strGUID = childnode.InnerText;
            }

            childnode = ParentNode.SelectSingleNode("sizeOnPagePixel");
            if (childnode != null)
            {
                fennevelArticle.sizeOnPagePixel = util.StringToSize(childnode.InnerText);
            }

            childnode = ParentNode.SelectSingleNode("pointOnPagePixel");
            if (childnode != null)
            {
                fennevelArticle.pointOnPagePixel = util.StringToPoint(childnode.InnerText);
            }

            childnode = ParentNode.SelectSingleNode("HeaderHeightPixel");
            if (childnode != null)
            {
                // Double.Parse and float.Parse use the current culture, so the decimal separator
                // in the file must match the machine's culture or a FormatException is thrown. No
                // try block here catches it.
                fennevelArticle.HeaderHeightPixel = Double.Parse(childnode.InnerText);
            }

            childnode = ParentNode.SelectSingleNode("bShowFennevelArticleData");
            if (childnode != null)
            {
                // These flags are stored as integers and converted with nonzero meaning true. For
                // example, "1" and "2" both give true and "0" gives false. Text that is not
                // numeric throws.
                fennevelArticle.bShowFennevelArticleData = Convert.ToBoolean(Convert.ToInt32(childnode.InnerText));
            }

            childnode = ParentNode.SelectSingleNode("bSetArticleDataGrid");
            if (childnode != null)
            {
                fennevelArticle.bSetArticleDataGrid = Convert.ToBoolean(Convert.ToInt32(childnode.InnerText));
            }

            childnode = ParentNode.SelectSingleNode("fGammaValue");
            if (childnode != null)
            {
                fennevelArticle.fGammaValue = float.Parse(childnode.InnerText);
            }

            childnode = ParentNode.SelectSingleNode("bShowHighlight");
            if (childnode != null)
            {
                fennevelArticle.bShowHighlight = Convert.ToBoolean(Convert.ToInt32(childnode.InnerText));
            }
            childnode = ParentNode.SelectSingleNode("colMarker");
            if (childnode != null)
            {
                // The marker collection is replaced only when a colMarker element exists. Without
                // one, whatever collection the placement call gave is left as is.
                fennevelArticle.colMarker = new System.Collections.ObjectModel.ObservableCollection<Marker>();
                string strMarkers = childnode.InnerText;
                if (strMarkers != null || strMarkers != "")
                {
                    // Markers are separated by '◆' and each piece is trimmed, with blank pieces
                    // skipped. For example, "a◆b◆" splits into "a", "b" and "", which yields two
                    // markers.
                    string[] strValues = strMarkers.Split(new[] { '◆' });
                    foreach (string strRow in strValues)
                    {
                        string strName = strRow.Trim();
                        if (strName == "")
                        {
                            continue;
                        }

                        Marker m = new Marker();
                        m.SetMarkerFromString(strName);
                        fennevelArticle.colMarker.Add(m);
                    }
                }
            }
            childnode = ParentNode.SelectSingleNode("rectArticleCut");
            if (childnode != null)
            {
                fennevelArticle.rectArticleCut = util.StringToRect(childnode.InnerText);
            }
            //crop이미지 -> article cut으로 변경...............
            childnode = ParentNode.SelectSingleNode("colCuttedRect");
            if (childnode != null)
            {
                // The raw element text is handed unchanged to the CuttedRect_String_Convertor
                // property, which holds the cut rectangles.
                fennevelArticle.CuttedRect_String_Convertor = childnode.InnerText;
            }
            childnode = ParentNode.SelectSingleNode("LogoExMode");
            if (childnode != null)
            {
                // bool.Parse accepts only "True" or "False", ignoring case. This differs from the
                // 0/1 flags above, so "1" here throws.
                fennevelArticle.LogoExMode = bool.Parse(childnode.InnerText);
            }

            childnode = ParentNode.SelectSingleNode("IsHideInPremiumViewer");
            if (childnode != null)
            {
                fennevelArticle.IsHideInPremiumViewer = bool.Parse(childnode.InnerText);
            }

            childnode = ParentNode.SelectSingleNode("IsHideInTable");
            if (childnode != null)
            {
                fennevelArticle.IsHideInTable = bool.Parse(childnode.InnerText);
            }

            childnode = ParentNode.SelectSingleNode("IsHighlightInTable");
            if (childnode != null)
            {
                fennevelArticle.IsHighlightInTable = bool.Parse(childnode.InnerText);
            }

            childnode = ParentNode.SelectSingleNode("nRotateArticle");
            if (childnode != null)
            {
                fennevelArticle.nRotateArticle = int.Parse(childnode.InnerText);
            }
            childnode = ParentNode.SelectSingleNode("nSetHeaderMode");
            if (childnode != null)
            {
                fennevelArticle.nSetHeaderMode = int.Parse(childnode.InnerText);
            }
            childnode = ParentNode.SelectSingleNode("title_table");
            if (childnode != null)
            {
                fennevelArticle.title_table = childnode.InnerText;
            }
            childnode = ParentNode.SelectSingleNode("subtitle_table");
            if (childnode != null)
            {
                fennevelArticle.subtitle_table = childnode.InnerText;
            }
            childnode = ParentNode.SelectSingleNode("medianame_table");
            if (childnode != null)
            {
                fennevelArticle.medianame_table = childnode.InnerText;
            }
            childnode = ParentNode.SelectSingleNode("date_table");
            if (childnode != null)
            {
                fennevelArticle.date_table = childnode.InnerText;
            }
            childnode = ParentNode.SelectSingleNode("pagename_table");
            if (childnode != null)
            {
                // The page name is kept only when it is exactly four characters long and the
                // character at index 1 is a digit. Otherwise an empty string is stored. For
                // example, "A1B2" is kept, while "AB12" and "Front" become empty.
                string pagename = childnode.InnerText;
                if (pagename.Length != 4)
                {
                    pagename = "";
                }
                else
                {
                    char ch = pagename[1];
                    char ch2 = pagename[2];
                    if (!(Char.IsDigit(ch) || Char.IsDigit(ch)))
                    {
                        pagename = "";
                    }
                }
                fennevelArticle.pagename_table = pagename;
            }
            childnode = ParentNode.SelectSingleNode("reporter_table");
            if (childnode != null)
            {
                fennevelArticle.reporter_table = childnode.InnerText;
            }
            childnode = ParentNode.SelectSingleNode("category_table");
            if (childnode != null)
            {
                fennevelArticle.category_table = childnode.InnerText;
            }
            childnode = ParentNode.SelectSingleNode("UserMediaCategory");
            if (childnode != null)
            {
                fennevelArticle.UserMediaCategory = childnode.InnerText;
            }
            childnode = ParentNode.SelectSingleNode("subinfo1_table");
            if (childnode != null)
            {
                fennevelArticle.subinfo1_table = childnode.InnerText;
            }
            childnode = ParentNode.SelectSingleNode("subinfo2_table");
            if (childnode != null)
            {
                fennevelArticle.subinfo2_table = childnode.InnerText;
            }
            childnode = ParentNode.SelectSingleNode("nSplitIndex");
            if (childnode != null)
            {
                fennevelArticle.nSplitIndex = int.Parse(childnode.InnerText);
            }
            childnode = ParentNode.SelectSingleNode("strSplitGUID");
            if (childnode != null)
            {
                fennevelArticle.strSplitGUID = childnode.InnerText;
            }

            // Clearing first means colArticleData holds only the entries read from this node, in
            // document order. Entries for which GetAritlceDataFromXml returns null are left out.
            fennevelArticle.colArticleData.Clear();

            XmlNodeList articleDataNodeList = ParentNode.SelectNodes("ArticleData");
            foreach (XmlNode articleDataNode in articleDataNodeList)
            {
                ArticleData articleData = GetAritlceDataFromXml(articleDataNode, fennevelArticle);
                if (articleData != null)
                {
                    fennevelArticle.colArticleData.Add(articleData);
                }
            }

            // Children are loaded with a null page and this FennevelArticle as parent, so each
            // child takes the stored-grouping route. IsTempArticle and AddScrapGroupDisable pass
            // through. The return value is ignored, so a child that fails to load is skipped
            // silently.
            XmlNodeList ChildFennevelArticleNodeList = ParentNode.SelectNodes("FennevelArticle");
            if (ChildFennevelArticleNodeList != null && ChildFennevelArticleNodeList.Count > 0)
            {
                foreach (XmlNode childFennevelArticleNode in ChildFennevelArticleNodeList)
                {
                    GetFennevelAritlceFromXml(childFennevelArticleNode, null, fennevelArticle, AddScrapGroupDisable, IsTempArticle);
                }
            }

            fennevelArticle.bAddScrapPageWork = true;
            return fennevelArticle;
        }

        /// <summary>
        /// xml 문서양식 엘리멘첸 됴는데...
        /// </summary>
        /// <param name="ParentNode"></param>
        /// <param name="article"></param>
        /// <returns></returns>
        public ArticleData GetAritlceDataFromXml(XmlNode ParentNode, FennevelArticle article)
        {
            // Everything is inside one try block. A parse failure partway through is logged, and
            // whatever has been built so far is returned, which may be a partly filled object or
            // null.
            ArticleData articleData = null;
            try
            {
                XmlNode childnode = ParentNode.SelectSingleNode("articleDataType");
                // For an enum, GetHashCode returns its underlying integer, so the number read from
                // the file is compared against each type's numeric value. A number with no
                // matching branch leaves articleData null.
                int adType = ArticleDataType.None.GetHashCode();
                if (childnode != null)
                {
                    adType = Convert.ToInt32(childnode.InnerText);
                }

                childnode = ParentNode.SelectSingleNode("GridPosition");
                ArticleDataGridPosition gridPosition = ArticleDataGridPosition.None;
                if (childnode != null)
                {
                    // An integer cast to an enum is not range-checked, so an undefined number is
                    // kept as is.
                    gridPosition = (ArticleDataGridPosition)Convert.ToInt32(childnode.InnerText);
                }
                childnode = ParentNode.SelectSingleNode("FennevelPanelPosition");
                FennevelPanelPosition fennevelPanelPosition = FennevelPanelPosition.LeftORTop;
                if (childnode != null)
                {
                    fennevelPanelPosition = (FennevelPanelPosition)Convert.ToInt32(childnode.InnerText);
                }

                // Each branch creates the subclass bound to the owning FennevelArticle and sets
                // both positions before reading its own fields. The casts rely on the instance
                // just created.
                if (adType == ArticleDataType.Text.GetHashCode())//2
                {
                    articleData = new ArticleTextData(article);
                    articleData.GridPosition = gridPosition;
                    articleData.FennevelPanelPosition = fennevelPanelPosition;
                    childnode = ParentNode.SelectSingleNode("dShowArticleInfoFontSize");
                    if (childnode != null)
                    {
                        ((ArticleTextData)articleData).dShowArticleInfoFontSize = Convert.ToDouble(childnode.InnerText);
                    }
                    childnode = ParentNode.SelectSingleNode("strShowArticleInfoFontName");
                    if (childnode != null)
                    {
                        ((ArticleTextData)articleData).strShowArticleInfoFontName = childnode.InnerText;
                    }
                    childnode = ParentNode.SelectSingleNode("bShowArticleInfoFontBold");
                    if (childnode != null)
                    {
                        // Only the exact text "0" means not bold. Any other text, including
                        // "false", sets bold.
                        try
                        {
                            if (childnode.InnerText == "0")
                            {
                                ((ArticleTextData)articleData).bShowArticleInfoFontBold = false;
                            }
                            else
                            {
                                ((ArticleTextData)articleData).bShowArticleInfoFontBold = true;
                            }
                        }
                        catch (Exception ex)
                        {
                            Trace.WriteLine(ex.Message);
                        }
                    }

                    childnode = ParentNode.SelectSingleNode("strText");
                    if (childnode != null)
                    {
                        ((ArticleTextData)articleData).strText = childnode.InnerText;
                    }
                }
                else if (adType == ArticleDataType.Info.GetHashCode())//3
                {
                    // Info entries add four integer settings for showing date, page, category and
                    // size. Each one keeps its default when its element is missing.
                    articleData = new ArticleInfoData(article);
                    articleData.GridPosition = gridPosition;
                    articleData.FennevelPanelPosition = fennevelPanelPosition;
                    childnode = ParentNode.SelectSingleNode("dShowArticleInfoFontSize");
                    if (childnode != null)
                    {
                        ((ArticleInfoData)articleData).dShowArticleInfoFontSize = Convert.ToDouble(childnode.InnerText);
                    }

                    childnode = ParentNode.SelectSingleNode("strShowArticleInfoFontName");
                    if (childnode != null)
                    {

                        ((ArticleInfoData)articleData).strShowArticleInfoFontName = childnode.InnerText;
                    }
                    childnode = ParentNode.SelectSingleNode("bShowArticleInfoFontBold");
                    if (childnode != null)
                    {
                        try
                        {
                            if (childnode.InnerText == "0")
                            {
                                ((ArticleInfoData)articleData).bShowArticleInfoFontBold = false;
                            }
                            else
                            {
                                ((ArticleInfoData)articleData).bShowArticleInfoFontBold = true;
                            }
                        }
                        catch (Exception ex)
                        {
                            Trace.WriteLine(ex.Message);
                        }
                    }

                    childnode = ParentNode.SelectSingleNode("nShowArticleInfoDate");
                    if (childnode != null)
                    {
                        ((ArticleInfoData)articleData).nShowArticleInfoDate = Convert.ToInt32(childnode.InnerText);
                    }
                    childnode = ParentNode.SelectSingleNode("nShowArticleInfoPage");
                    if (childnode != null)
                    {
                        ((ArticleInfoData)articleData).nShowArticleInfoPage = Convert.ToInt32(childnode.InnerText);
                    }
                    childnode = ParentNode.SelectSingleNode("nShowArticleInfoCategory");
                    if (childnode != null)
                    {
                        ((ArticleInfoData)articleData).nShowArticleInfoCategory = Convert.ToInt32(childnode.InnerText);
                    }
                    childnode = ParentNode.SelectSingleNode("nShowArticleInfoSize");
                    if (childnode != null)
                    {
                        ((ArticleInfoData)articleData).nShowArticleInfoSize = Convert.ToInt32(childnode.InnerText);
                    }
                }
                else if (adType == ArticleDataType.Image.GetHashCode())//4
                {
                    // Image entries keep the stored width, height and image path as they are. The
                    // path is not checked for existence here.
                    articleData = new ArticleImageData(article);
                    articleData.GridPosition = gridPosition;
                    articleData.FennevelPanelPosition = fennevelPanelPosition;
                    childnode = ParentNode.SelectSingleNode("dImageWidth");
                    if (childnode != null)
                    {
                        ((ArticleImageData)articleData).dImageWidth = Convert.ToDouble(childnode.InnerText);
                    }
                    childnode = ParentNode.SelectSingleNode("dImageHeight");
                    if (childnode != null)
                    {
                        ((ArticleImageData)articleData).dImageHeight = Convert.ToDouble(childnode.InnerText);
                    }
                    childnode = ParentNode.SelectSingleNode("strImagePath");
                    if (childnode != null)
                    {
                        ((ArticleImageData)articleData).strImagePath = childnode.InnerText;
                    }
                }
                else if (adType == ArticleDataType.Logo.GetHashCode())//5
                {
                    bool bExLogo = false;
                    // The logo path starts as the logo directory plus a separator. A code and
                    // ".png" are appended only for an external logo whose code element exists, so
                    // code K01 gives <logo dir>/K01.png.
                    string logopath = li.strLogoPath + Path.DirectorySeparatorChar;
                    string strExLogoCode = "";
                    childnode = ParentNode.SelectSingleNode("bExLogo");
                    if (childnode != null)
                    {
                        bExLogo = bool.Parse(childnode.InnerText);
                        if (bExLogo)
                        {
                            childnode = ParentNode.SelectSingleNode("strExLogoCode");
                            if (childnode != null)
                            {
                                strExLogoCode = childnode.InnerText;
                                logopath = logopath + strExLogoCode + ".png";
                                // If the external logo image is missing, the whole entry is
                                // dropped, and the caller leaves it out of colArticleData.
                                if (!File.Exists(logopath))
                                {
                                    return null;

                                }
                            }
                        }
                    }
                    // When bExLogo is true but no strExLogoCode element exists, the constructor
                    // receives the bare directory path and an empty code.
                    if (bExLogo)
                    {
                        articleData = new ArticleLogoData(article, logopath, strExLogoCode);
                    }
                    else
                    {
                        articleData = new ArticleLogoData(article);
                    }
                    
                    articleData.GridPosition = gridPosition;
                    articleData.FennevelPanelPosition = fennevelPanelPosition;
                    childnode = ParentNode.SelectSingleNode("dImageWidth");
                    if (childnode != null)
                    {
                        ((ArticleLogoData)articleData).dImageWidth = Convert.ToDouble(childnode.InnerText);
                    }
                    childnode = ParentNode.SelectSingleNode("dImageHeight");
                    if (childnode != null)
                    {
                        ((ArticleLogoData)articleData).dImageHeight = Convert.ToDouble(childnode.InnerText);
                    }
                }
            }
            catch (Exception e)
            {
                // Errors are only written to Trace. The caller sees a partial object or null, not
                // an exception.
                Trace.WriteLine(e.Message);
            }
            return articleData;
        }

        /// <summary>
        /// This returns null when ParentNode has no SubtitleArticle child. Slot 0 of idx_subtitle
        /// and str_guid holds the parent reference and slot 1 holds the child reference. They stay
        /// unresolved until EstablishSubtitleLink runs.
        /// </summary>
        public FennevelArticle GetSubtitleFromXml(XmlNode ParentNode)
        {
            FennevelArticle _subtitle = null;

            XmlNode xmlnodeSubTitle = ParentNode.SelectSingleNode("SubtitleArticle");
            if (xmlnodeSubTitle != null)
            {
                SubtitleExp_DIV se_subtitle = new SubtitleExp_DIV();
                XmlNode xmlnodeTemp = xmlnodeSubTitle.SelectSingleNode("strTitle");
                if (xmlnodeTemp != null)
                {
                    se_subtitle.str_Name = xmlnodeTemp.InnerText;
                }
                xmlnodeTemp = xmlnodeSubTitle.SelectSingleNode("SubtitleLevel");
                if (xmlnodeTemp != null)
                {
                    se_subtitle.nSubLevel = int.Parse(xmlnodeTemp.InnerText);
                }
                xmlnodeTemp = xmlnodeSubTitle.SelectSingleNode("ParentSubtitle");
                if (xmlnodeTemp != null)
                {
                    se_subtitle.idx_subtitle[0] = int.Parse(xmlnodeTemp.InnerText);
                }

                xmlnodeTemp = xmlnodeSubTitle.SelectSingleNode("ParentArticle");
                if (xmlnodeTemp != null)
                {
                    se_subtitle.str_guid[0] = xmlnodeTemp.InnerText;
                }

                xmlnodeTemp = xmlnodeSubTitle.SelectSingleNode("ChildSubtitle");
                if (xmlnodeTemp != null)
                {
                    se_subtitle.idx_subtitle[1] = int.Parse(xmlnodeTemp.InnerText);
                }
                xmlnodeTemp = xmlnodeSubTitle.SelectSingleNode("ChildArticle");
                if (xmlnodeTemp != null)
                {
                    se_subtitle.str_guid[1] = xmlnodeTemp.InnerText;
                }
                // The subtitle gets its own Article, named after the subtitle and wrapped as a
                // SubTitle-mode FennevelArticle. This method does not add it to any scrapData
                // collection.
                Article article = new Article(this, se_subtitle.str_Name);
                if (article != null)
                {
                    _subtitle = new FennevelArticle(this, article, ArticleMode.SubTitle);
                }
                _subtitle.se_subtitle = se_subtitle;

            }
            else
            {
                return null;
            }
            if (_subtitle != null)
            {
                // SubtitleChildGUID is read from ParentNode itself, not from inside the
                // SubtitleArticle element.
                XmlNode xnSubtitleChild = ParentNode.SelectSingleNode("SubtitleChildGUID");
                if (xnSubtitleChild != null)
                {
                    _subtitle.SubtitleChildGUID = xnSubtitleChild.InnerText;
                }
            }
            return _subtitle;
        }


        /// <summary>
        /// This resolves links for every subtitle in scrapData.colSubtitle whose GUID is not in
        /// listOldSub, so subtitles that are already linked are left alone. The article collections
        /// must be filled before this call.
        /// </summary>
        public void EstablishSubtitleLink(List<FennevelArticle> listOldSub)
        {
            foreach (FennevelArticle da in scrapData.colSubtitle)
            {
                if (listOldSub.Exists(x => x.strGUID == da.strGUID)) { continue; }
                // Without a SubtitleChildGUID, both ends are resolved, with index lookup tried
                // first. ElementAtOrDefault gives null for an index out of range, and only then is
                // the GUID searched. For example, with three subtitles and indexes [2, 99], the
                // parent is colSubtitle[2] and the child is found by str_guid[1].
                if (da.SubtitleChildGUID == null || da.SubtitleChildGUID.Equals(""))
                {

                    FennevelArticle t_a = scrapData.colSubtitle.ElementAtOrDefault<FennevelArticle>(da.se_subtitle.idx_subtitle[0]);
                    if (t_a == null)
                    {
                        t_a = scrapData.colOnScrapPageArticleWOSubtitle.
                        FirstOrDefault(x => x.strGUID.Equals(da.se_subtitle.str_guid[0]));
                    }
                    // If neither the index nor the GUID matches, the link is set to null.
                    da.se_subtitle.da_parent = t_a;
                    t_a = scrapData.colSubtitle.ElementAtOrDefault<FennevelArticle>(da.se_subtitle.idx_subtitle[1]);
                    if (t_a == null)
                    {
                        t_a = scrapData.colOnScrapPageArticleWOSubtitle.FirstOrDefault(x => x.strGUID.Equals(da.se_subtitle.str_guid[1]));
                    }
                    da.se_subtitle.da_child = t_a;
                }
                else
                {
                    // With a SubtitleChildGUID, only the child link is set, from the articles
                    // without subtitles. da_parent is left unchanged.
                    FennevelArticle t_a = scrapData.colOnScrapPageArticleWOSubtitle.FirstOrDefault(x => x.strGUID.Equals(da.SubtitleChildGUID));
                    da.se_subtitle.da_child = t_a;
                }
            }

        }

        #endregion

        private void GSTempBoxBottom_MouseMove(object sender, MouseEventArgs e)
        {
            // In window mode the temp box is not a grid row or column, so the splitter sizes are
            // not recorded.
            if (tempBoxMode == TempBoxMode.Window)
            {
                return;
            }
            // The size is saved only while dragging with the left button. Settings are saved on
            // every move event of the drag, and the action log is written each time as well.
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                var tempBoxHeight = ScrapPageEditCenterGrid.RowDefinitions[2].Height.Value;
                Log4NetUtil.ActionLogWriteToFile("E-039-M-0023");

                // A height of 60 or less is stored as 200, but only the setting changes and the
                // grid row keeps its current height. For example, 45 is saved as 200 and 300 is
                // saved as 300.
                if (tempBoxHeight > 60)
                {
                    Properties.Settings.Default.ScrapTempBoxSizeY = tempBoxHeight;
                    Properties.Settings.Default.Save();

                }
                else //2016.03.16
                {
                    Properties.Settings.Default.ScrapTempBoxSizeY = 200;
                    Properties.Settings.Default.Save();
                }
            }
        }

        private void GSTempBoxRight_MouseMove(object sender, MouseEventArgs e)
        {

            if (tempBoxMode == TempBoxMode.Window)
            {
                return;
            }
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                var tempBoxWidth = ScrapPageEditCenterGrid.ColumnDefinitions[2].Width.Value;
                Log4NetUtil.ActionLogWriteToFile("E-039-M-0023");
                // Widths are capped at 1020 in both the grid and the setting, so 1100 resizes the
                // column to 1020 and saves 1020. A width of 60 or less saves 200 without resizing
                // the column.
                if (tempBoxWidth > 60)
                {
                    if (tempBoxWidth > 1020)
                    {
                        ScrapPageEditCenterGrid.ColumnDefinitions[2].Width = new GridLength(1020);
                        Properties.Settings.Default.ScrapTempBoxSizeX = 1020;
                        Properties.Settings.Default.Save();
                    }
                    else
                    {
                        Properties.Settings.Default.ScrapTempBoxSizeX = tempBoxWidth;
                        Properties.Settings.Default.Save();
                    }


                }
                else//2016.03.21
                {
                    Properties.Settings.Default.ScrapTempBoxSizeX = 200;
                    Properties.Settings.Default.Save();

                }
            }
        }


        private void btnGroupNameEdit_Click(object sender, RoutedEventArgs e)
        {
            // This relies on the button's DataContext being a ScrapGroup and its parent StackPanel
            // holding the name TextBox at Children[1]. A different layout makes these casts yield
            // null and throw.
            Button btn = (sender as Button);
            (btn.DataContext as ScrapGroup).StratCurGroupEditName();
            TextBox tbox = (((btn.Parent as StackPanel).Children[1] as TextBox));
            // Focusing the box and selecting all of its text lets typing replace the whole name at
            // once.
            tbox.Focus();
            tbox.SelectAll();

        }

        private void TextBox_LostFocus(object sender, RoutedEventArgs e)
        {
            ScrapGroup scrapgroup = (sender as TextBox).DataContext as ScrapGroup;
            bool nameIsFree = false;
            // A duplicate-name check runs only when the edited name differs from the current one.
            // An unchanged name passes false.
            if (!scrapgroup.strName.Equals(scrapgroup.strName_Changing))
            {
                nameIsFree = CheckScrapGroupName_Same(scrapgroup);
            }
            scrapgroup.EndCurGroupEditName(nameIsFree);
        }


        private void TextBox_KeyDown(object sender, KeyEventArgs e)
        {
            ScrapGroup scrapgroup = (sender as TextBox).DataContext as ScrapGroup;
            // Return commits using the same check as losing focus, and Escape ends the edit with
            // false. All other keys are ignored.
            if (e.Key == Key.Return)
            {
                bool nameIsFree = false;
                if (!scrapgroup.strName.Equals(scrapgroup.strName_Changing))
                {
                    nameIsFree = CheckScrapGroupName_Same(scrapgroup);
                    scrapgroup.EndCurGroupEditName(nameIsFree);
                }
                scrapgroup.EndCurGroupEditName(nameIsFree);
            }
            else if (e.Key == Key.Escape)
            {
                scrapgroup.EndCurGroupEditName(false);
            }

        }

        /// <summary>
        /// This returns true only if no group in scrapData.colScrapGroup has exactly the proposed
        /// name, compared case-sensitively. The group being edited does not block itself, because
        /// this is called only when its proposed name differs from its current strName.
        /// </summary>
        private bool CheckScrapGroupName_Same(ScrapGroup group)
        {
            foreach (ScrapGroup scrap in scrapData.colScrapGroup)
            {
                if (scrap.strName.Equals(group.strName_Changing))
                {
                    return false;
                }
            }
            return true;
        }

        private void TextBox_FocusableChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            System.Diagnostics.Trace.WriteLine("TextBox_FocusableChanged");
        }

        private void btnGroupNameDelete_Click(object sender, RoutedEventArgs e)
        {
            ScrapGroup scrapgroup = (sender as Button).DataContext as ScrapGroup;
            // Deleting a group also deletes the articles scrapped into it, so the user must
            // confirm with OK. Cancel or closing the dialog returns without changes.
            if (MessageBoxResult.OK != CustomMessageBox.Show("스크랩 그룹 삭제시 삭제한 선택된 스크랩 그룹에 스크랩된 기사도 삭제됩니다.\r\n삭제하시겠습니까?", Default.MESSAGEBOX_HEADER, MessageBoxButton.OKCancel, true))
            {
                return;
            }
            RemoveScrapGroup(scrapgroup, false);
        }

        private void btnDelete_Click(object sender, RoutedEventArgs e)
        {
            // The group is found by comparing the button's CommandParameter text with strName. The
            // break means only the first group with that name is removed.
            string strGroupname = (sender as Button).CommandParameter.ToString();
            foreach (ScrapGroup scrap in scrapData.colScrapGroup)
            {
                if (scrap.strName == strGroupname)
                {
                    if (MessageBoxResult.OK != CustomMessageBox.Show("스크랩 그룹 삭제시 삭제한 선택된 스크랩 그룹에 스크랩된 기사도 삭제됩니다.\r\n삭제하시겠습니까?", Default.MESSAGEBOX_HEADER, MessageBoxButton.OKCancel, true))
                    {
                        return;
                    }
                    Log4NetUtil.ActionLogWriteToFile("E-040-B-0006");
                    RemoveScrapGroup(scrap, false);
                    break;
                }
            }
        }

       

        #region GetorAddArticle..for ff...extern ..xml
        public void SetArticle(string serial, ref Article art)
        {
            // A fresh Article is always created with only its serial set, replacing whatever the
            // ref argument held.
            art = new Article(si, this);
            art.strSerial = serial;
        }

        /// <summary>
        /// 해당기사가 진행중에또다른점이 적용돠면난리난다.. lock...
        /// </summary>
        /// <param name="serial"></param>
        /// <returns></returns>
        public bool GetorAddArticlebySerial(string serial, ref Article article, bool noAdd)
        {
            // No lookup is done here. noAdd returns a null article, and otherwise a new Article is
            // created. The return value is false on both paths.
            if (noAdd)
            {
                article = null;
                return false;
            }

            SetArticle(serial, ref article);

            return false;
        }

        public bool GetorAddOnlineArticlebySerial(string serial, ref Article article, bool noAdd, string date, string media)
        {
            if (noAdd)
            {
                article = null;
                return false;
            }

            // This is the same pattern as above, but the Article is created in online mode with
            // the given date and media.
            article = new Article(si, this, ArticleMode.OnlineArticle, date, media);
            article.strSerial = serial;

            return false;
        }

        public bool GetorAddAirNewsArticlebySerial(string serial, ref Article article, bool noAdd, string date, string media)
        {
            if (noAdd)
            {
                article = null;
                return false;
            }

            // This is the same pattern again, with the Article created in air-news mode.
            article = new Article(si, this, ArticleMode.AirNewsArticle, date, media);
            article.strSerial = serial;

            return false;
        }

        #endregion
        #region 기존그룹에 스크랩 및 중복스크랩 확인 + 스톡시트에 그룹과 스크랩 연동

        /// <summary>
        /// 기사를 스크랩 그룹에 추가
        /// </summary>
        /// <param name="article"></param>
        /// <param name="_sg"></param>
        public void AddScrapArticle(Article article, ScrapGroup _sg = null)
        {
            // An explicit group argument wins. Otherwise, category grouping is used only when it
            // is enabled, cloud sync is off and the article has a category, and the lookup by name
            // may still return null.
            ScrapGroup sg = _sg;
            if (setting.bScrapToCategoryGroup && !setting.ScrapListCloudSyncEnable && sg == null && article.strCategory != "")
            {
                sg = scrapData.GetScrapGroupbyGroupName(article.strCategory);
            }
            if (article.strMediaData == null || article.strMediaData == "")
            {
                try
                {
                    // The media name is looked up from characters 8 through 11 of the serial. A
                    // shorter serial or an unknown code throws, the error is logged, and
                    // strMediaData is left as it was.
                    article.strMediaData = MediaData.dicCodeMediaName[article.strSerial.Substring(8, 4)];
                }
                catch (Exception e)
                {
                    System.Diagnostics.Trace.WriteLine(e.Message);
                }
            }

            //스크랩 목록에 보이게 스크랩그룹에 추가//2014.07.28
            AddScrapArticleToScrapGroup(article, sg);

            if (article.nArticleMode == ArticleMode.PaperArticle || article.nArticleMode == ArticleMode.OnlineArticle || article.nArticleMode == ArticleMode.AirNewsArticle)
            {
                if (!this.LoadingProcessing)
                {
                    // Paper, online and air-news serials are recorded once each in
                    // listScrapedArticle. This is skipped while LoadingProcessing is set.
                    if (!this.listScrapedArticle.Contains(article.strSerial))
                    {
                        this.listScrapedArticle.Add(article.strSerial);
                    }
                }
            }

            // Sync runs only when enabled and no scrap sync is already in progress, falling back
            // to the current group. Since the upload method is async void, AddScrapArticle returns
            // before the upload finishes and never sees its result.
            if (setting.ScrapListCloudSyncEnable && !scrapData.IsScrapSyncProcessing)
            {
                if (sg == null)
                {
                    sg = scrapData.GetCurrentScrapGroup();
                }
                if (sg != null)
                {
                    AddArticleToScrapGroupSync(article, sg);
                }
            }

        }

        private async void AddArticleToScrapGroupSync(Article _ar, ScrapGroup _group)
        {
            string resultSave = "";

            try
            {
                XmlUtil xmlUtil = new XmlUtil();
                //원격서버 전송
                XmlDocument ParentNodeDoc = new XmlDocument();

                // The XML declaration is added as a processing instruction so that it appears at
                // the start of InnerXml.
                XmlProcessingInstruction xmlDeclaration = ParentNodeDoc.CreateProcessingInstruction("xml", "version=\"1.0\" encoding=\"UTF-8\"");
                ParentNodeDoc.AppendChild(xmlDeclaration);
                ParentNodeDoc.AppendChild(ParentNodeDoc.CreateElement("Fennevel"));
                // The document has the shape
                // <Fennevel><version/><Scrap>article</Scrap></Fennevel>, serialized as UTF-8 and
                // then Base64.
                xmlUtil.ParentNodeToAddXmlNodeElement("version", "1.0.0.0", ParentNodeDoc.DocumentElement, ParentNodeDoc);
                XmlNode fennevelNode = ParentNodeDoc.CreateNode(XmlNodeType.Element, "Scrap", null);
                xmlUtil.ParentNodeToAddArticle(_ar, fennevelNode, ParentNodeDoc);

                ParentNodeDoc.DocumentElement.AppendChild(fennevelNode);

                XmlNode mxnArticleTitleNode = fennevelNode.FirstChild;
                // The serialized text is captured before the document reference is dropped, then
                // sent as Base64 of its UTF-8 bytes.
                string _data = ParentNodeDoc.InnerXml;
                ParentNodeDoc = null;
                string strDataBase = Convert.ToBase64String(Encoding.UTF8.GetBytes(_data));

                // A new GUID in the dummy query parameter gives each request a distinct URL.
                string script = "https://api.clipshare.example/sm5/articleIns.listShare" + "?dummy=" + new Util().MakeGUID();
                List<string> listparam = new System.Collections.Generic.List<string>();
                // Each parameter is a ready-made "name=value" string built from the user, the
                // group, the article serial and mode, and the group's server folder number.
                string para = "smId=" + ui.strID;
                listparam.Add(para);
                para = "groupId=" + ui.strGroupID;
                listparam.Add(para);
                para = "articleSerial=" + _ar.strSerial;
                listparam.Add(para);
                para = "type=" + _ar.nArticleMode.ToString();
                listparam.Add(para);
                para = "folderSeq=" + _group.FolderServerSeq;
                listparam.Add(para);

                // Markers are joined with a trailing '◆', which matches the separator
                // GetFennevelAritlceFromXml splits on. The joined text is Base64-encoded only when
                // it is not empty, so an article with no markers sends "marker=".
                string strMarkerData = "";
                foreach (Marker m in _ar.colMarker)
                {
                    strMarkerData += m.MarkerToString() + "◆";
                }
                if (strMarkerData != "")
                {
                    strMarkerData = Convert.ToBase64String(Encoding.UTF8.GetBytes(strMarkerData));
                }
                para = "marker=" + strMarkerData;
                listparam.Add(para);

                para = "contents=" + strDataBase;
                listparam.Add(para);
                resultSave = "";
                // Paper, crop and text-box articles upload parameters only. Online, user-made and
                // image articles attach a file when one exists. Modes with no case here send
                // nothing, and resultSave stays empty.
                switch (_ar.nArticleMode) //왜이렇게...복잡하지!?
                {
                    case ArticleMode.PaperArticle: //. 지면수집기사 
                    case ArticleMode.CropPaperArticle:  //. 사용하지않는 코드??
                    case ArticleMode.TextBoxArticle:  //택스트박스 혹은 이미지박스수집기사 
                        resultSave = await si.UploadFileWithParamAsync(script, listparam, "", "", "", "application/file", null);
                        break;
                    case ArticleMode.OnlineArticle: //웹수집기사 
                        #region 온라인 뉴스 기사
                        // The fallback file for an online article is <temp
                        // path>/<serial>/data_view.html.
                        string path = li.strTempPath + System.IO.Path.DirectorySeparatorChar + _ar.strSerial + System.IO.Path.DirectorySeparatorChar + "data_view.html";
                        string filepath = "";
                        // A set EAZ path takes precedence over the HTML file. If that EAZ file is
                        // missing, filepath becomes empty at the check below and the upload goes
                        // without a file, without falling back to the HTML.
                        if (_ar.strUserArticleEAZFilePath != "")
                        {
                            filepath = _ar.strUserArticleEAZFilePath;
                        }
                        else
                        {
                            if (System.IO.File.Exists(path))
                            {
                                filepath = path;
                            }
                        }
                        if (filepath != "" && !System.IO.File.Exists(filepath))
                        {
                            filepath = "";
                        }
                        if (filepath != "")
                        {
                            resultSave = await si.UploadFileWithParamAsync(script, listparam, filepath, System.IO.Path.GetFileName(filepath), "file", "application/file", null);
                        }
                        else
                        {
                            resultSave = await si.UploadFileWithParamAsync(script, listparam, "", "", "", "application/file", null);
                        }
                        #endregion
                        break;
                    case ArticleMode.UserMakeArticle:
                        #region 사용자.직접.만들기.모드
                        string filepath2 = "";
                        if (_ar.strUserArticleEAZFilePath != null && _ar.strUserArticleEAZFilePath != "")
                        {
                            filepath2 = _ar.strUserArticleEAZFilePath;
                        }
                        // File.Exists is false for an empty path, so an unset path also leads to
                        // the parameters-only upload.
                        if (!System.IO.File.Exists(filepath2))
                        {
                            filepath2 = "";
                        }
                        if (filepath2 != "")
                        {
                            resultSave = await si.UploadFileWithParamAsync(script, listparam, filepath2, System.IO.Path.GetFileName(filepath2), "file", "application/file", null);
                        }
                        else
                        {
                            resultSave = await si.UploadFileWithParamAsync(script, listparam, "", "", "", "application/file", null);
                        }
                        #endregion
                        break;
                    case ArticleMode.ImageArticle:
                        #region 웹에작이미지업로드
                        string filepath3 = "";
                        if (_ar.strArticleImageLocalPath != null && _ar.strArticleImageLocalPath != "")
                        {
                            filepath3 = _ar.strArticleImageLocalPath;
                        }
                        if (!System.IO.File.Exists(filepath3))
                        {
                            filepath3 = "";
                        }
                        if (filepath3 != "")
                        {
                            resultSave = await si.UploadFileWithParamAsync(script, listparam, filepath3, System.IO.Path.GetFileName(filepath3), "file", "application/file", null);
                        }
                        else
                        {
                            resultSave = await si.UploadFileWithParamAsync(script, listparam, "", "", "", "application/file", null);
                        }
                        #endregion
                        break;
                }

                // The reply is trimmed and then searched for a success element written either as
                // CDATA or as plain text.
                resultSave = resultSave.Trim();
                if (resultSave.IndexOf("<success><![CDATA[true]]></success>") > -1 || resultSave.IndexOf("<success>true</success>") > -1)
                {
                    Thread.Sleep(1);
                }
                else
                {
                    Thread.Sleep(1);
                }
            }
            catch (Exception e)
            {
                // Because the method is async void, this catch is the only handler for upload
                // errors. They are written to Trace and never shown to the user.
                Trace.WriteLine(e.Message);
            }
        }
        #endregion
    }
}
