/*
 * Handles the article, scrap, page, startup and article-info controls of the configuration window.
 * Each change is written straight into mainWindow.setting as the user clicks or types, so there is
 * no separate apply step. Most check box and radio handlers log an action code and copy the
 * control state. Text and selection handlers return early until isInit is true, and they keep only
 * values inside a fixed range. Gamma edits are debounced through PageGammaRefreshTimer, and
 * btnClose_Click waits while that timer or the marker timer is still running before it closes the
 * window with DialogResult true.
 */
using DevExpress.Xpf.Core;
using DevExpress.Xpf.RichEdit;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using System.Xaml;
using System.Xml.Serialization;

namespace TelriTix
{
    /// <summary>
    /// ConfigWindow.xaml의 상호 작용 논리
    /// </summary>
    public partial class ConfigWindow : Window, INotifyPropertyChanged
    {
        #region 기사파일명 설정

        /// <summary>
        /// Mode 1 saves the article file name without the custom pattern, so the custom name box is
        /// disabled. btnClose_Click reads that box only while it is enabled, which means the custom
        /// text is not saved in this mode.
        /// </summary>
        private void radioArticleFileNameMode1_Click(object sender, RoutedEventArgs e)
        {
            Log4NetUtil.ActionLogWriteToFile("C-007-B-0006");
            mainWindow.setting.nTypeArticleSaveFileName = 1;
            tbCustomArticleFileName.IsEnabled = false;
        }

        /// <summary>
        /// Mode 2 also disables the custom name box, so any text typed there is not saved when the
        /// window closes.
        /// </summary>
        private void radioArticleFileNameMode2_Click(object sender, RoutedEventArgs e)
        {
            Log4NetUtil.ActionLogWriteToFile("C-007-B-0007");
            mainWindow.setting.nTypeArticleSaveFileName = 2;
            tbCustomArticleFileName.IsEnabled = false;
        }

        /// <summary>
        /// Mode 3 is the only mode that enables tbCustomArticleFileName. The box's text is trimmed
        /// and stored in strCustomArticleSaveFileName only when the window is closed with
        /// btnClose_Click, not on each keystroke.
        /// </summary>
        private void radioArticleFileNameMode3_Click(object sender, RoutedEventArgs e)
        {
            Log4NetUtil.ActionLogWriteToFile("C-007-B-0008");
            mainWindow.setting.nTypeArticleSaveFileName = 3;
            tbCustomArticleFileName.IsEnabled = true;
        }

        private void cbArticleSaveFileNameIndexEnable_Click(object sender, RoutedEventArgs e)
        {
            Log4NetUtil.ActionLogWriteToFile("C-007-B-0010");
            // IsChecked.Value throws InvalidOperationException if the check box is ever in the
            // indeterminate (null) state. This handler and the other Click handlers that use
            // .Value therefore depend on two-state check boxes.
            mainWindow.setting.bArticleSaveFileNameIndexEnable = cbArticleSaveFileNameIndexEnable.IsChecked.Value;
        }

        #endregion

        #region 스크랩 설정

        private void cbScrapToCategoryGroup_Click(object sender, RoutedEventArgs e)
        {
            Log4NetUtil.ActionLogWriteToFile("C-005-B-0002");
            mainWindow.setting.bScrapToCategoryGroup = cbScrapToCategoryGroup.IsChecked.Value;
        }

        private void cbDefaultPageRotate_Click(object sender, RoutedEventArgs e)
        {
            Log4NetUtil.ActionLogWriteToFile("C-006-B-0001");
            mainWindow.setting.bScrapPageDefaultRotate = cbDefaultPageRotate.IsChecked.Value;
        }

        private void cbScrapGroupSelectWindowEnable_Click(object sender, RoutedEventArgs e)
        {
            Log4NetUtil.ActionLogWriteToFile("C-005-B-0003");
            mainWindow.setting.bScrapGroupSelectWindowEnable = cbScrapGroupSelectWindowEnable.IsChecked.Value;
        }

        #endregion

        #region 기사테두리 설정

        private void cbOnPaperArticleOutlineDrawEnable_Click(object sender, RoutedEventArgs e)
        {
            Log4NetUtil.ActionLogWriteToFile("C-006-B-0018");
            mainWindow.setting.bArticleOutlineOnPaperEnable = cbOnPaperArticleOutlineDrawEnable.IsChecked.Value;
        }


        private void cbDisableMagneticMoveOnScrapPage_Click(object sender, RoutedEventArgs e)
        {
            Log4NetUtil.ActionLogWriteToFile("C-006-B-0019");
            mainWindow.setting.bDisableMagneticMoveOnScrapPage = cbDisableMagneticMoveOnScrapPage.IsChecked.Value;
        }

        private void cbShowResizingArticleContents_Click(object sender, RoutedEventArgs e)
        {
            // Unlike most neighbouring handlers, this one writes no action log entry before
            // storing the setting.
            mainWindow.setting.bShowResizingArticleContents = cbShowResizingArticleContents.IsChecked.Value;
        }

        private void cbEnableScrapPageSaveToArticleTitle_Click(object sender, RoutedEventArgs e)
        {
            Log4NetUtil.ActionLogWriteToFile("C-007-B-0003");
            mainWindow.setting.bEnableScrapPageSaveToArticleTitle = cbEnableScrapPageSaveToArticleTitle.IsChecked.Value;
        }

        private void cbEnableUseOrgArticleImageOnMultiEdit_Click(object sender, RoutedEventArgs e)
        {
            Log4NetUtil.ActionLogWriteToFile("C-006-B-0020");
            mainWindow.setting.EnableUseOrgArticleImageOnMultiEdit = cbEnableUseOrgArticleImageOnMultiEdit.IsChecked.Value;
        }

        #endregion

        /// <summary>
        /// Two Yes answers are needed before anything happens; a No at either prompt leaves the
        /// window open and unchanged. This method deletes no files itself. It only sets
        /// AllCleanTempFile and closes the dialog with DialogResult true, leaving the flag for
        /// whoever reads it after ShowDialog returns.
        /// </summary>
        private void btnDeleteTempFolder_Click(object sender, RoutedEventArgs e)
        {
            if (MessageBoxResult.Yes == CustomMessageBox.Show("프로그램을 종료하고 모든 임시 저장파일을 삭제하시겠습니까?", Default.MESSAGEBOX_HEADER, MessageBoxButton.YesNo, MessageBoxImage.Exclamation))
            {
                if (MessageBoxResult.Yes == CustomMessageBox.Show("프로그램이 종료되고 저장하지 않은 작업은 복구할 수 없습니다.\r\n\r\n진행하시겠습니까?", Default.MESSAGEBOX_HEADER, MessageBoxButton.YesNo, MessageBoxImage.Exclamation))
                {
                    AllCleanTempFile = true;
                    this.DialogResult = true;
                    this.Close();
                }
            }


        }

        /// <summary>
        /// Commits the values that are not saved as they are typed, waits for pending refresh
        /// timers, and closes the dialog.
        /// </summary>
        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // int.Parse throws on empty or non-numeric text. The catch below only traces the
                // message, so the stored margin stays unchanged and closing still goes ahead.
                int pageNumberMarginValue = int.Parse(tbPageNumberMarginValue.Text);

                // Only 5 to 100 inclusive is kept. For example, "4" or "101" is ignored without a
                // message, while "12" is stored.
                if (pageNumberMarginValue > 4 && pageNumberMarginValue < 101)
                {
                    mainWindow.setting.PageNumberBottomMargin = pageNumberMarginValue;
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }

            // The box is enabled only in file name mode 3, so the custom name is saved only in
            // that mode.
            if (tbCustomArticleFileName.IsEnabled == true)
            {
                mainWindow.setting.strCustomArticleSaveFileName = tbCustomArticleFileName.Text.Trim();
            }

            // When a gamma change is still waiting for its one-second tick, the wait cursor is
            // shown while the UI thread sleeps for one second before the dialog closes.
            if (PageGammaRefreshTimer != null && PageGammaRefreshTimer.IsEnabled == true)
            {
                Mouse.OverrideCursor = Cursors.Wait;
                Thread.Sleep(1000);
                Mouse.OverrideCursor = null;
            }

            // The same one-second wait applies when a marker refresh set up by
            // radioMarkerMode0_Click or radioMarkerMode1_Click is still pending.
            if (PageMarkerRefreshTimer != null && PageMarkerRefreshTimer.IsEnabled == true)
            {
                Mouse.OverrideCursor = Cursors.Wait;
                Thread.Sleep(1000);
                Mouse.OverrideCursor = null;
            }

            // IsChangedMarkerset is set by the marker mode radios. The message tells the user that
            // the new marker setting does not affect articles already viewed and applies after a
            // restart when scraping again.
            if (IsChangedMarkerset)
            {
                CustomMessageBox.Show("변경된 형광펜 설정은 이미 확인한 기사에는 적용되지 않습니다.\r\n" +
                        "프로그램 재시작하여 다시 스크랩시 적용됩니다.", 
                        Default.MESSAGEBOX_HEADER, MessageBoxButton.OK, MessageBoxImage.Asterisk);
            }

            this.DialogResult = true;
            this.Close();
        }

        /// <summary>
        /// The four startup mode radios store 0 to 3 in nStartupMode; mode 3 writes no action log
        /// entry.
        /// </summary>
        private void radioStartupMode0_Click(object sender, RoutedEventArgs e)
        {
            Log4NetUtil.ActionLogWriteToFile("C-001-B-0025");
            mainWindow.setting.nStartupMode = 0;
        }

        private void radioStartupMode1_Click(object sender, RoutedEventArgs e)
        {
            Log4NetUtil.ActionLogWriteToFile("C-001-B-0026");
            mainWindow.setting.nStartupMode = 1;
        }

        private void radioStartupMode2_Click(object sender, RoutedEventArgs e)
        {
            Log4NetUtil.ActionLogWriteToFile("C-001-B-0027");
            mainWindow.setting.nStartupMode = 2;
        }

        private void radioStartupMode3_Click(object sender, RoutedEventArgs e)
        {
            mainWindow.setting.nStartupMode = 3;
        }

        #region 기사 그리기 - 신문에서 스크랩

        /// <summary>
        /// isInit is false while the window fills its controls. Returning early stops the initial
        /// Text assignment from being validated or written back to the setting.
        /// </summary>
        private void tbOffsetLeft_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (isInit == false)
            {
                return;
            }

            try
            {
                // Each keystroke is parsed. Text that is not a number, including an empty box
                // after deleting every digit, throws here and is only traced, so no message is
                // shown and the stored offset is kept.
                int offset = int.Parse(tbOffsetLeft.Text);

                // The accepted range is 1 to 100 inclusive. For example, "0" or "150" shows the
                // range message and re-selects the text so the next keystroke replaces it, while
                // "37" is stored.
                if (offset > 0 && offset < 101)
                {                    
                    mainWindow.setting.nPageOffsetLeft = offset;
                }
                else
                {
			        CustomMessageBox.Show("1에서 100 사이의 숫자를 입력해주세요. (기본값 : 37)", Default.MESSAGEBOX_HEADER);
                    tbOffsetLeft.SelectAll();
                    Keyboard.Focus(tbOffsetLeft);
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// Same validation as tbOffsetLeft_TextChanged, storing into nPageOffsetTop.
        /// </summary>
        private void tbOffsetTop_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (isInit == false)
            {
                return;
            }

            try
            {
                int offset = int.Parse(tbOffsetTop.Text);

                if (offset > 0 && offset < 101)
                {
                    mainWindow.setting.nPageOffsetTop = offset;
                }
                else
                {
			        CustomMessageBox.Show("1에서 100 사이의 숫자를 입력해주세요. (기본값 : 37)", Default.MESSAGEBOX_HEADER);
                    tbOffsetTop.SelectAll();
                    Keyboard.Focus(tbOffsetTop);
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// Same validation as tbOffsetLeft_TextChanged, storing into nPageOffsetRight.
        /// </summary>
        private void tbOffsetRight_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (isInit == false)
            {
                return;
            }

            try
            {
                int offset = int.Parse(tbOffsetRight.Text);

                if (offset > 0 && offset < 101)
                {
                    mainWindow.setting.nPageOffsetRight = offset;
                }
                else
                {
                    CustomMessageBox.Show("1에서 100 사이의 숫자를 입력해주세요. (기본값 : 37)", Default.MESSAGEBOX_HEADER);
                    tbOffsetRight.SelectAll();
                    Keyboard.Focus(tbOffsetRight);
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// Same validation as tbOffsetLeft_TextChanged, storing into nPageOffsetBottom.
        /// </summary>
        private void tbOffsetBottom_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (isInit == false)
            {
                return;
            }

            try
            {
                int offset = int.Parse(tbOffsetBottom.Text);

                if (offset > 0 && offset < 101)
                {
                    mainWindow.setting.nPageOffsetBottom = offset;
                }
                else
                {
                    CustomMessageBox.Show("1에서 100 사이의 숫자를 입력해주세요. (기본값 : 37)", Default.MESSAGEBOX_HEADER);
                    tbOffsetBottom.SelectAll();
                    Keyboard.Focus(tbOffsetBottom);
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }
        }

        private void ceArticleOutline_ColorChanged(object sender, RoutedEventArgs e)
        {
            if (isInit == false)
            {
                return;
            }

            // The picker's WPF colour is copied into a System.Drawing.Color with alpha forced to
            // 255, so any transparency chosen in the picker is dropped.
            mainWindow.setting.colorArticleOutline = System.Drawing.Color.FromArgb(255, (int)ceArticleOutline.Color.R, (int)ceArticleOutline.Color.G, (int)ceArticleOutline.Color.B);
        }

        private void tbArticleOutlineThickness_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (isInit == false)
            {
                return;
            }

            string strThickness = tbArticleOutlineThickness.Text.Trim();
            float fThickness = 1.0f;

            // Text that fails to parse is ignored and the previous thickness is kept.
            if (float.TryParse(strThickness, out fThickness))
            {
                // Rounds to one decimal by formatting with "F1" and parsing the result back. For
                // example, 1.26 becomes "1.3" and then 1.3; 0.26 becomes 0.3, which still passes
                // the range check below.
                fThickness = float.Parse(fThickness.ToString("F1"));

                // Values outside 0.3 to 10 after rounding are dropped without any message.
                if (fThickness >= 0.3 && fThickness <= 10)
                {
                    mainWindow.setting.fArticleOutlineThickness = fThickness;
                }
            }
        }

        private void cbArticleOutlineMargin_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (isInit == false)
            {
                return;
            }

            // The combo box position itself is stored, so reordering its items changes what each
            // stored margin means. With no selection, SelectedIndex is -1 and that value is
            // stored.
            mainWindow.setting.nArticleOutlineMargin = cbArticleOutlineMargin.SelectedIndex;
        }

        #endregion

        /// <summary>
        /// No isInit guard or action log here; the check box state is copied directly.
        /// </summary>
        private void cbArticleSaveOutlineEnable_Click(object sender, RoutedEventArgs e)
        {
            mainWindow.setting.bArticleSaveOutlineEnable = cbArticleSaveOutlineEnable.IsChecked.Value;
        }

        #region 지면 - 외곽선

        private void tbArticleOutlineThicknessOnPage_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (isInit == false)
            {
                return;
            }

            string strOutlineThickness = tbArticleOutlineThicknessOnPage.Text.Trim();
            int nThickness = 1;

            // Only whole numbers are accepted for the on-page outline. For example, "2.5" fails
            // int.TryParse and is ignored; an accepted value from 1 to 10 is stored in a float
            // setting.
            if (int.TryParse(strOutlineThickness, out nThickness))
            {
                if (nThickness >= 1 && nThickness <= 10)
                {
                    mainWindow.setting.fArticleOutlineThicknessOnPage = nThickness;
                }
            }
        }

        #endregion

        private void ceArticleOutlineOnPage_ColorChanged(object sender, RoutedEventArgs e)
        {
            if (isInit == false)
            {
                return;
            }

            // As with ceArticleOutline_ColorChanged, alpha is forced to 255 when converting to
            // System.Drawing.Color.
            mainWindow.setting.colorArticleOutlineOnPage = System.Drawing.Color.FromArgb(255, (int)ceArticleOutlineOnPage.Color.R, (int)ceArticleOutlineOnPage.Color.G, (int)ceArticleOutlineOnPage.Color.B);
        }

        private void cbOnlineArticle2LineTo1Line_Click(object sender, RoutedEventArgs e)
        {
            Log4NetUtil.ActionLogWriteToFile("C-005-B-0011");
            mainWindow.setting.bOnlineArticle2LineTo1Line = cbOnlineArticle2LineTo1Line.IsChecked.Value;
        }

        private void cbShowSearchArticleContentsEnable_Click(object sender, RoutedEventArgs e)
        {
            Log4NetUtil.ActionLogWriteToFile("C-005-B-0012");
            // The restart notice is shown before the new value is stored, so the setting is saved
            // whatever the user does with the message.
            CustomMessageBox.Show("해당 설정은 스크랩마스터를 재시작해야 적용 됩니다.", Default.MESSAGEBOX_HEADER, true);
            mainWindow.setting.ShowSearchArticleContentsEnable = cbShowSearchArticleContentsEnable.IsChecked.Value;
        }

        private void cbEnableIncludeDaumArticle_Click(object sender, RoutedEventArgs e)
        {
            mainWindow.setting.EnableIncludeDaumArticle = cbEnableIncludeDaumArticle.IsChecked.Value;
        }

        private void cbEnableArticlePrintAutoRotatePaper_Click(object sender, RoutedEventArgs e)
        {
            Log4NetUtil.ActionLogWriteToFile("C-007-B-0013");
            mainWindow.setting.bEnableArticlePrintAutoRotatePaper = cbEnableArticlePrintAutoRotatePaper.IsChecked.Value;
        }

        private void cbEnableOnlineArticlePrintAlignTop_Click(object sender, RoutedEventArgs e)
        {
            Log4NetUtil.ActionLogWriteToFile("C-007-B-0014");
            mainWindow.setting.bEnableOnlineArticlePrintAlignTop = cbEnableOnlineArticlePrintAlignTop.IsChecked.Value;
        }

        private void rdX_Click(object sender, RoutedEventArgs e)
        {
            // rdX and rdXX map to PageNumberFormatMode 0 and 1 respectively.
            mainWindow.setting.PageNumberFormatMode = 0;
        }

        private void rdXX_Click(object sender, RoutedEventArgs e)
        {
            mainWindow.setting.PageNumberFormatMode = 1;
        }


        private void cbOnlineSearchArticleReCrawlEnable_Click(object sender, RoutedEventArgs e)
        {
            Log4NetUtil.ActionLogWriteToFile("C-005-B-0007");
            mainWindow.setting.bOnlineSearchArticleReCrawlEnable = cbOnlineSearchArticleReCrawlEnable.IsChecked.Value;
        }

        private void cbEnableOnlineArticleAutoSplit_Click(object sender, RoutedEventArgs e)
        {
            Log4NetUtil.ActionLogWriteToFile("C-006-B-0021");
            mainWindow.setting.bEnableOnlineArticleAutoSplit = cbEnableOnlineArticleAutoSplit.IsChecked.Value;
        }

        /// <summary>
        /// With auto split on, the paper-align option and its width ratio box are disabled and the
        /// vertical align group is enabled. cbExtentedArticleAlignUsePaperArticleAlignMode_Checked
        /// checks IsEnabled before it enables the ratio box, so this state holds.
        /// </summary>
        private void cbEnableOnlineArticleAutoSplit_Checked(object sender, RoutedEventArgs e)
        {
            cbExtentedArticleAlignUsePaperArticleAlignMode.IsEnabled = false;
            tbExtentedArticleMaxWidthSizeRatio.IsEnabled = false;
            gbOnlineArticleVAlign.IsEnabled = true;
        }

        /// <summary>
        /// Restores the state that depends on the paper-align check box. If it is checked, the
        /// ratio box is enabled and the vertical align group is disabled. If it is not checked,
        /// only the vertical align group is enabled; the ratio box keeps the disabled state set by
        /// the Checked handler or by the paper-align Unchecked handler.
        /// </summary>
        private void cbEnableOnlineArticleAutoSplit_Unchecked(object sender, RoutedEventArgs e)
        {
            cbExtentedArticleAlignUsePaperArticleAlignMode.IsEnabled = true;

            if (cbExtentedArticleAlignUsePaperArticleAlignMode.IsChecked == true)
            {
                tbExtentedArticleMaxWidthSizeRatio.IsEnabled = true;
                gbOnlineArticleVAlign.IsEnabled = false;
            }
            else
            {
                gbOnlineArticleVAlign.IsEnabled = true;
            }
        }

        /// <summary>
        /// This Click handler only stores the value; the Checked and Unchecked handlers below
        /// adjust which related controls are enabled.
        /// </summary>
        private void cbExtentedArticleAlignUsePaperArticleAlignMode_Click(object sender, RoutedEventArgs e)
        {
            Log4NetUtil.ActionLogWriteToFile("C-006-B-0022");
            mainWindow.setting.bExtentedArticleAlignUsePaperArticleAlignMode = cbExtentedArticleAlignUsePaperArticleAlignMode.IsChecked.Value;
        }

        private void tbExtentedArticleMaxWidthSizeRatio_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (isInit == false)
            {
                return;
            }

            string maxWidthSizeRatio = tbExtentedArticleMaxWidthSizeRatio.Text.Trim();
            int nMaxValue = 100;

            // Accepts whole numbers from 30 to 100 inclusive. For example, "25" or "abc" is
            // ignored without a message and the previous ratio is kept.
            if (int.TryParse(maxWidthSizeRatio, out nMaxValue))
            {
                if (nMaxValue >= 30 && nMaxValue <= 100)
                {
                    mainWindow.setting.nExtentedArticleMaxWidthSizeRatio = nMaxValue;
                }
            }
        }

        /// <summary>
        /// The ratio box is enabled only while this check box is itself enabled, which is false
        /// while auto split is on. The vertical align group is disabled only when paper-align is on
        /// and auto split is off.
        /// </summary>
        private void cbExtentedArticleAlignUsePaperArticleAlignMode_Checked(object sender, RoutedEventArgs e)
        {
            if (cbExtentedArticleAlignUsePaperArticleAlignMode.IsEnabled)
            {
                tbExtentedArticleMaxWidthSizeRatio.IsEnabled = true;
            }

            if (cbEnableOnlineArticleAutoSplit.IsChecked == true)
            {
                gbOnlineArticleVAlign.IsEnabled = true;
            }
            else
            {
                gbOnlineArticleVAlign.IsEnabled = false;
            }
        }

        /// <summary>
        /// Turning paper-align off always disables the ratio box and re-enables the vertical align
        /// group, whatever the auto split state.
        /// </summary>
        private void cbExtentedArticleAlignUsePaperArticleAlignMode_Unchecked(object sender, RoutedEventArgs e)
        {
            tbExtentedArticleMaxWidthSizeRatio.IsEnabled = false;
            gbOnlineArticleVAlign.IsEnabled = true;
        }

        private void cbArticleViewAlignCenterEnable_Click(object sender, RoutedEventArgs e)
        {
            Log4NetUtil.ActionLogWriteToFile("C-005-B-0008");
            mainWindow.setting.bArticleViewAlignCenterEnable = cbArticleViewAlignCenterEnable.IsChecked.Value;
        }

        private void cbOnlieArticleSaveExcelUrlInTitle_Click(object sender, RoutedEventArgs e)
        {
            Log4NetUtil.ActionLogWriteToFile("C-005-B-0017");
            mainWindow.setting.bOnlieArticleSaveExcelUrlInTitle = cbOnlieArticleSaveExcelUrlInTitle.IsChecked.Value;
        }

        private void cbOnlieArticleSaveExcelUrlInTitle_Checked(object sender, RoutedEventArgs e)
        {
        }

        private void cbOnlieArticleSaveExcelUrlInTitle_Unchecked(object sender, RoutedEventArgs e)
        {
        }

        private void cbEnableShortLinkOnExcel_Click(object sender, RoutedEventArgs e)
        {
            Log4NetUtil.ActionLogWriteToFile("C-005-B-0018");
            mainWindow.setting.bEnableShortLinkOnExcel = cbEnableShortLinkOnExcel.IsChecked.Value;
        }

        private void btnOpenShortcutsList_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Log4NetUtil.ActionLogWriteToFile("C-001-B-0021");
                // The help page address is built from the host returned by GetServerAddress. Any
                // failure, such as no handler for the URL, is only traced.
                Process.Start("http://" + mainWindow.si.GetServerAddress("SM5_SERVICE_SERVER") + "/scrapmaster/help.html");
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }
        }

        private void btnLastBackupRestore_Click(object sender, RoutedEventArgs e)
        {
            // Only a Yes answer logs the action and calls ScrapBackUpUtil.RestoreLastBackup; this
            // window stays open afterwards.
            if (MessageBoxResult.Yes == CustomMessageBox.Show("이전 작업을 복구하시겠습니까?", Default.MESSAGEBOX_HEADER, MessageBoxButton.YesNo))
            {
                Log4NetUtil.ActionLogWriteToFile("C-001-B-0001");
                ScrapBackUpUtil.RestoreLastBackup();
            }
        }

        private void btnBackupRestoreSelect_Click(object sender, RoutedEventArgs e)
        {
            //페이지와 온라인을 백업 관리한다
            RestoreBackupFileWindow rbw = new RestoreBackupFileWindow(mainWindow);
            // Setting Owner keeps the restore dialog above this window.
            rbw.Owner = this;

            try
            {
                // When the restore dialog returns true, this window also closes with DialogResult
                // true, so the caller sees a positive result after a restore. Any other result
                // leaves this window open.
                if (rbw.ShowDialog() == true)
                {
                    this.DialogResult = true;
                    this.Close();
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }
        }

        private void tbEditorName_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (isInit == false)
            {
                return;
            }

            // The text is stored on every keystroke, and an empty box is stored as an empty name.
            // The same applies to the department and description boxes below.
            string editorName = tbEditorName.Text;

            if (editorName != null)
            {
                mainWindow.setting.strEditorName = editorName;
            }
        }

        private void tbEditorDepart_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (isInit == false)
            {
                return;
            }

            string editorDepart = tbEditorDepart.Text;

            if (editorDepart != null)
            {
                mainWindow.setting.strEditorDepart = editorDepart;
            }
        }

        private void tbEditorDesc_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (isInit == false)
            {
                return;
            }

            string editorDesc = tbEditorDesc.Text;

            if (editorDesc != null)
            {
                mainWindow.setting.strEditorDesc = editorDesc;
            }
        }

        /// <summary>
        /// 전체 스크랩 그룹 블럭 보이기, 숨기기 설정 
        /// </summary>
        private void cbCollapseAllPaperGroup_Click(object sender, RoutedEventArgs e)
        {
            Log4NetUtil.ActionLogWriteToFile("C-005-B-0001");
            mainWindow.setting.bCollapseAllPaperGroup = cbCollapseAllPaperGroup.IsChecked.Value;
        }

        /// <summary>
        /// 지면 정렬하기 사용자 설정
        /// </summary>
        private void cbPaperPageReOrder_Click(object sender, RoutedEventArgs e)
        {
            mainWindow.setting.bPaperPageReOrder = cbPaperPageReOrder.IsChecked.Value;
        }

        /// <summary>
        /// PaperOverMenuHide 여부
        /// </summary>
        private void cbPaperOverMenuHide_Click(object sender, RoutedEventArgs e)
        {
            mainWindow.setting.bPaperOverMenuHide = cbPaperOverMenuHide.IsChecked.Value;
        }

        /// <summary>
        /// 신문지면 이미지 원본모드 기본 설정
        /// </summary>
        private void cbPaperViewUseOgnImageDefault_Click(object sender, RoutedEventArgs e)
        {
            mainWindow.setting.PaperViewUseOgnImageDefault = cbPaperViewUseOgnImageDefault.IsChecked.Value;
        }

        private void rbShowHeaderOriginal_Click(object sender, RoutedEventArgs e)
        {
            // Returns early when this mode is already stored, so bIsArticleInfoSetChanged is set
            // only on a real change of header mode.
            if (mainWindow.setting.nSetConfigHeaderMode == 0)
            {
                return;
            }

            mainWindow.setting.nSetConfigHeaderMode = 0;
            bIsArticleInfoSetChanged = true;
        }

        /// <summary>
        /// Mirrors rbShowHeaderOriginal_Click for mode 1, flagging a change only when the stored
        /// mode differs.
        /// </summary>
        private void rbShowHeaderSeparate_Click(object sender, RoutedEventArgs e)
        {
            if (mainWindow.setting.nSetConfigHeaderMode == 1)
            {
                return;
            }

            mainWindow.setting.nSetConfigHeaderMode = 1;
            bIsArticleInfoSetChanged = true;
        }

        private void cbShowArticleInfoDate_Click(object sender, RoutedEventArgs e)
        {
            // The article-info visibility options are stored as 1 or 0 rather than as bools. Each
            // click sets bIsArticleInfoOptionChanged, even when the value ends up the same as
            // before.
            if (cbShowArticleInfoDate.IsChecked == true)
            {
                mainWindow.setting.nShowArticleInfoDate = 1;
            }
            else
            {
                mainWindow.setting.nShowArticleInfoDate = 0;
            }

            Log4NetUtil.ActionLogWriteToFile("C-001-B-0009");
            bIsArticleInfoOptionChanged = true;
        }

        private void cbShowArticleInfoPage_Click(object sender, RoutedEventArgs e)
        {
            // Same 1 or 0 mapping as cbShowArticleInfoDate_Click, for the page field.
            if (cbShowArticleInfoPage.IsChecked == true)
            {
                mainWindow.setting.nShowArticleInfoPage = 1;
            }
            else
            {
                mainWindow.setting.nShowArticleInfoPage = 0;
            }

            Log4NetUtil.ActionLogWriteToFile("C-001-B-0010");
            bIsArticleInfoOptionChanged = true;
        }

        private void cbShowArticleInfoCategory_Click(object sender, RoutedEventArgs e)
        {
            // Same 1 or 0 mapping, for the category field.
            if (cbShowArticleInfoCategory.IsChecked == true)
            {
                mainWindow.setting.nShowArticleInfoCategory = 1;
            }
            else
            {
                mainWindow.setting.nShowArticleInfoCategory = 0;
            }

            Log4NetUtil.ActionLogWriteToFile("C-001-B-0011");
            bIsArticleInfoOptionChanged = true;
        }

        private void cbShowArticleInfoSize_Click(object sender, RoutedEventArgs e)
        {
            // Same 1 or 0 mapping, for the size field.
            if (cbShowArticleInfoSize.IsChecked == true)
            {
                mainWindow.setting.nShowArticleInfoSize = 1;
            }
            else
            {
                mainWindow.setting.nShowArticleInfoSize = 0;
            }

            Log4NetUtil.ActionLogWriteToFile("C-001-B-0012");
            bIsArticleInfoOptionChanged = true;
        }

        private void cbArticleInfoFontSize_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (isInit == false)
            {
                return;
            }

            try
            {
                // SelectedItem is converted to text and parsed. A null selection or non-numeric
                // text throws, and the catch below only traces the message, so no setting changes.
                double _size = double.Parse(cbArticleInfoFontSize.SelectedItem.ToString());
                // The font change flag is raised only when the size actually differs. For example,
                // choosing 10 while 10 is stored changes nothing.
                if (mainWindow.setting.dShowArticleInfoFontSize != _size)
                {
                    mainWindow.setting.dShowArticleInfoFontSize = _size;
                    IsChangedArticleInfoFont = true;
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }
        }

        private void cbArticleInfoFontBold_Click(object sender, RoutedEventArgs e)
        {
            Log4NetUtil.ActionLogWriteToFile("C-001-B-0015");
            // Unlike the size handler, every click flags the font as changed, even if the bold
            // state is the same as before.
            mainWindow.setting.bShowArticleInfoFontBold = cbArticleInfoFontBold.IsChecked.Value;
            IsChangedArticleInfoFont = true;
        }

        private void cbArticleInfoFontName_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (isInit == false)
            {
                return;
            }

            // The as-cast gives null when the selected item is not a string, and null is then
            // stored as the font name.
            mainWindow.setting.strShowArticleInfoFontName = cbArticleInfoFontName.SelectedItem as string;
            IsChangedArticleInfoFont = true;
        }

        private void cbUserMediaOrderEnable_Click(object sender, RoutedEventArgs e)
        {
            Log4NetUtil.ActionLogWriteToFile("C-001-B-0018");
            if (cbUserMediaOrderEnable.IsChecked == true)
            {
                mainWindow.setting.bUserMediaOrderEnable = true;
            }
            else
            {
                mainWindow.setting.bUserMediaOrderEnable = false;
            }

            // The custom media list button follows the setting, so the list can only be edited
            // while user media order is on.
            btnCustomMediaList.IsEnabled = mainWindow.setting.bUserMediaOrderEnable;
        }

        //커스텀 매체 리스트 설정
        private void btnCustomMediaList_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The child dialog is owned by this window and shown modally; its result is not
                // used here.
                UserMediaListWindow umlw = new UserMediaListWindow(mainWindow);
                umlw.Owner = this;
                umlw.ShowDialog();
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }
        }

        //지면 Gamma 기본값
        private void btnPaperGammaSetDefault_Click(object sender, RoutedEventArgs e)
        {
            Log4NetUtil.ActionLogWriteToFile("C-005-B-0014");
            // Setting the text raises tbPaperGammaValue_TextChanged, so the default of 2.0 goes
            // through the same debounced validation as typed input.
            tbPaperGammaValue.Text = "2.0";
        }

        private void tbPaperGammaValue_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                // Each keystroke restarts the countdown instead of applying the value immediately.
                PageGammaRefreshTimerStart();
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// Debounces gamma edits. The timer and its Tick handler are created once, on first use.
        /// Stopping and restarting it on each call resets the one-second interval, so a tick fires
        /// only after one second with no further edits. For example, typing "1", "." and "5"
        /// quickly gives one tick for "1.5".
        /// </summary>
        public void PageGammaRefreshTimerStart()
        {
            if (PageGammaRefreshTimer == null)
            {
                PageGammaRefreshTimer = new DispatcherTimer();
                PageGammaRefreshTimer.Interval = TimeSpan.FromMilliseconds(1000);
                PageGammaRefreshTimer.Tick += new EventHandler(PageGammaRefreshTimer_Tick);
            }

            if (PageGammaRefreshTimer.IsEnabled)
            {
                PageGammaRefreshTimer.Stop();
            }

            PageGammaRefreshTimer.Start();
        }

        /// <summary>
        /// 지면 감마값 동적 변경 타이머 
        /// </summary>
        private void PageGammaRefreshTimer_Tick(object sender, EventArgs e)
        {
            // Stopped first so the tick runs once per burst of edits rather than every second.
            PageGammaRefreshTimer.Stop();

            try
            {
                bool checkFlag = true;
                string checkStr = tbPaperGammaValue.Text;

                // Allows at most one dot with at most one digit after it. "2" has no dot and
                // passes; "1.2.3" has two dots and fails; "2.05" fails because the dot is more
                // than one place from the end; "2." passes as a trailing dot.
                int nFirstIndex = checkStr.IndexOf('.');
                int nLastIndex = checkStr.LastIndexOf('.');

                if (nFirstIndex == -1 && nLastIndex == -1)
                {
                    checkFlag = true;
                }
                else if (nFirstIndex != nLastIndex)
                {
                    checkFlag = false;
                }
                else if ((nLastIndex + 2) < checkStr.Length)
                {
                    checkFlag = false;
                }
                else if ((nLastIndex + 1) == checkStr.Length)
                {
                    checkStr = checkStr.Replace(".", "");
                    checkFlag = true;
                }

                if (!checkFlag)
                {
                    // Rejected text returns without changing the setting or the box, so the user
                    // can keep typing.
                    return;
                }

                // The box text is parsed here, not checkStr. Empty text passes the dot check and
                // then throws here; the catch below only traces it.
                double gammaValue = double.Parse(tbPaperGammaValue.Text);

                // Values are clamped to 0 to 20. The handler is detached while the clamped text is
                // written so that this write does not restart the timer. For example, "25" becomes
                // "20.0".
                if (gammaValue < 0)
                {
                    gammaValue = 0;
                    tbPaperGammaValue.TextChanged -= tbPaperGammaValue_TextChanged;
                    tbPaperGammaValue.Text = gammaValue.ToString("F1");
                    tbPaperGammaValue.TextChanged += tbPaperGammaValue_TextChanged;
                }

                if (gammaValue > 20)
                {
                    gammaValue = 20;
                    tbPaperGammaValue.TextChanged -= tbPaperGammaValue_TextChanged;
                    tbPaperGammaValue.Text = gammaValue.ToString("F1");
                    tbPaperGammaValue.TextChanged += tbPaperGammaValue_TextChanged;
                }

                string strGammaValue = gammaValue.ToString("F1");
                float fGammaValue = (float)gammaValue;

                // The gamma temp files are cleared only when the value differs from the stored
                // one, and this runs before the new value overwrites it so that the comparison
                // uses the old value.
                if (fGammaValue != mainWindow.setting.fDefaultPaperGamma)
                {
                    mainWindow.MediaData.DelGammaTempFiles("");
                }
                mainWindow.setting.fDefaultPaperGamma = fGammaValue;

                // The main window receives the one-decimal text form, for example "2.0", after the
                // setting has been updated.
                mainWindow.DefaultPaperGammaChange(strGammaValue);
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// Changing marker mode starts the marker refresh timer, which btnClose_Click waits on. It
        /// also sets IsChangedMarkerset so that closing shows the notice that the change applies
        /// only after a restart.
        /// </summary>
        private void radioMarkerMode0_Click(object sender, RoutedEventArgs e)
        {
            Log4NetUtil.ActionLogWriteToFile("C-001-B-0003");
            mainWindow.setting.nMarkerDefaultMode = 0;
            PageMarkerRefreshTimerStart();
            IsChangedMarkerset = true;
        }

        /// <summary>
        /// Same sequence as radioMarkerMode0_Click, storing mode 1.
        /// </summary>
        private void radioMarkerMode1_Click(object sender, RoutedEventArgs e)
        {
            Log4NetUtil.ActionLogWriteToFile("C-001-B-0004");
            mainWindow.setting.nMarkerDefaultMode = 1;
            PageMarkerRefreshTimerStart();
            IsChangedMarkerset = true;
        }
    }
}
