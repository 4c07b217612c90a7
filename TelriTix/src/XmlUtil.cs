/*
 * Builds the XML tree of a scrap document in memory and leaves writing it to disk to the caller.
 * Each ParentNodeTo... method creates an element for one model object (background, article,
 * article container, subtitle or article data), adds one child element per field and appends the
 * element to the parent node it is given. The typed ParentNodeToAddXmlNodeElement overloads and
 * the CDATA helper turn each value into text in a fixed format: numbers, 1/0 flags, comma lists
 * for geometry and colors, and |-separated fonts. Any reader of the file must parse exactly these
 * formats. Each ParentNodeTo... method catches its own exceptions and logs them through
 * Log4NetUtil, so a failed field or object is left out rather than stopping the save.
 * FennevelArticle elements nest recursively: each holds its Article, its ArticleData entries and
 * its child FennevelArticle elements, in that order.
 */
using System;
using System.Xml;
using System.Windows;
using System.IO;
using System.Windows.Media;
using System.Drawing;
using System.Windows.Threading;
using System.Diagnostics;

using System.Xml.Serialization;
using System.Threading;

namespace TelriTix
{
    /// <summary>
    /// Has no fields, so one instance can serve any number of documents, and every method works
    /// only on the XmlDocument and parent node passed in. Every node is created by the doc
    /// argument, so the same doc has to be passed down to each helper call. XmlNode.AppendChild
    /// rejects a node created by a different XmlDocument, and that exception would be caught and
    /// logged as a failed save.
    /// </summary>
    public class XmlUtil
    {
        /// <summary>
        /// Writes the page-background form of a ScrapBackground: an element named ScrapBackground
        /// holding the two page image paths and the four display settings shared by all three
        /// background writers (ImageSizeRatio, ImageAlphaRatio, ImageDrawType, bOffsetBackground).
        /// The cover and page-template writers below use the same element name and the same four
        /// settings, so on reading only the path child names tell the three forms apart. Nothing is
        /// retried at this level.
        /// </summary>
        public void ParentNodeToAddScrapBackground(ScrapBackground scrapBackground, XmlNode ParentNode, XmlDocument doc)
        {
            // An exception that escapes the helpers, such as one from a null scrapBackground or a
            // null ParentNode, lands in the catch below and leaves ParentNode unchanged. This
            // holds because the element is appended only as the last step. A failure inside a
            // single helper is caught there and only loses that one child.
            try
            {
                // 최상단 element
                XmlNode scrapBackgroundNode = doc.CreateNode(XmlNodeType.Element, "ScrapBackground", null);

                // Each call adds one child. The overload is chosen from the C# type of the
                // property, and that choice fixes the text format written for it.
                ParentNodeToAddXmlNodeElement("strPageVerImagePath", scrapBackground.strPageVerImagePath, scrapBackgroundNode, doc);
                ParentNodeToAddXmlNodeElement("strPageHorImagePath", scrapBackground.strPageHorImagePath, scrapBackgroundNode, doc);
                ParentNodeToAddXmlNodeElement("ImageSizeRatio", scrapBackground.ImageSizeRatio, scrapBackgroundNode, doc);
                ParentNodeToAddXmlNodeElement("ImageAlphaRatio", scrapBackground.ImageAlphaRatio, scrapBackgroundNode, doc);
                ParentNodeToAddXmlNodeElement("ImageDrawType", scrapBackground.ImageDrawType, scrapBackgroundNode, doc);
                ParentNodeToAddXmlNodeElement("bOffsetBackground", scrapBackground.bOffsetBackground, scrapBackgroundNode, doc);

                // Runs only after every child call has returned, so the parent receives the
                // element once, with whatever children were written.
                ParentNode.AppendChild(scrapBackgroundNode);
            }
            catch (Exception error)
            {
                // The message goes to Trace listeners first. The full details are then passed to
                // Log4NetUtil at Error level.
                Trace.WriteLine(error.Message);
                if (error != null)
                {
                    // The HResult is printed as eight hex digits, so -2147024894 appears as
                    // 0x80070002. This five-line block (message, HelpLink, Source, StackTrace,
                    // TargetSite) recurs in most catches of this class. The object writers use the
                    // 5mfSave prefix and the field helpers use XmlNodeAdd.
                    Log4NetUtil.LogMessageToFile(LogLevel.Error, "5mfSave Error : " + error.Message + " (Error Code : 0x" + error.HResult.ToString("X8") + ")");
                    Log4NetUtil.LogMessageToFile(LogLevel.Error, " - HelpLink : " + error.HelpLink);
                    Log4NetUtil.LogMessageToFile(LogLevel.Error, " - Source : " + error.Source);
                    Log4NetUtil.LogMessageToFile(LogLevel.Error, " - StackTrace  : " + error.StackTrace);
                    Log4NetUtil.LogMessageToFile(LogLevel.Error, " - TargetSite  : " + error.TargetSite);
                }
            }
        }

        /// <summary>
        /// Writes the cover form of a ScrapBackground. The element name and the four shared
        /// settings are the same as in the page form; only the two path children,
        /// strCoverVerImagePath and strCoverHorImagePath, differ. Errors are handled the same way:
        /// logged once, with no retry.
        /// </summary>
        public void ParentNodeToAddCoverBackground(ScrapBackground scrapBackground, XmlNode ParentNode, XmlDocument doc)
        {
            try
            {
                // 최상단 element
                XmlNode scrapBackgroundNode = doc.CreateNode(XmlNodeType.Element, "ScrapBackground", null);

                // These two path children are what distinguish this element from the page and
                // template forms in the saved XML.
                ParentNodeToAddXmlNodeElement("strCoverVerImagePath", scrapBackground.strCoverVerImagePath, scrapBackgroundNode, doc);
                ParentNodeToAddXmlNodeElement("strCoverHorImagePath", scrapBackground.strCoverHorImagePath, scrapBackgroundNode, doc);
                ParentNodeToAddXmlNodeElement("ImageSizeRatio", scrapBackground.ImageSizeRatio, scrapBackgroundNode, doc);
                ParentNodeToAddXmlNodeElement("ImageAlphaRatio", scrapBackground.ImageAlphaRatio, scrapBackgroundNode, doc);
                ParentNodeToAddXmlNodeElement("ImageDrawType", scrapBackground.ImageDrawType, scrapBackgroundNode, doc);
                ParentNodeToAddXmlNodeElement("bOffsetBackground", scrapBackground.bOffsetBackground, scrapBackgroundNode, doc);

                // Appended last, as in the page form, so an exception above leaves the parent
                // without a ScrapBackground element from this call.
                ParentNode.AppendChild(scrapBackgroundNode);
            }
            catch (Exception error)
            {
                Trace.WriteLine(error.Message);
                if (error != null)
                {
                    Log4NetUtil.LogMessageToFile(LogLevel.Error, "5mfSave Error : " + error.Message + " (Error Code : 0x" + error.HResult.ToString("X8") + ")");
                    Log4NetUtil.LogMessageToFile(LogLevel.Error, " - HelpLink : " + error.HelpLink);
                    Log4NetUtil.LogMessageToFile(LogLevel.Error, " - Source : " + error.Source);
                    Log4NetUtil.LogMessageToFile(LogLevel.Error, " - StackTrace  : " + error.StackTrace);
                    Log4NetUtil.LogMessageToFile(LogLevel.Error, " - TargetSite  : " + error.TargetSite);
                }
            }
        }

        /// <summary>
        /// Writes the page-template form of a ScrapBackground, with strPageTemplateVerImagePath and
        /// strPageTemplateHorImagePath as its path children. Otherwise it is identical to the page
        /// and cover writers: same element name, same four shared settings and the same logging.
        /// </summary>
        public void ParentNodeToAddPageTemplateBackground(ScrapBackground scrapBackground, XmlNode ParentNode, XmlDocument doc)
        {
            try
            {
                // 최상단 element
                XmlNode scrapBackgroundNode = doc.CreateNode(XmlNodeType.Element, "ScrapBackground", null);

                // The template paths use their own child names, so a single reader can handle all
                // three forms by checking which path elements are present.
                ParentNodeToAddXmlNodeElement("strPageTemplateVerImagePath", scrapBackground.strPageTemplateVerImagePath, scrapBackgroundNode, doc);
                ParentNodeToAddXmlNodeElement("strPageTemplateHorImagePath", scrapBackground.strPageTemplateHorImagePath, scrapBackgroundNode, doc);
                ParentNodeToAddXmlNodeElement("ImageSizeRatio", scrapBackground.ImageSizeRatio, scrapBackgroundNode, doc);
                ParentNodeToAddXmlNodeElement("ImageAlphaRatio", scrapBackground.ImageAlphaRatio, scrapBackgroundNode, doc);
                ParentNodeToAddXmlNodeElement("ImageDrawType", scrapBackground.ImageDrawType, scrapBackgroundNode, doc);
                ParentNodeToAddXmlNodeElement("bOffsetBackground", scrapBackground.bOffsetBackground, scrapBackgroundNode, doc);              

                ParentNode.AppendChild(scrapBackgroundNode);
            }
            catch (Exception error)
            {
                Trace.WriteLine(error.Message);
                if (error != null)
                {
                    Log4NetUtil.LogMessageToFile(LogLevel.Error, "5mfSave Error : " + error.Message + " (Error Code : 0x" + error.HResult.ToString("X8") + ")");
                    Log4NetUtil.LogMessageToFile(LogLevel.Error, " - HelpLink : " + error.HelpLink);
                    Log4NetUtil.LogMessageToFile(LogLevel.Error, " - Source : " + error.Source);
                    Log4NetUtil.LogMessageToFile(LogLevel.Error, " - StackTrace  : " + error.StackTrace);
                    Log4NetUtil.LogMessageToFile(LogLevel.Error, " - TargetSite  : " + error.TargetSite);
                }
            }
        }

        /// <summary>
        /// Writes one Article as an Article element in two separately guarded phases. The first
        /// phase may fill in a missing original pixel size by reading the article's image file. The
        /// second builds the element, using nArticleMode to choose which groups of children to
        /// write. The first phase sets article.sizeOrgArticlePixel on the caller's object, so the
        /// measured size stays on the article after the save. ParentNodeToAddFennevelArticle calls
        /// this for each container's ParentArticle.
        /// </summary>
        public void ParentNodeToAddArticle(Article article, XmlNode ParentNode, XmlDocument doc)
        {
            #region 누락된 기사크기를 넣어줌.
            // This phase has its own try, so a bad or missing image file only loses the size
            // fill-in; the Article element is still written in the second phase.
            try
            {
                // Only non-paper articles with a zero width or height are measured. For example,
                // an OnlineArticle stored as 0 by 0 whose image is 640 by 480 pixels ends up with
                // sizeOrgArticlePixel 640,480. A PaperArticle keeps whatever size it has, even
                // 0,0.
                if (article.nArticleMode != ArticleMode.PaperArticle &&
                    (article.sizeOrgArticlePixel.Width == 0 || article.sizeOrgArticlePixel.Height == 0))
                {
                    // If the file does not exist, the size stays as it was and no error is raised.
                    // File.Exists also returns false for an empty or null path.
                    if (File.Exists(article.strArticleImageLocalPath))
                    {
                        // The using block disposes the System.Drawing image at once, releasing the
                        // file before the save continues. Image.FromFile throws for a file that is
                        // not a readable image, and the catch below handles that.
                        using (System.Drawing.Image img = System.Drawing.Image.FromFile(article.strArticleImageLocalPath))
                        {
                            // The bitmap's integer pixel width and height become the doubles of a
                            // WPF Size.
                            article.sizeOrgArticlePixel = new System.Windows.Size(img.Width, img.Height); //읽어온후 식별자
                        }
                    }
                }
            }
            catch (Exception error) //임시이미지 대응. 이미지 기사등록 밑 Error : Could not find file 'C:\ScrapMaster\TempImage\scrap_1587472371078_228900.jpg'. 대응 에러 방침
            {

                // A failure here is logged, for example when the file disappears between the
                // Exists check and the load. The method then goes on to write the element with the
                // size the article already had.
                Trace.WriteLine(error.Message);
                Log4NetUtil.LogMessageToFile(LogLevel.Error, "5mfSave Error : " + error.Message + " (Error Code : 0x" + error.HResult.ToString("X8") + ")");
                Log4NetUtil.LogMessageToFile(LogLevel.Error, " - HelpLink : " + error.HelpLink);
                Log4NetUtil.LogMessageToFile(LogLevel.Error, " - Source : " + error.Source);
                Log4NetUtil.LogMessageToFile(LogLevel.Error, " - StackTrace  : " + error.StackTrace);
                Log4NetUtil.LogMessageToFile(LogLevel.Error, " - TargetSite  : " + error.TargetSite);
            }
            #endregion

            #region xml Node implement
            // Second phase. Children are written in this order: common fields, then mode-specific
            // blocks, then more common fields. The child order and set therefore depend on
            // nArticleMode, and a reader should look children up by name.
            try
            {
                // 최상단 element
                XmlNode articleNode = doc.CreateNode(XmlNodeType.Element, "Article", null);

                // nArticleMode is written as the enum member name via ToString, not as a number
                // through the Enum overload, so a reader has to parse it by name.
                ParentNodeToAddXmlNodeElement("nArticleMode", article.nArticleMode.ToString(), articleNode, doc);
                ParentNodeToAddXmlNodeElement("strSerial", article.strSerial, articleNode, doc);
                ParentNodeToAddXmlNodeElement("strCoordinate", article.strCoordinate, articleNode, doc);
                // Free text such as titles, keywords and bodies goes through the CDATA helper,
                // which stores it unescaped. Fields such as strSerial and strPageName use plain
                // text elements, which the XmlDocument escapes when it is saved.
                ParentNodeToAddXmlNodeCDATAElement("strTitle", article.strTitle, articleNode, doc);
                ParentNodeToAddXmlNodeElement("strPageName", article.strPageName, articleNode, doc);
                ParentNodeToAddXmlNodeCDATAElement("strKeyword", article.strKeyword, articleNode, doc);
                ParentNodeToAddXmlNodeCDATAElement("strSearchResultKeywords", article.strSearchResultKeywords, articleNode, doc);
                ParentNodeToAddXmlNodeCDATAElement("strCategory", article.strCategory, articleNode, doc);
                ParentNodeToAddXmlNodeCDATAElement("strReporter", article.strReporter, articleNode, doc);
                ParentNodeToAddXmlNodeCDATAElement("strSubTitle", article.strSubTitle, articleNode, doc);
                ParentNodeToAddXmlNodeCDATAElement("strPaperArticleLastUpdateDateTime", article.strPaperArticleLastUpdateDateTime, articleNode, doc);
                // The strContents element is written for every mode. For PaperArticle and
                // CropPaperArticle it is forced to an empty CDATA section, whatever the article
                // holds.
                if (article.nArticleMode == ArticleMode.PaperArticle || //기사수정에서 기사정보를 만들때 크롭지면기사도 본문내용이 있어서 저장할때 제외   2023-03-16
                article.nArticleMode == ArticleMode.CropPaperArticle)//2023-04-02 크롭지면기사는 기사본문속성을 초기화 (속성에 긴내용이 채워진경우가있음)
                {
                    ParentNodeToAddXmlNodeCDATAElement("strContents", "", articleNode, doc);
                }
                else
                {
                    ParentNodeToAddXmlNodeCDATAElement("strContents", article.strContents, articleNode, doc);
                }
                // Uses the Size overload, giving "Width,Height" such as "640,480". It reflects any
                // size measured in the first phase.
                ParentNodeToAddXmlNodeElement("sizeOrgArticlePixel", article.sizeOrgArticlePixel, articleNode, doc);
                ParentNodeToAddXmlNodeCDATAElement("strGroupName", article.strGroupName, articleNode, doc);
                ParentNodeToAddXmlNodeElement("strMediaDate", article.strMediaDate, articleNode, doc);
                ParentNodeToAddXmlNodeCDATAElement("strMediaData", article.strMediaData, articleNode, doc);
                // Only these five modes store an image file name. Even for them, the element is
                // omitted when the path is the empty string.
                if (article.nArticleMode == ArticleMode.UserMakeArticle || article.nArticleMode == ArticleMode.OnlineArticle || article.nArticleMode == ArticleMode.ImageArticle || article.nArticleMode == ArticleMode.AirNewsArticle || article.nArticleMode == ArticleMode.AefCompatibleArticle)
                {
                    //20200831 strArticleImageLocalPath는 문서를 읽기때문에 JOD인지 구분해서 값을 ""로 하던가 파일명을 줬을 때 공백이 문제됨
                    if (article.strArticleImageLocalPath != "")
                    {
                        // Only the file name is kept, so a path such as C:\Images\a.jpg is stored
                        // as a.jpg and the directory is not saved.
                        ParentNodeToAddXmlNodeCDATAElement("strArticleImageLocalPath", System.IO.Path.GetFileName(article.strArticleImageLocalPath), articleNode, doc);
                    }
                }
                // The link is stored whole, so a web address keeps its full path.
                if (article.nArticleMode == ArticleMode.UserMakeArticle && article.strUserMakeArticleLinkURL != "")
                {
                    ParentNodeToAddXmlNodeCDATAElement("strUserMakeArticleLinkURL", article.strUserMakeArticleLinkURL, articleNode, doc);
                }
                // Online-only block. It stores the article's source URL, date, media code, body,
                // summary, raw and preview HTML, reference info, crawl times and the user-edited
                // flag.
                if (article.nArticleMode == ArticleMode.OnlineArticle)
                {
                    ParentNodeToAddXmlNodeCDATAElement("strOnlineArticleURL", article.strOnlineArticleURL, articleNode, doc);
                    ParentNodeToAddXmlNodeElement("strOnlineArticleDateTime", article.strOnlineArticleDateTime, articleNode, doc);
                    ParentNodeToAddXmlNodeElement("strOnlineArticleMediaCode", article.strOnlineArticleMediaCode, articleNode, doc);
                    ParentNodeToAddXmlNodeCDATAElement("strOnlineArticleContents", article.strOnlineArticleContents, articleNode, doc);
                    ParentNodeToAddXmlNodeCDATAElement("strOnlineArticleSummaryContents", article.strOnlineArticleSummaryContents, articleNode, doc);
                    ParentNodeToAddXmlNodeCDATAElement("strOnlineArticleHTML", article.strOnlineArticleHTML, articleNode, doc);                    
                    ParentNodeToAddXmlNodeCDATAElement("strOnlineArticleViewHTML", article.strOnlineArticleViewHTML, articleNode, doc);//미리보기 html 추가 20210804
                    ParentNodeToAddXmlNodeElement("OnlineRefType", article.OnlineRefType, articleNode, doc); //참조된 기사 타입 20220831
                    ParentNodeToAddXmlNodeCDATAElement("OnlineRefName", article.OnlineRefName, articleNode, doc); //참조된 기사 명칭 20220831
                    ParentNodeToAddXmlNodeCDATAElement("OnlineRefLink", article.OnlineRefLink, articleNode, doc); //참조된 기사 원본 링크 20220901
                    
                    ParentNodeToAddXmlNodeCDATAElement("strOnlineArticleCrawlTime", article.strOnlineArticleCrawlTime, articleNode, doc);//크롤링일시 2021-11-29
                    ParentNodeToAddXmlNodeCDATAElement("strOnlineArticleCrawlTimeOrg", article.strOnlineArticleCrawlTimeOrg, articleNode, doc);//원본크롤링일시 2021-12-01
                    ParentNodeToAddXmlNodeElement("UserEditedOnlineArticle", article.UserEditedOnlineArticle, articleNode, doc);//사용자 수정 온라인 기사 2021-12-07
                }
                // AirNews articles reuse several online element names (strOnlineArticleURL,
                // strOnlineArticleDateTime, strOnlineArticleMediaCode and the HTML fields), so a
                // reader can share that parsing between both modes.
                if (article.nArticleMode == ArticleMode.AirNewsArticle)
                {
                    // The property strAirNewsID is written under the element name strNewsId, so
                    // the XML name differs from the property name here.
                    ParentNodeToAddXmlNodeCDATAElement("strNewsId", article.strAirNewsID, articleNode, doc);
                    ParentNodeToAddXmlNodeCDATAElement("strOnlineArticleURL", article.strOnlineArticleURL, articleNode, doc);
                    ParentNodeToAddXmlNodeElement("strOnlineArticleDateTime", article.strOnlineArticleDateTime, articleNode, doc);
                    ParentNodeToAddXmlNodeElement("strOnlineArticleMediaCode", article.strOnlineArticleMediaCode, articleNode, doc);
                    ParentNodeToAddXmlNodeCDATAElement("strOnlineArticleContents", article.strOnlineArticleContents, articleNode, doc);
                    ParentNodeToAddXmlNodeCDATAElement("strOnlineArticleHTML", article.strOnlineArticleHTML, articleNode, doc);                    
                    ParentNodeToAddXmlNodeCDATAElement("strOnlineArticleViewHTML", article.strOnlineArticleViewHTML, articleNode, doc);//미리보기 html 추가 20210804
                    ParentNodeToAddXmlNodeCDATAElement("strAirNewsImageUrl", article.strAirNewsImageUrl, articleNode, doc);
                    ParentNodeToAddXmlNodeCDATAElement("strAirNewsMP4Url", article.strAirNewsMP4Url, articleNode, doc);
                    ParentNodeToAddXmlNodeCDATAElement("strAirNewsCutImageURL", article.strAirNewsCutImageURL, articleNode, doc);
                    ParentNodeToAddXmlNodeCDATAElement("strAirNewsProgram", article.strAirNewsProgram, articleNode, doc);
                }
                // For this mode the GUID and SubIndex go into plain elements, while the contents
                // and the image file list go into CDATA sections.
                if (article.nArticleMode == ArticleMode.AefCompatibleArticle)
                {
                    //23.09.07 외부에서 가져온 기사의 경우 고유번호와 Subindex를 별도로 저장
                    ParentNodeToAddXmlNodeElement("strAefCompatibleArticleGUID", article.strAefCompatibleArticleGUID, articleNode, doc);
                    ParentNodeToAddXmlNodeElement("strAefCompatibleArticleSubIndex", article.strAefCompatibleArticleSubIndex, articleNode, doc);

                    ParentNodeToAddXmlNodeCDATAElement("strAefCompatibleArticleContentsString", article.strAefCompatibleArticleContentsString, articleNode, doc);
                    ParentNodeToAddXmlNodeCDATAElement("strAefCompatibleArticleImageFileList", article.strAefCompatibleArticleImageFileList, articleNode, doc);
                }
                // User-made, online and AirNews articles also store the EAZ file path, but only
                // when it is non-empty. ExMediaOnlineArticleString is written for these modes in
                // every case.
                if (article.nArticleMode == ArticleMode.UserMakeArticle || article.nArticleMode == ArticleMode.OnlineArticle || article.nArticleMode == ArticleMode.AirNewsArticle)
                {
                    if (article.strUserArticleEAZFilePath != "")
                    {
                        ParentNodeToAddXmlNodeElement("strUserArticleEAZFilePath", article.strUserArticleEAZFilePath, articleNode, doc);
                    }
                    ParentNodeToAddXmlNodeElement("ExMediaOnlineArticleString", article.ExMediaOnlineArticleString, articleNode, doc);
                }
                // 텍스트 박스 기사
                if (article.nArticleMode == ArticleMode.TextBoxArticle)
                {
                    // Text-box articles store their text, font, size, colors, alignment,
                    // transparency and border. The font, size and colors go through their typed
                    // overloads.
                    ParentNodeToAddXmlNodeCDATAElement("strTBText", article.strTBText, articleNode, doc);
                    ParentNodeToAddXmlNodeElement("ftTBFont", article.ftTBFont, articleNode, doc);
                    ParentNodeToAddXmlNodeElement("szTB", article.szTB, articleNode, doc);
                    ParentNodeToAddXmlNodeElement("colTBText", article.colTBText, articleNode, doc);
                    // The alignments and the transparency flag are converted with ToString before
                    // the call. They are therefore stored in their ToString text form, not through
                    // the Enum or bool overloads.
                    ParentNodeToAddXmlNodeElement("alignHorTBTextBox", article.alignHorTBTextBox.ToString(), articleNode, doc);
                    ParentNodeToAddXmlNodeElement("alignVerTBTextBox", article.alignVerTBTextBox.ToString(), articleNode, doc);
                    ParentNodeToAddXmlNodeElement("isTBBackgroundTransparent", article.isTBBackgroundTransparent.ToString(), articleNode, doc);
                    ParentNodeToAddXmlNodeElement("colTBTextBackground", article.colTBTextBackground, articleNode, doc);
                    ParentNodeToAddXmlNodeElement("colTBBorder", article.colTBBorder, articleNode, doc);
                    // The border thickness is also converted to text first, so the string overload
                    // writes it.
                    ParentNodeToAddXmlNodeElement("dTBBorderLineThickness", article.dTBBorderLineThickness.ToString(), articleNode, doc);
                }
                // The matching-serial fields are written for every mode, after the mode-specific
                // blocks.
                ParentNodeToAddXmlNodeElement("strMatchingOnlineArticleSerial", article.strMatchingOnlineArticleSerial, articleNode, doc);
                ParentNodeToAddXmlNodeCDATAElement("strMatchingOnlineArticleURL", article.strMatchingOnlineArticleURL, articleNode, doc);
                ParentNodeToAddXmlNodeElement("strMatchingPaperArticleSerial", article.strMatchingPaperArticleSerial, articleNode, doc);
                
                //확장 기사 꼬리제목 폰트, 내용 폰트 5.7.6.1.5 
                try 
                {
                    // These font defaults sit in their own try. An exception from one of their
                    // getters drops only the remaining font fields, and the Article element is
                    // still appended. That catch writes to Trace only, so such a failure never
                    // reaches the Log4NetUtil log.
                    ParentNodeToAddXmlNodeElement("strExtentedArticleTitleDefaultFontName", article.strExtentedArticleTitleDefaultFontName, articleNode, doc);
                    ParentNodeToAddXmlNodeElement("nExtentedArticleTitleDefaultFontSize", article.nExtentedArticleTitleDefaultFontSize, articleNode, doc);
                    ParentNodeToAddXmlNodeElement("colExtentedArticleTitleDefaultFontColor", article.colExtentedArticleTitleDefaultFontColor, articleNode, doc);

                    ParentNodeToAddXmlNodeElement("strExtentedArticleContentsDefaultFontName", article.strExtentedArticleContentsDefaultFontName, articleNode, doc);
                    ParentNodeToAddXmlNodeElement("nExtentedArticleContentsDefaultFontSize", article.nExtentedArticleContentsDefaultFontSize, articleNode, doc);
                    ParentNodeToAddXmlNodeElement("colExtentedArticleContentsDefaultFontColor", article.colExtentedArticleContentsDefaultFontColor, articleNode, doc);
                    ParentNodeToAddXmlNodeElement("nExtentedArticleContentsDefaultParagraphLineSpace", article.nExtentedArticleContentsDefaultParagraphLineSpace, articleNode, doc);
                    ParentNodeToAddXmlNodeElement("nExtentedArticleContentsDefaultParagraphSpace", article.nExtentedArticleContentsDefaultParagraphSpace, articleNode, doc);
                }
                catch (System.Exception error)
                {
                    Trace.WriteLine(error.Message);
                }


                // 기사 이동 및 복사 작업시 마커정보를 포함하도록 하기 위해서 추가 - 20201029
                string strMarkerList = "";
                // Each marker's MarkerToString text is followed by a ◆, so two markers A and B
                // give "A◆B◆" and no markers give an empty string. Splitting on ◆ leaves a
                // trailing empty piece that a reader must drop. A null colMarker throws here and
                // reaches the outer catch, and the whole Article element is lost.
                foreach (Marker marker in article.colMarker)
                {
                    strMarkerList += (marker.MarkerToString() + "◆");
                }
                // Written even when the list is empty, so the colMarker element is present for
                // every article.
                ParentNodeToAddXmlNodeElement("colMarker", strMarkerList, articleNode, doc);


                // 기사 이동 및 복사 작업시 기사가 속한 Temp 기사함의 정보를 포함하여 이동 복사시 원래 위치를 유지하도록 하기 위해서 추가 - 20201103
                ParentNodeToAddXmlNodeElement("strTempBoxGUID", article.strTempBoxGUID, articleNode, doc);

                // 기사 내 하이퍼링크 20210223
                ParentNodeToAddXmlNodeCDATAElement("strArticleUserURLLink", article.strArticleUserURLLink, articleNode, doc);

                // 감성분석 컬럼 20210525
                ParentNodeToAddXmlNodeElement("bIsExistVideoClipOnNews", article.bIsExistVideoClipOnNews, articleNode, doc);
                // The sentiment, comment-count and primary-serial fields are written for every
                // mode, each through the overload matching its property type.
                ParentNodeToAddXmlNodeElement("Sentiment", article.Sentiment, articleNode, doc);
                ParentNodeToAddXmlNodeElement("SentimentRatePos", article.SentimentRatePos, articleNode, doc);
                ParentNodeToAddXmlNodeElement("SentimentRateNeu", article.SentimentRateNeu, articleNode, doc);
                ParentNodeToAddXmlNodeElement("SentimentRateNeg", article.SentimentRateNeg, articleNode, doc);
                ParentNodeToAddXmlNodeElement("nNaverCommentCount", article.nNaverCommentCount, articleNode, doc);
                ParentNodeToAddXmlNodeElement("strPrimaryArticleSerial", article.strPrimaryArticleSerial, articleNode, doc);//원본기사

                ParentNodeToAddXmlNodeElement("bPrintTime", article.bPrintTime, articleNode, doc);

                // Appended only if nothing above threw. Otherwise the catch logs the error, and
                // the enclosing FennevelArticle element is left without an Article child.
                ParentNode.AppendChild(articleNode);
            }
            catch (Exception error)
            {
                // Reached when a property getter or a null collection throws outside the helpers'
                // own catches; the half-built Article element is discarded.
                Trace.WriteLine(error.Message);
                Log4NetUtil.LogMessageToFile(LogLevel.Error, "5mfSave Error : " + error.Message + " (Error Code : 0x" + error.HResult.ToString("X8") + ")");
                Log4NetUtil.LogMessageToFile(LogLevel.Error, " - HelpLink : " + error.HelpLink);
                Log4NetUtil.LogMessageToFile(LogLevel.Error, " - Source : " + error.Source);
                Log4NetUtil.LogMessageToFile(LogLevel.Error, " - StackTrace  : " + error.StackTrace);
                Log4NetUtil.LogMessageToFile(LogLevel.Error, " - TargetSite  : " + error.TargetSite);
            }
            #endregion
        }

        /// <summary>
        /// Writes one FennevelArticle, and recursively everything under it, as a FennevelArticle
        /// element. The element holds the container's own layout and table fields, then its
        /// ParentArticle, then one ArticleData element per entry, then one nested element per child
        /// container. While building, it also collects strFennevelArticleLog, one name=value line
        /// per field, which is logged on failure unless isBackUp is true. If an exception escapes
        /// the first attempt, the method sleeps 100 ms and rebuilds the whole element once.
        /// </summary>
        public void ParentNodeToAddFennevelArticle(FennevelArticle fennevelArticle, XmlNode ParentNode,
            XmlDocument doc, bool isBackUp)
        {
            // Null arguments are logged and the method returns before creating anything, so the
            // caller's tree is unchanged. These checks also end the recursion cleanly on a null
            // child.
            if (fennevelArticle == null)
            {
                Log4NetUtil.LogMessageToFile(LogLevel.Error, "5mfSave Error : fennevelArticle is null (XmlUtil.ParentNodeToAddFennevelArticle)");
                return;
            }
            if (ParentNode == null)
            {
                Log4NetUtil.LogMessageToFile(LogLevel.Error, "5mfSave Error : ParentNode is null (XmlUtil.ParentNodeToAddFennevelArticle)");
                return;
            }
            if (doc == null)
            {
                Log4NetUtil.LogMessageToFile(LogLevel.Error, "5mfSave Error : doc is null (XmlUtil.ParentNodeToAddFennevelArticle)");
                return;
            }

            // Grows in step with the fields written. When an exception escapes, the logged text
            // shows every field read before the failing one, and its last line shows how far the
            // build got.
            string strFennevelArticleLog = "";
            // Set to true only after the element has been appended; it decides below whether the
            // retry runs.
            bool isSaveSuccess = false;
            try
            {
                // 최상단 element
                XmlNode fennevelArticleNode = doc.CreateNode(XmlNodeType.Element, "FennevelArticle", null);

                // ParentArticle is dereferenced here first. If it is null, this throws, the outer
                // catch logs the error, and the retry reads the same property again.
                strFennevelArticleLog = strFennevelArticleLog + "strSerial=" + fennevelArticle.ParentArticle.strSerial;
                ParentNodeToAddXmlNodeElement("strSerial", fennevelArticle.ParentArticle.strSerial, fennevelArticleNode, doc);
                strFennevelArticleLog = strFennevelArticleLog + "\r\n";

                // strGUID is the value that ParentNodeToAddSubtitle writes for a non-subtitle
                // neighbour, so it links subtitles to this container.
                strFennevelArticleLog = strFennevelArticleLog + "strGUID=" + fennevelArticle.strGUID;
                ParentNodeToAddXmlNodeElement("strGUID", fennevelArticle.strGUID, fennevelArticleNode, doc);
                strFennevelArticleLog = strFennevelArticleLog + "\r\n";

                strFennevelArticleLog = strFennevelArticleLog + "strCoordinate=" + fennevelArticle.ParentArticle.strCoordinate;
                ParentNodeToAddXmlNodeElement("strCoordinate", fennevelArticle.ParentArticle.strCoordinate, fennevelArticleNode, doc);
                strFennevelArticleLog = strFennevelArticleLog + "\r\n";

                // Each field is first appended to the log string and then written, so a getter
                // that throws stops the build before its own log line is finished.
                strFennevelArticleLog = strFennevelArticleLog + "nZOrder=" + fennevelArticle.nZOrder;
                ParentNodeToAddXmlNodeElement("nZOrder", fennevelArticle.nZOrder, fennevelArticleNode, doc);
                strFennevelArticleLog = strFennevelArticleLog + "\r\n";

                strFennevelArticleLog = strFennevelArticleLog + "sizeOnPagePixel=" + fennevelArticle.sizeOnPagePixel;
                ParentNodeToAddXmlNodeElement("sizeOnPagePixel", fennevelArticle.sizeOnPagePixel, fennevelArticleNode, doc);
                strFennevelArticleLog = strFennevelArticleLog + "\r\n";

                strFennevelArticleLog = strFennevelArticleLog + "pointOnPagePixel=" + fennevelArticle.pointOnPagePixel;
                ParentNodeToAddXmlNodeElement("pointOnPagePixel", fennevelArticle.pointOnPagePixel, fennevelArticleNode, doc);
                strFennevelArticleLog = strFennevelArticleLog + "\r\n";

                strFennevelArticleLog = strFennevelArticleLog + "HeaderHeightPixel=" + fennevelArticle.HeaderHeightPixel;
                ParentNodeToAddXmlNodeElement("HeaderHeightPixel", fennevelArticle.HeaderHeightPixel, fennevelArticleNode, doc);
                strFennevelArticleLog = strFennevelArticleLog + "\r\n";

                strFennevelArticleLog = strFennevelArticleLog + "bShowFennevelArticleData=" + fennevelArticle.bShowFennevelArticleData;
                ParentNodeToAddXmlNodeElement("bShowFennevelArticleData", fennevelArticle.bShowFennevelArticleData, fennevelArticleNode, doc);
                strFennevelArticleLog = strFennevelArticleLog + "\r\n";

                strFennevelArticleLog = strFennevelArticleLog + "bSetArticleDataGrid=" + fennevelArticle.bSetArticleDataGrid.ToString();
                ParentNodeToAddXmlNodeElement("bSetArticleDataGrid", fennevelArticle.bSetArticleDataGrid, fennevelArticleNode, doc);
                strFennevelArticleLog = strFennevelArticleLog + "\r\n";

                //20200630 파일로 저장할때 Convert.ToD=Double을 사용하지 않아서 발생한 버그로 추정됨.
                strFennevelArticleLog = strFennevelArticleLog + "fGammaValue=" + fennevelArticle.GetRealGamma();
                // The gamma is read through GetRealGamma() rather than from a stored field, and it
                // is turned into text before the call, so the string overload writes it.
                // GetRealGamma is called once for the log line and once more here.
                ParentNodeToAddXmlNodeElement("fGammaValue", fennevelArticle.GetRealGamma().ToString(), fennevelArticleNode, doc);
                strFennevelArticleLog = strFennevelArticleLog + "\r\n";

                strFennevelArticleLog = strFennevelArticleLog + "bShowHighlight=" + fennevelArticle.bShowHighlight;
                ParentNodeToAddXmlNodeElement("bShowHighlight", fennevelArticle.bShowHighlight, fennevelArticleNode, doc);
                strFennevelArticleLog = strFennevelArticleLog + "\r\n";

                strFennevelArticleLog = strFennevelArticleLog + "rectArticleCut=" + fennevelArticle.rectArticleCut;
                ParentNodeToAddXmlNodeElement("rectArticleCut", fennevelArticle.rectArticleCut, fennevelArticleNode, doc);
                strFennevelArticleLog = strFennevelArticleLog + "\r\n";

                strFennevelArticleLog = strFennevelArticleLog + "colCuttedRect=" + fennevelArticle.CuttedRect_String_Convertor;
                // The cut-rectangle collection comes from CuttedRect_String_Convertor and is
                // stored under the element name colCuttedRect.
                ParentNodeToAddXmlNodeElement("colCuttedRect", fennevelArticle.CuttedRect_String_Convertor,
                    fennevelArticleNode, doc);
                strFennevelArticleLog = strFennevelArticleLog + "\r\n";

                strFennevelArticleLog = strFennevelArticleLog + "LogoExMode=" + fennevelArticle.LogoExMode;
                // This value and the ones below are converted with ToString before the call. They
                // are stored in their ToString form (True/False for a bool, member names for an
                // enum), not the numeric form of the typed overloads.
                ParentNodeToAddXmlNodeElement("LogoExMode", fennevelArticle.LogoExMode.ToString(), fennevelArticleNode, doc);
                strFennevelArticleLog = strFennevelArticleLog + "\r\n";

                strFennevelArticleLog = strFennevelArticleLog + "IsHideInPremiumViewer=" + fennevelArticle.IsHideInPremiumViewer;
                ParentNodeToAddXmlNodeElement("IsHideInPremiumViewer", fennevelArticle.IsHideInPremiumViewer.ToString(), fennevelArticleNode, doc);
                strFennevelArticleLog = strFennevelArticleLog + "\r\n";

                strFennevelArticleLog = strFennevelArticleLog + "IsHideInTable=" + fennevelArticle.IsHideInTable;
                ParentNodeToAddXmlNodeElement("IsHideInTable", fennevelArticle.IsHideInTable.ToString(), fennevelArticleNode, doc);
                strFennevelArticleLog = strFennevelArticleLog + "\r\n";

                //23.10.10 탭을 선택하여 표에서 하이라이트 표시할 수 있는 기능을 추가하여 새로운 속성 생성
                strFennevelArticleLog = strFennevelArticleLog + "IsHighlightInTable=" + fennevelArticle.IsHighlightInTable;
                ParentNodeToAddXmlNodeElement("IsHighlightInTable", fennevelArticle.IsHighlightInTable.ToString(), fennevelArticleNode, doc);
                strFennevelArticleLog = strFennevelArticleLog + "\r\n";

                strFennevelArticleLog = strFennevelArticleLog + "nRotateArticle=" + fennevelArticle.nRotateArticle;
                ParentNodeToAddXmlNodeElement("nRotateArticle", fennevelArticle.nRotateArticle.ToString(), fennevelArticleNode, doc);
                strFennevelArticleLog = strFennevelArticleLog + "\r\n";

                strFennevelArticleLog = strFennevelArticleLog + "nSetHeaderMode=" + fennevelArticle.nSetHeaderMode;
                // No line break follows this log entry. The marker section below starts with its
                // own break, so the log still shows one field per line.
                ParentNodeToAddXmlNodeElement("nSetHeaderMode", fennevelArticle.nSetHeaderMode.ToString(), fennevelArticleNode, doc);

                #region 마커 처리
                // Markers use the same ◆-terminated format as in ParentNodeToAddArticle.
                string strMarkerList = "";
                foreach (Marker marker in fennevelArticle.colMarker)
                {
                    strMarkerList += (marker.MarkerToString() + "◆");
                }
                strFennevelArticleLog = strFennevelArticleLog + "\r\n";
                strFennevelArticleLog = strFennevelArticleLog + "colMarker=" + strMarkerList;
                ParentNodeToAddXmlNodeElement("colMarker", strMarkerList, fennevelArticleNode, doc); 
                #endregion


                strFennevelArticleLog = strFennevelArticleLog + "\r\n";
                strFennevelArticleLog = strFennevelArticleLog + "title_table=" + fennevelArticle.title_table;
                // Each *_table value is converted with ToString before the call. A null one throws
                // NullReferenceException here, which ends the first attempt and leads to the
                // retry.
                ParentNodeToAddXmlNodeCDATAElement("title_table", fennevelArticle.title_table.ToString(), fennevelArticleNode, doc);

                strFennevelArticleLog = strFennevelArticleLog + "\r\n";
                strFennevelArticleLog = strFennevelArticleLog + "subtitle_table=" + fennevelArticle.subtitle_table;
                ParentNodeToAddXmlNodeCDATAElement("subtitle_table", fennevelArticle.subtitle_table.ToString(), fennevelArticleNode, doc);

                strFennevelArticleLog = strFennevelArticleLog + "\r\n";
                strFennevelArticleLog = strFennevelArticleLog + "medianame_table=" + fennevelArticle.medianame_table;
                ParentNodeToAddXmlNodeCDATAElement("medianame_table", fennevelArticle.medianame_table.ToString(), fennevelArticleNode, doc);

                strFennevelArticleLog = strFennevelArticleLog + "\r\n";
                strFennevelArticleLog = strFennevelArticleLog + "date_table=" + fennevelArticle.date_table;
                // date_table is the only table field written as a plain element rather than CDATA.
                ParentNodeToAddXmlNodeElement("date_table", fennevelArticle.date_table.ToString(), fennevelArticleNode, doc);

                strFennevelArticleLog = strFennevelArticleLog + "\r\n";
                strFennevelArticleLog = strFennevelArticleLog + "pagename_table=" + fennevelArticle.pagename_table;
                ParentNodeToAddXmlNodeCDATAElement("pagename_table", fennevelArticle.pagename_table.ToString(), fennevelArticleNode, doc);

                strFennevelArticleLog = strFennevelArticleLog + "\r\n";
                strFennevelArticleLog = strFennevelArticleLog + "reporter_table=" + fennevelArticle.reporter_table;
                ParentNodeToAddXmlNodeCDATAElement("reporter_table", fennevelArticle.reporter_table.ToString(), fennevelArticleNode, doc);

                strFennevelArticleLog = strFennevelArticleLog + "\r\n";
                strFennevelArticleLog = strFennevelArticleLog + "category_table=" + fennevelArticle.category_table;
                ParentNodeToAddXmlNodeCDATAElement("category_table", fennevelArticle.category_table.ToString(), fennevelArticleNode, doc);

                // 미디어 카테고리 추가 200903
                strFennevelArticleLog = strFennevelArticleLog + "\r\n";
                strFennevelArticleLog = strFennevelArticleLog + "UserMediaCategory=" + fennevelArticle.UserMediaCategory;
                // The media category is written as CDATA, like the other text table fields.
                ParentNodeToAddXmlNodeCDATAElement("UserMediaCategory", fennevelArticle.UserMediaCategory.ToString(), fennevelArticleNode, doc);

                strFennevelArticleLog = strFennevelArticleLog + "\r\n";
                strFennevelArticleLog = strFennevelArticleLog + "subinfo1_table=" + fennevelArticle.subinfo1_table;
                ParentNodeToAddXmlNodeCDATAElement("subinfo1_table", fennevelArticle.subinfo1_table.ToString(), fennevelArticleNode, doc);

                strFennevelArticleLog = strFennevelArticleLog + "\r\n";
                strFennevelArticleLog = strFennevelArticleLog + "subinfo2_table=" + fennevelArticle.subinfo2_table;
                ParentNodeToAddXmlNodeCDATAElement("subinfo2_table", fennevelArticle.subinfo2_table.ToString(), fennevelArticleNode, doc);

                strFennevelArticleLog = strFennevelArticleLog + "\r\n";
                strFennevelArticleLog = strFennevelArticleLog + "nSplitIndex=" + fennevelArticle.nSplitIndex;
                // nSplitIndex and strSplitGUID are the last of the container's own fields; the
                // ParentArticle is written right after them.
                ParentNodeToAddXmlNodeElement("nSplitIndex", fennevelArticle.nSplitIndex.ToString(), fennevelArticleNode, doc);

                strFennevelArticleLog = strFennevelArticleLog + "\r\n";
                strFennevelArticleLog = strFennevelArticleLog + "strSplitGUID=" + fennevelArticle.strSplitGUID;
                ParentNodeToAddXmlNodeElement("strSplitGUID", fennevelArticle.strSplitGUID, fennevelArticleNode, doc);

                // 기사 저장작업 핵심부분
                ParentNodeToAddArticle(fennevelArticle.ParentArticle, fennevelArticleNode, doc);

                // By this point the ParentArticle has been written as an Article child.
                // ArticleData entries and child containers follow it in collection order.
                strFennevelArticleLog = strFennevelArticleLog + "\r\n";
                strFennevelArticleLog = strFennevelArticleLog + "colArticleDataCount=" + fennevelArticle.colArticleData.Count;
                // ParentNodeToAddArticleData skips entries of type None, so the number of
                // ArticleData elements can be lower than the count in the log.
                foreach (ArticleData articleData in fennevelArticle.colArticleData)
                {
                    ParentNodeToAddArticleData(articleData, fennevelArticleNode, doc);
                }

                strFennevelArticleLog = strFennevelArticleLog + "\r\n";
                strFennevelArticleLog = strFennevelArticleLog + "colFennevelArticleCount=" + fennevelArticle.colFennevelArticle.Count;
                // Recursion: each child gets a full save of its own, with its own null checks,
                // retry and logging, and isBackUp is passed on. A child that fails on both
                // attempts is simply missing from this element, while the parent still counts as
                // saved.
                foreach (FennevelArticle childFennevelArticle in fennevelArticle.colFennevelArticle)
                {
                    ParentNodeToAddFennevelArticle(childFennevelArticle, fennevelArticleNode, doc, isBackUp);
                }

                // The append has its own try, so a failure here is logged with an
                // (XmlNode.AppendChild) marker and ends the method at once.
                try
                {
                    ParentNode.AppendChild(fennevelArticleNode);
                }
                catch (Exception error)
                {
                    if (error != null)
                    {
                        Log4NetUtil.LogMessageToFile(LogLevel.Error, "5mfSave Error : " + error.Message + " (Error Code : 0x" + error.HResult.ToString("X8") + ")");
                        Log4NetUtil.LogMessageToFile(LogLevel.Error, " - HelpLink : " + error.HelpLink);
                        Log4NetUtil.LogMessageToFile(LogLevel.Error, " - Source : " + error.Source + "(XmlNode.AppendChild)");
                        Log4NetUtil.LogMessageToFile(LogLevel.Error, " - StackTrace  : " + error.StackTrace);
                        Log4NetUtil.LogMessageToFile(LogLevel.Error, " - TargetSite  : " + error.TargetSite);
                    }
                    // Returning here skips both isSaveSuccess and the retry, so a failed append is
                    // final.
                    return;
                }

                isSaveSuccess = true;
            }
            catch (Exception error)
            {
                // Reached when a getter, a null collection or a cast throws outside the helpers'
                // catches; the half-built node and everything already nested in it are discarded.
                Trace.WriteLine(error.Message);
                isSaveSuccess = false;
                if (error != null)
                {
                    Log4NetUtil.LogMessageToFile(LogLevel.Error, "5mfSave Error : " + error.Message + " (Error Code : 0x" + error.HResult.ToString("X8") + ")");
                    Log4NetUtil.LogMessageToFile(LogLevel.Error, " - HelpLink : " + error.HelpLink);
                    Log4NetUtil.LogMessageToFile(LogLevel.Error, " - Source : " + error.Source);
                    Log4NetUtil.LogMessageToFile(LogLevel.Error, " - StackTrace  : " + error.StackTrace);
                    Log4NetUtil.LogMessageToFile(LogLevel.Error, " - TargetSite  : " + error.TargetSite);
                    // The field log is written only when isBackUp is false, so failed backup saves
                    // log just the exception details.
                    if (!isBackUp)
                    {
                        Log4NetUtil.LogMessageToFile(LogLevel.Error, " - FennevelArticleLog  : " + strFennevelArticleLog);
                    }
                }
            }

            // After a successful first attempt, the method ends here.
            if (isSaveSuccess)
            {
                return;
            }

            // Blocks the calling thread for 100 ms before the rebuild. The first node is not
            // reused, so the ParentArticle, the ArticleData entries and the child containers are
            // all serialized a second time.
            Thread.Sleep(100);

            #region retry
            // The retry writes the fields in the same order without collecting the log string. A
            // field added to the first attempt appears in a retried save only if it is added here
            // as well. A second failure is logged and the method returns with nothing appended.
            try
            {
                // 재시도 용도 try catch
                XmlNode fennevelArticleNode = doc.CreateNode(XmlNodeType.Element, "FennevelArticle", null);
                // The same ParentArticle dereference as in the first attempt, so a null
                // ParentArticle fails here too.
                ParentNodeToAddXmlNodeElement("strSerial", fennevelArticle.ParentArticle.strSerial, fennevelArticleNode, doc);
                ParentNodeToAddXmlNodeElement("strGUID", fennevelArticle.strGUID, fennevelArticleNode, doc);
                ParentNodeToAddXmlNodeElement("strCoordinate", fennevelArticle.ParentArticle.strCoordinate, fennevelArticleNode, doc);
                ParentNodeToAddXmlNodeElement("nZOrder", fennevelArticle.nZOrder, fennevelArticleNode, doc);
                ParentNodeToAddXmlNodeElement("sizeOnPagePixel", fennevelArticle.sizeOnPagePixel, fennevelArticleNode, doc);
                ParentNodeToAddXmlNodeElement("pointOnPagePixel", fennevelArticle.pointOnPagePixel, fennevelArticleNode, doc);
                ParentNodeToAddXmlNodeElement("HeaderHeightPixel", fennevelArticle.HeaderHeightPixel, fennevelArticleNode, doc);
                ParentNodeToAddXmlNodeElement("bShowFennevelArticleData", fennevelArticle.bShowFennevelArticleData, fennevelArticleNode, doc);

                //20200630 파일로 저장할때 Convert.ToD=Double을 사용하지 않아서 발생한 버그로 추정됨.
                ParentNodeToAddXmlNodeElement("fGammaValue", fennevelArticle.GetRealGamma().ToString(), fennevelArticleNode, doc);
                ParentNodeToAddXmlNodeElement("bShowHighlight", fennevelArticle.bShowHighlight, fennevelArticleNode, doc);
                ParentNodeToAddXmlNodeElement("rectArticleCut", fennevelArticle.rectArticleCut, fennevelArticleNode, doc);
                ParentNodeToAddXmlNodeElement("colCuttedRect", fennevelArticle.CuttedRect_String_Convertor,
                    fennevelArticleNode, doc);
                ParentNodeToAddXmlNodeElement("LogoExMode", fennevelArticle.LogoExMode.ToString(), fennevelArticleNode, doc);
                
                ParentNodeToAddXmlNodeElement("IsHideInPremiumViewer", fennevelArticle.IsHideInPremiumViewer.ToString(), fennevelArticleNode, doc);
                ParentNodeToAddXmlNodeElement("IsHideInTable", fennevelArticle.IsHideInTable.ToString(), fennevelArticleNode, doc);
                ParentNodeToAddXmlNodeElement("nRotateArticle", fennevelArticle.nRotateArticle.ToString(), fennevelArticleNode, doc);
                ParentNodeToAddXmlNodeElement("nSetHeaderMode", fennevelArticle.nSetHeaderMode.ToString(), fennevelArticleNode, doc);

                #region 마커 처리
                string strMarkerList = "";
                foreach (Marker marker in fennevelArticle.colMarker)
                {
                    strMarkerList += (marker.MarkerToString() + "◆");
                }
                // The marker text is rebuilt rather than reused from the first attempt, since that
                // attempt's local is out of scope.
                ParentNodeToAddXmlNodeElement("colMarker", strMarkerList, fennevelArticleNode, doc); 
                #endregion

                ParentNodeToAddXmlNodeCDATAElement("title_table", fennevelArticle.title_table.ToString(), fennevelArticleNode, doc);
                ParentNodeToAddXmlNodeCDATAElement("subtitle_table", fennevelArticle.subtitle_table.ToString(), fennevelArticleNode, doc);
                ParentNodeToAddXmlNodeCDATAElement("medianame_table", fennevelArticle.medianame_table.ToString(), fennevelArticleNode, doc);
                ParentNodeToAddXmlNodeElement("date_table", fennevelArticle.date_table.ToString(), fennevelArticleNode, doc);
                ParentNodeToAddXmlNodeCDATAElement("pagename_table", fennevelArticle.pagename_table.ToString(), fennevelArticleNode, doc);
                ParentNodeToAddXmlNodeCDATAElement("reporter_table", fennevelArticle.reporter_table.ToString(), fennevelArticleNode, doc);
                ParentNodeToAddXmlNodeCDATAElement("category_table", fennevelArticle.category_table.ToString(), fennevelArticleNode, doc);
                // 미디어 카테고리 추가 200903
                ParentNodeToAddXmlNodeCDATAElement("UserMediaCategory", fennevelArticle.UserMediaCategory.ToString(), fennevelArticleNode, doc);
                ParentNodeToAddXmlNodeCDATAElement("subinfo1_table", fennevelArticle.subinfo1_table.ToString(), fennevelArticleNode, doc);
                ParentNodeToAddXmlNodeCDATAElement("subinfo2_table", fennevelArticle.subinfo2_table.ToString(), fennevelArticleNode, doc);
                ParentNodeToAddXmlNodeElement("nSplitIndex", fennevelArticle.nSplitIndex.ToString(), fennevelArticleNode, doc);
                ParentNodeToAddXmlNodeElement("strSplitGUID", fennevelArticle.strSplitGUID, fennevelArticleNode, doc);

                // 기사 저장작업 핵심부분
                ParentNodeToAddArticle(fennevelArticle.ParentArticle, fennevelArticleNode, doc);

                // ArticleData entries are written again into the new node, with the same None
                // skipping.
                foreach (ArticleData articleData in fennevelArticle.colArticleData)
                {
                    ParentNodeToAddArticleData(articleData, fennevelArticleNode, doc);
                }

                foreach (FennevelArticle childFennevelArticle in fennevelArticle.colFennevelArticle)
                {
                    // Each child container gets another full recursive save, including its own
                    // retry.
                    ParentNodeToAddFennevelArticle(childFennevelArticle, fennevelArticleNode, doc, isBackUp);
                }

                try
                {
                    // An append failure in the retry is logged with the same AppendChild marker
                    // and also ends the method.
                    ParentNode.AppendChild(fennevelArticleNode);
                }
                catch (Exception error)
                {
                    if (error != null)
                    {
                        Log4NetUtil.LogMessageToFile(LogLevel.Error, "5mfSave Error : " + error.Message + " (Error Code : 0x" + error.HResult.ToString("X8") + ")");
                        Log4NetUtil.LogMessageToFile(LogLevel.Error, " - HelpLink : " + error.HelpLink);
                        Log4NetUtil.LogMessageToFile(LogLevel.Error, " - Source : " + error.Source + "(XmlNode.AppendChild)");
                        Log4NetUtil.LogMessageToFile(LogLevel.Error, " - StackTrace  : " + error.StackTrace);
                        Log4NetUtil.LogMessageToFile(LogLevel.Error, " - TargetSite  : " + error.TargetSite);
                    }
                    return;
                }

            }
            catch (Exception error)
            {
                // Second failure: it is logged, and ParentNode gets no FennevelArticle element for
                // this object.
                Trace.WriteLine(error.Message);
                if (error != null)
                {
                    Log4NetUtil.LogMessageToFile(LogLevel.Error, "5mfSave Error : " + error.Message + " (Error Code : 0x" + error.HResult.ToString("X8") + ")");
                    Log4NetUtil.LogMessageToFile(LogLevel.Error, " - HelpLink : " + error.HelpLink);
                    Log4NetUtil.LogMessageToFile(LogLevel.Error, " - Source : " + error.Source);
                    Log4NetUtil.LogMessageToFile(LogLevel.Error, " - StackTrace  : " + error.StackTrace);
                    Log4NetUtil.LogMessageToFile(LogLevel.Error, " - TargetSite  : " + error.TargetSite);
                }
            }
            #endregion
        }

        /// <summary>
        /// Writes a Subtitle element wrapping one SubtitleArticle. That element holds the name and
        /// level from fennevelArticle.se_subtitle and links to the subtitle's neighbours. A
        /// neighbour that is itself a subtitle is written as its position in
        /// _window.scrapData.colSubtitle (ChildSubtitle or ParentSubtitle). Any other neighbour is
        /// written by its strGUID (ChildArticle or ParentArticle). The window is used only for that
        /// position lookup.
        /// </summary>
        public void ParentNodeToAddSubtitle(FennevelArticle fennevelArticle, XmlNode ParentNode, XmlDocument doc, MainWindow _window)
        {
            try
            {
                // 최상단 element
                XmlNode subtitleNode = doc.CreateNode(XmlNodeType.Element, "Subtitle", null);
                XmlNode subtitleArticle = doc.CreateNode(XmlNodeType.Element, "SubtitleArticle", null);

                // The subtitle name is free text, so it goes into CDATA under the element name
                // strTitle.
                ParentNodeToAddXmlNodeCDATAElement("strTitle", fennevelArticle.se_subtitle.str_Name, subtitleArticle, doc);
                ParentNodeToAddXmlNodeElement("SubtitleLevel", fennevelArticle.se_subtitle.nSubLevel, subtitleArticle, doc);
                // A null link writes no element, so the output has at most one Child element and
                // one Parent element.
                if (fennevelArticle.se_subtitle.da_child != null)
                {
                    if (fennevelArticle.se_subtitle.da_child.bIsSubtitle)
                    {
                        // The saved position depends on the current order of colSubtitle, so
                        // resolving it on reading needs the subtitles in that same order.
                        ParentNodeToAddXmlNodeElement("ChildSubtitle", _window.scrapData.colSubtitle.IndexOf(fennevelArticle.se_subtitle.da_child), subtitleArticle, doc);
                    }
                    else
                    {
                        // A non-subtitle neighbour is identified by its strGUID, the same value
                        // ParentNodeToAddFennevelArticle writes as strGUID.
                        ParentNodeToAddXmlNodeElement("ChildArticle", fennevelArticle.se_subtitle.da_child.strGUID, subtitleArticle, doc);
                    }
                }
                if (fennevelArticle.se_subtitle.da_parent != null)
                {
                    if (fennevelArticle.se_subtitle.da_parent.bIsSubtitle)
                    {
                        ParentNodeToAddXmlNodeElement("ParentSubtitle", _window.scrapData.colSubtitle.IndexOf(fennevelArticle.se_subtitle.da_parent), subtitleArticle, doc);
                    }
                    else
                    {
                        ParentNodeToAddXmlNodeElement("ParentArticle", fennevelArticle.se_subtitle.da_parent.strGUID, subtitleArticle, doc);
                    }
                }

                // SubtitleArticle is nested inside Subtitle. Subtitle is appended to ParentNode
                // only after both elements are complete.
                subtitleNode.AppendChild(subtitleArticle);

                ParentNode.AppendChild(subtitleNode);
            }
            catch (Exception error)
            {
                Trace.WriteLine(error.Message);
                if (error != null)
                {
                    Log4NetUtil.LogMessageToFile(LogLevel.Error, "5mfSave Error : " + error.Message + " (Error Code : 0x" + error.HResult.ToString("X8") + ")");
                    Log4NetUtil.LogMessageToFile(LogLevel.Error, " - HelpLink : " + error.HelpLink);
                    Log4NetUtil.LogMessageToFile(LogLevel.Error, " - Source : " + error.Source);
                    Log4NetUtil.LogMessageToFile(LogLevel.Error, " - StackTrace  : " + error.StackTrace);
                    Log4NetUtil.LogMessageToFile(LogLevel.Error, " - TargetSite  : " + error.TargetSite);
                }
            }
        }

        /// <summary>
        /// Appends an empty SubtitleArticle element under ParentNode; no field of article is
        /// written into it.
        /// </summary>
        public void ParentNodeToAddSubtitleArticle(Article article, XmlNode ParentNode, XmlDocument doc)
        {
            try
            {
                // 최상단 element
                XmlNode articleNode = doc.CreateNode(XmlNodeType.Element, "SubtitleArticle", null);

                ParentNode.AppendChild(articleNode);
            }
            catch (Exception error)
            {
                Trace.WriteLine(error.Message);
                if (error != null)
                {
                    Log4NetUtil.LogMessageToFile(LogLevel.Error, "5mfSave Error : " + error.Message + " (Error Code : 0x" + error.HResult.ToString("X8") + ")");
                    Log4NetUtil.LogMessageToFile(LogLevel.Error, " - HelpLink : " + error.HelpLink);
                    Log4NetUtil.LogMessageToFile(LogLevel.Error, " - Source : " + error.Source);
                    Log4NetUtil.LogMessageToFile(LogLevel.Error, " - StackTrace  : " + error.StackTrace);
                    Log4NetUtil.LogMessageToFile(LogLevel.Error, " - TargetSite  : " + error.TargetSite);
                }
            }
        }

        /// <summary>
        /// Writes one ArticleData element. It first writes the type, GridPosition and
        /// FennevelPanelPosition shared by all entries. It then writes the fields of the concrete
        /// subclass, chosen by articleDataType: Text, Info, Image or Logo. Entries of type None
        /// produce nothing. Errors are logged once, with no retry at this level.
        /// </summary>
        public void ParentNodeToAddArticleData(ArticleData articleData, XmlNode ParentNode, XmlDocument doc)
        {
            try
            {
                // 최상단 element
                XmlNode articleDataNode = doc.CreateNode(XmlNodeType.Element, "ArticleData", null);

                // The element has already been created, but returning before AppendChild leaves it
                // detached, so None entries leave no trace in the XML.
                if (articleData.articleDataType == ArticleDataType.None)
                {
                    return;
                }

                // Passed as an enum value, it binds to the System.Enum overload, which writes the
                // GetHashCode number rather than the member name.
                ParentNodeToAddXmlNodeElement("articleDataType", articleData.articleDataType, articleDataNode, doc);
                ParentNodeToAddXmlNodeElement("GridPosition", articleData.GridPosition, articleDataNode, doc);
                ParentNodeToAddXmlNodeElement("FennevelPanelPosition", articleData.FennevelPanelPosition, articleDataNode, doc);

                if (articleData.articleDataType == ArticleDataType.Text)
                {
                    // The as-cast yields null when the object is not an ArticleTextData. The next
                    // line then throws NullReferenceException, which is caught below and drops the
                    // whole ArticleData element.
                    ArticleTextData articleTextData = articleData as ArticleTextData;
                    ParentNodeToAddXmlNodeElement("dShowArticleInfoFontSize", articleTextData.dShowArticleInfoFontSize, articleDataNode, doc);
                    ParentNodeToAddXmlNodeElement("strShowArticleInfoFontName", articleTextData.strShowArticleInfoFontName, articleDataNode, doc);
                    ParentNodeToAddXmlNodeElement("bShowArticleInfoFontBold", articleTextData.bShowArticleInfoFontBold, articleDataNode, doc);

                    // strText is a plain element, not CDATA, so the XmlDocument escapes its markup
                    // characters on output.
                    ParentNodeToAddXmlNodeElement("strText", articleTextData.strText, articleDataNode, doc);
                }
                else if (articleData.articleDataType == ArticleDataType.Info)
                {
                    // Info entries store the same three font fields as Text entries, followed by
                    // four display settings.
                    ArticleInfoData articleInfoData = articleData as ArticleInfoData;
                    ParentNodeToAddXmlNodeElement("dShowArticleInfoFontSize", articleInfoData.dShowArticleInfoFontSize, articleDataNode, doc);
                    ParentNodeToAddXmlNodeElement("strShowArticleInfoFontName", articleInfoData.strShowArticleInfoFontName, articleDataNode, doc);
                    ParentNodeToAddXmlNodeElement("bShowArticleInfoFontBold", articleInfoData.bShowArticleInfoFontBold, articleDataNode, doc);

                    ParentNodeToAddXmlNodeElement("nShowArticleInfoDate", articleInfoData.nShowArticleInfoDate, articleDataNode, doc);
                    ParentNodeToAddXmlNodeElement("nShowArticleInfoPage", articleInfoData.nShowArticleInfoPage, articleDataNode, doc);
                    ParentNodeToAddXmlNodeElement("nShowArticleInfoCategory", articleInfoData.nShowArticleInfoCategory, articleDataNode, doc);
                    ParentNodeToAddXmlNodeElement("nShowArticleInfoSize", articleInfoData.nShowArticleInfoSize, articleDataNode, doc);
                }
                else if (articleData.articleDataType == ArticleDataType.Image)
                {
                    // Image entries store their width, height and image path.
                    ArticleImageData articleImageData = articleData as ArticleImageData;
                    ParentNodeToAddXmlNodeElement("dImageWidth", articleImageData.dImageWidth, articleDataNode, doc);
                    ParentNodeToAddXmlNodeElement("dImageHeight", articleImageData.dImageHeight, articleDataNode, doc);
                    ParentNodeToAddXmlNodeElement("strImagePath", articleImageData.strImagePath, articleDataNode, doc);
                }
                else if (articleData.articleDataType == ArticleDataType.Logo)
                {
                    // Logo entries store their width and height plus the external-logo flag and
                    // code.
                    ArticleLogoData articleLogoData = articleData as ArticleLogoData;
                    ParentNodeToAddXmlNodeElement("dImageWidth", articleLogoData.dImageWidth, articleDataNode, doc);
                    ParentNodeToAddXmlNodeElement("dImageHeight", articleLogoData.dImageHeight, articleDataNode, doc);

                    // bExLogo is converted with ToString first, so it is stored as True/False text
                    // rather than the 1/0 form of the bool overload.
                    ParentNodeToAddXmlNodeElement("bExLogo", articleLogoData.bExLogo.ToString(), articleDataNode, doc);
                    ParentNodeToAddXmlNodeElement("strExLogoCode", articleLogoData.strExLogoCode, articleDataNode, doc);
                }

                // Runs only if no cast or getter above threw, so a partly written entry never
                // reaches the parent.
                ParentNode.AppendChild(articleDataNode);
            }
            catch (Exception error)
            {
                Trace.WriteLine(error.Message);
                Log4NetUtil.LogMessageToFile(LogLevel.Error, "5mfSave Error : " + error.Message + " (Error Code : 0x" + error.HResult.ToString("X8") + ")");
                Log4NetUtil.LogMessageToFile(LogLevel.Error, " - HelpLink : " + error.HelpLink);
                Log4NetUtil.LogMessageToFile(LogLevel.Error, " - Source : " + error.Source);
                Log4NetUtil.LogMessageToFile(LogLevel.Error, " - StackTrace  : " + error.StackTrace);
                Log4NetUtil.LogMessageToFile(LogLevel.Error, " - TargetSite  : " + error.TargetSite);
            }
        }

        /// <summary>
        /// Writes an enum as the text of value.GetHashCode(). For an int-backed enum this is the
        /// member's numeric value, so a member equal to 2 is written as "2". Like every field
        /// helper here, it tries once; on an exception it logs, sleeps 100 ms on the calling thread
        /// and tries exactly once more. A second failure is only logged, and the caller is never
        /// told.
        /// </summary>
        public void ParentNodeToAddXmlNodeElement(string Name, System.Enum value, XmlNode ParentNode, XmlDocument doc)
        {
            bool result = false;
            try
            {
                XmlNode node = doc.CreateNode(XmlNodeType.Element, Name, null);
                // A null boxed value throws here on both attempts, so the element is left out.
                node.InnerText = value.GetHashCode().ToString();
                ParentNode.AppendChild(node);
                // Set only after the append, so a failure at any of the three steps leads to the
                // retry.
                result = true;
            }
            catch (Exception error)
            {
                if (error != null)
                {
                    Log4NetUtil.LogMessageToFile(LogLevel.Error, "XmlNodeAdd Error : " + error.Message + " (Error Code : 0x" + error.HResult.ToString("X8") + ")");
                    Log4NetUtil.LogMessageToFile(LogLevel.Error, " - HelpLink : " + error.HelpLink);
                    Log4NetUtil.LogMessageToFile(LogLevel.Error, " - Source : " + error.Source);
                    Log4NetUtil.LogMessageToFile(LogLevel.Error, " - StackTrace  : " + error.StackTrace);
                    Log4NetUtil.LogMessageToFile(LogLevel.Error, " - TargetSite  : " + error.TargetSite);
                }
            }
            // A first-attempt success returns at once; only failures pay the 100 ms wait.
            if (result)
            {
                return;
            }

            // Sleep blocks the calling thread. A save with many failing fields waits 100 ms for
            // each one.
            Thread.Sleep(100);

            #region retry
            // The retry builds a fresh node; anything the first attempt created is discarded.
            try
            {
                XmlNode node = doc.CreateNode(XmlNodeType.Element, Name, null);
                node.InnerText = value.GetHashCode().ToString();
                ParentNode.AppendChild(node);
            }
            catch (Exception error)
            {
                if (error != null)
                {
                    Log4NetUtil.LogMessageToFile(LogLevel.Error, "XmlNodeAdd Error : " + error.Message + " (Error Code : 0x" + error.HResult.ToString("X8") + ")");
                    Log4NetUtil.LogMessageToFile(LogLevel.Error, " - HelpLink : " + error.HelpLink);
                    Log4NetUtil.LogMessageToFile(LogLevel.Error, " - Source : " + error.Source);
                    Log4NetUtil.LogMessageToFile(LogLevel.Error, " - StackTrace  : " + error.StackTrace);
                    Log4NetUtil.LogMessageToFile(LogLevel.Error, " - TargetSite  : " + error.TargetSite);
                }
            } 
            #endregion
        }

        /// <summary>
        /// Writes value as the element's text. The XmlDocument escapes characters such as &lt; and
        /// &amp; when the document is saved, so any content is kept as text. It uses the same
        /// single-retry pattern as the Enum overload, and most string fields in this class are
        /// written through it.
        /// </summary>
        public void ParentNodeToAddXmlNodeElement(string Name, string value, XmlNode ParentNode, XmlDocument doc)
        {
            bool result = false;
            try
            {
                XmlNode node = doc.CreateNode(XmlNodeType.Element, Name, null);
                node.InnerText = value;
                ParentNode.AppendChild(node);
                result = true;
            }
            catch (Exception error)
            {
                if (error != null)
                {
                    Log4NetUtil.LogMessageToFile(LogLevel.Error, "XmlNodeAdd Error : " + error.Message + " (Error Code : 0x" + error.HResult.ToString("X8") + ")");
                    Log4NetUtil.LogMessageToFile(LogLevel.Error, " - HelpLink : " + error.HelpLink);
                    Log4NetUtil.LogMessageToFile(LogLevel.Error, " - Source : " + error.Source);
                    Log4NetUtil.LogMessageToFile(LogLevel.Error, " - StackTrace  : " + error.StackTrace);
                    Log4NetUtil.LogMessageToFile(LogLevel.Error, " - TargetSite  : " + error.TargetSite);
                }
            }

            if(result)
            {
                return;
            }

            Thread.Sleep(100);

            #region retry
            // Second and last attempt. A failure is logged and the child is left out; no exception
            // reaches the caller.
            try
            {
                XmlNode node = doc.CreateNode(XmlNodeType.Element, Name, null);
                node.InnerText = value;
                ParentNode.AppendChild(node);
            }
            catch (Exception error)
            {
                if (error != null)
                {
                    Log4NetUtil.LogMessageToFile(LogLevel.Error, "XmlNodeAdd Error : " + error.Message + " (Error Code : 0x" + error.HResult.ToString("X8") + ")");
                    Log4NetUtil.LogMessageToFile(LogLevel.Error, " - HelpLink : " + error.HelpLink);
                    Log4NetUtil.LogMessageToFile(LogLevel.Error, " - Source : " + error.Source);
                    Log4NetUtil.LogMessageToFile(LogLevel.Error, " - StackTrace  : " + error.StackTrace);
                    Log4NetUtil.LogMessageToFile(LogLevel.Error, " - TargetSite  : " + error.TargetSite);
                }
            }
            #endregion
        }

        /// <summary>
        /// Like the string overload, but it creates the element with CreateElement and sets one
        /// attribute before the text. For example, Name "Item", attrname "id", attrvalue "7" and
        /// value "x" give &lt;Item id="7"&gt;x&lt;/Item&gt;. Its log lines print HResult in decimal
        /// rather than the eight-digit hex used by the other helpers.
        /// </summary>
        public void ParentNodeToAddXmlNodeElementWithAttr(string Name, string value, string attrname, string attrvalue, XmlNode ParentNode, XmlDocument doc)
        {
            bool result = false;
            try
            {
                XmlElement element = doc.CreateElement(Name);
                // Any exception at these steps, such as one for a name XML does not allow, is
                // logged and the whole element is built again once.
                element.SetAttribute(attrname, attrvalue);
                element.InnerText = value;
                ParentNode.AppendChild(element);
                result = true;
            }
            catch (Exception error)
            {
                if (error != null)
                {
                    Log4NetUtil.LogMessageToFile(LogLevel.Error, "XmlNodeAdd Error : " + error.Message + " (Error Code : " + error.HResult.ToString() + ")");
                    Log4NetUtil.LogMessageToFile(LogLevel.Error, " - HelpLink : " + error.HelpLink);
                    Log4NetUtil.LogMessageToFile(LogLevel.Error, " - Source : " + error.Source);
                    Log4NetUtil.LogMessageToFile(LogLevel.Error, " - StackTrace  : " + error.StackTrace);
                    Log4NetUtil.LogMessageToFile(LogLevel.Error, " - TargetSite  : " + error.TargetSite);
                }
            }

            if(result)
            {
                return;
            }

            Thread.Sleep(100);

            #region retry
            try
            {
                XmlElement element = doc.CreateElement(Name);
                element.SetAttribute(attrname, attrvalue);
                element.InnerText = value;
                ParentNode.AppendChild(element);
            }
            catch (Exception error)
            {
                if (error != null)
                {
                    Log4NetUtil.LogMessageToFile(LogLevel.Error, "XmlNodeAdd Error : " + error.Message + " (Error Code : " + error.HResult.ToString() + ")");
                    Log4NetUtil.LogMessageToFile(LogLevel.Error, " - HelpLink : " + error.HelpLink);
                    Log4NetUtil.LogMessageToFile(LogLevel.Error, " - Source : " + error.Source);
                    Log4NetUtil.LogMessageToFile(LogLevel.Error, " - StackTrace  : " + error.StackTrace);
                    Log4NetUtil.LogMessageToFile(LogLevel.Error, " - TargetSite  : " + error.TargetSite);
                }
            }
            #endregion
        }

        /// <summary>
        /// Writes value inside a CDATA section, so text containing markup, such as HTML, is stored
        /// without escaping. A CDATA section cannot contain "]]&gt;", so that sequence is first
        /// split as "] ]&gt;"; for example "a]]&gt;b" is stored as "a] ]&gt;b". Text read back
        /// therefore differs from the original wherever it contained "]]&gt;".
        /// </summary>
        public void ParentNodeToAddXmlNodeCDATAElement(string Name, string value, XmlNode ParentNode, XmlDocument doc)
        {
            bool result = false;
            try
            {
                XmlNode node = doc.CreateNode(XmlNodeType.Element, Name, null);
                // Reassigns the parameter, so if a later step fails, the retry sees the already
                // replaced text. A null value throws NullReferenceException here, which moves the
                // call on to the retry.
                value = value.Replace("]]>", "] ]>");
                node.AppendChild(doc.CreateCDataSection(value));
                ParentNode.AppendChild(node);
                result = true;
            }
            catch (Exception error)
            {
                if (error != null)
                {
                    Log4NetUtil.LogMessageToFile(LogLevel.Error, "XmlNodeAdd Error : " + error.Message + " (Error Code : 0x" + error.HResult.ToString("X8") + ")");
                    Log4NetUtil.LogMessageToFile(LogLevel.Error, " - HelpLink : " + error.HelpLink);
                    Log4NetUtil.LogMessageToFile(LogLevel.Error, " - Source : " + error.Source);
                    Log4NetUtil.LogMessageToFile(LogLevel.Error, " - StackTrace  : " + error.StackTrace);
                    Log4NetUtil.LogMessageToFile(LogLevel.Error, " - TargetSite  : " + error.TargetSite);
                }
            }

            if(result)
            {
                return;
            }

            Thread.Sleep(100);

            #region retry
            try
            {
                XmlNode node = doc.CreateNode(XmlNodeType.Element, Name, null);
                // The retry appends value as it stands after the first attempt, without calling
                // Replace again.
                node.AppendChild(doc.CreateCDataSection(value));
                ParentNode.AppendChild(node);
            }
            catch (Exception error)
            {
                if (error != null)
                {
                    Log4NetUtil.LogMessageToFile(LogLevel.Error, "XmlNodeAdd Error : " + error.Message + " (Error Code : 0x" + error.HResult.ToString("X8") + ")");
                    Log4NetUtil.LogMessageToFile(LogLevel.Error, " - HelpLink : " + error.HelpLink);
                    Log4NetUtil.LogMessageToFile(LogLevel.Error, " - Source : " + error.Source);
                    Log4NetUtil.LogMessageToFile(LogLevel.Error, " - StackTrace  : " + error.StackTrace);
                    Log4NetUtil.LogMessageToFile(LogLevel.Error, " - TargetSite  : " + error.TargetSite);
                }
            } 
            #endregion
        }

        /// <summary>
        /// Writes the integer with ToString, so 42 becomes "42" and -1 becomes "-1". The same
        /// single-retry pattern applies.
        /// </summary>
        public void ParentNodeToAddXmlNodeElement(string Name, Int32 value, XmlNode ParentNode, XmlDocument doc)
        {
            bool result = false;
            try
            {
                XmlNode node = doc.CreateNode(XmlNodeType.Element, Name, null);
                node.InnerText = value.ToString();
                ParentNode.AppendChild(node);
                result = true;
            }
            catch (Exception error)
            {
                if (error != null)
                {
                    Log4NetUtil.LogMessageToFile(LogLevel.Error, "XmlNodeAdd Error : " + error.Message + " (Error Code : 0x" + error.HResult.ToString("X8") + ")");
                    Log4NetUtil.LogMessageToFile(LogLevel.Error, " - HelpLink : " + error.HelpLink);
                    Log4NetUtil.LogMessageToFile(LogLevel.Error, " - Source : " + error.Source);
                    Log4NetUtil.LogMessageToFile(LogLevel.Error, " - StackTrace  : " + error.StackTrace);
                    Log4NetUtil.LogMessageToFile(LogLevel.Error, " - TargetSite  : " + error.TargetSite);
                }
            }

            if(result)
            {
                return;
            }

            Thread.Sleep(100);

            #region retry
            try
            {
                XmlNode node = doc.CreateNode(XmlNodeType.Element, Name, null);
                node.InnerText = value.ToString();
                ParentNode.AppendChild(node);
            }
            catch (Exception error)
            {
                if (error != null)
                {
                    Log4NetUtil.LogMessageToFile(LogLevel.Error, "XmlNodeAdd Error : " + error.Message + " (Error Code : 0x" + error.HResult.ToString("X8") + ")");
                    Log4NetUtil.LogMessageToFile(LogLevel.Error, " - HelpLink : " + error.HelpLink);
                    Log4NetUtil.LogMessageToFile(LogLevel.Error, " - Source : " + error.Source);
                    Log4NetUtil.LogMessageToFile(LogLevel.Error, " - StackTrace  : " + error.StackTrace);
                    Log4NetUtil.LogMessageToFile(LogLevel.Error, " - TargetSite  : " + error.TargetSite);
                }
            } 
            #endregion
        }

        /// <summary>
        /// Writes the number with the parameterless ToString, which uses the current thread
        /// culture. 1.5 becomes "1.5" under a culture with a dot separator and "1,5" under one with
        /// a comma, so the file has to be parsed with a matching culture.
        /// </summary>
        public void ParentNodeToAddXmlNodeElement(string Name, Double value, XmlNode ParentNode, XmlDocument doc)
        {
            bool result = false;
            try
            {
                XmlNode node = doc.CreateNode(XmlNodeType.Element, Name, null);
                node.InnerText = value.ToString();
                ParentNode.AppendChild(node);
                result = true;
            }
            catch (Exception error)
            {
                if (error != null)
                {
                    Log4NetUtil.LogMessageToFile(LogLevel.Error, "XmlNodeAdd Error : " + error.Message + " (Error Code : 0x" + error.HResult.ToString("X8") + ")");
                    Log4NetUtil.LogMessageToFile(LogLevel.Error, " - HelpLink : " + error.HelpLink);
                    Log4NetUtil.LogMessageToFile(LogLevel.Error, " - Source : " + error.Source);
                    Log4NetUtil.LogMessageToFile(LogLevel.Error, " - StackTrace  : " + error.StackTrace);
                    Log4NetUtil.LogMessageToFile(LogLevel.Error, " - TargetSite  : " + error.TargetSite);
                }
            }

            if(result)
            {
                return;
            }

            Thread.Sleep(100);

            #region retry
            try
            {
                XmlNode node = doc.CreateNode(XmlNodeType.Element, Name, null);
                node.InnerText = value.ToString();
                ParentNode.AppendChild(node);
            }
            catch (Exception error)
            {
                if (error != null)
                {
                    Log4NetUtil.LogMessageToFile(LogLevel.Error, "XmlNodeAdd Error : " + error.Message + " (Error Code : 0x" + error.HResult.ToString("X8") + ")");
                    Log4NetUtil.LogMessageToFile(LogLevel.Error, " - HelpLink : " + error.HelpLink);
                    Log4NetUtil.LogMessageToFile(LogLevel.Error, " - Source : " + error.Source);
                    Log4NetUtil.LogMessageToFile(LogLevel.Error, " - StackTrace  : " + error.StackTrace);
                    Log4NetUtil.LogMessageToFile(LogLevel.Error, " - TargetSite  : " + error.TargetSite);
                }
            } 
            #endregion
        }

        /// <summary>
        /// Writes the flag as the text of bool.GetHashCode(), which is 1 for true and 0 for false.
        /// Flags saved here appear as "1" or "0", unlike values converted to True/False with
        /// ToString before the call.
        /// </summary>
        public void ParentNodeToAddXmlNodeElement(string Name, bool value, XmlNode ParentNode, XmlDocument doc)
        {
            bool result = false;
            try
            {
                XmlNode node = doc.CreateNode(XmlNodeType.Element, Name, null);
                node.InnerText = value.GetHashCode().ToString();
                ParentNode.AppendChild(node);
                result = true;
            }
            catch (Exception error)
            {
                if (error != null)
                {
                    Log4NetUtil.LogMessageToFile(LogLevel.Error, "XmlNodeAdd Error : " + error.Message + " (Error Code : 0x" + error.HResult.ToString("X8") + ")");
                    Log4NetUtil.LogMessageToFile(LogLevel.Error, " - HelpLink : " + error.HelpLink);
                    Log4NetUtil.LogMessageToFile(LogLevel.Error, " - Source : " + error.Source);
                    Log4NetUtil.LogMessageToFile(LogLevel.Error, " - StackTrace  : " + error.StackTrace);
                    Log4NetUtil.LogMessageToFile(LogLevel.Error, " - TargetSite  : " + error.TargetSite);
                }
            }

            if(result)
            {
                return;
            }

            Thread.Sleep(100);

            #region retry
            try
            {
                XmlNode node = doc.CreateNode(XmlNodeType.Element, Name, null);
                node.InnerText = value.GetHashCode().ToString();
                ParentNode.AppendChild(node);
            }
            catch (Exception error)
            {
                if (error != null)
                {
                    Log4NetUtil.LogMessageToFile(LogLevel.Error, "XmlNodeAdd Error : " + error.Message + " (Error Code : 0x" + error.HResult.ToString("X8") + ")");
                    Log4NetUtil.LogMessageToFile(LogLevel.Error, " - HelpLink : " + error.HelpLink);
                    Log4NetUtil.LogMessageToFile(LogLevel.Error, " - Source : " + error.Source);
                    Log4NetUtil.LogMessageToFile(LogLevel.Error, " - StackTrace  : " + error.StackTrace);
                    Log4NetUtil.LogMessageToFile(LogLevel.Error, " - TargetSite  : " + error.TargetSite);
                }
            } 
            #endregion
        }

        /// <summary>
        /// Writes "Width,Height" using each double's ToString form, so 640 by 480 gives "640,480".
        /// </summary>
        public void ParentNodeToAddXmlNodeElement(string Name, System.Windows.Size value, XmlNode ParentNode, XmlDocument doc)
        {
            bool result = false;
            try
            {
                XmlNode node = doc.CreateNode(XmlNodeType.Element, Name, null);
                node.InnerText = value.Width.ToString() + "," + value.Height.ToString();
                ParentNode.AppendChild(node);
                result = true;
            }
            catch (Exception error)
            {
                if (error != null)
                {
                    Log4NetUtil.LogMessageToFile(LogLevel.Error, "XmlNodeAdd Error : " + error.Message + " (Error Code : 0x" + error.HResult.ToString("X8") + ")");
                    Log4NetUtil.LogMessageToFile(LogLevel.Error, " - HelpLink : " + error.HelpLink);
                    Log4NetUtil.LogMessageToFile(LogLevel.Error, " - Source : " + error.Source);
                    Log4NetUtil.LogMessageToFile(LogLevel.Error, " - StackTrace  : " + error.StackTrace);
                    Log4NetUtil.LogMessageToFile(LogLevel.Error, " - TargetSite  : " + error.TargetSite);
                }
            }

            if(result)
            {
                return;
            }

            // Same 100 ms pause before the single retry as in the other overloads.
            Thread.Sleep(100);
            #region retry
            try
            {
                XmlNode node = doc.CreateNode(XmlNodeType.Element, Name, null);
                node.InnerText = value.Width.ToString() + "," + value.Height.ToString();
                ParentNode.AppendChild(node);
            }
            catch (Exception error)
            {
                if (error != null)
                {
                    Log4NetUtil.LogMessageToFile(LogLevel.Error, "XmlNodeAdd Error : " + error.Message + " (Error Code : 0x" + error.HResult.ToString("X8") + ")");
                    Log4NetUtil.LogMessageToFile(LogLevel.Error, " - HelpLink : " + error.HelpLink);
                    Log4NetUtil.LogMessageToFile(LogLevel.Error, " - Source : " + error.Source);
                    Log4NetUtil.LogMessageToFile(LogLevel.Error, " - StackTrace  : " + error.StackTrace);
                    Log4NetUtil.LogMessageToFile(LogLevel.Error, " - TargetSite  : " + error.TargetSite);
                }
            } 
            #endregion
        }

        /// <summary>
        /// Writes "X,Y,Width,Height", so a rectangle at (10,20) sized 300 by 400 gives
        /// "10,20,300,400".
        /// </summary>
        public void ParentNodeToAddXmlNodeElement(string Name, Rect value, XmlNode ParentNode, XmlDocument doc)
        {
            bool result = false;
            try
            {
                XmlNode node = doc.CreateNode(XmlNodeType.Element, Name, null);
                node.InnerText = value.X.ToString() + "," + value.Y.ToString() + "," + value.Width.ToString() + "," + value.Height.ToString();
                ParentNode.AppendChild(node);
                result = true;
            }
            catch (Exception error)
            {
                if (error != null)
                {
                    Log4NetUtil.LogMessageToFile(LogLevel.Error, "XmlNodeAdd Error : " + error.Message + " (Error Code : 0x" + error.HResult.ToString("X8") + ")");
                    Log4NetUtil.LogMessageToFile(LogLevel.Error, " - HelpLink : " + error.HelpLink);
                    Log4NetUtil.LogMessageToFile(LogLevel.Error, " - Source : " + error.Source);
                    Log4NetUtil.LogMessageToFile(LogLevel.Error, " - StackTrace  : " + error.StackTrace);
                    Log4NetUtil.LogMessageToFile(LogLevel.Error, " - TargetSite  : " + error.TargetSite);
                }
            }

            if(result)
            {
                return;
            }

            Thread.Sleep(100);

            #region retry
            try
            {
                XmlNode node = doc.CreateNode(XmlNodeType.Element, Name, null);
                node.InnerText = value.X.ToString() + "," + value.Y.ToString() + "," + value.Width.ToString() + "," + value.Height.ToString();
                ParentNode.AppendChild(node);
            }
            catch (Exception error)
            {
                if (error != null)
                {
                    Log4NetUtil.LogMessageToFile(LogLevel.Error, "XmlNodeAdd Error : " + error.Message + " (Error Code : 0x" + error.HResult.ToString("X8") + ")");
                    Log4NetUtil.LogMessageToFile(LogLevel.Error, " - HelpLink : " + error.HelpLink);
                    Log4NetUtil.LogMessageToFile(LogLevel.Error, " - Source : " + error.Source);
                    Log4NetUtil.LogMessageToFile(LogLevel.Error, " - StackTrace  : " + error.StackTrace);
                    Log4NetUtil.LogMessageToFile(LogLevel.Error, " - TargetSite  : " + error.TargetSite);
                }
            } 
            #endregion
        }

        /// <summary>
        /// Writes "X,Y" for a WPF point, so (15.5, 8) gives "15.5,8" under a culture with a dot
        /// separator.
        /// </summary>
        public void ParentNodeToAddXmlNodeElement(string Name, System.Windows.Point value, XmlNode ParentNode, XmlDocument doc)
        {
            bool result = false;
            try
            {
                XmlNode node = doc.CreateNode(XmlNodeType.Element, Name, null);
                node.InnerText = value.X.ToString() + "," + value.Y.ToString();
                ParentNode.AppendChild(node);
                result = true;
            }
            catch (Exception error)
            {
                if (error != null)
                {
                    Log4NetUtil.LogMessageToFile(LogLevel.Error, "XmlNodeAdd Error : " + error.Message + " (Error Code : 0x" + error.HResult.ToString("X8") + ")");
                    Log4NetUtil.LogMessageToFile(LogLevel.Error, " - HelpLink : " + error.HelpLink);
                    Log4NetUtil.LogMessageToFile(LogLevel.Error, " - Source : " + error.Source);
                    Log4NetUtil.LogMessageToFile(LogLevel.Error, " - StackTrace  : " + error.StackTrace);
                    Log4NetUtil.LogMessageToFile(LogLevel.Error, " - TargetSite  : " + error.TargetSite);
                }
            }

            if(result)
            {
                return;
            }

            Thread.Sleep(100);

            #region retry
            try
            {
                XmlNode node = doc.CreateNode(XmlNodeType.Element, Name, null);
                node.InnerText = value.X.ToString() + "," + value.Y.ToString();
                ParentNode.AppendChild(node);
            }
            catch (Exception error)
            {
                if (error != null)
                {
                    Log4NetUtil.LogMessageToFile(LogLevel.Error, "XmlNodeAdd Error : " + error.Message + " (Error Code : 0x" + error.HResult.ToString("X8") + ")");
                    Log4NetUtil.LogMessageToFile(LogLevel.Error, " - HelpLink : " + error.HelpLink);
                    Log4NetUtil.LogMessageToFile(LogLevel.Error, " - Source : " + error.Source);
                    Log4NetUtil.LogMessageToFile(LogLevel.Error, " - StackTrace  : " + error.StackTrace);
                    Log4NetUtil.LogMessageToFile(LogLevel.Error, " - TargetSite  : " + error.TargetSite);
                }
            } 
            #endregion
        }

        /// <summary>
        /// Writes the four channels as decimal bytes in A,R,G,B order, alpha first. Opaque red
        /// gives "255,255,0,0".
        /// </summary>
        public void ParentNodeToAddXmlNodeElement(string Name, System.Drawing.Color value, XmlNode ParentNode, XmlDocument doc)
        {
            bool result = false;
            try
            {
                XmlNode node = doc.CreateNode(XmlNodeType.Element, Name, null);
                node.InnerText = value.A.ToString() + "," + value.R.ToString() + ","
                                + value.G.ToString() + "," + value.B.ToString();
                ParentNode.AppendChild(node);
                result = true;
            }
            catch (Exception error)
            {
                if (error != null)
                {
                    Log4NetUtil.LogMessageToFile(LogLevel.Error, "XmlNodeAdd Error : " + error.Message + " (Error Code : 0x" + error.HResult.ToString("X8") + ")");
                    Log4NetUtil.LogMessageToFile(LogLevel.Error, " - HelpLink : " + error.HelpLink);
                    Log4NetUtil.LogMessageToFile(LogLevel.Error, " - Source : " + error.Source);
                    Log4NetUtil.LogMessageToFile(LogLevel.Error, " - StackTrace  : " + error.StackTrace);
                    Log4NetUtil.LogMessageToFile(LogLevel.Error, " - TargetSite  : " + error.TargetSite);
                }
            }

            if(result)
            {
                return;
            }

            Thread.Sleep(100);

            #region retry
            try
            {
                XmlNode node = doc.CreateNode(XmlNodeType.Element, Name, null);
                node.InnerText = value.A.ToString() + "," + value.R.ToString() + ","
                                + value.G.ToString() + "," + value.B.ToString();
                ParentNode.AppendChild(node);
            }
            catch (Exception error)
            {
                if (error != null)
                {
                    Log4NetUtil.LogMessageToFile(LogLevel.Error, "XmlNodeAdd Error : " + error.Message + " (Error Code : 0x" + error.HResult.ToString("X8") + ")");
                    Log4NetUtil.LogMessageToFile(LogLevel.Error, " - HelpLink : " + error.HelpLink);
                    Log4NetUtil.LogMessageToFile(LogLevel.Error, " - Source : " + error.Source);
                    Log4NetUtil.LogMessageToFile(LogLevel.Error, " - StackTrace  : " + error.StackTrace);
                    Log4NetUtil.LogMessageToFile(LogLevel.Error, " - TargetSite  : " + error.TargetSite);
                }
            } 
            #endregion
        }

        /// <summary>
        /// Produces the same A,R,G,B text as the System.Drawing.Color overload, so both color types
        /// share one format. Half-transparent white gives "128,255,255,255".
        /// </summary>
        public void ParentNodeToAddXmlNodeElement(string Name, System.Windows.Media.Color value, XmlNode ParentNode, XmlDocument doc)
        {
            bool result = false;
            try
            {
                XmlNode node = doc.CreateNode(XmlNodeType.Element, Name, null);
                node.InnerText = value.A.ToString() + "," + value.R.ToString() + ","
                                + value.G.ToString() + "," + value.B.ToString();
                ParentNode.AppendChild(node);
                result = true;
            }
            catch (Exception error)
            {
                if (error != null)
                {
                    Log4NetUtil.LogMessageToFile(LogLevel.Error, "XmlNodeAdd Error : " + error.Message + " (Error Code : 0x" + error.HResult.ToString("X8") + ")");
                    Log4NetUtil.LogMessageToFile(LogLevel.Error, " - HelpLink : " + error.HelpLink);
                    Log4NetUtil.LogMessageToFile(LogLevel.Error, " - Source : " + error.Source);
                    Log4NetUtil.LogMessageToFile(LogLevel.Error, " - StackTrace  : " + error.StackTrace);
                    Log4NetUtil.LogMessageToFile(LogLevel.Error, " - TargetSite  : " + error.TargetSite);
                }
            }

            if(result)
            {
                return;
            }

            Thread.Sleep(100);

            #region retry
            try
            {
                XmlNode node = doc.CreateNode(XmlNodeType.Element, Name, null);
                node.InnerText = value.A.ToString() + "," + value.R.ToString() + ","
                                + value.G.ToString() + "," + value.B.ToString();
                ParentNode.AppendChild(node);
            }
            catch (Exception error)
            {
                if (error != null)
                {
                    Log4NetUtil.LogMessageToFile(LogLevel.Error, "XmlNodeAdd Error : " + error.Message + " (Error Code : 0x" + error.HResult.ToString("X8") + ")");
                    Log4NetUtil.LogMessageToFile(LogLevel.Error, " - HelpLink : " + error.HelpLink);
                    Log4NetUtil.LogMessageToFile(LogLevel.Error, " - Source : " + error.Source);
                    Log4NetUtil.LogMessageToFile(LogLevel.Error, " - StackTrace  : " + error.StackTrace);
                    Log4NetUtil.LogMessageToFile(LogLevel.Error, " - TargetSite  : " + error.TargetSite);
                }
            } 
            #endregion
        }

        /// <summary>
        /// Writes "family|size|bold|italic|underline" joined by |, with the three flags as
        /// True/False. A bold Arial of size 12 gives "Arial|12|True|False|False".
        /// </summary>
        public void ParentNodeToAddXmlNodeElement(string Name, Font value, XmlNode ParentNode, XmlDocument doc)
        {
            bool result = false;
            try
            {
                XmlNode node = doc.CreateNode(XmlNodeType.Element, Name, null);
                node.InnerText = value.FontFamily.Name + "|" + value.Size.ToString() + "|" + value.Bold.ToString() + "|" + value.Italic.ToString() + "|" + value.Underline.ToString();
                ParentNode.AppendChild(node);
                result = true;
            }
            catch (Exception error)
            {
                if (error != null)
                {
                    Log4NetUtil.LogMessageToFile(LogLevel.Error, "XmlNodeAdd Error : " + error.Message + " (Error Code : 0x" + error.HResult.ToString("X8") + ")");
                    Log4NetUtil.LogMessageToFile(LogLevel.Error, " - HelpLink : " + error.HelpLink);
                    Log4NetUtil.LogMessageToFile(LogLevel.Error, " - Source : " + error.Source);
                    Log4NetUtil.LogMessageToFile(LogLevel.Error, " - StackTrace  : " + error.StackTrace);
                    Log4NetUtil.LogMessageToFile(LogLevel.Error, " - TargetSite  : " + error.TargetSite);
                }
            }
            if(result)
            {
                return;
            }

            Thread.Sleep(100);

            #region retry
            try
            {
                XmlNode node = doc.CreateNode(XmlNodeType.Element, Name, null);
                // The retry text has only three fields, family|size|bold, so a retried save stores
                // the shorter form.
                node.InnerText = value.FontFamily.Name + "|" + value.Size.ToString() + "|" + value.Bold.ToString();
                ParentNode.AppendChild(node);
            }
            catch (Exception error)
            {
                if (error != null)
                {
                    Log4NetUtil.LogMessageToFile(LogLevel.Error, "XmlNodeAdd Error : " + error.Message + " (Error Code : 0x" + error.HResult.ToString("X8") + ")");
                    Log4NetUtil.LogMessageToFile(LogLevel.Error, " - HelpLink : " + error.HelpLink);
                    Log4NetUtil.LogMessageToFile(LogLevel.Error, " - Source : " + error.Source);
                    Log4NetUtil.LogMessageToFile(LogLevel.Error, " - StackTrace  : " + error.StackTrace);
                    Log4NetUtil.LogMessageToFile(LogLevel.Error, " - TargetSite  : " + error.TargetSite);
                }
            } 
            #endregion
        }

        /// <summary>
        /// Writes "Left,Top,Right,Bottom", so a Thickness of 2 on every side gives "2,2,2,2".
        /// </summary>
        public void ParentNodeToAddXmlNodeElement(string Name, System.Windows.Thickness value, XmlNode ParentNode, XmlDocument doc)
        {
            bool result = false;
            try
            {
                XmlNode node = doc.CreateNode(XmlNodeType.Element, Name, null);
                node.InnerText = value.Left.ToString() + "," + value.Top.ToString() + ","
                                + value.Right.ToString() + "," + value.Bottom.ToString();
                ParentNode.AppendChild(node);
                result = true;
            }
            catch (Exception error)
            {
                if (error != null)
                {
                    Log4NetUtil.LogMessageToFile(LogLevel.Error, "XmlNodeAdd Error : " + error.Message + " (Error Code : 0x" + error.HResult.ToString("X8") + ")");
                    Log4NetUtil.LogMessageToFile(LogLevel.Error, " - HelpLink : " + error.HelpLink);
                    Log4NetUtil.LogMessageToFile(LogLevel.Error, " - Source : " + error.Source);
                    Log4NetUtil.LogMessageToFile(LogLevel.Error, " - StackTrace  : " + error.StackTrace);
                    Log4NetUtil.LogMessageToFile(LogLevel.Error, " - TargetSite  : " + error.TargetSite);
                }
            }

            if(result)
            {
                return;
            }

            Thread.Sleep(100);

            #region retry
            try
            {
                XmlNode node = doc.CreateNode(XmlNodeType.Element, Name, null);
                node.InnerText = value.Left.ToString() + "," + value.Top.ToString() + ","
                                + value.Right.ToString() + "," + value.Bottom.ToString();
                ParentNode.AppendChild(node);
            }
            catch (Exception error)
            {
                if (error != null)
                {
                    Log4NetUtil.LogMessageToFile(LogLevel.Error, "XmlNodeAdd Error : " + error.Message + " (Error Code : 0x" + error.HResult.ToString("X8") + ")");
                    Log4NetUtil.LogMessageToFile(LogLevel.Error, " - HelpLink : " + error.HelpLink);
                    Log4NetUtil.LogMessageToFile(LogLevel.Error, " - Source : " + error.Source);
                    Log4NetUtil.LogMessageToFile(LogLevel.Error, " - StackTrace  : " + error.StackTrace);
                    Log4NetUtil.LogMessageToFile(LogLevel.Error, " - TargetSite  : " + error.TargetSite);
                }
            } 
            #endregion
        }

        /// <summary>
        /// Escapes the five XML special characters for use in hand-built XML text. For example, Tom
        /// &amp; "Jerry" becomes Tom &amp;amp; &amp;quot;Jerry&amp;quot;.
        /// </summary>
        public String XMLCharacterEscape(String s)
        {
            // The "&" replacement runs first, so the entities added by the later replacements are
            // not escaped a second time. For example, "<" becomes "&lt;", not "&amp;lt;". A null
            // string throws here, since nothing catches it.
            return s.Replace("&", "&amp;").Replace(">", "&gt;").Replace("<", "&lt;").Replace("\"", "&quot;").Replace("'", "&apos;");
        }
    }
}
