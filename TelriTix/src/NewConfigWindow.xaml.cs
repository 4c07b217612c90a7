/*
 * Backs the settings window. The constructor copies values from the owning main window's setting
 * object into checkboxes, radio buttons, text boxes and color editors. Each control's handler then
 * writes its new value straight back into that same shared object, so a change lands there as soon
 * as the control changes, with no Apply step in this class. Text and color handlers ignore events
 * until the constructor has finished loading, while Click handlers need no such guard. Gamma edits
 * and highlighter changes are debounced through two one-second dispatcher timers that push the
 * result to the main window's page view. Other buttons open helper dialogs, restore backups, clear
 * temporary files or start external tools, and closing reports through DialogResult and two public
 * change flags.
 */
using System;
using System.IO;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Diagnostics;
using System.Windows.Threading;

#pragma warning disable 0619,169,324,472,649,1591

namespace TelriTix
{
    /// <summary>
    /// NewConfigWindow.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class NewConfigWindow : Window
    {
        /// <summary>
        /// Owner whose setting object is both the source of the initial control values and the
        /// target of the handlers. It also supplies the temp paths, server lookup, media data and
        /// page-view refresh calls used below.
        /// </summary>
        private MainWindow mainWindow;
        // 콤보 상자 , 선택, 팁을 조작하는 경우 선행 처리
        private bool isInit = false;
        /// <summary>
        /// Holds the cover editor only while its modal dialog is open. btnCoverSetting_Click resets
        /// it to null after either outcome, so at any other time it is null.
        /// </summary>
        public CoverEditWindow covEditDlg = null;
        /// <summary>
        /// Raised by the article-info checkboxes and the real-size radios. This class only sets it
        /// and never clears it, so whoever opened the window can read it after closing.
        /// </summary>
        public bool bIsArticleInfoOptionChanged = false;
        /// <summary>
        /// Debounce timer for the gamma text box. It is created lazily on the first edit, restarted
        /// on each edit, and stopped in its own Tick, so it fires once per pause in typing.
        /// </summary>
        private DispatcherTimer PageGammaRefreshTimer = null;   // 감마값 적용시에는 이벤트 타이머만 적용
        /// <summary>
        /// Set when the highlighter mode or colors change. btnClose_Click checks it to warn that
        /// already-viewed articles keep their old highlighting.
        /// </summary>
        private bool IsChangedMarkerset = false;
        /// <summary>
        /// Same lazy, restart-on-each-call, one-shot pattern as the gamma timer. Used to redraw
        /// highlighter marks on the page view after marker settings change.
        /// </summary>
        private DispatcherTimer PageMarkerRefreshTimer = null;
        /// <summary>
        /// Set only by the real-size format radios, alongside bIsArticleInfoOptionChanged, for the
        /// caller to read.
        /// </summary>
        public bool bIsSizeFormatChanged = false;

        /// <summary>
        /// Loads the window in a fixed order: theme, then InitializeComponent, then control values
        /// from mainWindow.setting, and only at the very end the isInit flag that unlocks the
        /// TextChanged and ColorChanged handlers. Setting the text boxes and color editors here
        /// raises those events, so the guard keeps the loading itself from being validated or
        /// written back.
        /// </summary>
        public NewConfigWindow(MainWindow _mainWindow)
        {
            // A theme failure is only traced, and construction continues with the rest of the
            // window.
            try
            {
                //-----------------------------------------------------------------------------------20180917 테마 선언 추가(DX 컨트롤용) Start
                var baseTheme = new DevExpress.Xpf.Core.Theme("TelriTix", "DevExpress.Xpf.Themes.TelriTix.v16.1", "Standard Themes", null, null)
                {
                    AssemblyName = "DevExpress.Xpf.Themes.TelriTix.v16.1"
                };

                // Set before InitializeComponent, so the theme is already in place when the XAML
                // controls are created.
                DevExpress.Xpf.Core.ThemeManager.SetTheme(this, baseTheme);
                //-----------------------------------------------------------------------------------20180917 테마 선언 추가(DX 컨트롤용) End
            }
            catch (Exception ex) { Trace.WriteLine(ex.Message); }
            
            // Must run before any named control below is touched, because this call builds the
            // XAML tree those fields refer to.
            InitializeComponent();

            // Assigning IsChecked here raises Checked/Unchecked but not Click. None of the
            // checkbox Click handlers fire during loading, so no setting is rewritten.
            mainWindow = _mainWindow;
            cbRotateWhenLandscapeArticleToPage.IsChecked = mainWindow.setting.bAutoRotatePage; //도큐먼트에 넣을때 기사 회전을 자동으로 가로로 충족
            cbDisableSaveScrapArticleHighlightData.IsChecked = mainWindow.setting.bDisableSaveScrapArticleHighlightData; //기사 저장시 형광펜 데이터도 함께저장안함
            cbDisableSaveScrapOnlineArticleHighlightData.IsChecked = mainWindow.setting.bDisableSaveScrapOnlineArticleHighlightData; //기사 저장시 형광펜 데이터도 함께저장안함
            cbDisableOnlineSearchArticleHighlight.IsChecked = mainWindow.setting.bDisableOnlineSearchArticleHighlight; //온라인 기사검색시 기사에 형광펜 표시안함
            // Three-way mapping from the stored file-name type. The two enum values select their
            // radios, and any other number, not only PAGENAME_IDX, falls through to the third
            // radio.
            if (mainWindow.setting.nTypeArticleSaveFileName == (int)Setting.TYPE_ARTICLE_FILENAME.TIME_STAMP) //파일명 모드
            {
                radioArticleFileNameMode0.IsChecked = true;
            }
            else if (mainWindow.setting.nTypeArticleSaveFileName == (int)Setting.TYPE_ARTICLE_FILENAME.ORG_ARTICLENAME)
            {
                radioArticleFileNameMode1.IsChecked = true;
            }
            else
            {
                radioArticleFileNameMode2.IsChecked = true;
            }

            cbScrapToCategoryGroup.IsChecked = mainWindow.setting.bScrapToCategoryGroup; // 카테고리 그룹화 설정
            cbDefaultPageRotate.IsChecked = mainWindow.setting.bScrapPageDefaultRotate; // 페이지 기본 오른쪽으로 90도 회전설정
            cbDisableScrapArticleHighlightDataWhenSaveOrPrint.IsChecked = mainWindow.setting.bDisableScrapArticleHighlightDataWhenSaveOrPrint;
            cbOnlineArticle2LineTo1Line.IsChecked = mainWindow.setting.bOnlineArticle2LineTo1Line;
            cbEnableOnlineArticleAutoSplit.IsChecked = mainWindow.setting.bEnableOnlineArticleAutoSplit;
            cbArticleViewAlignCenterEnable.IsChecked = mainWindow.setting.bArticleViewAlignCenterEnable;
            cbOnlieArticleSaveExcelUrlInTitle.IsChecked = mainWindow.setting.bOnlieArticleSaveExcelUrlInTitle;

            // Startup mode is stored as 0, 1 or 2, matching the three radios. Any other value
            // leaves all three unchecked.
            int nMode = mainWindow.setting.nStartupMode;
            switch (nMode)
            {
                case 0: radioStartupMode0.IsChecked = true; break;
                case 1: radioStartupMode1.IsChecked = true; break;
                case 2: radioStartupMode2.IsChecked = true; break;
            }
            
            // 페이지 오프셋 설정
            tbOffsetLeft.Text = mainWindow.setting.nPageOffsetLeft.ToString();
            // These assignments raise TextChanged, but isInit is still false. The range check in
            // the offset handlers does not run, so no message box appears while loading.
            tbOffsetTop.Text = mainWindow.setting.nPageOffsetTop.ToString();
            tbOffsetRight.Text = mainWindow.setting.nPageOffsetRight.ToString();
            tbOffsetBottom.Text = mainWindow.setting.nPageOffsetBottom.ToString();

            //기사 강제 아웃 라인
            System.Drawing.Color color = mainWindow.setting.colorArticleOutline;
            // Converted from the stored System.Drawing color to the WPF color the editor uses,
            // keeping alpha. The ColorChanged handler later writes it back with alpha forced to
            // 255.
            ceArticleOutline.Color = System.Windows.Media.Color.FromArgb(color.A, color.R, color.G, color.B);
            tbArticleOutlineThickness.Text = mainWindow.setting.fArticleOutlineThickness.ToString();

            color = mainWindow.setting.colorArticleOutlineOnPage;
            ceArticleOutlineOnPage.Color = System.Windows.Media.Color.FromArgb(color.A, color.R, color.G, color.B);
            // The on-page thickness is stored as a float but shown truncated to an integer, e.g.
            // 3.0 shows as "3". This matches its handler, which only accepts whole numbers 1 to
            // 10.
            tbArticleOutlineThicknessOnPage.Text = ((int)mainWindow.setting.fArticleOutlineThicknessOnPage).ToString();

            cbScrapGroupSelectWindowEnable.IsChecked = mainWindow.setting.bScrapGroupSelectWindowEnable;
            cbOnPaperArticleOutlineDrawEnable.IsChecked = mainWindow.setting.bArticleOutlineOnPaperEnable;
            cbDisableMagneticMoveOnScrapPage.IsChecked = mainWindow.setting.bDisableMagneticMoveOnScrapPage;
            cbEnableScrapPageSaveToArticleTitle.IsChecked = mainWindow.setting.bEnableScrapPageSaveToArticleTitle;
            cbEnableUseOrgArticleImageOnMultiEdit.IsChecked = mainWindow.setting.EnableUseOrgArticleImageOnMultiEdit;

            tbEditorName.Text = mainWindow.setting.strEditorName;
            tbEditorDepart.Text = mainWindow.setting.strEditorDepart;
            tbEditorDesc.Text = mainWindow.setting.strEditorDesc;

            // Each article-info flag is an int where only 1 means shown. A stored 0, or any other
            // value, leaves its checkbox unchecked.
            bool bVisibility = false;
            if (mainWindow.setting.nShowArticleInfoDate == 1)
            {
                bVisibility = true;
            }
            cbShowArticleInfoDate.IsChecked = bVisibility;
            bVisibility = false;
            if (mainWindow.setting.nShowArticleInfoPage == 1)
            {
                bVisibility = true;
            }
            cbShowArticleInfoPage.IsChecked = bVisibility;
            bVisibility = false;
            if (mainWindow.setting.nShowArticleInfoCategory == 1)
            {
                bVisibility = true;
            }
            cbShowArticleInfoCategory.IsChecked = bVisibility;
            bVisibility = false;
            if (mainWindow.setting.nShowArticleInfoSize == 1)
            {
                bVisibility = true;
            }
            cbShowArticleInfoSize.IsChecked = bVisibility;

            cbCollapseAllPaperGroup.IsChecked = mainWindow.setting.bCollapseAllPaperGroup;
            cbUserMediaOrderEnable.IsChecked = mainWindow.setting.bUserMediaOrderEnable;
            // The custom media list button is usable only while custom media order is enabled.
            // cbUserMediaOrderEnable_Click keeps the two in step afterwards.
            btnCustomMediaList.IsEnabled = mainWindow.setting.bUserMediaOrderEnable;
            cbOnlineSearchArticleReCrawlEnable.IsChecked = mainWindow.setting.bOnlineSearchArticleReCrawlEnable;

            // The gamma handler has no isInit guard, so it is detached while the stored value is
            // written in one-decimal form, e.g. 2 becomes "2.0". Otherwise loading would start the
            // debounce timer and reapply gamma a second later.
            tbPaperGammaValue.TextChanged -= tbPaperGammaValue_TextChanged;
            tbPaperGammaValue.Text = mainWindow.setting.fDefaultPaperGamma.ToString("F1");
            tbPaperGammaValue.TextChanged += tbPaperGammaValue_TextChanged;

            // Only the two known highlight modes check a radio, so an unknown stored mode leaves
            // both unchecked. The real-size format and double-click mode checks below behave the
            // same way.
            if (mainWindow.setting.nMarkerDefaultMode == (int)Setting.HIGHLIGHT_MODE.FILLCOLOR)
            {
                radioMarkerMode0.IsChecked = true;
            }
            else if (mainWindow.setting.nMarkerDefaultMode == (int)Setting.HIGHLIGHT_MODE.SUBRAYLINE)
            {
                radioMarkerMode1.IsChecked = true;
            }
            if (mainWindow.setting.PaperArticleRealSizeFormat == 0)
            {
                radioRealSizeFormat0.IsChecked = true;
            }
            else if (mainWindow.setting.PaperArticleRealSizeFormat == 1)
            {
                radioRealSizeFormat1.IsChecked = true;
            }

            if (mainWindow.setting.nArticleDoubleClickFuncMode == 0)
            {
                radioArticleDoubleClickFunc0.IsChecked = true;
            }
            else if (mainWindow.setting.nArticleDoubleClickFuncMode == 1)
            {
                radioArticleDoubleClickFunc1.IsChecked = true;
            }
            // A false flag selects the first search view radio and true selects the second. This
            // is the last control loaded before isInit is set to true.
            if (mainWindow.setting.bArticleViewPaperShowEnable == false)
            {
                radioSearchArticleViewMode0.IsChecked = true;
            }
            else
            {
                radioSearchArticleViewMode1.IsChecked = true;
            }

            // 초기화 완료
            isInit = true;
        }

        // 이전 작업 열기
        private void btnOpenLastWorking_Click(object sender, RoutedEventArgs e)
        {
            // Asks for a yes/no confirmation and restores the last backup only on Yes.
            // btnLastBackupRestore_Click repeats the same flow.
            if (CustomMessageBox.Show("이전 작업을 복구하시겠습니까?", Default.MESSAGEBOX_HEADER, MessageBoxButton.YesNo) == MessageBoxResult.Yes)
            {
                ScrapBackUpUtil.RestoreLastBackup();
            }
        }

        //정보 버젼 표시 창
        private void btnVersionInfo_Click(object sender, RoutedEventArgs e)
        {
            // Shown modally with this window as owner, so it stays above the settings window and
            // blocks it until closed.
            VersionInfoDialog verInfoDlg = new VersionInfoDialog();
            verInfoDlg.Owner = this;
            verInfoDlg.ShowDialog();
        }

        //원격 지원 서비스 AnyDesk
        private void btnAnyDesk_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Asks the shell to open a remote-support download address through Explorer. Any
                // launch failure is only traced, with no message to the user.
                Process.Start("explorer.exe", "explorer.exe /open,\"https://get.anydesk.com/YOUR_ANYDESK_CLIENT_ID/FennevelRemote.exe\"");
            }
            catch (Exception ex) { Trace.WriteLine(ex.Message); }
        }

        //원격 지원 서비스 TeamViewer
        private void btnTeamViewer_Click(object sender, RoutedEventArgs e)
        {
            // Launches a remote-support executable expected in the application's base directory,
            // through the shell. If the start throws, for example because the file is absent, the
            // exception is traced and nothing else happens.
            string strBaseDir = AppDomain.CurrentDomain.BaseDirectory;
            ProcessStartInfo startInfo = new ProcessStartInfo(strBaseDir + Path.DirectorySeparatorChar + "TeamViewerQS.exe");
            startInfo.RedirectStandardError = false;
            startInfo.RedirectStandardOutput = false;
            startInfo.UseShellExecute = true;
            Process process = new Process();
            process.StartInfo = startInfo;
            try
            {
                process.Start();
            }
            catch (Exception ex) { Trace.WriteLine(ex.Message); }
        }

        //환경설정 폴더 열기
        private void btnOpenConfigFolder_Click(object sender, RoutedEventArgs e)
        {
            // With UseShellExecute set, starting a directory path opens it in the shell instead of
            // running a program. The path comes from Util.GetAppDataPath.
            Util util = new Util();
            ProcessStartInfo startInfo = new ProcessStartInfo(util.GetAppDataPath());

            startInfo.RedirectStandardError = false;
            startInfo.RedirectStandardOutput = false; //콘솔출력을 .NET 응용프로그램으로 돌리가려면 true
            startInfo.UseShellExecute = true;

            Process process = new Process();
            process.StartInfo = startInfo;
            process.Start();
        }

        // 표지 설정
        private void btnCoverSetting_Click(object sender, RoutedEventArgs e)
        {
            // The second constructor argument is passed as true. The dialog's result is not acted
            // on, and the field is cleared on both paths once the modal call returns.
            covEditDlg = new CoverEditWindow(mainWindow, true);
            bool? bDialog = covEditDlg.ShowDialog();
            if (bDialog == true)
            {
                covEditDlg = null;
            }
            else
            {
                covEditDlg = null;
            }
        }

        // 목차 설정
        private void btnTableSetting_Click(object sender, RoutedEventArgs e)
        {
            // Opens the table-of-contents editor modally. Its result is checked but nothing
            // follows on true, so any effect comes from the dialog itself.
            ScrapContensTableEditWindow scrapContensTableEditWindow = new ScrapContensTableEditWindow(mainWindow);
            bool? bDialog = scrapContensTableEditWindow.ShowDialog();
            if (bDialog == true)
            {

            }
        }

        // 기사 화면 회전 설정 : 기사 도큐먼트에 넣을때 기사 회전을 자동으로 가로로 충족
        private void cbRotateWhenLandscapeArticleToPage_Click(object sender, RoutedEventArgs e)
        {
            // Click handlers like this one need no isInit guard, since Click fires only on user
            // interaction. The new checked state goes straight into the shared setting.
            mainWindow.setting.bAutoRotatePage = cbRotateWhenLandscapeArticleToPage.IsChecked.Value;
        }

        //기사 형광펜 보조선 유지 -> 변경 : 스크랩시 하이라이트 데이터 분리 저장
        private void cbDisableScrapArticleHighlightDataWhenSaveOrPrint_Click(object sender, RoutedEventArgs e)
        {
            mainWindow.setting.bDisableScrapArticleHighlightDataWhenSaveOrPrint = cbDisableScrapArticleHighlightDataWhenSaveOrPrint.IsChecked.Value;
        }

        // 기사 형광펜 보조선 유지 -> 변경 : 스크랩된 형광펜 데이터 저장
        private void cbDisableSaveScrapArticleHighlightData_Click(object sender, RoutedEventArgs e)
        {
            mainWindow.setting.bDisableSaveScrapArticleHighlightData = cbDisableSaveScrapArticleHighlightData.IsChecked.Value;
        }

        // 온라인 인터넷 스크랩기사 형광펜 적용 데이터 저장 사용
        private void cbDisableSaveScrapOnlineArticleHighlightData_Click(object sender, RoutedEventArgs e)
        {
            mainWindow.setting.bDisableSaveScrapOnlineArticleHighlightData = cbDisableSaveScrapOnlineArticleHighlightData.IsChecked.Value;
        }

        // 온라인 기사 검색시 기사 형광펜 적용안함
        private void cbDisableOnlineSearchArticleHighlight_Click(object sender, RoutedEventArgs e)
        {
            mainWindow.setting.bDisableOnlineSearchArticleHighlight = cbDisableOnlineSearchArticleHighlight.IsChecked.Value;
        }

        private void cbTypeArticleSaveFileName_Click(object sender, RoutedEventArgs e)
        {
        }

        // 파일명 타입 , 타임스탬프
        private void radioArticleFileNameMode0_Click(object sender, RoutedEventArgs e)
        {
            // Each file-name radio writes its enum value as an int, the same encoding the
            // constructor reads back when choosing which radio to check.
            mainWindow.setting.nTypeArticleSaveFileName = (int)Setting.TYPE_ARTICLE_FILENAME.TIME_STAMP;
        }

        // 파일명 타입, 기사제목
        private void radioArticleFileNameMode1_Click(object sender, RoutedEventArgs e)
        {
            mainWindow.setting.nTypeArticleSaveFileName = (int)Setting.TYPE_ARTICLE_FILENAME.ORG_ARTICLENAME;
        }

        // 파일명 타입, 페이지명 + 순번
        private void radioArticleFileNameMode2_Click(object sender, RoutedEventArgs e)
        {
            mainWindow.setting.nTypeArticleSaveFileName = (int)Setting.TYPE_ARTICLE_FILENAME.PAGENAME_IDX;
        }

        //카테고리 분류 사용 설정
        private void cbScrapToCategoryGroup_Click(object sender, RoutedEventArgs e)
        {
            mainWindow.setting.bScrapToCategoryGroup = cbScrapToCategoryGroup.IsChecked.Value;
        }

        //페이지 90도 회전 설정
        private void cbDefaultPageRotate_Click(object sender, RoutedEventArgs e)
        {
            mainWindow.setting.bScrapPageDefaultRotate = cbDefaultPageRotate.IsChecked.Value;
        }

        //스크랩 시 스크랩 그룹 설정 창출력 설정
        private void cbScrapGroupSelectWindowEnable_Click(object sender, RoutedEventArgs e)
        {
            mainWindow.setting.bScrapGroupSelectWindowEnable = cbScrapGroupSelectWindowEnable.IsChecked.Value;
        }
        

        //원문기사 웹화면상의 기사 위치를 페이지뷰에서 표시
        private void cbOnPaperArticleOutlineDrawEnable_Click(object sender, RoutedEventArgs e)
        {
            mainWindow.setting.bArticleOutlineOnPaperEnable = cbOnPaperArticleOutlineDrawEnable.IsChecked.Value;
        }

        //스크랩페이지 자석기능설정 (자석 ON/OFF)
        private void cbDisableMagneticMoveOnScrapPage_Click(object sender, RoutedEventArgs e)
        {
            mainWindow.setting.bDisableMagneticMoveOnScrapPage = cbDisableMagneticMoveOnScrapPage.IsChecked.Value;
        }

        //페이지 스크랩시 PAGE 헤더에 페이지정보 표시
        private void cbEnableScrapPageSaveToArticleTitle_Click(object sender, RoutedEventArgs e)
        {
            mainWindow.setting.bEnableScrapPageSaveToArticleTitle = cbEnableScrapPageSaveToArticleTitle.IsChecked.Value;
        }

        //다중 인터넷기사 편집시 원본 이미지를 사용
        private void cbEnableUseOrgArticleImageOnMultiEdit_Click(object sender, RoutedEventArgs e)
        {
            mainWindow.setting.EnableUseOrgArticleImageOnMultiEdit = cbEnableUseOrgArticleImageOnMultiEdit.IsChecked.Value;
        }

        //임시파일 모두 삭제시
        private void btnDeleteTempFolder_Click(object sender, RoutedEventArgs e)
        {
            // Deletes only the files directly inside the article and page temp folders taken from
            // mainWindow.li. Subfolders are left alone.
            DirectoryInfo finfo_article = new DirectoryInfo(mainWindow.li.strArticlePath);
            foreach (FileInfo file in finfo_article.GetFiles())
            {
                try
                {
                    // A file that cannot be deleted, for example one still open, is traced and
                    // skipped, so the loop continues with the rest.
                    file.Delete();
                }
                catch (Exception ex) { Trace.WriteLine(ex.Message); }
            }
            DirectoryInfo finfo_page = new DirectoryInfo(mainWindow.li.strPagePath);
            foreach (FileInfo file in finfo_page.GetFiles())
            {
                try
                {
                    file.Delete();
                }
                catch (Exception ex) { Trace.WriteLine(ex.Message); }
            }
            // The confirmation is shown after both loops, even if some deletions failed.
            CustomMessageBox.Show("임시 저장 파일을 삭제하였습니다.", Default.MESSAGEBOX_HEADER);
        }

        /// <summary>
        /// Before closing, checks each debounce timer. For each one still running, it shows a wait
        /// cursor and blocks for one second.
        /// </summary>
        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            if (PageGammaRefreshTimer != null && PageGammaRefreshTimer.IsEnabled)
            {
                Mouse.OverrideCursor = Cursors.Wait;
                Thread.Sleep(1000);
                Mouse.OverrideCursor = null;
            }
            if (PageMarkerRefreshTimer != null && PageMarkerRefreshTimer.IsEnabled)
            {
                Mouse.OverrideCursor = Cursors.Wait;
                Thread.Sleep(1000);
                Mouse.OverrideCursor = null;
            }

            // The warning appears only if the marker mode or colors were changed while this window
            // was open.
            if (IsChangedMarkerset)
            {
                CustomMessageBox.Show("변경된 형광펜 설정은 이미 확인한 기사에는 적용되지 않습니다.\r\n프로그램 재시작하여 다시 스크랩시 적용됩니다.", Default.MESSAGEBOX_HEADER, MessageBoxButton.OK, MessageBoxImage.Asterisk);
            }
            // DialogResult is set to true on every close through this button, whether or not
            // anything changed.
            DialogResult = true;
            this.Close();
        }

        // 기본 - 최초 웰컴화면
        private void radioStartupMode0_Click(object sender, RoutedEventArgs e)
        {
            // Startup mode values 0, 1 and 2 correspond to the three radios the constructor
            // checks.
            mainWindow.setting.nStartupMode = 0;
        }

        // 시작 시 새 작업
        private void radioStartupMode1_Click(object sender, RoutedEventArgs e)
        {
            mainWindow.setting.nStartupMode = 1;
        }

        // 시작 시 이전 작업
        private void radioStartupMode2_Click(object sender, RoutedEventArgs e)
        {
            mainWindow.setting.nStartupMode = 2;
        }

        //페이지 오프셋 설정
        private void tbOffsetLeft_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Skipped during construction, while the stored value is being loaded into the box.
            if (!isInit)
            {
                return;
            }
            try
            {
                // int.Parse throws on empty or non-numeric text, e.g. after the user clears the
                // box. The catch below only traces it, and the stored offset keeps its previous
                // value.
                int nLeft = int.Parse(tbOffsetLeft.Text);
                // Accepts 1 through 100 inclusive. A value such as 0 or 101 shows the message and
                // selects and focuses the text so the user can retype, while the stored offset
                // stays unchanged.
                if (nLeft > 0 && nLeft < 101)
                {
                    mainWindow.setting.nPageOffsetLeft = nLeft;
                }
                else
                {
                    CustomMessageBox.Show("1에서 100 사이의 숫자를 입력해주세요. (기본값 : 37)", Default.MESSAGEBOX_HEADER);
                    tbOffsetLeft.SelectAll();
                    Keyboard.Focus(tbOffsetLeft);
                }
            }
            catch (Exception ex) { Trace.WriteLine(ex.Message); }
        }

        //페이지 오프셋 설정
        private void tbOffsetTop_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (!isInit)
            {
                return;
            }
            try
            {
                // Same 1 to 100 rule and same handling of bad input as the left offset.
                int nTop = int.Parse(tbOffsetTop.Text);
                if (nTop > 0 && nTop < 101)
                {
                    mainWindow.setting.nPageOffsetTop = nTop;
                }
                else
                {
                    CustomMessageBox.Show("1에서 100 사이의 숫자를 입력해주세요. (기본값 : 37)", Default.MESSAGEBOX_HEADER);
                    tbOffsetTop.SelectAll();
                    Keyboard.Focus(tbOffsetTop);
                }
            }
            catch (Exception ex) { Trace.WriteLine(ex.Message); }
        }

        private void tbOffsetRight_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (!isInit)
            {
                return;
            }
            try
            {
                // Same 1 to 100 rule; a value outside it or unparsable text leaves the right
                // offset as it was.
                int nRight = int.Parse(tbOffsetRight.Text);
                if (nRight > 0 && nRight < 101)
                {
                    mainWindow.setting.nPageOffsetRight = nRight;
                }
                else
                {
                    CustomMessageBox.Show("1에서 100 사이의 숫자를 입력해주세요. (기본값 : 37)", Default.MESSAGEBOX_HEADER);
                    tbOffsetRight.SelectAll();
                    Keyboard.Focus(tbOffsetRight);
                }
            }
            catch (Exception ex) { Trace.WriteLine(ex.Message); }
        }

        private void tbOffsetBottom_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (!isInit)
            {
                return;
            }
            try
            {
                // Same 1 to 100 rule; a value outside it or unparsable text leaves the bottom
                // offset as it was.
                int nBottom = int.Parse(tbOffsetBottom.Text);
                if (nBottom > 0 && nBottom < 101)
                {
                    mainWindow.setting.nPageOffsetBottom = nBottom;
                }
                else
                {
                    CustomMessageBox.Show("1에서 100 사이의 숫자를 입력해주세요. (기본값 : 37)", Default.MESSAGEBOX_HEADER);
                    tbOffsetBottom.SelectAll();
                    Keyboard.Focus(tbOffsetBottom);
                }
            }
            catch (Exception ex) { Trace.WriteLine(ex.Message); }
        }

        //기사 강제 아웃 라인 옵션설정
        private void ceArticleOutline_ColorChanged(object sender, RoutedEventArgs e)
        {
            if (!isInit)
            {
                return;
            }
            // Alpha is forced to 255, so any transparency chosen in the editor is dropped and only
            // R, G and B are kept.
            mainWindow.setting.colorArticleOutline = System.Drawing.Color.FromArgb(255, ceArticleOutline.Color.R, ceArticleOutline.Color.G, ceArticleOutline.Color.B);
        }

        private void tbArticleOutlineThickness_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (!isInit)
            {
                return;
            }
            string strThickness = tbArticleOutlineThickness.Text.Trim();
            float arttholineThick = 1.0f;
            if (float.TryParse(strThickness, out arttholineThick))
            {
                // Rounded to one decimal through a string round trip, e.g. "2.46" parses to 2.46,
                // formats as "2.5" and is stored as 2.5.
                arttholineThick = float.Parse(arttholineThick.ToString("F1"));
                // Only 0.3 to 10 is stored. Anything outside that range, or text that fails
                // TryParse, is ignored with no message and the old thickness stays.
                if (arttholineThick >= 0.3 && arttholineThick <= 10.0f)
                {
                    mainWindow.setting.fArticleOutlineThickness = arttholineThick;
                }
            }
        }

        private void tbArticleOutlineThicknessOnPage_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (!isInit)
            {
                return;
            }
            string strThickness = tbArticleOutlineThicknessOnPage.Text.Trim();
            int arttholineThick = 1;
            // Only whole numbers from 1 to 10 are stored. Decimals such as "2.5" fail int.TryParse
            // and, like out-of-range numbers, leave the setting unchanged without a message.
            if (int.TryParse(strThickness, out arttholineThick))
            {
                if (arttholineThick >= 1 && arttholineThick <= 10)
                {
                    mainWindow.setting.fArticleOutlineThicknessOnPage = arttholineThick;
                }
            }
        }

        private void ceArticleOutlineOnPage_ColorChanged(object sender, RoutedEventArgs e)
        {
            if (!isInit)
            {
                return;
            }

            // As with the article outline color, alpha is fixed at 255.
            mainWindow.setting.colorArticleOutlineOnPage = System.Drawing.Color.FromArgb(255, ceArticleOutlineOnPage.Color.R, ceArticleOutlineOnPage.Color.G, ceArticleOutlineOnPage.Color.B);
        }

        //네이버 기사 스크랩 시 모바일-데스크탑 기사 변환
        private void cbOnlineArticle2LineTo1Line_Click(object sender, RoutedEventArgs e)
        {
            mainWindow.setting.bOnlineArticle2LineTo1Line = cbOnlineArticle2LineTo1Line.IsChecked.Value;
        }

        // 온라인기사 검색시 원문기사 재시도 사용여부
        private void cbOnlineSearchArticleReCrawlEnable_Click(object sender, RoutedEventArgs e)
        {
            mainWindow.setting.bOnlineSearchArticleReCrawlEnable = cbOnlineSearchArticleReCrawlEnable.IsChecked.Value;
        }

        // 온라인기사 자동으로 기사 문단으로 나누기 사용여부
        private void cbEnableOnlineArticleAutoSplit_Click(object sender, RoutedEventArgs e)
        {
            mainWindow.setting.bEnableOnlineArticleAutoSplit = cbEnableOnlineArticleAutoSplit.IsChecked.Value;
        }

        // 네이버 뉴스검색 기사 보기창 크기 설정
        private void cbArticleViewAlignCenterEnable_Click(object sender, RoutedEventArgs e)
        {
            mainWindow.setting.bArticleViewAlignCenterEnable = cbArticleViewAlignCenterEnable.IsChecked.Value;
        }

        private void cbOnlieArticleSaveExcelUrlInTitle_Click(object sender, RoutedEventArgs e)
        {
            mainWindow.setting.bOnlieArticleSaveExcelUrlInTitle = cbOnlieArticleSaveExcelUrlInTitle.IsChecked.Value;
        }

        //단축기 보기
        private void btnOpenShortcutsList_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Builds an http address from the server registered under SM5_SERVICE_SERVER and
                // opens the help page on it through the shell. Failures are only traced.
                Process.Start("http://" + mainWindow.si.GetServerAddress("SM5_SERVICE_SERVER") + "/scrapmaster/help.html");
            }
            catch (Exception ex) { Trace.WriteLine(ex.Message); }
        }

        //마지막 백업 파일 열기
        private void btnLastBackupRestore_Click(object sender, RoutedEventArgs e)
        {
            if (CustomMessageBox.Show("이전 작업을 복구하시겠습니까?", Default.MESSAGEBOX_HEADER, MessageBoxButton.YesNo) == MessageBoxResult.Yes)
            {
                ScrapBackUpUtil.RestoreLastBackup();
            }
        }

        //백업 파일 선택하여 열기
        private void btnBackupRestoreSelect_Click(object sender, RoutedEventArgs e)
        {
            // If a backup is chosen and the dialog returns true, this settings window closes too,
            // also with DialogResult true.
            RestoreBackupFileWindow backupFileSelectDlg = new RestoreBackupFileWindow(mainWindow);
            backupFileSelectDlg.Owner = this;
            try
            {
                if (backupFileSelectDlg.ShowDialog() == true)
                {
                    DialogResult = true;
                    this.Close();
                }
            }
            catch (Exception ex) { Trace.WriteLine(ex.Message); }

        }

        // 에디터 이름
        private void tbEditorName_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Skipped while loading. Afterwards every keystroke writes the full text, so the
            // stored name always mirrors the box.
            if (!isInit)
            {
                return;
            }
            string strEditorName = tbEditorName.Text;
            if (strEditorName != null)
            {
                mainWindow.setting.strEditorName = strEditorName;
            }
        }

        // 에디터 부서
        private void tbEditorDepart_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (!isInit)
            {
                return;
            }
            // Same per-keystroke write as the editor name.
            string strEditorDepart = tbEditorDepart.Text;
            if (strEditorDepart != null)
            {
                mainWindow.setting.strEditorDepart = strEditorDepart;
            }
        }

        // 에디터 추가 설명
        private void tbEditorDesc_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (!isInit)
            {
                return;
            }
            // Same per-keystroke write as the editor name.
            string strEditorDesc = tbEditorDesc.Text;
            if (strEditorDesc != null)
            {
                mainWindow.setting.strEditorDesc = strEditorDesc;
            }
        }

        // 1페이지의 모든 기사 그룹을 단축파일(.smfx) 열때, 펼치지 않는다
        private void cbCollapseAllPaperGroup_Click(object sender, RoutedEventArgs e)
        {
            mainWindow.setting.bCollapseAllPaperGroup = cbCollapseAllPaperGroup.IsChecked.Value;
        }

        // 스크랩 기사 머릿말 날짜 표시여부
        private void cbShowArticleInfoDate_Click(object sender, RoutedEventArgs e)
        {
            // Stored as 1 or 0 rather than a bool, matching the int check the constructor uses.
            // The change flag is raised whichever way the box was toggled.
            if (cbShowArticleInfoDate.IsChecked == true)
            {
                mainWindow.setting.nShowArticleInfoDate = 1;
            }
            else
            {
                mainWindow.setting.nShowArticleInfoDate = 0;
            }
            bIsArticleInfoOptionChanged = true;
        }

        // 페이지 번호 표시 여부
        private void cbShowArticleInfoPage_Click(object sender, RoutedEventArgs e)
        {
            if (cbShowArticleInfoPage.IsChecked == true)
            {
                mainWindow.setting.nShowArticleInfoPage = 1;
            }
            else
            {
                mainWindow.setting.nShowArticleInfoPage = 0;
            }
            bIsArticleInfoOptionChanged = true;
        }

        // 카테고리명 표시 여부
        private void cbShowArticleInfoCategory_Click(object sender, RoutedEventArgs e)
        {
            if (cbShowArticleInfoCategory.IsChecked == true)
            {
                mainWindow.setting.nShowArticleInfoCategory = 1;
            }
            else
            {
                mainWindow.setting.nShowArticleInfoCategory = 0;
            }
            bIsArticleInfoOptionChanged = true;
        }

        // 스크랩의 1단(W) X 세로(cm) 표시 여부
        private void cbShowArticleInfoSize_Click(object sender, RoutedEventArgs e)
        {
            if (cbShowArticleInfoSize.IsChecked == true)
            {
                mainWindow.setting.nShowArticleInfoSize = 1;
            }
            else
            {
                mainWindow.setting.nShowArticleInfoSize = 0;
            }
            bIsArticleInfoOptionChanged = true;
        }

        // 커스텀 매체명 우선순위 여부
        private void cbUserMediaOrderEnable_Click(object sender, RoutedEventArgs e)
        {
            // Updates the flag and, from it, whether the custom media list button can be pressed.
            if (cbUserMediaOrderEnable.IsChecked == true)
            {
                mainWindow.setting.bUserMediaOrderEnable = true;
            }
            else
            {
                mainWindow.setting.bUserMediaOrderEnable = false;
            }
            btnCustomMediaList.IsEnabled = mainWindow.setting.bUserMediaOrderEnable;
        }

        // 커스텀 매체명 우선순위 리스트
        private void btnCustomMediaList_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Any exception while creating or showing the list dialog is traced and swallowed,
                // leaving this window open.
                UserMediaListWindow userMediaListWindow = new UserMediaListWindow(mainWindow);
                userMediaListWindow.Owner = this;
                userMediaListWindow.ShowDialog();
            }
            catch (Exception ex) { Trace.WriteLine(ex.Message); }
        }

        #region 페이지뷰 이미지 보정

        //감마값 기본값
        private void btnPaperGammaSetDefault_Click(object sender, RoutedEventArgs e)
        {
            // Writing the text raises TextChanged, which restarts the debounce timer, so the
            // default of 2.0 is applied through the same path as typed input.
            tbPaperGammaValue.Text = "2.0";
        }

        //감마값 키보드 입력 이벤트
        private void tbPaperGammaValue_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Each keystroke only restarts the one-second timer, and the gamma is applied once
            // typing pauses. For example, typing "1", "." and "5" quickly leads to a single update
            // with 1.5.
            try
            {
                PageGammaRefreshTimerStart();
            }
            catch (Exception ex) { Trace.WriteLine(ex.Message); }
        }

        /// <summary>
        /// Created on the first call with a 1000 ms interval. Stopping before Start resets the
        /// countdown, so each call pushes the Tick a full second later.
        /// </summary>
        public void PageGammaRefreshTimerStart()
        {
            if (PageGammaRefreshTimer == null)
            {
                PageGammaRefreshTimer = new DispatcherTimer();
                PageGammaRefreshTimer.Interval = TimeSpan.FromMilliseconds(1000);
                PageGammaRefreshTimer.Tick += PageGammaRefreshTimer_Tick;
            }
            if (PageGammaRefreshTimer.IsEnabled)
            {
                PageGammaRefreshTimer.Stop();
            }
            PageGammaRefreshTimer.Start();
        }

        private void PageGammaRefreshTimer_Tick(object sender, EventArgs e)
        {
            // Stopped first, so the timer acts once per pause rather than every second.
            PageGammaRefreshTimer.Stop();
            try
            {
                bool bIsRealNum = true;
                string strVal = tbPaperGammaValue.Text;
                // Accepts text with no dot, or with exactly one dot followed by at most one digit.
                // "2" and "2.5" pass, while "2.25" (dot at 1, 1+2 < 4) and "1.2.3" (two dots) fail
                // and return without any change.
                int firstIdx = strVal.IndexOf('.');
                int lastIdx = strVal.LastIndexOf('.');
                if (firstIdx == -1 && lastIdx == -1)
                {
                    bIsRealNum = true;
                }
                else
                {
                    if (firstIdx != lastIdx)
                    {
                        bIsRealNum = false;
                    }
                    else
                    {
                        if ((lastIdx + 2) < strVal.Length)
                        {
                            bIsRealNum = false;
                        }
                        else if ((lastIdx + 1) == strVal.Length)
                        {  // 끝에는 '.'이 있고 소수점은 없음
                            // A trailing dot such as "2." counts as valid; the dot is removed from
                            // the local copy only.
                            strVal = strVal.Replace(".", "");
                            bIsRealNum = true;
                        }
                    }
                }

                if (!bIsRealNum)
                {
                    return;
                }

                // The value is parsed from the box text itself. A parse failure lands in the catch
                // and is only traced.
                double dblVal = Double.Parse(tbPaperGammaValue.Text);
                // Values below 0 are clamped to 0.0 and values above 20 to 20.0, e.g. 25 becomes
                // 20.0. The box is rewritten with the handler detached, so the rewrite does not
                // restart the timer.
                if (dblVal < 0)
                {
                    dblVal = 0.0;
                    tbPaperGammaValue.TextChanged -= tbPaperGammaValue_TextChanged;
                    tbPaperGammaValue.Text = dblVal.ToString("F1");
                    tbPaperGammaValue.TextChanged += tbPaperGammaValue_TextChanged;
                }
                if (dblVal > 20)
                {
                    dblVal = 20.0;
                    tbPaperGammaValue.TextChanged -= tbPaperGammaValue_TextChanged;
                    tbPaperGammaValue.Text = dblVal.ToString("F1");
                    tbPaperGammaValue.TextChanged += tbPaperGammaValue_TextChanged;
                }
                string strGammaVal = dblVal.ToString("F1");
                float fGammaValue = (float)dblVal; // defalut : 2.0f

                // Cached gamma images are deleted only when the value differs from the stored one,
                // so re-entering the same gamma keeps them.
                if (fGammaValue != mainWindow.setting.fDefaultPaperGamma)
                {
                    mainWindow.MediaData.DelGammaTempFiles("");
                }

                // The new value is stored before the page view is told to reapply gamma with the
                // one-decimal string.
                mainWindow.setting.fDefaultPaperGamma = fGammaValue;


                // 페이지뷰 감마 보정 적용
                mainWindow.DefaultPaperGammaChange(strGammaVal);

            }
            catch (Exception ex) { Trace.WriteLine(ex.Message); }
        }


        #endregion

        #region 형광펜 편집

        // 형광펜 폼 - 전체 마커
        private void radioMarkerMode0_Click(object sender, RoutedEventArgs e)
        {
            // Each marker change stores the setting, schedules a page-view redraw a second later,
            // and marks the session for the warning shown on close.
            mainWindow.setting.nMarkerDefaultMode = (int)Setting.HIGHLIGHT_MODE.FILLCOLOR;
            PageMarkerRefreshTimerStart();
            IsChangedMarkerset = true;
        }

        // 형광펜 폼 - 보조선
        private void radioMarkerMode1_Click(object sender, RoutedEventArgs e)
        {
            mainWindow.setting.nMarkerDefaultMode = (int)Setting.HIGHLIGHT_MODE.SUBRAYLINE;
            PageMarkerRefreshTimerStart();
            IsChangedMarkerset = true;
        }

        // 형광펜 폼 - 마커 컬러변경
        private void btnMarkerColorSet_Click(object sender, RoutedEventArgs e)
        {
            // Stored highlight colors are System.Drawing ARGB, while the dialog takes RGB and
            // opacity separately. For example, stored A=128, R=255, G=255, B=0 becomes FillColor
            // 255,255,0 with FillOpacity 128.
            System.Windows.Media.Color fillColor = System.Windows.Media.Color.FromRgb(mainWindow.setting.HighlightFillColor.R, mainWindow.setting.HighlightFillColor.G, mainWindow.setting.HighlightFillColor.B);
            int nFillOpacity = mainWindow.setting.HighlightFillColor.A;
            
            System.Windows.Media.Color strokeColor = System.Windows.Media.Color.FromRgb(mainWindow.setting.HighlightStrokeColor.R, mainWindow.setting.HighlightStrokeColor.G, mainWindow.setting.HighlightStrokeColor.B);
            int nStrokeOpacity = mainWindow.setting.HighlightStrokeColor.A;

            MarkerColorSetWindow markerColorSetDlg = new MarkerColorSetWindow(mainWindow);
            markerColorSetDlg.Owner = this;
            markerColorSetDlg.FillColor = fillColor;
            markerColorSetDlg.FillOpacity = nFillOpacity;
            markerColorSetDlg.StrokeColor = strokeColor;
            markerColorSetDlg.StrokeOpacity = nStrokeOpacity;
            markerColorSetDlg.Topmost = true;
            // Only on a true result are the returned colors recombined with opacity as alpha and
            // saved. Cancelling leaves the settings, the redraw timer and the change flag
            // untouched.
            if (markerColorSetDlg.ShowDialog() == true)
            {
                fillColor = markerColorSetDlg.FillColor;
                nFillOpacity = markerColorSetDlg.FillOpacity;
                strokeColor = markerColorSetDlg.StrokeColor;
                nStrokeOpacity = markerColorSetDlg.StrokeOpacity;

                mainWindow.setting.HighlightFillColor = System.Drawing.Color.FromArgb(nFillOpacity, fillColor.R, fillColor.G, fillColor.B);
                mainWindow.setting.HighlightStrokeColor = System.Drawing.Color.FromArgb(nStrokeOpacity, strokeColor.R, strokeColor.G, strokeColor.B);
                
                PageMarkerRefreshTimerStart();
                IsChangedMarkerset = true;
            }
        }

        //페이지뷰 마커 출력 타임 Refrash
        public void PageMarkerRefreshTimerStart()
        {
            // Same debounce as the gamma timer: lazily created, and every call restarts the
            // one-second countdown, so several quick changes cause one redraw.
            if (PageMarkerRefreshTimer == null)
            {
                PageMarkerRefreshTimer = new DispatcherTimer();
                PageMarkerRefreshTimer.Interval = TimeSpan.FromMilliseconds(1000);
                PageMarkerRefreshTimer.Tick += PageMarkerRefreshTimer_Tick;
            }

            if (PageMarkerRefreshTimer.IsEnabled)
            {
                PageMarkerRefreshTimer.Stop();
            }
            PageMarkerRefreshTimer.Start();
        }

        private void PageMarkerRefreshTimer_Tick(object sender, EventArgs e)
        {
            // Stopped before the redraw so it runs once. Any exception from the main window's
            // redraw is traced.
            PageMarkerRefreshTimer.Stop();
            try
            {
                mainWindow.MakeHighlightMakerOnPaperView();
            }
            catch (Exception ex) { Trace.WriteLine(ex.Message); }
        }

        #endregion

        /// <summary>
        /// Both real-size radios store their format number and raise both public change flags.
        /// </summary>
        private void radioRealSizeFormat0_Click(object sender, RoutedEventArgs e)
        {
            mainWindow.setting.PaperArticleRealSizeFormat = 0;
            bIsArticleInfoOptionChanged = true;
            bIsSizeFormatChanged = true;
        }

        private void radioRealSizeFormat1_Click(object sender, RoutedEventArgs e)
        {
            mainWindow.setting.PaperArticleRealSizeFormat = 1;
            bIsArticleInfoOptionChanged = true;
            bIsSizeFormatChanged = true;
        }

        //두번 클릭(온라인 원문기사) 변경 : 중앙에서 보기 / 최대로 보기
        private void radioArticleDoubleClickFunc0_Click(object sender, RoutedEventArgs e)
        {
            // Double-click modes 0 and 1 correspond to the two radios the constructor checks.
            mainWindow.setting.nArticleDoubleClickFuncMode = 0;
        }
        
        private void radioArticleDoubleClickFunc1_Click(object sender, RoutedEventArgs e)
        {
            mainWindow.setting.nArticleDoubleClickFuncMode = 1;
        }

        //검색 기사 보기 : 뷰모드 , 페이지모드
        private void radioSearchArticleViewMode0_Click(object sender, RoutedEventArgs e)
        {
            // False selects the first search view mode and true the second, the same mapping used
            // when loading.
            mainWindow.setting.bArticleViewPaperShowEnable = false;
        }

        private void radioSearchArticleViewMode1_Click(object sender, RoutedEventArgs e)
        {
            mainWindow.setting.bArticleViewPaperShowEnable = true;
        }
    }
}
