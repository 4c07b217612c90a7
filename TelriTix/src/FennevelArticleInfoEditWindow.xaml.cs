/*
 * Shows or edits an article's metadata (title, media name, publication date, reporter, category,
 * page name, and in Modify mode a sub-info field and user media category), in a mode chosen by the
 * constructor. The first constructor takes an existing FennevelArticle and/or Article for View,
 * Modify or EditNSend; the second takes plain values and always uses Make mode. Both constructors
 * fill the media-name choices through GetMediaList. Window_Loaded then copies values into the
 * controls and sets which inputs or read-only borders are visible. btnApply_Click checks the title
 * and, depending on the mode, writes back to the article objects, posts edits to a server, or
 * stores normalized values in the public fields before closing with DialogResult true.
 */
using DevExpress.Xpf.Core;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows;
using System.Windows.Input;

namespace TelriTix
{
    /// <summary>
    /// FennevelArticleInfoEditWindow.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class FennevelArticleInfoEditWindow : Window
    {
        /// <summary>
        /// Distinct, sorted media names collected by GetMediaList from the premium media info. It
        /// is cleared and left empty when there is no premium ID.
        /// </summary>
        public List<string> listMediaName { get; set; }

        private MainWindow window;
        private FennevelArticle da;
        private Article ar;
        /// <summary>
        /// Cleared by GetMediaList when there is no premium ID. While false, the media name is read
        /// from the plain text box tbMediaName rather than from the combo box, and no media
        /// registration is tried.
        /// </summary>
        private bool bisPremium = true;
        /// <summary>
        /// Decides the branch taken in both Window_Loaded and btnApply_Click. The first constructor
        /// sets it from its argument; the second always sets Make.
        /// </summary>
        private ArticleInfoViewMode ViewMode;

        /// <summary>
        /// Public fields that the second constructor fills and Window_Loaded copies into the
        /// controls in Make mode. After Apply in Make mode they hold the trimmed, normalized
        /// results. Modify mode also writes date and pagename here.
        /// </summary>
        public string title = "";
        public string medianame = "";
        public string date = "";
        public string reporter = "";
        public string category = "";
        public string pagename = "";

        public IntPtr send_param = IntPtr.Zero;

        public FennevelArticleInfoEditWindow(MainWindow _window, FennevelArticle _da, Article _ar, ArticleInfoViewMode _mode)
        {
            try
            {
                // The theme is applied before InitializeComponent. A failure, for example a theme
                // assembly that cannot be loaded, is only traced, so the window is still built
                // with its default look.
                Theme theme = new Theme("TelriTix", "DevExpress.Xpf.Themes.TelriTix.v16.1", "Standard Themes");
                theme.AssemblyName = "DevExpress.Xpf.Themes.TelriTix.v16.1";
                ThemeManager.SetTheme(this, theme);
            }
            catch (Exception ex) { Trace.WriteLine(ex.Message); }
            InitializeComponent();

            // window must be assigned before GetMediaList runs, because that method reads
            // window.ui and window.pi.
            window = _window; da = _da; ar = _ar; ViewMode = _mode;

            if (ViewMode == ArticleInfoViewMode.Modify)
            {
                // In Modify mode the passed article is replaced by the one that owns the
                // FennevelArticle, so da must not be null here and the _ar argument is ignored.
                ar = da.ParentArticle;
            }
            else if (ViewMode == ArticleInfoViewMode.View)
            {
                Title = "기사 정보 보기";
            }
            else if (ViewMode == ArticleInfoViewMode.EditNSend)
            {
                Title = "기사 정보 수정 및 서버에 전송";
                // The button gets a wider width to fit this longer label.
                btnApply.Content = "수정 및 전송";
                btnApply.Width = 120;
            }

            // GetMediaList calls Clear and Add on listMediaName, so the list must exist before
            // that call.
            if (listMediaName == null)
            {
                listMediaName = new List<string>();
            }

            GetMediaList();
        }

        public FennevelArticleInfoEditWindow(MainWindow _window, string _title, string _medianame, string _date, string _reporter, string _category, string _pagename)
        {
            try
            {
                Theme theme = new Theme("TelriTix", "DevExpress.Xpf.Themes.TelriTix.v16.1", "Standard Themes");
                theme.AssemblyName = "DevExpress.Xpf.Themes.TelriTix.v16.1";
                ThemeManager.SetTheme(this, theme);
            }
            catch (Exception ex) { Trace.WriteLine(ex.Message); }
            InitializeComponent();

            window = _window;
            ViewMode = ArticleInfoViewMode.Make;

            title = _title;
            // Any "면" in the incoming page name is removed so that the edit box shows only the
            // bare page text. btnApply_Click adds the suffix again when the entry is exactly three
            // characters long.
            medianame = _medianame; date = _date; reporter = _reporter; category = _category; pagename = _pagename.Replace("면", "");
            // The resize checkbox is made visible only in this Make-mode constructor. It starts
            // from the current value of window.setting.bEnableImageArticleResize.
            cbImageArticleResize.Visibility = Visibility.Visible;
            cbImageArticleResize.IsChecked = window.setting.bEnableImageArticleResize;

            if (listMediaName == null)
            {
                listMediaName = new List<string>();
            }

            GetMediaList();
        }

        /// <summary>
        /// Fills the media-name combo box for premium users. Everyone else gets the free-text box
        /// instead. It runs once per constructor and adds to cbeMediaName.Items without clearing
        /// them.
        /// </summary>
        private void GetMediaList()
        {
            if (window.ui.strPremiumID != "")
            {
                // Media info is loaded only when the list is still empty, so a populated list is
                // reused rather than fetched again.
                if (window.pi != null && window.pi.listPremiumMediaType.Count == 0)
                {
                    window.pi.GetMediaInfo_New();
                }
                listMediaName.Clear();
                if (window.pi != null && window.pi.listPremiumMediaType.Count > 0)
                {
                    foreach (TelriTix.PremiumMediaType pmt in window.pi.listPremiumMediaType)
                    {
                        foreach (TelriTix.PremiumMedia pm in pmt.listlPremiumMedia)
                        {
                            // One media name can appear under several media types, so the Contains
                            // check keeps only its first occurrence.
                            if (!listMediaName.Contains(pm.MediaName))
                            {
                                listMediaName.Add(pm.MediaName);
                            }
                        }
                    }
                }

                // The names are sorted in the list before being copied, so the combo box shows
                // them in ascending order.
                listMediaName.Sort();

                foreach (string str in listMediaName)
                {
                    cbeMediaName.Items.Add(str);
                }
            }
            else
            {
                // When there is no premium ID, the combo is hidden and tbMediaName is shown. The
                // Apply path then takes the name from tbMediaName because bisPremium is false.
                bisPremium = false;
                cbeMediaName.Visibility = Visibility.Hidden;
                tbMediaName.Visibility = Visibility.Visible;
                listMediaName.Clear();
            }
        }

        private void btnApply_Click(object sender, RoutedEventArgs e)
        {
            string title = tbArticleTitle.Text.Trim();

            // A blank or whitespace-only title stops the Apply in every mode. Focus returns to the
            // title box and the dialog stays open.
            if (title == "")
            {
                CustomMessageBox.Show("기사 제목을 입력해주세요.", Default.MESSAGEBOX_HEADER);
                tbArticleTitle.Focus();
                Keyboard.Focus(tbArticleTitle);
                return;
            }

            if (ViewMode == ArticleInfoViewMode.Modify)
            {
                try
                {
                    // Image and text-box articles store their edits directly on the parent Article
                    // and clear the matching _table overrides. The other article kinds keep the
                    // parent untouched and write only the _table override fields.
                    if (ar.nArticleMode == ArticleMode.ImageArticle || ar.nArticleMode == ArticleMode.TextBoxArticle)
                    {
                        // The combo box text is read first. Non-premium users replace it with the
                        // free-text value on the next lines.
                        string medianame = cbeMediaName.Text.Trim();

                        if (!bisPremium)
                        {
                            medianame = tbMediaName.Text.Trim();
                        }
                        else
                        {
                            if (window.pi != null)
                            {
                                string mediacode = "";
                                if (ar != null)
                                {
                                    // For paper and cropped-paper articles, the media code is the
                                    // four characters at indexes 8 through 11 of the serial. Other
                                    // kinds use strOnlineArticleMediaCode.
                                    if (ar.nArticleMode == ArticleMode.PaperArticle || ar.nArticleMode == ArticleMode.CropPaperArticle)
                                    {
                                        mediacode = ar.strSerial.Substring(8, 4);
                                    }
                                    else
                                    {
                                        mediacode = ar.strOnlineArticleMediaCode;
                                    }
                                }

                                // When the lookup returns "0" for this name and code pair, the
                                // typed name is passed to AddMediaNameToMediaClassNoAsync with
                                // false.
                                if (window.pi.FindPremiumMediaID(medianame, mediacode) == "0")
                                {
                                    window.pi.AddMediaNameToMediaClassNoAsync(medianame, false);
                                }
                            }
                        }

                        string date = dpPubDate.Text.Trim();
                        // The date is sorted by where its separator falls. A '/' at index 2 means
                        // the MM/dd/yyyy shape; a '-' or '/' at index 4 means a year-first shape.
                        // Anything else becomes today's date. For example, a single-digit month
                        // such as M/dd/yyyy puts '/' at index 1 and falls back to today.
                        if (date.IndexOf("/") == 2) // mm/dd/yyyy
                        {
                            DateTime dt;
                            // TryParseExact needs exactly two-digit month and day. Text that has
                            // the right separator position but does not parse also becomes today's
                            // date, so the stored value is always yyyy-MM-dd.
                            if (DateTime.TryParseExact(date, "MM/dd/yyyy", new System.Globalization.CultureInfo("ko-KR"), System.Globalization.DateTimeStyles.None, out dt))
                            {
                                date = dt.ToString("yyyy-MM-dd");
                            }
                            else
                            {
                                date = DateTime.Today.ToString("yyyy-MM-dd");
                            }
                        }
                        else if (date.IndexOf("-") == 4 || date.IndexOf("/") == 4) // yyyy-mm-dd or yyyy/mm/dd
                        {
                            // Slashes are changed to dashes first, so both year-first shapes can
                            // be parsed with the single yyyy-MM-dd pattern.
                            date = date.Replace("/", "-");
                            DateTime dt;
                            if (DateTime.TryParseExact(date, "yyyy-MM-dd", new System.Globalization.CultureInfo("ko-KR"), System.Globalization.DateTimeStyles.None, out dt))
                            {
                                date = dt.ToString("yyyy-MM-dd");
                            }
                            else
                            {
                                date = DateTime.Today.ToString("yyyy-MM-dd");
                            }
                        }
                        else
                        {
                            date = DateTime.Today.ToString("yyyy-MM-dd");
                        }

                        // Each field on the parent article is set, and its _table override is
                        // cleared to "". Clearing matters because Window_Loaded shows the _table
                        // values whenever a FennevelArticle is given.
                        da.ParentArticle.strTitle = title;
                        da.title_table = "";
                        da.ParentArticle.strMediaData = medianame;
                        da.medianame_table = "";
                        // The normalized date also goes into the date field, so it is available to
                        // the caller after the dialog closes.
                        da.ParentArticle.strMediaDate = this.date = date;
                        da.date_table = "";
                        da.ParentArticle.strReporter = tbArticleReporter.Text.Trim();
                        da.reporter_table = "";
                        da.ParentArticle.strCategory = tbArticleCategory.Text.Trim();
                        da.category_table = "";

                        pagename = tbArticlePageName.Text.Trim();
                        // Only a three-character page entry is kept, with "면" appended. For
                        // example, "A12" becomes "A12면", while "5" or an empty box becomes "".
                        // This matches the suffix that Window_Loaded strips.
                        if (pagename.Length == 3)
                        {
                            pagename = pagename + "면";
                        }
                        else
                        {
                            pagename = "";
                        }

                        da.ParentArticle.strPageName = pagename;
                        da.pagename_table = "";

                        if (ar.nArticleMode == ArticleMode.ImageArticle)
                        {
                            // Only image articles get a logo path, looked up from the article mode
                            // and the media name that was just chosen.
                            da.ParentArticle.strArticleLogoImageLocalPath = window.exlogoinfo.GetMediaLogoFilePath(ar.nArticleMode, medianame);
                        }
                    }
                    else if (ar.nArticleMode == ArticleMode.PaperArticle || ar.nArticleMode == ArticleMode.CropPaperArticle)
                    {
                        // Paper articles keep their parent data as is. The edits go only to the
                        // _table overrides, and the media name comes from tbMediaName, which
                        // Window_Loaded shows for this kind. The date and page name are not
                        // written here.
                        da.title_table = title;
                        da.reporter_table = tbArticleReporter.Text.Trim();
                        da.category_table = tbArticleCategory.Text.Trim();
                        da.medianame_table = tbMediaName.Text.Trim();
                    }
                    else if (ar.nArticleMode == ArticleMode.OnlineArticle || ar.nArticleMode == ArticleMode.UserMakeArticle ||
                        ar.nArticleMode == ArticleMode.AirNewsArticle || ar.nArticleMode == ArticleMode.AefCompatibleArticle)
                    {
                        // For online-style articles, only the reporter, media name and category
                        // overrides are written. The title and date controls are hidden for these
                        // kinds by Window_Loaded.
                        da.reporter_table = tbArticleReporter.Text.Trim();
                        da.medianame_table = tbMediaName.Text.Trim();
                        da.category_table = tbArticleCategory.Text.Trim();
                    }
                    else
                    {
                        // For every other kind, the page override gets the same three-character
                        // rule. The raw date text is stored without the normalization used above.
                        da.title_table = title;
                        da.medianame_table = tbMediaName.Text.Trim();
                        da.date_table = dpPubDate.Text.Trim();
                        da.reporter_table = tbArticleReporter.Text.Trim();
                        da.category_table = tbArticleCategory.Text.Trim();
                        pagename = tbArticlePageName.Text.Trim();
                        if (pagename.Length == 3)
                        {
                            pagename = pagename + "면";
                        }
                        else
                        {
                            pagename = "";
                        }
                        da.pagename_table = pagename;
                    }

                    // The sub-info override is written for every article kind in Modify mode.
                    da.subinfo1_table = tbArticleSubInfo1.Text.Trim();

                    if (ViewMode == ArticleInfoViewMode.Modify)
                    {
                        if (window.setting.bEnableUserMediaCategory)
                        {
                            // The user media category is saved only when the setting is on, which
                            // is the same condition under which Window_Loaded shows its grid.
                            da.UserMediaCategory = tbArticleUserMediaCategory.Text.Trim();
                        }
                    }
                }
                catch (Exception ex) { Trace.WriteLine(ex.Message); }
            }
            else if (ViewMode == ArticleInfoViewMode.EditNSend)
            {
                string title_edited = tbArticleTitle.Text.Trim();
                string reporter_edited = tbArticleReporter.Text.Trim();

                // If neither the title nor the reporter changed, the method returns before
                // closing. No request is sent, and the dialog stays open.
                if (ar.strTitle == title_edited && ar.strReporter == reporter_edited)
                {
                    return;
                }

                ServerInfo si = window.si;
                // Changes are sent one field at a time: title first, then reporter. Each request
                // carries the article serial, the URL-encoded new value and a fresh GUID from
                // MakeGUID.
                if (ar.strTitle != title_edited)
                {
                    string url = "http://" + si.GetServerAddress("SM5_SERVICE_SERVER") + "/scrapmaster/title_edit.php";
                    string param = "article_serial=" + ar.strSerial + "&title=" + System.Web.HttpUtility.UrlEncode(title_edited) + "&dummy=" + new Util().MakeGUID();
                    string ret = si.GetHttpData(url, param, 1, false);
                    // Only a reply of "SUCCESS", ignoring case and surrounding whitespace, counts
                    // as success. On failure a warning is shown and the dialog stays open. A title
                    // that was already accepted stays updated on ar.
                    if (ret.Trim().ToUpper() != "SUCCESS")
                    {
                        CustomMessageBox.Show("제목 수정 실패", Default.MESSAGEBOX_HEADER, MessageBoxButton.OK, MessageBoxImage.Warning);
                        return;
                    }
                    ar.strTitle = title_edited;
                }
                if (ar.strReporter != reporter_edited)
                {
                    string url = "http://" + si.GetServerAddress("SM5_SERVICE_SERVER") + "/scrapmaster/reporter_edit.php";
                    string param = "article_serial=" + ar.strSerial + "&reporter=" + System.Web.HttpUtility.UrlEncode(reporter_edited) + "&dummy=" + new Util().MakeGUID();
                    string ret = si.GetHttpData(url, param, 1, false);
                    if (ret.Trim().ToUpper() != "SUCCESS")
                    {
                        CustomMessageBox.Show("기자명 수정 실패", Default.MESSAGEBOX_HEADER, MessageBoxButton.OK, MessageBoxImage.Warning);
                        return;
                    }
                    ar.strReporter = reporter_edited;
                }
            }
            else if (ViewMode == ArticleInfoViewMode.Make)
            {
                try
                {
                    // Make mode uses the same date normalization as Modify, so this.date always
                    // ends up in yyyy-MM-dd form.
                    string date = dpPubDate.Text.Trim();
                    if (date.IndexOf("/") == 2) // mm/dd/yyyy
                    {
                        DateTime dt;
                        if (DateTime.TryParseExact(date, "MM/dd/yyyy", new System.Globalization.CultureInfo("ko-KR"), System.Globalization.DateTimeStyles.None, out dt))
                        {
                            date = dt.ToString("yyyy-MM-dd");
                        }
                        else
                        {
                            date = DateTime.Today.ToString("yyyy-MM-dd");
                        }
                    }
                    else if (date.IndexOf("-") == 4 || date.IndexOf("/") == 4) // yyyy-mm-dd or yyyy/mm/dd
                    {
                        date = date.Replace("/", "-");
                        DateTime dt;
                        if (DateTime.TryParseExact(date, "yyyy-MM-dd", new System.Globalization.CultureInfo("ko-KR"), System.Globalization.DateTimeStyles.None, out dt))
                        {
                            date = dt.ToString("yyyy-MM-dd");
                        }
                        else
                        {
                            date = DateTime.Today.ToString("yyyy-MM-dd");
                        }
                    }
                    else
                    {
                        date = DateTime.Today.ToString("yyyy-MM-dd");
                    }

                    this.title = title;
                    this.date = date;
                    this.reporter = tbArticleReporter.Text.Trim();
                    this.category = tbArticleCategory.Text.Trim();

                    pagename = tbArticlePageName.Text.Trim();
                    if (pagename.Length == 3)
                    {
                        pagename = pagename + "면";
                    }
                    else
                    {
                        pagename = "";
                    }

                    string medianame = cbeMediaName.Text.Trim();
                    if (!bisPremium)
                    {
                        medianame = tbMediaName.Text.Trim();
                    }
                    else
                    {
                        if (window.pi != null)
                        {
                            string mediacode = "";
                            // The Make-mode constructor never assigns ar, so here mediacode stays
                            // "" when the media name is looked up.
                            if (ar != null)
                            {
                                if (ar.nArticleMode == ArticleMode.PaperArticle || ar.nArticleMode == ArticleMode.CropPaperArticle)
                                {
                                    mediacode = ar.strSerial.Substring(8, 4);
                                }
                                else
                                {
                                    mediacode = ar.strOnlineArticleMediaCode;
                                }
                            }

                            if (window.pi.FindPremiumMediaID(medianame, mediacode) == "0")
                            {
                                window.pi.AddMediaNameToMediaClassNoAsync(medianame, false);
                            }
                        }
                    }
                    // All results are stored in the public fields. Exceptions are traced, and the
                    // dialog still closes with DialogResult true.
                    this.medianame = medianame;
                }
                catch (Exception ex) { Trace.WriteLine(ex.Message); }
            }
            Log4NetUtil.ActionLogWriteToFile("E-037-B-0003");

            // Setting DialogResult on a window shown with ShowDialog closes it and returns true to
            // the caller. Close is also called explicitly.
            DialogResult = true;
            Close();
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            Close();
        }

        /// <summary>
        /// This runs after construction, so the fields and ViewMode are already set. It first fills
        /// both the editable controls and their _V counterparts, then decides which of them, or
        /// their Border elements, are visible for the mode and article kind.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            if (ViewMode == ArticleInfoViewMode.Make)
            {
                tbArticleTitle.Text = title;
                // In Make mode the same media name goes into both the combo box and the text box,
                // because GetMediaList decides which one is shown.
                cbeMediaName.Text = medianame;
                tbMediaName.Text = medianame;
                dpPubDate.Text = date;
                tbArticleReporter.Text = reporter;
                tbArticleCategory.Text = category;
                tbArticlePageName.Text = pagename;

                cbeMediaName_V.Text = medianame;
                dpPubDate_V.Text = date;
            }
            else
            {
                // Fields come from the FennevelArticle's _table values when one is given;
                // otherwise they come from the plain article. ar must not be null when da is null.
                if (da != null)
                {
                    tbArticleTitle.Text = da.title_table;
                    cbeMediaName.Text = da.medianame_table;
                    tbMediaName.Text = da.medianame_table;
                    dpPubDate.Text = da.date_table;
                    tbArticleReporter.Text = da.reporter_table;
                    tbArticleCategory.Text = da.category_table;
                    // The "면" suffix is stripped for display. btnApply_Click adds it again for
                    // three-character entries.
                    tbArticlePageName.Text = da.pagename_table.Replace("면", "");

                    tbArticleTitle_V.Text = da.title_table;
                    cbeMediaName_V.Text = da.medianame_table;
                    dpPubDate_V.Text = da.date_table;
                    tbArticleReporter_V.Text = da.reporter_table;
                    tbArticleCategory_V.Text = da.category_table;
                    tbArticlePageName_V.Text = da.pagename_table.Replace("면", "");

                    if (ViewMode == ArticleInfoViewMode.Modify)
                    {
                        if (window.setting.bEnableUserMediaCategory)
                        {
                            gridUserMediaCategory.Visibility = Visibility.Visible;
                            tbArticleUserMediaCategory.Text = da.UserMediaCategory;
                        }
                    }

                    tbArticleSubInfo1.Text = da.subinfo1_table;
                }
                else
                {
                    // This branch reads straight from the Article. ar must not be null here, and
                    // its strPageName is expected to be non-null for Replace.
                    tbArticleTitle.Text = ar.strTitle;
                    cbeMediaName.Text = ar.strMediaData;
                    tbMediaName.Text = ar.strMediaData;
                    dpPubDate.Text = ar.strMediaDate;
                    tbArticleReporter.Text = ar.strReporter;
                    tbArticleCategory.Text = ar.strCategory;
                    tbArticlePageName.Text = ar.strPageName.Replace("면", "");

                    tbArticleTitle_V.Text = ar.strTitle;
                    cbeMediaName_V.Text = ar.strMediaData;
                    dpPubDate_V.Text = ar.strMediaDate;
                    tbArticleReporter_V.Text = ar.strReporter;
                    tbArticleCategory_V.Text = ar.strCategory;
                    tbArticlePageName_V.Text = ar.strPageName.Replace("면", "");
                }
            }

            // The visibility rules below match the Modify write paths in btnApply_Click. Image and
            // text-box articles keep every field editable. Paper articles swap the media, date,
            // category and page inputs for their Border elements. Online-style articles lock the
            // title and date but keep the media text, category and page boxes editable.
            if (ViewMode == ArticleInfoViewMode.Modify)
            {
                if (ar.nArticleMode == ArticleMode.ImageArticle || ar.nArticleMode == ArticleMode.TextBoxArticle)
                {
                    tbArticleCategory.Visibility = Visibility.Visible;
                    tbArticlePageName.Visibility = Visibility.Visible;
                    tbArticleCategoryBorder.Visibility = Visibility.Hidden;
                    tbArticlePageNameBorder.Visibility = Visibility.Hidden;
                }
                else if (ar.nArticleMode == ArticleMode.PaperArticle || ar.nArticleMode == ArticleMode.CropPaperArticle)
                {
                    // Disabling these controls as well as hiding them keeps their values from
                    // being changed.
                    cbeMediaName.IsEnabled = false;
                    dpPubDate.IsEnabled = false;

                    cbeMediaName.Visibility = Visibility.Hidden;
                    tbMediaName.Visibility = Visibility.Visible;
                    dpPubDate.Visibility = Visibility.Hidden;

                    cbeMediaNameBorder.Visibility = Visibility.Hidden;
                    dpPubDateBorder.Visibility = Visibility.Visible;

                    tbArticleCategory.Visibility = Visibility.Hidden;
                    tbArticlePageName.Visibility = Visibility.Hidden;

                    tbArticleCategoryBorder.Visibility = Visibility.Visible;
                    tbArticlePageNameBorder.Visibility = Visibility.Visible;
                }
                else if (ar.nArticleMode == ArticleMode.UserMakeArticle || ar.nArticleMode == ArticleMode.OnlineArticle ||
                    ar.nArticleMode == ArticleMode.AirNewsArticle || ar.nArticleMode == ArticleMode.AefCompatibleArticle)
                {
                    cbeMediaName.IsEnabled = false;
                    dpPubDate.IsEnabled = false;

                    tbArticleTitleBorder.Visibility = Visibility.Visible;
                    cbeMediaNameBorder.Visibility = Visibility.Hidden;
                    dpPubDateBorder.Visibility = Visibility.Visible;
                    tbArticleCategoryBorder.Visibility = Visibility.Hidden;
                    tbArticlePageNameBorder.Visibility = Visibility.Hidden;

                    tbArticleTitle.Visibility = Visibility.Hidden;
                    cbeMediaName.Visibility = Visibility.Hidden;
                    tbMediaName.Visibility = Visibility.Visible;
                    dpPubDate.Visibility = Visibility.Hidden;

                    tbArticleCategory.Visibility = Visibility.Visible;
                    tbArticlePageName.Visibility = Visibility.Visible;
                }
                else
                {
                    tbArticleCategory.Visibility = Visibility.Hidden;
                    tbArticlePageName.Visibility = Visibility.Hidden;

                    tbArticleCategoryBorder.Visibility = Visibility.Visible;
                    tbArticlePageNameBorder.Visibility = Visibility.Visible;
                }

                // InfoGrid5 is shown only in Modify mode. It is hidden in View, EditNSend and
                // Make.
                InfoGrid5.Visibility = Visibility.Visible;
            }
            else if (ViewMode == ArticleInfoViewMode.View)
            {
                // View mode is read-only. Apply is hidden, the cancel button becomes the only way
                // to close, and every editable input is hidden in favour of its Border element.
                btnApply.Visibility = Visibility.Hidden;
                btnCancel.Content = "닫기";

                tbArticleTitleBorder.Visibility = Visibility.Visible;
                cbeMediaNameBorder.Visibility = Visibility.Visible;
                dpPubDateBorder.Visibility = Visibility.Visible;
                tbArticleReporterBorder.Visibility = Visibility.Visible;
                tbArticleCategoryBorder.Visibility = Visibility.Visible;
                tbArticlePageNameBorder.Visibility = Visibility.Visible;

                tbArticleTitle.Visibility = Visibility.Hidden;
                cbeMediaName.Visibility = Visibility.Hidden;
                tbMediaName.Visibility = Visibility.Hidden;
                dpPubDate.Visibility = Visibility.Hidden;
                tbArticleReporter.Visibility = Visibility.Hidden;
                tbArticleCategory.Visibility = Visibility.Hidden;
                tbArticlePageName.Visibility = Visibility.Hidden;

                InfoGrid5.Visibility = Visibility.Hidden;
            }
            else if (ViewMode == ArticleInfoViewMode.EditNSend)
            {
                // EditNSend shows editable boxes only for title and reporter. Those are the only
                // two fields that btnApply_Click compares and sends to the server.
                cbeMediaName.IsEnabled = false;
                dpPubDate.IsEnabled = false;

                cbeMediaName.Visibility = Visibility.Hidden;
                tbMediaName.Visibility = Visibility.Hidden;
                dpPubDate.Visibility = Visibility.Hidden;

                cbeMediaNameBorder.Visibility = Visibility.Visible;
                dpPubDateBorder.Visibility = Visibility.Visible;

                tbArticleCategory.Visibility = Visibility.Hidden;
                tbArticlePageName.Visibility = Visibility.Hidden;

                tbArticleCategoryBorder.Visibility = Visibility.Visible;
                tbArticlePageNameBorder.Visibility = Visibility.Visible;

                InfoGrid5.Visibility = Visibility.Hidden;
            }
            else if (ViewMode == ArticleInfoViewMode.Make)
            {
                // In Make mode the apply button is relabelled, and the extra info grid stays
                // hidden.
                btnApply.Content = "추가";
                InfoGrid5.Visibility = Visibility.Hidden;
            }
        }

        /// <summary>
        /// The media and date selection handlers and the focus handlers below only write their own
        /// action-log codes; they do not change any state.
        /// </summary>
        private void cbeMediaName_SelectedIndexChanged(object sender, RoutedEventArgs e)
        {
            Log4NetUtil.ActionLogWriteToFile("E-037-M-0004");
        }

        private void dpPubDate_SelectedDateChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            Log4NetUtil.ActionLogWriteToFile("E-037-M-0005");
        }

        private void tbArticleTitle_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            Log4NetUtil.ActionLogWriteToFile("E-037-M-0001");
        }

        private void tbArticleReporter_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            Log4NetUtil.ActionLogWriteToFile("E-037-M-0002");
        }

        private void tbArticleCategory_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            Log4NetUtil.ActionLogWriteToFile("E-037-M-0006");
        }

        private void tbArticlePageName_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            Log4NetUtil.ActionLogWriteToFile("E-037-M-0007");
        }

        /// <summary>
        /// The setting is written right away on every click, so the change stays even if the dialog
        /// is later cancelled.
        /// </summary>
        private void cbImageArticleResize_Click(object sender, RoutedEventArgs e)
        {
            Log4NetUtil.ActionLogWriteToFile("E-037-M-0008");
            window.setting.bEnableImageArticleResize = (bool)cbImageArticleResize.IsChecked;
        }

        private void tbArticleSubInfo1_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {

        }
    }
}
