/*
 * Holds the layout settings of a contents table as bindable properties: page title, date, column
 * headers, subtitle and subtitle-group rows, article cells, media logo, highlighting and page
 * number. Nearly every setter stores the value in its backing field and then raises
 * PropertyChanged through OnPropertyChanged, so listeners bound to this object can refresh;
 * setting Name also calls SaveToFile. EnableSpanSubtitleGroup and EnableSpanSubtitle also reshape
 * the columns: they insert or remove a leading header and article cell in colHeader and
 * colArticleCell and split or return width with the last column. That relies on the two
 * collections being index-aligned. SubtitleImageDicString parses a delimited string into a private
 * lookup that GetSubtitleImage reads.
 */
using System.Windows.Media;
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;
using System.Windows.Interop;
using System;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Xps.Packaging;
using System.Windows.Xps;
using System.Windows.Documents;
using DevExpress.Xpf.Core;
using System.Windows.Shell;

namespace TelriTix
{
    public partial class ContentsTable : INotifyPropertyChanged
    {
        private MainWindow window;

        /// <summary>
        /// Raised by OnPropertyChanged after a setter has stored its new value; it stays null until
        /// some listener subscribes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Public, so code outside the setters can also raise a change notice under any name,
        /// including a name that matches no property here.
        /// </summary>
        public void OnPropertyChanged(string id)
        {
            // The null check skips raising when nobody has subscribed, since invoking a null
            // delegate would throw NullReferenceException.
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(id));
        }

        // 각 필드에 대한 프로퍼티
        #region 각 필드
        public bool IsUserMakeTable
        {
            get
            {
                return _IsUserMakeTable;
            }
            set
            {
                // Setters in this region never compare against the old value, so assigning the
                // same value again still raises PropertyChanged.
                _IsUserMakeTable = value;
                OnPropertyChanged("IsUserMakeTable");
            }
        }

        private bool _IsDefaultTable;

        public bool IsDefaultTable
        {
            get
            {
                return _IsDefaultTable;
            }
            set
            {
                _IsDefaultTable = value;
                OnPropertyChanged("bIsDefaultTable");
            }
        }

        //contentsTable 이름
        public string Name
        {
            get
            {
                return _Name;
            }

            set
            {
                _Name = value;
                OnPropertyChanged("Name");
                // Every assignment, even one that repeats the current name, saves the table at
                // once by calling SaveToFile after the change notice. No other setter shown here
                // saves, so changes to other settings are not written by their setters.
                SaveToFile();
            }
        }

        // 해당 contentstable의 고유 id
        public string TableID
        {
            get
            {
                // The id is created lazily: the first read while the backing field equals the
                // empty string stores a new value from Util.MakeGUID, and later reads return that
                // same id. Only an exact empty string triggers generation; a null backing field is
                // returned as null.
                if (_TableID == "")
                {
                    _TableID = new Util().MakeGUID();
                }
                return _TableID;
            }
            set
            {
                // An assigned value replaces any generated id; assigning an empty string makes the
                // next read generate a fresh one.
                _TableID = value;
                OnPropertyChanged("TableID");
            }
        }

        private int nSubLineCount;

        // 매체명 표기 옵션
        private MediaTypeName _MediaTypeNameOption;
        public MediaTypeName MediaTypeNameOption
        {
            get
            {
                return _MediaTypeNameOption;
            }
            set
            {
                _MediaTypeNameOption = value;
                OnPropertyChanged("MediaTypeNameOption");
            }
        }

        // 뒷배경에 들어가는 img 리스트
        public List<ContentsTableBackgroundPanel> listBackPanel
        {
            get
            {
                return _listBackPanel;
            }
            // This is a plain List, so adding or removing panels in place raises no notification;
            // only assigning a whole new list through this setter raises PropertyChanged.
            set
            {
                _listBackPanel = value;
                OnPropertyChanged("listBackPanel");
            }
        }

        // 메인 타이틀 text
        public string MainTitleText
        {
            get
            {
                return _MainTitleText;
            }
            set
            {
                _MainTitleText = value;
                OnPropertyChanged("MainTitleText");
            }
        }

        // 메인 타이틀 font
        public System.Drawing.Font MainTitleFont
        {
            // Fonts here are System.Drawing Font objects, while colors, alignments, margins and
            // sizes use WPF types from System.Windows. A Font cannot be edited after creation, so
            // a change of size or style means assigning a new Font; the setter keeps the given
            // instance as is.
            get
            {
                return _MainTitleFont;
            }
            set
            {
                _MainTitleFont = value;
                OnPropertyChanged("MainTitleFont");
            }
        }

        // 메인 타이틀 font color
        public System.Windows.Media.Color MainTitleFontColor
        {
            get
            {
                return _MainTitleFontColor;
            }
            // System.Windows.Media.Color is a struct, so the getter returns a copy; to change the
            // color, assign a whole new Color so that the notice is raised.
            set
            {
                _MainTitleFontColor = value;
                OnPropertyChanged("MainTitleFontColor");
            }
        }

        // 메인 타이틀 문자 스타일
        public string MainTitleTxtDeco
        {
            get
            {
                return _MainTitleTxtDeco;
            }
            set
            {
                _MainTitleTxtDeco = value;
                OnPropertyChanged("MainTitleTxtDeco");
            }
        }

        // 메인 타이틀 text align
        public System.Windows.TextAlignment MainTitleTextAlign
        {
            // TextAlignment is WPF's type for aligning text lines inside their area, whereas the
            // HorizontalAlignment and VerticalAlignment properties below position an element
            // within its parent.
            get
            {
                return _MainTitleTextAlign;
            }
            set
            {
                _MainTitleTextAlign = value;
                OnPropertyChanged("MainTitleTextAlign");
            }
        }

        // 메인 타이틀 text vertical align
        public System.Windows.VerticalAlignment MainTitleTextVAlign
        {
            get
            {
                return _MainTitleTextVAlign;
            }
            set
            {
                _MainTitleTextVAlign = value;
                OnPropertyChanged("MainTitleTextVAlign");
            }
        }

        // 메인 타이틀 margin
        public System.Windows.Thickness MainTitleMargin
        {
            get
            {
                return _MainTitleMargin;
            }
            // Thickness is a struct with Left, Top, Right and Bottom; to change one side, build a
            // new Thickness and assign it, since editing the returned copy does not reach this
            // object.
            set
            {
                _MainTitleMargin = value;
                OnPropertyChanged("MainTitleMargin");
            }
        }

        // 메인 타이틀 horizontal align
        public System.Windows.HorizontalAlignment MainTitleHAlign
        {
            get
            {
                return _MainTitleHAlign;
            }
            set
            {
                _MainTitleHAlign = value;
                OnPropertyChanged("MainTitleHAlign");
            }
        }

        // 메인 타이틀 vertical align
        public System.Windows.VerticalAlignment MainTitleVAlign
        {
            get
            {
                return _MainTitleVAlign;
            }
            set
            {
                _MainTitleVAlign = value;
                OnPropertyChanged("MainTitleVAlign");
            }
        }

        // 메인 타이틀 영역 높이
        public double MainTitleHeight
        {
            get
            {
                return _MainTitleHeight;
            }
            set
            {
                _MainTitleHeight = value;
                OnPropertyChanged("MainTitleHeight");
            }
        }

        // 메인 타이틀 박스 사이즈
        public System.Windows.Size MainTitleSize
        {
            get
            {
                return _MainTitleSize;
            }
            // Size is also a struct, so width and height must be replaced together through this
            // setter.
            set
            {
                _MainTitleSize = value;
                OnPropertyChanged("MainTitleSize");
            }
        }
        public Thickness MainTitleUnderLineThickness
        {
            get
            {
                return _MainTitleUnderLineThickness;
            }
            set
            {
                // Kept as a full Thickness rather than one number, so each side can carry its own
                // line width.
                _MainTitleUnderLineThickness = value;
                OnPropertyChanged("MainTitleUnderLineThickness");
            }
        }

        // 메인 타이틀 하단 라인 색
        public Color MainTitleUnderLineColor
        {
            get
            {
                return _MainTitleUnderLineColor;
            }
            set
            {
                _MainTitleUnderLineColor = value;
                OnPropertyChanged("MainTitleUnderLineColor");
            }
        }

        // 메인 타이틀 첫 페이지에만 표시
        public bool MainTitleFirstPageOnly
        {
            get
            {
                return _MainTitleFirstPageOnly;
            }
            set
            {
                // The flag is only stored and announced here; nothing in this class reads it.
                _MainTitleFirstPageOnly = value;
                OnPropertyChanged("MainTitleFirstPageOnly");
            }
        }

        // 날짜 포맷
        public string DateFormat
        {
            get
            {
                return _DateFormat;
            }
            set
            {
                // Stored as a plain string; nothing here checks that it is a usable date format
                // pattern.
                _DateFormat = value;
                OnPropertyChanged("DateFormat");
            }
        }

        // 날짜 폰트
        public System.Drawing.Font DateFont
        {
            get
            {
                return _DateFont;
            }
            set
            {
                // Same Font handling as MainTitleFont: the instance passed in is kept, not copied.
                _DateFont = value;
                OnPropertyChanged("DateFont");
            }
        }

        // 날짜 폰트 색상
        public System.Windows.Media.Color DateFontColor
        {
            get
            {
                return _DateFontColor;
            }
            set
            {
                _DateFontColor = value;
                OnPropertyChanged("DateFontColor");
            }
        }

        // 텍스트 꾸미기
        public string DateTxtDeco
        {
            get
            {
                return _DateTxtDeco;
            }
            set
            {
                _DateTxtDeco = value;
                OnPropertyChanged("DateTxtDeco");
            }
        }

        // 날짜 마진
        public Thickness DateMargin
        {
            get
            {
                return _DateMargin;
            }
            set
            {
                _DateMargin = value;
                OnPropertyChanged("DateMargin");
            }
        }

        // 날짜 수평배치
        public System.Windows.HorizontalAlignment DateHAlign
        {
            get
            {
                return _DateHAlign;
            }
            set
            {
                // Date placement uses the same split as the main title: HAlign and VAlign place
                // the area, while DateTextAlign and DateTextVAlign align the text inside it.
                _DateHAlign = value;
                OnPropertyChanged("DateHAlign");
            }
        }

        // 날짜 수직배치
        public System.Windows.VerticalAlignment DateVAlign
        {
            get
            {
                return _DateVAlign;
            }
            set
            {
                _DateVAlign = value;
                OnPropertyChanged("DateVAlign");
            }
        }


        // 날짜 수평정렬
        public System.Windows.TextAlignment DateTextAlign
        {
            get
            {
                return _DateTextAlign;
            }
            set
            {
                _DateTextAlign = value;
                OnPropertyChanged("DateTextAlign");
            }
        }


        // 날짜 수직정렬
        public System.Windows.VerticalAlignment DateTextVAlign
        {
            get
            {
                return _DateTextVAlign;
            }
            set
            {
                _DateTextVAlign = value;
                OnPropertyChanged("DateTextVAlign");
            }
        }

        // 날짜 높이
        public double DateHeight
        {
            get
            {
                return _DateHeight;
            }
            set
            {
                _DateHeight = value;
                OnPropertyChanged("DateHeight");
            }
        }


        // 날짜 사이즈
        public System.Windows.Size DateSize
        {
            get
            {
                return _DateSize;
            }
            set
            {
                _DateSize = value;
                OnPropertyChanged("DateSize");
            }
        }

        // 날짜 하단 라인 두께
        public Thickness DateUnderLineThickness
        {
            get
            {
                return _DateUnderLineThickness;
            }
            set
            {
                _DateUnderLineThickness = value;
                OnPropertyChanged("DateUnderLineThickness");
            }
        }

        // 날짜 하단 라인 색
        public Color DateUnderLineColor
        {
            get
            {
                return _DateUnderLineColor;
            }
            set
            {
                _DateUnderLineColor = value;
                OnPropertyChanged("DateUnderLineColor");
            }
        }

        // 날짜 첫 페이지만 표시
        public bool DateFirstPageOnly
        {
            get
            {
                return _DateFirstPageOnly;
            }
            set
            {
                _DateFirstPageOnly = value;
                OnPropertyChanged("DateFirstPageOnly");
            }
        }

        private bool _DateArea;

        // 날짜 영역
        public bool DateArea
        {
            get
            {
                return _DateArea;
            }
            set
            {
                // Only the flag is stored; the date properties above are left untouched when it
                // changes.
                _DateArea = value;
                OnPropertyChanged("DateArea");

            }
        }

        // 표 마진
        public Thickness TableMargin
        {
            get
            {
                return _TableMargin;
            }
            set
            {
                // Margin around the table as a Thickness; replace the whole value to change one
                // side.
                _TableMargin = value;
                OnPropertyChanged("TableMargin");
            }
        }

        // 표 외곽선 두께
        public Thickness TableBorderThickness
        {
            get
            {
                return _TableBorderThickness;
            }
            set
            {
                _TableBorderThickness = value;
                OnPropertyChanged("TableDouLineThickness");
            }
        }

        // 표 외곽선 색
        public Color TableBorderColor
        {
            get
            {
                return _TableBorderColor;
            }
            set
            {
                _TableBorderColor = value;
                OnPropertyChanged("TableBorderColor");
            }
        }

        // 컬럼해더
        public ObservableCollection<ContentsTableColumnHeader> colHeader
        {
            // Headers sit in the same index order as colArticleCell: the EnableSpan setters read
            // colHeader at the index of the last article cell and remove from both collections at
            // the same index, so any other edit must keep the two aligned.
            get
            {
                return _listHeader;
            }
            set
            {
                // A new collection is announced under the name listHeader rather than colHeader,
                // so a listener must watch that name; edits inside the collection are reported
                // instead by ObservableCollection's own CollectionChanged event.
                _listHeader = value;
                OnPropertyChanged("listHeader");
            }
        }

        // 컬럼해더 배경색
        public Color HeaderBackGroundColor
        {
            get
            {
                return _HeaderBackGroundColor;
            }
            set
            {
                _HeaderBackGroundColor = value;
                OnPropertyChanged("HeaderBackGroundColor");
            }
        }
        // 컬럼해더 하단 라인
        public Thickness HeaderBottomLineThickness
        {
            get
            {
                return _HeaderBottomLineThickness;
            }
            set
            {
                // Header line settings come in Thickness and Color pairs; the pair below for
                // separators follows the same pattern.
                _HeaderBottomLineThickness = value;
                OnPropertyChanged("HeaderBottomLineThickness");
            }
        }
        public Color HeaderBottomLineColor
        {
            get
            {
                return _HeaderBottomLineColor;
            }
            set
            {
                _HeaderBottomLineColor = value;
                OnPropertyChanged("HeaderBottomLineColor");
            }
        }


        // 컬럼해더 세퍼레이터
        public Thickness HeaderSeparatorThickness
        {
            get
            {
                return _HeaderSeparatorThickness;
            }
            set
            {
                _HeaderSeparatorThickness = value;
                OnPropertyChanged("HeaderSeparatorThickness");
            }
        }
        public Color HeaderSeparatorColor
        {
            get
            {
                return _HeaderSeparatorColor;
            }
            set
            {
                _HeaderSeparatorColor = value;
                OnPropertyChanged("HeaderSeparatorColor");
            }
        }

        // 컬럼해더 높이
        public double HeaderHeight
        {
            get
            {
                return _HeaderHeight;
            }
            set
            {
                _HeaderHeight = value;
                OnPropertyChanged("HeaderHeight");
            }
        }

        // 컬럼해더 visible
        public bool HeaderVisible
        {
            // Only the flag is stored; colHeader keeps its items whether this is true or false.
            get
            {
                return _HeaderVisible;
            }
            set
            {
                _HeaderVisible = value;
                OnPropertyChanged("HeaderVisible");
            }
        }

        // 컬럼해더 첫 페이지에만 표시
        public bool HeaderFirstPageOnly
        {
            get
            {
                return _HeaderFirstPageOnly;
            }
            set
            {
                _HeaderFirstPageOnly = value;
                OnPropertyChanged("HeaderFirstPageOnly");
            }
        }

        private bool _ArticleCell2ndVisible;

        // 2단 셀 visible
        public bool ArticleCell2ndVisible
        {
            get
            {
                return _ArticleCell2ndVisible;
            }
            // Toggles the flag only; colArticleCell2nd is not altered here.
            set
            {
                _ArticleCell2ndVisible = value;
                OnPropertyChanged("ArticleCell2ndVisible");
            }
        }

        private bool _EnableSpanSubtitleGroup;

        // 대제목 visible
        public bool EnableSpanSubtitleGroup
        {
            get
            {
                return _EnableSpanSubtitleGroup;
            }
            set
            {
                // Setting this flag also reshapes the columns. colArticleCell must be non-null and
                // hold at least one cell, because Last throws on an empty sequence and the header
                // lookup below needs a matching header for the last cell.
                _EnableSpanSubtitleGroup = value;

                // The last article cell is the one that gives up width to a new leading column or
                // takes it back, and its index also locates its header in colHeader.
                ContentsTableArticleCell lastcell = colArticleCell.Last();
                int n_lastcell = colArticleCell.IndexOf(lastcell);

                // Index of the first header whose nType is 1, the subtitle-group column, or -1
                // when there is none. Checking it makes repeated true or repeated false
                // assignments leave the layout as it is.
                int n_subtitlegroup = colHeader.FindIndex(x => x.nType.Equals(1));

                if (_EnableSpanSubtitleGroup)
                {
                    // "대제목" header가 없으면 만든다.
                    if (n_subtitlegroup.Equals(-1))
                    {
                        // Halving splits the last column evenly. When the last cell and its header
                        // both start at 200, both become 100 and the new column is created at 100,
                        // so the total width stays 200. n_lastcell was taken before the inserts
                        // below, which shift the last column's index up by one.
                        lastcell.CellWidth = lastcell.CellWidth / 2;
                        colHeader[n_lastcell].HeaderWidth /= 2;
                        // The new header goes to index 0 with a fixed 18-point 맑은 고딕 font and type
                        // 1, and the matching cell goes to index 0 with the text %%SubtitleGroup%%
                        // and SubtitleGroupFont. Inserting into both keeps them aligned, and every
                        // existing column moves right by one.
                        colHeader.Insert(0, new ContentsTableColumnHeader("대제목", lastcell.CellWidth, new System.Drawing.Font(new System.Drawing.FontFamily("맑은 고딕"), 18), 1));
                        colArticleCell.Insert(0, new ContentsTableArticleCell("%%SubtitleGroup%%", lastcell.CellWidth, SubtitleGroupFont));

                    }
                }
                else
                {
                    // When removing, the widths are handed back before the removes, because after
                    // Remove the index n_subtitlegroup would point at a different column.
                    if(!n_subtitlegroup.Equals(-1))
                    {
                        // The last cell regains the group header's HeaderWidth, not the group
                        // cell's own CellWidth. With a group header of 100 and a last cell of 100,
                        // the last cell becomes 200; the total is kept only while header and cell
                        // widths match.
                        lastcell.CellWidth = lastcell.CellWidth + colHeader[n_subtitlegroup].HeaderWidth;
                        colHeader[n_lastcell].HeaderWidth += colHeader[n_subtitlegroup].HeaderWidth;
                        colHeader.Remove(colHeader[n_subtitlegroup]);
                        // Removes the article cell at the header's index, which relies on the
                        // subtitle-group cell having the same index in colArticleCell.
                        colArticleCell.Remove(colArticleCell[n_subtitlegroup]);

                    }
                }

                // The property notice comes last; the CollectionChanged events from the inserts
                // and removes above have already fired by then.
                OnPropertyChanged("EnableSpanSubtitleGroup");
            }
        }

        private bool _EnableSpanSubtitle;

        // 소제목 visibel
        public bool EnableSpanSubtitle
        {
            get
            {
                return _EnableSpanSubtitle;
            }
            set
            {
                // Works like EnableSpanSubtitleGroup, but for the type-2 subtitle column, with the
                // same need for a non-empty colArticleCell.
                _EnableSpanSubtitle = value;
                ContentsTableArticleCell lastcell = colArticleCell.Last();
                int n_lastcell = colArticleCell.IndexOf(lastcell);

                // Index of the first header whose nType is 2, or -1 when there is none.
                int n_subtitle = colHeader.FindIndex(x => x.nType.Equals(2));

                if (_EnableSpanSubtitle)
                {
                    if (n_subtitle.Equals(-1))
                    {
                        // When both columns are switched on, each insert goes to index 0, so the
                        // one enabled later ends up leftmost, and each halving acts on the current
                        // last column. From a last width of 200, the first insert leaves 100 and
                        // 100, and the second leaves the last column at 50 beside a new 50.
                        lastcell.CellWidth = lastcell.CellWidth / 2;
                        colHeader[n_lastcell].HeaderWidth /= 2;
                        colHeader.Insert(0, new ContentsTableColumnHeader("소제목", lastcell.CellWidth, new System.Drawing.Font(new System.Drawing.FontFamily("맑은 고딕"), 18), 2));
                        // The new cell takes SubtitleFont and the text %%Subtitle%%, while its
                        // header gets the same fixed font as the group header.
                        colArticleCell.Insert(0, new ContentsTableArticleCell("%%Subtitle%%", lastcell.CellWidth, SubtitleFont));
                    }
                }
                else
                {
                    if (!n_subtitle.Equals(-1))
                    {
                        // Same order as for the group column: the width goes back to the last cell
                        // and its header, then the entries at n_subtitle are removed from both
                        // collections.
                        lastcell.CellWidth = lastcell.CellWidth + colHeader[n_subtitle].HeaderWidth;
                        colHeader[n_lastcell].HeaderWidth += colHeader[n_subtitle].HeaderWidth;
                        colHeader.Remove(colHeader[n_subtitle]);
                        colArticleCell.Remove(colArticleCell[n_subtitle]);
                    }
                }

                OnPropertyChanged("EnableSpanSubtitle");
            }
        }


        // 소제목 리스트
        public ObservableCollection<ContentsTableSubTitle> colSub
        {
            get
            {
                return _listSub;
            }
            set
            {
                _listSub = value;
                // A new collection is announced under the name listSub, not colSub.
                OnPropertyChanged("listSub");
            }
        }

        // 소제목 format
        public string SubtitleFormat
        {
            get
            {
                return _SubtitleFormat;
            }
            set
            {
                _SubtitleFormat = value;
                OnPropertyChanged("SubtitleFormat");
            }
        }

        // 소제목 font
        public System.Drawing.Font SubtitleFont
        {
            get
            {
                return _SubtitleFont;
            }
            set
            {
                // Read when EnableSpanSubtitle creates its article cell, so assign this first if
                // the new cell should start with a chosen font.
                _SubtitleFont = value;
                OnPropertyChanged("SubtitleFont");
            }
        }

        // 소제목 font color
        public Color SubtitleFontColor
        {
            get
            {
                return _SubtitleFontColor;
            }
            set
            {
                _SubtitleFontColor = value;
                OnPropertyChanged("SubtitleFontColor");
            }
        }

        // 소제목 마진
        public Thickness SubtitleMargin
        {
            get
            {
                return _SubtitleMargin;
            }
            set
            {
                _SubtitleMargin = value;
                OnPropertyChanged("SubtitleMargin");
            }
        }

        private System.Windows.HorizontalAlignment _SubtitleHAlign;

        // 소제목 수평정렬
        public System.Windows.HorizontalAlignment SubtitleHAlign
        {
            get
            {
                return _SubtitleHAlign;
            }
            set
            {
                _SubtitleHAlign = value;
                OnPropertyChanged("SubtitleHAlign");
            }
        }


        // 소제목 수직정렬
        public System.Windows.VerticalAlignment SubtitleVAlign
        {
            get
            {
                return _SubtitleVAlign;
            }
            set
            {
                _SubtitleVAlign = value;
                OnPropertyChanged("SubtitleVAlign");
            }
        }

        // 소제목 배경색
        public Color SubtitleBackGroundColor
        {
            get
            {
                return _SubtitleBackGroundColor;
            }
            set
            {
                _SubtitleBackGroundColor = value;
                OnPropertyChanged("SubtitleBackGroundColor");
            }
        }

        // 소제목 하단 라인 두께
        public Thickness SubtitleBottomLineThickness
        {
            get
            {
                return _SubtitleBottomLineThickness;
            }
            set
            {
                _SubtitleBottomLineThickness = value;
                OnPropertyChanged("SubtitleBottomLineThickness");
            }
        }

        // 소제목 하단 라인 색
        public Color SubtitleBottomLineColor
        {
            get
            {
                return _SubtitleBottomLineColor;
            }
            set
            {
                _SubtitleBottomLineColor = value;
                OnPropertyChanged("SubtitleBottomLineColor");

            }
        }
        // 소제목 상단 라인 두께
        public Thickness SubtitleTopLineThickness
        {
            get
            {
                return _SubtitleTopLineThickness;
            }
            set
            {
                _SubtitleTopLineThickness = value;
                OnPropertyChanged("SubtitleTopLineThickness");
            }
        }

        // 소제목 상단 라인 색
        public Color SubtitleTopLineColor
        {
            get
            {
                return _SubtitleTopLineColor;
            }
            set
            {
                _SubtitleTopLineColor = value;
                OnPropertyChanged("SubtitleTopLineColor");

            }
        }

        // 소제목 높이
        public double SubtitleHeight
        {
            get
            {
                return _SubtitleHeight;
            }
            set
            {
                _SubtitleHeight = value;
                OnPropertyChanged("SubtitleHeight");
            }
        }

        public string SubtitleImageDicString
        {
            // Returns the raw string as last assigned; the parsed pairs live in _dicSubtitleImage.
            get
            {
                return _SubtitleImageDicString;
            }
            set
            {
                _SubtitleImageDicString = value;

                // The lookup is cleared first, so each assignment rebuilds it from the new string
                // alone. A null value gets stored, then throws at Split after the clear, leaving
                // the lookup empty and no notice raised.
                _dicSubtitleImage.Clear();

                // Entries are separated by '◆', and each entry holds a key and a value separated
                // by '◇'; empty pieces are dropped. For example, "A◇a.png◆B◇b.png◆A◇c.png" yields
                // A→a.png and B→b.png.
                foreach (var entry in _SubtitleImageDicString.Split(new char[] { '◆' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    var keyAndImage = entry.Split(new char[] { '◇' }, StringSplitOptions.RemoveEmptyEntries);

                    // Only entries that split into exactly two pieces are kept. "C◇" leaves one
                    // piece once empty pieces are dropped and "x◇y◇z" gives three, so both are
                    // skipped without error.
                    if (keyAndImage.Length == 2)
                    {
                        // On a duplicate key the first entry wins; later ones are ignored instead
                        // of making Add throw.
                        if (!_dicSubtitleImage.ContainsKey(keyAndImage[0]))
                            _dicSubtitleImage.Add(keyAndImage[0], keyAndImage[1]);
                    }
                }

                // Raised only after the whole string has been parsed without throwing.
                OnPropertyChanged("SubtitleImageDicString");
            }
        }

        /// <summary>
        /// Looks up the value parsed from SubtitleImageDicString for an exact key and returns an
        /// empty string when the text has no entry, so callers get a string back rather than a
        /// failed lookup.
        /// </summary>
        public string GetSubtitleImage(string subtitle_text)
        {
            if (_dicSubtitleImage.ContainsKey(subtitle_text))
                return _dicSubtitleImage[subtitle_text];

            return "";
        }

        // 대제목 format
        public string SubtitleGroupFormat
        {
            get
            {
                return _SubtitleGroupFormat;
            }
            set
            {
                _SubtitleGroupFormat = value;
                OnPropertyChanged("SubtitleGroupFormat");
            }
        }

        // 대제목 font
        public System.Drawing.Font SubtitleGroupFont
        {
            get
            {
                return _SubtitleGroupFont;
            }
            set
            {
                // Read when EnableSpanSubtitleGroup creates the group article cell, so assign this
                // first if that cell should start with a chosen font; changing it later does not
                // update a cell already created.
                _SubtitleGroupFont = value;
                OnPropertyChanged("SubtitleGroupFont");
            }
        }

        // 대제목 font color
        public Color SubtitleGroupFontColor
        {
            get
            {
                return _SubtitleGroupFontColor;
            }
            set
            {
                _SubtitleGroupFontColor = value;
                OnPropertyChanged("SubtitleGroupFontColor");
            }
        }

        // 대제목 마진
        public Thickness SubtitleGroupMargin
        {
            get
            {
                return _SubtitleGroupMargin;
            }
            set
            {
                _SubtitleGroupMargin = value;
                OnPropertyChanged("SubtitleGroupMargin");
            }
        }

        private HorizontalAlignment _SubtitleGroupHAlign;

        // 대제목 수평정렬
        public HorizontalAlignment SubtitleGroupHAlign
        {
            get
            {
                return _SubtitleGroupHAlign;
            }
            set
            {
                // Only this property and SubtitleHAlign have their backing fields declared right
                // beside them; the setter still just stores and notifies.
                _SubtitleGroupHAlign = value;
                OnPropertyChanged("SubtitleGroupHAlign");
            }
        }


        // 대제목 수직정렬
        public System.Windows.VerticalAlignment SubtitleGroupVAlign
        {
            get
            {
                return _SubtitleGroupVAlign;
            }
            set
            {
                _SubtitleGroupVAlign = value;
                OnPropertyChanged("SubtitleGroupVAlign");
            }
        }

        // 대제목 배경색
        public Color SubtitleGroupBackGroundColor
        {
            get
            {
                return _SubtitleGroupBackGroundColor;
            }
            set
            {
                _SubtitleGroupBackGroundColor = value;
                OnPropertyChanged("SubtitleGroupBackGroundColor");
            }
        }

        // 대제목 하단 라인 두께
        public Thickness SubtitleGroupBottomLineThickness
        {
            get
            {
                return _SubtitleGroupBottomLineThickness;
            }
            set
            {
                _SubtitleGroupBottomLineThickness = value;
                OnPropertyChanged("SubtitleGroupBottomLineThickness");
            }
        }

        // 대제목 하단 라인 색
        public Color SubtitleGroupBottomLineColor
        {
            get
            {
                return _SubtitleGroupBottomLineColor;
            }
            set
            {
                _SubtitleGroupBottomLineColor = value;
                OnPropertyChanged("SubtitleGroupBottomLineColor");

            }
        }
        // 대제목 상단 라인 두께
        public Thickness SubtitleGroupTopLineThickness
        {
            get
            {
                return _SubtitleGroupTopLineThickness;
            }
            set
            {
                _SubtitleGroupTopLineThickness = value;
                OnPropertyChanged("SubtitleGroupTopLineThickness");
            }
        }

        // 대제목 상단 라인 색
        public Color SubtitleGroupTopLineColor
        {
            get
            {
                return _SubtitleGroupTopLineColor;
            }
            set
            {
                _SubtitleGroupTopLineColor = value;
                OnPropertyChanged("SubtitleGroupTopLineColor");

            }
        }

        // 대제목 높이
        private double _SubtitleGroupHeight;
        public double SubtitleGroupHeight
        {
            get
            {
                return _SubtitleGroupHeight;
            }
            set
            {
                _SubtitleGroupHeight = value;
                OnPropertyChanged("SubtitleGroupHeight");
            }
        }


        // 기사셀 리스트
        public ObservableCollection<ContentsTableArticleCell> colArticleCell
        {
            get
            {
                // Must hold at least one cell before either EnableSpan flag is set, since its last
                // cell donates width to new leading columns and takes it back on removal.
                return _listArticleCell;
            }
            set
            {
                _listArticleCell = value;
                // A new collection is announced under the name listArticleCell, not
                // colArticleCell.
                OnPropertyChanged("listArticleCell");
            }
        }

        // 2단 기사셀 리스트
        public ObservableCollection<ContentsTableArticleCell> colArticleCell2nd
        {
            get
            {
                return _listArticleCell2nd;
            }
            set
            {
                _listArticleCell2nd = value;
                // Announced under the name listArticleCell2nd; the EnableSpan setters never touch
                // this collection, so second-column cells do not gain or lose the leading columns.
                OnPropertyChanged("listArticleCell2nd");
            }
        }

        // 컨텐츠 행 배경색
        public Color ContentsBackGroundColor
        {
            get
            {
                return _ContentsBackGroundColor;
            }
            set
            {
                _ContentsBackGroundColor = value;
                OnPropertyChanged("ContentsBackGroundColor");
            }
        }

        // 컨텐츠 행 하단 라인
        public Thickness ContentsRowLineThickness
        {
            get
            {
                return _ContentsRowLineThickness;
            }
            set
            {
                // Row line and separator settings come in Thickness and Color pairs, and the
                // 2nd-suffixed pairs below hold the same settings for colArticleCell2nd.
                _ContentsRowLineThickness = value;
                OnPropertyChanged("ContentsRowLineThickness");
            }
        }
        public Color ContentsRowLineColor
        {
            get
            {
                return _ContentsRowLineColor;
            }
            set
            {
                _ContentsRowLineColor = value;
                OnPropertyChanged("ContentsRowLineColor");
            }
        }


        // 컨텐츠 행 세퍼레이터
        public Thickness ContentsSeparatorThickness
        {
            get
            {
                return _ContentsSeparatorThickness;
            }
            set
            {
                _ContentsSeparatorThickness = value;
                OnPropertyChanged("ContentsSeparatorThickness");
            }
        }
        public Color ContentsSeparatorColor
        {
            get
            {
                return _ContentsSeparatorColor;
            }
            set
            {
                _ContentsSeparatorColor = value;
                OnPropertyChanged("ContentsSeparatorColor");
            }
        }
        // 컨텐츠 행 하단 라인 2단
        public Thickness ContentsRowLineThickness2nd
        {
            get
            {
                return _ContentsRowLineThickness2nd;
            }
            set
            {
                _ContentsRowLineThickness2nd = value;
                OnPropertyChanged("ContentsRowLineThickness2nd");
            }
        }
        public Color ContentsRowLineColor2nd
        {
            get
            {
                return _ContentsRowLineColor2nd;
            }
            set
            {
                _ContentsRowLineColor2nd = value;
                OnPropertyChanged("ContentsRowLineColor2nd");
            }
        }


        // 컨텐츠 행 세퍼레이터 2단
        public Thickness ContentsSeparatorThickness2nd
        {
            get
            {
                return _ContentsSeparatorThickness2nd;
            }
            set
            {
                _ContentsSeparatorThickness2nd = value;
                OnPropertyChanged("ContentsSeparatorThickness2nd");
            }
        }
        public Color ContentsSeparatorColor2nd
        {
            get
            {
                return _ContentsSeparatorColor2nd;
            }
            set
            {
                _ContentsSeparatorColor2nd = value;
                OnPropertyChanged("ContentsSeparatorColor2nd");
            }
        }
        // 컨텐츠 행 높이
        public double ContentsHeight
        {
            get
            {
                return _ContentsHeight;
            }
            set
            {
                _ContentsHeight = value;
                OnPropertyChanged("ContentsHeight");
            }
        }

        // 최대 줄 수
        public int ContentsMaxLine
        {
            get
            {
                return _ContentsMaxLine;
            }
            set
            {
                // No range check is made; zero or negative counts are stored as given.
                _ContentsMaxLine = value;
                OnPropertyChanged("ContentsMaxLine");
            }
        }
        private bool _UseMediaLogo;

        // 매체명오른쪽에 로고 표시
        public bool UseMediaLogo
        {
            get
            {
                return _UseMediaLogo;
            }
            set
            {
                _UseMediaLogo = value;
                OnPropertyChanged("UseMediaLogo");
            }
        }
        // 매체 로고 영역 높이
        public int MediaLogoHeight
        {
            get
            {
                return _MediaLogoHeight;
            }
            set
            {
                // The logo area uses int dimensions, unlike the double heights used for the other
                // areas.
                _MediaLogoHeight = value;
                OnPropertyChanged("MediaLogoHeight");
            }
        }

        // 매체 로고 영역 넓이
        public int MediaLogoWidth
        {
            get
            {
                return _MediaLogoWidth;
            }
            set
            {
                _MediaLogoWidth = value;
                OnPropertyChanged("MediaLogoWidth");
            }
        }
        public System.Windows.Media.Stretch LogoFillMode
        {
            get
            {
                // A WPF Stretch value, which chooses how an image is scaled into its area: None,
                // Fill, Uniform or UniformToFill.
                return _LogoFillMode;
            }
            set
            {
                _LogoFillMode = value;
                OnPropertyChanged("LogoFillMode");
            }
        }
        private bool _EnableMediaSort;

        // 매체정렬 기능
        public bool EnableMediaSort
        {
            get
            {
                return _EnableMediaSort;
            }
            set
            {
                // Only the flag is stored; no sorting happens in this setter.
                _EnableMediaSort = value;
                OnPropertyChanged("EnableMediaSort");
            }
        }

        private bool _EnableSameMediaHide;

        // 첫 매체만 보이기
        public bool EnableSameMediaHide
        {
            get
            {
                return _EnableSameMediaHide;
            }
            set
            {
                // Like the other media flags, this one is only stored and announced here.
                _EnableSameMediaHide = value;
                OnPropertyChanged("EnableSameMediaHide");
            }
        }

        private bool _EnableSameMediaBottomLineHide;

        // 연속매체일 때 매체하단 선 숨기기
        public bool EnableSameMediaBottomLineHide
        {
            get
            {
                return _EnableSameMediaBottomLineHide;
            }
            set
            {
                _EnableSameMediaBottomLineHide = value;
                OnPropertyChanged("EnableSameMediaBottomLineHide");
            }
        }

        public bool EnableContentsHighlightText
        {
            get
            {
                return _EnableContentsHighlightText;
            }
            set
            {
                // Controls the highlight text color below, while EnableContentsHighlightBackground
                // controls the highlight background separately; the two flags are independent.
                _EnableContentsHighlightText = value;
                OnPropertyChanged("EnableContentsHighlightText");
            }
        }


        // 기사 하이라이트 기사본문 글자색
        public Color ContentsHighlightTextColor
        {
            get
            {
                return _ContentsHighlightTextColor;
            }
            set
            {
                _ContentsHighlightTextColor = value;
                OnPropertyChanged("ContentsHighlightTextColor");
            }
        }


        private bool _EnableContentsHighlightBackground;

        // 기사 하이라이트 배경색 표시
        public bool EnableContentsHighlightBackground
        {
            get
            {
                return _EnableContentsHighlightBackground;
            }
            set
            {
                _EnableContentsHighlightBackground = value;
                OnPropertyChanged("EnableContentsHighlightBackground");
            }
        }

        // 기사 하이라이트 배경색
        public Color ContentsHighlightBackgroundColor
        {
            get
            {
                return _ContentsHighlightBackgroundColor;
            }
            set
            {
                _ContentsHighlightBackgroundColor = value;
                OnPropertyChanged("ContentsHighlightBackgroundColor");
            }
        }

        // 페이지번호 format
        public string PageNumberFormat
        {
            get
            {
                return _PageNumberFormat;
            }
            set
            {
                // Stored as a plain string without any check of its format.
                _PageNumberFormat = value;
                OnPropertyChanged("PageNumberFormat");
            }
        }

        // 페이지번호 font
        public System.Drawing.Font PageNumberFont
        {
            get
            {
                return _PageNumberFont;
            }
            set
            {
                _PageNumberFont = value;
                OnPropertyChanged("PageNumberFont");
            }
        }

        // 페이지번호 font color
        public Color PageNumberFontColor
        {
            get
            {
                return _PageNumberFontColor;
            }
            set
            {
                _PageNumberFontColor = value;
                OnPropertyChanged("PageNumberFontColor");
            }
        }

        // 페이지번호 마진
        public Thickness PageNumberMargin
        {
            get
            {
                return _PageNumberMargin;
            }
            set
            {
                _PageNumberMargin = value;
                OnPropertyChanged("PageNumberMargin");
            }
        }

        // 페이지번호 수평배치
        public HorizontalAlignment PageNumberHAlign
        {
            get
            {
                return _PageNumberHAlign;
            }
            set
            {
                _PageNumberHAlign = value;
                // Page number placement follows the same HAlign and VAlign pattern as the title
                // and date areas.
                OnPropertyChanged("PageNumberHAlign");
            }
        }


        // 페이지번호 수직배치
        public System.Windows.VerticalAlignment PageNumberVAlign
        {
            get
            {
                return _PageNumberVAlign;
            }
            set
            {
                _PageNumberVAlign = value;
                OnPropertyChanged("PageNumberVAlign");
            }
        }

        // 페이지번호 visible
        public bool PageNumberVisible
        {
            get
            {
                return _PageNumberVisible;
            }
            set
            {
                // Only the flag is stored; the other page number settings keep their values while
                // it is false.
                _PageNumberVisible = value;
                OnPropertyChanged("PageNumberVisible");
            }
        }

        #endregion

        private int nCellIndex;
    }
}
