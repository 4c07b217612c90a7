/*
 * Works out how the contents table splits across presentation slides and reports to the CPPTSlide
 * how many rows each slide holds. MakePagesPPT reloads the table settings and has
 * CollectScrapForTable rebuild colScrap from the scrap-page articles. It then walks colScrap with
 * one cursor shared by all pages, adding header, subtitle and article row heights. When the next
 * row would overflow, it reports the page's row count and starts a new page with that same row.
 * Sizes in the settings are thousandths of the slide width or height.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using static TelriTix.FileGenerator.PresentationGenerator;

namespace TelriTix
{
    public partial class ContentsTable : INotifyPropertyChanged
    {
        public bool MakePagesPPT(ref CPPTSlide pPPTSlide, int width, int height, bool sukgan_exist, bool gapan_exist)
        {
            // bRev is still true at this point, so the table file is always reloaded before
            // paging.
            bool bRev = true;
            try
            {
                colTablePage.Clear();
                if (bRev)
                    LoadTableFile(!IsUserMakeTable, false);
                // colScrap is rebuilt here, before the loop below reads it by index.
                CollectScrapForTable();
                // Settings are per mille of the slide size: with a width of 1920, dWidthUnit is
                // 1.92, so a cell width of 100 becomes 192.
                double dWidthUnit = ((double)width) / 1000;
                double dHeightUnit = ((double)height) / 1000;
                // Separator thicknesses are scaled so that a slide height of 1122 gives one unit
                // per thickness step; a height of 561 gives 0.5.
                double dLineThickness = ((double)height) / 1122;

                // nPage counts from 1, and nCount is the index of the next colScrap item still to
                // be placed; it carries over from page to page.
                int nPage = 1;
                int nCount = 0;
                int nCell = 1;

                bool jump = false;
                bool bEndofLoop = false;

                // Each pass of this loop lays out one page, and the loop ends once every item of
                // colScrap has been placed.
                while (true)
                {
                    if (nCount >= colScrap.Count)
                    {
                        bEndofLoop = true;
                        break;
                    }

                    if (bEndofLoop)
                        break;

                    jump = false;

                    // dUsedHeight restarts at zero for each new page.
                    double dUsedHeight = 0;

                    RowDefinition rowMT = new RowDefinition();//맨 상단 제목 길이
                    RowDefinition rowDT = new RowDefinition();//날짜 길이
                    RowDefinition rowTP = new RowDefinition();//페이지 번호 길이


                    //메인 타이틀 길이 구하기
                    if (nPage == 1 || !MainTitleFirstPageOnly)
                    {
                        // With MainTitleFirstPageOnly set, only page 1 reserves the title height
                        // plus its top and bottom margins.
                        rowMT.Height = new GridLength((MainTitleSize.Height + MainTitleMargin.Top + MainTitleMargin.Bottom) * dHeightUnit);
                    }
                    else
                    { 
                        rowMT.Height = new GridLength(0);
                    }
                    //날짜 길이 구하기
                    if (nPage == 1 || !DateFirstPageOnly)
                    {
                        rowDT.Height = new GridLength((DateHeight + DateMargin.Top + DateMargin.Bottom) * dHeightUnit);
                    }
                    else
                    {
                        rowDT.Height = new GridLength(0);
                    }


                    // Room left for table rows after the title, date and table margins. rowTP is
                    // never given a height here, so its default height value is what gets
                    // subtracted.
                    double dAvailableRowHeight = height - rowMT.Height.Value - rowDT.Height.Value - TableMargin.Top * dHeightUnit - TableMargin.Bottom * dHeightUnit - rowTP.Height.Value;

                    bool bHeader = false;
                    //머릿글 길이 구하기
                    if (HeaderVisible && nPage == 1)//머릿글이 사용되며 첫페이지
                    {
                        // The header appears only on page 1. If it alone does not fit, the page is
                        // skipped: nPage advances, and the next pass has no header while nCount is
                        // unchanged.
                        bHeader = true;

                        dUsedHeight += HeaderHeight * dHeightUnit;//사용한 행의 길이 계산
                        if (dUsedHeight > dAvailableRowHeight)
                        {
                            nPage++;
                            jump = true;
                            continue;
                        }

                        int nCountHeader = 1;
                        foreach (var item in colHeader)
                        {
                            if (!item.HeaderHide)
                            {
                                double dCellWidth = 0;


                                if (nCountHeader < colHeader.Count)
                                {
                                    dCellWidth = item.HeaderWidth * dWidthUnit - HeaderSeparatorThickness.Left * dLineThickness - HeaderSeparatorThickness.Right * dLineThickness;
                                }
                                else
                                {
                                    dCellWidth = item.HeaderWidth * dWidthUnit;
                                }
                                if (dCellWidth <= -1)
                                    dCellWidth = 0;

                                nCountHeader++;
                            }
                        }
                    }

                    if (!jump && !bEndofLoop)
                    {
                        int nCountHeader;


                        //콘텐츠 길이 구하기
                        int nSubtotal = 0;
                        // nContentSet counts the rows placed on this page: one per standalone
                        // subtitle and one or two per article. The header is added as one more row
                        // when the count is reported.
                        int nContentSet = 0;

                        while (true)
                        {
                            // All items are placed, so the last page reports its rows, with the
                            // header counted when present.
                            if (nCount >= colScrap.Count)
                            {
                                bEndofLoop = true;
                                if (bHeader)
                                    pPPTSlide.AddCountInfo(nPage, nContentSet + 1);
                                else
                                    pPPTSlide.AddCountInfo(nPage, nContentSet);
                                break;
                            }

                            FennevelArticle data_CT = colScrap[nCount];

                            //Subtitle 확인, 넘어가기~
                            if (data_CT.ParentArticle.nArticleMode == ArticleMode.SubTitle && (data_CT.se_subtitle.nSubLevel.Equals(1) && !this.EnableSpanSubtitleGroup || data_CT.se_subtitle.nSubLevel.Equals(2) && !this.EnableSpanSubtitle))
                            {
                                dUsedHeight += (data_CT.se_subtitle.nSubLevel.Equals(1) ? this.SubtitleGroupHeight: this.SubtitleHeight) * dHeightUnit;//사용한 행의 길이 계산
                                // On overflow nCount is not advanced, so this subtitle becomes the
                                // first row of the next page.
                                if (dUsedHeight > dAvailableRowHeight)
                                {
                                    jump = true;
                                    if (bHeader)
                                        pPPTSlide.AddCountInfo(nPage, nContentSet + 1);
                                    else
                                        pPPTSlide.AddCountInfo(nPage, nContentSet);
                                    nPage++;
                                    nContentSet = 0;
                                    break;
                                }

                                nContentSet++;                                

                                nCount++;
                                nSubtotal++;
                                continue;
                            }

                            //삭제모드 확인, 넘어가기~
                            if (data_CT.ParentArticle.nArticleMode == ArticleMode.SubTitle && (EnableSpanSubtitleGroup && data_CT.se_subtitle.nSubLevel.Equals(1) || EnableSpanSubtitle && data_CT.se_subtitle.nSubLevel.Equals(2)))
                            {
                                nCount++;
                                continue;
                            }

                            //1번째 셀의 길이 구하기
                            if (ArticleCell2ndVisible)
                                dUsedHeight += ContentsHeight * dHeightUnit * 2;
                            else
                                dUsedHeight += ContentsHeight * dHeightUnit;


                            // Example: 500 units are available, the header takes 50 and each
                            // article takes 100. Articles end at 150, 250, 350 and 450; the fifth
                            // would reach 550. Page 1 is therefore reported with 8 + 1 = 9 rows,
                            // and the fifth article, still at nCount, starts page 2.
                            if (dUsedHeight > dAvailableRowHeight)
                            {
                                jump = true;
                                if (bHeader)
                                    pPPTSlide.AddCountInfo(nPage, nContentSet + 1);
                                else
                                    pPPTSlide.AddCountInfo(nPage, nContentSet);
                                nPage++;
                                nContentSet = 0;
                                break;
                            }

                            nCountHeader = 1;
                            // nCountHeader runs from 1 up to colHeader.Count, so at most that many
                            // cells of colArticleCell are visited before the break.
                            foreach (var item in colArticleCell)
                            {
                                double dCellWidth = 0;

                                if (nCountHeader < colHeader.Count)
                                {
                                    dCellWidth = item.CellWidth * dWidthUnit - ContentsSeparatorThickness.Left * dLineThickness - ContentsSeparatorThickness.Right * dLineThickness;
                                }
                                else
                                {
                                    dCellWidth = item.CellWidth * dWidthUnit;
                                }

                                if (dCellWidth <= -1)
                                    dCellWidth = 0;


                                if (nCountHeader < colHeader.Count)
                                {
                                    nCountHeader += 1;
                                }
                                else
                                {
                                    nCountHeader = 1;
                                    break;
                                }
                            }

                            // Counters move only after the article has fit on the page; nCell and
                            // nCellIndex advance once per article.
                            if (ArticleCell2ndVisible)
                                nContentSet++;
                            nContentSet++;
                            nCount++;
                            nCell += 1;
                            nCellIndex++;

                            nSubtotal++;
                        }

                        // bEndofLoop ends paging, while jump moves on to the next page.
                        if (bEndofLoop)
                            break;
                        if (jump)
                            continue;
                    }
                }


                bRev = true;
            }
            catch (Exception ex)
            {
                // Any exception ends paging; the message is traced and false is returned.
                // AddCountInfo calls already made are not undone here.
                bRev = false;
                Trace.WriteLine(ex.Message);
            }
            return bRev;
        }

        /// <summary>
        /// Fills colScrap with the articles on the scrap pages that the table lists: hidden ones
        /// and consecutive repeats left out, sorted by medium when EnableMediaSort is set.
        /// </summary>
        private void CollectScrapForTable()
        {
            // colScrap is rebuilt from scratch on every call.
            colScrap.Clear();

            string sDate, sTitle, sMediaName;
            sDate = ""; sTitle = ""; sMediaName = "";

            foreach (var item in window.scrapData.colOnScrapPageArticle)
            {
                if(!item.IsHideInTable)
                {
                    // Each article is compared only with the last one added, so only back-to-back
                    // repeats of the same date, title and medium are dropped. Hidden articles do
                    // not reset the comparison, and the same article appearing later after a
                    // different one is kept.
                    if(item.date_table != sDate || item.title_table != sTitle || item.medianame_table != sMediaName)
                    {
                        colScrap.Add(item);
                        sDate = item.date_table; sTitle = item.title_table; sMediaName = item.medianame_table;
                    }
                }
            }

            #region 매체 정렬
            if (EnableMediaSort)//매체정렬
            {
                // The media order is read per user from the INI key Order in section Media, as
                // codes separated by '|'.
                INI io = new INI("Setting", window.ui.strID);
                string strOrder = io.GetString("Media", "Order");

                // The user's order applies only when it is enabled and the stored string is
                // non-empty; otherwise the else branch sorts everything with the comparer.
                if (window.setting.bUserMediaOrderEnable && (strOrder != ""))
                {
                    List<FennevelArticle> colArticleTv = new List<FennevelArticle>();//TV용
                    List<FennevelArticle> colArticleNotTv = new List<FennevelArticle>();//TV가 아닌 것
                    List<FennevelArticle> colArticleOrdered = new List<FennevelArticle>();//순서를 반영한 것


                    //TV의 순서 리스트
                    string[] mediaCodes = strOrder.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);

                    List<string> listMediaName = new List<string>();
                    foreach (var strMedia in mediaCodes)
                    {
                        try
                        {
                            // If the lookup of a code throws, the message is traced and that code
                            // is left out of the order.
                            listMediaName.Add(window.MediaData.dicCodeMediaName[strMedia]);
                        }
                        catch (Exception ex)
                        {
                            Trace.WriteLine(ex.Message);
                        }
                    }


                    //컬렉션 분리
                    foreach (var data in colScrap)
                    {
                        // Articles whose medium appears in the user's list go to colArticleTv; all
                        // others go to colArticleNotTv.
                        if (listMediaName.IndexOf(data.medianame_table) != -1)//TV
                        {
                            colArticleTv.Add(data);
                        }
                        else
                        {
                            colArticleNotTv.Add(data);
                        }
                    }

                    //순서에 따라 새로 배치
                    foreach (var strMedia in listMediaName)
                    {
                        foreach (var data in colArticleTv)
                        {
                            if (strMedia == data.medianame_table)
                            {
                                colArticleOrdered.Add(data);
                            }
                        }
                    }

                    // Unlisted articles follow the listed ones, sorted with
                    // FennevelArticleMediaNameComparer. List.Sort is not stable, so articles the
                    // comparer treats as equal may change places.
                    colArticleNotTv.Sort(new FennevelArticleMediaNameComparer());

                    //컬렉션 비우기
                    colScrap.Clear();


                    //정렬된 값을 다시 로딩
                    foreach (var data in colArticleOrdered)
                    {
                        colScrap.Add(data);
                    }
                    foreach (var data in colArticleNotTv)
                    {
                        // Subtitle articles are removed only from the unlisted group; listed
                        // articles are kept whether or not they are subtitles.
                        if (!data.bIsSubtitle)
                        {
                            colScrap.Add(data);
                        }
                    }

                    //리스트 클리어
                    colArticleTv.Clear();
                    colArticleTv = null;

                    colArticleNotTv.Clear();
                    colArticleNotTv = null;

                    colArticleOrdered.Clear();
                    colArticleOrdered = null;
                }
                else
                {
                    List<FennevelArticle> colArticleNotTv = new List<FennevelArticle>();//TV가 아닌 것
                    foreach (var data in colScrap)
                    {
                        colArticleNotTv.Add(data);
                    }

                    // Without a user order, every article is sorted with the comparer and all
                    // subtitle articles are removed.
                    colArticleNotTv.Sort(new FennevelArticleMediaNameComparer());

                    colScrap.Clear();
                    foreach (var data in colArticleNotTv)
                    {
                        if (!data.bIsSubtitle)
                        {
                            colScrap.Add(data);
                        }
                    }

                    //리스트 클리어
                    colArticleNotTv.Clear();
                    colArticleNotTv = null;
                }
            }
            #endregion
        }
    }
}
