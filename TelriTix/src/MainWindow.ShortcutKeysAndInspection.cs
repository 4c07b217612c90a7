/*
 * Handles the main window's keyboard shortcuts, sets resize cursors over the layout splitters, and
 * runs the paper inspection and article repair actions. Window_PreviewKeyDown reads the held
 * modifiers and checks which scrap editor is visible, then hands each shortcut to editor, scrap
 * page or page navigation calls. It also records held Shift and Ctrl in two flags, which
 * Window_PreviewKeyUp clears. Inspection mode keeps a list of checked page serials,
 * listInspectionPageSerials: the mode toggle adds to it, and SendInspectionData uploads it and
 * clears it once the server answers ok. The repair methods show a wait cursor, loading window or
 * progress window while the server work runs, then report the outcome in a message box.
 */
using Microsoft.Web.WebView2.Core;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Net.NetworkInformation;
using System.Runtime.ConstrainedExecution;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Threading;


namespace TelriTix
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        #region 단축키 관련..
        /// <summary>
        /// Runs as a preview event, so it sees keys before the focused child controls do. The
        /// modifier checks below read Keyboard.Modifiers, which is the live keyboard state, not the
        /// two flags set here.
        /// </summary>
        private void Window_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // The flag stays true from this down event until the matching up event in
            // Window_PreviewKeyUp.
            if (e.Key == Key.LeftShift || e.Key == Key.RightShift)
            {
                this.bKeyDownShift = true;
            }

            if (e.Key == Key.LeftCtrl || e.Key == Key.RightCtrl)
            {
                this.bKeyDownCtrl = true;
            }

            // Editing shortcuts act only while the single or multi page scrap editor is visible.
            // In other views, Ctrl with these letters reaches only the plain-key switch at the
            // end, which has no letter cases.
            if ((Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control)
            {
                if (FennevelSingleEditor.IsVisible || FennevelMultiEditor.IsVisible)
                {
                    switch (e.Key)
                    {
                        case Key.Z:
                            {
                                // Logs an action code chosen by which editor is visible, then
                                // undoes the last work on the current scrap page. Ctrl+C below
                                // copies without writing any action log.
                                if (FennevelSingleEditor.IsVisible)
                                    Log4NetUtil.ActionLogWriteToFile("E-026-K-0001");
                                else if (FennevelMultiEditor.IsVisible)
                                    Log4NetUtil.ActionLogWriteToFile("E-033-K-0001");
                                ScrapWorkUtil.Undo_CurScrapPageWork();
                            }
                            break;
                        case Key.Y:
                            {
                                if (FennevelSingleEditor.IsVisible)
                                    Log4NetUtil.ActionLogWriteToFile("E-026-K-0002");
                                else if (FennevelMultiEditor.IsVisible)
                                    Log4NetUtil.ActionLogWriteToFile("E-033-K-0002");
                                ScrapWorkUtil.Redo_CurScrapPageWork();
                            }
                            break;
                        case Key.C:                       
                            {
                                this.CopySelectedFennevelArticle();
                            }                            
                            break;
                        case Key.X:
                            {
                                if (FennevelSingleEditor.IsVisible)
                                    Log4NetUtil.ActionLogWriteToFile("E-026-K-0003");
                                else if (FennevelMultiEditor.IsVisible)
                                    Log4NetUtil.ActionLogWriteToFile("E-033-K-0003");
                                this.CropSelectedFennevelArticle();
                            }                            
                            break;
                        case Key.V:
                            {
                                if (FennevelSingleEditor.IsVisible)
                                    Log4NetUtil.ActionLogWriteToFile("E-026-K-0004");
                                else if (FennevelMultiEditor.IsVisible)
                                    Log4NetUtil.ActionLogWriteToFile("E-033-K-0004");
                                this.PasteSelectedFennevelArticle();
                            }
                            break;
                        // Ctrl+S and Ctrl+T write no action log and behave the same in both
                        // editors. Ctrl+T rotates the pages held in
                        // ScrapPageUtil.CurrentEditPage_SelectedPages.
                        case Key.S:
                            {
                                this.SaveScrapPageToFile();
                            }
                            break;
                        case Key.T:
                            {
                                ScrapPageUtil.RotateScrapPages(ScrapPageUtil.CurrentEditPage_SelectedPages);
                            }
                            break;
                        case Key.P:
                            {
                                // <--- 신문기사정보에 등록된 데이터와 스크랩편집에 등록된 기사내용이 다를 경우 확인 추가
                                if (setting.EnablePaperArticleUpdateCheck)
                                {
                                    // A non-empty string from CheckPaperArticleUpdated means the
                                    // stored paper article and the scrap copy differ. An empty
                                    // string lets printing go ahead without asking.
                                    string szAttMsg = scrapData.CheckPaperArticleUpdated(2);
                                    if (szAttMsg != "")
                                    {
                                        MessageBoxResult msgResut = CustomMessageBox.Show(szAttMsg, Default.MESSAGEBOX_HEADER, MessageBoxButton.YesNo, MessageBoxImage.Warning, true);
                                        // Any answer other than No, including Yes, returns here
                                        // without printing. Only No carries on to the print
                                        // dialog.
                                        if (msgResut != MessageBoxResult.No)
                                            return;
                                    }
                                }
                                // --->
                                int nPrintPage = -1;
                                // In the single editor the dialog gets the current edit page's
                                // index, parsed as an integer. In the multi editor nPrintPage
                                // keeps its value of -1, and the branch only writes the log entry.
                                if (FennevelSingleEditor.IsVisible)
                                {
                                    Log4NetUtil.ActionLogWriteToFile("E-026-K-0086");
                                    nPrintPage = (Int32.Parse(ScrapPageUtil.CurrentEditPage.index));
                                }
                                else if (FennevelMultiEditor.IsVisible)
                                {
                                    Log4NetUtil.ActionLogWriteToFile("E-033-K-0079");
                                }
                                // The dialog is modal and owned by this window, so key handling
                                // waits until it closes.
                                CustomizePrintDialog cpd = new CustomizePrintDialog(this, nPrintPage);
                                cpd.Owner = this;
                                cpd.ShowDialog();
                            }
                            break;
                        // Ctrl+D deletes only in the single editor; in the multi editor this key
                        // does nothing here.
                        case Key.D:
                            {
                                // 20.11.18 - 스크랩 아티클 삭제 추가
                                if (FennevelSingleEditor.IsVisible)
                                    this.FennevelSingleEditor.ScrapEditPageDelete();
                            }
                            break;
                        case Key.G:
                            {
                                // Grouping needs at least two selected articles, so with zero or
                                // one selected the key does nothing. The first article's parent
                                // article and scrap page are the references that every other
                                // selected article is compared with.
                                ObservableCollection<FennevelArticle> dlist = ScrapPageUtil.colSelectedFennevelArticles;
                                if (dlist.Count > 1)
                                {
                                    Article AR = dlist[0].ParentArticle;
                                    ScrapPage SP = dlist[0].ParentScrapPage;

                                    bool bAllOriginalArticle = true;
                                    bool bSameScrapPage = true;
                                    // Stops at the first article from a different scrap page, and
                                    // goes on past a different parent article so that every page is
                                    // checked. Grouping runs only when every article is on the same
                                    // page. The info-on-top question is asked only when all share one
                                    // original or crop-paper parent article.
                                    foreach (FennevelArticle da in dlist)
                                    {
                                        if (SP != da.ParentScrapPage)
                                        {
                                            bSameScrapPage = false;
                                            break;
                                        }

                                        if (AR != da.ParentArticle)
                                        {
                                            bAllOriginalArticle = false;
                                            continue;
                                        }

                                        if (da.ParentArticle.nArticleMode != ArticleMode.PaperArticle && da.ParentArticle.nArticleMode != ArticleMode.CropPaperArticle)
                                        {
                                            bAllOriginalArticle = false;
                                            continue;
                                        }

                                        AR = da.ParentArticle;
                                    }

                                    // Example: three selected articles sit on one page, the first
                                    // two cut from the same paper article and the third from
                                    // another. This leaves bSameScrapPage true and
                                    // bAllOriginalArticle false, so the three are grouped without
                                    // asking and without the info shown on top.
                                    if (bSameScrapPage)
                                    {
                                        if (bAllOriginalArticle)
                                        {
                                            // Yes groups the articles with the parent article's
                                            // info shown on top and the sub-articles' info
                                            // removed; No groups them without that.
                                            if (CustomMessageBox.Show("묶인 기사의 기사 정보를 상단에 표시하시겠습니까?\n(하위 기사의 기사 정보 표시는 제거됩니다.)", Default.MESSAGEBOX_HEADER, MessageBoxButton.YesNo, true) == MessageBoxResult.Yes)
                                            {
                                                ScrapPageUtil.GroupingFennevelArticle(dlist, true);
                                            }
                                            else
                                            {
                                                ScrapPageUtil.GroupingFennevelArticle(dlist, false);
                                            }
                                        }
                                        else
                                        {
                                            ScrapPageUtil.GroupingFennevelArticle(dlist, false);
                                        }
                                    }
                                }
                            }
                            break;
                    }
                }
            }

            // While Alt is held, WPF reports Key.System in e.Key and puts the real key in
            // e.SystemKey, which is why this switch reads SystemKey.
            if ((Keyboard.Modifiers & ModifierKeys.Alt) == ModifierKeys.Alt)
            {
                if (FennevelSingleEditor.IsVisible || FennevelMultiEditor.IsVisible)
                {
                    switch (e.SystemKey)
                    {
                        case Key.E:
                            {
                                ScrapPageUtil.OpenExtendedArticleEditWindow();
                            }
                            break;
                        case Key.T:
                            {
                                // Adds a text box holding the fixed prompt text to the current
                                // page, passing fixed values for the other arguments.
                                ScrapPageUtil.AddTextBoxOnCurrentPage("내용을 입력해주세요.", "", 0, false, false, false);
                            }
                            break;
                        case Key.I:
                            {
                                ScrapPageUtil.AddImageArticleOnCurrentPage();
                            }
                            break;
                        case Key.H:
                            {
                                // Alt+H passes false and Alt+S passes true to the same call, which
                                // hides or shows the info of the selected articles.
                                ScrapPageUtil.SelectedFennevelArticles_ArticleInfoShowHide(false);
                            }
                            break;
                        case Key.S:
                            {
                                ScrapPageUtil.SelectedFennevelArticles_ArticleInfoShowHide(true);
                            }
                            break;
                
                    }
                    
                }
            }

            // Ctrl+Q works only in the single editor and is checked apart from the shared Ctrl
            // switch above. The null argument is passed straight to NArrangeAllArticleOnPage.
            if ((Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control)
            {
                if (FennevelSingleEditor.IsVisible )
                {
                    if(e.Key == Key.Q)
                        ScrapPageUtil.NArrangeAllArticleOnPage(null);
                }
            }
            
            // These keys are checked after the modifier switches and whatever modifiers are held,
            // so for example Ctrl+PageUp still changes the page.
            switch (e.Key)
            {
                // In the newspaper view the page keys move between paper pages. In scrap edit mode
                // they move between the single editor's edit pages, and in any other case they do
                // nothing.
                case Key.Prior:     //page up 키
                    {
                        if (this.nMode == ViewMode.NewspaperView)
                        {
                            GoPrevPage();
                        }
                        else if (nMode == ViewMode.ScrapEditMode && FennevelSingleEditor.IsVisible)
                        {
                            this.FennevelSingleEditor.LoadPrevPage(true);
                        }
                    }
                    break;
                case Key.Next:     //page down 키
                    {
                        if (this.nMode == ViewMode.NewspaperView)
                        {
                            GoNextPage();
                        }
                        else if (nMode == ViewMode.ScrapEditMode && FennevelSingleEditor.IsVisible)
                        {
                            this.FennevelSingleEditor.LoadNextPage(true);
                        }
                    }
                    break;
                case Key.Home:       //home 키
                    {
                        if (this.nMode == ViewMode.NewspaperView)
                        {
                            GoFirstPage();
                        }
                        else if (nMode == ViewMode.ScrapEditMode && FennevelSingleEditor.IsVisible)
                        {
                            // Home selects the first edit tab. Any error from setting the index is
                            // traced and otherwise ignored.
                            try { FennevelSingleEditor.SingleEidtTap.SelectedIndex = 0; }
                            catch (Exception ex)
                            { Trace.WriteLine(ex.ToString()); }                            
                        }
                    }
                    break;
                case Key.End :      //end 키
                    {
                        if (this.nMode == ViewMode.NewspaperView)
                        {
                            GoEndPage();
                        }
                        else if (nMode == ViewMode.ScrapEditMode && FennevelSingleEditor.IsVisible)
                        {
                            // With no tabs, Count - 1 is -1, which clears the tab selection
                            // instead of choosing one.
                            try { FennevelSingleEditor.SingleEidtTap.SelectedIndex = FennevelSingleEditor.SingleEidtTap.Items.Count - 1; }
                            catch (Exception ex)
                            { Trace.WriteLine(ex.ToString()); }
                        }
                    }
                    break;
                case Key.D0:
                case Key.D1:
                case Key.D2:
                case Key.D3:
                case Key.D4:
                case Key.D5:
                case Key.D6:
                case Key.D7:
                case Key.D8:
                case Key.D9:
                    {
                        if ((Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control)
                        {
                            // A digit key becomes a tab number through its virtual key offset from
                            // D0. D1 gives 1 and selects index 0, D9 gives 9, and D0 gives 0,
                            // which is turned into 10 for the tenth tab.
                            int nKey = KeyInterop.VirtualKeyFromKey(e.Key) - KeyInterop.VirtualKeyFromKey(Key.D0);
                            if (nKey == 0)
                                nKey = 10;
                            // A number larger than the tab count is ignored, so Ctrl+0 needs at
                            // least ten scrap group tabs.
                            if (this.ScrapGroupTab.Items.Count >= nKey)
                            {
                                this.ScrapGroupTab.SelectedIndex = nKey - 1;
                            }
                        }

                    }
                    break;
                case Key.Return:
                    {
                        // Enter starts a keyword search from the keyword box or a custom query
                        // search from the advanced search box, both using the N-gram setting.
                        // Marking the event handled stops the normal key-down event from reaching
                        // the focused box.
                        if ((cbSearchKeywords.IsKeyboardFocusWithin) || (tb_advanceSearch.IsKeyboardFocusWithin))
                        {
                            if (cbSearchKeywords.IsKeyboardFocusWithin) {
                                this.SearchStart(setting.bSearchNGramUseEnable);
                            } else {
                                this.SearchCustomQueryStart(setting.bSearchNGramUseEnable);
                            }

                            e.Handled = true;
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Clears the held-key flags when the matching key is released, then passes the event on to
        /// the window's OnKeyUp.
        /// </summary>
        private void Window_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.LeftShift || e.Key == Key.RightShift)
            {
                this.bKeyDownShift = false;
            }

            if (e.Key == Key.LeftCtrl || e.Key == Key.RightCtrl)
            {
                this.bKeyDownCtrl = false;
            }

            base.OnKeyUp(e);
        }
        #endregion

        #region 레이아웃 관련 함수  

        #region ----- [스크랩편집] 뷰 레이아웃 관련 함수 -----
        /// <summary>
        /// Each splitter below has an enter and leave pair. Enter sets an application-wide override
        /// cursor, SizeWE on left and right splitters and SizeNS on bottom ones, and leave sets it
        /// back to null.
        /// </summary>
        private void gsScrapEditLeft_MouseEnter(object sender, MouseEventArgs e)
        {
            Mouse.OverrideCursor = System.Windows.Input.Cursors.SizeWE;
        }

        private void gsScrapEditLeft_MouseLeave(object sender, MouseEventArgs e)
        {
            // Mouse.OverrideCursor applies to every element, so the resize cursor stays over all
            // controls until this reset.
            Mouse.OverrideCursor = null;
        }

        private void ScrapListSplitter_MouseEnter(object sender, MouseEventArgs e)
        {
            Mouse.OverrideCursor = System.Windows.Input.Cursors.SizeWE;
        }

        private void ScrapListSplitter_MouseLeave(object sender, MouseEventArgs e)
        {
            Mouse.OverrideCursor = null;
        }
        #endregion

        #region ----- [긴급지면로딩] 뷰 레이아웃 관련 함수 -----

        /// <summary>
        /// The same enter and leave cursor pattern repeats for this view's bottom and right
        /// splitters.
        /// </summary>
        private void gsScrapPaperBottom_MouseEnter(object sender, MouseEventArgs e)
        {
            Mouse.OverrideCursor = System.Windows.Input.Cursors.SizeNS;
        }

        private void gsScrapPaperBottom_MouseLeave(object sender, MouseEventArgs e)
        {
            Mouse.OverrideCursor = null;
        }

        private void gsScrapPaperRight_MouseEnter(object sender, MouseEventArgs e)
        {
            Mouse.OverrideCursor = System.Windows.Input.Cursors.SizeWE;
        }

        private void gsScrapPaperRight_MouseLeave(object sender, MouseEventArgs e)
        {
            Mouse.OverrideCursor = null;
        }

        private void ScrapEditViewBottomSplitter_MouseEnter(object sender, MouseEventArgs e)
        {
            Mouse.OverrideCursor = System.Windows.Input.Cursors.SizeNS;
        }

        private void ScrapEditViewBottomSplitter_MouseLeave(object sender, MouseEventArgs e)
        {
            Mouse.OverrideCursor = null;
        }

        private void ScrapEditViewRightSplitter_MouseEnter(object sender, MouseEventArgs e)
        {
            Mouse.OverrideCursor = System.Windows.Input.Cursors.SizeWE;
        }

        private void ScrapEditViewRightSplitter_MouseLeave(object sender, MouseEventArgs e)
        {
            Mouse.OverrideCursor = null;
        }
        #endregion

        #region ----- [지면보기] 뷰 레이아웃 관련 함수 -----
        /// <summary>
        /// The paper view splitters follow the same pattern, with its left panel splitter also
        /// using SizeWE.
        /// </summary>
        private void gsPaperViewBottom_MouseEnter(object sender, MouseEventArgs e)
        {
            Mouse.OverrideCursor = System.Windows.Input.Cursors.SizeNS;
        }

        private void gsPaperViewBottom_MouseLeave(object sender, MouseEventArgs e)
        {
            Mouse.OverrideCursor = null;
        }

        private void gsPaperViewRight_MouseEnter(object sender, MouseEventArgs e)
        {
            Mouse.OverrideCursor = System.Windows.Input.Cursors.SizeWE;
        }

        private void gsPaperViewRight_MouseLeave(object sender, MouseEventArgs e)
        {
            Mouse.OverrideCursor = null;
        }

        private void NewspaperViewBottomSplitter_MouseEnter(object sender, MouseEventArgs e)
        {
            Mouse.OverrideCursor = System.Windows.Input.Cursors.SizeNS;
        }

        private void NewspaperViewBottomSplitter_MouseLeave(object sender, MouseEventArgs e)
        {
            Mouse.OverrideCursor = null;
        }

        private void NewspaperViewRightSplitter_MouseEnter(object sender, MouseEventArgs e)
        {
            Mouse.OverrideCursor = System.Windows.Input.Cursors.SizeWE;
        }

        private void NewspaperViewRightSplitter_MouseLeave(object sender, MouseEventArgs e)
        {
            Mouse.OverrideCursor = null;
        }

        private void gsPaperViewLeftPanel_MouseEnter(object sender, MouseEventArgs e)
        {
            Mouse.OverrideCursor = System.Windows.Input.Cursors.SizeWE;
        }

        private void gsPaperViewLeftPanel_MouseLeave(object sender, MouseEventArgs e)
        {
            Mouse.OverrideCursor = null;
        }
        #endregion

        #region ----- [검색] 뷰 레이아웃 관련 함수-----

        /// <summary>
        /// The search view splitters follow the same pattern.
        /// </summary>
        private void gsSearchBottom_MouseEnter(object sender, MouseEventArgs e)
        {
            Mouse.OverrideCursor = System.Windows.Input.Cursors.SizeNS;
        }

        private void gsSearchBottom_MouseLeave(object sender, MouseEventArgs e)
        {
            Mouse.OverrideCursor = null;
        }

        private void gsSearchRight_MouseEnter(object sender, MouseEventArgs e)
        {
            Mouse.OverrideCursor = System.Windows.Input.Cursors.SizeWE;
        }

        private void gsSearchRight_MouseLeave(object sender, MouseEventArgs e)
        {
            Mouse.OverrideCursor = null;
        }

        private void SearchViewBottomSplitter_MouseEnter(object sender, MouseEventArgs e)
        {
            Mouse.OverrideCursor = System.Windows.Input.Cursors.SizeNS;
        }

        private void SearchViewBottomSplitter_MouseLeave(object sender, MouseEventArgs e)
        {
            Mouse.OverrideCursor = null;
        }

        private void SearchViewRightSplitter_MouseEnter(object sender, MouseEventArgs e)
        {
            Mouse.OverrideCursor = System.Windows.Input.Cursors.SizeWE;
        }

        private void SearchViewRightSplitter_MouseLeave(object sender, MouseEventArgs e)
        {
            Mouse.OverrideCursor = null;
        }

        private void gsSearchLeftPanel_MouseEnter(object sender, MouseEventArgs e)
        {
            Mouse.OverrideCursor = System.Windows.Input.Cursors.SizeWE;
        }

        private void gsSearchLeftPanel_MouseLeave(object sender, MouseEventArgs e)
        {
            Mouse.OverrideCursor = null;
        }
        #endregion
        #endregion

        /// <summary>
        /// Runs its server work inside the loading window's Loaded handler, so the work starts only
        /// after the modal window is showing. ShowDialog returns once that handler closes the
        /// window. The catch covers errors raised while creating and showing the window.
        /// </summary>
        public void GetArticlesAndSetContentsData()
        {            
            LoadingWindow loading = new LoadingWindow("기사내용 정리중..", "");
            loading.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            loading.Owner = this;
            try
            {
                bool success = false;
                loading.Loaded += async (s, args) => {
                    string script = "http://service.example/server/areaCheck.php";
                    string query = "id=" + ui.strPremiumID;
                    // The reply is trimmed at both ends, stripped of brackets, double quotes and
                    // spaces, then split on commas with empty entries dropped. Example: a reply of
                    // ["A", "B"] becomes A,B and yields the entries A and B.
                    string res = await this.si.GetHttpDataAsync(script, query, 1, false, 0);
                    res = res.Trim();
                    res = res.Replace("[", "");
                    res = res.Replace("]", "");
                    res = res.Replace("\"", "");
                    res = res.Replace(" ", "");

                    var arr = res.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                    Collection<Article> colArticle = new Collection<Article>();
                    foreach (string str in arr)
                    {
                        // Only entries of exactly 18 characters are used as article serials; any
                        // other entry is skipped.
                        if(str.Length == 18)
                        {
                            Article ar = new Article(si, this);
                            ar.strSerial = str;
                            // Articles whose server data fails to load are skipped and not
                            // uploaded.
                            if (await ar.GetPaperArticlesDataFromServer_V2(false))
                            {
                                colArticle.Add(ar);
                                try
                                {
                                    // The upload body is the serial, a CRLF line break and the
                                    // article contents, trimmed at both ends. With empty contents
                                    // the body is just the serial.
                                    string txt_raw = ar.strSerial + "\r\n";
                                    txt_raw += ar.strContents;
                                    txt_raw = txt_raw.Trim();
                                    // Each article is written to its own temp file named by a new
                                    // GUID.
                                    string saveFile = $"{li.strTempPath}{Path.DirectorySeparatorChar}{new Util().MakeGUID()}";
                                    File.Delete(saveFile);
                                    File.WriteAllText(saveFile, txt_raw);
                                    if (File.Exists(saveFile))
                                    {
                                        script = "http://service.example/server/areaUpdate.php";
                                        query = "";
                                        res = this.si.UploadFile(script, query, saveFile, "update", "application/octet-stream", "", null, false);
                                        // success turns true on the first upload whose reply
                                        // contains SUCCESS and never turns back. One good upload
                                        // among many failures therefore still reports success.
                                        if (res.IndexOf("SUCCESS") > -1)
                                            success = true;
                                        else
                                            System.Diagnostics.Trace.WriteLine(res);
                                    }
                                    // Pauses the current thread ten milliseconds before moving on
                                    // to the next serial.
                                    System.Threading.Thread.Sleep(10);
                                }
                                catch(Exception e)
                                {
                                    System.Diagnostics.Trace.WriteLine(e.Message);
                                }
                            }
                        }
                    }

                    // Closing the loading window ends its ShowDialog call before the result
                    // message appears.
                    loading.Close();
                    if (success) CustomMessageBox.Show("뷰어등록한 기사의 누락된 기사내용 수정 성공", true);
                    else CustomMessageBox.Show("뷰어등록한 기사의 누락된 기사네용 수정 실패", "경고", MessageBoxButton.OK, MessageBoxImage.Warning, true);
                };                
                loading.ShowDialog();
            }
            catch(Exception ex)
            {
                System.Diagnostics.Trace.WriteLine(ex.Message);
                if (loading != null) { loading.Close(); loading = null; }
            }
        }

        #region "private void btnTemp_Click()
        private void btnTemp_Click(object sender, RoutedEventArgs e)
        {
            GetArticlesAndSetContentsData();
        }
        #endregion

        /// <summary>
        /// Toggles inspection mode and switches the button label between its two texts.
        /// </summary>
        private void btnPaperInspectionModeOn_Click(object sender, RoutedEventArgs e)
        {
            if (IsInspectionModeOn == false)
            {
                btnPaperInspectionModeOn.Content = "검수모드 비활성화";
                this.IsInspectionModeOn = true;
                // A width of 70 star units sizes the inspection column in proportion to the grid's
                // other star columns. Setting it to 0 star below hides the column when the mode
                // turns off.
                PaperViewInspectionColumn.Width = new GridLength(70, GridUnitType.Star);

                if (CurrentViewPage != null)
                {
                    // A page is recorded as inspected only once, and never for the paper code
                    // excluded here. Recording it restarts the background download of each of its
                    // articles, with bLoop set and bDownSate cleared first.
                    if (!listInspectionPageSerials.Contains(CurrentViewPage.strSerial) && (CurPaperCode != "1111"))
                    {
                        listInspectionPageSerials.Add(CurrentViewPage.strSerial);
                        foreach (Article ar in CurrentViewPage.colArticle)
                        {
                            ar.bLoop = true;
                            ar.bDownSate = false;
                            ar.DownloadArticleFileInBackground();
                        }
                    }
                }
            }
            else {
                btnPaperInspectionModeOn.Content = "검수모드 활성화";
                this.IsInspectionModeOn = false;

                PaperViewInspectionColumn.Width = new GridLength(0, GridUnitType.Star);
            }
        }

        /// <summary>
        /// Sends the serials of the inspected pages of the current medium to the past database
        /// server. Pages not yet inspected are listed for the user to confirm first. Pages whose
        /// names contain either of the two listed markers count as inspected without being viewed.
        /// </summary>
        public void SendInspectionData()
        {
            if (CurPaperCode == "1111") return;
            try
            {
                List<Page> lstNGage = new List<Page>();
                // Walks the medium that CurrentViewPage belongs to. If CurrentViewPage is null
                // this access throws, and the catch shows the failure message.
                foreach (Page p in CurrentViewPage.Parent_medium.colPage)
                {
                    bool found = false;
                    foreach (string s in listInspectionPageSerials)
                    {
                        if (s == p.strSerial)
                        {
                            found = true;
                            break;
                        }
                    }

                    if (found == false)
                    {
                        // Such pages are added to the inspected list so that they are uploaded
                        // too.
                        if (p.strName.Contains("통판") || p.strName.Contains("누락"))
                        {
                            if (!listInspectionPageSerials.Contains(p.strSerial))
                                listInspectionPageSerials.Add(p.strSerial);
                            continue;
                        }
                        lstNGage.Add(p);
                    }
                }

                if (lstNGage.Count > 0)
                {
                    String resultLocalNgage = "";
                    foreach (Page p in lstNGage)
                    {
                        resultLocalNgage = resultLocalNgage + p.strName + " ";
                    }
                    resultLocalNgage += "이 확인되지 않았습니다.\r\n검수정보를 전송하시겠습니까?";
                    // Any answer other than Yes cancels the send and leaves the list unchanged.
                    if (MessageBoxResult.Yes != CustomMessageBox.Show(resultLocalNgage, Default.MESSAGEBOX_HEADER, MessageBoxButton.YesNo, MessageBoxImage.Question, true))
                    {
                        return;
                    }
                }

                lstNGage.Clear();

                // The payload is the user id, the medium code and each inspected serial, joined by
                // double bars. Example: id u, medium M and serials s1 and s2 give u||M||s1||s2.
                String inspectionData = ui.strID + "||" + CurrentViewPage.Parent_medium.strMediumCode;

                foreach (String t in listInspectionPageSerials)
                {
                    inspectionData = inspectionData + "||" + t;
                }

                // The payload is encoded with the system's default code page, converted to Base64,
                // and URL-encoded for the query string.
                inspectionData = Convert.ToBase64String(Encoding.Default.GetBytes(inspectionData));
                String host = "http://" + si.GetServerAddress("PAST_DB_SERVER") + "/SmCkLog/PutLog.php";
                // The dummy parameter carries a new GUID on every call, so no two request queries
                // are the same.
                String query = ("sm_ck_data=" + System.Web.HttpUtility.UrlEncode(inspectionData) + "&dummy=" + (new Util()).MakeGUID());
                String result = si.GetHttpData(host, query, 1, false);
                // Only a reply of exactly ok, ignoring surrounding whitespace, clears the list. On
                // any other reply the list is kept for a later send.
                if (result.Trim() == "ok") {
                    CustomMessageBox.Show("검수정보 전송 완료", Default.MESSAGEBOX_HEADER, MessageBoxButton.OK, MessageBoxImage.Asterisk, true);
                    listInspectionPageSerials.Clear();
                }else {
                    CustomMessageBox.Show("검수정보 전송 실패\r\n\r\n응답 : " + result, Default.MESSAGEBOX_HEADER, MessageBoxButton.OK, MessageBoxImage.Error, true);
                }
            }
            catch (Exception e)
            {
                System.Diagnostics.Trace.WriteLine(e.Message);
                CustomMessageBox.Show("검수정보 전송 실패", Default.MESSAGEBOX_HEADER, MessageBoxButton.OK, MessageBoxImage.Error, true);
            }
        }

        /// <summary>
        /// Opens the article info editor in EditNSend mode as a modal dialog owned by this window.
        /// Exceptions raised while showing it are only traced.
        /// </summary>
        public void ModifyArticleInfo(Article ar)
        {
            FennevelArticleInfoEditWindow detail = new FennevelArticleInfoEditWindow(this, null, ar, ArticleInfoViewMode.EditNSend);
            try {
                detail.Owner = this;
                detail.ShowDialog();
            }
            catch (Exception e)
            {
                System.Diagnostics.Trace.WriteLine(e.Message);
            }
        }

        /// <summary>
        /// Rebuilds the server article file on this thread while a progress window runs on its own
        /// STA thread with its own dispatcher loop. This keeps the progress window drawing while
        /// this thread is busy.
        /// </summary>
        public void ReMakeServerArticleFile(Article ar)
        {
            Mouse.OverrideCursor = Cursors.Wait;
            // The inspection list binding is turned off for the rebuild and turned back on after
            // it.
            this.gridPaperArticleInspect.InspectionListViewBindingEnable(false);
            RECT rt_window = new RECT();
            Util.GetWindowRect((new WindowInteropHelper(this)).Handle, out rt_window);
            send_param = IntPtr.Zero;
            // pt is this window's centre, and adding the window's screen rectangle to it centres
            // the progress window over this one. Example: Left 100, ActualWidth 800 and a progress
            // width of 300 give 100 + 400 - 150 = 350.
            Point pt = new Point(ActualWidth / 2, ActualHeight / 2);
            // rt_window is boxed once into _lockobj. That same object goes into the progress
            // window's Tag and serves as the monitor below, so both threads share this one
            // reference.
            object _lockobj = rt_window;
            Thread thr = new Thread(new ThreadStart(() => {
                ProgressWindow pw = null;
                
                pw = new ProgressWindow(0, "기사 이미지 갱신중...", "");
                pw.Left = rt_window.Left + (pt.X - pw.Width / 2);
                pw.Top = rt_window.Top + (pt.Y - pw.Height / 2);
                pw.WindowStartupLocation = WindowStartupLocation.Manual;
                pw.Tag = _lockobj;
                pw.Show();
                // The new thread writes send_param, and this thread reads it after the wait. It
                // stays IntPtr.Zero until the progress window has a handle.
                send_param = (new WindowInteropHelper(pw)).Handle;
                Util.SendMessage(send_param, Default.WM_THREAD_START, IntPtr.Zero, IntPtr.Zero);
                // Dispatcher.Run keeps the new thread pumping messages so the progress window
                // stays responsive.
                Dispatcher.Run();
            }));
            thr.SetApartmentState(ApartmentState.STA);
            thr.Start();
            lock (_lockobj)
            {
                // Waits at most 2000 ms for a pulse on _lockobj. On timeout it logs an error and
                // sends WM_USER to the progress window, the same message that is sent after the
                // rebuild.
                if (!Monitor.Wait(_lockobj, 2000))
                {
                    Log4NetUtil.LogMessageToFile(LogLevel.Error, "Timeout Error");
                    Util.SendMessage(send_param, Constants.WM_USER, IntPtr.Zero, IntPtr.Zero);
                }
            }
            // The rebuild starts only after the wait ends, whether pulsed or timed out. The
            // binding and cursor are restored before the result message is shown.
            bool result = ar.ServerArticleFileReMake();
            Util.SendMessage(send_param, Constants.WM_USER, IntPtr.Zero, IntPtr.Zero);
            this.gridPaperArticleInspect.InspectionListViewBindingEnable(true);
            Mouse.OverrideCursor = null;
            if (result)
                CustomMessageBox.Show("기사 이미지 갱신 성공", Default.MESSAGEBOX_HEADER, MessageBoxButton.OK, MessageBoxImage.Asterisk, true);
            else
                CustomMessageBox.Show("기사 이미지 갱신 실패", Default.MESSAGEBOX_HEADER, MessageBoxButton.OK, MessageBoxImage.Error, true);
        }

        /// <summary>
        /// Rebuilds the current page's image file on the UI thread under a wait cursor. It does
        /// nothing without a current page, and refreshes the page only on success.
        /// </summary>
        public void ReMakeCurPage70PImageFile()
        {
            if (CurrentViewPage == null) return;
            Mouse.OverrideCursor = Cursors.Wait;
            bool result = CurrentViewPage.ReMake70PImageFile();
            Mouse.OverrideCursor = null;
            if (result) {
                CustomMessageBox.Show("기사 이미지 갱신 성공", Default.MESSAGEBOX_HEADER, MessageBoxButton.OK, MessageBoxImage.Asterisk, true);
                RefreshCurrentPage();
            }else
                CustomMessageBox.Show("기사 이미지 갱신 실패", Default.MESSAGEBOX_HEADER, MessageBoxButton.OK, MessageBoxImage.Error, true);
        }

        /// <summary>
        /// The inspection column splitter uses the same cursor pattern as the other splitters.
        /// </summary>
        private void gsInspectMode_MouseEnter(object sender, MouseEventArgs e)
        {
            Mouse.OverrideCursor = System.Windows.Input.Cursors.SizeWE;
        }

        private void gsInspectMode_MouseLeave(object sender, MouseEventArgs e)
        {
            Mouse.OverrideCursor = null;
        }
    }
}
