/*
 * Runs a media-selection dialog over three categories (paper; online, split into newspaper,
 * broadcast and magazine lists; air news) and reports the checked media codes as '_'-joined
 * strings. Each constructor parses the starting codes and builds one MediaList tree per category
 * with local lambdas. Those lambdas link every node to its parent and holding list and store leaf
 * totals on each parent. The constructor then binds group lists, select-all boxes and tabs to the
 * roots and loads saved presets from a per-user INI. ConfirmMedia walks the bound trees' leaves
 * and either writes the result into a SearchGroup or raises OnSelMediaInputEvent. Name search,
 * presets and Excel export read and change the same trees.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Threading;

using System.Diagnostics;

namespace TelriTix
{
    /// <summary>
    /// MediaSelectWindow.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class MediaSelectWindow : Window
    {
        /// <summary>
        /// Created in every constructor from "SearchInfoManual" and window.ui.strID. The preset
        /// methods read and write their PaperPreset, OnlinePreset and AirNewsPreset sections
        /// through it, so it has to exist before the Load*PresetData calls that end each
        /// constructor.
        /// </summary>
        INI ini;
        /// <summary>
        /// Paper presets held in memory. LoadPaperMediaPresetData rebuilds this list from the INI,
        /// the save and delete handlers change it, and RefreshPaperMediaPresetData writes the whole
        /// list back. The combo box lists the names in the same order as this collection.
        /// </summary>
        ObservableCollection<MediaPreset> colPaperMediaPreset = new ObservableCollection<MediaPreset>();
        /// <summary>
        /// Online presets. One preset holds codes from all three online lists together, because
        /// save and load walk the newspaper, broadcast and magazine trees into and out of the same
        /// code list.
        /// </summary>
        ObservableCollection<MediaPreset> colOnlineMediaPreset = new ObservableCollection<MediaPreset>();
        /// <summary>
        /// Air-news presets, stored in the AirNewsPreset INI section with the same PresetNameNNN
        /// and PresetMediaNNN key layout as paper.
        /// </summary>
        ObservableCollection<MediaPreset> colAirNewsMediaPreset = new ObservableCollection<MediaPreset>();
        /// <summary>
        /// Subscribers receive the values after ConfirmMedia's adjustments. A category reported as
        /// disabled may have been disabled by the user, or may simply have had nothing checked when
        /// it was still enabled.
        /// </summary>
        public event OnSelMediaInputHandler OnSelMediaInputEvent;
        /// <summary>
        /// Each string lists codes in tree order, each followed by '_'. Example: paper leaves 1234
        /// and 5678 checked give sendMediaList "1234_5678_" and mediaCnt 2. The online string and
        /// count combine the newspaper, broadcast and magazine lists into one value.
        /// </summary>
        public delegate void OnSelMediaInputHandler(string sendMediaList, int mediaCnt, bool paperMediaDisable, string sendOnlineMediaList, int onlinemediaCnt, bool onlineMediaDisable, string sendairMediaList, int airmediaCnt, bool airMediaDisable, bool onlineAllSearch);

        /// <summary>
        /// Holds the kinds and media for every category, plus AirNewsEnable. The search-key and
        /// group-edit constructors also write their parsed selected-code lists into it.
        /// </summary>
        private Media mediaData = null;
        /// <summary>
        /// Static, and assigned by every constructor, so it refers to the most recently created
        /// dialog, not necessarily the one a caller is working with.
        /// </summary>
        public static MediaSelectWindow _this = null;

        /// <summary>
        /// Per-category disable flags. They start from constructor input, follow the matching
        /// disable check box, and ConfirmMedia can switch one on when its category ends up with
        /// nothing checked.
        /// </summary>
        bool bPaperMediaSearchDisable = false;
        bool bOnlineMediaSearchDisable = false;
        bool bAirMediaSearchDisable = false;

        /// <summary>
        /// Static, so its value survives from one dialog instance to the next. The search-key
        /// constructor sets it from the key and the group-edit constructor clears it. The first
        /// constructor leaves whatever an earlier dialog stored. cbSelectAllOnline_Click changes
        /// it, and ConfirmMedia passes it to subscribers.
        /// </summary>
        public static bool bAllSearchOnline = false;

        /// <summary>
        /// Supplies the user ID for the INI and the two settings that decide whether the Naver and
        /// Daum quick-select buttons are shown.
        /// </summary>
        public MainWindow window;

        /// <summary>
        /// Builds the dialog from codes passed in as '_'-joined strings, for example "1234_5678_".
        /// Each category tab starts with the passed codes checked. Only the paper and air-news
        /// disable flags are applied here. The online controls are set up when the online tab is
        /// selected.
        /// </summary>
        public MediaSelectWindow(MainWindow _window, Media _mediaData, string _strSelectedCodePaper = "", string _strSelectedCodeOnline = "", string _strSelectedCodeAir = "", bool _bPaperMediaSearchDisable = false, bool _bOnlineMediaSearchDisable = false, bool _bAirMediaSearchDisable = false, bool _bIsReporter = false)
        {
            // A failure to apply the theme is only traced. Construction continues with the
            // controls created below.
            try
            {
                DevExpress.Xpf.Core.ThemeManager.SetTheme(this, new DevExpress.Xpf.Core.Theme("TelriTix", "DevExpress.Xpf.Themes.TelriTix.v16.1", "Standard Themes", null, null) { AssemblyName = "DevExpress.Xpf.Themes.TelriTix.v16.1" });
            }
            catch (Exception ex) { Trace.WriteLine(ex.Message); }

            // Must run before any named control is used. Every control referenced from here on is
            // created by this call.
            InitializeComponent();

            // window has to be assigned before the INI line below, which reads the user ID from
            // it.
            window = _window;
            mediaData = _mediaData;
            _this = this;

            ini = new INI("SearchInfoManual", window.ui.strID);

            // The Daum and combined buttons are shown only inside the Naver branch. With
            // NaverMediaEnable off, EnableIncludeDaumArticle has no effect on the buttons.
            if (window.setting.NaverMediaEnable)
            {
                btn_selectNaver.Visibility = System.Windows.Visibility.Visible;

                if (window.setting.EnableIncludeDaumArticle)
                {
                    btn_selectDaum.Visibility = System.Windows.Visibility.Visible;
                    btn_selectNaverDaum.Visibility = System.Windows.Visibility.Visible;
                }
            }

            // 종일뉴스 버튼 처리
            if (mediaData.AirNewsEnable == false)
            {
                // Only the tab is hidden. The air tree is still built and bound below, and
                // ConfirmMedia ignores the air count and air flag while AirNewsEnable is false.
                tabItem3.Visibility = System.Windows.Visibility.Collapsed;
            }

            // Parsed starting codes per category. Make_MediaData marks a medium checked when its
            // code is found in the matching list by exact string comparison.
            ObservableCollection<string> tmpFilteredPaperMediaCode = new ObservableCollection<string>();
            ObservableCollection<string> tmpFilteredOnlineMidaCode = new ObservableCollection<string>();
            ObservableCollection<string> tmpFilteredAirMediaCode = new ObservableCollection<string>();
            // Paper codes are kept only when exactly 4 characters long. Any other length is
            // dropped and that medium starts unchecked.
            foreach (string strCode in _strSelectedCodePaper.Split(new char[] { '_' }, StringSplitOptions.RemoveEmptyEntries))
            {
                // Example: "1234_56_7890_" splits into 1234, 56 and 7890. 56 is dropped, so that
                // medium starts unchecked even if a paper medium carries that code.
                if (strCode.Length == 4)
                    tmpFilteredPaperMediaCode.Add(strCode);
            }
            // Online codes are kept at any non-empty length, unlike paper codes.
            foreach (string strCode in _strSelectedCodeOnline.Split(new char[] { '_' }, StringSplitOptions.RemoveEmptyEntries))
            {
                if (strCode != null && strCode != "")
                    tmpFilteredOnlineMidaCode.Add(strCode);
            }
            // Air codes are likewise kept at any non-empty length.
            foreach (string strCode in _strSelectedCodeAir.Split(new char[] { '_' }, StringSplitOptions.RemoveEmptyEntries))
            {
                if (strCode != "")
                    tmpFilteredAirMediaCode.Add(strCode);
            }

            #region MediaMake
            // Builds a three-level tree for one category: a single root, whose children are the
            // kinds, whose children are the media. Only the leaf media carry a Code. The returned
            // list always holds exactly one root, so the callers can index [0] without a check.
            Func<SM5ObservableCollection<MediumKind>, ObservableCollection<string>, bool, List<MediaList>> Make_MediaData = (x1, x2, is_online_or_air) =>
            {
                // The returned list holds the category root. The root has no Code and no Media
                // text. Its children are the kind nodes.
                List<MediaList> result = new List<MediaList>();

                // A new list is filled from the source, so removing the first paper kind below
                // leaves the source collection intact. The media collections inside each kind are
                // still the same objects as in the source.
                var list = new List<MediumKind>(x1);
                x1.CopyTo(list.ToArray(), 0);
                // For paper, the first kind in the source collection is dropped and never shown.
                // Online and air-news lists keep every kind.
                if (is_online_or_air == false)
                    list.RemoveAt(0);

                // Kinds without media are filtered out, so no kind row in a group list is ever
                // empty. For each remaining kind, the kind node's Media is its strKind, and its
                // children are one leaf per medium.
                result.AddRange
                (
                    new MediaList[]
                    {
                        new MediaList() { lt_content = list.Where(x => !x.colServicePaper.Count.Equals(0)).Select(x =>
                        {
                            // Only online and air-news media are re-sorted by name. Paper media
                            // keep their source order. The Sort runs on the shared source
                            // collection, so it reorders it in place.
                            if (is_online_or_air == true)
                                x.colServicePaper.Sort(new MediumNameComparer());

                            return new MediaList() { lt_content = x.colServicePaper.Select(z =>
                            {
                                // A medium starts checked only when its code appears exactly in
                                // the passed list.
                                bool check = false;
                                if (x2.IndexOf(z.strCode) > -1)
                                    check = true;

                                    // Leaves carry Code, name and the Naver and Daum flags. They
                                    // are the nodes from which ConfirmMedia, the presets, the
                                    // counts and the name search read codes.
                                    return new MediaList() { Code = z.strCode, Media = z.strName, Check = check, IsNaver = z.IsNaverSearchMedia, IsDaum = z.IsDaumSearchMedia };
                            }).ToList()
                                        , Media = x.strKind };
                        }).ToList() }
                    }
                );

                if(result.Count.Equals(0))
                    result.Add(new MediaList() { Media = "매체없음" });

                return result;
            };

            // Declared as null first so the lambda can call itself recursively.
            Func<List<MediaList>, MediaList, List<int>> Recursive_Collection = null;
            // Walks a subtree and returns five totals: [checked, all, Naver, Daum, Naver-or-Daum].
            // Only nodes with a Code (the leaves) are counted. Each parent x1 gets its totals
            // stored. Example: a kind with 3 media, 2 checked and 1 Naver, gets nCheck 2, nCount 3
            // and nNaverCount 1. Its root adds up the totals of all kinds.
            Recursive_Collection = (x, x1) =>
            {
                List<int> returnResult = new List<int>();

                // Five zeros, so the children's totals can be added slot by slot in the loop
                // below.
                returnResult.AddRange(new int[5]);

                int nCheckedCnt = 0;
                int nAllCnt = 0;
                int nNaverCnt = 0;
                int nDaumCnt = 0;
                int nNaverOrDaumCnt = 0;

                // For a leaf, x is its lt_content. When that is null, nothing is stored on the
                // leaf and the five totals come back as zero.
                if(x != null)
                {
                    foreach (MediaList m in x)
                    {
                        // Links each child back to its parent and to the list that holds it, so
                        // that checks can be propagated up and down the tree.
                        m.parent = x1;
                        m.lt_this = x;
                        // Recursion reaches the leaves first. Every parent's stored totals
                        // therefore already include all levels below it.
                        var v = Recursive_Collection(m.lt_content, m);

                        for (int k = 0; k < 5; k++)
                            returnResult[k] += v[k];
                    }

                    // Counts only the nodes that sit directly in x and have a Code. Group nodes
                    // have none, and their subtrees were summed by the loop above. Example: 3
                    // leaves with one checked add 1 to slot 0 and 3 to slot 1.
                    nCheckedCnt = x.Count(y => y.Check == true && y.Code != null);
                    nAllCnt = x.Count(y => y.Code != null);
                    nNaverCnt = x.Count(y => y.IsNaver == true && y.Code != null);
                    nDaumCnt = x.Count(y => y.IsDaum == true && y.Code != null);
                    nNaverOrDaumCnt = x.Count(y => y.IsNaverDaum == true && y.Code != null);

                    int[] tmpArray = { nCheckedCnt, nAllCnt, nNaverCnt, nDaumCnt, nNaverOrDaumCnt };

                    for(int j = 0; j < 5; j++)
                        returnResult[j] += tmpArray[j];

                    // Index order must match tmpArray: 0 is checked, 1 is all, 2 is Naver, 3 is
                    // Daum, 4 is Naver-or-Daum.
                    x1.nCount = returnResult[1];
                    x1.nNaverCount = returnResult[2];
                    x1.nDaumCount = returnResult[3];
                    x1.nNaverOrDaumCount = returnResult[4];
                    x1.nCheck = returnResult[0];
                }

                // The returned totals let the caller add this subtree into its own parent's sums.
                return returnResult;
            };

            // Top-level nodes get lt_this but no parent. The root is the top of the propagation
            // chain.
            Action<List<MediaList>> Recursive_Collection_Make = (x) =>
            {
                foreach (MediaList m in x)    
                {
                    m.lt_this = x;
                    // The totals returned here are dropped. Controls read the counts from the
                    // stored node fields instead.
                    Recursive_Collection(m.lt_content, m);
                }

                return;
            };

            #endregion

            #region SetList

            // 지면 처리

            List<MediaList> MediaList_Paper = Make_MediaData(mediaData.colServicePaper, tmpFilteredPaperMediaCode, false);
            // Runs before binding, so every node already has its parent, lt_this and counts when
            // the controls first read them.
            Recursive_Collection_Make(MediaList_Paper);
            // Group lists show the kinds. The Tag points at the matching content list that
            // lb_paper_group_SelectionChanged fills.
            lb_paper_group.ItemsSource = MediaList_Paper[0].lt_content;
            lb_paper_group.Tag = lb_paper_content;
            // Selecting the first kind raises lb_paper_group_SelectionChanged, which fills
            // lb_paper_content with that kind's media.
            lb_paper_group.SelectedIndex = 0;
            // The select-all box works on the paper root, whose counts cover every paper medium in
            // the tree.
            cbSelectAll.DataContext = MediaList_Paper[0];

            // 온라인 처리

            // 인터넷 신문
            List<MediaList> MediaList_OnlineInternet = Make_MediaData(mediaData.colOnlinePaperMediumKinds, tmpFilteredOnlineMidaCode, true);
            // One online code collection is matched against all three online categories. A code
            // present in two of them checks the medium in both lists.
            Recursive_Collection_Make(MediaList_OnlineInternet);
            lb_onlinepaper_group.ItemsSource = MediaList_OnlineInternet[0].lt_content;
            lb_onlinepaper_group.Tag = lb_onlinepaper_content;
            lb_onlinepaper_group.SelectedIndex = 0;

            // 인터넷 방송
            List<MediaList> MediaList_OnlineBroad = Make_MediaData(mediaData.colOnlineBroadcastMediumKinds, tmpFilteredOnlineMidaCode, true);
            // The broadcast list is built from its own kinds, with the same online code
            // collection.
            Recursive_Collection_Make(MediaList_OnlineBroad);
            lb_onlinebroad_group.ItemsSource = MediaList_OnlineBroad[0].lt_content;
            lb_onlinebroad_group.Tag = lb_onlinebroad_content;
            lb_onlinebroad_group.SelectedIndex = 0;

            // 인터넷 잡지
            List<MediaList> MediaList_OnlineMagazine = Make_MediaData(mediaData.colOnlineMagazineMediumKinds, tmpFilteredOnlineMidaCode, true);
            // The magazine list follows the same steps.
            Recursive_Collection_Make(MediaList_OnlineMagazine);
            lb_onlinemag_group.ItemsSource = MediaList_OnlineMagazine[0].lt_content;
            lb_onlinemag_group.Tag = lb_onlinemag_content;
            lb_onlinemag_group.SelectedIndex = 0;

            // 종일뉴스 처리

            List<MediaList> MediaList_AirNews = Make_MediaData(mediaData.colServiceAirNews, tmpFilteredAirMediaCode, true);
            // Air news is built and bound even when its tab is hidden, so ConfirmMedia and the
            // presets can always walk lb_air_group.
            Recursive_Collection_Make(MediaList_AirNews);
            lb_air_group.ItemsSource = MediaList_AirNews[0].lt_content;
            lb_air_group.Tag = lb_air_content;
            lb_air_group.SelectedIndex = 0;
            cbSelectAllAir.DataContext = MediaList_AirNews[0];

            // 전체 처리

            List<MediaList> MediaList_OnlineAll = new List<MediaList>();
            // Wraps the three online roots under one extra root. This gives the online select-all
            // and the Naver/Daum buttons totals across all three online categories. It must run
            // after the three single-category builds. It reuses the same nodes, and each category
            // root gets the wrapper child as its parent.
            MediaList_OnlineAll.Add(new MediaList() {lt_content = new List<MediaList>() { new MediaList() { lt_content = MediaList_OnlineInternet }, new MediaList() { lt_content = MediaList_OnlineBroad }, new MediaList() { lt_content = MediaList_OnlineMagazine } } });
            // Walking the combined root recomputes the same counts for everything below the
            // category roots. Example: newspaper 30, broadcast 10 and magazine 5 media give the
            // combined root nCount 45. The quick-select buttons compare that total with their
            // Naver or Daum totals.
            Recursive_Collection_Make(MediaList_OnlineAll);
            // The online select-all box and the three quick-select buttons share the combined
            // root, so each acts across every online list at once.
            cbSelectAllOnline.DataContext = MediaList_OnlineAll[0];
            btn_selectNaver.DataContext = MediaList_OnlineAll[0];
            btn_selectDaum.DataContext = MediaList_OnlineAll[0];
            btn_selectNaverDaum.DataContext = MediaList_OnlineAll[0];
            // Each tab's DataContext is its category root. The outer online tab gets the combined
            // root, and each inner online tab gets its own category root.
            tabItem1.DataContext = MediaList_Paper[0];
            tabOnlineItem1.DataContext = MediaList_OnlineInternet[0];
            tabOnlineItem2.DataContext = MediaList_OnlineBroad[0];
            tabOnlineItem3.DataContext = MediaList_OnlineMagazine[0];
            tabItem2.DataContext = MediaList_OnlineAll[0];
            tabItem3.DataContext = MediaList_AirNews[0];

            #endregion

            this.bOnlineMediaSearchDisable = _bOnlineMediaSearchDisable;
            this.bPaperMediaSearchDisable = _bPaperMediaSearchDisable;
            // The paper controls are enabled or disabled as a group. This is the same set of
            // controls that cbPaperMediaDisable_Click updates.
            cbPaperMediaDisable.IsChecked = bPaperMediaSearchDisable;
            cbSelectAll.IsEnabled = !bPaperMediaSearchDisable;
            lb_paper_group.IsEnabled = !bPaperMediaSearchDisable;
            lb_paper_content.IsEnabled = !bPaperMediaSearchDisable;
            cbPaperMediaPreset.IsEnabled = !bPaperMediaSearchDisable;
            btnPaperMediaPresetLoad.IsEnabled = !bPaperMediaSearchDisable;
            btnPaperMediaPresetSave.IsEnabled = !bPaperMediaSearchDisable;
            btnPaperMediaPresetDel.IsEnabled = !bPaperMediaSearchDisable;

            this.bAirMediaSearchDisable = _bAirMediaSearchDisable;
            // The air controls follow the same pattern as paper and match the set that
            // cbAirMediaDisable_Click updates.
            cbAirMediaDisable.IsChecked = bAirMediaSearchDisable;
            cbSelectAllAir.IsEnabled = !bAirMediaSearchDisable;
            lb_air_group.IsEnabled = !bAirMediaSearchDisable;
            lb_air_content.IsEnabled = !bAirMediaSearchDisable;
            cbAirNewsMediaPreset.IsEnabled = !bAirMediaSearchDisable;
            btnAirMediaPresetLoad.IsEnabled = !bAirMediaSearchDisable;
            btnAirMediaPresetSave.IsEnabled = !bAirMediaSearchDisable;
            btnAirMediaPresetDel.IsEnabled = !bAirMediaSearchDisable;

            
            // Presets only fill the combo boxes here. No check changes until the user loads one.
            LoadPaperMediaPresetData();
           
            LoadOnlineMediaPresetData();

            LoadAirNewsMediaPresetData();
        }

        #region 특수용도 오버로딩 생성자
        /// <summary>
        /// Opens the dialog from the search key's media settings. The main window is found among
        /// the open application windows. No main window is passed in.
        /// </summary>
        public MediaSelectWindow(Media _mediaData, AutoSearchKey _ask)
        {
            try
            {
                // Same theme setup as the first constructor. A failure is traced and construction
                // continues.
                DevExpress.Xpf.Core.ThemeManager.SetTheme(this, new DevExpress.Xpf.Core.Theme("TelriTix", "DevExpress.Xpf.Themes.TelriTix.v16.1", "Standard Themes", null, null) { AssemblyName = "DevExpress.Xpf.Themes.TelriTix.v16.1" });
            }
            catch (Exception ex) { Trace.WriteLine(ex.Message); }

            InitializeComponent();

            mediaData = _mediaData;
            _this = this;

            // If no MainWindow is open, window stays null and the INI line below throws.
            foreach (Window w in Application.Current.Windows)
                if (w is MainWindow)
                {
                    window = w as MainWindow;
                    break;
                }

            // window here comes from the application-window loop above, not from an argument.
            ini = new INI("SearchInfoManual", window.ui.strID);

            if (window.setting.NaverMediaEnable)
            {
                btn_selectNaver.Visibility = System.Windows.Visibility.Visible;

                if (window.setting.EnableIncludeDaumArticle)
                {
                    btn_selectDaum.Visibility = System.Windows.Visibility.Visible;
                    btn_selectNaverDaum.Visibility = System.Windows.Visibility.Visible;
                }
            }

            // 종일뉴스 버튼 처리
            if (mediaData.AirNewsEnable == false)
            {
                tabItem3.Visibility = System.Windows.Visibility.Collapsed;
            }

            ObservableCollection<string> tmpFilteredPaperMediaCode = new ObservableCollection<string>();
            ObservableCollection<string> tmpFilteredOnlineMidaCode = new ObservableCollection<string>();
            ObservableCollection<string> tmpFilteredAirMediaCode = new ObservableCollection<string>();

            // The key's three strings play the role of the first constructor's string arguments,
            // in the same '_'-joined format.
            string strSelectedCodePaper = _ask.Media;
            string strSelectedCodeOnline = _ask.MediaOnline;
            string strSelectedCodeAir = _ask.MediaAirNews;

            // Flags come from the key. The online flag is only stored here. Its controls pick it
            // up when the online tab is entered.
            bPaperMediaSearchDisable = _ask.PaperDisable;
            bOnlineMediaSearchDisable = _ask.OnlineDisable;
            bAirMediaSearchDisable = _ask.AirNewsDisable;

            bAllSearchOnline = _ask.bAllSearchOnline;

            // With online search-all on, every online code counts as selected, whatever the key
            // stored.
            if (bAllSearchOnline == true)
                strSelectedCodeOnline = mediaData.GetAllOnlineMediaCodeString(); // 모두 검색

            // Same filters as the first constructor. Paper codes must be exactly 4 characters
            // long. Online and air codes may be any non-empty length.
            foreach (string strCode in strSelectedCodePaper.Split(new char[] { '_' }, StringSplitOptions.RemoveEmptyEntries))
            {
                if (strCode.Length == 4)
                    tmpFilteredPaperMediaCode.Add(strCode);
            }
            foreach (string strCode in strSelectedCodeOnline.Split(new char[] { '_' }, StringSplitOptions.RemoveEmptyEntries))
            {
                if (strCode != null && strCode != "")
                    tmpFilteredOnlineMidaCode.Add(strCode);
            }
            foreach (string strCode in strSelectedCodeAir.Split(new char[] { '_' }, StringSplitOptions.RemoveEmptyEntries))
            {
                if (strCode != "")
                    tmpFilteredAirMediaCode.Add(strCode);
            }

            #region MediaMake
            // The tree builder and the two walkers below repeat the first constructor's lambdas. A
            // change to one copy has to be made in all three constructors, or the trees built by
            // each path will differ.
            Func<SM5ObservableCollection<MediumKind>, ObservableCollection<string>, bool, List<MediaList>> Make_MediaData = (x1, x2, is_online_or_air) =>
            {
                List<MediaList> result = new List<MediaList>();

                var list = new List<MediumKind>(x1);
                x1.CopyTo(list.ToArray(), 0);
                if (is_online_or_air == false)
                    list.RemoveAt(0);

                result.AddRange
                (
                    new MediaList[]
                    {
                        new MediaList() { lt_content = list.Where(x => !x.colServicePaper.Count.Equals(0)).Select(x =>
                        {
                            if (is_online_or_air == true)
                                x.colServicePaper.Sort(new MediumNameComparer());
                            return new MediaList() { lt_content = x.colServicePaper.Select(z =>
                            {
                                bool check = false;
                                if (x2.IndexOf(z.strCode) > -1)
                                    check = true;

                                    return new MediaList() { Code = z.strCode, Media = z.strName, Check = check, IsNaver = z.IsNaverSearchMedia, IsDaum = z.IsDaumSearchMedia };
                            }).ToList()
                                        , Media = x.strKind };
                        }).ToList() }
                    }
                );
                if (result.Count.Equals(0))
                    result.Add(new MediaList() { Media = "매체없음" });

                return result;
            };

            Func<List<MediaList>, MediaList, List<int>> Recursive_Collection = null;
            Recursive_Collection = (x, x1) =>
            {
                List<int> returnResult = new List<int>();

                returnResult.AddRange(new int[5]);

                int nCheckedCnt = 0;
                int nAllCnt = 0;
                int nNaverCnt = 0;
                int nDaumCnt = 0;
                int nNaverOrDaumCnt = 0;

                if (x != null)
                {
                    foreach (MediaList m in x)
                    {
                        m.parent = x1;
                        m.lt_this = x;
                        var v = Recursive_Collection(m.lt_content, m);

                        for (int k = 0; k < 5; k++)
                            returnResult[k] += v[k];
                    }

                    nCheckedCnt = x.Count(y => y.Check == true && y.Code != null);
                    nAllCnt = x.Count(y => y.Code != null);
                    nNaverCnt = x.Count(y => y.IsNaver == true && y.Code != null);
                    nDaumCnt = x.Count(y => y.IsDaum == true && y.Code != null);
                    nNaverOrDaumCnt = x.Count(y => y.IsNaverDaum == true && y.Code != null);

                    int[] tmpArray = { nCheckedCnt, nAllCnt, nNaverCnt, nDaumCnt, nNaverOrDaumCnt };

                    for (int j = 0; j < 5; j++)
                        returnResult[j] += tmpArray[j];

                    x1.nCount = returnResult[1];
                    x1.nNaverCount = returnResult[2];
                    x1.nDaumCount = returnResult[3];
                    x1.nNaverOrDaumCount = returnResult[4];
                    x1.nCheck = returnResult[0];
                }

                return returnResult;
            };

            Action<List<MediaList>> Recursive_Collection_Make = (x) =>
            {
                foreach (MediaList m in x)
                {
                    m.lt_this = x;
                    Recursive_Collection(m.lt_content, m);
                }

                return;
            };

            #endregion

            #region SetList

            // 지면 처리

            List<MediaList> MediaList_Paper = Make_MediaData(mediaData.colServicePaper, tmpFilteredPaperMediaCode, false);
            // Binding order and targets match the first constructor.
            Recursive_Collection_Make(MediaList_Paper);
            lb_paper_group.ItemsSource = MediaList_Paper[0].lt_content;
            lb_paper_group.Tag = lb_paper_content;
            lb_paper_group.SelectedIndex = 0;
            cbSelectAll.DataContext = MediaList_Paper[0];

            // 온라인 처리

            // 인터넷 신문
            List<MediaList> MediaList_OnlineInternet = Make_MediaData(mediaData.colOnlinePaperMediumKinds, tmpFilteredOnlineMidaCode, true);
            Recursive_Collection_Make(MediaList_OnlineInternet);
            lb_onlinepaper_group.ItemsSource = MediaList_OnlineInternet[0].lt_content;
            lb_onlinepaper_group.Tag = lb_onlinepaper_content;
            lb_onlinepaper_group.SelectedIndex = 0;

            // 인터넷 방송
            List<MediaList> MediaList_OnlineBroad = Make_MediaData(mediaData.colOnlineBroadcastMediumKinds, tmpFilteredOnlineMidaCode, true);
            Recursive_Collection_Make(MediaList_OnlineBroad);
            lb_onlinebroad_group.ItemsSource = MediaList_OnlineBroad[0].lt_content;
            lb_onlinebroad_group.Tag = lb_onlinebroad_content;
            lb_onlinebroad_group.SelectedIndex = 0;

            // 인터넷 잡지
            List<MediaList> MediaList_OnlineMagazine = Make_MediaData(mediaData.colOnlineMagazineMediumKinds, tmpFilteredOnlineMidaCode, true);
            Recursive_Collection_Make(MediaList_OnlineMagazine);
            lb_onlinemag_group.ItemsSource = MediaList_OnlineMagazine[0].lt_content;
            lb_onlinemag_group.Tag = lb_onlinemag_content;
            lb_onlinemag_group.SelectedIndex = 0;

            // 종일뉴스 처리

            List<MediaList> MediaList_AirNews = Make_MediaData(mediaData.colServiceAirNews, tmpFilteredAirMediaCode, true);
            Recursive_Collection_Make(MediaList_AirNews);
            lb_air_group.ItemsSource = MediaList_AirNews[0].lt_content;
            lb_air_group.Tag = lb_air_content;
            lb_air_group.SelectedIndex = 0;
            cbSelectAllAir.DataContext = MediaList_AirNews[0];

            // 전체 처리

            // 서치조건에 의한 넘어온 list
            mediaData.colSeletedPaperCodeOnSearch = tmpFilteredPaperMediaCode;
            // The same collections that drove the initial checks are stored in mediaData, not
            // copies. Each call of this constructor replaces all three.
            mediaData.colSeletedOnlineMediaCodeOnSearch = tmpFilteredOnlineMidaCode;
            mediaData.colSeletedAirNewsCodeOnSearch = tmpFilteredAirMediaCode;

            // Combined online root, built after the three category trees as in the first
            // constructor, for select-all and quick-select.
            List<MediaList> MediaList_OnlineAll = new List<MediaList>();
            MediaList_OnlineAll.Add(new MediaList() { lt_content = new List<MediaList>() { new MediaList() { lt_content = MediaList_OnlineInternet }, new MediaList() { lt_content = MediaList_OnlineBroad }, new MediaList() { lt_content = MediaList_OnlineMagazine } } });
            Recursive_Collection_Make(MediaList_OnlineAll);
            cbSelectAllOnline.DataContext = MediaList_OnlineAll[0];
            btn_selectNaver.DataContext = MediaList_OnlineAll[0];
            btn_selectDaum.DataContext = MediaList_OnlineAll[0];
            btn_selectNaverDaum.DataContext = MediaList_OnlineAll[0];
            tabItem1.DataContext = MediaList_Paper[0];
            tabOnlineItem1.DataContext = MediaList_OnlineInternet[0];
            tabOnlineItem2.DataContext = MediaList_OnlineBroad[0];
            tabOnlineItem3.DataContext = MediaList_OnlineMagazine[0];
            tabItem2.DataContext = MediaList_OnlineAll[0];
            tabItem3.DataContext = MediaList_AirNews[0];

            #endregion
            
            // Disable states are applied as in the first constructor, here from the key's flags.
            cbPaperMediaDisable.IsChecked = bPaperMediaSearchDisable;
            cbSelectAll.IsEnabled = !bPaperMediaSearchDisable;
            lb_paper_group.IsEnabled = !bPaperMediaSearchDisable;
            lb_paper_content.IsEnabled = !bPaperMediaSearchDisable;
            cbPaperMediaPreset.IsEnabled = !bPaperMediaSearchDisable;
            btnPaperMediaPresetLoad.IsEnabled = !bPaperMediaSearchDisable;
            btnPaperMediaPresetSave.IsEnabled = !bPaperMediaSearchDisable;
            btnPaperMediaPresetDel.IsEnabled = !bPaperMediaSearchDisable;

            cbAirMediaDisable.IsChecked = bAirMediaSearchDisable;
            cbSelectAllAir.IsEnabled = !bAirMediaSearchDisable;
            lb_air_group.IsEnabled = !bAirMediaSearchDisable;
            lb_air_content.IsEnabled = !bAirMediaSearchDisable;
            cbAirNewsMediaPreset.IsEnabled = !bAirMediaSearchDisable;
            btnAirMediaPresetLoad.IsEnabled = !bAirMediaSearchDisable;
            btnAirMediaPresetSave.IsEnabled = !bAirMediaSearchDisable;
            btnAirMediaPresetDel.IsEnabled = !bAirMediaSearchDisable;


            // Presets load last, as in the other constructors.
            LoadPaperMediaPresetData();

            LoadOnlineMediaPresetData();

            LoadAirNewsMediaPresetData();
        }
        #endregion

        #region 전송자동화생성자 생성
        /// <summary>
        /// Opens the dialog for editing a saved search group. The date row is made visible, and the
        /// confirm button writes the selection and dates back into sg. It does not only raise the
        /// event.
        /// </summary>
        public MediaSelectWindow(MainWindow _window, Media _mediaData, SearchGroup _sg)
        {
            try
            {
                DevExpress.Xpf.Core.ThemeManager.SetTheme(this, new DevExpress.Xpf.Core.Theme("TelriTix", "DevExpress.Xpf.Themes.TelriTix.v16.1", "Standard Themes", null, null) { AssemblyName = "DevExpress.Xpf.Themes.TelriTix.v16.1" });
            }
            catch (Exception ex) { Trace.WriteLine(ex.Message); }

            InitializeComponent();

            window = _window;
            mediaData = _mediaData;
            _this = this;
            // Kept for ConfirmMedia, which writes the chosen codes, flags and dates back into this
            // object.
            sg = _sg;

            // Together with a non-null sg, this flag makes ConfirmMedia take its write-back
            // branch.
            SearchGroupModifyMode = true;

            rdSetDate.Height = new GridLength(70);
            // The confirm button gets a different caption in this mode.
            button2.Content = "적용";

            ini = new INI("SearchInfoManual", window.ui.strID);

            if (window.setting.NaverMediaEnable)
            {
                btn_selectNaver.Visibility = System.Windows.Visibility.Visible;

                if (window.setting.EnableIncludeDaumArticle)
                {
                    btn_selectDaum.Visibility = System.Windows.Visibility.Visible;
                    btn_selectNaverDaum.Visibility = System.Windows.Visibility.Visible;
                }
            }

            // 종일뉴스 버튼 처리
            if (mediaData.AirNewsEnable == false)
            {
                tabItem3.Visibility = System.Windows.Visibility.Collapsed;
            }

            // The stored dates must be exact yyyyMMdd strings. Any other form makes ParseExact
            // throw FormatException and the constructor fails.
            var sStart = DateTime.ParseExact(sg.strBeginDate, "yyyyMMdd", null);
            var sEnd = DateTime.ParseExact(sg.strEndDate, "yyyyMMdd", null);

            // The editors always receive the stored dates. Preset modes grey them out but keep
            // these values. User-period mode reads them back at confirm.
            deStart.EditValue = sStart;
            deEnd.EditValue = sEnd;

            // Restores the period preset from the stored range. Today to today is the same-day
            // preset. A start 2 days back is the 3-day preset, counting today. A start 6 days back
            // is the 7-day preset. Any other range is user-defined. A range that does not end
            // today is always user-defined.
            if (sEnd == DateTime.Today)
            {
                // Example: on day D, a stored range D-2..D restores FILTER_3DAY and D-3..D
                // restores FILTER_USERPERIOD. The test uses DateTime.Today, so a 3-day group saved
                // on an earlier day, ending before D, reopens as user-defined.
                if (sStart == DateTime.Today)
                    nSearchPeriodMode = FILTER_TODAY;
                else if (sStart == DateTime.Today - new TimeSpan(2, 0, 0, 0))
                    nSearchPeriodMode = FILTER_3DAY;
                else if (sStart == DateTime.Today - new TimeSpan(6, 0, 0, 0))
                    nSearchPeriodMode = FILTER_7DAYS;
                else
                    nSearchPeriodMode = FILTER_USERPERIOD;
            }
            else
                nSearchPeriodMode = FILTER_USERPERIOD;

            ObservableCollection<string> tmpFilteredPaperMediaCode = new ObservableCollection<string>();
            ObservableCollection<string> tmpFilteredOnlineMidaCode = new ObservableCollection<string>();
            ObservableCollection<string> tmpFilteredAirMediaCode = new ObservableCollection<string>();

            // The group's stored strings feed the same parsing as in the other constructors.
            string strSelectedCodePaper = sg.strMediaSearchData;
            string strSelectedCodeOnline = sg.strMediaSearchDataOnline;
            string strSelectedCodeAir = sg.strMediaSearchDataAirNews;

            // Flags come from the group. The air flag is read from bAirNewsMediaSearchDisable.
            bPaperMediaSearchDisable = sg.bPaperMediaSearchDisable;
            bOnlineMediaSearchDisable = sg.bOnlineMediaSearchDisable;
            bAirMediaSearchDisable = sg.bAirNewsMediaSearchDisable;

            // Search-all is forced off here, so the branch below never runs in this constructor.
            bAllSearchOnline = false; // 전송에서는 모두 검색이 없다.

            if (bAllSearchOnline == true)
                strSelectedCodeOnline = mediaData.GetAllOnlineMediaCodeString(); // 모두 검색

            // Same code filters as in the other constructors.
            foreach (string strCode in strSelectedCodePaper.Split(new char[] { '_' }, StringSplitOptions.RemoveEmptyEntries))
            {
                if (strCode.Length == 4)
                    tmpFilteredPaperMediaCode.Add(strCode);
            }
            foreach (string strCode in strSelectedCodeOnline.Split(new char[] { '_' }, StringSplitOptions.RemoveEmptyEntries))
            {
                if (strCode != null && strCode != "")
                    tmpFilteredOnlineMidaCode.Add(strCode);
            }
            foreach (string strCode in strSelectedCodeAir.Split(new char[] { '_' }, StringSplitOptions.RemoveEmptyEntries))
            {
                if (strCode != "")
                    tmpFilteredAirMediaCode.Add(strCode);
            }

            #region MediaMake
            // Third copy of the tree builder and walkers, identical to the first constructor's.
            Func<SM5ObservableCollection<MediumKind>, ObservableCollection<string>, bool, List<MediaList>> Make_MediaData = (x1, x2, is_online_or_air) =>
            {
                List<MediaList> result = new List<MediaList>();

                var list = new List<MediumKind>(x1);
                x1.CopyTo(list.ToArray(), 0);
                if (is_online_or_air == false)
                    list.RemoveAt(0);

                result.AddRange
                (
                    new MediaList[]
                    {
                        new MediaList() { lt_content = list.Where(x => !x.colServicePaper.Count.Equals(0)).Select(x =>
                        {
                            if (is_online_or_air == true)
                                x.colServicePaper.Sort(new MediumNameComparer());
                            return new MediaList() { lt_content = x.colServicePaper.Select(z =>
                            {
                                bool check = false;
                                if (x2.IndexOf(z.strCode) > -1)
                                    check = true;

                            return new MediaList() { Code = z.strCode, Media = z.strName, Check = check, IsNaver = z.IsNaverSearchMedia, IsDaum = z.IsDaumSearchMedia };
                        }).ToList()
                                    , Media = x.strKind };
                    }).ToList() }
                    }
                );
                if (result.Count.Equals(0))
                    result.Add(new MediaList() { Media = "매체없음" });

                return result;
            };

            Func<List<MediaList>, MediaList, List<int>> Recursive_Collection = null;
            Recursive_Collection = (x, x1) =>
            {
                List<int> returnResult = new List<int>();

                returnResult.AddRange(new int[5]);

                int nCheckedCnt = 0;
                int nAllCnt = 0;
                int nNaverCnt = 0;
                int nDaumCnt = 0;
                int nNaverOrDaumCnt = 0;

                if (x != null)
                {
                    foreach (MediaList m in x)
                    {
                        m.parent = x1;
                        m.lt_this = x;
                        var v = Recursive_Collection(m.lt_content, m);

                        for (int k = 0; k < 5; k++)
                            returnResult[k] += v[k];
                    }

                    nCheckedCnt = x.Count(y => y.Check == true && y.Code != null);
                    nAllCnt = x.Count(y => y.Code != null);
                    nNaverCnt = x.Count(y => y.IsNaver == true && y.Code != null);
                    nDaumCnt = x.Count(y => y.IsDaum == true && y.Code != null);
                    nNaverOrDaumCnt = x.Count(y => y.IsNaverDaum == true && y.Code != null);

                    int[] tmpArray = { nCheckedCnt, nAllCnt, nNaverCnt, nDaumCnt, nNaverOrDaumCnt };

                    for (int j = 0; j < 5; j++)
                        returnResult[j] += tmpArray[j];

                    x1.nCount = returnResult[1];
                    x1.nNaverCount = returnResult[2];
                    x1.nDaumCount = returnResult[3];
                    x1.nNaverOrDaumCount = returnResult[4];
                    x1.nCheck = returnResult[0];
                }

                return returnResult;
            };

            Action<List<MediaList>> Recursive_Collection_Make = (x) =>
            {
                foreach (MediaList m in x)
                {
                    m.lt_this = x;
                    Recursive_Collection(m.lt_content, m);
                }

                return;
            };

            #endregion

            #region SetList

            // 지면 처리

            List<MediaList> MediaList_Paper = Make_MediaData(mediaData.colServicePaper, tmpFilteredPaperMediaCode, false);
            // Bindings as in the first constructor.
            Recursive_Collection_Make(MediaList_Paper);
            lb_paper_group.ItemsSource = MediaList_Paper[0].lt_content;
            lb_paper_group.Tag = lb_paper_content;
            lb_paper_group.SelectedIndex = 0;
            cbSelectAll.DataContext = MediaList_Paper[0];

            // 온라인 처리

            // 인터넷 신문
            List<MediaList> MediaList_OnlineInternet = Make_MediaData(mediaData.colOnlinePaperMediumKinds, tmpFilteredOnlineMidaCode, true);
            Recursive_Collection_Make(MediaList_OnlineInternet);
            lb_onlinepaper_group.ItemsSource = MediaList_OnlineInternet[0].lt_content;
            lb_onlinepaper_group.Tag = lb_onlinepaper_content;
            lb_onlinepaper_group.SelectedIndex = 0;

            // 인터넷 방송
            List<MediaList> MediaList_OnlineBroad = Make_MediaData(mediaData.colOnlineBroadcastMediumKinds, tmpFilteredOnlineMidaCode, true);
            Recursive_Collection_Make(MediaList_OnlineBroad);
            lb_onlinebroad_group.ItemsSource = MediaList_OnlineBroad[0].lt_content;
            lb_onlinebroad_group.Tag = lb_onlinebroad_content;
            lb_onlinebroad_group.SelectedIndex = 0;

            // 인터넷 잡지
            List<MediaList> MediaList_OnlineMagazine = Make_MediaData(mediaData.colOnlineMagazineMediumKinds, tmpFilteredOnlineMidaCode, true);
            Recursive_Collection_Make(MediaList_OnlineMagazine);
            lb_onlinemag_group.ItemsSource = MediaList_OnlineMagazine[0].lt_content;
            lb_onlinemag_group.Tag = lb_onlinemag_content;
            lb_onlinemag_group.SelectedIndex = 0;

            // 종일뉴스 처리

            List<MediaList> MediaList_AirNews = Make_MediaData(mediaData.colServiceAirNews, tmpFilteredAirMediaCode, true);
            Recursive_Collection_Make(MediaList_AirNews);
            lb_air_group.ItemsSource = MediaList_AirNews[0].lt_content;
            lb_air_group.Tag = lb_air_content;
            lb_air_group.SelectedIndex = 0;
            cbSelectAllAir.DataContext = MediaList_AirNews[0];

            // 전체 처리

            // 서치조건에 의한 넘어온 list
            mediaData.colSeletedPaperCodeOnSearch = tmpFilteredPaperMediaCode;
            // The parsed code lists are stored in mediaData, as in the search-key constructor.
            mediaData.colSeletedOnlineMediaCodeOnSearch = tmpFilteredOnlineMidaCode;
            mediaData.colSeletedAirNewsCodeOnSearch = tmpFilteredAirMediaCode;

            List<MediaList> MediaList_OnlineAll = new List<MediaList>();
            // Combined online root for select-all and quick-select, built after the three online
            // trees so their nodes already exist.
            MediaList_OnlineAll.Add(new MediaList() { lt_content = new List<MediaList>() { new MediaList() { lt_content = MediaList_OnlineInternet }, new MediaList() { lt_content = MediaList_OnlineBroad }, new MediaList() { lt_content = MediaList_OnlineMagazine } } });
            Recursive_Collection_Make(MediaList_OnlineAll);
            cbSelectAllOnline.DataContext = MediaList_OnlineAll[0];
            btn_selectNaver.DataContext = MediaList_OnlineAll[0];
            btn_selectDaum.DataContext = MediaList_OnlineAll[0];
            btn_selectNaverDaum.DataContext = MediaList_OnlineAll[0];
            tabItem1.DataContext = MediaList_Paper[0];
            tabOnlineItem1.DataContext = MediaList_OnlineInternet[0];
            tabOnlineItem2.DataContext = MediaList_OnlineBroad[0];
            tabOnlineItem3.DataContext = MediaList_OnlineMagazine[0];
            tabItem2.DataContext = MediaList_OnlineAll[0];
            tabItem3.DataContext = MediaList_AirNews[0];

            #endregion
            
            // Paper and air disable states come from the group's flags. Online is applied on
            // entering the online tab.
            cbPaperMediaDisable.IsChecked = bPaperMediaSearchDisable;
            cbSelectAll.IsEnabled = !bPaperMediaSearchDisable;
            lb_paper_group.IsEnabled = !bPaperMediaSearchDisable;
            lb_paper_content.IsEnabled = !bPaperMediaSearchDisable;
            cbPaperMediaPreset.IsEnabled = !bPaperMediaSearchDisable;
            btnPaperMediaPresetLoad.IsEnabled = !bPaperMediaSearchDisable;
            btnPaperMediaPresetSave.IsEnabled = !bPaperMediaSearchDisable;
            btnPaperMediaPresetDel.IsEnabled = !bPaperMediaSearchDisable;

            cbAirMediaDisable.IsChecked = bAirMediaSearchDisable;
            cbSelectAllAir.IsEnabled = !bAirMediaSearchDisable;
            lb_air_group.IsEnabled = !bAirMediaSearchDisable;
            lb_air_content.IsEnabled = !bAirMediaSearchDisable;
            cbAirNewsMediaPreset.IsEnabled = !bAirMediaSearchDisable;
            btnAirMediaPresetLoad.IsEnabled = !bAirMediaSearchDisable;
            btnAirMediaPresetSave.IsEnabled = !bAirMediaSearchDisable;
            btnAirMediaPresetDel.IsEnabled = !bAirMediaSearchDisable;



            // Presets load last, as in the other constructors.
            LoadPaperMediaPresetData();

            LoadOnlineMediaPresetData();

            LoadAirNewsMediaPresetData();
        }
        #endregion
        /// <summary>
        /// Online disable only greys out the online controls. The selected codes are kept and still
        /// reported on confirm.
        /// </summary>
        private void cbOnlineMediaDisable_Click(object sender, RoutedEventArgs e)
        {
            // This control set matches the one tabControl1_SelectionChanged updates, which
            // re-applies the flag each time the online tab is entered.
            bOnlineMediaSearchDisable = cbOnlineMediaDisable.IsChecked.Value;
            cbSelectAllOnline.IsEnabled = !bOnlineMediaSearchDisable;
            btn_selectNaver.IsEnabled = !bOnlineMediaSearchDisable;
            btn_selectDaum.IsEnabled = !bOnlineMediaSearchDisable;
            btn_selectNaverDaum.IsEnabled = !bOnlineMediaSearchDisable;
            tabOnline.IsEnabled = !bOnlineMediaSearchDisable;
            cbOnlineMediaPreset.IsEnabled = !bOnlineMediaSearchDisable;
            btnOnlineMediaPresetLoad.IsEnabled = !bOnlineMediaSearchDisable;
            btnOnlineMediaPresetSave.IsEnabled = !bOnlineMediaSearchDisable;
            btnOnlineMediaPresetDel.IsEnabled = !bOnlineMediaSearchDisable;
            Log4NetUtil.ActionLogWriteToFile("S-003-M-0002");
        }

        // 매체선택 확정
        private void ConfirmMedia(object sender, RoutedEventArgs e)
        {
            // Paper codes are collected first. Codes join in tree order, each followed by '_', the
            // format the constructors split. Example: leaves 1234 and 5678 checked give
            // "1234_5678_" and a count of 2.
            string strMediaList = "";
            int nPaperMediaCnt = 0;

            // Only leaves with Check == true count. A null (indeterminate) value on a leaf is
            // treated as unchecked.
            foreach (MediaList m in lb_paper_group.ItemsSource)
            {
                // FIX : GridView의 변경으로 MediaList의 구조가 변함에 따른 처리 3가지
                bottom_collection_w_action(m, (x) =>
                {
                    if (x.Check == true)
                    {
                        strMediaList += x.Code + "_";
                        nPaperMediaCnt++;
                    }
                });
            }

            // One string and one count collect all three online lists, in newspaper, broadcast,
            // magazine order.
            string strOnlineMediaList = "";
            int nOnlineMediaCnt = 0;

            foreach (MediaList m in lb_onlinepaper_group.ItemsSource)
            {
                // FIX : GridView의 변경으로 MediaList의 구조가 변함에 따른 처리 3가지
                bottom_collection_w_action(m, (x) =>
                {
                    if (x.Check == true)
                    {
                        strOnlineMediaList += x.Code + "_";
                        nOnlineMediaCnt++;
                    }
                });
            }
            foreach (MediaList m in lb_onlinebroad_group.ItemsSource)
            {
                // FIX : GridView의 변경으로 MediaList의 구조가 변함에 따른 처리 3가지
                bottom_collection_w_action(m, (x) =>
                {
                    if (x.Check == true)
                    {
                        strOnlineMediaList += x.Code + "_";
                        nOnlineMediaCnt++;
                    }
                });
            }
            foreach (MediaList m in lb_onlinemag_group.ItemsSource)
            {
                // FIX : GridView의 변경으로 MediaList의 구조가 변함에 따른 처리 3가지
                bottom_collection_w_action(m, (x) =>
                {
                    if (x.Check == true)
                    {
                        strOnlineMediaList += x.Code + "_";
                        nOnlineMediaCnt++;
                    }
                });
            }

            // Air codes are collected even when air news is turned off. The flag checks below
            // decide whether they count.
            string strAirMediaList = "";
            int nAirMediaCnt = 0;
            
            foreach (MediaList m in lb_air_group.ItemsSource)
            {
                // FIX : GridView의 변경으로 MediaList의 구조가 변함에 따른 처리 3가지
                bottom_collection_w_action(m, (x) =>
                {
                    if (x.Check == true)
                    {
                        strAirMediaList += x.Code + "_";
                        nAirMediaCnt++;
                    }
                });
            }

            // Only categories that are not disabled count toward the minimum of one selected
            // medium. Air news counts only when it is enabled at all.
            int nCntChecked = 0;

            if (!bPaperMediaSearchDisable) nCntChecked += nPaperMediaCnt;
            if (!bOnlineMediaSearchDisable) nCntChecked += nOnlineMediaCnt;
            if (mediaData.AirNewsEnable && !bAirMediaSearchDisable) nCntChecked += nAirMediaCnt;

            // Returns without closing, so the user can change the selection and confirm again.
            if (nCntChecked == 0)
            {
                CustomMessageBox.Show("매체를 하나 이상 선택해주세요.", Default.MESSAGEBOX_HEADER, true);
                return;
            }

            // A category left enabled with nothing checked is reported as disabled. This way an
            // empty enabled category never reaches the search.
            if (nPaperMediaCnt == 0 && !bPaperMediaSearchDisable)
                bPaperMediaSearchDisable = true;

            // Example: paper enabled with 2 checked and online enabled with none gives nCntChecked
            // 2, so confirm goes on, and online is reported as disabled with an empty string.
            if (nOnlineMediaCnt == 0 && !bOnlineMediaSearchDisable)
                bOnlineMediaSearchDisable = true;

            // With AirNewsEnable off, the air flag is passed through unchanged.
            if (mediaData.AirNewsEnable && !bAirMediaSearchDisable && nAirMediaCnt == 0)
                bAirMediaSearchDisable = true;

            // In group-edit mode the period preset is turned into concrete dates at confirm time.
            // The preset ranges end today, counted inclusively. 3 days back starts 2 days before
            // today. 7 days back starts 6 days before today.
            if (SearchGroupModifyMode == true && sg != null)
            {
                // The mode chosen by the period buttons decides sg's begin, begin-ex and end
                // dates. All three are rewritten in every case.
                switch (nSearchPeriodMode)
                {
                    // deStartDate, deEndDate
                    case MediaSelectWindow.FILTER_TODAY:
                        // strBeginDateEx always gets the same date as strBeginDate here and in
                        // each case below.
                        sg.strBeginDate = DateTime.Today.ToString("yyyyMMdd");
                        sg.strBeginDateEx = DateTime.Today.ToString("yyyyMMdd");
                        sg.strEndDate = DateTime.Today.ToString("yyyyMMdd");
                        break;
                    case MediaSelectWindow.FILTER_3DAY:
                        // The start is today minus 2 days, which gives three calendar days counted
                        // inclusively. The 7-day case below subtracts 6 for the same reason.
                        sg.strBeginDate = (DateTime.Today - new TimeSpan(2, 0, 0, 0)).ToString("yyyyMMdd");
                        sg.strBeginDateEx = (DateTime.Today - new TimeSpan(2, 0, 0, 0)).ToString("yyyyMMdd");
                        sg.strEndDate = DateTime.Today.ToString("yyyyMMdd");
                        break;
                    case MediaSelectWindow.FILTER_7DAYS:
                        sg.strBeginDate = (DateTime.Today - new TimeSpan(6, 0, 0, 0)).ToString("yyyyMMdd");
                        sg.strBeginDateEx = (DateTime.Today - new TimeSpan(6, 0, 0, 0)).ToString("yyyyMMdd");
                        sg.strEndDate = DateTime.Today.ToString("yyyyMMdd");
                        break;
                    case MediaSelectWindow.FILTER_USERPERIOD:
                        // The date editors hold DateTime values. A null value at this point makes
                        // the cast throw.
                        sg.strBeginDate = ((DateTime)deStart.EditValue).ToString("yyyyMMdd");
                        sg.strBeginDateEx = ((DateTime)deStart.EditValue).ToString("yyyyMMdd");
                        sg.strEndDate = ((DateTime)deEnd.EditValue).ToString("yyyyMMdd");
                        break;
                }

                // The strings and flags written here are the adjusted ones from above, so an
                // enabled category with nothing checked is saved as disabled with an empty string.
                sg.strMediaSearchData = strMediaList;
                sg.strMediaSearchDataOnline = strOnlineMediaList;
                sg.strMediaSearchDataAirNews = strAirMediaList;

                sg.bPaperMediaSearchDisable = bPaperMediaSearchDisable;
                sg.bOnlineMediaSearchDisable = bOnlineMediaSearchDisable;
                sg.bAirNewsMediaSearchDisable = bAirMediaSearchDisable;

                // Setting DialogResult on a window opened with ShowDialog closes it and returns
                // true to the caller.
                DialogResult = true;
                this.Close();
            }

            // The event is raised whenever a subscriber exists, in group-edit mode too.
            if (OnSelMediaInputEvent != null)
            {
                // Only the log code depends on the active tab. The event arguments are the same
                // from any tab.
                if (this.tabControl1.SelectedIndex == 0)
                {
                    Log4NetUtil.ActionLogWriteToFile("S-002-B-0010");
                }
                else
                {
                    Log4NetUtil.ActionLogWriteToFile("S-003-B-0011");
                }
                OnSelMediaInputEvent(strMediaList, nPaperMediaCnt, bPaperMediaSearchDisable, strOnlineMediaList, nOnlineMediaCnt, bOnlineMediaSearchDisable, strAirMediaList, nAirMediaCnt, bAirMediaSearchDisable, bAllSearchOnline);
            }
            this.Close();
        }

        /// <summary>
        /// Closes without raising the event or touching sg, so the group being edited stays as it
        /// was.
        /// </summary>
        private void CloseChildWindow(object sender, RoutedEventArgs e)
        {
            if (this.tabControl1.SelectedIndex == 0)
            {
                Log4NetUtil.ActionLogWriteToFile("S-002-B-0011");
            }
            else
            {
                Log4NetUtil.ActionLogWriteToFile("S-003-B-0012");
            }
            this.Close();
        }

        // tab 변경시에 매체수를 다시 그린다.
        private void tabControl1_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {

            // Shows the name-search hit count for the active tab. The online tab shows three
            // counts: paper / broadcast / magazine. The online disable state is applied to the
            // controls here, on every entry to the online tab.
            if (this.tabControl1.SelectedIndex == 0)
            {
                // The counts shown are the last name-search results, kept in fields so a tab
                // switch does not rerun the search.
                labelSearchedMediaCount.Content = "[" + count_paper.ToString() + "]";
                SearchGrid.Margin = new Thickness(0, 45, 0, 0);
            }
            else if (this.tabControl1.SelectedIndex == 1)
            {
                labelSearchedMediaCount.Content = "[" + count_online1.ToString() + " / " + count_online2.ToString() + " / " + count_online3.ToString() + "]";
                SearchGrid.Margin = new Thickness(0, 67, 0, 0);

                // A failure while updating the online controls is traced, and the tab switch still
                // finishes.
                try
                {
                    cbOnlineMediaDisable.IsChecked = bOnlineMediaSearchDisable;
                    cbSelectAllOnline.IsEnabled = !bOnlineMediaSearchDisable;
                    btn_selectNaver.IsEnabled = !bOnlineMediaSearchDisable;
                    btn_selectDaum.IsEnabled = !bOnlineMediaSearchDisable;
                    btn_selectNaverDaum.IsEnabled = !bOnlineMediaSearchDisable;
                    tabOnline.IsEnabled = !bOnlineMediaSearchDisable;
                    cbOnlineMediaPreset.IsEnabled = !bOnlineMediaSearchDisable;
                    btnOnlineMediaPresetLoad.IsEnabled = !bOnlineMediaSearchDisable;
                    btnOnlineMediaPresetSave.IsEnabled = !bOnlineMediaSearchDisable;
                    btnOnlineMediaPresetDel.IsEnabled = !bOnlineMediaSearchDisable;
                    
                }
                catch (Exception ex) { Trace.WriteLine(ex.Message); }
            }
            else if (this.tabControl1.SelectedIndex == 2)
            {
                labelSearchedMediaCount.Content = "[" + count_air.ToString() + "]";
                SearchGrid.Margin = new Thickness(0, 45, 0, 0);
            }
            // SelectionChanged is a bubbling routed event. Selections in list boxes or in the
            // inner tab control inside this tab control also reach this handler. It reads
            // tabControl1.SelectedIndex each time and repeats the same updates.
            LoadMediaSelectList();
        }

        // 온라인 매체 0517 추가
        private void TabControl_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Handler for the inner online tab control. Only the label is refreshed, with the
            // three online counts from the last search.
            labelSearchedMediaCount.Content = "[" + count_online1.ToString() + " / " + count_online2.ToString() + " / " + count_online3.ToString() + "]";
            
        }
        #region 선택 처리(특수용도)

        /// <summary>
        /// Static, so the value is shared by every open instance of this dialog.
        /// </summary>
        public static MediaList ml_target = null;
        /// <summary>
        /// Set only by the quick-select buttons, before they assign target.Check. The values are
        /// listed in the trailing note.
        /// </summary>
        public static int nNaverDaumMode = 0; // 1 : Naver / 2 : Daum / 3 : Naver+Daum

        /// <summary>
        /// Naver quick-select. It clears every check under the online-all root first. It returns
        /// with nothing selected when no online medium is Naver-searchable. Otherwise it marks the
        /// root fully checked when every medium qualifies, and indeterminate (null) when only some
        /// do.
        /// </summary>
        private void btn_selectNaver_Click(object sender, RoutedEventArgs e)
        {
            // The DataContext is the combined online root bound in the constructor.
            MediaList target = ((FrameworkElement)sender).DataContext as MediaList;

            this.init_collection(target);

            // The counts were computed once when the tree was built, so they do not change with
            // the user's checks.
            if (target.nNaverCount.Equals(0))
                return;

            // The mode is set only after the zero check. A button with nothing to select still
            // unchecks everything, but leaves the previous mode and ml_target in place.
            nNaverDaumMode = 1;

            ml_target = target;
            target.nSet = 0;

            // Example: 45 online media of which 12 are Naver-searchable give Check = null. 45 of
            // 45 give true.
            if (!target.nCount.Equals(target.nNaverCount))
                target.Check = null;
            else
                target.Check = true;
        }

        private void btn_selectDaum_Click(object sender, RoutedEventArgs e)
        {
            // Same steps as the Naver button, using nDaumCount and mode 2.
            MediaList target = ((FrameworkElement)sender).DataContext as MediaList;

            this.init_collection(target);

            if (target.nDaumCount.Equals(0))
                return;

            nNaverDaumMode = 2;

            ml_target = target;
            target.nSet = 0;

            if (!target.nCount.Equals(target.nDaumCount))
                target.Check = null;
            else
                target.Check = true;
        }

        private void btn_selectNaverDaum_Click(object sender, RoutedEventArgs e)
        {
            // Same steps again, using nNaverOrDaumCount and mode 3.
            MediaList target = ((FrameworkElement)sender).DataContext as MediaList;

            this.init_collection(target);

            if (target.nNaverOrDaumCount.Equals(0))
                return;

            nNaverDaumMode = 3;

            ml_target = target;
            target.nSet = 0;

            if (!target.nCount.Equals(target.nNaverOrDaumCount))
                target.Check = null;
            else
                target.Check = true;
        }

        #endregion
        #region 선택 처리
        /// <summary>
        /// Unchecks every node below ml. The node itself is not changed.
        /// </summary>
        void init_collection(MediaList ml)
        {
            if (ml.lt_content != null)
                foreach (MediaList ml1 in ml.lt_content)
                {
                    // Each node is unchecked before its children are visited, so every level below
                    // ml ends false.
                    ml1.Check = false;
                    init_collection(ml1);
                }
        }

        /// <summary>
        /// Routed-event overload. It clears ml_target and resets nSet on the clicked node without
        /// logging. The mouse-button overload below does the same and logs.
        /// </summary>
        private void ckb_group_Click(object sender, RoutedEventArgs e)
        {
            MediaList be = ((FrameworkElement)sender).DataContext as MediaList;

            ml_target = null;

            be.nSet = 0;
        }

        /// <summary>
        /// Bound both to the row panel and to its CheckBox. Only a click outside the CheckBox flips
        /// Check here. The CheckBox toggles itself, so flipping it again would undo the click.
        /// </summary>
        private void check_PreviewMouseUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            MediaList be = ((FrameworkElement)sender).DataContext as MediaList;
            // Clears ml_target, which only the quick-select buttons set, so this click is not tied
            // to the online root.
            ml_target = null;

            be.nSet = 0;
            if( !(sender is CheckBox) )
                be.Check = !be.Check;

            // The log code depends only on whether the paper tab is active.
            if (this.tabControl1.SelectedIndex == 0)
            {
                Log4NetUtil.ActionLogWriteToFile("S-002-M-0004");
            }
            else
            {
                Log4NetUtil.ActionLogWriteToFile("S-002-M-0005");
            }

        }

        /// <summary>
        /// PreviewMouseUp runs before the CheckBox toggles. A box that is checked or indeterminate
        /// now will end up unchecked, which turns search-all off. An unchecked box will end up
        /// checked, which turns it on.
        /// </summary>
        private void cbSelectAllOnline_Click(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            MediaList be = ((FrameworkElement)sender).DataContext as MediaList;
            ml_target = null;

            be.nSet = 0;
            if (cbSelectAllOnline.IsChecked == null || cbSelectAllOnline.IsChecked.Value.Equals(true))
                bAllSearchOnline = false;
            else
                bAllSearchOnline = true;

            Log4NetUtil.ActionLogWriteToFile("S-003-M-0001");
        }

        private void cbSelectAll_Click(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Paper select-all. It prepares the paper root like the other handlers do and logs.
            // The CheckBox changes Check itself.
            MediaList be = ((FrameworkElement)sender).DataContext as MediaList;
            ml_target = null;

            be.nSet = 0;
            Log4NetUtil.ActionLogWriteToFile("S-002-M-0001");
        }

        #endregion
        /// <summary>
        /// Mouse-button overload of the group handler: the same reset, plus an action log that
        /// depends on the active tab.
        /// </summary>
        private void ckb_group_Click(object sender, MouseButtonEventArgs e)
        {
            MediaList be = ((FrameworkElement)sender).DataContext as MediaList;
            ml_target = null;

            be.nSet = 0;

            if (this.tabControl1.SelectedIndex == 0)
            {
                Log4NetUtil.ActionLogWriteToFile("S-002-M-0003");
            }
            else
            {
                Log4NetUtil.ActionLogWriteToFile("S-003-M-0004");
            }
        }

        /// <summary>
        /// Shared by all four group lists. Each list's Tag names the content list to refill with
        /// the selected kind's media. The content list is scrolled back to the top.
        /// </summary>
        private void lb_paper_group_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var lb = sender as ListBox;

            // -1 means nothing is selected. The content list then keeps its previous items.
            if (lb.SelectedIndex.Equals(-1))
                return;

            // The selected item is a kind node, and its children are the media shown in the
            // content list.
            MediaList ml_parent = lb.SelectedItem as MediaList;
            if (ml_parent != null)
            {
                // Tag was set in the constructor to the content list paired with this group list.
                var target = lb.Tag as ListBox;
                target.ItemsSource = ml_parent.lt_content;
                // Items.Refresh makes the list re-read the new source.
                target.Items.Refresh();
                var sv = FennevelTools.FindVisualChild<ScrollViewer>(target, null);
                // If the content list has no ScrollViewer, the method returns before scrolling and
                // logging.
                if (sv == null)
                    return;

                sv.ScrollToVerticalOffset(0);

                // The log code depends on which group list raised the event.
                if (lb.Name == "lb_paper_group")
                {
                    Log4NetUtil.ActionLogWriteToFile("S-002-M-0002");
                }
                else if (lb.Name == "lb_onlinepaper_group" || lb.Name == "lb_onlinebroad_group" || lb.Name == "lb_onlinemag_group")
                {
                    Log4NetUtil.ActionLogWriteToFile("S-003-M-0003");
                }
                else if (lb.Name == "lb_air_group")
                {
                    Log4NetUtil.ActionLogWriteToFile("S-013-M-0002");
                }
            }
        }

        #region preset

        /// <summary>
        /// Rebuilds the paper presets from the INI [PaperPreset] section. Entries are keyed
        /// PresetName000, PresetMedia000 and so on, up to Count. Entries that are missing or have
        /// an empty name are skipped. One bad entry is logged and the others still load.
        /// </summary>
        private void LoadPaperMediaPresetData()
        {

            this.colPaperMediaPreset.Clear();
            cbPaperMediaPreset.Items.Clear();

            // If the INI has no Count key, the default 0 applies and no presets load.
            int nCount = ini.GetInteger("PaperPreset", "Count", 0);

            for (int i = 0; i < nCount; i++)
            {
                try
                {
                    // Keys use three-digit indexes. Example: i = 7 reads PresetName007 and
                    // PresetMedia007.
                    string strPresetName = ini.GetString("PaperPreset", "PresetName" + i.ToString("D3"));
                    string strPresetMediaCode = ini.GetString("PaperPreset", "PresetMedia" + i.ToString("D3"));
                    if (strPresetName == null || strPresetMediaCode == null)
                        continue;
                    if (strPresetName == "")
                        continue;

                    MediaPreset pre = new MediaPreset();
                    pre.PresetName = strPresetName;
                    // Preset codes are stored as read, without the 4-character filter the
                    // constructors apply to paper codes.
                    foreach (string strCode in strPresetMediaCode.Split(new char[] { '_' }, StringSplitOptions.RemoveEmptyEntries))
                    {
                        pre.listSelectMediaCode.Add(strCode);
                    }
                    this.colPaperMediaPreset.Add(pre);
                }
                catch (Exception ex) { Trace.WriteLine(ex.Message); }
            }

            foreach (MediaPreset pre in colPaperMediaPreset)
            {
                cbPaperMediaPreset.Items.Add(pre.PresetName);
            }
            // Clears the text so no preset name appears chosen.
            cbPaperMediaPreset.Text = "";
        }

        /// <summary>
        /// Rewrites Count and entries 0..Count-1 in the INI from the in-memory list. Keys above the
        /// new Count are left in the file. They are ignored on load because only Count entries are
        /// read.
        /// </summary>
        private void RefreshPaperMediaPresetData()
        {
            cbPaperMediaPreset.Items.Clear();
            foreach (MediaPreset pre in colPaperMediaPreset)
            {
                cbPaperMediaPreset.Items.Add(pre.PresetName);
            }
            cbPaperMediaPreset.Text = "";

            int nCount = colPaperMediaPreset.Count;

            // Count is written first. Each entry is then written at its list index.
            ini.SetInteger("PaperPreset", "Count", colPaperMediaPreset.Count);

            int nIndex = 0;
            foreach (MediaPreset pre in colPaperMediaPreset)
            {
                try
                {
                    string strPresetName = pre.PresetName;
                    string strPresetMedia = "";
                    foreach (string strMedia in pre.listSelectMediaCode)
                    {
                        // Each code is written with a trailing '_'. Loading splits with
                        // RemoveEmptyEntries, so the trailing separator never yields an empty
                        // code.
                        strPresetMedia += strMedia + "_";
                    }

                    // Indexes follow list order, so a delete shifts later presets down. Example:
                    // with three presets, deleting the second writes the third one to index 001
                    // and Count 2. The keys at 002 stay in the file unread.
                    ini.SetString("PaperPreset", "PresetName" + nIndex.ToString("D3"), strPresetName);
                    ini.SetString("PaperPreset", "PresetMedia" + nIndex.ToString("D3"), strPresetMedia);
                }
                catch (Exception ex) { Trace.WriteLine(ex.Message); }
                nIndex++;
            }
        }

        private void btnPaperMediaPresetLoad_Click(object sender, RoutedEventArgs e)
        {
            // The combo text is used, whether typed or picked. It has to equal a preset name
            // exactly after trimming.
            string tmpPaperMediaGroupName = cbPaperMediaPreset.Text.Trim();
            if (tmpPaperMediaGroupName == "")
                return;

            Log4NetUtil.ActionLogWriteToFile("S-002-B-0007");

            try
            {
                MediaPreset preset = null;
                foreach (MediaPreset pre in colPaperMediaPreset)
                {
                    if (pre.PresetName == tmpPaperMediaGroupName.Trim())
                    {
                        preset = pre;
                        break;
                    }
                }

                // Only leaf media are set. Each leaf's check is replaced by whether its code is in
                // the preset, so media outside the preset are unchecked.
                if (preset != null)
                {
                    // List에서 각 항목별 Check를 수정해야함.
                    foreach (MediaList m in lb_paper_group.ItemsSource)
                    {
                        // Each leaf gets nSet reset before Check is set, as in the click handlers.
                        bottom_collection_w_action(m, (x) =>
                        {
                            string nowCode = x.Code;

                            x.nSet = 0;
                            x.Check = preset.listSelectMediaCode.Exists(element => element == nowCode);
                        });
                    }
                }
                CustomMessageBox.Show("[" + preset.PresetName + "] 매체그룹을 불러왔습니다.", Default.MESSAGEBOX_HEADER, true);
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
                // A failure is traced and shown in an error box. Checks already changed before the
                // failure stay changed.
                CustomMessageBox.Show("[" + tmpPaperMediaGroupName + "] 매체그룹이 정상적으로 불러오지 못했습니다.", Default.MESSAGEBOX_HEADER, MessageBoxButton.OK, MessageBoxImage.Error, true);
            }
        }

        /// <summary>
        /// Runs the action on leaves only, meaning nodes without lt_content. Group nodes are never
        /// passed to it.
        /// </summary>
        private void bottom_collection_w_action(MediaList node, Action<MediaList> _action)
        {
            // A node whose lt_content is an empty list gets no call and passes none on.
            if (node.lt_content != null)
            {
                foreach (MediaList ml in node.lt_content)
                {
                    bottom_collection_w_action(ml, _action);
                }
            }
            else
                _action(node);
        }

        /// <summary>
        /// Runs the action on every node, parents before children.
        /// </summary>
        private void each_collection_w_action(MediaList node, Action<MediaList> _action)
        {
            // The action sees a node before its children, so a parent is handled before anything
            // below it changes in the same walk.
            _action(node);

            if (node.lt_content != null)
                foreach (MediaList ml in node.lt_content)
                {
                    each_collection_w_action(ml, _action);
                }
        }


        private void btnPaperMediaPresetSave_Click(object sender, RoutedEventArgs e)
        {
            // The name comes from the combo text, whether typed or picked.
            string strPresetName = cbPaperMediaPreset.Text;
            if (strPresetName == null)
                return;
            
            strPresetName = strPresetName.Trim();

            if (strPresetName == "")
            {
                CustomMessageBox.Show("매체그룹명을 선택하거나 입력해 주세요.", Default.MESSAGEBOX_HEADER, true);
                return;
            }
            try
            {
                Log4NetUtil.ActionLogWriteToFile("S-002-B-0008");
                MediaPreset preset = null;
                // Names match exactly and the match is case-sensitive. Saving under an existing
                // name overwrites that preset's codes.
                foreach (MediaPreset pre in colPaperMediaPreset)
                {
                    if (pre.PresetName == strPresetName)
                    {
                        preset = pre; break;
                    }
                }
                if (preset == null)
                {
                    preset = new MediaPreset();
                    preset.PresetName = strPresetName;

                    this.colPaperMediaPreset.Add(preset);
                }
                // The codes are replaced, not merged. Media not checked now drop out of the
                // preset.
                preset.listSelectMediaCode.Clear();

                // List에서 각 항목별 Check 여부 확인 후하여 해당 목록에 추가
                foreach (MediaList m in lb_paper_group.ItemsSource)
                {
                    bottom_collection_w_action(m, (x) =>
                    {
                        string nowCode = x.Code;

                        if (x.Check == true)
                            preset.listSelectMediaCode.Add(x.Code);
                    });
                }
               
                // Writes every preset back to the INI and clears the combo text.
                RefreshPaperMediaPresetData();
                CustomMessageBox.Show("[" + preset.PresetName + "] 매체그룹에 현재 선택된 매체를 저장했습니다.", Default.MESSAGEBOX_HEADER, true);
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
                CustomMessageBox.Show("매체그룹을 정상적으로 저장하지 못했습니다.", Default.MESSAGEBOX_HEADER, MessageBoxButton.OK, MessageBoxImage.Error, true);
            }

        }

        private void btnPaperMediaPresetDel_Click(object sender, RoutedEventArgs e)
        {
            string strPresetName = cbPaperMediaPreset.Text;
            if (strPresetName == null)
                return;

            strPresetName = strPresetName.Trim();

            if (strPresetName == "")
                return;
            
            // Nothing changes unless the user answers Yes.
            if (CustomMessageBox.Show("[" + strPresetName + "] 매체그룹을 삭제하시겠습니까?", Default.MESSAGEBOX_HEADER,
                MessageBoxButton.YesNo, MessageBoxImage.Question, true) != MessageBoxResult.Yes)
                return;

            try
            {
                Log4NetUtil.ActionLogWriteToFile("S-002-B-0009");
                MediaPreset tmpMediaPreset = null;

                // Without a break the last preset with a matching name is removed. If names
                // repeat, earlier matches stay.
                foreach (MediaPreset pre in this.colPaperMediaPreset)
                {
                    if (pre.PresetName == strPresetName)
                    {
                        tmpMediaPreset = pre;
                    }
                }

                if (tmpMediaPreset != null)
                {
                    this.colPaperMediaPreset.Remove(tmpMediaPreset);
                }

                // The INI is rewritten from the list whether or not a preset matched.
                RefreshPaperMediaPresetData();
                CustomMessageBox.Show("[" + tmpMediaPreset.PresetName + "] 매체그룹이 삭제되었습니다.", Default.MESSAGEBOX_HEADER, true);
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
                CustomMessageBox.Show("[" + strPresetName + "] 매체그룹을 정상적으로 삭제하지 못했습니다.", Default.MESSAGEBOX_HEADER, MessageBoxButton.OK, MessageBoxImage.Error, true);
            }
        }

        /// <summary>
        /// Online counterpart of the paper load, reading the OnlinePreset section with the same key
        /// layout and skip rules.
        /// </summary>
        private void LoadOnlineMediaPresetData()
        {

            this.colOnlineMediaPreset.Clear();
            cbOnlineMediaPreset.Items.Clear();

            int nCount = ini.GetInteger("OnlinePreset", "Count", 0);

            for (int i = 0; i < nCount; i++)
            {
                try
                {
                    string strPresetName = ini.GetString("OnlinePreset", "PresetName" + i.ToString("D3"));
                    string strPresetMediaCode = ini.GetString("OnlinePreset", "PresetMedia" + i.ToString("D3"));
                    if (strPresetName == null || strPresetMediaCode == null)
                        continue;
                    if (strPresetName == "")
                        continue;

                    MediaPreset pre = new MediaPreset();
                    pre.PresetName = strPresetName;
                    foreach (string strCode in strPresetMediaCode.Split(new char[] { '_' }, StringSplitOptions.RemoveEmptyEntries))
                    {
                        pre.listSelectMediaCode.Add(strCode);
                    }
                    this.colOnlineMediaPreset.Add(pre);
                }
                catch (Exception ex) { Trace.WriteLine(ex.Message); }
            }

            foreach (MediaPreset pre in colOnlineMediaPreset)
            {
                cbOnlineMediaPreset.Items.Add(pre.PresetName);
            }
            cbOnlineMediaPreset.Text = "";
        }

        /// <summary>
        /// Online counterpart of RefreshPaperMediaPresetData, with the same key layout in
        /// OnlinePreset and the same shifting of indexes after a delete.
        /// </summary>
        private void RefreshOnlineMediaPresetData()
        {
            cbOnlineMediaPreset.Items.Clear();
            foreach (MediaPreset pre in colOnlineMediaPreset)
            {
                cbOnlineMediaPreset.Items.Add(pre.PresetName);
            }
            cbOnlineMediaPreset.Text = "";

            int nCount = colOnlineMediaPreset.Count;

            ini.SetInteger("OnlinePreset", "Count", colOnlineMediaPreset.Count);

            int nIndex = 0;
            foreach (MediaPreset pre in colOnlineMediaPreset)
            {
                try
                {
                    string strPresetName = pre.PresetName;
                    string strPresetMedia = "";
                    foreach (string strMedia in pre.listSelectMediaCode)
                    {
                        strPresetMedia += strMedia + "_";
                    }

                    ini.SetString("OnlinePreset", "PresetName" + nIndex.ToString("D3"), strPresetName);
                    ini.SetString("OnlinePreset", "PresetMedia" + nIndex.ToString("D3"), strPresetMedia);
                }
                catch (Exception ex) { Trace.WriteLine(ex.Message); }
                nIndex++;
            }
        }

        /// <summary>
        /// One preset is applied to all three online trees in turn.
        /// </summary>
        private void btnOnlineMediaPresetLoad_Click(object sender, RoutedEventArgs e)
        {
            string tmpMediaGroupName = cbOnlineMediaPreset.Text.Trim();
            if (tmpMediaGroupName == "")
                return;

            try
            {
                Log4NetUtil.ActionLogWriteToFile("S-003-B-0008");
                MediaPreset preset = null;
                foreach (MediaPreset pre in colOnlineMediaPreset)
                {
                    if (pre.PresetName == tmpMediaGroupName.Trim())
                    {
                        preset = pre;
                        break;
                    }
                }

                // Every online leaf is set. A medium whose code is in the preset is checked in
                // whichever list it appears, and every other medium is unchecked.
                if (preset != null)
                {
                    // List에서 각 항목별 Check를 수정해야함.
                    foreach (MediaList m in lb_onlinepaper_group.ItemsSource)
                    {
                        bottom_collection_w_action(m, (x) =>
                        {
                            string nowCode = x.Code;

                            x.nSet = 0;
                            x.Check = preset.listSelectMediaCode.Exists(element => element == nowCode);
                        });
                    }

                    // List에서 각 항목별 Check를 수정해야함.
                    foreach (MediaList m in lb_onlinebroad_group.ItemsSource)
                    {
                        bottom_collection_w_action(m, (x) =>
                        {
                            string nowCode = x.Code;

                            x.nSet = 0;
                            x.Check = preset.listSelectMediaCode.Exists(element => element == nowCode);
                        });
                    }

                    // List에서 각 항목별 Check를 수정해야함.
                    foreach (MediaList m in lb_onlinemag_group.ItemsSource)
                    {
                        bottom_collection_w_action(m, (x) =>
                        {
                            string nowCode = x.Code;

                            x.nSet = 0;
                            x.Check = preset.listSelectMediaCode.Exists(element => element == nowCode);
                        });
                    }
                }
                CustomMessageBox.Show("[" + preset.PresetName + "] 매체그룹을 불러왔습니다.", Default.MESSAGEBOX_HEADER, true);
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
                CustomMessageBox.Show("[" + tmpMediaGroupName + "] 매체그룹이 정상적으로 불러오지 못했습니다.", Default.MESSAGEBOX_HEADER, MessageBoxButton.OK, MessageBoxImage.Error, true);
            }
        }

        /// <summary>
        /// The online save gathers checked leaves from the newspaper, broadcast and magazine lists
        /// into one code list.
        /// </summary>
        private void btnOnlineMediaPresetSave_Click(object sender, RoutedEventArgs e)
        {
            string strPresetName = cbOnlineMediaPreset.Text;
            if (strPresetName == null)
                return;

            strPresetName = strPresetName.Trim();

            if (strPresetName == "")
            {
                CustomMessageBox.Show("매체그룹명을 선택하거나 입력해 주세요.", Default.MESSAGEBOX_HEADER, true);
                return;
            }
            try
            {
                Log4NetUtil.ActionLogWriteToFile("S-003-B-0009");
                MediaPreset preset = null;
                foreach (MediaPreset pre in colOnlineMediaPreset)
                {
                    if (pre.PresetName == strPresetName)
                    {
                        preset = pre; break;
                    }
                }
                if (preset == null)
                {
                    preset = new MediaPreset();
                    preset.PresetName = strPresetName;

                    this.colOnlineMediaPreset.Add(preset);
                }
                // The codes are replaced, not merged.
                preset.listSelectMediaCode.Clear();

                // List에서 각 항목별 Check 여부 확인 후하여 해당 목록에 추가
                foreach (MediaList m in lb_onlinepaper_group.ItemsSource)
                {
                    bottom_collection_w_action(m, (x) =>
                    {
                        string nowCode = x.Code;

                        if (x.Check == true)
                            preset.listSelectMediaCode.Add(x.Code);
                    });
                }

                // List에서 각 항목별 Check 여부 확인 후하여 해당 목록에 추가
                foreach (MediaList m in lb_onlinebroad_group.ItemsSource)
                {
                    bottom_collection_w_action(m, (x) =>
                    {
                        string nowCode = x.Code;

                        if (x.Check == true)
                            preset.listSelectMediaCode.Add(x.Code);
                    });
                }

                // List에서 각 항목별 Check 여부 확인 후하여 해당 목록에 추가
                foreach (MediaList m in lb_onlinemag_group.ItemsSource)
                {
                    bottom_collection_w_action(m, (x) =>
                    {
                        string nowCode = x.Code;

                        if (x.Check == true)
                            preset.listSelectMediaCode.Add(x.Code);
                    });
                }

                RefreshOnlineMediaPresetData();
                CustomMessageBox.Show("[" + preset.PresetName + "] 매체그룹에 현재 선택된 매체를 저장했습니다.", Default.MESSAGEBOX_HEADER, true);
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
                CustomMessageBox.Show("매체그룹을 정상적으로 저장하지 못했습니다.", Default.MESSAGEBOX_HEADER, MessageBoxButton.OK, MessageBoxImage.Error, true);
            }

        }

        /// <summary>
        /// Online counterpart of the paper delete, with its own confirmation and log code.
        /// </summary>
        private void btnOnlineMediaPresetDel_Click(object sender, RoutedEventArgs e)
        {
            string strPresetName = cbOnlineMediaPreset.Text;
            if (strPresetName == null)
                return;

            strPresetName = strPresetName.Trim();

            if (strPresetName == "")
                return;

            if (CustomMessageBox.Show("[" + strPresetName + "] 매체그룹을 삭제하시겠습니까?", Default.MESSAGEBOX_HEADER,
                MessageBoxButton.YesNo, MessageBoxImage.Question, true) != MessageBoxResult.Yes)
                return;

            try
            {
                Log4NetUtil.ActionLogWriteToFile("S-003-B-0010");
                MediaPreset tmpMediaPreset = null;

                // With no break, the last preset with a matching name is the one removed, as in
                // the paper delete.
                foreach (MediaPreset pre in this.colOnlineMediaPreset)
                {
                    if (pre.PresetName == strPresetName)
                    {
                        tmpMediaPreset = pre;
                    }
                }

                if (tmpMediaPreset != null)
                {
                    this.colOnlineMediaPreset.Remove(tmpMediaPreset);
                }

                RefreshOnlineMediaPresetData();
                CustomMessageBox.Show("[" + tmpMediaPreset.PresetName + "] 매체그룹이 삭제되었습니다.", Default.MESSAGEBOX_HEADER, true);
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
                CustomMessageBox.Show("[" + strPresetName + "] 매체그룹을 정상적으로 삭제하지 못했습니다.", Default.MESSAGEBOX_HEADER, MessageBoxButton.OK, MessageBoxImage.Error, true);
            }
        }
        #endregion

        #region SearchGroupModifyMode
        /// <summary>
        /// Set only by the group-edit constructor.
        /// </summary>
        private bool SearchGroupModifyMode = false;
        /// <summary>
        /// The group being edited. It stays null in the other constructors, which keeps
        /// ConfirmMedia out of the write-back branch.
        /// </summary>
        private SearchGroup sg = null;

        #endregion

        private void cbPaperMediaPreset_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            // Only logs an action. No state changes.
            Log4NetUtil.ActionLogWriteToFile("S-002-B-0006");
        }

        private void cbOnlineMediaPreset_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            Log4NetUtil.ActionLogWriteToFile("S-003-B-0007");
        }

        private void cbAirNewsMediaPreset_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            // 미구현
        }

        private void Window_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // A preview event on the window, so Ctrl+S reaches this handler whichever child has
            // focus. Other keys pass through untouched.
            if ((System.Windows.Input.Keyboard.Modifiers & System.Windows.Input.ModifierKeys.Control) == System.Windows.Input.ModifierKeys.Control)
            {
                if (e.Key == Key.S)
                {
                    SaveToExcelFile();
                    return;
                }
            }
        }

        /// <summary>
        /// Ctrl+S export. Writes one sheet for paper and one for all online categories. Only the
        /// kind and media levels are walked. Check is written as 1 for checked and 0 otherwise, so
        /// indeterminate is written as 0. The No column equals the sheet row index and starts at 1
        /// below the header.
        /// </summary>
        private void SaveToExcelFile()
        {
            // 파일 선택
            Microsoft.Win32.SaveFileDialog saveFileDialog = new Microsoft.Win32.SaveFileDialog();
            saveFileDialog.Filter = "Excel File (.xlsx)|*.xlsx";
            // The suggested file name carries today's date in yyyy-MM-dd form.
            saveFileDialog.FileName = "매체정보_" + DateTime.Today.ToString("yyyy-MM-dd");
                

            saveFileDialog.DefaultExt = ".xlsx";

            // ShowDialog returns false or null on cancel. Either one leaves without writing.
            if (saveFileDialog.ShowDialog() != true)
                return;

            string filePath = saveFileDialog.FileName;

            try
            {

                DevExpress.Spreadsheet.Workbook workbook = new DevExpress.Spreadsheet.Workbook();

                // A new workbook starts with one sheet, used here for paper.
                DevExpress.Spreadsheet.Worksheet workSheet = workbook.Worksheets[0];
                workSheet.Name = "지면 매체";

                workSheet.Cells[0, 0].Value = "No";
                workSheet.Cells[0, 1].Value = "구분";
                workSheet.Cells[0, 2].Value = "매체명";
                workSheet.Cells[0, 3].Value = "매체코드";
                workSheet.Cells[0, 4].Value = "Check";

                // Row 0 holds the headers, so data starts at row 1.
                int nItemIndex = 1;
                foreach (MediaList m in this.lb_paper_group.ItemsSource)
                {
                    // m is a kind node and n is a medium. Only these two levels are read, which
                    // matches the kind lists bound to the group list boxes.
                    foreach (MediaList n in m.lt_content)
                    {
                        workSheet.Cells[nItemIndex, 0].Value = nItemIndex;
                        workSheet.Cells[nItemIndex, 1].Value = m.Media;
                        workSheet.Cells[nItemIndex, 2].Value = n.Media;
                        workSheet.Cells[nItemIndex, 3].Value = n.Code;

                        if (n.Check == true)
                        {
                            workSheet.Cells[nItemIndex, 4].Value = 1;
                        }
                        else
                        {
                            workSheet.Cells[nItemIndex, 4].Value = 0;
                        }

                        nItemIndex++;
                    }
                }

                // The online sheet adds a column naming which online list each row came from.
                DevExpress.Spreadsheet.Worksheet workSheet2 = workbook.Worksheets.Add("온라인 매체");
                workSheet2.Cells[0, 0].Value = "No";
                workSheet2.Cells[0, 1].Value = "종류";
                workSheet2.Cells[0, 2].Value = "구분";
                workSheet2.Cells[0, 3].Value = "매체명";
                workSheet2.Cells[0, 4].Value = "매체코드";
                workSheet2.Cells[0, 5].Value = "Check";
                nItemIndex = 1;


                // Online rows keep one running counter across all three categories, so numbering
                // continues from newspaper rows to broadcast and then magazine rows.
                foreach (MediaList m in this.lb_onlinepaper_group.ItemsSource)
                {
                    foreach (MediaList n in m.lt_content)
                    {
                        workSheet2.Cells[nItemIndex, 0].Value = nItemIndex;
                        workSheet2.Cells[nItemIndex, 1].Value = "신문";
                        workSheet2.Cells[nItemIndex, 2].Value = m.Media;
                        workSheet2.Cells[nItemIndex, 3].Value = n.Media;
                        workSheet2.Cells[nItemIndex, 4].Value = n.Code;

                        if (n.Check == true)
                        {
                            workSheet2.Cells[nItemIndex, 5].Value = 1;
                        }
                        else
                        {
                            workSheet2.Cells[nItemIndex, 5].Value = 0;
                        }

                        nItemIndex++;
                    }
                }

                foreach (MediaList m in this.lb_onlinebroad_group.ItemsSource)
                {
                    foreach (MediaList n in m.lt_content)
                    {
                        workSheet2.Cells[nItemIndex, 0].Value = nItemIndex;
                        workSheet2.Cells[nItemIndex, 1].Value = "방송";
                        workSheet2.Cells[nItemIndex, 2].Value = m.Media;
                        workSheet2.Cells[nItemIndex, 3].Value = n.Media;
                        workSheet2.Cells[nItemIndex, 4].Value = n.Code;

                        if (n.Check == true)
                        {
                            workSheet2.Cells[nItemIndex, 5].Value = 1;
                        }
                        else
                        {
                            workSheet2.Cells[nItemIndex, 5].Value = 0;
                        }

                        nItemIndex++;
                    }
                }

                foreach (MediaList m in this.lb_onlinemag_group.ItemsSource)
                {
                    foreach (MediaList n in m.lt_content)
                    {
                        workSheet2.Cells[nItemIndex, 0].Value = nItemIndex;
                        workSheet2.Cells[nItemIndex, 1].Value = "잡지";
                        workSheet2.Cells[nItemIndex, 2].Value = m.Media;
                        workSheet2.Cells[nItemIndex, 3].Value = n.Media;
                        workSheet2.Cells[nItemIndex, 4].Value = n.Code;

                        if (n.Check == true)
                        {
                            workSheet2.Cells[nItemIndex, 5].Value = 1;
                        }
                        else
                        {
                            workSheet2.Cells[nItemIndex, 5].Value = 0;
                        }

                        nItemIndex++;
                    }
                }


                // Any failure while building or saving is traced and reported as a warning.
                workbook.SaveDocument(filePath);

                CustomMessageBox.Show("매체정보 엑셀 저장 완료", Default.MESSAGEBOX_HEADER, MessageBoxButton.OK, MessageBoxImage.Information, true);
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);

                CustomMessageBox.Show("매체정보 엑셀 저장 실패", Default.MESSAGEBOX_HEADER, MessageBoxButton.OK, MessageBoxImage.Warning, true);
            }
        }

        private void cbPaperMediaDisable_Click(object sender, RoutedEventArgs e)
        {
            // Mirrors the constructor's paper block. The flag also decides whether paper counts in
            // ConfirmMedia's minimum-selection check.
            bPaperMediaSearchDisable = (bool)cbPaperMediaDisable.IsChecked;
            cbSelectAll.IsEnabled = !bPaperMediaSearchDisable;
            lb_paper_group.IsEnabled = !bPaperMediaSearchDisable;
            lb_paper_content.IsEnabled = !bPaperMediaSearchDisable;
            cbPaperMediaPreset.IsEnabled = !bPaperMediaSearchDisable;
            btnPaperMediaPresetLoad.IsEnabled = !bPaperMediaSearchDisable;
            btnPaperMediaPresetSave.IsEnabled = !bPaperMediaSearchDisable;
            btnPaperMediaPresetDel.IsEnabled = !bPaperMediaSearchDisable;
            Log4NetUtil.ActionLogWriteToFile("S-002-M-0012");
        }

        private void cbSelectAllAir_PreviewMouseUp(object sender, MouseButtonEventArgs e)
        {
            // Air select-all. Same preparation as the paper select-all, with its own log code.
            MediaList be = ((FrameworkElement)sender).DataContext as MediaList;
            ml_target = null;

            be.nSet = 0;

            Log4NetUtil.ActionLogWriteToFile("S-013-M-0001");
        }
        private void cbAirMediaDisable_Click(object sender, RoutedEventArgs e)
        {
            // Air counterpart of cbPaperMediaDisable_Click. The flag also decides whether air
            // counts in ConfirmMedia's minimum-selection check.
            bAirMediaSearchDisable = (bool)cbAirMediaDisable.IsChecked;
            cbSelectAllAir.IsEnabled = !bAirMediaSearchDisable;
            lb_air_group.IsEnabled = !bAirMediaSearchDisable;
            lb_air_content.IsEnabled = !bAirMediaSearchDisable;
            cbAirNewsMediaPreset.IsEnabled = !bAirMediaSearchDisable;
            btnAirMediaPresetLoad.IsEnabled = !bAirMediaSearchDisable;
            btnAirMediaPresetSave.IsEnabled = !bAirMediaSearchDisable;
            btnAirMediaPresetDel.IsEnabled = !bAirMediaSearchDisable;

            Log4NetUtil.ActionLogWriteToFile("S-013-M-0003");
        }

        /// <summary>
        /// The air-news version of the preset load, reading the INI [AirNewsPreset] section.
        /// </summary>
        private void LoadAirNewsMediaPresetData()
        {
            this.colAirNewsMediaPreset.Clear();
            cbAirNewsMediaPreset.Items.Clear();

            // If the INI has no Count key, the default 0 applies and no air presets load.
            int nCount = ini.GetInteger("AirNewsPreset", "Count", 0);

            for (int i = 0; i < nCount; i++)
            {
                try
                {
                    string strPresetName = ini.GetString("AirNewsPreset", "PresetName" + i.ToString("D3"));
                    string strPresetMediaCode = ini.GetString("AirNewsPreset", "PresetMedia" + i.ToString("D3"));
                    if (strPresetName == null || strPresetMediaCode == null)
                        continue;
                    if (strPresetName == "")
                        continue;

                    MediaPreset pre = new MediaPreset();
                    pre.PresetName = strPresetName;
                    foreach (string strCode in strPresetMediaCode.Split(new char[] { '_' }, StringSplitOptions.RemoveEmptyEntries))
                    {
                        pre.listSelectMediaCode.Add(strCode);
                    }
                    this.colAirNewsMediaPreset.Add(pre);
                }
                catch (Exception ex) { Trace.WriteLine(ex.Message); }
            }

            foreach (MediaPreset pre in colAirNewsMediaPreset)
            {
                cbAirNewsMediaPreset.Items.Add(pre.PresetName);
            }
            cbPaperMediaPreset.Text = "";
        }

        /// <summary>
        /// Air counterpart of RefreshPaperMediaPresetData, with the same index shifting after a
        /// delete.
        /// </summary>
        private void RefreshAirNewsMediaPresetData()
        {
            cbAirNewsMediaPreset.Items.Clear();
            foreach (MediaPreset pre in colAirNewsMediaPreset)
            {
                cbAirNewsMediaPreset.Items.Add(pre.PresetName);
            }
            cbAirNewsMediaPreset.Text = "";

            int nCount = colAirNewsMediaPreset.Count;

            ini.SetInteger("AirNewsPreset", "Count", colAirNewsMediaPreset.Count);

            int nIndex = 0;
            foreach (MediaPreset pre in colAirNewsMediaPreset)
            {
                try
                {
                    string strPresetName = pre.PresetName;
                    string strPresetMedia = "";
                    foreach (string strMedia in pre.listSelectMediaCode)
                    {
                        strPresetMedia += strMedia + "_";
                    }

                    ini.SetString("AirNewsPreset", "PresetName" + nIndex.ToString("D3"), strPresetName);
                    ini.SetString("AirNewsPreset", "PresetMedia" + nIndex.ToString("D3"), strPresetMedia);
                }
                catch (Exception ex) { Trace.WriteLine(ex.Message); }
                nIndex++;
            }
        }

        /// <summary>
        /// Air preset load. Same leaf update as paper, over lb_air_group's tree. No action log is
        /// written.
        /// </summary>
        private void btnAirMediaPresetLoad_Click(object sender, RoutedEventArgs e)
        {
            string tmpMediaGroupName = cbAirNewsMediaPreset.Text.Trim();
            if (tmpMediaGroupName == "")
                return;

            try
            {
                MediaPreset tmpMediaPreset = null;
                foreach (MediaPreset pre in colAirNewsMediaPreset)
                {
                    if (pre.PresetName == tmpMediaGroupName.Trim())
                    {
                        tmpMediaPreset = pre;
                        break;
                    }
                }

                if (tmpMediaPreset != null)
                {
                    // List에서 각 항목별 Check를 수정해야함.
                    foreach (MediaList m in lb_air_group.ItemsSource)
                    {
                        bottom_collection_w_action(m, (x) =>
                        {
                            string nowCode = x.Code;

                            x.nSet = 0;
                            x.Check = tmpMediaPreset.listSelectMediaCode.Exists(element => element == nowCode);
                        });
                    }
                }
                CustomMessageBox.Show("[" + tmpMediaPreset.PresetName + "] 매체그룹을 불러왔습니다.", Default.MESSAGEBOX_HEADER, true);
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
                CustomMessageBox.Show("[" + tmpMediaGroupName + "] 매체그룹이 정상적으로 불러오지 못했습니다.", Default.MESSAGEBOX_HEADER, MessageBoxButton.OK, MessageBoxImage.Error, true);
            }
        }

        /// <summary>
        /// Air preset save. Same replace-not-merge rule as paper.
        /// </summary>
        private void btnAirMediaPresetSave_Click(object sender, RoutedEventArgs e)
        {
            string tmpPresetName = cbAirNewsMediaPreset.Text;
            if (tmpPresetName == null)
                return;

            tmpPresetName = tmpPresetName.Trim();

            if (tmpPresetName == "")
            {
                CustomMessageBox.Show("매체그룹명을 선택하거나 입력해 주세요.", Default.MESSAGEBOX_HEADER, true);
                return;
            }
            try
            {
                MediaPreset tmpMediaPreset = null;
                foreach (MediaPreset pre in colAirNewsMediaPreset)
                {
                    if (pre.PresetName == tmpPresetName)
                    {
                        tmpMediaPreset = pre; break;
                    }
                }
                if (tmpMediaPreset == null)
                {
                    tmpMediaPreset = new MediaPreset();
                    tmpMediaPreset.PresetName = tmpPresetName;

                    this.colAirNewsMediaPreset.Add(tmpMediaPreset);
                }
                tmpMediaPreset.listSelectMediaCode.Clear();

                // List에서 각 항목별 Check 여부 확인 후하여 해당 목록에 추가
                foreach (MediaList m in lb_air_group.ItemsSource)
                {
                    bottom_collection_w_action(m, (x) =>
                    {
                        string nowCode = x.Code;

                        if (x.Check == true)
                            tmpMediaPreset.listSelectMediaCode.Add(x.Code);
                    });
                }

                RefreshAirNewsMediaPresetData();
                CustomMessageBox.Show("[" + tmpMediaPreset.PresetName + "] 매체그룹에 현재 선택된 매체를 저장했습니다.", Default.MESSAGEBOX_HEADER, true);
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
                CustomMessageBox.Show("매체그룹을 정상적으로 저장하지 못했습니다.", Default.MESSAGEBOX_HEADER, MessageBoxButton.OK, MessageBoxImage.Error, true);
            }
        }

        /// <summary>
        /// Air preset delete, with the same last-match removal as paper.
        /// </summary>
        private void btnAirMediaPresetDel_Click(object sender, RoutedEventArgs e)
        {
            string strPresetName = cbAirNewsMediaPreset.Text;
            if (strPresetName == null)
                return;

            strPresetName = strPresetName.Trim();

            if (strPresetName == "")
                return;

            if (CustomMessageBox.Show("[" + strPresetName + "] 매체그룹을 삭제하시겠습니까?", Default.MESSAGEBOX_HEADER,
                MessageBoxButton.YesNo, MessageBoxImage.Question, true) != MessageBoxResult.Yes)
                return;

            try
            {
                Log4NetUtil.ActionLogWriteToFile("S-002-B-0009");

                MediaPreset tmpMediaPreset = null;

                foreach (MediaPreset pre in this.colAirNewsMediaPreset)
                {
                    if (pre.PresetName == strPresetName)
                    {
                        tmpMediaPreset = pre;
                    }
                }

                if (tmpMediaPreset != null)
                {
                    this.colAirNewsMediaPreset.Remove(tmpMediaPreset);
                }


                RefreshAirNewsMediaPresetData();
                CustomMessageBox.Show("[" + tmpMediaPreset.PresetName + "] 매체그룹이 삭제되었습니다.", Default.MESSAGEBOX_HEADER, true);
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
                CustomMessageBox.Show("[" + strPresetName + "] 매체그룹을 정상적으로 삭제하지 못했습니다.", Default.MESSAGEBOX_HEADER, MessageBoxButton.OK, MessageBoxImage.Error, true);
            }

        }

        #region 기간 검색 관련 함수들

        /// <summary>
        /// Values of nSearchPeriodMode, compared in the setter, in ConfirmMedia and in the
        /// group-edit constructor.
        /// </summary>
        private const int FILTER_TODAY = 0;
        private const int FILTER_3DAY = 1;
        private const int FILTER_7DAYS = 2;
        private const int FILTER_USERPERIOD = 3;
        /// <summary>
        /// Starts at 0, which is FILTER_TODAY, without running the setter. The period buttons keep
        /// their XAML state until a value is assigned.
        /// </summary>
        private int _nSearchPeriodMode;

        /// <summary>
        /// The current period mode's button is disabled so that it reads as selected. The date
        /// editors are editable only in user-period mode. Any value other than the FILTER_ constants
        /// is stored but changes no controls.
        /// </summary>
        public int nSearchPeriodMode
        {
            get { return _nSearchPeriodMode; }
            set
            {
                // The value is stored before the switch, so an unknown value is kept even though
                // no control changes.
                _nSearchPeriodMode = value;

                switch (_nSearchPeriodMode)
                {
                    default:
                        return;
                    case FILTER_TODAY:
                        this.btnToday.IsEnabled = false;
                        this.btn3Day.IsEnabled = true;
                        this.btn7Day.IsEnabled = true;
                        this.btnUserPeriod.IsEnabled = true;
                        this.deStart.IsEnabled = false;
                        this.deEnd.IsEnabled = false;
                        break;
                    case FILTER_3DAY:
                        this.btnToday.IsEnabled = true;
                        this.btn3Day.IsEnabled = false;
                        this.btn7Day.IsEnabled = true;
                        this.btnUserPeriod.IsEnabled = true;
                        this.deStart.IsEnabled = false;
                        this.deEnd.IsEnabled = false;

                        break;
                    case FILTER_7DAYS:
                        this.btnToday.IsEnabled = true;
                        this.btn3Day.IsEnabled = true;
                        this.btn7Day.IsEnabled = false;
                        this.btnUserPeriod.IsEnabled = true;
                        this.deStart.IsEnabled = false;
                        this.deEnd.IsEnabled = false;

                        break;
                    case FILTER_USERPERIOD:
                        this.btnToday.IsEnabled = true;
                        this.btn3Day.IsEnabled = true;
                        this.btn7Day.IsEnabled = true;
                        this.btnUserPeriod.IsEnabled = false;
                        this.deStart.IsEnabled = true;
                        this.deEnd.IsEnabled = true;
                        break;
                }
            }
        }

        private void btnToday_Click(object sender, RoutedEventArgs e)
        {
            // Each period button only changes the mode. The dates are computed from it in
            // ConfirmMedia.
            nSearchPeriodMode = FILTER_TODAY;

        }

        private void btn3Day_Click(object sender, RoutedEventArgs e)
        {
            nSearchPeriodMode = FILTER_3DAY;
        }

        private void btn7Day_Click(object sender, RoutedEventArgs e)
        {
            nSearchPeriodMode = FILTER_7DAYS;
        }

        private void btnUserPeriod_Click(object sender, RoutedEventArgs e)
        {
            nSearchPeriodMode = FILTER_USERPERIOD;
        }

        /// <summary>
        /// Keeps start no later than end by moving the end date forward to the start.
        /// </summary>
        private void deStart_EditValueChanged(object sender, RoutedEventArgs e)
        {
            // A cleared editor skips the check.
            if (this.deStart.EditValue == null || this.deEnd.EditValue == null)
                return;

            if ((DateTime)this.deStart.EditValue > (DateTime)this.deEnd.EditValue)
            {
                // Assigning deEnd raises deEnd_EditValueChanged. Start then equals end, so that
                // handler changes nothing and the pair does not loop.
                this.deEnd.EditValue = (DateTime)this.deStart.EditValue;
            }
        }

        /// <summary>
        /// Keeps end no earlier than start by moving the start date back to the end.
        /// </summary>
        private void deEnd_EditValueChanged(object sender, RoutedEventArgs e)
        {
            if (this.deStart.EditValue == null || this.deEnd.EditValue == null)
                return;

            if ((DateTime)this.deStart.EditValue > (DateTime)this.deEnd.EditValue)
            {
                // Mirror case. The start-date handler then finds start equal to end and stops.
                this.deStart.EditValue = (DateTime)this.deEnd.EditValue;
            }
        }

        #endregion

        #region 매체 이름으로 검색 처리

        /// <summary>
        /// Hit counts from the last name search, one per list. online1 to online3 are the
        /// newspaper, broadcast and magazine lists.
        /// </summary>
        int count_paper = 0;
        int count_online1 = 0;
        int count_online2 = 0;
        int count_online3 = 0;
        int count_air = 0;

        // FIX : TimerEvent로 Tick 마다의 Search 명령으로의 처리 변경.
        DispatcherTimer SearchMediaTimer = null;

        private void cbMediaNameSearch_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            if (this.tabControl1.SelectedIndex == 0)
            {
                Log4NetUtil.ActionLogWriteToFile("S-002-M-0005");
            }
            else if (this.tabControl1.SelectedIndex == 1)
                Log4NetUtil.ActionLogWriteToFile("S-003-M-0006");
        }

        /// <summary>
        /// Debounces typing. Each edit restarts the 300 ms timer, so the search runs once the user
        /// pauses for 300 ms.
        /// </summary>
        private void cbMediaNameSearch_EditValueChanged(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {
            if (this.SearchMediaTimer == null)
            {
                // Created on the first edit. DispatcherTimer ticks on the UI thread, so the tick
                // handler can update controls directly.
                this.SearchMediaTimer = new DispatcherTimer();
                this.SearchMediaTimer.Interval = TimeSpan.FromMilliseconds(300);
                this.SearchMediaTimer.Tick += SearchMediaTimer_Tick;
                SearchMediaTimer.Start();
            }
            else
            {
                // Stop then Start restarts the interval. Typing "ab" and then "c" within 300 ms
                // gives one search for "abc".
                this.SearchMediaTimer.Stop();
                this.SearchMediaTimer.Start();
            }
        }

        private void SearchMediaTimer_Tick(object sender, EventArgs e)
        {

            try
            {
                // One-shot: the timer is stopped so the search runs once per pause.
                SearchMediaTimer.Stop();

                // Trimmed search text. A length of 1 or less takes the else branch, which clears
                // all highlights and leaves every count at 0.
                string tmpName = this.cbMediaNameSearch.EditValue.ToString().Trim();

                // Counts reset on each tick, so they only reflect this search.
                count_paper = 0;
                count_online1 = 0;
                count_online2 = 0;
                count_online3 = 0;
                count_air = 0;

                // 2글자 이상이어야 필터링해준다.
                if (tmpName.Length > 1)
                {
                    // Example: with "AB", a leaf named "XABY" is counted and highlighted, and a
                    // leaf named "xaby" is not. Kind nodes always end with Searched false, because
                    // the condition also needs a Code.
                    if (lb_paper_group.ItemsSource != null)
                    {
                        foreach (MediaList m in lb_paper_group.ItemsSource)
                        {
                            // FIX : GridView의 변경으로 MediaList의 구조가 변함에 따른 처리 3가지
                            each_collection_w_action(m, (x) =>
                            {
                                // A substring match on the name that is case-sensitive. Matching
                                // group nodes are highlighted but not counted, because they have
                                // no Code.
                                if (x.Media.IndexOf(tmpName) != -1 && x.Code != null)     // 일단 이름으로만 필터링
                                {
                                    count_paper += 1;
                                    x.Searched = true;
                                }
                                else
                                    x.Searched = false;

                            });
                        }
                    }

                    if (lb_onlinepaper_group.ItemsSource != null)
                    {
                        foreach (MediaList m in lb_onlinepaper_group.ItemsSource)
                        {
                            // FIX : GridView의 변경으로 MediaList의 구조가 변함에 따른 처리 3가지
                            each_collection_w_action(m, (x) =>
                            {
                                // Same test for the online newspaper list. The broadcast, magazine
                                // and air blocks below repeat it with their own counters.
                                if (x.Media.IndexOf(tmpName) != -1 && x.Code != null)     // 일단 이름으로만 필터링
                                {
                                    count_online1 += 1;
                                    x.Searched = true;
                                }
                                else
                                    x.Searched = false;

                            });
                        }
                    }

                    if (lb_onlinebroad_group.ItemsSource != null)
                    {
                        foreach (MediaList m in lb_onlinebroad_group.ItemsSource)
                        {
                            // FIX : GridView의 변경으로 MediaList의 구조가 변함에 따른 처리 3가지
                            each_collection_w_action(m, (x) =>
                            {
                                if (x.Media.IndexOf(tmpName) != -1 && x.Code != null)     // 일단 이름으로만 필터링
                                {
                                    count_online2 += 1;
                                    x.Searched = true;
                                }
                                else
                                    x.Searched = false;

                            });
                        }
                    }

                    if (lb_onlinemag_group.ItemsSource != null)
                    {
                        foreach (MediaList m in lb_onlinemag_group.ItemsSource)
                        {
                            // FIX : GridView의 변경으로 MediaList의 구조가 변함에 따른 처리 3가지
                            each_collection_w_action(m, (x) =>
                            {
                                if (x.Media.IndexOf(tmpName) != -1 && x.Code != null)     // 일단 이름으로만 필터링
                                {
                                    count_online3 += 1;
                                    x.Searched = true;
                                }
                                else
                                    x.Searched = false;

                            });
                        }
                    }

                    if (lb_air_group.ItemsSource != null)
                    {
                        foreach (MediaList m in lb_air_group.ItemsSource)
                        {
                            // FIX : GridView의 변경으로 MediaList의 구조가 변함에 따른 처리 3가지
                            each_collection_w_action(m, (x) =>
                            {
                                if (x.Media.IndexOf(tmpName) != -1 && x.Code != null)     // 일단 이름으로만 필터링
                                {
                                    count_air += 1;
                                    x.Searched = true;
                                }
                                else
                                    x.Searched = false;

                            });
                        }
                    }
                }
                else
                {
                    // Short text: every node in every list is unmarked.
                    if (lb_paper_group.ItemsSource != null)
                    {
                        foreach (MediaList m in lb_paper_group.ItemsSource)
                        {
                            // FIX : GridView의 변경으로 MediaList의 구조가 변함에 따른 처리 3가지
                            each_collection_w_action(m, (x) =>
                            {
                                x.Searched = false;

                            });
                        }
                    }

                    if (lb_onlinepaper_group.ItemsSource != null)
                    {
                        foreach (MediaList m in lb_onlinepaper_group.ItemsSource)
                        {
                            // FIX : GridView의 변경으로 MediaList의 구조가 변함에 따른 처리 3가지
                            each_collection_w_action(m, (x) =>
                            {
                                x.Searched = false;

                            });
                        }
                    }

                    if (lb_onlinebroad_group.ItemsSource != null)
                    {
                        foreach (MediaList m in lb_onlinebroad_group.ItemsSource)
                        {
                            // FIX : GridView의 변경으로 MediaList의 구조가 변함에 따른 처리 3가지
                            each_collection_w_action(m, (x) =>
                            {
                                x.Searched = false;

                            });
                        }
                    }

                    if (lb_onlinemag_group.ItemsSource != null)
                    {
                        foreach (MediaList m in lb_onlinemag_group.ItemsSource)
                        {
                            // FIX : GridView의 변경으로 MediaList의 구조가 변함에 따른 처리 3가지
                            each_collection_w_action(m, (x) =>
                            {
                                x.Searched = false;

                            });
                        }
                    }

                    if (lb_air_group.ItemsSource != null)
                    {
                        foreach (MediaList m in lb_air_group.ItemsSource)
                        {
                            // FIX : GridView의 변경으로 MediaList의 구조가 변함에 따른 처리 3가지
                            each_collection_w_action(m, (x) =>
                            {
                                x.Searched = false;

                            });
                        }
                    }
                }

                // The label shows only the active tab's counts. Tab switches redraw it from the
                // stored counts.
                if (this.tabControl1.SelectedIndex == 0)
                {
                    labelSearchedMediaCount.Content = "[" + count_paper.ToString() + "]";
                }
                else if (this.tabControl1.SelectedIndex == 1)
                {
                    labelSearchedMediaCount.Content = "[" + count_online1.ToString() + " / " + count_online2.ToString() + " / " + count_online3.ToString() + "]";
                }
                else if (this.tabControl1.SelectedIndex == 2)
                {
                    labelSearchedMediaCount.Content = "[" + count_air.ToString() + "]";
                }
            }
            catch (Exception ex) { Trace.WriteLine(ex.Message); }

        }
        #endregion
        #region tabIndex이동에 따라 group, Check 리스트가 바뀌게 하는 기능

        /// <summary>
        /// Name lists for the search dropdown. Each stays null until its tab is first shown.
        /// </summary>
        List<string> listPaperMediaName = null;
        List<string> listOnlineMediaName = null;
        List<string> listAirNewsMediaName = null;

        /// <summary>
        /// Fills the name-search dropdown for the active tab. Each list is built once per dialog,
        /// de-duplicated and sorted, then reused on later tab switches.
        /// </summary>
        private void LoadMediaSelectList()
        {
            if (tabControl1.SelectedIndex == 0)
            {
                if (listPaperMediaName == null)
                {
                    this.listPaperMediaName = new List<string>();
                    // Names come from mediaData, not from the built tree. This list therefore
                    // includes media of the first paper kind, which Make_MediaData leaves out.
                    foreach (var j in mediaData.colServicePaper)
                        foreach (var k in j.colServicePaper)
                            if (listPaperMediaName.IndexOf(k.strName) == -1)
                                listPaperMediaName.Add(k.strName);

                    // List<string>.Sort with no comparer uses the current culture's string
                    // ordering.
                    listPaperMediaName.Sort();

                }

                this.cbMediaNameSearch.ItemsSource = listPaperMediaName;

            }
            else if (tabControl1.SelectedIndex == 1)
            {
                if (listOnlineMediaName == null)
                {
                    this.listOnlineMediaName = new List<string>();
                    // A name found in more than one online list appears once.
                    foreach (var j in mediaData.colOnlinePaperMediumKinds)
                        foreach (var k in j.colServicePaper)
                            if (listOnlineMediaName.IndexOf(k.strName) == -1)
                                listOnlineMediaName.Add(k.strName);

                    foreach (var j in mediaData.colOnlineBroadcastMediumKinds)
                        foreach (var k in j.colServicePaper)
                            if (listOnlineMediaName.IndexOf(k.strName) == -1)
                                listOnlineMediaName.Add(k.strName);

                    foreach (var j in mediaData.colOnlineMagazineMediumKinds)
                        foreach (var k in j.colServicePaper)
                            if (listOnlineMediaName.IndexOf(k.strName) == -1)
                                listOnlineMediaName.Add(k.strName);

                    listOnlineMediaName.Sort();
                }

                this.cbMediaNameSearch.ItemsSource = listOnlineMediaName;
            }
            else if (tabControl1.SelectedIndex == 2)
            {
                if (listAirNewsMediaName == null)
                {
                    this.listAirNewsMediaName = new List<string>();
                    // Air names are built the same way, once per dialog.
                    foreach (var j in mediaData.colServiceAirNews)
                        foreach (var k in j.colServicePaper)
                            if (listAirNewsMediaName.IndexOf(k.strName) == -1)
                                listAirNewsMediaName.Add(k.strName);

                    listAirNewsMediaName.Sort();
                }

                this.cbMediaNameSearch.ItemsSource = listAirNewsMediaName;
            }
        }


        #endregion
    }
}
