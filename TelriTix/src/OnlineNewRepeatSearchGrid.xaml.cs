/*
 * A pop-up search panel that adds one more keyword to the current search and reruns it. It works
 * against either a SearchGroup or a PressReleaseSearch, set through the two dependency properties,
 * and the group wins when both are set. Enter or the search button passes the typed keyword and
 * the include choice to the target, starts the search and hides the panel. Escape or the close
 * button only hides it. Every show or hide clears the input, and only the group path raises the
 * bubbling SearchComplete event, once its search finishes.
 */
using DevExpress.Xpf.Core;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace TelriTix
{
    /// <summary>
    /// OnlineNewRepeatSearchGrid.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class OnlineNewRepeatSearchGrid : Grid
    {
        public static readonly DependencyProperty SearchGroupProperty =
            DependencyProperty.Register("SearchGroup", typeof(SearchGroup), typeof(OnlineNewRepeatSearchGrid), new UIPropertyMetadata(null));

        public SearchGroup SearchGroup
        {
            get { return (SearchGroup)GetValue(SearchGroupProperty); }
            set { SetValue(SearchGroupProperty, value); }
        }


        public static readonly DependencyProperty PressReleaseSearchProperty =
           DependencyProperty.Register("PressReleaseSearch", typeof(PressReleaseSearch), typeof(OnlineNewRepeatSearchGrid), new UIPropertyMetadata(null));

        /// <summary>
        /// The labels change only when the property is assigned through this setter. Bindings,
        /// styles and XAML call SetValue directly and skip this code, and assigning null leaves the
        /// earlier labels in place.
        /// </summary>
        public PressReleaseSearch PressReleaseSearch
        {
            get { return (PressReleaseSearch)GetValue(PressReleaseSearchProperty); }
            set {
                SetValue(PressReleaseSearchProperty, value);
                if (PressReleaseSearch != null)
                {
                    labelTitle.Content = "검색";
                    btn_repeatsearch.Content = "검색";
                }
            }
        }


        /// <summary>
        /// The event bubbles up from this panel, so a parent can handle it with AddHandler without
        /// holding a reference to the panel.
        /// </summary>
        public static readonly RoutedEvent SearchCompleteEvent = EventManager.RegisterRoutedEvent(
            "SearchComplete", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(OnlineNewRepeatSearchGrid));

        public event RoutedEventHandler SearchComplete
        {
            add { AddHandler(SearchCompleteEvent, value); }
            remove { RemoveHandler(SearchCompleteEvent, value); }
        }

        
        public bool IsMouseEnter = false;


        /// <summary>
        /// Theme setup runs before InitializeComponent. Any exception it throws is traced and
        /// swallowed, so the panel is still built, only without the theme.
        /// </summary>
        public OnlineNewRepeatSearchGrid()
        {
            try
            {
                Theme theme = new Theme("TelriTix", "DevExpress.Xpf.Themes.TelriTix.v16.1", "Standard Themes", (Uri)null, (Uri)null);
                theme.AssemblyName = "DevExpress.Xpf.Themes.TelriTix.v16.1";
                Theme.RegisterTheme(theme);
                ThemeManager.SetTheme(this, theme);
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine(ex.Message);
            }
            InitializeComponent();
        }       

        private void btn_close_Click(object sender, RoutedEventArgs e)
        {
            Log4NetUtil.ActionLogWriteToFile("S-011-B-0001");
            this.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Walks the folder tree depth first: every subfolder and its groups are visited before the
        /// groups held directly in _sgf. With a null postAction the tree is still walked, but
        /// nothing is done to any group.
        /// </summary>
        private void NavigateSearchGroupFolder(SearchGroupFolder _sgf, Action<SearchGroup> postAction)
        {
            foreach (SearchGroupFolder s_sgf in _sgf.colSearchGroupFolder)
                NavigateSearchGroupFolder(s_sgf, postAction);

            foreach (SearchGroup sg in _sgf.colSearchGroup)
                if (postAction != null)
                    postAction(sg);
        }

        private async void StartSearch()
        {
            if (SearchGroup != null)
            {
                // The group search only restarts when bStartSearch is set; the host hears of it
                // through SearchComplete once the pages are in.
                if (SearchGroup.bStartSearch)
                {
                    await SearchGroup.SearchThreadStart();
                    RaiseEvent(new RoutedEventArgs(SearchCompleteEvent));
                }
            }
            else if (PressReleaseSearch != null)
            {
                // The press-release page is requested without being awaited, and no SearchComplete
                // event follows it.
                PressReleaseSearch.GetPressReleaseSearchPage(true);
            }
        }


        private void btn_repeatsearch_Click(object sender, RoutedEventArgs e)
        {
            Log4NetUtil.ActionLogWriteToFile("S-011-B-0005");
            add_repeat_search_keyword();
        }

        private void add_repeat_search_keyword()
        {
            if (SearchGroup != null)
            {
                // An empty keyword returns at once, so the panel stays open and nothing is
                // searched.
                if (tb_keyword.Text.Equals("")) return;
                SearchGroup.AddSubKeyword(tb_keyword.Text, bt_include.IsChecked.Value);
                // StartSearch is async void and returns at its first await, so the panel is hidden
                // while the group search is still running.
                StartSearch();
                this.Visibility = Visibility.Collapsed;
            }
            else if (PressReleaseSearch != null)
            {
                if (tb_keyword.Text.Equals("")) return;
                PressReleaseSearch.AddKeyword(tb_keyword.Text, bt_include.IsChecked.Value);
                StartSearch();
                this.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// This runs on both show and hide, so every showing starts with an empty box, include
        /// selected and the first-keystroke log armed again.
        /// </summary>
        private void Grid_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            tb_keyword.Text = "";
            bt_include.IsChecked = true;
            AddKeywordInputLog = false;
        }

        /// <summary>
        /// Makes the keystroke log below fire once per showing rather than on every key.
        /// </summary>
        private bool AddKeywordInputLog = false;
        private void tb_keyword_KeyUp(object sender, KeyEventArgs e)
        {
            if (AddKeywordInputLog == false)
            {
                AddKeywordInputLog = true;
                Log4NetUtil.ActionLogWriteToFile("S-011-K-0004");
            }
            if (e.Key == Key.Return)
            {
                add_repeat_search_keyword();
            }
            else if (e.Key == Key.Escape)
                this.Visibility = Visibility.Collapsed;
        }

        private void bt_include_Click(object sender, RoutedEventArgs e)
        {
            Log4NetUtil.ActionLogWriteToFile("S-011-B-0002");
        }

        private void bt_exclude_Click(object sender, RoutedEventArgs e)
        {
            Log4NetUtil.ActionLogWriteToFile("S-011-B-0003");
        }
    }
}
