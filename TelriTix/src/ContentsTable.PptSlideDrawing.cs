/*
 * Builds one table-of-contents slide from the scrapped article list. It first filters the articles
 * and, if enabled, reorders them by media. It then draws the background images and templated text
 * panels, the title and the date text, and a table with an optional header row. The table gets one
 * or two rows per article plus subtitle rows, and user-defined footer rows come last. Layout
 * values live in a 1000-unit design space and are scaled to the slide by _SlideWidth and
 * _SlideHeight. The main loop only records each spanning subtitle's anchor row and counts the
 * article rows under it in dic_sel_subtitle; the later pass turns those counts into row spans and
 * border overrides, so it must run after every row exists.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace TelriTix
{
    public partial class ContentsTable : INotifyPropertyChanged
    {
        /// <summary>
        /// Fills pPPTSlide in place from this instance's layout settings and from window.scrapData.
        /// sukgan_exist and gapan_exist only choose the label for the %%JOSUKGA%% and %%JOSUK%%
        /// placeholders. The rows are appended to the table in the same order as colScrap after
        /// filtering and sorting, so that order is the order on the slide.
        /// </summary>
        public void MakeSlides(ref FileGenerator.PresentationGenerator.CPPTSlide pPPTSlide, ref ContentsTable _ContentsTable, bool sukgan_exist, bool gapan_exist)
        {
            // 게재정보가 없으면 게재정보장표를 생성하지 말아라.
            if (window.scrapData.colOnScrapPageArticle.Count == 0)
            {
                // Returning here happens before colScrap is cleared, so colScrap keeps whatever an
                // earlier call built and nothing at all is added to the slide.
                return;
            }
            // Both flags start false in every call, so the title block and the date block below
            // each run exactly once per call.
            bool DoneLoadTableDateText = false;
            bool DoneLoadTableMainTitleText = false;
            INI ini_setting = new INI("Setting", window.ui.strID);
            // Settings are read per user ID. An empty TableContentDate keeps the current time. Any
            // other value goes through Convert.ToDateTime with the current culture, which throws
            // FormatException on text it cannot parse, before anything has been drawn.
            string strDate = ini_setting.GetString("SaveOption", "TableContentDate");
            // tmpDate feeds the date placeholders of the panels, the title, the date text and the
            // footer items; article cells use each article's own date_table instead.
            DateTime tmpDate = DateTime.Now;
            if (strDate != "")
            {
                tmpDate = Convert.ToDateTime(strDate);
            }
            //2013.03.27
            // 2개 이상의 매체에서 중복된 경우를 제거함.
            this.colScrap.Clear();
            // Only consecutive repeats are dropped. An article is kept unless its date, title and
            // media name all equal those of the last article kept. For the sequence A, B, A both A
            // entries stay. Hidden articles are skipped without updating the remembered values, so
            // A, hidden, A keeps a single A.
            string strPrevDate = "";
            string strPrevTitle = "";
            string strPrevMediaName = "";
            foreach (FennevelArticle da in window.scrapData.colOnScrapPageArticle)
            {
                if (da.IsHideInTable) continue;
                if (strPrevDate != da.date_table || strPrevTitle != da.title_table || strPrevMediaName != da.medianame_table)
                {
                    this.colScrap.Add(da);
                    strPrevDate = da.date_table;
                    strPrevTitle = da.title_table;
                    strPrevMediaName = da.medianame_table;
                }
            }
            //200508 매체 정렬유무, 정렬순서 반영 추가
            if (EnableMediaSort)
            {
                // A second INI handle on the same per-user settings; Media/Order holds the user's
                // chosen media codes in display order.
                INI iniSetting = new INI("Setting", window.ui.strID);
                string SelectedMediaCode = iniSetting.GetString("Media", "Order");
                // The custom order is used only when the user option is on and the stored list is
                // non-empty; otherwise the else branch sorts all articles by media name alone.
                if (window.setting.bUserMediaOrderEnable && SelectedMediaCode != "")   // 1. 표출할 매체 선정/순서에 따른 케이스
                {
                    List<FennevelArticle> colMatchedMediaArticle = new List<FennevelArticle>();
                    List<FennevelArticle> colUnMatchedMediaArticle = new List<FennevelArticle>();
                    List<FennevelArticle> colSortedArticle = new List<FennevelArticle>();
                    // Codes are separated by '|' and empty pieces are removed, so a value such as
                    // "x||y|" yields exactly two codes.
                    string[] mediaCodeStrList = SelectedMediaCode.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
                    List<string> colSelectedMediaName = new List<string>();
                    foreach (string strMediaCode in mediaCodeStrList)
                    {
                        try
                        {
                            // The dictionary indexer throws KeyNotFoundException for an unknown
                            // code. The exception is only traced, so that code is left out of the
                            // order and its articles end up in the unselected group.
                            colSelectedMediaName.Add(window.MediaData.dicCodeMediaName[strMediaCode]);
                        }
                        catch (Exception e)
                        {
                            Trace.WriteLine(e.Message);
                        }
                    }
                    foreach (FennevelArticle da in colScrap) // 1.1 선택 매체 vs. 미선택 매체 분리
                    {
                        // Membership is an exact, case-sensitive string match between the display
                        // name mapped from the code and the article's medianame_table.
                        if (colSelectedMediaName.IndexOf(da.medianame_table) != -1)
                        {
                            colMatchedMediaArticle.Add(da);
                        }
                        else
                        {
                            colUnMatchedMediaArticle.Add(da);
                        }
                    }
                    // The outer loop follows the user's order, so every article of the first
                    // selected media comes before any of the second. Within one media the articles
                    // keep the order they had in colScrap after de-duplication.
                    foreach (string strMediaName in colSelectedMediaName) // 1.2 매체별 기사 순서배열
                    {
                        foreach (FennevelArticle da in colMatchedMediaArticle)
                        {
                            if (strMediaName == da.medianame_table)
                                colSortedArticle.Add(da);
                        }
                    }
                    // List.Sort is not stable, so unselected articles that compare equal under
                    // FennevelArticleMediaNameComparer may swap places relative to each other.
                    colUnMatchedMediaArticle.Sort(new FennevelArticleMediaNameComparer());  // 1.3 미선택 매체 순으로 저장하여 추가
                    // colScrap is rebuilt as the selected media in user order followed by the
                    // sorted unselected media.
                    colScrap.Clear();
                    foreach (FennevelArticle da in colSortedArticle)
                    {
                        colScrap.Add(da);
                    }
                    foreach (FennevelArticle da in colUnMatchedMediaArticle)
                    {
                        // Subtitle entries are dropped only from the unselected group; subtitle
                        // entries whose media is among the selected ones stay in colScrap.
                        if (da.bIsSubtitle == false)    // 1.4 소제목은 건너뜀
                        {
                            colScrap.Add(da);
                        }
                    }

                    colMatchedMediaArticle.Clear();
                    colMatchedMediaArticle = null;
                    colUnMatchedMediaArticle.Clear();
                    colUnMatchedMediaArticle = null;
                    colSortedArticle.Clear();
                    colSortedArticle = null;
                }
                else  // 2. 단순 매체명 가나다순 정렬 케이스
                {
                    // The copy lets colScrap be cleared and refilled while the sorted list is
                    // read.
                    List<FennevelArticle> colSortedArticle = new List<FennevelArticle>();
                    foreach (FennevelArticle da in colScrap)
                    {
                        colSortedArticle.Add(da);
                    }
                    colSortedArticle.Sort(new FennevelArticleMediaNameComparer());
                    colScrap.Clear();
                    foreach (FennevelArticle da in colSortedArticle)
                    {
                        // In this branch every subtitle entry is removed. When EnableMediaSort is
                        // off neither branch runs, and subtitle entries remain in colScrap for the
                        // main loop.
                        if (da.bIsSubtitle == false)
                        {
                            colScrap.Add(da);
                        }
                    }
                    colSortedArticle.Clear();
                    colSortedArticle = null;
                }
            }


            // Design coordinates run from 0 to 1000 across the slide. With m_slideWidth 12000,
            // _SlideWidth is 12, and a panel left of 100 lands at 1200 slide units.
            double _SlideWidth = pPPTSlide.m_slideWidth / 1000.0;
            double _SlideHeight = pPPTSlide.m_slideHeight / 1000.0;
            // Border thicknesses are stored relative to a 1122-unit height. With m_slideHeight
            // 11220 the scale is 10, so a 1-unit line becomes 10.
            double _LineThicknessScale = pPPTSlide.m_slideHeight / 1122.0;
            double _RotateHeight = 1;
            // When the rotate flag equals 1, the vertical and line scales are taken from the width
            // instead of the height. _RotateHeight holds the height-to-width ratio; only the
            // footer item font size uses it.
            if (pPPTSlide.m_bRotate.Equals(1))
            {
                _SlideHeight = pPPTSlide.m_slideWidth / 1000.0;
                _LineThicknessScale = pPPTSlide.m_slideWidth / 1122.0;
                _RotateHeight = (pPPTSlide.m_slideHeight / pPPTSlide.m_slideWidth);
            }
            // Feeds %%INDEX%% in article cells. It starts at 1 and advances only for rows that are
            // kept, not for rows that turn into subtitle anchors.
            int curArticleIndex = 1; //이거 추가 2014.09.22
            //배경 그림들 그리기
            foreach (ContentsTableBackgroundPanel ctbp in listBackPanel)
            {
                // break, not continue: the first panel flagged for the last page only ends the
                // loop, so no panel after it is drawn, whether flagged or not.
                if (ctbp.bIsLastPageOnly) break;
                // A panel with an image name is a picture; a panel with an empty name is a text
                // panel whose Contents gets placeholder substitution.
                if (ctbp.strBackImageName != "")
                {
                    // Images are looked up under the current table folder's Image subfolder; a
                    // missing file is skipped silently.
                    string background_image_path = CurTableFolder + Path.DirectorySeparatorChar + "Image" + Path.DirectorySeparatorChar + ctbp.strBackImageName;
                    if (File.Exists(background_image_path))
                    {
                        // The bitmap is opened only to read its pixel width and height for
                        // AddPicture, which receives the file path. Image.FromFile throws if the
                        // file is not an image format GDI+ can read.
                        System.Drawing.Image background_image = System.Drawing.Image.FromFile(background_image_path);
                        if (background_image != null)
                        {
                            int width = 0;
                            int height = 0;
                            width = background_image.Width;
                            height = background_image.Height;
                            if (width > 0 && height > 0)
                            {
                                // Each panel rectangle is in 0..1000 design units. Left and width
                                // scale by _SlideWidth, top and height by _SlideHeight.
                                double left = ctbp.rtPosition.Left * _SlideWidth;
                                double top = ctbp.rtPosition.Top * _SlideHeight;
                                double img_width = ctbp.rtPosition.Width * _SlideWidth;
                                double img_height = ctbp.rtPosition.Height * _SlideHeight;
                                pPPTSlide.AddPicture(background_image_path, new Rect(left, top, img_width, img_height),
                                                width, height, "jpg", false, false, "", 0, false, 0);
                            }
                        }
                    }
                }
                else
                {
                    // Each token is a complete %%...%% string, so a shorter token such as %%MM%%
                    // cannot match inside %%MMM%%, and the order of these Replace calls does not
                    // change the result.
                    string strContents = ctbp.Contents;
                    strContents = strContents.Replace("%%날짜%%", tmpDate.ToString("yyyy년 MM월 dd일"));
                    strContents = strContents.Replace("%%YYYY%%", tmpDate.ToString("yyyy"));
                    strContents = strContents.Replace("%%YY%%", tmpDate.ToString("yy"));
                    strContents = strContents.Replace("%%MM%%", tmpDate.ToString("MM"));
                    // en-US gives the abbreviated English month name, for example "Mar" for March.
                    strContents = strContents.Replace("%%MMM%%", tmpDate.ToString("MMM", new CultureInfo("en-US"))); //2015.04.24
                    // The leading % makes "M" a one-letter custom format. Month 3 becomes "3"
                    // rather than "03"; a bare "M" string would be read as the standard month-day
                    // pattern.
                    strContents = strContents.Replace("%%M%%", tmpDate.ToString("%M"));
                    strContents = strContents.Replace("%%DD%%", tmpDate.ToString("dd"));
                    strContents = strContents.Replace("%%D%%", tmpDate.ToString("%d"));
                    // ko-KR "ddd" gives the abbreviated Korean weekday name, and the trailing
                    // characters in the format string are output as literal text.
                    strContents = strContents.Replace("%%요일%%", tmpDate.ToString("ddd요일", new CultureInfo("ko-KR")));
                    strContents = strContents.Replace("%%WEEK%%", tmpDate.ToString("ddd", new CultureInfo("ko-KR")));
                    strContents = strContents.Replace("%%WK%%", tmpDate.ToString("ddd", new CultureInfo("ko-KR")));
                    // The three weekday tokens differ only in culture: en-US gives an abbreviated
                    // English name such as "Mon", and ja-JP gives the Japanese abbreviated form.
                    strContents = strContents.Replace("%%WE%%", tmpDate.ToString("ddd", new CultureInfo("en-US")));
                    strContents = strContents.Replace("%%WH%%", tmpDate.ToString("ddd", new CultureInfo("ja-JP")));
                    //2013.03.15  %%JOSUKGA%% => {조석간 또는 가판}
                    if (gapan_exist)
                    {
                        // gapan_exist takes precedence over sukgan_exist, and the third label is
                        // used when neither is set. %%JOSUK%% below ignores gapan_exist and has
                        // only two outcomes.
                        strContents = strContents.Replace("%%JOSUKGA%%", "가판");
                    }
                    else if (sukgan_exist)
                    {
                        strContents = strContents.Replace("%%JOSUKGA%%", "석간");
                    }
                    else
                    {
                        strContents = strContents.Replace("%%JOSUKGA%%", "조간");
                    }
                    //2013.11.07 %%JOSUK%% => {조석간}
                    if (sukgan_exist)
                    {
                        strContents = strContents.Replace("%%JOSUK%%", "석간");
                    }
                    else
                    {
                        strContents = strContents.Replace("%%JOSUK%%", "조간");
                    }
                    //2013.03.27 %%JOSUKGA_T%% => 현재시간에 따른 {조석간 또는 가판}
                    DateTime NowTime = DateTime.Now;
                    // The wall clock at generation time decides these labels, not tmpDate. Hours 0
                    // to 11 pick the first label, 12 to 16 the second and 17 to 23 the third. At
                    // 14:30 Hour is 14, so %%JOSUKGA_T%% and %%JOSUK_T%% both get the second
                    // label.
                    int cur_hour = NowTime.Hour;
                    if (cur_hour < 12) //12시 전
                        strContents = strContents.Replace("%%JOSUKGA_T%%", "조간");
                    else if (cur_hour < 17) //12시 이후 17시 전
                        strContents = strContents.Replace("%%JOSUKGA_T%%", "석간");
                    else
                        strContents = strContents.Replace("%%JOSUKGA_T%%", "가판");
                    //2013.11.07 %%JOSUK_T%% => 현재시간에 따른 {조석간}
                    if (cur_hour < 12) //12시 전
                        strContents = strContents.Replace("%%JOSUK_T%%", "조간");
                    else //12시 이후
                        strContents = strContents.Replace("%%JOSUK_T%%", "석간");

                    // Alignment code passed to AddText: 0 left, 1 center, 2 right. Any other
                    // TextAlignment, such as Justify, falls back to 0.
                    int align = 0;
                    if (ctbp.ContentsAlign == TextAlignment.Right)
                        align = 2;
                    else if (ctbp.ContentsAlign == TextAlignment.Center)
                        align = 1;
                    // Text panels never get an underline or an underline border; the border
                    // Thickness passed below is all zero.
                    bool underline = false;
                    System.Windows.Rect rect = new Rect(ctbp.rtPosition.Left * _SlideWidth, ctbp.rtPosition.Top * _SlideHeight,
                                                        ctbp.rtPosition.Width * _SlideWidth, ctbp.rtPosition.Height * _SlideHeight);

                    // Font size is Size * _SlideWidth / 100, so a size of 10 on a 12000-wide slide
                    // gives 1.2. Panels are always vertically centered; GetHashCode on the enum
                    // yields its underlying integer value.
                    pPPTSlide.AddText(rect, ctbp.ContentsFont.FontFamily.Name, strContents, ctbp.ContentsColor.R, ctbp.ContentsColor.G, ctbp.ContentsColor.B,
                                      ctbp.ContentsFont.Bold, underline, ctbp.ContentsFont.Italic, (ctbp.ContentsFont.Size * _SlideWidth) / 100.0, align, VerticalAlignment.Center.GetHashCode(),
                                      false, 0, 255, 255, 255, new Thickness(0, 0, 0, 0), 0, 0, 0);
                }
            }

            // 제목 그리기
            if (DoneLoadTableMainTitleText == false)
            {
                // The title uses the same placeholder set and the same edition rules as the text
                // panels above.
                DoneLoadTableMainTitleText = true;
                //제목
                string str_title = MainTitleText;
                str_title = str_title.Replace("%%날짜%%", tmpDate.ToString("yyyy년 MM월 dd일"));
                str_title = str_title.Replace("%%YYYY%%", tmpDate.ToString("yyyy"));
                str_title = str_title.Replace("%%YY%%", tmpDate.ToString("yy"));
                str_title = str_title.Replace("%%MM%%", tmpDate.ToString("MM"));
                str_title = str_title.Replace("%%MMM%%", tmpDate.ToString("MMM", new CultureInfo("en-US"))); //2015.04.24
                str_title = str_title.Replace("%%M%%", tmpDate.ToString("%M"));
                str_title = str_title.Replace("%%DD%%", tmpDate.ToString("dd"));
                str_title = str_title.Replace("%%D%%", tmpDate.ToString("%d"));
                str_title = str_title.Replace("%%요일%%", tmpDate.ToString("ddd요일", new CultureInfo("ko-KR")));
                str_title = str_title.Replace("%%WEEK%%", tmpDate.ToString("ddd", new CultureInfo("ko-KR")));
                str_title = str_title.Replace("%%WK%%", tmpDate.ToString("ddd", new CultureInfo("ko-KR")));
                str_title = str_title.Replace("%%WE%%", tmpDate.ToString("ddd", new CultureInfo("en-US")));
                str_title = str_title.Replace("%%WH%%", tmpDate.ToString("ddd", new CultureInfo("ja-JP")));
                //2013.03.15  %%JOSUKGA%% => {조석간 또는 가판}
                if (gapan_exist)
                {
                    str_title = str_title.Replace("%%JOSUKGA%%", "가판");
                }
                else if (sukgan_exist)
                {
                    str_title = str_title.Replace("%%JOSUKGA%%", "석간");
                }
                else
                {
                    str_title = str_title.Replace("%%JOSUKGA%%", "조간");
                }
                //2013.11.07 %%JOSUK%% => {조석간}
                if (sukgan_exist)
                {
                    str_title = str_title.Replace("%%JOSUK%%", "석간");
                }
                else
                {
                    str_title = str_title.Replace("%%JOSUK%%", "조간");
                }
                //2013.03.27 %%JOSUKGA_T%% => 현재시간에 따른 {조석간 또는 가판}
                DateTime curTime = DateTime.Now;
                int cur_hour = curTime.Hour;
                if (cur_hour < 12) //12시 전
                    str_title = str_title.Replace("%%JOSUKGA_T%%", "조간");
                else if (cur_hour < 17) //12시 이후 17시 전
                    str_title = str_title.Replace("%%JOSUKGA_T%%", "석간");
                else
                    str_title = str_title.Replace("%%JOSUKGA_T%%", "가판");
                //2013.11.07 %%JOSUK_T%% => 현재시간에 따른 {조석간}
                if (cur_hour < 12) //12시 전
                    str_title = str_title.Replace("%%JOSUK_T%%", "조간");
                else //12시 이후
                    str_title = str_title.Replace("%%JOSUK_T%%", "석간");

                //2017.10.16 %%조석간%% => 현재시간에 따른 {조석간 또는 가판}
                if (window.ui.strID == "mivinia") //추가
                {
                    // For one specific user ID only, a plain word in the title, not a %%-token, is
                    // replaced anywhere it occurs by a time-of-day label using the same 12 and 17
                    // hour cutoffs.
                    if (cur_hour < 12) //12시 전
                        str_title = str_title.Replace("조석간", "조간");
                    else if (cur_hour < 17) //12시 이후 17시 전
                        str_title = str_title.Replace("조석간", "석간");
                    else
                        str_title = str_title.Replace("조석간", "가판");
                }

                // Text alignment inside the title box, coded like the panels: 0 left, 1 center, 2
                // right.
                int align = 0;
                if (MainTitleTextAlign == TextAlignment.Right)
                    align = 2;
                else if (MainTitleTextAlign == TextAlignment.Center)
                    align = 1;
                bool underline = false;
                // The decoration setting is stored as a string, and only the exact value "1" turns
                // underlining on.
                if (MainTitleTxtDeco == "1")
                    underline = true;

                // nHAlign places the title box itself on the slide, separately from how text is
                // aligned inside it.
                int nHAlign = 0;
                if (MainTitleHAlign == HorizontalAlignment.Center)
                    nHAlign = 1;
                else if (MainTitleHAlign == HorizontalAlignment.Right)
                    nHAlign = 2;

                // With Left 50, Right 50 and Width 600, centering gives (1000 - 50 - 50 - 600) / 2
                // + 50 = 200, and right alignment gives 1000 - 600 - 50 = 350. Left alignment uses
                // Left unchanged. These are design units, scaled just below.
                double posleft = MainTitleMargin.Left;
                if (nHAlign == 1)
                {
                    double gab = (1000 - MainTitleMargin.Left) - MainTitleMargin.Right;
                    posleft = (gab - MainTitleSize.Width) / 2;
                    posleft = posleft + MainTitleMargin.Left;
                }
                else if (nHAlign == 2)
                {
                    posleft = (1000 - MainTitleSize.Width) - MainTitleMargin.Right;
                }

                // Only the horizontal position depends on alignment; the top comes directly from
                // MainTitleMargin.Top.
                Rect r_title = new Rect(posleft * _SlideWidth, MainTitleMargin.Top * _SlideHeight, MainTitleSize.Width * _SlideWidth, MainTitleSize.Height * _SlideHeight);

                // Title and date fonts are shrunk to 85% of the scaled size, unlike panel and cell
                // text. Size 20 with _SlideWidth 12 gives 20 * 12 / 100 * 0.85, about 2.04.
                double title_size = (MainTitleFont.Size * _SlideWidth / 100.0) * 0.85f;
                // The title's underline is passed as a bottom-only border Thickness scaled by
                // _LineThicknessScale, in the title's own underline color.
                pPPTSlide.AddText(r_title, MainTitleFont.FontFamily.Name, str_title, MainTitleFontColor.R, MainTitleFontColor.G, MainTitleFontColor.B,
                                  MainTitleFont.Bold, underline, MainTitleFont.Italic, title_size, align, MainTitleVAlign.GetHashCode(), false, 0,
                                  MainTitleUnderLineColor.R, MainTitleUnderLineColor.G, MainTitleUnderLineColor.B, new Thickness(0, 0, 0, (MainTitleUnderLineThickness.Bottom * _LineThicknessScale)), 0, 0, 0);
            }

            // 2013.03.11 테이블 날짜 추가
            if (DoneLoadTableDateText == false)
            {
                DoneLoadTableDateText = true;
                string str_date = DateFormat;
                // The date box sits below the title band: its top is the title height plus the
                // date's own top margin, both scaled by _SlideHeight.
                double top = MainTitleHeight * _SlideHeight;
                str_date = str_date.Replace("%%날짜%%", tmpDate.ToString("yyyy년 MM월 dd일"));
                str_date = str_date.Replace("%%YYYY%%", tmpDate.ToString("yyyy"));
                str_date = str_date.Replace("%%YY%%", tmpDate.ToString("yy"));
                str_date = str_date.Replace("%%MM%%", tmpDate.ToString("MM"));
                str_date = str_date.Replace("%%MMM%%", tmpDate.ToString("MMM", new CultureInfo("en-US"))); //2015.04.24
                str_date = str_date.Replace("%%M%%", tmpDate.ToString("%M"));
                str_date = str_date.Replace("%%DD%%", tmpDate.ToString("dd"));
                str_date = str_date.Replace("%%D%%", tmpDate.ToString("%d"));
                str_date = str_date.Replace("%%요일%%", tmpDate.ToString("ddd요일", new CultureInfo("ko-KR")));
                str_date = str_date.Replace("%%WEEK%%", tmpDate.ToString("ddd", new CultureInfo("ko-KR")));
                str_date = str_date.Replace("%%WK%%", tmpDate.ToString("ddd", new CultureInfo("ko-KR")));
                str_date = str_date.Replace("%%WE%%", tmpDate.ToString("ddd", new CultureInfo("en-US")));
                str_date = str_date.Replace("%%WH%%", tmpDate.ToString("ddd", new CultureInfo("ja-JP")));
                //2013.03.15  %%JOSUKGA%% => {조석간 또는 가판}
                if (gapan_exist)
                {
                    str_date = str_date.Replace("%%JOSUKGA%%", "가판");
                }
                else if (sukgan_exist)
                {
                    str_date = str_date.Replace("%%JOSUKGA%%", "석간");
                }
                else
                {
                    str_date = str_date.Replace("%%JOSUKGA%%", "조간");
                }
                //2013.11.07 %%JOSUK%% => {조석간}
                if (sukgan_exist)
                {
                    str_date = str_date.Replace("%%JOSUK%%", "석간");
                }
                else
                {
                    str_date = str_date.Replace("%%JOSUK%%", "조간");
                }
                //2013.03.27 %%JOSUKGA_T%% => 현재시간에 따른 {조석간 또는 가판}
                DateTime curTime = DateTime.Now;
                int cur_hour = curTime.Hour;
                if (cur_hour < 12) //12시 전
                    str_date = str_date.Replace("%%JOSUKGA_T%%", "조간");
                else if (cur_hour < 17) //12시 이후 17시 전
                    str_date = str_date.Replace("%%JOSUKGA_T%%", "석간");
                else
                    str_date = str_date.Replace("%%JOSUKGA_T%%", "가판");
                //2013.11.07 %%JOSUK_T%% => 현재시간에 따른 {조석간}
                if (cur_hour < 12) //12시 전
                    str_date = str_date.Replace("%%JOSUK_T%%", "조간");
                else //12시 이후
                    str_date = str_date.Replace("%%JOSUK_T%%", "석간");

                // Alignment, underline and horizontal placement follow the same rules and
                // 1000-unit arithmetic as the title block.
                int align = 0;
                if (DateTextAlign == TextAlignment.Right)
                    align = 2;
                else if (DateTextAlign == TextAlignment.Center)
                    align = 1;
                bool underline = false;
                if (DateTxtDeco == "1")
                    underline = true;

                int nHAlign = 0;
                if (DateHAlign == HorizontalAlignment.Center)
                    nHAlign = 1;
                else if (DateHAlign == HorizontalAlignment.Right)
                    nHAlign = 2;

                double posleft = DateMargin.Left;
                if (nHAlign == 1)
                {
                    double gab = (1000 - DateMargin.Left) - DateMargin.Right;
                    posleft = (gab - DateSize.Width) / 2;
                    posleft = posleft + DateMargin.Left;
                }
                else if (nHAlign == 2)
                {
                    posleft = (1000 - DateSize.Width) - DateMargin.Right;
                }

                // Same 85% reduction as the title: DateFont.Size 15 with _SlideWidth 12 gives
                // about 1.53.
                double size = (DateFont.Size * _SlideWidth / 100.0) * 0.85f;
                pPPTSlide.AddText(new Rect(posleft * _SlideWidth, (top + DateMargin.Top * _SlideHeight), DateSize.Width * _SlideWidth, DateSize.Height * _SlideHeight),
                                        DateFont.FontFamily.Name, str_date, DateFontColor.R, DateFontColor.G, DateFontColor.B,
                                        DateFont.Bold, underline, DateFont.Italic, size, align, DateVAlign.GetHashCode(), false, 0, 0, 0, 0,
                                        new Thickness(0, 0, 0, 0), 0, 0, 0);
            }
            // 주테두리 두께가 1초과인 경우 구분선을 주색상으로 하도록 함. 2012.10.23
            bool bIsMainBorder2 = false;
            // Only the left border thickness is tested; a value above 1 switches the table's
            // separators to the main border style.
            if (TableBorderThickness.Left > 1)
            {
                bIsMainBorder2 = true;
            }
            // The table starts at x 0 and below the title and date bands. Its width is the full
            // slide width minus the scaled left and right margins, which are also passed on
            // separately.
            FileGenerator.PresentationGenerator.cPPTTable cc = pPPTSlide.AddTable(0.0f, (float)(MainTitleHeight * _SlideHeight + DateHeight * _SlideHeight),
                (float)(pPPTSlide.m_slideWidth - (TableMargin.Left + TableMargin.Right) * _SlideWidth),
                (float)(TableMargin.Left * _SlideWidth), (float)(TableMargin.Top * _SlideHeight),
                (float)(TableMargin.Right * _SlideWidth), (float)(TableMargin.Bottom * _SlideHeight), bIsMainBorder2,
                new Thickness((TableBorderThickness.Left * _LineThicknessScale), (TableBorderThickness.Top * _LineThicknessScale),
                (TableBorderThickness.Right * _LineThicknessScale), (TableBorderThickness.Bottom * _LineThicknessScale)),
                TableBorderColor.R, TableBorderColor.G, TableBorderColor.B);
            // onscrap_row_num counts only the header row, 0 or 1. onscrap_real_num counts the
            // header plus every colScrap entry that produced rows. The two are equal only until
            // the first content row is added.
            int onscrap_row_num = 0;
            int onscrap_real_num = 0;
            // 테이크 컬럼 갯수 Count의 경우 0인 요소도 포함되어 있기때문에 따로 계산해줌
            cc.maxCol = colArticleCell.Count(x => x.CellHide == false && !x.CellWidth.Equals(0));
            if (HeaderVisible)
            {
                // Header row height is in design units scaled by _SlideHeight; its bottom line
                // uses the header's own color and thickness.
                FileGenerator.PresentationGenerator.cPPTTable.cPPTRow pRow = cc.AddRow((float)(HeaderHeight * _SlideHeight),
                    HeaderBackGroundColor.R, HeaderBackGroundColor.G, HeaderBackGroundColor.B,
                    HeaderBottomLineColor.R, HeaderBottomLineColor.G, HeaderBottomLineColor.B,
                    new Thickness((HeaderBottomLineThickness.Left * _LineThicknessScale), (HeaderBottomLineThickness.Top * _LineThicknessScale),
                    (HeaderBottomLineThickness.Right * _LineThicknessScale), (HeaderBottomLineThickness.Bottom * _LineThicknessScale)), false,
                    "", "", 0, 0, 0, new Thickness(), false);
                foreach (ContentsTableColumnHeader ctch in colHeader)
                {
                    // Header cells are skipped by the same rules as article cells, so the header
                    // columns stay aligned with the content columns.
                    if (ctch.HeaderHide) continue;
                    if (ctch.HeaderWidth == 0) continue;
                    double size = ctch.HeaderWidth * _SlideWidth;
                    int align = 0;
                    if (ctch.HeaderHAlign == HorizontalAlignment.Right)
                        align = 2;
                    else if (ctch.HeaderHAlign == HorizontalAlignment.Center)
                        align = 1;
                    // For one specific user ID the header cells pass 3 where every other cell call
                    // in this method passes 2.
                    if(window.ui.strID == "mivinia")//추가
                    {
                        pRow.AddCell(size, ctch.HeaderText, (ctch.HeaderFont.Size * _SlideWidth) / 100.0, ctch.HeaderFont.Name,
                                 ctch.HeaderFontColor.R, ctch.HeaderFontColor.G, ctch.HeaderFontColor.B, align, ctch.HeaderFont.Bold, false, 3,
                                 HeaderSeparatorColor.R, HeaderSeparatorColor.G, HeaderSeparatorColor.B,
                                 new Thickness((HeaderSeparatorThickness.Left * _LineThicknessScale), (HeaderSeparatorThickness.Top * _LineThicknessScale),
                                 (HeaderSeparatorThickness.Right * _LineThicknessScale), (HeaderSeparatorThickness.Bottom * _LineThicknessScale)), false, "", true);
                    }
                    else
                    {
                        pRow.AddCell(size, ctch.HeaderText, (ctch.HeaderFont.Size * _SlideWidth) / 100.0, ctch.HeaderFont.Name,
                                 ctch.HeaderFontColor.R, ctch.HeaderFontColor.G, ctch.HeaderFontColor.B, align, ctch.HeaderFont.Bold, false, 2,
                                 HeaderSeparatorColor.R, HeaderSeparatorColor.G, HeaderSeparatorColor.B,
                                 new Thickness((HeaderSeparatorThickness.Left * _LineThicknessScale), (HeaderSeparatorThickness.Top * _LineThicknessScale),
                                 (HeaderSeparatorThickness.Right * _LineThicknessScale), (HeaderSeparatorThickness.Bottom * _LineThicknessScale)), false, "", true);
                    }
                }
                // After a visible header both counters are 1, so index 1 is the first content row.
                // The span pass compares anchor rows against onscrap_row_num to find the row
                // directly under the header.
                onscrap_row_num++;
                onscrap_real_num++;
            }

            // 2015.09.08
            string tmpMediName = "";
            // Maps a subtitle title to [row index, display text, column index, article-row count].
            // The count starts at 0 and is raised in place as articles follow. The Last() and
            // ElementAt() lookups treat enumeration order as insertion order; nothing is removed
            // from this dictionary.
            Dictionary<string, object[]> dic_sel_subtitle = new Dictionary<string, object[]>();

            foreach (FennevelArticle da in colScrap)
            {
                bool bIsSameMedia = false;
                // With EnableSameMediaHide on, a run of articles from one media shows the name or
                // logo only on its first row. The check runs before the subtitle branch, so
                // subtitle entries also update tmpMediName.
                if (tmpMediName == da.medianame_table && EnableSameMediaHide == true)
                    bIsSameMedia = true;
                else
                    tmpMediName = da.medianame_table;

                //소제목일 경우는 매체별 필터링에서 제외시킨다.
                if (da.ParentArticle.nArticleMode == ArticleMode.SubTitle &&
                    ((da.se_subtitle.nSubLevel.Equals(1) && !EnableSpanSubtitleGroup) || (da.se_subtitle.nSubLevel.Equals(2) && !EnableSpanSubtitle)))
                {
                    //소제목은, 세부항목에서 설정한 시작점 ~ 끝점 "매체" 영역만큼 2DEP 기사에 렌더되게 해야함
                    int GroupAlign = 0;
                    // Only subtitles whose level is not set to span come here: level 1 while
                    // EnableSpanSubtitleGroup is off, and level 2 while EnableSpanSubtitle is off.
                    // Each becomes a full-width row of its own instead of a merged cell.
                    string subtitle_temp = "";

                    // Level 1 uses the group height; every other level uses the subtitle height.
                    double tmpSubtitleHeight = da.se_subtitle.nSubLevel == 1 ? SubtitleGroupHeight : SubtitleHeight;
                    // A zero height drops the subtitle completely: no row is added, no dictionary
                    // entry is made and onscrap_real_num is not advanced.
                    if (tmpSubtitleHeight.Equals(0)) continue;
                    if (da.se_subtitle.nSubLevel.Equals(1))
                    {
                        if (SubtitleGroupHAlign == HorizontalAlignment.Right)
                            GroupAlign = 2;
                        else if (SubtitleGroupHAlign == HorizontalAlignment.Center)
                            GroupAlign = 1;
                        // The last argument is true only when nothing has been added since the
                        // header, that is, when this subtitle is the first content row.
                        FileGenerator.PresentationGenerator.cPPTTable.cPPTRow pSubRow = cc.AddRow((float)(SubtitleGroupHeight * _SlideHeight),
                                  SubtitleGroupBackGroundColor.R, SubtitleGroupBackGroundColor.G, SubtitleGroupBackGroundColor.B,
                                  SubtitleGroupBottomLineColor.R, SubtitleGroupBottomLineColor.G, SubtitleGroupBottomLineColor.B,
                                  new Thickness((SubtitleGroupBottomLineThickness.Left * _LineThicknessScale), (SubtitleGroupBottomLineThickness.Top * _LineThicknessScale),
                                  (SubtitleGroupBottomLineThickness.Right * _LineThicknessScale), (SubtitleGroupBottomLineThickness.Bottom * _LineThicknessScale)), true, "", "",
                                  SubtitleGroupTopLineColor.R, SubtitleGroupTopLineColor.G, SubtitleGroupTopLineColor.B,
                                  new Thickness((SubtitleGroupTopLineThickness.Left * _LineThicknessScale), (SubtitleGroupTopLineThickness.Top * _LineThicknessScale),
                                  (SubtitleGroupTopLineThickness.Right * _LineThicknessScale), (SubtitleGroupTopLineThickness.Bottom * _LineThicknessScale)), (onscrap_real_num.Equals(onscrap_row_num)) ? true : false);
                        subtitle_temp = SubtitleGroupFormat;
                        subtitle_temp = subtitle_temp.Replace("%%SubtitleGroup%%", da.ParentArticle.strTitle); //이거 수정함. 20141030
                        // One cell as wide as the whole table carries the formatted title; n_SType
                        // 1 marks it as a group-level subtitle cell.
                        pSubRow.AddCell(cc.Width, subtitle_temp, (SubtitleGroupFont.Size * _SlideWidth) / 100.0, SubtitleGroupFont.Name,
                                 SubtitleGroupFontColor.R, SubtitleGroupFontColor.G, SubtitleGroupFontColor.B, GroupAlign, SubtitleGroupFont.Bold, true, 2,
                                 0, 0, 0, new Thickness(), false, "", false);
                        pSubRow.m_vtCell[pSubRow.m_vtCell.Count - 1].n_SType = 1;
                    }
                    else
                    {
                        if (SubtitleHAlign == HorizontalAlignment.Right)
                            GroupAlign = 2;
                        else if (SubtitleHAlign == HorizontalAlignment.Center)
                            GroupAlign = 1;
                        FileGenerator.PresentationGenerator.cPPTTable.cPPTRow pSubRow = cc.AddRow((float)(SubtitleHeight * _SlideHeight),
                                  SubtitleBackGroundColor.R, SubtitleBackGroundColor.G, SubtitleBackGroundColor.B,
                                  SubtitleBottomLineColor.R, SubtitleBottomLineColor.G, SubtitleBottomLineColor.B,
                                  new Thickness((SubtitleBottomLineThickness.Left * _LineThicknessScale), (SubtitleBottomLineThickness.Top * _LineThicknessScale),
                                  (SubtitleBottomLineThickness.Right * _LineThicknessScale), (SubtitleBottomLineThickness.Bottom * _LineThicknessScale)), true, "", "",
                                  SubtitleTopLineColor.R, SubtitleTopLineColor.G, SubtitleTopLineColor.B,
                                  new Thickness((SubtitleTopLineThickness.Left * _LineThicknessScale), (SubtitleTopLineThickness.Top * _LineThicknessScale),
                                  (SubtitleTopLineThickness.Right * _LineThicknessScale), (SubtitleTopLineThickness.Bottom * _LineThicknessScale)), (onscrap_real_num.Equals(onscrap_row_num)) ? true : false);
                        subtitle_temp = SubtitleFormat;
                        subtitle_temp = subtitle_temp.Replace("%%Subtitle%%", da.ParentArticle.strTitle); //이거 수정함. 20141030
                        pSubRow.AddCell(cc.Width, subtitle_temp, (SubtitleFont.Size * _SlideWidth) / 100.0, SubtitleFont.Name,
                                 SubtitleFontColor.R, SubtitleFontColor.G, SubtitleFontColor.B, GroupAlign, SubtitleFont.Bold, true, 2,
                                 0, 0, 0, new Thickness(), false, "", false);
                        // n_SType 2 marks the cell as a second-level subtitle, to tell it apart
                        // from the group cell above.
                        pSubRow.m_vtCell[pSubRow.m_vtCell.Count - 1].n_SType = 2;
                    }
                    // The first subtitle with a given parent title wins; later ones with the same
                    // title keep the earlier entry. The column index is -1 if no header has an
                    // nType equal to the level.
                    if (!dic_sel_subtitle.Keys.Contains(da.ParentArticle.strTitle))
                    {
                        dic_sel_subtitle.Add(da.ParentArticle.strTitle, new object[] { cc.m_vtRow.Count - 1, subtitle_temp,
                            colHeader.FindIndex(x=>x.nType.Equals(da.se_subtitle.nSubLevel)), 0 });
                    }
                    // continue skips the article-row code below, so a full-width subtitle never
                    // also gets an article row.
                    onscrap_real_num++;
                    continue; //이게 없으면 위에 추가된 줄이 또추가됨
                }
                // Each article row is tagged with "A" plus the parent article's serial.
                string str_uuid = "A" + da.ParentArticle.strSerial;
                string hyperlink = "";
                // When both URLs are set, the online article URL replaces the user-made link,
                // because it is assigned second. The chosen URL is XML-escaped before it is stored
                // on the row.
                if (da.ParentArticle.strUserMakeArticleLinkURL.CompareTo("") != 0)
                    hyperlink = da.ParentArticle.strUserMakeArticleLinkURL;
                if (da.ParentArticle.strOnlineArticleURL.CompareTo("") != 0)
                    hyperlink = da.ParentArticle.strOnlineArticleURL;
                // The row is added before its cells are decided. If the cells below turn it into a
                // subtitle anchor, it is removed again.
                FileGenerator.PresentationGenerator.cPPTTable.cPPTRow pRow = cc.AddRow((float)(ContentsHeight * _SlideHeight),
                           ContentsBackGroundColor.R, ContentsBackGroundColor.G, ContentsBackGroundColor.B,
                           ContentsRowLineColor.R, ContentsRowLineColor.G, ContentsRowLineColor.B,
                           new Thickness((ContentsRowLineThickness.Left * _LineThicknessScale), (ContentsRowLineThickness.Top * _LineThicknessScale),
                           (ContentsRowLineThickness.Right * _LineThicknessScale), (ContentsRowLineThickness.Bottom * _LineThicknessScale)), false, new XmlUtil().XMLCharacterEscape(hyperlink), str_uuid, 0, 0, 0, new Thickness(), false);

                // 20150908
                // 2014.09.18
                if (dic_sel_subtitle.Count > 0 && da.bIsSubtitle == false)
                {
                    // Counting runs before the cell loop decides whether this row is kept. With
                    // entries [G level 1, S level 2] and EnableSpanSubtitle on, one article raises
                    // both S and G by 1, so the group's span also covers its subtitle's rows.
                    if (dic_sel_subtitle.Count >= 2)
                    {
                        // First throws InvalidOperationException if colSubtitle has no entry whose
                        // parent title equals the newest key.
                        var curr_subtitle = window.scrapData.colSubtitle.First(x => x.ParentArticle.strTitle.Equals(dic_sel_subtitle.Last().Key));
                        // The condition depends only on the older entry's level. The loop
                        // therefore finds the nearest earlier level-1 entry and raises only that
                        // one, and only when the newest entry is level 2.
                        for (int inum = dic_sel_subtitle.Count - 2; inum >= 0; inum--)
                        {
                            var orig_subtitle = window.scrapData.colSubtitle.First(x => x.ParentArticle.strTitle.Equals(dic_sel_subtitle.ElementAt(inum).Key));

                            if (EnableSpanSubtitle &&curr_subtitle.se_subtitle.nSubLevel.Equals(2) && orig_subtitle.se_subtitle.nSubLevel.Equals(1))
                            {
                                var cur = dic_sel_subtitle.ElementAt(inum);
                                object[] tmp = cur.Value;
                                // tmp is the array stored in the dictionary, so writing tmp[3]
                                // updates the stored count in place. The cast unboxes the count.
                                tmp[3] = (int)dic_sel_subtitle.ElementAt(inum).Value[3] + 1;
                                break;
                            }
                            else
                            {
                                continue;
                            }
                        }
                    }
                    // The newest subtitle entry is always raised by 1 for each article row that
                    // follows it.
                    var selValue = dic_sel_subtitle.Last();
                    object[] tmp1 = selValue.Value;
                    tmp1[3] = (int)dic_sel_subtitle.Last().Value[3] + 1;
                }
                // Set when a cell shows that this entry is a subtitle anchor rather than an
                // article; the row is then removed after the loop.
                bool bIsSubtitle = false;
                foreach (ContentsTableArticleCell ctac in colArticleCell)//셀 Cell 그리기
                {
                    // Hidden and zero-width cells add nothing, which keeps the cell count equal to
                    // maxCol.
                    if (ctac.CellHide) continue;
                    if (ctac.CellWidth == 0) continue;
                    double size = ctac.CellWidth * _SlideWidth;
                    int align = 0;
                    if (ctac.CellHAlign == HorizontalAlignment.Right)
                        align = 2;
                    else if (ctac.CellHAlign == HorizontalAlignment.Center)
                        align = 1;
                    string temp = ctac.CellTextFormat;
                    // %%INDEX%% is the running article number, so the first article shows 1.
                    temp = temp.Replace("%%INDEX%%", curArticleIndex.ToString());
                    bool bHighlightStr = false;
                    // Highlight colors apply only when the whole format is exactly a title token;
                    // a format such as "%%INDEX%%. %%TITLE%%" is never highlighted.
                    if (temp.CompareTo("%%TITLE%%") == 0 || temp.CompareTo("%%TITLE_LINK%%") == 0)
                    {
                        bHighlightStr = true;
                    }
                    // %%TITLE_LINK%% is turned into %%TITLE%% first, so both tokens receive the
                    // same title text.
                    temp = temp.Replace("%%TITLE_LINK%%", "%%TITLE%%");
                    temp = temp.Replace("%%TITLE%%", da.title_table);
                    //2013.05.08
                    if (temp.IndexOf("%%LINEBREAK_SUB%%") != -1)
                    {
                        // For the format "%%TITLE%%%%LINEBREAK_SUB%%%%ARTICLE_SUBTITLE%%", an
                        // empty subtitle cuts everything from the break token to the end, leaving
                        // just the title. A non-empty one becomes "title\r\nsubtitle". Without the
                        // subtitle token, the break token and everything after it are removed.
                        if (temp.IndexOf("%%ARTICLE_SUBTITLE%%") != -1)
                        {
                            if (da.subtitle_table == "")
                                temp = temp.Remove(temp.IndexOf("%%LINEBREAK_SUB%%"), temp.Length - temp.IndexOf("%%LINEBREAK_SUB%%"));
                            else
                            {
                                temp = temp.Replace("%%LINEBREAK_SUB%%", "\r\n");
                                temp = temp.Replace("%%ARTICLE_SUBTITLE%%", da.subtitle_table);
                            }
                        }
                        else
                        {
                            temp = temp.Remove(temp.IndexOf("%%LINEBREAK_SUB%%"), temp.Length - temp.IndexOf("%%LINEBREAK_SUB%%"));
                        }
                    }
                    else if (temp.IndexOf("%%ARTICLE_SUBTITLE%%") != -1)
                    {
                        // Without a break token, the article subtitle is inserted inline, and an
                        // empty subtitle simply disappears.
                        temp = temp.Replace("%%ARTICLE_SUBTITLE%%", da.subtitle_table);
                    }
                    // The media name or logo is used only when the whole format is exactly
                    // %%MEDIA%%. Mixed formats keep the literal token.
                    if (temp.CompareTo("%%MEDIA%%") == 0)
                    {
                        if (UseMediaLogo == true) // 로고사용이 체크되어 있는 경우
                        {
                            string exLogoFilePath = "";
                            // An empty path means no logo is registered for this mode and media,
                            // and the name is shown as text instead.
                            exLogoFilePath = window.exlogoinfo.GetMediaLogoFilePath(da.ParentArticle.nArticleMode, da.medianame_table);

                            if (exLogoFilePath != "")
                            {
                                if (bIsSameMedia == false)
                                {
                                    // The logo becomes an image cell, and continue skips the text
                                    // cell for this column. A repeated media under same-media
                                    // hiding gets an empty text cell instead.
                                    pRow.AddImage(size, MediaLogoHeight, ((int)LogoFillMode).ToString(), //2014.11.25
                                                    ctac.CellHAlign, ctac.CellVAlign,
                                                    new Thickness((ContentsSeparatorThickness.Left * _LineThicknessScale), (ContentsSeparatorThickness.Top * _LineThicknessScale),
                                                    (ContentsSeparatorThickness.Right * _LineThicknessScale), (ContentsSeparatorThickness.Bottom * _LineThicknessScale)), exLogoFilePath);
                                    continue;
                                }
                                else
                                {
                                    temp = temp.Replace("%%MEDIA%%", "");
                                }
                            }
                            else
                            {
                                if (bIsSameMedia == false)
                                    temp = temp.Replace("%%MEDIA%%", da.medianame_table);
                                else
                                    temp = temp.Replace("%%MEDIA%%", "");
                            }
                        }
                        else
                        {
                            if (bIsSameMedia == false)
                                temp = temp.Replace("%%MEDIA%%", da.medianame_table);
                            else
                                temp = temp.Replace("%%MEDIA%%", "");
                        }
                    }
                    // 20171016 //추가
                    if (window.ui.strID == "mivinia")
                    {
                        // For one specific user ID, a cell whose whole text equals one of these
                        // full media names is replaced by its short form. Partial matches inside
                        // longer text are left unchanged.
                        if (temp == "경향신문") { temp = "경향"; }
                        else if (temp == "국민일보") { temp = "국민"; }
                        else if (temp == "동아일보") { temp = "동아"; }
                        else if (temp == "서울신문") { temp = "서울"; }
                        else if (temp == "세계일보") { temp = "세계"; }
                        else if (temp == "아시아투데이") { temp = "아투"; }
                        else if (temp == "조선일보") { temp = "조선"; }
                        else if (temp == "중앙일보") { temp = "중앙"; }
                        else if (temp == "한겨레신문") { temp = "한겨레"; }
                        else if (temp == "한국일보") { temp = "한국"; }
                        else if (temp == "매일경제") { temp = "매경"; }
                        else if (temp == "머니투데이") { temp = "머니"; }
                        else if (temp == "서울경제") { temp = "서경"; }
                        else if (temp == "파이낸셜뉴스") { temp = "파이"; }
                        else if (temp == "한국경제") { temp = "한경"; }
                        else if (temp == "전자신문") { temp = "전자"; }
                        else if (temp == "디지털타임스") { temp = "디타"; }
                        else if (temp == "내일신문") { temp = "내일"; }
                        else if (temp == "문화일보") { temp = "문화"; }
                        else if (temp == "헤럴드경제") { temp = "헤경"; }
                        else if (temp == "아시아경제") { temp = "아경"; }
                    }
                    // Category, user media category and media type alias are copied as they are
                    // from the article.
                    temp = temp.Replace("%%CATEGORY%%", da.category_table);
                    temp = temp.Replace("%%USERMEDIACATEGORY%%", da.UserMediaCategory);
                    temp = temp.Replace("%%MEDIATYPE_ALIAS%%", da.MediaType_Alias);
                    // For a subtitle entry the cell text is replaced entirely by the subtitle
                    // format, whatever the column format held. Article entries have both subtitle
                    // tokens blanked.
                    if (da.bIsSubtitle)
                    {
                        if (da.se_subtitle.nSubLevel.Equals(1))
                        {
                            temp = SubtitleGroupFormat;
                            temp = temp.Replace("%%SubtitleGroup%%", da.ParentArticle.strTitle);
                        }
                        else
                        {
                            temp = SubtitleFormat;
                            temp = temp.Replace("%%Subtitle%%", da.ParentArticle.strTitle);
                        }
                    }
                    else
                    {
                        temp = temp.Replace("%%SubtitleGroup%%", "");
                        temp = temp.Replace("%%Subtitle%%", "");
                    }
                    // Every occurrence of the page-suffix character is removed, then the result is
                    // trimmed and upper-cased, so a lowercase prefix such as "a03" becomes "A03".
                    string page = da.pagename_table.Replace("면", "");
                    page = page.Trim();
                    page = page.ToUpper();
                    temp = temp.Replace("%%PAGE%%", page);
                    //2013.05.21 페이지 L2 배리어블(그냥 가.나.다 이런거 표시해주고 싶을때 이거 사용하면 됨)
                    string pagel2 = page;
                    // A three-character page drops its first character: "A03" gives "03". Pages of
                    // any other length are used unchanged.
                    if (pagel2.Length == 3)
                    {
                        pagel2 = pagel2.Substring(1, 2);
                    }
                    temp = temp.Replace("%%PAGE_L2%%", pagel2);
                    //2014.09.15 페이지 L2 배리어블(그냥 A01.. 이렇게 표시하고 싶을때 이거 사용하면 됨)
                    temp = temp.Replace("%%PAGE_M%%", da.pagename_table);
                    // %%PAGE_M%% keeps the raw page name with its suffix, while %%PAPERPAGE%%
                    // takes the article's index field.
                    temp = temp.Replace("%%PAPERPAGE%%", da.index);
                    temp = temp.Replace("%%REPORTER%%", da.reporter_table);
                    temp = temp.Replace("%%DATE%%", da.date_table);
                    //2013.07.08 YYYYMMDD -> YYYY-MM-DD
                    string dateTime = da.date_table.Replace("-", "");
                    // Dashes and dots are removed, so both dotted and dashed year-month-day
                    // strings turn into eight digits.
                    dateTime = dateTime.Replace(".", "");
                    // The first eight characters are read as year, month and day. int.Parse throws
                    // on non-digits, and the DateTime constructor throws on an impossible month or
                    // day. Shorter strings leave the date tokens in the text unreplaced.
                    if (dateTime.Length >= 8)
                    {
                        string date_yy_tmp = dateTime.Substring(0, 4);
                        string date_mm_tmp = dateTime.Substring(4, 2);
                        string date_dd_tmp = dateTime.Substring(6, 2);
                        DateTime DTtmp = new DateTime(int.Parse(date_yy_tmp), int.Parse(date_mm_tmp), int.Parse(date_dd_tmp));
                        temp = temp.Replace("%%YYYY%%", DTtmp.ToString("yyyy"));
                        temp = temp.Replace("%%YY%%", DTtmp.ToString("yy"));
                        temp = temp.Replace("%%MM%%", DTtmp.ToString("MM"));
                        // Here %%MMM%% uses "MMMM", the full English month name, while the title,
                        // panels and footer use "MMM", the abbreviation.
                        temp = temp.Replace("%%MMM%%", DTtmp.ToString("MMMM", new CultureInfo("en-US"))); //2015.04.24
                        temp = temp.Replace("%%M%%", DTtmp.ToString("%M"));
                        temp = temp.Replace("%%DD%%", DTtmp.ToString("dd"));
                        temp = temp.Replace("%%D%%", DTtmp.ToString("%d"));
                    }
                    // A configured MediaTypeNameOption supplies the labels; otherwise fixed
                    // default labels are used. Article modes not listed here get an empty string.
                    if (MediaTypeNameOption != null)
                    {
                        string strtemp = "";
                        if (da.ParentArticle.nArticleMode == ArticleMode.PaperArticle || da.ParentArticle.nArticleMode == ArticleMode.CropPaperArticle)
                        {
                            strtemp = MediaTypeNameOption.paperArticleName;
                        }
                        else if (da.ParentArticle.nArticleMode == ArticleMode.OnlineArticle || da.ParentArticle.nArticleMode == ArticleMode.UserMakeArticle)
                        {
                            strtemp = MediaTypeNameOption.onlineArticleName;
                        }
                        else if (da.ParentArticle.nArticleMode == ArticleMode.AirNewsArticle)
                        {
                            strtemp = MediaTypeNameOption.airnewsArticleName;
                        }
                        temp = temp.Replace("%%MEDIA_TYPE%%", strtemp);
                    }
                    else
                    {
                        string strtemp = "";
                        if (da.ParentArticle.nArticleMode == ArticleMode.PaperArticle || da.ParentArticle.nArticleMode == ArticleMode.CropPaperArticle)
                        {
                            strtemp = "지면";
                        }
                        else if (da.ParentArticle.nArticleMode == ArticleMode.OnlineArticle || da.ParentArticle.nArticleMode == ArticleMode.UserMakeArticle)
                        {
                            strtemp = "온라인";
                        }
                        else if (da.ParentArticle.nArticleMode == ArticleMode.AirNewsArticle)
                        {
                            strtemp = "방송";
                        }
                        temp = temp.Replace("%%MEDIA_TYPE%%", strtemp);
                    }
                    //소제목 정보는 출력하지 않음
                    if (da.bIsSubtitle == false)
                    {
                        // The highlight text color is used only when the cell is a pure title cell
                        // and the article is flagged for highlighting; every other case uses the
                        // column's own text color.
                        if (!bHighlightStr || !da.IsHighlightInTable)
                        {
                            // Cell text size is CellFont.Size * _SlideWidth / 100, with no 85%
                            // reduction. The bHighlightStr flag is passed on to the cell.
                            pRow.AddCell(size, temp, (ctac.CellFont.Size * _SlideWidth) / 100.0, ctac.CellFont.Name,
                                 ctac.CellTextColor.R, ctac.CellTextColor.G, ctac.CellTextColor.B, align, ctac.CellFont.Bold, false, 2,
                                 ContentsSeparatorColor.R, ContentsSeparatorColor.G, ContentsSeparatorColor.B,
                                 new Thickness((ContentsSeparatorThickness.Left * _LineThicknessScale), (ContentsSeparatorThickness.Top * _LineThicknessScale),
                                 (ContentsSeparatorThickness.Right * _LineThicknessScale), (ContentsSeparatorThickness.Bottom * _LineThicknessScale)), bHighlightStr, "", false);
                        }
                        else
                        {
                            pRow.AddCell(size, temp, (ctac.CellFont.Size * _SlideWidth) / 100.0, ctac.CellFont.Name,
                                    ContentsHighlightTextColor.R, ContentsHighlightTextColor.G, ContentsHighlightTextColor.B, align, ctac.CellFont.Bold, false, 2,
                                    ContentsSeparatorColor.R, ContentsSeparatorColor.G, ContentsSeparatorColor.B,
                                    new Thickness((ContentsSeparatorThickness.Left * _LineThicknessScale), (ContentsSeparatorThickness.Top * _LineThicknessScale),
                                    (ContentsSeparatorThickness.Right * _LineThicknessScale), (ContentsSeparatorThickness.Bottom * _LineThicknessScale)), bHighlightStr, "", false);
                        }
                    }
                    // 셀 내용에 소제목 관련 두개의 문자열이 들어가고 DB에 셀 내용이 존재 할 때 하이라이트된 행과 이 셀의 공간을 병합
                    // 소제목 바로 아래에 기사가 출력되는 경우는 셀 내용이 없으므로 병합하지 않음. 
                    // 완벽하게 하나의 기사에 대해 구분선 표시 및 병합 하는 것은 SubtitleChecker와 ArticleChecker로부터 만들어지는 DB 특성상 안되는 부분이 있으나
                    // 그나마 위의 조건 2개로(Uniq된 subtitle_table value, subtitle_table 컬럼의 value) 최대한 커버해 낼 수 있다는 판단
                    if (ctac.CellTextFormat.Contains("%%Subtitle%%") || ctac.CellTextFormat.Contains("%%SubtitleGroup%%"))
                    {
                        // A cell whose format used a subtitle token becomes an anchor when its
                        // finished text is non-empty and has no tokens left. For article entries
                        // those tokens were blanked above, so a format holding only %%Subtitle%%
                        // yields "" and does not qualify.
                        if (!temp.Equals("") && !temp.Contains("%%SubtitleGroup%%") && !temp.Contains("%%Subtitle%%"))
                        {
                            if (!dic_sel_subtitle.Keys.Contains(da.ParentArticle.strTitle))
                            {
                                // Count - 1 is the row added for this entry, which is removed
                                // right after the loop.
                                dic_sel_subtitle.Add(da.ParentArticle.strTitle, new object[] { cc.m_vtRow.Count - 1, temp,
                                colHeader.FindIndex(x=>x.nType.Equals(da.se_subtitle.nSubLevel)), 0 });
                            }
                            // break leaves the remaining columns of this row unadded, which does
                            // not matter because the row is removed.
                            bIsSubtitle = true;
                            break;
                        }
                    }
                }
                if (bIsSubtitle)
                {
                    // The anchor row is removed and curArticleIndex is not advanced. The row index stored
                    // for it (Count - 1) now points at the next row to be added.
                    cc.m_vtRow.RemoveAt(cc.m_vtRow.Count - 1);
                }
                else
                {
                    // Only rows that stay advance the number, so subtitle anchors do not use up an
                    // index.
                    curArticleIndex++;
                }

                // 2차 표시를 원할 시, ContentsTable내의 컬럼들에 대해 두번 그림
                if (ArticleCell2ndVisible == true)
                {
                    // The second row is added for every entry that reaches here, anchors included.
                    // It reuses the first row's hyperlink and tag. Its left, top and right line
                    // widths come from the second-row separator thickness and its bottom from the
                    // second-row row-line thickness.
                    FileGenerator.PresentationGenerator.cPPTTable.cPPTRow pRow2 = cc.AddRow((float)(ContentsHeight * _SlideHeight),
                        ContentsBackGroundColor.R, ContentsBackGroundColor.G, ContentsBackGroundColor.B,
                        ContentsRowLineColor2nd.R, ContentsRowLineColor2nd.G, ContentsRowLineColor2nd.B,
                        new Thickness((ContentsSeparatorThickness2nd.Left * _LineThicknessScale), (ContentsSeparatorThickness2nd.Top * _LineThicknessScale),
                        (ContentsSeparatorThickness2nd.Right * _LineThicknessScale), (ContentsRowLineThickness2nd.Bottom * _LineThicknessScale)), false, new XmlUtil().XMLCharacterEscape(hyperlink), str_uuid, 0, 0, 0, new Thickness(), false);

                    bIsSubtitle = false;
                    // The second row uses colArticleCell2nd when that list has cells and otherwise
                    // repeats the primary cell layout, drawn with the second-row separator style.
                    if (colArticleCell2nd.Count != 0)
                    {
                        foreach (ContentsTableArticleCell ctac in colArticleCell2nd)//셀 Cell 그리기
                        {
                            if (ctac.CellHide) continue;
                            if (ctac.CellWidth == 0) continue;
                            double size = ctac.CellWidth * _SlideWidth;
                            int align = 0;
                            if (ctac.CellHAlign == HorizontalAlignment.Right)
                                align = 2;
                            else if (ctac.CellHAlign == HorizontalAlignment.Center)
                                align = 1;
                            // This substitution pipeline is the same as the primary row's, and the
                            // fallback loop below repeats it once more; a change to one copy must
                            // be made in all three to keep the rows consistent.
                            string temp = ctac.CellTextFormat;
                            temp = temp.Replace("%%INDEX%%", curArticleIndex.ToString());
                            bool bHighlightStr = false;
                            if (temp.CompareTo("%%TITLE%%") == 0 || temp.CompareTo("%%TITLE_LINK%%") == 0)
                            {
                                bHighlightStr = true;
                            }
                            temp = temp.Replace("%%TITLE_LINK%%", "%%TITLE%%");
                            temp = temp.Replace("%%TITLE%%", da.title_table);
                            //2013.05.08
                            if (temp.IndexOf("%%LINEBREAK_SUB%%") != -1)
                            {
                                if (temp.IndexOf("%%ARTICLE_SUBTITLE%%") != -1)
                                {
                                    if (da.subtitle_table == "")
                                        temp = temp.Remove(temp.IndexOf("%%LINEBREAK_SUB%%"), temp.Length - temp.IndexOf("%%LINEBREAK_SUB%%"));
                                    else
                                    {
                                        temp = temp.Replace("%%LINEBREAK_SUB%%", "\r\n");
                                        temp = temp.Replace("%%ARTICLE_SUBTITLE%%", da.subtitle_table);
                                    }
                                }
                                else
                                {
                                    temp = temp.Remove(temp.IndexOf("%%LINEBREAK_SUB%%"), temp.Length - temp.IndexOf("%%LINEBREAK_SUB%%"));
                                }
                            }
                            else if (temp.IndexOf("%%ARTICLE_SUBTITLE%%") != -1)
                            {
                                temp = temp.Replace("%%ARTICLE_SUBTITLE%%", da.subtitle_table);
                            }
                            if (temp.CompareTo("%%MEDIA%%") == 0)
                            {
                                if (UseMediaLogo == true) // 로고사용이 체크되어 있는 경우
                                {
                                    string exLogoFilePath = "";
                                    exLogoFilePath = window.exlogoinfo.GetMediaLogoFilePath(da.ParentArticle.nArticleMode, da.medianame_table);

                                    if (exLogoFilePath != "")
                                    {
                                        if (bIsSameMedia == false)
                                        {
                                            // The logo cell in the second row is sized with the
                                            // primary separator thickness, not the second-row one.
                                            pRow2.AddImage(size, MediaLogoHeight, ((int)LogoFillMode).ToString(), //2014.11.25
                                                            ctac.CellHAlign, ctac.CellVAlign,
                                                            new Thickness((ContentsSeparatorThickness.Left * _LineThicknessScale), (ContentsSeparatorThickness.Top * _LineThicknessScale),
                                                            (ContentsSeparatorThickness.Right * _LineThicknessScale), (ContentsSeparatorThickness.Bottom * _LineThicknessScale)), exLogoFilePath);
                                            continue;
                                        }
                                        else
                                        {
                                            temp = temp.Replace("%%MEDIA%%", "");
                                        }
                                    }
                                    else
                                    {
                                        if (bIsSameMedia == false)
                                            temp = temp.Replace("%%MEDIA%%", da.medianame_table);
                                        else
                                            temp = temp.Replace("%%MEDIA%%", "");
                                    }
                                }
                                else
                                {
                                    if (bIsSameMedia == false)
                                        temp = temp.Replace("%%MEDIA%%", da.medianame_table);
                                    else
                                        temp = temp.Replace("%%MEDIA%%", "");
                                }
                            }
                            // 20171016 //추가
                            if (window.ui.strID == "mivinia")
                            {
                                if (temp == "경향신문") { temp = "경향"; }
                                else if (temp == "국민일보") { temp = "국민"; }
                                else if (temp == "동아일보") { temp = "동아"; }
                                else if (temp == "서울신문") { temp = "서울"; }
                                else if (temp == "세계일보") { temp = "세계"; }
                                else if (temp == "아시아투데이") { temp = "아투"; }
                                else if (temp == "조선일보") { temp = "조선"; }
                                else if (temp == "중앙일보") { temp = "중앙"; }
                                else if (temp == "한겨레신문") { temp = "한겨레"; }
                                else if (temp == "한국일보") { temp = "한국"; }
                                else if (temp == "매일경제") { temp = "매경"; }
                                else if (temp == "머니투데이") { temp = "머니"; }
                                else if (temp == "서울경제") { temp = "서경"; }
                                else if (temp == "파이낸셜뉴스") { temp = "파이"; }
                                else if (temp == "한국경제") { temp = "한경"; }
                                else if (temp == "전자신문") { temp = "전자"; }
                                else if (temp == "디지털타임스") { temp = "디타"; }
                                else if (temp == "내일신문") { temp = "내일"; }
                                else if (temp == "문화일보") { temp = "문화"; }
                                else if (temp == "헤럴드경제") { temp = "헤경"; }
                                else if (temp == "아시아경제") { temp = "아경"; }
                            }
                            temp = temp.Replace("%%CATEGORY%%", da.category_table);
                            temp = temp.Replace("%%USERMEDIACATEGORY%%", da.UserMediaCategory);
                            temp = temp.Replace("%%MEDIATYPE_ALIAS%%", da.MediaType_Alias);
                            if (da.bIsSubtitle)
                            {
                                if (da.se_subtitle.nSubLevel.Equals(1))
                                {
                                    temp = SubtitleGroupFormat;
                                    temp = temp.Replace("%%SubtitleGroup%%", da.ParentArticle.strTitle);
                                }
                                else
                                {
                                    temp = SubtitleFormat;
                                    temp = temp.Replace("%%Subtitle%%", da.ParentArticle.strTitle);
                                }
                            }
                            else
                            {
                                temp = temp.Replace("%%SubtitleGroup%%", "");
                                temp = temp.Replace("%%Subtitle%%", "");
                            }
                            string page = da.pagename_table.Replace("면", "");
                            page = page.Trim();
                            page = page.ToUpper();
                            temp = temp.Replace("%%PAGE%%", page);
                            //2013.05.21 페이지 L2 배리어블(그냥 가.나.다 이런거 표시해주고 싶을때 이거 사용하면 됨)
                            string pagel2 = page;
                            if (pagel2.Length == 3)
                            {
                                pagel2 = pagel2.Substring(1, 2);
                            }
                            temp = temp.Replace("%%PAGE_L2%%", pagel2);
                            //2014.09.15 페이지 L2 배리어블(그냥 A01.. 이렇게 표시하고 싶을때 이거 사용하면 됨)
                            temp = temp.Replace("%%PAGE_M%%", da.pagename_table);
                            temp = temp.Replace("%%PAPERPAGE%%", da.index);
                            temp = temp.Replace("%%REPORTER%%", da.reporter_table);
                            temp = temp.Replace("%%DATE%%", da.date_table);
                            //2013.07.08 YYYYMMDD -> YYYY-MM-DD
                            string dateTime = da.date_table.Replace("-", "");
                            dateTime = dateTime.Replace(".", "");
                            if (dateTime.Length >= 8)
                            {
                                string date_yy_tmp = dateTime.Substring(0, 4);
                                string date_mm_tmp = dateTime.Substring(4, 2);
                                string date_dd_tmp = dateTime.Substring(6, 2);
                                DateTime DTtmp = new DateTime(int.Parse(date_yy_tmp), int.Parse(date_mm_tmp), int.Parse(date_dd_tmp));
                                temp = temp.Replace("%%YYYY%%", DTtmp.ToString("yyyy"));
                                temp = temp.Replace("%%YY%%", DTtmp.ToString("yy"));
                                temp = temp.Replace("%%MM%%", DTtmp.ToString("MM"));
                                temp = temp.Replace("%%MMM%%", DTtmp.ToString("MMMM", new CultureInfo("en-US"))); //2015.04.24
                                temp = temp.Replace("%%M%%", DTtmp.ToString("%M"));
                                temp = temp.Replace("%%DD%%", DTtmp.ToString("dd"));
                                temp = temp.Replace("%%D%%", DTtmp.ToString("%d"));
                            }
                            if (MediaTypeNameOption != null)
                            {
                                string strtemp = "";
                                if (da.ParentArticle.nArticleMode == ArticleMode.PaperArticle || da.ParentArticle.nArticleMode == ArticleMode.CropPaperArticle)
                                {
                                    strtemp = MediaTypeNameOption.paperArticleName;
                                }
                                else if (da.ParentArticle.nArticleMode == ArticleMode.OnlineArticle || da.ParentArticle.nArticleMode == ArticleMode.UserMakeArticle)
                                {
                                    strtemp = MediaTypeNameOption.onlineArticleName;
                                }
                                else if (da.ParentArticle.nArticleMode == ArticleMode.AirNewsArticle)
                                {
                                    strtemp = MediaTypeNameOption.airnewsArticleName;
                                }
                                temp = temp.Replace("%%MEDIA_TYPE%%", strtemp);
                            }
                            else
                            {
                                string strtemp = "";
                                if (da.ParentArticle.nArticleMode == ArticleMode.PaperArticle || da.ParentArticle.nArticleMode == ArticleMode.CropPaperArticle)
                                {
                                    strtemp = "지면";
                                }
                                else if (da.ParentArticle.nArticleMode == ArticleMode.OnlineArticle || da.ParentArticle.nArticleMode == ArticleMode.UserMakeArticle)
                                {
                                    strtemp = "온라인";
                                }
                                else if (da.ParentArticle.nArticleMode == ArticleMode.AirNewsArticle)
                                {
                                    strtemp = "방송";
                                }
                                temp = temp.Replace("%%MEDIA_TYPE%%", strtemp);
                            }
                            //소제목 정보는 출력하지 않음
                            if (da.bIsSubtitle == false)
                            {
                                if (!bHighlightStr || !da.IsHighlightInTable)
                                {
                                    // The second-row cells differ from the primary ones only in
                                    // their separator color and thickness.
                                    pRow2.AddCell(size, temp, (ctac.CellFont.Size * _SlideWidth) / 100.0, ctac.CellFont.Name,
                                         ctac.CellTextColor.R, ctac.CellTextColor.G, ctac.CellTextColor.B, align, ctac.CellFont.Bold, false, 2,
                                         ContentsSeparatorColor2nd.R, ContentsSeparatorColor2nd.G, ContentsSeparatorColor2nd.B,
                                         new Thickness((ContentsSeparatorThickness2nd.Left * _LineThicknessScale), (ContentsSeparatorThickness2nd.Top * _LineThicknessScale),
                                         (ContentsSeparatorThickness2nd.Right * _LineThicknessScale), (ContentsSeparatorThickness2nd.Bottom * _LineThicknessScale)), bHighlightStr, "", false);
                                }
                                else
                                {
                                    pRow2.AddCell(size, temp, (ctac.CellFont.Size * _SlideWidth) / 100.0, ctac.CellFont.Name,
                                            ContentsHighlightTextColor.R, ContentsHighlightTextColor.G, ContentsHighlightTextColor.B, align, ctac.CellFont.Bold, false, 2,
                                            ContentsSeparatorColor2nd.R, ContentsSeparatorColor2nd.G, ContentsSeparatorColor2nd.B,
                                            new Thickness((ContentsSeparatorThickness2nd.Left * _LineThicknessScale), (ContentsSeparatorThickness2nd.Top * _LineThicknessScale),
                                            (ContentsSeparatorThickness2nd.Right * _LineThicknessScale), (ContentsSeparatorThickness2nd.Bottom * _LineThicknessScale)), bHighlightStr, "", false);
                                }
                            }
                            // 셀 내용에 소제목 관련 두개의 문자열이 들어가고 DB에 셀 내용이 존재 할 때 하이라이트된 행과 이 셀의 공간을 병합
                            // 소제목 바로 아래에 기사가 출력되는 경우는 셀 내용이 없으므로 병합하지 않음. 
                            // 완벽하게 하나의 기사에 대해 구분선 표시 및 병합 하는 것은 SubtitleChecker와 ArticleChecker로부터 만들어지는 DB 특성상 안되는 부분이 있으나
                            // 그나마 위의 조건 2개로(Uniq된 subtitle_table value, subtitle_table 컬럼의 value) 최대한 커버해 낼 수 있다는 판단

                            if (ctac.CellTextFormat.Contains("%%Subtitle%%") || ctac.CellTextFormat.Contains("%%SubtitleGroup%%"))
                            {
                                if (!temp.Equals("") && !temp.Contains("%%SubtitleGroup%%") && !temp.Contains("%%Subtitle%%"))
                                {
                                    if (!dic_sel_subtitle.Keys.Contains(da.ParentArticle.strTitle))
                                    {
                                        // Here Count - 1 is pRow2, which is not removed, so a
                                        // registration from this loop points at a row that stays
                                        // in the table.
                                        dic_sel_subtitle.Add(da.ParentArticle.strTitle, new object[] { cc.m_vtRow.Count - 1, temp,
                                            colHeader.FindIndex(x=>x.nType.Equals(da.se_subtitle.nSubLevel)), 0 });
                                    }
                                    bIsSubtitle = true;
                                    break;
                                }
                            }
                        }
                    }
                    else  // foreach (ContentsTableArticleCell ctac in colArticleCell)
                    {
                        // Same cells as the primary row, written into pRow2 with the second-row
                        // separator style.
                        foreach (ContentsTableArticleCell ctac in colArticleCell)//셀 Cell 그리기
                        {
                            if (ctac.CellHide) continue;
                            if (ctac.CellWidth == 0) continue;
                            double size = ctac.CellWidth * _SlideWidth;
                            int align = 0;
                            if (ctac.CellHAlign == HorizontalAlignment.Right)
                                align = 2;
                            else if (ctac.CellHAlign == HorizontalAlignment.Center)
                                align = 1;
                            // Same substitution steps as the primary row, including %%INDEX%% read
                            // from the current counter.
                            string temp = ctac.CellTextFormat;
                            temp = temp.Replace("%%INDEX%%", curArticleIndex.ToString());
                            bool bHighlightStr = false;
                            if (temp.CompareTo("%%TITLE%%") == 0 || temp.CompareTo("%%TITLE_LINK%%") == 0)
                            {
                                bHighlightStr = true;
                            }
                            temp = temp.Replace("%%TITLE_LINK%%", "%%TITLE%%");
                            temp = temp.Replace("%%TITLE%%", da.title_table);
                            //2013.05.08
                            if (temp.IndexOf("%%LINEBREAK_SUB%%") != -1)
                            {
                                if (temp.IndexOf("%%ARTICLE_SUBTITLE%%") != -1)
                                {
                                    if (da.subtitle_table == "")
                                        temp = temp.Remove(temp.IndexOf("%%LINEBREAK_SUB%%"), temp.Length - temp.IndexOf("%%LINEBREAK_SUB%%"));
                                    else
                                    {
                                        temp = temp.Replace("%%LINEBREAK_SUB%%", "\r\n");
                                        temp = temp.Replace("%%ARTICLE_SUBTITLE%%", da.subtitle_table);
                                    }
                                }
                                else
                                {
                                    temp = temp.Remove(temp.IndexOf("%%LINEBREAK_SUB%%"), temp.Length - temp.IndexOf("%%LINEBREAK_SUB%%"));
                                }
                            }
                            else if (temp.IndexOf("%%ARTICLE_SUBTITLE%%") != -1)
                            {
                                temp = temp.Replace("%%ARTICLE_SUBTITLE%%", da.subtitle_table);
                            }
                            if (temp.CompareTo("%%MEDIA%%") == 0)
                            {
                                if (UseMediaLogo == true) // 로고사용이 체크되어 있는 경우
                                {
                                    string exLogoFilePath = "";
                                    exLogoFilePath = window.exlogoinfo.GetMediaLogoFilePath(da.ParentArticle.nArticleMode, da.medianame_table);

                                    if (exLogoFilePath != "")
                                    {
                                        if (bIsSameMedia == false)
                                        {
                                            pRow2.AddImage(size, MediaLogoHeight, ((int)LogoFillMode).ToString(), //2014.11.25
                                                            ctac.CellHAlign, ctac.CellVAlign,
                                                            new Thickness((ContentsSeparatorThickness.Left * _LineThicknessScale), (ContentsSeparatorThickness.Top * _LineThicknessScale),
                                                            (ContentsSeparatorThickness.Right * _LineThicknessScale), (ContentsSeparatorThickness.Bottom * _LineThicknessScale)), exLogoFilePath);
                                            continue;
                                        }
                                        else
                                        {
                                            temp = temp.Replace("%%MEDIA%%", "");
                                        }
                                    }
                                    else
                                    {
                                        if (bIsSameMedia == false)
                                            temp = temp.Replace("%%MEDIA%%", da.medianame_table);
                                        else
                                            temp = temp.Replace("%%MEDIA%%", "");
                                    }
                                }
                                else
                                {
                                    if (bIsSameMedia == false)
                                        temp = temp.Replace("%%MEDIA%%", da.medianame_table);
                                    else
                                        temp = temp.Replace("%%MEDIA%%", "");
                                }
                            }
                            // 20171016 //추가
                            if (window.ui.strID == "mivinia")
                            {
                                if (temp == "경향신문") { temp = "경향"; }
                                else if (temp == "국민일보") { temp = "국민"; }
                                else if (temp == "동아일보") { temp = "동아"; }
                                else if (temp == "서울신문") { temp = "서울"; }
                                else if (temp == "세계일보") { temp = "세계"; }
                                else if (temp == "아시아투데이") { temp = "아투"; }
                                else if (temp == "조선일보") { temp = "조선"; }
                                else if (temp == "중앙일보") { temp = "중앙"; }
                                else if (temp == "한겨레신문") { temp = "한겨레"; }
                                else if (temp == "한국일보") { temp = "한국"; }
                                else if (temp == "매일경제") { temp = "매경"; }
                                else if (temp == "머니투데이") { temp = "머니"; }
                                else if (temp == "서울경제") { temp = "서경"; }
                                else if (temp == "파이낸셜뉴스") { temp = "파이"; }
                                else if (temp == "한국경제") { temp = "한경"; }
                                else if (temp == "전자신문") { temp = "전자"; }
                                else if (temp == "디지털타임스") { temp = "디타"; }
                                else if (temp == "내일신문") { temp = "내일"; }
                                else if (temp == "문화일보") { temp = "문화"; }
                                else if (temp == "헤럴드경제") { temp = "헤경"; }
                                else if (temp == "아시아경제") { temp = "아경"; }
                            }
                            temp = temp.Replace("%%CATEGORY%%", da.category_table);
                            temp = temp.Replace("%%USERMEDIACATEGORY%%", da.UserMediaCategory);
                            temp = temp.Replace("%%MEDIATYPE_ALIAS%%", da.MediaType_Alias);
                            if (da.bIsSubtitle)
                            {
                                if (da.se_subtitle.nSubLevel.Equals(1))
                                {
                                    temp = SubtitleGroupFormat;
                                    temp = temp.Replace("%%SubtitleGroup%%", da.ParentArticle.strTitle);
                                }
                                else
                                {
                                    temp = SubtitleFormat;
                                    temp = temp.Replace("%%Subtitle%%", da.ParentArticle.strTitle);
                                }
                            }
                            else
                            {
                                temp = temp.Replace("%%SubtitleGroup%%", "");
                                temp = temp.Replace("%%Subtitle%%", "");
                            }
                            string page = da.pagename_table.Replace("면", "");
                            page = page.Trim();
                            page = page.ToUpper();
                            temp = temp.Replace("%%PAGE%%", page);
                            //2013.05.21 페이지 L2 배리어블(그냥 가.나.다 이런거 표시해주고 싶을때 이거 사용하면 됨)
                            string pagel2 = page;
                            if (pagel2.Length == 3)
                            {
                                pagel2 = pagel2.Substring(1, 2);
                            }
                            temp = temp.Replace("%%PAGE_L2%%", pagel2);
                            //2014.09.15 페이지 L2 배리어블(그냥 A01.. 이렇게 표시하고 싶을때 이거 사용하면 됨)
                            temp = temp.Replace("%%PAGE_M%%", da.pagename_table);
                            temp = temp.Replace("%%PAPERPAGE%%", da.index);
                            temp = temp.Replace("%%REPORTER%%", da.reporter_table);
                            temp = temp.Replace("%%DATE%%", da.date_table);
                            //2013.07.08 YYYYMMDD -> YYYY-MM-DD
                            string dateTime = da.date_table.Replace("-", "");
                            dateTime = dateTime.Replace(".", "");
                            if (dateTime.Length >= 8)
                            {
                                string date_yy_tmp = dateTime.Substring(0, 4);
                                string date_mm_tmp = dateTime.Substring(4, 2);
                                string date_dd_tmp = dateTime.Substring(6, 2);
                                DateTime DTtmp = new DateTime(int.Parse(date_yy_tmp), int.Parse(date_mm_tmp), int.Parse(date_dd_tmp));
                                temp = temp.Replace("%%YYYY%%", DTtmp.ToString("yyyy"));
                                temp = temp.Replace("%%YY%%", DTtmp.ToString("yy"));
                                temp = temp.Replace("%%MM%%", DTtmp.ToString("MM"));
                                temp = temp.Replace("%%MMM%%", DTtmp.ToString("MMMM", new CultureInfo("en-US"))); //2015.04.24
                                temp = temp.Replace("%%M%%", DTtmp.ToString("%M"));
                                temp = temp.Replace("%%DD%%", DTtmp.ToString("dd"));
                                temp = temp.Replace("%%D%%", DTtmp.ToString("%d"));
                            }
                            if (MediaTypeNameOption != null)
                            {
                                string strtemp = "";
                                if (da.ParentArticle.nArticleMode == ArticleMode.PaperArticle || da.ParentArticle.nArticleMode == ArticleMode.CropPaperArticle)
                                {
                                    strtemp = MediaTypeNameOption.paperArticleName;
                                }
                                else if (da.ParentArticle.nArticleMode == ArticleMode.OnlineArticle || da.ParentArticle.nArticleMode == ArticleMode.UserMakeArticle)
                                {
                                    strtemp = MediaTypeNameOption.onlineArticleName;
                                }
                                else if (da.ParentArticle.nArticleMode == ArticleMode.AirNewsArticle)
                                {
                                    strtemp = MediaTypeNameOption.airnewsArticleName;
                                }
                                temp = temp.Replace("%%MEDIA_TYPE%%", strtemp);
                            }
                            else
                            {
                                string strtemp = "";
                                if (da.ParentArticle.nArticleMode == ArticleMode.PaperArticle || da.ParentArticle.nArticleMode == ArticleMode.CropPaperArticle)
                                {
                                    strtemp = "지면";
                                }
                                else if (da.ParentArticle.nArticleMode == ArticleMode.OnlineArticle || da.ParentArticle.nArticleMode == ArticleMode.UserMakeArticle)
                                {
                                    strtemp = "온라인";
                                }
                                else if (da.ParentArticle.nArticleMode == ArticleMode.AirNewsArticle)
                                {
                                    strtemp = "방송";
                                }
                                temp = temp.Replace("%%MEDIA_TYPE%%", strtemp);
                            }
                            //소제목 정보는 출력하지 않음
                            if (da.bIsSubtitle == false)
                            {
                                if (!bHighlightStr || !da.IsHighlightInTable)
                                {
                                    pRow2.AddCell(size, temp, (ctac.CellFont.Size * _SlideWidth) / 100.0, ctac.CellFont.Name,
                                         ctac.CellTextColor.R, ctac.CellTextColor.G, ctac.CellTextColor.B, align, ctac.CellFont.Bold, false, 2,
                                         ContentsSeparatorColor2nd.R, ContentsSeparatorColor2nd.G, ContentsSeparatorColor2nd.B,
                                         new Thickness((ContentsSeparatorThickness2nd.Left * _LineThicknessScale), (ContentsSeparatorThickness2nd.Top * _LineThicknessScale),
                                         (ContentsSeparatorThickness2nd.Right * _LineThicknessScale), (ContentsSeparatorThickness2nd.Bottom * _LineThicknessScale)), bHighlightStr, "", false);
                                }
                                else
                                {
                                    pRow2.AddCell(size, temp, (ctac.CellFont.Size * _SlideWidth) / 100.0, ctac.CellFont.Name,
                                            ContentsHighlightTextColor.R, ContentsHighlightTextColor.G, ContentsHighlightTextColor.B, align, ctac.CellFont.Bold, false, 2,
                                            ContentsSeparatorColor2nd.R, ContentsSeparatorColor2nd.G, ContentsSeparatorColor2nd.B,
                                            new Thickness((ContentsSeparatorThickness2nd.Left * _LineThicknessScale), (ContentsSeparatorThickness2nd.Top * _LineThicknessScale),
                                            (ContentsSeparatorThickness2nd.Right * _LineThicknessScale), (ContentsSeparatorThickness2nd.Bottom * _LineThicknessScale)), bHighlightStr, "", false);
                                }
                            }
                            // 셀 내용에 소제목 관련 두개의 문자열이 들어가고 DB에 셀 내용이 존재 할 때 하이라이트된 행과 이 셀의 공간을 병합
                            // 소제목 바로 아래에 기사가 출력되는 경우는 셀 내용이 없으므로 병합하지 않음. 
                            // 완벽하게 하나의 기사에 대해 구분선 표시 및 병합 하는 것은 SubtitleChecker와 ArticleChecker로부터 만들어지는 DB 특성상 안되는 부분이 있으나
                            // 그나마 위의 조건 2개로(Uniq된 subtitle_table value, subtitle_table 컬럼의 value) 최대한 커버해 낼 수 있다는 판단

                            if (ctac.CellTextFormat.Contains("%%Subtitle%%") || ctac.CellTextFormat.Contains("%%SubtitleGroup%%"))
                            {
                                if (!temp.Equals("") && !temp.Contains("%%SubtitleGroup%%") && !temp.Contains("%%Subtitle%%"))
                                {
                                    if (!dic_sel_subtitle.Keys.Contains(da.ParentArticle.strTitle))
                                    {
                                        dic_sel_subtitle.Add(da.ParentArticle.strTitle, new object[] { cc.m_vtRow.Count - 1, temp,
                                            colHeader.FindIndex(x=>x.nType.Equals(da.se_subtitle.nSubLevel)), 0 });
                                    }
                                    bIsSubtitle = true;
                                    break;
                                }
                            }
                        }
                    }
                }


                // Counts every entry that reached the article path, anchors included.
                onscrap_real_num++;
            }

            // Maps an anchor row index to [subtitle level, span count], keeping the first subtitle
            // recorded for each row.
            Dictionary<int, int[]> tmp_rows_setting = new Dictionary<int, int[]>();
            foreach (var item in dic_sel_subtitle)
            {
                // First throws InvalidOperationException when no entry in colSubtitle has this
                // parent title.
                FennevelArticle curr_subtitle = window.scrapData.colSubtitle.First(x => x.ParentArticle.strTitle.Equals(item.Key));

                // Only levels set to span are processed. Entries added for full-width subtitle
                // rows fail this test, so their counts are ignored.
                if ((!curr_subtitle.se_subtitle.nSubLevel.Equals(1) || EnableSpanSubtitleGroup) &&
                    (!curr_subtitle.se_subtitle.nSubLevel.Equals(2) || EnableSpanSubtitle))
                {
                    // Stored index, count and column from the main loop. The column is -1 when no
                    // header matched the level, and the indexers below then throw
                    // ArgumentOutOfRangeException.
                    int idx_insert = (int)item.Value[0];
                    int RowSpanCnt = (int)item.Value[3];
                    int cellPos = (int)item.Value[2];
                    // A subtitle with no article rows after it gets no span and no border changes.
                    if (!RowSpanCnt.Equals(0))
                    {
                        if (!tmp_rows_setting.ContainsKey(idx_insert)) tmp_rows_setting.Add(idx_insert, new int[] { curr_subtitle.se_subtitle.nSubLevel, RowSpanCnt });
                        // Four border sets: 0 is the group's top row, 1 the group's bottom row, 2
                        // the subtitle's top row and 3 the subtitle's bottom row. Each pairs the
                        // content separator on the left and right with a subtitle or row line on
                        // the top or bottom.
                        var tmpBorders = new List<List<FileGenerator.PresentationGenerator.cPPTTable.cBorder>>();
                        // The Thickness and each color array follow the same left, top, right,
                        // bottom order, so match_neighbor sees the color for each edge in the same
                        // position as its width.
                        Thickness tmpPxBorder = new Thickness(ContentsSeparatorThickness.Left * _LineThicknessScale, SubtitleGroupTopLineThickness.Top * _LineThicknessScale,
                                                              ContentsSeparatorThickness.Right * _LineThicknessScale, ContentsRowLineThickness.Bottom * _LineThicknessScale);
                        tmpBorders.Add(FileGenerator.PresentationGenerator.match_neighbor(tmpPxBorder, new byte[][]{
                            new byte[] { ContentsSeparatorColor.R, ContentsSeparatorColor.G, ContentsSeparatorColor.B },
                            new byte[] { SubtitleGroupTopLineColor.R, SubtitleGroupTopLineColor.G, SubtitleGroupTopLineColor.B },
                            new byte[] { ContentsSeparatorColor.R, ContentsSeparatorColor.G, ContentsSeparatorColor.B },
                            new byte[] { ContentsRowLineColor.R, ContentsRowLineColor.G, ContentsRowLineColor.B }}));

                        tmpPxBorder = new Thickness(ContentsSeparatorThickness.Left * _LineThicknessScale, ContentsRowLineThickness.Top * _LineThicknessScale,
                                                              ContentsSeparatorThickness.Right * _LineThicknessScale, SubtitleGroupBottomLineThickness.Bottom * _LineThicknessScale);
                        tmpBorders.Add(FileGenerator.PresentationGenerator.match_neighbor(tmpPxBorder, new byte[][]{
                            new byte[] { ContentsSeparatorColor.R, ContentsSeparatorColor.G, ContentsSeparatorColor.B },
                            new byte[] { ContentsRowLineColor.R, ContentsRowLineColor.G, ContentsRowLineColor.B },
                            new byte[] { ContentsSeparatorColor.R, ContentsSeparatorColor.G, ContentsSeparatorColor.B },
                            new byte[] { SubtitleGroupBottomLineColor.R, SubtitleGroupBottomLineColor.G, SubtitleGroupBottomLineColor.B }}));

                        tmpPxBorder = new Thickness(ContentsSeparatorThickness.Left * _LineThicknessScale, SubtitleTopLineThickness.Top * _LineThicknessScale,
                                                              ContentsSeparatorThickness.Right * _LineThicknessScale, ContentsRowLineThickness.Bottom * _LineThicknessScale);
                        tmpBorders.Add(FileGenerator.PresentationGenerator.match_neighbor(tmpPxBorder, new byte[][]{
                            new byte[] { ContentsSeparatorColor.R, ContentsSeparatorColor.G, ContentsSeparatorColor.B },
                            new byte[] { SubtitleTopLineColor.R, SubtitleTopLineColor.G, SubtitleTopLineColor.B },
                            new byte[] { ContentsSeparatorColor.R, ContentsSeparatorColor.G, ContentsSeparatorColor.B },
                            new byte[] { ContentsRowLineColor.R, ContentsRowLineColor.G, ContentsRowLineColor.B }}));

                        tmpPxBorder = new Thickness(ContentsSeparatorThickness.Left * _LineThicknessScale, ContentsRowLineThickness.Top * _LineThicknessScale,
                                                              ContentsSeparatorThickness.Right * _LineThicknessScale, SubtitleBottomLineThickness.Bottom * _LineThicknessScale);
                        tmpBorders.Add(FileGenerator.PresentationGenerator.match_neighbor(tmpPxBorder, new byte[][]{
                            new byte[] { ContentsSeparatorColor.R, ContentsSeparatorColor.G, ContentsSeparatorColor.B },
                            new byte[] { ContentsRowLineColor.R, ContentsRowLineColor.G, ContentsRowLineColor.B },
                            new byte[] { ContentsSeparatorColor.R, ContentsSeparatorColor.G, ContentsSeparatorColor.B },
                            new byte[] { SubtitleBottomLineColor.R, SubtitleBottomLineColor.G, SubtitleBottomLineColor.B }}));

                        // m_bSpanSub is set on the anchor cell first; the loop below sets it on
                        // every cell of the span's last row.
                        cc.m_vtRow[idx_insert].m_vtCell[cellPos].m_bSpanSub = true;
                        // When the row's recorded level is 1, the subtitle-top set is replaced by
                        // the group-top set.
                        if (tmp_rows_setting[idx_insert][0].Equals(1) == true) //최초제목 라인의 경우 인덱스2로 수정해주어야 그룹 바로 밑에 기사가 붙지 않음
                            tmpBorders[2] = tmpBorders[0];
                        // True when at least two recorded spans end on this row. With a group
                        // anchored at row 2 spanning 3 rows and a subtitle at row 4 spanning 1,
                        // both end on row 4, so the count is 2.
                        bool over_spanned = tmp_rows_setting.Count(x => (x.Key + x.Value[1] - 1).Equals(idx_insert)) > 1;
                        // Only the last row of the span is changed: spanning 3 rows from row 5
                        // marks every cell of row 7 with the level's n_SType and m_bSpanSub. The
                        // cell count is taken from the anchor row.
                        for (int i = idx_insert; i < idx_insert + RowSpanCnt; i++)
                        {
                            for (int j = 0; j < cc.m_vtRow[idx_insert].m_vtCell.Count; j++)
                            {
                                if (i.Equals(idx_insert + (RowSpanCnt - 1)))
                                {
                                    if (curr_subtitle.se_subtitle.nSubLevel.Equals(2))
                                        cc.m_vtRow[i].m_vtCell[j].n_SType = 2;
                                    else
                                        cc.m_vtRow[i].m_vtCell[j].n_SType = 1;
                                    cc.m_vtRow[i].m_vtCell[j].m_bSpanSub = true;
                                }
                            }
                        }

                        // In a one-row span the anchor is also the last row, so the bottom sets
                        // need the subtitle's own top line as well as its bottom line.
                        if (RowSpanCnt.Equals(1))
                        {
                            tmpPxBorder = new Thickness(ContentsSeparatorThickness.Left * _LineThicknessScale, SubtitleGroupTopLineThickness.Top * _LineThicknessScale,
                                                ContentsSeparatorThickness.Right * _LineThicknessScale, SubtitleGroupBottomLineThickness.Bottom * _LineThicknessScale);
                            tmpBorders[1] = FileGenerator.PresentationGenerator.match_neighbor(tmpPxBorder, new byte[][]{
                            new byte[] { ContentsSeparatorColor.R, ContentsSeparatorColor.G, ContentsSeparatorColor.B },
                            new byte[] { SubtitleGroupTopLineColor.R, SubtitleGroupTopLineColor.G, SubtitleGroupTopLineColor.B },
                            new byte[] { ContentsSeparatorColor.R, ContentsSeparatorColor.G, ContentsSeparatorColor.B },
                            new byte[] { SubtitleGroupBottomLineColor.R, SubtitleGroupBottomLineColor.G, SubtitleGroupBottomLineColor.B }});

                            tmpPxBorder = new Thickness(ContentsSeparatorThickness.Left * _LineThicknessScale, SubtitleTopLineThickness.Top * _LineThicknessScale,
                                                              ContentsSeparatorThickness.Right * _LineThicknessScale, SubtitleBottomLineThickness.Bottom * _LineThicknessScale);
                            tmpBorders[3] = FileGenerator.PresentationGenerator.match_neighbor(tmpPxBorder, new byte[][]{
                            new byte[] { ContentsSeparatorColor.R, ContentsSeparatorColor.G, ContentsSeparatorColor.B },
                            new byte[] { SubtitleTopLineColor.R, SubtitleTopLineColor.G, SubtitleTopLineColor.B },
                            new byte[] { ContentsSeparatorColor.R, ContentsSeparatorColor.G, ContentsSeparatorColor.B },
                            new byte[] { SubtitleBottomLineColor.R, SubtitleBottomLineColor.G, SubtitleBottomLineColor.B }});
                        }
                        // For a recorded level 1, the subtitle-bottom set also takes the
                        // group-bottom set.
                        if (tmp_rows_setting[idx_insert][0].Equals(1) == true) //최초제목 라인의 경우 인덱스2로 수정해주어야 그룹 바로 밑에 기사가 붙지 않음
                            tmpBorders[3] = tmpBorders[1];
                        // The merged cell spans the counted rows. Its text and style are replaced
                        // by the subtitle's, because the anchor row still holds article-cell
                        // formatting.
                        cc.m_vtRow[idx_insert].m_vtCell[cellPos].m_Rowspan = RowSpanCnt;
                        // The anchor row's second header border brush is set to the subtitle
                        // background color.
                        cc.m_vtRow[idx_insert].HeaderBorderBrushR2 = SubtitleBackGroundColor.R;
                        cc.m_vtRow[idx_insert].HeaderBorderBrushG2 = SubtitleBackGroundColor.G;
                        cc.m_vtRow[idx_insert].HeaderBorderBrushB2 = SubtitleBackGroundColor.B;

                        // Index 1 of the stored array is the display text captured when the
                        // subtitle was registered.
                        cc.m_vtRow[idx_insert].m_vtCell[cellPos].m_string = item.Value[1].ToString();
                        
                        var styledPos = 0;
                        // styledPos is the text-alignment code for the merged cell: 0 left, 1
                        // center, 2 right.
                        if (curr_subtitle.se_subtitle.nSubLevel.Equals(1))
                        {
                            if (SubtitleGroupHAlign == HorizontalAlignment.Right)
                                styledPos = 2;
                            else if (SubtitleGroupHAlign == HorizontalAlignment.Center)
                                styledPos = 1;
                            // The group's top set goes on the anchor row and its bottom set on the
                            // last spanned row; for a one-row span the bottom set, assigned
                            // second, replaces the top set.
                            cc.m_vtRow[idx_insert].WdBorder = tmpBorders[0];
                            cc.m_vtRow[idx_insert + RowSpanCnt - 1].WdBorder = tmpBorders[1];
                            // When the anchor is the first row under a visible header that has a
                            // bottom line, its own top edge, index 1, is set to zero width so only
                            // the header line is drawn.
                            if (idx_insert.Equals(onscrap_row_num) &&
                                HeaderBottomLineThickness.Bottom != 0 && HeaderVisible == true)
                            {
                                cc.m_vtRow[idx_insert].WdBorder[1] = new FileGenerator.PresentationGenerator.cPPTTable.cBorder()
                                {
                                    m_borderWidth = 0,
                                    m_color = cc.m_vtRow[idx_insert].WdBorder[1].m_color
                                };
                            }

                            // An anchor directly below a row flagged as a subtitle also drops its
                            // top edge, so the two lines are not drawn twice.
                            if (idx_insert > 0 &&
                                cc.m_vtRow[idx_insert - 1].bSubTitle == true)
                            {
                                cc.m_vtRow[idx_insert].WdBorder[1] = new FileGenerator.PresentationGenerator.cPPTTable.cBorder()
                                {
                                    m_borderWidth = 0,
                                    m_color = cc.m_vtRow[idx_insert].WdBorder[1].m_color
                                };
                            }

                            // If the span ends on the table's last row and the table has a bottom
                            // border, the row's bottom edge, index 3, is zeroed and the table
                            // border is drawn instead.
                            if (cc.m_vtRow.Count.Equals(idx_insert + RowSpanCnt))
                            {
                                if (TableBorderThickness.Bottom != 0)
                                    cc.m_vtRow[idx_insert + RowSpanCnt - 1].WdBorder[3] = new FileGenerator.PresentationGenerator.cPPTTable.cBorder()
                                    {
                                        m_borderWidth = 0,
                                        m_color = cc.m_vtRow[idx_insert + RowSpanCnt - 1].WdBorder[3].m_color
                                    };
                            }
                            // The group font, size, color, alignment and bold flag replace the
                            // article-cell styling on the merged cell.
                            cc.m_vtRow[idx_insert].m_vtCell[cellPos].m_size = (SubtitleGroupFont.Size * _SlideWidth) / 100.0;
                            cc.m_vtRow[idx_insert].m_vtCell[cellPos].m_font = SubtitleGroupFont.Name;
                            cc.m_vtRow[idx_insert].m_vtCell[cellPos].m_Red = SubtitleGroupFontColor.R;
                            cc.m_vtRow[idx_insert].m_vtCell[cellPos].m_Green = SubtitleGroupFontColor.G;
                            cc.m_vtRow[idx_insert].m_vtCell[cellPos].m_Blue = SubtitleGroupFontColor.B;
                            cc.m_vtRow[idx_insert].m_vtCell[cellPos].m_nAlign = styledPos;
                            cc.m_vtRow[idx_insert].m_vtCell[cellPos].m_bBold = SubtitleGroupFont.Bold;
                        }
                        else
                        {
                            if (SubtitleHAlign == HorizontalAlignment.Right)
                                styledPos = 2;
                            else if (SubtitleHAlign == HorizontalAlignment.Center)
                                styledPos = 1;
                            // Level-2 spans take the subtitle-top set on the anchor row.
                            cc.m_vtRow[idx_insert].WdBorder = tmpBorders[2]; //SpanSubGroup일 경우와 구분하기 위해 0,1이 아닌 2번째 row에 settting
                            // Case where a one-row subtitle ends on the same row as an enclosing
                            // span: its bottom edge takes the group's bottom line, so the outer
                            // group's closing line is drawn.
                            if (RowSpanCnt.Equals(1) & over_spanned)
                            {
                                tmpPxBorder = new Thickness(ContentsSeparatorThickness.Left * _LineThicknessScale, SubtitleTopLineThickness.Top * _LineThicknessScale,
                                                ContentsSeparatorThickness.Right * _LineThicknessScale, SubtitleGroupBottomLineThickness.Bottom * _LineThicknessScale);

                                tmpBorders[3] = FileGenerator.PresentationGenerator.match_neighbor(tmpPxBorder, new byte[][]{
                                                new byte[] { ContentsSeparatorColor.R, ContentsSeparatorColor.G, ContentsSeparatorColor.B },
                                                new byte[] { SubtitleTopLineColor.R, SubtitleTopLineColor.G, SubtitleTopLineColor.B },
                                                new byte[] { ContentsSeparatorColor.R, ContentsSeparatorColor.G, ContentsSeparatorColor.B },
                                                new byte[] { SubtitleGroupBottomLineColor.R, SubtitleGroupBottomLineColor.G, SubtitleGroupBottomLineColor.B }});
                            }
                            // Written after the anchor assignment, so for a one-row span the
                            // bottom set replaces the top set on that row.
                            cc.m_vtRow[idx_insert + RowSpanCnt - 1].WdBorder = tmpBorders[3];
                            if (idx_insert.Equals(onscrap_row_num) &&
                                HeaderBottomLineThickness.Bottom != 0 && HeaderVisible == true)
                            {
                                cc.m_vtRow[idx_insert].WdBorder[1] = new FileGenerator.PresentationGenerator.cPPTTable.cBorder()
                                {
                                    m_borderWidth = 0,
                                    m_color = cc.m_vtRow[idx_insert].WdBorder[1].m_color
                                };
                            }

                            if (idx_insert > 0 &&
                                cc.m_vtRow[idx_insert - 1].bSubTitle == true)
                            {
                                cc.m_vtRow[idx_insert].WdBorder[1] = new FileGenerator.PresentationGenerator.cPPTTable.cBorder()
                                {
                                    m_borderWidth = 0,
                                    m_color = cc.m_vtRow[idx_insert].WdBorder[1].m_color
                                };
                            }

                            if (cc.m_vtRow.Count.Equals(idx_insert + RowSpanCnt))
                            {
                                if (TableBorderThickness.Bottom != 0)
                                    cc.m_vtRow[idx_insert + RowSpanCnt - 1].WdBorder[3] = new FileGenerator.PresentationGenerator.cPPTTable.cBorder()
                                    {
                                        m_borderWidth = 0,
                                        m_color = cc.m_vtRow[idx_insert + RowSpanCnt - 1].WdBorder[3].m_color
                                    };
                            }
                            // Same restyling as the group branch, using the subtitle font and
                            // alignment.
                            cc.m_vtRow[idx_insert].m_vtCell[cellPos].m_size = (SubtitleFont.Size * _SlideWidth) / 100.0;
                            cc.m_vtRow[idx_insert].m_vtCell[cellPos].m_font = SubtitleFont.Name;
                            cc.m_vtRow[idx_insert].m_vtCell[cellPos].m_Red = SubtitleFontColor.R;
                            cc.m_vtRow[idx_insert].m_vtCell[cellPos].m_Green = SubtitleFontColor.G;
                            cc.m_vtRow[idx_insert].m_vtCell[cellPos].m_Blue = SubtitleFontColor.B;
                            cc.m_vtRow[idx_insert].m_vtCell[cellPos].m_nAlign = styledPos;
                            cc.m_vtRow[idx_insert].m_vtCell[cellPos].m_bBold = SubtitleFont.Bold;
                        }
                    }
                }
            }
            // 20200617 특정 Field를 테이블 말미에 추가 붙일 수 있도록 UI에서 컨트롤 하도록 함. 이하 구현 코드 추가
            if (lt_user_items.Count > 0)
            {
                // Before footer rows are added, the table's outer borders are moved onto the
                // existing rows: the last row takes the bottom edge, and each row's first and last
                // cells take the left and right edges.
                cc.m_vtRow[cc.m_vtRow.Count - 1].WdBorder[3] = cc.WdBorder[3];
                // The inner loop only tests for the first and last index; for a row with one cell
                // both assignments run, and a row with no cells is left unchanged.
                foreach (var item in cc.m_vtRow)
                {
                    for (int i = 0; i < item.m_vtCell.Count; i++)
                    {
                        if (i.Equals(0)) item.WdBorder[0] = cc.WdBorder[0];
                        if (i.Equals(item.m_vtCell.Count - 1)) item.WdBorder[2] = cc.WdBorder[2];
                    }
                }

                // 우측 끝라인, 좌측 끝라인 모두 강제로 그림
                cc.WdBorder[0] = new FileGenerator.PresentationGenerator.cPPTTable.cBorder()
                {
                    m_borderWidth = 0,
                    m_color = 0
                };
                // With the table-level left, right and bottom borders set to zero width, only the
                // row-level copies made above are drawn, and the footer rows below carry no outer
                // frame.
                cc.WdBorder[2] = new FileGenerator.PresentationGenerator.cPPTTable.cBorder()
                {
                    m_borderWidth = 0,
                    m_color = 0
                };
                cc.WdBorder[3] = new FileGenerator.PresentationGenerator.cPPTTable.cBorder()
                {
                    m_borderWidth = 0,
                    m_color = 0
                };

                // Each user item becomes one white row with a single full-width cell.
                foreach (UserItem item in lt_user_items)
                {
                    // The height is truncated to int after scaling, so 12.7 slide units become 12.
                    FileGenerator.PresentationGenerator.cPPTTable.cPPTRow pRow = cc.AddRow((int)(item.ItemSize.Height * _SlideHeight), 255, 255, 255, 255, 255, 255,
                            new Thickness(), true, "", "", 0, 0, 0, new Thickness(), false);

                    // Only the date placeholders from tmpDate are replaced here; the edition
                    // tokens such as %%JOSUKGA%% stay as literal text.
                    string temp = item.ItemFormat;
                    temp = temp.Replace("%%날짜%%", tmpDate.ToString("yyyy년 MM월 dd일"));
                    temp = temp.Replace("%%YYYY%%", tmpDate.ToString("yyyy"));
                    temp = temp.Replace("%%YY%%", tmpDate.ToString("yy"));
                    temp = temp.Replace("%%MM%%", tmpDate.ToString("MM"));
                    temp = temp.Replace("%%MMM%%", tmpDate.ToString("MMM", new CultureInfo("en-US"))); //2015.04.24
                    temp = temp.Replace("%%M%%", tmpDate.ToString("%M"));
                    temp = temp.Replace("%%DD%%", tmpDate.ToString("dd"));
                    temp = temp.Replace("%%D%%", tmpDate.ToString("%d"));
                    temp = temp.Replace("%%요일%%", tmpDate.ToString("ddd요일", new CultureInfo("ko-KR")));
                    temp = temp.Replace("%%WEEK%%", tmpDate.ToString("ddd", new CultureInfo("ko-KR")));
                    temp = temp.Replace("%%WK%%", tmpDate.ToString("ddd", new CultureInfo("ko-KR")));
                    temp = temp.Replace("%%WE%%", tmpDate.ToString("ddd", new CultureInfo("en-US")));
                    temp = temp.Replace("%%WH%%", tmpDate.ToString("ddd", new CultureInfo("ja-JP")));
                    // Same alignment codes as above: 0 left, 1 center, 2 right.
                    int align = 0;
                    if (item.ItemHAlign == HorizontalAlignment.Right)
                        align = 2;
                    else if (item.ItemHAlign == HorizontalAlignment.Center)
                        align = 1;

                    // ItemFont is expected as "name|size|bold", for example "Arial|12|True"; extra
                    // parts are ignored.
                    string[] arrFontProp = item.ItemFont.Split(new string[] { "|" }, StringSplitOptions.None);
                    // With fewer than three parts the row is still added but gets no cell.
                    if (arrFontProp.Count() >= 3)
                    {
                        // Size is size * _SlideWidth / 100 times _RotateHeight, which is 1 unless
                        // the slide is rotated. double.Parse uses the current culture, and
                        // bool.Parse accepts only "True" or "False", ignoring case; both throw
                        // FormatException on any other text.
                        pRow.AddCell((int)cc.Width, temp, double.Parse(arrFontProp[1]) * _SlideWidth / 100.0 * _RotateHeight, arrFontProp[0],
                                item.ItemFontColor.R, item.ItemFontColor.G, item.ItemFontColor.B, align, bool.Parse(arrFontProp[2]), true, 2,
                                255, 255, 255, new Thickness(), false, "", false);
                    }
                }
            }
        }
    }
}
