/*
 * Builds the WPF pages of a contents table of articles. MakeDummyPage lays out one sample page
 * from the table settings, and MakePages reuses that layout as the frame of every real page.
 * Positions and sizes from the settings are in thousandths of the page in each direction, and line
 * thicknesses are in 1/1122 of the upright page height; both are scaled to the requested size, and
 * width and height swap for a turned page. Each page is a four-row main grid (title, date, table,
 * page number) plus an optional canvas of background panels. The table grid holds a header row and
 * then one vertical StackPanel per row, whose three children are a top slot, the content and a
 * bottom line. MakePages calls MakeDummyPage once per page, strips the sample rows and the
 * first-page-only parts, fills rows from colScrap until the estimated height is used up, and
 * collects the pages aside because every MakeDummyPage call clears colTablePage.
 */
using log4net;
using log4net.Config;
using Microsoft.Web.WebView2.Core;
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Pipes;
using System.Collections.Concurrent;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using System.Runtime.Serialization.Json;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using DevExpress.Xpf.RichEdit;
using Microsoft.Win32;
using Xceed.Wpf.Toolkit;
using RTE = DevExpress.Xpf.RichEdit;
using System.ComponentModel;
using Application = System.Windows.Application;
using Img = System.Windows.Controls.Image;
using WpfScreenHelper;
using DevExpress.Xpf.Core;
using DevExpress.XtraRichEdit.API.Native;
using System.Windows.Interop;
using System.Windows.Documents;

namespace TelriTix
{
    public partial class ContentsTable : INotifyPropertyChanged
    {

        ////////////////////////////////////////////////////////////////////////////////////
        //
        // 더미 페이지를 만든다
        //
        public bool MakeDummyPage(double width1, double height1, bool bRotate = false)
        {
            // MakeDummyPage builds one sample page from the current table settings and leaves it
            // as the only entry of colTablePage. It returns true when the whole layout was built,
            // and false when any step throws; the exception message goes to Trace. The body always
            // shows the same fixed sample titles and articles, so the user can judge the layout
            // before any article is placed.
            bool bRet = false;
            try
            {
                double width;
                double height;

                width = width1;
                height = height1;

                // 가로 세로 용지를 회전한다
                if (bRotate)
                {
                    // For a turned page the drawing size swaps. With width1 800 and height1 1122,
                    // the page becomes 1122 wide and 800 high.
                    width = height1;
                    height = width1;
                }


                // Clearing first makes this call replace whatever pages colTablePage held.
                // MakePages takes the one new page out of it right after each call.
                colTablePage.Clear();

                DateTime now = DateTime.Now;
                // Upright at 800 by 1122 these give dbGWidth 0.8, dbGHeight 1.122 and InAPoint
                // 1.0. A 30-unit row is then 33.66 high, and a line of thickness 2 is 2.0 thick.
                double dbGWidth = width / 1000;
                double dbGHeight = height / 1000;
                double InAPoint = height / 1122;

                double dbFontRatio = 1.0;
                // On a turned page, vertical units and line thicknesses are taken from the new
                // width, which is the original height, so they keep their upright size. Fonts are
                // scaled by height/width. Turned at 800 by 1122: dbGWidth 1.122, dbGHeight 1.122,
                // InAPoint 1.0, dbFontRatio 800/1122 ≈ 0.713. A font of size 10 becomes 10 × 1.122
                // × 0.713 ≈ 8.0, the same as upright (10 × 0.8).
                if (bRotate)
                {
                    dbGHeight = width / 1000;
                    InAPoint = width / 1122;
                    dbFontRatio = height / width;
                }
                // nPageCount stays 1, so every nPageCount == 1 test below is true and all
                // first-page-only parts are drawn. MakePages removes them itself on later pages.
                int nPageCount = 1;

                {
                    ContentsTablePage newPage = new ContentsTablePage(this);
                    newPage.index = 1;

                    // 배경 패널
                    try
                    {
                        // nBackPanel counts every panel the loop visits, drawn or not. The names
                        // backpanel001, backpanel002 and so on therefore match each panel's
                        // 1-based place in listBackPanel. MakePages parses that number back to
                        // find the first-page-only panels.
                        int nBackPanel = 1;
                        if (listBackPanel.Count > 0)
                        {
                            Canvas backCanvas = new Canvas();
                            backCanvas.Width = width;
                            backCanvas.Height = height;
                            backCanvas.Margin = new Thickness(0, 0, 0, 0);
                            backCanvas.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
                            backCanvas.VerticalAlignment = System.Windows.VerticalAlignment.Top;
                            newPage.backCanvas = backCanvas;
                            foreach (var backPanel in listBackPanel)
                            {
                                // The loop stops at the first last-page-only panel. Neither that
                                // panel nor any panel listed after it is drawn on this page.
                                if (backPanel.bIsLastPageOnly)
                                    break;
                                // Because nPageCount is 1, this test passes for every panel the
                                // loop reaches.
                                if (nPageCount == 1 || !backPanel.bIsFirstPageOnly)
                                {
                                    Border backBorder = new Border();
                                    backBorder.Name = "backpanel" + nBackPanel.ToString("D3");
                                    backBorder.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
                                    backBorder.VerticalAlignment = System.Windows.VerticalAlignment.Top;
                                    backBorder.Padding = new Thickness(0, 0, 0, 0);
                                    // Each panel is placed on the canvas by its top-left margin.
                                    // Its rectangle is in setting units: X 100 and Width 200 at
                                    // dbGWidth 0.8 give a left offset of 80 and a width of 160.
                                    backBorder.Width = backPanel.rtPosition.Width * dbGWidth;
                                    backBorder.Height = backPanel.rtPosition.Height * dbGHeight;
                                    backBorder.Margin = new Thickness(backPanel.rtPosition.X * dbGWidth, backPanel.rtPosition.Y * dbGHeight, 0, 0);
                                    backBorder.BorderBrush = new SolidColorBrush(backPanel.PanelBorderColor);
                                    backBorder.BorderThickness = backPanel.PanelBorderThickness;
                                    if (backPanel.strBackImageName != "")
                                    {
                                        // Image panels load from the Image subfolder of
                                        // CurTableFolder. A load failure is only traced, and the
                                        // panel is then drawn as an empty bordered box. An image
                                        // panel never shows text, even when Contents is set.
                                        string imagePath = CurTableFolder + Path.DirectorySeparatorChar + "Image" + Path.DirectorySeparatorChar + backPanel.strBackImageName;
                                        Img backImage = new Img();
                                        backImage.Width = backPanel.rtPosition.Width * dbGWidth;
                                        backImage.Height = backPanel.rtPosition.Height * dbGHeight;
                                        backImage.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
                                        backImage.VerticalAlignment = System.Windows.VerticalAlignment.Top;
                                        backImage.Stretch = System.Windows.Media.Stretch.Fill;
                                        try
                                        {
                                            var backBitmap = ImageTools.BitmapImageFromFileNoCache(imagePath);
                                            backImage.Source = backBitmap;
                                            backBorder.Child = backImage;
                                        }
                                        catch (System.Exception ex)
                                        {
                                            Trace.WriteLine(ex.Message);
                                        }
                                    }
                                    else if (backPanel.Contents != "")
                                    {
                                        TextBlock backText = new TextBlock();
                                        backText.Width = backPanel.rtPosition.Width * dbGWidth;
                                        backText.Height = backPanel.rtPosition.Height * dbGHeight;
                                        backText.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
                                        backText.VerticalAlignment = System.Windows.VerticalAlignment.Top;
                                        backText.TextAlignment = backPanel.ContentsAlign;
                                        backText.Background = new SolidColorBrush(backPanel.PanelBackGroundColor);
                                        backText.Foreground = new SolidColorBrush(backPanel.ContentsColor);
                                        backText.FontFamily = new FontFamily(backPanel.ContentsFont.FontFamily.Name);
                                        backText.FontSize = backPanel.ContentsFont.Size * dbGWidth * dbFontRatio;
                                        if (backPanel.ContentsFont.Bold == true)
                                            backText.FontWeight = FontWeights.Bold;
                                        else
                                            backText.FontWeight = FontWeights.Normal;
                                        if (backPanel.ContentsFont.Italic == true)
                                            backText.FontStyle = FontStyles.Italic;
                                        else
                                            backText.FontStyle = FontStyles.Normal;

                                        // The panel text takes the same date tokens as the title,
                                        // all filled from now, the time this method started, so
                                        // every part of the page shows one moment. Unlike the
                                        // title, %%WE%% here uses the current culture's short day
                                        // name rather than en-US. The four JOSUK tokens all become
                                        // one fixed word.
                                        string contents = backPanel.Contents;
                                        contents = contents.Replace("%%날짜%%", now.ToString("yyyy년 MM월 dd일"));
                                        contents = contents.Replace("%%YYYY%%", now.ToString("yyyy"));
                                        contents = contents.Replace("%%YY%%", now.ToString("yy"));
                                        contents = contents.Replace("%%MM%%", now.ToString("MM"));
                                        contents = contents.Replace("%%MMM%%", now.ToString("MMM", new System.Globalization.CultureInfo("en-US")));
                                        if (contents.Contains("%%M%%"))
                                        {
                                            // The single letter M on its own is a standard date
                                            // pattern, not the month number. A space is therefore
                                            // appended to make it a custom format, and then cut
                                            // off again, giving the month without a leading zero
                                            // (3, not 03). The day token below is handled the same
                                            // way.
                                            string month = now.ToString("M ");
                                            month = month.Substring(0, month.Length - 1);
                                            contents = contents.Replace("%%M%%", month);
                                        }
                                        contents = contents.Replace("%%DD%%", now.ToString("dd"));
                                        if (contents.Contains("%%D%%"))
                                        {
                                            string day = now.ToString("d ");
                                            day = day.Substring(0, day.Length - 1);
                                            contents = contents.Replace("%%D%%", day);
                                        }
                                        contents = contents.Replace("%%WEEK%%", now.ToString("ddd", new System.Globalization.CultureInfo("ko-KR")));
                                        contents = contents.Replace("%%WK%%", now.ToString("ddd", new System.Globalization.CultureInfo("ko-KR")));
                                        contents = contents.Replace("%%WE%%", now.ToString("ddd"));
                                        contents = contents.Replace("%%WH%%", now.ToString("ddd", new System.Globalization.CultureInfo("ja-JP")));
                                        contents = contents.Replace("%%JOSUKGA%%", "조간");
                                        contents = contents.Replace("%%JOSUK%%", "조간");
                                        contents = contents.Replace("%%JOSUKGA_T%%", "조간");
                                        contents = contents.Replace("%%JOSUK_T%%", "조간");

                                        backText.Text = contents;
                                        backBorder.Child = backText;
                                    }
                                    // Only panels that pass the first-page test reach the canvas.
                                    // The counter below still advances for the others, so the
                                    // names stay aligned with listBackPanel.
                                    backCanvas.Children.Add(backBorder);
                                }
                                nBackPanel++;
                            }
                        }
                    }
                    catch (System.Exception ex)
                    {
                        // A failure anywhere in the panels is only traced, and the page goes on
                        // without the remaining panels. In that case backCanvas may be set but
                        // only partly filled.
                        Trace.WriteLine(ex.Message);
                    }

                    // The main grid gets four rows, added in this order: 0 title, 1 date, 2 table,
                    // 3 page number. MakePages addresses them by these indices, so the order must
                    // not change. The page is added to colTablePage before its content is built,
                    // so a later failure still leaves it there.
                    Grid mainGrid = new Grid();
                    mainGrid.Name = "maingrid";
                    mainGrid.Width = width;
                    mainGrid.Height = height;
                    mainGrid.Background = new SolidColorBrush(Colors.Transparent);
                    newPage.mainGrid = mainGrid;
                    colTablePage.Add(newPage);

                    RowDefinition titleRow = new RowDefinition();
                    RowDefinition dateRow = new RowDefinition();
                    RowDefinition tableRow = new RowDefinition();
                    RowDefinition pageNumberRow = new RowDefinition();

                    Border panelTitle = null;
                    TextBlock titleTextBlock = null;
                    // Row 0 gets MainTitleHeight in setting units only when the title is drawn.
                    // Otherwise it is 0 high, and the table row grows by the same amount.
                    if (nPageCount == 1 || !MainTitleFirstPageOnly)
                    {
                        titleRow.Height = new GridLength(MainTitleHeight * dbGHeight);

                        panelTitle = new Border();
                        panelTitle.Width = MainTitleSize.Width * dbGWidth;
                        panelTitle.Height = MainTitleSize.Height * dbGHeight;
                        panelTitle.HorizontalAlignment = MainTitleHAlign;
                        panelTitle.Margin = new Thickness(MainTitleMargin.Left * dbGWidth, MainTitleMargin.Top * dbGHeight, MainTitleMargin.Right * dbGWidth, MainTitleMargin.Bottom * dbGHeight);
                        panelTitle.BorderBrush = new SolidColorBrush(MainTitleUnderLineColor);
                        // Only the bottom side of the title border is drawn, as an underline whose
                        // thickness is in InAPoint units.
                        panelTitle.BorderThickness = new Thickness(0.0, 0.0, 0.0, MainTitleUnderLineThickness.Bottom * InAPoint);

                        // 제목 설정 
                        titleTextBlock = new TextBlock();
                        titleTextBlock.Width = MainTitleSize.Width * dbGWidth;
                        titleTextBlock.FontFamily = new FontFamily(MainTitleFont.FontFamily.Name);
                        titleTextBlock.FontSize = MainTitleFont.Size * dbGWidth * dbFontRatio;
                        titleTextBlock.Foreground = new SolidColorBrush(MainTitleFontColor);
                        titleTextBlock.TextAlignment = MainTitleTextAlign;
                        titleTextBlock.VerticalAlignment = MainTitleVAlign;
                        if (MainTitleFont.Bold == true)
                            titleTextBlock.FontWeight = FontWeights.Bold;
                        else
                            titleTextBlock.FontWeight = FontWeights.Normal;
                        if (MainTitleFont.Italic == true)
                            titleTextBlock.FontStyle = FontStyles.Italic;
                        else
                            titleTextBlock.FontStyle = FontStyles.Normal;
                        // 밑줄
                        if (MainTitleTxtDeco == "1")
                            titleTextBlock.TextDecorations = TextDecorations.Underline;
                        else
                            titleTextBlock.TextDecorations = null;

                        // 대제목 변환
                        string title = MainTitleText;
                        // 오늘날짜 변환 2014년 10월 16일
                        title = title.Replace("%%날짜%%", now.ToString("yyyy년 MM월 dd일"));
                        // YYYY 2014
                        title = title.Replace("%%YYYY%%", now.ToString("yyyy"));
                        // YY 14
                        title = title.Replace("%%YY%%", now.ToString("yy"));
                        // MM 10
                        title = title.Replace("%%MM%%", now.ToString("MM"));
                        // MMM Oct
                        title = title.Replace("%%MMM%%", now.ToString("MMM", new System.Globalization.CultureInfo("en-US")));
                        // %M and %d are the single-letter custom formats, so the month and day
                        // come out without a leading zero. Each token has %% on both sides, so
                        // none can match inside another: %%M%% is not part of %%MM%% or %%MMM%%.
                        // The order of these replacements therefore does not change the result.
                        title = title.Replace("%%M%%", now.ToString("%M"));
                        title = title.Replace("%%DD%%", now.ToString("dd"));
                        title = title.Replace("%%D%%", now.ToString("%d"));
                        // %%요일%% becomes the Korean short day name followed by the literal
                        // characters 요일. The other day tokens give the short name in Korean,
                        // English or Japanese.
                        title = title.Replace("%%요일%%", now.ToString("ddd요일", new System.Globalization.CultureInfo("ko-KR")));
                        title = title.Replace("%%WEEK%%", now.ToString("ddd", new System.Globalization.CultureInfo("ko-KR")));
                        title = title.Replace("%%WK%%", now.ToString("ddd", new System.Globalization.CultureInfo("ko-KR")));
                        title = title.Replace("%%WE%%", now.ToString("ddd", new System.Globalization.CultureInfo("en-US")));
                        title = title.Replace("%%WH%%", now.ToString("ddd", new System.Globalization.CultureInfo("ja-JP")));
                        title = title.Replace("%%JOSUKGA%%", "조간");
                        title = title.Replace("%%JOSUK%%", "조간");
                        title = title.Replace("%%JOSUKGA_T%%", "조간");
                        title = title.Replace("%%JOSUK_T%%", "조간");


                        // For one fixed account ID, the word 조석간 in the title is replaced by a
                        // word chosen by the hour of the build: before 12:00, before 17:00, or
                        // later. This step reads the clock again instead of using now.
                        if (window.ui.strID == "mivinia")
                        {
                            DateTime dt = DateTime.Now;
                            int nh = dt.Hour;
                            if (nh < 12)
                                title = title.Replace("조석간", "조간");
                            else if (nh < 17)
                                title = title.Replace("조석간", "석간");
                            else
                                title = title.Replace("조석간", "가판");
                        }

                        titleTextBlock.Text = title;

                        panelTitle.Child = titleTextBlock;
                    }
                    else
                    {
                        // When the title is not shown, row 0 has no height and panelTitle stays
                        // null, so nothing is added to row 0 below.
                        titleRow.Height = new GridLength(0);
                    }

                    // DATE
                    Border dateBorder = null;
                    TextBlock dateTextBlock = null;
                    // The date block is built the same way as the title, from DateFormat and the
                    // Date settings. Its Border is named dateBorder so that MakePages can find and
                    // remove it on later pages.
                    if (nPageCount == 1 || !DateFirstPageOnly)
                    {
                        // Row 1 gets DateHeight only when the date is drawn; otherwise it has no
                        // height.
                        dateRow.Height = new GridLength(DateHeight * dbGHeight);

                        dateBorder = new Border();
                        dateBorder.Name = "dateBorder";
                        dateBorder.Width = DateSize.Width * dbGWidth;
                        dateBorder.Height = DateSize.Height * dbGHeight;
                        dateBorder.HorizontalAlignment = DateHAlign;
                        dateBorder.Margin = new Thickness(DateMargin.Left * dbGWidth, DateMargin.Top * dbGHeight, DateMargin.Right * dbGWidth, DateMargin.Bottom * dbGHeight);
                        dateBorder.BorderBrush = new SolidColorBrush(DateUnderLineColor);
                        dateBorder.BorderThickness = new Thickness(0.0, 0.0, 0.0, DateUnderLineThickness.Bottom * InAPoint);

                        // 제목 설정 
                        dateTextBlock = new TextBlock();
                        dateTextBlock.Width = DateSize.Width * dbGWidth;
                        dateTextBlock.FontFamily = new FontFamily(DateFont.FontFamily.Name);
                        dateTextBlock.FontSize = DateFont.Size * dbGWidth * dbFontRatio;
                        dateTextBlock.Foreground = new SolidColorBrush(DateFontColor);
                        dateTextBlock.TextAlignment = DateTextAlign;
                        dateTextBlock.VerticalAlignment = DateVAlign;
                        if (DateFont.Bold == true)
                            dateTextBlock.FontWeight = FontWeights.Bold;
                        else
                            dateTextBlock.FontWeight = FontWeights.Normal;
                        if (DateFont.Italic == true)
                            dateTextBlock.FontStyle = FontStyles.Italic;
                        else
                            dateTextBlock.FontStyle = FontStyles.Normal;
                        // 밑줄
                        if (DateTxtDeco == "1")
                            dateTextBlock.TextDecorations = TextDecorations.Underline;
                        else
                            dateTextBlock.TextDecorations = null;

                        // 제목 변환
                        string dateTitle = DateFormat;
                        // 오늘날짜 변환 2014년 10월 16일
                        dateTitle = dateTitle.Replace("%%날짜%%", now.ToString("yyyy년 MM월 dd일"));
                        // YYYY 2014
                        dateTitle = dateTitle.Replace("%%YYYY%%", now.ToString("yyyy"));
                        // YY 14
                        dateTitle = dateTitle.Replace("%%YY%%", now.ToString("yy"));
                        // MM 10
                        dateTitle = dateTitle.Replace("%%MM%%", now.ToString("MM"));
                        // MMM Oct
                        dateTitle = dateTitle.Replace("%%MMM%%", now.ToString("MMM", new System.Globalization.CultureInfo("en-US")));
                        dateTitle = dateTitle.Replace("%%M%%", now.ToString("%M"));
                        dateTitle = dateTitle.Replace("%%DD%%", now.ToString("dd"));
                        dateTitle = dateTitle.Replace("%%D%%", now.ToString("%d"));
                        dateTitle = dateTitle.Replace("%%요일%%", now.ToString("ddd요일", new System.Globalization.CultureInfo("ko-KR")));
                        dateTitle = dateTitle.Replace("%%WEEK%%", now.ToString("ddd", new System.Globalization.CultureInfo("ko-KR")));
                        dateTitle = dateTitle.Replace("%%WK%%", now.ToString("ddd", new System.Globalization.CultureInfo("ko-KR")));
                        dateTitle = dateTitle.Replace("%%WE%%", now.ToString("ddd", new System.Globalization.CultureInfo("en-US")));
                        dateTitle = dateTitle.Replace("%%WH%%", now.ToString("ddd", new System.Globalization.CultureInfo("ja-JP")));
                        dateTitle = dateTitle.Replace("%%JOSUKGA%%", "조간");
                        dateTitle = dateTitle.Replace("%%JOSUK%%", "조간");
                        dateTitle = dateTitle.Replace("%%JOSUKGA_T%%", "조간");
                        dateTitle = dateTitle.Replace("%%JOSUK_T%%", "조간");
                        

                        dateTextBlock.Text = dateTitle;

                        dateBorder.Child = dateTextBlock;
                    }
                    else
                    {
                        dateRow.Height = new GridLength(0);
                    }

                    tableRow.Height = new GridLength(height - titleRow.Height.Value - dateRow.Height.Value);

                    mainGrid.RowDefinitions.Add(titleRow);
                    mainGrid.RowDefinitions.Add(dateRow);

                    // PageNumberVisible is set to false on this object right before the test. The
                    // page-number row is therefore always 0 high here, and the setting stays false
                    // after this call.
                    PageNumberVisible = false;
                    if (PageNumberVisible == true)
                        pageNumberRow.Height = new GridLength(100 * dbGHeight);
                    else
                        pageNumberRow.Height = new GridLength(0);

                    // The table row takes all the height the other rows leave. With height 1122
                    // and a 60-unit title and 30-unit date at dbGHeight 1.122, it is 1122 − 67.32
                    // − 33.66 = 1021.02.
                    tableRow.Height = new GridLength(height - titleRow.Height.Value - dateRow.Height.Value - pageNumberRow.Height.Value);

                    mainGrid.RowDefinitions.Add(tableRow);
                    mainGrid.RowDefinitions.Add(pageNumberRow);

                    // Main Title
                    if (panelTitle != null)
                    {
                        Grid.SetRow(panelTitle, 0);
                        mainGrid.Children.Add(panelTitle);
                    }
                    // Date
                    if (dateBorder != null)
                    {
                        // With DateArea set, the date shares row 0 with the title instead of using
                        // its own row. Row 1 still keeps DateHeight.
                        if (DateArea == true)
                            Grid.SetRow(dateBorder, 0);
                        else
                            Grid.SetRow(dateBorder, 1);
                        mainGrid.Children.Add(dateBorder);
                    }

                    // The table frame goes in row 2. Its Height is NaN, meaning automatic, so the
                    // frame is only as tall as its rows and any space below stays empty. Border
                    // thickness uses InAPoint on all four sides; margins use the width and height
                    // scales.
                    Border tableBorder = new Border();
                    tableBorder.VerticalAlignment = System.Windows.VerticalAlignment.Top;
                    tableBorder.Height = Double.NaN;
                    tableBorder.BorderBrush = new SolidColorBrush(TableBorderColor);
                    tableBorder.BorderThickness = new Thickness(TableBorderThickness.Left * InAPoint, TableBorderThickness.Top * InAPoint, TableBorderThickness.Right * InAPoint, TableBorderThickness.Bottom * InAPoint);
                    tableBorder.Margin = new Thickness(TableMargin.Left * dbGWidth, TableMargin.Top * dbGHeight, TableMargin.Right * dbGWidth, TableMargin.Bottom * dbGHeight);

                    Grid contentTableGrid = new Grid();
                    contentTableGrid.Height = Double.NaN;
                    tableBorder.Child = contentTableGrid;

                    Grid.SetRow(tableBorder, 2);
                    mainGrid.Children.Add(tableBorder);

                    // 컬럼 디벨롭하기    
                    int nColumn = 1;
                    // Builds the columns of the outer table grid. Each cell before position
                    // colHeader.Count loses the left and right separator widths: CellWidth 200 at
                    // dbGWidth 0.8 with separators 1 + 1 at InAPoint 1.0 gives 158. Hidden cells,
                    // and widths of -1 or less, add no column, so this grid can have fewer columns
                    // than colArticleCell has cells. Body rows are separate grids that span all
                    // these columns; these columns matter only for those spans and for placing the
                    // spanned title grids.
                    foreach (var art in colArticleCell)
                    {
                        double cellWidth = 0.0;
                        if (nColumn++ < colHeader.Count)
                            cellWidth = (art.CellWidth * dbGWidth) - (ContentsSeparatorThickness.Left * InAPoint) - (ContentsSeparatorThickness.Right * InAPoint);
                        else
                            cellWidth = art.CellWidth * dbGWidth;

                        if (cellWidth <= -1 || art.CellHide == true)
                            cellWidth = 0;
                        if (cellWidth.Equals(0) == false)
                        {
                            ColumnDefinition col = new ColumnDefinition();
                            col.Width = new GridLength(cellWidth);
                            contentTableGrid.ColumnDefinitions.Add(col);
                        }
                    }


                    //////////////////////////////////////
                    // THe Header
                    EPrevType prevType = EPrevType.None;
                    // nArticleIndex becomes the row index of the first body row: 1 under a header,
                    // else 0. The span pass at the end compares against it to find a group that
                    // starts right below the header.
                    int nArticleIndex = 0;
                    if (HeaderVisible)
                    {
                        if (nPageCount == 1 || !HeaderFirstPageOnly)
                        {
                            // The header is one Border in row 0 of the table grid, spanning all
                            // its columns, with its own inner grid of one column per colHeader
                            // entry. Every header column but the last loses the separator widths
                            // and gets the separator border; the last gets none. A negative width
                            // is raised to 0.
                            RowDefinition rowHeader = new RowDefinition();
                            rowHeader.Height = new GridLength(HeaderHeight * dbGHeight);

                            Border borderHeader = new Border();
                            borderHeader.Background = new SolidColorBrush(HeaderBackGroundColor);
                            borderHeader.BorderBrush = new SolidColorBrush(HeaderBottomLineColor);
                            borderHeader.BorderThickness = new Thickness(HeaderBottomLineThickness.Left * InAPoint, HeaderBottomLineThickness.Top * InAPoint, HeaderBottomLineThickness.Right * InAPoint, HeaderBottomLineThickness.Bottom * InAPoint);

                            Grid headerGrid = new Grid();
                            borderHeader.Child = headerGrid;
                            int nTextColumn = 1;
                            foreach (var header in colHeader)
                            {
                                double headerWidth = 0;
                                if (nTextColumn < colHeader.Count)
                                    headerWidth = (header.HeaderWidth * dbGWidth) - (HeaderSeparatorThickness.Left * InAPoint) - (HeaderSeparatorThickness.Right * InAPoint);
                                else
                                    headerWidth = header.HeaderWidth * dbGWidth;

                                if (headerWidth < 0)
                                    headerWidth = 0;
                                ColumnDefinition col = new ColumnDefinition();
                                col.Width = new GridLength(headerWidth);

                                Border tableHeaderCell = new Border();
                                tableHeaderCell.BorderBrush = new SolidColorBrush(HeaderSeparatorColor);

                                if (nTextColumn < colHeader.Count)
                                    tableHeaderCell.BorderThickness = new Thickness(HeaderSeparatorThickness.Left * InAPoint, HeaderSeparatorThickness.Top * InAPoint, HeaderSeparatorThickness.Right * InAPoint, HeaderSeparatorThickness.Bottom * InAPoint);
                                else
                                    tableHeaderCell.BorderThickness = new Thickness(0);

                                TextBlock headerText = new TextBlock();
                                headerText.Margin = new Thickness(header.HeaderMargin.Left * dbGWidth, header.HeaderMargin.Top * dbGHeight, header.HeaderMargin.Right * dbGWidth, header.HeaderMargin.Bottom * dbGHeight);
                                headerText.Text = header.HeaderText;
                                headerText.TextWrapping = TextWrapping.Wrap;
                                headerText.VerticalAlignment = header.HeaderVAlign;
                                headerText.HorizontalAlignment = header.HeaderHAlign;
                                headerText.FontFamily = new FontFamily(header.HeaderFont.FontFamily.Name);
                                headerText.FontSize = header.HeaderFont.Size * dbGWidth * dbFontRatio;
                                headerText.Foreground = new SolidColorBrush(header.HeaderFontColor);
                                if (header.HeaderFont.Bold == true)
                                    headerText.FontWeight = FontWeights.Bold;
                                else
                                    headerText.FontWeight = FontWeights.Normal;
                                if (header.HeaderFont.Italic == true)
                                    headerText.FontStyle = FontStyles.Italic;
                                else
                                    headerText.FontStyle = FontStyles.Normal;

                                tableHeaderCell.Child = headerText;

                                headerGrid.ColumnDefinitions.Add(col);
                                Grid.SetColumn(tableHeaderCell, headerGrid.ColumnDefinitions.Count - 1);
                                headerGrid.Children.Add(tableHeaderCell);
                                nTextColumn++;
                            }

                            prevType = EPrevType.Header;
                            contentTableGrid.RowDefinitions.Add(rowHeader);
                            Grid.SetRow(borderHeader, 0);
                            Grid.SetColumn(borderHeader, 0);
                            Grid.SetColumnSpan(borderHeader, contentTableGrid.ColumnDefinitions.Count);
                            contentTableGrid.Children.Add(borderHeader);

                            nArticleIndex++;
                        }
                    }
                    int countArticle = 0;


                    // 제목 depth 관리
                    int nAriticleCount = 0;
                    int nRowCount = 0;
                    // dicSub maps a title name to object[] {row where it starts, its text, index
                    // of the first header whose nType is 1 (group) or 2 (subtitle), number of body
                    // rows it spans, its TextBlock, whether its top line is folded}. The span pass
                    // reads the entries through ElementAt and Last in the order they were added.
                    Dictionary<string, object[]> dicSub = new Dictionary<string, object[]>();
                    Dictionary<string, object[]> dicSubGroup = new Dictionary<string, object[]>();
                    // Each pass adds one title row, one article row, or one spanned title that
                    // takes no row, and every pass counts in nRowCount. The loop therefore runs
                    // exactly nine times, with countArticle from 1 to 9. Position 1 is the group
                    // title, positions 2 and 5 are the two subtitles, and 3, 4, 6, 7, 8 and 9 are
                    // sample articles.
                    while (true)
                    {
                        countArticle++;
                        if (nRowCount.Equals(9))
                            break;

                        string title = "";

                        // 대제목1, 소제목1, 소제목2 제외 시킨다.
                        if ((countArticle.Equals(1) && EnableSpanSubtitleGroup.Equals(false)) ||
                            (countArticle.Equals(2) && EnableSpanSubtitle.Equals(false)) ||
                            (countArticle.Equals(5) && EnableSpanSubtitle.Equals(false)))
                        {

                            RowDefinition rowSubtitleGroup = new RowDefinition();
                            rowSubtitleGroup.Height = new GridLength(-1, GridUnitType.Auto);


                            TextBlock subTitleGroupText = new TextBlock();
                            
                            StackPanel panelSubGroup = new StackPanel();
                            panelSubGroup.Orientation = Orientation.Vertical;
                            SolidColorBrush bruSubGroupBack = new SolidColorBrush(countArticle.Equals(1) ? SubtitleGroupBackGroundColor : SubtitleBackGroundColor);
                            panelSubGroup.Background = bruSubGroupBack;

                            if (countArticle.Equals(1))
                                title = "대제목1";
                            if (countArticle.Equals(2))
                                title = "소제목1";
                            if (countArticle.Equals(5))
                                title = "소제목2";
                            // border
                            Border borderSubGroupTop = new Border();

                            // A top line is drawn only when the title follows an article row that
                            // is not the last row of a span group. iLastContentCount counts span
                            // entries whose last row is the current last child. For example, a
                            // group starting at row 1 over 2 rows ends at row 2; with children 0
                            // to 2 the count is 1, so the group's bottom line serves and no top
                            // line is added. After the header or another title there is no top
                            // line.
                            if (prevType.Equals(EPrevType.Content))
                            {
                                int iLastContentCount = dicSub.Count(x => ((int)x.Value[3]).Equals(0) == false && ((int)x.Value[0] + (int)x.Value[3] - 1).Equals(contentTableGrid.Children.Count - 1));
                                if (iLastContentCount.Equals(0))
                                {
                                    if (countArticle.Equals(1))
                                    {
                                        borderSubGroupTop.Height = SubtitleGroupTopLineThickness.Top * InAPoint;
                                        borderSubGroupTop.Background = new SolidColorBrush(SubtitleGroupTopLineColor);
                                    }
                                    else
                                    {
                                        borderSubGroupTop.Height = SubtitleTopLineThickness.Top * InAPoint;
                                        borderSubGroupTop.Background = new SolidColorBrush(SubtitleTopLineColor);
                                    }
                                }

                                // 마지막 컬럼 스펜이
                                var lastChild = contentTableGrid.Children[contentTableGrid.Children.Count - 1] as StackPanel;
                                // After an article row, the previous row's bottom line (the third
                                // child of its StackPanel) is set to 0 so it does not double the
                                // title's top line.
                                if (lastChild != null && lastChild.Children.Count.Equals(3))
                                {
                                    (lastChild.Children[2] as Border).Height = 0;
                                }
                            }

                            // panelSubGroup has the same three-child shape as article rows: top
                            // line, text grid, bottom line. Later steps find the lines by these
                            // positions.
                            panelSubGroup.Children.Add(borderSubGroupTop);

                            string strJemok = SubtitleFormat;

                            // Weight, style and color are chosen here per title kind. Position 1
                            // uses the group format and settings; positions 2 and 5 use the
                            // subtitle format and settings.
                            if (countArticle.Equals(1))
                            {
                                strJemok = SubtitleGroupFormat;
                                strJemok = strJemok.Replace("%%SubtitleGroup%%", title);

                                subTitleGroupText.Margin = new Thickness(SubtitleGroupMargin.Left * dbGWidth, SubtitleGroupMargin.Top * dbGHeight, SubtitleGroupMargin.Right * dbGWidth, SubtitleGroupMargin.Bottom * dbGHeight);
                                subTitleGroupText.VerticalAlignment = SubtitleGroupVAlign;
                                subTitleGroupText.HorizontalAlignment = SubtitleGroupHAlign;
                                subTitleGroupText.FontFamily = new FontFamily(SubtitleGroupFont.FontFamily.Name);
                                subTitleGroupText.FontSize = SubtitleGroupFont.Size * dbGWidth * dbFontRatio;
                                if (SubtitleGroupFont.Bold == true)
                                    subTitleGroupText.FontWeight = FontWeights.Bold;
                                else
                                    subTitleGroupText.FontWeight = FontWeights.Normal;
                                if (SubtitleGroupFont.Italic == true)
                                    subTitleGroupText.FontStyle = FontStyles.Italic;
                                else
                                    subTitleGroupText.FontStyle = FontStyles.Normal;
                                subTitleGroupText.Foreground = new SolidColorBrush(SubtitleGroupFontColor);
                            }
                            else if (countArticle.Equals(2))
                            {
                                strJemok = strJemok.Replace("%%Subtitle%%", title);
                                subTitleGroupText.Margin = new Thickness(SubtitleMargin.Left * dbGWidth, SubtitleMargin.Top * dbGHeight, SubtitleMargin.Right * dbGWidth, SubtitleMargin.Bottom * dbGHeight);
                                subTitleGroupText.VerticalAlignment = SubtitleVAlign;
                                subTitleGroupText.HorizontalAlignment = SubtitleHAlign;
                                subTitleGroupText.FontFamily = new FontFamily(SubtitleFont.FontFamily.Name);
                                subTitleGroupText.FontSize = SubtitleFont.Size * dbGWidth * dbFontRatio;
                                if (SubtitleFont.Bold == true)
                                    subTitleGroupText.FontWeight = FontWeights.Bold;
                                else
                                    subTitleGroupText.FontWeight = FontWeights.Normal;
                                if (SubtitleFont.Italic == true)
                                    subTitleGroupText.FontStyle = FontStyles.Italic;
                                else
                                    subTitleGroupText.FontStyle = FontStyles.Normal;
                                subTitleGroupText.Foreground = new SolidColorBrush(SubtitleFontColor);
                            }
                            else if (countArticle.Equals(5))
                            {
                                strJemok = strJemok.Replace("%%Subtitle%%", title);
                                subTitleGroupText.Margin = new Thickness(SubtitleMargin.Left * dbGWidth, SubtitleMargin.Top * dbGHeight, SubtitleMargin.Right * dbGWidth, SubtitleMargin.Bottom * dbGHeight);
                                subTitleGroupText.VerticalAlignment = SubtitleVAlign;
                                subTitleGroupText.HorizontalAlignment = SubtitleHAlign;
                                subTitleGroupText.FontFamily = new FontFamily(SubtitleFont.FontFamily.Name);
                                subTitleGroupText.FontSize = SubtitleFont.Size * dbGWidth * dbFontRatio;
                                if (SubtitleFont.Bold == true)
                                    subTitleGroupText.FontWeight = FontWeights.Bold;
                                else
                                    subTitleGroupText.FontWeight = FontWeights.Normal;
                                if (SubtitleFont.Italic == true)
                                    subTitleGroupText.FontStyle = FontStyles.Italic;
                                else
                                    subTitleGroupText.FontStyle = FontStyles.Normal;
                                subTitleGroupText.Foreground = new SolidColorBrush(SubtitleFontColor);
                            }
                            // These lines apply the subtitle margin, alignment, font family and
                            // size to every title, including the group title, after the per-kind
                            // settings above. Only weight, style and color keep the group values.
                            subTitleGroupText.Text = strJemok;
                            subTitleGroupText.TextWrapping = TextWrapping.Wrap;
                            subTitleGroupText.Margin = new Thickness(SubtitleMargin.Left * dbGWidth, SubtitleMargin.Top * dbGHeight, SubtitleMargin.Right * dbGWidth, SubtitleMargin.Bottom * dbGHeight);
                            subTitleGroupText.VerticalAlignment = SubtitleVAlign;
                            subTitleGroupText.HorizontalAlignment = SubtitleHAlign;
                            subTitleGroupText.FontFamily = new FontFamily(SubtitleFont.FontFamily.Name);
                            subTitleGroupText.FontSize = SubtitleFont.Size * dbGWidth * dbFontRatio;

                            Grid subGroupGrid = new Grid();
                            // The text grid has a fixed height: SubtitleGroupHeight for position
                            // 1, SubtitleHeight otherwise, in setting units.
                            subGroupGrid.Height = (countArticle == 1 ? SubtitleGroupHeight : SubtitleHeight) * dbGHeight;
                            subGroupGrid.Children.Add(subTitleGroupText);

                            panelSubGroup.Children.Add(subGroupGrid);
                            // borderBottom
                            Border borderSubGroupBottom = new Border();
                            if (countArticle.Equals(1))
                            {
                                borderSubGroupBottom.Height = SubtitleGroupBottomLineThickness.Bottom * InAPoint;
                                borderSubGroupBottom.Background = new SolidColorBrush(SubtitleGroupBottomLineColor);
                            }
                            else if (countArticle.Equals(2))
                            {
                                borderSubGroupBottom.Height = SubtitleBottomLineThickness.Bottom * InAPoint;
                                borderSubGroupBottom.Background = new SolidColorBrush(SubtitleBottomLineColor);
                            }
                            else if (countArticle.Equals(5))
                            {
                                borderSubGroupBottom.Height = SubtitleBottomLineThickness.Bottom * InAPoint;
                                borderSubGroupBottom.Background = new SolidColorBrush(SubtitleBottomLineColor);
                            }
                            panelSubGroup.Children.Add(borderSubGroupBottom);

                            contentTableGrid.RowDefinitions.Add(rowSubtitleGroup);
                            Grid.SetRow(panelSubGroup, contentTableGrid.RowDefinitions.Count - 1);
                            Grid.SetColumn(panelSubGroup, 0);
                            Grid.SetColumnSpan(panelSubGroup, contentTableGrid.ColumnDefinitions.Count);
                            contentTableGrid.Children.Add(panelSubGroup);

                            // A title row is recorded at its own row index with a span count of 0.
                            // Article rows below still raise that count, but the span pass resets
                            // it to 0 because the title's mode is off, so no group grid is built
                            // over a title row. If a name repeats, the first entry is kept.
                            if(!dicSub.Keys.Contains(title))
                                dicSub.Add(title, new object[] { contentTableGrid.RowDefinitions.Count - 1, strJemok, colHeader.FindIndex(x => x.nType.Equals(countArticle.Equals(1) ? 1 : 2)), 0, subTitleGroupText, false });
                            nRowCount++;
                            prevType = EPrevType.Subtitle;
                        }
                        else
                        {
                            // nAriticleCount counts every pass of this branch, spanned titles
                            // included, and fills %%INDEX%%. With both title kinds spanned, the
                            // first sample article therefore shows 3.
                            nAriticleCount++;

                            // 기사 Row
                            RowDefinition rowArticle = new RowDefinition();
                            rowArticle.Name = "articleRow";
                            rowArticle.Height = new GridLength(-1, GridUnitType.Auto);
                            StackPanel panelArticle = new StackPanel();
                            panelArticle.Orientation = Orientation.Vertical;
                            SolidColorBrush backgorund = new SolidColorBrush(ContentsBackGroundColor);
                            panelArticle.Background = backgorund;

                            Grid articleRowGrid = new Grid();
                            articleRowGrid.Name = "articleRowGrid";
                            articleRowGrid.Height = ContentsHeight * dbGHeight;

                            // Span counting. Each article row adds one to the span of the last
                            // recorded title. When subtitles span, the code also walks back from
                            // the second-to-last entry to the group title and adds one there if
                            // the last entry is a subtitle, so the group also covers its
                            // subtitles' rows. With both modes on, the group ends with 6 rows,
                            // subtitle 1 with 2, and subtitle 2 with 4.
                            if (dicSub.Count > 0 && countArticle.Equals(1) == false && countArticle.Equals(2) == false && countArticle.Equals(5) == false)
                            {
                                if (dicSub.Count >= 2)
                                {
                                    for (int a = dicSub.Count - 2; a >= 0; a--)
                                    {
                                        if (EnableSpanSubtitle == false)
                                            continue;

                                        if (dicSub.ElementAt(a).Key.Equals("대제목1") == true)
                                        {
                                            if (dicSub.Last().Key.Equals("소제목1") || dicSub.Last().Key.Equals("소제목2"))
                                            {
                                                dicSub.ElementAt(a).Value[3] = (int)dicSub.ElementAt(a).Value[3] + 1;
                                                break;
                                            }
                                        }
                                    }
                                }
                                var lastobj = dicSub.Last();
                                lastobj.Value[3] = (int)lastobj.Value[3] + 1;
                            }

                            if (dicSubGroup.Count > 0 && countArticle.Equals(1) == false && countArticle.Equals(4) == false)
                            {
                                var lastgrpobj = dicSubGroup.Last();
                                lastgrpobj.Value[3] = (int)lastgrpobj.Value[3] + 1;
                            }

                            // bContentSliptModeIns becomes true when a cell in this pass turns out
                            // to hold a spanned title. The row is then not added to the table, and
                            // its text is kept in dicSub for the span pass.
                            bool bContentSliptModeIns = false;
                            int nContentColumn = 1;
                            // The loop ends at the cell in position colHeader.Count (see the end
                            // of the loop), so a row shows at most as many cells as there are
                            // header columns.
                            foreach (var cell in colArticleCell)
                            {
                                double contentWidth = 0.0;
                                if (nContentColumn < colArticleCell.Count)
                                    contentWidth = (cell.CellWidth * dbGWidth) - (ContentsSeparatorThickness.Left * InAPoint) - (ContentsSeparatorThickness.Right * InAPoint);
                                else
                                    contentWidth = cell.CellWidth * dbGWidth;

                                if (contentWidth < 0)
                                    contentWidth = 0;
                                ColumnDefinition col = new ColumnDefinition();
                                col.Width = new GridLength(contentWidth);

                                Border tableContentCell = new Border();
                                tableContentCell.BorderBrush = new SolidColorBrush(ContentsSeparatorColor);

                                if (nContentColumn < colArticleCell.Count)
                                    tableContentCell.BorderThickness = new Thickness(ContentsSeparatorThickness.Left * InAPoint, ContentsSeparatorThickness.Top * InAPoint, ContentsSeparatorThickness.Right * InAPoint, ContentsSeparatorThickness.Bottom * InAPoint);
                                else
                                    tableContentCell.BorderThickness = new Thickness(0);

                                string cellFormat = cell.CellTextFormat;
                                bool bMediaMode = false;
                                // When media logos are on, a cell showing %%MEDIA%% is rewritten
                                // into a logofile◆width◆height◆stretch◆path spec, which is parsed
                                // back below. The logo file is picked from window.li.strLogoPath
                                // by sample position (3, 4, 6, 7, 8, 9). LogoFillMode is written
                                // through GetHashCode and read back with Enum.Parse.
                                if (cellFormat.IndexOf("%%MEDIA%%") > -1 && UseMediaLogo)
                                {
                                    string mediaPath = "";
                                    switch (countArticle)
                                    {
                                        case 3:
                                            mediaPath = window.li.strLogoPath + Path.DirectorySeparatorChar + "jo00.png";
                                            break;
                                        case 4:
                                            mediaPath = window.li.strLogoPath + Path.DirectorySeparatorChar + "da00.png";
                                            break;
                                        case 6:
                                            mediaPath = window.li.strLogoPath + Path.DirectorySeparatorChar + "hi00.png";
                                            break;
                                        case 7:
                                            mediaPath = window.li.strLogoPath + Path.DirectorySeparatorChar + "ja00.png";
                                            break;
                                        case 8:
                                            mediaPath = window.li.strLogoPath + Path.DirectorySeparatorChar + "fn00.png";
                                            break;
                                        case 9:
                                            mediaPath = window.li.strLogoPath + Path.DirectorySeparatorChar + "ha00.png";
                                            break;
                                        default:
                                            break;
                                    }

                                    cellFormat = "logofile◆" + MediaLogoWidth + "◆" + MediaLogoHeight + "◆" + LogoFillMode.GetHashCode() + "◆" + mediaPath;
                                }

                                try
                                {
                                    // The spec needs exactly five non-empty parts. Positions
                                    // without a logo file (1, 2 and 5) leave the path empty, which
                                    // RemoveEmptyEntries drops, so those cells fall through to
                                    // text. A missing file or a parse error also leaves bMediaMode
                                    // false, and the cell is drawn as a TextBlock.
                                    if (cellFormat.IndexOf("logofile◆") == 0)
                                    {
                                        var cellImage = new Img();
                                        cellImage.Name = "cellLogoImage";

                                        var split = cellFormat.Split(new char[] { '◆' }, StringSplitOptions.RemoveEmptyEntries);
                                        if (split.Count() == 5)
                                        {
                                            cellImage.MaxWidth = int.Parse(split[1]) * dbGWidth;
                                            cellImage.Height = int.Parse(split[2]) * dbGHeight;
                                            cellImage.Stretch = (System.Windows.Media.Stretch)System.Enum.Parse(typeof(System.Windows.Media.Stretch), split[3]);
                                            cellImage.HorizontalAlignment = cell.CellHAlign;
                                            cellImage.VerticalAlignment = cell.CellVAlign;
                                            cellImage.Margin = new Thickness(cell.CellMargin.Left * dbGWidth, 0, 0, 0);

                                            if (File.Exists(split[4]))
                                            {
                                                cellImage.Source = ImageTools.BitmapImageFromUri(new Uri(split[4]));
                                                tableContentCell.Child = cellImage;
                                                bMediaMode = true;
                                            }
                                        }
                                    }
                                }
                                catch
                                {
                                    bMediaMode = false;
                                }
                                if (bMediaMode == false)
                                {
                                    TextBlock rowTextBlock = new TextBlock();
                                    rowTextBlock.HorizontalAlignment = cell.CellHAlign;
                                    rowTextBlock.VerticalAlignment = cell.CellVAlign;
                                    rowTextBlock.Margin = new Thickness(cell.CellMargin.Left * dbGWidth, cell.CellMargin.Top * dbGHeight, cell.CellMargin.Right * dbGWidth, cell.CellMargin.Bottom * dbGHeight);
                                    rowTextBlock.FontFamily = new FontFamily(cell.CellFont.FontFamily.Name);
                                    rowTextBlock.FontSize = cell.CellFont.Size * dbGWidth * dbFontRatio;
                                    rowTextBlock.Foreground = new SolidColorBrush(cell.CellTextColor);
                                    rowTextBlock.TextTrimming = TextTrimming.CharacterEllipsis;

                                    // Each sample position fills the article tokens with its own
                                    // fixed sample values: title, medium, category, page forms,
                                    // paper page, reporter and media category. Positions 1, 2 and
                                    // 5 match no case and keep their tokens until the steps below.
                                    switch (countArticle)
                                    {
                                        case 3:
                                            cellFormat = cellFormat.Replace("%%TITLE_LINK%%", "현재 용지에 배치된 기사가 없습니다.");
                                            cellFormat = cellFormat.Replace("%%TITLE%%", "현재 용지에 배치된 기사가 없습니다.");
                                            cellFormat = cellFormat.Replace("%%MEDIA%%", "조선일보");
                                            cellFormat = cellFormat.Replace("%%CATEGORY%%", "경제");
                                            cellFormat = cellFormat.Replace("%%PAGE%%", "002");
                                            cellFormat = cellFormat.Replace("%%PAGE_M%%", "002면");
                                            cellFormat = cellFormat.Replace("%%PAGE_L2%%", "02");
                                            cellFormat = cellFormat.Replace("%%PAPERPAGE%%", "1");
                                            cellFormat = cellFormat.Replace("%%REPORTER%%", "홍길동");
                                            cellFormat = cellFormat.Replace("%%USERMEDIACATEGORY%%", "일간지");
                                            cellFormat = cellFormat.Replace("%%MEDIA_TYPE%%", "지면");
                                            // %%LINEBREAK_SUB%% marks where an article subtitle
                                            // may start a new line. At positions 3, 6 and 7, if
                                            // the format also has %%ARTICLE_SUBTITLE%%, the mark
                                            // becomes a line break and the subtitle becomes a
                                            // sample word. Otherwise, and always at positions 4, 8
                                            // and 9, the text is cut from the mark to its end. For
                                            // example,
                                            // %%TITLE%%%%LINEBREAK_SUB%%%%ARTICLE_SUBTITLE%% keeps
                                            // only the title there.
                                            if (cellFormat.IndexOf("%%LINEBREAK_SUB%%") != -1)
                                            {
                                                if (cellFormat.IndexOf("%%ARTICLE_SUBTITLE%%") != -1)
                                                {
                                                    cellFormat = cellFormat.Replace("%%LINEBREAK_SUB%%", "\r\n");
                                                    cellFormat = cellFormat.Replace("%%ARTICLE_SUBTITLE%%", "부제목");
                                                    // The Text set here is set again below, because the
                                                    // result then contains a line break.
                                                    rowTextBlock.Text = cellFormat;
                                                }
                                                else
                                                {
                                                    cellFormat = cellFormat.Remove(cellFormat.IndexOf("%%LINEBREAK_SUB%%"), cellFormat.Length - cellFormat.IndexOf("%%LINEBREAK_SUB%%"));
                                                }
                                            }
                                            break;
                                        case 4:
                                            cellFormat = cellFormat.Replace("%%TITLE_LINK%%", "용지에 기사를 배치하고 확인 바랍니다.");
                                            cellFormat = cellFormat.Replace("%%TITLE%%", "용지에 기사를 배치하고 확인 바랍니다.");
                                            cellFormat = cellFormat.Replace("%%MEDIA%%", "동아일보");
                                            cellFormat = cellFormat.Replace("%%CATEGORY%%", "정치");
                                            cellFormat = cellFormat.Replace("%%PAGE%%", "A02");
                                            cellFormat = cellFormat.Replace("%%PAGE_M%%", "A02면");
                                            cellFormat = cellFormat.Replace("%%PAGE_L2%%", "02");
                                            cellFormat = cellFormat.Replace("%%PAPERPAGE%%", "2");
                                            cellFormat = cellFormat.Replace("%%REPORTER%%", "");
                                            cellFormat = cellFormat.Replace("%%USERMEDIACATEGORY%%", "일간지");
                                            cellFormat = cellFormat.Replace("%%MEDIA_TYPE%%", "지면");
                                            if (cellFormat.IndexOf("%%LINEBREAK_SUB%%") != -1)
                                                cellFormat = cellFormat.Remove(cellFormat.IndexOf("%%LINEBREAK_SUB%%"), cellFormat.Length - cellFormat.IndexOf("%%LINEBREAK_SUB%%"));
                                            break;
                                        case 6:
                                            cellFormat = cellFormat.Replace("%%TITLE_LINK%%", "기사제목 001");
                                            cellFormat = cellFormat.Replace("%%TITLE%%", "기사제목 001");
                                            cellFormat = cellFormat.Replace("%%MEDIA%%", "한겨례신문");
                                            cellFormat = cellFormat.Replace("%%CATEGORY%%", "경제");
                                            cellFormat = cellFormat.Replace("%%PAGE%%", "002");
                                            cellFormat = cellFormat.Replace("%%PAGE_M%%", "002면");
                                            cellFormat = cellFormat.Replace("%%PAGE_L2%%", "02");
                                            cellFormat = cellFormat.Replace("%%PAPERPAGE%%", "3");
                                            cellFormat = cellFormat.Replace("%%REPORTER%%", "홍길동");
                                            cellFormat = cellFormat.Replace("%%USERMEDIACATEGORY%%", "일간지");
                                            cellFormat = cellFormat.Replace("%%MEDIA_TYPE%%", "지면");
                                            if (cellFormat.IndexOf("%%LINEBREAK_SUB%%") != -1)
                                            {
                                                if (cellFormat.IndexOf("%%ARTICLE_SUBTITLE%%") != -1)
                                                {
                                                    cellFormat = cellFormat.Replace("%%LINEBREAK_SUB%%", "\r\n");
                                                    cellFormat = cellFormat.Replace("%%ARTICLE_SUBTITLE%%", "부제목");
                                                    rowTextBlock.Text = cellFormat;
                                                }
                                                else
                                                {
                                                    cellFormat = cellFormat.Remove(cellFormat.IndexOf("%%LINEBREAK_SUB%%"), cellFormat.Length - cellFormat.IndexOf("%%LINEBREAK_SUB%%"));
                                                }
                                            }
                                            break;
                                        case 7:
                                            cellFormat = cellFormat.Replace("%%TITLE_LINK%%", "기사제목 002");
                                            cellFormat = cellFormat.Replace("%%TITLE%%", "기사제목 002");
                                            cellFormat = cellFormat.Replace("%%MEDIA%%", "중앙일보");
                                            cellFormat = cellFormat.Replace("%%CATEGORY%%", "종합");
                                            cellFormat = cellFormat.Replace("%%PAGE%%", "A05");
                                            cellFormat = cellFormat.Replace("%%PAGE_M%%", "A05면");
                                            cellFormat = cellFormat.Replace("%%PAGE_L2%%", "05");
                                            cellFormat = cellFormat.Replace("%%PAPERPAGE%%", "3");
                                            cellFormat = cellFormat.Replace("%%REPORTER%%", "");
                                            cellFormat = cellFormat.Replace("%%USERMEDIACATEGORY%%", "일간지");
                                            cellFormat = cellFormat.Replace("%%MEDIA_TYPE%%", "지면");
                                            if (cellFormat.IndexOf("%%LINEBREAK_SUB%%") != -1)
                                            {
                                                if (cellFormat.IndexOf("%%ARTICLE_SUBTITLE%%") != -1)
                                                {
                                                    cellFormat = cellFormat.Replace("%%LINEBREAK_SUB%%", "\r\n");
                                                    cellFormat = cellFormat.Replace("%%ARTICLE_SUBTITLE%%", "부제목");
                                                    rowTextBlock.Text = cellFormat;
                                                }
                                                else
                                                {
                                                    cellFormat = cellFormat.Remove(cellFormat.IndexOf("%%LINEBREAK_SUB%%"), cellFormat.Length - cellFormat.IndexOf("%%LINEBREAK_SUB%%"));
                                                }
                                            }
                                            break;
                                        case 8:
                                            cellFormat = cellFormat.Replace("%%TITLE_LINK%%", "기사제목 003");
                                            cellFormat = cellFormat.Replace("%%TITLE%%", "기사제목 003");
                                            cellFormat = cellFormat.Replace("%%MEDIA%%", "파이낸셜신문");
                                            cellFormat = cellFormat.Replace("%%CATEGORY%%", "사람들");
                                            cellFormat = cellFormat.Replace("%%PAGE%%", "012");
                                            cellFormat = cellFormat.Replace("%%PAGE_M%%", "012면");
                                            cellFormat = cellFormat.Replace("%%PAGE_L2%%", "12");
                                            cellFormat = cellFormat.Replace("%%PAPERPAGE%%", "4");
                                            cellFormat = cellFormat.Replace("%%REPORTER%%", "홍길동");
                                            cellFormat = cellFormat.Replace("%%USERMEDIACATEGORY%%", "일간지");
                                            cellFormat = cellFormat.Replace("%%MEDIA_TYPE%%", "지면");
                                            if (cellFormat.IndexOf("%%LINEBREAK_SUB%%") != -1)
                                                cellFormat = cellFormat.Remove(cellFormat.IndexOf("%%LINEBREAK_SUB%%"), cellFormat.Length - cellFormat.IndexOf("%%LINEBREAK_SUB%%"));
                                            break;
                                        case 9:
                                            cellFormat = cellFormat.Replace("%%TITLE_LINK%%", "기사제목 004");
                                            cellFormat = cellFormat.Replace("%%TITLE%%", "기사제목 004");
                                            cellFormat = cellFormat.Replace("%%MEDIA%%", "한국경제");
                                            cellFormat = cellFormat.Replace("%%CATEGORY%%", "기획특집");
                                            cellFormat = cellFormat.Replace("%%PAGE%%", "002");
                                            cellFormat = cellFormat.Replace("%%PAGE_M%%", "002면");
                                            cellFormat = cellFormat.Replace("%%PAGE_L2%%", "02");
                                            cellFormat = cellFormat.Replace("%%PAPERPAGE%%", "5");
                                            cellFormat = cellFormat.Replace("%%REPORTER%%", "김기자");
                                            cellFormat = cellFormat.Replace("%%USERMEDIACATEGORY%%", "일간지");
                                            cellFormat = cellFormat.Replace("%%MEDIA_TYPE%%", "지면");
                                            if (cellFormat.IndexOf("%%LINEBREAK_SUB%%") != -1)
                                                cellFormat = cellFormat.Remove(cellFormat.IndexOf("%%LINEBREAK_SUB%%"), cellFormat.Length - cellFormat.IndexOf("%%LINEBREAK_SUB%%"));
                                            break;
                                        default:
                                            break;
                                    }

                                    // In span mode the title positions reach this point. The cell
                                    // text becomes the group or subtitle format with the title
                                    // name, styled like that title, but only when the matching
                                    // height is above 0. Otherwise, and at every article position,
                                    // the title tokens are removed.
                                    if (countArticle.Equals(1) || countArticle.Equals(2) || countArticle.Equals(5))
                                    {
                                        if (countArticle.Equals(1) && SubtitleGroupHeight > 0)
                                        {
                                            title = "대제목1";
                                            cellFormat = SubtitleGroupFormat;
                                            cellFormat = cellFormat.Replace("%%SubtitleGroup%%", title);
                                            rowTextBlock.HorizontalAlignment = SubtitleGroupHAlign;
                                            rowTextBlock.FontFamily = new FontFamily(SubtitleGroupFont.FontFamily.Name);
                                            rowTextBlock.FontSize = SubtitleGroupFont.Size * dbGWidth * dbFontRatio;
                                            rowTextBlock.Foreground = new SolidColorBrush(SubtitleGroupFontColor);
                                            if (SubtitleGroupFont.Bold == true)
                                                rowTextBlock.FontWeight = FontWeights.Bold;
                                            else
                                                rowTextBlock.FontWeight = FontWeights.Normal;
                                            if (SubtitleGroupFont.Italic == true)
                                                rowTextBlock.FontStyle = FontStyles.Italic;
                                            else
                                                rowTextBlock.FontStyle = FontStyles.Normal;
                                        }
                                        else if (countArticle.Equals(2) && SubtitleHeight > 0)
                                        {
                                            title = "소제목1";
                                            cellFormat = SubtitleFormat;
                                            cellFormat = cellFormat.Replace("%%Subtitle%%", title);
                                            rowTextBlock.HorizontalAlignment = SubtitleHAlign;
                                            rowTextBlock.FontFamily = new FontFamily(SubtitleFont.FontFamily.Name);
                                            rowTextBlock.FontSize = SubtitleFont.Size * dbGWidth * dbFontRatio;
                                            rowTextBlock.Foreground = new SolidColorBrush(SubtitleFontColor);
                                            if (SubtitleFont.Bold == true)
                                                rowTextBlock.FontWeight = FontWeights.Bold;
                                            else
                                                rowTextBlock.FontWeight = FontWeights.Normal;
                                            if (SubtitleFont.Italic == true)
                                                rowTextBlock.FontStyle = FontStyles.Italic;
                                            else
                                                rowTextBlock.FontStyle = FontStyles.Normal;
                                        }
                                        else if (countArticle.Equals(5) && SubtitleHeight > 0)
                                        {
                                            title = "소제목2";
                                            cellFormat = SubtitleFormat;
                                            cellFormat = cellFormat.Replace("%%Subtitle%%", title);
                                            rowTextBlock.HorizontalAlignment = SubtitleHAlign;
                                            rowTextBlock.FontFamily = new FontFamily(SubtitleFont.FontFamily.Name);
                                            rowTextBlock.FontSize = SubtitleFont.Size * dbGWidth * dbFontRatio;
                                            rowTextBlock.Foreground = new SolidColorBrush(SubtitleFontColor);
                                            if (SubtitleFont.Bold == true)
                                                rowTextBlock.FontWeight = FontWeights.Bold;
                                            else
                                                rowTextBlock.FontWeight = FontWeights.Normal;
                                            if (SubtitleFont.Italic == true)
                                                rowTextBlock.FontStyle = FontStyles.Italic;
                                            else
                                                rowTextBlock.FontStyle = FontStyles.Normal;
                                        }
                                        else
                                        {
                                            cellFormat = cellFormat.Replace("%%SubtitleGroup%%", "");
                                            cellFormat = cellFormat.Replace("%%Subtitle%%", "");
                                        }
                                    }
                                    else
                                    {
                                        cellFormat = cellFormat.Replace("%%SubtitleGroup%%", "");
                                        cellFormat = cellFormat.Replace("%%Subtitle%%", "");
                                    }

                                    // %%INDEX%% gets the running count of this branch. The date
                                    // tokens use now, as elsewhere on the page; %%DATE%% is in the
                                    // yyyy-MM-dd form.
                                    cellFormat = cellFormat.Replace("%%INDEX%%", nAriticleCount.ToString());

                                    cellFormat = cellFormat.Replace("%%DATE%%", now.ToString("yyyy-MM-dd"));

                                    cellFormat = cellFormat.Replace("%%YYYY%%", now.ToString("yyyy"));
                                    // YY 14
                                    cellFormat = cellFormat.Replace("%%YY%%", now.ToString("yy"));
                                    // MM 10
                                    cellFormat = cellFormat.Replace("%%MM%%", now.ToString("MM"));
                                    // MMM Oct
                                    cellFormat = cellFormat.Replace("%%MMM%%", now.ToString("MMM", new System.Globalization.CultureInfo("en-US")));
                                    cellFormat = cellFormat.Replace("%%M%%", now.ToString("%M"));
                                    cellFormat = cellFormat.Replace("%%DD%%", now.ToString("dd"));
                                    cellFormat = cellFormat.Replace("%%D%%", now.ToString("%d"));

                                    // Text containing a line break is set as plain Text. Otherwise
                                    // it is added as a Run, which appends to any inlines already
                                    // present.
                                    if (cellFormat.IndexOf("\r\n") != -1)
                                        rowTextBlock.Text = cellFormat;
                                    else
                                    {

                                        Run run = new Run(cellFormat);
                                        rowTextBlock.Inlines.Add(run);
                                    }

                                    if (ContentsMaxLine < 2)
                                        rowTextBlock.TextWrapping = TextWrapping.NoWrap;
                                    else
                                        rowTextBlock.TextWrapping = TextWrapping.Wrap;

                                    // A cell whose format holds a title token is where a spanned
                                    // title lives. If substitution left non-empty text that still
                                    // holds a token, the cell is skipped entirely: no column, no
                                    // child, and nContentColumn does not advance. Otherwise the
                                    // title is recorded in dicSub at the row index the next added
                                    // row will get, and the cell loop ends, so this pass adds no
                                    // row. Its TextBlock is never placed here, so the span pass
                                    // can give it a parent later.
                                    if (cell.CellTextFormat.Contains("%%Subtitle%%") || cell.CellTextFormat.Contains("%%SubtitleGroup%%"))
                                    {
                                        if (cellFormat.Equals("") == false)
                                        {
                                            if (cellFormat.Contains("%%SubtitleGroup%%") || cellFormat.Contains("%%Subtitle%%"))
                                                continue;

                                            if (dicSub.Keys.Contains(title) == false)
                                            {
                                                dicSub.Add(title, new object[] { contentTableGrid.RowDefinitions.Count, cellFormat, colHeader.FindIndex(x => x.nType.Equals(countArticle.Equals(1) ? 1 : 2)), 0, rowTextBlock, false });
                                            }

                                            bContentSliptModeIns = true;
                                            break;
                                        }
                                    }


                                    // font bold italic
                                    if (cell.CellFont.Bold == true)
                                        rowTextBlock.FontWeight = FontWeights.Bold;
                                    else
                                        rowTextBlock.FontWeight = FontWeights.Normal;
                                    if (cell.CellFont.Italic == true)
                                        rowTextBlock.FontStyle = FontStyles.Italic;
                                    else
                                        rowTextBlock.FontStyle = FontStyles.Normal;
                                    // 본문은 textwrapping
                                    if (ContentsMaxLine == 1)
                                        rowTextBlock.TextWrapping = TextWrapping.NoWrap;
                                    else
                                        rowTextBlock.TextWrapping = TextWrapping.Wrap;

                                    tableContentCell.Child = rowTextBlock;
                                }

                                articleRowGrid.ColumnDefinitions.Add(col);
                                Grid.SetColumn(tableContentCell, articleRowGrid.ColumnDefinitions.Count - 1);
                                articleRowGrid.Children.Add(tableContentCell);

                                // 마지막 셀은 보낸다
                                if (nContentColumn < colHeader.Count)
                                {
                                    tableContentCell.BorderThickness = new Thickness(ContentsSeparatorThickness.Left * InAPoint, ContentsSeparatorThickness.Top * InAPoint, ContentsSeparatorThickness.Right * InAPoint, ContentsSeparatorThickness.Bottom * InAPoint);
                                    nContentColumn++;
                                }
                                else
                                {
                                    tableContentCell.BorderThickness = new Thickness(0);
                                    nContentColumn = 1;
                                    break;
                                }
                            }

                            // The empty first Border is the top slot; the span pass may give it a
                            // height and color so a group's top line runs across the row.
                            // Children[2] is the bottom line, which later steps set to 0 where
                            // another line already stands.
                            panelArticle.Children.Add(new Border());
                            panelArticle.Children.Add(articleRowGrid);

                            Border borderArticleBottom = new Border();
                            borderArticleBottom.Height = ContentsRowLineThickness.Bottom * InAPoint;
                            borderArticleBottom.Background = new SolidColorBrush(ContentsRowLineColor);
                            panelArticle.Children.Add(borderArticleBottom);

                            // A spanned title adds no row, but nRowCount still counts the pass, so
                            // the sample always ends after nine passes however many rows were
                            // added.
                            if (bContentSliptModeIns == false)
                            {
                                contentTableGrid.RowDefinitions.Add(rowArticle);
                                Grid.SetRow(panelArticle, contentTableGrid.RowDefinitions.Count - 1);
                                Grid.SetColumn(panelArticle, 0);
                                Grid.SetColumnSpan(panelArticle, contentTableGrid.ColumnDefinitions.Count);
                                contentTableGrid.Children.Add(panelArticle);

                                prevType = EPrevType.Content;
                            }
                            nRowCount++;
                        } // ......else Article 
                    }
                    // When the table has its own bottom border, the last row's bottom line is
                    // dropped so the two lines do not double. If the last child is the header
                    // Border rather than a row, the cast gives null and nothing changes.
                    var lastRow = contentTableGrid.Children[contentTableGrid.Children.Count - 1] as StackPanel;
                    if (lastRow != null)
                    {
                        if (TableBorderThickness.Bottom.Equals(0) == false)
                        {
                            if (lastRow.Children.Count.Equals(3))
                            {
                                (lastRow.Children[2] as Border).Height = 0;
                            }
                        }
                    }


                    // Span pass. For each title entry with rows to cover, a three-row grid (top
                    // line, text, bottom line) is built and laid over the title's header column,
                    // from its first row for as many rows as it spans. Until now each table row
                    // has exactly one child, added in row order, so a row index is also an index
                    // into Children. The group grids are appended at the end, so they do not shift
                    // these indices.
                    int nIdx = -1;
                    foreach(var val in dicSub)
                    {
                        nIdx++;
                        var idx_insert = (int)val.Value[0];
                        // Entries whose mode is off are title rows. Their span is reset to 0, so
                        // no grid is built over them.
                        if (val.Key.Contains("대제목") && EnableSpanSubtitleGroup == false)
                            val.Value[3] = 0;
                        else if (val.Key.Contains("소제목") && EnableSpanSubtitle == false)
                            val.Value[3] = 0;
                        else
                        {
                            var nNumRow = (int)val.Value[3];
                            var bFoldedTopContent = (bool)val.Value[5];

                            if (nNumRow.Equals(0) == false)
                            {
                                // The middle row is Star-sized, so the text area takes whatever
                                // height the spanned rows leave beyond the two lines.
                                Grid grpGrid = new Grid();
                                RowDefinition obj;
                                obj = new RowDefinition();
                                obj.Height = new GridLength(-1, GridUnitType.Auto);
                                grpGrid.RowDefinitions.Add(obj);
                                obj = new RowDefinition();
                                obj.Height = new GridLength(1, GridUnitType.Star);
                                grpGrid.RowDefinitions.Add(obj);
                                obj = new RowDefinition();
                                obj.Height = new GridLength(-1, GridUnitType.Auto);
                                grpGrid.RowDefinitions.Add(obj);

                                Grid grpChild = new Grid();
                                // This TextBlock comes from the spanned title's cell, which was
                                // never added to the table, so it can be placed here.
                                var child = (TextBlock)val.Value[4];
                                // background
                                grpChild.Background = val.Key.Contains("대제목") == true ? new SolidColorBrush(SubtitleGroupBackGroundColor) : new SolidColorBrush(SubtitleBackGroundColor);

                                grpChild.Children.Add(child);

                                Border childTop = new Border();
                                Border childBottom = new Border();

                                // 처음 컨텐츠 옆으로 관련 기사
                                if(nIdx + 1 < dicSub.Count)
                                {
                                    var nextval = dicSub.ElementAt(nIdx + 1);
                                    var nNextComingIdx = (int)nextval.Value[0];
                                    if (idx_insert + nNumRow == nNextComingIdx && (int)nextval.Value[3] > 0)
                                    {
                                        var nextrow = contentTableGrid.Children[nNextComingIdx] as StackPanel;
                                        if(nextrow != null)
                                        {
                                            if (nextrow.Children.Count.Equals(3))
                                            {
                                                (nextrow.Children[0] as Border).Height = 0;
                                                nextval.Value[5] = true;
                                            }
                                        }
                                    }
                                }

                                // 표현 방법 수정
                                if (val.Key.Contains("대제목"))
                                {
                                    childTop.Height = SubtitleGroupTopLineThickness.Top * InAPoint;
                                    childTop.Background = new SolidColorBrush(SubtitleGroupTopLineColor);
                                    childBottom.Height = SubtitleGroupBottomLineThickness.Bottom * InAPoint;
                                    childBottom.Background = new SolidColorBrush(SubtitleGroupBottomLineColor);
                                }
                                else
                                {
                                    childTop.Height = SubtitleTopLineThickness.Top * InAPoint;
                                    childTop.Background = new SolidColorBrush(SubtitleTopLineColor);
                                    childBottom.Height = SubtitleBottomLineThickness.Bottom * InAPoint;
                                    childBottom.Background = new SolidColorBrush(SubtitleBottomLineColor);
                                }
                                
                                // Lines are dropped where another line already stands: a folded
                                // top, a top right under a visible header that has a bottom line,
                                // and a bottom at the table's last row when the table has a bottom
                                // border. idx_insert + nNumRow equals the row count only when the
                                // span reaches the last row.
                                if (bFoldedTopContent == true)
                                    childTop.Height = 0;

                                if (idx_insert.Equals(nArticleIndex))
                                {
                                    if (HeaderBottomLineThickness.Bottom.Equals(0) == false)
                                    {
                                        if (HeaderVisible == true)
                                            childTop.Height = 0;
                                    }
                                }
                                if (contentTableGrid.RowDefinitions.Count.Equals(idx_insert + nNumRow))
                                {
                                    if (TableBorderThickness.Bottom.Equals(0) == false)
                                    {
                                        childBottom.Height = 0;
                                    }
                                }
                                grpGrid.Background = new SolidColorBrush(ContentsBackGroundColor);

                                Grid.SetRow(childTop, 0);
                                Grid.SetRow(grpChild, 1);
                                Grid.SetRow(childBottom, 2);


                                grpGrid.Children.Add(childTop);
                                grpGrid.Children.Add(grpChild);
                                grpGrid.Children.Add(childBottom);

                                // Above a group, the preceding row's bottom line is removed so the
                                // group's top line stands alone. This is skipped when another
                                // entry's span ends right at idx_insert, since that row's line
                                // belongs to the group above.
                                if (idx_insert > 0)
                                {
                                    var preStackChild = contentTableGrid.Children[idx_insert - 1] as StackPanel;
                                    if (preStackChild != null)
                                    {
                                        if (dicSub.Where(x=> ((int)x.Value[0] + (int)x.Value[3]).Equals(idx_insert)).Count().Equals(0)) // 묶여있는게 아님
                                        {
                                            if (preStackChild.Children.Count.Equals(3))
                                                (preStackChild.Children[2] as Border).Height = 0;
                                        }
                                    }
                                }



                                // The first spanned row's empty top slot takes the group's top
                                // line, so the line runs across the whole row and not only the
                                // title column. This is skipped for the first body row, whose top
                                // is the header's line.
                                var stackChild = contentTableGrid.Children[idx_insert] as StackPanel;
                                if (stackChild != null && idx_insert.Equals(nArticleIndex) == false)
                                {
                                    if (stackChild.Children.Count.Equals(3))
                                    {
                                        var expand1stChild = stackChild.Children[0] as Border;
                                        if (expand1stChild != null)
                                        {
                                            expand1stChild.Height = childTop.Height;
                                            expand1stChild.Background = childTop.Background;
                                        }
                                    }
                                }
                                // In the same way, the last spanned row's bottom line takes the
                                // group's bottom height and color. A group at row 1 over 6 rows
                                // restyles row 6.
                                stackChild = contentTableGrid.Children[idx_insert + nNumRow - 1] as StackPanel;
                                if (stackChild != null)
                                {
                                    if (contentTableGrid.Children.Count.Equals(idx_insert + nNumRow - 1) == false)
                                    {
                                        if (stackChild.Children.Count.Equals(3))
                                        {
                                            var expand3rdChild = stackChild.Children[2] as Border;
                                            if (expand3rdChild != null)
                                            {
                                                expand3rdChild.Height = childBottom.Height;
                                                expand3rdChild.Background = childBottom.Background;
                                            }
                                        }
                                    }
                                }


                                // The group grid covers rows idx_insert to idx_insert + nNumRow −
                                // 1 in the column of the first header with the matching nType. It
                                // is added after the rows, so it is drawn over the cells in that
                                // column.
                                Grid.SetRow(grpGrid, idx_insert);
                                Grid.SetRowSpan(grpGrid, nNumRow);
                                Grid.SetColumn(grpGrid, (int)val.Value[2]);
                                contentTableGrid.Children.Add(grpGrid);
                            }
                        }
                    }
                    bRet = true;
                }

            }
            catch (System.Exception ex)
            {
                // A failure returns false. colTablePage may still hold the partly built page,
                // because it was added before the table was filled.
                bRet = false;

                Trace.WriteLine(ex.Message);
            }

            return bRet;
        }

        ////////////////////////////////////////////////////////////////////////////////////
        //
        // 스크랩 기사로 표 페이지를 만든다
        //
        /// <summary>
        /// Makes the table pages for the articles on the scrap pages (CollectScrapForTable). Each
        /// page is built on the frame MakeDummyPage draws (background panels, title, date, table
        /// border and header); its sample rows give way to the subtitles and articles that fit,
        /// and the rest go on to the next page. Later pages drop the title, date, header and
        /// background panels that are set for the first page only. bReload reads the table file
        /// again first. Without articles the sample page is made, except for printing (bPrint),
        /// which then gets no table page. Returns false when a step fails.
        /// </summary>
        public bool MakePages(double width1, double height1, bool bReload, bool bRotate = false, bool bPrint = false)
        {
            try
            {
                // Reloading first calls LoadTableFile, so the layout below uses settings read
                // again from the file.
                if (bReload)
                    LoadTableFile(!IsUserMakeTable, false);

                // colScrap is read after CollectScrapForTable runs. Because colTablePage is
                // cleared first, an empty list for printing returns true with no pages at all.
                CollectScrapForTable();
                colTablePage.Clear();
                if (colScrap.Count == 0)
                    return bPrint ? true : MakeDummyPage(width1, height1, bRotate);

                // The same units as MakeDummyPage, turned page included.
                double height = bRotate ? width1 : height1;
                // These repeat MakeDummyPage's scales, so the height estimate below uses the same
                // units the frame was drawn in. For 800 by 1122 upright they give dbGHeight 1.122
                // and InAPoint 1.0.
                double width = bRotate ? height1 : width1;
                double dbGWidth = width / 1000;
                double dbGHeight = (bRotate ? width : height) / 1000;
                double InAPoint = (bRotate ? width : height) / 1122;
                double dbFontRatio = bRotate ? height / width : 1.0;

                // Each MakeDummyPage call clears colTablePage, so the pages are kept in listPage
                // and copied back at the end. nNext walks colScrap across all pages. nIndex,
                // strPrevMedia and strSpanTitle also carry over between pages, so numbering,
                // repeated-media hiding and a pending spanned title continue past a page break.
                List<ContentsTablePage> listPage = new List<ContentsTablePage>();
                int nNext = 0;
                int nIndex = 0;
                string strPrevMedia = "";
                string strSpanTitle = "";
                while (nNext < colScrap.Count)
                {
                    // Each page starts from a fresh sample frame whose sample rows are then
                    // removed. page.index numbers the pages from 1, and only the first page keeps
                    // the first-page-only parts.
                    if (!MakeDummyPage(width1, height1, bRotate))
                        return false;
                    ContentsTablePage page = colTablePage[0];
                    bool bFirst = (listPage.Count == 0);
                    page.index = listPage.Count + 1;
                    listPage.Add(page);

                    Grid mainGrid = page.mainGrid;
                    if (!bFirst)
                    {
                        // Row 0 loses everything except a Border holding a Grid, which the filter
                        // excludes. That removes the title and, when DateArea puts the date in row
                        // 0, the date as well, whether or not the date is first-page-only.
                        if (MainTitleFirstPageOnly)
                        {
                            foreach (UIElement item in mainGrid.Children.Cast<UIElement>().Where(x => Grid.GetRow(x) == 0 && !(x is Border && (x as Border).Child is Grid)).ToList())
                                mainGrid.Children.Remove(item);
                            mainGrid.RowDefinitions[0].Height = new GridLength(0);
                        }
                        // The date border is found by the name MakeDummyPage gives it.
                        if (DateFirstPageOnly)
                        {
                            foreach (UIElement item in mainGrid.Children.OfType<Border>().Where(x => x.Name == "dateBorder").ToList())
                                mainGrid.Children.Remove(item);
                            mainGrid.RowDefinitions[1].Height = new GridLength(0);
                        }
                        // Row 2 then takes the height freed by the collapsed rows. Row 3, the
                        // page-number row, is also subtracted.
                        mainGrid.RowDefinitions[2].Height = new GridLength(height - mainGrid.RowDefinitions[0].Height.Value - mainGrid.RowDefinitions[1].Height.Value - mainGrid.RowDefinitions[3].Height.Value);

                        // The panels are named backpanel001... after their place in listBackPanel.
                        if (page.backCanvas != null)
                        {
                            foreach (Border panel in page.backCanvas.Children.OfType<Border>().ToList())
                            {
                                int nPanel;
                                // backpanel is 9 characters long, so Substring(9) is the panel
                                // number: backpanel003 refers to listBackPanel[2]. Names that do
                                // not parse, or that number past the end of the list, are left
                                // alone.
                                if (panel.Name.StartsWith("backpanel") && int.TryParse(panel.Name.Substring(9), out nPanel)
                                    && nPanel <= listBackPanel.Count && listBackPanel[nPanel - 1].bIsFirstPageOnly)
                                    page.backCanvas.Children.Remove(panel);
                            }
                        }
                    }

                    // The sample rows go; the header stays where this page shows one.
                    Grid contentTableGrid = (Grid)mainGrid.Children.OfType<Border>().First(x => x.Child is Grid).Child;
                    // bHeader repeats MakeDummyPage's header choice for this page. When it is
                    // false, the header row built for the sample page is removed with the rest.
                    // nKeep is the number of leading rows to keep: 1 for the header, else 0.
                    bool bHeader = HeaderVisible && (bFirst || !HeaderFirstPageOnly);
                    int nKeep = bHeader ? 1 : 0;
                    // Children are removed by row, which also drops the span grids laid over the
                    // sample rows. Row definitions are then trimmed from the end down to nKeep.
                    foreach (UIElement item in contentTableGrid.Children.Cast<UIElement>().Where(x => Grid.GetRow(x) >= nKeep).ToList())
                        contentTableGrid.Children.Remove(item);
                    while (contentTableGrid.RowDefinitions.Count > nKeep)
                        contentTableGrid.RowDefinitions.RemoveAt(contentTableGrid.RowDefinitions.Count - 1);

                    // dAvailable estimates the height left for rows: the table row minus margins,
                    // border and header. A table row of 1021.02 with margins 10 + 10 (22.44),
                    // borders 1 + 1 (2.0) and a 40-unit header (44.88) leaves 951.70. Rows of 30
                    // units (33.66) then fit 28 per page: 28 × 33.66 = 942.48, and a 29th would
                    // reach 976.14. The row lines are not part of dRow.
                    double dAvailable = mainGrid.RowDefinitions[2].Height.Value - (TableMargin.Top + TableMargin.Bottom) * dbGHeight
                        - (TableBorderThickness.Top + TableBorderThickness.Bottom) * InAPoint - (bHeader ? HeaderHeight * dbGHeight : 0);
                    double dUsed = 0;
                    int nRows = 0;
                    while (nNext < colScrap.Count)
                    {
                        FennevelArticle da = colScrap[nNext];
                        bool bSubtitle = (da.ParentArticle.nArticleMode == ArticleMode.SubTitle && da.se_subtitle != null);
                        // A row is a subtitle when its parent article is in subtitle mode and has
                        // se_subtitle. nSubLevel 1 is a group title; any other level is drawn as a
                        // subtitle. Everything else is an article row.
                        int nLevel = bSubtitle ? da.se_subtitle.nSubLevel : 0;

                        // A spanned subtitle takes no row; it fills the subtitle column of the
                        // article that follows it.
                        if (bSubtitle && ((nLevel == 1 && EnableSpanSubtitleGroup) || (nLevel == 2 && EnableSpanSubtitle)))
                        {
                            // A spanned title takes no row and no height. If two come in a row,
                            // the later one replaces the earlier. The next article row shows it in
                            // its %%Subtitle%% and %%SubtitleGroup%% cells, and it is then
                            // cleared. A spanned title at the end of colScrap is shown nowhere.
                            strSpanTitle = da.ParentArticle.strTitle;
                            nNext++;
                            continue;
                        }

                        // An article row counts double ContentsHeight when ArticleCell2ndVisible
                        // is set. Title rows count their own fixed heights.
                        double dRow = bSubtitle ? (nLevel == 1 ? SubtitleGroupHeight : SubtitleHeight) * dbGHeight
                                                : ContentsHeight * dbGHeight * (ArticleCell2ndVisible ? 2 : 1);
                        // Every page takes at least one row, so no page is left empty.
                        if (nRows > 0 && dUsed + dRow > dAvailable)
                            break;
                        // Because the first row of a page is always taken, even one taller than
                        // dAvailable, nNext always advances and the outer loop ends.
                        dUsed += dRow;
                        nRows++;

                        StackPanel row;
                        if (bSubtitle)
                        {
                            // MakeTableSubtitleRow gets true for level 1 and uses the group title
                            // settings; other levels use the subtitle settings.
                            row = MakeTableSubtitleRow(da, nLevel == 1, dbGWidth, dbGHeight, dbFontRatio, InAPoint);
                        }
                        else
                        {
                            // A repeated medium is left blank when EnableSameMediaHide is set.
                            bool bHideMedia = (EnableSameMediaHide && strPrevMedia == da.medianame_table);
                            // strPrevMedia is updated only by articles. A subtitle between two
                            // articles of the same medium therefore does not stop the second from
                            // being blanked, and the comparison also crosses page breaks.
                            strPrevMedia = da.medianame_table;
                            // nIndex is incremented before the call, so the first article gets 1
                            // and numbering continues over pages; titles are not numbered.
                            row = MakeTableArticleRow(da, ++nIndex, bHideMedia, strSpanTitle, dbGWidth, dbGHeight, dbFontRatio, InAPoint);
                            strSpanTitle = "";
                        }

                        RowDefinition rowDefinition = new RowDefinition();
                        rowDefinition.Height = new GridLength(-1, GridUnitType.Auto);
                        contentTableGrid.RowDefinitions.Add(rowDefinition);
                        Grid.SetRow(row, contentTableGrid.RowDefinitions.Count - 1);
                        Grid.SetColumn(row, 0);
                        // ColumnSpan must be at least 1, so a table whose columns were all dropped
                        // still gets a valid span.
                        Grid.SetColumnSpan(row, Math.Max(1, contentTableGrid.ColumnDefinitions.Count));
                        contentTableGrid.Children.Add(row);
                        nNext++;
                    }

                    // As on the sample page, the table's own bottom border replaces the last
                    // row's line.
                    StackPanel lastRow = contentTableGrid.Children.OfType<StackPanel>().LastOrDefault();
                    // Both row builders put the bottom line at Children[2], so this works for
                    // title and article rows alike.
                    if (lastRow != null && TableBorderThickness.Bottom.Equals(0) == false)
                        (lastRow.Children[2] as Border).Height = 0;
                }

                // MakeDummyPage left only the last page in colTablePage. The full list replaces it
                // here, in page order.
                colTablePage.Clear();
                foreach (ContentsTablePage page in listPage)
                    colTablePage.Add(page);
                return true;
            }
            catch (System.Exception ex)
            {
                // On failure colTablePage holds at most the page left by the last MakeDummyPage
                // call, not the pages collected so far.
                Trace.WriteLine(ex.Message);
                return false;
            }
        }

        /// <summary>
        /// A subtitle row of a table page: top line, the title in the subtitle (group) format and
        /// style, bottom line.
        /// </summary>
        private StackPanel MakeTableSubtitleRow(FennevelArticle da, bool bGroup, double dbGWidth, double dbGHeight, double dbFontRatio, double InAPoint)
        {
            // Builds the same three-child shape as the sample title rows: top line, fixed-height
            // text grid, bottom line, so MakePages finds the bottom line at Children[2]. bGroup
            // picks the group title settings for every part, else the subtitle settings. The text
            // is ParentArticle.strTitle put into the matching format.
            StackPanel panel = new StackPanel();
            panel.Orientation = Orientation.Vertical;
            panel.Background = new SolidColorBrush(bGroup ? SubtitleGroupBackGroundColor : SubtitleBackGroundColor);

            System.Drawing.Font font = bGroup ? SubtitleGroupFont : SubtitleFont;
            Thickness margin = bGroup ? SubtitleGroupMargin : SubtitleMargin;
            TextBlock text = new TextBlock();
            text.Text = bGroup ? SubtitleGroupFormat.Replace("%%SubtitleGroup%%", da.ParentArticle.strTitle) : SubtitleFormat.Replace("%%Subtitle%%", da.ParentArticle.strTitle);
            text.TextWrapping = TextWrapping.Wrap;
            text.Margin = new Thickness(margin.Left * dbGWidth, margin.Top * dbGHeight, margin.Right * dbGWidth, margin.Bottom * dbGHeight);
            text.HorizontalAlignment = bGroup ? SubtitleGroupHAlign : SubtitleHAlign;
            text.VerticalAlignment = bGroup ? SubtitleGroupVAlign : SubtitleVAlign;
            text.FontFamily = new FontFamily(font.FontFamily.Name);
            text.FontSize = font.Size * dbGWidth * dbFontRatio;
            text.FontWeight = font.Bold ? FontWeights.Bold : FontWeights.Normal;
            text.FontStyle = font.Italic ? FontStyles.Italic : FontStyles.Normal;
            text.Foreground = new SolidColorBrush(bGroup ? SubtitleGroupFontColor : SubtitleFontColor);

            Grid grid = new Grid();
            // The text grid's height is fixed, matching the height MakePages counts for this row;
            // longer titles wrap inside it.
            grid.Height = (bGroup ? SubtitleGroupHeight : SubtitleHeight) * dbGHeight;
            grid.Children.Add(text);

            Border top = new Border();
            top.Height = (bGroup ? SubtitleGroupTopLineThickness.Top : SubtitleTopLineThickness.Top) * InAPoint;
            top.Background = new SolidColorBrush(bGroup ? SubtitleGroupTopLineColor : SubtitleTopLineColor);
            Border bottom = new Border();
            bottom.Height = (bGroup ? SubtitleGroupBottomLineThickness.Bottom : SubtitleBottomLineThickness.Bottom) * InAPoint;
            bottom.Background = new SolidColorBrush(bGroup ? SubtitleGroupBottomLineColor : SubtitleBottomLineColor);

            panel.Children.Add(top);
            panel.Children.Add(grid);
            panel.Children.Add(bottom);
            return panel;
        }

        /// <summary>
        /// An article row of a table page, shaped as on the sample page (an empty top slot, the
        /// cells, the bottom line); with ArticleCell2ndVisible the cells of the second line go
        /// under the first.
        /// </summary>
        private StackPanel MakeTableArticleRow(FennevelArticle da, int nIndex, bool bHideMedia, string strSpanTitle, double dbGWidth, double dbGHeight, double dbFontRatio, double InAPoint)
        {
            // Same three-child shape as a sample article row: an empty top Border, the cell lines,
            // the bottom line. The cell lines sit in their own panel so that, with
            // ArticleCell2ndVisible set and cells in colArticleCell2nd, a second line goes under
            // the first.
            StackPanel panel = new StackPanel();
            panel.Orientation = Orientation.Vertical;
            panel.Background = new SolidColorBrush(ContentsBackGroundColor);

            StackPanel lines = new StackPanel();
            lines.Orientation = Orientation.Vertical;
            lines.Children.Add(MakeTableCellLine(colArticleCell, ContentsSeparatorThickness, ContentsSeparatorColor, da, nIndex, bHideMedia, strSpanTitle, dbGWidth, dbGHeight, dbFontRatio, InAPoint));
            if (ArticleCell2ndVisible && colArticleCell2nd.Count > 0)
            {
                Border line = new Border();
                // The second line is separated by a line with its own thickness and color, and
                // uses its own separator settings for the cells.
                line.Height = ContentsRowLineThickness2nd.Bottom * InAPoint;
                line.Background = new SolidColorBrush(ContentsRowLineColor2nd);
                lines.Children.Add(line);
                lines.Children.Add(MakeTableCellLine(colArticleCell2nd, ContentsSeparatorThickness2nd, ContentsSeparatorColor2nd, da, nIndex, bHideMedia, strSpanTitle, dbGWidth, dbGHeight, dbFontRatio, InAPoint));
            }

            Border bottom = new Border();
            bottom.Height = ContentsRowLineThickness.Bottom * InAPoint;
            bottom.Background = new SolidColorBrush(ContentsRowLineColor);

            panel.Children.Add(new Border());
            panel.Children.Add(lines);
            panel.Children.Add(bottom);
            return panel;
        }

        /// <summary>
        /// One line of cells, sized and separated as on the sample page: every column but the last
        /// header column loses the separator widths, hidden cells get no width.
        /// </summary>
        private Grid MakeTableCellLine(IList<ContentsTableArticleCell> cells, Thickness separator, Color separatorColor, FennevelArticle da, int nIndex, bool bHideMedia, string strSpanTitle, double dbGWidth, double dbGHeight, double dbFontRatio, double InAPoint)
        {
            // Every line has the fixed height ContentsHeight. The cell at position colHeader.Count
            // is the last: it keeps its full width, gets no separator border, and ends the loop,
            // so extra cells are ignored; with no headers the first cell is already the last. With
            // 4 headers at dbGWidth 0.8, cells 1 to 3 get 250 × 0.8 − 2 = 198 with separators 1 +
            // 1 at InAPoint 1.0, and cell 4 keeps 200.
            Grid grid = new Grid();
            grid.Height = ContentsHeight * dbGHeight;
            int nColumn = 1;
            foreach (ContentsTableArticleCell cell in cells)
            {
                bool bLast = (nColumn++ >= colHeader.Count);
                double cellWidth = cell.CellWidth * dbGWidth;
                if (!bLast)
                    cellWidth -= (separator.Left + separator.Right) * InAPoint;
                // A hidden cell still gets a zero-width column and a child. Every cell thus adds
                // one column, so each cell's column index equals its place in the list.
                if (cellWidth < 0 || cell.CellHide)
                    cellWidth = 0;

                ColumnDefinition col = new ColumnDefinition();
                col.Width = new GridLength(cellWidth);
                grid.ColumnDefinitions.Add(col);

                Border border = new Border();
                border.BorderBrush = new SolidColorBrush(separatorColor);
                border.BorderThickness = bLast ? new Thickness(0) : new Thickness(separator.Left * InAPoint, separator.Top * InAPoint, separator.Right * InAPoint, separator.Bottom * InAPoint);
                border.Child = MakeTableCellContent(cell, da, nIndex, bHideMedia, strSpanTitle, dbGWidth, dbGHeight, dbFontRatio);
                Grid.SetColumn(border, grid.ColumnDefinitions.Count - 1);
                grid.Children.Add(border);
                if (bLast)
                    break;
            }
            return grid;
        }

        /// <summary>
        /// The medium's logo where the cell shows %%MEDIA%% and logos are on (and the file is
        /// there), else the cell text in the cell's style.
        /// </summary>
        private UIElement MakeTableCellContent(ContentsTableArticleCell cell, FennevelArticle da, int nIndex, bool bHideMedia, string strSpanTitle, double dbGWidth, double dbGHeight, double dbFontRatio)
        {
            // A logo replaces the whole cell, whatever other text its format holds. It is used
            // only when logos are on, the medium is not blanked as a repeat, the format has
            // %%MEDIA%%, and GetMediaLogoFilePath returns a path to an existing file for the
            // article's mode and medium. Otherwise the cell falls back to text.
            if (UseMediaLogo && !bHideMedia && cell.CellTextFormat.IndexOf("%%MEDIA%%") > -1)
            {
                string logoPath = window.exlogoinfo.GetMediaLogoFilePath(da.ParentArticle.nArticleMode, da.medianame_table);
                if (logoPath != "" && File.Exists(logoPath))
                {
                    Img logo = new Img();
                    logo.MaxWidth = MediaLogoWidth * dbGWidth;
                    logo.Height = MediaLogoHeight * dbGHeight;
                    logo.Stretch = LogoFillMode;
                    logo.HorizontalAlignment = cell.CellHAlign;
                    logo.VerticalAlignment = cell.CellVAlign;
                    logo.Margin = new Thickness(cell.CellMargin.Left * dbGWidth, 0, 0, 0);
                    logo.Source = ImageTools.BitmapImageFromUri(new Uri(logoPath));
                    return logo;
                }
            }

            // The text keeps the cell's style. Overflow is trimmed with an ellipsis, and only
            // ContentsMaxLine 1 keeps the text on one line.
            TextBlock text = new TextBlock();
            text.HorizontalAlignment = cell.CellHAlign;
            text.VerticalAlignment = cell.CellVAlign;
            text.Margin = new Thickness(cell.CellMargin.Left * dbGWidth, cell.CellMargin.Top * dbGHeight, cell.CellMargin.Right * dbGWidth, cell.CellMargin.Bottom * dbGHeight);
            text.FontFamily = new FontFamily(cell.CellFont.FontFamily.Name);
            text.FontSize = cell.CellFont.Size * dbGWidth * dbFontRatio;
            text.FontWeight = cell.CellFont.Bold ? FontWeights.Bold : FontWeights.Normal;
            text.FontStyle = cell.CellFont.Italic ? FontStyles.Italic : FontStyles.Normal;
            text.Foreground = new SolidColorBrush(cell.CellTextColor);
            text.TextTrimming = TextTrimming.CharacterEllipsis;
            text.TextWrapping = (ContentsMaxLine == 1) ? TextWrapping.NoWrap : TextWrapping.Wrap;
            text.Text = GetTableCellText(cell.CellTextFormat, da, nIndex, bHideMedia, strSpanTitle);
            return text;
        }

        /// <summary>
        /// The cell format with the article's values put in, by the same rules as the Word table
        /// (MakePages(ref CWordPage)).
        /// </summary>
        private string GetTableCellText(string format, FennevelArticle da, int nIndex, bool bHideMedia, string strSpanTitle)
        {
            // Order matters: %%TITLE_LINK%% is first turned into %%TITLE%%, so both get the
            // article title. The title tokens get strSpanTitle, which is empty unless a spanned
            // title precedes this article, so in ordinary rows they disappear.
            string text = format.Replace("%%INDEX%%", nIndex.ToString());
            text = text.Replace("%%SubtitleGroup%%", strSpanTitle).Replace("%%Subtitle%%", strSpanTitle);
            text = text.Replace("%%TITLE_LINK%%", "%%TITLE%%").Replace("%%TITLE%%", da.title_table);

            // The subtitle goes on a second line only when the format asks for it and there is
            // one; otherwise the text ends at the line-break mark.
            int nBreak = text.IndexOf("%%LINEBREAK_SUB%%");
            // nBreak is taken after the title replacements, on the same text it is applied to.
            // Remove(nBreak) drops everything from the mark on, tokens included. With
            // %%TITLE%%%%LINEBREAK_SUB%%%%ARTICLE_SUBTITLE%% and no subtitle, only the title
            // remains; with a subtitle, the title and subtitle end up on two lines.
            if (nBreak != -1)
            {
                if (text.IndexOf("%%ARTICLE_SUBTITLE%%") != -1 && da.subtitle_table != "")
                    text = text.Replace("%%LINEBREAK_SUB%%", "\r\n");
                else
                    text = text.Remove(nBreak);
            }
            text = text.Replace("%%ARTICLE_SUBTITLE%%", da.subtitle_table);

            // A repeated medium (bHideMedia) leaves %%MEDIA%% empty.
            text = text.Replace("%%MEDIA%%", bHideMedia ? "" : da.medianame_table);
            text = text.Replace("%%CATEGORY%%", da.category_table);
            text = text.Replace("%%USERMEDIACATEGORY%%", da.UserMediaCategory);
            text = text.Replace("%%MEDIATYPE_ALIAS%%", da.MediaType_Alias);

            // The page name loses every 면 and any outer spaces, and is upper-cased. %%PAGE_L2%%
            // keeps the last two characters of a three-character page: a05면 becomes A05 and then
            // 05, while 12면 stays 12. %%PAGE_M%% keeps the name as stored. %%PAGE%% is not part of
            // the longer page tokens, so replacing it first is harmless.
            string strPage = da.pagename_table.Replace("면", "").Trim().ToUpper();
            text = text.Replace("%%PAGE%%", strPage);
            text = text.Replace("%%PAGE_L2%%", (strPage.Length == 3) ? strPage.Substring(1, 2) : strPage);
            text = text.Replace("%%PAGE_M%%", da.pagename_table);
            text = text.Replace("%%PAPERPAGE%%", da.index);
            text = text.Replace("%%REPORTER%%", da.reporter_table);
            text = text.Replace("%%DATE%%", da.date_table);

            // The date tokens come from the article's own date, not today. Dashes and dots are
            // removed and the first eight characters are parsed as yyyyMMdd, so the yyyy-MM-dd and
            // yyyy.MM.dd forms both work. If parsing fails, the date tokens stay in the text
            // unreplaced. Here %%MMM%% is the full English month name, and %%M%% and %%D%% have no
            // leading zero.
            string strDate = da.date_table.Replace("-", "").Replace(".", "");
            DateTime date;
            if (strDate.Length >= 8 && DateTime.TryParseExact(strDate.Substring(0, 8), "yyyyMMdd", System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out date))
            {
                text = text.Replace("%%YYYY%%", date.ToString("yyyy"));
                text = text.Replace("%%YY%%", date.ToString("yy"));
                text = text.Replace("%%MM%%", date.ToString("MM"));
                text = text.Replace("%%MMM%%", date.ToString("MMMM", new System.Globalization.CultureInfo("en-US")));
                text = text.Replace("%%M%%", date.ToString("%M"));
                text = text.Replace("%%DD%%", date.ToString("dd"));
                text = text.Replace("%%D%%", date.ToString("%d"));
            }

            // %%MEDIA_TYPE%% depends on the article mode: paper and cropped paper, online and
            // user-made, or broadcast. Each name comes from MediaTypeNameOption when it is set,
            // else a fixed Korean default; any other mode gives an empty string.
            string strMediaType = "";
            ArticleMode mode = da.ParentArticle.nArticleMode;
            if (mode == ArticleMode.PaperArticle || mode == ArticleMode.CropPaperArticle)
                strMediaType = (MediaTypeNameOption != null) ? MediaTypeNameOption.paperArticleName : "지면";
            else if (mode == ArticleMode.OnlineArticle || mode == ArticleMode.UserMakeArticle)
                strMediaType = (MediaTypeNameOption != null) ? MediaTypeNameOption.onlineArticleName : "온라인";
            else if (mode == ArticleMode.AirNewsArticle)
                strMediaType = (MediaTypeNameOption != null) ? MediaTypeNameOption.airnewsArticleName : "방송";
            return text.Replace("%%MEDIA_TYPE%%", strMediaType);
        }
    }
}
