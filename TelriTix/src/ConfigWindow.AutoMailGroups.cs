/*
 * Manages the mail groups and mail addresses in the configuration window, and loads recommended
 * search-keyword settings from a server. The list and button handlers work out which MailGroup or
 * MailAddr items are selected or checked. They pass each add, update or delete to
 * mainWindow.mailData, then redraw through OnPropertyChanged or Items.Refresh. Tab changes reset
 * checkbox state and reload the user-mail fields, and CurMailTabIndex makes that run only when a
 * tab is first entered. Both server methods show a ProgressWindow on its own STA thread and post a
 * form request. On a success marker they parse smKeyword XML into listSearchKeyword and
 * listSearchReporter, then close the progress window through the shared send_param handle.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Interop;

namespace TelriTix
{
    public partial class ConfigWindow : Window, INotifyPropertyChanged
    {
        /// <summary>
        /// Binds the address list to the newly selected group and unchecks all of that group's
        /// addresses first. Without the reset, checks left over from an earlier visit would be
        /// picked up by btnSelectMailGroupMove_Click and btnSelectedMailAddrDel_Click, which act on
        /// checked addresses before the selected row.
        /// </summary>
        private void lbAutoMailGroup_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            MailGroup mg = lbAutoMailGroup.SelectedItem as MailGroup;
            // The as-cast gives null both when no row is selected and when the selected item is
            // not a MailGroup; both cases take the unbind-and-return path.
            if (mg == null)
            {
                lbAutoMailAddr.ItemsSource = null; // 선택된 항목이 없을 경우 메일 주소 리스트를 초기화함
                return;
            }

            // 메일주소 선택 체크여부 초기화
            foreach (MailAddr ma in mg.colMailAddr)
            {
                ma.bIsChecked = false;
            }
            // The source is assigned after the checks are reset, so the list's first draw already
            // shows every address unchecked.
            lbAutoMailAddr.ItemsSource = mg.colMailAddr;
        }

        /// <summary>
        /// Checked for null before use in tcAutoMailSet_SelectionChanged; the group-deletion
        /// handlers raise a change notification under this name so bindings re-read it.
        /// </summary>
        public ObservableCollection<MailGroup> colMailGroup { get; set; } // 메일 그룹 컬렉션

        /// <summary>
        /// Does work only on arrival at tab 1 or tab 2, comparing against CurMailTabIndex from the
        /// previous call. SelectionChanged is a bubbling routed event, so a selection change in a
        /// list box nested inside the tab control also reaches this handler. The index comparison
        /// stops such events from re-running the reset while the user stays on the same tab.
        /// </summary>
        private void tcAutoMailSet_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (tcAutoMailSet.SelectedIndex == 1 && CurMailTabIndex != 1)
            { // 사용자 메일 설정 탭으로 이동
                // Reloaded from mailsetting on every entry to the tab, so text typed earlier and
                // not stored back into mailsetting is replaced by the stored values.
                tbUserSendReceiverMails.Text = mailsetting.ReceiverMailString;
                tbUserSenderName.Text = mailsetting.SenderName;

                labelRejectNum.Content = mailsetting.rejectNum;
                labelRejectMail.Content = mailsetting.rejectEmail;
            }
            else if(tcAutoMailSet.SelectedIndex == 2 && CurMailTabIndex != 2)
            { // 자동 메일 관리 탭으로 이동
                // With no group selected, setting index 0 raises lbAutoMailGroup_SelectionChanged,
                // which binds and unchecks the first group's addresses.
                if (lbAutoMailGroup.SelectedIndex == -1)
                {
                    lbAutoMailGroup.SelectedIndex = 0; // 첫번째 메일 그룹 선택 상태로
                }

                // Clears the checks on every group and on every address in every group, not only
                // the selected one, so a bulk group delete or move starts from an empty selection
                // after each return to this tab.
                if (colMailGroup != null)
                {
                    foreach (MailGroup mg in colMailGroup)
                    {
                        mg.bIsChecked = false;
                        foreach (MailAddr ma in mg.colMailAddr)
                        {
                            ma.bIsChecked = false; // 각 메일 주소의 체크 여부 초기화
                        }
                    }
                }

                // Empties the three add boxes so half-typed input from an earlier visit is not
                // added by mistake.
                tbAutoMailGroupAdd.Text = "";
                tbAutoMailNameAdd.Text = "";
                tbAutoMailAddrAdd.Text = "";
            }
            // Recorded for every tab change, including moves to tab 0, so the next arrival at tab
            // 1 or 2 is seen as a change.
            CurMailTabIndex = tcAutoMailSet.SelectedIndex;
        }

        /// <summary>
        /// Adds a group from the trimmed name box. AddMailGroup decides whether the group is
        /// created; on a non-null result the new group is selected, which rebinds the address list
        /// through lbAutoMailGroup_SelectionChanged. On a null result the typed name stays in the
        /// box for correction.
        /// </summary>
        private void btnAutoMailGroupAdd_Click(object sender, RoutedEventArgs e)
        {
            string strMailGroupName = tbAutoMailGroupAdd.Text;
            strMailGroupName = strMailGroupName.Trim();
            // Whitespace-only input such as three spaces trims to an empty string and adds
            // nothing.
            if (strMailGroupName == "")
                return;

            MailGroup mg =  mainWindow.mailData.AddMailGroup(strMailGroupName);
            if (mg != null)
            {
                lbAutoMailGroup.SelectedItem = mg;
                tbAutoMailGroupAdd.Text = "";
            }
        }

        /// <summary>
        /// Adds an address to the selected group from the trimmed name and address boxes, then
        /// selects the new entry and clears both boxes.
        /// </summary>
        private void btnAutoMailAdd_Click(object sender, RoutedEventArgs e)
        {
            string mailname = tbAutoMailNameAdd.Text;
            mailname = mailname.Trim();

            string mailaddr = tbAutoMailAddrAdd.Text;
            mailaddr = mailaddr.Trim();

            MailGroup mg = lbAutoMailGroup.SelectedItem as MailGroup;

            

            // All three conditions must hold. If no group is selected or either field is blank,
            // the click does nothing and the typed text stays.
            if (mg != null && mailname != "" && mailaddr != "")
            {
                MailAddr ma = mainWindow.mailData.AddMailAddr(mailname, mailaddr, mg);
                if (ma != null)
                {
                    // Re-points the list at the group the address went into, then selects the
                    // returned entry so it is highlighted.
                    lbAutoMailAddr.ItemsSource = mg.colMailAddr;
                    lbAutoMailAddr.SelectedItem = ma;

                    tbAutoMailNameAdd.Text = "";
                    tbAutoMailAddrAdd.Text = "";
                }
            }
        }

        /// <summary>
        /// Renames the group whose row button was clicked, reading the group from the button's
        /// DataContext rather than from the list selection.
        /// </summary>
        private void btnMailGroupModify_Click(object sender, RoutedEventArgs e)
        {
            Button btn = sender as Button;

            // A DataContext that is not a MailGroup gives null, and the handler returns without
            // opening the dialog.
            MailGroup mg = btn.DataContext as MailGroup;
            if (mg == null)
                return;

            // Opens the shared edit dialog with the group name, empty name and address fields, and
            // 0 as the last argument. The address edit in btnMailAddrModify_Click passes 1 with
            // the name and address instead.
            AutoMailModifyWindow win = new AutoMailModifyWindow(mg.strMailGroupName, "", "", 0);
            win.Owner = this;
            
            bool? ret = win.ShowDialog(); // 메일 그룹 변경
            // ShowDialog yields a nullable bool; only an explicit true continues, so a cancel or a
            // closed window (false or null) changes nothing.
            if (ret == true)
            {
                if (mainWindow.mailData.UpdateMailGroup(mg, win.groupname))
                {
                    // Regenerates the group rows so the renamed group is drawn again from its
                    // current data.
                    lbAutoMailGroup.Items.Refresh();
                }
            }
        }

        /// <summary>
        /// Deletes one group, together with its addresses as the confirmation text warns, after a
        /// Yes/No prompt. The list is then refilled and reselected.
        /// </summary>
        private void btnMailGroupDel_Click(object sender, RoutedEventArgs e)
        {
            Button btn = sender as Button;

            MailGroup mg = btn.DataContext as MailGroup;
            if (mg == null)
                return;

            if (CustomMessageBox.Show("선택한 메일 그룹을 삭제하시겠습니까?\r\n(그룹에 속해있는 메일 주소도 삭제됩니다.)",
                Default.MESSAGEBOX_HEADER, MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
            {
                if (mainWindow.mailData.DelMailGroup(mg))
                {// 선택된 그룹 삭제

                    // Keeps at least one group after every delete, so the SelectedIndex = 0 step
                    // below has an item to select and new addresses have a group to go into.
                    if (mainWindow.mailData.colMailGroup.Count == 0)
                    { // 모든 그룹이 삭제된 경우
                        mainWindow.mailData.AddMailGroup("기본 그룹"); // 기본 그룹을 추가함
                    }

                    // Raised after the possible re-add, so bindings re-read colMailGroup once in
                    // its final state.
                    OnPropertyChanged("colMailGroup");

                    // Selecting the first group rebinds the address list through
                    // lbAutoMailGroup_SelectionChanged, replacing the deleted group's addresses.
                    lbAutoMailGroup.SelectedIndex = 0;
                }
            }
        }

        /// <summary>
        /// Edits one address's name and mail through the shared dialog and keeps the address in its
        /// current group.
        /// </summary>
        private void btnMailAddrModify_Click(object sender, RoutedEventArgs e)
        {
            Button btn = sender as Button;

            MailAddr ma = btn.DataContext as MailAddr;
            if (ma == null)
                return;

            AutoMailModifyWindow win = new AutoMailModifyWindow("", ma.strMailName, ma.strMailAddr, 1);
            win.Owner = this;
            
            bool? ret = win.ShowDialog();
            if (ret == true)
            {
                // Passes the address's own ParentMailGroup so it stays put.
                // btnSelectMailGroupMove_Click makes the same call with a different group to move
                // addresses.
                if (mainWindow.mailData.UpdateMailAddr(ma, win.mailname, win.mailaddr, ma.ParentMailGroup))
                {
                    lbAutoMailAddr.Items.Refresh();
                }
            }
        }

        /// <summary>
        /// Deletes one address after confirmation, then notifies its group and redraws both lists.
        /// </summary>
        private void btnMailAddrDel_Click(object sender, RoutedEventArgs e)
        {
            Button btn = sender as Button;

            MailAddr ma = btn.DataContext as MailAddr;
            if (ma == null)
                return;

            if (CustomMessageBox.Show("선택한 메일을 삭제하시겠습니까?",
                Default.MESSAGEBOX_HEADER, MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
            {
                if (mainWindow.mailData.DelMailAddr(ma))
                {// 선택된 메일 삭제

                    // ParentMailGroup is read after DelMailAddr, and the null check skips the
                    // notification if no parent is set.
                    if (ma.ParentMailGroup != null)
                    {
                        ma.ParentMailGroup.OnPropertyChanged("colMailAddr");
                    }

                    lbAutoMailAddr.Items.Refresh();
                    // The group list is refreshed too, so any group row content drawn from its
                    // addresses is regenerated.
                    lbAutoMailGroup.Items.Refresh();
                }
            }
        }

        /// <summary>
        /// Moves the chosen addresses from the group shown in the list to the group picked in
        /// cbSelectMailGroup. Checked addresses take priority; with none checked, the single
        /// selected row is used instead.
        /// </summary>
        private void btnSelectMailGroupMove_Click(object sender, RoutedEventArgs e)
        {
            if (cbSelectMailGroup.SelectedIndex == -1) return;

            MailGroup cur_mg = cbSelectMailGroup.SelectedItem as MailGroup;
            MailGroup prev_mg = lbAutoMailGroup.SelectedItem as MailGroup;

            // Reference comparison: picking the group already shown in the list makes the move a
            // no-op.
            if (cur_mg == prev_mg) return;

            // The addresses are gathered into a separate list before any update runs. If
            // UpdateMailAddr moves items between collections, the collection being enumerated is
            // then not changed during the loop.
            List<MailAddr> SelectedMailAddrArray = new List<MailAddr>();
            foreach (MailAddr item in lbAutoMailAddr.ItemsSource)
            {
                if (item != null)
                {
                    if (item.bIsChecked) SelectedMailAddrArray.Add(item); // 체크된 아이템만 추가
                }
            }

            // Fallback when nothing is checked. With zero checked rows and one highlighted row,
            // the list ends up holding that single address.
            if (SelectedMailAddrArray.Count == 0)
            {
                MailAddr ma = lbAutoMailAddr.SelectedItem as MailAddr;
                if (ma != null)
                {
                    SelectedMailAddrArray.Add(ma);
                }
            }

            // Returns when nothing is checked and no row is highlighted, so no notifications or
            // refreshes run.
            if (SelectedMailAddrArray.Count == 0) return;

            foreach (MailAddr ma in SelectedMailAddrArray)
            {
                if (mainWindow.mailData.UpdateMailAddr(ma, ma.strMailName, ma.strMailAddr, cur_mg))
                {
                    // Only addresses whose update succeeded are unchecked; any that failed stay
                    // checked in the list.
                    ma.bIsChecked = false;
                }
            }

            // Both the source and the target group raise colMailAddr so their bound views update,
            // then the two lists redraw.
            prev_mg.OnPropertyChanged("colMailAddr");
            cur_mg.OnPropertyChanged("colMailAddr");

            lbAutoMailAddr.Items.Refresh();
            lbAutoMailGroup.Items.Refresh();
        }

        /// <summary>
        /// Deletes addresses in bulk from the group shown in the list. It uses the same
        /// checked-then-selected rule as the move handler and asks once with the item count.
        /// </summary>
        private void btnSelectedMailAddrDel_Click(object sender, RoutedEventArgs e)
        {

            List<MailAddr> SelectedMailAddrArray = new List<MailAddr>();
            foreach (MailAddr item in lbAutoMailAddr.ItemsSource)
            {
                if (item != null)
                {
                    // Only addresses in the currently bound list are considered; checks on other
                    // groups' addresses are ignored here.
                    if (item.bIsChecked) SelectedMailAddrArray.Add(item); // 체크된 아이템만 추가
                }
            }

            if (SelectedMailAddrArray.Count == 0)
            {
                MailAddr ma = lbAutoMailAddr.SelectedItem as MailAddr;
                if (ma != null)
                {
                    SelectedMailAddrArray.Add(ma);
                }
            }

            if (SelectedMailAddrArray.Count == 0) return;

            // The count goes into the prompt; with three checked addresses, the text shows (3)
            // before asking for confirmation.
            if (CustomMessageBox.Show("선택한 (" + SelectedMailAddrArray.Count.ToString() + ")개의 메일을 삭제하시겠습니까?",
                Default.MESSAGEBOX_HEADER, MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
            {
                foreach (MailAddr ma in SelectedMailAddrArray)
                {
                    // Each address is tried in turn, and the outcome of one delete does not stop
                    // the rest.
                    mainWindow.mailData.DelMailAddr(ma);
                }

                // Notifies the group still selected in the list, which is the group whose
                // addresses were listed and deleted.
                if (lbAutoMailGroup.SelectedItem is MailGroup)
                {
                    (lbAutoMailGroup.SelectedItem as MailGroup).OnPropertyChanged("colMailAddr");
                }
                lbAutoMailAddr.Items.Refresh();
                lbAutoMailGroup.Items.Refresh();
            }
        }

        /// <summary>
        /// Deletes groups in bulk, preferring checked groups and falling back to the selected one.
        /// Afterwards it restores a default group if none remain, notifies colMailGroup and selects
        /// the first group.
        /// </summary>
        private void btnSelectedMailGroupDel_Click(object sender, RoutedEventArgs e)
        {
            List<MailGroup> SelectedMailGroupArray = new List<MailGroup>();
            // Reads groups from the group list's own ItemsSource, so only groups shown in that
            // list can be collected.
            foreach (MailGroup item in lbAutoMailGroup.ItemsSource)
            {
                if (item != null)
                {
                    if (item.bIsChecked) SelectedMailGroupArray.Add(item); // 체크된 아이템만 추가
                }
            }

            if (SelectedMailGroupArray.Count == 0)
            {
                MailGroup mg = lbAutoMailGroup.SelectedItem as MailGroup;
                if (mg != null)
                {
                    SelectedMailGroupArray.Add(mg);
                }
            }

            if (SelectedMailGroupArray.Count == 0) return;

            if (CustomMessageBox.Show("선택한 (" + SelectedMailGroupArray.Count.ToString() + ")개의 메일 그룹을 삭제하시겠습니까?\r\n(그룹에 속해있는 메일 주소도 삭제됩니다.)",
                Default.MESSAGEBOX_HEADER, MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
            {
                // Each group is tried in turn, whatever the results of earlier deletes.
                foreach (MailGroup mg in SelectedMailGroupArray)
                {
                    bool ret = mainWindow.mailData.DelMailGroup(mg); // 선택된 그룹 삭제
                }

                // Same minimum-one-group rule as the single delete, checked once after all deletes
                // have run.
                if (mainWindow.mailData.colMailGroup.Count == 0)
                { // 모든 그룹이 삭제된 경우
                    mainWindow.mailData.AddMailGroup("기본 그룹"); // 기본 그룹을 추가함
                }

                OnPropertyChanged("colMailGroup");

                lbAutoMailGroup.SelectedIndex = 0;
            }
        }

      
        /// <summary>
        /// Opens the search-settings dialog modally with the main window and this window. After it
        /// closes, two property notifications make bindings on CheckPreviewEnable and
        /// CheckUserSendEnable re-evaluate against any settings the dialog changed.
        /// </summary>
        private void btnAutoMailSearchCustomSet_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            AutoMailSearchConfigWindow win = new AutoMailSearchConfigWindow(this.mainWindow, this);
            win.Owner = this;
            win.ShowDialog();
            OnPropertyChanged("CheckPreviewEnable");
            OnPropertyChanged("CheckUserSendEnable");
           
        }

        // 상세검색 권장설정을 서버에서 새로 받아와 동기화
        public bool SyncAutoSearchKeyword(AutoMailSearchConfigWindow _win)
        {
            // Stays false unless the success marker is found and either the XML is handed to _win
            // or both keyword sections parse without an exception.
            bool ret = false;

            // The wait cursor is cleared on both exits from this method: the early return when
            // smKeyword is missing, and the end.
            Mouse.OverrideCursor = Cursors.Wait;

            // Reads this window's screen rectangle through its native handle so the progress
            // window can be placed over it.
            RECT rt_window = new RECT();
            Util.GetWindowRect(new WindowInteropHelper(this).Handle, out rt_window);

            // Reset before the thread starts. The progress thread later stores its window handle
            // here, and every close message below is sent to that value.
            send_param = new IntPtr();

            // Centre of this window relative to its own origin. With rectangle Left 100,
            // ActualWidth 800 and progress Width 300, the progress window gets Left 100 + 400 -
            // 150 = 350.
            Point cur_pt = new Point(this.ActualWidth / 2, this.ActualHeight / 2);

            // Boxing the RECT makes one heap object. The lambda captures it, the progress window's
            // Tag holds it, and the lock statement below waits on it.
            object lockobj = rt_window;
            // The progress window runs on its own thread with its own dispatcher. It keeps
            // painting while this thread blocks in Monitor.Wait and in the HTTP call.
            Thread progressThread = new Thread(() =>
            {
                ProgressWindow win = null;

                win = new ProgressWindow(COUNTRY.NONE, "자동검색 설정 불러오는 중...", "");

                win.Left = (double)rt_window.Left + (cur_pt.X - win.Width / 2);
                win.Top = (double)rt_window.Top + (cur_pt.Y - win.Height / 2);
                win.WindowStartupLocation = WindowStartupLocation.Manual;

                win.Tag = lockobj;
                win.Show();
                // The handle exists only after Show, so send_param is assigned here on the
                // progress thread before the centring message goes to the window.
                send_param = new WindowInteropHelper(win).Handle;
                Util.SendMessage(send_param, (uint)E_MESSAGE.MOVE_WINODOW_CENTER, (IntPtr)0, (IntPtr)0);

                // Starts this thread's message loop, which keeps the progress window alive and
                // responsive until its dispatcher is shut down.
                System.Windows.Threading.Dispatcher.Run();
            });
            // WPF windows need a single-threaded apartment, so the mode must be set before Start.
            progressThread.SetApartmentState(ApartmentState.STA);
            progressThread.Start();

            // Monitor.Wait releases the lock and returns true only if lockobj is pulsed within
            // 2000 ms. The only reference handed out is the progress window's Tag. On a timeout an
            // error is logged and a close message is sent, and the request still goes ahead either
            // way.
            lock (lockobj)
            {
                if (!Monitor.Wait(lockobj, 2000))
                { // 제시간에 응답이 오지 않으면
                    Log4NetUtil.LogMessageToFile(LogLevel.Error, "Timeout Error");
                    Util.SendMessage(send_param, (uint)E_MESSAGE.CLOSE_WINODOW, (IntPtr)0, (IntPtr)0);
                }
            }

            // Sync endpoint; GetSearchKeywordDataFromServer uses a read endpoint on the same host.
            string server_api = "https://api.service.example/sm5/sync.keyword.emailPush";

            // The body carries the user id from mainWindow.ui.strID plus a dummy field holding a
            // fresh value from MakeGUID, so no two request bodies are the same.
            string postString = "smId=" + mainWindow.ui.strID + "&dummy=" + new Util().MakeGUID();
            string result_xml = si.GetHttpData(server_api, postString);

            // A null or empty response skips all processing, goes straight to closing the progress
            // window, and returns false.
            if (result_xml != null && result_xml != "")
            {
                // Success is a plain substring test on the raw text, made before any XML parsing.
                if (result_xml.IndexOf("<result:result>success</result:result>") != -1)
                {
                    // The sync time is stamped, in a 24-hour format, before any parsing. It and
                    // the label change even if the parse below fails or returns early.
                    mailsetting.kwSyncDate = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"); // 설정 최종 동기화 시간
                    string str_syncdate = "";
                    if (mailsetting.kwSyncDate == "")
                    {
                        str_syncdate = "-";
                    }
                    else {
                        str_syncdate = mailsetting.kwSyncDate;
                    }
                    // Shows the caption and the timestamp on two lines.
                    tbLastSyncDatetime.Text = "마지막으로 불러온 날짜\r\n" + str_syncdate;

                    // When a dialog is passed, the raw XML goes to it and this window's keyword
                    // lists are left untouched.
                    if (_win != null)
                    {
                        _win.GetSearchkeywordDataFromXmlString(result_xml); // 검색키워드 다이얼로그에 적용함
                        ret = true;
                    }
                    else
                    { // 그렇지 않으면 직접 적용함
                        // 자동 기사 기능용 키워드 받아옴
                        if (listSearchKeyword == null)
                        {
                            listSearchKeyword = new List<AutoMailSearchKeyGroup>();
                        }
                        else {
                            // Both lists are emptied before parsing, so a parse that fails
                            // part-way leaves them holding only the groups read before the
                            // failure.
                            listSearchKeyword.Clear();
                        }

                        if (listSearchReporter == null)
                        {
                            listSearchReporter = new List<AutoMailSearchKeyGroup>();
                        }
                        else {
                            listSearchReporter.Clear();
                        }

                        System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
                        // With no resolver, LoadXml does not fetch external DTDs or entities
                        // referenced by the response.
                        doc.XmlResolver = null;
                        try
                        {
                            result_xml = XmlStringCheck(result_xml);

                            doc.LoadXml(result_xml);
                            // Expected layout: the root holds smKeyword, which holds keyword and
                            // reporter sections, each with groups/group elements whose
                            // keywords/keyword children carry the entries.
                            System.Xml.XmlNode smkeyword = doc.DocumentElement.SelectSingleNode("smKeyword");
                            if (smkeyword == null)
                            {
                                // Without smKeyword the method closes the progress window, clears
                                // the cursor and returns false. The property notifications and
                                // button update further down are skipped on this path.
                                Util.SendMessage(send_param, (uint)E_MESSAGE.CLOSE_WINODOW, (IntPtr)0, (IntPtr)0);
                                Mouse.OverrideCursor = null;
                                return false;
                            }

                            System.Xml.XmlNode xn_keyword = smkeyword.SelectSingleNode("keyword");
                            if (xn_keyword != null)
                            {
                                System.Xml.XmlNode xn_groups = xn_keyword.SelectSingleNode("groups");
                                if (xn_groups != null)
                                {
                                    System.Xml.XmlNodeList xn_nl = xn_groups.SelectNodes("group");
                                    if (xn_nl != null)
                                    {
                                        foreach (System.Xml.XmlNode xn_group in xn_nl)
                                        {
                                            if (xn_group != null)
                                            {
                                                // A group without a groupName child makes InnerText
                                                // throw on null. The catch below ends the whole
                                                // parse, keeping the groups already added.
                                                string groupname = xn_group.SelectSingleNode("groupName").InnerText;
                                                AutoMailSearchKeyGroup amskg = new AutoMailSearchKeyGroup();
                                                amskg.groupName = groupname;
                                                // The group is added before its keywords are read,
                                                // so it appears even when it has no keywords
                                                // element.
                                                listSearchKeyword.Add(amskg);

                                                System.Xml.XmlNode xn_keywords = xn_group.SelectSingleNode("keywords");
                                                if (xn_keywords != null)
                                                {
                                                    System.Xml.XmlNodeList xn_nl1 = xn_keywords.SelectNodes("keyword");
                                                    if (xn_nl1 != null)
                                                    {
                                                        foreach (System.Xml.XmlNode xn_keyword2 in xn_nl1)
                                                        {
                                                            if (xn_keyword2 != null)
                                                            {
                                                                AutoMailSearchKey amsk = new AutoMailSearchKey();
                                                                System.Xml.XmlNode xn_sortOrder = xn_keyword2.Attributes.GetNamedItem("sortOrder");
                                                                // sortOrder comes from an attribute here, and
                                                                // int.Parse throws on a missing or non-numeric
                                                                // value, which ends parsing through the catch.
                                                                amsk.sortOrder = int.Parse(xn_sortOrder.InnerText);

                                                                System.Xml.XmlNode xn_customQ1 = xn_keyword2.SelectSingleNode("customQ");
                                                                amsk.customQ = bool.Parse(xn_customQ1.InnerText);

                                                                // A false customQ means a plain keyword; true means
                                                                // a custom query kept in customKeyword.
                                                                if (amsk.customQ == false)
                                                                {
                                                                    System.Xml.XmlNode xn_keyword1 = xn_keyword2.SelectSingleNode("keyword");
                                                                    amsk.keyword = xn_keyword1.InnerText;

                                                                   
                                                                }
                                                                else {
                                                                    System.Xml.XmlNode xn_customKeyword = xn_keyword2.SelectSingleNode("customKeyword");
                                                                    // Each quote wrapped in the triangle marks becomes a
                                                                    // bare quote, so ▶"◀abc▶"◀ turns into "abc".
                                                                    amsk.customKeyword = xn_customKeyword.InnerText.Replace("▶\"◀", "\"");
                                                                }

                                                                System.Xml.XmlNode xn_seq = xn_keyword2.SelectSingleNode("etc1");
                                                                amsk.seq = xn_seq.InnerText;

                                                                System.Xml.XmlNode xn_etc3 = xn_keyword2.SelectSingleNode("etc3");
                                                                // bool.Parse takes True or False in any letter case
                                                                // and throws on anything else, including an empty
                                                                // element.
                                                                amsk.selected = bool.Parse(xn_etc3.InnerText);

                                                                // Each key keeps a back-reference to the group that
                                                                // owns it.
                                                                amsk.Parent = amskg;
                                                                amskg.listAutoMailSearchKey.Add(amsk);
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }

                            // Reporter entries read only keyword, etc1 and etc3 on this path;
                            // sortOrder and customQ are not read here.
                            System.Xml.XmlNode xn_reporter = smkeyword.SelectSingleNode("reporter");
                            if (xn_reporter != null)
                            {
                                System.Xml.XmlNode xn_groups = xn_reporter.SelectSingleNode("groups");
                                if (xn_groups != null)
                                {
                                    System.Xml.XmlNodeList xn_nl = xn_groups.SelectNodes("group");
                                    if (xn_nl != null)
                                    {
                                        foreach (System.Xml.XmlNode xn_group in xn_nl)
                                        {
                                            if (xn_group != null)
                                            {
                                                string groupname = xn_group.SelectSingleNode("groupName").InnerText;
                                                AutoMailSearchKeyGroup amskg = new AutoMailSearchKeyGroup();
                                                amskg.groupName = groupname;
                                                listSearchReporter.Add(amskg);

                                                System.Xml.XmlNode xn_keywords = xn_group.SelectSingleNode("keywords");
                                                if (xn_keywords != null)
                                                {
                                                    System.Xml.XmlNodeList xn_nl1 = xn_keywords.SelectNodes("keyword");
                                                    if (xn_nl1 != null)
                                                    {
                                                        foreach (System.Xml.XmlNode xn_keyword2 in xn_nl1)
                                                        {
                                                            if (xn_keyword2 != null)
                                                            {
                                                                AutoMailSearchKey amsk = new AutoMailSearchKey();
                                                                System.Xml.XmlNode xn_keyword1 = xn_keyword2.SelectSingleNode("keyword");
                                                                amsk.keyword = xn_keyword1.InnerText;

                                                                System.Xml.XmlNode xn_seq = xn_keyword2.SelectSingleNode("etc1");
                                                                amsk.seq = xn_seq.InnerText;

                                                                System.Xml.XmlNode xn_etc3 = xn_keyword2.SelectSingleNode("etc3");
                                                                amsk.selected = bool.Parse(xn_etc3.InnerText);

                                                                amsk.Parent = amskg;
                                                                amskg.listAutoMailSearchKey.Add(amsk);
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                            // Set only after both sections parse with no exception.
                            ret = true;
                        }
                        catch (Exception ex)
                        {
                            // Only the message is traced; ret stays false and whatever was parsed
                            // so far remains in the lists.
                            System.Diagnostics.Trace.WriteLine(ex.Message);
                        }


                    }

                 

                    // Raised on every success-marker path that gets here, whether the XML went to
                    // the dialog or was parsed locally.
                    OnPropertyChanged("CheckPreviewEnable");
                    OnPropertyChanged("CheckUserSendEnable");

                    // The custom-settings button is enabled only when a sync date exists; on this
                    // path it was stamped above.
                    if (mailsetting.kwSyncDate != "")
                    {
                        btnAutoMailSearchCustomSet.IsEnabled = true;
                    }
                    else {
                        btnAutoMailSearchCustomSet.IsEnabled = false;
                    }
                }
            }

            // Sent on every path that reaches the end, including after a timeout that already sent
            // one close.
            Util.SendMessage(send_param, (uint)E_MESSAGE.CLOSE_WINODOW, (IntPtr)0, (IntPtr)0); // 여기 함수안에 처리

            Mouse.OverrideCursor = null;

            return ret;
        }

        /// <summary>
        /// 키워드 감시 권장 설정 받아오기
        /// </summary>
        private void GetSearchKeywordDataFromServer()
        {
            // Fetches the full keyword and reporter settings from the read endpoint, using the
            // same progress-window and wait pattern as SyncAutoSearchKeyword. It stamps no sync
            // date, raises no property notifications and returns nothing; failures show only as
            // lists left as they were or partly filled.
            Mouse.OverrideCursor = Cursors.Wait;

            RECT rt_window = new RECT();
            Util.GetWindowRect(new WindowInteropHelper(this).Handle, out rt_window);

            // Shared with SyncAutoSearchKeyword; the progress thread started here overwrites it
            // with this call's progress window handle.
            send_param = new IntPtr();

            Point cur_pt = new Point(this.ActualWidth / 2, this.ActualHeight / 2);

            // The same boxed-RECT lock object pattern: one reference shared by the lambda, the
            // window's Tag and the wait below.
            object lockobj = rt_window;
            Thread progressThread = new Thread(() =>
            {
                ProgressWindow win = null;

                win = new ProgressWindow(COUNTRY.NONE, "서버에서 설정 받아오는 중...", "");

                win.Left = (double)rt_window.Left + (cur_pt.X - win.Width / 2);
                win.Top = (double)rt_window.Top + (cur_pt.Y - win.Height / 2);
                win.WindowStartupLocation = WindowStartupLocation.Manual;

                win.Tag = lockobj;
                win.Show();
                send_param = new WindowInteropHelper(win).Handle;
                Util.SendMessage(send_param, (uint)E_MESSAGE.MOVE_WINODOW_CENTER, (IntPtr)0, (IntPtr)0);

                System.Windows.Threading.Dispatcher.Run();
            });
            progressThread.SetApartmentState(ApartmentState.STA);
            progressThread.Start();

            lock (lockobj)
            {
                // Waits up to 2000 ms for a pulse on lockobj; a timeout logs an error and sends a
                // close message, and the request still runs.
                if (!Monitor.Wait(lockobj, 2000))
                { // 제시간에 응답이 오지 않으면
                    Log4NetUtil.LogMessageToFile(LogLevel.Error, "Timeout Error");
                    Util.SendMessage(send_param, (uint)E_MESSAGE.CLOSE_WINODOW, (IntPtr)0, (IntPtr)0);
                }
            }

            string server_api = "https://api.service.example/sm5/read.keyword.emailPush";

            string postString = "smId=" + mainWindow.ui.strID + "&dummy=" + new Util().MakeGUID();
            // Same body shape as the sync call: the user id plus a per-call dummy value.
            string result_xml = si.GetHttpData(server_api, postString);
            if (result_xml != null && result_xml != "")
            {
                if (result_xml.IndexOf("<result:result>success</result:result>") != -1)
                {
                    // Unlike the sync method, the lists are created and cleared only after the
                    // success marker is seen. A failed or empty response leaves the previous
                    // contents in place.
                    if (listSearchKeyword == null)
                    {
                        listSearchKeyword = new List<AutoMailSearchKeyGroup>();
                    }
                    if (listSearchReporter == null)
                    {
                        listSearchReporter = new List<AutoMailSearchKeyGroup>();
                    }

                    listSearchKeyword.Clear();
                    listSearchReporter.Clear();

                    System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
                    doc.XmlResolver = null;
                    try
                    {
                        result_xml = XmlStringCheck(result_xml);

                        doc.LoadXml(result_xml);
                        // Same missing-smKeyword exit as the sync method, without a return value.
                        System.Xml.XmlNode smkeyword = doc.DocumentElement.SelectSingleNode("smKeyword");
                        if (smkeyword == null)
                        {
                            Util.SendMessage(send_param, (uint)E_MESSAGE.CLOSE_WINODOW, (IntPtr)0, (IntPtr)0);
                            Mouse.OverrideCursor = null;
                            return;
                        }

                        System.Xml.XmlNode xn_keyword = smkeyword.SelectSingleNode("keyword");
                        if (xn_keyword != null)
                        {
                            System.Xml.XmlNode xn_groups = xn_keyword.SelectSingleNode("groups");
                            if (xn_groups != null)
                            {
                                System.Xml.XmlNodeList xn_nl = xn_groups.SelectNodes("group");
                                if (xn_nl != null)
                                {
                                    foreach (System.Xml.XmlNode xn_group in xn_nl)
                                    {
                                        if (xn_group != null)
                                        {
                                            // Group-level sortOrder is a child element here, while
                                            // each keyword's sortOrder below is an attribute.
                                            System.Xml.XmlNode xn_sortOrder = xn_group.SelectSingleNode("sortOrder");
                                            int sortorder = int.Parse(xn_sortOrder.InnerText);

                                            string groupname = xn_group.SelectSingleNode("groupName").InnerText;
                                            AutoMailSearchKeyGroup amskg = new AutoMailSearchKeyGroup();
                                            amskg.sortOrder = sortorder;
                                            amskg.groupName = groupname;
                                            listSearchKeyword.Add(amskg);

                                            System.Xml.XmlNode xn_keywords = xn_group.SelectSingleNode("keywords");
                                            if (xn_keywords != null)
                                            {
                                                System.Xml.XmlNodeList xn_nl1 = xn_keywords.SelectNodes("keyword");
                                                if (xn_nl1 != null)
                                                {
                                                    foreach (System.Xml.XmlNode xn_keyword2 in xn_nl1)
                                                    {
                                                        if (xn_keyword2 != null)
                                                        {
                                                            AutoMailSearchKey amsk = new AutoMailSearchKey();
                                                            System.Xml.XmlNode xn_sortOrder1 = xn_keyword2.Attributes.GetNamedItem("sortOrder");
                                                            // A missing sortOrder attribute makes GetNamedItem
                                                            // return null, and reading InnerText then throws,
                                                            // which ends parsing through the catch.
                                                            amsk.sortOrder = int.Parse(xn_sortOrder1.InnerText);

                                                            System.Xml.XmlNode xn_customQ1 = xn_keyword2.SelectSingleNode("customQ");
                                                            amsk.customQ = bool.Parse(xn_customQ1.InnerText);

                                                            if (amsk.customQ == false)
                                                            {
                                                                // Plain keywords also carry a removal keyword and
                                                                // the operators for both. Each must be present, or
                                                                // InnerText on a null node throws.
                                                                System.Xml.XmlNode xn_keyword1 = xn_keyword2.SelectSingleNode("keyword");
                                                                amsk.keyword = xn_keyword1.InnerText;

                                                                System.Xml.XmlNode xn_rmkeyword1 = xn_keyword2.SelectSingleNode("rmKeyword");
                                                                amsk.rmKeyword = xn_rmkeyword1.InnerText;

                                                                System.Xml.XmlNode xn_keywordOpr1 = xn_keyword2.SelectSingleNode("keywordOpr");
                                                                amsk.keywordOpr = xn_keywordOpr1.InnerText;

                                                                System.Xml.XmlNode xn_rmkeywordOpr1 = xn_keyword2.SelectSingleNode("rmKeywordOpr");
                                                                amsk.rmKeywordOpr = xn_rmkeywordOpr1.InnerText;
                                                            }
                                                            else {
                                                                System.Xml.XmlNode xn_customKeyword = xn_keyword2.SelectSingleNode("customKeyword");
                                                                // The same marker-to-quote replacement as in the
                                                                // sync method.
                                                                amsk.customKeyword = xn_customKeyword.InnerText.Replace("▶\"◀", "\"");
                                                            }

                                                            // Every searchField child is appended in document
                                                            // order; zero fields leave listField empty.
                                                            foreach (System.Xml.XmlNode xn_field in xn_keyword2.SelectNodes("searchField"))
                                                            {
                                                                amsk.listField.Add(xn_field.InnerText);
                                                            }

                                                            System.Xml.XmlNode xn_morpMode = xn_keyword2.SelectSingleNode("morpMode");
                                                            // morpMode, removePartialAd, removePageAd and
                                                            // invalid are all required, and each goes through
                                                            // bool.Parse with the same True/False rule.
                                                            amsk.morpMode = bool.Parse(xn_morpMode.InnerText);

                                                            System.Xml.XmlNode xn_removePartialAd = xn_keyword2.SelectSingleNode("removePartialAd");
                                                            amsk.removePartialAd = bool.Parse(xn_removePartialAd.InnerText);

                                                            System.Xml.XmlNode xn_removePageAd = xn_keyword2.SelectSingleNode("removePageAd");
                                                            amsk.removePageAd = bool.Parse(xn_removePageAd.InnerText);

                                                            System.Xml.XmlNode xn_invalid = xn_keyword2.SelectSingleNode("invalid");
                                                            amsk.invalid = bool.Parse(xn_invalid.InnerText);

                                                            System.Xml.XmlNode xn_seq = xn_keyword2.SelectSingleNode("etc1");
                                                            amsk.seq = xn_seq.InnerText;

                                                            // 이미지 URL은 사용하지 않음
                                                            System.Xml.XmlNode xn_etc2 = xn_keyword2.SelectSingleNode("etc2");

                                                            System.Xml.XmlNode xn_etc3 = xn_keyword2.SelectSingleNode("etc3");
                                                            // etc3 sets the selected state, and etc1 above sets
                                                            // seq, as in the sync method.
                                                            amsk.selected = bool.Parse(xn_etc3.InnerText);

                                                            System.Xml.XmlNode xn_searchMedia = xn_keyword2.SelectSingleNode("searchMedia");
                                                            // searchMedia and each of its three media children
                                                            // are optional, and a missing one leaves that count
                                                            // and flag unset.
                                                            if (xn_searchMedia != null)
                                                            {
                                                                System.Xml.XmlNode xn_paperMedia = xn_searchMedia.SelectSingleNode("paperMedia");
                                                                if (xn_paperMedia != null)
                                                                {
                                                                    System.Xml.XmlNodeList xn_nl4 = xn_paperMedia.SelectNodes("mdOid");
                                                                    // The count is the number of mdOid children; a
                                                                    // paperMedia with three mdOid elements gives
                                                                    // count_paper 3.
                                                                    amsk.count_paper = xn_nl4.Count;

                                                                    System.Xml.XmlNode xn_disable_pap = xn_paperMedia.Attributes.GetNamedItem("disable");
                                                                    // The disable flag is an attribute read through
                                                                    // Value; a missing attribute makes GetNamedItem
                                                                    // return null and ends parsing through the catch.
                                                                    amsk.disable_paper = bool.Parse(xn_disable_pap.Value);
                                                                }

                                                                System.Xml.XmlNode xn_onlineMedia = xn_searchMedia.SelectSingleNode("onlineMedia");
                                                                if (xn_onlineMedia != null)
                                                                {
                                                                    System.Xml.XmlNodeList xn_nl4 = xn_onlineMedia.SelectNodes("mdOid");
                                                                    amsk.count_online = xn_nl4.Count;

                                                                    System.Xml.XmlNode xn_disable_online = xn_onlineMedia.Attributes.GetNamedItem("disable");
                                                                    amsk.disable_online = bool.Parse(xn_disable_online.Value);
                                                                }

                                                                System.Xml.XmlNode xn_broadMedia = xn_searchMedia.SelectSingleNode("broadMedia");
                                                                if (xn_broadMedia != null)
                                                                {
                                                                    System.Xml.XmlNodeList xn_nl4 = xn_broadMedia.SelectNodes("mdOid");
                                                                    // broadMedia fills count_board and disable_broad
                                                                    // under those names.
                                                                    amsk.count_board = xn_nl4.Count;
                                                                    System.Xml.XmlNode xn_disable_board = xn_broadMedia.Attributes.GetNamedItem("disable");
                                                                    amsk.disable_broad = bool.Parse(xn_disable_board.Value);
                                                                }
                                                            }

                                                            amsk.Parent = amskg;
                                                            amskg.listAutoMailSearchKey.Add(amsk);
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }

                        System.Xml.XmlNode xn_reporter = smkeyword.SelectSingleNode("reporter");
                        if (xn_reporter != null)
                        {
                            System.Xml.XmlNode xn_groups = xn_reporter.SelectSingleNode("groups");
                            if (xn_groups != null)
                            {
                                System.Xml.XmlNodeList xn_nl = xn_groups.SelectNodes("group");
                                if (xn_nl != null)
                                {
                                    foreach (System.Xml.XmlNode xn_group in xn_nl)
                                    {
                                        if (xn_group != null)
                                        {
                                            // Reporter groups also carry a group-level sortOrder
                                            // child, parsed the same way as keyword groups.
                                            System.Xml.XmlNode xn_sortOrder = xn_group.SelectSingleNode("sortOrder");
                                            int sortorder = int.Parse(xn_sortOrder.InnerText);

                                            string groupname = xn_group.SelectSingleNode("groupName").InnerText;
                                            AutoMailSearchKeyGroup amskg = new AutoMailSearchKeyGroup();
                                            amskg.sortOrder = sortorder;
                                            amskg.groupName = groupname;
                                            listSearchReporter.Add(amskg);

                                            System.Xml.XmlNode xn_keywords = xn_group.SelectSingleNode("keywords");
                                            if (xn_keywords != null)
                                            {
                                                System.Xml.XmlNodeList xn_nl1 = xn_keywords.SelectNodes("keyword");
                                                if (xn_nl1 != null)
                                                {
                                                    foreach (System.Xml.XmlNode xn_keyword2 in xn_nl1)
                                                    {
                                                        if (xn_keyword2 != null)
                                                        {
                                                            AutoMailSearchKey amsk = new AutoMailSearchKey();
                                                            // Set to false first, then overwritten from the
                                                            // customQ element below; a missing element ends
                                                            // parsing through the catch.
                                                            amsk.customQ = false;

                                                            System.Xml.XmlNode xn_sortOrder2 = xn_keyword2.Attributes.GetNamedItem("sortOrder");
                                                            amsk.sortOrder = int.Parse(xn_sortOrder2.InnerText);

                                                            System.Xml.XmlNode xn_keyword1 = xn_keyword2.SelectSingleNode("keyword");
                                                            amsk.keyword = xn_keyword1.InnerText;

                                                            System.Xml.XmlNode xn_keywordOpr = xn_keyword2.SelectSingleNode("keywordOpr");
                                                            amsk.keywordOpr = xn_keywordOpr.InnerText;

                                                            // Reporter entries always search only the reporter
                                                            // field, since no searchField children are read for
                                                            // them.
                                                            amsk.listField.Add("reporter");

                                                            System.Xml.XmlNode xn_customQ1 = xn_keyword2.SelectSingleNode("customQ");
                                                            amsk.customQ = bool.Parse(xn_customQ1.InnerText);

                                                            System.Xml.XmlNode xn_morpMode = xn_keyword2.SelectSingleNode("morpMode");
                                                            amsk.morpMode = bool.Parse(xn_morpMode.InnerText);

                                                            System.Xml.XmlNode xn_removePartialAd = xn_keyword2.SelectSingleNode("removePartialAd");
                                                            System.Xml.XmlNode xn_removePageAd = xn_keyword2.SelectSingleNode("removePageAd");

                                                            System.Xml.XmlNode xn_invalid = xn_keyword2.SelectSingleNode("invalid");
                                                            // Of the flag elements, only morpMode and invalid
                                                            // are stored for reporter entries.
                                                            amsk.invalid = bool.Parse(xn_invalid.InnerText);

                                                            System.Xml.XmlNode xn_seq = xn_keyword2.SelectSingleNode("etc1");
                                                            amsk.seq = xn_seq.InnerText;

                                                            // 이미지 URL은 사용하지 않음 
                                                            System.Xml.XmlNode xn_etc2 = xn_keyword2.SelectSingleNode("etc2");

                                                            System.Xml.XmlNode xn_etc3 = xn_keyword2.SelectSingleNode("etc3");
                                                            amsk.selected = bool.Parse(xn_etc3.InnerText);

                                                            // Media counts and disable flags follow the same
                                                            // optional-element rules as the keyword entries.
                                                            System.Xml.XmlNode xn_searchMedia = xn_keyword2.SelectSingleNode("searchMedia");
                                                            if (xn_searchMedia != null)
                                                            {
                                                                System.Xml.XmlNode xn_paperMedia = xn_searchMedia.SelectSingleNode("paperMedia");
                                                                if (xn_paperMedia != null)
                                                                {
                                                                    System.Xml.XmlNodeList xn_nl4 = xn_paperMedia.SelectNodes("mdOid");
                                                                    amsk.count_paper = xn_nl4.Count;

                                                                    System.Xml.XmlNode xn_disable_pap = xn_paperMedia.Attributes.GetNamedItem("disable");
                                                                    amsk.disable_paper = bool.Parse(xn_disable_pap.Value);
                                                                }

                                                                System.Xml.XmlNode xn_onlineMedia = xn_searchMedia.SelectSingleNode("onlineMedia");
                                                                if (xn_onlineMedia != null)
                                                                {
                                                                    System.Xml.XmlNodeList xn_nl4 = xn_onlineMedia.SelectNodes("mdOid");
                                                                    amsk.count_online = xn_nl4.Count;

                                                                    System.Xml.XmlNode xn_disable_online = xn_onlineMedia.Attributes.GetNamedItem("disable");
                                                                    amsk.disable_online = bool.Parse(xn_disable_online.Value);
                                                                }

                                                                System.Xml.XmlNode xn_broadMedia = xn_searchMedia.SelectSingleNode("broadMedia");
                                                                if (xn_broadMedia != null)
                                                                {
                                                                    System.Xml.XmlNodeList xn_nl4 = xn_broadMedia.SelectNodes("mdOid");
                                                                    amsk.count_board = xn_nl4.Count;
                                                                    System.Xml.XmlNode xn_disable_board = xn_broadMedia.Attributes.GetNamedItem("disable");
                                                                    amsk.disable_broad = bool.Parse(xn_disable_board.Value);
                                                                }
                                                            }

                                                            // Linked to its group the same way as keyword
                                                            // entries.
                                                            amsk.Parent = amskg;
                                                            amskg.listAutoMailSearchKey.Add(amsk);
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        // Only the message is traced; lists keep whatever groups and keys were
                        // added before the exception.
                        System.Diagnostics.Trace.WriteLine(e.Message);
                    }
                }
            }

            // Closes the progress window on every path that reaches the end, even when the
            // response was empty or lacked the success marker.
            Util.SendMessage(send_param, (uint)E_MESSAGE.CLOSE_WINODOW, (IntPtr)0, (IntPtr)0); // 여기 함수안에 처리

            // Restores the normal cursor.
            Mouse.OverrideCursor = null;
        }
    }
}
