/*
 * Dialog for creating or editing one auto-search entry: keywords and exclusion keywords with their
 * AND/OR options, paper/online/broadcast media targets, which fields to search, ad exclusions, a
 * group, the smart-search option, or a custom query instead of keywords. Each constructor loads
 * the settings into the fields and controls, either from separate arguments or from an
 * AutoSearchKey (cloned when editing, defaults when new). The target button opens
 * MediaSelectWindow, and its callback updates the media fields and the button label. On confirm,
 * bt_confirm_Click checks and cleans the text, copies every setting into the public ask field,
 * sets DialogResult to true and closes.
 */
using System;
using System.ComponentModel;

using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Shapes;
using System.Text.RegularExpressions;

using System.Diagnostics;

using DevExpress.Xpf.Core;
using DevExpress.XtraRichEdit;

namespace TelriTix
{
	/// <summary>
	/// AutoSearchKeywordSetWindow.xaml에 대한 상호 작용 논리
	/// </summary>
	public partial class AutoSearchKeywordSetWindow : System.Windows.Window, INotifyPropertyChanged
    {
		/// <summary>
		/// Per-user INI handle for the "SearchInfo" section. Each full constructor builds it from
		/// the main window's user id, or from the saved settings id when no MainWindow is open.
		/// </summary>
		INI ini;
		/// <summary>
		/// Media catalogue. It supplies the default selections for a new entry, the full online
		/// code list, the broadcast switch that adds a third count to the button label, and the
		/// data passed to MediaSelectWindow.
		/// </summary>
		Media mediaData;

		/// <summary>
		/// Keyword text and AND/OR options as loaded by the constructors. The option radio handlers
		/// change strOption and strOption_RM, and bt_confirm_Click copies them into ask.
		/// </summary>
		public string strKeyword;
		public string strExKeyword;
		public string strOption;
		public string strOption_RM;
        /// <summary>
        /// Label shown on bt_select_target. Both full constructors rebuild it from the code lists,
        /// and KeywordSelMediaInputEvent rebuilds it from the dialog's counts.
        /// </summary>
        public string strAutoMediaCount;
        /// <summary>
        /// Underscore-separated media code lists. The constructors show the number of non-empty
        /// segments on the target button.
        /// </summary>
        public string strAutoPaperMedia;
        public string strAutoOnlineMedia;
        public string strAutoAirNewsMedia;

        // 신문/온라인/방송 검색 설정 DISABLE/ENABLE
        public bool bPaperMediaDisable;
        public bool bOnlineMediaDisable;
        public bool bAllSearchOnline;
        public bool bAirNewsMediaDisable;

        // 제목/본문/기자명 검색 설정 CHECK ENABLE (정밀검색)
        public bool bCheckFieldTitle = true;
        public bool bCheckFieldContents = true;
        public bool bCheckFieldReporter = false;

        // 제목 및 면 AD 검색 제외 CHECK ENABLE
        public bool bCheckFieldExceptTitleAd = false;
        public bool bCheckFieldExceptPageAd = false;

        // 나머지 옵션
        public int nPosBtn;
		/// <summary>
		/// Chooses the branch that bt_confirm_Click runs. False filters and saves the keyword
		/// boxes; true saves tb_advance_keyword as a custom query. The rb_general/rb_advance
		/// Checked handlers keep it in step with the radios.
		/// </summary>
		public bool IsCustomQueryMode = false;
		public string strCustomQuery = "";
		private bool bEnableGroup;		// 그룹사용 유/무
		private AutoSearchGroup asg;	// 불러온 그룹 데이터.
		/// <summary>
		/// Index into asg's group list. It selects the combo box text on open and is recomputed
		/// from that text on confirm, where empty text gives 0.
		/// </summary>
		public int nGroupID = -1;
        public int SearchIndex = -1;        // 복사 시 인덱스 지정 (편집 모드에서의 -1 시 마지막, 새 등록일떈 0 이면 가장 상단)
        public AutoSearchKey ask;           // 전체 복사 Key 정보
        private bool bEditMode;             // 수정 모드

        // 매체 설정 정보
        public bool bChangedSelectedMedia = false;

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// INotifyPropertyChanged 인터페이스 구현
        /// </summary>
        public void OnPropertyChanged(string propertyName)
        {
            // PropertyChanged Event 핸들러 체크
            if (PropertyChanged != null)
            {
                // PropertyChanged 이벤트 핸드러 호출 
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Builds only the XAML controls. No theme is applied and no data is loaded, so every field
        /// keeps its declared default.
        /// </summary>
        public AutoSearchKeywordSetWindow()
        {
            InitializeComponent();
        }

        // AS 간편 등록 팝업창
		public AutoSearchKeywordSetWindow
            (int _SearchIndex,
             Media _mediaData,
             string _strKeyword,
             string _strExKeyword,
             string _strOption,
             string _strOption_RM,
             string _strMediaPaper,
             string _strMediaOnline,
             string _strMediaAirNews,
             int _nPosBtn, 
             bool _bEnableGroup,
             AutoSearchGroup _asg,
             int _nGroupID,
             bool _bPaperMediaDisable,
             bool _bOnlineMediaDisable,
             bool _bAirNewsMediaDisable,
             bool _bCheckFieldTitle,
             bool _bCheckFieldContents,
             bool _bCheckFieldReporter,
             bool checkFieldExceptTitleAd,
             bool checkFieldExceptPageAd,
             bool _IsCustomQueryMode,
             string _strCustomQuery,
             bool _bEditMode,
             bool _IsMorpMode,
             bool _bAllSearchOnline)
        {
            // 창 다이어로그 테마 설정
            try
            {
                // The theme is set on the window before InitializeComponent. If it fails, the
                // message is only traced and the window still opens with its default look.
                DevExpress.Xpf.Core.Theme theme = new DevExpress.Xpf.Core.Theme("TelriTix", "DevExpress.Xpf.Themes.TelriTix.v16.1", "Standard Themes");
                theme.AssemblyName = "DevExpress.Xpf.Themes.TelriTix.v16.1";
                DevExpress.Xpf.Core.ThemeManager.SetTheme(this, theme);
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }

            InitializeComponent();
            // Stored as given; only the caller uses it after the dialog closes.
            SearchIndex = _SearchIndex;

            mediaData = _mediaData;
            // Chained assignment puts the same value into both the field and the text box.
            tb_keyword.Text = strKeyword = _strKeyword;
			tb_ex_keyword.Text = strExKeyword = _strExKeyword;
			strOption = _strOption;

            strAutoPaperMedia   = _strMediaPaper;
            strAutoOnlineMedia  = _strMediaOnline;
            strAutoAirNewsMedia = _strMediaAirNews;

            nPosBtn = _nPosBtn;

            // 신문/온라인 검색 설정 DISABLE/ENABLE
            bPaperMediaDisable  = _bPaperMediaDisable;
            bOnlineMediaDisable = _bOnlineMediaDisable;
            bAllSearchOnline    = _bAllSearchOnline;

            bAirNewsMediaDisable = _bAirNewsMediaDisable;

            strOption_RM = _strOption_RM;

            // 제목/본문/기자명 검색 설정 CHECK ENABLE (정밀검색)
            bCheckFieldTitle    = _bCheckFieldTitle;
            bCheckFieldContents = _bCheckFieldContents;
            bCheckFieldReporter = _bCheckFieldReporter;

            // 제목 및 면 AD 검색 제외 CHECK ENABLE
            bCheckFieldExceptTitleAd = checkFieldExceptTitleAd;
            bCheckFieldExceptPageAd  = checkFieldExceptPageAd;

            // 사용자 SQL 쿼리문
            IsCustomQueryMode        = _IsCustomQueryMode;
            strCustomQuery           = _strCustomQuery;
			tb_advance_keyword.Text  = strCustomQuery;

			// Selecting the radio also raises its Checked handler, which sets IsCustomQueryMode to
			// the value it already has here.
			if (!IsCustomQueryMode)
			{
				rb_general.IsChecked = true;
			}
			else
			{
				rb_advance.IsChecked = true;
			}

            // 수정/추가 모드 저장
            bEditMode = _bEditMode;

            // In edit mode the other search type's radio and label are collapsed, so an existing
            // entry cannot switch between keyword and custom-query search.
            if (bEditMode)
            {
                // 수정모드일떈 선택된 검색 타입만 보여준다.
                if (!IsCustomQueryMode)
                {
                    rb_advance.Visibility = System.Windows.Visibility.Collapsed;
                    lb_advance.Visibility = System.Windows.Visibility.Collapsed;
                }
                else
                {
                    rb_general.Visibility = System.Windows.Visibility.Collapsed;
                    lb_general.Visibility = System.Windows.Visibility.Collapsed;
                }
            }

			// Takes the first open MainWindow. Its ui.strID is used for the INI file, and its
			// li.strSkinPath is used for the help button images at the end of the constructor.
			MainWindow window = null;
			foreach (System.Windows.Window w in Application.Current.Windows)
			{
				if (w is MainWindow)
				{
					window = (MainWindow)w;
					break;
				}
			}

			// Without a MainWindow, the id saved in application settings is used.
			if (window != null)
				ini = new INI("SearchInfo", window.ui.strID);
			else
				ini = new INI("SearchInfo", TelriTix.Properties.Settings.Default.id);

			// 검색 조건 선택 초기화
			if (strOption == "OR")
			{
				rb_keyword_or.IsChecked = true;
			}
			else if (strOption == "AND")
			{
				rb_keyword_and.IsChecked = true;
			}

			// Exclusion option defaults to OR when empty. Any value other than "OR" or empty
			// selects AND.
			if (strOption_RM == "OR" || strOption_RM == "")	// 기본 OR 설정
            {
                rb_exkeyword_or.IsChecked= true;
			}
			else {
                rb_exkeyword_and.IsChecked = true;
			}

            // 제목/본문/기자명 CHECK BOX
            cbCheckTitle.IsChecked      = bCheckFieldTitle;
            cbCheckContents.IsChecked   = bCheckFieldContents;
            cbCheckReporter.IsChecked   = bCheckFieldReporter;

            // 제목 및 면 AD 검색 제외 CHECK BOX
            cbCheckFieldExceptTitleAd.IsChecked = bCheckFieldExceptTitleAd;
            cbCheckFieldExceptPageAd.IsChecked  = bCheckFieldExceptPageAd;

            // When every online outlet is to be searched, the stored online list is replaced with
            // the full code list before counting, so the button shows the full total.
            if ( bAllSearchOnline )
                strAutoOnlineMedia = mediaData.GetAllOnlineMediaCodeString();

            // 타겟 설정 버튼 업데이트
            string strMediaPaperCount  = "0";
            string strMediaOnlineCount = "0";
            string strMediaAirNewsCount = "0";

            // A disabled category shows "-"; otherwise the count is the number of non-empty '_'
            // segments. For example, "01_02__03_" counts 3, and an empty string counts 0.
            if (bPaperMediaDisable)
                strMediaPaperCount = "-";
            else
                strMediaPaperCount  = strAutoPaperMedia.Split(new char[] { '_' }, StringSplitOptions.RemoveEmptyEntries).Count().ToString();

            if (bOnlineMediaDisable)
                strMediaOnlineCount = "-";
            else
                strMediaOnlineCount = strAutoOnlineMedia.Split(new char[] { '_' }, StringSplitOptions.RemoveEmptyEntries).Count().ToString();

            if (bAirNewsMediaDisable)
                strMediaAirNewsCount = "-";
            else
                strMediaAirNewsCount = strAutoAirNewsMedia.Split(new char[] { '_' }, StringSplitOptions.RemoveEmptyEntries).Count().ToString();

            // Label reads "신문 N | 온라인 N", and " | 방송 N" is added only when the media data has
            // broadcast enabled.
            strAutoMediaCount = "신문 " + strMediaPaperCount + " | 온라인 " + strMediaOnlineCount;
            if (mediaData.AirNewsEnable)
                strAutoMediaCount += " | 방송 " + strMediaAirNewsCount;

            bt_select_target.Content = strAutoMediaCount;


            // Smart 검색 설정 초기화
            cbSearchNGramUseEnable.IsChecked = _IsMorpMode;

            // 그룹설정 변수 입력.
            this.bEnableGroup = _bEnableGroup;
            // Group list used to fill the combo box now and to turn the chosen name back into an
            // index on confirm.
            this.asg = _asg;
            this.nGroupID = _nGroupID;

            // ComboBox 초기화
            if (asg != null)
            {
                // Names are added in index order, 0 to GetGroupCount()-1, so a combo position
                // matches a group index.
                int nCount = asg.GetGroupCount();
                for (int i = 0; i < nCount; i++)
                {
                    cb_select_group.Items.Add(asg.GetGroupName(i));
                }
            }

            // Shows the name of the entry's current group as the combo box text.
            cb_select_group.Text = asg.GetGroupName(nGroupID);

            // Label and combo box are shown or hidden together, following the group-use switch.
            if (bEnableGroup)
            {
                lb_select_group.Visibility = cb_select_group.Visibility = System.Windows.Visibility.Visible;
            }
            else
            {
                lb_select_group.Visibility = cb_select_group.Visibility = System.Windows.Visibility.Collapsed;
            }

            // Smart 검색 도움말 버튼
            btnSearchNGramUseEnableHelp.SetImage(0, 0, 16, 16, window.li.strSkinPath + System.IO.Path.DirectorySeparatorChar + @"button" + System.IO.Path.DirectorySeparatorChar + @"btn_smart_search_help.png", 4);
            // Second image for the help button's "on" state, loaded from the same button folder
            // under the skin path. The click handler swaps between the two buttons.
            btnSearchNGramUseEnableHelp_on.SetImage(0, 0, 16, 16, window.li.strSkinPath + System.IO.Path.DirectorySeparatorChar + @"button" + System.IO.Path.DirectorySeparatorChar + @"btn_smart_search_help_on.png", 4);
        }



        // 신규 AS 간편 등록 팝업창
        public AutoSearchKeywordSetWindow
            (Media _mediaData,
             bool _bEnableGroup,
             AutoSearchGroup _asg,
             int _nGroupID,
             AutoSearchKey _ask)
        {
            // 창 다이어로그 테마 설정
            try
            {
                // Same theme setup as the other constructor; a failure is only traced.
                DevExpress.Xpf.Core.Theme theme = new DevExpress.Xpf.Core.Theme("TelriTix", "DevExpress.Xpf.Themes.TelriTix.v16.1", "Standard Themes");
                theme.AssemblyName = "DevExpress.Xpf.Themes.TelriTix.v16.1";
                DevExpress.Xpf.Core.ThemeManager.SetTheme(this, theme);
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }

            // From here on, state comes from the single AutoSearchKey instead of separate
            // arguments.
            InitializeComponent();
            mediaData           = _mediaData;
            bEnableGroup        = _bEnableGroup;
            asg                 = _asg;
            nGroupID            = _nGroupID;

            // Null _ask means a new entry: bEditMode is false and ask is filled with defaults.
            if( _ask == null )
            {
                bEditMode = false;

                // Defaults for a new entry: empty keywords, AND for both options, title and
                // contents searched, reporter and ad exclusions off, keyword mode.
                ask                                     = new AutoSearchKey(asg);
                ask.Keyword                             = "";
                ask.ExKeyword                           = "";
                ask.Option                              = "AND";
                ask.OptionRM                            = "AND";
                // Media lists start from the outlets currently selected for search in the media
                // data.
                ask.Media                               = mediaData.GetSeletedPaperCodeOnSearch();
                ask.MediaOnline                         = mediaData.GetSeletedOnlineMediaCodeOnSearch();
                ask.MediaAirNews                        = mediaData.GetSeletedAirNewsMediaCodeOnSearch();
                ask.Checked                             = true;
                ask.GroupID                             = nGroupID;
                // ListIndex -1 is set here for every new entry.
                ask.ListIndex                           = -1;
                ask.PaperDisable                        = false;
                ask.OnlineDisable                       = false;
                ask.AirNewsDisable                      = false;
                ask.bAllSearchOnline                    = false;
                ask.CheckFieldTitle                     = true;
                ask.CheckFieldContents                  = true;
                ask.CheckFieldReporter                  = false;
                ask.CheckFieldExceptTitleAd             = false;
                ask.CheckFieldExceptPageAd              = false;
                ask.IsMorpMode                          = false;
                ask.IsCustomQueryMode                   = false;
                ask.CustomQuery                         = "";
            }
            else
            {
                bEditMode = true;
                // Edit mode works on _ask.Clone(), not on _ask itself. Everything the dialog
                // changes goes into this copy, held in ask.
                ask = _ask.Clone();
            }

            // All fields are copied from ask, so the rest of this constructor matches the other
            // one field for field.
            tb_keyword.Text = strKeyword                = ask.Keyword;
            tb_ex_keyword.Text = strExKeyword           = ask.ExKeyword;
            strOption                                   = ask.Option;
            strOption_RM                                = ask.OptionRM;
            strAutoPaperMedia                           = ask.Media;
            strAutoOnlineMedia                          = ask.MediaOnline;
            strAutoAirNewsMedia                         = ask.MediaAirNews;
            bPaperMediaDisable                          = ask.PaperDisable;
            bOnlineMediaDisable                         = ask.OnlineDisable;
            bAirNewsMediaDisable                        = ask.AirNewsDisable;
            bAllSearchOnline                            = ask.bAllSearchOnline;
            bCheckFieldTitle                            = ask.CheckFieldTitle;
            bCheckFieldContents                         = ask.CheckFieldContents;
            bCheckFieldReporter                         = ask.CheckFieldReporter;
            bCheckFieldExceptTitleAd                    = ask.CheckFieldExceptTitleAd;
            bCheckFieldExceptPageAd                     = ask.CheckFieldExceptPageAd;
            IsCustomQueryMode                           = ask.IsCustomQueryMode;
            strCustomQuery                              = ask.CustomQuery;
            tb_advance_keyword.Text                     = strCustomQuery;

            // Same radio selection and edit-mode hiding as in the first constructor.
            if (!IsCustomQueryMode)
            {
                rb_general.IsChecked = true;
            }
            else
            {
                rb_advance.IsChecked = true;
            }

            if ( bEditMode )
            {
                // 수정모드일떈 선택된 검색 타입만 보여준다.
                if ( !IsCustomQueryMode )
                {
                    rb_advance.Visibility = System.Windows.Visibility.Collapsed;
                    lb_advance.Visibility = System.Windows.Visibility.Collapsed;
                }
                else
                {
                    rb_general.Visibility = System.Windows.Visibility.Collapsed;
                    lb_general.Visibility = System.Windows.Visibility.Collapsed;
                }
            }

            // MainWindow lookup and INI setup, as above.
            MainWindow window = null;
            foreach (System.Windows.Window w in Application.Current.Windows)
            {
                if (w is MainWindow)
                {
                    window = (MainWindow)w;
                    break;
                }
            }

            if (window != null)
                ini = new INI("SearchInfo", window.ui.strID);
            else
                ini = new INI("SearchInfo", TelriTix.Properties.Settings.Default.id);

            // 검색 조건 선택 초기화
            if (strOption == "OR")
            {
                rb_keyword_or.IsChecked = true;
            }
            else if (strOption == "AND")
            {
                rb_keyword_and.IsChecked = true;
            }

            // A new entry has OptionRM "AND", so the exclusion AND radio is selected. The OR radio
            // is used for "OR" or an empty value.
            if (strOption_RM == "OR" || strOption_RM == "")	// 기본 OR 설정
            {
                rb_exkeyword_or.IsChecked = true;
            }
            else
            {
                rb_exkeyword_and.IsChecked = true;
            }

            // 제목/본문/기자명 CHECK BOX
            cbCheckTitle.IsChecked                      = bCheckFieldTitle;
            cbCheckContents.IsChecked                   = bCheckFieldContents;
            cbCheckReporter.IsChecked                   = bCheckFieldReporter;

            // 제목 및 면 AD 검색 제외 CHECK BOX
            cbCheckFieldExceptTitleAd.IsChecked         = bCheckFieldExceptTitleAd;
            cbCheckFieldExceptPageAd.IsChecked          = bCheckFieldExceptPageAd;

            // Expands the all-online flag into the full online code list before counting, as
            // above.
            if (bAllSearchOnline)
                strAutoOnlineMedia                      = mediaData.GetAllOnlineMediaCodeString();

            // 타겟 설정 버튼 업데이트
            string strMediaPaperCount                   = "0";
            string strMediaOnlineCount                  = "0";
            string strMediaAirNewsCount                 = "0";

            // Button counts: "-" when disabled, otherwise the number of non-empty '_' segments.
            if (bPaperMediaDisable)
                strMediaPaperCount                      = "-";
            else
                strMediaPaperCount                      = strAutoPaperMedia.Split(new char[] { '_' }, StringSplitOptions.RemoveEmptyEntries).Count().ToString();

            if (bOnlineMediaDisable)
                strMediaOnlineCount                     = "-";
            else
                strMediaOnlineCount                     = strAutoOnlineMedia.Split(new char[] { '_' }, StringSplitOptions.RemoveEmptyEntries).Count().ToString();

            if (bAirNewsMediaDisable)
                strMediaAirNewsCount                    = "-";
            else
                strMediaAirNewsCount                    = strAutoAirNewsMedia.Split(new char[] { '_' }, StringSplitOptions.RemoveEmptyEntries).Count().ToString();

            // Appends the broadcast count only when the media data has broadcast enabled.
            strAutoMediaCount                           = "신문 " + strMediaPaperCount + " | 온라인 " + strMediaOnlineCount;
            if (mediaData.AirNewsEnable)
                strAutoMediaCount += " | 방송 " + strMediaAirNewsCount;

            bt_select_target.Content                    = strAutoMediaCount;


            // Smart 검색 설정 초기화
            cbSearchNGramUseEnable.IsChecked            = ask.IsMorpMode;

            // ComboBox 초기화
            if (asg != null)
            {
                // Fills group names in index order, then shows the current group's name.
                int nCount = asg.GetGroupCount();
                for (int i = 0; i < nCount; i++)
                {
                    cb_select_group.Items.Add(asg.GetGroupName(i));
                }
            }

            cb_select_group.Text                        = asg.GetGroupName(nGroupID);

            // Group controls are visible only when groups are in use.
            if (bEnableGroup)
            {
                lb_select_group.Visibility = cb_select_group.Visibility = System.Windows.Visibility.Visible;
            }
            else
            {
                lb_select_group.Visibility = cb_select_group.Visibility = System.Windows.Visibility.Collapsed;
            }

            // Smart 검색 도움말 버튼
            btnSearchNGramUseEnableHelp.SetImage(0, 0, 16, 16, window.li.strSkinPath + System.IO.Path.DirectorySeparatorChar + @"button" + System.IO.Path.DirectorySeparatorChar + @"btn_smart_search_help.png", 4);
            // Loads the pressed-state image for the help button.
            btnSearchNGramUseEnableHelp_on.SetImage(0, 0, 16, 16, window.li.strSkinPath + System.IO.Path.DirectorySeparatorChar + @"button" + System.IO.Path.DirectorySeparatorChar + @"btn_smart_search_help_on.png", 4);
        }

        /// <summary>
        /// 타겟설정 팝업창
        /// </summary>
        private void bt_select_target_Click(object sender, RoutedEventArgs e)
		{
            // Modal media dialog owned by this window. It receives the media data and the working
            // ask.
            MediaSelectWindow win = new MediaSelectWindow(mediaData, ask);
            win.Topmost = true;
            win.Owner = this;

            // Results come back only through this event. Each click creates a new dialog, so one
            // handler is attached per dialog.
            win.OnSelMediaInputEvent += new MediaSelectWindow.OnSelMediaInputHandler(KeywordSelMediaInputEvent);

            win.ShowDialog();
		}

        /// <summary>
        /// 타겟설정 결과 콜백 함수
        /// </summary>
        private void KeywordSelMediaInputEvent(string mediaList, int mediaCnt, 
                                               bool paperMediaDisable,
                                               string onlinemediaList, int onlinemediaCnt, 
                                               bool onlineMediaDisable,
                                               string airmediaList, int airmediaCnt,
                                               bool airMediaDisable,
                                               bool onlineAllSearch)
        {
            // Callback from MediaSelectWindow. It records whether the selection changed, stores
            // the new lists and flags, and rebuilds the button label.
            string mediaListNum;

            // bChangedSelectedMedia is true only if a code list or a disable flag differs from the
            // current one. The all-online flag is not part of this comparison.
            if ( strAutoPaperMedia != mediaList ||
                strAutoOnlineMedia != onlinemediaList ||
                strAutoAirNewsMedia != airmediaList ||
                bPaperMediaDisable != paperMediaDisable ||
                bOnlineMediaDisable != onlineMediaDisable ||
                bAirNewsMediaDisable != airMediaDisable )
            {
                bChangedSelectedMedia = true;
            }
            else
            {
                bChangedSelectedMedia = false;
            }

            // New values replace the old ones only after the comparison above, because it needs
            // the previous values.
            strAutoPaperMedia       = mediaList;
            strAutoOnlineMedia      = onlinemediaList;
            strAutoAirNewsMedia     = airmediaList;

            bPaperMediaDisable      = paperMediaDisable;
            bOnlineMediaDisable     = onlineMediaDisable;
            bAirNewsMediaDisable    = airMediaDisable;
            bAllSearchOnline        = onlineAllSearch;

            // The label uses the counts the dialog passed, not counts taken from the lists.
            // Example: 5 paper outlets, online disabled and 2 broadcast outlets with broadcast
            // enabled give "신문 5 | 온라인 - | 방송 2".
            mediaListNum = mediaCnt.ToString();
            if (bPaperMediaDisable)
                mediaListNum = "-";

            string onlinemediaListNum;
            onlinemediaListNum = onlinemediaCnt.ToString();
            if (bOnlineMediaDisable)
                onlinemediaListNum = "-";

            string airmediaListNum;
            airmediaListNum = airmediaCnt.ToString();
            if (airMediaDisable)
                airmediaListNum = "-";

            // Broadcast part is added only when broadcast is enabled.
            if (!mediaData.AirNewsEnable)
            {
                strAutoMediaCount = "신문 " + mediaListNum + " | 온라인 " + onlinemediaListNum;
            }
            else
            {
                strAutoMediaCount = "신문 " + mediaListNum + " | 온라인 " + onlinemediaListNum + " | 방송 " + airmediaListNum;
            }
            bt_select_target.Content = strAutoMediaCount;
        }

		// 'AND' 옵션 선택 이벤트
		private void OptionAND(object sender, System.Windows.RoutedEventArgs e)
		{
			// Keyword option handler. It also checks its own radio, so a call from another
			// element, such as a label, selects it too.
			rb_keyword_and.IsChecked = true;
			strOption = "AND";
		}

		// 'OR' 옵션 선택 이벤트
		private void OptionOR(object sender, System.Windows.RoutedEventArgs e)
		{
			// Sets the keyword option to OR and checks the matching radio.
			rb_keyword_or.IsChecked = true;
			strOption = "OR";
		}

		// 'AND_RM' 옵션 선택 이벤트
		private void OptionAND_RM(object sender, System.Windows.RoutedEventArgs e)
		{
			// Sets the exclusion option to AND and checks the matching radio.
			rb_exkeyword_and.IsChecked = true;
			strOption_RM = "AND";
	    }

		// 'OR_RM' 옵션 선택 이벤트
		private void OptionOR_RM(object sender, System.Windows.RoutedEventArgs e)
		{
			// Sets the exclusion option to OR and checks the matching radio.
			rb_exkeyword_or.IsChecked = true;
			strOption_RM = "OR";
        }

		private void lb_erase_MouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
		{
			// Erase label handler. It clears the nearest TextBox ancestor of the clicked element
			// and does nothing if there is none.
			FrameworkElement el = (sender as FrameworkElement);
			TextBox tb = FennevelTools.FindAncestor<TextBox>(el);
			if (tb == null) return;
			tb.Text = "";
		}

		private void lb_mouseup(object sender, System.Windows.Input.MouseButtonEventArgs e)
		{
			FrameworkElement el = (sender as FrameworkElement);
			// Label click forwards to the ToggleButton stored in the label's Tag. It does nothing
			// if the Tag holds no toggle button.
			System.Windows.Controls.Primitives.ToggleButton tb = el.Tag as System.Windows.Controls.Primitives.ToggleButton;
			if (tb == null) return;
            // A radio button is only ever checked this way; other toggles, such as check boxes,
            // flip state.
            if (el.Tag is RadioButton)
			{
				tb.IsChecked = true;
			}
			else
			{
				tb.IsChecked = !tb.IsChecked.Value;
			}
		}

        // 확인버튼
		private void bt_confirm_Click(object sender, RoutedEventArgs e)
		{
            // 일반 검색
            if (!IsCustomQueryMode)
			{
				// 제목/본문/기자명 CHECK BOX
				bCheckFieldTitle = (bool)cbCheckTitle.IsChecked;
				// Keyword mode reads the field check boxes into the fields first, so the
				// validation below sees what is on screen.
				bCheckFieldContents = (bool)cbCheckContents.IsChecked;
				bCheckFieldReporter = (bool)cbCheckReporter.IsChecked;

				// 제목 및 면 AD 검색 제외 CHECK BOX
				bCheckFieldExceptTitleAd = (bool)cbCheckFieldExceptTitleAd.IsChecked;
				bCheckFieldExceptPageAd = (bool)cbCheckFieldExceptPageAd.IsChecked;

				// 검색 필드 확인 : 제목/본문/기자명 중 1개 필드는 선택되어야 함
				if (!bCheckFieldTitle && !bCheckFieldContents && !bCheckFieldReporter)
				{
					// At least one of title, contents and reporter must be checked; otherwise a
					// warning is shown and the dialog stays open.
					CustomMessageBox.Show("제목/본문/기자명 항목 중 하나 이상 선택해주세요.", Default.MESSAGEBOX_HEADER, MessageBoxButton.OK, MessageBoxImage.Warning, true);
					return;
				}

                string str;

                // Raw text is checked for emptiness before cleaning; only this case gets a
                // warning.
                str = tb_keyword.Text;
                // 빈 텍스트
				if (str == "")
				{
					CustomMessageBox.Show("검색어를 입력해 주세요", Default.MESSAGEBOX_HEADER, MessageBoxButton.OK, MessageBoxImage.Warning, true);
					return;
				}

				// 탭 문자를 공백으로 대체
				str = str.Trim();
				// Tabs become spaces so that the filter and the collapsing below treat them like
				// any other gap.
				str = str.Replace("\t", " ");

                // 하이픈 및 지정 외 특수문자를 공백으로 대체
                str = str.Replace("-", "〓");
                // Hyphens are swapped for 〓 before filtering and restored after it. Everything
                // except Latin letters, digits, Hangul syllables, the 一-龥 ideograph range, &,
                // period, middle dot and 〓 turns into a space. A 〓 typed by the user also comes
                // out as a hyphen.
                str = Regex.Replace(str, "[^a-zA-Z0-9가-힣一-龥&〓.·]", " ", RegexOptions.Singleline);
                str = str.Replace("〓", "-");

                // Repeats until no double space is left, so a run of any length shrinks to one
                // space.
                while (str.IndexOf("  ") != -1)
                    str = str.Replace("  ", " ");

                // 공백 제거 완료
                str = str.TrimStart(new char[0]);
                // An empty char array trims whitespace. Example: " foo-bar,\tbaz! " becomes
                // "foo-bar, baz!", then "foo-bar  baz " after the filter, then "foo-bar baz".
                str = str.TrimEnd(new char[0]);

                // 이중 공백 재처리
                string[] result2 = str.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                // Splitting on spaces and rejoining with single spaces gives the final keyword
                // form.
                string strFinalResult2 = "";
                for (int i = 0; i < result2.Length; i++)
                {
                    if (result2[i] != "")
                    {
                        strFinalResult2 += result2[i] + " ";
                    }
                }
                str = strFinalResult2.Trim();

                // The cleaned keyword is shown in the box. If filtering removed everything, for
                // example input "!!!", the dialog stays open with no message.
                tb_keyword.Text = str;
                if (str == "")
					return;

                // 제외 검색
                string strExKeyWord = tb_ex_keyword.Text;
                // The exclusion keywords go through the same cleaning as the keywords. An empty
                // result is allowed and saved as empty.
                strExKeyWord = strExKeyWord.Trim();
                strExKeyWord = strExKeyWord.Replace("\t", " ");

                // Same hyphen placeholder and character filter as the keyword.
                strExKeyWord = strExKeyWord.Replace("-", "〓");
                strExKeyWord = Regex.Replace(strExKeyWord, "[^a-zA-Z0-9가-힣一-龥&〓.·]", " ", RegexOptions.Singleline);
                strExKeyWord = strExKeyWord.Replace("〓", "-");

                // Collapses space runs, then trims.
                while (strExKeyWord.IndexOf("  ") != -1)
                {
                    strExKeyWord = strExKeyWord.Replace("  ", " ");
                }

                strExKeyWord = strExKeyWord.TrimStart(new char[0]);
                strExKeyWord = strExKeyWord.TrimEnd(new char[0]);

                // 이중 공백 재처리
                string[] result = strExKeyWord.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                // Rejoins the exclusion words with single spaces.
                string strFinalResult = "";
                for (int i = 0; i < result.Length; i++)
                {
                    if (result[i] != "")
                    {
                        strFinalResult += result[i] + " ";
                    }
                }
                strExKeyWord = strFinalResult.Trim();

                // Shows the cleaned exclusion text; the group index is then read from the combo
                // box text.
                tb_ex_keyword.Text = strExKeyWord;

                // 그룹 선택 값을 갱신
                if (cb_select_group.Text == "")
                    nGroupID = 0;
                else
                    nGroupID = asg.FindGroupIndex(cb_select_group.Text);

                // 결과를 ask로 변환해 놓는다
                ask.Keyword     = str;
                // Every setting is copied into ask, the object the caller reads after DialogResult
                // is true.
                ask.ExKeyword   = strExKeyWord;
                ask.Option      = strOption;
                ask.OptionRM    = strOption_RM;
                ask.Media       = strAutoPaperMedia;
                ask.MediaOnline = strAutoOnlineMedia;
                ask.MediaAirNews = strAutoAirNewsMedia;
                ask.Checked     = true;
                ask.GroupID     = nGroupID;

                ask.PaperDisable    = bPaperMediaDisable;
                ask.OnlineDisable   = bOnlineMediaDisable;
                ask.AirNewsDisable  = bAirNewsMediaDisable;
                ask.bAllSearchOnline = bAllSearchOnline;
                // Field flags are read again from the check boxes, giving the same values as the
                // fields set above.
                ask.CheckFieldTitle      = (bool)cbCheckTitle.IsChecked;
                ask.CheckFieldContents   = (bool)cbCheckContents.IsChecked;
                ask.CheckFieldReporter   = (bool)cbCheckReporter.IsChecked;
                ask.CheckFieldExceptTitleAd = (bool)cbCheckFieldExceptTitleAd.IsChecked;
                ask.CheckFieldExceptPageAd = (bool)cbCheckFieldExceptPageAd.IsChecked;
                // Smart-search flag comes straight from its check box in both modes.
                ask.IsMorpMode = (bool)cbSearchNGramUseEnable.IsChecked;
                ask.IsCustomQueryMode = false;
                ask.CustomQuery = "";

                // Setting DialogResult is what the caller checks; Close follows.
                DialogResult = true;
				Close();
			}
			else
			{
                string str;

                // Custom query mode: the query text is not filtered, so its own syntax survives.
                str = tb_advance_keyword.Text;

                // 빈 텍스트
				if (str == "")
				{
					CustomMessageBox.Show("검색어를 입력해 주세요", Default.MESSAGEBOX_HEADER, MessageBoxButton.OK, MessageBoxImage.Warning, true);
					return;
				}

                // Only outer whitespace, tabs and repeated spaces are normalised.
                str = tb_advance_keyword.Text.Trim();
                str = str.Replace("\t", " ");

                // 공백 처리
                string[] result2 = str.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                // Splitting on single spaces with empty entries removed, then rejoining, collapses
                // every space run to one.
                string strFinalResult2 = "";
                for (int i = 0; i < result2.Length; i++)
                {
                    if (result2[i] != "")
                    {
                        strFinalResult2 += result2[i] + " ";
                    }
                }
                str = strFinalResult2.Trim();

                // The normalised query goes back into the box; a blank-only query is dropped with
                // no message.
                tb_advance_keyword.Text = str;
                if (str == "")
					return;

				// Group index from the combo text; empty text gives 0.
				if (cb_select_group.Text == "")
					nGroupID = 0;
				else
					nGroupID = asg.FindGroupIndex(cb_select_group.Text);

                // 결과를 ask로 변환해 놓는다
                ask.Keyword     = "";
                // Keyword fields are cleared, because only CustomQuery holds the search in this
                // mode.
                ask.ExKeyword   = "";
                ask.Option      = strOption;
                ask.OptionRM    = strOption_RM;
                ask.Media       = strAutoPaperMedia;
                ask.MediaOnline = strAutoOnlineMedia;
                ask.MediaAirNews = strAutoAirNewsMedia;
                ask.Checked     = true;
                ask.GroupID     = nGroupID;

                ask.PaperDisable    = bPaperMediaDisable;
                ask.OnlineDisable   = bOnlineMediaDisable;
                ask.AirNewsDisable  = bAirNewsMediaDisable;
                ask.bAllSearchOnline = bAllSearchOnline;

                // Field flags are set back to the new-entry defaults instead of being read from
                // the check boxes.
                ask.CheckFieldTitle      = true;
                ask.CheckFieldContents   = true;
                ask.CheckFieldReporter   = false;
                ask.CheckFieldExceptTitleAd = false;
                ask.CheckFieldExceptPageAd = false;
                ask.IsMorpMode = (bool)cbSearchNGramUseEnable.IsChecked;
                // Marks the entry as a custom query and stores the cleaned text.
                ask.IsCustomQueryMode = true;
                ask.CustomQuery       = str;

                // Accepts the dialog and closes it.
                DialogResult = true;
				Close();
			}
        }

		// 검색필드 - 일반검색
		private void rb_general_Checked(object sender, RoutedEventArgs e)
		{
			// Selecting the general radio switches bt_confirm_Click to keyword handling.
			IsCustomQueryMode = false;
		}

		// 검색필드 - 상세검색
		private void rb_advance_Checked(object sender, RoutedEventArgs e)
		{
			// Selecting the advanced radio switches bt_confirm_Click to custom-query handling.
			IsCustomQueryMode = true;
		}

		private void Window_PreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
		{
			// Preview tunnels, so the window sees Enter before the focused text box.
			if (e.Key == Key.Return)
			{
                // Enter confirms only while one of the three text boxes has focus; elsewhere it
                // goes on normally.
                if (tb_keyword.IsKeyboardFocusWithin ||
                    tb_ex_keyword.IsKeyboardFocusWithin ||
                    tb_advance_keyword.IsKeyboardFocusWithin)
                {
                    // Raising the click event runs bt_confirm_Click exactly as a mouse click
                    // would. Handled stops the text box from receiving the Enter.
                    bt_confirm.RaiseEvent(new RoutedEventArgs(Button.ClickEvent));
                    e.Handled = true;
                }
            }
		}

		private void Window_Loaded(object sender, RoutedEventArgs e)
		{
			// Needs Owner to be an AutoSearchConfigExWindow, because the example images are loaded
			// from its main window's skin path.
			im_advance.Source = ImageTools.BitmapImageFromUri(new Uri(((this.Owner as AutoSearchConfigExWindow).window).li.strSkinPath + System.IO.Path.DirectorySeparatorChar + @"example_search_template_img.png"));
			imgSmartSearchHelp.Source = ImageTools.BitmapImageFromUri(new Uri(((this.Owner as AutoSearchConfigExWindow).window).li.strSkinPath + System.IO.Path.DirectorySeparatorChar + @"example_smartsearch_img.png"));
        }

		private void btnSearchNGramUseEnableHelp_Click(object sender, RoutedEventArgs e)
		{
            // Toggles the help popup and swaps the normal and "on" buttons, so the "on" image is
            // visible exactly while the popup is open.
            if(popSmartSearchHelp.IsOpen == false)
            {
                btnSearchNGramUseEnableHelp.Visibility = System.Windows.Visibility.Collapsed;
                btnSearchNGramUseEnableHelp_on.Visibility = System.Windows.Visibility.Visible;

                popSmartSearchHelp.IsOpen = true;
            }
            else
            {
                btnSearchNGramUseEnableHelp.Visibility = System.Windows.Visibility.Visible;
                btnSearchNGramUseEnableHelp_on.Visibility = System.Windows.Visibility.Collapsed;

                popSmartSearchHelp.IsOpen = false;
            }
        }

		private void imgSmartSearchHelp_PreviewMouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
		{
            // Clicking the help image closes the popup and restores the normal button, the same
            // state as the second click on the help button.
            btnSearchNGramUseEnableHelp.Visibility = System.Windows.Visibility.Visible;
            btnSearchNGramUseEnableHelp_on.Visibility = System.Windows.Visibility.Collapsed;

            popSmartSearchHelp.IsOpen = false;
        }
    }
}
