/*
 * Lets the user create, rename, delete, reorder and pick scrap groups in the main window's shared
 * group collection. It works in one of two modes, read from the cloud-sync setting. In local mode
 * changes apply at once and the name order is saved to an INI key. In sync mode each add, rename,
 * reorder or archive delete is posted to a server folder endpoint first and applied locally only
 * after a success reply. Sync mode also has an archive tab with restore, and a refresh that
 * rebuilds both collections from the server. In picker mode, double-click, Enter or a select
 * button return the chosen group through SelectedScrapGroup.
 */
namespace TelriTix
{
    using System;
    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Xml;
    using System.Collections.ObjectModel;
    using System.Diagnostics;

    public partial class ManageScrapGroupWindow : Window
    {      
        /// <summary>
        /// Main window passed to the constructor. The group collections, user ids, HTTP client and
        /// the remove, archive and restore calls are all reached through it. Window_Closed is the
        /// only member that checks it for null.
        /// </summary>
        MainWindow window = null;

        // 로컬 스크랩 그룹 리스트
        public ObservableCollection<ScrapGroup> colScrapGroup = null;
        // 서버 스크랩 그룹 리스트
        public ObservableCollection<ScrapGroup> colScrapGroupSync = null;
        // 서버 보관함 그룹 리스트
        public ObservableCollection<ArchiveScrapGroup> colArchiveScrapGroup = null;


        /// <summary>
        /// Position of the last left-button press on a list item, relative to this window
        /// (GetPosition(null)). PreviewMouseMove starts a drag only after the pointer has moved
        /// past the system minimum drag distance from this point, so plain clicks and double-clicks
        /// do not start a drag.
        /// </summary>
        private Point _dragStartPoint;
        /// <summary>
        /// True when the window was opened as a group picker; set once in the constructor. It
        /// changes the title and buttons and preselects the current group. It is also the only mode
        /// in which Enter confirms a choice.
        /// </summary>
        private bool bSelectMode = false;
        /// <summary>
        /// Copied once from the main window's cloud-sync setting in the constructor, and most
        /// handlers branch on it. A change to the setting while this window is open is not seen
        /// here.
        /// </summary>
        private bool ServerSyncMode = false;

        // 그룹 선택 모드로 수정
        public ScrapGroup SelectedScrapGroup = null;

        /// <summary>
        /// Rename dialog most recently opened by this window. ScrapGroupInputEvent unsubscribes
        /// itself from this instance after handling a name.
        /// </summary>
        ModifyScrapGroupTitleWindow wndModiScrapGroup = null;

        /// <summary>
        /// Groups archived from this window. btnActiveGroup_Click searches it by FolderServerSeq,
        /// so restoring a group archived in the same session puts the same ScrapGroup object back.
        /// Groups archived elsewhere are rebuilt as new objects. The list lives only as long as
        /// this window.
        /// </summary>
        private List<ScrapGroup> listTempGroup = new List<ScrapGroup>();

        /// <summary>
        /// Native handle of the progress window shown during a server refresh. ctmSyncRefresh_Click
        /// resets it to IntPtr.Zero, the progress thread stores the new handle, and the start and
        /// stop messages are sent to it.
        /// </summary>
        public IntPtr send_param = IntPtr.Zero;

        /// <summary>
        /// Current name of the group about to be renamed. It is set just before each
        /// ModifyScrapGroupTitleWindow is constructed with this window as its first argument, and
        /// it is not cleared after the dialog closes.
        /// </summary>
        public string strSelScrapGroup;
        /// <summary>
        /// Builds the window in a fixed order. First the theme, then InitializeComponent so the
        /// named controls exist, then the mode flags and item style. Next GetScrapGroupList fills
        /// the collection fields, and only then are the ItemsSource bindings that read those fields
        /// set. In select mode it finally preselects the main window's current group; if that group
        /// is not in the bound list, the list starts with no selection.
        /// </summary>
        public ManageScrapGroupWindow(MainWindow _mainWnd, bool _bSelectMode = false)
        {
            try
            {
                // Applies a DevExpress theme to this window only. Any failure is written to Trace
                // and the window is still built with whatever theme is otherwise in effect.
                DevExpress.Xpf.Core.Theme mytheme = new DevExpress.Xpf.Core.Theme("TelriTix", "DevExpress.Xpf.Themes.TelriTix.v16.1", "Standard Themes", null, null);
                mytheme.AssemblyName = "DevExpress.Xpf.Themes.TelriTix.v16.1";

                DevExpress.Xpf.Core.ThemeManager.SetTheme(this, mytheme );
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }

            // Must run before any named control below is touched, because the fields for
            // lbScrapGroup, gridLocal and the other controls are assigned here.
            InitializeComponent();

            window = _mainWnd;


            // Decides which of the two grids, lists and text boxes is live for the lifetime of the
            // window.
            ServerSyncMode = window.setting.ScrapListCloudSyncEnable;


            // Both list boxes share one drag-start handler. Which group is dragged is resolved
            // later from the item under the pointer.
            lbScrapGroup.PreviewMouseMove += lbScrapGroup_PreviewMouseMove;
            lbScrapGroupSync.PreviewMouseMove += lbScrapGroup_PreviewMouseMove;

            this.bSelectMode = _bSelectMode;

            // Picker mode shows the select button and relabels the title and the close button; the
            // close button then acts as cancel.
            if (bSelectMode)
            {
                btnSelectGroup.Visibility = Visibility.Visible;
                this.Title = "그룹 선택";
                btnClose.Content = "취소";
            }

            // One container style is shared by both list boxes. Each ListBoxItem accepts drops and
            // gets two handlers: the press handler, which records the drag start and detects
            // double-clicks, and the drop handler, which reorders groups. Because these are event
            // setters on the containers, the handlers' sender is the ListBoxItem, which
            // lbScrapGroup_Drop relies on.
            Style style = new Style(typeof(ListBoxItem));
            style.Setters.Add(new Setter(ListBoxItem.AllowDropProperty, true));
            style.Setters.Add(new EventSetter(ListBoxItem.PreviewMouseLeftButtonDownEvent, new MouseButtonEventHandler(s_PreviewMouseLeftButtonDown)));
            style.Setters.Add(new EventSetter(ListBoxItem.DropEvent, new DragEventHandler(lbScrapGroup_Drop)));

            lbScrapGroup.ItemContainerStyle = style;

            lbScrapGroupSync.ItemContainerStyle = style;

            // Fills colScrapGroup, colScrapGroupSync and colArchiveScrapGroup as the mode
            // requires. The ItemsSource assignments below read these fields, so this call has to
            // come first.
            GetScrapGroupList();

            if (ServerSyncMode)
            {
                gridLocal.Visibility = Visibility.Collapsed;
                gridSync.Visibility = Visibility.Visible;

                // The sync list is bound to the main window's shared group collection itself.
                // Adds, removals and moves made through window.scrapData therefore show up here
                // without further code.
                lbScrapGroupSync.ItemsSource = colScrapGroupSync;

                // A picker in sync mode shows only the active-group content. The tab headers and
                // manage buttons are hidden, borders and padding removed, and the sync list's own
                // select button shown. The archive list is not bound in this case.
                if (bSelectMode)
                {
                    tcSyncGroup.SelectedIndex = 0;
                    tiSyncGroup.Visibility = Visibility.Collapsed;
                    tiArchive.Visibility = Visibility.Collapsed;
                    gridButtonArea.Visibility = Visibility.Collapsed;
                    tcSyncGroup.BorderThickness = new Thickness(0);
                    tcSyncGroup.Padding = new Thickness(0);
                    btnSelectGroupSync.Visibility = Visibility.Visible;
                }
                else
                {
                    // In sync manage mode the window gets a fixed width, the archive list is bound
                    // and the manage button row is shown.
                    this.Width = 370;

                    lvArchiveScrapGroupSync.ItemsSource = colArchiveScrapGroup;

                    gridButtonArea.Visibility = Visibility.Visible;
                }
            }
            else
            {
                // In local mode only the local grid is visible, and its list is bound to the same
                // shared collection the sync list would use.
                gridLocal.Visibility = Visibility.Visible;
                gridSync.Visibility = Visibility.Collapsed;
                lbScrapGroup.ItemsSource = colScrapGroup;
            }


            // Preselects the group the main window currently has active, so confirming without
            // clicking returns that group.
            if (bSelectMode)
            {
                ScrapGroup sg = window.scrapData.GetCurrentScrapGroup();

                if (ServerSyncMode)
                {
                    this.lbScrapGroupSync.SelectedItem = sg;
                }
                else
                {
                    this.lbScrapGroup.SelectedItem = sg;
                }
            }
        }

        /// <summary>
        /// Copies references, not contents. Whichever of colScrapGroup and colScrapGroupSync
        /// matches the mode is pointed at window.scrapData.colScrapGroup, and the other stays null.
        /// colArchiveScrapGroup is set only for the sync manage window. Exceptions are only traced.
        /// </summary>
        private void GetScrapGroupList()
        {
            try
            {
                if (ServerSyncMode)
                {

                    colScrapGroupSync = window.scrapData.colScrapGroup;

                    if (!bSelectMode)
                    {
                        colArchiveScrapGroup = window.scrapData.colArchiveScrapGroup;
                    }
                }
                else
                {
                    colScrapGroup = window.scrapData.colScrapGroup;
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// Persists the local group names and their order. A pipe is appended after each name, so
        /// groups A, B and C become "A|B|C|". The result is written to key GroupList in section
        /// Scrap of the INI store opened with "Setting" and the user id. In sync mode it writes
        /// nothing.
        /// </summary>
        private void RefreshList()
        {
            try
            {
                if (!ServerSyncMode)
                {
                    // Lets the list finish laying out the changed collection before the names are
                    // read.
                    lbScrapGroup.UpdateLayout();

                    INI ini = new INI("Setting", window.ui.strID);
                    string strGroupList = "";
                    foreach (ScrapGroup scrapGroup in colScrapGroup)
                    {
                        strGroupList += scrapGroup.strName + "|";
                    }
                    ini.SetString("Scrap", "GroupList", strGroupList);
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// Handles Enter in the local new-group box. An empty box just gets focus back. The name is
        /// compared with == against every local group, exact and case-sensitive. On a match nothing
        /// happens and no message is shown; otherwise the name is added and AddScrapGroup clears
        /// the box.
        /// </summary>
        private void tbNewScrapGroup_KeyUp(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.Key == Key.Return)
                {
                    if (tbNewScrapGroup.Text == "")
                    {
                        Keyboard.Focus(tbNewScrapGroup);
                        return;
                    }

                    bool bDuplicate = false;

                    string strNewScrapGroup = tbNewScrapGroup.Text;

                    foreach (ScrapGroup scrapGroup in colScrapGroup)
                    {
                        if (strNewScrapGroup == scrapGroup.strName)
                        {
                            bDuplicate = true;
                            break;
                        }
                    }

                    if (!bDuplicate)
                    {
                        Log4NetUtil.ActionLogWriteToFile("E-041-K-0002");	// 스크랩 그룹 추가창 - 스크랩 그룹 추가 : 엔터키
                        AddScrapGroup(strNewScrapGroup);
                    }
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// Handles Enter in the sync new-group box. A new name must match neither an active group
        /// nor an archived one, using ordinal, case-sensitive Equals. A match shows the duplicate
        /// message and selects the text for retyping. The box is cleared after AddScrapGroup
        /// returns, whether or not the server accepted the name.
        /// </summary>
        private void tbNewScrapGroupSync_KeyUp(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.Key == Key.Return)
                {
                    if (tbNewScrapGroupSync.Text == "")
                    {
                        Keyboard.Focus(tbNewScrapGroupSync);
                        return;
                    }

                    string strNewScrapGroup = tbNewScrapGroupSync.Text;

                    bool bDuplicate = false;

                    // 스크랩 리스트 중복 확인
                    foreach (ScrapGroup scrapGroup in colScrapGroupSync)
                    {
                        if (scrapGroup.strName.Equals(strNewScrapGroup))
                        {
                            bDuplicate = true;
                            break;
                        }
                    }

                    // 보관함 리스트 중복 확인
                    if (!bDuplicate)
                    {
                        foreach (ArchiveScrapGroup archiveScrapGroup in colArchiveScrapGroup)
                        {
                            if (archiveScrapGroup.GroupName.Equals(strNewScrapGroup))
                            {
                                bDuplicate = true;
                                break;
                            }
                        }
                    }

                    if (bDuplicate)
                    {
                        CustomMessageBox.Show("이미 존재하는 그룹명입니다.", Default.MESSAGEBOX_HEADER, true);
                        tbNewScrapGroupSync.SelectAll();
                        Keyboard.Focus(tbNewScrapGroupSync);
                    }
                    else
                    {
                        Log4NetUtil.ActionLogWriteToFile("E-041-K-0002");	// 스크랩 그룹 추가창 - 스크랩 그룹 추가 : 엔터키
                        AddScrapGroup(strNewScrapGroup);
                        tbNewScrapGroupSync.Clear();
                    }
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// Creates a folder on the server and returns its folderSeq. It returns an empty string
        /// when the post fails, the reply lacks a success marker, no returned entry carries this
        /// exact name, or anything throws. The order sent is one past the current group count, so
        /// with three groups the new one is sent as order 4, which puts it last in a one-based
        /// order.
        /// </summary>
        private string SyncToServerGroupAdd(string _groupname)
        {
            string folderseq = "";

            try
            {
                string strOrder = (window.scrapData.colScrapGroup.Count + 1).ToString();

                string serverUrl = "https://api.newsclip.example/sm5/folderManip.listShare";

                string sendData = "";
                sendData += "smId=" + window.ui.strID;
                sendData += "&groupId=" + window.ui.strGroupID;
                sendData += "&order=" + strOrder;
                // The name is URL encoded, so characters such as "&" or "=" in it stay part of the
                // name.
                sendData += "&folderName=" + Uri.EscapeDataString(_groupname);
                sendData += "&action=ins";
                // A fresh GUID makes every request body differ from the previous one.
                sendData += "&dummy=" + new Util().MakeGUID();

                string strResult = window.si.GetHttpData(serverUrl, sendData, 0, false, 0);

                strResult = strResult.Trim();

                // Success is detected by a literal substring before any parsing, in either the
                // CDATA form or the plain form. The XML is loaded only when one of them is
                // present.
                if (strResult.IndexOf("<success><![CDATA[true]]></success>") > -1 ||
                    strResult.IndexOf("<success>true</success>") > -1)
                {
                    XmlDocument xmlDoc = new XmlDocument();
                    // With no resolver, loading does not fetch any external DTD or entity the
                    // reply might reference.
                    xmlDoc.XmlResolver = null;
                    xmlDoc.LoadXml(strResult);

                    XmlElement xmlRootElement = xmlDoc.DocumentElement;

                    XmlNodeList xmlNodeList = xmlDoc.SelectNodes("/result/list/info");

                    // The reply lists folders, and the new one is found by exact name; the first
                    // match wins. The order node and the root element are read but not used.
                    foreach (XmlNode node in xmlNodeList)
                    {
                        XmlNode nodeFolderSeq = node.SelectSingleNode("folderSeq");
                        XmlNode nodeFolderOrder = node.SelectSingleNode("folderOrder");
                        XmlNode nodeFolderName = node.SelectSingleNode("folderName");
                        
                        if (_groupname.Equals(nodeFolderName.InnerText))
                        {
                            folderseq = nodeFolderSeq.InnerText;

                            break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }

            return folderseq;
        }

        /// <summary>
        /// Add button in local mode. The box is cleared before validation, so after an empty or
        /// duplicate name is rejected the box is already empty. Only the local list is checked for
        /// duplicates, with ordinal Equals.
        /// </summary>
        private void btnAddScrapGroup_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                string strNewScrapGroup = tbNewScrapGroup.Text;
                tbNewScrapGroup.Clear();

                if (strNewScrapGroup == "")
                {
                    CustomMessageBox.Show("1글자 이상 다시 입력해주세요", Default.MESSAGEBOX_HEADER, true);
                    tbNewScrapGroup.SelectAll();
                    Keyboard.Focus(tbNewScrapGroup);
                    return;
                }

                foreach (ScrapGroup scrapGroup in colScrapGroup)
                {
                    if (scrapGroup.strName.Equals(strNewScrapGroup))
                    {
                        CustomMessageBox.Show("이미 존재하는 그룹명입니다.", Default.MESSAGEBOX_HEADER, true);
                        tbNewScrapGroup.SelectAll();
                        Keyboard.Focus(tbNewScrapGroup);

                        return;
                    }
                }

                Log4NetUtil.ActionLogWriteToFile("E-041-B-0003");	// 스크랩 그룹 추가창 - 스크랩 그룹 추가 : 버튼
                AddScrapGroup(strNewScrapGroup);

            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// Add button in sync mode. It makes the same checks as the sync Enter handler, against
        /// both active and archived names, but an empty box gets a message here instead of a silent
        /// refocus.
        /// </summary>
        private void btnAddScrapGroupSync_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                string strNewScrapGroup = tbNewScrapGroupSync.Text;

                if (strNewScrapGroup == "")
                {
                    CustomMessageBox.Show("1글자 이상 다시 입력해주세요", Default.MESSAGEBOX_HEADER, true);
                    tbNewScrapGroupSync.SelectAll();
                    Keyboard.Focus(tbNewScrapGroupSync);
                    return;
                }

                bool bDuplicate = false;

                // 스크랩 리스트 중복 확인
                foreach (ScrapGroup scrapGroup in colScrapGroupSync)
                {
                    if (scrapGroup.strName.Equals(strNewScrapGroup))
                    {
                        bDuplicate = true;
                        break;
                    }
                }

                // 보관함 리스트 중복 확인
                if (!bDuplicate)
                {
                    foreach (ArchiveScrapGroup archiveScrapGroup in colArchiveScrapGroup)
                    {
                        if (archiveScrapGroup.GroupName.Equals(strNewScrapGroup))
                        {
                            bDuplicate = true;
                            break;
                        }
                    }
                }

                if (bDuplicate)
                {
                    CustomMessageBox.Show("이미 존재하는 그룹명입니다.", Default.MESSAGEBOX_HEADER, true);
                    tbNewScrapGroupSync.SelectAll();
                    Keyboard.Focus(tbNewScrapGroupSync);
                    return;
                }

                Log4NetUtil.ActionLogWriteToFile("E-041-B-0003");	// 스크랩 그룹 추가창 - 스크랩 그룹 추가 : 버튼
                AddScrapGroup(strNewScrapGroup);
                tbNewScrapGroupSync.Clear();
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// Handles the Delete key on a list. In local mode it refuses when only one group remains,
        /// asks for confirmation if the selected group holds articles, removes the group through
        /// the main window and re-saves the INI list. In sync mode it acts on the visible tab.
        /// Index 0 is the active list, which keeps the same one-group rule; any other index is the
        /// archive list, whose group is removed locally only after the server delete returns true.
        /// </summary>
        private void lbScrapGroup_KeyUp(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.Key == Key.Delete)
                {
                    if (!ServerSyncMode)
                    {
                        if (colScrapGroup.Count == 1)
                        {
                            CustomMessageBox.Show("스크랩 그룹은 1개 이상 존재해야 합니다.", true);
                            return;
                        }

                        if (lbScrapGroup.SelectedIndex != -1)
                        {
                            ScrapGroup _selectedGroup = lbScrapGroup.SelectedItem as ScrapGroup;

                            if (_selectedGroup != null)
                            {
                                // Confirmation is asked only when the group holds articles; an
                                // empty group is removed at once.
                                if (_selectedGroup.colScrapArticle.Count > 0)
                                {
                                    if (MessageBoxResult.OK != CustomMessageBox.Show("그룹 삭제 시 해당 그룹에 스크랩된 기사도 삭제됩니다.\r\n삭제하시겠습니까?", Default.MESSAGEBOX_HEADER, MessageBoxButton.OKCancel, true))
                                    {
                                        return;
                                    }
                                }

                                window.RemoveScrapGroup(_selectedGroup, true);
                            }

                            RefreshList();
                        }
                    }
                    else
                    {
                        if (tcSyncGroup.SelectedIndex == 0)
                        {
                            if (lbScrapGroupSync.SelectedIndex != -1)
                            {
                                if (colScrapGroupSync.Count == 1)
                                {
                                    CustomMessageBox.Show("스크랩 그룹은 1개 이상 존재해야 합니다.", true);
                                    return;
                                }

                                // The selected group is matched to the shared collection by
                                // FolderServerSeq. The loop ends at the first match, so the
                                // collection is not enumerated further after the removal call.
                                foreach (ScrapGroup _scrapGroup in window.scrapData.colScrapGroup)
                                {
                                    if (((ScrapGroup)this.lbScrapGroupSync.SelectedItem).FolderServerSeq == _scrapGroup.FolderServerSeq)
                                    {
                                        if (_scrapGroup.colScrapArticle.Count > 0)
                                        {
                                            if (MessageBoxResult.OK != CustomMessageBox.Show("그룹 삭제 시 해당 그룹에 스크랩된 기사도 삭제됩니다.\r\n삭제하시겠습니까?", Default.MESSAGEBOX_HEADER, MessageBoxButton.OKCancel, true))
                                            {
                                                return;
                                            }
                                        }
                                        window.RemoveScrapGroup(_scrapGroup, true);
                                        break;
                                    }
                                }
                            }
                        }
                        else
                        {
                            if (lvArchiveScrapGroupSync.SelectedIndex != -1)
                            {
                                ArchiveScrapGroup _selectedGroup = lvArchiveScrapGroupSync.SelectedItem as ArchiveScrapGroup;

                                if (_selectedGroup != null)
                                {
                                    if (_selectedGroup.ArticleCount > 0)
                                    {
                                        if (MessageBoxResult.OK != CustomMessageBox.Show("그룹 삭제 시 해당 그룹에 스크랩된 기사도 삭제됩니다.\r\n삭제하시겠습니까?", Default.MESSAGEBOX_HEADER, MessageBoxButton.OKCancel, true))
                                        {
                                            return;
                                        }
                                    }

                                    // The archived group leaves the local list only when the
                                    // server delete succeeds. On failure it stays visible and no
                                    // message is shown here.
                                    if (window.SyncToServerArchiveGroupDel(_selectedGroup))
                                    {
                                        window.scrapData.colArchiveScrapGroup.Remove(_selectedGroup);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Adds a group named groupname at the end of the shared collection. In sync mode the
        /// server is asked first, and the group is added with the returned folderSeq only if one
        /// came back; a failed post leaves the list unchanged without a message. In local mode the
        /// group is added directly and the INI list re-saved. Both paths then clear and focus the
        /// local text box.
        /// </summary>
        private void AddScrapGroup(string groupname)
        {
            if (ServerSyncMode)
            {
                string _serverseq = SyncToServerGroupAdd(groupname);

                if (_serverseq != "")
                {
                    ScrapGroup scrapGroup = new ScrapGroup(groupname, window.scrapData);
                    scrapGroup.FolderServerSeq = _serverseq;

                    // 동기화 로컬 스크랩 그룹 리스트 반영
                    window.scrapData.colScrapGroup.Add(scrapGroup);
                }

                Mouse.OverrideCursor = Cursors.Wait;

                Mouse.OverrideCursor = null;
            }
            else
            {
                ScrapGroup scrapGroup = new ScrapGroup(groupname, window.scrapData);

                window.scrapData.colScrapGroup.Add(scrapGroup);

                RefreshList();
            }

            tbNewScrapGroup.Text = "";
            Keyboard.Focus(tbNewScrapGroup);
        }

        /// <summary>
        /// Starts a drag once the left button is held and the pointer has moved beyond the system
        /// minimum distance on either axis from the press point. For example, with a minimum of 4
        /// pixels, a move of 3 right and 5 down qualifies through the vertical check. The data
        /// carried is the item's DataContext, the ScrapGroup, with the Move effect, and DoDragDrop
        /// blocks until the drop ends.
        /// </summary>
        private void lbScrapGroup_PreviewMouseMove(object sender, MouseEventArgs e)
        {
            Point mousePos = e.GetPosition(null);
            Vector diff = this._dragStartPoint - mousePos;

            if (e.LeftButton == MouseButtonState.Pressed)
            {
                // get the dragged ListBoxItem
                if (Math.Abs(diff.X) > SystemParameters.MinimumHorizontalDragDistance ||
                    Math.Abs(diff.Y) > SystemParameters.MinimumVerticalDragDistance)
                {
                    // The search for the enclosing ListBoxItem starts at the parent of the element
                    // under the pointer. A press outside any item yields null and no drag.
                    ListBoxItem lbi = FindVisualParent<ListBoxItem>((DependencyObject)e.OriginalSource);

                    if (lbi != null)
                    {
                        DragDrop.DoDragDrop(lbi, lbi.DataContext, DragDropEffects.Move);
                    }
                }
            }
        }

        /// <summary>
        /// Runs on every left press inside a list item. The second press of a double-click returns
        /// the list's current selection as the chosen group and closes with DialogResult true. The
        /// action log entry is written for every double-click, even with nothing selected. The
        /// press point is stored last, for the drag check.
        /// </summary>
        private void s_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (e.ClickCount > 1)
            {
                if (ServerSyncMode)
                {
                    if (lbScrapGroupSync.SelectedItem != null)
                    {
                        ScrapGroup _group = lbScrapGroupSync.SelectedItem as ScrapGroup;

                        if (_group != null)
                        {
                            SelectedScrapGroup = _group;
                            this.DialogResult = true;
                            this.Close();
                        }
                    }
                }
                else
                {
                    if (lbScrapGroup.SelectedValue != null)
                    {
                        ScrapGroup _group = lbScrapGroup.SelectedItem as ScrapGroup;

                        if (_group != null)
                        {
                            SelectedScrapGroup = _group;
                            this.DialogResult = true;
                            this.Close();
                        }
                    }
                }

                Log4NetUtil.ActionLogWriteToFile("E-041-M-0010");	// 스크랩 그룹 추가창 - 마우스 더블 클릭 : 닫기
            }

            _dragStartPoint = e.GetPosition(null);
        }

        /// <summary>
        /// Handles a drop on a list item; the sender is the container set up by the shared style.
        /// The dragged group comes from the data object and the target from the item's DataContext.
        /// Both are turned into indexes in the visible list before the move. In sync mode a source
        /// not found in the list ends the drop; in local mode Move returns only on a null source.
        /// </summary>
        private void lbScrapGroup_Drop(object sender, DragEventArgs e)
        {
            if (sender is ListBoxItem)
            {
                if (ServerSyncMode)
                {
                    ScrapGroup source = e.Data.GetData(typeof(ScrapGroup)) as ScrapGroup;
                    ScrapGroup target = ((ListBoxItem)(sender)).DataContext as ScrapGroup;

                    int sourceIndex = lbScrapGroupSync.Items.IndexOf(source);
                    int targetIndex = lbScrapGroupSync.Items.IndexOf(target);

                    if (sourceIndex < 0) return;

                    MoveSync(source, sourceIndex, targetIndex);
                }
                else
                {
                    ScrapGroup source = e.Data.GetData(typeof(ScrapGroup)) as ScrapGroup;
                    ScrapGroup target = ((ListBoxItem)(sender)).DataContext as ScrapGroup;

                    int sourceIndex = lbScrapGroup.Items.IndexOf(source);
                    int targetIndex = lbScrapGroup.Items.IndexOf(target);

                    Move(source, sourceIndex, targetIndex);
                }
            }
        }

        /// <summary>
        /// Walks up the visual tree from the child's parent and returns the first ancestor of type
        /// T, or null on reaching the root.
        /// </summary>
        private T FindVisualParent<T>(DependencyObject child) where T : DependencyObject
        {
            DependencyObject parentObject = System.Windows.Media.VisualTreeHelper.GetParent(child);

            if (parentObject == null) return null;

            T parent = parentObject as T;
            if (parent != null)return parent;
            else return FindVisualParent<T>(parentObject);
        }

        /// <summary>
        /// Reorders the shared collection by inserting the group at its new place and then removing
        /// the old entry. Moving down, in list A,B,C,D, B from 1 to 3: insert at 4 gives A,B,C,D,B,
        /// then remove at 1 gives A,C,D,B. Moving up, D from 3 to 1: insert at 1 gives A,D,B,C,D,
        /// then remove at 4 gives A,D,B,C. With equal indexes the insert and remove sit next to
        /// each other, leaving the order unchanged.
        /// </summary>
        private void Move(ScrapGroup source, int sourceIndex, int targetIndex)
        {
            if (source == null) return;

            if (sourceIndex < targetIndex)
            {
                window.scrapData.colScrapGroup.Insert(targetIndex + 1, source);
                window.scrapData.colScrapGroup.RemoveAt(sourceIndex);

                window.ScrapListTreeViewGrid.treeScrapArticleList.UpdateLayout();

                // The main window's tab at targetIndex is selected by item, and its generated
                // container is also set to IsSelected when it is not already.
                window.ScrapGroupTab.SelectedItem = window.ScrapGroupTab.Items[targetIndex];

                if (((System.Windows.Controls.TabItem)window.ScrapGroupTab.ItemContainerGenerator.ContainerFromIndex(targetIndex)).IsSelected == false)
                {
                    ((System.Windows.Controls.TabItem)window.ScrapGroupTab.ItemContainerGenerator.ContainerFromIndex(targetIndex)).IsSelected = true;
                }

                // Tells the main window's tree which group index is now current. RefreshList then
                // saves the new order, and the list selection follows the moved group.
                window.ScrapListTreeViewGrid.ChangedScrapGroupIndex(targetIndex);

                RefreshList();
                lbScrapGroup.SelectedIndex = targetIndex;
            }
            else
            {
                int remIdx = sourceIndex + 1;
                // Because remIdx is sourceIndex + 1, this test holds whenever sourceIndex is below
                // the count. For example, with 4 groups any sourceIndex from 0 to 3 passes.
                if (colScrapGroup.Count + 1 > remIdx)
                {
                    window.scrapData.colScrapGroup.Insert(targetIndex, source);
                    window.scrapData.colScrapGroup.RemoveAt(remIdx);

                    window.ScrapListTreeViewGrid.treeScrapArticleList.UpdateLayout();

                    window.ScrapGroupTab.SelectedItem = window.ScrapGroupTab.Items[targetIndex];

                    if (((System.Windows.Controls.TabItem)window.ScrapGroupTab.ItemContainerGenerator.ContainerFromIndex(targetIndex)).IsSelected == false)
                    {
                        ((System.Windows.Controls.TabItem)window.ScrapGroupTab.ItemContainerGenerator.ContainerFromIndex(targetIndex)).IsSelected = true;
                    }

                    window.ScrapListTreeViewGrid.ChangedScrapGroupIndex(targetIndex);

                    RefreshList();
                    lbScrapGroup.SelectedIndex = targetIndex;
                }
            }
        }

        /// <summary>
        /// Server counterpart of Move, with the same insert-then-remove arithmetic, applied only
        /// after the server accepts the new order. The group moved is located in the shared
        /// collection by the FolderServerSeq of the sync list's current selection; the source
        /// argument is not read. If the server refuses, nothing moves and no message is shown.
        /// </summary>
        private void MoveSync(ScrapGroup source, int sourceIndex, int targetIndex)
        {
            if (sourceIndex < targetIndex)
            {
                foreach (ScrapGroup group in window.scrapData.colScrapGroup)
                {
                    // The loop ends right after the match, whether or not the server accepted the
                    // move, so the collection is not enumerated again after the insert and remove.
                    if (((ScrapGroup)lbScrapGroupSync.SelectedItem).FolderServerSeq == group.FolderServerSeq)
                    {
                        if (SyncToServerGroupMove(group, targetIndex))
                        {
                            // 스크랩 리스트에 반영됨.
                            window.scrapData.colScrapGroup.Insert(targetIndex + 1, group);
                            window.scrapData.colScrapGroup.RemoveAt(sourceIndex);
                        }

                        break;
                    }
                }

                // Only the downward branch moves the list selection to targetIndex here.
                lbScrapGroupSync.SelectedIndex = targetIndex;
            }
            else
            {
                int remIdx = sourceIndex + 1;
                if (colScrapGroupSync.Count + 1 > remIdx)
                {
                    foreach (ScrapGroup group in window.scrapData.colScrapGroup)
                    {
                        if (((ScrapGroup)lbScrapGroupSync.SelectedItem).FolderServerSeq == group.FolderServerSeq)
                        {
                            if (SyncToServerGroupMove(group, targetIndex))
                            {
                                // 스크랩 리스트에 반영됨.
                                window.scrapData.colScrapGroup.Insert(targetIndex, group);
                                window.scrapData.colScrapGroup.RemoveAt(remIdx);
                            }

                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Sends the new position as a one-based order, so targetIndex 0 is sent as order 1, with
        /// action ord. Returns true only when the reply holds a success marker; failures and
        /// exceptions return false.
        /// </summary>
        private bool SyncToServerGroupMove(ScrapGroup _group, int _targetIndex)
        {
            bool bSuccess = false;

            string serverUrl = "https://api.newsclip.example/sm5/folderManip.listShare";

            string sendData = "";
            sendData += "smId=" + window.ui.strID;
            sendData += "&groupId=" + window.ui.strGroupID;
            sendData += "&folderSeq=" + _group.FolderServerSeq;
            sendData += "&order=" + (_targetIndex + 1).ToString();
            sendData += "&action=ord";
            sendData += "&dummy=" + new Util().MakeGUID();

            try
            {
                string strResult = window.si.GetHttpData(serverUrl, sendData, 0, false, 0);

                strResult = strResult.Trim();

                if (strResult.IndexOf("<success><![CDATA[true]]></success>") > -1 ||
                    strResult.IndexOf("<success>true</success>") > -1)
                {
                    bSuccess = true;
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }

            return bSuccess;
        }

        /// <summary>
        /// Context-menu rename. The item renamed depends on the mode and, in sync mode, on the tab.
        /// Tab 0 renames an active group and any other tab an archived one, and the dialog's second
        /// argument says which. The new name arrives through ScrapGroupInputEvent, which is
        /// subscribed on each new dialog instance before ShowDialog.
        /// </summary>
        private void ctmModifyScrapGroup_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (ServerSyncMode)
                {
                    if (tcSyncGroup.SelectedIndex == 0)
                    {
                        if (this.lbScrapGroupSync.SelectedItem != null)
                        {
                            strSelScrapGroup = ((ScrapGroup)this.lbScrapGroupSync.SelectedItem).strName;
                            wndModiScrapGroup = new ModifyScrapGroupTitleWindow(this, false);
                            wndModiScrapGroup.Owner = this;
                            wndModiScrapGroup.OnScrapGroupInputEvent += ScrapGroupInputEvent;
                            wndModiScrapGroup.ShowDialog();
                        }
                    }
                    else
                    {
                        if (lvArchiveScrapGroupSync.SelectedItem != null)
                        {
                            strSelScrapGroup = ((ArchiveScrapGroup)this.lvArchiveScrapGroupSync.SelectedItem).GroupName;
                            wndModiScrapGroup = new ModifyScrapGroupTitleWindow(this, true);
                            wndModiScrapGroup.Owner = this;
                            wndModiScrapGroup.OnScrapGroupInputEvent += ScrapGroupInputEvent;
                            wndModiScrapGroup.ShowDialog();
                        }
                    }
                }
                else
                {
                    if (lbScrapGroup.SelectedItem != null)
                    {
                        strSelScrapGroup = ((ScrapGroup)this.lbScrapGroup.SelectedItem).strName;
                        wndModiScrapGroup = new ModifyScrapGroupTitleWindow(this, false);
                        wndModiScrapGroup.Owner = this;
                        wndModiScrapGroup.OnScrapGroupInputEvent += ScrapGroupInputEvent;
                        wndModiScrapGroup.ShowDialog();
                    }
                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Receives a new name from the rename dialog. In sync mode a name is rejected if another
        /// active group, or any archived group, already has it. The selected group itself is
        /// skipped by FolderServerSeq, so renaming to its current name still posts. The local name
        /// changes only after the server accepts. In local mode a null selection, an unchanged name
        /// or a duplicate returns without a message, and a rename re-saves the INI list.
        /// </summary>
        private void ScrapGroupInputEvent(string strModifyScrapGroup, bool archivemode)
        {
            try
            { 
                if (ServerSyncMode)
                {
                    if (!archivemode)
                    {
                        bool bDuplicate = false;
                        ScrapGroup selectedGroup = (ScrapGroup)lbScrapGroupSync.SelectedItem;

                        foreach (ScrapGroup scrapGroup in window.scrapData.colScrapGroup)
                        {
                            if (scrapGroup.FolderServerSeq != selectedGroup.FolderServerSeq)
                            {
                                if (scrapGroup.strName == strModifyScrapGroup)
                                {
                                    bDuplicate = true;
                                    break;
                                }
                            }
                        }

                        if (!bDuplicate)
                        {
                            foreach (ArchiveScrapGroup archiveScrapGroup in window.scrapData.colArchiveScrapGroup)
                            {
                                if (archiveScrapGroup.GroupName == strModifyScrapGroup)
                                {
                                    bDuplicate = true;
                                    break;
                                }
                            }
                        }

                        if (!bDuplicate)
                        {
                            if (SyncToServerGroupModifyName(selectedGroup, strModifyScrapGroup))
                            {
                                selectedGroup.strName = strModifyScrapGroup;
                            }
                        }
                        else
                        {
                            CustomMessageBox.Show("이미 존재하는 그룹명입니다.", Default.MESSAGEBOX_HEADER, true);
                        }
                    }
                    else
                    {
                        // The archive rename mirrors the active case with the lists swapped. Other
                        // archived groups are skipped by FolderServerSeq, and every active group
                        // is checked by name.
                        bool bDuplicate = false;
                        ArchiveScrapGroup selectedGroup = (ArchiveScrapGroup)lvArchiveScrapGroupSync.SelectedItem;

                        foreach (ArchiveScrapGroup archiveScrapGroup in window.scrapData.colArchiveScrapGroup)
                        {
                            if (archiveScrapGroup.FolderServerSeq != selectedGroup.FolderServerSeq)
                            {
                                if (archiveScrapGroup.GroupName == strModifyScrapGroup)
                                {
                                    bDuplicate = true;
                                    break;
                                }
                            }
                        }

                        if (!bDuplicate)
                        {
                            foreach (ScrapGroup scrapGroup in window.scrapData.colScrapGroup)
                            {
                                if (scrapGroup.strName == strModifyScrapGroup)
                                {
                                    bDuplicate = true;
                                    break;
                                }
                            }
                        }

                        if (!bDuplicate)
                        {
                            if (SyncToServerGroupModifyName(selectedGroup, strModifyScrapGroup))
                            {
                                selectedGroup.GroupName = strModifyScrapGroup;
                            }
                        }
                        else
                        {
                            CustomMessageBox.Show("이미 존재하는 그룹명입니다.", Default.MESSAGEBOX_HEADER, true);
                        }
                    }
                }
                else
                {
                    ScrapGroup _group = lbScrapGroup.SelectedItem as ScrapGroup;

                    if (_group == null) return;

                    if (_group.strName == strModifyScrapGroup) return;

                    bool bDuplicate = false;

                    // The loop has no break, so every group is compared; the result is the same as
                    // stopping at the first match.
                    foreach (ScrapGroup scrapGroup in window.scrapData.colScrapGroup)
                    {
                        if (scrapGroup.strName == strModifyScrapGroup)
                        {
                            bDuplicate = true;
                        }
                    }

                    if (bDuplicate)	return;

                    _group.strName = strModifyScrapGroup;
                    RefreshList();
                }

                // Logged after any rename attempt that reaches here, including rejected sync
                // names. The handler then detaches from the dialog so that it gets no further
                // names from it.
                Log4NetUtil.ActionLogWriteToFile("E-041-C-0004");	// 스크랩 그룹 추가창 - 그룹 이름 변경 : 컨텍스트 메뉴

                if (wndModiScrapGroup != null)
                {
                    wndModiScrapGroup.OnScrapGroupInputEvent -= ScrapGroupInputEvent;
                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Renames an active group on the server, identifying it by folderSeq and sending the new
        /// name URL-escaped. Returns true only when the reply holds a success marker; exceptions
        /// are traced and give false.
        /// </summary>
        private bool SyncToServerGroupModifyName(ScrapGroup _group, string _groupname)
        {
            bool bSuccess = false;

            string serverUrl = "https://api.newsclip.example/sm5/folderManip.listShare";

            string sendData = "";

            sendData += "smId=" + window.ui.strID;
            sendData += "&groupId=" + window.ui.strGroupID;
            sendData += "&folderSeq=" + _group.FolderServerSeq;
            sendData += "&folderName=" + Uri.EscapeDataString(_groupname);
            sendData += "&action=upd";
            sendData += "&dummy=" + new Util().MakeGUID();

            try
            {
                string strResult = window.si.GetHttpData(serverUrl, sendData, 0, false, 0);

                strResult = strResult.Trim();

                if (strResult.IndexOf("<success><![CDATA[true]]></success>") > -1 ||
                    strResult.IndexOf("<success>true</success>") > -1)
                {
                    bSuccess = true;
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }

            return bSuccess;
        }

        /// <summary>
        /// Sends the same request as the ScrapGroup overload, built from an archived group's
        /// FolderServerSeq, so both kinds of group are renamed through one server action.
        /// </summary>
        private bool SyncToServerGroupModifyName(ArchiveScrapGroup _group, string _groupname)
        {
            bool bSuccess = false;

            string serverUrl = "https://api.newsclip.example/sm5/folderManip.listShare";

            string sendData = "";

            sendData += "smId=" + window.ui.strID;
            sendData += "&groupId=" + window.ui.strGroupID;
            sendData += "&folderSeq=" + _group.FolderServerSeq;
            sendData += "&folderName=" + Uri.EscapeDataString(_groupname);
            sendData += "&action=upd";
            sendData += "&dummy=" + new Util().MakeGUID();

            try
            {
                string strResult = window.si.GetHttpData(serverUrl, sendData, 0, false, 0);

                strResult = strResult.Trim();

                if (strResult.IndexOf("<success><![CDATA[true]]></success>") > -1 ||
                    strResult.IndexOf("<success>true</success>") > -1)
                {
                    bSuccess = true;
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }

            return bSuccess;
        }

        /// <summary>
        /// Context-menu delete, with the same rules as the Delete key. In local mode, if the
        /// removed group is not the tree's selected item, the main window's tree is told to select
        /// index 0; the INI list is then re-saved. The action log entry is written unless an early
        /// return or an exception ends the handler first.
        /// </summary>
        private void ctmDelScrapGroup_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (ServerSyncMode)
                {
                    if (tcSyncGroup.SelectedIndex == 0)
                    {
                        if (this.lbScrapGroupSync.SelectedIndex != -1)
                        {
                            if (colScrapGroupSync.Count == 1)
                            {
                                CustomMessageBox.Show("스크랩 그룹은 1개 이상 존재해야 합니다.", true);
                                return;
                            }

                            foreach (ScrapGroup _scrapGroup in window.scrapData.colScrapGroup)
                            {
                                if (((ScrapGroup)this.lbScrapGroupSync.SelectedItem).FolderServerSeq == _scrapGroup.FolderServerSeq)
                                {
                                    if (_scrapGroup.colScrapArticle.Count > 0)
                                    {
                                        if (MessageBoxResult.OK != CustomMessageBox.Show("그룹 삭제 시 해당 그룹에 스크랩된 기사도 삭제됩니다.\r\n삭제하시겠습니까?", Default.MESSAGEBOX_HEADER, MessageBoxButton.OKCancel, true))
                                        {
                                            return;
                                        }
                                    }
                                    window.RemoveScrapGroup(_scrapGroup, true);
                                    break;
                                }
                            }
                        }
                    }
                    else
                    {
                        if (this.lvArchiveScrapGroupSync.SelectedIndex != -1)
                        {
                            // Archived groups are matched by FolderServerSeq. The loop ends at the
                            // first match whether or not the server delete succeeded.
                            foreach (ArchiveScrapGroup _archiveScrapGroup in window.scrapData.colArchiveScrapGroup)
                            {
                                if (((ArchiveScrapGroup)this.lvArchiveScrapGroupSync.SelectedItem).FolderServerSeq == _archiveScrapGroup.FolderServerSeq)
                                {
                                    if (_archiveScrapGroup.ArticleCount > 0)
                                    {
                                        if (MessageBoxResult.OK != CustomMessageBox.Show("그룹 삭제 시 해당 그룹에 스크랩된 기사도 삭제됩니다.\r\n삭제하시겠습니까?", Default.MESSAGEBOX_HEADER, MessageBoxButton.OKCancel, true))
                                        {
                                            return;
                                        }
                                    }

                                    if (window.SyncToServerArchiveGroupDel(_archiveScrapGroup))
                                    {
                                        window.scrapData.colArchiveScrapGroup.Remove(_archiveScrapGroup);
                                    }

                                    break;
                                }
                            }
                        }
                    }
                }
                else
                {
                    if (lbScrapGroup.SelectedIndex != -1)
                    {
                        if (colScrapGroup.Count == 1)
                        {
                            CustomMessageBox.Show("스크랩 그룹은 1개 이상 존재해야 합니다.", true);
                            return;
                        }

                        ScrapGroup _selectedGroup = lbScrapGroup.SelectedItem as ScrapGroup;
                        if (_selectedGroup == null) return;

                        if (_selectedGroup.colScrapArticle.Count > 0)
                        {
                            if (MessageBoxResult.OK != CustomMessageBox.Show("그룹 삭제 시 해당 그룹에 스크랩된 기사도 삭제됩니다.\r\n삭제하시겠습니까?", Default.MESSAGEBOX_HEADER, MessageBoxButton.OKCancel, true))
                            {
                                return;
                            }
                        }

                        window.RemoveScrapGroup(_selectedGroup, true);
                        if (_selectedGroup != window.ScrapListTreeViewGrid.treeScrapArticleList.SelectedItem as ScrapGroup)
                        {
                            window.ScrapListTreeViewGrid.ChangedScrapGroupIndex(0);
                        }
                        RefreshList();
                    }
                }

                Log4NetUtil.ActionLogWriteToFile("E-041-C-0005");	// 스크랩 그룹 추가창 - 그룹 삭제 : 컨텍스트 메뉴
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Moves the selected group to index 0. The handler does not check whether the group is
        /// already at the top. In that case Move leaves the order as it was but still updates the
        /// tabs and the INI list, and MoveSync still posts order 1.
        /// </summary>
        private void ctmUpTo_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Log4NetUtil.ActionLogWriteToFile("E-041-C-0006");	// 스크랩 그룹 추가창 - 그룹 맨위로 이동 : 컨텍스트 메뉴

                if (ServerSyncMode)
                {
                    if (lbScrapGroupSync.SelectedItem != null)
                    {
                        ScrapGroup _group = lbScrapGroupSync.SelectedItem as ScrapGroup;
                        if (_group != null)
                        {
                            MoveSync(_group, lbScrapGroupSync.SelectedIndex, 0);
                        }
                    }
                }
                else
                {
                    if (lbScrapGroup.SelectedItem != null)
                    {
                        ScrapGroup _group = lbScrapGroup.SelectedItem as ScrapGroup;
                        if (_group != null)
                        {
                            Move(_group, lbScrapGroup.SelectedIndex, 0);

                        }
                    }
                }
            }
            catch(Exception ex)
            {
            }
        }

        /// <summary>
        /// Moves the selected group one place up; the SelectedIndex &gt; 0 test keeps the top group
        /// where it is. The target is one less than the current index, so the move takes its upward
        /// branch.
        /// </summary>
        private void ctmUp_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Log4NetUtil.ActionLogWriteToFile("E-041-C-0007");	// 스크랩 그룹 추가창 - 그룹 위로 이동 : 컨텍스트 메뉴

                if (ServerSyncMode)
                {
                    if (lbScrapGroupSync.SelectedItem != null)
                    {
                        if (this.lbScrapGroupSync.SelectedIndex > 0)
                        {
                            ScrapGroup _group = lbScrapGroupSync.SelectedItem as ScrapGroup;
                            if (_group != null)
                            {
                                MoveSync(_group, lbScrapGroupSync.SelectedIndex, lbScrapGroupSync.SelectedIndex - 1);
                            }
                        }
                    }
                }
                else
                {
                    if (lbScrapGroup.SelectedItem != null)
                    {
                        if (this.lbScrapGroup.SelectedIndex > 0)
                        {
                            ScrapGroup _group = lbScrapGroup.SelectedItem as ScrapGroup;

                            if (_group != null)
                            {
                                Move(_group, lbScrapGroup.SelectedIndex, lbScrapGroup.SelectedIndex - 1);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Moves the selected group one place down unless it is already last. With the target one
        /// past the source, Move's downward branch inserts at source + 2 and removes at source. In
        /// A,B,C, moving A gives A,B,A,C and then B,A,C.
        /// </summary>
        private void ctmDown_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Log4NetUtil.ActionLogWriteToFile("E-041-C-0008");	// 스크랩 그룹 추가창 - 그룹 아래로 이동 : 컨텍스트 메뉴

                if (ServerSyncMode)
                {
                    if (lbScrapGroupSync.SelectedItem != null)
                    {
                        if (this.lbScrapGroupSync.SelectedIndex < this.lbScrapGroupSync.Items.Count - 1)
                        {
                            ScrapGroup _group = lbScrapGroupSync.SelectedItem as ScrapGroup;
                            if (_group != null)
                            {
                                MoveSync(_group, lbScrapGroupSync.SelectedIndex, lbScrapGroupSync.SelectedIndex + 1);
                            }
                        }
                    }
                }
                else
                {
                    if (lbScrapGroup.SelectedItem != null)
                    {
                        if (this.lbScrapGroup.SelectedIndex < this.lbScrapGroup.Items.Count - 1)
                        {
                            ScrapGroup _group = lbScrapGroup.SelectedItem as ScrapGroup;

                            if (_group != null)
                            {
                                Move(_group, lbScrapGroup.SelectedIndex, lbScrapGroup.SelectedIndex + 1);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Moves the selected group to the last index. If it is already last, the equal-index path
        /// keeps the order.
        /// </summary>
        private void ctmDownTo_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Log4NetUtil.ActionLogWriteToFile("E-041-C-0009");	// 스크랩 그룹 추가창 - 그룹 맨아래로 이동 : 컨텍스트 메뉴

                if (ServerSyncMode)
                {
                    if (lbScrapGroupSync.SelectedItem != null)
                    {
                        ScrapGroup _group = lbScrapGroupSync.SelectedItem as ScrapGroup;
                        if (_group != null)
                        {
                            MoveSync(_group, lbScrapGroupSync.SelectedIndex, lbScrapGroupSync.Items.Count - 1);
                        }
                    }
                }
                else
                {
                    if (lbScrapGroup.SelectedItem != null)
                    {
                        ScrapGroup _group = lbScrapGroup.SelectedItem as ScrapGroup;

                        if (_group != null)
                        {
                            Move(_group, lbScrapGroup.SelectedIndex, lbScrapGroup.Items.Count - 1);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Confirms a pick. It returns the selected group of whichever list the mode uses and
        /// closes with DialogResult true; with no selection the window stays open.
        /// </summary>
        private void btnSelectGroup_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (ServerSyncMode)
                {
                    if (lbScrapGroupSync.SelectedValue != null)
                    {
                        ScrapGroup _group = lbScrapGroupSync.SelectedItem as ScrapGroup;

                        if (_group != null)
                        {
                            SelectedScrapGroup = _group;
                            this.DialogResult = true;
                            this.Close();
                        }
                    }
                }
                else
                {
                    if (lbScrapGroup.SelectedValue != null)
                    {
                        ScrapGroup _group = lbScrapGroup.SelectedItem as ScrapGroup;

                        if (_group != null)
                        {
                            SelectedScrapGroup = _group;
                            this.DialogResult = true;
                            this.Close();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// Cancels. It clears any earlier choice so callers reading SelectedScrapGroup get null,
        /// then closes with DialogResult false.
        /// </summary>
        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                SelectedScrapGroup = null;
                this.DialogResult = false;
                this.Close();
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// Window-level key preview, so it runs before the focused control sees the key. Enter
        /// confirms the selected group only in picker mode; in manage mode it passes on to the text
        /// boxes' KeyUp handlers. Escape cancels in either mode, clearing SelectedScrapGroup and
        /// closing with DialogResult false. Handled is set before closing so the key goes no
        /// further.
        /// </summary>
        private void Window_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return || e.Key == Key.Return)
            {
                if (bSelectMode)
                {
                    try
                    {
                        if (ServerSyncMode)
                        {
                            if (lbScrapGroupSync.SelectedValue != null)
                            {
                                ScrapGroup _group = lbScrapGroupSync.SelectedItem as ScrapGroup;
                                if (_group != null)
                                {
                                    SelectedScrapGroup = _group;
                                    e.Handled = true;
                                    this.DialogResult = true;
                                    this.Close();
                                }
                            }
                        }
                        else
                        {
                            if (lbScrapGroup.SelectedValue != null)
                            {
                                ScrapGroup _group = lbScrapGroup.SelectedItem as ScrapGroup;

                                if (_group != null)
                                {
                                    SelectedScrapGroup = _group;
                                    e.Handled = true;
                                    this.DialogResult = true;
                                    this.Close();
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        Trace.WriteLine(ex.Message);
                    }
                }
            }
            else if (e.Key == Key.Escape)
            {
                try
                {
                    SelectedScrapGroup = null;
                    e.Handled = true;
                    this.DialogResult = false;
                    this.Close();
                }
                catch (Exception ex)
                {
                    Trace.WriteLine(ex.Message);
                }
            }
        }

        /// <summary>
        /// Gives focus back to the main window once this window has closed.
        /// </summary>
        private void Window_Closed(object sender, EventArgs e)
        {
            if (window != null)
            {
                window.Focus();
            }
        }

        /// <summary>
        /// Only writes an action-log entry when the local new-group box gets focus.
        /// </summary>
        private void tbNewScrapGroup_GotKeyboardFocus(object sender, System.Windows.Input.KeyboardFocusChangedEventArgs e)
        {
            Log4NetUtil.ActionLogWriteToFile("E-041-M-0001") ;	// 스크랩 그룹 추가창 - 텍스트박스 포커스 인 
        }

        /// <summary>
        /// Select button for the sync list in picker mode; it gives the same result as the sync
        /// branch of btnSelectGroup_Click.
        /// </summary>
        private void btnSelectGroupSync_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (lbScrapGroupSync.SelectedValue != null)
                {
                    ScrapGroup _group = lbScrapGroupSync.SelectedItem as ScrapGroup;

                    if (_group != null)
                    {
                        SelectedScrapGroup = _group;
                        this.DialogResult = true;
                        this.Close();
                    }
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// Sync counterpart of btnClose_Click: it clears the choice and closes with DialogResult
        /// false.
        /// </summary>
        private void btnCloseSync_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                SelectedScrapGroup = null;
                this.DialogResult = false;
                this.Close();
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// Rebuilds the active and archived group collections from the server's folder list while a
        /// progress window runs on its own thread. The UI thread sets the wait cursor and
        /// IsScrapSyncProcessing, starts the progress thread, waits for it, then makes the request
        /// synchronously. Articles and both collections are cleared and refilled only after the
        /// full reply has been parsed. The flag, notifications, stop message and cursor reset after
        /// the try block run whether or not the request succeeded.
        /// </summary>
        private void ctmSyncRefresh_Click(object sender, RoutedEventArgs e)
        {
            Mouse.OverrideCursor = Cursors.Wait;
            window.scrapData.IsScrapSyncProcessing = true;

            RECT rt_window = new RECT();
            // Reads this window's screen rectangle through its native handle; the progress window
            // is placed relative to it.
            Util.GetWindowRect(new System.Windows.Interop.WindowInteropHelper(this).Handle, out rt_window);
            send_param = IntPtr.Zero;
            // Half the window's size. Added to the rectangle's corner and offset by half the
            // progress window's size, it centres the progress window. For example, with Left 100,
            // ActualWidth 400 and progress width 200: 100 + (200 - 100) = 200.
            Point pt = new Point(this.ActualWidth / 2, this.ActualHeight / 2);
            // The rectangle, held as an object, serves both as the monitor lock below and as the
            // progress window's Tag, so both threads refer to one object.
            object _lockobj = rt_window;
            System.Threading.Thread progressThread = new System.Threading.Thread(
                new System.Threading.ThreadStart(() =>
                {
                    // Progress바 작업
                    ProgressWindow pw = null;
                    // Created on the new thread so it has its own dispatcher. Dispatcher.Run keeps
                    // it responsive while the UI thread is blocked in the HTTP call below.
                    pw = new ProgressWindow(0, "새로고침 중...", "", null);
                    pw.Left = rt_window.Left + (pt.X - pw.Width / 2);
                    pw.Top = rt_window.Top + (pt.Y - pw.Height / 2);
                    pw.WindowStartupLocation = WindowStartupLocation.Manual;

                    pw.Tag = _lockobj;
                    pw.Show();
                    // send_param is written by the worker thread; WM_THREAD_START and WM_THREAD_STOP go to the
                    // progress window, and their meaning is defined by that window.
                    send_param = new System.Windows.Interop.WindowInteropHelper(pw).Handle;
                    Util.SendMessage(send_param, Default.WM_THREAD_START, System.IntPtr.Zero, System.IntPtr.Zero);
                    System.Windows.Threading.Dispatcher.Run();
                }));
            // WPF windows need an STA thread, so the apartment is set before Start.
            progressThread.SetApartmentState(System.Threading.ApartmentState.STA);
            progressThread.Start();
            lock (_lockobj)
            {
                // Waits up to 2 s for the progress window to signal it is ready; on timeout it
                // logs the error, sends WM_THREAD_STOP and carries on with the refresh.
                if (!System.Threading.Monitor.Wait(_lockobj, 2000))
                {
                    Log4NetUtil.LogMessageToFile(LogLevel.Error, "Timeout Error");
                    Util.SendMessage(send_param, Default.WM_THREAD_STOP, System.IntPtr.Zero, System.IntPtr.Zero);
                }
            }

            // One request asks for all folders, active and archived (tgtStat=all).
            string serverUrl = "https://api.newsclip.example/sm5/listFolder.listShare";


            string sendData = "";
            sendData += "smId=" + window.ui.strID;
            sendData += "&groupId=" + window.ui.strGroupID;
            sendData += "&tgtStat=all";
            sendData += "&dummy=" + new Util().MakeGUID();

            try
            {
                string strResult = window.si.GetHttpData(serverUrl, sendData, 0, false, 0);

                List<ScrapGroup> listServerGroup = new List<ScrapGroup>();
                List<ArchiveScrapGroup> listArchiveScrapGroup = new List<ArchiveScrapGroup>();

                strResult = strResult.Trim();

                // Any of the three success markers lets the reply be parsed; otherwise the
                // collections are left as they were.
                if (strResult.IndexOf("<success><![CDATA[true]]></success>") > -1 ||
                    strResult.IndexOf("<success><![CDATA[ture]]></success>") > -1 ||
                    strResult.IndexOf("<success>true</success>") > -1)
                {
                    XmlDocument xmlDoc = new XmlDocument();
                    xmlDoc.XmlResolver = null;
                    xmlDoc.LoadXml(strResult);

                    XmlElement xmlRootElement = xmlDoc.DocumentElement;

                    XmlNodeList xmlNodeList = xmlDoc.SelectNodes("/result/list/info");

                    foreach (XmlNode node in xmlNodeList)
                    {
                        XmlNode nodeSmId = node.SelectSingleNode("smId");
                        XmlNode nodeFolderSeq = node.SelectSingleNode("folderSeq");
                        XmlNode nodeFolderOrder = node.SelectSingleNode("folderOrder");
                        XmlNode nodeFolderName = node.SelectSingleNode("folderName");
                        XmlNode nodeRegDate = node.SelectSingleNode("regDate");
                        XmlNode nodeArticleCount = node.SelectSingleNode("articleCount");
                        XmlNode nodeArchive = node.SelectSingleNode("archive");
                        XmlNode nodeArchiveDate = node.SelectSingleNode("archiveUpdDate");
                        
                        // An info entry missing any of these five elements is skipped. regDate is
                        // read but not used. articleCount may be missing for an active group: the
                        // inner catch then leaves its count unset.
                        if (nodeSmId == null || nodeFolderSeq == null || nodeFolderOrder == null || nodeFolderName == null || nodeArchive == null)
                        {
                            continue;
                        }

                        // Any archive value other than the exact text "true" makes the entry an
                        // active group. int.Parse of folderOrder throws on non-numeric text. The
                        // outer catch then ends the refresh with the old collections kept.
                        if (nodeArchive.InnerText != "true")
                        {
                            // The ScrapGroup built here only holds the parsed values. New groups
                            // tied to scrapData are created from it after the sort.
                            ScrapGroup _scrapGroup = new ScrapGroup(nodeFolderName.InnerText, nodeFolderSeq.InnerText, int.Parse(nodeFolderOrder.InnerText));

                            try
                            {
                                _scrapGroup.nArticleServerSyncCount = int.Parse(nodeArticleCount.InnerText);
                            }
                            catch (Exception ex)
                            {
                                Trace.WriteLine(ex.Message);
                            }

                            listServerGroup.Add(_scrapGroup);
                        }
                        else
                        {
                            DateTime _archiveDate;
                            int _articleCount;

                            // Archived entries are kept only with a timestamp in exact
                            // yyyyMMddHHmmss form and an integer article count; others are dropped
                            // without a trace.
                            if (nodeArchiveDate != null && nodeArticleCount != null && DateTime.TryParseExact(nodeArchiveDate.InnerText, "yyyyMMddHHmmss", null, System.Globalization.DateTimeStyles.None, out _archiveDate) && int.TryParse(nodeArticleCount.InnerText, out _articleCount))
                            {
                                ArchiveScrapGroup _archiveScrapGroup = new ArchiveScrapGroup();

                                _archiveScrapGroup.ArchiveDateTime = _archiveDate;
                                _archiveScrapGroup.ArticleCount = _articleCount;
                                _archiveScrapGroup.GroupName = nodeFolderName.InnerText;
                                _archiveScrapGroup.FolderServerSeq = nodeFolderSeq.InnerText;

                                listArchiveScrapGroup.Add(_archiveScrapGroup);
                            }
                        }
                    }

                    // Ascending FolderServerOrder gives the on-screen order. List.Sort is
                    // unstable, so groups with equal order may come out in either order.
                    listServerGroup.Sort(delegate(ScrapGroup sg1, ScrapGroup sg2) { return sg1.FolderServerOrder.CompareTo(sg2.FolderServerOrder); });

                    // Clearing happens only here, after parsing has succeeded. All scrap articles
                    // are deleted, then the shared group list is emptied and refilled with new
                    // groups marked as not yet synced.
                    window.scrapData.DelAllScrapArticle(null);
                    window.scrapData.colScrapGroup.Clear();

                    foreach (ScrapGroup group in listServerGroup)
                    {
                        ScrapGroup newScrapGroup = new ScrapGroup(group.strName, window.scrapData);
                        newScrapGroup.FolderServerSeq = group.FolderServerSeq;
                        newScrapGroup.FolderServerOrder = group.FolderServerOrder;
                        newScrapGroup.nArticleServerSyncCount = group.nArticleServerSyncCount;
                        newScrapGroup.IsSyncToServerFinish = false;
                        window.scrapData.colScrapGroup.Add(newScrapGroup);
                    }

                    // The archive list is replaced the same way, reusing the parsed objects
                    // directly.
                    window.scrapData.colArchiveScrapGroup.Clear();

                    foreach (ArchiveScrapGroup _archiveScrapGroup in listArchiveScrapGroup)
                    {
                        window.scrapData.colArchiveScrapGroup.Add(_archiveScrapGroup);
                    }
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }

            // Reached on success and on failure alike, so the sync flag, wait cursor and progress
            // window are reset in both cases.
            window.scrapData.IsScrapSyncProcessing = false;

            window.scrapData.OnPropertyChanged("colScrapGroup");
            window.scrapData.OnPropertyChanged("colArchiveScrapGroup");

            // The stop message goes to the handle the progress thread stored; it pairs with the
            // start message sent from that thread.
            Util.SendMessage(send_param, Default.WM_THREAD_STOP, System.IntPtr.Zero, System.IntPtr.Zero);
            Mouse.OverrideCursor = null;

            // Refreshing the views makes both lists re-read their items after the collections were
            // rebuilt.
            this.lbScrapGroupSync.UpdateLayout();
            this.lbScrapGroupSync.Items.Refresh();

            this.lvArchiveScrapGroupSync.UpdateLayout();
            this.lvArchiveScrapGroupSync.Items.Refresh();
        }

        /// <summary>
        /// Restores the selected archived group to the active list once the server accepts. A group
        /// archived earlier from this window is taken back from listTempGroup as the same object
        /// and given the archive name. Otherwise a new group is built with the archive's seq and
        /// article count. Either way it goes last, with FolderServerOrder set to the current count,
        /// so with 5 active groups it gets 5.
        /// </summary>
        private void btnActiveGroup_Click(object sender, RoutedEventArgs e)
        {
            ArchiveScrapGroup _archiveGroup = lvArchiveScrapGroupSync.SelectedItem as ArchiveScrapGroup;
            
            if (_archiveGroup != null)
            {
                ScrapGroup _restoredGroup = null;

                // On a failed server call nothing changes and no change notification is raised.
                if (window.SyncToServerArchiveGroupActive(_archiveGroup))
                {
                    bool bFind = false;

                    foreach (ScrapGroup _scrapGroup in listTempGroup)
                    {
                        if(_scrapGroup.FolderServerSeq == _archiveGroup.FolderServerSeq)
                        {
                            _scrapGroup.strName = _archiveGroup.GroupName;
                            _scrapGroup.FolderServerOrder = window.scrapData.colScrapGroup.Count;
                            _scrapGroup.IsSyncToServerFinish = false;
                            window.scrapData.colScrapGroup.Add(_scrapGroup);
                            _restoredGroup = _scrapGroup;
                            // Removing from listTempGroup inside the foreach is followed at once
                            // by break, so the list is not enumerated after the change.
                            listTempGroup.Remove(_scrapGroup);
                            bFind = true;
                             
                            break;
                        }
                    }

                    if (!bFind)
                    {
                        ScrapGroup _scrapGroup = new ScrapGroup(_archiveGroup.GroupName, window.scrapData);
                        _scrapGroup.FolderServerSeq = _archiveGroup.FolderServerSeq;
                        _scrapGroup.FolderServerOrder = window.scrapData.colScrapGroup.Count;
                        _scrapGroup.nArticleServerSyncCount = _archiveGroup.ArticleCount;
                        _scrapGroup.IsSyncToServerFinish = false;
                        window.scrapData.colScrapGroup.Add(_scrapGroup);
                        _restoredGroup = _scrapGroup;
                    }

                    window.scrapData.colArchiveScrapGroup.Remove(_archiveGroup);
                }

                if (_restoredGroup != null)
                {
                    window.scrapData.OnPropertyChanged("colScrapGroup");
                }
            }
        }

        /// <summary>
        /// Archives the selected active group through the main window. The group is first
        /// remembered in listTempGroup, whatever the outcome, so a later restore in this window can
        /// reuse it. Its server article count is set to the number of articles it holds locally.
        /// </summary>
        private void btnArchiveGroup_Click(object sender, RoutedEventArgs e)
        {
            ScrapGroup _group = lbScrapGroupSync.SelectedItem as ScrapGroup;

            if (_group != null)
            {
                listTempGroup.Add(_group);
                _group.nArticleServerSyncCount = _group.colScrapArticle.Count;
                window.ArchiveScrapGroup(_group);
            }
        }

        /// <summary>
        /// Rename button for the active-group tab; it does the same as the context menu's tab 0
        /// path.
        /// </summary>
        private void btnSyncGroupModify_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (this.lbScrapGroupSync.SelectedItem != null)
                {
                    strSelScrapGroup = ((ScrapGroup)this.lbScrapGroupSync.SelectedItem).strName;
                    wndModiScrapGroup = new ModifyScrapGroupTitleWindow(this, false);
                    wndModiScrapGroup.Owner = this;
                    wndModiScrapGroup.OnScrapGroupInputEvent += ScrapGroupInputEvent;
                    wndModiScrapGroup.ShowDialog();
                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Delete button for the active-group tab. It applies the one-group rule and the article
        /// confirmation of the other delete paths, and exceptions are not caught here.
        /// </summary>
        private void btnSyncGroupDelete_Click(object sender, RoutedEventArgs e)
        {
            if (this.lbScrapGroupSync.SelectedIndex != -1)
            {
                if (colScrapGroupSync.Count == 1)
                {
                    CustomMessageBox.Show("스크랩 그룹은 1개 이상 존재해야 합니다.", true);
                    return;
                }

                foreach (ScrapGroup _scrapGroup in window.scrapData.colScrapGroup)
                {
                    if (((ScrapGroup)this.lbScrapGroupSync.SelectedItem).FolderServerSeq == _scrapGroup.FolderServerSeq)
                    {
                        if (_scrapGroup.colScrapArticle.Count > 0)
                        {
                            if (MessageBoxResult.OK != CustomMessageBox.Show("그룹 삭제 시 해당 그룹에 스크랩된 기사도 삭제됩니다.\r\n삭제하시겠습니까?", Default.MESSAGEBOX_HEADER, MessageBoxButton.OKCancel, true))
                            {
                                return;
                            }
                        }
                        window.RemoveScrapGroup(_scrapGroup, true);
                        break;
                    }
                }
            }

        }

        /// <summary>
        /// Rename button for the archive tab. It passes true so that the dialog's reply is handled
        /// as an archive rename.
        /// </summary>
        private void btnArchiveGroupModify_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (this.lvArchiveScrapGroupSync.SelectedItem != null)
                {
                    strSelScrapGroup = ((ArchiveScrapGroup)this.lvArchiveScrapGroupSync.SelectedItem).GroupName;
                    wndModiScrapGroup = new ModifyScrapGroupTitleWindow(this, true);
                    wndModiScrapGroup.Owner = this;
                    wndModiScrapGroup.OnScrapGroupInputEvent += ScrapGroupInputEvent;
                    wndModiScrapGroup.ShowDialog();
                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Delete button for the archive tab. The entry leaves the list only when the server delete
        /// returns true, and the loop ends at the first FolderServerSeq match.
        /// </summary>
        private void btnArchiveGroupDelete_Click(object sender, RoutedEventArgs e)
        {
            if (this.lvArchiveScrapGroupSync.SelectedIndex != -1)
            {
                foreach (ArchiveScrapGroup _archiveScrapGroup in window.scrapData.colArchiveScrapGroup)
                {
                    if (((ArchiveScrapGroup)this.lvArchiveScrapGroupSync.SelectedItem).FolderServerSeq == _archiveScrapGroup.FolderServerSeq)
                    {
                        if (_archiveScrapGroup.ArticleCount > 0)
                        {
                            if (MessageBoxResult.OK != CustomMessageBox.Show("그룹 삭제 시 해당 그룹에 스크랩된 기사도 삭제됩니다.\r\n삭제하시겠습니까?", Default.MESSAGEBOX_HEADER, MessageBoxButton.OKCancel, true))
                            {
                                return;
                            }
                        }

                        if(window.SyncToServerArchiveGroupDel(_archiveScrapGroup))
                        {
                            window.scrapData.colArchiveScrapGroup.Remove(_archiveScrapGroup);
                        }

                        break;
                    }
                }
            }
        }
    }
}
