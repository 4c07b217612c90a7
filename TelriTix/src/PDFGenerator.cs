/*
 * Builds one or more PDF pages that hold a contents table of articles, using the Spire.Pdf grid
 * API on the class's pdoc document. SaveOnlyPDFTable first picks a table layout from INI files and
 * loads it into a ContentsTable. It then builds pens, brushes and fonts from that layout once and
 * loops, adding pages. Each page gets background panels, a main title, a date line and a PdfGrid
 * of header, subtitle and article rows, filled until the next row would pass the bottom margin.
 * Layout positions live in a 0-1000 space scaled by the page size. The article index carries over
 * pages, and subtitles that span rows are merged into row-spanning cells per page before user rows
 * are appended and the grid is drawn.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows;
using Spire.Pdf;
using Spire.Pdf.Graphics;
using Spire.Pdf.Grid;


namespace TelriTix
{
    public partial class PDFGenerator
    {
        #region Public Methods


        #region SAVE ONLY PDF TABLE

        /// <summary>
        /// Takes two edition flags. gapan_exist takes precedence for %%JOSUKGA%%, and sukgan_exist
        /// alone decides %%JOSUK%%. Returns the 1-based number of the last page drawn, which is the
        /// final value of iCurrentPage. The result stays 0 when MakePageData returns false or when
        /// an exception reaches the outer catch, even if pages were already added to pdoc before
        /// the failure. Relies on the fields pdoc, current_Size, adj_dpi_x and window having been
        /// set.
        /// </summary>
        public int SaveOnlyPDFTable(bool sukgan_exist, bool gapan_exist)
        {
            // Remains null unless an INI entry's TableID equals the chosen default ID. The loops
            // below look in the shared template list first and in the per-ID custom list second.
            ContentsTable ct = null;

            // Relative path Table/[Template]/Table, built with the platform separator, for the
            // shared template list. The per-ID list below puts the strID value of window.ui in
            // place of [Template].
            string file_LastDefaultTable = "Table" + Path.DirectorySeparatorChar + "[Template]" + Path.DirectorySeparatorChar + "Table";

            // LastDef
            INI ini_LastDefaultTable = new INI(file_LastDefaultTable);
            // A missing Count gives 0, which skips the template loop entirely and leaves selection
            // to the custom list.
            int cnt_tables = ini_LastDefaultTable.GetInteger("Table", "Count", 0);

            string file_custom_table = "Table" + Path.DirectorySeparatorChar + window.ui.strID + Path.DirectorySeparatorChar + "Table";
            INI ini_custom_table = new INI(file_custom_table);
            // Number of user-made tables in the per-ID file; they are searched only when no
            // template matches.
            int cnt_cust_tables = ini_custom_table.GetInteger("Table", "Count", 0);
            // ID of the table to use. When the custom file stores no Default, the first valid
            // template becomes the default inside the loop below.
            string tabledef = ini_custom_table.GetString("Table", "Default");

            INI ini_setting = new INI("Setting", window.ui.strID);

            // Sections are named Table01, Table02 and so on, because the D2 format pads idx to two
            // digits: idx 3 gives Table03, while 100 and above stay unpadded.
            for (int idx = 1; idx <= cnt_tables; idx++)
            {
                string name_template = ini_LastDefaultTable.GetString("Table" + idx.ToString("D2"), "Name");
                string id_template = ini_LastDefaultTable.GetString("Table" + idx.ToString("D2"), "TableID");

                // Entries with an empty Name or TableID are skipped, so they can neither become
                // the default nor be selected.
                if (name_template != "" && id_template != "")
                {
                    // First-run default: only when no Default is stored and Table01 is valid is
                    // its ID adopted and written back to the custom INI, so later calls find it
                    // there. If Table01 is invalid, tabledef stays empty, no entry can match it,
                    // and ct stays null.
                    if (tabledef == "" && idx == 1)
                    {
                        tabledef = id_template;
                        ini_custom_table.SetString("Table", "Default", tabledef);
                    }

                    // The first template whose ID matches wins. IsUserMakeTable false marks it as
                    // a shared template, and that flag later decides the first argument to
                    // LoadTableFile.
                    if (tabledef == id_template)
                    {
                        ct = new ContentsTable(window, id_template, name_template);
                        ct.IsUserMakeTable = false;
                        break;
                    }
                }

            }

            // Custom tables are searched only when no template matched, so a template and a custom
            // table sharing one ID resolve to the template.
            if (ct == null)
            {
                for(int idx = 1; idx <= cnt_cust_tables; idx++)
                {
                    string name_template = ini_custom_table.GetString("Table" + idx.ToString("D2"), "Name");
                    string id_template = ini_custom_table.GetString("Table" + idx.ToString("D2"), "TableID");

                    if (name_template != "" && id_template != "" && name_template != "" && id_template != "")
                    {
                        if (tabledef == id_template)
                        {
                            ct = new ContentsTable(window, id_template, name_template);
                            // IsUserMakeTable true marks a table taken from the per-ID list.
                            ct.IsUserMakeTable = true;
                            break;
                        }
                    }
                }
            }

            // Stays 0 unless the page loop runs to its end; it is the method's only return value.
            int last_page = 0;

            try
            {
                // When no table was selected, ct is null here and the resulting exception lands in
                // the outer catch, so the method returns 0. The first argument is true for shared
                // templates and false for user-made tables.
                ct.LoadTableFile(!ct.IsUserMakeTable, true);

                // Drawing happens only when MakePageData reports success; otherwise no page is
                // added in this method and 0 is returned.
                if (ct.MakePageData())
                {
                    bool isLandscape = false;

                    // Called before any table page is added, with portrait orientation fixed by
                    // isLandscape.
                    CalcTablePageCount(ct, isLandscape);

                    int cnt_page = pdoc.Pages.Count;

                    ini_setting = new INI("Setting", window.ui.strID);
                    // All date placeholders use this value from the SaveOption/TableContentDate
                    // setting. Convert.ToDateTime parses it with the current culture and throws on
                    // text it cannot read, which aborts the whole table through the outer catch.
                    DateTime dt = System.Convert.ToDateTime(ini_setting.GetString("SaveOption", "TableContentDate"));

                    // Every page is added with this size, and every layout coordinate is scaled
                    // from it.
                    SizeF size = current_Size;

                    // Layout values use a 0-1000 space on each axis and are multiplied by these
                    // ratios to get page units. For a page 600 wide and 800 high, w_ratio is 0.6
                    // and h_ratio 0.8, so a layout x of 250 lands at 150 and a layout height of 50
                    // becomes 40.
                    double w_ratio = size.Width / 1000d;
                    double h_ratio = size.Height / 1000d;

                    // Both factors compare the page height with 1122 × adj_dpi_x. h_per scales
                    // border widths, while fFontSizeRatio scales font sizes and also takes 75
                    // percent. If size.Height equals that product, h_per is 1 and fFontSizeRatio
                    // 0.75; at half that height they become 0.5 and 0.375. fFontSizeRatio divides
                    // by the product truncated to an int, so it can differ slightly from h_per ×
                    // 0.75.
                    double h_per = size.Height / (float)(1122f * adj_dpi_x);    // 표 조절
                    float fFontSizeRatio = ((size.Height / (int)(1122f * adj_dpi_x)) * 0.75f);

                    // Fixed at 1, so every font size that multiplies by it is unchanged, and sizes
                    // that omit it come out the same.
                    double sFontSizeRatio = 1;  // 폰트 사이즈 조절


                    // Page counter for the whole table. Page 1 enables the first-page-only panels,
                    // title, date and header, and the final value is returned.
                    int iCurrentPage = 1;

                    // Index into ct.colScrap of the next article to place. It survives page
                    // breaks, so the next page resumes at the row that did not fit.
                    int idx_article = 0;

                    // Running number substituted for %%INDEX%%. It advances only for article rows
                    // that stay in the grid and continues across pages.
                    int idx_insert_index = 1;

                    bool is_end = false;

                    // Pens for the outer table edges, in the order left, top, right and bottom
                    // (pen, pt, py, pm). All four share the table border colour and take their
                    // width from the matching side of TableBorderThickness.
                    PdfPen pen;
                    PdfPen pt;
                    PdfPen py;
                    PdfPen pm;

                    // === 2024 01 20 신문사 줄 색깔 적용
                    pen = new PdfPen(new PdfRGBColor(ct.TableBorderColor.R, ct.TableBorderColor.G, ct.TableBorderColor.B), (float)(ct.TableBorderThickness.Left * adj_dpi_x * h_per));
                    // The same rule holds for every pen below. The width is thickness × adj_dpi_x
                    // × h_per, e.g. 2 × 1.25 × 0.8 = 2. A thickness of 0 gives a transparent pen
                    // 0.01 wide, so the border is invisible but still set. A thickness of exactly
                    // 1 is pinned to width 1 with no scaling.
                    if (ct.TableBorderThickness.Left == 0)
                    {
                        pen.Brush = PdfBrushes.Transparent;
                        pen.Width = 0.01f;
                    }
                    else if (ct.TableBorderThickness.Left == 1)
                        pen.Width = 1;
                    pt = new PdfPen(new PdfRGBColor(ct.TableBorderColor.R, ct.TableBorderColor.G, ct.TableBorderColor.B), (float)(ct.TableBorderThickness.Top * adj_dpi_x * h_per));
                    if (ct.TableBorderThickness.Top == 0)
                    {
                        pt.Brush = PdfBrushes.Transparent;
                        pt.Width = 0.01f;
                    }
                    else if (ct.TableBorderThickness.Top == 1)
                        pt.Width = 1;
                    py = new PdfPen(new PdfRGBColor(ct.TableBorderColor.R, ct.TableBorderColor.G, ct.TableBorderColor.B), (float)(ct.TableBorderThickness.Right * adj_dpi_x * h_per));
                    if (ct.TableBorderThickness.Right == 0)
                    {
                        py.Brush = PdfBrushes.Transparent;
                        py.Width = 0.01f;
                    }
                    else if (ct.TableBorderThickness.Right == 1)
                        py.Width = 1;
                    pm = new PdfPen(new PdfRGBColor(ct.TableBorderColor.R, ct.TableBorderColor.G, ct.TableBorderColor.B), (float)(ct.TableBorderThickness.Bottom * adj_dpi_x * h_per));
                    if (ct.TableBorderThickness.Bottom == 0)
                    {
                        pm.Brush = PdfBrushes.Transparent;
                        pm.Width = 0.01f;
                    }
                    else if (ct.TableBorderThickness.Bottom == 1)
                        pm.Width = 1;

                    // Header pens: phr draws the vertical lines between header cells from the
                    // Right thickness, and phB draws the line under the header row from the Bottom
                    // thickness.
                    PdfPen phr = new PdfPen(new PdfRGBColor(ct.HeaderSeparatorColor.R, ct.HeaderSeparatorColor.G, ct.HeaderSeparatorColor.B), (float)(ct.HeaderSeparatorThickness.Right * adj_dpi_x * h_per));
                    if (ct.HeaderSeparatorThickness.Right == 0)
                    {
                        phr.Brush = PdfBrushes.Transparent;
                        phr.Width = 0.01f;
                    }
                    else if (ct.HeaderSeparatorThickness.Right == 1)
                        phr.Width = 1;
                    PdfPen phB = new PdfPen(new PdfRGBColor(ct.HeaderBottomLineColor.R, ct.HeaderBottomLineColor.G, ct.HeaderBottomLineColor.B), (float)(ct.HeaderBottomLineThickness.Bottom * adj_dpi_x * h_per));
                    if (ct.HeaderBottomLineThickness.Bottom == 0)
                    {
                        phB.Brush = PdfBrushes.Transparent;
                        phB.Width = 0.01f;
                    }
                    else if (ct.HeaderBottomLineThickness.Bottom == 1)
                        phB.Width = 1;
                    // A background colour with alpha 0 means no fill. Any other alpha is dropped,
                    // and the RGB is painted opaque; the same holds for the subtitle, group and
                    // content fills.
                    PdfBrush phb = new PdfSolidBrush(new PdfRGBColor(ct.HeaderBackGroundColor.R, ct.HeaderBackGroundColor.G, ct.HeaderBackGroundColor.B));
                    if (ct.HeaderBackGroundColor.A == 0)
                    {
                        phb = PdfBrushes.Transparent;
                    }

                    // Pens and fill for level-2 subtitle rows (pTop, subtitleBottomLinePen,
                    // phB_c), followed by the same trio for level-1 group rows. They are reused
                    // later for the borders of row-spanning subtitle cells.
                    PdfPen pTop = new PdfPen(new PdfRGBColor(ct.SubtitleTopLineColor.R, ct.SubtitleTopLineColor.G, ct.SubtitleTopLineColor.B), (float)(ct.SubtitleTopLineThickness.Top * adj_dpi_x * h_per));
                    if (ct.SubtitleTopLineThickness.Top == 0)
                    {
                        pTop.Brush = PdfBrushes.Transparent;
                        pTop.Width = 0.01f;
                    }
                    else if (ct.SubtitleTopLineThickness.Top == 1)
                        pTop.Width = 1;
                    PdfRGBColor phr_c = new PdfRGBColor(ct.SubtitleBottomLineColor.R, ct.SubtitleBottomLineColor.G, ct.SubtitleBottomLineColor.B);
                    PdfPen subtitleBottomLinePen = new PdfPen(phr_c, (float)(ct.SubtitleBottomLineThickness.Bottom * adj_dpi_x * h_per));
                    if (ct.SubtitleBottomLineThickness.Bottom == 0)
                    {
                        subtitleBottomLinePen.Brush = PdfBrushes.Transparent;
                        subtitleBottomLinePen.Width = 0.01f;
                    }
                    else if (ct.SubtitleBottomLineThickness.Bottom == 1)
                        subtitleBottomLinePen.Width = 1;
                    PdfBrush phB_c = new PdfSolidBrush(new PdfRGBColor(ct.SubtitleBackGroundColor.R, ct.SubtitleBackGroundColor.G, ct.SubtitleBackGroundColor.B));
                    if (ct.SubtitleBackGroundColor.A == 0)
                    {
                        phB_c = PdfBrushes.Transparent;
                    }
                    PdfPen pTop_c = new PdfPen(new PdfRGBColor(ct.SubtitleGroupTopLineColor.R, ct.SubtitleGroupTopLineColor.G, ct.SubtitleGroupTopLineColor.B), (float)(ct.SubtitleGroupTopLineThickness.Top * adj_dpi_x * h_per));
                    if (ct.SubtitleGroupTopLineThickness.Top == 0)
                    {
                        pTop_c.Brush = PdfBrushes.Transparent;
                        pTop_c.Width = 0.01f;
                    }
                    else if (ct.SubtitleGroupTopLineThickness.Top == 1)
                        pTop_c.Width = 1;
                    PdfRGBColor phr_cc = new PdfRGBColor(ct.SubtitleGroupBottomLineColor.R, ct.SubtitleGroupBottomLineColor.G, ct.SubtitleGroupBottomLineColor.B);
                    PdfPen subtitleGroupBottomLinePen = new PdfPen(phr_cc, (float)(ct.SubtitleGroupBottomLineThickness.Bottom * adj_dpi_x * h_per));
                    if (ct.SubtitleGroupBottomLineThickness.Bottom == 0)
                    {
                        subtitleGroupBottomLinePen.Brush = PdfBrushes.Transparent;
                        subtitleGroupBottomLinePen.Width = 0.01f;
                    }
                    else if (ct.SubtitleGroupBottomLineThickness.Bottom == 1)
                        subtitleGroupBottomLinePen.Width = 1;
                    PdfBrush phB_cc = new PdfSolidBrush(new PdfRGBColor(ct.SubtitleGroupBackGroundColor.R, ct.SubtitleGroupBackGroundColor.G, ct.SubtitleGroupBackGroundColor.B));
                    if (ct.SubtitleGroupBackGroundColor.A == 0)
                    {
                        phB_cc = PdfBrushes.Transparent;
                    }
                    // Content-row pens: pcsb is the horizontal line between article rows and
                    // pcm_ss the vertical separator between cells. pcm is the row fill, also
                    // shared with user-defined rows.
                    PdfPen pcsb = new PdfPen(new PdfRGBColor(ct.ContentsRowLineColor.R, ct.ContentsRowLineColor.G, ct.ContentsRowLineColor.B), (float)(ct.ContentsRowLineThickness.Bottom * adj_dpi_x * h_per));
                    if (ct.ContentsRowLineThickness.Bottom == 0)
                    {
                        pcsb.Brush = PdfBrushes.Transparent;
                        pcsb.Width = 0.01f;
                    }
                    else if (ct.ContentsRowLineThickness.Bottom == 1)
                        pcsb.Width = 1;
                    PdfPen pcm_ss = new PdfPen(new PdfRGBColor(ct.ContentsSeparatorColor.R, ct.ContentsSeparatorColor.G, ct.ContentsSeparatorColor.B), (float)(ct.ContentsSeparatorThickness.Right * adj_dpi_x * h_per));
                    if (ct.ContentsSeparatorThickness.Right == 0)
                    {
                        pcm_ss.Brush = PdfBrushes.Transparent;
                        pcm_ss.Width = 0.01f;
                    }
                    else if (ct.ContentsSeparatorThickness.Right == 1)
                        pcm_ss.Width = 1;
                    PdfBrush pcm = new PdfSolidBrush(new PdfRGBColor(ct.ContentsBackGroundColor.R, ct.ContentsBackGroundColor.G, ct.ContentsBackGroundColor.B));
                    if (ct.ContentsBackGroundColor.A == 0)
                    {
                        pcm = PdfBrushes.Transparent;
                    }

                    // Major and minor versions are joined as text and parsed with the invariant
                    // culture, so 6.1 becomes the number 6.1 whatever the user's decimal
                    // separator. Values below 6.2 trigger the bundled-font substitution used
                    // throughout.
                    int majorVersion = Environment.OSVersion.Version.Major;
                    int minorVersion = Environment.OSVersion.Version.Minor;
                    double windowsVersion = double.Parse(majorVersion.ToString() + "." + minorVersion.ToString(), CultureInfo.InvariantCulture);
                    
                    // phFont and phBrush are filled in colHeader order, hidden headers included,
                    // so they are looked up by a header's index in colHeader rather than by
                    // visible column. pcFont and pcBrush follow colArticleCell order and are
                    // looked up by the cell position k.
                    List<PdfTrueTypeFont> phFont = new List<PdfTrueTypeFont>();
                    List<PdfBrush> phBrush = new List<PdfBrush>();

                    List<PdfTrueTypeFont> pcFont = new List<PdfTrueTypeFont>();
                    List<PdfBrush> pcBrush = new List<PdfBrush>();

                    foreach (ContentsTableColumnHeader header in ct.colHeader)
                    {
                        // Each style starts regular and adds only bold and underline from the
                        // layout font; italic is not carried over.
                        var dfFontStyle = System.Drawing.FontStyle.Regular;
                        if (header.HeaderFont.Bold)
                            dfFontStyle = dfFontStyle | System.Drawing.FontStyle.Bold;
                        if (header.HeaderFont.Underline)
                            dfFontStyle = dfFontStyle | System.Drawing.FontStyle.Underline;

                        // The size in points is the layout size scaled by adj_dpi_x and the
                        // page-height font ratio, e.g. 10 × 1 × 0.75 = 7.5.
                        var pFFC = new PdfTrueTypeFont(new System.Drawing.Font(header.HeaderFont.FontFamily.Name, (float)(header.HeaderFont.Size * adj_dpi_x * fFontSizeRatio * sFontSizeRatio), dfFontStyle, GraphicsUnit.Point), true);

                        // When the font is named 맑은 고딕 on these older systems, it is replaced by a
                        // bold or regular TTF file from the font folder under the application base
                        // directory, at the same computed size. The file-based font takes no
                        // style, so underline is not applied to it.
                        if (windowsVersion < 6.2 && header.HeaderFont.FontFamily.Name.Equals("맑은 고딕"))
                        {
                            // 윈도우7 PDF 저장시 한글 겹침 현상 대응
                            pFFC = new PdfTrueTypeFont(AppDomain.CurrentDomain.BaseDirectory +
                                                       "font" + Path.DirectorySeparatorChar +
                                                       (header.HeaderFont.Bold == true ? "MalgunGothicBold_TelriTix.TTF" : "MalgunGothic_TelriTix.TTF"),
                                (float)(header.HeaderFont.Size * adj_dpi_x * fFontSizeRatio * sFontSizeRatio));

                            Log4NetUtil.LogMessageToFile(LogLevel.Info, "Use Windows 10 Font[MALGUN]");
                        }

                        // Header text colour, with alpha dropped.
                        var dfbrush = new PdfSolidBrush(new PdfRGBColor(header.HeaderFontColor.R, header.HeaderFontColor.G, header.HeaderFontColor.B));

                        phFont.Add(pFFC);
                        phBrush.Add(dfbrush);
                    }

                    // Font and text brush for full-width level-2 subtitle rows, built once and
                    // shared by every such row.
                    PdfTrueTypeFont pfsb = null;
                    PdfBrush pbsb = null;
                    var psFontStyle = System.Drawing.FontStyle.Regular;
                    if (ct.SubtitleFont.Bold)
                        psFontStyle = psFontStyle | System.Drawing.FontStyle.Bold;
                    if (ct.SubtitleFont.Underline)
                        psFontStyle = psFontStyle | System.Drawing.FontStyle.Underline;

                    pfsb = new PdfTrueTypeFont(new System.Drawing.Font(ct.SubtitleFont.FontFamily.Name, (float)(ct.SubtitleFont.Size * adj_dpi_x * fFontSizeRatio * sFontSizeRatio), psFontStyle, GraphicsUnit.Point), true);

                    if (windowsVersion < 6.2 && ct.SubtitleFont.FontFamily.Name.Equals("맑은 고딕"))
                    {
                        // 윈도우7 PDF 저장시 한글 겹침 현상 대응
                        pfsb = new PdfTrueTypeFont(AppDomain.CurrentDomain.BaseDirectory +
                                                   "font" + Path.DirectorySeparatorChar +
                                                   (ct.SubtitleFont.Bold == true ? "MalgunGothicBold_TelriTix.TTF" : "MalgunGothic_TelriTix.TTF"),
                                   (float)(ct.SubtitleFont.Size * adj_dpi_x * fFontSizeRatio * sFontSizeRatio));

                        Log4NetUtil.LogMessageToFile(LogLevel.Info, "Use Windows 10 Font[MALGUN]");
                    }

                    pbsb = new PdfSolidBrush(new PdfRGBColor(ct.SubtitleFontColor.R, ct.SubtitleFontColor.G, ct.SubtitleFontColor.B));

                    PdfTrueTypeFont pfsg = null;
                    PdfBrush pbsg = null;
                    var psgFontStyle = System.Drawing.FontStyle.Regular;
                    if (ct.SubtitleGroupFont.Bold)
                        psgFontStyle = psgFontStyle | System.Drawing.FontStyle.Bold;
                    if (ct.SubtitleGroupFont.Underline)
                        psgFontStyle = psgFontStyle | System.Drawing.FontStyle.Underline;

                    // Font for full-width level-1 group rows. It omits sFontSizeRatio, which makes
                    // no difference while that factor is 1.
                    pfsg = new PdfTrueTypeFont(new System.Drawing.Font(ct.SubtitleGroupFont.FontFamily.Name, (float)(ct.SubtitleGroupFont.Size * adj_dpi_x * fFontSizeRatio), psgFontStyle, GraphicsUnit.Point), true);

                    if (windowsVersion < 6.2 && ct.SubtitleGroupFont.FontFamily.Name.Equals("맑은 고딕"))
                    {
                        //20190108 윈도우 버전이 6.2 미만인 경우 PDF saving 하면서 생기는 글자 겹침 현상 대응부분 추가
                        pfsg = new PdfTrueTypeFont(AppDomain.CurrentDomain.BaseDirectory +
                                                   "font" + Path.DirectorySeparatorChar +
                                                   (ct.SubtitleGroupFont.Bold == true ? "MalgunGothicBold_TelriTix.TTF" : "MalgunGothic_TelriTix.TTF"),
                            (float)(ct.SubtitleGroupFont.Size * adj_dpi_x * fFontSizeRatio));

                        Log4NetUtil.LogMessageToFile(LogLevel.Info, "Use Windows 10 Font[MALGUN]");
                    }
                    pbsg = new PdfSolidBrush(new PdfRGBColor(ct.SubtitleGroupFontColor.R, ct.SubtitleGroupFontColor.G, ct.SubtitleGroupFontColor.B));

                    // One font and brush per article cell, appended in colArticleCell order so
                    // that pcFont[k] and pcBrush[k] match cell k.
                    foreach (ContentsTableArticleCell cac in ct.colArticleCell)
                    {
                        var dfFontStyle = System.Drawing.FontStyle.Regular;
                        if (cac.CellFont.Bold)
                            dfFontStyle = dfFontStyle | System.Drawing.FontStyle.Bold;
                        if (cac.CellFont.Underline)
                            dfFontStyle = dfFontStyle | System.Drawing.FontStyle.Underline;

                        var pFFC = new PdfTrueTypeFont(new System.Drawing.Font(cac.CellFont.FontFamily.Name, (float)(cac.CellFont.Size * adj_dpi_x * fFontSizeRatio * sFontSizeRatio), dfFontStyle, GraphicsUnit.Point), true);

                        if (windowsVersion < 6.2 && cac.CellFont.FontFamily.Name.Equals("맑은 고딕"))
                        {
                            // 윈도우7 PDF 저장시 한글 겹침 현상 대응
                            pFFC = new PdfTrueTypeFont(AppDomain.CurrentDomain.BaseDirectory +
                                                       "font" + Path.DirectorySeparatorChar +
                                                       (cac.CellFont.Bold == true ? "MalgunGothicBold_TelriTix.TTF" : "MalgunGothic_TelriTix.TTF"),
                                (float)(cac.CellFont.Size * adj_dpi_x * fFontSizeRatio * sFontSizeRatio));

                            Log4NetUtil.LogMessageToFile(LogLevel.Info, "Use Windows 10 Font[MALGUN]");
                        }

                        // Default brush for the cell, replaced below when the cell's format holds
                        // a subtitle placeholder.
                        var dfbrush = new PdfSolidBrush(new PdfRGBColor(cac.CellTextColor.R, cac.CellTextColor.G, cac.CellTextColor.B));


                        // A cell whose text format holds a subtitle placeholder takes the subtitle
                        // font and colour instead of its own. %%SubtitleGroup%% is tested first,
                        // so a format holding both placeholders uses the group style.
                        if (cac.CellTextFormat.Contains("%%SubtitleGroup%%") || cac.CellTextFormat.Contains("%%Subtitle%%"))
                        {
                            if (cac.CellTextFormat.Contains("%%SubtitleGroup%%"))
                            {
                                dfFontStyle = System.Drawing.FontStyle.Regular;
                                if (ct.SubtitleGroupFont.Bold)
                                    dfFontStyle = dfFontStyle | System.Drawing.FontStyle.Bold;
                                if (ct.SubtitleGroupFont.Underline)
                                    dfFontStyle = dfFontStyle | System.Drawing.FontStyle.Underline;

                                pFFC = new PdfTrueTypeFont(new System.Drawing.Font(ct.SubtitleGroupFont.FontFamily.Name, (float)(ct.SubtitleGroupFont.Size * adj_dpi_x * fFontSizeRatio * sFontSizeRatio), dfFontStyle, GraphicsUnit.Point), true);
                                if (windowsVersion < 6.2 && ct.SubtitleGroupFont.FontFamily.Name.Equals("맑은 고딕"))
                                {
                                    // 윈도우7 PDF 저장시 한글 겹침 현상 대응
                                    pFFC = new PdfTrueTypeFont(AppDomain.CurrentDomain.BaseDirectory +
                                                               "font" + Path.DirectorySeparatorChar +
                                                               (ct.SubtitleGroupFont.Bold == true ? "MalgunGothicBold_TelriTix.TTF" : "MalgunGothic_TelriTix.TTF"),
                                        (float)(ct.SubtitleGroupFont.Size * adj_dpi_x * fFontSizeRatio * sFontSizeRatio));

                                    Log4NetUtil.LogMessageToFile(LogLevel.Info, "Use Windows 10 Font[MALGUN]");
                                }
                                pcFont.Add(pFFC);
                                pcBrush.Add(new PdfSolidBrush(new PdfRGBColor(ct.SubtitleGroupFontColor.R, ct.SubtitleGroupFontColor.G, ct.SubtitleGroupFontColor.B)));
                            }
                            else
                            {
                                dfFontStyle = System.Drawing.FontStyle.Regular;
                                if (ct.SubtitleFont.Bold)
                                    dfFontStyle = dfFontStyle | System.Drawing.FontStyle.Bold;
                                if (ct.SubtitleFont.Underline)
                                    dfFontStyle = dfFontStyle | System.Drawing.FontStyle.Underline;

                                pFFC = new PdfTrueTypeFont(new System.Drawing.Font(ct.SubtitleFont.FontFamily.Name, (float)(ct.SubtitleFont.Size * adj_dpi_x * fFontSizeRatio * sFontSizeRatio), dfFontStyle, GraphicsUnit.Point), true);
                                if (windowsVersion < 6.2 && ct.SubtitleFont.FontFamily.Name.Equals("맑은 고딕"))
                                {
                                    // 윈도우7 PDF 저장시 한글 겹침 현상 대응
                                    pFFC = new PdfTrueTypeFont(AppDomain.CurrentDomain.BaseDirectory +
                                                               "font" + Path.DirectorySeparatorChar +
                                                               (ct.SubtitleFont.Bold == true ? "MalgunGothicBold_TelriTix.TTF" : "MalgunGothic_TelriTix.TTF"),
                                        (float)(ct.SubtitleFont.Size * adj_dpi_x * fFontSizeRatio * sFontSizeRatio));

                                    Log4NetUtil.LogMessageToFile(LogLevel.Info, "Use Windows 10 Font[MALGUN]");
                                }
                                pcFont.Add(pFFC);
                                pcBrush.Add(new PdfSolidBrush(new PdfRGBColor(ct.SubtitleFontColor.R, ct.SubtitleFontColor.G, ct.SubtitleFontColor.B)));
                            }

                        }
                        else
                        {
                            // Ordinary cells keep their own font and colour.
                            pcFont.Add(pFFC);
                            pcBrush.Add(dfbrush);
                        }                     
                    }
                        
                    PdfPen pcolNum = new PdfPen(PdfBrushes.Transparent, (float)0);

                    // Per-page record of subtitles, keyed by subtitle title. Each value array
                    // holds [0] the grid row where the subtitle starts, [1] its display text, [2]
                    // the colHeader index whose nType equals the subtitle level, [3] the count of
                    // article rows to span, [4] the cell used as a style carrier, [5] null, and
                    // [6] the string format, which is null for full-width rows.
                    Dictionary<string, object[]> dic_sel_subtitle = new Dictionary<string, object[]>();
                    
                    // One pass per PDF page. Each pass adds a page, draws the decorations and then
                    // fills a fresh grid from idx_article onward. A pass ends when the articles
                    // run out or when the next row would overflow the page.
                    while(true)
                    {
                        is_end = false;

                        // All articles are placed, so the loop ends before adding another page. An
                        // empty colScrap therefore adds no page, and the method returns 1, the
                        // initial value of iCurrentPage.
                        if(idx_article >= ct.colScrap.Count)
                        {
                            is_end = true;
                            break;
                        }
                        if (is_end)
                            break;

                        // current_page is a class field, and every drawing call below targets this
                        // new page.
                        current_page = pdoc.Pages.Add(size, new Spire.Pdf.Graphics.PdfMargins());
                        // Subtitle spans do not cross pages. Records are cleared per page, and a
                        // subtitle that started on an earlier page is not repeated at the top of
                        // this one.
                        dic_sel_subtitle.Clear();

                        #region add background panel

                        try
                        {
                            // Background panels are drawn first, so the title, date and grid paint
                            // over them. One try wraps the whole loop, so an exception in one
                            // panel skips all later panels on this page but not the rest of the
                            // page.
                            foreach (ContentsTableBackgroundPanel cbp in ct.listBackPanel)
                            {
                                // The first last-page-only panel ends the loop, so that panel and
                                // every panel listed after it are skipped on every page.
                                if (cbp.bIsLastPageOnly)
                                {
                                    break;
                                }

                                // First-page-only panels appear on page 1 only, and all other
                                // panels appear on every page.
                                if (iCurrentPage == 1 || !cbp.bIsFirstPageOnly)
                                {
                                    // A non-empty image name makes this an image panel; otherwise
                                    // the panel's text contents are drawn.
                                    if (cbp.strBackImageName != "")
                                    {
                                        // Images are looked up in the Image subfolder of the
                                        // current table folder, and a missing file draws nothing.
                                        string path_file = ct.CurTableFolder + Path.DirectorySeparatorChar + "Image" + Path.DirectorySeparatorChar + cbp.strBackImageName;
                                        if (File.Exists(path_file))
                                        {
                                            string image_type = Path.GetExtension(path_file).Replace(".", "");
                                            // The image is opened through System.Drawing only to
                                            // check that it has positive dimensions. The PDF
                                            // drawing then loads the same file again through
                                            // PdfImage.
                                            System.Drawing.Image image = System.Drawing.Image.FromFile(path_file);

                                            if (image != null)
                                            {
                                                int image_width = 0;
                                                int image_height = 0;
 
                                                image_width = image.Width;
                                                image_height = image.Height;

                                                if (image_width > 0 && image_height > 0)
                                                {
                                                    // The panel rectangle is scaled from layout units.
                                                    // With w_ratio 0.6 and h_ratio 0.8, a panel at (100,
                                                    // 50) sized 200×100 is drawn at (60, 40) sized
                                                    // 120×80.
                                                    double x_cord1 = cbp.rtPosition.Left * w_ratio;
                                                    double y_cord1 = cbp.rtPosition.Top * h_ratio;

                                                    double target_width = cbp.rtPosition.Width * w_ratio;
                                                    double target_height = cbp.rtPosition.Height * h_ratio;

                                                    // The image is stretched to the panel box whatever
                                                    // its own aspect ratio.
                                                    current_page.Canvas.DrawImage(PdfImage.FromFile(path_file),
                                                        new RectangleF((float)x_cord1, (float)y_cord1, (float)target_width, (float)target_height));
                                                }
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // The same placeholder substitution is repeated for the
                                        // title, the date line and user items. Date tokens come
                                        // from dt, and edition tokens come from the flags and the
                                        // clock. %%YYYY%% is replaced before %%YY%%, and %%MM%%
                                        // before %%M%%.
                                        string s = cbp.Contents;

                                        s = s.Replace("%%날짜%%", dt.ToString("yyyy년 MM월 dd일"));
                                        s = s.Replace("%%YYYY%%", dt.ToString("yyyy"));
                                        s = s.Replace("%%YY%%", dt.ToString("yy"));
                                        s = s.Replace("%%MM%%", dt.ToString("MM"));
                                        // %%MMM%% is the English abbreviated month. %%M%% and
                                        // %%D%% use the % prefix, so a single specifier is read as
                                        // a custom format and gives 3 rather than 03.
                                        s = s.Replace("%%MMM%%", dt.ToString("MMM", new CultureInfo("en-US")));
                                        s = s.Replace("%%M%%", dt.ToString("%M"));
                                        s = s.Replace("%%DD%%", dt.ToString("dd"));
                                        s = s.Replace("%%D%%", dt.ToString("%d"));
                                        // Weekday tokens: %%요일%% gives the Korean short name
                                        // followed by 요일, %%WEEK%% and %%WK%% the Korean short
                                        // name, %%WE%% the English one and %%WH%% the Japanese
                                        // one.
                                        s = s.Replace("%%요일%%", dt.ToString("ddd요일", new CultureInfo("ko-KR")));
                                        s = s.Replace("%%WEEK%%", dt.ToString("ddd", new CultureInfo("ko-KR")));
                                        s = s.Replace("%%WK%%", dt.ToString("ddd", new CultureInfo("ko-KR")));
                                        s = s.Replace("%%WE%%", dt.ToString("ddd", new CultureInfo("en-US")));
                                        s = s.Replace("%%WH%%", dt.ToString("ddd", new CultureInfo("ja-JP")));
                                        // %%JOSUKGA%% picks one of three labels, with gapan_exist
                                        // taking precedence. If gapan_exist is true the label is
                                        // 가판 whatever sukgan_exist is; otherwise sukgan_exist
                                        // chooses between 석간 and 조간.
                                        if (gapan_exist)
                                        {
                                            s = s.Replace("%%JOSUKGA%%", "가판");
                                        }
                                        else
                                        {
                                            if (sukgan_exist)
                                            {
                                                s = s.Replace("%%JOSUKGA%%", "석간");
                                            }
                                            else
                                            {
                                                s = s.Replace("%%JOSUKGA%%", "조간");
                                            }
                                        }

                                        // %%JOSUK%% ignores gapan_exist and has only two labels.
                                        if (sukgan_exist)
                                        {
                                            s = s.Replace("%%JOSUK%%", "석간");
                                        }
                                        else
                                        {
                                            s = s.Replace("%%JOSUK%%", "조간");
                                        }
                                        
                                        // The _T tokens follow the local clock, not dt. Before
                                        // 12:00 both become 조간, and from 12:00 to 16:59 both
                                        // become 석간. From 17:00, %%JOSUKGA_T%% becomes 가판 while
                                        // %%JOSUK_T%% stays 석간. At 14:30 the hour is 14, so both
                                        // become 석간.
                                        int hour = DateTime.Now.Hour;
                                        if (hour < 12)
                                        {
                                            s = s.Replace("%%JOSUKGA_T%%", "조간");
                                        }
                                        else if (hour < 17)
                                        {
                                            s = s.Replace("%%JOSUKGA_T%%", "석간");
                                        }
                                        else
                                        {
                                            s = s.Replace("%%JOSUKGA_T%%", "가판");
                                        }
                                        if (hour < 12)
                                        {
                                            s = s.Replace("%%JOSUK_T%%", "조간");
                                        }
                                        else
                                        {
                                            s = s.Replace("%%JOSUK_T%%", "석간");
                                        }
                                        // 0, 1 and 2 stand for left, center and right; justified
                                        // or any other alignment falls back to 0.
                                        var iAlign = 0;

                                        if (cbp.ContentsAlign == TextAlignment.Right)
                                            iAlign = 2;
                                        else if (cbp.ContentsAlign == TextAlignment.Center)
                                            iAlign = 1;

                                        var blnUnderline = false;

                                        if (cbp.ContentsFont.Underline == true)
                                            blnUnderline = true;

                                        Rect rt = new Rect(cbp.rtPosition.Left * w_ratio, cbp.rtPosition.Top * h_ratio, cbp.rtPosition.Width * w_ratio, cbp.rtPosition.Height * h_ratio);
                                        // rtf is the page-unit rectangle used for both the panel
                                        // box and its text.
                                        RectangleF rtf = new RectangleF((float)(cbp.rtPosition.Left * w_ratio), (float)(cbp.rtPosition.Top * h_ratio), (float)(cbp.rtPosition.Width * w_ratio), (float)(cbp.rtPosition.Height * h_ratio));

                                        var dfFontStyle = System.Drawing.FontStyle.Regular;
                                        if (cbp.ContentsFont.Bold == true)
                                            dfFontStyle = dfFontStyle | System.Drawing.FontStyle.Bold;

                                        if (blnUnderline == true)
                                            dfFontStyle = dfFontStyle | System.Drawing.FontStyle.Underline;

                                        // The panel text font is scaled like every other font,
                                        // with the same older-system substitution.
                                        var pdfFont = new PdfTrueTypeFont(new System.Drawing.Font(cbp.ContentsFont.FontFamily.Name, (float)(cbp.ContentsFont.Size * adj_dpi_x * fFontSizeRatio * sFontSizeRatio), dfFontStyle, GraphicsUnit.Point), true);
                                        if (windowsVersion < 6.2 && cbp.ContentsFont.FontFamily.Name.Equals("맑은 고딕"))
                                        {
                                            // 윈도우7 PDF 저장시 한글 겹침 현상 대응
                                            pdfFont = new PdfTrueTypeFont(AppDomain.CurrentDomain.BaseDirectory +
                                                                      "font" + Path.DirectorySeparatorChar +
                                                                       (cbp.ContentsFont.Bold == true ? "MalgunGothicBold_TelriTix.TTF" : "MalgunGothic_TelriTix.TTF"),
                                                (float)(cbp.ContentsFont.Size * adj_dpi_x * fFontSizeRatio * sFontSizeRatio));

                                            Log4NetUtil.LogMessageToFile(LogLevel.Info, "Use Windows 10 Font[MALGUN]");
                                        }

                                        // The panel border width is the raw Bottom thickness, not
                                        // scaled by adj_dpi_x or h_per, and the fill is opaque
                                        // whatever the background alpha.
                                        PdfPen p = new PdfPen(new PdfSolidBrush(new PdfRGBColor(cbp.PanelBorderColor.R, cbp.PanelBorderColor.G, cbp.PanelBorderColor.B)), (float)(cbp.PanelBorderThickness.Bottom));
                                        PdfBrush b = new PdfSolidBrush(new PdfRGBColor(cbp.PanelBackGroundColor.R, cbp.PanelBackGroundColor.G, cbp.PanelBackGroundColor.B));
                                        current_page.Canvas.DrawRectangle(p, b, rtf);

                                        if (s != "")
                                        {
                                            // Enum.Parse reads the 0/1/2 code back into an
                                            // alignment, taking the digit string as the
                                            // PdfTextAlignment member with that numeric value.
                                            // Text wraps at any character.
                                            current_page.Canvas.DrawString(s, pdfFont,
                                                new PdfSolidBrush(new PdfRGBColor(System.Drawing.Color.FromArgb(cbp.ContentsColor.R, cbp.ContentsColor.G, cbp.ContentsColor.B))),
                                                rtf, new PdfStringFormat((PdfTextAlignment)Enum.Parse(typeof(PdfTextAlignment), iAlign.ToString()))
                                                {
                                                    WordWrap = PdfWordWrapType.Character, LineLimit = false
                                                });
                                        }
                                    }
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            // Failures are only written to the trace, so the rest of the page
                            // still gets drawn.
                            Trace.WriteLine(ex.Message);
                        }

                        #endregion

                        // Two running heights in different units. offset_tb is in page units and
                        // is compared with the page bottom. fRealOffsetTB adds raw layout heights
                        // and is scaled only when the grid's start point is computed. Both restart
                        // at 0 on every page.
                        double offset_tb = 0;
                        float fRealOffsetTB = 0;

                        #region add main title

                        try
                        {
                            // The title appears on page 1 and, unless MainTitleFirstPageOnly is
                            // set, on later pages. A height of 0 draws nothing and reserves no
                            // space.
                            if (iCurrentPage == 1 || !ct.MainTitleFirstPageOnly)
                            {
                                if (ct.MainTitleHeight > 0)
                                {
                                    // Space is reserved for the full title height whatever the
                                    // length of the text.
                                    offset_tb += ct.MainTitleHeight * h_ratio;
                                    fRealOffsetTB += (float)ct.MainTitleHeight;

                                    // The title text may use the same tokens as panel text.
                                    string s = ct.MainTitleText;

                                    /* 콘텐츠 분류에 #### 날짜 표시 변경 */
                                    s = s.Replace("%%날짜%%", dt.ToString("yyyy년 MM월 dd일"));
                                    s = s.Replace("%%YYYY%%", dt.ToString("yyyy"));
                                    s = s.Replace("%%YY%%", dt.ToString("yy"));
                                    s = s.Replace("%%MM%%", dt.ToString("MM"));
                                    s = s.Replace("%%MMM%%", dt.ToString("MMM", new CultureInfo("en-US")));
                                    s = s.Replace("%%M%%", dt.ToString("%M"));
                                    s = s.Replace("%%DD%%", dt.ToString("dd"));
                                    s = s.Replace("%%D%%", dt.ToString("%d"));
                                    s = s.Replace("%%요일%%", dt.ToString("ddd요일", new CultureInfo("ko-KR")));
                                    s = s.Replace("%%WEEK%%", dt.ToString("ddd", new CultureInfo("ko-KR")));
                                    s = s.Replace("%%WK%%", dt.ToString("ddd", new CultureInfo("ko-KR")));
                                    s = s.Replace("%%WE%%", dt.ToString("ddd", new CultureInfo("en-US")));
                                    s = s.Replace("%%WH%%", dt.ToString("ddd", new CultureInfo("ja-JP")));
                                    if (gapan_exist)
                                    {
                                        s = s.Replace("%%JOSUKGA%%", "가판");
                                    }
                                    else
                                    {
                                        if (sukgan_exist)
                                        {
                                            s = s.Replace("%%JOSUKGA%%", "석간");
                                        }
                                        else
                                        {
                                            s = s.Replace("%%JOSUKGA%%", "조간");
                                        }
                                    }

                                    if (sukgan_exist)
                                    {
                                        s = s.Replace("%%JOSUK%%", "석간");
                                    }
                                    else
                                    {
                                        s = s.Replace("%%JOSUK%%", "조간");
                                    }

                                    int hour = DateTime.Now.Hour;
                                    if (hour < 12)
                                    {
                                        s = s.Replace("%%JOSUKGA_T%%", "조간");
                                    }
                                    else if (hour < 17)
                                    {
                                        s = s.Replace("%%JOSUKGA_T%%", "석간");
                                    }
                                    else
                                    {
                                        s = s.Replace("%%JOSUKGA_T%%", "가판");
                                    }
                                    if (hour < 12)
                                    {
                                        s = s.Replace("%%JOSUK_T%%", "조간");
                                    }
                                    else
                                    {
                                        s = s.Replace("%%JOSUK_T%%", "석간");
                                    }

                                    // For one specific strID value, the literal 조석간 in the title
                                    // is also narrowed by the current hour, using the same 12 and
                                    // 17 o'clock cut-offs as %%JOSUKGA_T%%.
                                    if (window.ui.strID == "bizinfo")
                                    {
                                        if (hour < 12)
                                        { s = s.Replace("조석간", "조간"); }
                                        else if (hour < 17)
                                        { s = s.Replace("조석간", "석간"); }
                                        else
                                        { s = s.Replace("조석간", "가판"); }
                                    }
                                    // Three separate codes follow: text alignment inside the box,
                                    // the box's horizontal place across the page, and vertical
                                    // alignment inside the box.
                                    int iTxtAlign = 0;
                                    if (ct.MainTitleTextAlign == TextAlignment.Right)
                                        iTxtAlign = 2;
                                    else if (ct.MainTitleTextAlign == TextAlignment.Center)
                                        iTxtAlign = 1;

                                    int iParaAlign = 0;
                                    if (ct.MainTitleHAlign == System.Windows.HorizontalAlignment.Center)
                                        iParaAlign = 1;
                                    else if (ct.MainTitleHAlign == System.Windows.HorizontalAlignment.Right)
                                        iParaAlign = 2;

                                    int iVAlign = 0;
                                    if (ct.MainTitleVAlign == System.Windows.VerticalAlignment.Center)
                                        iVAlign = 1;
                                    else if (ct.MainTitleVAlign == System.Windows.VerticalAlignment.Bottom)
                                        iVAlign = 2;

                                    // Underline comes from MainTitleTxtDeco being "1"; only the
                                    // Bold flag of the title font itself is read.
                                    bool blnUnderline = false;
                                    if (ct.MainTitleTxtDeco == "1")
                                        blnUnderline = true;

                                    // Left placement keeps the left margin as the box's x in the
                                    // 0-1000 space.
                                    double marginLeft = ct.MainTitleMargin.Left;

                                    // Centred, the box sits midway between the margins: with
                                    // margins 50 and 50 and width 400, (1000 - 50 - 50 - 400) / 2
                                    // + 50 = 300. Right placement gives 1000 - 400 - 50 = 550, so
                                    // the box ends at the right margin.
                                    if (iParaAlign == 1)
                                        marginLeft = ((1000d - ct.MainTitleMargin.Left - ct.MainTitleMargin.Right - ct.MainTitleSize.Width) / 2d) + ct.MainTitleMargin.Left;
                                    else if (iParaAlign == 2)
                                        marginLeft = 1000d - ct.MainTitleSize.Width - ct.MainTitleMargin.Right;

                                    // The box's y is the title's top margin alone. Its size comes
                                    // from MainTitleSize, while MainTitleHeight only reserves
                                    // vertical space for the table.
                                    RectangleF rtf = new RectangleF((float)(marginLeft * w_ratio), (float)(ct.MainTitleMargin.Top * h_ratio),
                                        (float)(ct.MainTitleSize.Width * w_ratio),
                                        (float)(ct.MainTitleSize.Height * h_ratio));

                                    var dfFontStyle = System.Drawing.FontStyle.Regular;
                                    if (ct.MainTitleFont.Bold == true)
                                        dfFontStyle = dfFontStyle | System.Drawing.FontStyle.Bold;

                                    if (blnUnderline == true)
                                        dfFontStyle = dfFontStyle | System.Drawing.FontStyle.Underline;

                                    // Text alignment inside the box is set apart from the box
                                    // placement. The defaults are left and top, changed only for
                                    // center/right and middle/bottom.
                                    var pStrF = new PdfStringFormat(PdfTextAlignment.Left, PdfVerticalAlignment.Top);
                                    if (iTxtAlign == 1) pStrF.Alignment = PdfTextAlignment.Center;
                                    else if (iTxtAlign == 2) pStrF.Alignment = PdfTextAlignment.Right;

                                    if (iVAlign == 1) pStrF.LineAlignment = PdfVerticalAlignment.Middle;
                                    else if (iVAlign == 2) pStrF.LineAlignment = PdfVerticalAlignment.Bottom;

                                    pStrF.WordWrap = PdfWordWrapType.Character;
                                    pStrF.LineLimit = false;

                                    var pdfFont = new PdfTrueTypeFont(new System.Drawing.Font(ct.MainTitleFont.FontFamily.Name, (float)(ct.MainTitleFont.Size * adj_dpi_x * fFontSizeRatio * sFontSizeRatio), dfFontStyle, GraphicsUnit.Point), true);

                                    if (windowsVersion < 6.2 && ct.MainTitleFont.FontFamily.Name.Equals("맑은 고딕"))
                                    {
                                        // 윈도우7 PDF 저장시 한글 겹침 현상 대응
                                        pdfFont = new PdfTrueTypeFont(AppDomain.CurrentDomain.BaseDirectory +
                                                   "font" + Path.DirectorySeparatorChar +
                                                   (ct.MainTitleFont.Bold == true ? "MalgunGothicBold_TelriTix.TTF" : "MalgunGothic_TelriTix.TTF"),
                                              (float)(ct.MainTitleFont.Size * adj_dpi_x * fFontSizeRatio * sFontSizeRatio));

                                        Log4NetUtil.LogMessageToFile(LogLevel.Info, "Use Windows 10 Font[MALGUN]");
                                    }
                                    // The text colour is opaque, since the font colour's alpha is
                                    // dropped.
                                    PdfBrush pdfBrush = new PdfSolidBrush(new PdfRGBColor(System.Drawing.Color.FromArgb(ct.MainTitleFontColor.R, ct.MainTitleFontColor.G, ct.MainTitleFontColor.B)));
                                    current_page.Canvas.DrawString(s, pdfFont, pdfBrush, rtf, pStrF);
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            Trace.WriteLine(ex.Message);
                        }

                        #endregion

                        #region add date

                        try
                        {
                            // The date line reserves DateHeight whenever it is shown, even when
                            // DateFormat is empty. Its box is placed below the full main-title
                            // height even on pages where the title is not drawn.
                            if (iCurrentPage == 1 || !ct.DateFirstPageOnly)
                            {
                                double h_title = ct.MainTitleHeight * h_ratio;
                                offset_tb += ct.DateHeight * h_ratio;
                                fRealOffsetTB += (float)ct.DateHeight;

                                string s = ct.DateFormat;

                                /* 콘텐츠 분류에 #### 날짜 표시 변경 */
                                s = s.Replace("%%날짜%%", dt.ToString("yyyy년 MM월 dd일"));
                                s = s.Replace("%%YYYY%%", dt.ToString("yyyy"));
                                s = s.Replace("%%YY%%", dt.ToString("yy"));
                                s = s.Replace("%%MM%%", dt.ToString("MM"));
                                s = s.Replace("%%MMM%%", dt.ToString("MMM", new CultureInfo("en-US")));
                                s = s.Replace("%%M%%", dt.ToString("%M"));
                                s = s.Replace("%%DD%%", dt.ToString("dd"));
                                s = s.Replace("%%D%%", dt.ToString("%d"));
                                s = s.Replace("%%요일%%", dt.ToString("ddd요일", new CultureInfo("ko-KR")));
                                s = s.Replace("%%WEEK%%", dt.ToString("ddd", new CultureInfo("ko-KR")));
                                s = s.Replace("%%WK%%", dt.ToString("ddd", new CultureInfo("ko-KR")));
                                s = s.Replace("%%WE%%", dt.ToString("ddd", new CultureInfo("en-US")));
                                s = s.Replace("%%WH%%", dt.ToString("ddd", new CultureInfo("ja-JP")));
                                if (gapan_exist)
                                {
                                    s = s.Replace("%%JOSUKGA%%", "가판");
                                }
                                else
                                {
                                    if (sukgan_exist)
                                    {
                                        s = s.Replace("%%JOSUKGA%%", "석간");
                                    }
                                    else
                                    {
                                        s = s.Replace("%%JOSUKGA%%", "조간");
                                    }
                                }

                                if (sukgan_exist)
                                {
                                    s = s.Replace("%%JOSUK%%", "석간");
                                }
                                else
                                {
                                    s = s.Replace("%%JOSUK%%", "조간");
                                }

                                int hour = DateTime.Now.Hour;
                                if (hour < 12)
                                {
                                    s = s.Replace("%%JOSUKGA_T%%", "조간");
                                }
                                else if (hour < 17)
                                {
                                    s = s.Replace("%%JOSUKGA_T%%", "석간");
                                }
                                else
                                {
                                    s = s.Replace("%%JOSUKGA_T%%", "가판");
                                }
                                if (hour < 12)
                                {
                                    s = s.Replace("%%JOSUK_T%%", "조간");
                                }
                                else
                                {
                                    s = s.Replace("%%JOSUK_T%%", "석간");
                                }

                                int iTxtAlign = 0;
                                if (ct.DateTextAlign == TextAlignment.Center)
                                    iTxtAlign = 1;
                                else if (ct.DateTextAlign == TextAlignment.Right)
                                    iTxtAlign = 2;

                                int iParaAlign = 0;
                                if (ct.DateHAlign == System.Windows.HorizontalAlignment.Center)
                                    iParaAlign = 1;
                                else if (ct.DateHAlign == System.Windows.HorizontalAlignment.Right)
                                    iParaAlign = 2;

                                int iVAlign = 0;
                                if (ct.DateVAlign == System.Windows.VerticalAlignment.Center)
                                    iVAlign = 1;
                                else if (ct.DateVAlign == System.Windows.VerticalAlignment.Bottom)
                                    iVAlign = 2;

                                bool blnUnderline = false;
                                if (ct.DateTxtDeco == "1")
                                    blnUnderline = true;

                                // Same placement formula as the title, using the date margins and
                                // size.
                                double marginLeft = ct.DateMargin.Left;

                                if (iParaAlign == 1)
                                    marginLeft = ((1000d - ct.DateMargin.Left - ct.DateMargin.Right - ct.DateSize.Width) / 2d) + ct.DateMargin.Left;
                                else if (iParaAlign == 2)
                                    marginLeft = 1000d - ct.DateSize.Width - ct.DateMargin.Right;

                                // y is DateMargin.Top scaled plus the scaled title height; with
                                // h_ratio 0.8, a title height of 60 and a date margin of 10 give
                                // 48 + 8 = 56.
                                RectangleF rtf = new RectangleF(
                                    (float)(marginLeft * w_ratio),
                                    (float)(ct.DateMargin.Top * h_ratio + h_title),
                                    (float)(ct.DateSize.Width * w_ratio),
                                    (float)(ct.DateSize.Height * h_ratio));


                                var dfFontStyle = System.Drawing.FontStyle.Regular;
                                if (ct.DateFont.Bold == true)
                                    dfFontStyle = dfFontStyle | System.Drawing.FontStyle.Bold;

                                if (blnUnderline == true)
                                    dfFontStyle = dfFontStyle | System.Drawing.FontStyle.Underline;

                                var pStrF = new PdfStringFormat(PdfTextAlignment.Left, PdfVerticalAlignment.Top);
                                if (iTxtAlign == 1) pStrF.Alignment = PdfTextAlignment.Center;
                                else if (iTxtAlign == 2) pStrF.Alignment = PdfTextAlignment.Right;

                                if (iVAlign == 1) pStrF.LineAlignment = PdfVerticalAlignment.Middle;
                                else if (iVAlign == 2) pStrF.LineAlignment = PdfVerticalAlignment.Bottom;

                                pStrF.WordWrap = PdfWordWrapType.Character;
                                pStrF.LineLimit = false;

                                var pdfFont = new PdfTrueTypeFont(new System.Drawing.Font(ct.DateFont.FontFamily.Name, (float)(ct.DateFont.Size * adj_dpi_x * fFontSizeRatio * sFontSizeRatio), dfFontStyle, GraphicsUnit.Point), true);

                                if (windowsVersion < 6.2 && ct.DateFont.FontFamily.Name.Equals("맑은 고딕"))
                                {
                                    // 윈도우7 PDF 저장시 한글 겹침 현상 대응
                                    pdfFont = new PdfTrueTypeFont(AppDomain.CurrentDomain.BaseDirectory +
                                               "font" + Path.DirectorySeparatorChar +
                                               (ct.DateFont.Bold == true ? "MalgunGothicBold_TelriTix.TTF" : "MalgunGothic_TelriTix.TTF"),
                                          (float)(ct.DateFont.Size * adj_dpi_x * fFontSizeRatio * sFontSizeRatio));

                                    Log4NetUtil.LogMessageToFile(LogLevel.Info, "Use Windows 10 Font[MALGUN]");
                                }
                                PdfBrush pdfBrush = new PdfSolidBrush(new PdfRGBColor(System.Drawing.Color.FromArgb(ct.DateFontColor.R, ct.DateFontColor.G, ct.DateFontColor.B)));
                                current_page.Canvas.DrawString(s, pdfFont, pdfBrush, rtf, pStrF);
                            }
                        }
                        catch (Exception ex)
                        {
                            Trace.WriteLine(ex.Message);
                        }

                        #endregion

                        #region Add Table

                        // The lowest point rows may reach is the page height minus the scaled
                        // bottom margin. For a page 800 high with h_ratio 0.8 and a bottom margin
                        // of 50, rows may extend down to 760.
                        double yPositionTable = ct.TableMargin.Bottom * h_ratio;
                        yPositionTable = size.Height - yPositionTable;
                        // The table's top margin joins the title and date heights, so offset_tb
                        // now marks the top of the grid in page units.
                        offset_tb = offset_tb + ct.TableMargin.Top * h_ratio;

                        // Only columns that are neither hidden nor zero-width become grid columns.
                        // Article cells are placed by position k, so colArticleCell is expected to
                        // line up with these visible columns.
                        List<ContentsTableColumnHeader> visibleHeaders = new List<ContentsTableColumnHeader>();
                        foreach (ContentsTableColumnHeader header in ct.colHeader.ToList())
                        {                            
                            if (!header.HeaderHide && header.HeaderWidth != 0)
                                visibleHeaders.Add(header);
                        }    

                        PdfGrid pdfGrid = new PdfGrid();
                        // One padding applies to every cell. Its left and right parts are
                        // subtracted from the column width when text is shortened with an
                        // ellipsis.
                        pdfGrid.Style.CellPadding = new PdfPaddings(2, 1, 2, 1);

                        // The column count is fixed to the visible headers, and every row added
                        // later has that many cells.
                        pdfGrid.Columns.Add(visibleHeaders.Count);                            //20191010
                        int icol = 0;
                        foreach (ContentsTableColumnHeader d in visibleHeaders)
                        {
                            // Column width in page units: a header width of 120 with w_ratio 0.6
                            // becomes 72.
                            pdfGrid.Columns[icol].Width = (float)(d.HeaderWidth * w_ratio * 1);
                            icol++;
                        }

                        // Stays true until the first subtitle or article pass on the page. The
                        // first data row takes the outer top pen pt instead of a separator line.
                        bool bFirstRow = true;

                        // Type of the row added last. It picks the top border of the next row so
                        // that the border matches the previous row's bottom.
                        EPrevType nPrevType = EPrevType.None;

                        // Set when a spanned subtitle's placeholder cell is recorded instead of
                        // drawn, which causes the temporary row to be removed.
                        bool added_article = false;
                        // Number of header rows on this page, 0 or 1. It is compared with subtitle
                        // start rows to detect a subtitle that sits directly under the header.
                        int header_line = 0;

                        #region add header

                        if (ct.HeaderVisible)
                        {
                            if (iCurrentPage == 1 || !ct.HeaderFirstPageOnly)
                            {
                                // The header appears on page 1 and, unless HeaderFirstPageOnly is
                                // set, on every later page.
                                offset_tb += ct.HeaderHeight * h_ratio;

                                // If even the header does not fit, the page keeps its panels,
                                // title and date but gets no grid. The outer loop then moves on to
                                // a new page without consuming any article.
                                if (offset_tb > yPositionTable)
                                {
                                    iCurrentPage++;
                                    continue;
                                }

                                // The header row is the grid's first row, index 0, so header_line
                                // (1) equals the index of the first row under it.
                                var rowH = pdfGrid.Rows.Add();
                                rowH.Height = (float)(ct.HeaderHeight * h_ratio);
                                rowH.Style.BackgroundBrush = phb;

                                int idx_header = 0;
                                foreach (ContentsTableColumnHeader header in visibleHeaders)
                                {
                                    // Lookups use the header's position in the full colHeader
                                    // list, because phFont and phBrush were built over all
                                    // headers, hidden ones included.
                                    rowH.Cells[idx_header].Style.Font = phFont[ct.colHeader.IndexOf(header)];
                                    rowH.Cells[idx_header].Style.TextBrush = phBrush[ct.colHeader.IndexOf(header)];

                                    // Header text is centered both ways unless the header asks for
                                    // left/right or top/bottom.
                                    var psH = new PdfStringFormat(PdfTextAlignment.Center, PdfVerticalAlignment.Middle);
                                    if (header.HeaderHAlign == System.Windows.HorizontalAlignment.Left)
                                        psH.Alignment = PdfTextAlignment.Left;
                                    else if (header.HeaderHAlign == System.Windows.HorizontalAlignment.Right)
                                        psH.Alignment = PdfTextAlignment.Right;

                                    if (header.HeaderVAlign == System.Windows.VerticalAlignment.Top)
                                        psH.LineAlignment = PdfVerticalAlignment.Top;
                                    else if (header.HeaderVAlign == System.Windows.VerticalAlignment.Bottom)
                                        psH.LineAlignment = PdfVerticalAlignment.Bottom;

                                    rowH.Cells[idx_header].StringFormat = psH;

                                    PdfBorders bdrH = new PdfBorders();
                                    // Outer edges use the table pens and inner edges the header
                                    // separator. The top is the table's top pen and the bottom the
                                    // header bottom line.
                                    if (idx_header == 0)
                                        bdrH.Left = pen;
                                    else
                                        bdrH.Left = phr;

                                    bdrH.Top = pt;

                                    if (idx_header == visibleHeaders.Count - 1)
                                        bdrH.Right = py;
                                    else
                                        bdrH.Right = phr;

                                    bdrH.Bottom = phB;

                                    rowH.Cells[idx_header].Style.Borders = bdrH;
                                    rowH.Cells[idx_header].Value = header.HeaderText;

                                    idx_header++;
                                }

                                nPrevType = EPrevType.Header;
                                header_line++;
                            }
                        }

                        #endregion

                        // The most recently added subtitle or article row. The same-media rule may
                        // clear its bottom borders so that rows with one media name merge
                        // visually.
                        PdfGridRow bottomGridRow = null;
                        // Media name of the previous row on this page. It resets with each page,
                        // so the first row of a page shows its media name unless that name is
                        // empty.
                        string prev_media = "";

                        while (true)
                        {
                            // End of data: the table is closed before leaving the row loop.
                            if (idx_article >= ct.colScrap.Count)
                            {
                                // Every cell of the last row gets the table bottom pen, replacing
                                // whatever bottom it had.
                                var lastRow = pdfGrid.Rows[pdfGrid.Rows.Count - 1];
                                foreach (PdfGridCell cell in lastRow.Cells)
                                {
                                    cell.Style.Borders.Bottom = pm;
                                }

                                is_end = true;
                                break;
                            }

                            // da is the article to place. Both branches below either add a row for
                            // it or break out for a new page.
                            FennevelArticle da = ct.colScrap[idx_article];

                            bool hide_medianame = false;
                            // With EnableSameMediaHide on, consecutive articles with the same
                            // media name hide it on the later rows. Logo images are dropped for
                            // hidden rows too.
                            if (prev_media == da.medianame_table && ct.EnableSameMediaHide)
                            {
                                hide_medianame = true;
                            }
                            else
                            {
                                // prev_media changes only when the name differs, so a run of three
                                // identical names hides the name on the second and third rows.
                                prev_media = da.medianame_table;
                            }

                            // A subtitle article becomes its own full-width row only when its
                            // level is not set to span: level 1 when EnableSpanSubtitleGroup is
                            // off, level 2 when EnableSpanSubtitle is off. Spanned subtitles go
                            // through the article branch instead and end up as row-spanning cells.
                            if (da.ParentArticle.nArticleMode == ArticleMode.SubTitle && (da.se_subtitle.nSubLevel == 1 && !ct.EnableSpanSubtitleGroup ||
                                da.se_subtitle.nSubLevel == 2 && !ct.EnableSpanSubtitle))
                            {
                                // The row height is reserved before the fit check. Level 1 uses
                                // SubtitleGroupHeight, and any other level uses SubtitleHeight.
                                offset_tb += (da.se_subtitle.nSubLevel == 1 ? ct.SubtitleGroupHeight : ct.SubtitleHeight) * h_ratio;

                                // On overflow the table is closed with the bottom pen and the loop
                                // breaks without advancing idx_article, so this subtitle opens the
                                // next page.
                                if (offset_tb > yPositionTable)
                                {
                                    var lastRow = pdfGrid.Rows[pdfGrid.Rows.Count - 1];
                                    foreach (PdfGridCell cell in lastRow.Cells)
                                    {
                                        cell.Style.Borders.Bottom = pm;
                                    }

                                    iCurrentPage++;
                                    break;
                                }
                                else
                                {
                                    var row = pdfGrid.Rows.Add();
                                    // bottomGridRow now points at the subtitle row, so the
                                    // same-media rule of a following article can reach its bottom
                                    // borders.
                                    bottomGridRow = row;
                                    if (da.se_subtitle.nSubLevel == 1)
                                    {
                                        row.Height = (float)(ct.SubtitleGroupHeight * h_ratio * 1);
                                        row.Style.BackgroundBrush = phB_cc;
                                        // The first cell spans all columns and carries the
                                        // subtitle text, font and brush.
                                        row.Cells[0].ColumnSpan = row.Cells.Count;
                                        row.Cells[0].Style.Font = pfsg;
                                        row.Cells[0].Style.TextBrush = pbsg;


                                        // Subtitle text is centered both ways by default, and the
                                        // layout's own alignment overrides it.
                                        var psFC = new PdfStringFormat(PdfTextAlignment.Center, PdfVerticalAlignment.Middle);
                                        if (ct.SubtitleGroupHAlign == System.Windows.HorizontalAlignment.Left)
                                            psFC.Alignment = PdfTextAlignment.Left;
                                        else if (ct.SubtitleGroupHAlign == System.Windows.HorizontalAlignment.Right)
                                            psFC.Alignment = PdfTextAlignment.Right;

                                        if (ct.SubtitleGroupVAlign == System.Windows.VerticalAlignment.Top)
                                            psFC.LineAlignment = PdfVerticalAlignment.Top;
                                        else if (ct.SubtitleGroupVAlign == System.Windows.VerticalAlignment.Bottom)
                                            psFC.LineAlignment = PdfVerticalAlignment.Bottom;

                                        row.Cells[0].StringFormat = psFC;

                                        PdfBorders bdr = new PdfBorders();
                                        // The first data row on a page takes the table's top pen,
                                        // and later group rows take the group top pen.
                                        if (bFirstRow == true)
                                        {
                                            bFirstRow = false;
                                            bdr.Top = pt;
                                        }
                                        else
                                            bdr.Top = pTop_c;

                                        // Directly after another subtitle row, the top reuses the
                                        // bottom pen of the row just above, so one edge is drawn
                                        // with one pen. That row is Count - 2 because this row is
                                        // already added.
                                        if (nPrevType == EPrevType.Subtitle)
                                        {
                                            bdr.Top = pdfGrid.Rows[pdfGrid.Rows.Count - 2].Cells[0].Style.Borders.Bottom;
                                        }
                                        bdr.Left = pen;
                                        bdr.Right = py;
                                        bdr.Bottom = subtitleGroupBottomLinePen;

                                        row.Cells[0].Style.Borders = bdr;
                                    }
                                    else
                                    {
                                        row.Height = (float)(ct.SubtitleHeight * h_ratio * 1);
                                        row.Style.BackgroundBrush = phB_c;
                                        row.Cells[0].ColumnSpan = row.Cells.Count;
                                        row.Cells[0].Style.Font = pfsb;
                                        row.Cells[0].Style.TextBrush = pbsb;


                                        var psFC = new PdfStringFormat(PdfTextAlignment.Center, PdfVerticalAlignment.Middle);
                                        if (ct.SubtitleHAlign == System.Windows.HorizontalAlignment.Left)
                                            psFC.Alignment = PdfTextAlignment.Left;
                                        else if (ct.SubtitleHAlign == System.Windows.HorizontalAlignment.Right)
                                            psFC.Alignment = PdfTextAlignment.Right;

                                        if (ct.SubtitleVAlign == System.Windows.VerticalAlignment.Top)
                                            psFC.LineAlignment = PdfVerticalAlignment.Top;
                                        else if (ct.SubtitleVAlign == System.Windows.VerticalAlignment.Bottom)
                                            psFC.LineAlignment = PdfVerticalAlignment.Bottom;

                                        row.Cells[0].StringFormat = psFC;

                                        PdfBorders bdr = new PdfBorders();
                                        // Same top rule as for group rows, using the level-2 top
                                        // pen.
                                        if (bFirstRow == true)
                                        {
                                            bFirstRow = false;
                                            bdr.Top = pt;
                                        }
                                        else
                                            bdr.Top = pTop;

                                        if (nPrevType == EPrevType.Subtitle)
                                        {
                                            bdr.Top = pdfGrid.Rows[pdfGrid.Rows.Count - 2].Cells[0].Style.Borders.Bottom;
                                        }
                                        bdr.Left = pen;
                                        bdr.Right = py;
                                        bdr.Bottom = subtitleBottomLinePen;

                                        row.Cells[0].Style.Borders = bdr;
                                    }

                                    // The group format fills %%SubtitleGroup%% and the subtitle
                                    // format fills %%Subtitle%%, each with the parent article's
                                    // title. For example, format "[%%Subtitle%%]" and title
                                    // "Economy" give "[Economy]".
                                    string subtitleText = "";

                                    if (da.se_subtitle.nSubLevel == 1)
                                    {
                                        subtitleText = ct.SubtitleGroupFormat;
                                        subtitleText = subtitleText.Replace("%%SubtitleGroup%%", da.ParentArticle.strTitle);
                                    }                                    
                                    else
                                    {
                                        subtitleText = ct.SubtitleFormat;
                                        subtitleText = subtitleText.Replace("%%Subtitle%%", da.ParentArticle.strTitle);
                                    }

                                    bool is_image = false;
                                    // Only level-2 subtitles may be shown as an image, looked up
                                    // by their formatted text in the table's Image folder. A
                                    // missing file or a load failure falls back to text.
                                    if (da.se_subtitle.nSubLevel == 2 && ct.GetSubtitleImage(subtitleText) != "")
                                    {
                                        string path_image = ct.CurTableFolder + Path.DirectorySeparatorChar + "Image" + Path.DirectorySeparatorChar + ct.GetSubtitleImage(subtitleText);
                                        if (File.Exists(path_image))
                                        {
                                            try
                                            {
                                                var image = PdfImage.FromFile(path_image);
                                                is_image = true;

                                                // The image is scaled to the row height keeping its
                                                // aspect ratio: a 100×40 image in a 20-high row gets
                                                // zoom 0.5 and is drawn 50×20.
                                                float zoom_ratio = row.Height / image.Height;
                                                float img_width = image.Width * zoom_ratio;
                                                float img_height = image.Height * zoom_ratio;

                                                PdfGridCellContentList temp_list = new PdfGridCellContentList();
                                                PdfGridCellContent temp_ctnt = new PdfGridCellContent();
                                                temp_ctnt.Image = image;
                                                temp_ctnt.ImageSize = new System.Drawing.SizeF(img_width, img_height);

                                                temp_list.List.Add(temp_ctnt);
                                                row.Cells[0].Value = temp_list;
                                            }
                                            catch (Exception ex)
                                            {
                                                Trace.WriteLine(ex.Message);
                                            }
                                        }
                                    }

                                    // Text is used whenever no image was placed.
                                    if (is_image == false)
                                    {
                                        row.Cells[0].Value = subtitleText;
                                    }

                                    // Full-width subtitles are recorded with span count 0 and a
                                    // null string format, and post-processing uses only their row
                                    // index to adjust the top border. A title already recorded on
                                    // this page is not added again.
                                    if (dic_sel_subtitle.Keys.Contains(da.ParentArticle.strTitle) == false)
                                    {
                                        dic_sel_subtitle.Add(da.ParentArticle.strTitle, new object[] { pdfGrid.Rows.Count - 1, subtitleText, ct.colHeader.FindIndex(x => x.nType.Equals(da.se_subtitle.nSubLevel)), 0, row.Cells[0], null, null });
                                    }

                                    idx_article++;
                                    nPrevType = EPrevType.Subtitle;
                                    continue;
                                }
                            }
                            else
                            {
                                // Article rows reserve ContentsHeight before the fit check. This
                                // includes spanned subtitle articles, whose row is removed again
                                // below.
                                offset_tb += ct.ContentsHeight * h_ratio;

                                // Same overflow handling as for subtitle rows: close the table
                                // with pm and retry this article on the next page.
                                if (offset_tb > yPositionTable)
                                {
                                    var lastRow = pdfGrid.Rows[pdfGrid.Rows.Count - 1];
                                    foreach (PdfGridCell cell in lastRow.Cells)
                                    {
                                        cell.Style.Borders.Bottom = pm;
                                    }

                                    iCurrentPage++;
                                    break;
                                }

                                #region add article row

                                // rowA gets one cell per visible column, and its borders and text
                                // are set cell by cell below.
                                var rowA = pdfGrid.Rows.Add();
                                rowA.Height = (float)(ct.ContentsHeight * h_ratio * 1);
                                // The row fill uses the content brush, and the highlight option
                                // may override it per cell.
                                rowA.Style.BackgroundBrush = pcm;

                                int k = 0;
                                // Span counting: each non-subtitle article row increments the span
                                // count [3] of the most recently recorded subtitle. With at least
                                // two records, a level-2 latest record and EnableSpanSubtitle on,
                                // the nearest earlier level-1 record is incremented too. For a
                                // group G, a subtitle S and then three articles, both spans reach
                                // 3.
                                if (dic_sel_subtitle.Count > 0 && da.bIsSubtitle == false)
                                {
                                    // Where(x => true) is only an enumerable view of the
                                    // dictionary. Count, Last and ElementAt walk it in enumeration
                                    // order, and the last element is treated as the subtitle
                                    // recorded most recently.
                                    var l_ss_gp = dic_sel_subtitle.Where(x => true);
                                    if (l_ss_gp.Count() >= 2)
                                    {
                                        // Level lookups find the subtitle article by title in
                                        // window.scrapData.colSubtitle, and First throws when no
                                        // subtitle carries that title.
                                        FennevelArticle up_sub = window.scrapData.colSubtitle.First(x => x.ParentArticle.strTitle.Equals(l_ss_gp.Last().Key));
                                        for (int inum = l_ss_gp.Count() - 2; inum >= 0; inum--)
                                        {                                               
                                            FennevelArticle ot_sub = window.scrapData.colSubtitle.First(x => x.ParentArticle.strTitle.Equals(l_ss_gp.ElementAt(inum).Key));

                                            // Only a level-1 record before a level-2 one counts,
                                            // and only with EnableSpanSubtitle on;
                                            // EnableSpanSubtitleGroup is not checked here.
                                            if (ct.EnableSpanSubtitle && up_sub.se_subtitle.nSubLevel == 2 && ot_sub.se_subtitle.nSubLevel == 1)
                                            {
                                                l_ss_gp.ElementAt(inum).Value[3] = (int)l_ss_gp.ElementAt(inum).Value[3] + 1;
                                                break;
                                            }
                                        }
                                    }
                                    // The newest record is incremented whatever its level.
                                    l_ss_gp.Last().Value[3] = (int)l_ss_gp.Last().Value[3] + 1;
                                }

                                // Reset for each article and set only when a spanned subtitle cell
                                // records its text.
                                added_article = false;

                                foreach (ContentsTableArticleCell cac in ct.colArticleCell)
                                {
                                    // Cell k of the row takes the font and colour prepared for
                                    // article cell k.
                                    var com = rowA.Cells[k];
                                    com.Style.Font = pcFont[k];
                                    com.Style.TextBrush = pcBrush[k];

                                    // 2023 12 28 콘텐츠 줄 추가
                                    PdfBorders pbd = new PdfBorders();
                                    // Outer edges use the table pens, and inner edges use the
                                    // content separator pen.
                                    if (k == 0)
                                    {
                                        pbd.Left = pen;
                                    }
                                    else
                                        pbd.Left = pcm_ss;
                                    
                                    if (k == ct.colArticleCell.Count - 1)
                                        pbd.Right = py;
                                    else
                                        pbd.Right = pcm_ss;

                                    // bFirstRow is still true for the first data row even after a
                                    // header row, so that row's top is pt rather than the header
                                    // bottom line.
                                    if (bFirstRow == true)
                                    {
                                        pbd.Top = pt;
                                    }
                                    else
                                    {
                                        // The top edge matches the row above: the header bottom
                                        // line after a header, that subtitle row's bottom pen
                                        // after a full-width subtitle, and the content row line
                                        // after another article row. A None type gives a
                                        // transparent top.
                                        switch (nPrevType)
                                        {
                                            case EPrevType.Header:
                                                pbd.Top = phB;
                                                break;

                                            case EPrevType.Subtitle:
                                                pbd.Top = pdfGrid.Rows[pdfGrid.Rows.Count - 2].Cells[0].Style.Borders.Bottom;
                                                break;

                                            case EPrevType.Content:
                                                {
                                                    // When both same-media options are on and the media
                                                    // name is hidden, the line between this row and the
                                                    // previous one is made transparent. The cell's own
                                                    // top is cleared, and so is cell k's bottom on
                                                    // bottomGridRow when both rows have the same cell
                                                    // count.
                                                    if (ct.EnableSameMediaHide && ct.EnableSameMediaBottomLineHide)
                                                    {
                                                        if (hide_medianame == false)
                                                            pbd.Top = pcsb;
                                                        else
                                                        {
                                                            // A transparent pen 0.01 wide hides the line while
                                                            // the cell still has a border object.
                                                            pbd.Top = new PdfPen(PdfBrushes.Transparent, (float)0.01);
                                                            if (bottomGridRow != null && bottomGridRow.Cells.Count == rowA.Cells.Count)
                                                                bottomGridRow.Cells[k].Style.Borders.Bottom = new PdfPen(PdfBrushes.Transparent, (float)0.01);
                                                        }
                                                    }
                                                    else
                                                        pbd.Top = pcsb;

                                                }
                                                break;

                                            default:
                                                pbd.Top = new PdfPen(PdfBrushes.Transparent, (float)0.01);
                                                break;
                                        }
                                    }
                                    // The bottom is the content row line; the last row on a page
                                    // later gets the table bottom pen instead.
                                    pbd.Bottom = pcsb;
                                    com.Style.Borders = pbd;

                                    // Text is centered both ways by default. Subtitle-placeholder
                                    // cells take only the subtitle's horizontal alignment and stay
                                    // vertically centered.
                                    PdfStringFormat pStrC = new PdfStringFormat(PdfTextAlignment.Center, PdfVerticalAlignment.Middle);
                                    if (cac.CellTextFormat.Contains("%%Subtitle%%") || cac.CellTextFormat.Contains("%%SubtitleGroup%%"))
                                    {
                                        if (cac.CellTextFormat.Contains("%%SubtitleGroup%%"))
                                        {
                                            if (ct.SubtitleGroupHAlign == System.Windows.HorizontalAlignment.Left)
                                                pStrC.Alignment = PdfTextAlignment.Left;
                                            else if (ct.SubtitleGroupHAlign == System.Windows.HorizontalAlignment.Right)
                                                pStrC.Alignment = PdfTextAlignment.Right;
                                        }
                                        else
                                        {
                                            if (ct.SubtitleHAlign == System.Windows.HorizontalAlignment.Left)
                                                pStrC.Alignment = PdfTextAlignment.Left;
                                            else if (ct.SubtitleHAlign == System.Windows.HorizontalAlignment.Right)
                                                pStrC.Alignment = PdfTextAlignment.Right;
                                        }                                        
                                    }
                                    else
                                    {
                                        // Ordinary cells follow their own horizontal and vertical
                                        // alignment.
                                        if (cac.CellHAlign == System.Windows.HorizontalAlignment.Left)
                                            pStrC.Alignment = PdfTextAlignment.Left;
                                        else if (cac.CellHAlign == System.Windows.HorizontalAlignment.Right)
                                            pStrC.Alignment = PdfTextAlignment.Right;
                                        if (cac.CellVAlign == System.Windows.VerticalAlignment.Top)
                                            pStrC.LineAlignment = PdfVerticalAlignment.Top;
                                        else if (cac.CellVAlign == System.Windows.VerticalAlignment.Bottom)
                                            pStrC.LineAlignment = PdfVerticalAlignment.Bottom;

                                    }
                                    // Cells are single-line by default, and a ContentsMaxLine
                                    // above 1 turns on wrapping at any character.
                                    pStrC.LineLimit = true;
                                    pStrC.WordWrap = PdfWordWrapType.None;
                                    if (ct.ContentsMaxLine > 1)
                                    {
                                        pStrC.LineLimit = false;
                                        pStrC.WordWrap = PdfWordWrapType.Character;
                                    }
                                    // This format is also stored in a span record and later copied
                                    // to the row-spanning cell.
                                    com.StringFormat = pStrC;

                                    // cellFormat starts as the cell's template and is rewritten
                                    // step by step into the final text.
                                    var cellFormat = cac.CellTextFormat;
                                    bool bSetLogoImage = false;
                                    var media_logo_file = "";
                                    // %%MEDIA%% becomes either a logo or the media name, and a
                                    // hidden media name is replaced by an empty string.
                                    if (cellFormat.IndexOf("%%MEDIA%%") > -1)
                                    {
                                        if (ct.UseMediaLogo)
                                        {
                                            var media_logo_info = "";
                                            // An empty result means no logo exists for this media
                                            // name and article mode, so the text name is used.
                                            media_logo_info = window.exlogoinfo.GetMediaLogoFilePath(da.ParentArticle.nArticleMode, da.medianame_table);
                                            if (media_logo_info != "")
                                            {
                                                // Logo cells are encoded as
                                                // logofile◆width◆height◆fill mode◆path, with ◆ as
                                                // the separator. GetHashCode on the enum gives its
                                                // numeric value. The whole cell format is replaced,
                                                // so other text in it is dropped.
                                                cellFormat = "logofile◆" + ct.MediaLogoWidth + "◆" + ct.MediaLogoHeight + "◆" + ct.LogoFillMode.GetHashCode() + "◆" + media_logo_info;
                                            }
                                            else
                                            {
                                                if (hide_medianame == false)
                                                    cellFormat = cellFormat.Replace("%%MEDIA%%", da.medianame_table);
                                                else
                                                    cellFormat = cellFormat.Replace("%%MEDIA%%", "");
                                            }
                                        }
                                        else
                                        {
                                            if (hide_medianame == false)
                                                cellFormat = cellFormat.Replace("%%MEDIA%%", da.medianame_table);
                                            else
                                                cellFormat = cellFormat.Replace("%%MEDIA%%", "");
                                        }
                                    }
                                    #region Image Print

                                    try
                                    {
                                        // Only a format that starts with the logo marker is
                                        // treated as a logo, and for a hidden media name the cell
                                        // is left empty.
                                        if (cellFormat.IndexOf("logofile◆") == 0)
                                        {
                                            if (hide_medianame == true)
                                            {
                                                cellFormat = "";
                                            }
                                            else
                                            {
                                                // Exactly five non-empty parts are needed and the
                                                // path part must exist; otherwise no image is
                                                // placed.
                                                var images = cellFormat.Split(new char[] { '◆' }, StringSplitOptions.RemoveEmptyEntries);
                                                if (images.Count() == 5 && File.Exists(images[4]) == true)
                                                {

                                                    media_logo_file = images[4];

                                                    try
                                                    {
                                                        PdfImage media_logo_pdfimage = null;

                                                        if (media_logo_file.Equals("") == false)
                                                        {
                                                            if (File.Exists(media_logo_file) == true)
                                                                media_logo_pdfimage = PdfImage.FromFile(media_logo_file);
                                                        }

                                                        // 사용자에서 지정한 가로, 세로 크기의 비율
                                                        float config_widthPosition = (float)(int.Parse(images[1]) * w_ratio);
                                                        // The configured logo box, scaled into page units.
                                                        float config_heightPosition = (float)(int.Parse(images[2]) * h_ratio);


                                                        // 원본이미지 대비 가로 비율, 세로 비율
                                                        float widthRatio = config_widthPosition / media_logo_pdfimage.Width;
                                                        float heightRatio = config_heightPosition / media_logo_pdfimage.Height;

                                                        // 사용자 설정 가로 대비 가로비율, 세로 대비 세로비율 중 작은 비율을 기준으로 원본이미지에 비율을 곱함
                                                        float ratio = Math.Min(widthRatio, heightRatio);
                                                        // The smaller of the two ratios fits the image
                                                        // inside the box with its aspect ratio kept. A
                                                        // 200×50 image in a 100×40 box has ratios 0.5 and
                                                        // 0.8, so it is drawn 100×25.
                                                        float width = (float)media_logo_pdfimage.Width * ratio;
                                                        float height = (float)media_logo_pdfimage.Height * ratio;

                                                        // pdf 파일 그릴때

                                                        PdfGridCellContentList list = new PdfGridCellContentList();
                                                        PdfGridCellContent content = new PdfGridCellContent();
                                                        content.Image = media_logo_pdfimage;
                                                        content.ImageSize = new System.Drawing.SizeF(width, height);
                                                        list.List.Add(content);
                                                        // The cell value becomes a content list holding the
                                                        // scaled image, and bSetLogoImage skips all text
                                                        // substitution for this cell.
                                                        com.Value = list;
                                                        bSetLogoImage = true;
                                                    }
                                                    catch (Exception innererr)
                                                    {
                                                        Trace.WriteLine(innererr.Message);
                                                        bSetLogoImage = false;
                                                    }
                                                }
                                            }
                                        }
                                    }
                                    catch
                                    {
                                        // Any exception in the logo handling also leaves
                                        // bSetLogoImage false, so the cell goes down the text
                                        // path.
                                        bSetLogoImage = false;
                                    }

                                    #endregion

                                    // Text path, also taken when no logo was placed.
                                    if (bSetLogoImage == false)
                                    {
                                        bool isTitleCell = false;
                                        // isTitleCell enables the highlight text colour below and
                                        // marks the cell as a title cell.
                                        if (cellFormat.CompareTo("%%TITLE%%") == 0 || cellFormat.CompareTo("%%TITLE_LINK%%") == 0)
                                            isTitleCell = true;

                                        // %%TITLE_LINK%% is folded into %%TITLE%% first, so both
                                        // give the article title.
                                        cellFormat = cellFormat.Replace("%%INDEX%%", idx_insert_index.ToString());
                                        cellFormat = cellFormat.Replace("%%TITLE_LINK%%", "%%TITLE%%");
                                        // These tokens take the article's table fields
                                        // (title_table, category_table and the like).
                                        cellFormat = cellFormat.Replace("%%TITLE%%", da.title_table);
                                        cellFormat = cellFormat.Replace("%%CATEGORY%%", da.category_table);
                                        cellFormat = cellFormat.Replace("%%USERMEDIACATEGORY%%", da.UserMediaCategory);
                                        cellFormat = cellFormat.Replace("%%MEDIATYPE_ALIAS%%", da.MediaType_Alias);
                                        // %%LINEBREAK_SUB%% starts a second line with the article
                                        // subtitle. If the format also holds %%ARTICLE_SUBTITLE%%
                                        // and the subtitle is non-empty, the marker becomes CRLF.
                                        // Otherwise everything from the marker to the end is cut,
                                        // so a title followed by the marker and an empty subtitle
                                        // keeps only the title.
                                        if (cellFormat.IndexOf("%%LINEBREAK_SUB%%") != -1)
                                        {
                                            if (cellFormat.IndexOf("%%ARTICLE_SUBTITLE%%") != -1)
                                            {
                                                if (da.subtitle_table == "")
                                                {
                                                    cellFormat = cellFormat.Remove(cellFormat.IndexOf("%%LINEBREAK_SUB%%"), cellFormat.Length - cellFormat.IndexOf("%%LINEBREAK_SUB%%"));
                                                }
                                                else
                                                {
                                                    cellFormat = cellFormat.Replace("%%LINEBREAK_SUB%%", "\r\n");
                                                    cellFormat = cellFormat.Replace("%%ARTICLE_SUBTITLE%%", da.subtitle_table);
                                                }
                                            }
                                            else
                                            {
                                                cellFormat = cellFormat.Remove(cellFormat.IndexOf("%%LINEBREAK_SUB%%"), cellFormat.Length - cellFormat.IndexOf("%%LINEBREAK_SUB%%"));
                                            }
                                        }
                                        else if (cellFormat.IndexOf("%%ARTICLE_SUBTITLE%%") != -1)
                                        {
                                            cellFormat = cellFormat.Replace("%%ARTICLE_SUBTITLE%%", da.subtitle_table);
                                        }

                                        // Spanned subtitle articles replace the cell text with the
                                        // group or subtitle format. If the cell's own format
                                        // differs from that format, the text goes to the cell
                                        // whose format is exactly the bare placeholder, found with
                                        // FindIndex, while -1 keeps the current cell.
                                        if (da.bIsSubtitle)
                                        {
                                            int idx_com = -1;
                                            if (da.se_subtitle.nSubLevel == 1)
                                            {
                                                cellFormat = ct.SubtitleGroupFormat;
                                                cellFormat = cellFormat.Replace("%%SubtitleGroup%%", da.ParentArticle.strTitle);
                                                if (!ct.SubtitleGroupFormat.Equals(cac.CellTextFormat))
                                                    idx_com = ct.colArticleCell.FindIndex(x => x.CellTextFormat.Equals("%%SubtitleGroup%%"));
                                            }
                                            else
                                            {
                                                cellFormat = ct.SubtitleFormat;
                                                cellFormat = cellFormat.Replace("%%Subtitle%%", da.ParentArticle.strTitle);
                                                if (!ct.SubtitleFormat.Equals(cac.CellTextFormat))
                                                    idx_com = ct.colArticleCell.FindIndex(x => x.CellTextFormat.Equals("%%Subtitle%%"));
                                            }

                                            if (!idx_com.Equals(-1))
                                            {
                                                // com is redirected to the placeholder cell and its
                                                // font and brush are reset. k is not changed, so the
                                                // ellipsis check below still measures against column
                                                // k.
                                                com = rowA.Cells[idx_com];
                                                com.Style.Font = pcFont[idx_com];
                                                com.Style.TextBrush = pcBrush[idx_com];
                                            }
                                        }
                                        else
                                        {
                                            // Regular articles have no subtitle, so both
                                            // placeholders are blanked.
                                            cellFormat = cellFormat.Replace("%%SubtitleGroup%%", "");
                                            cellFormat = cellFormat.Replace("%%Subtitle%%", "");
                                        }

                                        /* 콘텐츠 분류에 #### 지면 표시 변경 */
                                        string t_pagename = da.pagename_table.Replace("면", "");
                                        // %%PAGE%% strips the character 면 from the page name, then
                                        // trims and upper-cases it, so " a12면 " becomes "A12".
                                        t_pagename = t_pagename.Trim();
                                        t_pagename = t_pagename.ToUpper();
                                        cellFormat = cellFormat.Replace("%%PAGE%%", t_pagename);

                                        string t_pagename_l2 = t_pagename;
                                        // %%PAGE_L2%% keeps the last two characters of a
                                        // three-character page name, so "A12" becomes "12"; other
                                        // lengths pass unchanged.
                                        if (t_pagename_l2.Length == 3)
                                        {
                                            t_pagename_l2 = t_pagename_l2.Substring(1, 2);
                                        }
                                        cellFormat = cellFormat.Replace("%%PAGE_L2%%", t_pagename_l2);
                                        // %%PAGE_M%% keeps the raw page name, and %%PAPERPAGE%%
                                        // takes the article's index field.
                                        cellFormat = cellFormat.Replace("%%PAGE_M%%", da.pagename_table);
                                        cellFormat = cellFormat.Replace("%%PAPERPAGE%%", da.index);
                                        cellFormat = cellFormat.Replace("%%REPORTER%%", da.reporter_table);
                                        cellFormat = cellFormat.Replace("%%DATE%%", da.date_table);

                                        // Dashes and dots are removed from the article date, and
                                        // the first eight characters are read as yyyyMMdd; shorter
                                        // text skips the date tokens. Non-numeric or out-of-range
                                        // parts make int.Parse or the DateTime constructor throw,
                                        // which ends the whole table through the outer catch.
                                        string j_date = da.date_table.Replace("-", "");
                                        j_date = j_date.Replace(".", "");

                                        if (j_date.Length >= 8)
                                        {
                                            string j_nYear = j_date.Substring(0, 4);
                                            string j_nMonth = j_date.Substring(4, 2);
                                            string j_nDay = j_date.Substring(6, 2);

                                            DateTime ndt = new DateTime(int.Parse(j_nYear), int.Parse(j_nMonth), int.Parse(j_nDay));

                                            cellFormat = cellFormat.Replace("%%YYYY%%", ndt.ToString("yyyy"));
                                            cellFormat = cellFormat.Replace("%%YY%%", ndt.ToString("yy"));
                                            // Here %%MM%% is formatted with en-US, and %%MMM%%
                                            // gives the full month name in the current culture,
                                            // unlike the page-level tokens.
                                            cellFormat = cellFormat.Replace("%%MM%%", ndt.ToString("MM", new CultureInfo("en-US")));
                                            cellFormat = cellFormat.Replace("%%MMM%%", ndt.ToString("MMMM"));
                                            cellFormat = cellFormat.Replace("%%M%%", ndt.ToString("%M"));
                                            cellFormat = cellFormat.Replace("%%DD%%", ndt.ToString("dd"));
                                            cellFormat = cellFormat.Replace("%%D%%", ndt.ToString("%d"));
                                        }

                                        // Media type names come from MediaTypeNameOption when it
                                        // is set, with built-in Korean labels otherwise. Article
                                        // modes not listed give an empty string.
                                        if (ct.MediaTypeNameOption != null)
                                        {
                                            string media_type_alias = "";
                                            // Paper and cropped paper articles share one name, as
                                            // do online and user-made articles.
                                            if (da.ParentArticle.nArticleMode == ArticleMode.PaperArticle || da.ParentArticle.nArticleMode == ArticleMode.CropPaperArticle)
                                            {
                                                media_type_alias = ct.MediaTypeNameOption.paperArticleName;
                                            }
                                            else if (da.ParentArticle.nArticleMode == ArticleMode.OnlineArticle || da.ParentArticle.nArticleMode == ArticleMode.UserMakeArticle)
                                            {
                                                media_type_alias = ct.MediaTypeNameOption.onlineArticleName;
                                            }
                                            else if (da.ParentArticle.nArticleMode == ArticleMode.AirNewsArticle)
                                            {
                                                media_type_alias = ct.MediaTypeNameOption.airnewsArticleName;
                                            }

                                            cellFormat = cellFormat.Replace("%%MEDIA_TYPE%%", media_type_alias);
                                        }
                                        else
                                        {
                                            string media_type_alias = "";
                                            if (da.ParentArticle.nArticleMode == ArticleMode.PaperArticle || da.ParentArticle.nArticleMode == ArticleMode.CropPaperArticle)
                                            {
                                                media_type_alias = "지면";
                                            }
                                            else if (da.ParentArticle.nArticleMode == ArticleMode.OnlineArticle || da.ParentArticle.nArticleMode == ArticleMode.UserMakeArticle)
                                            {
                                                media_type_alias = "온라인";
                                            }
                                            else if (da.ParentArticle.nArticleMode == ArticleMode.AirNewsArticle)
                                            {
                                                media_type_alias = "방송";
                                            }

                                            cellFormat = cellFormat.Replace("%%MEDIA_TYPE%%", media_type_alias);
                                        }

                                        // For a spanned subtitle placeholder cell the article adds
                                        // no row of its own. Non-empty text is recorded as a span
                                        // start with span 0, and the loop over cells stops. Empty
                                        // text falls through and is drawn as plain text.
                                        if (cac.CellTextFormat.Contains("%%Subtitle%%") || cac.CellTextFormat.Contains("%%SubtitleGroup%%"))
                                        {
                                            if (cellFormat.Equals("") == false)
                                            {
                                                // If the substituted text still holds a subtitle
                                                // placeholder, this cell is passed over and the next
                                                // one tried.
                                                if (cellFormat.Contains("%%SubtitleGroup%%") || cellFormat.Contains("%%Subtitle%%"))
                                                {
                                                    k++;
                                                    continue;
                                                }

                                                // The index Count - 1 is that of the temporary row,
                                                // which is removed below, so it becomes the index of
                                                // the next row added.
                                                if (dic_sel_subtitle.Keys.Contains(da.ParentArticle.strTitle) == false)
                                                {
                                                    dic_sel_subtitle.Add(da.ParentArticle.strTitle, new object[] { pdfGrid.Rows.Count - 1, cellFormat, ct.colHeader.FindIndex(x => x.nType.Equals(da.se_subtitle.nSubLevel)), 0, com, null, pStrC });
                                                }
                                                // added_article makes the code below drop the
                                                // temporary row, and break skips the remaining cells
                                                // of this article.
                                                added_article = true;
                                                break;
                                            }
                                            
                                        }

                                        string Cell_Txt = cellFormat;
                                        
                                        //기사 제목이 셀 사이즈를 초과할 경우 ... 출력
                                        if (com.Style.Font.MeasureString(Cell_Txt).Width > pdfGrid.Columns[k].Width)
                                        {
                                            // Ellipsis fitting removes characters, then trailing
                                            // spaces, until the text plus "..." is narrower than
                                            // the column less its left and right padding. For a
                                            // 100-wide column with 4 units of padding, the text is
                                            // cut until its width plus the dots falls below 96.
                                            float width_dot = com.Style.Font.MeasureString("...").Width;

                                            while (Cell_Txt.Length > 0 && com.Style.Font.MeasureString(Cell_Txt).Width + width_dot >= pdfGrid.Columns[k].Width - (pdfGrid.Columns[k].Grid.Style.CellPadding.Left + pdfGrid.Columns[k].Grid.Style.CellPadding.Right))
                                            {
                                                Cell_Txt = Cell_Txt.Remove(Cell_Txt.Length - 1);

                                                // Trailing spaces are dropped too, so the dots
                                                // follow a visible character.
                                                while(Cell_Txt.Length > 0 && Cell_Txt[Cell_Txt.Length - 1].Equals(' '))
                                                {
                                                    Cell_Txt = Cell_Txt.Remove(Cell_Txt.Length - 1);
                                                }
                                            }
                                        }

                                        // The dots are added only when something was cut.
                                        if(!Cell_Txt.Equals(cellFormat))
                                        {
                                            Cell_Txt += "...";
                                        }

                                        // Highlighted title cells get the highlight text colour,
                                        // while the background highlight applies to every cell of
                                        // a highlighted article.
                                        if (isTitleCell && da.IsHighlightInTable &&
                                             ct.EnableContentsHighlightText)
                                            com.Style.TextBrush =
                                                new PdfSolidBrush(new PdfRGBColor(ct.ContentsHighlightTextColor.R,
                                                    ct.ContentsHighlightTextColor.G, ct.ContentsHighlightTextColor.B));

                                        if (da.IsHighlightInTable &&
                                            ct.EnableContentsHighlightBackground)
                                        {
                                            com.Style.BackgroundBrush = new PdfSolidBrush(new PdfRGBColor(ct.ContentsHighlightBackgroundColor.R,
                                                ct.ContentsHighlightBackgroundColor.G, ct.ContentsHighlightBackgroundColor.B));
                                        }

                                        // Plain text value; the highlights were applied just
                                        // before.
                                        com.Value = Cell_Txt;

                                        SizeF s = com.Style.Font.MeasureString(Cell_Txt);

                                        if (isTitleCell == true)
                                        {
                                            float x = (float)(ct.TableMargin.Left * w_ratio);
                                            for (int n = 0; n < k; n++)
                                            {
                                                x += pdfGrid.Columns[n].Width;
                                            }
                                            float y = (float)offset_tb - (float)(ct.ContentsHeight * h_ratio);
                                            RectangleF rtf = new RectangleF(x + 2, y + 2, pdfGrid.Columns[k].Width - 4, (float)(ct.ContentsHeight * h_ratio) - 4);
                                        }
                                    }
                                    k++;
                                }


                                // Remembers this row for the same-media rule of the next article.
                                bottomGridRow = rowA;
                                // A recorded span start removes the temporary row and gives its
                                // height back. nPrevType and the index counter stay unchanged.
                                if (added_article)
                                {
                                    offset_tb -= ct.ContentsHeight * h_ratio;
                                    pdfGrid.Rows.RemoveAt(pdfGrid.Rows.Count - 1);
                                }
                                else
                                {
                                    nPrevType = EPrevType.Content;
                                    idx_insert_index++;
                                }
                                #endregion
                            }

                            // Cleared after the first article pass on the page, whether or not its
                            // row was kept.
                            if (bFirstRow == true)
                            {
                                bFirstRow = false;
                            }

                            // Moves past the placed article. The overflow breaks skip this step,
                            // so that article is retried on the next page.
                            idx_article++;
                        }

                        // Start rows already turned into row-spanning cells, mapped to [subtitle
                        // level, span]. The first record for a row decides the level used for its
                        // top border and fill.
                        Dictionary<int, int[]> dic_rowspanned = new Dictionary<int, int[]>();

                        // Post-processing after all rows of the page are known: recorded subtitles
                        // become border fixes or row-spanning cells.
                        foreach(var item in dic_sel_subtitle)
                        {
                            FennevelArticle insert_sub = window.scrapData.colSubtitle.First(x => x.ParentArticle.strTitle.Equals(item.Key));

                            // Unpacks the record: start row, span, target column and text.
                            var idx_insert = (int)item.Value[0];
                            var nRowspan = (int)item.Value[3];
                            int col_insert = (int)item.Value[2];
                            var txt_insert = item.Value[1].ToString();

                            // Full-width subtitle rows only have their top border adjusted.
                            if (insert_sub.se_subtitle.nSubLevel == 1 && !ct.EnableSpanSubtitleGroup || insert_sub.se_subtitle.nSubLevel == 2 && !ct.EnableSpanSubtitle)
                            {
                                // A full-width subtitle in row 0 has nothing above to match.
                                if (idx_insert.Equals(0))
                                    continue;

                                // A visible top pen is kept unless every cell of the row above is
                                // empty or ends in a subtitle bottom pen, or the row sits right
                                // under the header. In those cases, or when the pen is invisible,
                                // the top is replaced by the row above's bottom pen so adjacent
                                // borders agree.
                                var col = pdfGrid.Rows[idx_insert].Cells[0].Style.Borders.Top.Color;

                                if(!col.IsEmpty)
                                {
                                    if(pdfGrid.Rows[idx_insert - 1].Cells.Cast<PdfGridCell>().Count(x => x.Value == null ||  
                                        x.Style.Borders.Bottom.Equals(subtitleGroupBottomLinePen) ||
                                    x.Style.Borders.Bottom.Equals(subtitleBottomLinePen)).Equals(pdfGrid.Rows[idx_insert - 1].Cells.Count) == false &&
                                        idx_insert != header_line)
                                        continue;                         
                                }

                                // The top takes the bottom pen of the first cell in the row above.
                                pdfGrid.Rows[idx_insert].Cells[0].Style.Borders.Top = pdfGrid.Rows[idx_insert - 1].Cells[0].Style.Borders.Bottom;
                                continue;
                            }

                            // Spanned subtitle records with no article rows after them (span 0)
                            // are left as they are.
                            if(!nRowspan.Equals(0))
                            {
                                // A span that would run past the last row is widened to the whole
                                // grid starting at row 0, with empty text.
                                if(idx_insert + nRowspan > pdfGrid.Rows.Count)
                                {
                                    nRowspan = pdfGrid.Rows.Count;
                                    idx_insert = 0;
                                    txt_insert = "";
                                }

                                // The first record for a start row wins, and later records sharing
                                // that row reuse its level for the top and the fill.
                                if (!dic_rowspanned.ContainsKey(idx_insert))
                                {
                                    dic_rowspanned.Add(idx_insert, new int[] { insert_sub.se_subtitle.nSubLevel, nRowspan });
                                }

                                // The stored cell collects the computed style, which is then
                                // copied to the target cell.
                                var dupl_cell = (PdfGridCell)item.Value[4];

                                var pdfbd = new PdfBorders();

                                // Left and right use the outer table pens at the first and last
                                // colHeader positions and separators elsewhere.
                                pdfbd.Left = col_insert.Equals(0) ? pen : pcm_ss;
                                pdfbd.Right = col_insert.Equals(ct.colHeader.Count - 1) ? py : pcm_ss;
                                // The top starts with the top pen of the level that first claimed
                                // this start row.
                                pdfbd.Top = dic_rowspanned[idx_insert][0].Equals(1) ? pTop_c : pTop;

                                // With the header hidden, header_line is 0, so a span starting at
                                // row 0 takes the table's top pen.
                                if(idx_insert.Equals(header_line) && !ct.HeaderVisible)
                                {
                                    pdfbd.Top = pt;
                                }
                                else if(!idx_insert.Equals(0))
                                {
                                    // Any other span except one at row 0 takes the row above's
                                    // bottom pen, unless its own top is visible, the row above has
                                    // content borders and the span is not right under the header.
                                    bool keep_top = false;
                                    var col = pdfbd.Top.Color;
                                    if (!col.IsEmpty)
                                    {
                                        if (pdfGrid.Rows[idx_insert - 1].Cells.Cast<PdfGridCell>().Count(x =>
                                                x.Value == null || x.Style.Borders.Bottom
                                                    .Equals(subtitleGroupBottomLinePen) ||
                                                x.Style.Borders.Bottom.Equals(subtitleBottomLinePen))
                                            .Equals(pdfGrid.Rows[idx_insert - 1].Cells.Count) == false &&
                                            idx_insert != header_line)
                                            keep_top = true;
                                    }

                                    // Taking the row above's bottom pen avoids two different lines
                                    // on one edge.
                                    if (!keep_top)
                                        pdfbd.Top = pdfGrid.Rows[idx_insert - 1].Cells[0].Style.Borders.Bottom;
                                }

                                // If another span ends on the same row, its level decides the
                                // bottom pen, so a group span and a subtitle span ending together
                                // share one line.
                                var r = dic_rowspanned.FirstOrDefault(x => x.Key + x.Value[1] == idx_insert + nRowspan);

                                if(!r.Equals(default(KeyValuePair<int, int[]>)))
                                {
                                    pdfbd.Bottom = r.Value[0].Equals(1) ? subtitleGroupBottomLinePen : subtitleBottomLinePen;
                                }                                
                                else
                                {
                                    pdfbd.Bottom = insert_sub.se_subtitle.nSubLevel.Equals(1) ?
                                        subtitleGroupBottomLinePen : subtitleBottomLinePen;
                                }

                                // A span reaching the last row takes the table bottom pen unless
                                // the bottom border thickness is 0.
                                if (pdfGrid.Rows.Count.Equals(idx_insert + nRowspan))
                                {
                                    if(!ct.TableBorderThickness.Bottom.Equals(0d))
                                        pdfbd.Bottom = pm;
                                } 

                                // The fill follows the level recorded for the start row: the group
                                // colour for level 1 and the subtitle colour otherwise, with alpha
                                // ignored.
                                PdfRGBColor rgbc = new PdfRGBColor(ct.SubtitleGroupBackGroundColor.R, ct.SubtitleGroupBackGroundColor.G, ct.SubtitleGroupBackGroundColor.B);
                                if(!dic_rowspanned[idx_insert][0].Equals(1))
                                {
                                    rgbc = new PdfRGBColor(ct.SubtitleBackGroundColor.R, ct.SubtitleBackGroundColor.G, ct.SubtitleBackGroundColor.B);
                                }

                                PdfBrush bd = new PdfSolidBrush(rgbc);

                                dupl_cell.Style.BackgroundBrush = bd;
                                dupl_cell.Style.Borders = pdfbd;

                                // Across every cell of the spanned rows, only the first row's top
                                // and the last row's bottom are set, and a one-row span sets both
                                // on the same row.
                                for (var i = idx_insert; i < idx_insert + nRowspan; i++)
                                {
                                    foreach(PdfGridCell c in pdfGrid.Rows[i].Cells)
                                    {
                                        if(!nRowspan.Equals(1))
                                        {
                                            // Middle rows of a span keep their own top and bottom
                                            // borders.
                                            if (i.Equals(idx_insert)) 
                                            {
                                                c.Style.Borders.Top = pdfbd.Top;
                                            }
                                            else if(i.Equals(idx_insert + nRowspan - 1))
                                            {
                                                c.Style.Borders.Bottom = pdfbd.Bottom;
                                            }
                                        }
                                        else
                                        {
                                            c.Style.Borders.Top = pdfbd.Top;
                                            c.Style.Borders.Bottom = pdfbd.Bottom;
                                        }
                                    }
                                }

                                // The target cell is the colHeader index that matches the subtitle
                                // level. It gets the carrier's style, the stored format, the row
                                // span and the text.
                                pdfGrid.Rows[idx_insert].Cells[col_insert].Style = dupl_cell.Style;
                                // [6] holds the string format recorded when the span was
                                // registered.
                                pdfGrid.Rows[idx_insert].Cells[col_insert].StringFormat = item.Value[6] as PdfStringFormat;
                                pdfGrid.Rows[idx_insert].Cells[col_insert].RowSpan = nRowspan;
                                pdfGrid.Rows[idx_insert].Cells[col_insert].Value = txt_insert;
                            } 
                        }

                        #region user defined item
                        // User-defined rows follow the last article row on every page, one
                        // full-width row per item.
                        foreach (UserItem ui in ct.lt_user_items)
                        {
                            PdfGridRow rui = pdfGrid.Rows.Add();
                            // The item height comes from the layout and is scaled like other rows.
                            rui.Height = (float)(ui.ItemSize.Height * h_ratio);
                            rui.Style.BackgroundBrush = pcm;
                            rui.Cells[0].ColumnSpan = rui.Cells.Count;

                            // Only the first item row draws a line: the table bottom pen on top,
                            // with transparent sides and bottom. Later items have their borders
                            // set to null.
                            if (ct.lt_user_items.IndexOf(ui).Equals(0))
                            {
                                rui.Cells[0].Style.Borders = new PdfBorders()
                                {
                                    Top = pm,
                                    Left = new PdfPen(PdfBrushes.Transparent, (float)0.01),
                                    Right = new PdfPen(PdfBrushes.Transparent, (float)0.01),
                                    Bottom = new PdfPen(PdfBrushes.Transparent, (float)0.01)
                                };
                            }
                            else
                            {
                                rui.Cells[0].Style.Borders = null;
                            }

                            // Only date tokens are substituted in item text, and an empty format
                            // leaves the cell without text or font.
                            string s = ui.ItemFormat;
                            if (s != "")
                            {
                                /* 콘텐츠 분류에 #### 날짜 표시 변경 */
                                s = s.Replace("%%날짜%%", dt.ToString("yyyy년 MM월 dd일"));
                                s = s.Replace("%%YYYY%%", dt.ToString("yyyy"));
                                s = s.Replace("%%YY%%", dt.ToString("yy"));
                                s = s.Replace("%%MM%%", dt.ToString("MM"));
                                s = s.Replace("%%MMM%%", dt.ToString("MMM", new CultureInfo("en-US")));
                                s = s.Replace("%%M%%", dt.ToString("%M"));
                                s = s.Replace("%%DD%%", dt.ToString("dd"));
                                s = s.Replace("%%D%%", dt.ToString("%d"));
                                s = s.Replace("%%요일%%", dt.ToString("ddd요일", new CultureInfo("ko-KR")));
                                s = s.Replace("%%WEEK%%", dt.ToString("ddd", new CultureInfo("ko-KR")));
                                s = s.Replace("%%WK%%", dt.ToString("ddd", new CultureInfo("ko-KR")));
                                s = s.Replace("%%WE%%", dt.ToString("ddd", new CultureInfo("en-US")));
                                s = s.Replace("%%WH%%", dt.ToString("ddd", new CultureInfo("ja-JP")));

                                // Item text is centered by default and then adjusted by the item's
                                // own alignment.
                                PdfStringFormat pStrC = new PdfStringFormat(PdfTextAlignment.Center, PdfVerticalAlignment.Middle);
                                if (ui.ItemHAlign == System.Windows.HorizontalAlignment.Left)
                                    pStrC.Alignment = PdfTextAlignment.Left;
                                else if (ui.ItemHAlign == System.Windows.HorizontalAlignment.Right)
                                    pStrC.Alignment = PdfTextAlignment.Right;
                                if (ui.ItemVAlign == System.Windows.VerticalAlignment.Top)
                                    pStrC.LineAlignment = PdfVerticalAlignment.Top;
                                else if (ui.ItemVAlign == System.Windows.VerticalAlignment.Bottom)
                                    pStrC.LineAlignment = PdfVerticalAlignment.Bottom;
                                rui.Cells[0].StringFormat = pStrC;

                                // ItemFont is family|size|bold split on "|", so "SomeFont|10|True"
                                // gives size 10 in bold. A missing bold part means regular.
                                string[] uiF = ui.ItemFont.Split(new string[] { "|" }, System.StringSplitOptions.None);
                                var dfFontStyle = System.Drawing.FontStyle.Regular;

                                // bool.Parse accepts True or False in any letter case and throws
                                // on other text.
                                bool isBold = uiF.Length > 2 && bool.Parse(uiF[2]);
                                if (uiF.Length > 2 & isBold == true)
                                {
                                    dfFontStyle = dfFontStyle | System.Drawing.FontStyle.Bold;
                                }

                                // Underline comes from ItemTxtDeco being "1", not from ItemFont.
                                if (ui.ItemTxtDeco.Equals("1"))
                                {
                                    dfFontStyle = dfFontStyle | System.Drawing.FontStyle.Underline;
                                }

                                // The size part is required and is parsed with the current
                                // culture.
                                double fontSize = double.Parse(uiF[1]);
                                var pFFC = new PdfTrueTypeFont(new System.Drawing.Font(uiF[0], (float)(fontSize * adj_dpi_x * fFontSizeRatio * sFontSizeRatio), dfFontStyle, GraphicsUnit.Point), true);

                                // Same bundled-font substitution as elsewhere, choosing the bold
                                // file from the parsed flag.
                                if (windowsVersion < 6.2 && uiF[0].Equals("맑은 고딕"))
                                {
                                    // 윈도우7 PDF 저장시 한글 겹침 현상 대응
                                    pFFC = new PdfTrueTypeFont(AppDomain.CurrentDomain.BaseDirectory +
                                                               "font" + Path.DirectorySeparatorChar +
                                                               (isBold == true ? "MalgunGothicBold_TelriTix.TTF" : "MalgunGothic_TelriTix.TTF"),
                                        (float)(fontSize * adj_dpi_x * fFontSizeRatio * sFontSizeRatio));

                                    Log4NetUtil.LogMessageToFile(LogLevel.Info, "Use Windows 10 Font[MALGUN]");
                                }

                                rui.Cells[0].Style.Font = pFFC;
                                rui.Cells[0].Style.TextBrush = new PdfSolidBrush(new PdfRGBColor(ui.ItemFontColor.R, ui.ItemFontColor.G, ui.ItemFontColor.B));

                                rui.Cells[0].Value = s;
                            }
                        }
                        #endregion

                        // The grid starts at the table's left margin and below the title, date and
                        // top margin.
                        var gridx = (float)(ct.TableMargin.Left * w_ratio);
                        // fRealOffsetTB and the top margin are both layout units, so one
                        // multiplication converts them: with fRealOffsetTB 80, top margin 20 and
                        // h_ratio 0.8, y = 80.
                        var gridy = (fRealOffsetTB + ct.TableMargin.Top) * h_ratio;
                        PointF gridPoint = new PointF(gridx, (float)gridy);

                        // The grid is drawn onto current_page once per page, after every row and
                        // border is final.
                        pdfGrid.Draw(current_page, gridPoint);
                        
                        #endregion
                    }

                    // Reached only after the page loop ends, so the returned number comes from a
                    // complete run.
                    last_page = iCurrentPage;
                }
            }
            catch (Exception e)
            {
                Trace.WriteLine(e.Message);
                // The error text carries the HResult as eight hex digits, so an HResult of -1 is
                // written as FFFFFFFF.
                var err = "PDFGenerator.AddScrapTablePage() Error Mgs: " + e.Message + " (code : 0x" + e.HResult.ToString("X8") + ")";
                
                // The message, help link, source, stack trace and target site each go to the log
                // as separate error lines.
                Log4NetUtil.LogMessageToFile(LogLevel.Error, err);
                Log4NetUtil.LogMessageToFile(LogLevel.Error, " - HelpLink : " + e.HelpLink);
                Log4NetUtil.LogMessageToFile(LogLevel.Error, " - Source : " + e.Source);
                Log4NetUtil.LogMessageToFile(LogLevel.Error, " - StackTrace  : " + e.StackTrace);
                Log4NetUtil.LogMessageToFile(LogLevel.Error, " - TargetSite  : " + e.TargetSite);
            }

            // Returns 0 after a failure or when no page data was made; otherwise returns the
            // number of the last page drawn.
            return last_page;
        }

        #endregion

        #endregion
    }
}
