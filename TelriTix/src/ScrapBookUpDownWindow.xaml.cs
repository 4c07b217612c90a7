/*
 * A WPF dialog that lists scrap books fetched from a service server. It lets the user create,
 * rename, reset and delete their own books, upload the main window's scraped articles into a book,
 * and download a book's articles for chosen dates. When the list view loads, a BackgroundWorker
 * fetches the book list into colScrapBook. RefreshListView then hands that collection to the main
 * window's scrapData, rebinds the list, reselects the book whose key is stored in window.setting,
 * and loads that book's per-date counts. Book edits go through window.scrapData, and on success
 * they write an action-log entry and call RefreshListView.
 */
using DevExpress.Xpf.Core;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Xml;

namespace TelriTix
{
    /// <summary>
    /// ScrapBookUpDownWindow.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class ScrapBookUpDownWindow : Window
    {
        /// <summary>
        /// Owner window; every handler reaches its scrapData, setting, si and ui members through
        /// this reference.
        /// </summary>
        private MainWindow window;
        /// <summary>
        /// Filled by GetServerScrapBookInfo. RefreshListView assigns this same object to
        /// window.scrapData.colScrapBook, so after the first refresh both names refer to one
        /// collection.
        /// </summary>
        public ObservableCollection<ScrapBook> colScrapBook = new ObservableCollection<ScrapBook>();

        /// <summary>
        /// Runs the initial server fetch. The handlers are attached in the constructor and the run
        /// is started from lvScrapBook_Loaded.
        /// </summary>
        private BackgroundWorker _backgroundWorker = new BackgroundWorker();

        /// <summary>
        /// Per-date article counts of the selected book, refilled by GetScrapBookDateList. Their
        /// IsChecked flags decide which dates a download asks for.
        /// </summary>
        private ObservableCollection<ScrapBookDate> colDates = new ObservableCollection<ScrapBookDate>();

        public ScrapBookUpDownWindow(MainWindow _window)
        {
            // A failure while applying the theme is only traced, so the window still opens without
            // it.
            try
            {
                Theme lObjDxuiTheme = new Theme("TelriTix", "DevExpress.Xpf.Themes.TelriTix.v16.1", "Standard Themes", null, null);
                lObjDxuiTheme.AssemblyName = "DevExpress.Xpf.Themes.TelriTix.v16.1";
                ThemeManager.SetTheme(this, lObjDxuiTheme);
            }
            catch (Exception e)
            {
                Trace.WriteLine(e.Message);
            }

            this.InitializeComponent();

            this.window = _window;
            // Shows the main window's current book list until the background fetch replaces it
            // through RefreshListView.
            this.lvScrapBook.ItemsSource = this.window.scrapData.colScrapBook;

            _backgroundWorker.DoWork += new DoWorkEventHandler(_backgroundWorker_DoWork);
            _backgroundWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(_backgroundWorker_RunWorkerCompleted);
            // ReportProgress throws InvalidOperationException unless WorkerReportsProgress is
            // true, and DoWork relies on it to trigger the first refresh.
            _backgroundWorker.WorkerReportsProgress = true;
            _backgroundWorker.ProgressChanged += new ProgressChangedEventHandler(_backgroundWorker_ProgressChanged);
        }

        private void btnAddScrapBook_Click(object sender, RoutedEventArgs e)
        {
            // Checks run in order: empty name, then the 100-book limit, then a duplicate name.
            // Each failure shows a message and returns before anything is sent.
            string strBookName = tbScrapBookName.Text.Trim();

            if (strBookName == "")
            {
                CustomMessageBox.Show("스크랩북 이름을 입력해주세요.", Default.MESSAGEBOX_HEADER, true);
                return;
            }

            // Only books owned by this ID are counted, so shared books never block creation. For
            // example, 100 own books plus 5 shared ones hit the limit, while 99 own plus 50 shared
            // do not.
            int count = 0;
            foreach (ScrapBook sBook in this.window.scrapData.colScrapBook)
            {
                if (sBook.IsMyBook)
                {
                    count++;                    
                }
            }

            if (count >= 100)
            {
                CustomMessageBox.Show("스크랩북은 각 아이디 별로 100개 까지만 생성 가능합니다.", Default.MESSAGEBOX_HEADER, true);
                return;
            }

            bool isExist = false;
            // A name clash counts only against the user's own books; a shared book with the same
            // name is allowed.
            foreach (ScrapBook sBook in this.window.scrapData.colScrapBook)
            {
                if (sBook.ScrapBookName == strBookName && sBook.IsMyBook)
                {
                    isExist = true;
                    break;
                }
            }

            if (isExist)
            {
                CustomMessageBox.Show("같은 이름의 스크랩북이 존재합니다.", Default.MESSAGEBOX_HEADER, true);
                return;
            }

            try
            {
                // The textbox is cleared before AddScrapBook runs, so the typed name is gone even
                // if the add returns false or throws.
                this.tbScrapBookName.Text = "";

                // On a false result the list is not refreshed and no action log is written.
                if (this.window.scrapData.AddScrapBook(strBookName))
                {
                    //E-042-B-0002
                    Log4NetUtil.ActionLogWriteToFile("E-042-B-0002");

                    this.RefreshListView();
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }
        }

        private void RefreshListView()
        {
            // Nulling ItemsSource first makes the list view rebuild its rows even when the same
            // collection object is assigned back.
            this.lvScrapBook.ItemsSource = null;
            this.window.scrapData.colScrapBook = this.colScrapBook;
            this.lvScrapBook.ItemsSource = this.window.scrapData.colScrapBook;

            string strScrapBookKey = this.window.setting.strCurrentScrapBookKey;

            // With no stored key, nothing is reselected and the date list is not reloaded here.
            if (strScrapBookKey == "") { return; }

            try
            {
                ScrapBook sBook = null;
                foreach (ScrapBook book in this.window.scrapData.colScrapBook)
                {
                    if (book.ScrapBookKey == strScrapBookKey)
                    {
                        sBook = book;
                        break;
                    }
                }

                // If the stored key is not among the fetched books, the selection is left as it
                // is.
                if (sBook != null)
                {
                    this.lvScrapBook.SelectedItem = sBook;
                }
            }
            catch (Exception e)
            {
                Trace.WriteLine(e.Message);
            }

            this.GetScrapBookDateList();
        }

        private void btnBookDel_Click(object sender, RoutedEventArgs e)
        {
            //이 아이디로 생성된 스크랩북 수 체크
            int count = 0;
            foreach (ScrapBook sBook in this.window.scrapData.colScrapBook)
            {
                if (sBook.IsMyBook)
                {
                    count++;
                }
            }

            try
            {
                // The clicked button's DataContext is the row's ScrapBook. If the source is not a
                // Button, the dereference throws and ends in the catch block.
                ScrapBook bookItem = (e.OriginalSource as Button).DataContext as ScrapBook;
                if (bookItem != null)
                {
                    // Shared books are ignored silently, with no message.
                    if (!bookItem.IsMyBook) { return; }

                    // Requires at least two own books. With exactly one, the delete is refused, so
                    // the user always keeps a book.
                    if (count < 2)
                    {
                        CustomMessageBox.Show("1개 이상의 스크랩북이 존재해야 합니다.", Default.MESSAGEBOX_HEADER, true);
                        return;
                    }

                    if (CustomMessageBox.Show("'" + bookItem.ScrapBookName + "' 스크랩북을 삭제하시겠습니까?\r\n(스크랩북에 저장된 기사목록도 삭제됩니다)", Default.MESSAGEBOX_HEADER, MessageBoxButton.YesNo, true) == MessageBoxResult.Yes)
                    {
                        // Only a true result from DelScrapBook logs and refreshes. Declining the
                        // confirmation changes nothing.
                        if (this.window.scrapData.DelScrapBook(bookItem))
                        {
                            //E-042-B-0006
                            Log4NetUtil.ActionLogWriteToFile("E-042-B-0006");

                            this.RefreshListView();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }
        }

        private void btnBookUpload_Click(object sender, RoutedEventArgs e)
        {
            // User-made articles (ArticleMode.UserMakeArticle) are counted apart from all others,
            // because only the others are uploaded.
            int ucaCnt = 0;
            int nArticleCnt = 0;
            foreach (Article item in this.window.scrapData.colScrapArticle)
            {
                if (item.nArticleMode == ArticleMode.UserMakeArticle)
                    ucaCnt++;
                else
                    nArticleCnt++;
            }

            // Only user-made articles present: the upload stops with a message. Both kinds
            // present: a warning is shown and the upload continues. An empty article list gets no
            // warning and goes on to the book checks.
            if ((nArticleCnt == 0) && (ucaCnt > 0))
            {
                CustomMessageBox.Show("업로드할 기사가 없습니다.\r\n직접 추가한 가공기사는 스크랩북에 업로드 되지 않습니다. (" + ucaCnt.ToString() + "건)", Default.MESSAGEBOX_HEADER, true);
                return;
            }
            else if ((nArticleCnt > 0) && (ucaCnt > 0))
            {
                CustomMessageBox.Show("직접 추가한 가공기사는 스크랩북에 업로드 되지 않습니다. (" + ucaCnt.ToString() + "건)", Default.MESSAGEBOX_HEADER, true);
            }

            ScrapBook sBook = this.lvScrapBook.SelectedItem as ScrapBook;
            if (sBook == null) { return; }

            if (!sBook.IsMyBook)
            {
                CustomMessageBox.Show("다른 아이디의 스크랩북에 업로드 할 수 없습니다.", Default.MESSAGEBOX_HEADER, true);
                return;
            }

            // The key is stored before any confirmation, so even a cancelled upload leaves this
            // book as the one RefreshListView reselects.
            this.window.setting.strCurrentScrapBookKey = sBook.ScrapBookKey;

            // nType upload type : 1(session 초기화시킴), 2(session 추가할때), 3(첨부에 스크랩된 기사가 없을때)
            //메세지 박스에 보여질 기존 스크랩기사 카운트
            int nUploadType = 3;

            int beforeCnt = 0;
            // ScrapArticleCount is a string, so an empty book is recognised by the text "0". Any
            // other value must parse as an integer here.
            if (sBook.ScrapArticleCount != "0")
            {
                beforeCnt = int.Parse(sBook.ScrapArticleCount);

                // For a non-empty book, the Yes button selects overwrite (type 1) and No selects
                // append (type 2). Any other result cancels.
                MessageBoxResult mResult = CustomMessageBox.ShowYesNoCancel("'" + sBook.ScrapBookName + "' 스크랩북에 기사목록을 업로드 하는 방법을 선택해주세요.", Default.MESSAGEBOX_HEADER, "덮어 쓰기", "추가 하기", "취소", true);
                if (mResult == MessageBoxResult.Yes)
                {
                    nUploadType = 1;
                }
                else if (mResult == MessageBoxResult.No)
                {
                    nUploadType = 2;
                }
                else
                    return;
            }
            else
            {
                // An empty book keeps type 3 and only needs a yes/no confirmation.
                if (CustomMessageBox.Show("'" + sBook.ScrapBookName + "' 스크랩북에 기사목록을 업로드 하시겠습니까?", Default.MESSAGEBOX_HEADER, MessageBoxButton.YesNo, true) != MessageBoxResult.Yes)
                {
                    return;
                }
            }

            // sBook.ScrapArticleCount is read again after this call, so the summaries show
            // whatever count UploadScrapBook leaves on the book.
            if (this.window.scrapData.UploadScrapBook(sBook, nUploadType))
            {
                //E-042-B-0009
                Log4NetUtil.ActionLogWriteToFile("E-042-B-0009");

                if (nUploadType == 3)
                    CustomMessageBox.Show("스크랩목록 업로드 완료하였습니다. (총 " + sBook.ScrapArticleCount + "건)", Default.MESSAGEBOX_HEADER, true);
                else if (nUploadType == 1)
                    CustomMessageBox.Show("스크랩목록 업로드(덮어쓰기) 완료하였습니다. (총 " + sBook.ScrapArticleCount + "건)", Default.MESSAGEBOX_HEADER, true);
                else if (nUploadType == 2)
                {
                    // Duplicates are the local articles that did not raise the book's count. With
                    // 10 local articles, 5 before and 12 after, this gives 10 + 5 - 12 = 3.
                    int dupCnt = this.window.scrapData.colScrapArticle.Count() + beforeCnt - int.Parse(sBook.ScrapArticleCount);
                    CustomMessageBox.Show("스크랩목록 업로드(추가) 완료하였습니다. (총: " + sBook.ScrapArticleCount + "건 / 추가: " + this.window.scrapData.colScrapArticle.Count.ToString() + "건 / 중복: " + dupCnt.ToString() + "건)", Default.MESSAGEBOX_HEADER, true);
                }

                // Upload ends with DialogResult false; only a download closes the dialog with
                // true.
                this.DialogResult = false;
                this.Close();
            }
            else
            {
                // A failed upload keeps the dialog open, so the user can retry or pick another
                // book.
                CustomMessageBox.Show("스크랩목록 업로드 실패", Default.MESSAGEBOX_HEADER, true);
            }
        }

        private void btnBookDownload_Click(object sender, RoutedEventArgs e)
        {
            ScrapBook sBook = this.lvScrapBook.SelectedItem as ScrapBook;
            if (sBook == null) { return; }

            // As with upload, the key is stored before the checks, so cancelling still changes the
            // current book.
            this.window.setting.strCurrentScrapBookKey = sBook.ScrapBookKey;

            // Two separate signs that the book is empty: a count of 0, or a last-update value of
            // "-". Either one stops the download with the same message.
            if (int.Parse(sBook.ScrapArticleCount) == 0)
            {
                CustomMessageBox.Show("'" + sBook.ScrapBookName + "' 스크랩북에 저장된 기사가 없습니다.", Default.MESSAGEBOX_HEADER, true);
                return;
            }

            string lastupTime = sBook.LastUpdateDateTime;
            if (lastupTime == "-")
            {
                CustomMessageBox.Show("'" + sBook.ScrapBookName + "' 스크랩북에 저장된 기사가 없습니다.", Default.MESSAGEBOX_HEADER, true);
                return;
            }


            //check confirm box
            if (CustomMessageBox.Show("'" + sBook.ScrapBookName + "' 스크랩북에 저장된 기사목록을 불러오시겠습니까?\n\n(" + lastupTime + " / " + sBook.ScrapArticleCount + "건)", Default.MESSAGEBOX_HEADER, MessageBoxButton.YesNo, true) == MessageBoxResult.No)
            {
                return;
            }

            // bAddMode becomes true only on the "No" button, which is labelled "add to scrap
            // list". The Yes button, labelled "clear and load", leaves it false. The value is
            // passed on as is.
            bool bAddMode = false;
            // The clear-or-append prompt appears only when local articles exist. Otherwise
            // bAddMode stays false.
            if (this.window.scrapData.colScrapArticle.Count > 0)
            {
                MessageBoxResult mResult = CustomMessageBox.ShowYesNoCancel("현재의 스크랩된 기사목록을 초기화하고 서버에서 목록을 불러 오시겠습니까?", Default.MESSAGEBOX_HEADER, "초기화하고 불러오기", "스크랩 목록에 추가하기", "취소", true);
                if (mResult == MessageBoxResult.No)
                {
                    bAddMode = true;
                }
                else if (mResult == MessageBoxResult.Cancel)
                {
                    return;
                }
            }

            // 기사 리스트 가져오기
            bool isAllDownload = true;
            string downloadDate = "";
            // Each checked date, stored as YYYY-MM-DD, is appended as YYYYMMDD followed by a
            // comma. Two checked dates therefore give "YYYYMMDD,YYYYMMDD,". One unchecked date is
            // enough to switch off isAllDownload.
            foreach (ScrapBookDate sb in this.colDates)
            {
                if (!sb.IsChecked)
                {
                    isAllDownload = false;
                }
                else
                {
                    downloadDate = downloadDate + sb.datestring.Replace("-", "") + ",";
                }
            }

            // all를 선택시 빈 문자열을 보냄
            if (isAllDownload)
            {
                downloadDate = "";
            }

            //E-042-B-0010
            Log4NetUtil.ActionLogWriteToFile("E-042-B-0010");

            // The result of DownloadScrapBook is not examined; the dialog closes with DialogResult
            // true right after the call.
            this.window.scrapData.DownloadScrapBook(bAddMode, sBook, downloadDate);
            this.DialogResult = true;
            this.Close();
        }

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            // The close button reports false, the same as a finished upload.
            this.DialogResult = false;
            this.Close();
        }

        private void ModifyScrapBookName_MenuItem_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The menu item's DataContext is the row's book. Shared books are skipped without
                // a message.
                ScrapBook bookItem = (e.OriginalSource as MenuItem).DataContext as ScrapBook;
                if (bookItem != null)
                {
                    if (!bookItem.IsMyBook) { return; }

                    //입력창을 띄우고 스크랩북 수정
                    ScrapBookNameEditWindow inputBox = new ScrapBookNameEditWindow(bookItem.ScrapBookName);
                    inputBox.Owner = this;
                    // The name editor is modal and owned by this window. Only an OK result, with a
                    // name different from the current one, goes on to the duplicate check.
                    bool? result = inputBox.ShowDialog();

                    if (result == true)
                    {
                        //입력창이 ok면
                        string strModify = inputBox.strBookName;
                        if (strModify != bookItem.ScrapBookName)
                        {
                            bool isExist = false;
                            // The book being renamed cannot match itself here, because its current
                            // name already differs from strModify.
                            foreach (ScrapBook sBook in this.window.scrapData.colScrapBook)
                            {
                                if (sBook.ScrapBookName == strModify && sBook.IsMyBook)
                                {
                                    isExist = true;
                                    break;
                                }
                            }

                            if (isExist)
                            {
                                CustomMessageBox.Show("같은 이름의 스크랩북이 존재합니다.", Default.MESSAGEBOX_HEADER, true);
                                return;
                            }

                            //스크랩북 이름 수정
                            if (this.window.scrapData.ScrapBookNameModify(bookItem, strModify))
                            {
                                //E-042-C-0003
                                Log4NetUtil.ActionLogWriteToFile("E-042-C-0003");

                                this.RefreshListView();
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }
        }

        private void ResetScrapBook_MenuItem_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Reset applies only to the user's own books that hold articles. The string count
                // "0" makes it return without asking.
                ScrapBook bookItem = (e.OriginalSource as MenuItem).DataContext as ScrapBook;
                if (bookItem != null)
                {
                    if (!bookItem.IsMyBook) { return; }

                    //스크랩북 기사 수 확인
                    if (bookItem.ScrapArticleCount == "0") { return; }

                    if (CustomMessageBox.Show("선택한 스크랩북의 기사를 모두 삭제하시겠습니까?", Default.MESSAGEBOX_HEADER, MessageBoxButton.YesNo, true) == MessageBoxResult.Yes)
                    {
                        // Only a true result from ResetScrapBook logs and refreshes the list.
                        if (this.window.scrapData.ResetScrapBook(bookItem))
                        {
                            //E-042-C-0004
                            Log4NetUtil.ActionLogWriteToFile("E-042-C-0004");

                            this.RefreshListView();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }
        }

        private void lvScrapBook_Loaded(object sender, RoutedEventArgs e)
        {
            // Starts the background fetch. RunWorkerAsync throws InvalidOperationException if the
            // worker is still busy from an earlier start.
            _backgroundWorker.RunWorkerAsync(0);
        }

        /// <summary>
        /// 서버로부터 스크랩북 리스트를 가져온다
        /// </summary>
        public async Task<bool> GetServerScrapBookInfo()
        {
            //get server scrapbook info
            string strUrl = "http://" + this.window.si.GetServerAddress("SM5_SERVICE_SERVER") + "/scrap_list/sm5_book_check2.php";

            // The dummy field carries a new GUID on every call, so no two request bodies are
            // identical.
            string strPost = "id=" + this.window.ui.strID
                           + "&group=" + this.window.ui.strGroupID
                           + "&dummy=" + new Util().MakeGUID();

            try
            {
                string strResult = this.window.si.GetHttpData(strUrl, strPost, 1);
                if (strResult.IndexOf("Success::") > -1)
                {
                    // The old list is cleared only once the success marker is found, so a failed
                    // reply keeps the previous books.
                    this.colScrapBook.Clear();

                    string[] arrStrings = strResult.Replace("Success::", "").Split(new char[] { '+' }, StringSplitOptions.RemoveEmptyEntries);

                    foreach (string str in arrStrings)
                    {
                        // RemoveEmptyEntries drops empty fields, so the six-field check counts
                        // only non-empty parts. Shorter records are skipped.
                        string[] strData = str.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);

                        if (strData.Count() >= 6)
                        {
                            string userID = strData[0];
                            string groupID = strData[1];
                            if (groupID == "-")
                                groupID = "";
                            string strBookKey = strData[2];
                            string strBookName = strData[3];
                            string lastupDate = strData[4];
                            // A count that is not an integer throws here, which sends the method
                            // to its catch block and makes it return false.
                            int scrapCount = int.Parse(strData[5]);

                            //스크랩북 번호와 스크랩북 이름이 빈 값이 아니면 리스트에 추가
                            if (strBookKey != "" && strBookName != "")
                            {
                                ScrapBook sb = new ScrapBook();
                                sb.UserID = userID;
                                sb.GroupID = groupID;
                                sb.ScrapBookKey = strBookKey;
                                sb.ScrapBookName = strBookName;
                                sb.ScrapArticleCount = scrapCount.ToString();
                                sb.LastUpdateDateTime = lastupDate;

                                // Only books of other user IDs are marked as not owned. Own books
                                // keep the IsMyBook value a new ScrapBook starts with.
                                if (sb.UserID != this.window.ui.strID)
                                {
                                    sb.IsMyBook = false;
                                }

                                this.colScrapBook.Add(sb);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
                return false;
            }

            return true;
        }

        public BackgroundWorker backgroundWorker
        {
            get { return _backgroundWorker; }
            set { _backgroundWorker = value; }
        }
        private async void _backgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            // When the fetch succeeds, ReportProgress(1) raises ProgressChanged, which refreshes
            // the list on the UI thread.
            BackgroundWorker worker = sender as BackgroundWorker;

            if (await this.GetServerScrapBookInfo())
            {
                worker.ReportProgress(1);
            }
        }

        private void _backgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // RefreshListView also runs on completion when the work was neither cancelled nor
            // failed, so one successful fetch can refresh twice.
            if (!(e.Cancelled == true) && (e.Error == null))
            {
                this.RefreshListView();
            }
        }

        private void _backgroundWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            this.RefreshListView();
        }

        private void lvScrapBook_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Each selection change reloads the date list for the newly selected book, or clears
            // it when nothing is selected.
            this.GetScrapBookDateList();
        }

        private void GetScrapBookDateList()
        {
            // The list box is unbound and the dates are cleared first, so a failed or empty reply
            // leaves the date list blank.
            this.lbScrapBookDate.ItemsSource = null;
            this.colDates.Clear();

            ScrapBook sBook = this.lvScrapBook.SelectedItem as ScrapBook;

            if (sBook == null) { return; }

            // Selecting a book also makes it the current one, so later refreshes reselect it.
            this.window.setting.strCurrentScrapBookKey = sBook.ScrapBookKey;

            string strUrl = "http://" + this.window.si.GetServerAddress("SM5_SERVICE_SERVER") + "/scrap_list/sm5_book_category.php";
            string strPost = "num=" + sBook.ScrapBookKey + "&dummy=" + new Util().MakeGUID();

            try
            {
                string strResult = this.window.si.GetHttpData(strUrl, strPost, 1);

                strResult = strResult.Trim();
                // The reply must contain a Success result element and, after trimming, start with
                // the XML declaration. Any other reply leaves the dates unbound.
                if (strResult.IndexOf("<Result>Success</Result>") == -1) { return; }

                if (strResult.IndexOf("<?xml version=\"1.0\" encoding=\"UTF-8\"?>") == 0) // XML 타입
                {
                    XmlDocument xd = new System.Xml.XmlDocument();
                    // A null XmlResolver stops the parser from fetching external resources named
                    // in the reply.
                    xd.XmlResolver = null;
                    try
                    {
                        xd.LoadXml(strResult);

                        // Each Article node under /Fennevel/items yields one date entry, built
                        // from its articleDate and articleCount children.
                        foreach (XmlNode node in xd.DocumentElement.SelectNodes("/Fennevel/items/Article"))
                        {
                            XmlNode xn_date = node.SelectSingleNode("articleDate");
                            XmlNode xn_cnt = node.SelectSingleNode("articleCount");

                            string datestr = xn_date.InnerText;
                            // articleDate arrives as YYYYMMDD and is rewritten as YYYY-MM-DD for
                            // display. The download handler strips the hyphens again.
                            datestr = datestr.Substring(0, 4) + "-" + datestr.Substring(4, 2) + "-" + datestr.Substring(6, 2);

                            ScrapBookDate sd = new ScrapBookDate();
                            // Every date starts checked, so by default a download requests all
                            // dates and sends an empty date string.
                            sd.IsChecked = true;
                            sd.datestring = datestr;
                            sd.articlecount = int.Parse(xn_cnt.InnerText);

                            this.colDates.Add(sd);
                        }
                    }
                    catch (XmlException e)
                    {
                        // Malformed XML is only traced; any dates parsed before the error are
                        // still bound below.
                        Trace.WriteLine(e.Message);
                    }

                    this.lbScrapBookDate.ItemsSource = this.colDates;
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }
        }

        private void btnAllCheck_Click(object sender, RoutedEventArgs e)
        {
            // If every date is checked, all are unchecked; otherwise all are checked. An empty
            // list counts as all checked and changes nothing.
            bool isAll = true;
            foreach (ScrapBookDate sd in this.colDates)
            {
                if(!sd.IsChecked)
                {
                    isAll = false;
                }
            }

            //E-042-B-0008
            Log4NetUtil.ActionLogWriteToFile("E-042-B-0008");

            if (isAll)
            {
                foreach (ScrapBookDate sd in this.colDates)
                {
                    sd.IsChecked = false;
                }
            }
            else
            {
                foreach (ScrapBookDate sd in this.colDates)
                {
                    sd.IsChecked = true;
                }
            }
        }

        private void menuDateDel_Click(object sender, RoutedEventArgs e)
        {
            ScrapBook sBook = this.lvScrapBook.SelectedItem as ScrapBook;

            if (sBook == null) { return; }

            try
            {
                //check confirm delete
                string strDel = ((ScrapBookDate)(sender as MenuItem).DataContext).datestring;
                if (CustomMessageBox.Show("선택하신 '" + strDel + "'에 업로드된 기사들을 모두 삭제하시겠습니까?", Default.MESSAGEBOX_HEADER, System.Windows.MessageBoxButton.YesNo, System.Windows.MessageBoxImage.Question, true) == System.Windows.MessageBoxResult.Yes)
                {
                    strDel = strDel.Replace("-", "");

                    string strUrl = "http://" + this.window.si.GetServerAddress("SM5_SERVICE_SERVER") + "/scrap_list/sm5_book_delete_article.php";

                    // The server is sent the user, group, book key and a single date; all articles
                    // uploaded on that date are removed from the book.
                    string strPost = "id=" + this.window.ui.strID
                                   + "&group=" + this.window.ui.strGroupID
                                   + "&num=" + sBook.ScrapBookKey
                                   + "&date=" + strDel
                                   + "&dummy=" + new Util().MakeGUID();

                    string strResult = this.window.si.GetHttpData(strUrl, strPost, 1);

                    // On success the book list is fetched again, so colScrapBook picks up the new
                    // article counts.
                    if (strResult.IndexOf("Success::") > -1)
                    {
                        //E-042-C-0005
                        Log4NetUtil.ActionLogWriteToFile("E-042-C-0005");

                        this.GetServerScrapBookInfo();
                    }
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// Only writes an action-log entry when the name box gains focus.
        /// </summary>
        private void tbScrapBookName_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            //E-042-M-0001
            Log4NetUtil.ActionLogWriteToFile("E-042-M-0001");
        }

        /// <summary>
        /// Only writes an action-log entry when a date checkbox is clicked.
        /// </summary>
        private void cbChecked_Click(object sender, RoutedEventArgs e)
        {
            //E-042-B-0011
            Log4NetUtil.ActionLogWriteToFile("E-042-B-0011");
        }

        /// <summary>
        /// Only writes an action-log entry on a left mouse press; the element it is attached to is
        /// set in the XAML.
        /// </summary>
        private void s_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            //E-042-M-0007
            Log4NetUtil.ActionLogWriteToFile("E-042-M-0007");
        }
    }
}
