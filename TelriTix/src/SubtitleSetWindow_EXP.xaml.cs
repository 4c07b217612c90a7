/*
 * Lets the user edit a two-level tree of subtitle groups and their items, kept as one delimited
 * string in an INI setting. Window_Loaded builds the tree from that string, the buttons and menu
 * items add, rename and delete elements, and btn_confirm_Click writes the tree back in the same
 * format. Editing is driven by each element's bIsEdit and bIsCreate flags: showing the edit grid
 * focuses its TextBox and records its area, and a click outside that area, lost focus or Enter
 * ends editing. Drag-and-drop is handled by DragDropTreeViewManager, which reports structure
 * changes through PropertyChanged_oc_tvSource so the bound collections match the new tree.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows.Media;

namespace TelriTix
{
    /// <summary>
    /// SubtitleSetWindow_EXP.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class SubtitleSetWindow_EXP : System.Windows.Window, INotifyPropertyChanged, ITreeViewEXP<SubtitleExp>
    {
        /// <summary>
        /// Owning main window, used only for ui.strID, which picks the INI section for loading and
        /// saving.
        /// </summary>
        MainWindow window;

        ObservableCollection<SubtitleExp> _oc_tvSource = new ObservableCollection<SubtitleExp>();
        /// <summary>
        /// Area of the TextBox being edited, in window coordinates, used by Window_MouseDown to
        /// tell clicks inside the editor from clicks outside it.
        /// </summary>
        System.Windows.Rect save_rt;
        /// <summary>
        /// Element that last entered edit mode; Window_MouseDown ends its editing when the user
        /// clicks outside save_rt.
        /// </summary>
        SubtitleExp pre_obj = null;
        /// <summary>
        /// Sample group added in Window_Loaded; btn_confirm_Click skips it so it is never saved.
        /// </summary>
        SubtitleExp se_test = null;

        /// <summary>
        /// Created in Window_Loaded, so it is null until the window has loaded.
        /// </summary>
        public DragDropTreeViewManager_DEF<SubtitleExp> DragDropTreeViewManager { get; private set; }

        public string strSelectedSubtitle { get; set; }

        public ObservableCollection<SubtitleExp> oc_tvSource
        {
            get { return _oc_tvSource; }
            set
            {
                // Raising the notification lets the tree's binding pick up a new collection when
                // PropertyChanged_oc_tvSource replaces the whole top level.
                _oc_tvSource = value;
                this.OnPropertyChanged("oc_tvSource");
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        public void OnPropertyChanged(string propertyName)
        {
            // Without any listener the event is null, so the check avoids a
            // NullReferenceException.
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        public SubtitleSetWindow_EXP(MainWindow _window)
        {
            // If the theme cannot be set, the error is only traced and the window still
            // initializes with its default look.
            try
            {
                DevExpress.Xpf.Core.Theme theme = new DevExpress.Xpf.Core.Theme("TelriTix", "DevExpress.Xpf.Themes.TelriTix.v16.1", "Standard Themes", null, null);
                theme.AssemblyName = "DevExpress.Xpf.Themes.TelriTix.v16.1";
                DevExpress.Xpf.Core.ThemeManager.SetTheme(this, theme);
            }
            catch (Exception error1)
            {
                Trace.WriteLine(error1.Message);
            };

            InitializeComponent();
            // Binding to the window itself lets the XAML reach oc_tvSource and the other public
            // properties.
            this.DataContext = this;
            this.window = _window;
        }

        #region 드래그앤 드롭
        /// <summary>
        /// TreeView PreviewMouseDown 이벤트핸들러
        /// - 빈 영역 클릭시 선택 취소
        /// </summary>
        private void treeScrapArticleList_PreviewMouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // AllowDrop is turned back on at every press because PreviewDragEnter turns it off for
            // drags that the manager did not start.
            try
            {
                tv_onlinescrap.AllowDrop = true;
                // A press that lands on the ScrollViewer hit no item, so the selected item is
                // cleared.
                if (e.OriginalSource is ScrollViewer)
                {
                    if (tv_onlinescrap.SelectedItem != null)
                    {
                        ((TreeViewItem)this.DragDropTreeViewManager.GetTreeViewItem(tv_onlinescrap.SelectedItem)).IsSelected = false;
                    }
                }
            }
            catch (Exception error1)
            {
                Trace.WriteLine(error1.Message);
            }
        }

        private void treeScrapArticleList_GiveFeedback(object sender, GiveFeedbackEventArgs e)
        {
            try
            {
                // Custom cursors are used only for a move while the multi editor is visible and
                // the pointer is outside the tree. Every other case falls back to the default
                // cursors.
                if (e.Effects == System.Windows.DragDropEffects.Move && ScrapPageUtil.IsVisibleMultiEditor && !tv_onlinescrap.IsMouseOver)
                {
                    e.UseDefaultCursors = false;
                }
                else
                {
                    e.UseDefaultCursors = true;
                }
            }
            catch (Exception error1)
            {
                Trace.WriteLine(error1.Message);
            };
            // Handled is set even when the try block fails, so the default feedback handling never
            // runs after this.
            e.Handled = true;
        }

        private void treeScrapArticleList_PreviewDragEnter(object sender, DragEventArgs e)
        {
            try
            {
                // A drag the manager did not start is refused by turning off AllowDrop on the
                // tree.
                if (!this.DragDropTreeViewManager.isDragInProgress)
                {
                    tv_onlinescrap.AllowDrop = false;
                }

                else
                {
                    // During the manager's own drag with the multi editor visible, the effect is
                    // forced to Move and the Hand cursor overrides the pointer.
                    if (e.Effects != System.Windows.DragDropEffects.Move && ScrapPageUtil.IsVisibleMultiEditor)
                    {
                        e.Effects = System.Windows.DragDropEffects.Move;
                        System.Windows.Input.Mouse.OverrideCursor = System.Windows.Input.Cursors.Hand;
                    }
                }
            }
            catch (Exception error1)
            {
                Trace.WriteLine(error1.Message);
            }
        }
        #endregion

        //
        //-----------이벤트핸들러-----------
        //

        #region 초기화
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // The manager is created only once, even if Loaded is raised again.
            if (this.DragDropTreeViewManager == null)
            {
                this.DragDropTreeViewManager = new DragDropTreeViewManager_DEF<SubtitleExp>(tv_onlinescrap, this, null);
            }

            // test
            oc_tvSource.Add(se_test = new SubtitleExp(false) { str_Name = "테스트",
                lt_subtitle = new ObservableCollection<SubtitleExp>()
                {
                    new SubtitleExp(false) { str_Name = "서브1" },
                    new SubtitleExp(false) { str_Name = "서브2" }
                }});

            // 세팅값 불러오기
            INI ini = new INI("Setting", window.ui.strID);
            // Format: each group is written as its item names followed by the group name, joined
            // with '◉' and ended with '◈'. Example: "x◉y◉A◈" gives group A with items x and y.
            string str_value = ini.GetString("Subtitle", "DataEXP");
            if (str_value != "")
            {
                string[] lt_head = str_value.Split(new char[] { '◈' }, StringSplitOptions.RemoveEmptyEntries);
                foreach (string str_parent in lt_head)
                { 
                    string[] lt_data = str_parent.Split(new char[] { '◉' }, StringSplitOptions.RemoveEmptyEntries);
                    SubtitleExp se_parent = new SubtitleExp(false);
                    // Every piece but the last is an item at depth 1. The last piece is the group
                    // name, so "A◈" gives group A with no items.
                    for (int i = 0; i < lt_data.Count() - 1; ++i)
                    {
                        se_parent.lt_subtitle.Add(new SubtitleExp(false) { str_Name = lt_data[i], nDepth = 1 });
                    }
                    se_parent.str_Name = lt_data[lt_data.Count() - 1];
                    oc_tvSource.Add(se_parent);
                }
            }
            {
                // The sum counts items across all groups, not groups, so the default group is
                // added only when no group has any items.
                if (oc_tvSource.Sum(x => x.lt_subtitle.Count).Equals(0))
                    oc_tvSource.Add(new SubtitleExp(false) { str_Name = "기본 그룹" });
            }
        }

        private void tv_onlinescrap_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Stops double-clicks from reaching the tree items.
            if (e.ClickCount > 1)
            {
                e.Handled = true;
            }
        }
        #endregion

        #region 그룹 추가
        private void btn_add_group_Click(object sender, RoutedEventArgs e)
        {
            // true marks the element as newly created; Tvi_loaded_Loaded then opens it in edit
            // mode with its text selected.
            SubtitleExp se_group = new SubtitleExp(true);
            se_group.str_Name = "소제목그룹";

            oc_tvSource.Add(se_group);
        }

        private void Tvi_loaded_Loaded(object sender, RoutedEventArgs e)
        {
            TreeViewItem tvi = (sender as TreeViewItem);
            SubtitleExp se_target = tvi.DataContext as SubtitleExp;
            TextBox tb = FennevelTools.FindVisualChild<TextBox>(tvi, 0);

            // Only new elements open in edit mode. bIsLoaded marks that this happened, which
            // gd_edit_IsVisibleChanged needs before it checks the name of a new element.
            if (se_target.bIsCreate)
            {
                se_target.bIsLoaded = se_target.bIsEdit = true;

                tb.SelectAll();
            }
        }

        private void btn_add_item_Click(object sender, RoutedEventArgs e)
        {
            if (tv_onlinescrap.SelectedItem != null)
            {
                SubtitleExp se_item = new SubtitleExp(true);
                se_item.str_Name = "소제목항목";
                se_item.nDepth = 1;
                var se_target = tv_onlinescrap.SelectedItem as SubtitleExp;
                // The selection must be a top-level group (found once in oc_tvSource). When an
                // item is selected, nothing is added, so the tree stays two levels deep.
                if (oc_tvSource.Where(x => x.Equals(se_target)).Count().Equals(1))
                {
                    se_target.lt_subtitle.Add(se_item);
                }
            }
        }
        #endregion

        #region 하단 버튼 설정
        private void btn_confirm_Click(object sender, RoutedEventArgs e)
        {
            INI ini = new INI("Setting", window.ui.strID);
            // Entries are built in the format Window_Loaded reads, e.g. group A with items x and y
            // gives "x◉y◉A◈".
            string str_save = "";
            foreach (SubtitleExp se in oc_tvSource)
            {
                if (se == se_test) continue;
                foreach (SubtitleExp se_child in se.lt_subtitle)
                {
                    str_save += se_child.str_Name + "◉";
                }
                str_save += se.str_Name + "◈";
            }
            ini.SetString("Subtitle", "DataEXP", str_save);

            // Only confirming sets DialogResult; Cancel closes without it, so ShowDialog returns
            // false there.
            this.DialogResult = true;
            Close();
        }

        private void btn_cancel_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
        #endregion

        #region 상단 버튼 설정

        private void mn_add_subtitle2_Click(object sender, RoutedEventArgs e)
        {
            SubtitleExp se_target = ((sender as FrameworkElement).DataContext as SubtitleExp);
            // Setting bIsEdit shows the edit grid, and gd_edit_IsVisibleChanged then focuses its
            // TextBox.
            se_target.bIsEdit = true;
        }
        private void mn_add_subtitle3_Click(object sender, RoutedEventArgs e)
        {
            MenuItem mi_target = sender as MenuItem;
            var se_target = mi_target.DataContext as SubtitleExp;

            if (CustomMessageBox.ShowYesNo("삭제 하시겠습니까?", "확인", "삭제", "취소", true).Equals(System.Windows.MessageBoxResult.Yes))
            {
                // If an enclosing TreeViewItem is found through the Grid ancestor, the element is
                // treated as an item of that group. Otherwise it is removed from the top-level
                // collection.
                TreeViewItem tvi = FennevelTools.FindAncestor<TreeViewItem>(FennevelTools.FindAncestor<Grid>(mi_target.TemplatedParent as FrameworkElement));
                if (tvi != null)
                {
                    (tvi.DataContext as SubtitleExp).lt_subtitle.Remove(se_target);
                }
                else
                { 
                    oc_tvSource.Remove(se_target);
                }
            }
        }

        private void gd_group_Loaded(object sender, RoutedEventArgs e)
        {
            ((FrameworkElement)sender).Width = tv_onlinescrap.ActualWidth;
        }

        /// <summary>
        /// Leaving the TextBox ends editing without applying its text; the refresh re-renders the
        /// templates so the display mode shows again.
        /// </summary>
        private void tb_subGroup_LostFocus(object sender, RoutedEventArgs e)
        {
            var se_target = (sender as FrameworkElement).DataContext as SubtitleExp;
            if (se_target != null)
            {
                se_target.bIsEdit = false;
                tv_onlinescrap.Items.Refresh();
            }
        }

        private void tb_subGroup_KeyUp(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Return))
            {
                var fe = sender as FrameworkElement;
                var se_target = fe.DataContext as SubtitleExp;

                // The rename is applied only after the user confirms. If the user declines, the
                // element stays in edit mode.
                if (CustomMessageBox.ShowYesNo("수정 하시겠습니까?", "확인", "수정", "취소", true).Equals(System.Windows.MessageBoxResult.Yes))
                {
                    var str_new = ((TextBox)fe).Text;
                    // For each group this adds a name match on the group to the count of
                    // matching children, so the sum is non-zero when any other group or item
                    // already uses the new name. A blank name is refused as well.
                    if (!string.IsNullOrWhiteSpace(str_new) && oc_tvSource.Sum(x => { double total_sum = 0; if (!se_target.Equals(x)) { total_sum += x.str_Name.Equals(str_new) ? 1 : 0; }; total_sum += x.lt_subtitle.Where(z => !se_target.Equals(z) && z.str_Name.Equals(str_new)).Count(); return total_sum; }).Equals(0))
                    {
                        // Clearing bIsCreate keeps gd_edit_IsVisibleChanged from checking and
                        // removing this element once its edit grid hides.
                        se_target.bIsCreate = false;
                        se_target.str_Name = str_new;
                    }
                    else
                    {
                        CustomMessageBox.Show("공백이나 같은 이름의 요소가 있습니다.", true);
                    }
                    // Editing ends whether or not the name was accepted; a refused name leaves
                    // str_Name unchanged.
                    se_target.bIsEdit = false;
                    tv_onlinescrap.Items.Refresh();
                }
            }
        }
        private void gd_edit_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            FrameworkElement fe = (FrameworkElement)sender;
            var se_target = fe.DataContext as SubtitleExp;
            TreeViewItem tvi = FennevelTools.FindAncestor<TreeViewItem>(fe);

            // NewValue is true when the edit grid has just become visible and false when it has
            // just been hidden.
            if (e.NewValue.Equals(true))
            {
                // 편집시
                if (se_target != null && se_target.bIsEdit)
                {
                    TextBox tb_target = FennevelTools.FindVisualChild<TextBox>(fe, 0);
                    if (tb_target != null)
                    {
                        // The area starts at the TextBox's top-left corner and takes the size of
                        // the whole TreeViewItem.
                        System.Windows.Point p_start = tb_target.TransformToAncestor(this).Transform(new System.Windows.Point(0, 0));
                        save_rt = new System.Windows.Rect(p_start.X, p_start.Y, tvi.ActualWidth, tvi.ActualHeight);
                        pre_obj = se_target;

                        // Dispatcher.BeginInvoke queues the focus and selection to run after this
                        // handler returns, once the grid is shown.
                        Dispatcher.BeginInvoke(new Action(() => { tb_target.Focus(); tb_target.SelectAll(); }));
                    }
                }
            }
            else
            {
                if(se_target != null)
                {
                    // Only a new element that was opened in edit mode and never renamed with Enter
                    // gets here. bIsCreate is cleared, so the check runs once.
                    if (se_target.bIsCreate && se_target.bIsLoaded)
                    {
                        if (se_target.bIsCreate && se_target.bIsLoaded)
                        {
                            se_target.bIsCreate = false;
                        }
                        var str_new = se_target.str_Name;
                        // The same count as in tb_subGroup_KeyUp, using the current name. Example:
                        // adding a second group while one named "소제목그룹" exists gives a count of 1,
                        // so the new group is removed.
                        if (!oc_tvSource.Sum(x => { double total_sum = 0; if (!se_target.Equals(x)) { total_sum += x.str_Name.Equals(str_new) ? 1 : 0; }; total_sum += x.lt_subtitle.Where(z => !se_target.Equals(z) && z.str_Name.Equals(str_new)).Count(); return total_sum; }).Equals(0))
                        {
                            TreeViewItem tvi_target = FennevelTools.FindAncestor<TreeViewItem>(FennevelTools.FindAncestor<Grid>(tvi));
                            if (tvi_target != null)
                            {
                                (tvi_target.DataContext as SubtitleExp).lt_subtitle.Remove(se_target);
                            }
                            else
                            {
                                oc_tvSource.Remove(se_target);
                            }
                        }
                    }
                }
            }
        }

        private void Window_MouseDown(object sender, MouseButtonEventArgs e)
        {
            var point = e.GetPosition(this);
            // The bounds are inclusive; any press outside the recorded area ends the edit of
            // pre_obj.
            if (!(point.X >= save_rt.X && point.X <= save_rt.X + save_rt.Width && point.Y >= save_rt.Y && point.Y <= save_rt.Y + save_rt.Height))
            {
                if (pre_obj != null)
                {
                    pre_obj.bIsEdit = false;
                    tv_onlinescrap.Items.Refresh();
                }
            }
        }
        #endregion

        #region PropertyChanged_oc_tvSource
        // 트리의 구조가 변경될 시 데이터 다시 매칭
        public void PropertyChanged_oc_tvSource(ItemsControl treeViewItem, ObservableCollection<SubtitleExp> ItemsSource, bool bAdd)
        {
            //경로 저장
            string nodePath = "";
            // Walks from the given control up through its enclosing TreeViewItems, stopping at a
            // control whose DataContext is not a SubtitleExp, such as the tree itself.
            for (ItemsControl j = treeViewItem; j != null && j.DataContext is SubtitleExp; j = FennevelTools.FindAncestor<TreeViewItem>(FennevelTools.FindAncestor<Grid>(j)))
            {
                nodePath = nodePath + "◈" + (j.DataContext as SubtitleExp).str_Name;
            }
            // Names are collected from the node outward, so item x in group A gives "x◈A", and
            // group A alone gives "A".
            if (nodePath.Length > 0) nodePath = nodePath.Substring(1);

            // Assigned after declaration so the lambda can call itself.
            Action<ObservableCollection<SubtitleExp>, string> recursive_action = null;
            recursive_action = (x, y) =>
            {
                foreach (var z in x)
                {
                    foreach (var a in z.lt_subtitle)
                    {
                        var str_path = a.str_Name + "◈" + z.str_Name;
                        if (str_path.Equals(nodePath))
                        {
                            if (!bAdd)
                            {
                                // On removal, only existing children that are also in ItemsSource
                                // are kept, in their existing order, with duplicates dropped by
                                // Intersect.
                                a.lt_subtitle = new ObservableCollection<SubtitleExp>(a.lt_subtitle.Intersect(ItemsSource));
                            }
                            else
                            {
                                a.lt_subtitle = ItemsSource;
                            }
                        }
                        // The second argument builds a longer prefix for each level, but matching
                        // compares only the two-name str_path.
                        recursive_action(a.lt_subtitle, (!y.Equals("") ? y + "◈" : "") + str_path);
                    }

                    // A bare group name matches a top-level group, e.g. nodePath "A" replaces
                    // group A's items with ItemsSource when bAdd is true.
                    if (z.str_Name.Equals(nodePath))
                    {
                        if (!bAdd)
                            z.lt_subtitle = new ObservableCollection<SubtitleExp>(z.lt_subtitle.Intersect(ItemsSource));
                        else
                            z.lt_subtitle = ItemsSource;
                    }
                }
            };

            // An empty path means the change was at the tree's root, so the whole top-level
            // collection is swapped.
            if (!nodePath.Equals(""))
            {
                // 트리의 하위요소 검색
                recursive_action(oc_tvSource, "");
            }
            else
            {
                // 최상위 요소 전체 교체
                oc_tvSource = ItemsSource;
            }
        }
        #endregion

        #region TreeView DragOver
        private void tv_onlinescrap_DragOver(object sender, DragEventArgs e)
        {
            var tvi = FennevelTools.FindAncestor<TreeViewItem>(e.OriginalSource as FrameworkElement);
            if (tvi != null)
            {
                var se_target = tvi.DataContext as SubtitleExp;
                // The manager carries the dragged elements as a SortedDictionary keyed by int.
                var dict_data = e.Data.GetData(typeof(System.Collections.Generic.SortedDictionary<int, SubtitleExp>)) as System.Collections.Generic.SortedDictionary<int, SubtitleExp>;
                if (dict_data.Values.Count == 1)
                {
                    // Dragging one element over itself returns early and leaves the effect
                    // unchanged.
                    if (se_target == dict_data.Values.ElementAt(0))
                    {
                        return;
                    }
                }

                bool notReach = true;
                foreach (var v in dict_data)
                {
                    // A dragged element shallower than the target blocks the drop, e.g. depth 0
                    // over depth 1 gives None.
                    if (v.Value.nDepth < se_target.nDepth)
                    {
                        notReach = false;
                        break;
                    }
                }

                if (!notReach)
                {
                    // 안됨 표시
                    e.Effects = System.Windows.DragDropEffects.None;
                    e.Handled = true;
                }
            }

            else
            {
                // Over blank space the event is marked handled without changing the effect.
                e.Handled = true;
            }
        }
        #endregion
    }


    /// <summary>
    /// Bindable element that raises PropertyChanged for str_Name and bIsEdit. It also holds two
    /// FennevelArticle references and two index and GUID slots.
    /// </summary>
    public class SubtitleExp_DIV : INotifyPropertyChanged
    {
        public string str_Name
        {
            get { return _str_Name; }
            set
            {
                _str_Name = value;
                OnPropertyChanged("str_Name");
            }
        }

        // 편집 여부
        private bool _bIsEdit = false;
        public bool bIsEdit
        {
            get { return _bIsEdit; }
            set
            {
                _bIsEdit = value;
                OnPropertyChanged("bIsEdit");
            }
        }

        public FennevelArticle da_parent;
        public FennevelArticle da_child;

        // 내부 변수--------
        private string _str_Name = "";
        /// <summary>
        /// Starts at 2; the nSubLevel setter raises no PropertyChanged, so bindings do not see
        /// later changes.
        /// </summary>
        private int _nSubLevel = 2;

        public int nSubLevel
        {
            get { return _nSubLevel; }
            set { _nSubLevel = value; }
        }

        public void OnPropertyChanged(string propertyName)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        /// <summary>
        /// The array reference cannot change, but its two slots can; both start at -1.
        /// </summary>
        public readonly int[] idx_subtitle = new int[2] { -1, -1 };
        /// <summary>
        /// Both slots start as null.
        /// </summary>
        public readonly string[] str_guid = new string[2] { null, null };
        public event PropertyChangedEventHandler PropertyChanged;
    }
}
