/*
 * Builds a contents-table page for the scrapped articles and writes it into pHMLPage. Consecutive
 * duplicate articles are first collapsed into colScrap, which can then be reordered by media. The
 * configured line thicknesses and WPF colours are converted into the page's units and formats, and
 * the background panels, main title and date are drawn as positioned text or images. A table is
 * then placed below the title and date; each article in colScrap adds a subtitle row or one or two
 * content rows whose cell templates have their %%...%% tokens expanded from the article's fields.
 * Subtitle entries recorded during that walk are turned afterwards into row spans, border-fill
 * values and subtitle fonts on the built cells, and user items are appended as the last rows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Media;
using System.Xml.Serialization;
using System.Windows.Controls;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Windows.Input;
using System.Security.Cryptography;
using System.Data;
using System.Globalization;
using System.Runtime.Remoting.Channels;
using System.Windows.Documents;

namespace TelriTix
{
    public partial class ContentsTable : INotifyPropertyChanged
    {
        /// <summary>
        /// Writes every element of the contents table into pHMLPage, which the caller passes by
        /// ref. gen receives a copy of the user items and collects each media logo path used.
        /// sukgan_exist and gapan_exist pick the edition word substituted for %%JOSUKGA%% and
        /// %%JOSUK%%, and gapan_exist is checked first. Design positions and sizes are on a 0–1000
        /// scale per axis and are multiplied by page size / 1000. colScrap is cleared and rebuilt
        /// on every call that gets past the empty check.
        /// </summary>
        public void MakePages
            ( 
              ref FileGenerator.HMLGenerator.cHMLPage pHMLPage,
              FileGenerator.HMLGenerator gen,
              bool sukgan_exist,
              bool gapan_exist

            )
        {
            // Allowed line widths in millimetres. pFindMinDistVal snaps every converted thickness
            // to one of these values, and 0 lets a line disappear. Adding or removing an entry
            // changes which width a configured thickness lands on.
            List<double> lsit_thickness = (new double[] { 0, 0.1, 0.12, 0.15, 0.2, 0.25, 0.3, 0.4, 0.5, 0.6, 0.7, 1.0, 1.5, 2, 3, 4, 5 }).ToList();

            // Early exit: with no article on the scrap page nothing is drawn at all, not even
            // panels, title or date, and colScrap keeps its previous contents.
            if (window.scrapData.colOnScrapPageArticle.Count == 0)
                return;

            // Both flags start false and are set only inside their own blocks below, so the title
            // block and the date block each run exactly once per call.
            bool bIsContentsTitleAdded = false;
            bool bIsContentsDateAdded = false;

            // The content date comes from the per-user INI file under SaveOption. When the key is
            // empty, the current local time is used instead. Convert.ToDateTime parses with the
            // current culture, and a value it cannot read throws out of this method.
            INI pDateIni = new INI("Setting", window.ui.strID);
            string strTableContentDate = pDateIni.GetString("SaveOption", "TableContentDate");
            DateTime dtDate = DateTime.Now;
            if (strTableContentDate != "")
                dtDate = Convert.ToDateTime(strTableContentDate);

            colScrap.Clear();

            // Consecutive articles that share date, title and media name are collapsed into the
            // first of the run. Only neighbours are compared, so the same article appearing again
            // after a different one is added again. Because these compare values start empty, the
            // first visible article is added unless all three of its fields are empty.
            string strDateCompareValue = "";
            string strTitleCompareValue = "";
            string strMediaCompareValue = "";

            foreach (FennevelArticle pArticle in window.scrapData.colOnScrapPageArticle)
            {
                // Hidden articles are skipped before the comparison and do not update the compare
                // values. For example, A, hidden X, A collapses the second A into the first.
                if (pArticle.IsHideInTable)
                    continue;

                if (strDateCompareValue != pArticle.date_table || strTitleCompareValue != pArticle.title_table || strMediaCompareValue != pArticle.medianame_table)
                {
                    // The article that opens a new run is added, and its three fields become the
                    // values the next articles are compared against.
                    colScrap.Add(pArticle);
                    strDateCompareValue = pArticle.date_table;
                    strTitleCompareValue = pArticle.title_table;
                    strMediaCompareValue = pArticle.medianame_table;
                }
            }

            // Media sorting replaces colScrap with a reordered copy. When a user order is saved
            // and enabled, articles follow that order. Otherwise every article is sorted with
            // FennevelArticleMediaNameComparer.
            if (EnableMediaSort)
            {
                INI pMediaIni = new INI("Setting", window.ui.strID);
                string strMediaOrder = pMediaIni.GetString("Media", "Order");
                if (window.setting.bUserMediaOrderEnable && strMediaOrder != "")
                {
                    List<FennevelArticle> listOrderedMedia = new List<FennevelArticle>();
                    List<FennevelArticle> listOtherMedia = new List<FennevelArticle>();
                    List<FennevelArticle> listSorted = new List<FennevelArticle>();
                    // The saved order is a '|'-separated list of media codes, and empty pieces
                    // from doubled or trailing separators are dropped. Each code is mapped to its
                    // media name through dicCodeMediaName. A code missing from the dictionary
                    // throws, the exception is only traced, and that media is left out of the
                    // order.
                    string[] arrMediaCode = strMediaOrder.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
                    List<string> listMediaName = new List<string>();

                    foreach (string strMediaCode in arrMediaCode)
                    {
                        try
                        {
                            listMediaName.Add(window.MediaData.dicCodeMediaName[strMediaCode]);
                        }
                        catch (Exception ex)
                        {
                            Trace.WriteLine(ex.Message);
                        }
                    }

                    // Articles whose media name appears in the ordered list go to
                    // listOrderedMedia; all others go to listOtherMedia.
                    foreach (FennevelArticle pArticle in colScrap)
                    {
                        if (listMediaName.IndexOf(pArticle.medianame_table) != -1)
                            listOrderedMedia.Add(pArticle);
                        else
                            listOtherMedia.Add(pArticle);
                    }

                    // The outer loop runs over names and the inner over articles, so articles are
                    // grouped by the user's media order and keep their previous relative order
                    // inside each media. Example: order 'B|A' and articles A1, B1, A2 give B1, A1,
                    // A2.
                    foreach (string strMediaName in listMediaName)
                    {
                        foreach (FennevelArticle pArticle in listOrderedMedia)
                        {
                            if (strMediaName == pArticle.medianame_table)
                                listSorted.Add(pArticle);
                        }
                    }

                    // Media absent from the user order come after the ordered ones, sorted by the
                    // comparer. From this remainder, entries flagged bIsSubtitle are left out,
                    // while the ordered part keeps them.
                    listOtherMedia.Sort(new FennevelArticleMediaNameComparer());
                    // colScrap is cleared only after both lists are built, because they were
                    // filled by enumerating it.
                    colScrap.Clear();
                    foreach (FennevelArticle pArticle in listSorted)
                        colScrap.Add(pArticle);
                    foreach (FennevelArticle pArticle in listOtherMedia)
                    {
                        if (!pArticle.bIsSubtitle)
                            colScrap.Add(pArticle);
                    }
                }
                else
                {
                    // Without a usable user order, every article is copied into a temporary list,
                    // sorted by the comparer and copied back. Entries flagged bIsSubtitle are left
                    // out here as well.
                    List<FennevelArticle> listSort = new List<FennevelArticle>();
                    foreach (FennevelArticle pArticle in colScrap)
                        listSort.Add(pArticle);

                    listSort.Sort(new FennevelArticleMediaNameComparer());
                    colScrap.Clear();
                    foreach (FennevelArticle pArticle in listSort)
                    {
                        if (!pArticle.bIsSubtitle)
                            colScrap.Add(pArticle);
                    }
                }
            }

            double HMLFileMMToPixelWidthRate;     //페이지가로길이 / 1000
            double HMLFileMMToPixelHeightRate;    //페이지세로길이 / 1000
            double HMLFILEHeightWidthRotateRatio; //HWP페이지의 Rotate 에 따른 width 와 height의 비율

            // Multiplying a 0–1000 design value by these rates gives page units. For example, with
            // m_nWidth 60000 the rate is 60, so a design x of 250 becomes 15000.
            HMLFileMMToPixelWidthRate = pHMLPage.m_nWidth / 1000.0;   // (페이지의 width)/1000
            HMLFileMMToPixelHeightRate = pHMLPage.m_nHeight / 1000.0; // (페이지의 height)/1000
            HMLFILEHeightWidthRotateRatio = 1;

            // On a rotated page both axes scale by the width, and font sizes are later multiplied
            // by height/width. Example: m_nWidth 40000 and m_nHeight 60000 give a height rate of
            // 40 and a ratio of 1.5.
            if (pHMLPage.m_bRotate)
            {
                HMLFileMMToPixelHeightRate = (((double)pHMLPage.m_nWidth) / 1000.0);
                HMLFILEHeightWidthRotateRatio = ((double)pHMLPage.m_nHeight / (double)pHMLPage.m_nWidth);
            }

            // Millimetres per pixel at 96 DPI (25.4 / 96). The configured thicknesses are treated
            // as pixels and converted to millimetres before snapping.
            double RATIO_PIXEL_MM = 0.264583333;
            

            // Each side of each line is converted on its own, so a Thickness can carry a different
            // width per side. These values are intermediate, because the snapping below overwrites
            // them.
            pHMLPage.m_HeaderBottomLineThickness = new Thickness(HeaderBottomLineThickness.Left * RATIO_PIXEL_MM, HeaderBottomLineThickness.Top * RATIO_PIXEL_MM, HeaderBottomLineThickness.Right * RATIO_PIXEL_MM, HeaderBottomLineThickness.Bottom * RATIO_PIXEL_MM);
            pHMLPage.m_HeaderSeparatorThickness = new Thickness(HeaderSeparatorThickness.Left * RATIO_PIXEL_MM, HeaderSeparatorThickness.Top * RATIO_PIXEL_MM, HeaderSeparatorThickness.Right * RATIO_PIXEL_MM, HeaderSeparatorThickness.Bottom * RATIO_PIXEL_MM);
            pHMLPage.m_ContentsRowLineThickness = new Thickness(ContentsRowLineThickness.Left * RATIO_PIXEL_MM, ContentsRowLineThickness.Top * RATIO_PIXEL_MM, ContentsRowLineThickness.Right * RATIO_PIXEL_MM, ContentsRowLineThickness.Bottom * RATIO_PIXEL_MM);
            pHMLPage.m_ContentsSeparatorThickness = new Thickness(ContentsSeparatorThickness.Left * RATIO_PIXEL_MM, ContentsSeparatorThickness.Top * RATIO_PIXEL_MM, ContentsSeparatorThickness.Right * RATIO_PIXEL_MM, ContentsSeparatorThickness.Bottom * RATIO_PIXEL_MM);
            pHMLPage.m_TableBorderThickness = new Thickness(TableBorderThickness.Left * RATIO_PIXEL_MM, TableBorderThickness.Top * RATIO_PIXEL_MM, TableBorderThickness.Right * RATIO_PIXEL_MM, TableBorderThickness.Bottom * RATIO_PIXEL_MM);

            // Snaps each side of a Thickness to the nearest value in source by ordering on
            // absolute distance and taking the first. OrderBy is stable, so on a tie the value
            // listed first wins. Example: 2 px × 0.2646 = 0.529 mm becomes 0.5; 1 px = 0.2646 mm
            // becomes 0.25; exactly 0.225 ties between 0.2 and 0.25 and gives 0.2.
            Func<List<double>, Thickness, Thickness> pFindMinDistVal = (source, target) =>
            {
                return new Thickness
                (
                    source.OrderBy((x) => Math.Abs(x - target.Left)).First(),
                    source.OrderBy((x) => Math.Abs(x - target.Top)).First(),
                    source.OrderBy((x) => Math.Abs(x - target.Right)).First(),
                    source.OrderBy((x) => Math.Abs(x - target.Bottom)).First()
                );
            };

            // Snapping follows the conversion, so the page only ever receives widths taken from
            // lsit_thickness.
            pHMLPage.m_HeaderBottomLineThickness = pFindMinDistVal(lsit_thickness, pHMLPage.m_HeaderBottomLineThickness);
            pHMLPage.m_HeaderSeparatorThickness = pFindMinDistVal(lsit_thickness, pHMLPage.m_HeaderSeparatorThickness);
            pHMLPage.m_ContentsRowLineThickness = pFindMinDistVal(lsit_thickness, pHMLPage.m_ContentsRowLineThickness);
            pHMLPage.m_ContentsSeparatorThickness = pFindMinDistVal(lsit_thickness, pHMLPage.m_ContentsSeparatorThickness);
            pHMLPage.m_TableBorderThickness = pFindMinDistVal(lsit_thickness, pHMLPage.m_TableBorderThickness);

            // The second-row line settings are converted and snapped the same way. They are
            // written whether or not the second row is visible.
            pHMLPage.m_ContentsRowLineThickness_2nd = new Thickness(ContentsRowLineThickness2nd.Left * RATIO_PIXEL_MM, ContentsRowLineThickness2nd.Top * RATIO_PIXEL_MM, ContentsRowLineThickness2nd.Right * RATIO_PIXEL_MM, ContentsRowLineThickness2nd.Bottom * RATIO_PIXEL_MM);
            pHMLPage.m_ContentsRowLineThickness_2nd = pFindMinDistVal(lsit_thickness, pHMLPage.m_ContentsRowLineThickness_2nd);

            // Colours are packed as 0x00BBGGRR: blue in bits 16–23, green in 8–15, red in 0–7, and
            // alpha is dropped. Example: R=0x12, G=0x34, B=0x56 gives 0x563412. Each byte is
            // shifted as an int before the cast, so no bits are lost.
            pHMLPage.m_ContentsRowLineColor_2nd = (UInt32)(ContentsRowLineColor2nd.B << 16) + (UInt32)(ContentsRowLineColor2nd.G << 8) + (UInt32)(ContentsRowLineColor2nd.R);

            pHMLPage.m_ContentsSeparatorThickness_2nd = new Thickness(ContentsSeparatorThickness2nd.Left * RATIO_PIXEL_MM, ContentsSeparatorThickness2nd.Top * RATIO_PIXEL_MM, ContentsSeparatorThickness2nd.Right * RATIO_PIXEL_MM, ContentsSeparatorThickness2nd.Bottom * RATIO_PIXEL_MM);
            pHMLPage.m_ContentsSeparatorThickness_2nd = pFindMinDistVal(lsit_thickness, pHMLPage.m_ContentsSeparatorThickness_2nd);

            pHMLPage.m_ContentsSeparatorColor_2nd = (UInt32)(ContentsSeparatorColor2nd.B << 16) + (UInt32)(ContentsSeparatorColor2nd.G << 8) + (UInt32)(ContentsSeparatorColor2nd.R);

            // The flag is only set here when the second row is visible; this method never clears
            // it.
            if (ArticleCell2ndVisible)
            {
                pHMLPage.isArticleCell2nd = true;
            }

            // Header, contents, highlight, line and border colours all use the same BGR packing as
            // above.
            pHMLPage.m_HeaderBackGround = (UInt32)(HeaderBackGroundColor.B << 16) + (UInt32)(HeaderBackGroundColor.G << 8) + (UInt32)(HeaderBackGroundColor.R);
            pHMLPage.m_ContentsBackGround = (UInt32)(ContentsBackGroundColor.B << 16) + (UInt32)(ContentsBackGroundColor.G << 8) + (UInt32)(ContentsBackGroundColor.R);
            pHMLPage.m_ContentsHighlightBackGround = (UInt32)(ContentsHighlightBackgroundColor.B << 16) + (UInt32)(ContentsHighlightBackgroundColor.G << 8) + (UInt32)(ContentsHighlightBackgroundColor.R);
            pHMLPage.m_HeaderBottomLineColor = (UInt32)(HeaderBottomLineColor.B << 16) + (UInt32)(HeaderBottomLineColor.G << 8) + (UInt32)(HeaderBottomLineColor.R);
            pHMLPage.m_HeaderSeparatorColor = (UInt32)(HeaderSeparatorColor.B << 16) + (UInt32)(HeaderSeparatorColor.G << 8) + (UInt32)(HeaderSeparatorColor.R);
            pHMLPage.m_ContentsRowLineColor = (UInt32)(ContentsRowLineColor.B << 16) + (UInt32)(ContentsRowLineColor.G << 8) + (UInt32)(ContentsRowLineColor.R);
            pHMLPage.m_ContentsSeparatorColor = (UInt32)(ContentsSeparatorColor.B << 16) + (UInt32)(ContentsSeparatorColor.G << 8) + (UInt32)(ContentsSeparatorColor.R);
            pHMLPage.m_TableBorderColor = (UInt32)(TableBorderColor.B << 16) + (UInt32)(TableBorderColor.G << 8) + (UInt32)(TableBorderColor.R);

            // The subtitle and subtitle-group lines follow the same rules: BGR-packed colours, and
            // thicknesses converted to millimetres and then snapped.
            pHMLPage.m_SubtitleTopLineColor = (UInt32)(SubtitleTopLineColor.B << 16) + (UInt32)(SubtitleTopLineColor.G << 8) + (UInt32)(SubtitleTopLineColor.R);
            pHMLPage.m_SubtitleTopLineThickness = new Thickness(SubtitleTopLineThickness.Left * RATIO_PIXEL_MM, SubtitleTopLineThickness.Top * RATIO_PIXEL_MM, SubtitleTopLineThickness.Right * RATIO_PIXEL_MM, SubtitleTopLineThickness.Bottom * RATIO_PIXEL_MM);
            pHMLPage.m_SubtitleTopLineThickness = pFindMinDistVal(lsit_thickness, pHMLPage.m_SubtitleTopLineThickness);

            pHMLPage.m_SubtitleGroupTopLineColor = (UInt32)(SubtitleGroupTopLineColor.B << 16) + (UInt32)(SubtitleGroupTopLineColor.G << 8) + (UInt32)(SubtitleGroupTopLineColor.R);
            pHMLPage.m_SubtitleGroupTopLineThickness = new Thickness(SubtitleGroupTopLineThickness.Left * RATIO_PIXEL_MM, SubtitleGroupTopLineThickness.Top * RATIO_PIXEL_MM, SubtitleGroupTopLineThickness.Right * RATIO_PIXEL_MM, SubtitleGroupTopLineThickness.Bottom * RATIO_PIXEL_MM);
            pHMLPage.m_SubtitleGroupTopLineThickness = pFindMinDistVal(lsit_thickness, pHMLPage.m_SubtitleGroupTopLineThickness);

            pHMLPage.m_SubtitleBottomLineThickness = new Thickness(SubtitleBottomLineThickness.Left * RATIO_PIXEL_MM, SubtitleBottomLineThickness.Top * RATIO_PIXEL_MM, SubtitleBottomLineThickness.Right * RATIO_PIXEL_MM, SubtitleBottomLineThickness.Bottom * RATIO_PIXEL_MM);
            pHMLPage.m_SubtitleBottomLineThickness = pFindMinDistVal(lsit_thickness, pHMLPage.m_SubtitleBottomLineThickness);
            pHMLPage.m_SubtitleBottomLineColor = (UInt32)(SubtitleBottomLineColor.B << 16) + (UInt32)(SubtitleBottomLineColor.G << 8) + (UInt32)(SubtitleBottomLineColor.R);
            pHMLPage.m_SubtitleBackground = (UInt32)(SubtitleBackGroundColor.B << 16) + (UInt32)(SubtitleBackGroundColor.G << 8) + (UInt32)(SubtitleBackGroundColor.R);

            pHMLPage.m_SubtitleGroupBottomLineThickness = new Thickness(SubtitleGroupBottomLineThickness.Left * RATIO_PIXEL_MM, SubtitleGroupBottomLineThickness.Top * RATIO_PIXEL_MM, SubtitleGroupBottomLineThickness.Right * RATIO_PIXEL_MM, SubtitleGroupBottomLineThickness.Bottom * RATIO_PIXEL_MM);
            pHMLPage.m_SubtitleGroupBottomLineThickness = pFindMinDistVal(lsit_thickness, pHMLPage.m_SubtitleGroupBottomLineThickness);
            pHMLPage.m_SubtitleGroupBottomLineColor = (UInt32)(SubtitleGroupBottomLineColor.B << 16) + (UInt32)(SubtitleGroupBottomLineColor.G << 8) + (UInt32)(SubtitleGroupBottomLineColor.R);
            pHMLPage.m_SubtitleGroupBackground = (UInt32)(SubtitleGroupBackGroundColor.B << 16) + (UInt32)(SubtitleGroupBackGroundColor.G << 8) + (UInt32)(SubtitleGroupBackGroundColor.R);
            // gen gets its own copy of lt_user_items, so later changes to the collection do not
            // reach the generator's list. The same items are also drawn as table rows at the end
            // of this method.
            gen.lt_user_items = lt_user_items.ToList();

            // Running number for %%INDEX%%. It starts at 1 and is advanced only after an article's
            // rows are kept, so removed rows, full-width subtitle rows and articles that threw do
            // not use up a number.
            int HWPArticleIndex = 1;
            // Background panels are drawn in list order until the first one marked
            // bIsLastPageOnly. That panel and every panel after it are skipped on this page.
            foreach (var pCTBP in listBackPanel)
            {
                if (pCTBP.bIsLastPageOnly)
                    break;
                // A panel with an image name draws that file from the table's Image folder. A
                // panel without one draws its text contents instead. A missing image file skips
                // the panel without drawing anything.
                if (pCTBP.strBackImageName != "")
                {
                    string strFile = CurTableFolder + Path.DirectorySeparatorChar + "Image" + Path.DirectorySeparatorChar + pCTBP.strBackImageName;
                    if (File.Exists(strFile))
                    {
                        // Image.FromFile throws on a file it cannot decode, which ends this
                        // method. The pixel size read here is passed to AddImg together with the
                        // scaled rectangle.
                        System.Drawing.Image ExistImage = System.Drawing.Image.FromFile(strFile);

                        if (ExistImage != null)
                        {
                            int BackImage_Width = 0;
                            int BackImage_Height = 0;

                            BackImage_Width = ExistImage.Width;
                            BackImage_Height = ExistImage.Height;

                            // Images with a zero dimension are skipped. Position and size scale by
                            // the width rate on x and the height rate on y; for example, a panel
                            // at Left 100 with m_nWidth 60000 lands at 6000.
                            if (BackImage_Width > 0 && BackImage_Height > 0)
                            {
                                double nX = (pCTBP.rtPosition.Left * HMLFileMMToPixelWidthRate);
                                double nY = (pCTBP.rtPosition.Top * HMLFileMMToPixelHeightRate);
                                double nWidth = (pCTBP.rtPosition.Width * HMLFileMMToPixelWidthRate);
                                double nHeight = (pCTBP.rtPosition.Height * HMLFileMMToPixelHeightRate);

                                // The image is always declared as "jpg" to AddImg, whatever the
                                // file's actual format.
                                pHMLPage.AddImg(
                                strFile, new Rect(nX, nY, nWidth, nHeight),
                                BackImage_Width, BackImage_Height,
                                "jpg", false, false, "", 0);
                            }
                        }
                    }
                }
                else
                {
                    // Panel text is expanded from dtDate, the saved content date, not from any
                    // article's date.
                    string strHWPMake = pCTBP.Contents;
                    strHWPMake = strHWPMake.Replace("%%날짜%%", dtDate.ToString("yyyy년 MM월 dd일"));
                    strHWPMake = strHWPMake.Replace("%%YYYY%%", dtDate.ToString("yyyy"));
                    strHWPMake = strHWPMake.Replace("%%YY%%", dtDate.ToString("yy"));
                    strHWPMake = strHWPMake.Replace("%%MM%%", dtDate.ToString("MM"));
                    // %%MMM%% gives the abbreviated English month name. The '%' prefix on "%M" and
                    // "%d" makes .NET read a single letter as a custom format rather than a
                    // standard pattern, so %%M%% and %%D%% give the month and day without a
                    // leading zero.
                    strHWPMake = strHWPMake.Replace("%%MMM%%", dtDate.ToString("MMM", new CultureInfo("en-US")));
                    strHWPMake = strHWPMake.Replace("%%M%%", dtDate.ToString("%M"));
                    strHWPMake = strHWPMake.Replace("%%DD%%", dtDate.ToString("dd"));
                    strHWPMake = strHWPMake.Replace("%%D%%", dtDate.ToString("%d"));
                    // The weekday tokens use the Korean short weekday, with or without the
                    // appended weekday word, and %%WE%% and %%WH%% use the English and Japanese
                    // short forms.
                    strHWPMake = strHWPMake.Replace("%%요일%%", dtDate.ToString("ddd" + "요일", new CultureInfo("ko-KR")));
                    strHWPMake = strHWPMake.Replace("%%WEEK%%", dtDate.ToString("ddd", new CultureInfo("ko-KR")));
                    strHWPMake = strHWPMake.Replace("%%WK%%", dtDate.ToString("ddd", new CultureInfo("ko-KR")));
                    strHWPMake = strHWPMake.Replace("%%WE%%", dtDate.ToString("ddd", new CultureInfo("en-US")));
                    strHWPMake = strHWPMake.Replace("%%WH%%", dtDate.ToString("ddd", new CultureInfo("ja-JP")));

                    // %%JOSUKGA%% picks one of three edition words from the flags, with
                    // gapan_exist taking priority over sukgan_exist.
                    if (gapan_exist)
                        strHWPMake = strHWPMake.Replace("%%JOSUKGA%%", "가판");
                    else if (sukgan_exist)
                        strHWPMake = strHWPMake.Replace("%%JOSUKGA%%", "석간");
                    else
                        strHWPMake = strHWPMake.Replace("%%JOSUKGA%%", "조간");

                    // %%JOSUK%% knows only two words and ignores gapan_exist.
                    if (sukgan_exist)
                        strHWPMake = strHWPMake.Replace("%%JOSUK%%", "석간");
                    else
                        strHWPMake = strHWPMake.Replace("%%JOSUK%%", "조간");

                    // The _T variants depend on the local clock at generation time, not on dtDate.
                    // Before 12:00 they get the first word, from 12:00 to 16:59 the second, and
                    // from 17:00 the third. At 13:30, for example, both %%JOSUKGA_T%% and
                    // %%JOSUK_T%% get the second word.
                    int hour = DateTime.Now.Hour;

                    if (hour < 12)
                        strHWPMake = strHWPMake.Replace("%%JOSUKGA_T%%", "조간");
                    else if (hour < 17)
                        strHWPMake = strHWPMake.Replace("%%JOSUKGA_T%%", "석간");
                    else
                        strHWPMake = strHWPMake.Replace("%%JOSUKGA_T%%", "가판");

                    // %%JOSUK_T%% has only two states, so from 12:00 on it always gets the second
                    // word.
                    if (hour < 12)
                        strHWPMake = strHWPMake.Replace("%%JOSUK_T%%", "조간");
                    else
                        strHWPMake = strHWPMake.Replace("%%JOSUK_T%%", "석간");

                    // Text alignment is mapped to 0 left, 1 centre and 2 right for AddText;
                    // Justify falls back to 0.
                    int nTextPosOption = 0;
                    if (pCTBP.ContentsAlign == TextAlignment.Right)
                        nTextPosOption = 2;
                    else if (pCTBP.ContentsAlign == TextAlignment.Center)
                        nTextPosOption = 1;

                    // Panel text is never underlined.
                    bool IsUnderline = false;

                    // The panel rectangle is scaled like the image panels. Font size becomes Size
                    // × width rate / 100 × rotate ratio; for example, Size 12 with m_nWidth 60000
                    // on an unrotated page gives 12 × 60 / 100 = 7.2. Panel text is always
                    // vertically centred.
                    Rect cellRect = new Rect(pCTBP.rtPosition.Left * HMLFileMMToPixelWidthRate, pCTBP.rtPosition.Top * HMLFileMMToPixelHeightRate, pCTBP.rtPosition.Width * HMLFileMMToPixelWidthRate, pCTBP.rtPosition.Height * HMLFileMMToPixelHeightRate);
                    pHMLPage.AddText(
                        cellRect,
                        pCTBP.ContentsFont.FontFamily.Name,
                        strHWPMake,
                        pCTBP.ContentsColor.R,
                        pCTBP.ContentsColor.G,
                        pCTBP.ContentsColor.B,
                        pCTBP.ContentsFont.Bold,
                        pCTBP.ContentsFont.Italic,
                        IsUnderline, pCTBP.ContentsFont.Size * HMLFileMMToPixelWidthRate / 100 * HMLFILEHeightWidthRotateRatio,
                        nTextPosOption,
                        (int)VerticalAlignment.Center,
                        "None", 75, 0, 0, 0);

                }
            }
            
            // The flag was just initialised to false, so this block always runs once.
            if (bIsContentsTitleAdded == false)
            { 
                bIsContentsTitleAdded = true;

                // The main title gets the same token expansion as panel text, using dtDate and the
                // same clock thresholds.
                string strHWPMakeTitle = MainTitleText;
                strHWPMakeTitle = strHWPMakeTitle.Replace("%%날짜%%", dtDate.ToString("yyyy년 MM월 dd일"));
                strHWPMakeTitle = strHWPMakeTitle.Replace("%%YYYY%%", dtDate.ToString("yyyy"));
                strHWPMakeTitle = strHWPMakeTitle.Replace("%%YY%%", dtDate.ToString("yy"));
                strHWPMakeTitle = strHWPMakeTitle.Replace("%%MM%%", dtDate.ToString("MM"));
                strHWPMakeTitle = strHWPMakeTitle.Replace("%%MMM%%", dtDate.ToString("MMM", new CultureInfo("en-US")));
                strHWPMakeTitle = strHWPMakeTitle.Replace("%%M%%", dtDate.ToString("%M"));
                strHWPMakeTitle = strHWPMakeTitle.Replace("%%DD%%", dtDate.ToString("dd"));
                strHWPMakeTitle = strHWPMakeTitle.Replace("%%D%%", dtDate.ToString("%d"));
                strHWPMakeTitle = strHWPMakeTitle.Replace("%%요일%%", dtDate.ToString("ddd" + "요일", new CultureInfo("ko-KR")));
                strHWPMakeTitle = strHWPMakeTitle.Replace("%%WEEK%%", dtDate.ToString("ddd", new CultureInfo("ko-KR")));
                strHWPMakeTitle = strHWPMakeTitle.Replace("%%WK%%", dtDate.ToString("ddd", new CultureInfo("ko-KR")));
                strHWPMakeTitle = strHWPMakeTitle.Replace("%%WE%%", dtDate.ToString("ddd", new CultureInfo("en-US")));
                strHWPMakeTitle = strHWPMakeTitle.Replace("%%WH%%", dtDate.ToString("ddd", new CultureInfo("ja-JP")));

                if (gapan_exist)
                    strHWPMakeTitle = strHWPMakeTitle.Replace("%%JOSUKGA%%", "가판");
                else if (sukgan_exist)
                    strHWPMakeTitle = strHWPMakeTitle.Replace("%%JOSUKGA%%", "석간");
                else
                    strHWPMakeTitle = strHWPMakeTitle.Replace("%%JOSUKGA%%", "조간");

                if (sukgan_exist)
                    strHWPMakeTitle = strHWPMakeTitle.Replace("%%JOSUK%%", "석간");
                else
                    strHWPMakeTitle = strHWPMakeTitle.Replace("%%JOSUK%%", "조간");

                int hour = DateTime.Now.Hour;

                if (hour < 12)
                    strHWPMakeTitle = strHWPMakeTitle.Replace("%%JOSUKGA_T%%", "조간");
                else if (hour < 17)
                    strHWPMakeTitle = strHWPMakeTitle.Replace("%%JOSUKGA_T%%", "석간");
                else
                    strHWPMakeTitle = strHWPMakeTitle.Replace("%%JOSUKGA_T%%", "가판");

                if (hour < 12)
                    strHWPMakeTitle = strHWPMakeTitle.Replace("%%JOSUK_T%%", "조간");
                else
                    strHWPMakeTitle = strHWPMakeTitle.Replace("%%JOSUK_T%%", "석간");

                // For this one user ID, a literal combined edition word in the title is also
                // replaced by a clock-based word, using the same 12:00 and 17:00 thresholds as
                // %%JOSUKGA_T%%.
                if (window.ui.strID == "bizinfo")
                {
                    if (hour < 12)
                        strHWPMakeTitle = strHWPMakeTitle.Replace("조석간", "조간");
                    else if (hour < 17)
                        strHWPMakeTitle = strHWPMakeTitle.Replace("조석간", "석간");
                    else
                        strHWPMakeTitle = strHWPMakeTitle.Replace("조석간", "가판");
                }

                int nTextPosOption = 0;
                if (MainTitleTextAlign == TextAlignment.Right)
                    nTextPosOption = 2;
                else if (MainTitleTextAlign == TextAlignment.Center)
                    nTextPosOption = 1;

                bool IsUnderline = false;
                // Underline is on only when the decoration setting is exactly "1".
                if (MainTitleTxtDeco == "1")
                    IsUnderline = true;

                // halign_val positions the title box on the page, while nTextPosOption aligns the
                // text inside that box. The two come from separate settings.
                int halign_val = 0; 

                if (MainTitleHAlign == HorizontalAlignment.Center)
                    halign_val = 1;
                else if (MainTitleHAlign == HorizontalAlignment.Right)
                    halign_val = 2;

                double xPos = MainTitleMargin.Left;

                // Centre places the box in the middle of the space between the margins on the
                // 0–1000 scale. Example: margins 50 and 50 with width 200 give (900 − 200) / 2 +
                // 50 = 400.
                if (halign_val == 1)
                {
                   
                    double width = 1000;
                    double unit_size = width - MainTitleMargin.Left - MainTitleMargin.Right;
                    xPos = (unit_size - MainTitleSize.Width) / 2 + MainTitleMargin.Left;

                }
                else if (halign_val == 2)
                {
                    // Right places the box so that it ends at the right margin; for example, 1000
                    // − 200 − 50 = 750. Left keeps the left margin as x.
                    double width = 1000.0 - MainTitleSize.Width;

                    xPos = width - MainTitleMargin.Right;
                }

                // The design x and top margin are converted to page units. The title is measured
                // from the page top, while the date is shifted down by the title height.
                double xPos_mm = xPos * HMLFileMMToPixelWidthRate;
                double yPos_mm = MainTitleMargin.Top * HMLFileMMToPixelHeightRate;

                Rect rect23 = new Rect(xPos_mm, yPos_mm, MainTitleSize.Width * HMLFileMMToPixelWidthRate, MainTitleSize.Height * HMLFileMMToPixelHeightRate);

                // Vertical alignment is passed as the enum's integer value, and the font size uses
                // the same width-rate, /100 and rotate-ratio formula as the panels.
                pHMLPage.AddText(
                    rect23,
                    MainTitleFont.FontFamily.Name,
                    strHWPMakeTitle,
                    MainTitleFontColor.R,
                    MainTitleFontColor.G,
                    MainTitleFontColor.B,
                    MainTitleFont.Bold,
                    MainTitleFont.Italic,
                    IsUnderline, MainTitleFont.Size * HMLFileMMToPixelWidthRate / 100 * HMLFILEHeightWidthRotateRatio,
                    nTextPosOption,
                    (int)MainTitleTextVAlign,
                    "None", 75, 0, 0, 0);
            }
            if (bIsContentsDateAdded == false)
            {
                bIsContentsDateAdded = true;

                // The date box starts below the title area. Its top is the scaled MainTitleHeight
                // plus its own scaled top margin, so changing the title height also moves the
                // date.
                double adjustTop = MainTitleHeight * HMLFileMMToPixelHeightRate;

                // The date text gets the same token expansion as the title and panels, including
                // the edition words.
                string strHWPMakeDate = DateFormat;

                strHWPMakeDate = strHWPMakeDate.Replace("%%날짜%%", dtDate.ToString("yyyy년 MM월 dd일"));
                strHWPMakeDate = strHWPMakeDate.Replace("%%YYYY%%", dtDate.ToString("yyyy"));
                strHWPMakeDate = strHWPMakeDate.Replace("%%YY%%", dtDate.ToString("yy"));
                strHWPMakeDate = strHWPMakeDate.Replace("%%MM%%", dtDate.ToString("MM"));
                strHWPMakeDate = strHWPMakeDate.Replace("%%MMM%%", dtDate.ToString("MMM", new CultureInfo("en-US")));
                strHWPMakeDate = strHWPMakeDate.Replace("%%M%%", dtDate.ToString("%M"));
                strHWPMakeDate = strHWPMakeDate.Replace("%%DD%%", dtDate.ToString("dd"));
                strHWPMakeDate = strHWPMakeDate.Replace("%%D%%", dtDate.ToString("%d"));
                strHWPMakeDate = strHWPMakeDate.Replace("%%요일%%", dtDate.ToString("ddd" + "요일", new CultureInfo("ko-KR")));
                strHWPMakeDate = strHWPMakeDate.Replace("%%WEEK%%", dtDate.ToString("ddd", new CultureInfo("ko-KR")));
                strHWPMakeDate = strHWPMakeDate.Replace("%%WK%%", dtDate.ToString("ddd", new CultureInfo("ko-KR")));
                strHWPMakeDate = strHWPMakeDate.Replace("%%WE%%", dtDate.ToString("ddd", new CultureInfo("en-US")));
                strHWPMakeDate = strHWPMakeDate.Replace("%%WH%%", dtDate.ToString("ddd", new CultureInfo("ja-JP")));
                if (gapan_exist)
                    strHWPMakeDate = strHWPMakeDate.Replace("%%JOSUKGA%%", "가판");
                else if (sukgan_exist)
                    strHWPMakeDate = strHWPMakeDate.Replace("%%JOSUKGA%%", "석간");
                else
                    strHWPMakeDate = strHWPMakeDate.Replace("%%JOSUKGA%%", "조간");

                if (sukgan_exist)
                    strHWPMakeDate = strHWPMakeDate.Replace("%%JOSUK%%", "석간");
                else
                    strHWPMakeDate = strHWPMakeDate.Replace("%%JOSUK%%", "조간");

                int hour = DateTime.Now.Hour;

                if (hour < 12)
                    strHWPMakeDate = strHWPMakeDate.Replace("%%JOSUKGA_T%%", "조간");
                else if (hour < 17)
                    strHWPMakeDate = strHWPMakeDate.Replace("%%JOSUKGA_T%%", "석간");
                else
                    strHWPMakeDate = strHWPMakeDate.Replace("%%JOSUKGA_T%%", "가판");

                if (hour < 12)
                    strHWPMakeDate = strHWPMakeDate.Replace("%%JOSUK_T%%", "조간");
                else
                    strHWPMakeDate = strHWPMakeDate.Replace("%%JOSUK_T%%", "석간");

                int nTextPosOption = 0; // 왼쪽
                if (DateTextAlign == TextAlignment.Right)
                    nTextPosOption = 2;
                else if (DateTextAlign == TextAlignment.Center)
                    nTextPosOption = 1;

                bool IsUnderline = false;
                if (DateTxtDeco == "1")
                    IsUnderline = true;

                int halign_val = 0; // 왼쪽
                if (DateHAlign == HorizontalAlignment.Center)
                    halign_val = 1;
                else if (DateHAlign == HorizontalAlignment.Right)
                    halign_val = 2;

                // The date box uses the same horizontal placement rule as the title, with the date
                // margins and box width. Example: DateSize.Width 300 with a right margin of 20 and
                // right alignment gives 680.
                double xPos = DateMargin.Left;

                if (halign_val == 1)
                {
                    double width = 1000.0;
                    double unit_size = width - DateMargin.Left - DateMargin.Right;
                    xPos = (unit_size - DateSize.Width) / 2 + DateMargin.Left;

                }
                else if (halign_val == 2)
                {
                    double width = 1000.0 - DateSize.Width;

                    xPos = width - DateMargin.Right;
                }

                pHMLPage.AddText(
                    new Rect(xPos * HMLFileMMToPixelWidthRate, adjustTop + DateMargin.Top * HMLFileMMToPixelHeightRate, DateSize.Width * HMLFileMMToPixelWidthRate, DateSize.Height * HMLFileMMToPixelHeightRate),
                    DateFont.FontFamily.Name,
                    strHWPMakeDate,
                    DateFontColor.R,
                    DateFontColor.G,
                    DateFontColor.B,
                    DateFont.Bold,
                    DateFont.Italic,
                    IsUnderline,
                    DateFont.Size * HMLFileMMToPixelWidthRate / 100 * HMLFILEHeightWidthRotateRatio,
                    nTextPosOption,
                    (int)DateTextVAlign,
                    "None", 75, 0, 0, 0);
            }

            // The left table line is enabled only when the configured left border is thicker than
            // 1, compared in the unconverted units.
            bool Left_Line_Use = false;
            if (TableBorderThickness.Left > 1.0)
                Left_Line_Use = true;

            // A zero header height disables the header even when HeaderVisible is set.
            // HeaderFirstPageOnly is passed to AddTable unchanged.
            bool HeaderUse = HeaderVisible;
            bool HeaderFirstPage = HeaderFirstPageOnly;
            if (HeaderHeight.Equals(0))
                HeaderUse = false;
          
            // The table starts below the title and date heights. It spans the page width minus the
            // left and right table margins, all scaled to page units and truncated to int.
            // Example: m_nWidth 60000 with margins 20 and 20 gives 60000 − 40 × 60 = 57600.
            var tb = pHMLPage.AddTable(
                0, (int)(MainTitleHeight * HMLFileMMToPixelHeightRate + DateHeight * HMLFileMMToPixelHeightRate),
                (int)(pHMLPage.m_nWidth - (TableMargin.Left + TableMargin.Right)*  HMLFileMMToPixelWidthRate),
                (int)(TableMargin.Left*  HMLFileMMToPixelWidthRate),
                (int)(TableMargin.Top*  HMLFileMMToPixelHeightRate),
                (int)(TableMargin.Right* HMLFileMMToPixelWidthRate),
                (int)(TableMargin.Bottom* HMLFileMMToPixelHeightRate),
                Left_Line_Use, HeaderUse, HeaderFirstPage);

            if (HeaderUse)
            {
                // When present, the header row is the first row of the table. Subtitle row indexes
                // are taken from the row count, so they already include it.
                var rw2 = tb.AddRow((int)(HeaderHeight * HMLFileMMToPixelHeightRate), true, tb);
                foreach (ContentsTableColumnHeader pCTCH in colHeader)
                {
                    // Hidden headers and zero-width headers add no cell. Header width uses the
                    // same 0–1000 scale as everything else.
                    if (pCTCH.HeaderHide)
                        continue;

                    if (!pCTCH.HeaderWidth.Equals(0))
                    {
                        double cell_width = pCTCH.HeaderWidth * HMLFileMMToPixelWidthRate;

                        // Header text alignment maps Right to 2 and Center to 1; any other value
                        // stays 0.
                        int op = 0;
                        if (pCTCH.HeaderHAlign == HorizontalAlignment.Right)
                            op = 2;
                        else if (pCTCH.HeaderHAlign == HorizontalAlignment.Center)
                            op = 1;

                        // For this one user ID, 15 is passed in the argument position where other
                        // users get 2. All other arguments are the same.
                        if (window.ui.strID == "bizinfo")
                            rw2.AddCell((int)cell_width,
                                    pCTCH.HeaderText,
                                       (pCTCH.HeaderFont.Size * HMLFileMMToPixelWidthRate / 100 * HMLFILEHeightWidthRotateRatio),
                                        pCTCH.HeaderFont.Name,
                                        pCTCH.HeaderFontColor.R,
                                        pCTCH.HeaderFontColor.G,
                                        pCTCH.HeaderFontColor.B,
                                        op,
                                        pCTCH.HeaderFont.Bold, false, 15,
                                        false, false);
                        else
                            rw2.AddCell((int)cell_width,
                                        pCTCH.HeaderText,
                                       (pCTCH.HeaderFont.Size * HMLFileMMToPixelWidthRate / 100 * HMLFILEHeightWidthRotateRatio),
                                        pCTCH.HeaderFont.Name,
                                        pCTCH.HeaderFontColor.R,
                                        pCTCH.HeaderFontColor.G,
                                        pCTCH.HeaderFontColor.B,
                                        op,
                                        pCTCH.HeaderFont.Bold, false, 2,
                                        false, false);

                    }
                }  
            }
            // Media name of the previous entry in colScrap. Subtitle entries also update it.
            string strMediaCompareValue_ = "";
            // dup_cell_z is true while the last row added was a content row. A subtitle row clears
            // it, so the bottom line above a subtitle row is never hidden.
            bool dup_cell_z = false;

            // Keyed by subtitle title. Each value is {row index where the span starts, cell text,
            // index of the header whose nType equals the subtitle level, count of content rows
            // under it}. The count is incremented as rows are added and is read by the span pass
            // after the loop. A title seen again keeps its first entry.
            Dictionary<string, object[]> dic_sel_subtitle = new Dictionary<string, object[]>();
            foreach (FennevelArticle pOPA in colScrap)
            {
                // Each article runs in its own try. An exception is traced and the loop moves on,
                // but rows already added for that article stay in the table and the index is not
                // advanced.
                try
                {
                    bool dup_cell = false;
                    // dup_cell marks a repeat of the previous entry's media when
                    // EnableSameMediaHide is on. It blanks %%MEDIA%% and suppresses the logo for
                    // this article.
                    if (strMediaCompareValue_ == pOPA.medianame_table)
                    {
                        if (EnableSameMediaHide)
                            dup_cell = true;
                    }
                    else
                    {
                        strMediaCompareValue_ = pOPA.medianame_table;
                    }

                    // A subtitle article gets its own full-width row when spanning is off for its
                    // level (1 = group, 2 = subtitle). With spanning on, it falls through to the
                    // content path, where its row is built, recorded and then removed.
                    if (pOPA.ParentArticle.nArticleMode.Equals(ArticleMode.SubTitle)
                        && ((pOPA.se_subtitle.nSubLevel.Equals(1) && EnableSpanSubtitleGroup == false)
                        ||
                        (pOPA.se_subtitle.nSubLevel.Equals(2) && EnableSpanSubtitle == false)))
                    {
                        dup_cell_z = false;

                        int nAlignOption = 0;
                        // A zero height for the subtitle's level means no row and no record for
                        // it.
                        if ((pOPA.se_subtitle.nSubLevel.Equals(1) ? SubtitleGroupHeight : SubtitleHeight).Equals(0))
                            continue;

                        var pRow = tb.AddRow((int)((pOPA.se_subtitle.nSubLevel.Equals(1) ? SubtitleGroupHeight : SubtitleHeight) * HMLFileMMToPixelHeightRate), false, tb);
                        string AddContents = "";
                        if (pOPA.se_subtitle.nSubLevel.Equals(1))
                        {
                            if (SubtitleGroupHAlign == HorizontalAlignment.Right)
                                nAlignOption = 2;
                            else if (SubtitleGroupHAlign == HorizontalAlignment.Center)
                                nAlignOption = 1;

                            AddContents = SubtitleGroupFormat;
                            // Only the %%SubtitleGroup%% token is expanded in the group format,
                            // from the parent article's title; the subtitle format likewise
                            // expands only %%Subtitle%%.
                            AddContents = AddContents.Replace("%%SubtitleGroup%%", pOPA.ParentArticle.strTitle);

                            // The subtitle row is a single cell as wide as the table. The group
                            // and subtitle variants differ in font, colour, alignment and the
                            // numeric argument (42 versus 15).
                            pRow.AddCell(tb.Width,
                                   AddContents, (SubtitleGroupFont.Size * HMLFileMMToPixelWidthRate / 100 * HMLFILEHeightWidthRotateRatio),
                                   SubtitleGroupFont.Name, SubtitleGroupFontColor.R, SubtitleGroupFontColor.G, SubtitleGroupFontColor.B, nAlignOption,
                                   SubtitleGroupFont.Bold, true, 42, false, false);
                        }
                        else
                        {
                            if (SubtitleHAlign == HorizontalAlignment.Right)
                                nAlignOption = 2;
                            else if (SubtitleHAlign == HorizontalAlignment.Center)
                                nAlignOption = 1;

                            AddContents = SubtitleFormat;
                            AddContents = AddContents.Replace("%%Subtitle%%", pOPA.ParentArticle.strTitle);

                            pRow.AddCell(tb.Width,
                                    AddContents, (SubtitleFont.Size * HMLFileMMToPixelWidthRate / 100 * HMLFILEHeightWidthRotateRatio),
                                    SubtitleFont.Name, SubtitleFontColor.R, SubtitleFontColor.G, SubtitleFontColor.B, nAlignOption,
                                    SubtitleFont.Bold, true, 15, false, false);
                        }

                        // A non-spanning subtitle is also recorded, with the index of the row just
                        // added. The span pass skips it because spanning is off for its level, so
                        // the entry only takes part in the row counting below.
                        if (!dic_sel_subtitle.Keys.Contains(pOPA.ParentArticle.strTitle))
                            dic_sel_subtitle.Add(pOPA.ParentArticle.strTitle, new object[] { tb.m_vtRow.Count - 1, AddContents, colHeader.FindIndex(x => x.nType.Equals(pOPA.se_subtitle.nSubLevel)), 0 });

                        // Skips the content path, so this subtitle row never uses up an index
                        // number.
                        continue;
                    }

                    // When the media repeats right after another content row, the bottom line of
                    // every cell in the previous row is hidden, so the repeated entries read as
                    // one block. Only the last row is touched; with second rows visible, that is
                    // the previous article's second row.
                    if (dup_cell && tb.m_vtRow.Count > 0)
                    {
                        if (dup_cell_z && EnableSameMediaBottomLineHide)
                        {
                            foreach (var pHMLTableRowCell in tb.m_vtRow[tb.m_vtRow.Count - 1].m_vtCell)
                            {
                                pHMLTableRowCell.m_bHideBottomLine = true;
                            }
                        }
                    }

                    // First content row for the article, with height from ContentsHeight.
                    var rw3 = tb.AddRow((int)(ContentsHeight * HMLFileMMToPixelHeightRate), false, tb);
                    // Marks that the last row added is a content row.
                    dup_cell_z = true;

                    // Each content row of a non-subtitle article adds one to the most recently
                    // recorded subtitle's count. With at least two entries, spanning on and a
                    // level-2 latest entry, the nearest earlier level-1 entry is found walking
                    // backwards and incremented too, so a group spans its subtitles' rows.
                    // Example: entries G (level 1) then S (level 2); one article row makes both
                    // counts 1.
                    if (dic_sel_subtitle.Count > 0 && pOPA.bIsSubtitle == false)
                    {
                        if (dic_sel_subtitle.Count >= 2)
                        {
                            // First throws when no entry in colSubtitle has this title; the
                            // per-article catch then ends this article.
                            var pA_ = window.scrapData.colSubtitle.First((x) => x.ParentArticle.strTitle.Equals(dic_sel_subtitle.Last().Key));
                            for (int inum = dic_sel_subtitle.Count - 2; inum >= 0; inum--)
                            {
                                var pA_2_ = window.scrapData.colSubtitle.First((x) => x.ParentArticle.strTitle.Equals(dic_sel_subtitle.ElementAt(inum).Key));
                                if (EnableSpanSubtitle)
                                {
                                    if (pA_.se_subtitle.nSubLevel.Equals(2) &&
                                        pA_2_.se_subtitle.nSubLevel.Equals(1))
                                    {
                                        dic_sel_subtitle.ElementAt(inum).Value[3] = (((int)dic_sel_subtitle.ElementAt(inum).Value[3]) + 1);
                                        break;
                                    }

                                }
                            }
                        }
                        dic_sel_subtitle.Last().Value[3] = (((int)dic_sel_subtitle.Last().Value[3]) + 1);
                    }

                    bool bHide = false;


                    #region 텍스트
                    // Builds one cell per visible, non-zero-width article cell by expanding the
                    // cell's format template with this article's fields. Cells are never added for
                    // subtitle entries; their text only feeds the record further down.
                    foreach (ContentsTableArticleCell pTCC in colArticleCell)
                    {
                    
                        if (pTCC.CellHide)
                            continue;

                        if (!pTCC.CellWidth.Equals(0))
                        {

                            // Cell width is scaled by the width rate and truncated to int when the
                            // cell is added.
                            double cell_width = pTCC.CellWidth * HMLFileMMToPixelWidthRate;

                            int op = 0;
                            if (pTCC.CellHAlign == HorizontalAlignment.Right)
                                op = 2;
                            else if (pTCC.CellHAlign == HorizontalAlignment.Center)
                                op = 1;

                            string result = pTCC.CellTextFormat;
                            bool IS_link = false;

                            // IS_link marks a cell whose template shows the title. Only such cells
                            // take the highlight text colour.
                            if (result.IndexOf("%%TITLE%%") > (-1))
                                IS_link = true;

                            if (result.IndexOf("%%LINEBREAK_SUB%%") != (-1)) // 소제목 구분 줄 띄우기 넣기
                            {
                                // %%LINEBREAK_SUB%% cuts everything from that token to the end of
                                // the text, unless the template also has %%ARTICLE_SUBTITLE%% and
                                // the article has a subtitle; in that case it becomes CRLF.
                                // Example: 'T%%LINEBREAK_SUB%%%%ARTICLE_SUBTITLE%%' with an empty
                                // subtitle leaves 'T', and with subtitle 'S' gives 'T', a line
                                // break, then 'S'.
                                if (result.IndexOf("%%ARTICLE_SUBTITLE%%") != (-1))
                                {
                                    if (pOPA.subtitle_table.Equals(""))
                                        result = result.Remove(result.IndexOf("%%LINEBREAK_SUB%%"), result.Length - result.IndexOf("%%LINEBREAK_SUB%%"));
                                    else
                                    {
                                        result = result.Replace("%%LINEBREAK_SUB%%", "\r\n");
                                        result = result.Replace("%%ARTICLE_SUBTITLE%%", pOPA.subtitle_table);
                                    }
                                }
                                else
                                    result = result.Remove(result.IndexOf("%%LINEBREAK_SUB%%"), result.Length - result.IndexOf("%%LINEBREAK_SUB%%"));
                            }
                            else if (result.IndexOf("%%ARTICLE_SUBTITLE%%") != (-1))
                                result = result.Replace("%%ARTICLE_SUBTITLE%%", pOPA.subtitle_table);

                            // %%TITLE_LINK%% is rewritten to %%TITLE%% before the title is
                            // substituted, so both tokens end up as the article title.
                            result = result.Replace("%%INDEX%%", HWPArticleIndex.ToString());
                            result = result.Replace("%%TITLE_LINK%%", "%%TITLE%%");
                            result = result.Replace("%%TITLE%%", pOPA.title_table);
                    
                            // With logos on and a logo file found, the whole cell becomes the logo
                            // image and the rest of the template is dropped through continue. A
                            // repeated media gets an empty string instead, and without a logo the
                            // media name is written. Each logo placed also adds its path to
                            // gen.ListImageLogoPath, so the same path can appear more than once.
                            if (result.IndexOf("%%MEDIA%%") > -1)
                            {
                                if (UseMediaLogo)
                                {
                                    string ExistImagePath = window.exlogoinfo.GetMediaLogoFilePath(pOPA.ParentArticle.nArticleMode, pOPA.medianame_table);
                                    if (ExistImagePath != "")
                                    {
                                        if (dup_cell == false)
                                        {
                                            rw3.AddLogoImage((int)cell_width, MediaLogoWidth, MediaLogoHeight, LogoFillMode.GetHashCode().ToString(), pTCC.CellHAlign, pTCC.CellVAlign, ExistImagePath);
                                            gen.ListImageLogoPath.Add(ExistImagePath);
                                            continue;
                                        }
                                        else
                                            result = result.Replace("%%MEDIA%%", "");
                                    }
                                    else if (dup_cell == false)
                                        result = result.Replace("%%MEDIA%%", pOPA.medianame_table);
                                    else
                                        result = result.Replace("%%MEDIA%%", "");
                                }
                                else
                                {
                                    if (dup_cell == false)
                                        result = result.Replace("%%MEDIA%%", pOPA.medianame_table);
                                    else
                                        result = result.Replace("%%MEDIA%%", "");
                                }
                            }
                            // For this one user ID, a cell whose entire text equals one of these
                            // full media names is replaced by its short form. The comparison is
                            // exact, so a name inside longer text is left unchanged.
                            if (window.ui.strID == "bizinfo" && result == "경향신문")
                                    result = "경향";
                            if (window.ui.strID == "bizinfo" && result == "국민일보")
                                    result = "국민";
                            if (window.ui.strID == "bizinfo" && result == "동아일보")
                                    result = "동아";
                            if (window.ui.strID == "bizinfo" && result == "서울신문")
                                    result = "서울";
                            if (window.ui.strID == "bizinfo" && result == "세계일보")
                                    result = "세계";
                            if (window.ui.strID == "bizinfo" && result == "아시아투데이")
                                    result = "아투";
                            if (window.ui.strID == "bizinfo" && result == "조선일보")
                                    result = "조선";
                            if (window.ui.strID == "bizinfo" && result == "중앙일보")
                                    result = "중앙";
                            if (window.ui.strID == "bizinfo" && result == "한겨레신문")
                                    result = "한겨레";
                            if (window.ui.strID == "bizinfo" && result == "한국일보")
                                    result = "한국";
                            if (window.ui.strID == "bizinfo" && result == "매일경제")
                                    result = "매경";
                            if (window.ui.strID == "bizinfo" && result == "머니투데이")
                                    result = "머니";
                            if (window.ui.strID == "bizinfo" && result == "서울경제")
                                    result = "서경";
                            if (window.ui.strID == "bizinfo" && result == "파이낸셜뉴스")
                                    result = "파이";
                            if (window.ui.strID == "bizinfo" && result == "한국경제")
                                    result = "한경";
                            if (window.ui.strID == "bizinfo" && result == "전자신문")
                                    result = "전자";
                            if (window.ui.strID == "bizinfo" && result == "디지털타임스")
                                    result = "디타";
                            if (window.ui.strID == "bizinfo" && result == "내일신문")
                                    result = "내일";
                            if (window.ui.strID == "bizinfo" && result == "문화일보")
                                    result = "문화";
                            if (window.ui.strID == "bizinfo" && result == "헤럴드경제")
                                    result = "헤경";
                            if (window.ui.strID == "bizinfo" && result == "아시아경제")
                                    result = "아경";
                                           

                            // Category, user media category and media-type alias are substituted
                            // as stored on the article.
                            result = result.Replace("%%CATEGORY%%", pOPA.category_table);
                            result = result.Replace("%%USERMEDIACATEGORY%%", pOPA.UserMediaCategory);
                            result = result.Replace("%%MEDIATYPE_ALIAS%%", pOPA.MediaType_Alias);

                            // For a subtitle entry, the template result is discarded and replaced
                            // by the subtitle or group format, so the earlier substitutions only
                            // matter for ordinary articles. For ordinary articles, both subtitle
                            // tokens are blanked.
                            if (pOPA.bIsSubtitle)
                            {
                                if (pOPA.se_subtitle.nSubLevel.Equals(1))
                                {
                                    result = SubtitleGroupFormat;
                                    result = result.Replace("%%SubtitleGroup%%", pOPA.ParentArticle.strTitle);
                                }
                                else
                                {
                                    result = SubtitleFormat;
                                    result = result.Replace("%%Subtitle%%", pOPA.ParentArticle.strTitle);
                                }
                            }
                            else
                            {
                                result = result.Replace("%%SubtitleGroup%%", "");
                                result = result.Replace("%%Subtitle%%", "");
                            }

                            // The page-name suffix character is removed, then the rest is trimmed
                            // and upper-cased; for example, ' a12면' gives 'A12'.
                            string ConvertedPageNum = pOPA.pagename_table.Replace("면", "");
                            ConvertedPageNum = ConvertedPageNum.Trim();
                            ConvertedPageNum = ConvertedPageNum.ToUpper();
                            result = result.Replace("%%PAGE%%", ConvertedPageNum);

                            string ConvertedPageNumL2 = ConvertedPageNum;
                            // %%PAGE_L2%% keeps the last two characters only when exactly three
                            // remain, so 'A12' gives '12' while '5' or 'A1' stay whole. %%PAGE_M%%
                            // is the raw page name.
                            if (ConvertedPageNumL2.Length == 3)
                                ConvertedPageNumL2 = ConvertedPageNumL2.Substring(1, 2);
                            result = result.Replace("%%PAGE_L2%%", ConvertedPageNumL2);
                            result = result.Replace("%%PAGE_M%%", pOPA.pagename_table);
                            result = result.Replace("%%PAPERPAGE%%", pOPA.index);
                            result = result.Replace("%%REPORTER%%", pOPA.reporter_table);
                            result = result.Replace("%%DATE%%", pOPA.date_table);

                            // Dashes and dots are removed, and the first eight characters are read
                            // as year, month and day. A non-digit or an invalid date throws, and
                            // the catch skips the rest of the article. Shorter values leave these
                            // tokens unexpanded.
                            string sDate = pOPA.date_table.Replace("-", "");
                            sDate = sDate.Replace(".", "");

                            if (sDate.Length >= 8)
                            {
                                string YYYY = sDate.Substring(0, 4);
                                string MM = sDate.Substring(4, 2);
                                string DD = sDate.Substring(6, 2);

                                DateTime time = new DateTime(int.Parse(YYYY), int.Parse(MM), int.Parse(DD));
                                result = result.Replace("%%YYYY%%", time.ToString("yyyy"));
                                result = result.Replace("%%YY%%", time.ToString("yy"));
                                result = result.Replace("%%MM%%", time.ToString("MM"));
                                // Here %%MMM%% gives the full English month name, unlike the
                                // abbreviated form used for page-level text.
                                result = result.Replace("%%MMM%%", time.ToString("MMMM", new CultureInfo("en-US")));
                                result = result.Replace("%%M%%", time.ToString("%M"));
                                result = result.Replace("%%DD%%", time.ToString("dd"));
                                result = result.Replace("%%D%%", time.ToString("%d"));
                            }


                            // %%MEDIA_TYPE%% uses the configured names when MediaTypeNameOption is
                            // set, and otherwise fixed words for paper, online and broadcast.
                            // Paper and crop-paper share one name, online and user-made share
                            // another, and any other mode gets an empty string.
                            if (MediaTypeNameOption != null)
                            {
                                string ChangedName = "";
                                if (pOPA.ParentArticle.nArticleMode.Equals(ArticleMode.PaperArticle) || pOPA.ParentArticle.nArticleMode.Equals(ArticleMode.CropPaperArticle))
                                {
                                    ChangedName = MediaTypeNameOption.paperArticleName;
                                }
                                else if (pOPA.ParentArticle.nArticleMode.Equals(ArticleMode.OnlineArticle) || pOPA.ParentArticle.nArticleMode.Equals(ArticleMode.UserMakeArticle))
                                {
                                    ChangedName = MediaTypeNameOption.onlineArticleName;
                                }
                                else if (pOPA.ParentArticle.nArticleMode.Equals(ArticleMode.AirNewsArticle))
                                {
                                    ChangedName = MediaTypeNameOption.airnewsArticleName;
                                }
                                result = result.Replace("%%MEDIA_TYPE%%", ChangedName);
                            }
                            else
                            {
                                string ChangedName = "";
                                if (pOPA.ParentArticle.nArticleMode.Equals(ArticleMode.PaperArticle) || pOPA.ParentArticle.nArticleMode.Equals(ArticleMode.CropPaperArticle))
                                {
                                    ChangedName = "지면";
                                }
                                else if (pOPA.ParentArticle.nArticleMode.Equals(ArticleMode.OnlineArticle) || pOPA.ParentArticle.nArticleMode.Equals(ArticleMode.UserMakeArticle))
                                {
                                    ChangedName = "온라인";
                                }
                                else if (pOPA.ParentArticle.nArticleMode.Equals(ArticleMode.AirNewsArticle))
                                {
                                    ChangedName = "방송";
                                }
                                result = result.Replace("%%MEDIA_TYPE%%", ChangedName);
                            }
                            // Only non-subtitle articles add a cell. For highlighted articles,
                            // title cells use the highlight text colour when
                            // EnableContentsHighlightText is on, and other cells keep their own
                            // colour. The background flag is passed through as it is.
                            if (pOPA.bIsSubtitle == false)
                            {
                                if (pOPA.IsHighlightInTable)
                                {
                                    if (IS_link)
                                    {
                                        if (EnableContentsHighlightText == true && EnableContentsHighlightBackground == true)
                                        {
                                            // The numeric argument depends on the background flag
                                            // and ArticleCell2ndVisible: 170 or 77 with a
                                            // highlight background, 101 or 8 without.
                                            // Non-highlighted articles use the same pair as no
                                            // background.
                                            rw3.AddCell((int)cell_width, result,
                                            (pTCC.CellFont.Size * HMLFileMMToPixelWidthRate / (double)(100) * HMLFILEHeightWidthRotateRatio), pTCC.CellFont.Name,
                                                ContentsHighlightTextColor.R, ContentsHighlightTextColor.G, ContentsHighlightTextColor.B, op,
                                            pTCC.CellFont.Bold, false, ArticleCell2ndVisible ? 170 : 77, EnableContentsHighlightBackground, false);
                                        }
                                        else if (EnableContentsHighlightText == true && EnableContentsHighlightBackground == false)
                                        {
                                            rw3.AddCell((int)cell_width, result,
                                            (pTCC.CellFont.Size * HMLFileMMToPixelWidthRate / (double)(100) * HMLFILEHeightWidthRotateRatio), pTCC.CellFont.Name,
                                                ContentsHighlightTextColor.R, ContentsHighlightTextColor.G, ContentsHighlightTextColor.B, op,
                                            pTCC.CellFont.Bold, false, ArticleCell2ndVisible ? 101 : 8, EnableContentsHighlightBackground, false);
                                        }
                                        else if (EnableContentsHighlightText == false && EnableContentsHighlightBackground == true)
                                        {
                                            rw3.AddCell((int)cell_width, result,
                                                (pTCC.CellFont.Size * HMLFileMMToPixelWidthRate / (double)(100) * HMLFILEHeightWidthRotateRatio), pTCC.CellFont.Name,
                                                pTCC.CellTextColor.R, pTCC.CellTextColor.G, pTCC.CellTextColor.B, op,
                                                pTCC.CellFont.Bold, false, ArticleCell2ndVisible ? 170 : 77, EnableContentsHighlightBackground, false);
                                        }
                                        else
                                        {
                                            rw3.AddCell((int)cell_width, result,
                                                (pTCC.CellFont.Size * HMLFileMMToPixelWidthRate / (double)(100) * HMLFILEHeightWidthRotateRatio), pTCC.CellFont.Name,
                                                pTCC.CellTextColor.R, pTCC.CellTextColor.G, pTCC.CellTextColor.B, op,
                                                pTCC.CellFont.Bold, false, ArticleCell2ndVisible ? 101 : 8, EnableContentsHighlightBackground, false);
                                        }
                                    }
                                    else if (EnableContentsHighlightBackground)
                                    {
                                        rw3.AddCell((int)cell_width, result,
                                            (pTCC.CellFont.Size * HMLFileMMToPixelWidthRate / (double)(100) * HMLFILEHeightWidthRotateRatio), pTCC.CellFont.Name,
                                            pTCC.CellTextColor.R, pTCC.CellTextColor.G, pTCC.CellTextColor.B, op,
                                            pTCC.CellFont.Bold, false, ArticleCell2ndVisible ? 170 : 77, EnableContentsHighlightBackground, false);
                                    }
                                    else
                                    {
                                        rw3.AddCell((int)cell_width, result,
                                            (pTCC.CellFont.Size * HMLFileMMToPixelWidthRate / (double)(100) * HMLFILEHeightWidthRotateRatio), pTCC.CellFont.Name,
                                            pTCC.CellTextColor.R, pTCC.CellTextColor.G, pTCC.CellTextColor.B, op,
                                            pTCC.CellFont.Bold, false, ArticleCell2ndVisible ? 101 : 8, EnableContentsHighlightBackground, false);
                                    }
                                }
                                else
                                {
                                    rw3.AddCell((int)cell_width, result,
                                        (pTCC.CellFont.Size * HMLFileMMToPixelWidthRate / (double)(100) * HMLFILEHeightWidthRotateRatio), pTCC.CellFont.Name,
                                        pTCC.CellTextColor.R, pTCC.CellTextColor.G, pTCC.CellTextColor.B, op,
                                        pTCC.CellFont.Bold, false, ArticleCell2ndVisible ? 101 : 8, false, false);
                                }
                            }
          
                            
                            // When a template with a subtitle token produces non-empty text with
                            // no token left, the row is marked for removal and no more cells are
                            // added. A spanning subtitle is recorded here with the current last
                            // row index. When no second row follows, that row is removed, so the
                            // index becomes the one the next content row takes, which is where the
                            // span starts.
                            if (pTCC.CellTextFormat.Contains("%%Subtitle%%") || pTCC.CellTextFormat.Contains("%%SubtitleGroup%%"))
                            {
                                if (!result.Equals("") &&
                                    !result.Contains("%%SubtitleGroup%%") &&
                                    !result.Contains("%%Subtitle%%"))
                                {
                                    if (!dic_sel_subtitle.Keys.Contains(pOPA.ParentArticle.strTitle))
                                        dic_sel_subtitle.Add(pOPA.ParentArticle.strTitle, new object[] { tb.m_vtRow.Count - 1, result, colHeader.FindIndex(x => x.nType.Equals(pOPA.se_subtitle.nSubLevel)), 0 });

                                    bHide = true;
                                    break;
                                }
                            }
                        }
                    }
                    #endregion 텍스트

                    #region 참고
                    // With the second row enabled, each article gets another row of
                    // ContentsHeight, counted into the subtitle spans the same way as the first.
                    // Its cells come from colArticleCell2nd, or from colArticleCell again when
                    // that list is empty.
                    if (ArticleCell2ndVisible)
                    {
                        rw3 = tb.AddRow((int)(ContentsHeight * HMLFileMMToPixelHeightRate), false, tb);
                        dup_cell_z = true;

                        if (dic_sel_subtitle.Count > 0 && pOPA.bIsSubtitle == false)
                        {
                            if (dic_sel_subtitle.Count >= 2)
                            {
                                var pA_ = window.scrapData.colSubtitle.First((x) => x.ParentArticle.strTitle.Equals(dic_sel_subtitle.Last().Key));
                                for (int inum = dic_sel_subtitle.Count - 2; inum >= 0; inum--)
                                {
                                    var pA_2_ = window.scrapData.colSubtitle.First((x) => x.ParentArticle.strTitle.Equals(dic_sel_subtitle.ElementAt(inum).Key));
                                    if (EnableSpanSubtitle)
                                    {
                                        if (pA_.se_subtitle.nSubLevel.Equals(2) &&
                                            pA_2_.se_subtitle.nSubLevel.Equals(1))
                                        {
                                            dic_sel_subtitle.ElementAt(inum).Value[3] = (((int)dic_sel_subtitle.ElementAt(inum).Value[3]) + 1);
                                            break;
                                        }
                                    }
                                }
                            }
                            // The second row adds one more to the latest subtitle's count, so with
                            // two rows per article a span covers two rows per article.
                            dic_sel_subtitle.Last().Value[3] = (((int)dic_sel_subtitle.Last().Value[3]) + 1);
                        }

                        // bHide is reset here, so only the second row's outcome decides whether
                        // the last row is removed.
                        bHide = false;

                        if (colArticleCell2nd.Count != 0)
                        {
                            // Second-row cells follow the same expansion and media rules as the
                            // first row. Only the numeric argument and the last AddCell argument
                            // differ.
                            foreach (ContentsTableArticleCell pTCC in colArticleCell2nd)
                            {
                                if (pTCC.CellHide)
                                    continue;
                                if (pTCC.CellWidth.Equals(0))
                                    continue;

                                double cell_width = pTCC.CellWidth * HMLFileMMToPixelWidthRate;

                                int op = 0;
                                if (pTCC.CellHAlign == HorizontalAlignment.Right)
                                    op = 2;
                                else if (pTCC.CellHAlign == HorizontalAlignment.Center)
                                    op = 1;

                                string result = pTCC.CellTextFormat;
                                bool IS_link = false;
                                if (result.IndexOf("%%TITLE%%") > (-1))
                                    IS_link = true;

                                if (result.IndexOf("%%LINEBREAK_SUB%%") != (-1)) // 소제목 구분 줄 띄우기 넣기
                                {
                                    if (result.IndexOf("%%ARTICLE_SUBTITLE%%") != (-1))
                                    {
                                        if (pOPA.subtitle_table.Equals(""))
                                            result = result.Remove(result.IndexOf("%%LINEBREAK_SUB%%"), result.Length - result.IndexOf("%%LINEBREAK_SUB%%"));
                                        else
                                        {
                                            result = result.Replace("%%LINEBREAK_SUB%%", "\r\n");
                                            result = result.Replace("%%ARTICLE_SUBTITLE%%", pOPA.subtitle_table);
                                        }
                                    }
                                    else
                                        result = result.Remove(result.IndexOf("%%LINEBREAK_SUB%%"), result.Length - result.IndexOf("%%LINEBREAK_SUB%%"));
                                }
                                else if (result.IndexOf("%%ARTICLE_SUBTITLE%%") != (-1))
                                    result = result.Replace("%%ARTICLE_SUBTITLE%%", pOPA.subtitle_table);

                                result = result.Replace("%%INDEX%%", HWPArticleIndex.ToString());
                                result = result.Replace("%%TITLE_LINK%%", "%%TITLE%%");
                                result = result.Replace("%%TITLE%%", pOPA.title_table);

                                if (result.IndexOf("%%MEDIA%%") > -1)
                                {
                                    if (UseMediaLogo)
                                    {
                                        // The logo lookup uses the article mode and media name,
                                        // exactly as in the first row.
                                        string ExistImagePath = window.exlogoinfo.GetMediaLogoFilePath(pOPA.ParentArticle.nArticleMode, pOPA.medianame_table);
                                        if (ExistImagePath != "")
                                        {
                                            if (dup_cell == false)
                                            {
                                                rw3.AddLogoImage((int)cell_width, MediaLogoWidth, MediaLogoHeight, LogoFillMode.GetHashCode().ToString(), pTCC.CellHAlign, pTCC.CellVAlign, ExistImagePath);
                                                gen.ListImageLogoPath.Add(ExistImagePath);
                                                continue;
                                            }
                                            else
                                                result = result.Replace("%%MEDIA%%", "");
                                        }
                                        else if (dup_cell == false)
                                            result = result.Replace("%%MEDIA%%", pOPA.medianame_table);
                                        else
                                            result = result.Replace("%%MEDIA%%", "");
                                    }
                                    else
                                    {
                                        if (dup_cell == false)
                                            result = result.Replace("%%MEDIA%%", pOPA.medianame_table);
                                        else
                                            result = result.Replace("%%MEDIA%%", "");
                                    }
                                }
                                // The same exact-match shortening for this user ID applies to
                                // second-row cells.
                                if (window.ui.strID == "bizinfo" && result == "경향신문")
                                    result = "경향";
                                if (window.ui.strID == "bizinfo" && result == "국민일보")
                                    result = "국민";
                                if (window.ui.strID == "bizinfo" && result == "동아일보")
                                    result = "동아";
                                if (window.ui.strID == "bizinfo" && result == "서울신문")
                                    result = "서울";
                                if (window.ui.strID == "bizinfo" && result == "세계일보")
                                    result = "세계";
                                if (window.ui.strID == "bizinfo" && result == "아시아투데이")
                                    result = "아투";
                                if (window.ui.strID == "bizinfo" && result == "조선일보")
                                    result = "조선";
                                if (window.ui.strID == "bizinfo" && result == "중앙일보")
                                    result = "중앙";
                                if (window.ui.strID == "bizinfo" && result == "한겨레신문")
                                    result = "한겨레";
                                if (window.ui.strID == "bizinfo" && result == "한국일보")
                                    result = "한국";
                                if (window.ui.strID == "bizinfo" && result == "매일경제")
                                    result = "매경";
                                if (window.ui.strID == "bizinfo" && result == "머니투데이")
                                    result = "머니";
                                if (window.ui.strID == "bizinfo" && result == "서울경제")
                                    result = "서경";
                                if (window.ui.strID == "bizinfo" && result == "파이낸셜뉴스")
                                    result = "파이";
                                if (window.ui.strID == "bizinfo" && result == "한국경제")
                                    result = "한경";
                                if (window.ui.strID == "bizinfo" && result == "전자신문")
                                    result = "전자";
                                if (window.ui.strID == "bizinfo" && result == "디지털타임스")
                                    result = "디타";
                                if (window.ui.strID == "bizinfo" && result == "내일신문")
                                    result = "내일";
                                if (window.ui.strID == "bizinfo" && result == "문화일보")
                                    result = "문화";
                                if (window.ui.strID == "bizinfo" && result == "헤럴드경제")
                                    result = "헤경";
                                if (window.ui.strID == "bizinfo" && result == "아시아경제")
                                    result = "아경";

                                result = result.Replace("%%CATEGORY%%", pOPA.category_table);
                                result = result.Replace("%%USERMEDIACATEGORY%%", pOPA.UserMediaCategory);
                                result = result.Replace("%%MEDIATYPE_ALIAS%%", pOPA.MediaType_Alias);

                                if (pOPA.bIsSubtitle)
                                {
                                    if (pOPA.se_subtitle.nSubLevel.Equals(1))
                                    {
                                        result = SubtitleGroupFormat;
                                        result = result.Replace("%%SubtitleGroup%%", pOPA.ParentArticle.strTitle);
                                    }
                                    else
                                    {
                                        result = SubtitleFormat;
                                        result = result.Replace("%%Subtitle%%", pOPA.ParentArticle.strTitle);
                                    }
                                }
                                else
                                {
                                    result = result.Replace("%%SubtitleGroup%%", "");
                                    result = result.Replace("%%Subtitle%%", "");
                                }

                                // The page tokens are derived exactly as in the first row: suffix
                                // removed, trimmed, upper-cased, and the last two characters kept
                                // for a three-character page.
                                string ConvertedPageNum = pOPA.pagename_table.Replace("면", "");
                                ConvertedPageNum = ConvertedPageNum.Trim();
                                ConvertedPageNum = ConvertedPageNum.ToUpper();
                                result = result.Replace("%%PAGE%%", ConvertedPageNum);

                                string ConvertedPageNumL2 = ConvertedPageNum;
                                if (ConvertedPageNumL2.Length == 3)
                                    ConvertedPageNumL2 = ConvertedPageNumL2.Substring(1, 2);
                                result = result.Replace("%%PAGE_L2%%", ConvertedPageNumL2);

                                result = result.Replace("%%PAGE_M%%", pOPA.pagename_table);
                                result = result.Replace("%%PAPERPAGE%%", pOPA.index);
                                result = result.Replace("%%REPORTER%%", pOPA.reporter_table);
                                result = result.Replace("%%DATE%%", pOPA.date_table);

                                // The article's date is parsed again as yyyyMMdd under the same
                                // eight-character rule.
                                string sDate = pOPA.date_table.Replace("-", "");
                                sDate = sDate.Replace(".", "");

                                if (sDate.Length >= 8)
                                {
                                    string YYYY = sDate.Substring(0, 4);
                                    string MM = sDate.Substring(4, 2);
                                    string DD = sDate.Substring(6, 2);

                                    DateTime time = new DateTime(int.Parse(YYYY), int.Parse(MM), int.Parse(DD));
                                    result = result.Replace("%%YYYY%%", time.ToString("yyyy"));
                                    result = result.Replace("%%YY%%", time.ToString("yy"));
                                    result = result.Replace("%%MM%%", time.ToString("MM"));
                                    result = result.Replace("%%MMM%%", time.ToString("MMMM", new CultureInfo("en-US")));
                                    result = result.Replace("%%M%%", time.ToString("%M"));
                                    result = result.Replace("%%DD%%", time.ToString("dd"));
                                    result = result.Replace("%%D%%", time.ToString("%d"));
                                }

                                if (MediaTypeNameOption != null)
                                {
                                    string ChangedName = "";
                                    if (pOPA.ParentArticle.nArticleMode.Equals(ArticleMode.PaperArticle) || pOPA.ParentArticle.nArticleMode.Equals(ArticleMode.CropPaperArticle))
                                    {
                                        ChangedName = MediaTypeNameOption.paperArticleName;
                                    }
                                    else if (pOPA.ParentArticle.nArticleMode.Equals(ArticleMode.OnlineArticle) || pOPA.ParentArticle.nArticleMode.Equals(ArticleMode.UserMakeArticle))
                                    {
                                        ChangedName = MediaTypeNameOption.onlineArticleName;
                                    }
                                    else if (pOPA.ParentArticle.nArticleMode.Equals(ArticleMode.AirNewsArticle))
                                    {
                                        ChangedName = MediaTypeNameOption.airnewsArticleName;
                                    }
                                    result = result.Replace("%%MEDIA_TYPE%%", ChangedName);
                                }
                                else
                                {
                                    string ChangedName = "";
                                    if (pOPA.ParentArticle.nArticleMode.Equals(ArticleMode.PaperArticle) || pOPA.ParentArticle.nArticleMode.Equals(ArticleMode.CropPaperArticle))
                                    {
                                        ChangedName = "지면";
                                    }
                                    else if (pOPA.ParentArticle.nArticleMode.Equals(ArticleMode.OnlineArticle) || pOPA.ParentArticle.nArticleMode.Equals(ArticleMode.UserMakeArticle))
                                    {
                                        ChangedName = "온라인";
                                    }
                                    else if (pOPA.ParentArticle.nArticleMode.Equals(ArticleMode.AirNewsArticle))
                                    {
                                        ChangedName = "방송";
                                    }
                                    result = result.Replace("%%MEDIA_TYPE%%", ChangedName);
                                }
                                if (pOPA.bIsSubtitle == false)
                                {
                                    if (pOPA.IsHighlightInTable)
                                    {
                                        if (IS_link) // 제목 포함 셀 이면 하이퍼 링크 넣어주기
                                        {
                                            if (EnableContentsHighlightText == true && EnableContentsHighlightBackground == true)
                                            {
                                                // Second-row cells pass 263 with a highlight
                                                // background and 194 without, and pass true as the
                                                // last argument where first-row cells pass false.
                                                rw3.AddCell((int)cell_width, result,
                                                (pTCC.CellFont.Size * HMLFileMMToPixelWidthRate / (double)(100) * HMLFILEHeightWidthRotateRatio), pTCC.CellFont.Name,
                                                ContentsHighlightTextColor.R, ContentsHighlightTextColor.G, ContentsHighlightTextColor.B, op,
                                                pTCC.CellFont.Bold, false, 263, EnableContentsHighlightBackground, true);
                                            }
                                            else if (EnableContentsHighlightText == true && EnableContentsHighlightBackground == false)
                                            {
                                                rw3.AddCell((int)cell_width, result,
                                                (pTCC.CellFont.Size * HMLFileMMToPixelWidthRate / (double)(100) * HMLFILEHeightWidthRotateRatio), pTCC.CellFont.Name,
                                                    ContentsHighlightTextColor.R, ContentsHighlightTextColor.G, ContentsHighlightTextColor.B, op,
                                                pTCC.CellFont.Bold, false, 194, EnableContentsHighlightBackground, true);
                                            }
                                            else if (EnableContentsHighlightText == false && EnableContentsHighlightBackground == true)
                                            {
                                                rw3.AddCell((int)cell_width, result,
                                                    (pTCC.CellFont.Size * HMLFileMMToPixelWidthRate / (double)(100) * HMLFILEHeightWidthRotateRatio), pTCC.CellFont.Name,
                                                    pTCC.CellTextColor.R, pTCC.CellTextColor.G, pTCC.CellTextColor.B, op,
                                                    pTCC.CellFont.Bold, false, 263, EnableContentsHighlightBackground, true);
                                            }
                                            else
                                            {
                                                rw3.AddCell((int)cell_width, result,
                                                    (pTCC.CellFont.Size * HMLFileMMToPixelWidthRate / (double)(100) * HMLFILEHeightWidthRotateRatio), pTCC.CellFont.Name,
                                                    pTCC.CellTextColor.R, pTCC.CellTextColor.G, pTCC.CellTextColor.B, op,
                                                    pTCC.CellFont.Bold, false, 194, EnableContentsHighlightBackground, true);
                                            }
                                        }
                                        else if (EnableContentsHighlightBackground)
                                        {
                                            rw3.AddCell((int)cell_width, result,
                                                (pTCC.CellFont.Size * HMLFileMMToPixelWidthRate / (double)(100) * HMLFILEHeightWidthRotateRatio), pTCC.CellFont.Name,
                                                pTCC.CellTextColor.R, pTCC.CellTextColor.G, pTCC.CellTextColor.B, op,
                                                pTCC.CellFont.Bold, false, 263, EnableContentsHighlightBackground, true);
                                        }
                                        else
                                        {
                                            rw3.AddCell((int)cell_width, result,
                                                (pTCC.CellFont.Size * HMLFileMMToPixelWidthRate / (double)(100) * HMLFILEHeightWidthRotateRatio), pTCC.CellFont.Name,
                                                pTCC.CellTextColor.R, pTCC.CellTextColor.G, pTCC.CellTextColor.B, op,
                                                pTCC.CellFont.Bold, false, 194, EnableContentsHighlightBackground, true);
                                        }
                                    }
                                    else
                                    {
                                        rw3.AddCell((int)cell_width, result,
                                            (pTCC.CellFont.Size * HMLFileMMToPixelWidthRate / (double)(100) * HMLFILEHeightWidthRotateRatio), pTCC.CellFont.Name,
                                            pTCC.CellTextColor.R, pTCC.CellTextColor.G, pTCC.CellTextColor.B, op,
                                            pTCC.CellFont.Bold, false, 194, false, true);
                                    }
                                }
                                // A second-row subtitle template can also record a subtitle and
                                // mark this second row for removal.
                                if (pTCC.CellTextFormat.Contains("%%Subtitle%%") || pTCC.CellTextFormat.Contains("%%SubtitleGroup%%"))
                                {
                                    if (!result.Equals("") &&
                                        !result.Contains("%%SubtitleGroup%%") &&
                                        !result.Contains("%%Subtitle%%"))
                                    {
                                        if (!dic_sel_subtitle.Keys.Contains(pOPA.ParentArticle.strTitle))
                                            dic_sel_subtitle.Add(pOPA.ParentArticle.strTitle, new object[] { tb.m_vtRow.Count - 1, result, colHeader.FindIndex(x => x.nType.Equals(pOPA.se_subtitle.nSubLevel)), 0 });

                                        bHide = true;
                                        break;
                                    }
                                }
                            }
                        }
                        else
                        { 
                            // Fallback: the second row repeats the first row's cell templates,
                            // built with the second-row arguments.
                            foreach (ContentsTableArticleCell pTCC in colArticleCell)
                            {
                                if (pTCC.CellHide)
                                    continue;
                                if (pTCC.CellWidth.Equals(0))
                                    continue;

                                double cell_width = pTCC.CellWidth * HMLFileMMToPixelWidthRate;

                                int op = 0;
                                if (pTCC.CellHAlign == HorizontalAlignment.Right)
                                    op = 2;
                                else if (pTCC.CellHAlign == HorizontalAlignment.Center)
                                    op = 1;

                                string result = pTCC.CellTextFormat;
                                bool IS_link = false;
                                if (result.IndexOf("%%TITLE%%") > (-1))
                                    IS_link = true;

                                if (result.IndexOf("%%LINEBREAK_SUB%%") != (-1)) // 소제목 구분 줄 띄우기 넣기
                                {
                                    if (result.IndexOf("%%ARTICLE_SUBTITLE%%") != (-1))
                                    {
                                        if (pOPA.subtitle_table.Equals(""))
                                            result = result.Remove(result.IndexOf("%%LINEBREAK_SUB%%"), result.Length - result.IndexOf("%%LINEBREAK_SUB%%"));
                                        else
                                        {
                                            result = result.Replace("%%LINEBREAK_SUB%%", "\r\n");
                                            result = result.Replace("%%ARTICLE_SUBTITLE%%", pOPA.subtitle_table);
                                        }
                                    }
                                    else
                                        result = result.Remove(result.IndexOf("%%LINEBREAK_SUB%%"), result.Length - result.IndexOf("%%LINEBREAK_SUB%%"));
                                }
                                else if (result.IndexOf("%%ARTICLE_SUBTITLE%%") != (-1))
                                    result = result.Replace("%%ARTICLE_SUBTITLE%%", pOPA.subtitle_table);

                                result = result.Replace("%%INDEX%%", HWPArticleIndex.ToString());
                                result = result.Replace("%%TITLE_LINK%%", "%%TITLE%%");
                                result = result.Replace("%%TITLE%%", pOPA.title_table);

                                // Media and logo handling repeat the first-row rules, including
                                // the continue that replaces the whole cell with the logo.
                                if (result.IndexOf("%%MEDIA%%") > -1)
                                {
                                    if (UseMediaLogo)
                                    {
                                        string ExistImagePath = window.exlogoinfo.GetMediaLogoFilePath(pOPA.ParentArticle.nArticleMode, pOPA.medianame_table);
                                        if (ExistImagePath != "")
                                        {
                                            if (dup_cell == false)
                                            {
                                                rw3.AddLogoImage((int)cell_width, MediaLogoWidth, MediaLogoHeight, LogoFillMode.GetHashCode().ToString(), pTCC.CellHAlign, pTCC.CellVAlign, ExistImagePath);
                                                gen.ListImageLogoPath.Add(ExistImagePath);
                                                continue;
                                            }
                                            else
                                                result = result.Replace("%%MEDIA%%", "");
                                        }
                                        else if (dup_cell == false)
                                            result = result.Replace("%%MEDIA%%", pOPA.medianame_table);
                                        else
                                            result = result.Replace("%%MEDIA%%", "");
                                    }
                                    else
                                    {
                                        if (dup_cell == false)
                                            result = result.Replace("%%MEDIA%%", pOPA.medianame_table);
                                        else
                                            result = result.Replace("%%MEDIA%%", "");
                                    }
                                }
                                if (window.ui.strID == "bizinfo" && result == "경향신문")
                                    result = "경향";
                                if (window.ui.strID == "bizinfo" && result == "국민일보")
                                    result = "국민";
                                if (window.ui.strID == "bizinfo" && result == "동아일보")
                                    result = "동아";
                                if (window.ui.strID == "bizinfo" && result == "서울신문")
                                    result = "서울";
                                if (window.ui.strID == "bizinfo" && result == "세계일보")
                                    result = "세계";
                                if (window.ui.strID == "bizinfo" && result == "아시아투데이")
                                    result = "아투";
                                if (window.ui.strID == "bizinfo" && result == "조선일보")
                                    result = "조선";
                                if (window.ui.strID == "bizinfo" && result == "중앙일보")
                                    result = "중앙";
                                if (window.ui.strID == "bizinfo" && result == "한겨레신문")
                                    result = "한겨레";
                                if (window.ui.strID == "bizinfo" && result == "한국일보")
                                    result = "한국";
                                if (window.ui.strID == "bizinfo" && result == "매일경제")
                                    result = "매경";
                                if (window.ui.strID == "bizinfo" && result == "머니투데이")
                                    result = "머니";
                                if (window.ui.strID == "bizinfo" && result == "서울경제")
                                    result = "서경";
                                if (window.ui.strID == "bizinfo" && result == "파이낸셜뉴스")
                                    result = "파이";
                                if (window.ui.strID == "bizinfo" && result == "한국경제")
                                    result = "한경";
                                if (window.ui.strID == "bizinfo" && result == "전자신문")
                                    result = "전자";
                                if (window.ui.strID == "bizinfo" && result == "디지털타임스")
                                    result = "디타";
                                if (window.ui.strID == "bizinfo" && result == "내일신문")
                                    result = "내일";
                                if (window.ui.strID == "bizinfo" && result == "문화일보")
                                    result = "문화";
                                if (window.ui.strID == "bizinfo" && result == "헤럴드경제")
                                    result = "헤경";
                                if (window.ui.strID == "bizinfo" && result == "아시아경제")
                                    result = "아경";

                                result = result.Replace("%%CATEGORY%%", pOPA.category_table);
                                result = result.Replace("%%USERMEDIACATEGORY%%", pOPA.UserMediaCategory);
                                result = result.Replace("%%MEDIATYPE_ALIAS%%", pOPA.MediaType_Alias);

                                if (pOPA.bIsSubtitle)
                                {
                                    if (pOPA.se_subtitle.nSubLevel.Equals(1))
                                    {
                                        result = SubtitleGroupFormat;
                                        result = result.Replace("%%SubtitleGroup%%", pOPA.ParentArticle.strTitle);
                                    }
                                    else
                                    {
                                        result = SubtitleFormat;
                                        result = result.Replace("%%Subtitle%%", pOPA.ParentArticle.strTitle);
                                    }
                                }
                                else
                                {
                                    result = result.Replace("%%SubtitleGroup%%", "");
                                    result = result.Replace("%%Subtitle%%", "");
                                }

                                // Page and date tokens are derived as in the first row.
                                string ConvertedPageNum = pOPA.pagename_table.Replace("면", "");
                                ConvertedPageNum = ConvertedPageNum.Trim();
                                ConvertedPageNum = ConvertedPageNum.ToUpper();
                                result = result.Replace("%%PAGE%%", ConvertedPageNum);

                                string ConvertedPageNumL2 = ConvertedPageNum;
                                if (ConvertedPageNumL2.Length == 3)
                                    ConvertedPageNumL2 = ConvertedPageNumL2.Substring(1, 2);
                                result = result.Replace("%%PAGE_L2%%", ConvertedPageNumL2);

                                result = result.Replace("%%PAGE_M%%", pOPA.pagename_table);
                                result = result.Replace("%%PAPERPAGE%%", pOPA.index);
                                result = result.Replace("%%REPORTER%%", pOPA.reporter_table);
                                result = result.Replace("%%DATE%%", pOPA.date_table);

                                string sDate = pOPA.date_table.Replace("-", "");
                                sDate = sDate.Replace(".", "");

                                if (sDate.Length >= 8)
                                {
                                    string YYYY = sDate.Substring(0, 4);
                                    string MM = sDate.Substring(4, 2);
                                    string DD = sDate.Substring(6, 2);

                                    DateTime time = new DateTime(int.Parse(YYYY), int.Parse(MM), int.Parse(DD));
                                    result = result.Replace("%%YYYY%%", time.ToString("yyyy"));
                                    result = result.Replace("%%YY%%", time.ToString("yy"));
                                    result = result.Replace("%%MM%%", time.ToString("MM"));
                                    result = result.Replace("%%MMM%%", time.ToString("MMMM", new CultureInfo("en-US")));
                                    result = result.Replace("%%M%%", time.ToString("%M"));
                                    result = result.Replace("%%DD%%", time.ToString("dd"));
                                    result = result.Replace("%%D%%", time.ToString("%d"));
                                }

                                if (MediaTypeNameOption != null)
                                {
                                    string ChangedName = "";
                                    if (pOPA.ParentArticle.nArticleMode.Equals(ArticleMode.PaperArticle) || pOPA.ParentArticle.nArticleMode.Equals(ArticleMode.CropPaperArticle))
                                    {
                                        ChangedName = MediaTypeNameOption.paperArticleName;
                                    }
                                    else if (pOPA.ParentArticle.nArticleMode.Equals(ArticleMode.OnlineArticle) || pOPA.ParentArticle.nArticleMode.Equals(ArticleMode.UserMakeArticle))
                                    {
                                        ChangedName = MediaTypeNameOption.onlineArticleName;
                                    }
                                    else if (pOPA.ParentArticle.nArticleMode.Equals(ArticleMode.AirNewsArticle))
                                    {
                                        ChangedName = MediaTypeNameOption.airnewsArticleName;
                                    }
                                    result = result.Replace("%%MEDIA_TYPE%%", ChangedName);
                                }
                                else
                                {
                                    string ChangedName = "";
                                    if (pOPA.ParentArticle.nArticleMode.Equals(ArticleMode.PaperArticle) || pOPA.ParentArticle.nArticleMode.Equals(ArticleMode.CropPaperArticle))
                                    {
                                        ChangedName = "지면";
                                    }
                                    else if (pOPA.ParentArticle.nArticleMode.Equals(ArticleMode.OnlineArticle) || pOPA.ParentArticle.nArticleMode.Equals(ArticleMode.UserMakeArticle))
                                    {
                                        ChangedName = "온라인";
                                    }
                                    else if (pOPA.ParentArticle.nArticleMode.Equals(ArticleMode.AirNewsArticle))
                                    {
                                        ChangedName = "방송";
                                    }
                                    result = result.Replace("%%MEDIA_TYPE%%", ChangedName);
                                }
                                if (pOPA.bIsSubtitle == false)
                                {
                                    if (pOPA.IsHighlightInTable)
                                    {
                                        if (IS_link) // 제목 포함 셀 이면 하이퍼 링크 넣어주기
                                        {
                                            // Colour choice matches the first row, while the
                                            // numeric argument follows the second-row values 263
                                            // and 194.
                                            if (EnableContentsHighlightText == true && EnableContentsHighlightBackground == true)
                                            {
                                                rw3.AddCell((int)cell_width, result,
                                                (pTCC.CellFont.Size * HMLFileMMToPixelWidthRate / (double)(100) * HMLFILEHeightWidthRotateRatio), pTCC.CellFont.Name,
                                                ContentsHighlightTextColor.R, ContentsHighlightTextColor.G, ContentsHighlightTextColor.B, op,
                                                pTCC.CellFont.Bold, false, 263, EnableContentsHighlightBackground, true);
                                            }
                                            else if (EnableContentsHighlightText == true && EnableContentsHighlightBackground == false)
                                            {
                                                rw3.AddCell((int)cell_width, result,
                                                (pTCC.CellFont.Size * HMLFileMMToPixelWidthRate / (double)(100) * HMLFILEHeightWidthRotateRatio), pTCC.CellFont.Name,
                                                    ContentsHighlightTextColor.R, ContentsHighlightTextColor.G, ContentsHighlightTextColor.B, op,
                                                pTCC.CellFont.Bold, false, 194, EnableContentsHighlightBackground, true);
                                            }
                                            else if (EnableContentsHighlightText == false && EnableContentsHighlightBackground == true)
                                            {
                                                rw3.AddCell((int)cell_width, result,
                                                    (pTCC.CellFont.Size * HMLFileMMToPixelWidthRate / (double)(100) * HMLFILEHeightWidthRotateRatio), pTCC.CellFont.Name,
                                                    pTCC.CellTextColor.R, pTCC.CellTextColor.G, pTCC.CellTextColor.B, op,
                                                    pTCC.CellFont.Bold, false, 263, EnableContentsHighlightBackground, true);
                                            }
                                            else
                                            {
                                                rw3.AddCell((int)cell_width, result,
                                                    (pTCC.CellFont.Size * HMLFileMMToPixelWidthRate / (double)(100) * HMLFILEHeightWidthRotateRatio), pTCC.CellFont.Name,
                                                    pTCC.CellTextColor.R, pTCC.CellTextColor.G, pTCC.CellTextColor.B, op,
                                                    pTCC.CellFont.Bold, false, 194, EnableContentsHighlightBackground, true);
                                            }
                                        }
                                        else if (EnableContentsHighlightBackground)
                                        {
                                            rw3.AddCell((int)cell_width, result,
                                                (pTCC.CellFont.Size * HMLFileMMToPixelWidthRate / (double)(100) * HMLFILEHeightWidthRotateRatio), pTCC.CellFont.Name,
                                                pTCC.CellTextColor.R, pTCC.CellTextColor.G, pTCC.CellTextColor.B, op,
                                                pTCC.CellFont.Bold, false, 263, EnableContentsHighlightBackground, true);
                                        }
                                        else
                                        {
                                            rw3.AddCell((int)cell_width, result,
                                                (pTCC.CellFont.Size * HMLFileMMToPixelWidthRate / (double)(100) * HMLFILEHeightWidthRotateRatio), pTCC.CellFont.Name,
                                                pTCC.CellTextColor.R, pTCC.CellTextColor.G, pTCC.CellTextColor.B, op,
                                                pTCC.CellFont.Bold, false, 194, EnableContentsHighlightBackground, true);
                                        }
                                    }
                                    else
                                    {
                                        rw3.AddCell((int)cell_width, result,
                                            (pTCC.CellFont.Size * HMLFileMMToPixelWidthRate / (double)(100) * HMLFILEHeightWidthRotateRatio), pTCC.CellFont.Name,
                                            pTCC.CellTextColor.R, pTCC.CellTextColor.G, pTCC.CellTextColor.B, op,
                                            pTCC.CellFont.Bold, false, 194, false, true);
                                    }
                                }
                                // Same subtitle record-and-hide rule as the other row loops.
                                if (pTCC.CellTextFormat.Contains("%%Subtitle%%") || pTCC.CellTextFormat.Contains("%%SubtitleGroup%%"))
                                {
                                    if (!result.Equals("") &&
                                        !result.Contains("%%SubtitleGroup%%") &&
                                        !result.Contains("%%Subtitle%%"))
                                    {
                                        if (!dic_sel_subtitle.Keys.Contains(pOPA.ParentArticle.strTitle))
                                            dic_sel_subtitle.Add(pOPA.ParentArticle.strTitle, new object[] { tb.m_vtRow.Count - 1, result, colHeader.FindIndex(x => x.nType.Equals(pOPA.se_subtitle.nSubLevel)), 0 });

                                        bHide = true;
                                        break;
                                    }
                                }
                            }
                        }
                    }
                    #endregion 참고

                    // The hidden row is always the last one added.
                    if (bHide)
                    {
                        // 행 제거 후 중단
                        tb.m_vtRow.RemoveAt(tb.m_vtRow.Count - 1);
                        continue;
                    }
                    else
                    {
                        // The article keeps its rows, so the next article gets the next %%INDEX%%
                        // number.
                        ++HWPArticleIndex;
                    }
                }
                catch (Exception se)
                {
                    // Only the message is traced; the rows added before the failure stay in the
                    // table.
                    Trace.WriteLine(se.Message);
                }
            }
            // Maps a start row to {level, span} of the first span recorded at that row. It is used
            // to colour a subtitle's rows depending on whether a group starts or ends on the same
            // row.
            Dictionary<int, int[]> spanByStartRow = new Dictionary<int, int[]>();
            foreach (var item in dic_sel_subtitle)
            {
                // Each recorded title must exist in colSubtitle; First throws otherwise.
                var pA_ = window.scrapData.colSubtitle.First((x) => x.ParentArticle.strTitle.Equals(item.Key));
                
                // Entries whose level is not spanning were drawn as full-width rows and are left
                // alone. Entries with no content rows after them get no span.
                if ((pA_.se_subtitle.nSubLevel.Equals(1) && !EnableSpanSubtitleGroup) 
                ||  (pA_.se_subtitle.nSubLevel.Equals(2) && !EnableSpanSubtitle))
                        continue;

                int idx_insert = (int)item.Value[0];
                int nRowspan = (int)item.Value[3];

                if (nRowspan.Equals(0))
                    continue;

                // column is the index of the header whose nType equals the subtitle level, and it
                // is used directly as a cell index in the table rows.
                int column = (int)item.Value[2];
                        

                if (!spanByStartRow.ContainsKey(idx_insert))
                {
                    spanByStartRow.Add(idx_insert, new int[] { pA_.se_subtitle.nSubLevel, nRowspan });                   
                }

                        
                // The start cell is flagged both as a spanning cell and as a subtitle cell.
                tb.m_vtRow[idx_insert].m_vtCell[column].m_bSpanSub = true;
                tb.m_vtRow[idx_insert].m_vtCell[column].m_bSub = true;
                int[] pColor = new int[] { 41, 14, 42, 15 };
                 
                // Example: start row 3 with span 4 covers rows 3–6. The subtitle column gets
                // m_bPass in rows 4–6, and every cell of row 6 gets m_bSpanSub. The inner loop
                // runs once per cell of the start row, so the column flag is set repeatedly, while
                // the last-row flag reaches each cell.
                for (int n = idx_insert; n < idx_insert + nRowspan; n++)
                {
                    for (int nnn = 0; nnn < tb.m_vtRow[idx_insert].m_vtCell.Count; nnn++)
                    {
                        if(!n.Equals(idx_insert))
                            tb.m_vtRow[n].m_vtCell[column].m_bPass = true;

                        if (n.Equals(idx_insert + nRowspan-1))
                            tb.m_vtRow[n].m_vtCell[nnn].m_bSpanSub = true;
                    }
                }

                        
                // For a group, the start row and the last row of the span get pColor[0] as
                // m_nBorderFill, from the subtitle column to the right.
                if (pA_.se_subtitle.nSubLevel.Equals(1))
                {
                    for (int n = column; n < tb.m_vtRow[idx_insert].m_vtCell.Count; n++)
                    {                        
                        tb.m_vtRow[idx_insert].m_vtCell[n].m_nBorderFill = pColor[0];
                    }
                    for (int n = column; n < tb.m_vtRow[idx_insert + nRowspan - 1].m_vtCell.Count; n++)
                    {                        
                        tb.m_vtRow[idx_insert + nRowspan-1].m_vtCell[n].m_nBorderFill = pColor[0];
                    }
                }
                else
                {

                    // For a subtitle, colouring starts at its column only when the start row
                    // already carries a group value (41 or 42); otherwise the whole row is
                    // coloured from column 0.
                    int column_str = column;
                    if (tb.m_vtRow[idx_insert].m_vtCell.Where(x => x.m_nBorderFill.Equals(41) || x.m_nBorderFill.Equals(42)).Count().Equals(0))
                        column_str = 0;

                    // Finds a recorded span that ends on the same row as this one. When no span
                    // matches, the default pair is returned, which the comparison below treats as
                    // no match.
                    KeyValuePair<int, int[]> result = spanByStartRow.FirstOrDefault(x => (x.Key+x.Value[1]).Equals(idx_insert+nRowspan));
                    
                    for (int n = column_str; n < tb.m_vtRow[idx_insert].m_vtCell.Count; n++)
                    {
                        // The start-row value depends on what was first recorded at this row:
                        // pColor[2] if it was a group, pColor[3] otherwise.
                        tb.m_vtRow[idx_insert].m_vtCell[n].m_nBorderFill = spanByStartRow[idx_insert][0].Equals(1) ? pColor[2] : pColor[3];
                    }

                    for (int n = column_str; n < tb.m_vtRow[idx_insert + nRowspan - 1].m_vtCell.Count; n++)
                    {
                        // When a group ends on the same row, the last row takes the group value.
                        // For a one-row span it instead takes 39, 40 or 38 for the first, last or
                        // other cells. Without such a group, it takes pColor[1].
                        int result_color1 = pColor[0];
                        if (nRowspan.Equals(1))
                        {
                            if ((n == 0))
                                result_color1 = 39;
                            else if (n.Equals(tb.m_vtRow[idx_insert + nRowspan - 1].m_vtCell.Count - 1))
                                result_color1 = 40;
                            else
                                result_color1 = 38;
                        }
                        tb.m_vtRow[idx_insert + nRowspan - 1].m_vtCell[n].m_nBorderFill = !result.Equals(new KeyValuePair<int, int[]>()) && result.Value[0].Equals(1) ? result_color1 : pColor[1];
                    }
                }

                // The start cell gets the row span and the recorded text, replacing what AddCell
                // stored in it.
                tb.m_vtRow[idx_insert].m_vtCell[column].m_Rowspan = nRowspan;
                tb.m_vtRow[idx_insert].m_vtCell[column].m_string = item.Value[1].ToString();

                int nAlignOption = 0;

                // The start cell also takes the font, size, colour, alignment and bold flag for
                // its level. Size uses the same formula as every other text.
                if (pA_.se_subtitle.nSubLevel.Equals(1))
                {
                    if (SubtitleGroupHAlign == HorizontalAlignment.Right)
                        nAlignOption = 2;
                    else if (SubtitleGroupHAlign == HorizontalAlignment.Center)
                        nAlignOption = 1;

                    tb.m_vtRow[idx_insert].m_vtCell[column].m_size = SubtitleGroupFont.Size * HMLFileMMToPixelWidthRate / 100 * HMLFILEHeightWidthRotateRatio;
                    tb.m_vtRow[idx_insert].m_vtCell[column].m_font = SubtitleGroupFont.Name;
                    tb.m_vtRow[idx_insert].m_vtCell[column].m_Red = SubtitleGroupFontColor.R;
                    tb.m_vtRow[idx_insert].m_vtCell[column].m_Green = SubtitleGroupFontColor.G;
                    tb.m_vtRow[idx_insert].m_vtCell[column].m_Blue = SubtitleGroupFontColor.B;
                    tb.m_vtRow[idx_insert].m_vtCell[column].m_nAlign = nAlignOption;
                    tb.m_vtRow[idx_insert].m_vtCell[column].m_bBold = SubtitleGroupFont.Bold;
                }
                else
                {
                    if (SubtitleHAlign == HorizontalAlignment.Right)
                        nAlignOption = 2;
                    else if (SubtitleHAlign == HorizontalAlignment.Center)
                        nAlignOption = 1;

                    tb.m_vtRow[idx_insert].m_vtCell[column].m_size = SubtitleFont.Size * HMLFileMMToPixelWidthRate / 100 * HMLFILEHeightWidthRotateRatio;
                    tb.m_vtRow[idx_insert].m_vtCell[column].m_font = SubtitleFont.Name;
                    tb.m_vtRow[idx_insert].m_vtCell[column].m_Red = SubtitleFontColor.R;
                    tb.m_vtRow[idx_insert].m_vtCell[column].m_Green = SubtitleFontColor.G;
                    tb.m_vtRow[idx_insert].m_vtCell[column].m_Blue = SubtitleFontColor.B;
                    tb.m_vtRow[idx_insert].m_vtCell[column].m_nAlign = nAlignOption;
                    tb.m_vtRow[idx_insert].m_vtCell[column].m_bBold = SubtitleFont.Bold;
                }
            }
            // User items become full-width rows after all article rows. Only the dtDate tokens are
            // expanded for them, without the edition words.
            foreach (var pHSR in lt_user_items)
            {

                var pRow = tb.AddRow((int)(pHSR.ItemSize.Height * HMLFileMMToPixelHeightRate), false, tb);
                string AddContents = pHSR.ItemFormat;

                AddContents = AddContents.Replace("%%날짜%%", dtDate.ToString("yyyy년 MM월 dd일"));
                AddContents = AddContents.Replace("%%YYYY%%", dtDate.ToString("yyyy"));
                AddContents = AddContents.Replace("%%YY%%", dtDate.ToString("yy"));
                AddContents = AddContents.Replace("%%MM%%", dtDate.ToString("MM"));
                AddContents = AddContents.Replace("%%MMM%%", dtDate.ToString("MMM", new CultureInfo("en-US")));
                AddContents = AddContents.Replace("%%M%%", dtDate.ToString("%M"));
                AddContents = AddContents.Replace("%%DD%%", dtDate.ToString("dd"));
                AddContents = AddContents.Replace("%%D%%", dtDate.ToString("%d"));
                AddContents = AddContents.Replace("%%요일%%", dtDate.ToString("ddd" + "요일", new CultureInfo("ko-KR")));
                AddContents = AddContents.Replace("%%WEEK%%", dtDate.ToString("ddd", new CultureInfo("ko-KR")));
                AddContents = AddContents.Replace("%%WK%%", dtDate.ToString("ddd", new CultureInfo("ko-KR")));
                AddContents = AddContents.Replace("%%WE%%", dtDate.ToString("ddd", new CultureInfo("en-US")));
                AddContents = AddContents.Replace("%%WH%%", dtDate.ToString("ddd", new CultureInfo("ja-JP")));
                int nAlignOption = 0;
                if (pHSR.ItemHAlign == HorizontalAlignment.Right)
                    nAlignOption = 2;
                else if (pHSR.ItemHAlign == HorizontalAlignment.Center)
                    nAlignOption = 1;

                // ItemFont is split on '|' with empty parts kept. The size is parsed with
                // double.Parse in the current culture and the bold flag with bool.Parse, which
                // accepts True or False in any letter case. A cell is added only when there are at
                // least three parts.
                var arry_item = pHSR.ItemFont.Split(new string[] { "|" }, StringSplitOptions.None);

                //폰트 이름|사이즈|굵게

                if (arry_item.Count() >= 3)
                {
                    // The item's m_nBorderFill is offset by the generator's count_borderfill
                    // before it is passed in the same argument position that other cells fill with
                    // literals.
                    pRow.AddCell(tb.Width, AddContents,
                        double.Parse(arry_item[1])* HMLFileMMToPixelWidthRate / 100 * HMLFILEHeightWidthRotateRatio,
                        arry_item[0], pHSR.ItemFontColor.R, pHSR.ItemFontColor.G, pHSR.ItemFontColor.B, nAlignOption, bool.Parse(arry_item[2]), true, pHSR.m_nBorderFill + FileGenerator.HMLGenerator.count_borderfill, false, false);
                }
            }
        }
    }
}
