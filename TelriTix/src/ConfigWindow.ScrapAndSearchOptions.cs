/*
 * Settings-dialog handlers for highlight colours, scrap pages, search, upload and auto-mail
 * options, writing most choices straight into mainWindow.setting as soon as a control is clicked,
 * with no separate apply step. Most handlers also log an action code through Log4NetUtil before or
 * after the write. Some set change flags (IsChangedMarkerset, bIsSizeFormatChanged,
 * ChangeDefaultScrapPageBackground, IsChangedArticleInfoFont, ResetAllSetting) for whoever reads
 * this window afterwards. Marker colour edits schedule a delayed repaint of the paper-view
 * highlights through a shared DispatcherTimer. The auto-mail tab loads its server data lazily the
 * first time it is selected.
 */
using System;
using System.ComponentModel;
using System.Security.Cryptography;
using System.Windows;
using System.Windows.Controls;

namespace TelriTix
{
    /// <summary>
    /// ConfigWindow.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class ConfigWindow : Window, INotifyPropertyChanged
    {
        /// <summary>
        /// Opens the marker colour dialog seeded from the current settings. On OK it writes every
        /// value back to the settings and schedules a highlight repaint. The settings store
        /// System.Drawing colours with alpha, but the dialog takes WPF colours and a separate
        /// opacity, so each colour is split here into RGB plus an int opacity (0–255, from the byte
        /// A).
        /// </summary>
        private void btnMarkerColorSet_Click(object sender, RoutedEventArgs e)
        {
            // FromRgb always yields alpha 255, so the stored alpha survives only in fillOpacity;
            // the same split is used for stroke and paper-view fill.
            System.Windows.Media.Color fillColor = System.Windows.Media.Color.FromRgb(mainWindow.setting.HighlightFillColor.R, mainWindow.setting.HighlightFillColor.G, mainWindow.setting.HighlightFillColor.B);
            int fillOpacity = mainWindow.setting.HighlightFillColor.A;

            System.Windows.Media.Color strokeColor = System.Windows.Media.Color.FromRgb(mainWindow.setting.HighlightStrokeColor.R, mainWindow.setting.HighlightStrokeColor.G, mainWindow.setting.HighlightStrokeColor.B);
            int strokeOpacity = mainWindow.setting.HighlightStrokeColor.A;

            // Only RGB is taken for the text colour; its alpha is not passed to the dialog and is
            // written back as 255 below.
            System.Windows.Media.Color textColor = System.Windows.Media.Color.FromRgb(mainWindow.setting.HighlightOnlineTextColor.R, mainWindow.setting.HighlightOnlineTextColor.G, mainWindow.setting.HighlightOnlineTextColor.B);
            bool textUnderline = mainWindow.setting.bOnlineHighlightUnderlineEnable;

            System.Windows.Media.Color paperViewHighlightKeywordMarkFillColor = System.Windows.Media.Color.FromRgb(mainWindow.setting.PaperViewHighlightKeywordMarkFillColor.R, mainWindow.setting.PaperViewHighlightKeywordMarkFillColor.G, mainWindow.setting.PaperViewHighlightKeywordMarkFillColor.B);
            int paperViewHighlightKeywordMarkFillOpacity = mainWindow.setting.PaperViewHighlightKeywordMarkFillColor.A;

            Log4NetUtil.ActionLogWriteToFile("C-001-B-0005");
            // Owner is set so the modal dialog stays above this settings window.
            MarkerColorSetWindow markerColorSetWindow = new MarkerColorSetWindow(mainWindow);
            markerColorSetWindow.Owner = this;
            markerColorSetWindow.FillColor = fillColor;
            markerColorSetWindow.FillOpacity = fillOpacity;
            markerColorSetWindow.StrokeColor = strokeColor;
            markerColorSetWindow.StrokeOpacity = strokeOpacity;
            markerColorSetWindow.TextColor = textColor;
            markerColorSetWindow.TextUnderline = textUnderline;

            markerColorSetWindow.paperViewHighlightKeywordMarkFillColor = paperViewHighlightKeywordMarkFillColor;
            markerColorSetWindow.paperViewHighlightKeywordMarkFillOpacity = paperViewHighlightKeywordMarkFillOpacity;

            // ShowDialog returns bool?; comparing to true treats both false and null (closed
            // without a result) as cancel, leaving the settings untouched.
            if (markerColorSetWindow.ShowDialog() == true)
            {
                // change becomes true when fill colour, fill opacity, stroke colour, stroke
                // opacity, text colour or underline differ from the values passed in; it ends up
                // in IsChangedMarkerset.
                bool change = false;

                if (fillColor != markerColorSetWindow.FillColor)
                {
                    fillColor = markerColorSetWindow.FillColor;
                    change = true;
                }
                if (fillOpacity != markerColorSetWindow.FillOpacity)
                {
                    fillOpacity = markerColorSetWindow.FillOpacity;
                    change = true;
                }
                if (strokeColor != markerColorSetWindow.StrokeColor)
                {
                    strokeColor = markerColorSetWindow.StrokeColor;
                    change = true;
                }
                if (strokeOpacity != markerColorSetWindow.StrokeOpacity)
                {
                    strokeOpacity = markerColorSetWindow.StrokeOpacity;
                    change = true;
                }
                if (textColor != markerColorSetWindow.TextColor)
                {
                    textColor = markerColorSetWindow.TextColor;
                    change = true;
                }
                if (textUnderline != markerColorSetWindow.TextUnderline)
                {
                    textUnderline = markerColorSetWindow.TextUnderline;
                    change = true;
                }
                if (paperViewHighlightKeywordMarkFillColor != markerColorSetWindow.paperViewHighlightKeywordMarkFillColor)
                {
                    paperViewHighlightKeywordMarkFillColor = markerColorSetWindow.paperViewHighlightKeywordMarkFillColor;
                }
                if (paperViewHighlightKeywordMarkFillOpacity != markerColorSetWindow.paperViewHighlightKeywordMarkFillOpacity)
                {
                    paperViewHighlightKeywordMarkFillOpacity = markerColorSetWindow.paperViewHighlightKeywordMarkFillOpacity;
                }

                // The split values are recombined into ARGB. For example, fillOpacity 128 with RGB
                // (255, 255, 0) gives a half-transparent yellow. These writes happen on every OK,
                // whether or not anything changed.
                mainWindow.setting.HighlightFillColor = System.Drawing.Color.FromArgb(fillOpacity, (int)fillColor.R, (int)fillColor.G, (int)fillColor.B);
                mainWindow.setting.HighlightStrokeColor = System.Drawing.Color.FromArgb(strokeOpacity, (int)strokeColor.R, (int)strokeColor.G, (int)strokeColor.B);
                mainWindow.setting.HighlightOnlineTextColor = System.Drawing.Color.FromArgb(255, (int)textColor.R, (int)textColor.G, (int)textColor.B);
                mainWindow.setting.bOnlineHighlightUnderlineEnable = textUnderline;
                mainWindow.setting.PaperViewHighlightKeywordMarkFillColor = System.Drawing.Color.FromArgb(paperViewHighlightKeywordMarkFillOpacity, (int)paperViewHighlightKeywordMarkFillColor.R, (int)paperViewHighlightKeywordMarkFillColor.G, (int)paperViewHighlightKeywordMarkFillColor.B);

                // The repaint is deferred by the timer rather than run inline.
                this.PageMarkerRefreshTimerStart();

                // Overwrites the flag each time, so a later OK with no edits sets
                // IsChangedMarkerset back to false.
                IsChangedMarkerset = change;
            }
        }

        /// <summary>
        /// Debounces highlight repaints: the timer is created lazily once, and every call restarts
        /// its one-second countdown. Two calls 0.5 s apart therefore produce a single repaint about
        /// 1 s after the second call.
        /// </summary>
        public void PageMarkerRefreshTimerStart()
        {
            // Checking for null lets the Tick handler be attached only once; attaching it on every
            // call would make each tick repaint several times.
            if (this.PageMarkerRefreshTimer == null)
            {
                this.PageMarkerRefreshTimer = new System.Windows.Threading.DispatcherTimer();
                this.PageMarkerRefreshTimer.Interval = TimeSpan.FromMilliseconds(1000);
                this.PageMarkerRefreshTimer.Tick += new EventHandler(PageMarkerRefreshTimer_Tick);
            }
            // Stop before Start resets the interval if the timer is already running, which is what
            // pushes the repaint back on repeated calls.
            if (PageMarkerRefreshTimer.IsEnabled)
            {
                PageMarkerRefreshTimer.Stop();
            }
            this.PageMarkerRefreshTimer.Start();
        }

        /// <summary>
        /// Runs once per scheduled refresh on the dispatcher thread.
        /// </summary>
        private void PageMarkerRefreshTimer_Tick(object sender, EventArgs e)
        {
            // Stopping first makes the timer one-shot; without it MakeHighlightMakerOnPaperView
            // would run every second.
            this.PageMarkerRefreshTimer.Stop();

            try
            {
                // Any exception from the repaint is written to the trace output and swallowed, so
                // a failed refresh does not escape into the dispatcher.
                this.mainWindow.MakeHighlightMakerOnPaperView();
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// Selects real-size format 0 and sets both the article-info and size-format change flags;
        /// the handler for format 1 below does the same with value 1.
        /// </summary>
        private void radioRealSizeFormat0_Click(object sender, RoutedEventArgs e)
        {
            Log4NetUtil.ActionLogWriteToFile("C-001-B-0016");
            this.mainWindow.setting.PaperArticleRealSizeFormat = 0;
            bIsArticleInfoOptionChanged = true;
            bIsSizeFormatChanged = true;
        }
        private void radioRealSizeFormat1_Click(object sender, RoutedEventArgs e)
        {
            Log4NetUtil.ActionLogWriteToFile("C-001-B-0017");
            this.mainWindow.setting.PaperArticleRealSizeFormat = 1;
            bIsArticleInfoOptionChanged = true;
            bIsSizeFormatChanged = true;
        }

        /// <summary>
        /// Stores the double-click behaviour as a mode number, 0 here and 1 in the next handler.
        /// </summary>
        private void radioArticleDoubleClickFunc0_Click(object sender, RoutedEventArgs e)
        {
            Log4NetUtil.ActionLogWriteToFile("C-006-B-0016");
            this.mainWindow.setting.nArticleDoubleClickFuncMode = 0;
        }
        private void radioArticleDoubleClickFunc1_Click(object sender, RoutedEventArgs e)
        {
            Log4NetUtil.ActionLogWriteToFile("C-006-B-0017");
            this.mainWindow.setting.nArticleDoubleClickFuncMode = 1;
        }

        /// <summary>
        /// The two search view radios map to a single bool: mode 0 stores false and mode 1 stores
        /// true.
        /// </summary>
        private void radioSearchArticleViewMode0_Click(object sender, RoutedEventArgs e)
        {
            Log4NetUtil.ActionLogWriteToFile("C-005-B-0005");
            this.mainWindow.setting.bArticleViewPaperShowEnable = false;
        }

        private void radioSearchArticleViewMode1_Click(object sender, RoutedEventArgs e)
        {
            Log4NetUtil.ActionLogWriteToFile("C-005-B-0006");
            this.mainWindow.setting.bArticleViewPaperShowEnable = true;
        }

        /// <summary>
        /// The (bool) cast on IsChecked requires a two-state checkbox; a null (indeterminate) value
        /// would throw InvalidOperationException. The other checkbox handlers here use the same
        /// cast.
        /// </summary>
        private void cbScrapPageCenerMarkEnable_Click(object sender, RoutedEventArgs e)
        {
            Log4NetUtil.ActionLogWriteToFile("C-006-B-0003");
            this.mainWindow.setting.bCenterMarkEnable = (bool)cbScrapPageCenerMarkEnable.IsChecked;
        }

        /// <summary>
        /// Fires for every colour change, including ones raised while the window is still being
        /// filled in.
        /// </summary>
        private void ceScrapPageOffsetRectColor_ColorChanged(object sender, RoutedEventArgs e)
        {
            // Until isInit is true the event is ignored, so colours set while controls are being
            // populated are not written back to the settings.
            if (!isInit) return;

            // Alpha is fixed at 255, so any transparency picked in the editor is dropped when
            // stored.
            this.mainWindow.setting.ScrapPageOffsetRectColor = System.Drawing.Color.FromArgb(255, (int)ceScrapPageOffsetRectColor.Color.R, (int)ceScrapPageOffsetRectColor.Color.G, (int)ceScrapPageOffsetRectColor.Color.B);
        }

        private void cbArticleViewRatioVisible_Click(object sender, RoutedEventArgs e)
        {
            Log4NetUtil.ActionLogWriteToFile("C-005-B-0009");
            mainWindow.setting.ArticleViewRatioVisible = (bool)cbArticleViewRatioVisible.IsChecked;
        }

        /// <summary>
        /// The notice says the sync setting applies only after the program is restarted; the
        /// setting is still written immediately after the message box closes.
        /// </summary>
        private void cbScrapListCloudSyncEnable_Click(object sender, RoutedEventArgs e)
        {
            Log4NetUtil.ActionLogWriteToFile("C-001-B-0028");
            CustomMessageBox.Show("스크랩 목록 동기화 기능 설정은 스크랩마스터를 재시작해야 적용 됩니다.", Default.MESSAGEBOX_HEADER, true);

            mainWindow.setting.ScrapListCloudSyncEnable = (bool)cbScrapListCloudSyncEnable.IsChecked;
        }

        private void cbArticleDuplicateScrapEnable_Click(object sender, RoutedEventArgs e)
        {
            mainWindow.setting.ArticleDuplicateScrapEnable = (bool)cbArticleDuplicateScrapEnable.IsChecked;
        }

        private void cbArticleView1ClickScrapEnable_Click(object sender, RoutedEventArgs e)
        {
            Log4NetUtil.ActionLogWriteToFile("C-005-B-0010");
            mainWindow.setting.ArticleView1ClickScrapEnable = (bool)cbArticleView1ClickScrapEnable.IsChecked;
        }

        private void cbOnlineArticleScrapInsertURLEnable_Click(object sender, RoutedEventArgs e)
        {
            Log4NetUtil.ActionLogWriteToFile("C-005-B-0004");
            mainWindow.setting.bOnlineArticleScrapInsertURLEnable = (bool)cbOnlineArticleScrapInsertURLEnable.IsChecked;
        }

        /// <summary>
        /// Lets the user pick default horizontal and vertical background images. On OK it stores
        /// both paths as defaults and copies the chosen background onto every page currently in
        /// scrapData.colScrapPage.
        /// </summary>
        private void btnSetDefaultScrapPageBackground_Click(object sender, RoutedEventArgs e)
        {
            Log4NetUtil.ActionLogWriteToFile("C-006-B-0011");
            // The second constructor argument is true here, the default-background mode of the
            // dialog.
            SetScrapPageBackgroundWindow setScrapPageBackgroundWindow = new SetScrapPageBackgroundWindow(mainWindow, true);
            setScrapPageBackgroundWindow.Owner = this;

            if (setScrapPageBackgroundWindow.ShowDialog() == true)
            {
                this.mainWindow.setting.DefaultScrapPageHorBackgroundImagePath = setScrapPageBackgroundWindow.scrapBackground.strPageHorImagePath;
                this.mainWindow.setting.DefaultScrapPageVerBackgroundImagePath = setScrapPageBackgroundWindow.scrapBackground.strPageVerImagePath;

                // Set before the per-page loop, so the flag is already raised even if a copy
                // inside the loop throws.
                ChangeDefaultScrapPageBackground = true;

                foreach (ScrapPage scrapPage in this.mainWindow.scrapData.colScrapPage)
                {
                    scrapPage.scrapPageBackground.CopyBackground(setScrapPageBackgroundWindow.scrapBackground);
                }
            }
        }
        /// <summary>
        /// Clears the default backgrounds only when at least one default path is non-empty and the
        /// user confirms. Otherwise nothing changes and no action is logged.
        /// </summary>
        private void btnResetDefaultScrapPageBackground_Click(object sender, RoutedEventArgs e)
        {
            if (this.mainWindow.setting.DefaultScrapPageHorBackgroundImagePath != "" || this.mainWindow.setting.DefaultScrapPageVerBackgroundImagePath != "")
            {
                if (CustomMessageBox.Show("기본 배경설정을 초기화 하시겠습니까?", Default.MESSAGEBOX_HEADER, MessageBoxButton.YesNo, MessageBoxImage.Question, true) == MessageBoxResult.Yes)
                {
                    Log4NetUtil.ActionLogWriteToFile("C-006-B-0012");
                    ChangeDefaultScrapPageBackground = true;
                    this.mainWindow.setting.DefaultScrapPageHorBackgroundImagePath = "";
                    this.mainWindow.setting.DefaultScrapPageVerBackgroundImagePath = "";

                    // Unlike the set handler, this blanks only the two image paths on each
                    // existing page rather than copying a whole background object.
                    foreach(ScrapPage scrapPage in this.mainWindow.scrapData.colScrapPage)
                    {
                        scrapPage.scrapPageBackground.strPageHorImagePath = "";
                        scrapPage.scrapPageBackground.strPageVerImagePath = "";
                    }
                }
            }
        }

        /// <summary>
        /// The three vertical alignment radios map to Top, VCenter and Bottom, and the next three
        /// map horizontal alignment to Left, HCenter and Right.
        /// </summary>
        private void radioDefaultArticleVAlignMode0_Click(object sender, RoutedEventArgs e)
        {
            Log4NetUtil.ActionLogWriteToFile("C-006-B-0029");
            mainWindow.setting.DefaultArticleVAlignMode = ArticleVAlignMode.Top;
        }
        private void radioDefaultArticleVAlignMode1_Click(object sender, RoutedEventArgs e)
        {
            Log4NetUtil.ActionLogWriteToFile("C-006-B-0030");
            mainWindow.setting.DefaultArticleVAlignMode = ArticleVAlignMode.VCenter;
        }
        private void radioDefaultArticleVAlignMode2_Click(object sender, RoutedEventArgs e)
        {
            Log4NetUtil.ActionLogWriteToFile("C-006-B-0031");
            mainWindow.setting.DefaultArticleVAlignMode = ArticleVAlignMode.Bottom;
        }

        private void radioDefaultArticleHAlignMode0_Click(object sender, RoutedEventArgs e)
        {
            Log4NetUtil.ActionLogWriteToFile("C-006-B-0026");
            mainWindow.setting.DefaultArticleHAlignMode = ArticleHAlignMode.Left;
        }
        private void radioDefaultArticleHAlignMode1_Click(object sender, RoutedEventArgs e)
        {
            Log4NetUtil.ActionLogWriteToFile("C-006-B-0027");
            mainWindow.setting.DefaultArticleHAlignMode = ArticleHAlignMode.HCenter;
        }
        private void radioDefaultArticleHAlignMode2_Click(object sender, RoutedEventArgs e)
        {
            Log4NetUtil.ActionLogWriteToFile("C-006-B-0028");
            mainWindow.setting.DefaultArticleHAlignMode = ArticleHAlignMode.Right;
        }
        /// <summary>
        /// IsChecked.Value throws if IsChecked is null, so this also relies on a two-state
        /// checkbox.
        /// </summary>
        private void cbEnableOnlineArticleVAlign_Click(object sender, RoutedEventArgs e)
        {
            mainWindow.setting.OnlineArticleVAlignEnable = cbEnableOnlineArticleVAlign.IsChecked.Value;
        }

        /// <summary>
        /// The online alignment radios are usable only while the enable box is checked. These
        /// Checked and Unchecked handlers keep their IsEnabled state in step with it, and the Click
        /// handler above stores the bool.
        /// </summary>
        private void cbEnableOnlineArticleVAlign_Checked(object sender, RoutedEventArgs e)
        {
            radioDefaultOnlineArticleVAlignMode0.IsEnabled = true;
            radioDefaultOnlineArticleVAlignMode1.IsEnabled = true;
            radioDefaultOnlineArticleVAlignMode2.IsEnabled = true;
        }

        private void cbEnableOnlineArticleVAlign_Unchecked(object sender, RoutedEventArgs e)
        {
            radioDefaultOnlineArticleVAlignMode0.IsEnabled = false;
            radioDefaultOnlineArticleVAlignMode1.IsEnabled = false;
            radioDefaultOnlineArticleVAlignMode2.IsEnabled = false;
        }

        /// <summary>
        /// Online articles keep their own vertical alignment setting, separate from
        /// DefaultArticleVAlignMode.
        /// </summary>
        private void radioDefaultOnlineArticleVAlignMode0_Click(object sender, RoutedEventArgs e)
        {
            mainWindow.setting.DefaultOnlineArticleVAlignMode = ArticleVAlignMode.Top;
        }
        private void radioDefaultOnlineArticleVAlignMode1_Click(object sender, RoutedEventArgs e)
        {
            mainWindow.setting.DefaultOnlineArticleVAlignMode = ArticleVAlignMode.VCenter;
        }
        private void radioDefaultOnlineArticleVAlignMode2_Click(object sender, RoutedEventArgs e)
        {
            mainWindow.setting.DefaultOnlineArticleVAlignMode = ArticleVAlignMode.Bottom;
        }

        /// <summary>
        /// The search type order is stored as a string token, Paper_Online_Union for mode 0 and
        /// Online_Paper_Union for mode 1; whatever reads SearchTypeOrder must match these exact
        /// strings.
        /// </summary>
        private void radioSearchTypeOrderMode0_Click(object sender, RoutedEventArgs e)
        {
            Log4NetUtil.ActionLogWriteToFile("C-005-B-0015");
            mainWindow.setting.SearchTypeOrder = "Paper_Online_Union";
        }
        private void radioSearchTypeOrderMode1_Click(object sender, RoutedEventArgs e)
        {
            Log4NetUtil.ActionLogWriteToFile("C-005-B-0016");
            mainWindow.setting.SearchTypeOrder = "Online_Paper_Union";
        }

        private void cbPremiumUploadHeaderFileEnable_Click(object sender, RoutedEventArgs e)
        {
            Log4NetUtil.ActionLogWriteToFile("C-006-B-0014");
            mainWindow.setting.PremiumUploadHeaderFileEnable = (bool)cbPremiumUploadHeaderFileEnable.IsChecked;
        }

        /// <summary>
        /// When server-side header creation is on, the header-file checkbox is greyed out. Its
        /// stored PremiumUploadHeaderFileEnable value is left as it was, not cleared.
        /// </summary>
        private void cbPremiumUploadHeaderServerMakeEnable_Click(object sender, RoutedEventArgs e)
        {
            Log4NetUtil.ActionLogWriteToFile("C-006-B-0013");
            mainWindow.setting.PremiumUploadHeaderServerMakeEnable = (bool)cbPremiumUploadHeaderServerMakeEnable.IsChecked;

            if (cbPremiumUploadHeaderServerMakeEnable.IsChecked == true)
            {
                cbPremiumUploadHeaderFileEnable.IsEnabled = false;
            }
            else
            {
                cbPremiumUploadHeaderFileEnable.IsEnabled = true;
            }
        }

        private void cbPremiumUploadExArticleHtmlUploadEnable_Click(object sender, RoutedEventArgs e)
        {
            mainWindow.setting.PremiumUploadExArticleHtmlUploadEnable = (bool)cbPremiumUploadExArticleHtmlUploadEnable.IsChecked;
        }

        private void cbPremiumUploadExArticleOrgImageUploadEnable_Click(object sender, RoutedEventArgs e)
        {
            Log4NetUtil.ActionLogWriteToFile("C-006-B-0015");
            mainWindow.setting.PremiumUploadExArticleOrgImageUploadEnable = (bool)cbPremiumUploadExArticleOrgImageUploadEnable.IsChecked;
        }

        private void cbPremiumUploadArticleFileParallelDisable_Click(object sender, RoutedEventArgs e)
        {
            mainWindow.setting.PremiumUploadArticleFileParallelDisable = (bool)cbPremiumUploadArticleFileParallelDisable.IsChecked;
        }

        private void cbEnableOnlineArticleMakeOldMode_Click(object sender, RoutedEventArgs e)
        {
            Log4NetUtil.ActionLogWriteToFile("C-006-B-0024");
            mainWindow.setting.bEnableOnlineArticleMakeOldMode = (bool)cbEnableOnlineArticleMakeOldMode.IsChecked;
        }

        private void cbExtentedArticleExMediaEnable_Click(object sender, RoutedEventArgs e)
        {
            Log4NetUtil.ActionLogWriteToFile("C-006-B-0025");
            this.mainWindow.setting.bExtentedArticleExMediaEnable = (bool)cbExtentedArticleExMediaEnable.IsChecked;
        }

        private void cbOnlineArticleTimePrintEnable_Click(object sender, RoutedEventArgs e)
        {
            this.mainWindow.setting.bArticleTimePrint = (bool)cbOnlineArticleTimePrintEnable.IsChecked;
        }

        /// <summary>
        /// The checkbox comes from sender, so this handler must be wired only to CheckBox controls;
        /// any other sender leaves checkbox null and the cast line throws. The other sender-based
        /// handlers below depend on the same wiring.
        /// </summary>
        private void ckb_group_article_Click(object sender, RoutedEventArgs e)
        {
            Log4NetUtil.ActionLogWriteToFile("C-005-B-0019");
            var checkbox = sender as CheckBox;
            this.mainWindow.setting.UseGroupArticle = (bool)checkbox.IsChecked;
        }

        private void ckb_group_article_hide_Click(object sender, RoutedEventArgs e)
        {
            Log4NetUtil.ActionLogWriteToFile("C-005-B-0020");
            var checkbox = sender as CheckBox;
            this.mainWindow.setting.UseGroupArticleHide = (bool)checkbox.IsChecked;
        }

        private void cbSameArticleFilteringDisable_Click(object sender, RoutedEventArgs e)
        {
            Log4NetUtil.ActionLogWriteToFile("C-005-B-0028");
            var checkbox = sender as CheckBox;
            this.mainWindow.setting.SearchResultSameArticleFilteringDisable = (bool)checkbox.IsChecked;
        }

        /// <summary>
        /// Each of the numbered exclusion checkboxes (keyword 1–4, advertisement 1–2, except 1–4)
        /// maps one-to-one to its own UseArticle_Except* setting.
        /// </summary>
        private void ckb_article_except_keyword1_Click(object sender, RoutedEventArgs e)
        {
            Log4NetUtil.ActionLogWriteToFile("C-005-B-0021");
            var checkbox = sender as CheckBox;
            this.mainWindow.setting.UseArticle_Except_Keyword1 = (bool)checkbox.IsChecked;
        }

        private void ckb_article_except_keyword2_Click(object sender, RoutedEventArgs e)
        {
            Log4NetUtil.ActionLogWriteToFile("C-005-B-0022");
            var checkbox = sender as CheckBox;
            this.mainWindow.setting.UseArticle_Except_Keyword2 = (bool)checkbox.IsChecked;
        }

        private void ckb_article_except_keyword3_Click(object sender, RoutedEventArgs e)
        {
            Log4NetUtil.ActionLogWriteToFile("C-005-B-0023");
            var checkbox = sender as CheckBox;
            this.mainWindow.setting.UseArticle_Except_Keyword3 = (bool)checkbox.IsChecked;
        }

        private void ckb_article_except_keyword4_Click(object sender, RoutedEventArgs e)
        {
            Log4NetUtil.ActionLogWriteToFile("C-005-B-0024");
            var checkbox = sender as CheckBox;
            this.mainWindow.setting.UseArticle_Except_Keyword4 = (bool)checkbox.IsChecked;
        }

        private void ckb_article_except_advertisement1_Click(object sender, RoutedEventArgs e)
        {
            Log4NetUtil.ActionLogWriteToFile("C-005-B-0026");
            var checkbox = sender as CheckBox;
            this.mainWindow.setting.UseArticle_Except_Advertisement1 = (bool)checkbox.IsChecked;
        }

        private void ckb_article_except_advertisement2_Click(object sender, RoutedEventArgs e)
        {
            Log4NetUtil.ActionLogWriteToFile("C-005-B-0027");
            var checkbox = sender as CheckBox;
            this.mainWindow.setting.UseArticle_Except_Advertisement2 = (bool)checkbox.IsChecked;
        }

        private void ckb_article_except1_Click(object sender, RoutedEventArgs e)
        {
            var checkbox = sender as CheckBox;
            this.mainWindow.setting.UseArticle_Except1 = (bool)checkbox.IsChecked;
        }

        private void ckb_article_except2_Click(object sender, RoutedEventArgs e)
        {
            Log4NetUtil.ActionLogWriteToFile("C-005-B-0025");
            var checkbox = sender as CheckBox;
            this.mainWindow.setting.UseArticle_Except2 = (bool)checkbox.IsChecked;
        }

        private void ckb_article_except3_Click(object sender, RoutedEventArgs e)
        {
            var checkbox = sender as CheckBox;
            this.mainWindow.setting.UseArticle_Except3 = (bool)checkbox.IsChecked;
        }

        private void ckb_article_except4_Click(object sender, RoutedEventArgs e)
        {
            var checkbox = sender as CheckBox;
            this.mainWindow.setting.UseArticle_Except4 = (bool)checkbox.IsChecked;
        }

        /// <summary>
        /// Writes the chosen maximum text count. It is ignored until isInit is set, so filling the
        /// combo box during setup does not overwrite the setting.
        /// </summary>
        private void cb_text_count_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (!isInit) return;

            try
            {
                // Unboxing SelectedValue to int works only when the item value is a boxed int. If
                // it is null or another type, the exception is traced and dText_MaxCount is left
                // unchanged.
                int nMaxCount = (int)cb_text_count.SelectedValue;
                // The equality check skips a redundant write when the same value is selected
                // again.
                if (this.mainWindow.setting.dText_MaxCount != nMaxCount)
                {
                    this.mainWindow.setting.dText_MaxCount = nMaxCount;
                }
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// The hide-grouped option only makes sense with grouping on, so its checkbox is enabled
        /// and disabled together with ckb_group_article.
        /// </summary>
        private void ckb_group_article_Checked(object sender, RoutedEventArgs e)
        {
            ckb_group_article_hide.IsEnabled = true;
        }

        private void ckb_group_article_Unchecked(object sender, RoutedEventArgs e)
        {
            ckb_group_article_hide.IsEnabled = false;
        }

        /// <summary>
        /// The handlers from here to the colour-popup handlers only log that a control was used.
        /// The actual values are read elsewhere, not written here.
        /// </summary>
        private void cbArticleInfoFontName_DropDownClosed(object sender, EventArgs e)
        {
            Log4NetUtil.ActionLogWriteToFile("C-001-M-0013");
        }

        private void cbArticleInfoFontSize_DropDownClosed(object sender, EventArgs e)
        {
            Log4NetUtil.ActionLogWriteToFile("C-001-M-0014");
        }

        private void tbEditorName_GotKeyboardFocus(object sender, System.Windows.Input.KeyboardFocusChangedEventArgs e)
        {
            Log4NetUtil.ActionLogWriteToFile("C-001-M-0029");
        }

        private void tbEditorDepart_GotKeyboardFocus(object sender, System.Windows.Input.KeyboardFocusChangedEventArgs e)
        {
            Log4NetUtil.ActionLogWriteToFile("C-001-M-0030");
        }

        private void tbEditorDesc_GotKeyboardFocus(object sender, System.Windows.Input.KeyboardFocusChangedEventArgs e)
        {
            Log4NetUtil.ActionLogWriteToFile("C-001-M-0031");
        }

        private void tbPaperGammaValue_GotKeyboardFocus(object sender, System.Windows.Input.KeyboardFocusChangedEventArgs e)
        {
            Log4NetUtil.ActionLogWriteToFile("C-005-M-0013");
        }

        private void ceScrapPageOffsetRectColor_PopupClosed(object sender, DevExpress.Xpf.Editors.ClosePopupEventArgs e)
        {
            Log4NetUtil.ActionLogWriteToFile("C-006-M-0004");
        }

        private void tbOffsetLeft_GotKeyboardFocus(object sender, System.Windows.Input.KeyboardFocusChangedEventArgs e)
        {
            Log4NetUtil.ActionLogWriteToFile("C-006-M-0005");
        }

        private void tbOffsetTop_GotKeyboardFocus(object sender, System.Windows.Input.KeyboardFocusChangedEventArgs e)
        {
            Log4NetUtil.ActionLogWriteToFile("C-006-M-0006");
        }

        private void tbOffsetRight_GotKeyboardFocus(object sender, System.Windows.Input.KeyboardFocusChangedEventArgs e)
        {
            Log4NetUtil.ActionLogWriteToFile("C-006-M-0007");
        }

        private void tbOffsetBottom_GotKeyboardFocus(object sender, System.Windows.Input.KeyboardFocusChangedEventArgs e)
        {
            Log4NetUtil.ActionLogWriteToFile("C-006-M-0008");
        }

        private void ceArticleOutlineOnPage_PopupClosed(object sender, DevExpress.Xpf.Editors.ClosePopupEventArgs e)
        {
            Log4NetUtil.ActionLogWriteToFile("C-006-M-0009");
        }
        private void tbArticleOutlineThicknessOnPage_GotKeyboardFocus(object sender, System.Windows.Input.KeyboardFocusChangedEventArgs e)
        {
            Log4NetUtil.ActionLogWriteToFile("C-006-M-0010");
        }

        private void tbExtentedArticleMaxWidthSizeRatio_GotKeyboardFocus(object sender, System.Windows.Input.KeyboardFocusChangedEventArgs e)
        {
            Log4NetUtil.ActionLogWriteToFile("C-006-M-0023");
        }

        private void tbCustomArticleFileName_GotKeyboardFocus(object sender, System.Windows.Input.KeyboardFocusChangedEventArgs e)
        {
            Log4NetUtil.ActionLogWriteToFile("C-007-M-0009");
        }

        private void ceArticleOutline_PopupClosed(object sender, DevExpress.Xpf.Editors.ClosePopupEventArgs e)
        {
            Log4NetUtil.ActionLogWriteToFile("C-007-M-0011");
        }

        private void tbArticleOutlineThickness_GotKeyboardFocus(object sender, System.Windows.Input.KeyboardFocusChangedEventArgs e)
        {
            Log4NetUtil.ActionLogWriteToFile("C-007-M-0012");
        }

        /// <summary>
        /// The three logo radios set the image height ratio to 1, 1.3 or 1.6. All three log the
        /// same action code and mark the article-info font as changed.
        /// </summary>
        private void radioLogo0_Click(object sender, RoutedEventArgs e)
        {
            mainWindow.setting.dImageHeightRatio = 1;
            Log4NetUtil.ActionLogWriteToFile("C-001-M-0032");
            IsChangedArticleInfoFont = true;
        }
        private void radioLogo1_Click(object sender, RoutedEventArgs e)
        {
            mainWindow.setting.dImageHeightRatio = 1.3;
            Log4NetUtil.ActionLogWriteToFile("C-001-M-0032");
            IsChangedArticleInfoFont = true;
        }
        private void radioLogo2_Click(object sender, RoutedEventArgs e)
        {
            mainWindow.setting.dImageHeightRatio = 1.6;
            Log4NetUtil.ActionLogWriteToFile("C-001-M-0032");
            IsChangedArticleInfoFont = true;
        }

        /// <summary>
        /// After confirmation it raises ResetAllSetting and closes this window with DialogResult
        /// true. Performing the reset is left to whoever opened the window and checks that flag.
        /// </summary>
        private void btnResetSetting_Click(object sender, RoutedEventArgs e)
        {
            if (CustomMessageBox.Show("모든 설정을 초기화 하시겠습니까?\r\n\r\n초기화시 프로그램이 종료 후 재실행되며 이전 설정을 되돌릴 수 없습니다.", Default.MESSAGEBOX_HEADER, MessageBoxButton.YesNo, MessageBoxImage.Warning, true) == MessageBoxResult.Yes)
            {
                ResetAllSetting = true;
                // Setting DialogResult on a window shown with ShowDialog already closes it; Close
                // follows directly.
                this.DialogResult = true;
                this.Close();
            }
        }

        /// <summary>
        /// Stores whether a drop mode can be chosen when dropping onto a scrap page, read straight
        /// from the sending checkbox.
        /// </summary>
        private void cbScrapPageDropModeSelectEnable_Click(object sender, RoutedEventArgs e)
        {
            var checkbox = sender as CheckBox;
            this.mainWindow.setting.ScrapPageDropModeSelectEnable = (bool)checkbox.IsChecked;
        }

        /// <summary>
        /// SelectionChanged is a routed event, so it also bubbles up from combo boxes and other
        /// selectors inside the tabs. The AddedItems count check and the TabItem cast filter those
        /// out.
        /// </summary>
        private void tabControl1_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (e.AddedItems.Count == 0) return;

            try
            {
                var item = e.AddedItems[0] as TabItem;
                if (item == null) return;
                // Only the mail tab (tabItem5) triggers work, and only until initmailsetting
                // becomes true. After that, switching back to the tab does nothing.
                if (item.Name == "tabItem5" && !initmailsetting)
                {
                    // Mail data is fetched from the server once and shared on mainWindow; if the
                    // server returns no groups, a single default group is added so the list is
                    // never empty.
                    if (mainWindow.mailData == null)
                    {
                        mainWindow.mailData = new Mail(mainWindow);
                        mainWindow.mailData.GetMailDataFromServer();
                        if (mainWindow.mailData.colMailGroup.Count == 0)
                        {
                            mainWindow.mailData.AddMailGroup("기본 그룹");
                        }
                    }
                    // Every group and address is unchecked each time this block runs, so
                    // selections start empty.
                    foreach (MailGroup mailGroup in mainWindow.mailData.colMailGroup)
                    {
                        mailGroup.bIsChecked = false;
                        foreach (MailAddr mailAddr in mailGroup.colMailAddr)
                        {
                            mailAddr.bIsChecked = false;
                        }
                    }
                    // The collection is bound only once; OnPropertyChanged tells the bindings that
                    // colMailGroup now points at mainWindow's collection.
                    if (colMailGroup == null)
                    {
                        this.colMailGroup = mainWindow.mailData.colMailGroup;
                        OnPropertyChanged("colMailGroup");
                    }

                    tbAutoMailGroupAdd.Text = "";
                    tbAutoMailNameAdd.Text = "";
                    tbAutoMailAddrAdd.Text = "";
                    // The auto-mail settings are read from the server and applied to the controls
                    // only on the first pass, when mailsetting is still null.
                    if (mailsetting == null)
                    {
                        mailsetting = new MailSetting(this.mainWindow);
                        ReadAutoMailSettingFromServer();
                        ApplyAutoMailSetting();
                    }

                    // Keyword and reporter lists are fetched if either is missing. If the server
                    // fetch still leaves one null, SyncAutoSearchKeyword(null) is called as a
                    // second attempt.
                    if (listSearchKeyword == null || listSearchReporter == null)
                    {
                        GetSearchKeywordDataFromServer();
                        if (listSearchKeyword == null || listSearchReporter == null)
                        {
                            SyncAutoSearchKeyword(null);
                        }
                    }

                    // The send-history search range defaults to midnight today through now, for
                    // example 00:00 to the current time on the same day.
                    if (!initmailsetting)
                    {
                        dtpUserSendMailSearchStart.Value = DateTime.Today;
                        dtpUserSendMailSearchEnd.Value = DateTime.Now;
                        // Set last in the block, so if anything above throws, the flag stays false
                        // and the whole load is retried the next time the tab is selected.
                        initmailsetting = true;
                    }

                    // Raised so bindings re-read the two computed enable properties now that the
                    // mail data is loaded.
                    OnPropertyChanged("CheckPreviewEnable");
                    OnPropertyChanged("CheckUserSendEnable");
                }
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// Edits the auto-mail receiver list through a picker dialog. Spaces are stripped from the
        /// current text before it is handed over, so "a, b" becomes "a,b".
        /// </summary>
        private void btnAutoMailSetReceiverMail_Click(object sender, RoutedEventArgs e)
        {
            string receiver = tbAutoMailReceiverMail.Text.Trim();
            receiver = receiver.Replace(" ", "");

            AutoMailSelectWindow dialog = new AutoMailSelectWindow(this.mainWindow, receiver);
            dialog.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            dialog.Owner = this;

            // On OK the text box is rebuilt from the selected addresses, joined with ", ". For
            // example, two selections produce "first, second", and an empty selection leaves the
            // box empty. On cancel the text box is left exactly as it was.
            if (dialog.ShowDialog() == true)
            {
                receiver = "";
                foreach (MailAddr addr in dialog.listSelectedMail)
                {
                    if (receiver == "")
                    {
                        receiver += addr.strMailAddr;
                    }
                    else
                    {
                        receiver = receiver + ", " + addr.strMailAddr;
                    }
                }
                tbAutoMailReceiverMail.Text = receiver;
            }
        }
    }
}
