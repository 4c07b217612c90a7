/*
 * Builds the rows of the contents table from the articles scraped onto the page. Hidden articles
 * are skipped, and consecutive articles with the same date, title and media name collapse into one
 * row. When EnableMediaSort is on, the rows are then reordered, either by a per-user media order
 * read from an INI setting or by a media-name comparer, and subtitle rows are dropped from the
 * comparer-sorted part. ContentsTablePage holds the WPF elements and index for one rendered page,
 * plus a link back to its owning table.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Controls;

namespace TelriTix
{
    /// <summary>
    /// Contents 테이블 뷰
    /// </summary>
    public partial class ContentsTable : INotifyPropertyChanged
    {
        /// <summary>
        /// Returns false without touching colScrap when nothing is scraped, so the previous rows
        /// stay. Otherwise it rebuilds colScrap from scratch and returns true.
        /// </summary>
        public bool MakePageData()
        {
            if (window.scrapData.colOnScrapPageArticle.Count == 0)
            {
                return false;
            }

            colScrap.Clear();

            // These hold the date, title and media name of the last row added. An article becomes
            // a row only when one of the three differs from that row, so only adjacent duplicates
            // are merged. Example: A(d1,t1,m1), B(d1,t1,m1), C(d2,t1,m1), A(d1,t1,m1) gives rows
            // A, C, A.
            string strInsertDate = "";
            string strInsertTitle = "";
            string strInsertParper = "";
            foreach (FennevelArticle da in window.scrapData.colOnScrapPageArticle)
            {
                if (da.IsHideInTable)
                    continue;

                if (strInsertDate != da.date_table ||
                    strInsertTitle != da.title_table ||
                    strInsertParper != da.medianame_table)
                {
                    colScrap.Add(da);
                    strInsertDate = da.date_table;
                    strInsertTitle = da.title_table;
                    strInsertParper = da.medianame_table;
                }
            }

            #region 매체정렬기능사판
            if (EnableMediaSort)
            {
                // The order is read per user ID from Media/Order as a '|'-separated list of media
                // codes. If the user setting is off or the value is empty, the code falls back to
                // plain name sorting in the else branch.
                INI ini = new INI("Setting", window.ui.strID);
                string strData = ini.GetString("Media", "Order");
                if (window.setting.bUserMediaOrderEnable && strData != "")
                {
                    List<FennevelArticle> listArticle_user_order = new List<FennevelArticle>();
                    List<FennevelArticle> listArticle_etc = new List<FennevelArticle>();
                    List<FennevelArticle> list_check_new_method = new List<FennevelArticle>();

                    string[] strArticleOrder = strData.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
                    List<string> listArticleMediaPosition = new List<string>();
                    // Each code is turned into a media name through dicCodeMediaName. A code
                    // missing from the dictionary throws on lookup, is only traced, and so drops
                    // out of the order.
                    foreach (string strCode in strArticleOrder)
                    {
                        try
                        {
                            listArticleMediaPosition.Add(window.MediaData.dicCodeMediaName[strCode]);
                        }
                        catch (Exception ex)
                        {
                            System.Diagnostics.Trace.WriteLine(ex.Message);
                        }
                    }

                    // Rows are split by whether their media name appears in the configured order;
                    // every other row goes to the rest list.
                    foreach (FennevelArticle da in colScrap)
                    {
                        if (listArticleMediaPosition.IndexOf(da.medianame_table) != -1)
                            listArticle_user_order.Add(da);
                        else
                            listArticle_etc.Add(da);
                    }

                    // The outer loop follows the configured name order and collects the matching
                    // rows. Rows end up grouped by media in that order, and inside each media they
                    // keep their order from colScrap.
                    foreach (string strMediaName in listArticleMediaPosition)
                    {
                        foreach (FennevelArticle da in listArticle_user_order)
                        {
                            if (strMediaName == da.medianame_table)
                                list_check_new_method.Add(da);
                        }
                    }

                    // Rows of media not in the configured order go after the ordered ones, sorted
                    // by FennevelArticleMediaNameComparer. Of these, only rows that are not
                    // subtitles are kept; subtitle rows in the ordered part stay.
                    listArticle_etc.Sort(new FennevelArticleMediaNameComparer());

                    colScrap.Clear();
                    foreach (FennevelArticle da in list_check_new_method)
                        colScrap.Add(da);

                    // 부제목이 아닌것들만
                    foreach (FennevelArticle da in listArticle_etc)
                    {
                        if (da.bIsSubtitle == false)
                            colScrap.Add(da);
                    }

                    listArticle_user_order.Clear();
                    listArticle_user_order = null;

                    listArticle_etc.Clear();
                    listArticle_etc = null;

                    list_check_new_method.Clear();
                    list_check_new_method = null;
                }
                else
                {
                    // Without a usable user order, every row is copied, sorted by media name and
                    // added back, and subtitle rows are dropped.
                    List<FennevelArticle> listArticle_etc = new List<FennevelArticle>();

                    foreach (FennevelArticle da in colScrap)
                        listArticle_etc.Add(da);

                    listArticle_etc.Sort(new FennevelArticleMediaNameComparer());

                    colScrap.Clear();

                    // 부제목이 아닌것들만
                    foreach (FennevelArticle da in listArticle_etc)
                    {
                        if (da.bIsSubtitle == false)
                            colScrap.Add(da);
                    }

                    listArticle_etc.Clear();
                    listArticle_etc = null;
                }
            }
            #endregion

            return true;
        }
    }

    /// <summary>
    /// 하나의 페이지
    /// </summary>
    public class ContentsTablePage
    {
        /// <summary>
        /// The owning table, set once by the constructor.
        /// </summary>
        private ContentsTable ParentTable;
        public Grid mainGrid;
        public Canvas backCanvas;
        public TextBlock pageNumTextBlock;
        /// <summary>
        /// A value of -1 marks a page whose index has not been assigned yet.
        /// </summary>
        public int index = -1;

        public ContentsTablePage(ContentsTable _parent)
        {
            ParentTable = _parent;
        }
    }
}
