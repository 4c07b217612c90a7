/*
 * Builds the scrap document's contents page from the articles on the scrap page, writing into the
 * supplied page object. MakePages first rebuilds colScrap from
 * window.scrapData.colOnScrapPageArticle, dropping hidden rows and back-to-back repeats, and notes
 * whether any paper article is a vending or evening edition. It then reorders colScrap either by
 * the user's media order stored in the INI settings or by FennevelArticleMediaNameComparer. Next
 * it adds the main title and the date line with pWordPage.AddText, filling their date and edition
 * placeholders from one timestamp. Finally it walks colScrap against each visible article cell,
 * filling that cell's text format from the article's fields.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.Windows;
using System.Windows.Media;
using Drawing = System.Drawing;

namespace TelriTix
{
    /// <summary>
    /// 스크랩 문서에 작성될 기사 목록의 설정 값과 기사 목록을 갖는 클래스
    /// </summary>
    public partial class ContentsTable : INotifyPropertyChanged
    {
        #region 스크랩 문서 작성 기능
        /// <summary>
        /// 스크랩 문서 작성
        /// </summary>
        /// <param name="pWordPage">관리되는 문서내 페이지</param>
        public void MakePages(ref FileGenerator.WordGenerator.CWordPage pWordPage)
        {
            // With no articles on the scrap page nothing is written, and colScrap keeps whatever
            // an earlier call left in it.
            if (window.scrapData.colOnScrapPageArticle.Count == 0)
                return;

            //제목,날짜모듈이 cell에 추가되어 있는지 여부 (중복방지용)
            bool bIsAddedTitle = false;
            // Both flags are locals set to false here, so the title and the date are each written
            // once per call.
            bool bIsAddedDate = false;
            //문서 작성 시작시간 얻기
            DateTime dt = DateTime.Now;
            #region 전체 기사 출력 배열 다시 구성

            // 전체 기사 출력 배열 내용 삭제
            colScrap.Clear();
            // These hold the date, title and media of the last article added to colScrap, so only
            // back-to-back repeats are removed. A repeat separated by a different article is added
            // again.
            string strPrevDate = "";
            string strPrevTitle = "";
            string strPrevMedia = "";

            #endregion 전체 기사 출력 배열 다시 구성

            #region 석간,가판 기사 존재 유무 확인

            // Set while scanning paper articles; they choose the edition word for %%JOSUKGA%% and
            // %%JOSUK%% in the title and date. Vending edition takes precedence over evening
            // edition.
            bool bSeokganArticleExist = false;
            bool bKagpanArticleExist = false;

            foreach (FennevelArticle articleOnScrap in window.scrapData.colOnScrapPageArticle)
            {
                // Hidden articles are left out of colScrap and do not update the previous-row
                // values, but the edition check below still runs for them.
                if (!articleOnScrap.IsHideInTable)
                {
                    if (!(strPrevDate == articleOnScrap.date_table && strPrevTitle == articleOnScrap.title_table &&
                          strPrevMedia == articleOnScrap.medianame_table))
                    {
                        colScrap.Add(articleOnScrap);

                        strPrevDate = articleOnScrap.date_table;
                        strPrevTitle = articleOnScrap.title_table;
                        strPrevMedia = articleOnScrap.medianame_table;
                    }
                }

                // Only paper articles carry the serial layout read below, so every other mode
                // skips the edition check.
                if (articleOnScrap.ParentArticle.nArticleMode != ArticleMode.PaperArticle)
                    continue;

                // Characters 10–11 of the serial equal to "01" mark a vending edition. The serial
                // must have at least 12 characters or Substring throws.
                if (!bKagpanArticleExist && articleOnScrap.ParentArticle.strSerial.Substring(10, 2) == "01")
                    bKagpanArticleExist = true;
                else if (!bSeokganArticleExist)
                {
                    // Characters 8–11 of the serial are the media code. It goes code → name
                    // through dicCodeMediaName and name → kind through dicMediaNameKind. A missing
                    // key in either dictionary throws, and a kind containing "석간" marks an evening
                    // edition.
                    string strMediaCode = articleOnScrap.ParentArticle.strSerial.Substring(8, 4);
                    string strMediaName = window.MediaData.dicCodeMediaName[strMediaCode];
                    if (window.MediaData.dicMediaNameKind[strMediaName].IndexOf("석간") != -1)
                        bSeokganArticleExist = true;
                }
            }

            #endregion 석간,가판 기사 존재 유무 확인

            #region UI 상 미디어 정렬 사항 반영

            // With media sorting off, colScrap stays in scrap-page order and keeps its subtitle
            // rows.
            if (this.EnableMediaSort)
            {
                //사용자 미디어 순서 문자열 "137|246|136|11|119|115|32|68|137|101|55|117|120|"
                INI ini = new INI("Setting", window.ui.strID);
                // The order is a '|'-separated list of media codes read from the per-user
                // "Setting" INI file.
                string strSortOrder = ini.GetString("Media", "Order");

                bool hasUserSetSortKey = window.setting.bUserMediaOrderEnable;
                // The user's order is used only when the setting flag is on and the stored string
                // is not empty. Otherwise the fallback branch below sorts everything by the
                // media-name comparer.
                if (hasUserSetSortKey && strSortOrder != "")
                {
                    var matchedArticles = new List<FennevelArticle>();
                    var unMatchedArticles = new List<FennevelArticle>();
                    var srotedArticles = new List<FennevelArticle>();

                    //사용자정렬순서를 읽는다.
                    var splitSortOrders = strSortOrder.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
                    var MediaSortOrderList = new List<string>();  //사용자 설정 미디어 정렬 순서 리스트
                    // Each code is converted to a media name. A code missing from dicCodeMediaName
                    // is logged and skipped inside the loop, so the remaining codes are still
                    // used.
                    foreach (var media in splitSortOrders)
                    {
                        try {
                            MediaSortOrderList.Add(window.MediaData.dicCodeMediaName[media].ToString());
                        }
                        catch (System.Exception ex) {
                            Trace.WriteLine(ex.Message);
                        }
                    }

                    // 미디어 정렬 순서에 누락된 미디어가 있을 수 있다. 이들의 처리방법으로
                    //          1. 누란된 미디어를 제외시킴(화면에 출력되지 않음)
                    //          2. 누락된 미디어는 기존 출력 순서로 sort한 후 정렬 기준으로 붙임  <<--- 이것을 채택
                    //      1,2번의 주가적인 고민은 제목 없음의 기사들이 있고, 이로 인해 스크랩의 기본 정렬을 거치면서 일부의 기사가 최하단으로 위치되어 앞단의 순서와 매집미디어들이 연속적이지 않는다.

                    /// 정렬된 기사는 표출될 모든 기사(colScrap)에서 미리 정해진 순서로 정렬하여야 한다.
                    /// 순서에 속하지 않은 기사는 추후에 기사번호와 날짜별 출력 순서를 갖는다.
                    // 1. 기사들을 두개의 배열로 나눈다.  기존 순서를 유지한 상태로 나누어야 한다. colScrap의 순서는 각 언론사 별로 출력 시간순서대로 나열되어 있으므로, 이것을 유지한 상태이어야 한다.
                    foreach (var scrapArticle in this.colScrap)
                    {
                        // The match is by media name, not code. An article is matched when its
                        // medianame_table equals any name resolved from the stored order.
                        if (MediaSortOrderList.IndexOf(scrapArticle.medianame_table) != -1)
                            matchedArticles.Add(scrapArticle);
                        else
                            unMatchedArticles.Add(scrapArticle);
                    }

                    //2. matchedArticles는 MediaSortOrderList의 순서대로 sort하여 srotedArticles로 이동한다.
                    foreach (var targetMedia in MediaSortOrderList)
                    {
                        // The outer loop follows the user's order and the inner loop keeps
                        // colScrap order within each media. A media listed twice in the stored
                        // order has its articles added twice.
                        foreach (FennevelArticle scrapArticle in matchedArticles)
                        {
                            if (targetMedia == scrapArticle.medianame_table)
                                srotedArticles.Add(scrapArticle);
                        }
                    }

                    //3. unmatchedArticles는 기존의 정렬 순서를 갖는다.
                    unMatchedArticles.Sort(new FennevelArticleMediaNameComparer());

                    //4. colScrap의 기사는 모두 삭제하고 srotedArticles의 순서대로 정렬을 한 후 unmatchedArticles 순서로 정렬한다.
                    this.colScrap.Clear();
                    // Matched articles come first in the user's order, then unmatched ones in
                    // comparer order. Subtitle rows are dropped from the unmatched part only;
                    // matched ones keep theirs.
                    foreach (var printArticle in srotedArticles)
                        this.colScrap.Add(printArticle);

                    foreach (var printArticle in unMatchedArticles)
                    {
                        if (printArticle.bIsSubtitle == true)
                            continue;
                        this.colScrap.Add(printArticle);
                    }

                    matchedArticles.Clear();
                    matchedArticles = null;

                    unMatchedArticles.Clear();
                    unMatchedArticles = null;

                    srotedArticles.Clear();
                    srotedArticles = null;
                }
                else
                {
                    //colScrap의 정렬 후 출력배열에 static article은 가장 상단에 위치하게 됨
                    var backupArticles = new List<FennevelArticle>();
                    // The fallback copies colScrap, sorts the copy with the same comparer, then
                    // refills colScrap without subtitle rows.
                    foreach (var scrapArticle in this.colScrap)
                        backupArticles.Add(scrapArticle);
                    backupArticles.Sort(new FennevelArticleMediaNameComparer());

                    this.colScrap.Clear();
                    foreach (var sortedArticle in backupArticles)
                    {
                        if (sortedArticle.bIsSubtitle == true)
                            continue;

                        this.colScrap.Add(sortedArticle);
                    }
                    backupArticles.Clear();
                    backupArticles = null;
                }
            }

            #endregion UI 상 미디어 정렬 사항 반영

            // Page dimensions are divided by 1000, so margins, heights and font sizes below are in
            // thousandths of the page. For example, a page width of 21000 gives width 21, and a
            // left margin of 50 becomes 1050.
            double width = pWordPage.m_PageWidth / 1000.0;
            double height = pWordPage.m_PageHeight / 1000.0;


            #region 제목 작성

            // Running row number for %%INDEX%%. It starts at 1 and advances once per non-subtitle
            // article.
            int nIndex = 1;


            if (bIsAddedTitle == false)
            {
                bIsAddedTitle = true;

                string strMainTitle = this.MainTitleText;
                // Each token in the title template is replaced with the single timestamp dt, so
                // the title and date lines agree. %%MMM%% gives the abbreviated English month, and
                // %%WE%%/%%WH%% give English/Japanese weekday abbreviations.
                strMainTitle = strMainTitle.Replace("%%날짜%%", dt.ToString("yyyy년 MM월 dd일"));

                strMainTitle = strMainTitle.Replace("%%YYYY%%", dt.ToString("yyyy"));
                strMainTitle = strMainTitle.Replace("%%YY%%", dt.ToString("yy"));
                strMainTitle = strMainTitle.Replace("%%MM%%", dt.ToString("MM"));
                strMainTitle = strMainTitle.Replace("%%MMM%%", dt.ToString("MMM", new CultureInfo("en-US")));
                strMainTitle = strMainTitle.Replace("%%M%%", dt.ToString("%M"));
                strMainTitle = strMainTitle.Replace("%%DD%%", dt.ToString("dd"));
                strMainTitle = strMainTitle.Replace("%%D%%", dt.ToString("%d"));
                strMainTitle = strMainTitle.Replace("%%요일%%", dt.ToString("ddd요일", new CultureInfo("ko-KR")));
                strMainTitle = strMainTitle.Replace("%%WEEK%%", dt.ToString("ddd", new CultureInfo("ko-KR")));
                strMainTitle = strMainTitle.Replace("%%WK%%", dt.ToString("ddd", new CultureInfo("ko-KR")));
                strMainTitle = strMainTitle.Replace("%%WE%%", dt.ToString("ddd", new CultureInfo("en-US")));
                strMainTitle = strMainTitle.Replace("%%WH%%", dt.ToString("ddd", new CultureInfo("ja-JP")));

                // Edition from content: vending if any vending paper article was found, else
                // evening if any evening one, else morning.
                if (bKagpanArticleExist)
                    strMainTitle = strMainTitle.Replace("%%JOSUKGA%%", "가판");
                else if (bSeokganArticleExist)
                    strMainTitle = strMainTitle.Replace("%%JOSUKGA%%", "석간");
                else
                    strMainTitle = strMainTitle.Replace("%%JOSUKGA%%", "조간");

                if (bSeokganArticleExist)
                    strMainTitle = strMainTitle.Replace("%%JOSUK%%", "석간");
                else
                    strMainTitle = strMainTitle.Replace("%%JOSUK%%", "조간");

                // Edition from the clock instead of content. Before 12 it is morning, 12–16
                // evening, and from 17 vending; for example, at 14:30 nHour is 14, giving 석간.
                // %%JOSUK_T%% has only morning/evening.
                int nHour = DateTime.Now.Hour;
                if (nHour < 12)
                    strMainTitle = strMainTitle.Replace("%%JOSUKGA_T%%", "조간");
                else if (nHour < 17)
                    strMainTitle = strMainTitle.Replace("%%JOSUKGA_T%%", "석간");
                else
                    strMainTitle = strMainTitle.Replace("%%JOSUKGA_T%%", "가판");

                if (nHour < 12)
                    strMainTitle = strMainTitle.Replace("%%JOSUK_T%%", "조간");
                else
                    strMainTitle = strMainTitle.Replace("%%JOSUK_T%%", "석간");

                // For this one account ID, the literal word 조석간 in the title is replaced by the
                // clock-based edition word, using the same hour ranges as above.
                if (window.ui.strID == "bizinfo")
                {
                    if (nHour < 12)
                        strMainTitle = strMainTitle.Replace("조석간", "조간");
                    else if (nHour < 17)
                        strMainTitle = strMainTitle.Replace("조석간", "석간");
                    else
                        strMainTitle = strMainTitle.Replace("조석간", "가판");
                }


                // Alignment codes passed to AddText: Left (or anything else) → 0, Center → 1,
                // Right → 2.
                int nColumnAlign = 0;

                if (this.MainTitleTextAlign == TextAlignment.Right)
                    nColumnAlign = 2;

                else if (this.MainTitleTextAlign == TextAlignment.Center)
                    nColumnAlign = 1;

                // Vertical codes: Top (or anything else) → 0, Center → 1, Bottom → 2.
                int nColummnVAlign = 0;

                if (this.MainTitleVAlign == VerticalAlignment.Bottom)
                    nColummnVAlign = 2;
                else if (this.MainTitleVAlign == VerticalAlignment.Center)
                    nColummnVAlign = 1;

                bool bIsUnderline = false;
                // A decoration setting of "1" means underline; any other value leaves it off.
                if (this.MainTitleTxtDeco == "1")
                    bIsUnderline = true;

                // Left and top are margins scaled by page size. The box width is the full page
                // width minus both scaled side margins, and its height is MainTitleSize.Height
                // scaled by page height.
                var rc = new Rect(
                    this.MainTitleMargin.Left * width,
                    this.MainTitleMargin.Top * height,
                    pWordPage.m_PageWidth - (this.MainTitleMargin.Right + this.MainTitleMargin.Left) * width,
                     this.MainTitleSize.Height * height);

                // Font size is scaled by width/100. With width 21, a 10-point setting becomes 2.1.
                pWordPage.AddText(false, rc,
                    MainTitleFont.FontFamily.Name,
                    strMainTitle,
                    MainTitleFontColor.R,
                    MainTitleFontColor.G,
                     MainTitleFontColor.B,
                    MainTitleFont.Bold,
                    bIsUnderline,
                    MainTitleFont.Italic,
                    MainTitleFont.Size * width / 100,
                    nColumnAlign,
                    nColummnVAlign,
                    false, 0, 0, 0, new System.Windows.Thickness(0), 0, 0, 0, 0, 0, 0);

            }

            #endregion 제목 작성

            #region 날짜 작성

            if (bIsAddedDate == false)
            {
                bIsAddedDate = true;

                // The date box starts below the title area, so its top is MainTitleHeight plus the
                // date's own top margin, both scaled by page height.
                var headerHeight = this.MainTitleHeight * height;

                // Same token set and edition rules as the title. The only difference is the
                // template, taken from DateFormat.
                var strDate = DateFormat;
                strDate = strDate.Replace("%%날짜%%", dt.ToString("yyyy년 MM월 dd일"));

                strDate = strDate.Replace("%%YYYY%%", dt.ToString("yyyy"));
                strDate = strDate.Replace("%%YY%%", dt.ToString("yy"));
                strDate = strDate.Replace("%%MM%%", dt.ToString("MM"));
                strDate = strDate.Replace("%%MMM%%", dt.ToString("MMM", new CultureInfo("en-US")).ToString());
                strDate = strDate.Replace("%%M%%", dt.ToString("%M"));
                strDate = strDate.Replace("%%DD%%", dt.ToString("dd"));
                strDate = strDate.Replace("%%D%%", dt.ToString("%d"));
                strDate = strDate.Replace("%%요일%%", dt.ToString("ddd요일", new CultureInfo("ko-KR")));
                strDate = strDate.Replace("%%WEEK%%", dt.ToString("ddd", new CultureInfo("ko-KR")));
                strDate = strDate.Replace("%%WK%%", dt.ToString("ddd", new CultureInfo("ko-KR")));
                strDate = strDate.Replace("%%WE%%", dt.ToString("ddd", new CultureInfo("en-US")));
                strDate = strDate.Replace("%%WH%%", dt.ToString("ddd", new CultureInfo("ja-JP")));

                if (bKagpanArticleExist)
                    strDate = strDate.Replace("%%JOSUKGA%%", "가판");
                else if (bSeokganArticleExist)
                    strDate = strDate.Replace("%%JOSUKGA%%", "석간");
                else
                    strDate = strDate.Replace("%%JOSUKGA%%", "조간");

                if (bSeokganArticleExist)
                    strDate = strDate.Replace("%%JOSUK%%", "석간");
                else
                    strDate = strDate.Replace("%%JOSUK%%", "조간");

                int nHour = DateTime.Now.Hour;
                if (nHour < 12)
                    strDate = strDate.Replace("%%JOSUKGA_T%%", "조간");
                else if (nHour < 17)
                    strDate = strDate.Replace("%%JOSUKGA_T%%", "석간");
                else
                    strDate = strDate.Replace("%%JOSUKGA_T%%", "가판");

                if (nHour < 12)
                    strDate = strDate.Replace("%%JOSUK_T%%", "조간");
                else
                    strDate = strDate.Replace("%%JOSUK_T%%", "석간");

                int nColumnAlign = 0;

                if (this.DateHAlign == HorizontalAlignment.Right)
                    nColumnAlign = 2;

                else if (this.DateHAlign == HorizontalAlignment.Center)
                    nColumnAlign = 1;

                int nColummnVAlign = 0;

                if (this.DateVAlign == VerticalAlignment.Bottom)
                    nColummnVAlign = 2;

                else if (this.DateVAlign == VerticalAlignment.Center)
                    nColummnVAlign = 1;

                bool bIsUnderline = false;
                if (this.DateTxtDeco == "1")
                    bIsUnderline = true;

                // 글자크기가 설정된 높이보다 클 경우 높이조정
                float artificialOffset = 0f;
                if ((DateFont.Size * 1.1f) > DateHeight)
                {
                    artificialOffset = DateFont.Size * 0.2f;
                }

                // Box height is DateHeight minus the top and bottom margins plus any offset, then
                // scaled by page height.
                pWordPage.AddText(false, new Rect(
                    this.DateMargin.Left * width,
                    headerHeight + this.DateMargin.Top * height,
                    pWordPage.m_PageWidth - (this.DateMargin.Right + this.DateMargin.Left) * width,
                    (DateHeight - this.DateMargin.Bottom - this.DateMargin.Top + artificialOffset) * height),
                    DateFont.FontFamily.Name,
                    strDate,
                    DateFontColor.R,
                    DateFontColor.G,
                    DateFontColor.B,
                    DateFont.Bold, bIsUnderline, DateFont.Italic,
                    DateFont.Size * width / 100,
                    nColumnAlign,
                    nColummnVAlign,
                    false, 0, 0, 0, new System.Windows.Thickness(0), 0, 0, 0, 0, 0, 0);

            }



            #endregion 날짜 작성

            // Only the left side of the table border thickness is read.
            var tableBorderThickness = this.TableBorderThickness.Left;

            #region 테이블 헤더 셀 작성
            if (this.HeaderVisible)
            {
                foreach (ContentsTableColumnHeader columnHeader in this.colHeader)
                {
                    if (columnHeader.HeaderHide == true)
                        continue;

                    if (columnHeader.HeaderWidth == 0)
                        continue;

                    if (columnHeader.HeaderHAlign == HorizontalAlignment.Right)
                    { }
                    else if (columnHeader.HeaderHAlign == HorizontalAlignment.Center)
                    { }
                    else if (columnHeader.HeaderHAlign == HorizontalAlignment.Left)
                    { }
                }
            }
            #endregion 테이블 헤더 셀 작성

            #region 기사 셀 작성규칙 확인
            // Tracks the last media name shown, so with EnableSameMediaHide consecutive rows of
            // one media show the name only on the first. For media A, A, B the %%MEDIA%% values
            // are A, empty, B.
            string strPstMediaName = "";
            foreach (FennevelArticle prArticleOnScrap in colScrap)
            {
                bool bIsMediaNameDeleted = false;

                if (strPstMediaName == prArticleOnScrap.medianame_table && this.EnableSameMediaHide)
                    bIsMediaNameDeleted = true;
                else
                    strPstMediaName = prArticleOnScrap.medianame_table;

                // Subtitle-mode rows skip the cell loop and also the nIndex increment, so
                // numbering continues across them.
                if (prArticleOnScrap.ParentArticle.nArticleMode == ArticleMode.SubTitle)
                {
                    if (this.SubtitleHAlign == HorizontalAlignment.Right)
                    { }
                    else if (this.SubtitleHAlign == HorizontalAlignment.Center)
                    { }
                    else if (this.SubtitleHAlign == HorizontalAlignment.Left)
                    { }
                    continue;
                }

                // Each visible cell with non-zero width gets its own copy of the format, filled
                // from the same article and the same nIndex.
                foreach (ContentsTableArticleCell articleCell in colArticleCell)
                {
                    if (articleCell.CellHide == true)
                        continue;

                    if (articleCell.CellWidth == 0)
                        continue;

                    if (articleCell.CellHAlign == HorizontalAlignment.Right)
                    { }
                    else if (articleCell.CellHAlign == HorizontalAlignment.Center)
                    { }
                    else if (articleCell.CellHAlign == HorizontalAlignment.Left)
                    { }

                    #endregion 기사 셀 작성규칙 확인

                    #region 기사 셀 텍스트 적용


                    var strCellText = articleCell.CellTextFormat;

                    strCellText = strCellText.Replace("%%INDEX%%", nIndex.ToString());

                    // %%TITLE_LINK%% is first turned into %%TITLE%%, so both tokens end up as the
                    // plain title.
                    strCellText = strCellText.Replace("%%TITLE_LINK%%", "%%TITLE%%");
                    strCellText = strCellText.Replace("%%TITLE%%", prArticleOnScrap.title_table);

                    // When %%LINEBREAK_SUB%% is present and the subtitle is empty or has no token,
                    // everything from that marker to the end of the format is cut. For example,
                    // "%%TITLE%%%%LINEBREAK_SUB%%%%ARTICLE_SUBTITLE%%" becomes just the title.
                    // With a subtitle, the marker becomes a CRLF line break.
                    if (strCellText.IndexOf("%%LINEBREAK_SUB%%") != -1) //줄바꿈 후 기사 부제목이 있으면 어디에 쓸지 파싱
                    {
                        if (strCellText.IndexOf("%%ARTICLE_SUBTITLE%%") != -1)
                        {
                            if (prArticleOnScrap.subtitle_table == "")
                            {
                                strCellText = strCellText.Remove(strCellText.IndexOf("%%LINEBREAK_SUB%%"), strCellText.Length - strCellText.IndexOf("%%LINEBREAK_SUB%%"));
                            }
                            else
                            {
                                strCellText = strCellText.Replace("%%LINEBREAK_SUB%%", "\r\n");
                                strCellText = strCellText.Replace("%%ARTICLE_SUBTITLE%%", prArticleOnScrap.subtitle_table);
                            }
                        }
                        else
                        {
                            strCellText = strCellText.Remove(strCellText.IndexOf("%%LINEBREAK_SUB%%"), strCellText.Length - strCellText.IndexOf("%%LINEBREAK_SUB%%"));
                        }
                    }
                    else if (strCellText.IndexOf("%%ARTICLE_SUBTITLE%%") != -1) //줄바꿈 적용 안되어 있을 때
                    {
                        strCellText = strCellText.Replace("%%ARTICLE_SUBTITLE%%", prArticleOnScrap.subtitle_table);
                    }

                    // The media name is blanked here when the same-media rule above hid it.
                    if (bIsMediaNameDeleted == false)
                        strCellText = strCellText.Replace("%%MEDIA%%", prArticleOnScrap.medianame_table);
                    else
                        strCellText = strCellText.Replace("%%MEDIA%%", "");

                    // For this one account ID, short forms replace full media names only when the
                    // whole cell text equals the full name, as with a format holding only
                    // %%MEDIA%%.
                    if (window.ui.strID == "bizinfo")
                    {
                        if (strCellText == "경향신문")
                            strCellText = "경향";
                        else if (strCellText == "국민일보")
                            strCellText = "국민";
                        else if (strCellText == "동아일보")
                            strCellText = "동아";
                        else if (strCellText == "서울신문")
                            strCellText = "서울";
                        else if (strCellText == "세계일보")
                            strCellText = "세계";
                        else if (strCellText == "아시아투데이")
                            strCellText = "아투";
                        else if (strCellText == "조선일보")
                            strCellText = "조선";
                        else if (strCellText == "중앙일보")
                            strCellText = "중앙";
                        else if (strCellText == "한겨레신문")
                            strCellText = "한겨레";
                        else if (strCellText == "한국일보")
                            strCellText = "한국";
                        else if (strCellText == "매일경제")
                            strCellText = "매경";
                        else if (strCellText == "머니투데이")
                            strCellText = "머니";
                        else if (strCellText == "서울경제")
                            strCellText = "서경";
                        else if (strCellText == "파이낸셜뉴스")
                            strCellText = "파이";
                        else if (strCellText == "한국경제")
                            strCellText = "한경";
                        else if (strCellText == "전자신문")
                            strCellText = "전자";
                        else if (strCellText == "디지털타임스")
                            strCellText = "디타";
                        else if (strCellText == "내일신문")
                            strCellText = "내일";
                        else if (strCellText == "문화일보")
                            strCellText = "문화";
                        else if (strCellText == "헤럴드경제")
                            strCellText = "헤경";
                        else if (strCellText == "아시아경제")
                            strCellText = "아경";
                    }

                    strCellText = strCellText.Replace("%%CATEGORY%%", prArticleOnScrap.category_table);

                    strCellText = strCellText.Replace("%%USERMEDIACATEGORY%%", prArticleOnScrap.UserMediaCategory);

                    strCellText = strCellText.Replace("%%MEDIATYPE_ALIAS%%", prArticleOnScrap.MediaType_Alias);

                    // The page label loses "면", surrounding spaces and lower case. For example,
                    // "a12면" becomes "A12".
                    string strPage = prArticleOnScrap.pagename_table.Replace("면", "");
                    strPage = strPage.Trim();
                    strPage = strPage.ToUpper();
                    strCellText = strCellText.Replace("%%PAGE%%", strPage);

                    // %%PAGE_L2%% keeps the last two characters of a three-character page ("A12" →
                    // "12"); other lengths pass unchanged.
                    string strPage_L2 = strPage;
                    if (strPage_L2.Length == 3)
                        strPage_L2 = strPage_L2.Substring(1, 2);
                    strCellText = strCellText.Replace("%%PAGE_L2%%", strPage_L2);

                    // %%PAGE_M%% keeps the raw page name, including "면".
                    strCellText = strCellText.Replace("%%PAGE_M%%", prArticleOnScrap.pagename_table);

                    strCellText = strCellText.Replace("%%PAPERPAGE%%", prArticleOnScrap.index);

                    strCellText = strCellText.Replace("%%REPORTER%%", prArticleOnScrap.reporter_table);

                    strCellText = strCellText.Replace("%%DATE%%", prArticleOnScrap.date_table);

                    // Dashes and dots are stripped so that yyyy-MM-dd or yyyy.MM.dd becomes eight
                    // digits read as year, month and day. Shorter values leave the date tokens
                    // unreplaced. Non-digits or an invalid month/day throw.
                    var strDate = prArticleOnScrap.date_table;
                    strDate = strDate.Replace("-", "");
                    strDate = strDate.Replace(".", "");

                    if (strDate.Length >= 8)
                    {
                        string strYear, strMonth, strDay;

                        strYear = strDate.Substring(0, 4); ;
                        strMonth = strDate.Substring(4, 2); ;
                        strDay = strDate.Substring(6, 2); ;

                        DateTime date = new DateTime(int.Parse(strYear), int.Parse(strMonth), int.Parse(strDay));

                        strCellText = strCellText.Replace("%%YYYY%%", date.ToString("yyyy"));
                        strCellText = strCellText.Replace("%%YY%%", date.ToString("yy"));
                        strCellText = strCellText.Replace("%%MM%%", date.ToString("MM"));
                        // In cells %%MMM%% uses "MMMM", the full English month name, unlike the
                        // abbreviation used in the title and date lines.
                        strCellText = strCellText.Replace("%%MMM%%", date.ToString("MMMM", new CultureInfo("en-US")).ToString());
                        strCellText = strCellText.Replace("%%M%%", date.ToString("%M"));
                        strCellText = strCellText.Replace("%%DD%%", date.ToString("dd"));
                        strCellText = strCellText.Replace("%%D%%", date.ToString("%d"));
                    }

                    // Custom labels from MediaTypeNameOption are used when set; otherwise fixed
                    // labels apply. Modes not listed get an empty string.
                    if (this.MediaTypeNameOption != null)
                    {
                        string strMediaType = "";
                        if ((prArticleOnScrap.ParentArticle.nArticleMode == ArticleMode.PaperArticle) ||
                             (prArticleOnScrap.ParentArticle.nArticleMode == ArticleMode.CropPaperArticle))
                            strMediaType = this.MediaTypeNameOption.paperArticleName;

                        else if ((prArticleOnScrap.ParentArticle.nArticleMode == ArticleMode.OnlineArticle) ||
                            (prArticleOnScrap.ParentArticle.nArticleMode == ArticleMode.UserMakeArticle))
                            strMediaType = this.MediaTypeNameOption.onlineArticleName;

                        else if (prArticleOnScrap.ParentArticle.nArticleMode == ArticleMode.AirNewsArticle)
                            strMediaType = this.MediaTypeNameOption.airnewsArticleName;

                        strCellText = strCellText.Replace("%%MEDIA_TYPE%%", strMediaType);
                    }
                    else
                    {
                        string strMediaType = "";
                        if ((prArticleOnScrap.ParentArticle.nArticleMode == ArticleMode.PaperArticle) ||
                         (prArticleOnScrap.ParentArticle.nArticleMode == ArticleMode.CropPaperArticle))
                            strMediaType = "지면";
                        else if ((prArticleOnScrap.ParentArticle.nArticleMode == ArticleMode.OnlineArticle) ||
                         (prArticleOnScrap.ParentArticle.nArticleMode == ArticleMode.UserMakeArticle))
                            strMediaType = "온라인";
                        else if (prArticleOnScrap.ParentArticle.nArticleMode == ArticleMode.AirNewsArticle)
                            strMediaType = "방송";

                        strCellText = strCellText.Replace("%%MEDIA_TYPE%%", strMediaType);
                    }
                }
                // The index advances once per article after all its cells are filled, so every
                // cell of one row shares the same number.
                nIndex++;
            }

            #endregion 기사 셀 텍스트 적용
        }
        #endregion 스크랩 문서 작성 기능
    }
}
