/*
 * Plain data holders for the parts of a laid-out contents table and of a user item, with no
 * behaviour of their own. Positions and spacing use WPF Rect, Thickness and alignment values and
 * colours use WPF Media colours, while fonts are System.Drawing.Font objects, except in UserItem,
 * which keeps its font in one string. Constructors only copy their arguments into fields, and
 * every other field keeps its initializer until a caller sets it.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;

namespace TelriTix
{
    /// <summary>
    /// The constructor assigns all three fields, so the initializers on strImagePath and
    /// bIsFirstPageOnly are always replaced by the arguments.
    /// </summary>
    public class ContentsTableImage
    {
        public Rect rtPosition;

        public string strImagePath = "";

        public bool bIsFirstPageOnly = true;

        public ContentsTableImage(string _img, Rect _rt, bool _first)
        {
            strImagePath = _img;
            rtPosition = _rt;
            bIsFirstPageOnly = _first;
        }
    }

    public class MediaTypeName
    {
        public string paperArticleName = "";
        public string onlineArticleName = "";
        public string airnewsArticleName = "";
    }

    /// <summary>
    /// With no constructor, every field starts from its initializer: ContentsFont is null,
    /// ContentsAlign is Left (the zero value of TextAlignment), the border is zero and the fill is
    /// transparent. The two page flags are set separately, and nothing here stops both from being
    /// true.
    /// </summary>
    public class ContentsTableBackgroundPanel
    {
        public Rect rtPosition;

        public bool bIsLastPageOnly;

        public bool bIsFirstPageOnly = true;

        public string strBackImageName = "";

        public string Contents = "";

        public System.Drawing.Font ContentsFont;

        public Color ContentsColor = Colors.Black;

        public System.Windows.TextAlignment ContentsAlign;

        public System.Windows.Thickness PanelBorderThickness = new System.Windows.Thickness(0);

        public Color PanelBorderColor = Colors.Black;

        public Color PanelBackGroundColor = Colors.Transparent;
    }

    /// <summary>
    /// Only the text, width, font and the optional nType (0 when omitted) come from the
    /// constructor. Colour, alignments, margin and HeaderHide keep their defaults.
    /// </summary>
    public class ContentsTableColumnHeader
    {
        public int nType;

        public string HeaderText = "";

        public double HeaderWidth;

        public System.Drawing.Font HeaderFont;

        public Color HeaderFontColor = Colors.Black;

        public System.Windows.HorizontalAlignment HeaderHAlign = System.Windows.HorizontalAlignment.Center;

        public System.Windows.VerticalAlignment HeaderVAlign = System.Windows.VerticalAlignment.Center;

        public System.Windows.Thickness HeaderMargin = new System.Windows.Thickness(0, 0, 0, 0);

        public bool HeaderHide = false;

        public ContentsTableColumnHeader(string _text, double _width, System.Drawing.Font _font, int _nType = 0)
        {
            HeaderText = _text;
            HeaderWidth = _width;
            HeaderFont = _font;
            nType = _nType;
        }
    }

    public class ContentsTableSubTitle
    {
        public string SubText = "";

        public System.Drawing.Font SubFont;

        public Color SubTextColor = Colors.Black;

        public System.Windows.HorizontalAlignment SubHAlign = System.Windows.HorizontalAlignment.Center;

        public System.Windows.VerticalAlignment SubVAlign = System.Windows.VerticalAlignment.Center;

        public System.Windows.Thickness SubMargin = new System.Windows.Thickness(0, 0, 0, 0);

        /// <summary>
        /// This is set by an initializer and not by the constructor, so every new subtitle starts
        /// as ArticleMode.SubTitle.
        /// </summary>
        public ArticleMode nArticleMode = ArticleMode.SubTitle;

        public ContentsTableSubTitle(string _text, System.Drawing.Font _font)
        {
            SubText = _text;
            SubFont = _font;
        }
    }

    public class ContentsTableArticleCell
    {
        public string CellTextFormat = "";

        public double CellWidth;

        public System.Drawing.Font CellFont;

        public Color CellTextColor = Colors.Black;

        /// <summary>
        /// This field is not initialised, so it starts at TextAlignment.Left, while the horizontal
        /// and vertical alignments below start centred.
        /// </summary>
        public System.Windows.TextAlignment CellTextAlign;

        public System.Windows.HorizontalAlignment CellHAlign = System.Windows.HorizontalAlignment.Center;

        public System.Windows.VerticalAlignment CellVAlign = System.Windows.VerticalAlignment.Center;

        public System.Windows.Thickness CellMargin = new System.Windows.Thickness(0, 0, 0, 0);

        public bool CellHide = false;

        public ContentsTableArticleCell(string _text, double _width, System.Drawing.Font _font)
        {
            CellTextFormat = _text;
            CellWidth = _width;
            CellFont = _font;
        }
    }

    public class ParagraphInfo
    {
        public int Indent;
        public int Left;
    }

    /// <summary>
    /// With no constructor, the defaults describe a 500 by 50 item aligned right, with an 80 unit
    /// right margin and no underline.
    /// </summary>
    public class UserItem
    {
        public List<ParagraphInfo> lt_para = new List<ParagraphInfo>();
        public int m_nBorderFill;
        public bool ItemArea;

        public string ItemFormat = "%%YYYY%%년 %%MM%%월 %%DD%%일 (%%WK%%)";

        /// <summary>
        /// Font settings are held as one string of three '|'-separated fields, unlike the
        /// System.Drawing.Font fields in the other classes.
        /// </summary>
        public string ItemFont = "맑은 고딕|12.5|False";

        public Color ItemFontColor = Colors.Black;

        public string ItemTxtDeco = "0";
        public System.Windows.Thickness ItemMargin = new System.Windows.Thickness(0, 0, 80, 0);

        public System.Windows.HorizontalAlignment ItemHAlign = System.Windows.HorizontalAlignment.Right;

        public System.Windows.VerticalAlignment ItemVAlign = System.Windows.VerticalAlignment.Center;

        public System.Windows.TextAlignment ItemTextAlign = System.Windows.TextAlignment.Right;

        /// <summary>
        /// ItemHeight and the height inside ItemSize both start at 50 but are separate fields, so
        /// changing one does not change the other.
        /// </summary>
        public double ItemHeight = 50;

        public System.Windows.Size ItemSize = new System.Windows.Size(500, 50);

        public System.Windows.Thickness ItemUnderLineThickness = new System.Windows.Thickness(0, 0, 0, 0);

        public Color ItemUnderLineColor = Colors.Black;

        public bool ItemFirstPageOnly = true;
    }
}
