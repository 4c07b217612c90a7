/*
 * Drives a settings window that keeps two saved lists of subtitle names: an upper group list at
 * level 1 and a lower item list at level 2. Window_Loaded reads each list from the user's Setting
 * INI, splitting on the ◈ separator, and every add, rename, delete or drag reorder writes the
 * whole list back through SetSubtitles. Renaming runs through shared state: a context-menu click
 * sets bIsEdit, gd_edit_IsVisibleChanged records the editor's bounds in save_rt and the entry in
 * pre_obj, and Enter, focus loss or a click outside those bounds ends the edit. Double-click and
 * the two add buttons pass an entry to the main window's scrap data together with the article
 * selected in the parent list, while dragging hands the entry out as drag data.
 */
namespace TelriTix
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Data;
    using System.Diagnostics;
    using System.Diagnostics.Contracts;
    using System.Linq;
    using System.Net.Http;
    using System.Reflection;
    using System.Runtime.Serialization.Json;
    using System.Text;
    using System.Web;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Input;
    using System.Windows.Interop;
    using System.Windows.Media;
    using System.Windows.Threading;
    using DevExpress.Xpf.Core;
    using Ionic.Zip;
    using Microsoft.Win32;
    using ListBox = System.Windows.Controls.ListBox;

    /// <summary>
    /// SubtitleSetWindow_List.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class SubtitleSetWindow_List : Window, System.ComponentModel.INotifyPropertyChanged
    {
        #region Notification System

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        public void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion

        #region 소제목 대분류 리스트 bind
        /// <summary>
        /// Level-1 entries bound to the upper list. Replacing the whole collection raises a
        /// notification so the binding moves to the new instance.
        /// </summary>
        private ObservableCollection<SubtitleExp_DIV> _oc_group = new ObservableCollection<SubtitleExp_DIV>();
        public System.Collections.ObjectModel.ObservableCollection<SubtitleExp_DIV> oc_group
        {
            get { return _oc_group; }
            set
            {
                _oc_group = value;
                OnPropertyChanged("oc_group");
            }
        }
        #endregion

        #region 소제목 리스트 bind
        private ObservableCollection<SubtitleExp_DIV> _oc_item = new ObservableCollection<SubtitleExp_DIV>();
        public System.Collections.ObjectModel.ObservableCollection<SubtitleExp_DIV> oc_item
        {
            get { return _oc_item; }
            set
            {
                _oc_item = value;
                OnPropertyChanged("oc_item");
            }
        }
        #endregion

        #region 드래그 관련
        /// <summary>
        /// Position of the last left-button press. Both preview-down handlers set it, and the move
        /// handler reads it to decide when a drag has started.
        /// </summary>
        private Point _dragStartPoint;

        private MainWindow window;
        /// <summary>
        /// The parent window's article list. Its current selection is the target whenever an entry
        /// is sent out, and nothing is sent if that selection is not a FennevelArticle.
        /// </summary>
        private ListView lv_parent = null;
        private bool _SubgroupEnable = false;

        public SubtitleSetWindow_List(MainWindow _window, ListView _lv_parent ) 
        {
            // Theme loading failures are only traced, so the window still opens with its default
            // look if the theme assembly cannot be loaded.
            try
            {
                var CustomTheme = new Theme("TelriTix", "DevExpress.Xpf.Themes.TelriTix.v16.1");
                CustomTheme.AssemblyName = "DevExpress.Xpf.Themes.TelriTix.v16.1";
                ThemeManager.SetTheme(this, CustomTheme);
            }
            catch (Exception theme)
            {
                Trace.WriteLine(theme.Message);
            }

            InitializeComponent();
            // DataContext is the window itself, so the XAML binds directly to oc_group, oc_item
            // and SubgroupEnable.
            DataContext = this;
            window = _window;
            lv_parent = _lv_parent;
        }

        /// <summary>
        /// 상하분할 인지 아닌지 확인
        /// </summary>
        public bool SubgroupEnable
        {
            get { return _SubgroupEnable; }
            set
            {
                // Width is tied to the mode and reapplied on every assignment: 488 when split mode
                // is enabled and 244 otherwise, exactly half as wide.
                _SubgroupEnable = value;
                if( !_SubgroupEnable )
                {
                    Width = 244;
                }
                else
                {
                    Width = 488;
                }
                OnPropertyChanged("SubgroupEnable");
            }
        }

        /// <summary>
        /// loaded event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Settings are read per user: the INI is keyed by the main window's user id, the same
            // key SetSubtitles writes with.
            INI ini = new INI("Setting", window.ui.strID);

            // The split mode follows the main window's setting on every load, and the title is
            // changed only when the mode is off.
            SubgroupEnable = window.setting.bEnableExSubTitleMode;
            if (SubgroupEnable == false)
            {
                Title = "소제목 설정";
            }

            string subtitle = ini.GetString("Subtitle", "DataA");
            if (subtitle != "")
            {
                // Stored text is each name followed by ◈, so splitting leaves an empty last piece
                // that the filter drops. For the value a◈b◈ this yields entries a and b.
                string[] sArr = subtitle.Split('◈');

                foreach (string sdata in sArr.Where(s => !String.IsNullOrEmpty(s)))
                {
                    SubtitleExp_DIV diData = new SubtitleExp_DIV();
                    diData.nSubLevel = 1;
                    diData.str_Name = sdata;
                    oc_group.Add(diData);
                }
            }

            // The lower list prefers DataB and falls back to the Data key only when DataB is
            // empty. SetSubtitles never writes Data, so once a non-empty lower list is saved the
            // fallback is no longer reached.
            subtitle = ini.GetString("Subtitle", "DataB");
            if (subtitle.Equals(""))
            {
                subtitle = ini.GetString("Subtitle", "Data");
            }

            if (subtitle != "")
            {
                string[] sArr = subtitle.Split('◈');

                foreach (string sdata in sArr.Where(s => !string.IsNullOrEmpty(s)))
                {
                    SubtitleExp_DIV diData = new SubtitleExp_DIV();
                    diData.nSubLevel = 2;
                    diData.str_Name = sdata;
                    oc_item.Add(diData);
                }
            }


        }

        #endregion

        #region 상단분할 관련

        /// <summary>
        /// dclick으로 내보냈을때 그룹내보내기
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void lv_group_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            ListView lv = sender as ListView;
            // The preview handler runs before this click changes the selection, so SelectedValue
            // is the entry picked by the first click of the double-click. Nothing is inserted
            // unless the parent list's selection is a FennevelArticle.
            if (e.ClickCount > 1 && lv.SelectedValue != null)
            {
                FennevelArticle article = this.lv_parent.SelectedValue as FennevelArticle;
                if (article != null)
                {
                    Log4NetUtil.ActionLogWriteToFile("E-036-M-0013");
                    this.window.scrapData.AddSubtitleEXP(article, lv.SelectedValue as SubtitleExp_DIV);
                }
            }

            // Recorded on every press, not only on double-clicks, so the move handler measures
            // drag distance from this press.
            _dragStartPoint = e.GetPosition(null);
        }

        /// <summary>
        /// 드래그로 내보내기
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void lv_group_PreviewMouseMove(object sender, MouseEventArgs e)
        {
            Point mpos = e.GetPosition(null);
            Vector diff = this._dragStartPoint - mpos;

            // A drag starts only while the left button is down and the pointer has moved beyond
            // the system minimum drag distance on either axis, so small jitters after a click are
            // ignored.
            if (e.LeftButton == MouseButtonState.Pressed && (Math.Abs(diff.X) > SystemParameters.MinimumHorizontalDragDistance || Math.Abs(diff.Y) > SystemParameters.MinimumVerticalDragDistance))
            {
                ListViewItem lvi = FennevelTools.FindAncestor<ListViewItem>(e.OriginalSource as FrameworkElement);
                if (lvi != null)
                {
                    // The drag payload is the row's SubtitleExp_DIV itself, which lv_group_Drop_1
                    // reads back by type.
                    DragDrop.DoDragDrop(lvi, lvi.DataContext, DragDropEffects.Move);
                }
            }
        }

        #endregion

        #region 하단분할 관련
   
        /// <summary>
        /// dclick으로 내보냈을때 소제목내보내기
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void lv_item_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            ListView lv = sender as ListView;
            // Same rule as the group list: only a double-click with an existing selection sends
            // the entry, and only to an article selection.
            if (e.ClickCount > 1 && lv.SelectedValue != null)
            {
                FennevelArticle article = this.lv_parent.SelectedValue as FennevelArticle;
                if (article != null)
                {
                    Log4NetUtil.ActionLogWriteToFile("E-036-M-0004");
                    this.window.scrapData.AddSubtitleEXP(article, lv.SelectedValue as SubtitleExp_DIV);
                }
            }

            _dragStartPoint = e.GetPosition(null);
        }

        #endregion

        #region data integration

        /// <summary>
        /// 편집상태로 전환했을떄 발생
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void gd_edit_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            FrameworkElement element = sender as FrameworkElement;

            SubtitleExp_DIV data = element.DataContext as SubtitleExp_DIV;

            ListViewItem lvi = FennevelTools.FindAncestor<ListViewItem>(element);
            System.Collections.IEnumerable items = FennevelTools.FindAncestor<ListView>(lvi).ItemsSource;
            // Acts only when the editor becomes visible for an entry flagged bIsEdit; the hide
            // transition and unflagged entries are ignored.
            if (e.NewValue.Equals(true) && data != null && data.bIsEdit == true)
            {
                var tb_target = FennevelTools.FindVisualChild<TextBox>(element,0);

                if (tb_target != null)
                {
                    
                    // The editor's top-left corner in window coordinates, combined with the row's
                    // size, becomes save_rt, the area Window_MouseDown treats as inside the
                    // editor. pre_obj remembers which entry to close.
                    Point relativePoint = tb_target.TransformToAncestor(this).Transform(new Point(0, 0));
                    save_rt = new Rect(relativePoint.X, relativePoint.Y, lvi.ActualWidth, lvi.ActualHeight);
                    pre_obj = data;

                    // Focusing is queued on the dispatcher rather than done inside the visibility
                    // change. It therefore runs after the change is handled, when the text box can
                    // take focus and select its text.
                    this.Dispatcher.BeginInvoke(new Action(
                        delegate ()
                        {
                            tb_target.Focus();
                            tb_target.SelectAll();
                        }));
                }
            }
        }

        /// <summary>
        /// 포커스를 잃으면 편집종료 선언
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tb_subGroup_LostFocus(object sender, RoutedEventArgs e)
        {
            SubtitleExp_DIV data = (sender as FrameworkElement).DataContext as SubtitleExp_DIV;
            if(data != null)
            {
                // bIsEdit raises no change notification, so the owning list is refreshed to
                // re-read it. Level 1 entries live in lv_group and every other level in lv_item.
                data.bIsEdit = false;
                if (data.nSubLevel.Equals(1))
                {
                    this.lv_group.Items.Refresh();
                }
                else
                {
                    this.lv_item.Items.Refresh();
                }
            }
            
        }

        /// <summary>
        /// enter key가 발생했을때 엔터키와 같은 역활을 함
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tb_subGroup_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Return))
            {
                FrameworkElement element = sender as FrameworkElement;
                SubtitleExp_DIV se = element.DataContext as SubtitleExp_DIV;
                
                ListView lv = FennevelTools.FindAncestor<ListView>(element);
                ObservableCollection<SubtitleExp_DIV> coll = lv.ItemsSource as ObservableCollection<SubtitleExp_DIV>;

                // Enter asks for confirmation; on cancel nothing changes and the entry stays in
                // edit mode.
                if (CustomMessageBox.ShowYesNo("수정 하시겠습니까?", "확인", "수정", "취소").Equals(MessageBoxResult.Yes))
                {
                    switch (lv.Tag.ToString())
                    {
                        case "A": Log4NetUtil.ActionLogWriteToFile("E-036-K-0018"); break;
                        case "B": Log4NetUtil.ActionLogWriteToFile("E-036-K-0009"); break;
                    }

                    // Whitespace is normalised before use: trimmed, tabs made spaces, and runs of
                    // spaces collapsed to one, so "  a\t  b " becomes "a b".
                    string str = (element as TextBox).Text;
                    string retstr = str.Trim();
                    retstr = retstr.Replace("\t", " ");
                    string[] sArr = retstr.Split(new char[] {' '}, StringSplitOptions.RemoveEmptyEntries);
                    string ret_val = "";
                    for (int k = 0; k < sArr.Length; k++)
                    {
                        if (sArr[k] != "")
                        {
                            ret_val += sArr[k] + " ";
                        }
                    }
                    retstr = ret_val.Trim();

                    // Counts conflicts: each other entry with the same name adds 1, and an empty
                    // result adds 1 for every entry, including the edited one. With names a and b,
                    // renaming b to a gives 1 and is refused. Keeping b unchanged gives 0, because
                    // the edited entry is skipped in the name comparison.
                    int n_dup_check = coll.Sum(x =>
                    {
                        int n_check = 0;
                        if (!se.Equals(x))
                        {
                            n_check |= (x.str_Name.Equals(retstr) == true ? 1 : 0);
                        }
                        n_check |= ((retstr.Equals("")) == true ? 1 : 0);
                        return n_check;
                    });

                    if(n_dup_check.Equals(0))
                    {
                        se.str_Name = retstr;
                    }
                    else
                    {
                        CustomMessageBox.Show("공백이나 같은 이름의 요소가 있습니다.", true);
                    }
                    
                    // Editing ends and the list is saved whether or not the new name was accepted;
                    // a refused rename leaves the old name in place.
                    se.bIsEdit = false;
                    lv.Items.Refresh();

                    SetSubtitles(coll, lv.Tag.ToString());
                }
            }
        }

        #endregion

        #region 전체 클릭시 대제목 푸는 기능
        /// <summary>
        /// Bounds of the open editor in window coordinates, and the entry being edited. Both are
        /// set in gd_edit_IsVisibleChanged and read by Window_MouseDown, and neither is cleared
        /// when an edit ends.
        /// </summary>
        private Rect save_rt;
        private SubtitleExp_DIV pre_obj;

        /// <summary>
        /// Window mouse down event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Window_MouseDown(object sender, MouseButtonEventArgs e)
        {
            Point pt = e.GetPosition(this);

            // A press inside the recorded editor bounds, edges included, leaves the edit open; any
            // other press closes the remembered entry's edit.
            if (pt.X >= save_rt.X && pt.X <= save_rt.X + save_rt.Width && pt.Y >= save_rt.Y && pt.Y <= save_rt.Y + save_rt.Height)
            { }
            else
            {
                // Before any edit has started, pre_obj is null and outside clicks do nothing.
                // After that, the last edited entry stays remembered, so later outside clicks
                // clear its flag again and refresh its list.
                if (pre_obj != null)
                {
                    pre_obj.bIsEdit = false;
                    if (pre_obj.nSubLevel.Equals(1))
                    {
                        this.lv_group.Items.Refresh();
                    }
                    else
                    {
                        this.lv_item.Items.Refresh();
                    }
                }
            }
        }
        #endregion

        #region 대제목
        /// <summary>
        /// button event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btn_add_group_Click(object sender, RoutedEventArgs e)
        {
            Log4NetUtil.ActionLogWriteToFile("E-036-B-0011");
            AddGroup();
        }


        /// <summary>
        /// keypress event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tb_add_group_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                Log4NetUtil.ActionLogWriteToFile("E-036-K-0014");
                AddGroup();
                // Marked handled so the Return key is not processed further once the group has
                // been added.
                e.Handled = true;
            }
        }

        /// <summary>
        /// 대제목 추가
        /// </summary>
        private void AddGroup()
        {
            string str = this.tb_add_group.Text;
            string retstr = str.Trim();

            retstr = retstr.Replace("\t", " ");
            // Whitespace-only input is ignored silently, leaving the text box as it is, before the
            // same normalisation used for renaming is applied.
            if(retstr == "")
            {
                return;
            }
            string[] sArr = retstr.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            string ret_val = "";
            for (int k = 0; k < sArr.Length; k++)
            {
                if (sArr[k] != "") {
                    ret_val += sArr[k] + " ";
                }
            }
            retstr = ret_val.Trim();

            // Any existing group with the same name, compared exactly and case-sensitively, blocks
            // the add and shows a message, leaving the typed text in place.
            int n_dup_check = this.oc_group.Sum(x => (x.str_Name.Equals(retstr) == true ? 1 : 0 ) | ((retstr.Equals("")) == true ? 1 : 0 ));
            if (n_dup_check.Equals(0))
            {
                SubtitleExp_DIV sub = new SubtitleExp_DIV();
                sub.str_Name = retstr;
                sub.nSubLevel = 1;
                this.oc_group.Add(sub);
                // After adding, the whole group list is rewritten under the key chosen by
                // lv_group's Tag, and the input is cleared only on success.
                this.SetSubtitles(this.oc_group,this.lv_group.Tag.ToString());

                this.tb_add_group.Text = "";
            }
            else
            {
                CustomMessageBox.Show("같은 이름의 대제목이 있습니다.",Default.MESSAGEBOX_HEADER, MessageBoxButton.OK, MessageBoxImage.Asterisk);
            }
        }


        /// <summary>
        /// save data
        /// </summary>
        /// <param name="oc_data"></param>
        public void SetSubtitles(ObservableCollection<SubtitleExp_DIV> oc_data,string sType)
        {
            INI ini = new INI("Setting", window.ui.strID);
            string subtitle = "";
            // Names are joined in list order, each followed by ◈, so list order is the saved
            // order. An empty list writes an empty string, which Window_Loaded reads as no
            // entries, and for DataB it then falls back to Data.
            foreach (SubtitleExp_DIV subdata in oc_data)
            {
                subtitle += subdata.str_Name + "◈";
            }

            // Only tags A and B map to a key, DataA and DataB; with any other tag nothing is
            // written.
            switch (sType)
            {
                case "A":
                    ini.SetString("Subtitle", "DataA", subtitle);
                    break;
                case "B":
                    ini.SetString("Subtitle", "DataB", subtitle);
                    break;
            }


        }
        #endregion

        #region 소제목 관련

        /// <summary>
        /// button event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btn_add_item_Click(object sender, RoutedEventArgs e)
        {
            Log4NetUtil.ActionLogWriteToFile("E-036-B-0002");
            AddSubTitle();
        }

        /// <summary>
        /// keypress event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tb_add_item_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                Log4NetUtil.ActionLogWriteToFile("E-036-K-0005");
                AddSubTitle();
                e.Handled = true;
            }
        }


        /// <summary>
        /// 소제목 추가
        /// </summary>
        private void AddSubTitle()
        {
            string str = this.tb_add_item.Text;
            string retstr = str.Trim();
            retstr = retstr.Replace("\t", " ");
            if (retstr == "")
            {
                return;
            }

            string[] sArr = retstr.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);

            string ret_val = "";
            for (int k = 0; k < sArr.Length; k++) {
                if(sArr[k] != "") {
                    ret_val += sArr[k] + " ";
                }
            }
            retstr = ret_val.Trim();

            // Same exact-name check as AddGroup but against the lower list, so a name may appear
            // once in each list.
            int n_dup_check = this.oc_item.Sum(x => (x.str_Name.Equals(retstr) == true ? 1 : 0) | ((retstr.Equals("")) == true ? 1 : 0));
            if (n_dup_check.Equals(0))
            {
                SubtitleExp_DIV sub = new SubtitleExp_DIV();
                sub.str_Name = retstr;
                sub.nSubLevel = 2;
                this.oc_item.Add(sub);
                this.SetSubtitles(this.oc_item, this.lv_item.Tag.ToString());
                this.tb_add_item.Text = "";
            }
            else
            {
                CustomMessageBox.Show("같은 이름의 소제목이 있습니다.", Default.MESSAGEBOX_HEADER, MessageBoxButton.OK, MessageBoxImage.Asterisk);
            }
        }
        #endregion

        #region 설정 닫기
        private void btn_cancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        #endregion

        #region 우클릭

        private void mn_add_subtitle2_Click(object sender, RoutedEventArgs e)
        {
            // The list is found through the menu's placement target, so the same handlers serve
            // both lists, and its Tag picks the log code and the storage key.
            ListView lv = (((sender as MenuItem).Parent as ContextMenu).PlacementTarget as ListView);
            switch (lv.Tag.ToString())
            {
                case "A": Log4NetUtil.ActionLogWriteToFile("E-036-C-0016"); break;
                case "B": Log4NetUtil.ActionLogWriteToFile("E-036-C-0007"); break;
            }
            if (lv.SelectedItem != null)
            {
                (lv.SelectedItem as SubtitleExp_DIV).bIsEdit = true;
            }
        }

        private void mn_add_subtitle3_Click(object sender, RoutedEventArgs e)
        {
            ListView lv = (((sender as MenuItem).Parent as ContextMenu).PlacementTarget as ListView);
            switch (lv.Tag.ToString())
            {
                case "A": Log4NetUtil.ActionLogWriteToFile("E-036-C-0017"); break;
                case "B": Log4NetUtil.ActionLogWriteToFile("E-036-C-0008"); break;
            }
            SubtitleExp_DIV s_data = lv.SelectedItem as SubtitleExp_DIV;

            // After confirmation the selected entry is removed and the remaining list is saved.
            // With no selection, Remove finds nothing and the list is saved unchanged.
            if (CustomMessageBox.ShowYesNo("삭제 하시겠습니까?", "확인", "삭제", "취소").Equals(MessageBoxResult.Yes))
            {
                ObservableCollection<SubtitleExp_DIV> coll = lv.ItemsSource as ObservableCollection<SubtitleExp_DIV>;
                coll.Remove(s_data);

                this.SetSubtitles(coll, lv.Tag.ToString());
            }
        }

        #endregion

        #region 대제목 순서 변경

        private void lv_group_Drop_1(object sender, DragEventArgs e)
        {

            ListViewItem lvi = FennevelTools.FindAncestor<ListViewItem>(e.OriginalSource as FrameworkElement);

            if (lvi != null)
            {
                
                ListView target_lv = FennevelTools.FindAncestor<ListView>(sender as FrameworkElement);
                switch ((target_lv).Tag.ToString())
                {
                    case "A": Log4NetUtil.ActionLogWriteToFile("E-036-M-0015"); break;
                    case "B": Log4NetUtil.ActionLogWriteToFile("E-036-M-0006"); break;
                }


                SubtitleExp_DIV DroppedData = e.Data.GetData(typeof(SubtitleExp_DIV)) as SubtitleExp_DIV;
                SubtitleExp_DIV TargetData = lvi.DataContext as SubtitleExp_DIV;

                // Both indexes are read before the removal, so the entry lands at the target's
                // former index. In a, b, c, dropping a onto c gives b, c, a, and dropping c onto a
                // gives c, a, b.
                int nOldNum = target_lv.Items.IndexOf(DroppedData);
                int nNewNum = target_lv.Items.IndexOf(TargetData);

                // Entries move only within their own level, so a group dropped onto the item list,
                // or the reverse, is ignored; drag data that is not a SubtitleExp_DIV is ignored
                // too.
                if (DroppedData != null && DroppedData.nSubLevel.Equals(TargetData.nSubLevel))
                {
                    ObservableCollection<SubtitleExp_DIV> coll = target_lv.ItemsSource as ObservableCollection<SubtitleExp_DIV>;
                    coll.Remove(DroppedData);
                    coll.Insert(nNewNum, DroppedData);
                    this.SetSubtitles(coll, target_lv.Tag.ToString());
                }
            }
        }

        #endregion

        private void btnAddGroupToArticleList_Click(object sender, RoutedEventArgs e)
        {

            // The button path mirrors the double-click: it needs a selected group and an article
            // selected in the parent list.
            if (lv_group.SelectedValue != null)
            {
                FennevelArticle article = this.lv_parent.SelectedValue as FennevelArticle;
                if (article != null)
                {
                    Log4NetUtil.ActionLogWriteToFile("E-036-B-0012");
                    this.window.scrapData.AddSubtitleEXP(article, lv_group.SelectedValue as SubtitleExp_DIV);
                }
            }
        }

        private void btnAddSubtitleToArticleList_Click(object sender, RoutedEventArgs e)
        {

            if (lv_item.SelectedValue != null)
            {
                FennevelArticle article = this.lv_parent.SelectedValue as FennevelArticle;
                if (article != null)
                {
                    Log4NetUtil.ActionLogWriteToFile("E-036-B-0003");
                    this.window.scrapData.AddSubtitleEXP(article, lv_item.SelectedValue as SubtitleExp_DIV);
                }
            }

        }
        /// <summary>
        /// The focus handlers only write an action log entry and change no state.
        /// </summary>
        private void tb_add_item_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            Log4NetUtil.ActionLogWriteToFile("E-036-M-0001");
        }

        private void tb_add_group_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            Log4NetUtil.ActionLogWriteToFile("E-036-M-0010");
        }
    }

}
