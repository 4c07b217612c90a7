using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;

namespace TelriTix.FileGenerator
{
	/// <summary>
	/// Writes the pages in m_vtPages as one HML document (HWPML 2.8, the XML form of a HWP file).
	/// Every page becomes its own section with its own paper orientation and margins. Pictures and
	/// text boxes are placed on the paper at the positions given, in HWP units (1/7200 inch);
	/// a contents table flows from its position over as many pages as it needs. Fonts, character
	/// and paragraph shapes, border fills and pictures are collected while the sections are
	/// written and listed in the head.
	/// </summary>
	public class HMLGenerator
	{
		/// <summary>
		/// The highest style number the contents table passes for its own cells. Style numbers above
		/// it are the user rows' underline fills: count_borderfill + the row's m_nBorderFill.
		/// </summary>
		public static int count_borderfill = 263;

		public int m_nPageSize;
		public List<cHMLPage> m_vtPages = new List<cHMLPage>();
		/// <summary>
		/// Logo files used by the contents table cells.
		/// </summary>
		public List<string> ListImageLogoPath = new List<string>();
		public List<UserItem> lt_user_items = new List<UserItem>();

		private MainWindow window;

		private List<string> listFont = new List<string>();
		private List<string> listCharShape = new List<string>();
		private List<string> listParaShape = new List<string>();
		private List<string> listBorderFill = new List<string>();
		private List<KeyValuePair<string, string>> listBinItem = new List<KeyValuePair<string, string>>();
		private int nInstId = 1;
		private int nZOrder = 0;

		private static readonly double[] LINE_WIDTHS = { 0.1, 0.12, 0.15, 0.2, 0.25, 0.3, 0.4, 0.5, 0.6, 0.7, 1.0, 1.5, 2.0, 3.0, 4.0, 5.0 };
		private static readonly string[] FONT_LANGS = { "Hangul", "Latin", "Hanja", "Japanese", "Other", "Symbol", "User" };
		private const string DEFAULT_FONT = "맑은 고딕";

		public HMLGenerator(MainWindow _window)
		{
			window = _window;
		}

		/// <summary>
		/// Writes the document to filepath. Returns false when a page or a picture cannot be written.
		/// </summary>
		public bool Generate(string filepath)
		{
			try
			{
				listFont.Clear();
				listCharShape.Clear();
				listParaShape.Clear();
				listBorderFill.Clear();
				listBinItem.Clear();
				nInstId = 1;
				nZOrder = 0;

				// Fill 1 has no lines and no fill; shape 0 is the plain text of the body style.
				BorderFillId(cLine.None, cLine.None, cLine.None, cLine.None, null);
				CharShapeId(DEFAULT_FONT, 10, 0, false, false, false);
				ParaShapeId(0, 0, 0);

				StringBuilder body = new StringBuilder();
				for (int i = 0; i < m_vtPages.Count; i++)
				{
					m_vtPages[i].WriteSection(this, body, i);
				}

				StringBuilder tail = new StringBuilder();
				for (int i = 0; i < listBinItem.Count; i++)
				{
					byte[] data = File.ReadAllBytes(listBinItem[i].Key);
					tail.AppendFormat("<BINDATA Compress=\"false\" Encoding=\"Base64\" Id=\"{0}\" Size=\"{1}\">", i + 1, data.Length);
					tail.Append(Convert.ToBase64String(data));
					tail.Append("</BINDATA>");
				}

				StringBuilder doc = new StringBuilder();
				doc.Append("<?xml version=\"1.0\" encoding=\"UTF-8\" standalone=\"no\" ?>");
				doc.Append("<HWPML Style2=\"embed\" SubVersion=\"8.0.0.0\" Version=\"2.8\">");
				doc.AppendFormat("<HEAD SecCnt=\"{0}\">", Math.Max(m_vtPages.Count, 1));
				doc.Append("<DOCSUMMARY><TITLE>" + Escape(Path.GetFileNameWithoutExtension(filepath)) + "</TITLE><DATE>" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "</DATE></DOCSUMMARY>");
				doc.Append("<DOCSETTING><BEGINNUMBER Endnote=\"1\" Equation=\"1\" Footnote=\"1\" Page=\"1\" Picture=\"1\" Table=\"1\"/><CARETPOS List=\"0\" Para=\"0\" Pos=\"0\"/></DOCSETTING>");
				doc.Append("<MAPPINGTABLE>");
				WriteMappingTable(doc);
				doc.Append("</MAPPINGTABLE></HEAD>");
				doc.Append("<BODY>");
				if (m_vtPages.Count == 0)
				{
					new cHMLPage(0, 59528, 84188, false, 0, 0, 0, 0, 0, this).WriteSection(this, doc, 0);
				}
				doc.Append(body.ToString());
				doc.Append("</BODY>");
				doc.Append("<TAIL><BINDATASTORAGE>" + tail.ToString() + "</BINDATASTORAGE></TAIL>");
				doc.Append("</HWPML>");

				File.WriteAllText(filepath, doc.ToString(), new UTF8Encoding(false));
				return true;
			}
			catch (Exception ex)
			{
				Trace.WriteLine(ex.Message);
				return false;
			}
		}

		private void WriteMappingTable(StringBuilder doc)
		{
			doc.AppendFormat("<BINDATALIST Count=\"{0}\">", listBinItem.Count);
			for (int i = 0; i < listBinItem.Count; i++)
			{
				doc.AppendFormat("<BINITEM BinData=\"{0}\" Format=\"{1}\" Type=\"Embedding\"/>", i + 1, listBinItem[i].Value);
			}
			doc.Append("</BINDATALIST>");

			doc.Append("<FACENAMELIST>");
			foreach (string lang in FONT_LANGS)
			{
				doc.AppendFormat("<FONTFACE Count=\"{0}\" Lang=\"{1}\">", listFont.Count, lang);
				for (int i = 0; i < listFont.Count; i++)
				{
					doc.AppendFormat("<FONT Id=\"{0}\" Name=\"{1}\" Type=\"ttf\"/>", i, Escape(listFont[i]));
				}
				doc.Append("</FONTFACE>");
			}
			doc.Append("</FACENAMELIST>");

			doc.AppendFormat("<BORDERFILLLIST Count=\"{0}\">", listBorderFill.Count);
			for (int i = 0; i < listBorderFill.Count; i++)
			{
				doc.AppendFormat(listBorderFill[i], i + 1);
			}
			doc.Append("</BORDERFILLLIST>");

			doc.AppendFormat("<CHARSHAPELIST Count=\"{0}\">", listCharShape.Count);
			for (int i = 0; i < listCharShape.Count; i++)
			{
				doc.AppendFormat(listCharShape[i], i);
			}
			doc.Append("</CHARSHAPELIST>");

			doc.Append("<TABDEFLIST Count=\"1\"><TABDEF AutoTabLeft=\"false\" AutoTabRight=\"false\" Id=\"0\"/></TABDEFLIST>");

			doc.AppendFormat("<PARASHAPELIST Count=\"{0}\">", listParaShape.Count);
			for (int i = 0; i < listParaShape.Count; i++)
			{
				doc.AppendFormat(listParaShape[i], i);
			}
			doc.Append("</PARASHAPELIST>");

			doc.Append("<STYLELIST Count=\"1\"><STYLE CharShape=\"0\" EngName=\"Normal\" Id=\"0\" LangId=\"1042\" LockForm=\"0\" Name=\"바탕글\" NextStyle=\"0\" ParaShape=\"0\" Type=\"Para\"/></STYLELIST>");
		}

		#region 문서 목록 (글꼴, 글자 모양, 문단 모양, 테두리, 그림)

		private int FontId(string font)
		{
			if (font == null || font.Trim() == "")
				font = DEFAULT_FONT;
			int idx = listFont.IndexOf(font);
			if (idx == -1)
			{
				listFont.Add(font);
				idx = listFont.Count - 1;
			}
			return idx;
		}

		/// <summary>
		/// Size is in points; 10 pt is Height 1000. Colours are 0x00BBGGRR.
		/// </summary>
		internal int CharShapeId(string font, double size, uint color, bool bold, bool italic, bool underline)
		{
			int nFont = FontId(font);
			int nHeight = Math.Max((int)Math.Round(size * 100), 100);
			string lang = "Hangul=\"{0}\" Latin=\"{0}\" Hanja=\"{0}\" Japanese=\"{0}\" Other=\"{0}\" Symbol=\"{0}\" User=\"{0}\"";
			string shape = "<CHARSHAPE BorderFillId=\"1\" Height=\"" + nHeight + "\" Id=\"{0}\" ShadeColor=\"4294967295\" SymMark=\"0\" TextColor=\"" + color + "\" UseFontSpace=\"false\" UseKerning=\"false\">"
				+ "<FONTID " + string.Format(lang, nFont) + "/>"
				+ "<RATIO " + string.Format(lang, 100) + "/>"
				+ "<CHARSPACING " + string.Format(lang, 0) + "/>"
				+ "<RELSIZE " + string.Format(lang, 100) + "/>"
				+ "<CHAROFFSET " + string.Format(lang, 0) + "/>"
				+ (italic ? "<ITALIC/>" : "")
				+ (bold ? "<BOLD/>" : "")
				+ (underline ? "<UNDERLINE Color=\"" + color + "\" Shape=\"Solid\" Type=\"Bottom\"/>" : "")
				+ "</CHARSHAPE>";
			return IndexOf(listCharShape, shape);
		}

		/// <summary>
		/// nAlign 0 left, 1 centre, 2 right. nLeft and nPrev are the paragraph's left margin and the
		/// space above it in HWP units.
		/// </summary>
		internal int ParaShapeId(int nAlign, int nLeft, int nPrev)
		{
			string align = nAlign == 1 ? "Center" : (nAlign == 2 ? "Right" : "Left");
			string shape = "<PARASHAPE Align=\"" + align + "\" BreakLatinWord=\"KeepWord\" BreakNonLatinWord=\"true\" Condense=\"0\" FontLineHeight=\"false\" HeadingType=\"None\" Id=\"{0}\" KeepLines=\"false\" KeepWithNext=\"false\" Level=\"0\" LineWrap=\"Break\" PageBreakBefore=\"false\" SnapToGrid=\"true\" TabDef=\"0\" VerAlign=\"Baseline\" WidowOrphan=\"false\">"
				+ "<PARAMARGIN Indent=\"0\" Left=\"" + Math.Max(nLeft, 0) + "\" LineSpacing=\"130\" LineSpacingType=\"Percent\" Next=\"0\" Prev=\"" + Math.Max(nPrev, 0) + "\" Right=\"0\"/>"
				+ "<PARABORDER BorderFill=\"1\" Connect=\"false\" IgnoreMargin=\"false\"/>"
				+ "</PARASHAPE>";
			return IndexOf(listParaShape, shape);
		}

		/// <summary>
		/// Fill is 0x00BBGGRR, or null for none. Returns the 1-based fill id.
		/// </summary>
		internal int BorderFillId(cLine left, cLine right, cLine top, cLine bottom, uint? fill)
		{
			string shape = "<BORDERFILL BackSlash=\"0\" BreakCellSeparateLine=\"0\" CounterBackSlash=\"0\" CounterSlash=\"0\" CrookedSlash=\"0\" Id=\"{0}\" Shadow=\"false\" Slash=\"0\" ThreeD=\"false\">"
				+ left.ToXml("LEFTBORDER") + right.ToXml("RIGHTBORDER") + top.ToXml("TOPBORDER") + bottom.ToXml("BOTTOMBORDER")
				+ "<DIAGONAL Color=\"0\" Type=\"Solid\" Width=\"0.1mm\"/>"
				+ (fill.HasValue ? "<FILLBRUSH><WINDOWBRUSH Alpha=\"0\" FaceColor=\"" + fill.Value + "\" HatchColor=\"0\"/></FILLBRUSH>" : "")
				+ "</BORDERFILL>";
			return IndexOf(listBorderFill, shape) + 1;
		}

		/// <summary>
		/// Registers a picture file once and returns its 1-based BinData id.
		/// </summary>
		internal int BinItemId(string path, string format)
		{
			for (int i = 0; i < listBinItem.Count; i++)
			{
				if (listBinItem[i].Key == path)
					return i + 1;
			}
			listBinItem.Add(new KeyValuePair<string, string>(path, format.ToLower()));
			return listBinItem.Count;
		}

		internal int NextInstId()
		{
			return nInstId++;
		}

		internal int NextZOrder()
		{
			return nZOrder++;
		}

		private static int IndexOf(List<string> list, string item)
		{
			int idx = list.IndexOf(item);
			if (idx == -1)
			{
				list.Add(item);
				idx = list.Count - 1;
			}
			return idx;
		}

		internal static string Escape(string s)
		{
			return new XmlUtil().XMLCharacterEscape(s == null ? "" : s);
		}

		/// <summary>
		/// A 0x00BBGGRR colour from red, green and blue.
		/// </summary>
		internal static uint Color(byte r, byte g, byte b)
		{
			return (uint)(b << 16) + (uint)(g << 8) + (uint)r;
		}

		#endregion

		/// <summary>
		/// One border line: a width in millimetres (0 for none) and a colour.
		/// </summary>
		internal struct cLine
		{
			public double dWidth;
			public uint nColor;

			public static readonly cLine None = new cLine(0, 0);

			public cLine(double _dWidth, uint _nColor)
			{
				dWidth = _dWidth;
				nColor = _nColor;
			}

			/// <summary>
			/// The nearest width HWP knows, for example 0.22 mm is drawn as 0.2 mm.
			/// </summary>
			public string ToXml(string name)
			{
				if (dWidth <= 0)
					return "<" + name + " Color=\"0\" Type=\"None\" Width=\"0.1mm\"/>";
				double w = dWidth;
				double snapped = LINE_WIDTHS.OrderBy(x => Math.Abs(x - w)).First();
				return "<" + name + " Color=\"" + nColor + "\" Type=\"Solid\" Width=\"" + snapped.ToString("0.0#", CultureInfo.InvariantCulture) + "mm\"/>";
			}
		}

		/// <summary>
		/// Writes one picture or text-box frame: its size and its place on the paper.
		/// </summary>
		internal static void AppendShapeObject(StringBuilder sb, HMLGenerator gen, string numbering, string wrap, Rect rect)
		{
			sb.AppendFormat("<SHAPEOBJECT InstId=\"{0}\" Lock=\"false\" NumberingType=\"{1}\" TextFlow=\"BothSides\" TextWrap=\"{2}\" ZOrder=\"{3}\">", gen.NextInstId(), numbering, wrap, gen.NextZOrder());
			sb.AppendFormat("<SIZE Height=\"{0}\" HeightRelTo=\"Absolute\" Protect=\"false\" Width=\"{1}\" WidthRelTo=\"Absolute\"/>", (int)rect.Height, (int)rect.Width);
			sb.AppendFormat("<POSITION AffectLSpacing=\"false\" AllowOverlap=\"true\" FlowWithText=\"false\" HoldAnchorAndSO=\"false\" HorzAlign=\"Left\" HorzOffset=\"{0}\" HorzRelTo=\"Paper\" TreatAsChar=\"false\" VertAlign=\"Top\" VertOffset=\"{1}\" VertRelTo=\"Paper\"/>", (int)rect.X, (int)rect.Y);
			sb.Append("<OUTSIDEMARGIN Bottom=\"0\" Left=\"0\" Right=\"0\" Top=\"0\"/></SHAPEOBJECT>");
		}

		/// <summary>
		/// Writes the drawing frame of a shape, rotated by angle degrees about its centre.
		/// </summary>
		internal static void AppendShapeComponent(StringBuilder sb, HMLGenerator gen, int w, int h, int angle, string href)
		{
			double rad = angle * Math.PI / 180.0;
			double cos = Math.Round(Math.Cos(rad), 6);
			double sin = Math.Round(Math.Sin(rad), 6);
			double cx = w / 2.0, cy = h / 2.0;

			sb.AppendFormat("<SHAPECOMPONENT CurHeight=\"{0}\" CurWidth=\"{1}\" GroupLevel=\"0\" HorzFlip=\"false\" InstID=\"{2}\" OriHeight=\"{0}\" OriWidth=\"{1}\" VertFlip=\"false\" XPos=\"0\" YPos=\"0\"", h, w, gen.NextInstId());
			if (href != null && href != "")
				sb.Append(" HRef=\"" + href + "\"");
			sb.Append(">");
			sb.AppendFormat("<ROTATIONINFO Angle=\"{0}\" CenterX=\"{1}\" CenterY=\"{2}\"/>", angle, (int)cx, (int)cy);
			sb.Append("<RENDERINGINFO><TRANSMATRIX E1=\"1\" E2=\"0\" E3=\"0\" E4=\"0\" E5=\"1\" E6=\"0\"/><SCAMATRIX E1=\"1\" E2=\"0\" E3=\"0\" E4=\"0\" E5=\"1\" E6=\"0\"/>");
			sb.AppendFormat(CultureInfo.InvariantCulture, "<ROTMATRIX E1=\"{0}\" E2=\"{1}\" E3=\"{2}\" E4=\"{3}\" E5=\"{4}\" E6=\"{5}\"/>",
				cos, -sin, Math.Round(cx - cos * cx + sin * cy, 2), sin, cos, Math.Round(cy - sin * cx - cos * cy, 2));
			sb.Append("</RENDERINGINFO></SHAPECOMPONENT>");
		}

		/// <summary>
		/// Writes the picture's frame line (a thin outline with bOutline, else none) and its image:
		/// the whole of an orgW by orgH pixel file, drawn w by h.
		/// </summary>
		internal static void AppendImage(StringBuilder sb, HMLGenerator gen, int w, int h, bool bOutline, int orgW, int orgH, string file, string format)
		{
			sb.AppendFormat("<LINESHAPE Alpha=\"0\" Color=\"0\" EndCap=\"Flat\" HeadSize=\"SmallSmall\" HeadStyle=\"Normal\" OutlineStyle=\"Normal\" Style=\"{0}\" TailSize=\"SmallSmall\" TailStyle=\"Normal\" Width=\"{1}\"/>",
				bOutline ? "Solid" : "None", bOutline ? 33 : 0);
			sb.AppendFormat("<IMAGERECT X0=\"0\" X1=\"{0}\" X2=\"{0}\" X3=\"0\" Y0=\"0\" Y1=\"0\" Y2=\"{1}\" Y3=\"{1}\"/>", w, h);
			// The clip is the whole picture, in HWP units of its pixels at 96 dpi.
			sb.AppendFormat("<IMAGECLIP Bottom=\"{0}\" Left=\"0\" Right=\"{1}\" Top=\"0\"/>", orgH * 75, orgW * 75);
			sb.Append("<INSIDEMARGIN Bottom=\"0\" Left=\"0\" Right=\"0\" Top=\"0\"/>");
			sb.AppendFormat("<IMAGE Alpha=\"0\" BinItem=\"{0}\" Bright=\"0\" Contrast=\"0\" Effect=\"RealPic\"/>", gen.BinItemId(file, format));
		}

		/// <summary>
		/// Writes text as paragraphs, one per line; "\r\n" and "\n" start a new paragraph.
		/// </summary>
		internal static void AppendParagraphs(StringBuilder sb, int nParaShape, int nCharShape, string s)
		{
			string[] lines = (s == null ? "" : s).Replace("\r\n", "\n").Split('\n');
			foreach (string line in lines)
			{
				sb.AppendFormat("<P ParaShape=\"{0}\" Style=\"0\"><TEXT CharShape=\"{1}\"><CHAR>{2}</CHAR></TEXT></P>", nParaShape, nCharShape, Escape(line));
			}
		}

		/// <summary>
		/// A page: the paper, its margins, and what is placed on it. Sizes are in HWP units. A
		/// rotated page is landscape, so m_nWidth is then the long side of the paper.
		/// </summary>
		public class cHMLPage
		{
			public int m_nWidth;
			public int m_nHeight;
			public bool m_bRotate = false;
			public int m_nMargin_Left;
			public int m_nMargin_Top;
			public int m_nMargin_Right;
			public int m_nMargin_Bottom;
			public bool m_bPageMargin;
			public int m_nPageNum;
			public bool m_bStartPageNum = false;

			private int m_nPaperWidth;
			private int m_nPaperHeight;
			private HMLGenerator m_gen;

			// Contents table lines (mm, snapped by the caller) and colours (0x00BBGGRR).
			public Thickness m_TableBorderThickness;
			public Thickness m_HeaderBottomLineThickness;
			public Thickness m_HeaderSeparatorThickness;
			public Thickness m_ContentsRowLineThickness;
			public Thickness m_ContentsSeparatorThickness;
			public Thickness m_ContentsRowLineThickness_2nd;
			public Thickness m_ContentsSeparatorThickness_2nd;
			public Thickness m_SubtitleTopLineThickness;
			public Thickness m_SubtitleBottomLineThickness;
			public Thickness m_SubtitleGroupTopLineThickness;
			public Thickness m_SubtitleGroupBottomLineThickness;
			public uint m_TableBorderColor;
			public uint m_HeaderBackGround;
			public uint m_HeaderBottomLineColor;
			public uint m_HeaderSeparatorColor;
			public uint m_ContentsBackGround;
			public uint m_ContentsHighlightBackGround;
			public uint m_ContentsRowLineColor;
			public uint m_ContentsSeparatorColor;
			public uint m_ContentsRowLineColor_2nd;
			public uint m_ContentsSeparatorColor_2nd;
			public uint m_SubtitleTopLineColor;
			public uint m_SubtitleBottomLineColor;
			public uint m_SubtitleBackground;
			public uint m_SubtitleGroupTopLineColor;
			public uint m_SubtitleGroupBottomLineColor;
			public uint m_SubtitleGroupBackground;
			/// <summary>
			/// Articles take two table rows: the first row's bottom line and the second row's
			/// separators use the _2nd settings.
			/// </summary>
			public bool isArticleCell2nd = false;

			private List<cHMLObj> m_vtObj = new List<cHMLObj>();
			private string m_strParaText = "";

			/// <summary>
			/// nRotate other than 0 makes a landscape page. With bPageMargin the margins are the scrap
			/// page's offsets in page pixels, scaled by paper width / nPageSizeWidth.
			/// </summary>
			public cHMLPage(int nRotate, int pagewidth, int pageheight, bool bPageMargin, int nPageSizeWidth,
				double marginLeft, double marginTop, double marginRight, double marginBottom, HMLGenerator gen)
			{
				m_gen = gen;
				m_bRotate = nRotate != 0;
				m_nPaperWidth = pagewidth;
				m_nPaperHeight = pageheight;
				m_nWidth = m_bRotate ? pageheight : pagewidth;
				m_nHeight = m_bRotate ? pagewidth : pageheight;
				m_bPageMargin = bPageMargin;

				if (bPageMargin && nPageSizeWidth > 0)
				{
					double scale = (double)m_nWidth / nPageSizeWidth;
					m_nMargin_Left = (int)(marginLeft * scale);
					m_nMargin_Top = (int)(marginTop * scale);
					m_nMargin_Right = (int)(marginRight * scale);
					m_nMargin_Bottom = (int)(marginBottom * scale);
				}
			}

			/// <summary>
			/// Places a picture. rotate is 0 to 3 (quarter turns) or 90, 180, 270 degrees; a turned
			/// picture covers the rectangle turned by that angle at the same corner. Returns false when
			/// the file is missing.
			/// </summary>
			public bool AddImg(string filename, Rect rect, int orgW, int orgH, string format, bool bBackground, bool bOutline, string urllink, int rotate)
			{
				if (filename == null || !File.Exists(filename))
					return false;

				cHMLPicture pic = new cHMLPicture();
				pic.m_strFile = filename;
				pic.m_rect = rect;
				pic.m_orgW = orgW;
				pic.m_orgH = orgH;
				pic.m_format = format;
				pic.m_bBackground = bBackground;
				pic.m_bOutline = bOutline;
				pic.m_UrlLink = urllink;
				pic.m_nAngle = (rotate >= 1 && rotate <= 3) ? rotate * 90 : ((rotate == 90 || rotate == 180 || rotate == 270) ? rotate : 0);
				m_vtObj.Add(pic);
				return true;
			}

			/// <summary>
			/// Places a text box. fontsize is in points; nAlign 0 left, 1 centre, 2 right; nVAlign 0
			/// top, 1 centre, 2 bottom. The border is strBorderLine ("None" or "Solid") nBorderWidth
			/// HWP units wide. Empty text or a box without width is not placed.
			/// </summary>
			public void AddText(Rect rect, string font, string s, byte r, byte g, byte b, bool bBold, bool bItalic, bool bUnderline,
				double fontsize, int nAlign, int nVAlign, string strBorderLine, int nBorderWidth, byte borderR, byte borderG, byte borderB)
			{
				if (s == null || s == "" || rect.Width <= 0)
					return;

				cHMLText text = new cHMLText();
				text.m_rect = rect;
				text.m_font = font;
				text.m_string = s;
				text.m_nColor = Color(r, g, b);
				text.m_bBold = bBold;
				text.m_bItalic = bItalic;
				text.m_bUnderLine = bUnderline;
				text.m_size = fontsize;
				text.m_nAlign = nAlign;
				text.m_nVAlign = nVAlign;
				text.m_strBorderLine = strBorderLine;
				text.m_nBorderWidth = nBorderWidth;
				text.m_nBorderColor = Color(borderR, borderG, borderB);
				m_vtObj.Add(text);
			}

			/// <summary>
			/// Adds a table that flows from (X + Left, Y + Top) on the paper, Width wide. bLeftLine
			/// draws the table's left border; the header row repeats on every page unless
			/// bHeaderFirstPageOnly.
			/// </summary>
			public cHMLTable AddTable(int X, int Y, int Width, int Left, int Top, int Right, int Bottom, bool bLeftLine, bool bHeaderUse, bool bHeaderFirstPageOnly)
			{
				cHMLTable table = new cHMLTable(this, X, Y, Width, Left, Top, Right, Bottom, bLeftLine, bHeaderUse, bHeaderFirstPageOnly);
				m_vtObj.Add(table);
				return table;
			}

			/// <summary>
			/// Adds a line of plain text to the page's body, above anything in the flow.
			/// </summary>
			public void AddTextToPara(string s)
			{
				if (m_strParaText != "")
					m_strParaText += "\n";
				m_strParaText += s;
			}

			/// <summary>
			/// Makes the page a contents page: a table of the scrapped articles (number, title, media,
			/// date) at the top of the page, with thin black lines and a grey header row.
			/// </summary>
			public void AddGardetorFirstPageForm()
			{
				m_TableBorderThickness = new Thickness(0.4);
				m_HeaderBottomLineThickness = new Thickness(0, 0, 0, 0.25);
				m_HeaderSeparatorThickness = new Thickness(0, 0, 0.12, 0);
				m_ContentsRowLineThickness = new Thickness(0, 0, 0, 0.12);
				m_ContentsSeparatorThickness = new Thickness(0, 0, 0.12, 0);
				m_TableBorderColor = 0;
				m_HeaderBottomLineColor = 0;
				m_HeaderSeparatorColor = 0;
				m_ContentsRowLineColor = 0;
				m_ContentsSeparatorColor = 0;
				m_HeaderBackGround = Color(230, 230, 230);
				m_ContentsBackGround = Color(255, 255, 255);

				int nWidth = m_nWidth - m_nMargin_Left - m_nMargin_Right;
				int[] widths = { nWidth * 8 / 100, nWidth * 56 / 100, nWidth * 20 / 100, 0 };
				widths[3] = nWidth - widths[0] - widths[1] - widths[2];
				int nRowHeight = 2000;

				cHMLTable tb = AddTable(0, m_nMargin_Top, nWidth, m_nMargin_Left, 0, m_nMargin_Right, 0, true, true, true);
				cHMLTable.cHMLRow header = tb.AddRow(nRowHeight, true, tb);
				string[] titles = { "순번", "제목", "매체", "일자" };
				for (int i = 0; i < titles.Length; i++)
				{
					header.AddCell(widths[i], titles[i], 10, DEFAULT_FONT, 0, 0, 0, 1, true, false, 2, false, false);
				}

				int nIndex = 1;
				foreach (FennevelArticle da in m_gen.window.scrapData.colOnScrapPageArticle)
				{
					if (da.IsHideInTable || da.bIsSubtitle)
						continue;

					cHMLTable.cHMLRow row = tb.AddRow(nRowHeight, false, tb);
					row.AddCell(widths[0], nIndex.ToString(), 10, DEFAULT_FONT, 0, 0, 0, 1, false, false, 8, false, false);
					row.AddCell(widths[1], da.title_table, 10, DEFAULT_FONT, 0, 0, 0, 0, false, false, 8, false, false);
					row.AddCell(widths[2], da.medianame_table, 10, DEFAULT_FONT, 0, 0, 0, 1, false, false, 8, false, false);
					row.AddCell(widths[3], da.date_table, 10, DEFAULT_FONT, 0, 0, 0, 1, false, false, 8, false, false);
					nIndex++;
				}
			}

			/// <summary>
			/// Writes the page as a section. The first paragraph holds the page definition, the page
			/// number and every placed object; each table follows in a paragraph of its own.
			/// </summary>
			internal void WriteSection(HMLGenerator gen, StringBuilder sb, int nSection)
			{
				int nLeft = m_nMargin_Left, nTop = m_nMargin_Top, nRight = m_nMargin_Right, nBottom = m_nMargin_Bottom;
				cHMLTable firstTable = (cHMLTable)m_vtObj.FirstOrDefault(x => x is cHMLTable);
				// Without page margins, a table's own margins keep its continuation pages off the
				// paper edge.
				if (!m_bPageMargin && firstTable != null)
				{
					nLeft = firstTable.Left;
					nRight = firstTable.Right;
					nTop = firstTable.Top;
					nBottom = firstTable.Bottom;
				}

				sb.AppendFormat("<SECTION Id=\"{0}\">", nSection);
				sb.Append("<P ParaShape=\"0\" Style=\"0\"><TEXT CharShape=\"0\">");
				sb.Append("<SECDEF CharGrid=\"0\" FirstBorder=\"false\" FirstFill=\"false\" LineGrid=\"0\" SpaceColumns=\"1134\" TabStop=\"8000\" TextDirection=\"0\">");
				sb.Append("<STARTNUMBER Equation=\"0\" Figure=\"0\" Page=\"0\" PageStartsOn=\"Both\" Table=\"0\"/>");
				sb.Append("<HIDE Border=\"false\" EmptyLine=\"false\" Fill=\"false\" Footer=\"false\" Header=\"false\" MasterPage=\"false\" PageNumPos=\"false\"/>");
				sb.AppendFormat("<PAGEDEF GutterType=\"LeftOnly\" Height=\"{0}\" Landscape=\"{1}\" Width=\"{2}\">", m_nPaperHeight, m_bRotate ? 1 : 0, m_nPaperWidth);
				sb.AppendFormat("<PAGEMARGIN Bottom=\"{0}\" Footer=\"0\" Gutter=\"0\" Header=\"0\" Left=\"{1}\" Right=\"{2}\" Top=\"{3}\"/>", nBottom, nLeft, nRight, nTop);
				sb.Append("</PAGEDEF></SECDEF>");
				sb.Append("<COLDEF Count=\"1\" Layout=\"Left\" SameGap=\"0\" SameSize=\"true\" Type=\"Newspaper\"/>");

				if (m_bStartPageNum)
				{
					sb.AppendFormat("<NEWNUM Number=\"{0}\" NumberType=\"Page\"/>", m_nPageNum);
					sb.Append("<PAGENUM FormatType=\"Digit\" Pos=\"BottomCenter\" SideChar=\"-\"/>");
				}

				foreach (cHMLObj obj in m_vtObj)
				{
					if (!(obj is cHMLTable))
						obj.Write(gen, sb);
				}

				sb.Append("</TEXT>");
				if (m_strParaText == "")
				{
					sb.Append("</P>");
				}
				else
				{
					string[] lines = m_strParaText.Split('\n');
					sb.Append("<TEXT CharShape=\"0\"><CHAR>" + Escape(lines[0]) + "</CHAR></TEXT></P>");
					for (int i = 1; i < lines.Length; i++)
					{
						AppendParagraphs(sb, 0, 0, lines[i]);
					}
				}

				foreach (cHMLObj obj in m_vtObj)
				{
					if (obj is cHMLTable)
					{
						cHMLTable table = (cHMLTable)obj;
						int nParaShape = gen.ParaShapeId(0, table.X + table.Left - nLeft, table.Y + table.Top - nTop);
						sb.AppendFormat("<P ParaShape=\"{0}\" Style=\"0\"><TEXT CharShape=\"0\">", nParaShape);
						table.Write(gen, sb);
						sb.Append("</TEXT></P>");
					}
				}
				sb.Append("</SECTION>");
			}
		}

		public abstract class cHMLObj
		{
			internal abstract void Write(HMLGenerator gen, StringBuilder sb);
		}

		protected class cHMLPicture : cHMLObj
		{
			public string m_strFile;
			public Rect m_rect;
			public int m_orgW;
			public int m_orgH;
			public string m_format;
			public bool m_bBackground;
			public bool m_bOutline;
			public string m_UrlLink;
			public int m_nAngle;

			internal override void Write(HMLGenerator gen, StringBuilder sb)
			{
				int w = (int)m_rect.Width, h = (int)m_rect.Height;
				Rect frame = m_rect;
				// A quarter turn swaps the covered width and height; the frame is moved so the turned
				// picture starts at the rectangle's corner.
				if (m_nAngle == 90 || m_nAngle == 270)
				{
					frame.X = m_rect.X + (h - w) / 2.0;
					frame.Y = m_rect.Y + (w - h) / 2.0;
				}

				sb.Append("<PICTURE Reverse=\"false\">");
				AppendShapeObject(sb, gen, "Figure", m_bBackground ? "BehindText" : "InFrontOfText", frame);
				AppendShapeComponent(sb, gen, w, h, m_nAngle, m_UrlLink);
				AppendImage(sb, gen, w, h, m_bOutline, m_orgW, m_orgH, m_strFile, m_format);
				sb.Append("</PICTURE>");
			}
		}

		protected class cHMLText : cHMLObj
		{
			public Rect m_rect;
			public string m_font;
			public string m_string;
			public uint m_nColor;
			public bool m_bBold;
			public bool m_bItalic;
			public bool m_bUnderLine;
			public double m_size;
			public int m_nAlign;
			public int m_nVAlign;
			public string m_strBorderLine;
			public int m_nBorderWidth;
			public uint m_nBorderColor;

			internal override void Write(HMLGenerator gen, StringBuilder sb)
			{
				int w = (int)m_rect.Width, h = (int)m_rect.Height;
				bool bBorder = m_strBorderLine != null && m_strBorderLine != "None";
				string vAlign = m_nVAlign == 1 ? "Center" : (m_nVAlign == 2 ? "Bottom" : "Top");

				sb.AppendFormat("<RECTANGLE Ratio=\"0\" X0=\"0\" X1=\"{0}\" X2=\"{0}\" X3=\"0\" Y0=\"0\" Y1=\"0\" Y2=\"{1}\" Y3=\"{1}\">", w, h);
				AppendShapeObject(sb, gen, "Figure", "InFrontOfText", m_rect);
				sb.Append("<DRAWINGOBJECT>");
				AppendShapeComponent(sb, gen, w, h, 0, "");
				sb.AppendFormat("<LINESHAPE Alpha=\"0\" Color=\"{0}\" EndCap=\"Flat\" HeadSize=\"SmallSmall\" HeadStyle=\"Normal\" OutlineStyle=\"Normal\" Style=\"{1}\" TailSize=\"SmallSmall\" TailStyle=\"Normal\" Width=\"{2}\"/>",
					m_nBorderColor, bBorder ? m_strBorderLine : "None", bBorder ? m_nBorderWidth : 0);
				sb.AppendFormat("<DRAWTEXT Editable=\"false\" LastWidth=\"{0}\" Name=\"\"><TEXTMARGIN Bottom=\"0\" Left=\"0\" Right=\"0\" Top=\"0\"/>", w);
				sb.AppendFormat("<PARALIST LineWrap=\"Break\" LinkListID=\"0\" LinkListIDNext=\"0\" TextDirection=\"0\" VertAlign=\"{0}\">", vAlign);
				AppendParagraphs(sb, gen.ParaShapeId(m_nAlign, 0, 0), gen.CharShapeId(m_font, m_size, m_nColor, m_bBold, m_bItalic, m_bUnderLine), m_string);
				sb.Append("</PARALIST></DRAWTEXT></DRAWINGOBJECT></RECTANGLE>");
			}
		}

		/// <summary>
		/// A contents table: rows of cells, each cell a text or a logo. A cell's style number
		/// (m_nBorderFill) says which of the page's line and colour settings it is drawn with:
		/// 2 header; 8, 77, 101, 170, 194, 263 article cells; 15 and 14 subtitle, 41 and 42
		/// subtitle group, 38 to 40 a subtitle ending where its group ends; above count_borderfill
		/// a user row's underline.
		/// </summary>
		public class cHMLTable : cHMLObj
		{
			public int X;
			public int Y;
			public int Width;
			public int Left;
			public int Top;
			public int Right;
			public int Bottom;
			public bool m_bLeftLine;
			public bool m_bHeaderUse;
			public bool m_bHeaderFirstPageOnly;
			public List<cHMLRow> m_vtRow = new List<cHMLRow>();

			internal cHMLPage m_page;

			public cHMLTable(cHMLPage page, int _X, int _Y, int _Width, int _Left, int _Top, int _Right, int _Bottom, bool bLeftLine, bool bHeaderUse, bool bHeaderFirstPageOnly)
			{
				m_page = page;
				X = _X;
				Y = _Y;
				Width = _Width;
				Left = _Left;
				Top = _Top;
				Right = _Right;
				Bottom = _Bottom;
				m_bLeftLine = bLeftLine;
				m_bHeaderUse = bHeaderUse;
				m_bHeaderFirstPageOnly = bHeaderFirstPageOnly;
			}

			public cHMLRow AddRow(int Height, bool bHeader, cHMLTable table)
			{
				cHMLRow row = new cHMLRow(Height, bHeader, table);
				m_vtRow.Add(row);
				return row;
			}

			/// <summary>
			/// Writes the table on a grid of every cell edge in any row, so rows with different
			/// cells still line up. Cells under a row span (m_bPass) are left out.
			/// </summary>
			internal override void Write(HMLGenerator gen, StringBuilder sb)
			{
				if (m_vtRow.Count == 0)
					return;

				SortedSet<int> edges = new SortedSet<int>();
				edges.Add(0);
				foreach (cHMLRow row in m_vtRow)
				{
					int x = 0;
					foreach (cHMLRow.cHMLCell cell in row.m_vtCell)
					{
						x += cell.Width;
						edges.Add(x);
					}
				}
				List<int> listEdge = edges.ToList();
				int nColCount = Math.Max(listEdge.Count - 1, 1);
				int nHeight = m_vtRow.Sum(r => r.Height);
				bool bRepeatHeader = m_bHeaderUse && !m_bHeaderFirstPageOnly;

				sb.AppendFormat("<TABLE BorderFill=\"1\" CellSpacing=\"0\" ColCount=\"{0}\" PageBreak=\"Cell\" RepeatHeader=\"{1}\" RowCount=\"{2}\">", nColCount, bRepeatHeader ? "true" : "false", m_vtRow.Count);
				sb.AppendFormat("<SHAPEOBJECT InstId=\"{0}\" Lock=\"false\" NumberingType=\"Table\" TextFlow=\"BothSides\" TextWrap=\"TopAndBottom\" ZOrder=\"{1}\">", gen.NextInstId(), gen.NextZOrder());
				sb.AppendFormat("<SIZE Height=\"{0}\" HeightRelTo=\"Absolute\" Protect=\"false\" Width=\"{1}\" WidthRelTo=\"Absolute\"/>", nHeight, Width);
				sb.Append("<POSITION AffectLSpacing=\"false\" AllowOverlap=\"false\" FlowWithText=\"true\" HoldAnchorAndSO=\"false\" HorzAlign=\"Left\" HorzOffset=\"0\" HorzRelTo=\"Para\" TreatAsChar=\"true\" VertAlign=\"Top\" VertOffset=\"0\" VertRelTo=\"Para\"/>");
				sb.Append("<OUTSIDEMARGIN Bottom=\"0\" Left=\"0\" Right=\"0\" Top=\"0\"/></SHAPEOBJECT>");
				sb.Append("<INSIDEMARGIN Bottom=\"141\" Left=\"510\" Right=\"510\" Top=\"141\"/>");

				for (int r = 0; r < m_vtRow.Count; r++)
				{
					cHMLRow row = m_vtRow[r];
					sb.Append("<ROW>");
					int x = 0;
					for (int c = 0; c < row.m_vtCell.Count; c++)
					{
						cHMLRow.cHMLCell cell = row.m_vtCell[c];
						int nStart = listEdge.IndexOf(x);
						x += cell.Width;
						if (cell.m_bPass)
							continue;
						int nEnd = listEdge.IndexOf(x);
						int nRowSpan = Math.Max(1, Math.Min(cell.m_Rowspan, m_vtRow.Count - r));
						int nFill = CellBorderFill(gen, r, c, cell, r + nRowSpan - 1 == m_vtRow.Count - 1);
						int nCellHeight = m_vtRow.Skip(r).Take(nRowSpan).Sum(x => x.Height);
						string vAlign = cell.m_nVAlign == 0 ? "Top" : (cell.m_nVAlign == 2 ? "Bottom" : "Center");

						sb.AppendFormat("<CELL BorderFill=\"{0}\" ColAddr=\"{1}\" ColSpan=\"{2}\" Dirty=\"false\" Editable=\"false\" HasMargin=\"false\" Header=\"{3}\" Height=\"{4}\" Protect=\"false\" RowAddr=\"{5}\" RowSpan=\"{6}\" Width=\"{7}\">",
							nFill, nStart, Math.Max(nEnd - nStart, 1), (row.m_bHeader && bRepeatHeader) ? "true" : "false", nCellHeight, r, nRowSpan, cell.Width);
						sb.AppendFormat("<PARALIST LineWrap=\"Break\" LinkListID=\"0\" LinkListIDNext=\"0\" TextDirection=\"0\" VertAlign=\"{0}\">", vAlign);
						if (cell.m_strLogoPath != "")
							cell.WriteLogo(gen, sb, m_page);
						else
							AppendParagraphs(sb, gen.ParaShapeId(cell.m_nAlign, 0, 0),
								gen.CharShapeId(cell.m_font, cell.m_size, Color(cell.m_Red, cell.m_Green, cell.m_Blue), cell.m_bBold, false, false), cell.m_string);
						sb.Append("</PARALIST></CELL>");
					}
					sb.Append("</ROW>");
				}
				sb.Append("</TABLE>");
			}

			/// <summary>
			/// The cell's lines and fill from its style number and the page settings. Inner vertical
			/// lines are the separators, the outside ones the table border; the first row gets the
			/// table border on top and the last one at the bottom.
			/// </summary>
			private int CellBorderFill(HMLGenerator gen, int nRow, int nCol, cHMLRow.cHMLCell cell, bool bLastRow)
			{
				cHMLPage p = m_page;
				int nStyle = cell.m_nBorderFill;
				cHMLRow row = m_vtRow[nRow];
				bool bFirstCell = nCol == 0;
				bool bLastCell = nCol == row.m_vtCell.Count - 1 || cell.m_bFullRow;
				cLine tableLeft = m_bLeftLine ? new cLine(p.m_TableBorderThickness.Left, p.m_TableBorderColor) : cLine.None;
				cLine tableRight = new cLine(p.m_TableBorderThickness.Right, p.m_TableBorderColor);

				cLine separator = new cLine(p.m_ContentsSeparatorThickness.Right, p.m_ContentsSeparatorColor);
				cLine rowLine = new cLine(p.m_ContentsRowLineThickness.Bottom, p.m_ContentsRowLineColor);
				cLine top = cLine.None;
				cLine bottom = rowLine;
				uint? fill = p.m_ContentsBackGround;

				cLine groupTop = new cLine(p.m_SubtitleGroupTopLineThickness.Top, p.m_SubtitleGroupTopLineColor);
				cLine groupBottom = new cLine(p.m_SubtitleGroupBottomLineThickness.Bottom, p.m_SubtitleGroupBottomLineColor);
				cLine subTop = new cLine(p.m_SubtitleTopLineThickness.Top, p.m_SubtitleTopLineColor);
				cLine subBottom = new cLine(p.m_SubtitleBottomLineThickness.Bottom, p.m_SubtitleBottomLineColor);
				bool bSubtitleCell = cell.m_bFullRow || cell.m_bSub;
				bool bSpanEnd = cell.m_bFullRow || cell.m_bSpanSub;

				if (nStyle > count_borderfill)
				{
					// A user row: only its own underline.
					UserItem item = gen.lt_user_items.FirstOrDefault(x => x.m_nBorderFill == nStyle - count_borderfill);
					double dPixelToMM = 0.264583333;
					separator = cLine.None;
					tableLeft = cLine.None;
					tableRight = cLine.None;
					bottom = item == null ? cLine.None : new cLine(item.ItemUnderLineThickness.Bottom * dPixelToMM, Color(item.ItemUnderLineColor.R, item.ItemUnderLineColor.G, item.ItemUnderLineColor.B));
					fill = null;
				}
				else if (nStyle == 2)
				{
					separator = new cLine(p.m_HeaderSeparatorThickness.Right, p.m_HeaderSeparatorColor);
					bottom = new cLine(p.m_HeaderBottomLineThickness.Bottom, p.m_HeaderBottomLineColor);
					fill = p.m_HeaderBackGround;
				}
				else if (nStyle == 41 || nStyle == 42)
				{
					top = (nStyle == 41 && cell.m_bSpanSub && !cell.m_bSub) ? cLine.None : groupTop;
					bottom = bSpanEnd ? groupBottom : rowLine;
					if (bSubtitleCell)
						fill = p.m_SubtitleGroupBackground;
				}
				else if (nStyle == 15)
				{
					top = subTop;
					bottom = bSpanEnd ? subBottom : rowLine;
					if (bSubtitleCell)
						fill = p.m_SubtitleBackground;
				}
				else if (nStyle == 14)
				{
					bottom = subBottom;
					if (bSubtitleCell)
						fill = p.m_SubtitleBackground;
				}
				else if (nStyle >= 38 && nStyle <= 40)
				{
					bottom = groupBottom;
					if (bSubtitleCell)
						fill = p.m_SubtitleBackground;
				}
				else
				{
					// Article cells; with two rows per article the first row ends on the _2nd row line
					// and the second row is divided by the _2nd separators.
					if (cell.m_b2ndRow)
						separator = new cLine(p.m_ContentsSeparatorThickness_2nd.Right, p.m_ContentsSeparatorColor_2nd);
					else if (p.isArticleCell2nd)
						bottom = new cLine(p.m_ContentsRowLineThickness_2nd.Bottom, p.m_ContentsRowLineColor_2nd);
					if (cell.m_bHighlight)
						fill = p.m_ContentsHighlightBackGround;
				}

				if (cell.m_bHideBottomLine)
					bottom = cLine.None;
				if (nRow == 0)
					top = new cLine(p.m_TableBorderThickness.Top, p.m_TableBorderColor);
				if (bLastRow && nStyle <= count_borderfill)
					bottom = new cLine(p.m_TableBorderThickness.Bottom, p.m_TableBorderColor);

				return gen.BorderFillId(bFirstCell ? tableLeft : separator, bLastCell ? tableRight : separator, top, bottom, fill);
			}

			public class cHMLRow
			{
				public int Height;
				public bool m_bHeader;
				public List<cHMLCell> m_vtCell = new List<cHMLCell>();
				private cHMLTable m_table;

				public cHMLRow(int _Height, bool bHeader, cHMLTable table)
				{
					Height = _Height;
					m_bHeader = bHeader;
					m_table = table;
				}

				/// <summary>
				/// A text cell. size is in points, nAlign 0 left, 1 centre, 2 right. A full-row cell
				/// runs across the table. bHighlight fills it with the highlight background; b2ndRow
				/// marks the second row of a two-row article.
				/// </summary>
				public void AddCell(int Width, string s, double size, string font, byte R, byte G, byte B, int nAlign, bool bBold, bool bFullRow, int nFill, bool bHighlight, bool b2ndRow)
				{
					cHMLCell cell = new cHMLCell();
					cell.Width = bFullRow ? m_table.Width : Width;
					cell.m_string = s;
					cell.m_size = size;
					cell.m_font = font;
					cell.m_Red = R;
					cell.m_Green = G;
					cell.m_Blue = B;
					cell.m_nAlign = nAlign;
					cell.m_bBold = bBold;
					cell.m_bFullRow = bFullRow;
					cell.m_nBorderFill = nFill;
					cell.m_bHighlight = bHighlight;
					cell.m_b2ndRow = b2ndRow;
					m_vtCell.Add(cell);
				}

				/// <summary>
				/// A logo cell. The logo box is given on the contents table's 1000-unit grid; fill mode
				/// "1" (Stretch.Fill) fills it, any other keeps the logo's proportions inside it.
				/// </summary>
				public void AddLogoImage(int Width, int LogoWidth, int LogoHeight, string strFillMode, HorizontalAlignment hAlign, VerticalAlignment vAlign, string strLogoPath)
				{
					cHMLCell cell = new cHMLCell();
					cell.Width = Width;
					cell.m_nBorderFill = 8;
					cell.m_nLogoWidth = LogoWidth;
					cell.m_nLogoHeight = LogoHeight;
					cell.m_strLogoFillMode = strFillMode;
					cell.m_nAlign = hAlign == HorizontalAlignment.Right ? 2 : (hAlign == HorizontalAlignment.Left ? 0 : 1);
					cell.m_nVAlign = vAlign == VerticalAlignment.Top ? 0 : (vAlign == VerticalAlignment.Bottom ? 2 : 1);
					cell.m_strLogoPath = strLogoPath;
					// The logo takes the style of the article cell before it, so the row keeps one look.
					if (m_vtCell.Count > 0)
					{
						cell.m_nBorderFill = m_vtCell[m_vtCell.Count - 1].m_nBorderFill;
						cell.m_bHighlight = m_vtCell[m_vtCell.Count - 1].m_bHighlight;
						cell.m_b2ndRow = m_vtCell[m_vtCell.Count - 1].m_b2ndRow;
					}
					m_vtCell.Add(cell);
				}

				public class cHMLCell
				{
					public int Width;
					public string m_string = "";
					public double m_size = 10;
					public string m_font = DEFAULT_FONT;
					public byte m_Red;
					public byte m_Green;
					public byte m_Blue;
					public int m_nAlign;
					public int m_nVAlign = 1;
					public bool m_bBold;
					public bool m_bFullRow;
					public int m_nBorderFill;
					public bool m_bHighlight;
					public bool m_b2ndRow;
					/// <summary>
					/// Set on a spanned subtitle cell and on the cells of the last row of its span;
					/// their bottom line closes the span.
					/// </summary>
					public bool m_bSpanSub;
					/// <summary>
					/// The cell holding a spanned subtitle.
					/// </summary>
					public bool m_bSub;
					/// <summary>
					/// A cell covered by a row span above it; it is not written.
					/// </summary>
					public bool m_bPass;
					public bool m_bHideBottomLine;
					public int m_Rowspan = 1;

					public string m_strLogoPath = "";
					public int m_nLogoWidth;
					public int m_nLogoHeight;
					public string m_strLogoFillMode = "";

					internal void WriteLogo(HMLGenerator gen, StringBuilder sb, cHMLPage page)
					{
						double dWidthRate = page.m_nWidth / 1000.0;
						double dHeightRate = (page.m_bRotate ? page.m_nWidth : page.m_nHeight) / 1000.0;
						int w = (int)(m_nLogoWidth * dWidthRate);
						int h = (int)(m_nLogoHeight * dHeightRate);
						int orgW = 0, orgH = 0;
						using (System.Drawing.Image img = System.Drawing.Image.FromFile(m_strLogoPath))
						{
							orgW = img.Width;
							orgH = img.Height;
						}
						if (m_strLogoFillMode != "1" && orgW > 0 && orgH > 0)
						{
							double ratio = Math.Min((double)w / orgW, (double)h / orgH);
							w = (int)(orgW * ratio);
							h = (int)(orgH * ratio);
						}
						w = Math.Max(w, 1);
						h = Math.Max(h, 1);

						sb.AppendFormat("<P ParaShape=\"{0}\" Style=\"0\"><TEXT CharShape=\"0\"><PICTURE Reverse=\"false\">", gen.ParaShapeId(m_nAlign, 0, 0));
						sb.AppendFormat("<SHAPEOBJECT InstId=\"{0}\" Lock=\"false\" NumberingType=\"Figure\" TextFlow=\"BothSides\" TextWrap=\"TopAndBottom\" ZOrder=\"{1}\">", gen.NextInstId(), gen.NextZOrder());
						sb.AppendFormat("<SIZE Height=\"{0}\" HeightRelTo=\"Absolute\" Protect=\"false\" Width=\"{1}\" WidthRelTo=\"Absolute\"/>", h, w);
						sb.Append("<POSITION AffectLSpacing=\"false\" AllowOverlap=\"false\" FlowWithText=\"true\" HoldAnchorAndSO=\"false\" HorzAlign=\"Left\" HorzOffset=\"0\" HorzRelTo=\"Para\" TreatAsChar=\"true\" VertAlign=\"Top\" VertOffset=\"0\" VertRelTo=\"Para\"/>");
						sb.Append("<OUTSIDEMARGIN Bottom=\"0\" Left=\"0\" Right=\"0\" Top=\"0\"/></SHAPEOBJECT>");
						AppendShapeComponent(sb, gen, w, h, 0, "");
						string ext = Path.GetExtension(m_strLogoPath).TrimStart('.');
						AppendImage(sb, gen, w, h, false, orgW, orgH, m_strLogoPath, ext == "" ? "png" : ext);
						sb.Append("</PICTURE><CHAR/></TEXT></P>");
					}
				}
			}
		}
	}
}
