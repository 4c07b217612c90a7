/*
 * Builds the contents pages that come before the scrapped articles in the PDF. It picks a
 * contents-table layout from the INI lists, loads it, and then adds one Spire.Pdf page per loop
 * pass until every entry of colScrap is placed. Each pass adds a page to the shared pdoc and
 * current_page, draws the background panels, main title and date, and fills a new PdfGrid with an
 * optional header row, subtitle rows and one or two rows per article, stopping when the next row
 * would pass the bottom margin. Subtitles that span rows are recorded while rows are added and
 * become row-spanning cells once the page's rows exist; spans still open at a page break carry
 * over to the next page. Title cells link to article pages offset by a contents page count
 * computed before drawing, so that count must match what this loop produces.
 */
using System;
using System.Collections.Generic;
using System.Windows.Threading;
using System.Linq;
using System.IO;
using System.Text;

using System.Windows;
using System.Windows.Media;

using System.Globalization;
using Spire.Pdf;
using Spire.Pdf.Annotations;
using Spire.Pdf.Graphics;
using Spire.Pdf.Actions;

using Spire.Pdf.General;
using Spire.Pdf.Collections;
using Spire.Pdf.Grid;

namespace TelriTix
{
    public partial class PDFGenerator
    {
        /// <summary>
        /// Builds the contents (table of contents) pages for the scrap PDF. Returns how many
        /// contents pages were added. Returns 0 when the table template cannot be loaded, when
        /// MakePageData() reports no data, or when any step throws.
        /// </summary>
        public int AddScrapTablePage(bool PDFBookmarkMake, bool sukgan_exist, bool gapan_exist)
        {
            // Holds the chosen layout. Its IsUserMakeTable flag records which of the two lists it
            // came from, and that flag later decides the first argument passed to LoadTableFile.
            ContentsTable tmp_ContentsTable = null;
            // Shared templates are looked up first. The user's own table list (iniL) is only
            // searched if no template matches the default ID.
            INI iniT = new INI("Table" + "\\" + "[Template]" + "\\" + "Table");
            // Number of entries in the shared template list. With the default of 0 the template
            // loop does not run, no default can be created from it, and only the user's own list
            // can supply a table.
            int nTemplateCount = iniT.GetInteger("Table", "Count", 0);

            // The user's own list lives in a folder named by window.ui.strID. Besides the
            // user-made entries it also stores the Default key, so the default choice is kept
            // separately for each user.
            INI iniL = new INI("Table" + "\\" + window.ui.strID + "\\" + "Table");
            int nUserCount = iniL.GetInteger("Table", "Count", 0);

            // An empty value means no default has been stored yet. The template loop below then
            // picks one and writes it back.
            string defaultID = iniL.GetString("Table", "Default");

            // Per-user save options. The orientation falls back to portrait when the key is
            // missing. The same settings file is opened again later to read the table date.
            INI ini = new INI("Setting", window.ui.strID);
            int pageorient = ini.GetInteger("SaveOption", "PageOrient", (int)enumPageOrientMode.Portrait);
            // 최초 설치 후 첫 접속시 Default 문서가 없으므로, Template에서 첫번째를 가져옴
            for (int i = 1; i <= nTemplateCount; i++)
            {
                // Entry sections are numbered with at least two digits: i = 3 reads section
                // Table03 and i = 12 reads Table12. Past 99 the section name simply grows to three
                // digits, for example Table100.
                string tableName = iniT.GetString("Table" + i.ToString("D2"), "Name");
                string tableID = iniT.GetString("Table" + i.ToString("D2"), "TableID");

                // Entries with a blank name or a blank ID are skipped but still use up their
                // number, so the numbered list may have gaps without breaking the loop.
                if (tableName != "" && tableID != "")
                {
                    // On first use no default is stored yet. The first template entry becomes the
                    // default and is written back, so later runs select it directly.
                    if (defaultID == "" && i == 1)
                    {
                        defaultID = tableID;
                        // Persisting the default means later calls find the same template through
                        // the defaultID comparison below, instead of relying on this first-entry
                        // rule again.
                        iniL.SetString("Table", "Default", defaultID);
                    }
                    if (defaultID == tableID)
                    {
                        // A template match ends the search at once, so a user table carrying the
                        // same ID is never looked at.
                        tmp_ContentsTable = new ContentsTable(window, tableID, tableName);
                        tmp_ContentsTable.IsUserMakeTable = false;
                        break;
                    }
                }
            }
            // Template 폴더에 type 별 없을 때
            if (tmp_ContentsTable == null)
            {
                // Fallback: look for the default ID among the tables this user made.
                for (int i = 1; i <= nUserCount; i++)
                {
                    // Same section naming as the template list, but read from the user's own file.
                    string tableName = iniL.GetString("Table" + i.ToString("D2"), "Name");
                    string tableID = iniL.GetString("Table" + i.ToString("D2"), "TableID");

                    if (tableName != "" && tableID != "" && tableName != "" && tableID != "" )
                    {
                        if (defaultID == tableID)
                        {
                            // With IsUserMakeTable set to true, LoadTableFile below receives false
                            // as its first argument.
                            tmp_ContentsTable = new ContentsTable(window, tableID, tableName);
                            tmp_ContentsTable.IsUserMakeTable = true;
                            break;
                        }
                    }
                }
            }

            // Stays 0 on every early exit: when MakePageData reports no data, or when an exception
            // is thrown anywhere inside the try.
            int pagecount = 0;
            // If neither list matched, tmp_ContentsTable is still null here. The first call below
            // then throws, and the outer catch returns 0.
            try
            {
                // The first argument is the negation of IsUserMakeTable, so it is true for a
                // shared template and false for a table the user made.
                tmp_ContentsTable.LoadTableFile(!tmp_ContentsTable.IsUserMakeTable, true); // Table
                // When this returns false, no page is added and the method returns 0.
                if (tmp_ContentsTable.MakePageData())
                {
                    bool isLandscape = false;
                    if (pageorient.Equals((int)enumPageOrientMode.Landscape))
                        isLandscape = true;

                    // Zero-based index of the first page after the contents pages. Article links
                    // are offset from it, so the contents page count must be known before any page
                    // is drawn. Example: 3 pages already in pdoc and 2 contents pages give 5.
                    int last_page_index = CalcTablePageCount(tmp_ContentsTable, isLandscape) + pdoc.Pages.Count;

                    INI iniSO = new INI("Setting", window.ui.strID);
                    // The table date feeds every date placeholder drawn below. A stored value that
                    // Convert.ToDateTime cannot parse throws into the outer catch, and the method
                    // then reports 0 pages.
                    DateTime dtTableDate = Convert.ToDateTime(iniSO.GetString("SaveOption", "TableContentDate"));
                    // SizeF is a struct, so the orientation swap below changes only this local
                    // copy and leaves current_Size as it was.
                    System.Drawing.SizeF size = current_Size;

                    if (pageorient.Equals((int)enumPageOrientMode.Landscape))
                    {
                        // Landscape swaps width and height, so every later measurement uses the
                        // rotated page.
                        size = new System.Drawing.SizeF(size.Height, size.Width);
                    }

                    // Layout positions are stored on a 1000-unit grid. For a 595-pt wide page,
                    // stand_x is 0.595 pt per unit.
                    double stand_x = size.Width / 1000;
                    // Computed from the already swapped size. In landscape the block below
                    // replaces it with a value taken from the long side.
                    double stand_y = size.Height / 1000;
                    // prev_stand_y scales template line thicknesses to this page height. rate_font
                    // does the same for font sizes, at 0.75 of that ratio.
                    double prev_stand_y = size.Height / ((float)(1122 * adj_dpi_x));
                    // The divisor is cast to int before dividing, unlike prev_stand_y above, so a
                    // fractional value of 1122 * adj_dpi_x is truncated here before the 0.75
                    // factor is applied.
                    float rate_font = size.Height / (int)(1122 * adj_dpi_x) * 0.75f;
                    // Fixed at 1, so the extra factor in the font-size products below leaves those
                    // sizes unchanged.
                    double tmp_adj_dpi_x = 1;

                    // In landscape the vertical unit is taken from size.Width, the long side after
                    // the swap.
                    if (pageorient.Equals((int)enumPageOrientMode.Landscape))
                    {
                        // In landscape stand_x is also size.Width / 1000, so both axes end up with
                        // the same unit. For a 595 x 842 pt page swapped to 842 x 595, both
                        // stand_x and stand_y become 0.842 pt per layout unit.
                        stand_y = size.Width / 1000;
                        prev_stand_y = size.Width / ((float)(1122 * adj_dpi_x));
                        rate_font = size.Width / (int)(1122 * adj_dpi_x) * 0.75f;
                    }

                    // Running number for the INDEX placeholder. It starts at 1, grows by one for
                    // each real article row, and is not reset when a new contents page starts.
                    int nColIndex = 1;
                    // Position in colScrap of the next entry to place. It advances when an entry
                    // is placed as a row or moved into a column, and not when an entry overflows
                    // the page.
                    int nRowIndex = 0;
                    // One-based number of the page being built. It is raised on each overflow and
                    // becomes the returned page count.
                    int nTablePage = 1;
                    // Set when the table on this page stopped early, so the page's grid is drawn
                    // and the loop goes on with a new page.
                    bool bNextPageFlag = false;
                    // Set once colScrap is used up. The page's grid is then completed with the
                    // user items, drawn, and the loop ends.
                    bool isEnd = false;
                    // A single working variable reused for every configured colour read below, so
                    // each pen must be built before the next colour overwrites it.
                    Color color = tmp_ContentsTable.TableBorderColor;
                    // Border widths scale the template value by adj_dpi_x and prev_stand_y. This
                    // outer left pen goes on the first column of the header row, of every article
                    // row and on full-width subtitle rows.
                    PdfPen tableborderthicknessLeft = new PdfPen(new PdfRGBColor(color.R, color.G, color.B), (float)(tmp_ContentsTable.TableBorderThickness.Left * adj_dpi_x * prev_stand_y));
                    // Pen rule used for every configured border: thickness 0 gives a transparent
                    // 0.01-pt pen, so the cell keeps a border object but draws nothing. Thickness
                    // 1 is forced to exactly 1 pt instead of being scaled.
                    if (tmp_ContentsTable.TableBorderThickness.Left == 0)
                    {
                        tableborderthicknessLeft.Brush = PdfBrushes.Transparent;
                        tableborderthicknessLeft.Width = 0.01f;
                    }
                    else if (tmp_ContentsTable.TableBorderThickness.Left == 1)
                    {
                        tableborderthicknessLeft.Width = 1f;
                    }

                    // Outer top pen. It is used on the header row, on the first subtitle or
                    // article row of each page, and on a span that starts on the first row when no
                    // header is shown.
                    PdfPen tableborderthicknessTop = new PdfPen(new PdfRGBColor(color.R, color.G, color.B), (float)(tmp_ContentsTable.TableBorderThickness.Top * adj_dpi_x * prev_stand_y));
                    if (tmp_ContentsTable.TableBorderThickness.Top == 0)
                    {
                        tableborderthicknessTop.Brush = PdfBrushes.Transparent;
                        tableborderthicknessTop.Width = 0.01f;
                    }
                    else if (tmp_ContentsTable.TableBorderThickness.Top == 1)
                    {
                        tableborderthicknessTop.Width = 1f;
                    }

                    // Outer right pen, used on the last column of the header and article rows, on
                    // full-width subtitle rows and on spanning cells at the right edge.
                    PdfPen tableborderthicknessRight = new PdfPen(new PdfRGBColor(color.R, color.G, color.B), (float)(tmp_ContentsTable.TableBorderThickness.Right * adj_dpi_x * prev_stand_y));
                    if (tmp_ContentsTable.TableBorderThickness.Right == 0)
                    {
                        tableborderthicknessRight.Brush = PdfBrushes.Transparent;
                        tableborderthicknessRight.Width = 0.01f;
                    }
                    else if (tmp_ContentsTable.TableBorderThickness.Right == 1)
                    {
                        tableborderthicknessRight.Width = 1f;
                    }

                    // Outer bottom pen. It replaces the bottom of the last row on a page, may end
                    // a span that reaches that row, and is the top line of the first user item.
                    PdfPen tableborderthicknessBottom = new PdfPen(new PdfRGBColor(color.R, color.G, color.B), (float)(tmp_ContentsTable.TableBorderThickness.Bottom * adj_dpi_x * prev_stand_y));
                    if (tmp_ContentsTable.TableBorderThickness.Bottom == 0)
                    {
                        tableborderthicknessBottom.Brush = PdfBrushes.Transparent;
                        tableborderthicknessBottom.Width = 0.01f;
                    }
                    else if (tmp_ContentsTable.TableBorderThickness.Bottom == 1)
                    {
                        tableborderthicknessBottom.Width = 1f;
                    }

                    color = tmp_ContentsTable.HeaderSeparatorColor; 
                    // One pen serves both inner vertical edges of header cells, so two
                    // neighbouring header cells draw their shared edge in the same style.
                    PdfPen headerseparatorthicknessRight = new PdfPen(new PdfRGBColor(color.R, color.G, color.B), (float)(tmp_ContentsTable.HeaderSeparatorThickness.Right * adj_dpi_x * prev_stand_y));
                    if (tmp_ContentsTable.HeaderSeparatorThickness.Right == 0)
                    {
                        headerseparatorthicknessRight.Brush = PdfBrushes.Transparent;
                        headerseparatorthicknessRight.Width = 0.01f;
                    }
                    else if (tmp_ContentsTable.HeaderSeparatorThickness.Right == 1)
                    {
                        headerseparatorthicknessRight.Width = 1f;
                    }

                    color = tmp_ContentsTable.HeaderBottomLineColor; 
                    // Bottom line of every header cell, built with the same 0/1 thickness rule as
                    // the outer pens.
                    PdfPen headerbottomlinethicknessBottom = new PdfPen(new PdfRGBColor(color.R, color.G, color.B), (float)(tmp_ContentsTable.HeaderBottomLineThickness.Bottom * adj_dpi_x * prev_stand_y));
                    if (tmp_ContentsTable.HeaderBottomLineThickness.Bottom == 0)
                    {
                        headerbottomlinethicknessBottom.Brush = PdfBrushes.Transparent;
                        headerbottomlinethicknessBottom.Width = 0.01f;
                    }
                    else if (tmp_ContentsTable.HeaderBottomLineThickness.Bottom == 1)
                    {
                        headerbottomlinethicknessBottom.Width = 1f;
                    }

                    color = tmp_ContentsTable.HeaderBackGroundColor;
                    // Background for the header row as a whole; the individual header cells get no
                    // background brush of their own.
                    PdfBrush headerbackgroundcolor = new PdfSolidBrush(new PdfRGBColor(color.R, color.G, color.B));
                    // A fully transparent configured colour (alpha 0) becomes a transparent brush.
                    // Otherwise the alpha is dropped and only RGB is used.
                    if (color.A == 0)
                        headerbackgroundcolor = PdfBrushes.Transparent;

                    color = tmp_ContentsTable.SubtitleTopLineColor; 
                    // Top line of full-width level-2 subtitle rows that are not first on the page,
                    // and of spanned level-2 subtitle cells.
                    PdfPen subtitleToplinethicknessTop = new PdfPen(new PdfRGBColor(color.R, color.G, color.B), (float)(tmp_ContentsTable.SubtitleTopLineThickness.Top * adj_dpi_x * prev_stand_y));
                    if (tmp_ContentsTable.SubtitleTopLineThickness.Top == 0)
                    {
                        subtitleToplinethicknessTop.Brush = PdfBrushes.Transparent;
                        subtitleToplinethicknessTop.Width = 0.01f;
                    }
                    else if (tmp_ContentsTable.SubtitleTopLineThickness.Top == 1)
                    {
                        subtitleToplinethicknessTop.Width = 1f;
                    }

                    color = tmp_ContentsTable.SubtitleBottomLineColor;
                    PdfRGBColor subtitleBottomLinecolor = new PdfRGBColor(color.R, color.G, color.B);
                    // Bottom line of level-2 subtitle rows and spans. The span code also compares
                    // cell borders with this pen to find rows that end a subtitle.
                    PdfPen subtitlebottomlinethicknessBottom = new PdfPen(subtitleBottomLinecolor, (float)(tmp_ContentsTable.SubtitleBottomLineThickness.Bottom * adj_dpi_x * prev_stand_y));
                    if (tmp_ContentsTable.SubtitleBottomLineThickness.Bottom == 0)
                    {
                        subtitlebottomlinethicknessBottom.Brush = PdfBrushes.Transparent;
                        subtitlebottomlinethicknessBottom.Width = 0.01f;
                    }
                    else if (tmp_ContentsTable.SubtitleBottomLineThickness.Bottom == 1)
                    {
                        subtitlebottomlinethicknessBottom.Width = 1f;
                    }

                    color = tmp_ContentsTable.SubtitleBackGroundColor;
                    // Background of level-2 subtitle rows, with the same alpha-0 rule as the
                    // header brush.
                    PdfBrush subtitlebackgroundcolor = new PdfSolidBrush(new PdfRGBColor(color.R, color.G, color.B));
                    if (color.A == 0)
                        subtitlebackgroundcolor = PdfBrushes.Transparent;

                    color = tmp_ContentsTable.SubtitleGroupTopLineColor;
                    // Top line of full-width level-1 rows that are not first on the page, and of
                    // spanned level-1 cells.
                    PdfPen subtitleGrouptoplinethicknessTop = new PdfPen(new PdfRGBColor(color.R, color.G, color.B), (float)(tmp_ContentsTable.SubtitleGroupTopLineThickness.Top * adj_dpi_x * prev_stand_y));
                    if (tmp_ContentsTable.SubtitleGroupTopLineThickness.Top == 0)
                    {
                        subtitleGrouptoplinethicknessTop.Brush = PdfBrushes.Transparent;
                        subtitleGrouptoplinethicknessTop.Width = 0.01f;
                    }
                    else if (tmp_ContentsTable.SubtitleTopLineThickness.Top == 1)
                    {
                        subtitleGrouptoplinethicknessTop.Width = 1f;
                    }

                    color = tmp_ContentsTable.SubtitleGroupBottomLineColor;
                    PdfRGBColor subtitleGroupBottomLinecolor = new PdfRGBColor(color.R, color.G, color.B);
                    // Bottom line of level-1 rows and spans. Like the level-2 pen, it is one of
                    // the two pens the span code looks for in the row above a span.
                    PdfPen subtitleGroupbottomlinethicknessBottom = new PdfPen(subtitleGroupBottomLinecolor, (float)(tmp_ContentsTable.SubtitleGroupBottomLineThickness.Bottom * adj_dpi_x * prev_stand_y));
                    if (tmp_ContentsTable.SubtitleGroupBottomLineThickness.Bottom == 0)
                    {
                        subtitleGroupbottomlinethicknessBottom.Brush = PdfBrushes.Transparent;
                        subtitleGroupbottomlinethicknessBottom.Width = 0.01f;
                    }
                    else if (tmp_ContentsTable.SubtitleGroupBottomLineThickness.Bottom == 1)
                    {
                        subtitleGroupbottomlinethicknessBottom.Width = 1f;
                    }

                    color = tmp_ContentsTable.SubtitleGroupBackGroundColor;
                    // Background of level-1 rows, a transparent brush when the configured alpha is
                    // 0.
                    PdfBrush subtitleGroupbackgroundcolor = new PdfSolidBrush(new PdfRGBColor(color.R, color.G, color.B));
                    if (color.A == 0)
                        subtitleGroupbackgroundcolor = PdfBrushes.Transparent;

                    color = tmp_ContentsTable.ContentsRowLineColor;
                    // Row line between article rows: the bottom of each first article row and,
                    // after another article, the top of the next one when lines are not hidden.
                    PdfPen contentsrowlinethicknessBottom = new PdfPen(new PdfRGBColor(color.R, color.G, color.B), (float)(tmp_ContentsTable.ContentsRowLineThickness.Bottom * adj_dpi_x * prev_stand_y));
                    if (tmp_ContentsTable.ContentsRowLineThickness.Bottom == 0)
                    {
                        contentsrowlinethicknessBottom.Brush = PdfBrushes.Transparent;
                        contentsrowlinethicknessBottom.Width = 0.01f;
                    }
                    else if (tmp_ContentsTable.ContentsRowLineThickness.Bottom == 1)
                    {
                        contentsrowlinethicknessBottom.Width = 1f;
                    }

                    color = tmp_ContentsTable.ContentsSeparatorColor;
                    // Inner vertical pen for first article rows. It is also used for the sides of
                    // spanning subtitle cells that are not at the table edge.
                    PdfPen contentsseparatorthicknessRight = new PdfPen(new PdfRGBColor(color.R, color.G, color.B), (float)(tmp_ContentsTable.ContentsSeparatorThickness.Right * adj_dpi_x * prev_stand_y));
                    if (tmp_ContentsTable.ContentsSeparatorThickness.Right == 0)
                    {
                        contentsseparatorthicknessRight.Brush = PdfBrushes.Transparent;
                        contentsseparatorthicknessRight.Width = 0.01f;
                    }
                    else if (tmp_ContentsTable.ContentsSeparatorThickness.Right == 1)
                    {
                        contentsseparatorthicknessRight.Width = 1f;
                    }

                    color = tmp_ContentsTable.ContentsBackGroundColor;
                    // Background of every article row, both first and second rows, and of the
                    // user-item rows at the end.
                    PdfBrush contentsbackgroupndcolor = new PdfSolidBrush(new PdfRGBColor(color.R, color.G, color.B));
                    if (color.A == 0)
                        contentsbackgroupndcolor = PdfBrushes.Transparent;

                    // Only the major and minor version numbers are combined below; the build
                    // number plays no part in the font choice.
                    int nMajor = Environment.OSVersion.Version.Major;
                    // Builds a "major.minor" number such as 6.1. Below 6.2, Malgun Gothic is
                    // loaded from the font files shipped in the program folder instead of the
                    // installed system font.
                    double nOsVer = double.Parse(nMajor.ToString() + "." + Environment.OSVersion.Version.Minor.ToString(), CultureInfo.InvariantCulture);

                    // One font and one brush per header, kept in header order. They are later
                    // indexed by the same position as the visible header cells.
                    List<PdfTrueTypeFont> lstHeaderFont = new List<PdfTrueTypeFont>();
                    List<PdfBrush> lstHeaderColor = new List<PdfBrush>();
                    
                    // Cell fonts and brushes are indexed by position in colArticleCell. Second
                    // article rows reuse these same lists by position.
                    List<PdfTrueTypeFont> lstCellFont = new List<PdfTrueTypeFont>();
                    List<PdfBrush> lstCellColor = new List<PdfBrush>();

                    foreach (ContentsTableColumnHeader header in tmp_ContentsTable.colHeader)
                    {
                        // Bold and underline from the template are combined into one style; italic
                        // is not carried over.
                        System.Drawing.FontStyle fs = System.Drawing.FontStyle.Regular;
                        if (header.HeaderFont.Bold == true) fs = fs | System.Drawing.FontStyle.Bold;
                        if (header.HeaderFont.Underline == true) fs = fs | System.Drawing.FontStyle.Underline;

                        // Font size is the template size times adj_dpi_x, rate_font and
                        // tmp_adj_dpi_x. The true argument asks Spire for a Unicode font.
                        PdfTrueTypeFont headerFont = new PdfTrueTypeFont(new System.Drawing.Font(header.HeaderFont.FontFamily.Name, (float)(header.HeaderFont.Size * adj_dpi_x * rate_font * tmp_adj_dpi_x), fs), true);
                        // The same OS-version and family test is repeated for every font in this
                        // method. Any other family keeps the system font even on older OS
                        // versions.
                        if (nOsVer < 6.2 && header.HeaderFont.FontFamily.Name.Equals("맑은 고딕"))
                        {
                            // The file-based constructor takes only a size, so underline set in fs
                            // does not reach the replacement font. Bold is kept by choosing the
                            // bold file.
                            headerFont = new PdfTrueTypeFont(AppDomain.CurrentDomain.BaseDirectory + @"font" + @"\" + (header.HeaderFont.Bold ? "MalgunGothicBold_TelriTix.TTF" : "MalgunGothic_TelriTix.TTF"), (float)(header.HeaderFont.Size * adj_dpi_x * rate_font * tmp_adj_dpi_x));
                            Log4NetUtil.LogMessageToFile(LogLevel.Info, "Use Windows 10 Font[MALGUN]");
                        }
                        // Header text colour uses only R, G and B; the alpha value is not checked
                        // for text.
                        PdfBrush headerColor = new PdfSolidBrush(new PdfRGBColor(header.HeaderFontColor.R, header.HeaderFontColor.G, header.HeaderFontColor.B));

                        lstHeaderFont.Add(headerFont);
                        lstHeaderColor.Add(headerColor);
                    }
                    // The subtitle font is built once per call and shared by every full-width
                    // level-2 row.
                    PdfTrueTypeFont subtitleFont = null;
                    PdfBrush subtitlefontColor = null;
                    System.Drawing.FontStyle tfs = System.Drawing.FontStyle.Regular;
                    if (tmp_ContentsTable.SubtitleFont.Bold == true) tfs = tfs | System.Drawing.FontStyle.Bold;
                    if (tmp_ContentsTable.SubtitleFont.Underline == true) tfs = tfs | System.Drawing.FontStyle.Underline;
                    // Same size rule as the header fonts.
                    subtitleFont = new PdfTrueTypeFont(new System.Drawing.Font(tmp_ContentsTable.SubtitleFont.FontFamily.Name, (float)(tmp_ContentsTable.SubtitleFont.Size * adj_dpi_x * rate_font * tmp_adj_dpi_x), tfs), true);
                    if (nOsVer < 6.2 && tmp_ContentsTable.SubtitleFont.FontFamily.Name.Equals("맑은 고딕"))
                    {
                        subtitleFont = new PdfTrueTypeFont(AppDomain.CurrentDomain.BaseDirectory + @"font" + @"\" + (tmp_ContentsTable.SubtitleFont.Bold ? "MalgunGothicBold_TelriTix.TTF" : "MalgunGothic_TelriTix.TTF"), (float)(tmp_ContentsTable.SubtitleFont.Size * adj_dpi_x * rate_font * tmp_adj_dpi_x));
                        Log4NetUtil.LogMessageToFile(LogLevel.Info, "Use Windows 10 Font[MALGUN]");
                    }
                    color = tmp_ContentsTable.SubtitleFontColor;
                    subtitlefontColor = new PdfSolidBrush(new PdfRGBColor(color.R, color.G, color.B));

                    PdfTrueTypeFont subtitleGroupFont = null;
                    PdfBrush subtitleGroupfontColor = null;
                    System.Drawing.FontStyle tgfs = System.Drawing.FontStyle.Regular;
                    if (tmp_ContentsTable.SubtitleGroupFont.Bold == true) tgfs = tgfs | System.Drawing.FontStyle.Bold;
                    if (tmp_ContentsTable.SubtitleGroupFont.Underline == true) tgfs = tgfs | System.Drawing.FontStyle.Underline;
                    // Unlike most fonts here, this product leaves out tmp_adj_dpi_x. Since that
                    // factor is 1, the size comes out the same.
                    subtitleGroupFont = new PdfTrueTypeFont(new System.Drawing.Font(tmp_ContentsTable.SubtitleGroupFont.FontFamily.Name, (float)(tmp_ContentsTable.SubtitleGroupFont.Size * adj_dpi_x * rate_font), tgfs), true);
                    if (nOsVer < 6.2 && tmp_ContentsTable.SubtitleGroupFont.FontFamily.Name.Equals("맑은 고딕"))
                    {
                        subtitleGroupFont = new PdfTrueTypeFont(AppDomain.CurrentDomain.BaseDirectory + @"font" + @"\" + (tmp_ContentsTable.SubtitleGroupFont.Bold ? "MalgunGothicBold_TelriTix.TTF" : "MalgunGothic_TelriTix.TTF"), (float)(tmp_ContentsTable.SubtitleGroupFont.Size * adj_dpi_x * rate_font));
                        Log4NetUtil.LogMessageToFile(LogLevel.Info, "Use Windows 10 Font[MALGUN]");
                    }
                    color = tmp_ContentsTable.SubtitleGroupFontColor;
                    // Applied to the text of full-width level-1 rows.
                    subtitleGroupfontColor = new PdfSolidBrush(new PdfRGBColor(color.R, color.G, color.B));
                    
                    // lstCellFont and lstCellColor get exactly one entry per article cell, in cell
                    // order. Rows index them by cell position, so nothing may be skipped here.
                    foreach (ContentsTableArticleCell cell in tmp_ContentsTable.colArticleCell)
                    {
                        // Style from the article cell's own font. It may be replaced below when
                        // the cell's format holds a subtitle placeholder.
                        System.Drawing.FontStyle cfs = System.Drawing.FontStyle.Regular;
                        if (cell.CellFont.Bold == true) cfs = cfs | System.Drawing.FontStyle.Bold;
                        if (cell.CellFont.Underline == true) cfs = cfs | System.Drawing.FontStyle.Underline;
                        // Built for every cell, even subtitle cells, where it is then replaced by
                        // a subtitle font.
                        PdfTrueTypeFont cellFont = new PdfTrueTypeFont(new System.Drawing.Font(cell.CellFont.FontFamily.Name, (float)(cell.CellFont.Size * adj_dpi_x * rate_font * tmp_adj_dpi_x), cfs), true);
                        if (nOsVer < 6.2 && cell.CellFont.FontFamily.Name.Equals("맑은 고딕"))
                        {
                            cellFont = new PdfTrueTypeFont(AppDomain.CurrentDomain.BaseDirectory + @"font" + @"\" + (cell.CellFont.Bold ? "MalgunGothicBold_TelriTix.TTF" : "MalgunGothic_TelriTix.TTF"), (float)(cell.CellFont.Size * adj_dpi_x * rate_font * tmp_adj_dpi_x));
                            Log4NetUtil.LogMessageToFile(LogLevel.Info, "Use Windows 10 Font[MALGUN]");
                        }
                        // Kept only for plain article cells. Subtitle-placeholder cells get a
                        // brush made from the subtitle colours instead.
                        PdfBrush cellColor = new PdfSolidBrush(new PdfRGBColor(cell.CellTextColor.R, cell.CellTextColor.G, cell.CellTextColor.B));

                        // Cells whose format holds a subtitle placeholder take the subtitle or
                        // subtitle-group font and colour, not the cell's own.
                        if (cell.CellTextFormat.Contains(FennevelDefs.SUBTITLEGROUP) || cell.CellTextFormat.Contains(FennevelDefs.SUBTITLE))
                        {
                            // The group placeholder is tested first, so a format holding both
                            // placeholders takes the level-1 style.
                            if (cell.CellTextFormat.Contains(FennevelDefs.SUBTITLEGROUP))
                            {
                                cfs = System.Drawing.FontStyle.Regular;
                                if (tmp_ContentsTable.SubtitleGroupFont.Bold == true) cfs = cfs | System.Drawing.FontStyle.Bold;
                                if (tmp_ContentsTable.SubtitleGroupFont.Underline == true) cfs = cfs | System.Drawing.FontStyle.Underline;

                                // Level-1 font built again for this cell, sized like
                                // subtitleGroupFont without tmp_adj_dpi_x.
                                cellFont = new PdfTrueTypeFont(new System.Drawing.Font(tmp_ContentsTable.SubtitleGroupFont.FontFamily.Name, (float)(tmp_ContentsTable.SubtitleGroupFont.Size * adj_dpi_x * rate_font), cfs), true);
                                if (nOsVer < 6.2 && tmp_ContentsTable.SubtitleGroupFont.FontFamily.Name.Equals("맑은 고딕"))
                                {
                                    cellFont = new PdfTrueTypeFont(AppDomain.CurrentDomain.BaseDirectory + @"font" + @"\" + (tmp_ContentsTable.SubtitleGroupFont.Bold ? "MalgunGothicBold_TelriTix.TTF" : "MalgunGothic_TelriTix.TTF"), (float)(tmp_ContentsTable.SubtitleGroupFont.Size * adj_dpi_x * rate_font));
                                    Log4NetUtil.LogMessageToFile(LogLevel.Info, "Use Windows 10 Font[MALGUN]");
                                }
                                lstCellFont.Add(cellFont);
                                // A new brush with the level-1 text colour rather than the shared
                                // subtitleGroupfontColor object; the colour is the same.
                                lstCellColor.Add(new PdfSolidBrush(new PdfRGBColor(tmp_ContentsTable.SubtitleGroupFontColor.R, tmp_ContentsTable.SubtitleGroupFontColor.G, tmp_ContentsTable.SubtitleGroupFontColor.B)));
                            }
                            else
                            {
                                cfs = System.Drawing.FontStyle.Regular;
                                if (tmp_ContentsTable.SubtitleFont.Bold == true) cfs = cfs | System.Drawing.FontStyle.Bold;
                                if (tmp_ContentsTable.SubtitleFont.Underline == true) cfs = cfs | System.Drawing.FontStyle.Underline;

                                // Level-2 font for this cell, sized the same way as the level-1
                                // one.
                                cellFont = new PdfTrueTypeFont(new System.Drawing.Font(tmp_ContentsTable.SubtitleFont.FontFamily.Name, (float)(tmp_ContentsTable.SubtitleFont.Size * adj_dpi_x * rate_font), cfs), true);
                                if (nOsVer < 6.2 && tmp_ContentsTable.SubtitleFont.FontFamily.Name.Equals("맑은 고딕"))
                                {
                                    cellFont = new PdfTrueTypeFont(AppDomain.CurrentDomain.BaseDirectory + @"font" + @"\" + (tmp_ContentsTable.SubtitleFont.Bold ? "MalgunGothicBold_TelriTix.TTF" : "MalgunGothic_TelriTix.TTF"), (float)(tmp_ContentsTable.SubtitleFont.Size * adj_dpi_x * rate_font));
                                    Log4NetUtil.LogMessageToFile(LogLevel.Info, "Use Windows 10 Font[MALGUN]");
                                }
                                lstCellFont.Add(cellFont);
                                lstCellColor.Add(new PdfSolidBrush(new PdfRGBColor(tmp_ContentsTable.SubtitleFontColor.R, tmp_ContentsTable.SubtitleFontColor.G, tmp_ContentsTable.SubtitleFontColor.B)));
                            }
                        }
                        else
                        {
                            // Plain cells keep their own font and colour, so the two lists stay
                            // aligned with colArticleCell.
                            lstCellFont.Add(cellFont);
                            lstCellColor.Add(cellColor);
                        }
                    }

                    // Key is the subtitle title. Value slots: [0] row index in the current grid,
                    // [1] text, [2] header column index, [3] number of rows spanned so far, [4]
                    // grid cell, [5] not read here, [6] string format.
                    Dictionary<string, object[]> dic_sel_subtitle = new Dictionary<string, object[]>();
                    // One iteration per contents page. nRowIndex carries over between pages, so an
                    // article that did not fit is retried first on the next page.
                    while (true)
                    {
                        // All articles placed. When the second pass finds this already true, the
                        // only page was page 1, and it gets the plain bookmark.
                        if (nRowIndex >= tmp_ContentsTable.colScrap.Count)
                        {
                            if (PDFBookmarkMake == true && nTablePage == 2)
                            {
                                pdoc.Bookmarks.Add("목차").Action = new PdfGoToAction(current_page as PdfNewPage);
                            }
                            isEnd = true;
                            break;
                        }

                        if (isEnd)
                        {
                            if (PDFBookmarkMake == true && nTablePage == 2) // Table Bookmark add
                            {
                                pdoc.Bookmarks.Add("목차").Action = new PdfGoToAction(current_page as PdfNewPage);
                            }
                            break;
                        }
                        // A second page is about to be created. current_page is still page 1 here,
                        // so page 1 gets the numbered bookmark "(1)" instead of the plain one.
                        if (PDFBookmarkMake == true && nTablePage == 2) // Table Bookmark add
                        {
                            pdoc.Bookmarks.Add("목차 - (1)").Action = new PdfGoToAction(current_page as PdfNewPage);
                        }
                        // Cleared for each new page; only an overflow on this page sets it again.
                        bNextPageFlag = false;

                        // The page is added before its content is known, so a page whose header
                        // does not fit still stays in pdoc. current_page is shared with the rest
                        // of PDFGenerator and now points here.
                        current_page = pdoc.Pages.Add(size, new PdfMargins()); //new page 생성

                        // Bookmarks for page 2 onward carry the page number, matching the "(1)"
                        // given to page 1 just before.
                        if (PDFBookmarkMake == true && nTablePage > 1) // Table Bookmark add
                        {
                            pdoc.Bookmarks.Add("목차 - (" + nTablePage.ToString() + ")").Action = new PdfGoToAction(current_page as PdfNewPage);
                        }

                        // y is the bottom edge, in points, of everything placed so far on this
                        // page. y3 sums title and date heights in layout units, and is used for
                        // the table position.
                        double y = 0;
                        // Kept in layout units because the grid's draw position multiplies it by
                        // stand_y at the end of the pass.
                        float y3 = 0;

                        // Background Image
                        try
                        {
                            // The whole panel loop shares one try, so an exception in one panel
                            // skips all later panels on this page while the title, date and table
                            // are still drawn.
                            foreach (ContentsTableBackgroundPanel bgPanel in tmp_ContentsTable.listBackPanel)
                            {
                                // Panels after the first last-page-only panel are never drawn
                                // here, so the panel order in the template matters.
                                if (bgPanel.bIsLastPageOnly == true)
                                    break;

                                // First-page-only panels are drawn on page 1 alone; the other
                                // panels on every contents page.
                                if ((nTablePage == 1) || (bgPanel.bIsFirstPageOnly == false))
                                {
                                    // A panel with an image name is drawn as an image; a panel
                                    // without one is treated as a text box.
                                    if (bgPanel.strBackImageName != "")
                                    {
                                        // Images are looked up in the Image folder inside the
                                        // loaded table's folder. A missing file draws nothing and
                                        // raises no error.
                                        string strImageFile = tmp_ContentsTable.CurTableFolder + @"\" + "Image" + @"\" + bgPanel.strBackImageName;
                                        if (System.IO.File.Exists(strImageFile))
                                        {
                                            string extension = Path.GetExtension(strImageFile).Replace(".", "");
                                            // The System.Drawing image is used only to check that
                                            // width and height are positive. Spire loads the file
                                            // again for drawing.
                                            System.Drawing.Image img = System.Drawing.Image.FromFile(strImageFile);

                                            if (img != null)
                                            {
                                                int iWidth = 0;
                                                int iHeight = 0;

                                                iWidth = img.Width;
                                                iHeight = img.Height;

                                                if (iWidth > 0 && iHeight > 0)
                                                {
                                                    // Panel rectangles are stored on the 1000-unit grid.
                                                    // A panel at Left 100 on a 595-pt wide portrait page
                                                    // starts 59.5 pt from the left edge.
                                                    double left = bgPanel.rtPosition.Left * stand_x;
                                                    double top = bgPanel.rtPosition.Top * stand_y;
                                                    double width = bgPanel.rtPosition.Width * stand_x;
                                                    double height = bgPanel.rtPosition.Height * stand_y;

                                                    string strFile = strImageFile;
                                                    // Drawing into a rectangle stretches the image to
                                                    // the panel box; its aspect ratio is not kept.
                                                    current_page.Canvas.DrawImage(Spire.Pdf.Graphics.PdfImage.FromFile(strFile), new System.Drawing.RectangleF((float)left, (float)top, (float)width, (float)height));
                                                }
                                            }
                                        }
                                    }
                                    else // Text
                                    {
                                        // Placeholders are whole %%...%% tokens, so a shorter one
                                        // such as %%MM%% never matches inside a longer one such as
                                        // %%MMM%%, and the replacement order does not change the
                                        // result.
                                        string strContents = bgPanel.Contents;

                                        // %%날짜%% becomes the full date in the yyyy년 MM월 dd일
                                        // pattern, with two-digit month and day.
                                        strContents = strContents.Replace("%%날짜%%", dtTableDate.ToString("yyyy년 MM월 dd일"));
                                        strContents = strContents.Replace("%%YYYY%%", dtTableDate.ToString("yyyy"));
                                        strContents = strContents.Replace("%%YY%%", dtTableDate.ToString("yy"));
                                        strContents = strContents.Replace("%%MM%%", dtTableDate.ToString("MM"));
                                        // %%MMM%% gives the three-letter English month
                                        // abbreviation whatever the machine's culture is.
                                        strContents = strContents.Replace("%%MMM%%", dtTableDate.ToString("MMM", new CultureInfo("en-US")));
                                        // The % prefix makes a single-letter custom format, so
                                        // %%M%% and %%D%% give month and day without a leading
                                        // zero.
                                        strContents = strContents.Replace("%%M%%", dtTableDate.ToString("%M"));
                                        strContents = strContents.Replace("%%DD%%", dtTableDate.ToString("dd"));
                                        strContents = strContents.Replace("%%D%%", dtTableDate.ToString("%d"));
                                        // With ko-KR, ddd gives the short Korean day name, which
                                        // is followed here by the literal 요일.
                                        strContents = strContents.Replace("%%요일%%", dtTableDate.ToString("ddd요일", new CultureInfo("ko-KR")));

                                        // %%WEEK%% and %%WK%% give the same Korean short day name;
                                        // %%WE%% and %%WH%% give the English and Japanese short
                                        // names.
                                        strContents = strContents.Replace("%%WEEK%%", dtTableDate.ToString("ddd", new CultureInfo("ko-KR")));
                                        strContents = strContents.Replace("%%WK%%", dtTableDate.ToString("ddd", new CultureInfo("ko-KR")));
                                        strContents = strContents.Replace("%%WE%%", dtTableDate.ToString("ddd", new CultureInfo("en-US")));
                                        strContents = strContents.Replace("%%WH%%", dtTableDate.ToString("ddd", new CultureInfo("ja-JP")));

                                        // %%JOSUKGA%% follows the flags passed in: gapan_exist
                                        // wins over sukgan_exist, and with neither the text
                                        // becomes 조간.
                                        if (gapan_exist)
                                        {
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

                                        // %%JOSUK%% has only two values and ignores gapan_exist.
                                        if (sukgan_exist)
                                        {
                                            strContents = strContents.Replace("%%JOSUK%%", "석간");
                                        }
                                        else
                                        {
                                            strContents = strContents.Replace("%%JOSUK%%", "조간");
                                        }

                                        // The _T variants depend on the clock at generation time,
                                        // not on dtTableDate or on the flags.
                                        DateTime date_time = System.DateTime.Now;
                                        int nHour = date_time.Hour;

                                        // Time-based variants use the current clock: before 12:00
                                        // gives 조간, 12:00–16:59 gives 석간, 17:00 and later gives
                                        // 가판.
                                        if (nHour < 12)
                                        {
                                            strContents = strContents.Replace("%%JOSUKGA_T%%", "조간");
                                        }
                                        else if (nHour < 17)
                                        {
                                            strContents = strContents.Replace("%%JOSUKGA_T%%", "석간");
                                        }
                                        else
                                        {
                                            strContents = strContents.Replace("%%JOSUKGA_T%%", "가판");
                                        }

                                        // %%JOSUK_T%% switches only at 12:00, so evening runs also
                                        // give 석간.
                                        if (nHour < 12)
                                        {
                                            strContents = strContents.Replace("%%JOSUK_T%%", "조간");
                                        }
                                        else
                                        {
                                            strContents = strContents.Replace("%%JOSUK_T%%", "석간");
                                        }

                                        // The codes 0, 1 and 2 stand for left, centre and right.
                                        // They are turned back into a PdfTextAlignment when the
                                        // text is drawn.
                                        int align = 0;
                                        if (bgPanel.ContentsAlign == System.Windows.TextAlignment.Right)
                                        {
                                            align = 2;
                                        }
                                        else if (bgPanel.ContentsAlign == System.Windows.TextAlignment.Center)
                                        {
                                            align = 1;
                                        }

                                        bool isUnderline = false;
                                        if (bgPanel.ContentsFont.Underline == true)
                                            isUnderline = true;

                                        Rect rt = new Rect(bgPanel.rtPosition.Left * stand_x, bgPanel.rtPosition.Top * stand_y, bgPanel.rtPosition.Width * stand_x, bgPanel.rtPosition.Height * stand_y);
                                        // Box of the text panel in points, used both for the
                                        // border rectangle and for the text.
                                        System.Drawing.RectangleF rt2 = new System.Drawing.RectangleF((float)(bgPanel.rtPosition.Left * stand_x), (float)(bgPanel.rtPosition.Top * stand_y), (float)(bgPanel.rtPosition.Width * stand_x), (float)(bgPanel.rtPosition.Height * stand_y));

                                        System.Drawing.FontStyle fs = System.Drawing.FontStyle.Regular;
                                        PdfTrueTypeFont itemFont = null;
                                        if (bgPanel.ContentsFont.Bold == true) fs = fs | System.Drawing.FontStyle.Bold;
                                        if (isUnderline) fs = fs | System.Drawing.FontStyle.Underline;
                                        // Panel font sized like the other fonts, with bold and
                                        // underline taken from the panel font.
                                        itemFont = new PdfTrueTypeFont(new System.Drawing.Font(bgPanel.ContentsFont.FontFamily.Name, (float)(bgPanel.ContentsFont.Size * adj_dpi_x * rate_font * tmp_adj_dpi_x), fs), true);
                                        if (nOsVer < 6.2 && bgPanel.ContentsFont.FontFamily.Name.Equals("맑은 고딕"))
                                        {
                                            itemFont = new PdfTrueTypeFont(AppDomain.CurrentDomain.BaseDirectory + @"font" + @"\" + (bgPanel.ContentsFont.Bold ? "MalgunGothicBold_TelriTix.TTF" : "MalgunGothic_TelriTix.TTF"), (float)(bgPanel.ContentsFont.Size * adj_dpi_x * rate_font * tmp_adj_dpi_x));
                                            Log4NetUtil.LogMessageToFile(LogLevel.Info, "Use Windows 10 Font[MALGUN]");
                                        }

                                        // Panel border width is taken unscaled from the bottom
                                        // thickness only.
                                        PdfPen panelBorderPen = new PdfPen(new PdfSolidBrush(new PdfRGBColor(System.Drawing.Color.FromArgb(bgPanel.PanelBorderColor.R, bgPanel.PanelBorderColor.G, bgPanel.PanelBorderColor.B))), (float)bgPanel.PanelBorderThickness.Bottom);
                                        // The panel background uses only R, G and B, so even a
                                        // colour configured as transparent paints a solid box.
                                        PdfBrush panelBackgroundBrush = new PdfSolidBrush(new PdfRGBColor(System.Drawing.Color.FromArgb(bgPanel.PanelBackGroundColor.R, bgPanel.PanelBackGroundColor.G, bgPanel.PanelBackGroundColor.B)));


                                        // The box is drawn before the text so the text lies on top
                                        // of the fill.
                                        current_page.Canvas.DrawRectangle(panelBorderPen, panelBackgroundBrush, rt2);
                                        // An empty text leaves just the box on the page.
                                        if (strContents != "")
                                        {
                                            PdfBrush itemcolor = new PdfSolidBrush(new PdfRGBColor(System.Drawing.Color.FromArgb(bgPanel.ContentsColor.R, bgPanel.ContentsColor.G, bgPanel.ContentsColor.B)));
                                            // Enum.Parse of a numeric string returns the member
                                            // with that underlying value, so the 0/1/2 codes must
                                            // match PdfTextAlignment's numbering. LineLimit false
                                            // lets a last line that only partly fits still be
                                            // drawn.
                                            current_page.Canvas.DrawString(strContents, itemFont, itemcolor, rt2, new PdfStringFormat((PdfTextAlignment)PdfTextAlignment.Parse(typeof(PdfTextAlignment), align.ToString())) { WordWrap = PdfWordWrapType.Character, LineLimit = false });
                                        }
                                    }
                                }
                            }
                        }
                        catch(Exception ex)
                        { System.Diagnostics.Trace.WriteLine(ex.Message); }

                        // Height in points taken by the title and date on this page; the table
                        // area starts below it.
                        double arrangeSize_Y = 0;
                        //
                        // Main Title
                        try
                        {
                            // With MainTitleFirstPageOnly set, the title and its height appear on
                            // page 1 only, so later pages start their table higher up.
                            if (nTablePage == 1 || tmp_ContentsTable.MainTitleFirstPageOnly == false)
                            {
                                // A title height of 0 hides the title and reserves no space for
                                // it.
                                if (tmp_ContentsTable.MainTitleHeight > 0)
                                {
                                    // The reserved space is MainTitleHeight, not the text box size
                                    // used for drawing below; the two can differ.
                                    arrangeSize_Y += tmp_ContentsTable.MainTitleHeight * stand_y;
                                    y3 += (float)tmp_ContentsTable.MainTitleHeight;

                                    //Title
                                    string strTitle = tmp_ContentsTable.MainTitleText;

                                    // Same placeholder set as the text panels, applied to the
                                    // title text.
                                    strTitle = strTitle.Replace("%%날짜%%", dtTableDate.ToString("yyyy년 MM월 dd일"));
                                    strTitle = strTitle.Replace("%%YYYY%%", dtTableDate.ToString("yyyy"));
                                    strTitle = strTitle.Replace("%%YY%%", dtTableDate.ToString("yy"));
                                    strTitle = strTitle.Replace("%%MM%%", dtTableDate.ToString("MM"));
                                    strTitle = strTitle.Replace("%%MMM%%", dtTableDate.ToString("MMM", new CultureInfo("en-US")));
                                    strTitle = strTitle.Replace("%%M%%", dtTableDate.ToString("%M"));
                                    strTitle = strTitle.Replace("%%DD%%", dtTableDate.ToString("dd"));
                                    strTitle = strTitle.Replace("%%D%%", dtTableDate.ToString("%d"));
                                    strTitle = strTitle.Replace("%%요일%%", dtTableDate.ToString("ddd요일", new CultureInfo("ko-KR")));

                                    strTitle = strTitle.Replace("%%WEEK%%", dtTableDate.ToString("ddd", new CultureInfo("ko-KR")));
                                    strTitle = strTitle.Replace("%%WK%%", dtTableDate.ToString("ddd", new CultureInfo("ko-KR")));
                                    strTitle = strTitle.Replace("%%WE%%", dtTableDate.ToString("ddd", new CultureInfo("en-US")));
                                    strTitle = strTitle.Replace("%%WH%%", dtTableDate.ToString("ddd", new CultureInfo("ja-JP")));

                                    if (gapan_exist)
                                    {
                                        strTitle = strTitle.Replace("%%JOSUKGA%%", "가판");
                                    }
                                    else if (sukgan_exist)
                                    {
                                        strTitle = strTitle.Replace("%%JOSUKGA%%", "석간");
                                    }
                                    else
                                    {
                                        strTitle = strTitle.Replace("%%JOSUKGA%%", "조간");
                                    }

                                    if (sukgan_exist)
                                    {
                                        strTitle = strTitle.Replace("%%JOSUK%%", "석간");
                                    }
                                    else
                                    {
                                        strTitle = strTitle.Replace("%%JOSUK%%", "조간");
                                    }

                                    DateTime date_time = System.DateTime.Now;
                                    int nHour = date_time.Hour;

                                    if (nHour < 12)
                                    {
                                        strTitle = strTitle.Replace("%%JOSUKGA_T%%", "조간");
                                    }
                                    else if (nHour < 17)
                                    {
                                        strTitle = strTitle.Replace("%%JOSUKGA_T%%", "석간");
                                    }
                                    else
                                    {
                                        strTitle = strTitle.Replace("%%JOSUKGA_T%%", "가판");
                                    }

                                    if (nHour < 12)
                                    {
                                        strTitle = strTitle.Replace("%%JOSUK_T%%", "조간");
                                    }
                                    else
                                    {
                                        strTitle = strTitle.Replace("%%JOSUK_T%%", "석간");
                                    }
                                    // For this one account ID, a literal "조석간" in the title is
                                    // also replaced by the time-based edition name.
                                    if (window.ui.strID == "mivinia")
                                    {
                                        if (nHour < 12)
                                        {
                                            strTitle = strTitle.Replace("조석간", "조간");
                                        }
                                        else if (nHour < 17)
                                        {
                                            strTitle = strTitle.Replace("조석간", "석간");
                                        }
                                        else
                                        {
                                            strTitle = strTitle.Replace("조석간", "가판");
                                        }
                                    }

                                    // Alignment of the text inside its box, separate from where
                                    // the box itself sits, which hAlign decides.
                                    int align = 0;
                                    if (tmp_ContentsTable.MainTitleTextAlign == System.Windows.TextAlignment.Right)
                                    {
                                        align = 2;
                                    }
                                    else if (tmp_ContentsTable.MainTitleTextAlign == System.Windows.TextAlignment.Center)
                                    {
                                        align = 1;
                                    }

                                    // Placement of the box across the page: 0 left, 1 centre, 2
                                    // right.
                                    int hAlign = 0;
                                    if (tmp_ContentsTable.MainTitleHAlign == System.Windows.HorizontalAlignment.Center)
                                    {
                                        hAlign = 1;
                                    }
                                    else if (tmp_ContentsTable.MainTitleHAlign == System.Windows.HorizontalAlignment.Right)
                                    {
                                        hAlign = 2;
                                    }

                                    // Vertical alignment of the text inside the box: 0 top, 1
                                    // middle, 2 bottom.
                                    int vAlign = 0;
                                    if (tmp_ContentsTable.MainTitleVAlign == System.Windows.VerticalAlignment.Center)
                                    {
                                        vAlign = 1;
                                    }
                                    else if (tmp_ContentsTable.MainTitleVAlign == System.Windows.VerticalAlignment.Bottom)
                                    {
                                        vAlign = 2;
                                    }

                                    bool isUnderline = false;
                                    // Underline comes from the decoration string "1", not from the
                                    // title font's own underline flag.
                                    if (tmp_ContentsTable.MainTitleTxtDeco == "1")
                                        isUnderline = true;

                                    // Left placement uses the left margin directly.
                                    double tx = tmp_ContentsTable.MainTitleMargin.Left;
                                    if (hAlign == 1)
                                    {
                                        // Centres the box between the margins. Example: left 50,
                                        // right 50, width 300 gives (1000-50-50-300)/2+50 = 350.
                                        tx = (((1000) - tmp_ContentsTable.MainTitleMargin.Left) - tmp_ContentsTable.MainTitleMargin.Right - tmp_ContentsTable.MainTitleSize.Width) / 2 + tmp_ContentsTable.MainTitleMargin.Left;
                                    }
                                    else if (hAlign == 2)
                                    {
                                        // Right placement ends the box at the right margin.
                                        // Example: width 300 and right margin 50 give 1000 - 300 -
                                        // 50 = 650.
                                        tx = (1000) - tmp_ContentsTable.MainTitleSize.Width - tmp_ContentsTable.MainTitleMargin.Right;
                                    }

                                    float fx = (float)(tx * stand_x);
                                    // The title's top comes from its own margin only, measured
                                    // from the page top, and does not depend on MainTitleHeight.
                                    float fy = (float)(tmp_ContentsTable.MainTitleMargin.Top * stand_y);
                                    float fw = (float)(tmp_ContentsTable.MainTitleSize.Width * stand_x);
                                    float fh = (float)(tmp_ContentsTable.MainTitleSize.Height * stand_y);

                                    System.Drawing.RectangleF rt = new System.Drawing.RectangleF(fx, fy, fw, fh);
                                    System.Drawing.FontStyle fs = System.Drawing.FontStyle.Regular;
                                    PdfTrueTypeFont itemFont = null;
                                    // Defaults to left and top; the alignment codes below override
                                    // them.
                                    PdfStringFormat itemFormat = new PdfStringFormat(PdfTextAlignment.Left, PdfVerticalAlignment.Top);

                                    if (tmp_ContentsTable.MainTitleFont.Bold == true) fs = fs | System.Drawing.FontStyle.Bold;
                                    if (isUnderline) fs = fs | System.Drawing.FontStyle.Underline;
                                    itemFont = new PdfTrueTypeFont(new System.Drawing.Font(tmp_ContentsTable.MainTitleFont.FontFamily.Name, (float)(tmp_ContentsTable.MainTitleFont.Size * adj_dpi_x * rate_font * tmp_adj_dpi_x), fs), true);
                                    if (nOsVer < 6.2 && tmp_ContentsTable.MainTitleFont.FontFamily.Name.Equals("맑은 고딕"))
                                    {
                                        itemFont = new PdfTrueTypeFont(AppDomain.CurrentDomain.BaseDirectory + @"font" + @"\" + (tmp_ContentsTable.MainTitleFont.Bold ? "MalgunGothicBold_TelriTix.TTF" : "MalgunGothic_TelriTix.TTF"), (float)(tmp_ContentsTable.MainTitleFont.Size * adj_dpi_x * rate_font * tmp_adj_dpi_x));
                                        Log4NetUtil.LogMessageToFile(LogLevel.Info, "Use Windows 10 Font[MALGUN]");
                                    }

                                    // Title text colour uses only R, G and B of the configured
                                    // colour.
                                    PdfBrush itemcolor = new PdfSolidBrush(new PdfRGBColor(System.Drawing.Color.FromArgb(tmp_ContentsTable.MainTitleFontColor.R, tmp_ContentsTable.MainTitleFontColor.G, tmp_ContentsTable.MainTitleFontColor.B)));
                                    if (align == 1)
                                    {
                                        itemFormat.Alignment = PdfTextAlignment.Center;
                                    }
                                    else if (align == 2)
                                    {
                                        itemFormat.Alignment = PdfTextAlignment.Right;
                                    }

                                    if (vAlign == 1)
                                    {
                                        itemFormat.LineAlignment = PdfVerticalAlignment.Middle;
                                    }
                                    else if (vAlign == 2)
                                    {
                                        itemFormat.LineAlignment = PdfVerticalAlignment.Bottom;
                                    }

                                    // Character wrapping lets long titles break at any character
                                    // inside the box.
                                    itemFormat.WordWrap = PdfWordWrapType.Character;
                                    itemFormat.LineLimit = false;

                                    // Drawing does not move y; only the reserved MainTitleHeight
                                    // affects where the table starts.
                                    current_page.Canvas.DrawString(strTitle, itemFont, itemcolor, rt, itemFormat);
                                }
                            }
                        }
                        catch (Exception ex)
                        { System.Diagnostics.Trace.WriteLine(ex.Message); }

                        // Date
                        try
                        {
                            // Unlike the title there is no height-greater-than-zero test: whenever
                            // the date is shown, DateHeight is added to the reserved space.
                            if (nTablePage == 1 || tmp_ContentsTable.DateFirstPageOnly == false)
                            {
                                // The date box is offset by the full title height, even on pages
                                // where the title is hidden.
                                double curr_y1 = (double)tmp_ContentsTable.MainTitleHeight * stand_y;

                                // arrangeSize_Y and y3 track the same heights, one in points and
                                // one in layout units, and must stay in step so link areas line up
                                // with the drawn rows.
                                arrangeSize_Y = arrangeSize_Y + (float)tmp_ContentsTable.DateHeight * stand_y;
                                y3 += (float)tmp_ContentsTable.DateHeight;

                                //Title
                                string strTitle = tmp_ContentsTable.DateFormat;

                                strTitle = strTitle.Replace("%%날짜%%", dtTableDate.ToString("yyyy년 MM월 dd일"));
                                strTitle = strTitle.Replace("%%YYYY%%", dtTableDate.ToString("yyyy"));
                                strTitle = strTitle.Replace("%%YY%%", dtTableDate.ToString("yy"));
                                strTitle = strTitle.Replace("%%MM%%", dtTableDate.ToString("MM"));
                                strTitle = strTitle.Replace("%%MMM%%", dtTableDate.ToString("MMM", new CultureInfo("en-US")));
                                strTitle = strTitle.Replace("%%M%%", dtTableDate.ToString("%M"));
                                strTitle = strTitle.Replace("%%DD%%", dtTableDate.ToString("dd"));
                                strTitle = strTitle.Replace("%%D%%", dtTableDate.ToString("%d"));
                                strTitle = strTitle.Replace("%%요일%%", dtTableDate.ToString("ddd요일", new CultureInfo("ko-KR")));

                                strTitle = strTitle.Replace("%%WEEK%%", dtTableDate.ToString("ddd", new CultureInfo("ko-KR")));
                                strTitle = strTitle.Replace("%%WK%%", dtTableDate.ToString("ddd", new CultureInfo("ko-KR")));
                                strTitle = strTitle.Replace("%%WE%%", dtTableDate.ToString("ddd", new CultureInfo("en-US")));
                                strTitle = strTitle.Replace("%%WH%%", dtTableDate.ToString("ddd", new CultureInfo("ja-JP")));

                                if (gapan_exist)
                                {
                                    strTitle = strTitle.Replace("%%JOSUKGA%%", "가판");
                                }
                                else if (sukgan_exist)
                                {
                                    strTitle = strTitle.Replace("%%JOSUKGA%%", "석간");
                                }
                                else
                                {
                                    strTitle = strTitle.Replace("%%JOSUKGA%%", "조간");
                                }

                                if (sukgan_exist)
                                {
                                    strTitle = strTitle.Replace("%%JOSUK%%", "석간");
                                }
                                else
                                {
                                    strTitle = strTitle.Replace("%%JOSUK%%", "조간");
                                }

                                DateTime date_time = System.DateTime.Now;
                                int nHour = date_time.Hour;

                                if (nHour < 12)
                                {
                                    strTitle = strTitle.Replace("%%JOSUKGA_T%%", "조간");
                                }
                                else if (nHour < 17)
                                {
                                    strTitle = strTitle.Replace("%%JOSUKGA_T%%", "석간");
                                }
                                else
                                {
                                    strTitle = strTitle.Replace("%%JOSUKGA_T%%", "가판");
                                }

                                if (nHour < 12)
                                {
                                    strTitle = strTitle.Replace("%%JOSUK_T%%", "조간");
                                }
                                else
                                {
                                    strTitle = strTitle.Replace("%%JOSUK_T%%", "석간");
                                }

                                // Same alignment coding as the title: 0 left, 1 centre, 2 right.
                                int align = 0;
                                if (tmp_ContentsTable.DateTextAlign == TextAlignment.Center)
                                {
                                    align = 1;
                                }
                                else if (tmp_ContentsTable.DateTextAlign == TextAlignment.Right)
                                {
                                    align = 2;
                                }

                                int hAlign = 0;
                                if (tmp_ContentsTable.DateHAlign == System.Windows.HorizontalAlignment.Center)
                                {
                                    hAlign = 1;
                                }
                                else if (tmp_ContentsTable.DateHAlign == System.Windows.HorizontalAlignment.Right)
                                {
                                    hAlign = 2;
                                }

                                int vAlign = 0;
                                if (tmp_ContentsTable.DateVAlign == System.Windows.VerticalAlignment.Center)
                                {
                                    vAlign = 1;
                                }
                                else if (tmp_ContentsTable.DateVAlign == System.Windows.VerticalAlignment.Bottom)
                                {
                                    vAlign = 2;
                                }

                                bool isUnderline = false;
                                if (tmp_ContentsTable.DateTxtDeco == "1")
                                    isUnderline = true;

                                double tx = tmp_ContentsTable.DateMargin.Left;
                                if (hAlign == 1)
                                {
                                    // Centring between the margins as for the title. Example:
                                    // margins of 100 and 100 with a width of 200 give (1000 - 100
                                    // - 100 - 200) / 2 + 100 = 400.
                                    tx = (((1000) - tmp_ContentsTable.DateMargin.Left) - tmp_ContentsTable.DateMargin.Right - tmp_ContentsTable.DateSize.Width) / 2 + tmp_ContentsTable.DateMargin.Left;
                                }
                                else if (hAlign == 2)
                                {
                                    tx = (1000) - tmp_ContentsTable.DateSize.Width - tmp_ContentsTable.DateMargin.Right;
                                }

                                float fx = (float)(tx * stand_x);
                                // The date's top is its own margin plus the title height, in
                                // points.
                                float fy = (float)(tmp_ContentsTable.DateMargin.Top * stand_y + curr_y1);
                                float fw = (float)(tmp_ContentsTable.DateSize.Width * stand_x);
                                float fh = (float)(tmp_ContentsTable.DateSize.Height * stand_y);

                                System.Drawing.RectangleF rt = new System.Drawing.RectangleF(fx, fy, fw, fh);
                                System.Drawing.FontStyle fs = System.Drawing.FontStyle.Regular;
                                PdfTrueTypeFont itemFont = null;
                                PdfStringFormat itemFormat = new PdfStringFormat(PdfTextAlignment.Left, PdfVerticalAlignment.Top);

                                if (tmp_ContentsTable.DateFont.Bold == true) fs = fs | System.Drawing.FontStyle.Bold;
                                if (isUnderline) fs = fs | System.Drawing.FontStyle.Underline;
                                itemFont = new PdfTrueTypeFont(new System.Drawing.Font(tmp_ContentsTable.DateFont.FontFamily.Name, (float)(tmp_ContentsTable.DateFont.Size * adj_dpi_x * rate_font * tmp_adj_dpi_x), fs), true);
                                if (nOsVer < 6.2 && tmp_ContentsTable.DateFont.FontFamily.Name.Equals("맑은 고딕"))
                                {
                                    itemFont = new PdfTrueTypeFont(AppDomain.CurrentDomain.BaseDirectory + @"font" + @"\" + (tmp_ContentsTable.DateFont.Bold ? "MalgunGothicBold_TelriTix.TTF" : "MalgunGothic_TelriTix.TTF"), (float)(tmp_ContentsTable.DateFont.Size * adj_dpi_x * rate_font * tmp_adj_dpi_x));
                                    Log4NetUtil.LogMessageToFile(LogLevel.Info, "Use Windows 10 Font[MALGUN]");
                                }

                                PdfBrush itemcolor = new PdfSolidBrush(new PdfRGBColor(System.Drawing.Color.FromArgb(tmp_ContentsTable.DateFontColor.R, tmp_ContentsTable.DateFontColor.G, tmp_ContentsTable.DateFontColor.B)));
                                if (align == 1)
                                {
                                    itemFormat.Alignment = PdfTextAlignment.Center;
                                }
                                else if (align == 2)
                                {
                                    itemFormat.Alignment = PdfTextAlignment.Right;
                                }

                                if (vAlign == 1)
                                {
                                    itemFormat.LineAlignment = PdfVerticalAlignment.Middle;
                                }
                                else if (vAlign == 2)
                                {
                                    itemFormat.LineAlignment = PdfVerticalAlignment.Bottom;
                                }

                                itemFormat.WordWrap = PdfWordWrapType.Character;
                                itemFormat.LineLimit = false;

                                current_page.Canvas.DrawString(strTitle, itemFont, itemcolor, rt, itemFormat);
                            }
                        }
                        catch (Exception ex)
                        { System.Diagnostics.Trace.WriteLine(ex.Message); }

                        //
                        // 이슈테이블 리스트아이템
                        double dbY = (double)size.Height;
                        // dbY is the lowest y a row may reach: page height minus the bottom table
                        // margin, in points.
                        dbY = dbY - (double)tmp_ContentsTable.TableMargin.Bottom * stand_y;
                        // Rows are stacked from here: title and date space plus the table's top
                        // margin. Example: title 80 and date 40 units with a top margin of 20 give
                        // 140 units times stand_y.
                        y = arrangeSize_Y + (double)tmp_ContentsTable.TableMargin.Top * stand_y;
                        // Visible headers only; this list sets the grid's column count and widths.
                        List<ContentsTableColumnHeader> lstHeader = new List<ContentsTableColumnHeader>();

                        foreach (ContentsTableColumnHeader header in tmp_ContentsTable.colHeader)
                        {
                            // Hidden or zero-width headers get no grid column. Column count and
                            // widths follow only the visible headers.
                            if (header.HeaderHide == true || header.HeaderWidth == 0)
                                continue;

                            lstHeader.Add(header);
                        }

                        // A new grid is built for each page and drawn at the end of that page's
                        // pass.
                        PdfGrid table = new PdfGrid();
                        // The sum of left and right padding is later subtracted from the column
                        // width when a text is shortened to fit.
                        table.Style.CellPadding = new PdfPaddings(2, 1, 2, 1);
                        // Article cells are addressed by their position in colArticleCell, so that
                        // list must not have more entries than there are visible headers; an extra
                        // entry fails on the cell lookup and the outer catch returns 0.
                        table.Columns.Add(lstHeader.Count);

                        int i = 0;
                        foreach (ContentsTableColumnHeader header in lstHeader)
                        {
                            // Column widths come from the header widths on the 1000-unit grid: 150
                            // units on a 595-pt page give 89.25 pt.
                            table.Columns[i].Width = (float)(header.HeaderWidth * stand_x);
                            i++;
                        }

                        // True until the first subtitle or article row on this page, which takes
                        // the outer top pen. The header row does not clear it.
                        bool bFirstRow = true;
                        // Type of the row added last, used to pick the next row's top pen. It
                        // starts as None on each page.
                        EPrevType ePrevType = EPrevType.None;
                        // 1 when this page has a header row, else 0. The span code compares row
                        // indexes with it to find the first row under the header.
                        int nHeaderRowCount = 0;

                        if (tmp_ContentsTable.HeaderVisible)
                        {
                            // HeaderFirstPageOnly shows the header on page 1 alone.
                            if (nTablePage == 1 || tmp_ContentsTable.HeaderFirstPageOnly == false)
                            {
                                // The header's space is reserved before checking whether it fits.
                                y += tmp_ContentsTable.HeaderHeight * stand_y;

                                // Not even the header fits. The page stays without a table, and
                                // the loop moves on to the next page.
                                if (y > dbY)
                                {
                                    nTablePage++;
                                    bNextPageFlag = true;
                                    continue;
                                }

                                // A new grid row gets one cell per grid column.
                                PdfGridRow rowHeader = table.Rows.Add();
                                rowHeader.Height = (float)(tmp_ContentsTable.HeaderHeight * stand_y);
                                rowHeader.Style.BackgroundBrush = headerbackgroundcolor;

                                int nHeaderIndex = 0;
                                foreach (ContentsTableColumnHeader header in lstHeader)
                                {
                                    rowHeader.Cells[nHeaderIndex].Style.Font = lstHeaderFont[nHeaderIndex];
                                    rowHeader.Cells[nHeaderIndex].Style.TextBrush = lstHeaderColor[nHeaderIndex];

                                    // Header text defaults to centred both ways; Left/Right and
                                    // Top/Bottom settings override that.
                                    PdfStringFormat itemFormat = new PdfStringFormat(PdfTextAlignment.Center, PdfVerticalAlignment.Middle);

                                    if (header.HeaderHAlign == System.Windows.HorizontalAlignment.Left)
                                    {
                                        itemFormat.Alignment = PdfTextAlignment.Left;
                                    }
                                    else if (header.HeaderHAlign == System.Windows.HorizontalAlignment.Right)
                                    {
                                        itemFormat.Alignment = PdfTextAlignment.Right;
                                    }

                                    if (header.HeaderVAlign == System.Windows.VerticalAlignment.Top)
                                    {
                                        itemFormat.LineAlignment = PdfVerticalAlignment.Top;
                                    }
                                    else if (header.HeaderVAlign == System.Windows.VerticalAlignment.Bottom)
                                    {
                                        itemFormat.LineAlignment = PdfVerticalAlignment.Bottom;
                                    }

                                    rowHeader.Cells[nHeaderIndex].StringFormat = itemFormat;

                                    PdfBorders borders = new PdfBorders();

                                    // The first cell takes the outer left pen, the others the
                                    // separator pen on both inner sides.
                                    if (nHeaderIndex == 0)
                                    {
                                        borders.Left = tableborderthicknessLeft;
                                    }
                                    else
                                    {
                                        borders.Left = headerseparatorthicknessRight;
                                    }

                                    borders.Top = tableborderthicknessTop;

                                    if (nHeaderIndex == lstHeader.Count - 1)
                                    {
                                        borders.Right = tableborderthicknessRight;
                                    }
                                    else
                                    {
                                        borders.Right = headerseparatorthicknessRight;
                                    }

                                    borders.Bottom = headerbottomlinethicknessBottom;

                                    rowHeader.Cells[nHeaderIndex].Style.Borders = borders;

                                    // Header text is used as it is; no placeholders are replaced
                                    // in it.
                                    rowHeader.Cells[nHeaderIndex].Value = header.HeaderText;

                                    nHeaderIndex++;
                                }
                                // Recorded so the next row can choose its top pen from the header
                                // type.
                                ePrevType = EPrevType.Header;

                                nHeaderRowCount++;
                            }
                        }

                        // The last article row built on this page. It is reset for each page, so
                        // the hidden-line rule never reaches back to a row on the previous page.
                        PdfGridRow rowPrev = null;
                        // Reset for each page, so the first article on a page shows its media name
                        // even when it matches the last article of the previous page.
                        string prevMediaName = "";

                        // Adds rows until the articles run out or the next row would pass dbY.
                        while (true)
                        {
                            // All entries placed: the page is finished here, and the outer loop
                            // then adds the user items and draws the grid.
                            if (nRowIndex >= tmp_ContentsTable.colScrap.Count)
                            {
                                // The last row on the page gets the table's bottom border.
                                foreach (PdfGridCell cell in table.Rows[table.Rows.Count-1].Cells)
                                {
                                    cell.Style.Borders.Bottom = tableborderthicknessBottom;
                                }

                                isEnd = true;
                                break;
                            }
                            FennevelArticle da = tmp_ContentsTable.colScrap[nRowIndex];

                            bool bIsSameMedia = false;
                            // With same-media hiding on, an article whose media equals the
                            // previous one's leaves its media text blank. prevMediaName only
                            // changes on a new media.
                            if (prevMediaName == da.medianame_table && tmp_ContentsTable.EnableSameMediaHide)
                            {
                                bIsSameMedia = true;
                            }
                            else
                            {
                                prevMediaName = da.medianame_table;
                            }
                            // Subtitle entries are checked against the span setting of their
                            // level; level 1 uses the group settings, level 2 the subtitle
                            // settings.
                            if (da.ParentArticle.nArticleMode == ArticleMode.SubTitle)
                            {
                                // A subtitle becomes its own full-width row unless spanning is
                                // enabled for its level. Spanned subtitles are handled after the
                                // page's rows are built.
                                if (da.se_subtitle.nSubLevel == 1 && tmp_ContentsTable.EnableSpanSubtitleGroup == false ||
                                    da.se_subtitle.nSubLevel == 2 && tmp_ContentsTable.EnableSpanSubtitle == false)
                                {
                                    // Reserves the level's row height: SubtitleGroupHeight for
                                    // level 1, SubtitleHeight otherwise.
                                    y += (da.se_subtitle.nSubLevel == 1 ? tmp_ContentsTable.SubtitleGroupHeight : tmp_ContentsTable.SubtitleHeight) * stand_y;

                                    // On overflow the subtitle is not consumed, so it starts the
                                    // next page.
                                    if (y > dbY)
                                    {
                                        // As on article overflow, the row above closes the page
                                        // with the table's bottom pen.
                                        foreach (PdfGridCell cell in table.Rows[table.Rows.Count - 1].Cells)
                                        {
                                            cell.Style.Borders.Bottom = tableborderthicknessBottom;
                                        }

                                        nTablePage++;
                                        bNextPageFlag = true;
                                        break;
                                    }

                                    PdfGridRow subtitleRow = table.Rows.Add();
                                    // Recorded as rowPrev, but the next article sees ePrevType
                                    // Subtitle and takes its top from this row instead of hiding
                                    // lines.
                                    rowPrev = subtitleRow;

                                    subtitleRow.Height = (float)((da.se_subtitle.nSubLevel == 1 ? tmp_ContentsTable.SubtitleGroupHeight : tmp_ContentsTable .SubtitleHeight) * stand_y);

                                    if (da.se_subtitle.nSubLevel == 1)
                                    {                                       
                                        subtitleRow.Style.BackgroundBrush = subtitleGroupbackgroundcolor;

                                        // Spanning all columns leaves cell 0 as the only visible
                                        // cell, so every border and style below is set on it
                                        // alone.
                                        subtitleRow.Cells[0].ColumnSpan = subtitleRow.Cells.Count;
                                        subtitleRow.Cells[0].Style.Font = subtitleGroupFont;
                                        subtitleRow.Cells[0].Style.TextBrush = subtitleGroupfontColor;

                                        // Level-1 row text is centred by default; the group
                                        // alignment settings override it.
                                        PdfStringFormat itemFormat = new PdfStringFormat(PdfTextAlignment.Center, PdfVerticalAlignment.Middle);
                                        if (tmp_ContentsTable.SubtitleGroupHAlign == System.Windows.HorizontalAlignment.Left)
                                        {
                                            itemFormat.Alignment = PdfTextAlignment.Left;
                                        }
                                        else if (tmp_ContentsTable.SubtitleGroupHAlign == System.Windows.HorizontalAlignment.Right)
                                        {
                                            itemFormat.Alignment = PdfTextAlignment.Right;
                                        }

                                        if (tmp_ContentsTable.SubtitleGroupVAlign == System.Windows.VerticalAlignment.Top)
                                        {
                                            itemFormat.LineAlignment = PdfVerticalAlignment.Top;
                                        }
                                        else if (tmp_ContentsTable.SubtitleGroupVAlign == System.Windows.VerticalAlignment.Bottom)
                                        {
                                            itemFormat.LineAlignment = PdfVerticalAlignment.Bottom;
                                        }

                                        subtitleRow.Cells[0].StringFormat = itemFormat;

                                        PdfBorders borders = new PdfBorders();

                                        // The first row of the page takes the outer top pen; later
                                        // level-1 rows their own top line.
                                        if (bFirstRow == true)
                                        {
                                            bFirstRow = false;
                                            borders.Top = tableborderthicknessTop;
                                        }
                                        else
                                        {
                                            borders.Top = subtitleGrouptoplinethicknessTop;
                                        }

                                        // A subtitle directly after another subtitle reuses that
                                        // row's bottom pen as its top, so the shared edge is drawn
                                        // once with one style.
                                        if (ePrevType.Equals(EPrevType.Subtitle))
                                        {
                                            // The subtitle row is already added, so Rows.Count - 2
                                            // is the row above it.
                                            borders.Top = table.Rows[table.Rows.Count - 2].Cells[0].Style.Borders.Bottom;
                                        }

                                        borders.Left = tableborderthicknessLeft;
                                        borders.Right = tableborderthicknessRight;
                                        borders.Bottom = subtitleGroupbottomlinethicknessBottom;

                                        subtitleRow.Cells[0].Style.Borders = borders;
                                    }
                                    else
                                    {
                                        subtitleRow.Height = (float)(tmp_ContentsTable.SubtitleHeight * stand_y);

                                        subtitleRow.Style.BackgroundBrush = subtitlebackgroundcolor;

                                        // Level-2 rows also span all columns, so only cell 0 is
                                        // styled.
                                        subtitleRow.Cells[0].ColumnSpan = subtitleRow.Cells.Count;
                                        subtitleRow.Cells[0].Style.Font = subtitleFont;
                                        subtitleRow.Cells[0].Style.TextBrush = subtitlefontColor;

                                        PdfStringFormat itemFormat = new PdfStringFormat(PdfTextAlignment.Center, PdfVerticalAlignment.Middle);
                                        if (tmp_ContentsTable.SubtitleHAlign == System.Windows.HorizontalAlignment.Left)
                                        {
                                            itemFormat.Alignment = PdfTextAlignment.Left;
                                        }
                                        else if (tmp_ContentsTable.SubtitleHAlign == System.Windows.HorizontalAlignment.Right)
                                        {
                                            itemFormat.Alignment = PdfTextAlignment.Right;
                                        }

                                        if (tmp_ContentsTable.SubtitleVAlign == System.Windows.VerticalAlignment.Top)
                                        {
                                            itemFormat.LineAlignment = PdfVerticalAlignment.Top;
                                        }
                                        else if (tmp_ContentsTable.SubtitleVAlign == System.Windows.VerticalAlignment.Bottom)
                                        {
                                            itemFormat.LineAlignment = PdfVerticalAlignment.Bottom;
                                        }

                                        subtitleRow.Cells[0].StringFormat = itemFormat;

                                        PdfBorders borders = new PdfBorders();

                                        if (bFirstRow == true)
                                        {
                                            bFirstRow = false;
                                            borders.Top = tableborderthicknessTop;
                                        }
                                        else
                                        {
                                            borders.Top = subtitleToplinethicknessTop;
                                        }

                                        if (ePrevType.Equals(EPrevType.Subtitle))
                                        {
                                           borders.Top = table.Rows[table.Rows.Count - 2].Cells[0].Style.Borders.Bottom;
                                        }

                                        borders.Left = tableborderthicknessLeft;
                                        borders.Right = tableborderthicknessRight;
                                        borders.Bottom = subtitlebottomlinethicknessBottom;

                                        subtitleRow.Cells[0].Style.Borders = borders;
                                    }
                                    string itemText = "";

                                    if (da.se_subtitle.nSubLevel == 1)
                                    {
                                        itemText = tmp_ContentsTable.SubtitleGroupFormat;
                                        // The subtitle's title replaces the placeholder in the
                                        // configured level-1 format.
                                        itemText = itemText.Replace(FennevelDefs.SUBTITLEGROUP, da.ParentArticle.strTitle);
                                    }
                                    else
                                    {
                                        itemText = tmp_ContentsTable.SubtitleFormat;
                                        itemText = itemText.Replace(FennevelDefs.SUBTITLE, da.ParentArticle.strTitle);
                                    }

                                    bool isSubImage = false;
                                    // Only level-2 subtitles can show an image, chosen by the
                                    // formatted subtitle text; an empty image name keeps the text.
                                    if (da.se_subtitle.nSubLevel == 2 && tmp_ContentsTable.GetSubtitleImage(itemText) != "")
                                    {
                                        string sSubImageFile = tmp_ContentsTable.CurTableFolder + @"\" + "Image" + @"\" + tmp_ContentsTable.GetSubtitleImage(itemText);
                                        if (System.IO.File.Exists(sSubImageFile))
                                        {
                                            try
                                            {
                                                PdfImage itemImage = PdfImage.FromFile(sSubImageFile);
                                                isSubImage = true;
                                                // The subtitle image is scaled to the row height,
                                                // keeping its aspect ratio.
                                                double sub_ratio = subtitleRow.Height / itemImage.Height;
                                                double sub_width = (float)itemImage.Width * sub_ratio;
                                                double sub_height = (float)itemImage.Height * sub_ratio;

                                                Spire.Pdf.Grid.PdfGridCellContentList itemContentList = new Spire.Pdf.Grid.PdfGridCellContentList();
                                                Spire.Pdf.Grid.PdfGridCellContent itemContent = new Spire.Pdf.Grid.PdfGridCellContent();
                                                itemContent.Image = itemImage;
                                                itemContent.ImageSize = new System.Drawing.SizeF((float)sub_width, (float)sub_height);

                                                itemContentList.List.Add(itemContent);
                                                // The cell holds the image instead of text. A
                                                // failure in PdfImage.FromFile leaves isSubImage
                                                // false, so the cell falls back to the text.
                                                subtitleRow.Cells[0].Value = itemContentList;
                                            }
                                            catch (Exception ex) { System.Diagnostics.Trace.WriteLine(ex.Message); }
                                        }
                                    }
                                    if(!isSubImage)
                                        subtitleRow.Cells[0].Value = itemText;

                                    int idxRowAdded = table.Rows.Count - 1;

                                    // Only the first occurrence of a subtitle title is recorded. A
                                    // repeated title keeps the earlier entry.
                                    if (!dic_sel_subtitle.Keys.Contains(da.ParentArticle.strTitle))
                                    {
                                        // Slot 2 is the position in colHeader of the first header
                                        // whose nType equals the subtitle level, -1 when none
                                        // matches. The span count in slot 3 starts at 0 and grows
                                        // as articles follow.
                                        dic_sel_subtitle.Add(da.ParentArticle.strTitle, new object[] { idxRowAdded, itemText, tmp_ContentsTable.colHeader.FindIndex(x => x.nType.Equals(da.se_subtitle.nSubLevel)), 0, subtitleRow.Cells[0], null, null });
                                    }

                                    // The subtitle row is consumed, and the inner loop moves on
                                    // without counting it in nColIndex.
                                    nRowIndex++;
                                    ePrevType = EPrevType.Subtitle;
                                    continue;
                                }
                            }

                            // With a second article row, each article needs two row heights of
                            // space.
                            if (tmp_ContentsTable.ArticleCell2ndVisible)
                            {
                                y += (tmp_ContentsTable.ContentsHeight * stand_y) * 2;
                            }
                            else
                            {
                                y += tmp_ContentsTable.ContentsHeight * stand_y;
                            }
                            // The article is not consumed on overflow; nRowIndex is unchanged, so
                            // it is placed first on the next page.
                            if (y > dbY)
                            {
                                foreach (PdfGridCell cell in table.Rows[table.Rows.Count - 1].Cells)
                                {
                                    cell.Style.Borders.Bottom = tableborderthicknessBottom;
                                }
                                nTablePage++;
                                bNextPageFlag = true;
                                break;
                            }

                            // The article's first row; its cells are filled from colArticleCell
                            // below.
                            PdfGridRow row = table.Rows.Add();
                            // Height of one row even when two are reserved; the second row is
                            // added later with the same height.
                            row.Height = (float)(tmp_ContentsTable.ContentsHeight * stand_y);
                            row.Style.BackgroundBrush = contentsbackgroupndcolor;

                            int nCellIndex = 0;

                            // Each content row under a recorded subtitle adds one to the last
                            // subtitle's span. If the last one is level 2, the nearest earlier
                            // level-1 group grows too, so the group spans its subtitles' rows.
                            if (dic_sel_subtitle.Count > 0 && da.bIsSubtitle == false)
                            {
                                if (dic_sel_subtitle.Count >= 2)
                                {
                                    // The most recently recorded subtitle, looked up again by
                                    // title in colSubtitle. First throws when the title is
                                    // missing, which ends in the outer catch.
                                    FennevelArticle prev_data = window.scrapData.colSubtitle.First(x => x.ParentArticle.strTitle.Equals(dic_sel_subtitle.Last().Key));
                                    // Walks back from the entry before the last one. The first
                                    // level-1 entry found while the last entry is level 2 gets one
                                    // more row, and the walk stops there.
                                    for (int inum = dic_sel_subtitle.Count - 2; inum >= 0; inum--)
                                    {
                                        FennevelArticle prev_data_using = window.scrapData.colSubtitle.First(x => x.ParentArticle.strTitle.Equals(dic_sel_subtitle.ElementAt(inum).Key));
                                        if(tmp_ContentsTable.EnableSpanSubtitle == true)
                                        {
                                            if (prev_data.se_subtitle.nSubLevel == 2 && prev_data_using.se_subtitle.nSubLevel == 1)
                                            {
                                                // The stored values are object arrays held by
                                                // reference, so incrementing through ElementAt
                                                // changes the entry kept in the dictionary.
                                                dic_sel_subtitle.ElementAt(inum).Value[3] = (int)dic_sel_subtitle.ElementAt(inum).Value[3] + 1;
                                                break;
                                            }
                                        }                                            
                                    }
                                }
                                // The last recorded subtitle grows by one row for each article
                                // row, whatever its level.
                                dic_sel_subtitle.Last().Value[3] = (int)dic_sel_subtitle.Last().Value[3] + 1;
                            }

                            // Set when this row turns out to carry a subtitle shown in a column;
                            // the row is then removed after the cell loop.
                            bool bIsSubtitleInColumn = false;
                            // nCellIndex follows the position in colArticleCell, which is also the
                            // grid column of the cell.
                            foreach (ContentsTableArticleCell cell in tmp_ContentsTable.colArticleCell)
                            {
                                PdfGridCell rowCell = row.Cells[nCellIndex];
                                rowCell.Style.Font = lstCellFont[nCellIndex];
                                rowCell.Style.TextBrush = lstCellColor[nCellIndex];


                                PdfBorders borders = new PdfBorders();

                                // Outer pens on the first and last cells, separator pens on the
                                // inner edges, as for the header.
                                if (nCellIndex == 0)
                                {
                                    borders.Left = tableborderthicknessLeft;
                                }
                                else
                                {
                                    borders.Left = contentsseparatorthicknessRight;
                                }

                                if (nCellIndex == tmp_ContentsTable.colArticleCell.Count - 1)
                                {
                                    borders.Right = tableborderthicknessRight;
                                }
                                else
                                {
                                    borders.Right = contentsseparatorthicknessRight;
                                }

                                // Only the page's first subtitle or article row takes the table's
                                // top pen; bFirstRow is cleared by a subtitle row or after the
                                // first article.
                                if (bFirstRow == true)
                                {
                                    borders.Top = tableborderthicknessTop;
                                }
                                else
                                {
                                    // After a subtitle or article, the top pen follows that row's
                                    // bottom style so the shared edge is drawn once.
                                    switch (ePrevType)
                                    {
                                        case EPrevType.Header:
                                            borders.Top = headerbottomlinethicknessBottom;
                                            break;
                                        case EPrevType.Subtitle:
                                            borders.Top = table.Rows[table.Rows.Count - 2].Cells[0].Style.Borders.Bottom;
                                            break;
                                        case EPrevType.Content:
                                            // With both same-media options on, the line between
                                            // two articles of the same media is hidden.
                                            if (tmp_ContentsTable.EnableSameMediaHide && tmp_ContentsTable.EnableSameMediaBottomLineHide)
                                            {
                                                if (bIsSameMedia == false)
                                                {
                                                    // When second rows are shown with a second-row line
                                                    // thickness of 0, the line above a new article is
                                                    // made invisible as well.
                                                    if (tmp_ContentsTable.ArticleCell2ndVisible)
                                                    {
                                                        if (tmp_ContentsTable.ContentsRowLineThickness2nd.Bottom.Equals(0))
                                                        {
                                                            borders.Top.Brush = PdfBrushes.Transparent;
                                                            borders.Top.Width = 0.01f;
                                                        }
                                                        else
                                                        {
                                                            borders.Top = contentsrowlinethicknessBottom;
                                                        }
                                                    }
                                                    else
                                                    {
                                                        borders.Top = contentsrowlinethicknessBottom;
                                                    }
                                                }
                                                else
                                                {
                                                    // Same media as the previous row: the line between
                                                    // the two rows is hidden on both sides, this row's
                                                    // top and the previous row's bottom.
                                                    borders.Top = new PdfPen(PdfBrushes.Transparent, 0.01f);
                                                    // The previous row's bottom is cleared only when it
                                                    // has as many cells as this row.
                                                    if (rowPrev != null && rowPrev.Cells.Count == row.Cells.Count)
                                                        rowPrev.Cells[nCellIndex].Style.Borders.Bottom = new PdfPen(PdfBrushes.Transparent, 0.01f);
                                                }
                                            }
                                            else
                                            {
                                                if (tmp_ContentsTable.ArticleCell2ndVisible)
                                                {
                                                    if (tmp_ContentsTable.ContentsRowLineThickness2nd.Bottom.Equals(0))
                                                    {
                                                        borders.Top.Brush = PdfBrushes.Transparent;
                                                        borders.Top.Width = 0.01f;
                                                    }
                                                    else
                                                    {
                                                        borders.Top = contentsrowlinethicknessBottom;
                                                    }
                                                }
                                                else
                                                {
                                                    borders.Top = contentsrowlinethicknessBottom;
                                                }
                                            }
                                            break;
                                        default:
                                            // Any other previous type gives an invisible top.
                                            borders.Top = new PdfPen(PdfBrushes.Transparent, 0.01f);
                                            break;
                                    }
                                }
                                // Each first article row ends with the row line; a following
                                // same-media row or the page end can replace it.
                                borders.Bottom = contentsrowlinethicknessBottom;
                                rowCell.Style.Borders = borders;

                                PdfStringFormat itemFormat = new PdfStringFormat(PdfTextAlignment.Center, PdfVerticalAlignment.Middle);
                                // Cells holding a subtitle placeholder use the subtitle alignment;
                                // their vertical alignment stays middle.
                                if (cell.CellTextFormat.Contains(FennevelDefs.SUBTITLE) || cell.CellTextFormat.Contains(FennevelDefs.SUBTITLEGROUP))
                                {
                                    if (cell.CellTextFormat.Contains(FennevelDefs.SUBTITLEGROUP))
                                    {
                                        if (tmp_ContentsTable.SubtitleGroupHAlign == System.Windows.HorizontalAlignment.Left)
                                        {
                                            itemFormat.Alignment = PdfTextAlignment.Left;
                                        }
                                        else if (tmp_ContentsTable.SubtitleGroupHAlign == System.Windows.HorizontalAlignment.Right)
                                        {
                                            itemFormat.Alignment = PdfTextAlignment.Right;
                                        }
                                    }
                                    else
                                    {
                                        if (tmp_ContentsTable.SubtitleHAlign == System.Windows.HorizontalAlignment.Left)
                                        {
                                            itemFormat.Alignment = PdfTextAlignment.Left;
                                        }
                                        else if (tmp_ContentsTable.SubtitleHAlign == System.Windows.HorizontalAlignment.Right)
                                        {
                                            itemFormat.Alignment = PdfTextAlignment.Right;
                                        }
                                    }
                                }
                                else
                                {
                                    // Plain cells use their own horizontal and vertical alignment.
                                    if (cell.CellHAlign == System.Windows.HorizontalAlignment.Left)
                                    {
                                        itemFormat.Alignment = PdfTextAlignment.Left;
                                    }
                                    else if (cell.CellHAlign == System.Windows.HorizontalAlignment.Right)
                                    {
                                        itemFormat.Alignment = PdfTextAlignment.Right;
                                    }

                                    if (cell.CellVAlign == System.Windows.VerticalAlignment.Top)
                                    {
                                        itemFormat.LineAlignment = PdfVerticalAlignment.Top;
                                    }
                                    else if (cell.CellVAlign == System.Windows.VerticalAlignment.Bottom)
                                    {
                                        itemFormat.LineAlignment = PdfVerticalAlignment.Bottom;
                                    }
                                }

                                // By default the text stays on one line and is limited to whole
                                // lines.
                                itemFormat.LineLimit = true;
                                itemFormat.WordWrap = PdfWordWrapType.None;

                                // Single-line cells are clipped without wrapping. More than one
                                // line allows character wrapping.
                                if (tmp_ContentsTable.ContentsMaxLine > 1)
                                {
                                    itemFormat.LineLimit = false;
                                    itemFormat.WordWrap = PdfWordWrapType.Character;
                                }

                                rowCell.StringFormat = itemFormat;

                                // The cell's format string is the starting text; placeholders are
                                // replaced step by step below.
                                string itemText = cell.CellTextFormat;
                                bool isLogo = false;
                                string sImage = "";

                                // Media handling runs first because a logo replaces the whole cell
                                // text.
                                if (itemText.IndexOf("%%MEDIA%%") > -1)
                                {
                                    if (tmp_ContentsTable.UseMediaLogo == true)
                                    {
                                        string sLogoPath = "";
                                        // An empty path means no logo is registered for this media
                                        // and article mode, so the media name is written instead.
                                        sLogoPath = window.exlogoinfo.GetMediaLogoFilePath(da.ParentArticle.nArticleMode, da.medianame_table);
                                        if (sLogoPath != "") // using logo
                                        {
                                            // Encodes a logo request as "logofile" plus width,
                                            // height, fill mode and path, joined with the split
                                            // marker. It is split on '◆' below and needs exactly 5
                                            // parts.
                                            itemText = "logofile" + FennevelDefs.SPLIT + tmp_ContentsTable.MediaLogoWidth.ToString() + FennevelDefs.SPLIT + tmp_ContentsTable.MediaLogoHeight.ToString() + FennevelDefs.SPLIT + tmp_ContentsTable.LogoFillMode.GetHashCode() + FennevelDefs.SPLIT + sLogoPath;
                                        }
                                        else
                                        {
                                            // Same-media rows blank the media name but keep the
                                            // rest of the format.
                                            if (!bIsSameMedia)
                                            {
                                                itemText = itemText.Replace(FennevelDefs.MEDIA, da.medianame_table);
                                            }
                                            else
                                            {
                                                itemText = itemText.Replace(FennevelDefs.MEDIA, "");
                                            }
                                        }
                                    }
                                    else
                                    {
                                        if (!bIsSameMedia)
                                        {
                                            itemText = itemText.Replace(FennevelDefs.MEDIA, da.medianame_table);
                                        }
                                        else
                                        {
                                            itemText = itemText.Replace(FennevelDefs.MEDIA, "");
                                        }
                                    }
                                }
                                try
                                {
                                    // Only texts built as a logo request start with this marker.
                                    if (itemText.IndexOf("logofile" + FennevelDefs.SPLIT) == 0)
                                    {
                                        // Same-media rows show no logo; the empty text then goes
                                        // through the text path and the cell stays blank.
                                        if (bIsSameMedia)
                                        {
                                            itemText = "";
                                        }
                                        else
                                        {
                                            string[] tmp = itemText.Split(new char[] { '◆' }, StringSplitOptions.RemoveEmptyEntries);

                                            // Needs all five parts and an existing file before the
                                            // image is loaded.
                                            if (tmp.Count() == 5 && File.Exists(tmp[4]))
                                            {
                                                sImage = tmp[4];
                                                try
                                                {
                                                    Spire.Pdf.Graphics.PdfImage itemimg = null;
                                                    if (!sImage.Equals("") && File.Exists(sImage))
                                                    {
                                                        itemimg = PdfImage.FromFile(sImage);
                                                    }

                                                    // Parts 1 and 2 are the logo box in layout units;
                                                    // part 3, the fill mode, is not read here.
                                                    float fWidth = (float)(int.Parse(tmp[1]) * stand_x);
                                                    float fHeight = (float)(int.Parse(tmp[2]) * stand_y);
                                                    float ratio_x = (float)(fWidth / itemimg.Width);
                                                    float ratio_y = (float)(fHeight / itemimg.Height);
                                                    // Fits the logo inside the box and keeps the aspect
                                                    // ratio. Example: a 200x100 image in a 60x40 box
                                                    // gives ratio min(0.3, 0.4) = 0.3, so 60x30.
                                                    float ratio = Math.Min(ratio_x, ratio_y);
                                                    float width = (float)(itemimg.Width * ratio);
                                                    float height = (float)(itemimg.Height * ratio);

                                                    Spire.Pdf.Grid.PdfGridCellContentList itemContentList = new Spire.Pdf.Grid.PdfGridCellContentList();
                                                    Spire.Pdf.Grid.PdfGridCellContent itemContent = new Spire.Pdf.Grid.PdfGridCellContent();
                                                    itemContent.Image = itemimg;
                                                    itemContent.ImageSize = new System.Drawing.SizeF(width, height);

                                                    itemContentList.List.Add(itemContent);
                                                    // The cell's value becomes an image content list
                                                    // instead of text.
                                                    rowCell.Value = itemContentList;
                                                    isLogo = true;
                                                }
                                                catch (Exception ex)
                                                {
                                                    System.Diagnostics.Trace.WriteLine(ex.Message);
                                                    isLogo = false;
                                                }
                                            }
                                        }
                                    }
                                }
                                catch
                                {
                                    // Any failure in splitting or loading falls back to the text
                                    // path.
                                    isLogo = false;
                                }
                                    // Text path: runs for plain cells and for logo requests that
                                    // did not produce an image.
                                    if (isLogo == false)
                                    {
                                        bool isHyperLink = false;
                                        // A link is made only when the whole format is the title
                                        // placeholder or the title-link placeholder, not when the
                                        // title is embedded in other text.
                                        if (itemText.CompareTo(FennevelDefs.TITLE) == 0 || itemText.CompareTo(FennevelDefs.TITLE_LINK) == 0)
                                        {
                                            isHyperLink = true;
                                        }

                                        itemText = itemText.Replace(FennevelDefs.INDEX, nColIndex.ToString());  // 순서
                                        //if current cell has link to article, this is confirm that and replace for do it with owner's link.
                                        itemText = itemText.Replace(FennevelDefs.TITLE_LINK, FennevelDefs.TITLE);
                                        itemText = itemText.Replace(FennevelDefs.TITLE, da.title_table);    // 기사제목
                                        itemText = itemText.Replace(FennevelDefs.CATEGORY, da.category_table);       // 카테고리
                                        itemText = itemText.Replace(FennevelDefs.USERMEDIACATEGORY, da.UserMediaCategory);       // 사용자 이용관 카테고리
                                        itemText = itemText.Replace(FennevelDefs.MEDIATYPE_ALIAS, da.MediaType_Alias);       // 매체종류별명    

                                        // A line-break marker splits the text into the title line
                                        // and an article-subtitle line.
                                        if (itemText.IndexOf("%%LINEBREAK_SUB%%") != -1)
                                        {
                                            if (itemText.IndexOf("%%ARTICLE_SUBTITLE%%") != -1)
                                            {
                                                if (da.subtitle_table == "")
                                                {
                                                    // Without an article subtitle, everything from the
                                                    // line-break marker to the end is dropped.
                                                    itemText = itemText.Remove(itemText.IndexOf("%%LINEBREAK_SUB%%"), itemText.Length - itemText.IndexOf("%%LINEBREAK_SUB%%"));
                                                }
                                                else
                                                {
                                                    itemText = itemText.Replace(FennevelDefs.LINEBREAK_SUB, "\r\n");
                                                    itemText = itemText.Replace(FennevelDefs.ARTICLE_SUBTITLE, da.subtitle_table); // 원문 ->부제
                                                }
                                            }
                                            else
                                            {
                                                // Without a subtitle placeholder, the marker and
                                                // everything after it are dropped.
                                                itemText = itemText.Remove(itemText.IndexOf("%%LINEBREAK_SUB%%"), itemText.Length - itemText.IndexOf("%%LINEBREAK_SUB%%"));
                                            }
                                        }
                                        else if (itemText.IndexOf("%%ARTICLE_SUBTITLE%%") != -1)
                                        {
                                            itemText = itemText.Replace(FennevelDefs.ARTICLE_SUBTITLE, da.subtitle_table); // 원문 ->부제
                                        }
                                        
                                        // For entries flagged bIsSubtitle the text is rebuilt from
                                        // the subtitle format, discarding the replacements made
                                        // above.
                                        if (da.bIsSubtitle)
                                        {
                                            int celtarget = -1;
                                            if (da.se_subtitle.nSubLevel == 1)
                                            {
                                                itemText = tmp_ContentsTable.SubtitleGroupFormat;
                                                itemText = itemText.Replace(FennevelDefs.SUBTITLEGROUP, da.ParentArticle.strTitle);
                                                // When this cell's format differs from the level-1
                                                // format, the text moves to the cell whose format is
                                                // exactly the bare level-1 placeholder.
                                                if (!tmp_ContentsTable.SubtitleGroupFormat.Equals(cell.CellTextFormat))
                                                {
                                                    celtarget = tmp_ContentsTable.colArticleCell.FindIndex(x => x.CellTextFormat.Equals("%%SubtitleGroup%%"));
                                                }
                                            }
                                            else
                                            {
                                                itemText = tmp_ContentsTable.SubtitleFormat;
                                                itemText = itemText.Replace(FennevelDefs.SUBTITLE, da.ParentArticle.strTitle);
                                                if (!tmp_ContentsTable.SubtitleFormat.Equals(cell.CellTextFormat))
                                                {
                                                    celtarget = tmp_ContentsTable.colArticleCell.FindIndex(x => x.CellTextFormat.Equals("%%Subtitle%%"));
                                                }
                                            }
                                            // For subtitle articles the text goes into the cell
                                            // whose format is the bare subtitle placeholder, if
                                            // there is one, using that cell's font and colour.
                                            if (!celtarget.Equals(-1))
                                            {
                                                // rowCell now refers to the target cell, and the
                                                // rest of this pass writes there, while nCellIndex
                                                // still counts the original cell.
                                                rowCell = row.Cells[celtarget];
                                                rowCell.Style.Font = lstCellFont[celtarget];
                                                rowCell.Style.TextBrush = lstCellColor[celtarget];
                                            }
                                        }
                                        else
                                        {
                                            // Article rows clear the subtitle placeholders,
                                            // leaving those columns empty for spanning cells to
                                            // cover.
                                            itemText = itemText.Replace(FennevelDefs.SUBTITLEGROUP, "");
                                            itemText = itemText.Replace(FennevelDefs.SUBTITLE, "");
                                        }

                                        // Page-name cleanup: the PYUN text is removed, spaces
                                        // trimmed and letters upper-cased. Example: " a12" gives
                                        // "A12".
                                        string strPage = da.pagename_table.Replace(FennevelDefs.PYUN, "");
                                        strPage = strPage.Trim();
                                        strPage = strPage.ToUpper();
                                        itemText = itemText.Replace(FennevelDefs.PAGE, strPage);
                                        string strPage2 = strPage;
                                        // A 3-character page name keeps its last two characters.
                                        // Example: "A12" gives "12".
                                        if (strPage2.Length == 3)
                                            strPage2 = strPage2.Substring(1, 2);
                                        // PAGE_L2 gets the shortened form, PAGE_M the raw page
                                        // name.
                                        itemText = itemText.Replace(FennevelDefs.PAGE_L2, strPage2);
                                        itemText = itemText.Replace(FennevelDefs.PAGE_M, da.pagename_table);
                                        itemText = itemText.Replace(FennevelDefs.PAPERPAGE, da.index); // 지면에서는 페이지 수를 replace를 하나 지면이 아닐 경우 index를 replace

                                        itemText = itemText.Replace(FennevelDefs.REPORTER, da.reporter_table);
                                        itemText = itemText.Replace(FennevelDefs.DATE, da.date_table);
                                        // Dots and dashes are stripped before the date is split
                                        // into parts.
                                        string strDate = da.date_table.Replace(".", "");
                                        strDate = strDate.Replace("-", "");

                                        // The date is read as yyyyMMdd after removing dots and
                                        // dashes. Example: "2023.04.05" gives 2023-04-05.
                                        if (strDate.Length >= 8)
                                        {
                                            string strYear = strDate.Substring(0, 4);
                                            string strMonth = strDate.Substring(4, 2);
                                            string strDay = strDate.Substring(6, 2);

                                            // A non-numeric part or an impossible month or day
                                            // throws here, and the outer catch then abandons the
                                            // whole contents with 0.
                                            DateTime dt = new System.DateTime(int.Parse(strYear), int.Parse(strMonth), int.Parse(strDay));

                                            itemText = itemText.Replace(FennevelDefs.YYYY, dt.ToString("yyyy"));
                                            itemText = itemText.Replace(FennevelDefs.YY, dt.ToString("yy"));
                                            // The MMM placeholder here receives the full month
                                            // name (MMMM) in the current culture, unlike the
                                            // three-letter form used in titles.
                                            itemText = itemText.Replace(FennevelDefs.MM, dt.ToString("MM", new CultureInfo("en-US")));
                                            itemText = itemText.Replace(FennevelDefs.MMM, dt.ToString("MMMM"));
                                            itemText = itemText.Replace(FennevelDefs.M, dt.ToString("%M"));
                                            itemText = itemText.Replace(FennevelDefs.DD, dt.ToString("dd"));
                                            itemText = itemText.Replace(FennevelDefs.D, dt.ToString("%d"));
                                        }

                                        // Custom media-type names come from the table when set;
                                        // otherwise the FennevelDefs defaults are used.
                                        if (tmp_ContentsTable.MediaTypeNameOption != null)
                                        {
                                            string strMediaType = "";
                                            // Article modes not listed leave the media type empty,
                                            // which removes the placeholder.
                                            if (da.ParentArticle.nArticleMode == ArticleMode.PaperArticle || da.ParentArticle.nArticleMode == ArticleMode.CropPaperArticle)
                                            {
                                                strMediaType = tmp_ContentsTable.MediaTypeNameOption.paperArticleName;
                                            }
                                            else if (da.ParentArticle.nArticleMode == ArticleMode.OnlineArticle || da.ParentArticle.nArticleMode == ArticleMode.UserMakeArticle)
                                            {
                                                strMediaType = tmp_ContentsTable.MediaTypeNameOption.onlineArticleName;
                                            }
                                            else if (da.ParentArticle.nArticleMode == ArticleMode.AirNewsArticle)
                                            {
                                                strMediaType = tmp_ContentsTable.MediaTypeNameOption.airnewsArticleName;
                                            }


                                            itemText = itemText.Replace(FennevelDefs.MEDIA_TYPE, strMediaType);
                                        }
                                        else
                                        {
                                            string strMediaType = "";
                                            if (da.ParentArticle.nArticleMode == ArticleMode.PaperArticle || da.ParentArticle.nArticleMode == ArticleMode.CropPaperArticle)
                                            {
                                                strMediaType = FennevelDefs.H_PAPER;
                                            }
                                            else if (da.ParentArticle.nArticleMode == ArticleMode.OnlineArticle || da.ParentArticle.nArticleMode == ArticleMode.UserMakeArticle)
                                            {
                                                strMediaType = FennevelDefs.H_ONLINE;
                                            }
                                            else if (da.ParentArticle.nArticleMode == ArticleMode.AirNewsArticle)
                                            {
                                                strMediaType = FennevelDefs.H_AIRNEWS;
                                            }

                                            itemText = itemText.Replace(FennevelDefs.MEDIA_TYPE, strMediaType);
                                        }

                                        // Subtitle-placeholder cells decide here whether this row
                                        // really carries a subtitle shown in a column.
                                        if (cell.CellTextFormat.Contains(FennevelDefs.SUBTITLE) || cell.CellTextFormat.Contains(FennevelDefs.SUBTITLEGROUP))
                                        {
                                            if (!itemText.Equals(""))
                                            {
                                                // A placeholder left unreplaced means this cell does
                                                // not show this row's text. It is skipped.
                                                if (itemText.Contains(FennevelDefs.SUBTITLEGROUP) || itemText.Contains(FennevelDefs.SUBTITLE))
                                                {
                                                    nCellIndex++;
                                                    continue;
                                                }
                                                // Rows.Count - 1 is this row's index. The row is
                                                // removed below, so that index then belongs to the
                                                // next row added, where the span starts. The stored
                                                // cell and format are copied onto the span cell
                                                // later.
                                                if (!dic_sel_subtitle.Keys.Contains(da.ParentArticle.strTitle))
                                                {
                                                    dic_sel_subtitle.Add(da.ParentArticle.strTitle, new object[] { table.Rows.Count - 1, itemText, tmp_ContentsTable.colHeader.FindIndex(x => x.nType.Equals(da.se_subtitle.nSubLevel)), 0, rowCell, null, itemFormat });
                                                }
                                                // The subtitle is shown in a column, not a row, so
                                                // this row is recorded for spanning and then removed
                                                // below.
                                                bIsSubtitleInColumn = true;
                                                // Stops filling further cells; the row is about to
                                                // be removed.
                                                break;
                                            }
                                        }

                                        string itemText2 = itemText;

                                        // Removes characters from the end, and any trailing
                                        // spaces, until the text plus "..." fits inside the column
                                        // minus the cell padding.
                                        if (rowCell.Style.Font.MeasureString(itemText2).Width > table.Columns[nCellIndex].Width)
                                        {
                                            // Example: a 60-pt column, 4 pt of side padding and a
                                            // 6-pt ellipsis trim the text until it measures under
                                            // 50 pt. Text no wider than the whole column is left
                                            // untouched.
                                            float ellipsisWidth = rowCell.Style.Font.MeasureString("...").Width;
                                            while (itemText2.Length > 0 && rowCell.Style.Font.MeasureString(itemText2).Width + ellipsisWidth >= table.Columns[nCellIndex].Width - (table.Columns[nCellIndex].Grid.Style.CellPadding.Left + table.Columns[nCellIndex].Grid.Style.CellPadding.Right))
                                            {
                                                itemText2 = itemText2.Remove(itemText2.Length - 1);

                                                while (itemText2.Length > 0 && itemText2[itemText2.Length - 1].Equals(' '))
                                                {
                                                    itemText2 = itemText2.Remove(itemText2.Length - 1);
                                                }
                                            }
                                        }
                                        // The ellipsis is added only when something was removed.
                                        if (!itemText2.Equals(itemText)) // cell format에 맞게 내용이 변경되었을 경우에만
                                        {
                                            itemText2 += "...";
                                        }

                                        // The highlight text colour applies only to link cells of
                                        // highlighted articles; the highlight background applies
                                        // to every cell of such an article.
                                        if (isHyperLink && da.IsHighlightInTable && tmp_ContentsTable.EnableContentsHighlightText)
                                        {
                                            rowCell.Style.TextBrush = new PdfSolidBrush(new PdfRGBColor(tmp_ContentsTable.ContentsHighlightTextColor.R, tmp_ContentsTable.ContentsHighlightTextColor.G, tmp_ContentsTable.ContentsHighlightTextColor.B));
                                        }
                                        if (da.IsHighlightInTable && tmp_ContentsTable.EnableContentsHighlightBackground)
                                        {
                                            rowCell.Style.BackgroundBrush = new PdfSolidBrush(new PdfRGBColor(tmp_ContentsTable.ContentsHighlightBackgroundColor.R, tmp_ContentsTable.ContentsHighlightBackgroundColor.G, tmp_ContentsTable.ContentsHighlightBackgroundColor.B));
                                        }
                                        rowCell.Value = itemText2;

                                        if (isHyperLink)
                                        {
                                            // The target page is last_page_index plus the
                                            // article's page index minus 1. Example:
                                            // last_page_index 5 and index "1" give zero-based page
                                            // 5.
                                            PdfGoToAction mgta = new PdfGoToAction(new PdfDestination(last_page_index + int.Parse(da.ParentScrapPage.index) - 1, new System.Drawing.PointF(0, 0), 1) { Mode = PdfDestinationMode.FitToPage });

                                            // Uses size.Width / 1000, the same value as stand_x.
                                            double posX_2 = tmp_ContentsTable.TableMargin.Left * (double)(size.Width / 1000);
                                            float posX2 = (float)posX_2;

                                            // Adds the widths of the columns before this cell.
                                            // Example: a 30-pt left margin and columns of 40 and
                                            // 200 pt put the third cell at 270 pt.
                                            for (int indexcol = 0; indexcol < nCellIndex; indexcol++)
                                            {
                                                posX2 += table.Columns[indexcol].Width;
                                            }

                                            float posY2 = 0;
                                            // y already includes this article's row or rows, so
                                            // stepping back by their height gives the top of the
                                            // first row.
                                            if (tmp_ContentsTable.ArticleCell2ndVisible)
							                {
                                                posY2 = (float)y - (float)(tmp_ContentsTable.ContentsHeight * stand_y) * 2;
							                }
							                else
							                {
                                                // y and the grid's draw position both start from the
                                                // title and date heights plus the top margin, so
                                                // these coordinates match the drawn row.
                                                posY2 = (float)y - (float)(tmp_ContentsTable.ContentsHeight * stand_y);
							                }

                                            // The link rectangle is inset 2 pt on every side of
                                            // the cell.
                                            PdfActionAnnotation pa1 = new PdfActionAnnotation(new System.Drawing.RectangleF(posX2 + 2, posY2 + 2, table.Columns[nCellIndex].Width - 4, (float)(tmp_ContentsTable.ContentsHeight * stand_y) - 4), mgta);
                                            // A zero-width border and an empty colour keep the
                                            // link area invisible; its Text holds the untruncated
                                            // cell text.
                                            pa1.Border = new PdfAnnotationBorder(0);
                                            pa1.Color = PdfRGBColor.Empty;
                                            pa1.Text = itemText;
                                            (current_page as PdfNewPage).Annotations.Add(pa1);
                                        }
                                    }

                                nCellIndex++;
                            }

                            // Remembered so a following same-media article can hide this row's
                            // bottom line.
                            rowPrev = row;

                            // The second row of each article uses its own pens, built from the
                            // second-row settings.
                            if (tmp_ContentsTable.ArticleCell2ndVisible)
                            {
                                color = tmp_ContentsTable.ContentsRowLineColor2nd;
                                PdfRGBColor contentsrowlinecolor = new PdfRGBColor(color.R, color.G, color.B);
                                PdfPen contentsrowlinethicknessBottom2 = new PdfPen(contentsrowlinecolor,
                                    (float)(tmp_ContentsTable.ContentsRowLineThickness2nd.Bottom * adj_dpi_x * prev_stand_y));
                                // The row-line width is set to 1 pt whatever the configured
                                // thickness; only the 0 case below changes it again.
                                contentsrowlinethicknessBottom2.Width = 1f;
                                
                                color = tmp_ContentsTable.ContentsSeparatorColor2nd;
                                PdfRGBColor contentsseparatorcolor = new PdfRGBColor(color.R, color.G, color.B);
                                PdfPen contentsseparatorthicknessLeft = new PdfPen(contentsseparatorcolor,
                                    (float)(tmp_ContentsTable.ContentsSeparatorThickness2nd.Left * adj_dpi_x * prev_stand_y));
                                PdfPen contentsseparatorthicknessTop = new PdfPen(contentsseparatorcolor,
                                    (float)(tmp_ContentsTable.ContentsSeparatorThickness2nd.Top * adj_dpi_x * prev_stand_y));
                                PdfPen contentsseparatorthicknessRight2 = new PdfPen(contentsseparatorcolor,
                                    (float)(tmp_ContentsTable.ContentsSeparatorThickness2nd.Right * adj_dpi_x * prev_stand_y));
                                
                                // Same 0/1 thickness rule as the other pens.
                                if (tmp_ContentsTable.ContentsSeparatorThickness2nd.Left == 0)
                                {
                                    contentsseparatorthicknessLeft.Brush = PdfBrushes.Transparent;
                                    contentsseparatorthicknessLeft.Width = 0.01f;
                                }
                                else if (tmp_ContentsTable.ContentsSeparatorThickness2nd.Left == 1)
                                {
                                    contentsseparatorthicknessLeft.Width = 1f;
                                }

                                if (tmp_ContentsTable.ContentsSeparatorThickness2nd.Top == 0)
                                {
                                    contentsseparatorthicknessTop.Brush = PdfBrushes.Transparent;
                                    contentsseparatorthicknessTop.Width = 0.01f;
                                }
                                else if (tmp_ContentsTable.ContentsSeparatorThickness2nd.Top == 1)
                                {
                                    contentsseparatorthicknessTop.Width = 1f;
                                }

                                if (tmp_ContentsTable.ContentsSeparatorThickness2nd.Right == 0)
                                {
                                    contentsseparatorthicknessRight2.Brush = PdfBrushes.Transparent;
                                    contentsseparatorthicknessRight2.Width = 0.01f;
                                }
                                else if (tmp_ContentsTable.ContentsSeparatorThickness2nd.Right == 1)
                                {
                                    contentsseparatorthicknessRight2.Width = 1f;
                                }

                                if (tmp_ContentsTable.ContentsRowLineThickness2nd.Bottom == 0)
                                {
                                    contentsrowlinethicknessBottom2.Brush = PdfBrushes.Transparent;
                                    contentsrowlinethicknessBottom2.Width = 0.01f;
                                }
                                else if (tmp_ContentsTable.ContentsRowLineThickness2nd.Bottom == 1)
                                {
                                    contentsrowlinethicknessBottom2.Width = 1f;
                                }


                                // row now refers to the second row, so rowPrev set after it points
                                // at the article's lower row.
                                row = table.Rows.Add();
                                row.Height = (float)(tmp_ContentsTable.ContentsHeight * stand_y);

                                row.Style.BackgroundBrush = contentsbackgroupndcolor;


                                // The second row repeats the span counting, so a spanning subtitle
                                // covers both rows of each article.
                                nCellIndex = 0;

                                if (dic_sel_subtitle.Count > 0 && da.bIsSubtitle == false)
                                {
                                    if (dic_sel_subtitle.Count >= 2)
                                    {
                                        FennevelArticle curr_data = window.scrapData.colSubtitle.First(x => x.ParentArticle.strTitle.Equals(dic_sel_subtitle.Last().Key));

                                        for (int inum = dic_sel_subtitle.Count - 2; inum >= 0; inum--)
                                        {
                                            FennevelArticle prev_data = window.scrapData.colSubtitle.First(x => x.ParentArticle.strTitle.Equals(dic_sel_subtitle.ElementAt(inum).Key));
                                            if (tmp_ContentsTable.EnableSpanSubtitle == true)
                                            {
                                                if (curr_data.se_subtitle.nSubLevel == 2 && prev_data.se_subtitle.nSubLevel == 1)
                                                {
                                                    dic_sel_subtitle.ElementAt(inum).Value[3] = (int)dic_sel_subtitle.ElementAt(inum).Value[3] + 1;
                                                    break;
                                                }
                                            }
                                        }
                                    }
                                    dic_sel_subtitle.Last().Value[3] = (int)dic_sel_subtitle.Last().Value[3] + 1;
                                }

                                bIsSubtitleInColumn = false;
                                // With no separate second-row cell list, the first row's cell
                                // formats are filled again in the second row.
                                if (tmp_ContentsTable.colArticleCell2nd.Count != 0)
                                {
                                    foreach (ContentsTableArticleCell cell in tmp_ContentsTable.colArticleCell2nd)
                                    {
                                        // Fonts and colours still come from the lists built from
                                        // colArticleCell, by position.
                                        PdfGridCell rowCell = row.Cells[nCellIndex];
                                        rowCell.Style.Font = lstCellFont[nCellIndex];
                                        rowCell.Style.TextBrush = lstCellColor[nCellIndex];


                                        PdfBorders borders = new PdfBorders();

                                        if (nCellIndex == 0)
                                        {
                                            borders.Left = tableborderthicknessLeft;
                                        }
                                        else
                                        {
                                            borders.Left = contentsseparatorthicknessLeft;
                                        }

                                        if (nCellIndex == tmp_ContentsTable.colArticleCell2nd.Count - 1)
                                        {
                                            borders.Right = tableborderthicknessRight;
                                        }
                                        else
                                        {
                                            borders.Right = contentsseparatorthicknessRight2;
                                        }

                                        // ePrevType is updated only after both rows exist, so this
                                        // picks the top by the row before the article; Header and
                                        // the initial None fall to the separator top pen.
                                        switch (ePrevType)
                                        {
                                            case EPrevType.Subtitle:
                                            // Rows.Count - 2 here is the article's first row,
                                            // whose cell 0 bottom is reused.
                                            borders.Top = table.Rows[table.Rows.Count - 2].Cells[0].Style.Borders.Bottom;
                                                break;
                                            case EPrevType.Content:
                                                if (tmp_ContentsTable.EnableSameMediaHide && tmp_ContentsTable.EnableSameMediaBottomLineHide)
                                                {
                                                    if (bIsSameMedia == false)
                                                        borders.Top = contentsrowlinethicknessBottom;
                                                    else
                                                    {
                                                        borders.Top = new PdfPen(PdfBrushes.Transparent, 0.01f);
                                                        if (rowPrev != null && rowPrev.Cells.Count == row.Cells.Count)
                                                            rowPrev.Cells[nCellIndex].Style.Borders.Bottom = new PdfPen(PdfBrushes.Transparent, 0.01f);
                                                    }
                                                }
                                                else
                                                    borders.Top = contentsseparatorthicknessTop;
                                                break;
                                            default:
                                                borders.Top = contentsseparatorthicknessTop;
                                                break;
                                        }

                                        // Second rows end with their own bottom line.
                                        borders.Bottom = contentsrowlinethicknessBottom2;
                                        rowCell.Style.Borders = borders;

                                        // Alignment rules match the first row.
                                        PdfStringFormat itemFormat = new PdfStringFormat(PdfTextAlignment.Center, PdfVerticalAlignment.Middle);
                                        if (cell.CellTextFormat.Contains(FennevelDefs.SUBTITLE) || cell.CellTextFormat.Contains(FennevelDefs.SUBTITLEGROUP))
                                        {
                                            if (cell.CellTextFormat.Contains(FennevelDefs.SUBTITLEGROUP))
                                            {
                                                if (tmp_ContentsTable.SubtitleGroupHAlign == System.Windows.HorizontalAlignment.Left)
                                                {
                                                    itemFormat.Alignment = PdfTextAlignment.Left;
                                                }
                                                else if (tmp_ContentsTable.SubtitleGroupHAlign == System.Windows.HorizontalAlignment.Right)
                                                {
                                                    itemFormat.Alignment = PdfTextAlignment.Right;
                                                }
                                            }
                                            else
                                            {
                                                if (tmp_ContentsTable.SubtitleHAlign == System.Windows.HorizontalAlignment.Left)
                                                {
                                                    itemFormat.Alignment = PdfTextAlignment.Left;
                                                }
                                                else if (tmp_ContentsTable.SubtitleHAlign == System.Windows.HorizontalAlignment.Right)
                                                {
                                                    itemFormat.Alignment = PdfTextAlignment.Right;
                                                }
                                            }
                                        }
                                        else
                                        {
                                            if (cell.CellHAlign == System.Windows.HorizontalAlignment.Left)
                                            {
                                                itemFormat.Alignment = PdfTextAlignment.Left;
                                            }
                                            else if (cell.CellHAlign == System.Windows.HorizontalAlignment.Right)
                                            {
                                                itemFormat.Alignment = PdfTextAlignment.Right;
                                            }

                                            if (cell.CellVAlign == System.Windows.VerticalAlignment.Top)
                                            {
                                                itemFormat.LineAlignment = PdfVerticalAlignment.Top;
                                            }
                                            else if (cell.CellVAlign == System.Windows.VerticalAlignment.Bottom)
                                            {
                                                itemFormat.LineAlignment = PdfVerticalAlignment.Bottom;
                                            }
                                        }

                                        itemFormat.LineLimit = true;
                                        itemFormat.WordWrap = PdfWordWrapType.None;

                                        if (tmp_ContentsTable.ContentsMaxLine > 1)
                                        {
                                            itemFormat.LineLimit = false;
                                            itemFormat.WordWrap = PdfWordWrapType.Character;
                                        }

                                        rowCell.StringFormat = itemFormat;

                                        string itemText = cell.CellTextFormat;
                                        bool isLogo = false;
                                        string sImage = "";
                                        // Media name and logo handling as in the first row.
                                        if (itemText.IndexOf("%%MEDIA%%") > -1)
                                        {
                                            if (tmp_ContentsTable.UseMediaLogo == true)
                                            {
                                                string sLogoPath = "";
                                                sLogoPath = window.exlogoinfo.GetMediaLogoFilePath(da.ParentArticle.nArticleMode, da.medianame_table);
                                                // Logo request built as in the first row, with the
                                                // table's logo size.
                                                if (sLogoPath != "") // using logo
                                                {
                                                    itemText = "logofile" + FennevelDefs.SPLIT + tmp_ContentsTable.MediaLogoWidth.ToString() + FennevelDefs.SPLIT + tmp_ContentsTable.MediaLogoHeight.ToString() + FennevelDefs.SPLIT + tmp_ContentsTable.LogoFillMode.GetHashCode() + FennevelDefs.SPLIT + sLogoPath;
                                                }
                                                else
                                                {
                                                    if (!bIsSameMedia)
                                                    {
                                                        itemText = itemText.Replace(FennevelDefs.MEDIA, da.medianame_table);
                                                    }
                                                    else
                                                    {
                                                        itemText = itemText.Replace(FennevelDefs.MEDIA, "");
                                                    }
                                                }
                                            }
                                            else
                                            {
                                                if (!bIsSameMedia)
                                                {
                                                    itemText = itemText.Replace(FennevelDefs.MEDIA, da.medianame_table);
                                                }
                                                else
                                                {
                                                    itemText = itemText.Replace(FennevelDefs.MEDIA, "");
                                                }
                                            }
                                        }

                                        try
                                        {
                                            if (itemText.IndexOf("logofile" + FennevelDefs.SPLIT) == 0)
                                            {
                                                if (bIsSameMedia)
                                                {
                                                    itemText = "";
                                                }
                                                else
                                                {
                                                    string[] tmp = itemText.Split(new char[] { '◆' }, StringSplitOptions.RemoveEmptyEntries);
                                                    if (tmp.Count() == 5 && File.Exists(tmp[4]))
                                                    {
                                                        sImage = tmp[4];
                                                        try
                                                        {
                                                            Spire.Pdf.Graphics.PdfImage itemimg = null;
                                                            if (!sImage.Equals("") && File.Exists(sImage))
                                                            {
                                                                itemimg = PdfImage.FromFile(sImage);
                                                            }



                                                            // Same fit-inside scaling as the first row: the
                                                            // smaller of the two box ratios wins.
                                                            float fWidth = (float)(int.Parse(tmp[1]) * stand_x);
                                                            float fHeight = (float)(int.Parse(tmp[2]) * stand_y);
                                                            float ratio_x = (float)(fWidth / itemimg.Width);
                                                            float ratio_y = (float)(fHeight / itemimg.Height);
                                                            float ratio = Math.Min(ratio_x, ratio_y);
                                                            float width = (float)(itemimg.Width * ratio);
                                                            float height = (float)(itemimg.Height * ratio);



                                                            Spire.Pdf.Grid.PdfGridCellContentList itemContentList = new Spire.Pdf.Grid.PdfGridCellContentList();
                                                            Spire.Pdf.Grid.PdfGridCellContent itemContent = new Spire.Pdf.Grid.PdfGridCellContent();
                                                            itemContent.Image = itemimg;
                                                            itemContent.ImageSize = new System.Drawing.SizeF(width, height);

                                                            itemContentList.List.Add(itemContent);
                                                            rowCell.Value = itemContentList;

                                                            isLogo = true;
                                                        }
                                                        catch (Exception ex)
                                                        {
                                                            System.Diagnostics.Trace.WriteLine(ex.Message);
                                                            isLogo = false;
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                        catch
                                        {
                                            isLogo = false;
                                        }
                                        // Text path as in the first row; second-row cells are not
                                        // turned into links.
                                        if (isLogo == false)
                                        {
                                            bool isHyperLink = false;
                                            if (itemText.CompareTo(FennevelDefs.TITLE) == 0 || itemText.CompareTo(FennevelDefs.TITLE_LINK) == 0)
                                            {
                                                isHyperLink = true;
                                            }

                                            itemText = itemText.Replace(FennevelDefs.INDEX, nColIndex.ToString());  // 순서

                                            itemText = itemText.Replace(FennevelDefs.INDEX, "");  // 순서

                                            //if current cell has link to article, this is confirm that and replace for do it with owner's link.
                                            itemText = itemText.Replace(FennevelDefs.TITLE_LINK, FennevelDefs.TITLE);
                                            itemText = itemText.Replace(FennevelDefs.TITLE, da.title_table);    // 기사제목
                                            itemText = itemText.Replace(FennevelDefs.CATEGORY, da.category_table);       // 카테고리
                                            itemText = itemText.Replace(FennevelDefs.USERMEDIACATEGORY, da.UserMediaCategory);       // 사용자 이용관 카테고리
                                            itemText = itemText.Replace(FennevelDefs.MEDIATYPE_ALIAS, da.MediaType_Alias);       // 매체종류별명    

                                            if (itemText.IndexOf("%%LINEBREAK_SUB%%") != -1)
                                            {
                                                if (itemText.IndexOf("%%ARTICLE_SUBTITLE%%") != -1)
                                                {
                                                    if (da.subtitle_table == "")
                                                    {
                                                        itemText = itemText.Remove(itemText.IndexOf("%%LINEBREAK_SUB%%"), itemText.Length - itemText.IndexOf("%%LINEBREAK_SUB%%"));
                                                    }
                                                    else
                                                    {
                                                        itemText = itemText.Replace(FennevelDefs.LINEBREAK_SUB, "\r\n");
                                                        itemText = itemText.Replace(FennevelDefs.ARTICLE_SUBTITLE, da.subtitle_table); // 원문 ->부제
                                                    }
                                                }
                                                else
                                                {
                                                    itemText = itemText.Remove(itemText.IndexOf("%%LINEBREAK_SUB%%"), itemText.Length - itemText.IndexOf("%%LINEBREAK_SUB%%"));
                                                }
                                            }
                                            else if (itemText.IndexOf("%%ARTICLE_SUBTITLE%%") != -1)
                                            {
                                                itemText = itemText.Replace(FennevelDefs.ARTICLE_SUBTITLE, da.subtitle_table); // 원문 ->부제
                                            }

                                            // Subtitle target cells are looked up in
                                            // colArticleCell2nd here.
                                            if (da.bIsSubtitle)
                                            {
                                                int celtarget = -1;
                                                if (da.se_subtitle.nSubLevel == 1)
                                                {
                                                    itemText = tmp_ContentsTable.SubtitleGroupFormat;
                                                    itemText = itemText.Replace(FennevelDefs.SUBTITLEGROUP, da.ParentArticle.strTitle);
                                                    if (!tmp_ContentsTable.SubtitleGroupFormat.Equals(cell.CellTextFormat))
                                                    {
                                                        celtarget = tmp_ContentsTable.colArticleCell2nd.FindIndex(x => x.CellTextFormat.Equals("%%SubtitleGroup%%"));
                                                    }
                                                }
                                                else
                                                {
                                                    itemText = tmp_ContentsTable.SubtitleFormat;
                                                    itemText = itemText.Replace(FennevelDefs.SUBTITLE, da.ParentArticle.strTitle);
                                                    if (!tmp_ContentsTable.SubtitleFormat.Equals(cell.CellTextFormat))
                                                    {
                                                        celtarget = tmp_ContentsTable.colArticleCell2nd.FindIndex(x => x.CellTextFormat.Equals("%%Subtitle%%"));
                                                    }
                                                }
                                                if (!celtarget.Equals(-1))
                                                {
                                                    rowCell = row.Cells[celtarget];
                                                    rowCell.Style.Font = lstCellFont[celtarget];
                                                    rowCell.Style.TextBrush = lstCellColor[celtarget];
                                                }
                                            }
                                            else
                                            {
                                                itemText = itemText.Replace(FennevelDefs.SUBTITLEGROUP, "");
                                                itemText = itemText.Replace(FennevelDefs.SUBTITLE, "");
                                            }

                                            string strPage = da.pagename_table.Replace(FennevelDefs.PYUN, "");
                                            strPage = strPage.Trim();
                                            strPage = strPage.ToUpper();
                                            itemText = itemText.Replace(FennevelDefs.PAGE, strPage);
                                            string strPage2 = strPage;
                                            if (strPage2.Length == 3)
                                                strPage2 = strPage2.Substring(1, 2);
                                            itemText = itemText.Replace(FennevelDefs.PAGE_L2, strPage2);
                                            itemText = itemText.Replace(FennevelDefs.PAGE_M, da.pagename_table);
                                            itemText = itemText.Replace(FennevelDefs.PAPERPAGE, da.index); // 지면에서는 페이지 수를 replace를 하나 지면이 아닐 경우 index를 replace

                                            itemText = itemText.Replace(FennevelDefs.REPORTER, da.reporter_table);
                                            itemText = itemText.Replace(FennevelDefs.DATE, da.date_table);
                                            string strDate = da.date_table.Replace(".", "");
                                            strDate = strDate.Replace("-", "");

                                            if (strDate.Length >= 8)
                                            {
                                                string strYear = strDate.Substring(0, 4);
                                                string strMonth = strDate.Substring(4, 2);
                                                string strDay = strDate.Substring(6, 2);

                                                DateTime dt = new System.DateTime(int.Parse(strYear), int.Parse(strMonth), int.Parse(strDay));

                                                itemText = itemText.Replace(FennevelDefs.YYYY, dt.ToString("yyyy"));
                                                itemText = itemText.Replace(FennevelDefs.YY, dt.ToString("yy"));
                                                itemText = itemText.Replace(FennevelDefs.MM, dt.ToString("MM", new CultureInfo("en-US")));
                                                itemText = itemText.Replace(FennevelDefs.MMM, dt.ToString("MMMM"));
                                                itemText = itemText.Replace(FennevelDefs.M, dt.ToString("%M"));
                                                itemText = itemText.Replace(FennevelDefs.DD, dt.ToString("dd"));
                                                itemText = itemText.Replace(FennevelDefs.D, dt.ToString("%d"));
                                            }

                                            if (tmp_ContentsTable.MediaTypeNameOption != null)
                                            {
                                                string strMediaType = "";
                                                if (da.ParentArticle.nArticleMode == ArticleMode.PaperArticle || da.ParentArticle.nArticleMode == ArticleMode.CropPaperArticle)
                                                {
                                                    strMediaType = tmp_ContentsTable.MediaTypeNameOption.paperArticleName;
                                                }
                                                else if (da.ParentArticle.nArticleMode == ArticleMode.OnlineArticle || da.ParentArticle.nArticleMode == ArticleMode.UserMakeArticle)
                                                {
                                                    strMediaType = tmp_ContentsTable.MediaTypeNameOption.onlineArticleName;
                                                }
                                                else if (da.ParentArticle.nArticleMode == ArticleMode.AirNewsArticle)
                                                {
                                                    strMediaType = tmp_ContentsTable.MediaTypeNameOption.airnewsArticleName;
                                                }


                                                itemText = itemText.Replace(FennevelDefs.MEDIA_TYPE, strMediaType);
                                            }
                                            else
                                            {
                                                string strMediaType = "";
                                                if (da.ParentArticle.nArticleMode == ArticleMode.PaperArticle || da.ParentArticle.nArticleMode == ArticleMode.CropPaperArticle)
                                                {
                                                    strMediaType = FennevelDefs.H_PAPER;
                                                }
                                                else if (da.ParentArticle.nArticleMode == ArticleMode.OnlineArticle || da.ParentArticle.nArticleMode == ArticleMode.UserMakeArticle)
                                                {
                                                    strMediaType = FennevelDefs.H_ONLINE;
                                                }
                                                else if (da.ParentArticle.nArticleMode == ArticleMode.AirNewsArticle)
                                                {
                                                    strMediaType = FennevelDefs.H_AIRNEWS;
                                                }

                                                itemText = itemText.Replace(FennevelDefs.MEDIA_TYPE, strMediaType);
                                            }

                                            // A subtitle column found in the second row is
                                            // recorded the same way as in the first.
                                            if (cell.CellTextFormat.Contains(FennevelDefs.SUBTITLE) || cell.CellTextFormat.Contains(FennevelDefs.SUBTITLEGROUP))
                                            {
                                                if (!itemText.Equals(""))
                                                {
                                                    if (itemText.Contains(FennevelDefs.SUBTITLEGROUP) || itemText.Contains(FennevelDefs.SUBTITLE))
                                                    {
                                                        nCellIndex++;
                                                        continue;
                                                    }
                                                    if (!dic_sel_subtitle.Keys.Contains(da.ParentArticle.strTitle))
                                                    {
                                                        dic_sel_subtitle.Add(da.ParentArticle.strTitle, new object[] { table.Rows.Count - 1, itemText, tmp_ContentsTable.colHeader.FindIndex(x => x.nType.Equals(da.se_subtitle.nSubLevel)), 0, rowCell, null, itemFormat });
                                                    }
                                                    bIsSubtitleInColumn = true;
                                                    break;
                                                }
                                            }

                                            string itemText2 = itemText;
    

                                            if (rowCell.Style.Font.MeasureString(itemText2).Width > table.Columns[nCellIndex].Width)
                                            {
                                                float ellipsisWidth = rowCell.Style.Font.MeasureString("...").Width;
                                                while (itemText2.Length > 0 && rowCell.Style.Font.MeasureString(itemText2).Width + ellipsisWidth >= table.Columns[nCellIndex].Width - (table.Columns[nCellIndex].Grid.Style.CellPadding.Left + table.Columns[nCellIndex].Grid.Style.CellPadding.Right))
                                                {
                                                    itemText2 = itemText2.Remove(itemText2.Length - 1);

                                                    while (itemText2.Length > 0 && itemText2[itemText2.Length - 1].Equals(' '))
                                                    {
                                                        itemText2 = itemText2.Remove(itemText2.Length - 1);
                                                    }
                                                }
                                            }
                                            if (!itemText.Equals(itemText2)) // cell format에 맞게 내용이 변경되었을 경우에만
                                            {
                                                itemText2 += "...";
                                            }

                                            // Same highlight rules as the first row.
                                            if (isHyperLink && da.IsHighlightInTable && tmp_ContentsTable.EnableContentsHighlightText)
                                            {
                                                rowCell.Style.TextBrush = new PdfSolidBrush(new PdfRGBColor(tmp_ContentsTable.ContentsHighlightTextColor.R, tmp_ContentsTable.ContentsHighlightTextColor.G, tmp_ContentsTable.ContentsHighlightTextColor.B));
                                            }
                                            if (da.IsHighlightInTable && tmp_ContentsTable.EnableContentsHighlightBackground)
                                            {
                                                rowCell.Style.BackgroundBrush = new PdfSolidBrush(new PdfRGBColor(tmp_ContentsTable.ContentsHighlightBackgroundColor.R, tmp_ContentsTable.ContentsHighlightBackgroundColor.G, tmp_ContentsTable.ContentsHighlightBackgroundColor.B));
                                            }
                                            rowCell.Value = itemText2;
                                        }

                                        nCellIndex++;
                                    }

                                    rowPrev = row;
                                }
                                else
                                {
                                    // Fallback second row: one cell per colArticleCell entry,
                                    // using the second-row pens.
                                    foreach (ContentsTableArticleCell cell in tmp_ContentsTable.colArticleCell)
                                    {
                                        PdfGridCell rowCell = row.Cells[nCellIndex];
                                        rowCell.Style.Font = lstCellFont[nCellIndex];
                                        rowCell.Style.TextBrush = lstCellColor[nCellIndex];


                                        PdfBorders borders = new PdfBorders();

                                        if (nCellIndex == 0)
                                        {
                                            borders.Left = tableborderthicknessLeft;
                                        }
                                        else
                                        {
                                            borders.Left = contentsseparatorthicknessLeft;
                                        }

                                        if (nCellIndex == tmp_ContentsTable.colArticleCell2nd.Count - 1)
                                        {
                                            borders.Right = tableborderthicknessRight;
                                        }
                                        else
                                        {
                                            borders.Right = contentsseparatorthicknessRight2;
                                        }

                                        // Top pen chosen as in the second-row block above.
                                        switch (ePrevType)
                                        {
                                            case EPrevType.Subtitle:
                                                borders.Top = table.Rows[table.Rows.Count - 2].Cells[0].Style.Borders.Bottom;
                                                break;
                                            case EPrevType.Content:
                                                if (tmp_ContentsTable.EnableSameMediaHide && tmp_ContentsTable.EnableSameMediaBottomLineHide)
                                                {
                                                    if (bIsSameMedia == false)
                                                        borders.Top = contentsrowlinethicknessBottom;
                                                    else
                                                    {
                                                        borders.Top = new PdfPen(PdfBrushes.Transparent, 0.01f);
                                                        if (rowPrev != null && rowPrev.Cells.Count == row.Cells.Count)
                                                            rowPrev.Cells[nCellIndex].Style.Borders.Bottom = new PdfPen(PdfBrushes.Transparent, 0.01f);
                                                    }
                                                }
                                                else
                                                    borders.Top = contentsseparatorthicknessTop;
                                                break;
                                            default:
                                                borders.Top = contentsseparatorthicknessTop;
                                                break;
                                        }

                                        borders.Bottom = contentsrowlinethicknessBottom2;
                                        rowCell.Style.Borders = borders;

                                        PdfStringFormat itemFormat = new PdfStringFormat(PdfTextAlignment.Center, PdfVerticalAlignment.Middle);
                                        if (cell.CellTextFormat.Contains(FennevelDefs.SUBTITLE) || cell.CellTextFormat.Contains(FennevelDefs.SUBTITLEGROUP) ) 
                                        {
                                            if (cell.CellTextFormat.Contains(FennevelDefs.SUBTITLEGROUP))
                                            {
                                                if (tmp_ContentsTable.SubtitleGroupHAlign == System.Windows.HorizontalAlignment.Left)
                                                {
                                                    itemFormat.Alignment = PdfTextAlignment.Left;
                                                }
                                                else if (tmp_ContentsTable.SubtitleGroupHAlign == System.Windows.HorizontalAlignment.Right)
                                                {
                                                    itemFormat.Alignment = PdfTextAlignment.Right;
                                                }
                                            }
                                            else
                                            {
                                                if (tmp_ContentsTable.SubtitleHAlign == System.Windows.HorizontalAlignment.Left)
                                                {
                                                    itemFormat.Alignment = PdfTextAlignment.Left;
                                                }
                                                else if (tmp_ContentsTable.SubtitleHAlign == System.Windows.HorizontalAlignment.Right)
                                                {
                                                    itemFormat.Alignment = PdfTextAlignment.Right;
                                                }
                                            }
                                        }
                                        else
                                        {
                                            if (cell.CellHAlign == System.Windows.HorizontalAlignment.Left)
                                            {
                                                itemFormat.Alignment = PdfTextAlignment.Left;
                                            }
                                            else if (cell.CellHAlign == System.Windows.HorizontalAlignment.Right)
                                            {
                                                itemFormat.Alignment = PdfTextAlignment.Right;
                                            }

                                            if (cell.CellVAlign == System.Windows.VerticalAlignment.Top)
                                            {
                                                itemFormat.LineAlignment = PdfVerticalAlignment.Top;
                                            }
                                            else if (cell.CellVAlign == System.Windows.VerticalAlignment.Bottom)
                                            {
                                                itemFormat.LineAlignment = PdfVerticalAlignment.Bottom;
                                            }
                                        }

                                        itemFormat.LineLimit = true;
                                        itemFormat.WordWrap = PdfWordWrapType.None;

                                        if (tmp_ContentsTable.ContentsMaxLine > 1)
                                        {
                                            itemFormat.LineLimit = false;
                                            itemFormat.WordWrap = PdfWordWrapType.Character;
                                        }

                                        rowCell.StringFormat = itemFormat;

                                        string itemText = cell.CellTextFormat;
                                        bool isLogo = false;
                                        string sImage = "";
                                        // Media and logo handling repeats the first-row rules.
                                        if (itemText.IndexOf("%%MEDIA%%") > -1)
                                        {
                                            if (tmp_ContentsTable.UseMediaLogo == true)
                                            {
                                                string sLogoPath = "";
                                                sLogoPath = window.exlogoinfo.GetMediaLogoFilePath(da.ParentArticle.nArticleMode, da.medianame_table);
                                                if (sLogoPath != "") // using logo
                                                {
                                                    itemText = "logofile" + FennevelDefs.SPLIT + tmp_ContentsTable.MediaLogoWidth.ToString() + FennevelDefs.SPLIT + tmp_ContentsTable.MediaLogoHeight.ToString() + FennevelDefs.SPLIT + tmp_ContentsTable.LogoFillMode.GetHashCode() + FennevelDefs.SPLIT + sLogoPath;
                                                }
                                                else
                                                {
                                                    if (!bIsSameMedia)
                                                    {
                                                        itemText = itemText.Replace(FennevelDefs.MEDIA, da.medianame_table);
                                                    }
                                                    else
                                                    {
                                                        itemText = itemText.Replace(FennevelDefs.MEDIA, "");
                                                    }
                                                }
                                            }
                                            else
                                            {
                                                if (!bIsSameMedia)
                                                {
                                                    itemText = itemText.Replace(FennevelDefs.MEDIA, da.medianame_table);
                                                }
                                                else
                                                {
                                                    itemText = itemText.Replace(FennevelDefs.MEDIA, "");
                                                }
                                            }
                                        }

                                        try
                                        {
                                            if (itemText.IndexOf("logofile" + FennevelDefs.SPLIT) == 0)
                                            {
                                                if (bIsSameMedia)
                                                {
                                                    itemText = "";
                                                }
                                                else
                                                {
                                                    string[] tmp = itemText.Split(new char[] { '◆' }, StringSplitOptions.RemoveEmptyEntries);
                                                    if (tmp.Count() == 5 && File.Exists(tmp[4]))
                                                    {
                                                        sImage = tmp[4];
                                                        try
                                                        {
                                                            Spire.Pdf.Graphics.PdfImage itemimg = null;
                                                            if (!sImage.Equals("") && File.Exists(sImage))
                                                            {
                                                                itemimg = PdfImage.FromFile(sImage);
                                                            }



                                                            float fWidth = (float)(int.Parse(tmp[1]) * stand_x);
                                                            float fHeight = (float)(int.Parse(tmp[2]) * stand_y);
                                                            float ratio_x = (float)(fWidth / itemimg.Width);
                                                            float ratio_y = (float)(fHeight / itemimg.Height);
                                                            float ratio = Math.Min(ratio_x, ratio_y);
                                                            float width = (float)(itemimg.Width * ratio);
                                                            float height = (float)(itemimg.Height * ratio);


                                                            Spire.Pdf.Grid.PdfGridCellContentList itemContentList = new Spire.Pdf.Grid.PdfGridCellContentList();
                                                            Spire.Pdf.Grid.PdfGridCellContent itemContent = new Spire.Pdf.Grid.PdfGridCellContent();
                                                            itemContent.Image = itemimg;
                                                            itemContent.ImageSize = new System.Drawing.SizeF(width, height);

                                                            itemContentList.List.Add(itemContent);
                                                            rowCell.Value = itemContentList;

                                                            isLogo = true;
                                                        }
                                                        catch (Exception ex)
                                                        {
                                                            System.Diagnostics.Trace.WriteLine(ex.Message);
                                                            isLogo = false;
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                        catch
                                        {
                                            isLogo = false;
                                        }
                                        // Text path identical to the first row except that no link
                                        // is made.
                                        if (isLogo == false)
                                        {
                                            bool isHyperLink = false;
                                            if (itemText.CompareTo(FennevelDefs.TITLE) == 0 || itemText.CompareTo(FennevelDefs.TITLE_LINK) == 0)
                                            {
                                                isHyperLink = true;
                                            }

                                            itemText = itemText.Replace(FennevelDefs.INDEX, nColIndex.ToString());  // 순서

                                            //if current cell has link to article, this is confirm that and replace for do it with owner's link.
                                            itemText = itemText.Replace(FennevelDefs.TITLE_LINK, FennevelDefs.TITLE);
                                            itemText = itemText.Replace(FennevelDefs.TITLE, da.title_table);    // 기사제목
                                            itemText = itemText.Replace(FennevelDefs.CATEGORY, da.category_table);       // 카테고리
                                            itemText = itemText.Replace(FennevelDefs.USERMEDIACATEGORY, da.UserMediaCategory);       // 사용자 이용관 카테고리
                                            itemText = itemText.Replace(FennevelDefs.MEDIATYPE_ALIAS, da.MediaType_Alias);       // 매체종류별명    

                                            if (itemText.IndexOf("%%LINEBREAK_SUB%%") != -1)
                                            {
                                                if (itemText.IndexOf("%%ARTICLE_SUBTITLE%%") != -1)
                                                {
                                                    if (da.subtitle_table == "")
                                                    {
                                                        itemText = itemText.Remove(itemText.IndexOf("%%LINEBREAK_SUB%%"), itemText.Length - itemText.IndexOf("%%LINEBREAK_SUB%%"));
                                                    }
                                                    else
                                                    {
                                                        itemText = itemText.Replace(FennevelDefs.LINEBREAK_SUB, "\r\n");
                                                        itemText = itemText.Replace(FennevelDefs.ARTICLE_SUBTITLE, da.subtitle_table); // 원문 ->부제
                                                    }
                                                }
                                                else
                                                {
                                                    itemText = itemText.Remove(itemText.IndexOf("%%LINEBREAK_SUB%%"), itemText.Length - itemText.IndexOf("%%LINEBREAK_SUB%%"));
                                                }
                                            }
                                            else if (itemText.IndexOf("%%ARTICLE_SUBTITLE%%") != -1)
                                            {
                                                itemText = itemText.Replace(FennevelDefs.ARTICLE_SUBTITLE, da.subtitle_table); // 원문 ->부제
                                            }
                                            
                                            if (da.bIsSubtitle)
                                            {
                                                int celtarget = -1;
                                                if (da.se_subtitle.nSubLevel == 1)
                                                {
                                                    itemText = tmp_ContentsTable.SubtitleGroupFormat;
                                                    itemText = itemText.Replace(FennevelDefs.SUBTITLEGROUP, da.ParentArticle.strTitle);
                                                    if (!tmp_ContentsTable.SubtitleGroupFormat.Equals(cell.CellTextFormat))
                                                    {
                                                        celtarget = tmp_ContentsTable.colArticleCell2nd.FindIndex(x => x.CellTextFormat.Equals("%%SubtitleGroup%%"));
                                                    }
                                                }
                                                else
                                                {
                                                    itemText = tmp_ContentsTable.SubtitleFormat;
                                                    itemText = itemText.Replace(FennevelDefs.SUBTITLE, da.ParentArticle.strTitle);
                                                    if (!tmp_ContentsTable.SubtitleFormat.Equals(cell.CellTextFormat))
                                                    {
                                                        celtarget = tmp_ContentsTable.colArticleCell2nd.FindIndex(x => x.CellTextFormat.Equals("%%Subtitle%%"));
                                                    }
                                                }
                                                if (!celtarget.Equals(-1))
                                                {
                                                    rowCell = row.Cells[celtarget];
                                                    rowCell.Style.Font = lstCellFont[celtarget];
                                                    rowCell.Style.TextBrush = lstCellColor[celtarget];
                                                }
                                            }
                                            else
                                            {
                                                itemText = itemText.Replace(FennevelDefs.SUBTITLEGROUP, "");
                                                itemText = itemText.Replace(FennevelDefs.SUBTITLE, "");
                                            }

                                            string strPage = da.pagename_table.Replace(FennevelDefs.PYUN, "");
                                            strPage = strPage.Trim();
                                            strPage = strPage.ToUpper();
                                            itemText = itemText.Replace(FennevelDefs.PAGE, strPage);
                                            string strPage2 = strPage;
                                            if (strPage2.Length == 3)
                                                strPage2 = strPage2.Substring(1, 2);
                                            itemText = itemText.Replace(FennevelDefs.PAGE_L2, strPage2);
                                            itemText = itemText.Replace(FennevelDefs.PAGE_M, da.pagename_table);
                                            itemText = itemText.Replace(FennevelDefs.PAPERPAGE, da.index); // 지면에서는 페이지 수를 replace를 하나 지면이 아닐 경우 index를 replace

                                            itemText = itemText.Replace(FennevelDefs.REPORTER, da.reporter_table);
                                            itemText = itemText.Replace(FennevelDefs.DATE, da.date_table);
                                            string strDate = da.date_table.Replace(".", "");
                                            strDate = strDate.Replace("-", "");

                                            if (strDate.Length >= 8)
                                            {
                                                string strYear = strDate.Substring(0, 4);
                                                string strMonth = strDate.Substring(4, 2);
                                                string strDay = strDate.Substring(6, 2);

                                                DateTime dt = new System.DateTime(int.Parse(strYear), int.Parse(strMonth), int.Parse(strDay));

                                                itemText = itemText.Replace(FennevelDefs.YYYY, dt.ToString("yyyy"));
                                                itemText = itemText.Replace(FennevelDefs.YY, dt.ToString("yy"));
                                                itemText = itemText.Replace(FennevelDefs.MM, dt.ToString("MM", new CultureInfo("en-US")));
                                                itemText = itemText.Replace(FennevelDefs.MMM, dt.ToString("MMMM"));
                                                itemText = itemText.Replace(FennevelDefs.M, dt.ToString("%M"));
                                                itemText = itemText.Replace(FennevelDefs.DD, dt.ToString("dd"));
                                                itemText = itemText.Replace(FennevelDefs.D, dt.ToString("%d"));
                                            }

                                            if (tmp_ContentsTable.MediaTypeNameOption != null)
                                            {
                                                string strMediaType = "";
                                                if (da.ParentArticle.nArticleMode == ArticleMode.PaperArticle || da.ParentArticle.nArticleMode == ArticleMode.CropPaperArticle)
                                                {
                                                    strMediaType = tmp_ContentsTable.MediaTypeNameOption.paperArticleName;
                                                }
                                                else if (da.ParentArticle.nArticleMode == ArticleMode.OnlineArticle || da.ParentArticle.nArticleMode == ArticleMode.UserMakeArticle)
                                                {
                                                    strMediaType = tmp_ContentsTable.MediaTypeNameOption.onlineArticleName;
                                                }
                                                else if (da.ParentArticle.nArticleMode == ArticleMode.AirNewsArticle)
                                                {
                                                    strMediaType = tmp_ContentsTable.MediaTypeNameOption.airnewsArticleName;
                                                }


                                                itemText = itemText.Replace(FennevelDefs.MEDIA_TYPE, strMediaType);
                                            }
                                            else
                                            {
                                                string strMediaType = "";
                                                if (da.ParentArticle.nArticleMode == ArticleMode.PaperArticle || da.ParentArticle.nArticleMode == ArticleMode.CropPaperArticle)
                                                {
                                                    strMediaType = FennevelDefs.H_PAPER;
                                                }
                                                else if (da.ParentArticle.nArticleMode == ArticleMode.OnlineArticle || da.ParentArticle.nArticleMode == ArticleMode.UserMakeArticle)
                                                {
                                                    strMediaType = FennevelDefs.H_ONLINE;
                                                }
                                                else if (da.ParentArticle.nArticleMode == ArticleMode.AirNewsArticle)
                                                {
                                                    strMediaType = FennevelDefs.H_AIRNEWS;
                                                }

                                                itemText = itemText.Replace(FennevelDefs.MEDIA_TYPE, strMediaType);
                                            }

                                            if (cell.CellTextFormat.Contains(FennevelDefs.SUBTITLE) || cell.CellTextFormat.Contains(FennevelDefs.SUBTITLEGROUP))
                                            {
                                                if (!itemText.Equals(""))
                                                {
                                                    if (itemText.Contains(FennevelDefs.SUBTITLEGROUP) || itemText.Contains(FennevelDefs.SUBTITLE))
                                                    {
                                                        nCellIndex++;
                                                        continue;
                                                    }
                                                    if (!dic_sel_subtitle.Keys.Contains(da.ParentArticle.strTitle))
                                                    {
                                                        dic_sel_subtitle.Add(da.ParentArticle.strTitle, new object[] { table.Rows.Count - 1, itemText, tmp_ContentsTable.colHeader.FindIndex(x => x.nType.Equals(da.se_subtitle.nSubLevel)), 0, rowCell, null, itemFormat });
                                                    }
                                                    bIsSubtitleInColumn = true;
                                                    break;
                                                }
                                            }

                                            string itemText2 = itemText;

                                            if (rowCell.Style.Font.MeasureString(itemText2).Width > table.Columns[nCellIndex].Width)
                                            {
                                                float ellipsisWidth = rowCell.Style.Font.MeasureString("...").Width;
                                                while (itemText2.Length > 0 && rowCell.Style.Font.MeasureString(itemText2).Width + ellipsisWidth >= table.Columns[nCellIndex].Width - (table.Columns[nCellIndex].Grid.Style.CellPadding.Left + table.Columns[nCellIndex].Grid.Style.CellPadding.Right))
                                                {
                                                    itemText2 = itemText2.Remove(itemText2.Length - 1);

                                                    while (itemText2.Length > 0 && itemText2[itemText2.Length - 1].Equals(' '))
                                                    {
                                                        itemText2 = itemText2.Remove(itemText2.Length - 1);
                                                    }
                                                }
                                            }
                                            if (!itemText.Equals(itemText2)) // cell format에 맞게 내용이 변경되었을 경우에만
                                            {
                                                itemText2 += "...";
                                            }

                                            if (isHyperLink && da.IsHighlightInTable && tmp_ContentsTable.EnableContentsHighlightText)
                                            {
                                                rowCell.Style.TextBrush = new PdfSolidBrush(new PdfRGBColor(tmp_ContentsTable.ContentsHighlightTextColor.R, tmp_ContentsTable.ContentsHighlightTextColor.G, tmp_ContentsTable.ContentsHighlightTextColor.B));
                                            }
                                            if (da.IsHighlightInTable && tmp_ContentsTable.EnableContentsHighlightBackground)
                                            {
                                                rowCell.Style.BackgroundBrush = new PdfSolidBrush(new PdfRGBColor(tmp_ContentsTable.ContentsHighlightBackgroundColor.R, tmp_ContentsTable.ContentsHighlightBackgroundColor.G, tmp_ContentsTable.ContentsHighlightBackgroundColor.B));
                                            }
                                            rowCell.Value = itemText2;
                                        }

                                        nCellIndex++;
                                    }

                                    rowPrev = row;
                                }
                            }

                            // Rolls back the row and its height, so the next item takes its place.
                            if (bIsSubtitleInColumn)
                            {
                                y -= tmp_ContentsTable.ContentsHeight * stand_y;
                                table.Rows.RemoveAt(table.Rows.Count - 1);
                            }
                            else
                            {
                                // Only real article rows count toward nColIndex and make the next
                                // row treat this one as content.
                                ePrevType = EPrevType.Content;
                                nColIndex++;
                            }

                            // Cleared after the whole article, so both of its rows see the same
                            // bFirstRow value.
                            if (bFirstRow == true)
                            {
                                bFirstRow = false;
                            }

                            // The entry is consumed whether it became rows or a column subtitle.
                            nRowIndex++;
                        }

                        // Maps a span's first row to its level and length. The first span at a row
                        // decides that row's top style, and a span ending at the same row decides
                        // the bottom style.
                        Dictionary<int, int[]> cell_span_curr = new Dictionary<int, int[]>();
                        // Runs once per page after all rows exist, since spans need final row
                        // indexes and counts.
                        foreach (KeyValuePair<string, object[]> item in dic_sel_subtitle) 
                        {
                            // Looks up the full entry by title to learn its level; a missing title
                            // throws into the outer catch.
                            FennevelArticle currItem = window.scrapData.colSubtitle.First(x => x.ParentArticle.strTitle.Equals(item.Key));

                            // Slot 0 is the row index, slot 3 the rows spanned, slot 2 the column
                            // and slot 1 the text.
                            int idx_insert = (int)item.Value[0];
                            int nRowspan = (int)item.Value[3];
                            int nPos = (int)item.Value[2];
                            string sInsert = item.Value[1].ToString();
                            // Subtitles shown as full-width rows are not spanned; only their top
                            // edge is adjusted.
                            if (currItem.se_subtitle.nSubLevel == 1 && tmp_ContentsTable.EnableSpanSubtitleGroup == false ||
                                currItem.se_subtitle.nSubLevel == 2 && tmp_ContentsTable.EnableSpanSubtitle == false)
                            {
                                // Non-spanned subtitle rows only need their top to match the row
                                // above. The first row is left alone.
                                if (idx_insert.Equals(0)) { continue; }

                                // If this row's top pen colour is not empty, the row above is
                                // checked: when a cell there has a value and a bottom other than
                                // the two subtitle bottom pens, and this is not the first row
                                // under the header, the row keeps its own top.
                                if (!table.Rows[idx_insert].Cells[0].Style.Borders.Top.Color.IsEmpty)
                                {
                                    int nCount = table.Rows[idx_insert - 1].Cells.Cast<PdfGridCell>().Count(x => x.Value == null || x.Style.Borders.Bottom.Equals(subtitleGroupbottomlinethicknessBottom) || x.Style.Borders.Bottom.Equals(subtitlebottomlinethicknessBottom));
                                    if (!nCount.Equals(table.Rows[idx_insert - 1].Cells.Count) && !idx_insert.Equals(nHeaderRowCount))
                                    {
                                        continue;
                                    }
                                }
                                
                                // Otherwise the top takes the bottom pen of cell 0 in the row
                                // above, so the shared edge has one style.
                                table.Rows[idx_insert].Cells[0].Style.Borders.Top = table.Rows[idx_insert - 1].Cells[0].Style.Borders.Bottom;
                                continue;
                            }

                            // A span count of 0 means no article followed the subtitle on this
                            // page, and nothing is drawn for it.
                            if (!nRowspan.Equals(0))
                            {
                                // A span that would run past this page's rows covers the whole
                                // grid instead, with blank text.
                                if (idx_insert + nRowspan > table.Rows.Count)
                                {
                                    nRowspan = table.Rows.Count;
                                    idx_insert = 0;
                                    sInsert = "";
                                }
                                // Only the first span recorded at a row is kept; its level decides
                                // that row's top style.
                                if (!cell_span_curr.ContainsKey(idx_insert))
                                {
                                    cell_span_curr.Add(idx_insert, new int[] { currItem.se_subtitle.nSubLevel, nRowspan });
                                }

                                // The cell stored when the subtitle was recorded; its style is
                                // copied onto the span cell below.
                                PdfGridCell cellinsert = (PdfGridCell)item.Value[4];
                                PdfBorders borders = new PdfBorders();
                                // nPos is a position in colHeader, so the edge tests use
                                // colHeader's count, hidden headers included.
                                borders.Left = nPos.Equals(0) ? tableborderthicknessLeft : contentsseparatorthicknessRight;
                                borders.Right = nPos.Equals(tmp_ContentsTable.colHeader.Count - 1) ? tableborderthicknessRight : contentsseparatorthicknessRight;
                                // The top line follows the level of the first span at this row,
                                // which may differ from this entry's level.
                                borders.Top = cell_span_curr[idx_insert][0].Equals(1) ? subtitleGrouptoplinethicknessTop : subtitleToplinethicknessTop;
                                // Without a header, a span starting on the first row gets the
                                // table's top pen.
                                if (idx_insert.Equals(nHeaderRowCount) && !tmp_ContentsTable.HeaderVisible)
                                {
                                    borders.Top = tableborderthicknessTop;
                                }
                                else if (!idx_insert.Equals(0))
                                {
                                    bool bKeepTop = false;
                                    if (!borders.Top.Color.IsEmpty)
                                    {
                                        int nCount = table.Rows[idx_insert - 1].Cells.Cast<PdfGridCell>().Count(x => x.Value == null || x.Style.Borders.Bottom.Equals(subtitleGroupbottomlinethicknessBottom) || x.Style.Borders.Bottom.Equals(subtitlebottomlinethicknessBottom));
                                        if (!nCount.Equals(table.Rows[idx_insert - 1].Cells.Count) && !idx_insert.Equals(nHeaderRowCount))
                                        {
                                            bKeepTop = true;
                                        }
                                    }
                                    if (!bKeepTop)
                                    {
                                        // Otherwise the span's top matches the bottom pen of the
                                        // row above.
                                        borders.Top = table.Rows[idx_insert - 1].Cells[0].Style.Borders.Bottom;
                                    }
                                }
                                
                                // Finds a span ending at the same row as this one; the first such
                                // span decides the bottom style. Example: a group at row 2
                                // spanning 8 and a subtitle at row 4 spanning 6 both end at row
                                // 10.
                                KeyValuePair<int, int[]> prev_index = cell_span_curr.FirstOrDefault(x => (x.Key + x.Value[1]).Equals(idx_insert + nRowspan));
                                // A default KeyValuePair has a null array, so this comparison
                                // tells whether any span matched.
                                if (!prev_index.Equals(default(KeyValuePair<int, int[]>)))
                                {
                                    borders.Bottom = prev_index.Value[0].Equals(1) ? subtitleGroupbottomlinethicknessBottom : subtitlebottomlinethicknessBottom;
                                }
                                else
                                {
                                    borders.Bottom = currItem.se_subtitle.nSubLevel.Equals(1) ? subtitleGroupbottomlinethicknessBottom : subtitlebottomlinethicknessBottom;
                                }

                                // A span reaching the last row takes the table bottom border,
                                // unless that thickness is 0.
                                if (table.Rows.Count.Equals(idx_insert + nRowspan))
                                {
                                    if (!tmp_ContentsTable.TableBorderThickness.Bottom.Equals(0))
                                    {
                                        borders.Bottom = tableborderthicknessBottom;
                                    }
                                }
                                // Span background: the level-1 colour when the first span at this
                                // row is level 1, the subtitle colour otherwise; alpha is not
                                // checked here.
                                color = tmp_ContentsTable.SubtitleGroupBackGroundColor;
                                PdfRGBColor color1 = new PdfRGBColor(color.R, color.G, color.B);
                                if (!cell_span_curr[idx_insert][0].Equals(1))
                                {
                                    color = tmp_ContentsTable.SubtitleBackGroundColor;
                                    color1 = new PdfRGBColor(color.R, color.G, color.B);
                                }
                                PdfBrush brush = new PdfSolidBrush(color1);
                                cellinsert.Style.BackgroundBrush = brush;

                                cellinsert.Style.Borders = borders;

                                // Span edges are copied onto every cell of the first and last
                                // spanned rows, so the horizontal lines match the spanning cell.
                                for (int nRow = idx_insert; nRow < idx_insert + nRowspan; nRow ++)
                                {
                                    foreach (PdfGridCell cell in table.Rows[nRow].Cells)
                                    {
                                        // A one-row span sets both edges on that row.
                                        if (!nRowspan.Equals(1))
                                        {
                                            if (nRow.Equals(idx_insert))
                                            {
                                                cell.Style.Borders.Top = borders.Top;
                                            }
                                            else if (nRow.Equals(idx_insert + nRowspan - 1))
                                            {
                                                cell.Style.Borders.Bottom = borders.Bottom;
                                            }
                                        }
                                        else
                                        {
                                            cell.Style.Borders.Top = borders.Top;
                                            cell.Style.Borders.Bottom = borders.Bottom;
                                        }
                                    }
                                }
                                
                                // The whole style object of the stored cell is assigned, fonts and
                                // brushes included.
                                table.Rows[idx_insert].Cells[nPos].Style = cellinsert.Style;
                                // Slot 6 holds a format only for subtitles recorded from a column;
                                // for those recorded from a full-width row it is null.
                                table.Rows[idx_insert].Cells[nPos].StringFormat = item.Value[6] as PdfStringFormat;
                                // RowSpan covers this row and the following nRowspan - 1 rows in
                                // the same column.
                                table.Rows[idx_insert].Cells[nPos].RowSpan = nRowspan;
                                // Carried-over spans have empty text, so the label appears only on
                                // the page where the subtitle started.
                                table.Rows[idx_insert].Cells[nPos].Value = sInsert;
                            }
                        }

                        // Last page: the user items are appended and the grid is drawn, which ends
                        // the loop.
                        if (isEnd == true)
                        {
                            // A single contents page gets the plain bookmark.
                            if (PDFBookmarkMake == true && nTablePage == 1)
                            {
                                pdoc.Bookmarks.Add("목차").Action = new PdfGoToAction(current_page as PdfNewPage);
                            }

                            // User items go only after the last article, as full-width rows. The
                            // first one draws the table's bottom line as its top.
                            foreach (UserItem item in tmp_ContentsTable.lt_user_items)
                            {
                                PdfGridRow row = table.Rows.Add();
                                // Each item's row height comes from its own size on the layout
                                // grid.
                                row.Height = (float)(item.ItemSize.Height * stand_y);

                                row.Style.BackgroundBrush = contentsbackgroupndcolor;

                                row.Cells[0].ColumnSpan = row.Cells.Count;

                                // IndexOf gives the item's position; only the first item draws a
                                // line above itself.
                                int idxItem = tmp_ContentsTable.lt_user_items.IndexOf(item);
                                if (idxItem.Equals(0))
                                {
                                    row.Cells[0].Style.Borders =
                                        new PdfBorders
                                        {
                                            Top = tableborderthicknessBottom,
                                            Left = new PdfPen(PdfBrushes.Transparent, 0.01f),
                                            Right = new PdfPen(PdfBrushes.Transparent, 0.01f),
                                            Bottom = new PdfPen(PdfBrushes.Transparent, 0.01f),
                                        };
                                }
                                else
                                {
                                    row.Cells[0].Style.Borders = null;
                                }

                                string itemText = item.ItemFormat;

                                // An empty format leaves an empty row that still takes its height.
                                if (!itemText.Equals(""))
                                {
                                    // User items support only the date placeholders, not the
                                    // edition ones.
                                    itemText = itemText.Replace("%%날짜%%", dtTableDate.ToString("yyyy년 MM월 dd일"));
                                    itemText = itemText.Replace("%%YYYY%%", dtTableDate.ToString("yyyy"));
                                    itemText = itemText.Replace("%%YY%%", dtTableDate.ToString("yy"));
                                    itemText = itemText.Replace("%%MM%%", dtTableDate.ToString("MM"));
                                    itemText = itemText.Replace("%%MMM%%", dtTableDate.ToString("MMM", new CultureInfo("en-US")));
                                    itemText = itemText.Replace("%%M%%", dtTableDate.ToString("%M"));
                                    itemText = itemText.Replace("%%DD%%", dtTableDate.ToString("dd"));
                                    itemText = itemText.Replace("%%D%%", dtTableDate.ToString("%d"));
                                    itemText = itemText.Replace("%%요일%%", dtTableDate.ToString("ddd요일", new CultureInfo("ko-KR")));
                                    itemText = itemText.Replace("%%WEEK%%", dtTableDate.ToString("ddd", new CultureInfo("ko-KR")));
                                    itemText = itemText.Replace("%%WK%%", dtTableDate.ToString("ddd", new CultureInfo("ko-KR")));
                                    itemText = itemText.Replace("%%WE%%", dtTableDate.ToString("ddd", new CultureInfo("en-US")));
                                    itemText = itemText.Replace("%%WH%%", dtTableDate.ToString("ddd", new CultureInfo("ja-JP")));

                                    PdfStringFormat itemFormat = new PdfStringFormat(PdfTextAlignment.Center, PdfVerticalAlignment.Middle);
                                    if (item.ItemHAlign == System.Windows.HorizontalAlignment.Left)
                                    {
                                        itemFormat.Alignment = PdfTextAlignment.Left;
                                    }
                                    else if (item.ItemHAlign == System.Windows.HorizontalAlignment.Right)
                                    {
                                        itemFormat.Alignment = PdfTextAlignment.Right;
                                    }

                                    if (item.ItemVAlign == System.Windows.VerticalAlignment.Top)
                                    {
                                        itemFormat.LineAlignment = PdfVerticalAlignment.Top;
                                    }
                                    else if (item.ItemVAlign == System.Windows.VerticalAlignment.Bottom)
                                    {
                                        itemFormat.LineAlignment = PdfVerticalAlignment.Bottom;
                                    }
                                    
                                    row.Cells[0].StringFormat = itemFormat;
                                    // ItemFont is a pipe-separated string of family, size and an
                                    // optional bold flag, for example name|12|True.
                                    string[] font = item.ItemFont.Split('|');
                                    System.Drawing.FontStyle fs = System.Drawing.FontStyle.Regular;

                                    // bool.Parse throws on anything other than True or False in
                                    // any letter case; the outer catch then returns 0.
                                    bool bold = font.Length > 2 && bool.Parse(font[2]);

                                    if (font.Length > 2 & bold) fs = fs | System.Drawing.FontStyle.Bold;
                                    if (item.ItemTxtDeco.Equals("1")) fs = fs | System.Drawing.FontStyle.Underline;

                                    // double.Parse uses the current culture, so a decimal size
                                    // must use that culture's separator.
                                    double fontheight = double.Parse(font[1]);

                                    PdfTrueTypeFont itemFont1 = new PdfTrueTypeFont(new System.Drawing.Font(font[0], (float)(fontheight * adj_dpi_x * rate_font * tmp_adj_dpi_x), fs), true);
                                    if (nOsVer < 6.2 && font[0].Equals("맑은 고딕"))
                                    {
                                        itemFont1 = new PdfTrueTypeFont(AppDomain.CurrentDomain.BaseDirectory + @"font" + @"\" + (bold ? "MalgunGothicBold_TelriTix.TTF" : "MalgunGothic_TelriTix.TTF"), (float)(fontheight * adj_dpi_x * rate_font * tmp_adj_dpi_x));
                                        Log4NetUtil.LogMessageToFile(LogLevel.Info, "Use Windows 10 Font[MALGUN]");
                                    }
                                    row.Cells[0].Style.Font = itemFont1;

                                    row.Cells[0].Style.TextBrush = new PdfSolidBrush(new PdfRGBColor(item.ItemFontColor.R, item.ItemFontColor.G, item.ItemFontColor.B));
                                    row.Cells[0].Value = itemText;
                                }
                            }
                            // The table is drawn below the title and date, at their summed heights
                            // plus the top table margin, in layout units.
                            float posX = (float)((double)tmp_ContentsTable.TableMargin.Left * stand_x);
                            System.Drawing.PointF pos_render = new System.Drawing.PointF(posX, (float)((y3 + tmp_ContentsTable.TableMargin.Top) * stand_y));

                            // The grid is drawn only after all rows and spans on this page are
                            // final.
                            table.Draw(current_page, pos_render); //새페이지에 테이블을 생성
                            break;
                        }
                        else
                        {
                            // The page broke early: the rows built so far are drawn and the open
                            // spans are prepared for the next page.
                            if (bNextPageFlag == true)
                            {
                                float posX = (float)((double)tmp_ContentsTable.TableMargin.Left * stand_x);
                                System.Drawing.PointF pos_render = new System.Drawing.PointF(posX, (float)((y3 + tmp_ContentsTable.TableMargin.Top) * stand_y));

                                table.Draw(current_page, pos_render); //새페이지에 테이블을 생성

                                // Subtitles still open when the page breaks carry over, namely
                                // those whose span ends where the last one does. They restart at
                                // row 0 with no text and span 0, so they span the next page's rows
                                // without repeating the label.
                                if (dic_sel_subtitle.Count > 0)
                                {
                                    // The most recently recorded subtitle marks where the open
                                    // spans end.
                                    KeyValuePair<string, object[]> prev_data = dic_sel_subtitle.Last();

                                    // Example: the last entry at row 4 spanning 6 ends at 10; a
                                    // group at row 2 spanning 8 also ends at 10 and carries over,
                                    // while one ending at 6 does not.
                                    List<KeyValuePair<string, object[]>> tmp_subData = dic_sel_subtitle.Where(x => (((int)x.Value[0] + (int)x.Value[3]).Equals((int)prev_data.Value[0] + (int)prev_data.Value[3]))).ToList();
                                    // Entries that do not reach the break are dropped, since their
                                    // spans were completed on this page.
                                    dic_sel_subtitle.Clear();

                                    foreach (KeyValuePair<string, object[]> item in tmp_subData)
                                    {
                                        // A start row of 0 makes the span begin at the first row
                                        // of the next page's grid.
                                        item.Value[0] = 0;
                                        item.Value[1] = "";
                                        item.Value[3] = 0;
                                        // The same arrays are added again, so the stored cell and
                                        // format from this page are reused on the next one.
                                        dic_sel_subtitle.Add(item.Key, item.Value);
                                    }
                                }
                            }
                        }
                    }

                    // The page number reached when the loop ended becomes the result.
                    pagecount = nTablePage;
                }
            }
            catch(Exception ex)
            {
                // Any exception, including a missing table, lands here. Pages already added to
                // pdoc stay, and the result stays 0.
                System.Diagnostics.Trace.WriteLine(ex.Message);
                // HResult is logged as eight hexadecimal digits.
                Log4NetUtil.LogMessageToFile(LogLevel.Error, "PDFGenerator.AddScrapTablePage() Error Mgs: " + ex.Message + " (code : 0x" + ex.HResult.ToString("X8") + ")");
                Log4NetUtil.LogMessageToFile(LogLevel.Error, " - HelpLink : " + ex.HelpLink);
                Log4NetUtil.LogMessageToFile(LogLevel.Error, " - Source : " + ex.Source);
                Log4NetUtil.LogMessageToFile(LogLevel.Error, " - StackTrace  : " + ex.StackTrace);
                Log4NetUtil.LogMessageToFile(LogLevel.Error, " - TargetSite  : " + ex.TargetSite);
            }

            return pagecount;
        }

    }
}
