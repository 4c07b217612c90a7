using System;
using System.IO;
using System.Linq;
using System.Diagnostics;
using System.Threading;
using System.Windows;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Collections.Generic;
using Microsoft.Office.Interop.PowerPoint;
using Microsoft.Office.Core;
using TelriTix;

namespace TelriTix.FileGenerator
{
    /// <summary>
    /// Owns the page list m_vtPages and the public counters that split it into cover, table and
    /// layout ranges. Both save methods use those counters directly as indexes into m_vtPages, so
    /// the caller must set them to values that fit the page count before saving, or the list
    /// indexer throws and the save reports false.
    /// </summary>
    public class PresentationGenerator
    {
        /// <summary>
        /// Paragraph template used by cPPTRow.GetRow for each cell. The first two slots take a
        /// paragraph shape id and a character shape id, both offset by the list counts below, and
        /// the third takes the cell's text exactly as stored in m_string.
        /// </summary>
        const string TEXT_P = "<P ParaShape=\"{0}\" Style=\"0\"><TEXT CharShape=\"{1}\"><CHAR>{2}</CHAR></TEXT></P>";

        /// <summary>
        /// Sizes of the fixed shape lists that come before the per-cell entries. GetRow adds the
        /// running cell counter to each one, so the first cell ever written gets paragraph shape 12
        /// and character shape 5, and every later cell gets the next pair.
        /// </summary>
        const int PARASHAPELIST_COUNT = 12;
        const int CHARSHAPELIST_COUNT = 5;

        public const int TableMaxCount = 50;

        /// <summary>
        /// Both save methods set this back to 0 once their table and text pass is done, before the
        /// file is written.
        /// </summary>
        public int m_nPageSize;
        /// <summary>
        /// Index of the first page PPTSaveAS draws as a layout page. Every page from here to the
        /// end of m_vtPages gets its own blank slide after the cover and table slides, even a page
        /// with no objects.
        /// </summary>
        public int nTempPagesCount;
        public float m_slideHeight;
        public float m_slideWidth;
        /// <summary>
        /// Start index of the table pages in m_vtPages. Cover slides are not picked by this count;
        /// the cover pass finds cover pictures by their type tag on every page.
        /// </summary>
        public int nCoverPagesCount;
        /// <summary>
        /// Number of pages, counted from nCoverPagesCount, whose tables, plain text and pictures
        /// are drawn in the table pass of both save methods.
        /// </summary>
        public int nTablePagesCount;

        /// <summary>
        /// Picture object built by CPPTSlide.AddPicture. Its type tag is FormCover when m_cover is
        /// set and FormArticle otherwise, and the save methods place it in different passes
        /// depending on that tag.
        /// </summary>
        protected class cPPTArticle : cPPTObj
        {
            /// <summary>
            /// Full path of the picture file. AddPicture checked that it existed when the object
            /// was made, and Interop opens the file again when the slide is built.
            /// </summary>
            public string m_name;
            /// <summary>
            /// Page position and size in points, already truncated to whole numbers by AddPicture.
            /// </summary>
            public Rect m_rect;
            /// <summary>
            /// Original pixel size as passed to AddPicture. The save methods size pictures from
            /// m_rect instead, and covers from the slide size.
            /// </summary>
            public int m_orgW;
            public int m_orgH;
            public string m_format;
            /// <summary>
            /// When true on a layout page, the picture becomes that slide's background fill instead
            /// of a shape, and no rotation, outline or link is applied to it.
            /// </summary>
            public bool m_bBackground;
            /// <summary>
            /// When true, the placed picture gets a 1 pt line in the layout pass.
            /// </summary>
            public bool m_bOutline;
            /// <summary>
            /// Click hyperlink address. An empty string means no link is added in the layout pass.
            /// </summary>
            public string m_UrlLink;
            /// <summary>
            /// Degree text "0", "90", "180" or "270", or null when AddPicture received an unknown
            /// code. The layout pass matches it as a string, so only these exact texts rotate the
            /// shape.
            /// </summary>
            public string m_RotateAngle;
            public bool m_cover;
            /// <summary>
            /// A value of 1 tells the layout pass to treat the page as turned by 90 degrees and to
            /// remap the picture's position onto it.
            /// </summary>
            public int m_nTempRotate;
        }

        /// <summary>
        /// Text box object built by AddText and tagged FormText. m_bTextType decides the pass that
        /// draws it: false puts it on the table slides, true on the layout pages.
        /// </summary>
        protected class cPPTText : cPPTObj
        {
            public string m_string;
            /// <summary>
            /// Whole-number rectangle, already widened and shifted by AddText's rounding and
            /// single-character handling.
            /// </summary>
            public Rect m_rect;
            /// <summary>
            /// Font size stored in hundredths. The save code multiplies by 100 and, for free text
            /// boxes, adds 2 points.
            /// </summary>
            public double m_size;
            public string m_font;
            /// <summary>
            /// Text colour kept as separate red, green and blue bytes. The save code packs them
            /// with ColorTranslator.ToOle when it sets the font colour.
            /// </summary>
            public byte m_Red;
            public byte m_Green;
            public byte m_Blue;
            /// <summary>
            /// Horizontal alignment code. In text boxes 0 is left, 1 is centre and 2 is right, and
            /// any other value leaves PowerPoint's default.
            /// </summary>
            public int m_nAlign;
            /// <summary>
            /// Vertical anchor code: 0 is top, 1 is middle and 2 is bottom. Other values keep the
            /// default anchor.
            /// </summary>
            public int m_nVAlign;
            public bool m_bBold;
            public bool m_bUnderLine;
            public bool m_bTextType;
            /// <summary>
            /// Zero draws the box upright at its rectangle in the layout pass. Any other value
            /// draws it turned by 90 degrees and remapped onto a rotated page.
            /// </summary>
            public int m_nTempRotate;
            public byte m_MainTitleRed;
            public byte m_MainTitleGreen;
            public byte m_MainTitleBlue;
            public Thickness m_BorderThickness;
            public bool m_bltalic;
            public byte m_BorderColorRed;
            public byte m_BorderColorGreen;
            public byte m_BorderColorBlue;
        }

        /// <summary>
        /// Table model: rows of cells plus an outer outline. It can be rendered either as a markup
        /// string by GetTable or as Interop tables by the save methods. maxCol is filled only by
        /// GetTable, and AddCell and AddImage read it when they scale cell widths.
        /// </summary>
        public class cPPTTable : cPPTObj
        {
            /// <summary>
            /// When true, GetTable adds one border-fill zone that covers every cell of the table.
            /// </summary>
            private bool ThickBoder;
            /// <summary>
            /// Outline colour kept as given. WdBorder already holds the same colour, packed once
            /// for each side.
            /// </summary>
            public byte TableOutLineColorR, TableOutLineColorG, TableOutLineColorB;
            /// <summary>
            /// Outer outline as four sides in the order left, top, right, bottom. The save methods
            /// draw it after all rows of a chunk, so it lies over the per-row borders at the
            /// table's edges.
            /// </summary>
            public List<cBorder> WdBorder;

            /// <summary>
            /// X and Y place the markup table, and Left, Top, Right and Bottom fill its outside
            /// margins. The save methods use Left and Top as the Interop table position and add Y
            /// to Top only for the first chunk.
            /// </summary>
            public float X, Y, Width, Left, Top, Right, Bottom;
            /// <summary>
            /// Rows in drawing order. GetRowHeight, GetTable and the save methods all read row 0,
            /// so a table needs at least one row before it is rendered.
            /// </summary>
            public List<cPPTRow> m_vtRow = new List<cPPTRow>();
            /// <summary>
            /// Header template with eleven slots, filled by GetTable in this order: column count,
            /// row count, z-order, total height, width, X offset, Y offset, then the four outside
            /// margins.
            /// </summary>
            const string TABLE_START = "<TABLE BorderFill=\"2\" CellSpacing=\"0\" ColCount=\"{0}\" PageBreak=\"Cell\" RepeatHeader=\"true\" RowCount=\"{1}\"><SHAPEOBJECT InstId=\"1739180487\" Lock=\"false\" NumberingType=\"Table\" TextWrap=\"InFrontOfText\" ZOrder=\"{2}\"><SIZE Height=\"{3}\" HeightRelTo=\"Absolute\" Protect=\"false\" Width=\"{4}\" WidthRelTo=\"Absolute\"/><POSITION AffectLSpacing=\"false\" AllowOverlap=\"false\" FlowWithText=\"true\" HoldAnchorAndSO=\"false\" HorzAlign=\"Left\" HorzOffset=\"{5}\" HorzRelTo=\"Paper\" TreatAsChar=\"false\" VertAlign=\"Top\" VertOffset=\"{6}\" VertRelTo=\"Paper\"/><OUTSIDEMARGIN Left=\"{7}\" Top=\"{8}\" Right=\"{9}\" Bottom=\"{10}\"/></SHAPEOBJECT><INSIDEMARGIN Bottom=\"141\" Left=\"510\" Right=\"510\" Top=\"141\"/>";
            /// <summary>
            /// Border zone from cell 0,0 to the end column and row addresses given in the two
            /// slots. Both addresses are 0-based.
            /// </summary>
            const string TABLE_BORDER = "<CELLZONELIST Count=\"1\"><CELLZONE BorderFill=\"4\" EndColAddr=\"{0}\" EndRowAddr=\"{1}\" StartColAddr=\"0\" StartRowAddr=\"0\"/></CELLZONELIST>";
            const string TABLE_END = "</TABLE>";
            /// <summary>
            /// Widest row's cell count, computed by GetTable. It stays 0 until GetTable runs, and
            /// cells added before that are scaled with the maxCol 0 divisor.
            /// </summary>
            public int maxCol;

            /// <summary>
            /// Stores the geometry and tags the object as a table. The outline thickness is snapped
            /// once here through match_neighbor, with one colour copied to all four sides.
            /// </summary>
            public cPPTTable(float X, float Y, float Width, float Left, float Top, float Right, float Bottom, bool ThickBoder, Thickness _TableBoderOutLine, byte R, byte G, byte B)
            {
                this.X = X;
                this.Y = Y;
                this.Width = Width;
                this.Left = Left;
                this.Top = Top;
                this.Right = Right;
                this.Bottom = Bottom;
                this.m_nType = PPTObjType.FromTable;
                this.ThickBoder = ThickBoder;
                TableOutLineColorR = R;
                TableOutLineColorG = G;
                TableOutLineColorB = B;
                WdBorder = match_neighbor(_TableBoderOutLine, new byte[][] { new byte[] { R, G, B } });
            }

            /// <summary>
            /// Creates a row bound to this table, appends it and returns it so the caller can add
            /// cells to it. The second brush colour defaults to black and the second outline to
            /// zero thickness, which snaps to width 0 on every side.
            /// </summary>
            public cPPTRow AddRow(float Height, byte _HeaderBackGroundR, byte _HeaderBackGroundG, byte _HeaderBackGroundB, byte _HeaderBorderBrushR, byte _HeaderBorderBrushG, byte _HeaderBorderBrushB, Thickness _HeaderBorderOutLine, bool _bSubTitle, string _strLinkURL, string _strSerial, byte _HeaderBorderBrushR2 = 0, byte _HeaderBorderBrushG2 = 0, byte _HeaderBorderBrushB2 = 0, Thickness _HeaderBorderOutLine2 = default(Thickness), bool bDisableTop = false)
            {
                cPPTRow aRow = new cPPTRow(Height, _HeaderBackGroundR, _HeaderBackGroundG, _HeaderBackGroundB, _HeaderBorderBrushR, _HeaderBorderBrushG, _HeaderBorderBrushB, _HeaderBorderOutLine, _bSubTitle, _strLinkURL, _strSerial, _HeaderBorderBrushR2, _HeaderBorderBrushG2, _HeaderBorderBrushB2, _HeaderBorderOutLine2, bDisableTop, this);

                m_vtRow.Add(aRow);
                return aRow;
            }

            /// <summary>
            /// Returns the index of the first row whose cell count is not 1. It returns 0 when
            /// there are no rows, or when every row has exactly one cell.
            /// </summary>
            public int GetColumsRowindex()
            {
                int rowindex = 0;
                // Compares the count with Equals(1), so a row with zero cells also qualifies,
                // since 0 is not 1. FirstOrDefault returns null only when every row has exactly
                // one cell or the list is empty.
                var findrow = m_vtRow.FirstOrDefault(x => !(x.m_vtCell.Count.Equals(1)));
                if (findrow != null)
                {
                    rowindex = m_vtRow.IndexOf(findrow);
                }

                return rowindex;
            }

            /// <summary>
            /// Max on an empty row list throws InvalidOperationException, so a table needs at least
            /// one row.
            /// </summary>
            public int GetColCount()
            {
                return m_vtRow.Max(x => x.m_vtCell.Count);
            }

            /// <summary>
            /// Uses the first row's height for the whole table. It throws when there are no rows.
            /// </summary>
            public float GetRowHeight()
            {
                // The save methods pass this single height to AddTable and then set each Interop
                // row's height from its own model row.
                return m_vtRow[0].Height;
            }

            /// <summary>
            /// Builds a markup table as text. nTextCount goes up once per cell and gives each cell
            /// its shape ids. nObjCount goes up once per table and sets its z-order.
            /// </summary>
            public string GetTable(ref int nTextCount, ref int nObjCount)
            {
                // An empty table produces no markup and leaves both counters untouched.
                if (m_vtRow.Count == 0)
                    return "";

                string s = "";
                // Sums the row heights for the table height and finds the widest row for the
                // column count. These are used for the header and for full-row spans.
                double tableHeight = m_vtRow[0].Height;
                maxCol = m_vtRow[0].GetColCount();

                for (int i = 1; i < m_vtRow.Count; i++)
                {
                    tableHeight += m_vtRow[i].Height;

                    if (maxCol < m_vtRow[i].GetColCount())
                    {
                        maxCol = m_vtRow[i].GetColCount();
                    }
                }
                // Heights and widths go through string.Format with no format provider, so the
                // current culture decides the decimal mark in the markup numbers.
                s += string.Format(TABLE_START, maxCol, m_vtRow.Count, nObjCount, tableHeight, Width, X, Y, Left, Top, Right, Bottom);

                if (ThickBoder)
                {
                    // The thick border zone covers the whole table, from cell 0,0 to the last
                    // column and row.
                    s += string.Format(TABLE_BORDER, maxCol - 1, m_vtRow.Count - 1);
                }

                // Every row shares nTextCount by reference, so cell ids keep rising across rows
                // and across any further tables rendered with the same counter.
                for (int i = 0; i < m_vtRow.Count; i++)
                {
                    s += m_vtRow[i].GetRow(ref nTextCount, i, maxCol);
                }

                // Raised once, after all rows, so the next table rendered with this counter gets
                // the next z-order value.
                nObjCount += 1;
                s += (TABLE_END);

                return s;
            }

            /// <summary>
            /// One table row: its cells, height, fill colour and two sets of borders. parent links
            /// back to the owning table so cells can read maxCol.
            /// </summary>
            public class cPPTRow
            {
                public cPPTTable parent;

                public List<cPPTCell> m_vtCell = new List<cPPTCell>();
                /// <summary>
                /// Row height used both for the markup cell Height and for the Interop row height.
                /// </summary>
                public float Height;

                /// <summary>
                /// Fill colour that the save methods apply to every cell of the row, and to the
                /// merged cell of a subtitle row.
                /// </summary>
                public byte HeaderBackGroundR, HeaderBackGroundG, HeaderBackGroundB;
                /// <summary>
                /// First border colour as given. WdBorder already carries it, packed once for each
                /// side.
                /// </summary>
                public byte HeaderBorderBrushR, HeaderBorderBrushG, HeaderBorderBrushB;
                public bool HeaderVisible;

                /// <summary>
                /// When true, the save methods draw the row as one merged cell that holds only the
                /// first cell's text and styling.
                /// </summary>
                public bool bSubTitle;
                public string m_strLinkURL;
                public string m_strSerial;
                public List<cBorder> WdBorder;

                public byte HeaderBorderBrushR2, HeaderBorderBrushG2, HeaderBorderBrushB2;
                public List<cBorder> WdBorder2;

                const string ROW_START = "<ROW>";
                const string ROW_END = "</ROW>";

                /// <summary>
                /// Copies all settings and snaps both outlines. _parent must be the table that owns
                /// the row, because AddCell and AddImage read its maxCol through this link.
                /// </summary>
                public cPPTRow(float Height, byte _HeaderBackGroundR, byte _HeaderBackGroundG, byte _HeaderBackGroundB, byte _HeaderBorderBrushR, byte _HeaderBorderBrushG, byte _HeaderBorderBrushB, Thickness _HeaderBorderOutLine, bool _bSubTitle, string _strLinkURL, string _strSerial, byte _HeaderBorderBrushR2, byte _HeaderBorderBrushG2, byte _HeaderBorderBrushB2, Thickness _HeaderBorderOutLine2, bool bDisableTop, cPPTTable _parent)
                {
                    this.Height = Height;
                    this.HeaderBackGroundR = _HeaderBackGroundR;
                    this.HeaderBackGroundG = _HeaderBackGroundG;
                    this.HeaderBackGroundB = _HeaderBackGroundB;
                    this.HeaderBorderBrushR = _HeaderBorderBrushR;
                    this.HeaderBorderBrushG = _HeaderBorderBrushG;
                    this.HeaderBorderBrushB = _HeaderBorderBrushB;
                    // WdBorder holds the row's outline in the first brush colour. WdBorder2,
                    // below, holds an alternate outline and colour, which are used for subtitle
                    // top edges and for the fill of merged rowspan cells.
                    this.WdBorder = match_neighbor(_HeaderBorderOutLine, new byte[][] { new byte[] { _HeaderBorderBrushR, _HeaderBorderBrushG, _HeaderBorderBrushB } });
                    this.HeaderBorderBrushR2 = _HeaderBorderBrushR2;
                    this.HeaderBorderBrushG2 = _HeaderBorderBrushG2;
                    this.HeaderBorderBrushB2 = _HeaderBorderBrushB2;
                    this.WdBorder2 = match_neighbor(_HeaderBorderOutLine2, new byte[][] { new byte[] { _HeaderBorderBrushR2, _HeaderBorderBrushG2, _HeaderBorderBrushB2 } });
                    if (bDisableTop)
                    {
                        // Index 1 is the top side. Only its width is zeroed and its colour is
                        // kept, so a later subtitle-row top border built from WdBorder2 draws
                        // nothing unless the previous row was content.
                        this.WdBorder2[1] = new cBorder() { m_borderWidth = 0, m_color = this.WdBorder2[1].m_color };
                    }

                    this.m_strSerial = _strSerial;
                    this.m_strLinkURL = _strLinkURL;
                    this.bSubTitle = _bSubTitle;
                    this.parent = _parent;
                }

                /// <summary>
                /// Adds an image cell. Its text stays null, and GetRow writes an empty paragraph
                /// for it, because string.Format turns a null argument into an empty string. The
                /// save methods fill the cell with the picture at m_strLogoPath instead of writing
                /// text.
                /// </summary>
                public void AddImage(double _ImageWidth, int _ImageHeight, string _ImageStretch, HorizontalAlignment _ImageHorizontalAlignment, VerticalAlignment _ImageVerticalAlignment, Thickness _ImageMargin, string strLogPath)
                {
                    cPPTCell aCell = new cPPTCell();

                    // Widens the requested width by a factor that depends on the table's widest
                    // row. For example, with maxCol 5 the divisor is 0.99 - 4*0.02 = 0.91, so a
                    // width of 100 becomes about 109.9. maxCol is only set by GetTable, so before
                    // GetTable runs it is 0 and the divisor is 1.01, which shrinks the width
                    // slightly. At maxCol 50 the divisor is 0.01, a factor of 100. Above 50 the
                    // divisor reaches zero or turns negative.
                    aCell.Width = _ImageWidth * (1 / (0.99f - (parent.maxCol - 1) * 0.02f));
                    // Kept unscaled, next to the scaled Width used for layout.
                    aCell.m_ImageWidth = _ImageWidth; //Pixel
                    // The int height is widened into a double field without loss.
                    aCell.m_ImageHeight = _ImageHeight;
                    aCell.m_ImageStretch = _ImageStretch;
                    aCell.m_ImageHorizontalAlignment = _ImageHorizontalAlignment;
                    aCell.m_ImageVerticalAlignment = _ImageVerticalAlignment;
                    // The margin is snapped like a border and paired with black. The save methods
                    // draw index 2 of this list as the cell's right border, so for example a right
                    // margin of 2 becomes a 2.25 pt black right border, because 2.25 is 0.25 away
                    // and 1.5 is 0.5 away.
                    aCell.WdBorder = match_neighbor(_ImageMargin, new byte[][] { new byte[] { 0, 0, 0 } });
                    // A non-empty path switches the save methods to a picture fill for this cell,
                    // and the cell is then left out of rowspan merging.
                    aCell.m_strLogoPath = strLogPath;

                    m_vtCell.Add(aCell);
                }

                /// <summary>
                /// Adds a text cell. bFullRow makes GetRow span it across maxCol columns, nFill
                /// becomes its markup BorderFill id, and bHeader feeds the previous-row tracking in
                /// the save methods that picks top-border sources.
                /// </summary>
                public void AddCell(double Width, string s, double size, string font, byte R, byte G, byte B, int nAlign, bool bBold, bool bFullRow, int nFill, 
                                    byte _HeaderColBorderBrushR, byte _HeaderColBorderBrushG, byte _HeaderColBorderBrushB, Thickness _HeaderColBorderThickness, bool _bTitle,string _strSerial, bool bHeader = false)
                {
                    cPPTCell aCell = new cPPTCell();

                    // Uses the same column scaling as AddImage. With maxCol 3, for example, the
                    // divisor is 0.95 and a width of 57 becomes 60. The widths stored here are
                    // later copied straight into the Interop table's column widths.
                    aCell.Width = Width * (1 / (0.99f - (parent.maxCol - 1) * 0.02f));
                    aCell.m_string = s;
                    aCell.m_size = size;
                    aCell.m_font = font;
                    aCell.m_Red = R;
                    aCell.m_Green = G;
                    aCell.m_Blue = B;
                    aCell.m_nAlign = nAlign;
                    aCell.m_bBold = bBold;
                    aCell.m_bFullRow = bFullRow;
                    aCell.m_nBorderFill = nFill;
                    aCell.m_HeaderColBorderBrushR = _HeaderColBorderBrushR;
                    aCell.m_HeaderColBorderBrushG = _HeaderColBorderBrushG;
                    aCell.m_HeaderColBorderBrushB = _HeaderColBorderBrushB;
                    // Snapped once here, so the save methods can test each side's width against 0
                    // directly.
                    aCell.WdBorder = match_neighbor(_HeaderColBorderThickness, new byte[][] { new byte[] { _HeaderColBorderBrushR, _HeaderColBorderBrushG, _HeaderColBorderBrushB } });
                    aCell.m_bTitle = _bTitle;
                    aCell.m_strSerial = _strSerial ;
                    aCell.bHeader = bHeader;

                    m_vtCell.Add(aCell);
                }

                /// <summary>
                /// Builds the markup for one row. rowIndex becomes the row address and each cell's
                /// list position becomes its column address. For example, with maxCol 4, a row
                /// holding one full-row cell writes ColAddr 0 and ColSpan 4.
                /// </summary>
                public string GetRow(ref int nTextCount, int rowIndex, int maxCol)
                {
                    // An empty row yields no markup at all, not even the row tags, and consumes no
                    // shape ids.
                    if (m_vtCell.Count == 0)
                        return "";

                    // Cell template whose slots are column address, column span, height, row
                    // address, width, paragraph markup and border-fill id, in slot order 0 to 6.
                    const string TABLE_CELL= "<CELL BorderFill=\"{6}\" ColAddr=\"{0}\" ColSpan=\"{1}\" Dirty=\"false\" Editable=\"false\" HasMargin=\"false\" Header=\"false\" Height=\"{2}\" Protect=\"false\" RowAddr=\"{3}\" RowSpan=\"1\" Width=\"{4}\"><PARALIST LineWrap=\"Break\" LinkListID=\"0\" LinkListIDNext=\"0\" TextDirection=\"0\" VertAlign=\"Center\">{5}</PARALIST></CELL>";
                                                 
                    string s = ROW_START;
                    for (int i = 0; i < m_vtCell.Count; i++)
                    {
                        int nColSpan = 1;
                        if (m_vtCell[i].m_bFullRow)
                        {
                            // A full-row cell spans maxCol columns, so the widest row decides the
                            // span.
                            nColSpan = maxCol;
                        }

                        // Shape ids are offset from the fixed list sizes. For example, the third
                        // cell overall (nTextCount 2) gets paragraph shape 14 and character shape
                        // 7.
                        int nParaShape = PARASHAPELIST_COUNT;
                        nParaShape += nTextCount;
                        int nCharShape = CHARSHAPELIST_COUNT;
                        nCharShape += nTextCount;

                        // Height and width are formatted with the current culture, like the table
                        // header.
                        s += string.Format(TABLE_CELL, i, nColSpan, this.Height, rowIndex, m_vtCell[i].Width, string.Format(TEXT_P, nParaShape, nCharShape, m_vtCell[i].m_string), m_vtCell[i].m_nBorderFill);
                        nTextCount += 1;
                    }
                    s += ROW_END;

                    return s;
                }

                /// <summary>
                /// Counts cells as stored, so a full-row cell counts as one here even though its
                /// markup spans maxCol columns.
                /// </summary>
                public int GetColCount()
                {
                    return m_vtCell.Count;
                }

                /// <summary>
                /// Plain data for one cell. Text and image cells share this type, and the save
                /// methods tell them apart by whether m_strLogoPath is empty.
                /// </summary>
                public class cPPTCell
                {
                    public const string TABLE_CELL = "<CELL BorderFill=\"{6}\" ColAddr=\"{0}\" ColSpan=\"{1}\" Dirty=\"false\" Editable=\"false\" HasMargin=\"false\" Header=\"false\" Height=\"{2}\" Protect=\"false\" RowAddr=\"{3}\" RowSpan=\"1\" Width=\"{4}\"><PARALIST LineWrap=\"Break\" LinkListID=\"0\" LinkListIDNext=\"0\" TextDirection=\"0\" VertAlign=\"Center\">{5}</PARALIST></CELL>";

                    /// <summary>
                    /// Already scaled by the maxCol factor when AddCell or AddImage set it. The
                    /// save methods copy it into the Interop column widths, and GetRow writes it as
                    /// the markup width.
                    /// </summary>
                    public double Width;
                    public string m_string;
                    public double m_size;
                    public string m_font;
                    public byte m_Red; // 글자색
                    public byte m_Green;// 글자색
                    public byte m_Blue;// 글자색
                    public int m_nAlign;
                    public bool m_bBold;
                    public bool m_bFullRow;
                    /// <summary>
                    /// BorderFill id written into the markup cell.
                    /// </summary>
                    public int m_nBorderFill;
                    public bool m_bSpanSub;
                    /// <summary>
                    /// Only compared with 0. When every cell of a row is non-zero, the save methods
                    /// take the next row's top border from this row's bottom border. Nothing here
                    /// assigns it, so it stays 0 unless other code sets it.
                    /// </summary>
                    public int n_SType;

                    public double m_ImageWidth;
                    public double m_ImageHeight;
                    public string m_ImageStretch;
                    public HorizontalAlignment m_ImageHorizontalAlignment;
                    public VerticalAlignment m_ImageVerticalAlignment;
                    public Thickness m_ImageMargin;
                    public List<cBorder> WdBorder;
                    /// <summary>
                    /// Starts empty, so the CompareTo("") check in the save methods treats the cell
                    /// as text unless AddImage stored a path. A null path passed to AddImage would
                    /// make that CompareTo call throw NullReferenceException.
                    /// </summary>
                    public string m_strLogoPath = "";
                    public byte m_HeaderColBorderBrushR;
                    public byte m_HeaderColBorderBrushG;
                    public byte m_HeaderColBorderBrushB;
                    public bool m_bTitle;
                    public string m_strSerial;

                    public bool bHeader;

                    /// <summary>
                    /// The default 1 means the cell stands alone. The save methods merge larger
                    /// values downward, and they may rewrite this field on a later row when a merge
                    /// is cut at the end of a slide.
                    /// </summary>
                    public int m_Rowspan = 1;
                }
            }
            /// <summary>
            /// One side's snapped width and packed colour. It is a value type, so changing an entry
            /// in a list means assigning a new struct, as the row constructor does for index 1.
            /// </summary>
            public struct cBorder
            {
                /// <summary>
                /// Always one of the snapped weights from match_neighbor. The save methods pass it
                /// straight to Interop border and line weights.
                /// </summary>
                public float m_borderWidth;
                public int m_color;// bgr
            }

        }

        /// <summary>
        /// Holds the page count and the number of table rows (m_ScrapCount) for one slide of a
        /// split table.
        /// </summary>
        public class CPPTTableCountInfo
        {
            public int m_PageCount;
            public int m_ScrapCount;

            public CPPTTableCountInfo(int _PageCount, int _ScrapCount)
            {
                m_PageCount = _PageCount;
                m_ScrapCount = _ScrapCount;
            }
        }

        /// <summary>
        /// One page of content: an ordered object list, the split info for its tables, and page
        /// size and margins. The first constructor also sets the static ratios, and the second sets
        /// the margins.
        /// </summary>
        public class CPPTSlide
        {
            public int index;
            public int Layout;
            public int SlidesizeType;
            /// <summary>
            /// Counts pictures added through AddPicture. Skipped missing files and text or table
            /// objects do not count.
            /// </summary>
            public int m_nArticleCount;
            /// <summary>
            /// Page size in points, taken from the size code. The save methods use it for cover
            /// size, the page-number position and the remapping of rotated objects.
            /// </summary>
            public float m_slideHeight;
            public float m_slideWidth;

            /// <summary>
            /// When true, PPTSaveAS puts m_nPageNum in a label near the bottom of this page's
            /// layout slide.
            /// </summary>
            public bool m_bRotate;
            public bool m_bStartPageNum;
            public int m_nPageNum;
            public bool m_bPageMargin;
            /// <summary>
            /// Margins in points. Only the second constructor sets them, and only when bPageMargin
            /// is true; otherwise they stay 0.
            /// </summary>
            public int m_nMargin_Left;
            public int m_nMargin_Top;
            public int m_nMargin_Right;
            public int m_nMargin_Bottom;

            /// <summary>
            /// Objects are drawn in the order they were added. The setter is private, so only the
            /// Add methods fill the list.
            /// </summary>
            public List<PresentationGenerator.cPPTObj> m_vtObj
            {
                get;
                private set;
            } = new List<cPPTObj>();

            /// <summary>
            /// One entry per slide that this page's tables are split into. Each table on the page
            /// walks every entry from the start, so the entries describe the split of each such
            /// table in turn.
            /// </summary>
            public List<CPPTTableCountInfo> m_vtTableCountInfo = new List<CPPTTableCountInfo>();

            public static float f_internal_ratio = 1f;
            public static float f_internal_ratio_reverse = 1f;

            public int m_norgPageSizeWidth;
            public int m_norgPageSizeHeight;
            public float A4Height = 780;
            public float A4Width = 540;

            public float B4Height = 852;
            public float B4Width = 639;

            public float A3Height = 1008;
            public float A3Width = 756;

            /// <summary>
            /// Stores index, layout and size code. Margins and m_bPageMargin keep their defaults of
            /// 0 and false, and an unknown size code leaves the page size at 0 by 0.
            /// </summary>
            public CPPTSlide(int _index, int _Layout, int _SlidesizeType)
            {
                this.index = _index;
                this.Layout = _Layout;
                this.SlidesizeType = _SlidesizeType;

                // Slide size codes: 0 is A4, 1 is B4 and 2 is A3, given in points, portrait. Any
                // other code leaves width, height and the ratios unchanged.
                if (SlidesizeType == 0)
                {
                    m_slideHeight = A4Height;
                    m_slideWidth = A4Width;
                    // The ratios are static, so they are shared by every slide. The slide
                    // constructed last decides the value. On A4, for example, the ratio is 540/595
                    // ≈ 0.9076 and the reverse is about 1.1019.
                    f_internal_ratio = this.m_slideWidth / 595f;
                    f_internal_ratio_reverse = 595f / this.m_slideWidth;
                }

                else if (SlidesizeType == 1)
                {
                    m_slideHeight = B4Height;
                    m_slideWidth = B4Width;
                    // 708 is an int literal, but m_slideWidth is a float, so the division is still
                    // floating point: 639/708 is about 0.9025, and the reverse ratio is about
                    // 1.108.
                    f_internal_ratio = this.m_slideWidth / 708;
                    f_internal_ratio_reverse = 708f / this.m_slideWidth;
                }

                else if (SlidesizeType == 2)
                {
                    m_slideHeight = A3Height;
                    m_slideWidth = A3Width;
                    // On A3 the ratio is 756/841, about 0.899, and the reverse ratio is about
                    // 1.112.
                    f_internal_ratio = this.m_slideWidth / 841f;
                    f_internal_ratio_reverse = 841f / this.m_slideWidth;
                }
            }

            /// <summary>
            /// This overload does not set index, Layout, SlidesizeType or the static ratios. An
            /// unknown _nSize leaves width and height at 0, which also makes every margin 0.
            /// </summary>
            public CPPTSlide(int _Layout, int _SlidesizeType, int _nSize, int width, int height, bool bPageMargin, double nPageSizeWidth,
                double margin_left, double margin_top, double margin_right, double margin_bottom)
            {
                m_bPageMargin = bPageMargin;

                if (_nSize == 0)
                {
                    m_slideHeight = A4Height;
                    m_slideWidth = A4Width;
                }
                else if (_nSize == 1)
                {
                    m_slideHeight = B4Height;
                    m_slideWidth = B4Width;
                }
                else if (_nSize == 2)
                {
                    m_slideHeight = A3Height;
                    m_slideWidth = A3Width;
                }

                if (bPageMargin)
                {
                    // Margins are treated as fractions of the slide width, not absolute sizes. For
                    // example, a left margin of 0.05 on A4 gives 0.05*540 = 27. The results are
                    // truncated to int.
                    float f_ratio = m_slideWidth;

                    m_nMargin_Left = (int)(margin_left * f_ratio);
                    m_nMargin_Top = (int)(margin_top * f_ratio);
                    m_nMargin_Right = (int)(margin_right * f_ratio);
                    m_nMargin_Bottom = (int)(margin_bottom * f_ratio);
                }
                m_nArticleCount = 0;
                m_bStartPageNum = false;
            }

            /// <summary>
            /// Missing files are dropped silently, so nothing downstream has to check for the file
            /// again. A cover picture is tagged FormCover, which makes it its own slide in
            /// PPTSaveAS.
            /// </summary>
            public void AddPicture(string filename, Rect rect, int orgW, int orgH, string format, bool bBackground, bool bOutline, string urllink, int rotate, bool cover,int _nTempRotate)
            {
                if (!File.Exists(filename))
                {
                    return;
                }

                cPPTArticle art = new cPPTArticle();

                if (cover == true)
                {
                    art.m_nType = PPTObjType.FormCover;
                }
                else
                {
                    art.m_nType = PPTObjType.FormArticle;
                }

                art.m_name = filename;
                // Truncates the position and size toward zero, so a Rect at 10.9 lands at 10.
                art.m_rect = new Rect((int)rect.X, (int)rect.Y, (int)rect.Width, (int)rect.Height);
                art.m_orgW = orgW;
                art.m_orgH = orgH;
                art.m_format = format;
                art.m_bBackground = bBackground;
                art.m_bOutline = bOutline;
                art.m_UrlLink = urllink;
                art.m_cover = cover;
                art.m_nTempRotate = _nTempRotate;

                // Turns rotation codes 0 to 3 into the degree strings that PPTSaveAS switches on.
                // Any other code leaves the angle null.
                switch (rotate)
                {
                    case 0:
                        art.m_RotateAngle = "0";
                        break;
                    case 1:
                        art.m_RotateAngle = "90";
                        break;
                    case 2:
                        art.m_RotateAngle = "180";
                        break;
                    case 3:
                        art.m_RotateAngle = "270";
                        break;
                    default: break;
                }
                // Added before the count goes up, so m_nArticleCount always equals the number of
                // pictures that passed the file check.
                m_vtObj.Add(art);

                m_nArticleCount++;
            }

            /// <summary>
            /// Turns the rectangle into whole numbers that still cover the original area, then
            /// stores a FormText object with all its styling. Rect is a struct passed by value, so
            /// the caller's rectangle is not changed.
            /// </summary>
            public void AddText(Rect rect, string font, string s, byte r, byte g, byte b, bool bBold, bool bUnderline, bool _bltalic, double fontsize, int nAlign, int nVAlign, bool bTextType, int _nTempRotate, byte _MainTitleBackGroundR, byte _MainTitleBackGroundG, byte _MainTitleBackGroundB, Thickness _BorderThickness, byte _BorderColoeR, byte _BorderColoeG, byte _BorderColoeB)
            {
                // Empty strings and zero-width boxes add nothing to the page. Both checks run
                // before any rounding.
                if (s == "")
                {
                    return;
                }

                if (rect.Width == 0)
                {
                    return;
                }

                // Makes X a whole number without losing the right edge. The fractional part of X
                // is added to the width, and X is then moved up to the next integer. For example,
                // X 10.4 with width 20.3 becomes X 11 with width 20.7 before the width is rounded.
                double dFraction = rect.X - (int)rect.X;

                rect.Width += dFraction;
                rect.X = (int)rect.X;

                // With a negative X such as -10.4, the cast gives -10 and the fraction is -0.4, so
                // the width shrinks by 0.4 and X then becomes -9.
                if (dFraction != 0)
                {
                    rect.X = rect.X + 1;
                }

                // Rounds the width up to a whole number whenever it has a fraction, so 20.7
                // becomes 21. This keeps the integer rectangle from clipping text.
                dFraction = rect.Width - (int)rect.Width;

                rect.Width = (int)rect.Width;

                if (dFraction != 0)
                {
                    rect.Width = rect.Width + 1;
                }

                // Handles Y and height the same way as X and width: the height absorbs the
                // fractional part of Y, Y moves to the next integer, and the height is then
                // rounded up.
                dFraction = rect.Y - (int)rect.Y;

                rect.Height += dFraction;

                rect.Y = (int)rect.Y;

                if (dFraction != 0)
                {
                    rect.Y = rect.Y + 1;
                }

                dFraction = rect.Height - (int)rect.Height;
                rect.Height = (int)rect.Height;

                if (dFraction != 0)
                {
                    rect.Height = rect.Height + 1;
                }

                // A single character gets 400 extra width so it cannot wrap or clip. The box is
                // moved left by 0, 200 or 400 for alignment 0, 1 or 2, so the character keeps its
                // left, centre or right anchor. Other alignment values are not widened.
                if (s.Length == 1)
                {
                    if (nAlign == 0)
                    {
                        rect.Width += 400;
                    }

                    else if (nAlign == 1)
                    {
                        rect.X -= 200;
                        rect.Width += 400;
                    }

                    else if (nAlign == 2)
                    {
                        rect.X -= 400;
                        rect.Width += 400;
                    }
                }

                cPPTText text = new cPPTText();

                // The casts here only drop fractions that were already cleared above, so this
                // copies the rounded values unchanged.
                text.m_rect = new Rect((int)rect.X, (int)rect.Y, (int)rect.Width, (int)rect.Height);
                text.m_font = font;
                text.m_string = s;
                text.m_size = fontsize;
                text.m_Red = r;
                text.m_Green = g;
                text.m_Blue = b;
                text.m_bltalic = _bltalic;
                text.m_bBold = bBold;
                text.m_bUnderLine = bUnderline;
                text.m_nAlign = nAlign;
                text.m_nVAlign = nVAlign;
                // Both save methods rely on this tag to cast the object back to cPPTText.
                text.m_nType = PPTObjType.FormText;
                text.m_bTextType = bTextType;
                text.m_nTempRotate = _nTempRotate;
                text.m_MainTitleRed = _MainTitleBackGroundR;
                text.m_MainTitleGreen = _MainTitleBackGroundG;
                text.m_MainTitleBlue = _MainTitleBackGroundB;
                text.m_BorderThickness = _BorderThickness;
                text.m_BorderColorRed = _BorderColoeR;
                text.m_BorderColorGreen = _BorderColoeG;
                text.m_BorderColorBlue = _BorderColoeB;

                m_vtObj.Add(text);
            }

            /// <summary>
            /// The table joins the page's object list before it has any rows. Rows and cells are
            /// added to the returned object afterwards, and the save methods read it only when
            /// saving.
            /// </summary>
            public cPPTTable AddTable(float X, float Y, float Width, float Left, float Top, float Right, float Bottom, bool ThickBoder, Thickness _TableBoderOutLine, byte R, byte G, byte B)
            {
                cPPTTable aTable = new cPPTTable(X, Y, Width, Left, Top, Right, Bottom, ThickBoder, _TableBoderOutLine, R, G, B);
                m_vtObj.Add(aTable);
                return aTable;
            }

            /// <summary>
            /// Appends one slide's worth of split info. Calls must come in the order the slides
            /// should appear, because the save methods use the entries in list order.
            /// </summary>
            public CPPTTableCountInfo AddCountInfo(int _nPageCount, int _ScrapCount)
            {
                CPPTTableCountInfo countInfo = new CPPTTableCountInfo(_nPageCount, _ScrapCount);
                m_vtTableCountInfo.Add(countInfo);

                return countInfo;
            }
        }

        /// <summary>
        /// Kind tag on each page object. The save methods cast objects by this tag, so it must
        /// match the object's real class.
        /// </summary>
        public enum PPTObjType
        {
            FormText,
            FormLine,
            FormRect,
            FormArticle,
            FromTable,
            FormCover,
        }

        /// <summary>
        /// Base of every page object. It carries only the type tag, which the subclass constructor
        /// or the slide's Add method sets.
        /// </summary>
        public class cPPTObj
        {
            public PPTObjType m_nType;
        }
        /// <summary>
        /// Pages in the order the caller adds them. The counters above select which index ranges
        /// each save pass reads.
        /// </summary>
        public List<CPPTSlide> m_vtPages = new List<CPPTSlide>();
        /// <summary>
        /// Has the Interop PresentationClose signature. It shows a fixed message box and does not
        /// touch the presentation.
        /// </summary>
        private void PptApplication_PresentationClose(Microsoft.Office.Interop.PowerPoint.Presentation Pres)
        {     
            MessageBox.Show("저장이 완료되었습니다.");
        }

        /// <summary>
        /// Maps a window handle to its owning process id. The handle is passed as an int, which is
        /// the type the Interop HWND property returns.
        /// </summary>
        [DllImport("user32.dll")]
        static extern int GetWindowThreadProcessId(int hWnd, out int lpdwProcessId);

        /// <summary>
        /// Size code chosen at construction. PPTSaveAS maps it to an Interop paper size, while
        /// SaveOnlyPPTTable always uses A4.
        /// </summary>
        int nSlideSizeType;
        MainWindow window;
        /// <summary>
        /// Stores the size code and the window reference. Pages are added later through m_vtPages,
        /// before either save method is called.
        /// </summary>
        public PresentationGenerator(MainWindow _window, int _nSlideSizeType)
        {
            nSlideSizeType = _nSlideSizeType;
            window = _window;
        }

        /// <summary>
        /// Writes the table pages, plus the plain text and pictures on them, to fn through a new
        /// hidden PowerPoint instance. It returns false if any Interop or file step throws, and
        /// true after saving and cleanup.
        /// </summary>
        public bool SaveOnlyPPTTable(string fn)
        {
            try
            {
                // Creates the application through COM by its class id. A failure here, for example
                // when no PowerPoint is registered, lands in the outer catch and returns false.
                Microsoft.Office.Interop.PowerPoint.Application PptApplication = (Microsoft.Office.Interop.PowerPoint.Application)Activator.CreateInstance(
                Marshal.GetTypeFromCLSID(new Guid("91493441-5A91-11CF-8700-00AA0060263B")));

                Presentation Ppt = null;
                Microsoft.Office.Interop.PowerPoint.TextRange TextRange;
                CustomLayout CustLayout;
                Shape newShape;
                Microsoft.Office.Interop.PowerPoint.Cell cell = null;

                Microsoft.Office.Interop.PowerPoint._Slide slide = null;
                Slides slides = null;
                
                // msoFalse creates the presentation without a window.
                Ppt = PptApplication.Presentations.Add(MsoTriState.msoFalse);

                Ppt.PageSetup.SlideOrientation = Microsoft.Office.Core.MsoOrientation.msoOrientationVertical;
                // Every new slide uses the master's first custom layout and is then switched to a
                // blank layout.
                CustLayout = Ppt.SlideMaster.CustomLayouts[1];
                int processid;
                // The process id is taken from the application window handle, so the instance can
                // be killed after Quit.
                GetWindowThreadProcessId(PptApplication.HWND, out processid);
                // The table-only export always uses A4, whatever nSlideSizeType is.
                Ppt.PageSetup.SlideSize = PpSlideSizeType.ppSlideSizeA4Paper;
                
                slides = Ppt.Slides;

                // 1-based insert position for AddSlide. It rises after each table chunk, so slides
                // come out in the order they are made.
                int nSlideNum = 1;
                int nShapeNum = 1;
                bool bStart = false;

                // This pass creates at most one slide, and only if some page has a text object
                // with m_bTextType false. The tables and those texts are added to it later.
                for (int i = 0; i < m_vtPages.Count; i++)
                {
                    for (int j = 0; j < m_vtPages[i].m_vtObj.Count; j++)
                    {
                        if (m_vtPages[i].m_vtObj[j].m_nType == PPTObjType.FormText)
                        {
                            if (((cPPTText)m_vtPages[i].m_vtObj[j]).m_bTextType == false)
                            {
                                if (bStart == false)
                                {
                                    slide = slides.AddSlide(nSlideNum, CustLayout);
                                    slide.Layout = Microsoft.Office.Interop.PowerPoint.PpSlideLayout.ppLayoutBlank;

                                    bStart = true;
                                }
                            }
                        }
                    }
                }

                // Only the pages between nCoverPagesCount and nCoverPagesCount + nTablePagesCount
                // are scanned, so those counts must be in range of m_vtPages.
                for (int i = nCoverPagesCount; i < nCoverPagesCount + (nTablePagesCount); i++)
                {
                    for (int j = 0; j < m_vtPages[i].m_vtObj.Count; j++)
                    {
                        if (m_vtPages[i].m_vtObj[j].m_nType == PPTObjType.FromTable)
                        {
                            cPPTTable aTable = (cPPTTable)m_vtPages[i].m_vtObj[j]; // table obj in pages

                            int nRowCount = aTable.m_vtRow.Count;
                            int nCol = aTable.GetColCount();
                            int nRow = 0;
                            int nCellNum = 0;
                            // Index of the table row where the current chunk starts. It moves
                            // forward by each chunk's row count and starts again at 0 for the next
                            // table.
                            int nTableCountIndex = 0;

                            // Each split entry yields one Interop table on one slide.
                            for (int kk = 0; kk < m_vtPages[i].m_vtTableCountInfo.Count; kk++)
                            {
                                // A new slide is made for each chunk unless the plain-text pass
                                // already opened one. In that case the first chunk shares that
                                // slide with the plain text.
                                if (bStart == false)
                                {
                                    slide = slides.AddSlide(nSlideNum, CustLayout);
                                    slide.Layout = Microsoft.Office.Interop.PowerPoint.PpSlideLayout.ppLayoutBlank;
                                }

                                int nScrapCount = m_vtPages[i].m_vtTableCountInfo[kk].m_ScrapCount;
                                double maxWidth = 0;

                                foreach (cPPTTable.cPPTRow.cPPTCell cell2 in aTable.m_vtRow[0].m_vtCell)
                                {
                                    maxWidth = (maxWidth + cell2.Width);
                                }

                                if (kk == 0)
                                {
                                    // Created at width 0, because the real column widths are set
                                    // one by one right after. Only the first chunk of a table is
                                    // offset by Y + Top. Later chunks start at Top on their own
                                    // slides.
                                    newShape = slide.Shapes.AddTable(nScrapCount, nCol, aTable.Left, (aTable.Y + aTable.Top), 0, aTable.GetRowHeight());
                                }
                                else
                                {
                                    newShape = slide.Shapes.AddTable(nScrapCount, nCol, aTable.Left, aTable.Top, 0, aTable.GetRowHeight());
                                }

                                int k1 = 0;
                                int nCelmnCount = 0;

                                // Depends only on the table, so every chunk of the same table gets
                                // the same column widths.
                                k1 =  aTable.GetColumsRowindex();

                                // Applies a fixed built-in table style by its id before any fills
                                // or borders are set. Everything set below overrides the style.
                                newShape.Table.ApplyStyle("{2D5ABB26-0587-4C30-8999-92F81FD0307C}", true);

                                // Column widths come from the first row with more than one cell. A
                                // header or subtitle row with one cell would give too few widths.
                                foreach (cPPTTable.cPPTRow.cPPTCell aCell in aTable.m_vtRow[k1].m_vtCell)
                                {
                                    nCelmnCount += 1;
                                    newShape.Table.Columns[nCelmnCount].Width = (float)aCell.Width;
                                }

                                // Starts as None on each slide, so a chunk's first row is never
                                // treated as following a subtitle.
                                EPrevType eCellType = EPrevType.None;
                                // Collected per chunk and merged after the row loop has filled
                                // every row.
                                List<object[]> rowSpanCellList = new List<object[]>();
                                for (int k = 0; k < nScrapCount; k++)
                                {
                                    // Rows are taken from the table in order, chunk by chunk. The
                                    // m_ScrapCount values of a page's count info must add up to no
                                    // more than the table's row count.
                                    cPPTTable.cPPTRow aRow = aTable.m_vtRow[k + nTableCountIndex];
                                    nRow += 1;
                                    newShape.Table.Rows[nRow].Height = aRow.Height;

                                    foreach (cPPTTable.cPPTRow.cPPTCell aCell in aRow.m_vtCell)
                                    {
                                        // 1-based Interop column of this cell.
                                        nCellNum += 1;

                                        if (aRow.bSubTitle)
                                        {
                                            byte BHeaderBackGroundR, BHeaderBackGroundG, BHeaderBackGroundB;
                                            BHeaderBackGroundR = aRow.HeaderBackGroundR;
                                            BHeaderBackGroundG = aRow.HeaderBackGroundG;
                                            BHeaderBackGroundB = aRow.HeaderBackGroundB;
                                            newShape.Table.Rows[nRow].Height = aRow.Height;

                                            // Because a subtitle row stops after one cell, this is
                                            // always the row's column 1.
                                            cell = newShape.Table.Cell(nRow, nCellNum);

                                            // The count comes from the row chosen by
                                            // GetColumsRowindex, not from the subtitle row. This
                                            // is because a subtitle row usually carries a single
                                            // full-width cell.
                                            int nRealCellCount = aTable.m_vtRow[k1].m_vtCell.Count;

                                            if (nRealCellCount > 1)
                                            {
                                                // Merges from the first column through as many
                                                // columns as the first multi-cell row has. That
                                                // row's cell count is the same count used to set the
                                                // column widths above.
                                                cell.Merge(newShape.Table.Cell(nRow, nRealCellCount));
                                            }

                                            newShape.Table.Cell(nRow, nCellNum).Shape.Fill.BackColor.RGB = Color.FromArgb(0, BHeaderBackGroundB, BHeaderBackGroundG, BHeaderBackGroundR).ToArgb();
                                            newShape.Table.Cell(nRow, nCellNum).Shape.TextFrame.TextRange.Text = aCell.m_string;
                                            // Cells use m_size times 100 with no extra 2 points,
                                            // so 0.1 gives 10 pt here, while the same value gives
                                            // 12 pt in a free text box.
                                            newShape.Table.Cell(nRow, nCellNum).Shape.TextFrame.TextRange.Font.Size = (float)aCell.m_size * 100f;
                                            newShape.Table.Cell(nRow, nCellNum).Shape.TextFrame.TextRange.Font.Name = aCell.m_font;
                                            newShape.Table.Cell(nRow, nCellNum).Shape.TextFrame.TextRange.Font.Color.RGB = Color.FromArgb(0, aCell.m_Blue, aCell.m_Green, aCell.m_Red).ToArgb();

                                            if (aCell.m_bBold)
                                            {
                                                newShape.Table.Cell(nRow, nCellNum).Shape.TextFrame.TextRange.Font.Bold = MsoTriState.msoCTrue;
                                            }
                                            else
                                            {
                                                newShape.Table.Cell(nRow, nCellNum).Shape.TextFrame.TextRange.Font.Bold = MsoTriState.msoFalse;
                                            }

                                            newShape.Table.Cell(nRow, nCellNum).Shape.TextFrame.VerticalAnchor = MsoVerticalAnchor.msoAnchorMiddle;

                                            // Cell alignment codes are 1 centre, 2 right and 3
                                            // left. Any other code, including 0, keeps the table
                                            // style's default alignment.
                                            if (aCell.m_nAlign == 1)
                                            {
                                                newShape.Table.Cell(nRow, nCellNum).Shape.TextFrame.TextRange.ParagraphFormat.Alignment = PpParagraphAlignment.ppAlignCenter;
                                            }
                                            else if (aCell.m_nAlign == 2)
                                            {
                                                newShape.Table.Cell(nRow, nCellNum).Shape.TextFrame.TextRange.ParagraphFormat.Alignment = PpParagraphAlignment.ppAlignRight;
                                            }
                                            if (aCell.m_nAlign == 3)
                                            {
                                                newShape.Table.Cell(nRow, nCellNum).Shape.TextFrame.TextRange.ParagraphFormat.Alignment = PpParagraphAlignment.ppAlignLeft;
                                            }

                                            // Row borders are set on the row's whole cell range,
                                            // so each side applies to every cell in the row, not
                                            // only the merged one.
                                            var borderWidth = aRow.WdBorder[0];

                                            if (!borderWidth.m_borderWidth.Equals(0))
                                            {
                                                newShape.Table.Rows[nRow].Cells.Borders[PpBorderType.ppBorderLeft].Style = MsoLineStyle.msoLineSingle;
                                                newShape.Table.Rows[nRow].Cells.Borders[PpBorderType.ppBorderLeft].Weight = aRow.WdBorder[0].m_borderWidth;
                                                newShape.Table.Rows[nRow].Cells.Borders[PpBorderType.ppBorderLeft].ForeColor.RGB = aRow.WdBorder[0].m_color;
                                            }

                                            // eCellType remembers what kind of row was drawn last
                                            // on this slide. A subtitle directly after another
                                            // subtitle takes its top edge from WdBorder. Otherwise
                                            // it takes it from WdBorder2, which is where
                                            // bDisableTop can force a zero top.
                                            if (!eCellType.Equals(EPrevType.Subtitle))
                                            {
                                                // For the first row of the first chunk the index
                                                // would be -1, so the row falls back to its own top
                                                // border. On later chunks the previous row is the
                                                // last row of the prior slide, so the check reaches
                                                // back across the page split.
                                                if(nTableCountIndex + nRow - 2 >= 0)
                                                {
                                                    // nRow is 1-based within this slide, so
                                                    // nTableCountIndex + nRow - 1 is the current row in
                                                    // the whole table, and this index is the row before
                                                    // it. When every cell of that previous row has a
                                                    // non-zero n_SType, the top edge copies that row's
                                                    // bottom border instead of the row's own top border.
                                                    var overlapcells = aTable.m_vtRow[nTableCountIndex + nRow - 2].m_vtCell.Count(x => !x.n_SType.Equals(0));

                                                    if (overlapcells.Equals(aTable.m_vtRow[nTableCountIndex + nRow - 2].m_vtCell.Count))
                                                    {
                                                        var borderWidth4 = aTable.m_vtRow[nTableCountIndex + nRow - 2].WdBorder[3];

                                                        if (!borderWidth4.m_borderWidth.Equals(0))
                                                        {
                                                            newShape.Table.Rows[nRow].Cells.Borders[PpBorderType.ppBorderTop].Style = MsoLineStyle.msoLineSingle;
                                                            newShape.Table.Rows[nRow].Cells.Borders[PpBorderType.ppBorderTop].Weight = aTable.m_vtRow[nTableCountIndex + nRow - 2].WdBorder[3].m_borderWidth;
                                                            newShape.Table.Rows[nRow].Cells.Borders[PpBorderType.ppBorderTop].ForeColor.RGB = aTable.m_vtRow[nTableCountIndex + nRow - 2].WdBorder[3].m_color;
                                                        }
                                                    }
                                                    else
                                                    {
                                                        var borderWidth3 = aRow.WdBorder2[1];

                                                        // After a content row, the top border is applied
                                                        // even when its width snapped to 0. So a zero-weight
                                                        // line is written in that case rather than skipped.
                                                        if (!borderWidth3.m_borderWidth.Equals(0) || eCellType.Equals(EPrevType.Content))
                                                        {
                                                            newShape.Table.Rows[nRow].Cells.Borders[PpBorderType.ppBorderTop].Style = MsoLineStyle.msoLineSingle;
                                                            newShape.Table.Rows[nRow].Cells.Borders[PpBorderType.ppBorderTop].Weight = aRow.WdBorder2[1].m_borderWidth;
                                                            newShape.Table.Rows[nRow].Cells.Borders[PpBorderType.ppBorderTop].ForeColor.RGB = aRow.WdBorder2[1].m_color;
                                                        }
                                                    }
                                                }
                                                else
                                                {
                                                    // Reached only for the very first row of the whole
                                                    // table, because the previous-row index is negative
                                                    // only when nTableCountIndex is 0 and nRow is 1.
                                                    var borderWidth3 = aRow.WdBorder2[1];

                                                    if (!borderWidth3.m_borderWidth.Equals(0) || eCellType.Equals(EPrevType.Content))
                                                    {
                                                        newShape.Table.Rows[nRow].Cells.Borders[PpBorderType.ppBorderTop].Style = MsoLineStyle.msoLineSingle;
                                                        newShape.Table.Rows[nRow].Cells.Borders[PpBorderType.ppBorderTop].Weight = aRow.WdBorder2[1].m_borderWidth;
                                                        newShape.Table.Rows[nRow].Cells.Borders[PpBorderType.ppBorderTop].ForeColor.RGB = aRow.WdBorder2[1].m_color;
                                                    }
                                                }
                                            }
                                            else
                                            {
                                                // When two subtitles are adjacent, the second takes
                                                // its top edge from its first outline, so
                                                // bDisableTop has no effect on it.
                                                var borderWidth3 = aRow.WdBorder[1];

                                                if (!borderWidth3.m_borderWidth.Equals(0))
                                                {
                                                    newShape.Table.Rows[nRow].Cells.Borders[PpBorderType.ppBorderTop].Style = MsoLineStyle.msoLineSingle;
                                                    newShape.Table.Rows[nRow].Cells.Borders[PpBorderType.ppBorderTop].Weight = aRow.WdBorder[1].m_borderWidth;
                                                    newShape.Table.Rows[nRow].Cells.Borders[PpBorderType.ppBorderTop].ForeColor.RGB = aRow.WdBorder[1].m_color;
                                                }
                                            }

                                            var borderWidth2 = aRow.WdBorder[2];
                                            if (!borderWidth2.m_borderWidth.Equals(0))
                                            {
                                                newShape.Table.Rows[nRow].Cells.Borders[PpBorderType.ppBorderRight].Style = MsoLineStyle.msoLineSingle;
                                                newShape.Table.Rows[nRow].Cells.Borders[PpBorderType.ppBorderRight].Weight = aRow.WdBorder[2].m_borderWidth;
                                                newShape.Table.Rows[nRow].Cells.Borders[PpBorderType.ppBorderRight].ForeColor.RGB = aRow.WdBorder[2].m_color;
                                            }

                                            var borderWidth5 = aRow.WdBorder[3];

                                            if (!borderWidth5.m_borderWidth.Equals(0))
                                            {
                                                newShape.Table.Rows[nRow].Cells.Borders[PpBorderType.ppBorderBottom].Style = MsoLineStyle.msoLineSingle;
                                                newShape.Table.Rows[nRow].Cells.Borders[PpBorderType.ppBorderBottom].Weight = aRow.WdBorder[3].m_borderWidth;
                                                newShape.Table.Rows[nRow].Cells.Borders[PpBorderType.ppBorderBottom].ForeColor.RGB = aRow.WdBorder[3].m_color;
                                            }

                                            eCellType = EPrevType.Subtitle;
                                            // A subtitle row renders only its first cell, spread
                                            // over the merged width, and skips its remaining
                                            // cells. nCellNum is reset after the row, so the next
                                            // row still starts at column 1.
                                            break;
                                        }
                                        else
                                        {
                                            // Content and header rows set the row-wide left border
                                            // once per cell, and each repeat writes the same
                                            // values.
                                            var borderWidth = aRow.WdBorder[0];

                                            if (!borderWidth.m_borderWidth.Equals(0))
                                            {
                                                newShape.Table.Rows[nRow].Cells.Borders[PpBorderType.ppBorderLeft].Style = MsoLineStyle.msoLineSingle;
                                                newShape.Table.Rows[nRow].Cells.Borders[PpBorderType.ppBorderLeft].Weight = aRow.WdBorder[0].m_borderWidth;
                                                newShape.Table.Rows[nRow].Cells.Borders[PpBorderType.ppBorderLeft].ForeColor.RGB = aRow.WdBorder[0].m_color;
                                            }

                                            // Uses the same previous-row test as subtitles, but
                                            // the fallback reads WdBorder instead of WdBorder2, so
                                            // bDisableTop never affects content or header rows.
                                            if (nTableCountIndex+nRow - 2 >= 0)
                                            {
                                                var overlapcells = aTable.m_vtRow[nTableCountIndex + nRow - 2].m_vtCell.Count(x => !x.n_SType.Equals(0));
                                                if (overlapcells.Equals(aTable.m_vtRow[nTableCountIndex + nRow - 2].m_vtCell.Count))
                                                {
                                                    var borderWidth4 = aTable.m_vtRow[nTableCountIndex + nRow - 2].WdBorder[3];

                                                    if (!borderWidth4.m_borderWidth.Equals(0))
                                                    {
                                                        newShape.Table.Rows[nRow].Cells.Borders[PpBorderType.ppBorderTop].Style = MsoLineStyle.msoLineSingle;
                                                        newShape.Table.Rows[nRow].Cells.Borders[PpBorderType.ppBorderTop].Weight = aTable.m_vtRow[nTableCountIndex + nRow - 2].WdBorder[3].m_borderWidth;
                                                        newShape.Table.Rows[nRow].Cells.Borders[PpBorderType.ppBorderTop].ForeColor.RGB = aTable.m_vtRow[nTableCountIndex + nRow - 2].WdBorder[3].m_color;
                                                    }
                                                }
                                                else
                                                {
                                                    var borderWidth3 = aRow.WdBorder[1];

                                                    if (!borderWidth3.m_borderWidth.Equals(0))
                                                    {
                                                        newShape.Table.Rows[nRow].Cells.Borders[PpBorderType.ppBorderTop].Style = MsoLineStyle.msoLineSingle;
                                                        newShape.Table.Rows[nRow].Cells.Borders[PpBorderType.ppBorderTop].Weight = aRow.WdBorder[1].m_borderWidth;
                                                        newShape.Table.Rows[nRow].Cells.Borders[PpBorderType.ppBorderTop].ForeColor.RGB = aRow.WdBorder[1].m_color;
                                                    }
                                                }
                                            }
                                            else
                                            {
                                                var borderWidth3 = aRow.WdBorder[1];

                                                if (!borderWidth3.m_borderWidth.Equals(0))
                                                {
                                                    newShape.Table.Rows[nRow].Cells.Borders[PpBorderType.ppBorderTop].Style = MsoLineStyle.msoLineSingle;
                                                    newShape.Table.Rows[nRow].Cells.Borders[PpBorderType.ppBorderTop].Weight = aRow.WdBorder[1].m_borderWidth;
                                                    newShape.Table.Rows[nRow].Cells.Borders[PpBorderType.ppBorderTop].ForeColor.RGB = aRow.WdBorder[1].m_color;
                                                }
                                            }

                                            var borderWidth2 = aRow.WdBorder[2];
                                            if (!borderWidth2.m_borderWidth.Equals(0))
                                            {
                                                newShape.Table.Rows[nRow].Cells.Borders[PpBorderType.ppBorderRight].Style = MsoLineStyle.msoLineSingle;
                                                newShape.Table.Rows[nRow].Cells.Borders[PpBorderType.ppBorderRight].Weight = aRow.WdBorder[2].m_borderWidth;
                                                newShape.Table.Rows[nRow].Cells.Borders[PpBorderType.ppBorderRight].ForeColor.RGB = aRow.WdBorder[2].m_color;
                                            }

                                            var borderWidth5 = aRow.WdBorder[3];

                                            if (!borderWidth5.m_borderWidth.Equals(0))
                                            {
                                                newShape.Table.Rows[nRow].Cells.Borders[PpBorderType.ppBorderBottom].Style = MsoLineStyle.msoLineSingle;
                                                newShape.Table.Rows[nRow].Cells.Borders[PpBorderType.ppBorderBottom].Weight = aRow.WdBorder[3].m_borderWidth;
                                                newShape.Table.Rows[nRow].Cells.Borders[PpBorderType.ppBorderBottom].ForeColor.RGB = aRow.WdBorder[3].m_color;
                                            }

                                            // A cell with a logo path is filled with that picture
                                            // and gets no text. Only text cells are collected for
                                            // rowspan merging.
                                            if (aCell.m_strLogoPath.CompareTo("") != 0)
                                            {
                                                newShape.Table.Cell(nRow, nCellNum).Shape.Fill.UserPicture(aCell.m_strLogoPath);
                                            }
                                            else
                                            {
                                                // The cell position is recorded as a 1-based Interop
                                                // row and column, together with its span. The merge
                                                // happens after the whole chunk is drawn.
                                                if (!aCell.m_Rowspan.Equals(1))
                                                {
                                                    rowSpanCellList.Add(new object[] { nRow, nCellNum, aCell.m_Rowspan });
                                                }

                                                newShape.Table.Cell(nRow, nCellNum).Shape.TextFrame.TextRange.Text = aCell.m_string;
                                                newShape.Table.Cell(nRow, nCellNum).Shape.TextFrame.TextRange.Font.Size = (float)aCell.m_size * 100f;
                                                newShape.Table.Cell(nRow, nCellNum).Shape.TextFrame.TextRange.Font.Name = aCell.m_font;
                                                newShape.Table.Cell(nRow, nCellNum).Shape.TextFrame.TextRange.Font.Color.RGB = Color.FromArgb(0, aCell.m_Blue, aCell.m_Green, aCell.m_Red).ToArgb();
                                                {
                                                    if (aCell.m_bBold)
                                                    {
                                                        newShape.Table.Cell(nRow, nCellNum).Shape.TextFrame.TextRange.Font.Bold = MsoTriState.msoCTrue;
                                                    }
                                                    else
                                                    {
                                                        newShape.Table.Cell(nRow, nCellNum).Shape.TextFrame.TextRange.Font.Bold = MsoTriState.msoFalse;
                                                    }
                                                }

                                                newShape.Table.Cell(nRow, nCellNum).Shape.TextFrame.VerticalAnchor = Microsoft.Office.Core.MsoVerticalAnchor.msoAnchorMiddle;
                                                {
                                                    if (aCell.m_nAlign == 1)
                                                    {
                                                        newShape.Table.Cell(nRow, nCellNum).Shape.TextFrame.TextRange.ParagraphFormat.Alignment = PpParagraphAlignment.ppAlignCenter;
                                                    }
                                                    else if (aCell.m_nAlign == 2)
                                                    {
                                                        newShape.Table.Cell(nRow, nCellNum).Shape.TextFrame.TextRange.ParagraphFormat.Alignment = PpParagraphAlignment.ppAlignRight;
                                                    }

                                                    if (aCell.m_nAlign == 3)
                                                    {
                                                        newShape.Table.Cell(nRow, nCellNum).Shape.TextFrame.TextRange.ParagraphFormat.Alignment = PpParagraphAlignment.ppAlignLeft;
                                                    }
                                                }
                                            }

                                            // Right-side cell borders come from the cell's own
                                            // outline. Left, top and bottom come from the row.
                                            var borderWidth6 = aCell.WdBorder[2];

                                            if (!borderWidth6.m_borderWidth.Equals(0))
                                            {
                                                newShape.Table.Cell(nRow, nCellNum).Borders[PpBorderType.ppBorderRight].Style = MsoLineStyle.msoLineSingle;
                                                newShape.Table.Cell(nRow, nCellNum).Borders[PpBorderType.ppBorderRight].Weight = aCell.WdBorder[2].m_borderWidth;
                                                newShape.Table.Cell(nRow, nCellNum).Borders[PpBorderType.ppBorderRight].ForeColor.RGB = aCell.WdBorder[2].m_color;
                                            }

                                            // Every cell in the row gets the row's background
                                            // colour, so a fill set earlier in the row is
                                            // replaced.
                                            byte R = aRow.HeaderBackGroundR;
                                            byte G = aRow.HeaderBackGroundG;
                                            byte B = aRow.HeaderBackGroundB;
                                            newShape.Table.Cell(nRow, nCellNum).Shape.Fill.BackColor.RGB = Color.FromArgb(0, B, G, R).ToArgb();

                                            // Only the last cell of a row sets eCellType, so the
                                            // row counts as a header if its last cell is marked as
                                            // one.
                                            if (aCell.bHeader)
                                            {
                                                eCellType = EPrevType.Header;
                                            }
                                            else
                                            {
                                                eCellType = EPrevType.Content;
                                            }

                                        }
                                    }
                                    // Interop columns are 1-based, so the counter goes back to 0
                                    // before the next row increments it.
                                    nCellNum = 0;

                                }

                                // This runs before the merge loop, so the leftover-span write-back
                                // below already points at the next chunk.
                                nTableCountIndex += nScrapCount;

                                // Each entry holds row, column and span as boxed ints, which are
                                // unboxed by the casts below.
                                foreach (object[] a in rowSpanCellList)
                                {
                                    int iRowindex = (int)a[0];
                                    int iCellindex =(int)a[1];
                                    int iSpan = (int)a[2];

                                    // A merge that would run past the last row of this slide's
                                    // table is cut at the last row. The rows it did not cover are
                                    // written back as the rowspan of the matching cell in the
                                    // table row at nTableCountIndex. For example, a cell on row 4
                                    // with span 3 in a 5-row chunk targets row 6. It is cut to row
                                    // 5, and a span of 1 is handed on.
                                    int iTargetEndrow = iRowindex + (iSpan - 1);
                                    if (iTargetEndrow > newShape.Table.Rows.Count)
                                    {
                                        // nTableCountIndex was already advanced past this chunk,
                                        // so this index is the first table row of the next chunk.
                                        // The leftover span therefore takes effect when that row
                                        // is drawn on the next slide. The cell index is converted
                                        // from the 1-based Interop column to the 0-based list
                                        // index.
                                        aTable.m_vtRow[nTableCountIndex].m_vtCell[iCellindex - 1].m_Rowspan = iTargetEndrow - newShape.Table.Rows.Count;
                                        iTargetEndrow = newShape.Table.Rows.Count;
                                    }

                                    // Fills the cell with the second brush colour of
                                    // m_vtRow[iRowindex - 1]. iRowindex counts rows on this slide,
                                    // so on the first chunk this is the cell's own row.
                                    newShape.Table.Cell(iRowindex, iCellindex).Shape.Fill.BackColor.RGB = Color.FromArgb(0, aTable.m_vtRow[iRowindex - 1].HeaderBorderBrushB2, aTable.m_vtRow[iRowindex - 1].HeaderBorderBrushG2, aTable.m_vtRow[iRowindex - 1].HeaderBorderBrushR2).ToArgb();
                                    
                                    // Merges run only after every row of the chunk has been
                                    // filled. Merging earlier would change which Interop cells the
                                    // row loop addresses by row and column number.
                                    newShape.Table.Cell(iRowindex, iCellindex).Merge(newShape.Table.Cell(iTargetEndrow, iCellindex));
                                }

                                // Reset so the outline pass below can count this chunk's rows from
                                // 1 again.
                                nRow = 0;
                                nSlideNum += 1;
                                // Resetting bStart makes the next chunk, or the next table, open a
                                // fresh slide.
                                bStart = false;

                                int nColCount = aTable.GetColCount();

                                // Draws the table outline on top of the per-row borders. Left goes
                                // only on column 1 and right only on the last column. Top goes
                                // only on the chunk's first row and bottom only on its last row,
                                // so every slide's piece is fully framed.
                                for (int j2 = 0; j2 < nScrapCount; j2++)
                                {
                                    nRow += 1;

                                    var borderWidth = aTable.WdBorder[0];

                                    if (!borderWidth.m_borderWidth.Equals(0))
                                    {
                                        newShape.Table.Rows[nRow].Cells[1].Borders[PpBorderType.ppBorderLeft].Style = MsoLineStyle.msoLineSingle;
                                        newShape.Table.Rows[nRow].Cells[1].Borders[PpBorderType.ppBorderLeft].Weight = aTable.WdBorder[0].m_borderWidth;
                                        newShape.Table.Rows[nRow].Cells[1].Borders[PpBorderType.ppBorderLeft].ForeColor.RGB = aTable.WdBorder[0].m_color;
                                    }

                                    var borderWidth2 = aTable.WdBorder[1];
                                    if (!borderWidth2.m_borderWidth.Equals(0) && nRow == 1)
                                    {
                                        newShape.Table.Rows[nRow].Cells.Borders[PpBorderType.ppBorderTop].Style = MsoLineStyle.msoLineSingle;
                                        newShape.Table.Rows[nRow].Cells.Borders[PpBorderType.ppBorderTop].Weight = aTable.WdBorder[1].m_borderWidth;
                                        newShape.Table.Rows[nRow].Cells.Borders[PpBorderType.ppBorderTop].ForeColor.RGB = aTable.WdBorder[1].m_color;
                                    }

                                    var borderWidth3 = aTable.WdBorder[2];

                                    if (!borderWidth3.m_borderWidth.Equals(0))
                                    {
                                        // nColCount is the widest row's cell count. It matches the
                                        // Interop column count because the table was created with
                                        // GetColCount() columns.
                                        newShape.Table.Rows[nRow].Cells[nColCount].Borders[PpBorderType.ppBorderRight].Style = MsoLineStyle.msoLineSingle;
                                        newShape.Table.Rows[nRow].Cells[nColCount].Borders[PpBorderType.ppBorderRight].Weight = aTable.WdBorder[2].m_borderWidth;
                                        newShape.Table.Rows[nRow].Cells[nColCount].Borders[PpBorderType.ppBorderRight].ForeColor.RGB = aTable.WdBorder[2].m_color;
                                    }

                                    var borderWidth4 = aTable.WdBorder[3];

                                    // Closes the bottom only on the chunk's last row, even when
                                    // the table goes on to the next slide.
                                    if (!borderWidth4.m_borderWidth.Equals(0) && nScrapCount == nRow)
                                    {
                                        newShape.Table.Rows[nRow].Cells.Borders[PpBorderType.ppBorderBottom].Style = MsoLineStyle.msoLineSingle;
                                        newShape.Table.Rows[nRow].Cells.Borders[PpBorderType.ppBorderBottom].Weight = aTable.WdBorder[3].m_borderWidth;
                                        newShape.Table.Rows[nRow].Cells.Borders[PpBorderType.ppBorderBottom].ForeColor.RGB = aTable.WdBorder[3].m_color;
                                    }
                                }

                                nRow = 0;
                                int nColCount2 = aTable.GetColCount();
                                // Narrows the finished table by 10 points per column and then adds
                                // 6 back. For example, 4 columns make it 34 points narrower.
                                newShape.Width = newShape.Width - nColCount2 * 10 + 6;
                            }
                        }
                        else if (m_vtPages[i].m_vtObj[j].m_nType == PPTObjType.FormText && ((cPPTText)m_vtPages[i].m_vtObj[j]).m_bTextType == false)
                        {
                            cPPTText cText = (cPPTText)m_vtPages[i].m_vtObj[j];

                            if (cText.m_bTextType == false)
                            {
                                // The box takes the rectangle that AddText rounded, in points.
                                Shape sh = slide.Shapes.AddTextbox(Microsoft.Office.Core.MsoTextOrientation.msoTextOrientationHorizontal,
                                   (float)cText.m_rect.X, (float)cText.m_rect.Y, (float)cText.m_rect.Width, (float)cText.m_rect.Height);

                                if (cText.m_nAlign == 1)
                                {
                                    // The new text box is addressed through sh, whatever its
                                    // position on the slide.
                                    sh.TextFrame.TextRange.ParagraphFormat.Alignment = PpParagraphAlignment.ppAlignCenter;
                                }
                                else if (cText.m_nAlign == 2)
                                {
                                    sh.TextFrame.TextRange.ParagraphFormat.Alignment = PpParagraphAlignment.ppAlignRight;
                                }
                                else if (cText.m_nAlign == 0)
                                {
                                    sh.TextFrame.TextRange.ParagraphFormat.Alignment = PpParagraphAlignment.ppAlignLeft;
                                }

                                if (cText.m_nVAlign == 1)
                                {
                                    sh.TextFrame.VerticalAnchor = MsoVerticalAnchor.msoAnchorMiddle;
                                }
                                else if (cText.m_nVAlign == 2)
                                {
                                    sh.TextFrame.VerticalAnchor = MsoVerticalAnchor.msoAnchorBottom;
                                }
                                else if (cText.m_nVAlign == 0)
                                {
                                    sh.TextFrame.VerticalAnchor = MsoVerticalAnchor.msoAnchorTop;
                                }

                                // The outline is hidden when the top thickness is 0 or the border
                                // colour is pure white. Only Top is read, and it is used for the
                                // whole outline.
                                if (cText.m_BorderThickness.Top == 0 || (cText.m_BorderColorRed == 255 && cText.m_BorderColorGreen == 255 && cText.m_BorderColorBlue == 255))
                                {
                                    sh.Line.Visible = MsoTriState.msoFalse;
                                }
                                else
                                {
                                    sh.Line.Visible = MsoTriState.msoTrue;
                                    sh.Line.DashStyle = MsoLineDashStyle.msoLineSolid;
                                    sh.Line.ForeColor.RGB = Color.FromArgb(0, cText.m_BorderColorRed, cText.m_BorderColorGreen, cText.m_BorderColorBlue).ToArgb();
                                    // The line weight is the top thickness times 1.5. For example,
                                    // a thickness of 2 gives 3 pt.
                                    sh.Line.Weight = (float)cText.m_BorderThickness.Top * 1.5f;
                                }

                                // The range comes from sh, the text box just added.
                                var range = sh.TextFrame.TextRange;

                                if (cText.m_bUnderLine == true)
                                {
                                    range.Font.Underline = MsoTriState.msoTrue;
                                }

                                if (cText.m_bltalic == true)
                                {
                                    range.Font.Italic = MsoTriState.msoTrue;
                                }

                                range.Text = cText.m_string;
                                range.Font.Name = cText.m_font;
                                // ColorTranslator.ToOle packs red, green, blue into the same
                                // 0x00BBGGRR order that the table cells build by hand.
                                range.Font.Color.RGB = ColorTranslator.ToOle(System.Drawing.Color.FromArgb(cText.m_Red, cText.m_Green, cText.m_Blue));
                                // m_size is stored scaled down by 100, and two points are added on
                                // top. For example, 0.1 becomes 10 and then 12 pt.
                                range.Font.Size = (float)cText.m_size * 100f;
                                range.Font.Size += 2;

                                // Bold is only switched on, never forced off, so other boxes keep
                                // PowerPoint's default weight.
                                if (cText.m_bBold == true)
                                {
                                    range.Font.Bold = MsoTriState.msoCTrue;
                                }
                                // Sets the height again after the text is filled, in case adding
                                // the text resized the box.
                                sh.Height = (float)cText.m_rect.Height;
                                nShapeNum += 1;
                            }
                        }
                        else if (m_vtPages[i].m_vtObj[j].m_nType == PPTObjType.FormArticle)
                        {
                            cPPTArticle iArt = (cPPTArticle)m_vtPages[i].m_vtObj[j];
                            // LinkToFile msoFalse and SaveWithDocument msoTrue embed the picture
                            // in the saved file instead of linking to it.
                            newShape = slide.Shapes.AddPicture(iArt.m_name, MsoTriState.msoFalse, MsoTriState.msoTrue,
                                (float)iArt.m_rect.X, (float)iArt.m_rect.Y, (float)iArt.m_rect.Width, (float)iArt.m_rect.Height);

                            nShapeNum += 1;
                        }
                    }
                }

                m_nPageSize = 0;
                nShapeNum = 1;

                // Saves in the default format for the path and closes without showing the window.
                Ppt.SaveAs(fn, Microsoft.Office.Interop.PowerPoint.PpSaveAsFileType.ppSaveAsDefault, MsoTriState.msoFalse);

                // The presentation is closed and released before Quit, so the application can
                // exit.
                Ppt.Close();

                // An instance that is visible or still holds presentations is left running.
                bool bShared = PptApplication.Visible == MsoTriState.msoTrue || PptApplication.Presentations.Count > 0;

                System.Runtime.InteropServices.Marshal.ReleaseComObject(Ppt);

                Ppt = null;

                if (!bShared)
                {
                    PptApplication.Quit();
                }

                // The application wrapper is released whether or not Quit ran.
                Marshal.ReleaseComObject(PptApplication);

                PptApplication = null;

                // Ends the process that hosted this hidden instance after the COM references are
                // released, so no hidden instance is left running.
                if (!bShared)
                {
                    try
                    {
                        // Either call can throw once the process has already ended after Quit. The
                        // inner catch logs that and the method still returns true.
                        Process.GetProcessById(processid).Kill();
                    }
                    catch (Exception ex)
                    {
                        Trace.WriteLine(ex.Message);
                    }
                }
            }
            catch (Exception e)
            {
                // Any Interop or file failure is logged by message only, and the method reports
                // false.
                Trace.WriteLine(e.Message);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Writes the whole document to fn in this order: cover slides, the table part as in
        /// SaveOnlyPPTTable, then one slide per layout page from nTempPagesCount. The paper size
        /// comes from the generator's size code. Returns false when any step throws.
        /// </summary>
        public bool PPTSaveAS(string fn)
        {
            try
            {
                // Same start-up as SaveOnlyPPTTable: a new application created by class id, with a
                // windowless presentation.
                Microsoft.Office.Interop.PowerPoint.Application PptApplication = (Microsoft.Office.Interop.PowerPoint.Application)Activator.CreateInstance( 
                    Marshal.GetTypeFromCLSID(new Guid("91493441-5A91-11CF-8700-00AA0060263B")));

                Presentation Ppt = null;
                Microsoft.Office.Interop.PowerPoint.TextRange TextRange;
                CustomLayout CustLayout;
                Shape newShape;
                Microsoft.Office.Interop.PowerPoint.Cell cell = null;

                Microsoft.Office.Interop.PowerPoint._Slide slide = null;
                Slides slides = null;

                Ppt = PptApplication.Presentations.Add(MsoTriState.msoFalse);

                Ppt.PageSetup.SlideOrientation = Microsoft.Office.Core.MsoOrientation.msoOrientationVertical;
                CustLayout = Ppt.SlideMaster.CustomLayouts[1];

                int processid;
                // Taken before any slides are built, so the id is ready for the final kill.
                GetWindowThreadProcessId(PptApplication.HWND, out processid);

                // Slide size follows the generator's code: 1 is B4 ISO and 2 is A3. Any other
                // code, including 0, gives A4.
                if (nSlideSizeType == 0)
                {
                    Ppt.PageSetup.SlideSize = PpSlideSizeType.ppSlideSizeA4Paper;
                }
                else if (nSlideSizeType == 1)
                {
                    Ppt.PageSetup.SlideSize = PpSlideSizeType.ppSlideSizeB4ISOPaper;
                }
                else if (nSlideSizeType == 2)
                {
                    Ppt.PageSetup.SlideSize = PpSlideSizeType.ppSlideSizeA3Paper;
                }
                else
                {
                    Ppt.PageSetup.SlideSize = PpSlideSizeType.ppSlideSizeA4Paper;
                }

                slides = Ppt.Slides;

                // Shared by every pass, so covers, table chunks and layout pages come out in that
                // order.
                int nSlideNum = 1;
                int nShapeNum = 1;

                // Cover pictures come first, one slide each, stretched to the page's full size.
                // nSlideNum then points past them.
                for (int i = 0; i < m_vtPages.Count; i++)
                {
                    for (int j = 0; j < m_vtPages[i].m_vtObj.Count; j++)
                    {
                        // Covers are found by type tag on every page, so a cover on any page makes
                        // a slide here, whatever nCoverPagesCount says.
                        if (m_vtPages[i].m_vtObj[j].m_nType == PPTObjType.FormCover)
                        {
                            cPPTArticle iArt = (cPPTArticle)m_vtPages[i].m_vtObj[j];
                            // Each cover picture gets its own slide, so a page holding two covers
                            // yields two slides.
                            slide = slides.AddSlide(nSlideNum, CustLayout);
                            slide.Layout = Microsoft.Office.Interop.PowerPoint.PpSlideLayout.ppLayoutBlank;

                            // The cover is sized to the slide, not to its stored rectangle. Only X
                            // and Y are taken from the rectangle.
                            slide.Shapes.AddPicture(iArt.m_name, MsoTriState.msoFalse, MsoTriState.msoTrue,
                                (float)iArt.m_rect.X, (float)iArt.m_rect.Y, m_vtPages[i].m_slideWidth, m_vtPages[i].m_slideHeight);

                            nSlideNum += 1;
                        }
                    }
                }

                // The scan covers every page, not only the table range. Plain text with
                // m_bTextType false on a layout page still opens the shared slide, though only
                // table-range pages draw on it.
                bool bStart = false;
                for (int i = 0; i < m_vtPages.Count; i++)
                {
                    for (int j = 0; j < m_vtPages[i].m_vtObj.Count; j++)
                    {
                        if (m_vtPages[i].m_vtObj[j].m_nType == PPTObjType.FormText)
                        {
                            if (((cPPTText)m_vtPages[i].m_vtObj[j]).m_bTextType == false)
                            {
                                if (bStart == false)
                                {
                                    slide = slides.AddSlide(nSlideNum, CustLayout);
                                    slide.Layout = Microsoft.Office.Interop.PowerPoint.PpSlideLayout.ppLayoutBlank;

                                    bStart = true;
                                }
                            }
                        }
                    }
                }

                // Table pass, as in SaveOnlyPPTTable: for each split entry it adds one Interop
                // table, sets widths and row borders, merges rowspans, then draws the outer frame.
                for (int i= nCoverPagesCount; i < nCoverPagesCount + (nTablePagesCount); i++ )
                {
                    for (int j = 0; j < m_vtPages[i].m_vtObj.Count; j++)
                    {
                         if (m_vtPages[i].m_vtObj[j].m_nType == PPTObjType.FromTable)
                        {
                            cPPTTable aTable = (cPPTTable)m_vtPages[i].m_vtObj[j]; 

                            int nRowCount = aTable.m_vtRow.Count;
                            int nCol = aTable.GetColCount();
                            int nRow = 0;
                            int nCellNum = 0;
                            int nTableCountIndex = 0;

                            // nTableCountIndex is local to this table, so each table on the page
                            // consumes the split entries from its own first row.
                            for (int kk = 0; kk < m_vtPages[i].m_vtTableCountInfo.Count; kk++)
                            {

                                // When the shared text slide exists, bStart is still true here, so
                                // the first chunk of the first table is drawn onto that slide.
                                if (bStart == false)
                                {
                                    slide = slides.AddSlide(nSlideNum, CustLayout);
                                    slide.Layout = Microsoft.Office.Interop.PowerPoint.PpSlideLayout.ppLayoutBlank;
                                }

                                // Number of table rows drawn on this slide.
                                int nScrapCount = m_vtPages[i].m_vtTableCountInfo[kk].m_ScrapCount;
                                double maxWidth = 0;

                                foreach (cPPTTable.cPPTRow.cPPTCell cell2 in aTable.m_vtRow[0].m_vtCell)
                                {
                                    maxWidth = (maxWidth + cell2.Width);
                                }

                                if (kk == 0)
                                {
                                    // Rows and columns come from the split entry and the widest
                                    // row. The height argument is the first row's height, and the
                                    // row loop sets each row's real height later.
                                    newShape = slide.Shapes.AddTable(nScrapCount, nCol, aTable.Left, (aTable.Y + aTable.Top), 0, aTable.GetRowHeight());
                                }
                                else
                                {
                                    newShape = slide.Shapes.AddTable(nScrapCount, nCol, aTable.Left, aTable.Top, 0, aTable.GetRowHeight());
                                }

                                int k1 = 0;
                                int nCelmnCount = 0;

                                k1 = aTable.GetColumsRowindex();

                                // Applied once per chunk, because every chunk is a separate
                                // Interop table.
                                newShape.Table.ApplyStyle("{2D5ABB26-0587-4C30-8999-92F81FD0307C}", true);

                                foreach (cPPTTable.cPPTRow.cPPTCell aCell in aTable.m_vtRow[k1].m_vtCell)
                                {
                                    nCelmnCount += 1;
                                    newShape.Table.Columns[nCelmnCount].Width = (float)aCell.Width;
                                }

                                EPrevType eCellType = EPrevType.None;
                                List<object[]> rowSpanCellList = new List<object[]>();
                                for (int k = 0; k < nScrapCount; k++)
                                {
                                    // If a split entry asks for more rows than the table has left,
                                    // the list indexer throws ArgumentOutOfRangeException into the
                                    // outer catch.
                                    cPPTTable.cPPTRow aRow = aTable.m_vtRow[k + nTableCountIndex];
                                    nRow += 1;
                                    // Overrides the single height given to AddTable with this
                                    // row's own height.
                                    newShape.Table.Rows[nRow].Height = aRow.Height;

                                    foreach (cPPTTable.cPPTRow.cPPTCell aCell in aRow.m_vtCell)
                                    {
                                        nCellNum += 1;

                                        if (aRow.bSubTitle)
                                        {
                                            byte BHeaderBackGroundR, BHeaderBackGroundG, BHeaderBackGroundB;
                                            BHeaderBackGroundR = aRow.HeaderBackGroundR;
                                            BHeaderBackGroundG = aRow.HeaderBackGroundG;
                                            BHeaderBackGroundB = aRow.HeaderBackGroundB;
                                            newShape.Table.Rows[nRow].Height = aRow.Height;

                                            cell = newShape.Table.Cell(nRow, nCellNum);

                                            // For a table whose rows all have one cell, k1 is 0
                                            // and the count is 1, so no merge happens.
                                            int nRealCellCount = aTable.m_vtRow[k1].m_vtCell.Count;

                                            if (nRealCellCount > 1)
                                            {
                                                cell.Merge(newShape.Table.Cell(nRow, nRealCellCount));
                                            }

                                            newShape.Table.Cell(nRow, nCellNum).Shape.Fill.BackColor.RGB = Color.FromArgb(0, BHeaderBackGroundB, BHeaderBackGroundG, BHeaderBackGroundR).ToArgb();
                                            newShape.Table.Cell(nRow, nCellNum).Shape.TextFrame.TextRange.Text = aCell.m_string;
                                            newShape.Table.Cell(nRow, nCellNum).Shape.TextFrame.TextRange.Font.Size = (float)aCell.m_size * 100f;
                                            newShape.Table.Cell(nRow, nCellNum).Shape.TextFrame.TextRange.Font.Name = aCell.m_font;
                                            newShape.Table.Cell(nRow, nCellNum).Shape.TextFrame.TextRange.Font.Color.RGB = Color.FromArgb(0, aCell.m_Blue, aCell.m_Green, aCell.m_Red).ToArgb();

                                            if (aCell.m_bBold)
                                            {
                                                newShape.Table.Cell(nRow, nCellNum).Shape.TextFrame.TextRange.Font.Bold = MsoTriState.msoCTrue;
                                            }
                                            else
                                            {
                                                newShape.Table.Cell(nRow, nCellNum).Shape.TextFrame.TextRange.Font.Bold = MsoTriState.msoFalse;
                                            }

                                            newShape.Table.Cell(nRow, nCellNum).Shape.TextFrame.VerticalAnchor = MsoVerticalAnchor.msoAnchorMiddle;

                                            if (aCell.m_nAlign == 1)
                                            {
                                                newShape.Table.Cell(nRow, nCellNum).Shape.TextFrame.TextRange.ParagraphFormat.Alignment = PpParagraphAlignment.ppAlignCenter;
                                            }
                                            else if (aCell.m_nAlign == 2)
                                            {
                                                newShape.Table.Cell(nRow, nCellNum).Shape.TextFrame.TextRange.ParagraphFormat.Alignment = PpParagraphAlignment.ppAlignRight;
                                            }
                                            if (aCell.m_nAlign == 3)
                                            {
                                                newShape.Table.Cell(nRow, nCellNum).Shape.TextFrame.TextRange.ParagraphFormat.Alignment = PpParagraphAlignment.ppAlignLeft;
                                            }

                                            var borderWidth = aRow.WdBorder[0];
                                            if (!borderWidth.m_borderWidth.Equals(0))
                                            {
                                                newShape.Table.Rows[nRow].Cells.Borders[PpBorderType.ppBorderLeft].Style = MsoLineStyle.msoLineSingle;
                                                newShape.Table.Rows[nRow].Cells.Borders[PpBorderType.ppBorderLeft].Weight = aRow.WdBorder[0].m_borderWidth;
                                                newShape.Table.Rows[nRow].Cells.Borders[PpBorderType.ppBorderLeft].ForeColor.RGB = aRow.WdBorder[0].m_color;
                                            }

                                            if (!eCellType.Equals(EPrevType.Subtitle))
                                            {
                                                if (nTableCountIndex + nRow - 2 >= 0)
                                                {
                                                    var overlapcells = aTable.m_vtRow[nTableCountIndex + nRow - 2].m_vtCell.Count(x => !x.n_SType.Equals(0));
                                               
                                                    if (overlapcells.Equals(aTable.m_vtRow[nTableCountIndex + nRow - 2].m_vtCell.Count))
                                                    {
                                                        var borderWidth4 = aTable.m_vtRow[nTableCountIndex + nRow - 2].WdBorder[3];

                                                        if (!borderWidth4.m_borderWidth.Equals(0))
                                                        {
                                                            newShape.Table.Rows[nRow].Cells.Borders[PpBorderType.ppBorderTop].Style = MsoLineStyle.msoLineSingle;
                                                            newShape.Table.Rows[nRow].Cells.Borders[PpBorderType.ppBorderTop].Weight = aTable.m_vtRow[nTableCountIndex + nRow - 2].WdBorder[3].m_borderWidth;
                                                            newShape.Table.Rows[nRow].Cells.Borders[PpBorderType.ppBorderTop].ForeColor.RGB = aTable.m_vtRow[nTableCountIndex + nRow - 2].WdBorder[3].m_color;
                                                        }
                                                    }
                                                    else
                                                    {
                                                        var borderWidth3 = aRow.WdBorder2[1];

                                                        if (!borderWidth3.m_borderWidth.Equals(0) || eCellType.Equals(EPrevType.Content))
                                                        {
                                                            newShape.Table.Rows[nRow].Cells.Borders[PpBorderType.ppBorderTop].Style = MsoLineStyle.msoLineSingle;
                                                            newShape.Table.Rows[nRow].Cells.Borders[PpBorderType.ppBorderTop].Weight = aRow.WdBorder2[1].m_borderWidth;
                                                            newShape.Table.Rows[nRow].Cells.Borders[PpBorderType.ppBorderTop].ForeColor.RGB = aRow.WdBorder2[1].m_color;
                                                        }
                                                    }
                                                }
                                                else
                                                {
                                                    var borderWidth3 = aRow.WdBorder2[1];

                                                    if (!borderWidth3.m_borderWidth.Equals(0) || eCellType.Equals(EPrevType.Content))
                                                    {
                                                        newShape.Table.Rows[nRow].Cells.Borders[PpBorderType.ppBorderTop].Style = MsoLineStyle.msoLineSingle;
                                                        newShape.Table.Rows[nRow].Cells.Borders[PpBorderType.ppBorderTop].Weight = aRow.WdBorder2[1].m_borderWidth;
                                                        newShape.Table.Rows[nRow].Cells.Borders[PpBorderType.ppBorderTop].ForeColor.RGB = aRow.WdBorder2[1].m_color;
                                                    }
                                                }
                                            }
                                            else
                                            {
                                                var borderWidth3 = aRow.WdBorder[1];

                                                if (!borderWidth3.m_borderWidth.Equals(0))
                                                {
                                                    newShape.Table.Rows[nRow].Cells.Borders[PpBorderType.ppBorderTop].Style = MsoLineStyle.msoLineSingle;
                                                    newShape.Table.Rows[nRow].Cells.Borders[PpBorderType.ppBorderTop].Weight = aRow.WdBorder[1].m_borderWidth;
                                                    newShape.Table.Rows[nRow].Cells.Borders[PpBorderType.ppBorderTop].ForeColor.RGB = aRow.WdBorder[1].m_color;
                                                }
                                            }

                                            var borderWidth2 = aRow.WdBorder[2];
                                            if (!borderWidth2.m_borderWidth.Equals(0))
                                            {
                                                newShape.Table.Rows[nRow].Cells.Borders[PpBorderType.ppBorderRight].Style = MsoLineStyle.msoLineSingle;
                                                newShape.Table.Rows[nRow].Cells.Borders[PpBorderType.ppBorderRight].Weight = aRow.WdBorder[2].m_borderWidth;
                                                newShape.Table.Rows[nRow].Cells.Borders[PpBorderType.ppBorderRight].ForeColor.RGB = aRow.WdBorder[2].m_color;
                                            }

                                            var borderWidth5 = aRow.WdBorder[3];
                                            if (!borderWidth5.m_borderWidth.Equals(0))
                                            {
                                                newShape.Table.Rows[nRow].Cells.Borders[PpBorderType.ppBorderBottom].Style = MsoLineStyle.msoLineSingle;
                                                newShape.Table.Rows[nRow].Cells.Borders[PpBorderType.ppBorderBottom].Weight = aRow.WdBorder[3].m_borderWidth;
                                                newShape.Table.Rows[nRow].Cells.Borders[PpBorderType.ppBorderBottom].ForeColor.RGB = aRow.WdBorder[3].m_color;
                                            }

                                            eCellType = EPrevType.Subtitle;
                                            break;
                                        }
                                        else
                                        {
                                            var borderWidth = aRow.WdBorder[0];

                                            if (!borderWidth.m_borderWidth.Equals(0))
                                            {
                                                newShape.Table.Rows[nRow].Cells.Borders[PpBorderType.ppBorderLeft].Style = MsoLineStyle.msoLineSingle;
                                                newShape.Table.Rows[nRow].Cells.Borders[PpBorderType.ppBorderLeft].Weight = aRow.WdBorder[0].m_borderWidth;
                                                newShape.Table.Rows[nRow].Cells.Borders[PpBorderType.ppBorderLeft].ForeColor.RGB = aRow.WdBorder[0].m_color;
                                            }

                                            if (nTableCountIndex + nRow - 2 >= 0)
                                            {
                                                // A previous row with no cells has a count of 0 that
                                                // equals its length, so it counts as fully
                                                // overlapping, and its bottom border becomes this
                                                // row's top.
                                                var overlapcells = aTable.m_vtRow[nTableCountIndex + nRow - 2].m_vtCell.Count(x => !x.n_SType.Equals(0));
                                                if (overlapcells.Equals(aTable.m_vtRow[nTableCountIndex + nRow - 2].m_vtCell.Count))
                                                {
                                                    var borderWidth4 = aTable.m_vtRow[nTableCountIndex + nRow - 2].WdBorder[3];

                                                    if (!borderWidth4.m_borderWidth.Equals(0))
                                                    {
                                                        newShape.Table.Rows[nRow].Cells.Borders[PpBorderType.ppBorderTop].Style = MsoLineStyle.msoLineSingle;
                                                        newShape.Table.Rows[nRow].Cells.Borders[PpBorderType.ppBorderTop].Weight = aTable.m_vtRow[nTableCountIndex + nRow - 2].WdBorder[3].m_borderWidth;
                                                        newShape.Table.Rows[nRow].Cells.Borders[PpBorderType.ppBorderTop].ForeColor.RGB = aTable.m_vtRow[nTableCountIndex + nRow - 2].WdBorder[3].m_color;
                                                    }
                                                }
                                                else
                                                {
                                                    var borderWidth3 = aRow.WdBorder[1];

                                                    if (!borderWidth3.m_borderWidth.Equals(0))
                                                    {
                                                        newShape.Table.Rows[nRow].Cells.Borders[PpBorderType.ppBorderTop].Style = MsoLineStyle.msoLineSingle;
                                                        newShape.Table.Rows[nRow].Cells.Borders[PpBorderType.ppBorderTop].Weight = aRow.WdBorder[1].m_borderWidth;
                                                        newShape.Table.Rows[nRow].Cells.Borders[PpBorderType.ppBorderTop].ForeColor.RGB = aRow.WdBorder[1].m_color;
                                                    }
                                                }
                                            }
                                            else
                                            {
                                                var borderWidth3 = aRow.WdBorder[1];
                                                if (!borderWidth3.m_borderWidth.Equals(0))
                                                {
                                                    newShape.Table.Rows[nRow].Cells.Borders[PpBorderType.ppBorderTop].Style = MsoLineStyle.msoLineSingle;
                                                    newShape.Table.Rows[nRow].Cells.Borders[PpBorderType.ppBorderTop].Weight = aRow.WdBorder[1].m_borderWidth;
                                                    newShape.Table.Rows[nRow].Cells.Borders[PpBorderType.ppBorderTop].ForeColor.RGB = aRow.WdBorder[1].m_color;
                                                }
                                            }

                                            var borderWidth2 = aRow.WdBorder[2];
                                            if (!borderWidth2.m_borderWidth.Equals(0))
                                            {
                                                newShape.Table.Rows[nRow].Cells.Borders[PpBorderType.ppBorderRight].Style = MsoLineStyle.msoLineSingle;
                                                newShape.Table.Rows[nRow].Cells.Borders[PpBorderType.ppBorderRight].Weight = aRow.WdBorder[2].m_borderWidth;
                                                newShape.Table.Rows[nRow].Cells.Borders[PpBorderType.ppBorderRight].ForeColor.RGB = aRow.WdBorder[2].m_color;
                                            }

                                            var borderWidth5 = aRow.WdBorder[3];
                                            if (!borderWidth5.m_borderWidth.Equals(0))
                                            {
                                                newShape.Table.Rows[nRow].Cells.Borders[PpBorderType.ppBorderBottom].Style = MsoLineStyle.msoLineSingle;
                                                newShape.Table.Rows[nRow].Cells.Borders[PpBorderType.ppBorderBottom].Weight = aRow.WdBorder[3].m_borderWidth;
                                                newShape.Table.Rows[nRow].Cells.Borders[PpBorderType.ppBorderBottom].ForeColor.RGB = aRow.WdBorder[3].m_color;
                                            }

                                            // Non-zero for any non-empty path, which routes the
                                            // cell to the picture fill.
                                            if (aCell.m_strLogoPath.CompareTo("") != 0)
                                            {
                                                newShape.Table.Cell(nRow, nCellNum).Shape.Fill.UserPicture(aCell.m_strLogoPath);
                                            }
                                            else
                                            {
                                                if (!aCell.m_Rowspan.Equals(1))
                                                {
                                                    rowSpanCellList.Add(new object[] { nRow, nCellNum, aCell.m_Rowspan });
                                                }

                                                newShape.Table.Cell(nRow, nCellNum).Shape.TextFrame.TextRange.Text = aCell.m_string;
                                                newShape.Table.Cell(nRow, nCellNum).Shape.TextFrame.TextRange.Font.Size = (float)aCell.m_size * 100f;
                                                newShape.Table.Cell(nRow, nCellNum).Shape.TextFrame.TextRange.Font.Name = aCell.m_font;
                                                newShape.Table.Cell(nRow, nCellNum).Shape.TextFrame.TextRange.Font.Color.RGB = Color.FromArgb(0, aCell.m_Blue, aCell.m_Green, aCell.m_Red).ToArgb();
                                                if (aCell.m_bBold)
                                                {
                                                    newShape.Table.Cell(nRow, nCellNum).Shape.TextFrame.TextRange.Font.Bold = MsoTriState.msoCTrue;
                                                }
                                                else
                                                {
                                                    newShape.Table.Cell(nRow, nCellNum).Shape.TextFrame.TextRange.Font.Bold = MsoTriState.msoFalse;
                                                }

                                                newShape.Table.Cell(nRow, nCellNum).Shape.TextFrame.VerticalAnchor = Microsoft.Office.Core.MsoVerticalAnchor.msoAnchorMiddle;
                                                {
                                                    if (aCell.m_nAlign == 1)
                                                    {
                                                        newShape.Table.Cell(nRow, nCellNum).Shape.TextFrame.TextRange.ParagraphFormat.Alignment = PpParagraphAlignment.ppAlignCenter;
                                                    }
                                                    else if (aCell.m_nAlign == 2)
                                                    {
                                                        newShape.Table.Cell(nRow, nCellNum).Shape.TextFrame.TextRange.ParagraphFormat.Alignment = PpParagraphAlignment.ppAlignRight;
                                                    }

                                                    if (aCell.m_nAlign == 3)
                                                    {
                                                        newShape.Table.Cell(nRow, nCellNum).Shape.TextFrame.TextRange.ParagraphFormat.Alignment = PpParagraphAlignment.ppAlignLeft;
                                                    }
                                                }
                                            }

                                            var borderWidth6 = aCell.WdBorder[2];
                                            if (!borderWidth6.m_borderWidth.Equals(0))
                                            {
                                                newShape.Table.Cell(nRow, nCellNum).Borders[PpBorderType.ppBorderRight].Style = MsoLineStyle.msoLineSingle;
                                                newShape.Table.Cell(nRow, nCellNum).Borders[PpBorderType.ppBorderRight].Weight = aCell.WdBorder[2].m_borderWidth;
                                                newShape.Table.Cell(nRow, nCellNum).Borders[PpBorderType.ppBorderRight].ForeColor.RGB = aCell.WdBorder[2].m_color;
                                            }
                                            byte R = aRow.HeaderBackGroundR;
                                            byte G = aRow.HeaderBackGroundG;
                                            byte B = aRow.HeaderBackGroundB;
                                            newShape.Table.Cell(nRow, nCellNum).Shape.Fill.BackColor.RGB = Color.FromArgb(0, B, G, R).ToArgb();

                                            if (aCell.bHeader)
                                            {
                                                eCellType = EPrevType.Header;
                                            }
                                            else
                                            {
                                                eCellType = EPrevType.Content;
                                            }
                                        }
                                    }
                                    nCellNum = 0;

                                }

                                nTableCountIndex += nScrapCount;

                                foreach (object[] a in rowSpanCellList)
                                {
                                    int iRowindex = (int)a[0];
                                    int iCellindex = (int)a[1];
                                    int iSpan = (int)a[2];

                                    int iTargetEndrow = iRowindex + (iSpan - 1);
                                    if (iTargetEndrow > newShape.Table.Rows.Count)
                                    {
                                        aTable.m_vtRow[nTableCountIndex].m_vtCell[iCellindex - 1].m_Rowspan = iTargetEndrow - newShape.Table.Rows.Count;
                                        iTargetEndrow = newShape.Table.Rows.Count;
                                    }

                                    newShape.Table.Cell(iRowindex, iCellindex).Shape.Fill.BackColor.RGB = Color.FromArgb(0, aTable.m_vtRow[iRowindex - 1].HeaderBorderBrushB2, aTable.m_vtRow[iRowindex - 1].HeaderBorderBrushG2, aTable.m_vtRow[iRowindex - 1].HeaderBorderBrushR2).ToArgb();

                                    newShape.Table.Cell(iRowindex, iCellindex).Merge(newShape.Table.Cell(iTargetEndrow, iCellindex));
                                }

                                nRow = 0;
                                nSlideNum += 1;
                                bStart = false;

                                int nColCount = aTable.GetColCount();

                                for (int j2 = 0; j2 < nScrapCount; j2++)
                                {
                                    nRow += 1;

                                    var borderWidth = aTable.WdBorder[0];
                                    if (!borderWidth.m_borderWidth.Equals(0))
                                    {
                                        newShape.Table.Rows[nRow].Cells[1].Borders[PpBorderType.ppBorderLeft].Style = MsoLineStyle.msoLineSingle;
                                        newShape.Table.Rows[nRow].Cells[1].Borders[PpBorderType.ppBorderLeft].Weight = aTable.WdBorder[0].m_borderWidth;
                                        newShape.Table.Rows[nRow].Cells[1].Borders[PpBorderType.ppBorderLeft].ForeColor.RGB = aTable.WdBorder[0].m_color;
                                    }

                                    var borderWidth2 = aTable.WdBorder[1];
                                    if (!borderWidth2.m_borderWidth.Equals(0) && nRow == 1)
                                    {
                                        newShape.Table.Rows[nRow].Cells.Borders[PpBorderType.ppBorderTop].Style = MsoLineStyle.msoLineSingle;
                                        newShape.Table.Rows[nRow].Cells.Borders[PpBorderType.ppBorderTop].Weight = aTable.WdBorder[1].m_borderWidth;
                                        newShape.Table.Rows[nRow].Cells.Borders[PpBorderType.ppBorderTop].ForeColor.RGB = aTable.WdBorder[1].m_color;
                                    }

                                    var borderWidth3 = aTable.WdBorder[2];
                                    if (!borderWidth3.m_borderWidth.Equals(0))
                                    {
                                        newShape.Table.Rows[nRow].Cells[nColCount].Borders[PpBorderType.ppBorderRight].Style = MsoLineStyle.msoLineSingle;
                                        newShape.Table.Rows[nRow].Cells[nColCount].Borders[PpBorderType.ppBorderRight].Weight = aTable.WdBorder[2].m_borderWidth;
                                        newShape.Table.Rows[nRow].Cells[nColCount].Borders[PpBorderType.ppBorderRight].ForeColor.RGB = aTable.WdBorder[2].m_color;
                                    }

                                    var borderWidth4 = aTable.WdBorder[3];
                                    if (!borderWidth4.m_borderWidth.Equals(0) && nScrapCount == nRow)
                                    {
                                        newShape.Table.Rows[nRow].Cells.Borders[PpBorderType.ppBorderBottom].Style = MsoLineStyle.msoLineSingle;
                                        newShape.Table.Rows[nRow].Cells.Borders[PpBorderType.ppBorderBottom].Weight = aTable.WdBorder[3].m_borderWidth;
                                        newShape.Table.Rows[nRow].Cells.Borders[PpBorderType.ppBorderBottom].ForeColor.RGB = aTable.WdBorder[3].m_color;
                                    }
                                }

                                nRow = 0;
                                int nColCount2 = aTable.GetColCount();
                                newShape.Width = newShape.Width - nColCount2 * 10 + 6;
                            }
                        }
                        else if (m_vtPages[i].m_vtObj[j].m_nType == PPTObjType.FormText && ((cPPTText)m_vtPages[i].m_vtObj[j]).m_bTextType == false)
                        {
                            cPPTText cText = (cPPTText)m_vtPages[i].m_vtObj[j];

                            if (cText.m_bTextType == false)
                            {
                                Shape sh = slide.Shapes.AddTextbox(Microsoft.Office.Core.MsoTextOrientation.msoTextOrientationHorizontal,
                                    (float)cText.m_rect.X, (float)cText.m_rect.Y, (float)cText.m_rect.Width, (float)cText.m_rect.Height);

                                if (cText.m_nAlign == 1)
                                {
                                    sh.TextFrame.TextRange.ParagraphFormat.Alignment = PpParagraphAlignment.ppAlignCenter;
                                }
                                else if (cText.m_nAlign == 2)
                                {
                                    sh.TextFrame.TextRange.ParagraphFormat.Alignment = PpParagraphAlignment.ppAlignRight;
                                }
                                else if (cText.m_nAlign == 0)
                                {
                                    sh.TextFrame.TextRange.ParagraphFormat.Alignment = PpParagraphAlignment.ppAlignLeft;
                                }

                                if (cText.m_nVAlign == 1)
                                {
                                    sh.TextFrame.VerticalAnchor = MsoVerticalAnchor.msoAnchorMiddle;
                                }
                                else if (cText.m_nVAlign == 2)
                                {
                                    sh.TextFrame.VerticalAnchor = MsoVerticalAnchor.msoAnchorBottom;
                                }
                                else if (cText.m_nVAlign == 0)
                                {
                                    sh.TextFrame.VerticalAnchor = MsoVerticalAnchor.msoAnchorTop;
                                }

                                if (cText.m_BorderThickness.Top == 0 || (cText.m_BorderColorRed == 255 && cText.m_BorderColorGreen == 255 && cText.m_BorderColorBlue == 255))
                                {
                                    sh.Line.Visible = MsoTriState.msoFalse;
                                }
                                else
                                {
                                    sh.Line.Visible = MsoTriState.msoTrue;
                                    sh.Line.DashStyle = MsoLineDashStyle.msoLineSolid;
                                    sh.Line.ForeColor.RGB = Color.FromArgb(0, cText.m_BorderColorRed, cText.m_BorderColorGreen, cText.m_BorderColorBlue).ToArgb();
                                    sh.Line.Weight = (float)cText.m_BorderThickness.Top * 1.5f;
                                }
                                var range = sh.TextFrame.TextRange;
                                if (cText.m_bUnderLine == true)
                                {
                                    range.Font.Underline = MsoTriState.msoTrue;
                                }

                                if (cText.m_bltalic == true)
                                {
                                    range.Font.Italic = MsoTriState.msoTrue;
                                }

                                range.Text = cText.m_string;
                                range.Font.Name = cText.m_font;
                                range.Font.Color.RGB = ColorTranslator.ToOle(System.Drawing.Color.FromArgb(cText.m_Red, cText.m_Green, cText.m_Blue));
                                range.Font.Size = (float)cText.m_size * 100f;
                                range.Font.Size += 2;
                                if (cText.m_bBold == true)
                                {
                                    range.Font.Bold = MsoTriState.msoCTrue;
                                }
                                sh.Height = (float)cText.m_rect.Height;
                                nShapeNum += 1;
                            }
                        }
                        else if (m_vtPages[i].m_vtObj[j].m_nType == PPTObjType.FormArticle)
                        {
                            // Placed upright at the stored rectangle, as in the table-only export.
                            cPPTArticle iArt = (cPPTArticle)m_vtPages[i].m_vtObj[j];
                            newShape = slide.Shapes.AddPicture(iArt.m_name, MsoTriState.msoFalse, MsoTriState.msoTrue,
                                (float)iArt.m_rect.X, (float)iArt.m_rect.Y, (float)iArt.m_rect.Width, (float)iArt.m_rect.Height);

                            nShapeNum += 1;
                        }
                    }
                }

                // Reset before the layout pass. nShapeNum starts again at 1 for the layout slides.
                m_nPageSize = 0;
                nShapeNum = 1;

                // Layout pages start at nTempPagesCount and each gets a new blank slide, after the
                // cover and table slides.
                for (int i = nTempPagesCount; i < m_vtPages.Count; i++)
                {
                    // Added for every page in the range, even one with no objects, so the layout
                    // slide count equals the number of pages from nTempPagesCount.
                    slide = slides.AddSlide(nSlideNum, CustLayout);
                    slide.Layout = Microsoft.Office.Interop.PowerPoint.PpSlideLayout.ppLayoutBlank;
                    if (m_vtPages[i].m_bStartPageNum == true)
                    {
                        // The page number sits near the bottom centre: 10 points left of the
                        // middle and 30 points above the bottom edge.
                        newShape = slide.Shapes.AddLabel(Microsoft.Office.Core.MsoTextOrientation.msoTextOrientationHorizontal, m_vtPages[i].m_slideWidth / 2 - 10, m_vtPages[i].m_slideHeight - 30, 100, 50);
                        newShape.TextFrame.TextRange.Text = m_vtPages[i].m_nPageNum.ToString();
                    }

                    // Each added shape goes on top of the slide, so later objects in the list
                    // cover earlier ones.
                    for (int j = 0; j < m_vtPages[i].m_vtObj.Count; j++)
                    {
                        // FormCover objects do not match here, so cover pictures appear only in
                        // the cover pass.
                        if (m_vtPages[i].m_vtObj[j].m_nType == PPTObjType.FormArticle)
                        {
                            cPPTArticle iArt = (cPPTArticle)m_vtPages[i].m_vtObj[j];

                            if (iArt.m_bBackground == true)
                            {
                                // nSlideNum is the slide just added, so the background picture
                                // goes on this slide only.
                                SlideRange bg_slideRange = Ppt.Slides.Range(nSlideNum);
                                bg_slideRange.FollowMasterBackground = Microsoft.Office.Core.MsoTriState.msoFalse;
                                // FollowMasterBackground is turned off first so this slide keeps
                                // its own picture fill instead of the master's background.
                                bg_slideRange.Background.Fill.UserPicture(iArt.m_name);
                            }
                            else
                            {
                                // m_nTempRotate 1 places the picture turned by 90 degrees onto the
                                // page. A stored m_RotateAngle is then applied as well.
                                if (iArt.m_nTempRotate == 1)
                                {
                                    newShape = slide.Shapes.AddPicture(iArt.m_name, MsoTriState.msoFalse, MsoTriState.msoTrue, 0, 0,
                                       (float)iArt.m_rect.Width, (float)iArt.m_rect.Height);

                                    newShape.IncrementRotation(90);

                                    // Interop rotates a shape about its centre, so after a 90
                                    // degree turn the visible box moves. Shifting by half the
                                    // width-height difference puts the rotated box's top-left back
                                    // at the origin. For example, with w=200 and h=100, Left
                                    // becomes -50 and Top becomes 50. The rotated box then covers
                                    // x 0..100 and y 0..200.
                                    float width = (float)iArt.m_rect.Width / 2;
                                    float height = (float)iArt.m_rect.Height / 2;
                                    float result = width - height;
                                    float result2 = height - width;

                                    newShape.Left = newShape.Left - result;
                                    newShape.Top = newShape.Top - result2;

                                    float slideWidth = m_vtPages[i].m_slideWidth;
                                    float imageTop = (float)iArt.m_rect.Y;
                                    float imageHeight = (float)iArt.m_rect.Height;
                                    // Maps the clipping's page position onto a page turned by 90
                                    // degrees. The distance from the clipping's bottom edge to the
                                    // page height becomes the new left, and the old X becomes the
                                    // new top. For example, with a slide width of 540, Y 40 and
                                    // height 100, the left offset is 400.
                                    float firstResult = slideWidth - imageTop - imageHeight;
                                    float secondResult = (float)iArt.m_rect.X;

                                    // Continuing the example with w=200 and h=100: the recentred
                                    // Left of -50 plus 400 gives 350, and Top becomes 50 plus the
                                    // stored X, for example 80 when X is 30.
                                    newShape.Left = newShape.Left + firstResult;
                                    newShape.Top = newShape.Top + secondResult;
                                }
                                else
                                {
                                    newShape = slide.Shapes.AddPicture(iArt.m_name, MsoTriState.msoFalse, MsoTriState.msoTrue,
                                        (float)iArt.m_rect.X, (float)iArt.m_rect.Y, (float)iArt.m_rect.Width, (float)iArt.m_rect.Height);
                                }

                                // m_RotateAngle is null when AddPicture received a code outside 0
                                // to 3. No case matches then, and the picture is left unrotated.
                                switch (iArt.m_RotateAngle)
                                {
                                    // "0" matches no case and leaves the shape as placed.
                                    case "90":
                                        newShape.IncrementRotation(90);

                                        float width2 = (float)iArt.m_rect.Width / 2;
                                        float height2 = (float)iArt.m_rect.Height / 2;
                                        float result5 = width2 - height2;
                                        float result6 = height2 - width2;

                                        // Recentres after a 90 degree turn so the rotated box
                                        // keeps the stored top-left. A 180 degree turn keeps the
                                        // same bounding box and needs no shift.
                                        newShape.Left = newShape.Left - result5;
                                        newShape.Top = newShape.Top - result6;

                                        break;
                                    case "180":
                                        newShape.IncrementRotation(180);
                                        break;
                                    case "270":
                                        newShape.IncrementRotation(270);

                                        float width3 = (float)iArt.m_rect.Width / 2;
                                        float height3 = (float)iArt.m_rect.Height / 2;
                                        float result7 = width3 - height3;
                                        float result8 = height3 - width3;

                                        // A 270 degree turn swaps width and height like 90, so it
                                        // uses the same half-difference shift.
                                        newShape.Left = newShape.Left - result7;
                                        newShape.Top = newShape.Top - result8;
                                        break;
                                }

                                if (iArt.m_bOutline == true)
                                {
                                    // Setting the weight is enough to show a 1 pt outline.
                                    newShape.Line.Weight = 1;
                                }

                                // The link is added only when the string is non-empty. A null link
                                // would still pass this check.
                                if (iArt.m_UrlLink != "")
                                {
                                    // The link is bound to the mouse-click action, so it opens
                                    // when the picture is clicked in a slide show.
                                    newShape.ActionSettings[PpMouseActivation.ppMouseClick].Hyperlink.Address = iArt.m_UrlLink;
                                }

                                nShapeNum += 1;
                            }
                        }
                        else if (m_vtPages[i].m_vtObj[j].m_nType != PPTObjType.FromTable)
                        {
                            if (m_vtPages[i].m_vtObj[j].m_nType == PPTObjType.FormText)
                            {
                                cPPTText cText = (cPPTText)m_vtPages[i].m_vtObj[j];

                                // Only text with m_bTextType true is drawn on layout pages. Text
                                // with m_bTextType false was already put on the table slides.
                                if (cText.m_bTextType == true)
                                {
                                    // Zero draws the box upright at its stored rectangle. Any
                                    // other value takes the rotated path below.
                                    if (cText.m_nTempRotate == 0)
                                    {
                                        newShape = slide.Shapes.AddTextbox(Microsoft.Office.Core.MsoTextOrientation.msoTextOrientationHorizontal,
                                            (float)cText.m_rect.X, (float)cText.m_rect.Y, (float)cText.m_rect.Width, (float)cText.m_rect.Height);

                                        if (cText.m_nAlign == 1)
                                        {
                                            newShape.TextFrame.TextRange.ParagraphFormat.Alignment = PpParagraphAlignment.ppAlignCenter;
                                        }
                                        else if (cText.m_nAlign == 2)
                                        {
                                            newShape.TextFrame.TextRange.ParagraphFormat.Alignment = PpParagraphAlignment.ppAlignRight;
                                        }
                                        else if (cText.m_nAlign == 0)
                                        {
                                            newShape.TextFrame.TextRange.ParagraphFormat.Alignment = PpParagraphAlignment.ppAlignLeft;
                                        }

                                        if (cText.m_nVAlign == 1)
                                        {
                                            newShape.TextFrame.VerticalAnchor = MsoVerticalAnchor.msoAnchorMiddle;
                                        }
                                        else if (cText.m_nVAlign == 2)
                                        {
                                            newShape.TextFrame.VerticalAnchor = MsoVerticalAnchor.msoAnchorBottom;
                                        }
                                        else if (cText.m_nVAlign == 0)
                                        {
                                            newShape.TextFrame.VerticalAnchor = MsoVerticalAnchor.msoAnchorTop;
                                        }

                                        if (cText.m_BorderThickness.Top == 0 || (cText.m_BorderColorRed == 255 && cText.m_BorderColorGreen == 255 && cText.m_BorderColorBlue == 255))
                                        {
                                            newShape.Line.Visible = MsoTriState.msoFalse;
                                        }
                                        else
                                        {
                                            newShape.Line.Visible = MsoTriState.msoTrue;
                                            newShape.Line.DashStyle = MsoLineDashStyle.msoLineSolid;
                                            // This path packs the outline colour with
                                            // ColorTranslator.ToOle, the same packing used for the
                                            // font colour.
                                            newShape.Line.ForeColor.RGB = ColorTranslator.ToOle(System.Drawing.Color.FromArgb(cText.m_BorderColorRed, cText.m_BorderColorGreen, cText.m_BorderColorBlue));
                                            newShape.Line.Weight = (float)cText.m_BorderThickness.Top * 1.5f;
                                        }

                                        if (cText.m_bUnderLine == true)
                                        {
                                            newShape.TextFrame.TextRange.Font.Underline = MsoTriState.msoTrue;
                                        }

                                        if (cText.m_bltalic == true)
                                        {
                                            newShape.TextFrame.TextRange.Font.Italic = MsoTriState.msoTrue;
                                        }

                                        if (cText.m_bBold == true)
                                        {
                                            newShape.TextFrame.TextRange.Font.Bold = MsoTriState.msoTrue;
                                        }

                                        newShape.TextFrame.TextRange.Font.Color.RGB = ColorTranslator.ToOle(System.Drawing.Color.FromArgb(cText.m_Red, cText.m_Green, cText.m_Blue));
                                        newShape.TextFrame.TextRange.Text = cText.m_string;
                                        newShape.TextFrame.TextRange.Font.Name = cText.m_font;
                                        newShape.TextFrame.TextRange.Font.Size = (float)cText.m_size * 100f;
                                        newShape.TextFrame.TextRange.Font.Size += 2;
                                        // Auto-size is turned off before the height is set, so
                                        // PowerPoint cannot shrink or grow the box to fit its
                                        // text.
                                        newShape.TextFrame.AutoSize = PpAutoSize.ppAutoSizeNone;
                                        newShape.Height = (float)cText.m_rect.Height;
                                        nShapeNum += 1;
                                    }
                                    else
                                    {
                                        // A rotated text box is made at the origin with its
                                        // unrotated size, so the recentring below works from a
                                        // known start.
                                        newShape = slide.Shapes.AddTextbox(Microsoft.Office.Core.MsoTextOrientation.msoTextOrientationHorizontal, 0, 0,
                                            (float)cText.m_rect.Width, (float)cText.m_rect.Height);

                                        if (cText.m_nAlign == 1)
                                        {
                                            newShape.TextFrame.TextRange.ParagraphFormat.Alignment = PpParagraphAlignment.ppAlignCenter;
                                        }
                                        else if (cText.m_nAlign == 2)
                                        {
                                            newShape.TextFrame.TextRange.ParagraphFormat.Alignment = PpParagraphAlignment.ppAlignRight;
                                        }
                                        else if (cText.m_nAlign == 0)
                                        {
                                            newShape.TextFrame.TextRange.ParagraphFormat.Alignment = PpParagraphAlignment.ppAlignLeft;
                                        }

                                        newShape.TextFrame.TextRange.Text = cText.m_string;
                                        newShape.TextFrame.TextRange.Font.Name = cText.m_font;
                                        // Same scaling as other text, in one step: 0.1 gives 12
                                        // pt.
                                        newShape.TextFrame.TextRange.Font.Size = (float)cText.m_size * 100f + 2f;
                                        // Auto-size is off before the turn, so the box keeps its
                                        // stored width and height while it rotates.
                                        newShape.TextFrame.AutoSize = PpAutoSize.ppAutoSizeNone;
                                        newShape.IncrementRotation(90);

                                        float width = (float)cText.m_rect.Width / 2;
                                        float height = (float)cText.m_rect.Height / 2;
                                        float result = width - height;
                                        float result2 = height - width;

                                        // Same recentring as rotated pictures. With w=300 and
                                        // h=40, the half-difference is 130, so Left becomes -130
                                        // and Top becomes 130.
                                        newShape.Left = newShape.Left - result;
                                        newShape.Top = newShape.Top - result2;

                                        float slideWidth = m_vtPages[i].m_slideWidth;
                                        float imageTop = (float)cText.m_rect.Y;
                                        float imageHeight = (float)cText.m_rect.Height;
                                        float firstResult = slideWidth - imageTop - imageHeight;
                                        float secondResult = (float)cText.m_rect.X;

                                        // Rotated text boxes are pushed a further 20 points to the
                                        // right than rotated pictures placed with the same
                                        // formula.
                                        firstResult = firstResult + 20;

                                        // Example: with slide width 540, Y 100 and height 40,
                                        // firstResult is 400 plus 20, giving 420. With w=300 the
                                        // final Left is -130 + 420 = 290, and Top is 130 plus the
                                        // stored X.
                                        newShape.Left = newShape.Left + firstResult;
                                        newShape.Top = newShape.Top + secondResult;
                                    }
                                }
                            }
                        }
                    }
                    // Advances once per layout page, after all its objects, so the background
                    // lookup above always targets the slide just made.
                    nSlideNum += 1;

                }

                Ppt.SaveAs(fn, Microsoft.Office.Interop.PowerPoint.PpSaveAsFileType.ppSaveAsDefault, MsoTriState.msoFalse);

                Ppt.Close();

                // An instance that is visible or still holds presentations is left running.
                bool bShared = PptApplication.Visible == MsoTriState.msoTrue || PptApplication.Presentations.Count > 0;

                System.Runtime.InteropServices.Marshal.ReleaseComObject(Ppt);

                Ppt = null;

                if (!bShared)
                {
                    PptApplication.Quit();
                }

                Marshal.ReleaseComObject(PptApplication);

                PptApplication = null;

                // Kills the hidden hosting process even after a normal Quit, using the id captured
                // at start.
                if (!bShared)
                {
                    try
                    {
                        Process.GetProcessById(processid).Kill();
                    }
                    catch (Exception ex)
                    {
                        Trace.WriteLine(ex.Message);
                    }
                }
            }
            catch (Exception e)
            {
                // Only the exception message goes to the trace output.
                Trace.WriteLine(e.Message);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Snaps each side of the given thickness to the nearest entry in a fixed list of line
        /// weights and pairs it with a packed colour. It always returns four borders, in the order
        /// Left, Top, Right, Bottom. Every caller reads index 0 as left, 1 as top, 2 as right and 3
        /// as bottom, so that order must not change.
        /// </summary>
        public static Func<Thickness, byte[][], List<cPPTTable.cBorder>> match_neighbor = (target, targetcolors) =>
        {
            // The weight list is rebuilt on each call. Its ascending order is what makes ties
            // resolve to the smaller weight.
            var valuelist = (new float[] { 0, 0.25f, 0.5f, 0.75f, 1f, 1.5f, 2.25f, 3, 4.5f, 6 }).ToList();
            var returncolors = new List<cPPTTable.cBorder>();
            // Each side is matched on its own by smallest absolute distance. For example, Left 1.2
            // becomes 1, because 1 is 0.2 away and 1.5 is 0.3 away. Right 5 becomes 4.5, because
            // 4.5 is 0.5 away and 6 is 1 away. On a tie, OrderBy is stable, so the smaller list
            // entry wins: 0.125 becomes 0, not 0.25. Negative values snap to 0, and anything above
            // 6 snaps to 6.
            float[] treatment = new float[] { valuelist.OrderBy(x => Math.Abs(x - target.Left)).First(), valuelist.OrderBy(x => Math.Abs(x - target.Top)).First(), valuelist.OrderBy(x => Math.Abs(x - target.Right)).First(), valuelist.OrderBy(x => Math.Abs(x - target.Bottom)).First() };
            // When only one colour is passed, it is copied to all four sides. Every caller in this
            // file passes exactly one colour. A jagged array with two or three entries would fail
            // at index i in the loop below.
            if (targetcolors.GetLength(0).Equals(1))
            {
                // The single colour is copied into a new 4 by 3 array, so the caller's array is
                // never written to.
                var firsttargetcolor = new byte[] { targetcolors[0][0], targetcolors[0][1], targetcolors[0][2] };
                targetcolors = new byte[4][];
                for (int j = 0; j < 4; j++)
                {
                    targetcolors[j] = new byte[3];
                    for (int k = 0; k < 3; k++)
                    {
                        targetcolors[j][k] = firsttargetcolor[k];
                    }
                }
            }
            for (int i = 0; i < 4; i++)
            {
                // Passing blue, green, red into the alpha-red-green-blue slots packs the colour as
                // 0x00BBGGRR. That is the blue-green-red integer layout the Office RGB properties
                // expect. For example, pure red (255,0,0) becomes 0x000000FF. The same packing is
                // used for every table fill and font colour in this file.
                var temp = new cPPTTable.cBorder() { m_borderWidth = treatment[i], m_color = System.Drawing.Color.FromArgb(0, targetcolors[i][2], targetcolors[i][1], targetcolors[i][0]).ToArgb() };
                // Sides are appended in index order, 0 to 3.
                returncolors.Add(temp);
            }
            // A new list is returned on each call, so replacing an entry in one row's borders, as
            // the row constructor does for index 1, never affects another row or table.
            return returncolors;
        };
    }
}
