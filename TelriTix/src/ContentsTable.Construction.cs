/*
 * Holds a contents table's default layout settings and the code that sets up its working folders,
 * copies its settings into another table, and saves it. The constructor builds a folder named by
 * TableID under window.li.strTempPath, with an Image subfolder, and links colScrap to the window's
 * scrap collection. CopyToNewTable pushes this table's background panels, header and cell
 * templates and style values into a target table, and copies panel images into the target's Image
 * folder. SaveToFile writes XML through SaveToXMLFile into the working folder, then zips that
 * whole folder into a .taz file under window.li.strTablePath. Both later methods read
 * CurTableFolder, which the constructor sets.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;

namespace TelriTix
{
    public partial class ContentsTable : INotifyPropertyChanged
    {
        //기본 변수
        bool _IsUserMakeTable = true;
        /// <summary>
        /// Default name. The constructor replaces it only when given a non-empty name, so passing
        /// "" keeps this value.
        /// </summary>
        string _Name = "기본 양식";
        /// <summary>
        /// Each instance starts with a fresh identifier from Util.MakeGUID. The constructor keeps
        /// it when the id passed in is "". This id names the working folder and both saved files,
        /// the .tab and the .taz.
        /// </summary>
        string _TableID = new Util().MakeGUID();


        // 테이블 파일 임시 폴더
        public string strSaveFolder = "";
        /// <summary>
        /// Working folder of this table, set by the constructor to the temp path joined with
        /// TableID. CopyToNewTable reads panel images from its Image subfolder, and SaveToFile zips
        /// it whenever it is non-empty.
        /// </summary>
        public string CurTableFolder = "";

        //List Item
        public List<UserItem> lt_user_items = new List<UserItem>();

        //MainTitle
        List<ContentsTableBackgroundPanel> _listBackPanel = new List<ContentsTableBackgroundPanel>();
        string _MainTitleText = "오늘의 주요기사";
        /// <summary>
        /// Bold 40-point default title font. The Date, Subtitle, SubtitleGroup and PageNumber fonts
        /// below follow the same pattern at 25 or 22 points.
        /// </summary>
        System.Drawing.Font _MainTitleFont = new System.Drawing.Font(new System.Drawing.FontFamily("맑은 고딕"), 40, System.Drawing.FontStyle.Bold);
        System.Windows.Media.Color _MainTitleFontColor = System.Windows.Media.Colors.Black;
        /// <summary>
        /// Text decoration is kept as a string code, with "0" as the default. The Date block uses
        /// the same form.
        /// </summary>
        string _MainTitleTxtDeco = "0";
        System.Windows.TextAlignment _MainTitleTextAlign = TextAlignment.Center;
        VerticalAlignment _MainTitleTextVAlign = VerticalAlignment.Center;
        Thickness _MainTitleMargin = new Thickness(0, 0, 0, 0);
        HorizontalAlignment _MainTitleHAlign = HorizontalAlignment.Center;
        VerticalAlignment _MainTitleVAlign = VerticalAlignment.Center;
        /// <summary>
        /// 70 matches the height of _MainTitleSize (800 by 70). CopyToNewTable copies the two
        /// values separately, so this file never derives one from the other.
        /// </summary>
        double _MainTitleHeight = 70;
        Size _MainTitleSize = new Size(800, 70);
        /// <summary>
        /// All four sides are zero, so the default underline has no width.
        /// </summary>
        Thickness _MainTitleUnderLineThickness = new Thickness(0, 0, 0, 0);
        System.Windows.Media.Color _MainTitleUnderLineColor = System.Windows.Media.Colors.Black;
        /// <summary>
        /// Defaults to true. CopyToNewTable copies it unchanged, as it does the matching flags for
        /// Date and Header.
        /// </summary>
        bool _MainTitleFirstPageOnly = true;



        //Date
        string _DateFormat = "%%YYYY%%년 %%MM%%월 %%DD%%일 (%%WK%%)";
        System.Drawing.Font _DateFont = new System.Drawing.Font(new System.Drawing.FontFamily("맑은 고딕"), 25, System.Drawing.FontStyle.Bold);
        System.Windows.Media.Color _DateFontColor = System.Windows.Media.Colors.Black;
        string _DateTxtDeco = "0";
        /// <summary>
        /// Only the right side is set, to 80. The horizontal and text alignments below both default
        /// to Right.
        /// </summary>
        Thickness _DateMargin = new Thickness(0, 0, 80, 0);
        HorizontalAlignment _DateHAlign = HorizontalAlignment.Right;
        VerticalAlignment _DateVAlign = VerticalAlignment.Center;
        TextAlignment _DateTextAlign = TextAlignment.Right;
        VerticalAlignment _DateTextVAlign = VerticalAlignment.Center;
        double _DateHeight = 50;
        /// <summary>
        /// The date box defaults to 500 by 50, and its height equals _DateHeight.
        /// </summary>
        Size _DateSize = new Size(500, 50);
        Thickness _DateUnderLineThickness = new Thickness(0, 0, 0, 0);
        System.Windows.Media.Color _DateUnderLineColor = System.Windows.Media.Colors.Black;
        bool _DateFirstPageOnly = true;



        //Table
        Thickness _TableMargin = new Thickness(50, 30, 50, 30);
        /// <summary>
        /// Uniform 3-unit border on all four sides.
        /// </summary>
        Thickness _TableBorderThickness = new Thickness(3, 3, 3, 3);
        System.Windows.Media.Color _TableBorderColor = System.Windows.Media.Colors.Black;



        //Header
        ObservableCollection<ContentsTableColumnHeader> _listHeader = new ObservableCollection<ContentsTableColumnHeader>();
        System.Windows.Media.Color _HeaderBackGroundColor = System.Windows.Media.Colors.White;
        /// <summary>
        /// Only the bottom side (2) is set. _HeaderSeparatorThickness below sets only the right
        /// side (1).
        /// </summary>
        Thickness _HeaderBottomLineThickness = new Thickness(0, 0, 0, 2);
        System.Windows.Media.Color _HeaderBottomLineColor = System.Windows.Media.Colors.Black;
        Thickness _HeaderSeparatorThickness = new Thickness(0, 0, 1, 0);
        System.Windows.Media.Color _HeaderSeparatorColor = System.Windows.Media.Colors.Black;
        double _HeaderHeight = 35;
        bool _HeaderVisible = true;
        bool _HeaderFirstPageOnly = true;



        //Subtitle
        ObservableCollection<ContentsTableSubTitle> _listSub = new ObservableCollection<ContentsTableSubTitle>();

        //SubTitle
        string _SubtitleFormat = "[ %%Subtitle%% ]";
        /// <summary>
        /// The subtitle format above wraps the %%Subtitle%% token in square brackets. Its font is
        /// bold at 22 points.
        /// </summary>
        System.Drawing.Font _SubtitleFont = new System.Drawing.Font(new System.Drawing.FontFamily("맑은 고딕"), 22, System.Drawing.FontStyle.Bold);
        System.Windows.Media.Color _SubtitleFontColor = System.Windows.Media.Colors.Black;
        Thickness _SubtitleMargin = new Thickness(2, 0, 0, 0);
        VerticalAlignment _SubtitleVAlign = VerticalAlignment.Center;
        System.Windows.Media.Color _SubtitleBackGroundColor = System.Windows.Media.Colors.White;
        Thickness _SubtitleBottomLineThickness = new Thickness(0, 0, 0, 1);
        System.Windows.Media.Color _SubtitleBottomLineColor = System.Windows.Media.Colors.Black;
        Thickness _SubtitleTopLineThickness = new Thickness(0, 0, 0, 0);
        System.Windows.Media.Color _SubtitleTopLineColor = System.Windows.Media.Colors.Black;
        double _SubtitleHeight = 35;
        /// <summary>
        /// String form of the subtitle image settings. CopyToNewTable moves only this string,
        /// through SubtitleImageDicString, and never writes _dicSubtitleImage directly.
        /// </summary>
        string _SubtitleImageDicString = "";
        /// <summary>
        /// Starts empty, with string keys and string values.
        /// </summary>
        Dictionary<string, string> _dicSubtitleImage = new Dictionary<string, string>();

        //SubTitle Group
        string _SubtitleGroupFormat = "";
        /// <summary>
        /// Unlike the subtitle format, the group format defaults to "". The other group defaults
        /// repeat the subtitle values one for one.
        /// </summary>
        System.Drawing.Font _SubtitleGroupFont = new System.Drawing.Font(new System.Drawing.FontFamily("맑은 고딕"), 22, System.Drawing.FontStyle.Bold);
        System.Windows.Media.Color _SubtitleGroupFontColor = System.Windows.Media.Colors.Black;
        Thickness _SubtitleGroupMargin = new Thickness(2, 0, 0, 0);
        VerticalAlignment _SubtitleGroupVAlign = VerticalAlignment.Center;
        System.Windows.Media.Color _SubtitleGroupBackGroundColor = System.Windows.Media.Colors.White;
        Thickness _SubtitleGroupBottomLineThickness = new Thickness(0, 0, 0, 1);
        System.Windows.Media.Color _SubtitleGroupBottomLineColor = System.Windows.Media.Colors.Black;
        Thickness _SubtitleGroupTopLineThickness = new Thickness(0, 0, 0, 0);
        System.Windows.Media.Color _SubtitleGroupTopLineColor = System.Windows.Media.Colors.Black;


        //Article
        ObservableCollection<ContentsTableArticleCell> _listArticleCell = new ObservableCollection<ContentsTableArticleCell>();
        /// <summary>
        /// Second set of article cell templates. CopyToNewTable rebuilds the target's copy from the
        /// first set whenever this set is empty or its count differs from the first set's.
        /// </summary>
        ObservableCollection<ContentsTableArticleCell> _listArticleCell2nd = new ObservableCollection<ContentsTableArticleCell>();
        System.Windows.Media.Color _ContentsBackGroundColor = System.Windows.Media.Colors.White;
        Thickness _ContentsRowLineThickness = new Thickness(0, 0, 0, 1);
        System.Windows.Media.Color _ContentsRowLineColor = System.Windows.Media.Colors.Black;
        Thickness _ContentsSeparatorThickness = new Thickness(0, 0, 1, 0);
        System.Windows.Media.Color _ContentsSeparatorColor = System.Windows.Media.Colors.Black;
        /// <summary>
        /// The second set's row line and separator default to zero on every side, where the first
        /// set has a 1-unit bottom row line and a 1-unit right separator.
        /// </summary>
        Thickness _ContentsRowLineThickness2nd = new Thickness(0, 0, 0, 0);
        System.Windows.Media.Color _ContentsRowLineColor2nd = System.Windows.Media.Colors.Black;
        Thickness _ContentsSeparatorThickness2nd = new Thickness(0, 0, 0, 0);
        System.Windows.Media.Color _ContentsSeparatorColor2nd = System.Windows.Media.Colors.Black;
        double _ContentsHeight = 30;
        int _ContentsMaxLine = 1;
        /// <summary>
        /// The logo size, 110 wide by 20 high, is stored as ints, while the row heights here are
        /// doubles.
        /// </summary>
        int _MediaLogoHeight = 20;
        int _MediaLogoWidth = 110;
        System.Windows.Media.Stretch _LogoFillMode = System.Windows.Media.Stretch.Fill;
        bool _EnableContentsHighlightText = true;
        System.Windows.Media.Color _ContentsHighlightTextColor = System.Windows.Media.Colors.Red;
        /// <summary>
        /// Color.FromRgb gives an opaque light gray (220,220,220) for highlighted contents, next to
        /// red highlight text. Text highlighting is on by default.
        /// </summary>
        System.Windows.Media.Color _ContentsHighlightBackgroundColor = System.Windows.Media.Color.FromRgb(220, 220, 220);

        //PageNumber
        string _PageNumberFormat = "%%CUR_PAGE%% / %%TOTAL_PAGE%%";
        System.Drawing.Font _PageNumberFont = new System.Drawing.Font(new System.Drawing.FontFamily("맑은 고딕"), 22, System.Drawing.FontStyle.Bold);
        System.Windows.Media.Color _PageNumberFontColor = System.Windows.Media.Colors.Black;
        /// <summary>
        /// The bottom margin of 20 pairs with the Bottom vertical alignment below.
        /// </summary>
        Thickness _PageNumberMargin = new Thickness(0, 0, 0, 20);
        HorizontalAlignment _PageNumberHAlign = HorizontalAlignment.Center;
        VerticalAlignment _PageNumberVAlign = VerticalAlignment.Bottom;
        bool _PageNumberVisible = true;


        //Runtime Variables
        public ObservableCollection<FennevelArticle> colScrap = new ObservableCollection<FennevelArticle>();
        /// <summary>
        /// Pages built at runtime. This file only creates the empty collection, and CopyToNewTable
        /// does not touch it.
        /// </summary>
        public ObservableCollection<ContentsTablePage> colTablePage = new ObservableCollection<ContentsTablePage>();
        

        //Assign NewTable
        public ContentsTable(MainWindow _window, string _id, string _name)
        {
            // Assigned first because the folder path and the scrap link below both read through
            // window. A null _window fails at those reads.
            window = _window;

            // Passing "" keeps the GUID made by the field initializer; any other id replaces it
            // through the TableID property.
            if (_id != "")
            {
                TableID = _id;
            }

            if (_name != "")
            {
                _Name = _name;
            }

            // Example: with strTempPath "C:\Temp" and TableID "abc", CurTableFolder becomes
            // "C:\Temp\abc" on Windows.
            CurTableFolder = window.li.strTempPath + System.IO.Path.DirectorySeparatorChar.ToString() + TableID;

            // A reused id keeps its existing folder and images. Directory.CreateDirectory would
            // also succeed on a folder that already exists.
            if (!System.IO.Directory.Exists(CurTableFolder))
            {
                System.IO.Directory.CreateDirectory(CurTableFolder);
            }

            // The Image subfolder holds background panel images, which CopyToNewTable copies
            // between tables by file name.
            if (!System.IO.Directory.Exists(CurTableFolder + System.IO.Path.DirectorySeparatorChar.ToString() + "Image"))
            {
                System.IO.Directory.CreateDirectory(CurTableFolder + System.IO.Path.DirectorySeparatorChar.ToString() + "Image");
            }

            colScrap.Clear();
            // After this line, colScrap refers to the same collection object as
            // window.scrapData.colOnScrapPageArticle, so both see additions and removals made
            // through either one. The Clear above acts only on the field's initial collection
            // before it is replaced.
            colScrap = window.scrapData.colOnScrapPageArticle;
        }

        //Assign New Table From Other Table
        public void CopyToNewTable(ContentsTable _table)
        {

            // Copied images go into the target's own Image subfolder, so the target's constructor
            // must already have created it. If the folder is absent, File.Copy below throws, and
            // the error is only traced.
            string strNewTableFolder = _table.CurTableFolder + System.IO.Path.DirectorySeparatorChar.ToString() + "Image";

            //background
            if (_table._listBackPanel == null)
            {
                // A null panel list on the target is replaced and an existing one is emptied, so
                // the target ends up with exactly this table's panels.
                _table._listBackPanel = new List<ContentsTableBackgroundPanel>();
            }
            else
            {
                _table._listBackPanel.Clear();
            }

            // The source panels are read through the listBackPanel property, while the target is
            // filled through its _listBackPanel field directly.
            foreach (ContentsTableBackgroundPanel oPanel in listBackPanel)
            {
                // Each panel becomes a new object, so changing a target panel's settings later
                // does not change this table's list.
                ContentsTableBackgroundPanel np = new ContentsTableBackgroundPanel();
                np.rtPosition = oPanel.rtPosition;
                np.bIsFirstPageOnly = oPanel.bIsFirstPageOnly;
                np.bIsLastPageOnly = oPanel.bIsLastPageOnly;
                np.strBackImageName = oPanel.strBackImageName;
                np.Contents = oPanel.Contents;
                np.ContentsFont = oPanel.ContentsFont;
                np.ContentsColor = oPanel.ContentsColor;
                np.ContentsAlign = oPanel.ContentsAlign;
                np.PanelBorderThickness = oPanel.PanelBorderThickness;
                np.PanelBorderColor = oPanel.PanelBorderColor;
                np.PanelBackGroundColor = oPanel.PanelBackGroundColor;

                // The panel is added before its image is copied, so the target keeps the panel and
                // its strBackImageName even when the copy fails or is skipped.
                _table._listBackPanel.Add(np);


                //이미지 복사
                if (oPanel.strBackImageName != "")
                {
                    // Example: for the image name "bg.png", the source is
                    // CurTableFolder\Image\bg.png and the destination is the target's
                    // Image\bg.png, with the file name unchanged.
                    string img_file_path = this.CurTableFolder + System.IO.Path.DirectorySeparatorChar.ToString() + "Image" + System.IO.Path.DirectorySeparatorChar.ToString() + oPanel.strBackImageName;
                    string newImagePath = strNewTableFolder + System.IO.Path.DirectorySeparatorChar.ToString() + oPanel.strBackImageName;

                    // When the source file is missing, the copy is skipped and nothing is
                    // reported.
                    if (System.IO.File.Exists(img_file_path))
                    {
                        try
                        {
                            // The third argument, true, overwrites a file of the same name in the
                            // target's folder.
                            System.IO.File.Copy(img_file_path, newImagePath, true);
                        }
                        catch (Exception e)
                        {
                            // Copy errors go only to trace output, and the loop carries on with
                            // the next panel.
                            Trace.WriteLine(e.Message);
                        }
                    }
                }

            }

            // Settings are assigned through the target's properties. Thickness, Color, Size and
            // the alignment enums are value types, so the target receives its own copies of them.
            _table.MainTitleText = this.MainTitleText;
            _table.MainTitleFont = this.MainTitleFont;
            _table.MainTitleFontColor = this.MainTitleFontColor;
            _table.MainTitleTxtDeco = this.MainTitleTxtDeco;
            _table.MainTitleTextAlign = this.MainTitleTextAlign;
            _table.MainTitleTextVAlign = this.MainTitleTextVAlign;
            _table.MainTitleMargin = this.MainTitleMargin;
            _table.MainTitleHAlign = this.MainTitleHAlign;
            _table.MainTitleVAlign = this.MainTitleVAlign;
            _table.MainTitleHeight = this.MainTitleHeight;
            _table.MainTitleSize = this.MainTitleSize;
            _table.MainTitleUnderLineThickness = this.MainTitleUnderLineThickness;
            _table.MainTitleUnderLineColor = this.MainTitleUnderLineColor;
            _table.MainTitleFirstPageOnly = this.MainTitleFirstPageOnly;

            _table.DateFormat = this.DateFormat;
            _table.DateFont = this.DateFont;
            _table.DateFontColor = this.DateFontColor;
            _table.DateTxtDeco = this.DateTxtDeco;
            _table.DateTextAlign = this.DateTextAlign;
            _table.DateTextVAlign = this.DateTextVAlign;
            _table.DateMargin = this.DateMargin;
            _table.DateHAlign = this.DateHAlign;
            _table.DateVAlign = this.DateVAlign;
            _table.DateHeight = this.DateHeight;
            _table.DateSize = this.DateSize;
            _table.DateUnderLineThickness = this.DateUnderLineThickness;
            _table.DateUnderLineColor = this.DateUnderLineColor;
            _table.DateFirstPageOnly = this.DateFirstPageOnly;
            _table.DateArea = this.DateArea;

            _table.TableMargin = this.TableMargin;
            _table.TableBorderThickness = this.TableBorderThickness;
            _table.TableBorderColor = this.TableBorderColor;

            _table.ArticleCell2ndVisible = this.ArticleCell2ndVisible;



            // Header
            if (_table._listHeader == null)
            {
                // The header list uses the same null-or-clear step as the panels. Its entries are
                // then rebuilt from this.colHeader.
                _table._listHeader = new ObservableCollection<ContentsTableColumnHeader>();
            }
            else
            {
                _table._listHeader.Clear();
            }

            foreach (ContentsTableColumnHeader oH in this.colHeader)
            {
                // The constructor takes text, width, font and nType. The remaining header settings
                // are assigned afterwards, one by one.
                ContentsTableColumnHeader nH = new ContentsTableColumnHeader(oH.HeaderText, oH.HeaderWidth, oH.HeaderFont, oH.nType);
                nH.HeaderFontColor = oH.HeaderFontColor;
                nH.HeaderMargin = oH.HeaderMargin;
                nH.HeaderHAlign = oH.HeaderHAlign;
                nH.HeaderVAlign = oH.HeaderVAlign;
                nH.HeaderHide = oH.HeaderHide;

                _table._listHeader.Add(nH);
            }

            _table.HeaderBackGroundColor = this.HeaderBackGroundColor;
            _table.HeaderBottomLineThickness = this.HeaderBottomLineThickness;
            _table.HeaderBottomLineColor = this.HeaderBottomLineColor;
            _table.HeaderSeparatorThickness = this.HeaderSeparatorThickness;
            _table.HeaderSeparatorColor = this.HeaderSeparatorColor;
            _table.HeaderHeight = this.HeaderHeight;
            _table.HeaderVisible = this.HeaderVisible;
            _table.HeaderFirstPageOnly = this.HeaderFirstPageOnly;


            //Subtitle
            _table.SubtitleFormat = this.SubtitleFormat;
            _table.SubtitleFont = this.SubtitleFont;
            _table.SubtitleFontColor = this.SubtitleFontColor;
            _table.SubtitleMargin = this.SubtitleMargin;
            _table.SubtitleHAlign = this.SubtitleHAlign;
            _table.SubtitleVAlign = this.SubtitleVAlign;
            _table.SubtitleBackGroundColor = this.SubtitleBackGroundColor;
            _table.SubtitleBottomLineThickness = this.SubtitleBottomLineThickness;
            _table.SubtitleBottomLineColor = this.SubtitleBottomLineColor;
            _table.SubtitleTopLineThickness = this.SubtitleTopLineThickness;
            _table.SubtitleTopLineColor = this.SubtitleTopLineColor;
            _table.SubtitleHeight = this.SubtitleHeight;
            // This writes the target's backing field directly, so no property setter runs for this
            // value. The group flag further down does the same.
            _table._EnableSpanSubtitle = this.EnableSpanSubtitle;
            // Only the string form is copied, not the dictionary.
            _table.SubtitleImageDicString = this.SubtitleImageDicString;


            _table.SubtitleGroupFormat = this.SubtitleGroupFormat;
            _table.SubtitleGroupFont = this.SubtitleGroupFont;
            _table.SubtitleGroupFontColor = this.SubtitleGroupFontColor;
            _table.SubtitleGroupMargin = this.SubtitleGroupMargin;
            _table.SubtitleGroupHAlign = this.SubtitleGroupHAlign;
            _table.SubtitleGroupVAlign = this.SubtitleGroupVAlign;
            _table.SubtitleGroupBackGroundColor = this.SubtitleGroupBackGroundColor;
            _table.SubtitleGroupBottomLineThickness = this.SubtitleGroupBottomLineThickness;
            _table.SubtitleGroupBottomLineColor = this.SubtitleGroupBottomLineColor;
            _table.SubtitleGroupTopLineThickness = this.SubtitleGroupTopLineThickness;
            _table.SubtitleGroupTopLineColor = this.SubtitleGroupTopLineColor;
            _table.SubtitleGroupHeight = this.SubtitleGroupHeight;
            _table._EnableSpanSubtitleGroup = this.EnableSpanSubtitleGroup;



            // Only _listArticleCell is tested for null. The two cell lists are then either
            // recreated together or cleared together.
            if (_table._listArticleCell == null)
            {
                _table._listArticleCell = new ObservableCollection<ContentsTableArticleCell>();
                _table._listArticleCell2nd = new ObservableCollection<ContentsTableArticleCell>();
            }
            else
            {
                _table._listArticleCell.Clear();
                _table._listArticleCell2nd.Clear();
            }

            foreach (ContentsTableArticleCell oCell in this.colArticleCell)
            {
                // The constructor receives format, width and font. Color, margin, alignments and
                // the hide flag are set afterwards, as for the second set below.
                ContentsTableArticleCell nCell = new ContentsTableArticleCell(oCell.CellTextFormat, oCell.CellWidth, oCell.CellFont);
                nCell.CellTextColor = oCell.CellTextColor;
                nCell.CellMargin = oCell.CellMargin;
                nCell.CellHAlign = oCell.CellHAlign;
                nCell.CellVAlign = oCell.CellVAlign;
                nCell.CellTextAlign = oCell.CellTextAlign;
                nCell.CellHide = oCell.CellHide;

                _table._listArticleCell.Add(nCell);
            }

            // Contents styling, including the second set's row lines and the media logo options,
            // is copied value by value.
            _table.ContentsBackGroundColor = this.ContentsBackGroundColor;
            _table.ContentsRowLineThickness = this.ContentsRowLineThickness;
            _table.ContentsRowLineColor = this.ContentsRowLineColor;
            _table.ContentsSeparatorThickness = this.ContentsSeparatorThickness;
            _table.ContentsSeparatorColor = this.ContentsSeparatorColor;
            _table.ContentsRowLineThickness2nd = this.ContentsRowLineThickness2nd;
            _table.ContentsRowLineColor2nd = this.ContentsRowLineColor2nd;
            _table.ContentsSeparatorThickness2nd = this.ContentsSeparatorThickness2nd;
            _table.ContentsSeparatorColor2nd = this.ContentsSeparatorColor2nd;
            _table.ContentsHeight = this.ContentsHeight;
            _table.ContentsMaxLine = this.ContentsMaxLine;
            _table.UseMediaLogo = this.UseMediaLogo;
            _table.MediaLogoHeight = this.MediaLogoHeight;
            _table.MediaLogoWidth = this.MediaLogoWidth;
            _table.LogoFillMode = this.LogoFillMode;
            _table.EnableMediaSort = this.EnableMediaSort;
            _table.EnableSameMediaHide = this.EnableSameMediaHide;
            _table.EnableSameMediaBottomLineHide = this.EnableSameMediaBottomLineHide;
            _table.EnableContentsHighlightText = this.EnableContentsHighlightText;
            _table.ContentsHighlightTextColor = this.ContentsHighlightTextColor;
            _table.EnableContentsHighlightBackground = this.EnableContentsHighlightBackground;
            _table.ContentsHighlightBackgroundColor = this.ContentsHighlightBackgroundColor;

            // Example: with 4 first-set cells and 3 second-set cells the counts differ, so the
            // target's second set is built from the 4 first-set cells. With 4 and 4, the second
            // set is copied unchanged. Either way, the target's two sets end up the same length.
            if (this.colArticleCell2nd.Count == 0 || this.colArticleCell2nd.Count != this.colArticleCell.Count)
            {
                _table._listArticleCell2nd.Clear();

                foreach (ContentsTableArticleCell oCell2 in this.colArticleCell)
                {
                    ContentsTableArticleCell nCell2 = new ContentsTableArticleCell(oCell2.CellTextFormat, oCell2.CellWidth, oCell2.CellFont);
                    nCell2.CellTextColor = oCell2.CellTextColor;
                    nCell2.CellMargin = oCell2.CellMargin;
                    nCell2.CellHAlign = oCell2.CellHAlign;
                    nCell2.CellVAlign = oCell2.CellVAlign;
                    nCell2.CellTextAlign = oCell2.CellTextAlign;
                    nCell2.CellHide = oCell2.CellHide;

                    _table._listArticleCell2nd.Add(nCell2);
                }
            }
            else
            {
                // The counts match, so each second-set cell is cloned the same way as the first
                // set.
                foreach (ContentsTableArticleCell oCell2 in this.colArticleCell2nd)
                {
                    ContentsTableArticleCell nCell2 = new ContentsTableArticleCell(oCell2.CellTextFormat, oCell2.CellWidth, oCell2.CellFont);
                    nCell2.CellTextColor = oCell2.CellTextColor;
                    nCell2.CellMargin = oCell2.CellMargin;
                    nCell2.CellHAlign = oCell2.CellHAlign;
                    nCell2.CellVAlign = oCell2.CellVAlign;
                    nCell2.CellTextAlign = oCell2.CellTextAlign;
                    nCell2.CellHide = oCell2.CellHide;

                    _table._listArticleCell2nd.Add(nCell2);
                }
            }


            // The page number settings are copied last. They do not depend on the cell lists.
            _table.PageNumberFormat = this.PageNumberFormat;
            _table.PageNumberFont = this.PageNumberFont;
            _table.PageNumberFontColor = this.PageNumberFontColor;
            _table.PageNumberMargin = this.PageNumberMargin;
            _table.PageNumberHAlign = this.PageNumberHAlign;
            _table.PageNumberVAlign = this.PageNumberVAlign;
            _table.PageNumberVisible = this.PageNumberVisible;
        }

        //Save File
        public void SaveToFile()
        {

            // Example: TableID "abc" gives "abc.taz" for the archive and "abc.tab" for the XML
            // file.
            string filetabName = TableID + ".taz";
            string filexmlName = TableID + ".tab";

            string newtableFolder;
            string newtableFolderTable;


            // Fallback working folder, named by a new GUID under the temp path. It is used only
            // when CurTableFolder is "".
            newtableFolder = window.li.strTempPath + System.IO.Path.DirectorySeparatorChar.ToString() + new Util().MakeGUID();
            if(this.CurTableFolder != "")
            {
                newtableFolder = this.CurTableFolder;
            }


            // Both the folder and its Image subfolder are created if absent, because SaveToXMLFile
            // writes into this folder.
            if (!System.IO.Directory.Exists(newtableFolder))
            {
                System.IO.Directory.CreateDirectory(newtableFolder);
            }

            if (!System.IO.Directory.Exists(newtableFolder + System.IO.Path.DirectorySeparatorChar.ToString() + "Image"))
            {
                System.IO.Directory.CreateDirectory(newtableFolder + System.IO.Path.DirectorySeparatorChar.ToString() + "Image");
            }



            // The archive goes into strTablePath joined with window.ui.strID. Every table saved
            // under the same ui.strID shares this folder.
            newtableFolderTable = window.li.strTablePath + System.IO.Path.DirectorySeparatorChar.ToString() + window.ui.strID;





            if (!System.IO.Directory.Exists(newtableFolderTable))
            {
                System.IO.Directory.CreateDirectory(newtableFolderTable);
            }

            // The XML is written inside the working folder, so it goes into the archive alongside
            // the Image subfolder.
            SaveToXMLFile(newtableFolder + System.IO.Path.DirectorySeparatorChar.ToString() + filexmlName);


            //XML 파일이 있을 때만 저장
            if (System.IO.File.Exists(newtableFolder + System.IO.Path.DirectorySeparatorChar.ToString() + filexmlName))
            {
                // The archive is built only when the .tab file exists, and the using block
                // disposes the ZipFile after Save returns.
                using (Ionic.Zip.ZipFile zip = new Ionic.Zip.ZipFile())
                {
                    // AddDirectory takes everything in the working folder, including the .tab
                    // file, the Image subfolder and any other files left there.
                    zip.AddDirectory(newtableFolder);
                    // The archive is saved as TableID.taz in the destination folder.
                    zip.Save(newtableFolderTable + System.IO.Path.DirectorySeparatorChar.ToString() + filetabName);
                }
            }
        }


    }

}
