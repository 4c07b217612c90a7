/*
 * Copies the print options from mainWindow.setting into the check boxes and the offset box when
 * the window opens. RefreshEnable keeps the dependent controls consistent, both at load and on the
 * two relevant clicks. OK first validates the page-number offset, then writes every control back
 * to the same SettingData object. Cancel leaves that object untouched.
 */
using System;
using System.Diagnostics;
using System.Windows;
using DevExpress.Xpf.Core;

namespace TelriTix
{
    /// <summary>
    /// 인쇄 대화상자의 인쇄 설정. 확인하면 MainWindow.setting 의 인쇄 항목(Setting_&lt;id&gt;.ini
    /// [PrintOption], [Printer])에 저장하고, 인쇄 대화상자가 그 값으로 페이지 수와 목차를 다시 계산한다.
    /// </summary>
    public partial class UserPrintSetting : Window
    {
        private MainWindow mainWindow;

        public UserPrintSetting(MainWindow _mainWindow)
        {
            try
            {
                var theme = new Theme("TelriTix", "DevExpress.Xpf.Themes.TelriTix.v16.1", "Standard Themes", null, null);
                theme.AssemblyName = "DevExpress.Xpf.Themes.TelriTix.v16.1";
                ThemeManager.SetTheme(this, theme);
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }

            InitializeComponent();

            mainWindow = _mainWindow;

            // Reads the live SettingData object; edits in the form reach it only when OK is
            // pressed.
            SettingData setting = mainWindow.setting;
            cbCoverPrintEnable.IsChecked = setting.bCoverPrintEnable;
            cbTablePrintEnable.IsChecked = setting.bTablePrintEnable;
            cbPrintPageCountAddPrePage.IsChecked = setting.bPrintPageCountAddPrePage;
            cbPageNumberPrintEnable.IsChecked = setting.bPageNumberPrintEnable;
            tbPageNumberPrintStartOffset.Text = setting.nPageNumberPrintStartOffset.ToString();
            cbHighlightPrintEnable.IsChecked = setting.bHighlightPrintEnable;
            cbArticleOutlinePrintEnable.IsChecked = setting.bArticleOutlinePrintEnable;
            cbPrintingMarginFrontBackModeEnable.IsChecked = setting.bPrintingMarginFrontBackModeEnable;
            cbRotatePagePrintDirectionLeft.IsChecked = setting.bRotatePagePrintDirectionLeft;
            cbEnableSavePrinterSetting.IsChecked = setting.EnableSavePrinterSetting;

            // Applies the dependency rules to the loaded values too, so a saved "add pre-pages" of
            // true shows cover and contents checked, even if they were saved off.
            RefreshEnable();
        }

        /// <summary>
        /// 페이지 수에 포함하면 표지와 목차는 함께 인쇄된다 (인쇄 대화상자가 둘 다 켠다).
        /// </summary>
        private void RefreshEnable()
        {
            // IsChecked is nullable, so comparing with true treats an undetermined state as off.
            bool bAddPrePage = cbPrintPageCountAddPrePage.IsChecked == true;
            if (bAddPrePage)
            {
                // These are forced on and then locked; unchecking "add pre-pages" unlocks them but
                // leaves them checked.
                cbCoverPrintEnable.IsChecked = true;
                cbTablePrintEnable.IsChecked = true;
            }
            cbCoverPrintEnable.IsEnabled = !bAddPrePage;
            cbTablePrintEnable.IsEnabled = !bAddPrePage;

            // The offset can be edited only while page numbers are printed.
            tbPageNumberPrintStartOffset.IsEnabled = cbPageNumberPrintEnable.IsChecked == true;
        }

        /// <summary>
        /// Click fires only on user clicks, so the IsChecked changes made inside RefreshEnable do
        /// not trigger it again.
        /// </summary>
        private void cbPrintPageCountAddPrePage_Click(object sender, RoutedEventArgs e)
        {
            RefreshEnable();
        }

        private void cbPageNumberPrintEnable_Click(object sender, RoutedEventArgs e)
        {
            RefreshEnable();
        }

        private void btnOk_Click(object sender, RoutedEventArgs e)
        {
            int nOffset;
            // Validates before any field is written, so bad input changes nothing. " 2 " gives 2,
            // while "-1" or "abc" shows the message and keeps the dialog open.
            if (!int.TryParse(tbPageNumberPrintStartOffset.Text.Trim(), out nOffset) || nOffset < 0)
            {
                CustomMessageBox.Show(this, "쪽 번호에서 뺄 페이지 수는 0 이상의 숫자로 입력해 주십시오.", Default.MESSAGEBOX_HEADER, true);
                return;
            }

            try
            {
                // Writes to the same object that the constructor read from, so the caller sees the
                // new values once the dialog closes.
                SettingData setting = mainWindow.setting;
                setting.bCoverPrintEnable = cbCoverPrintEnable.IsChecked == true;
                setting.bTablePrintEnable = cbTablePrintEnable.IsChecked == true;
                setting.bPrintPageCountAddPrePage = cbPrintPageCountAddPrePage.IsChecked == true;
                setting.bPageNumberPrintEnable = cbPageNumberPrintEnable.IsChecked == true;
                setting.nPageNumberPrintStartOffset = nOffset;
                setting.bHighlightPrintEnable = cbHighlightPrintEnable.IsChecked == true;
                setting.bArticleOutlinePrintEnable = cbArticleOutlinePrintEnable.IsChecked == true;
                setting.bPrintingMarginFrontBackModeEnable = cbPrintingMarginFrontBackModeEnable.IsChecked == true;
                setting.bRotatePagePrintDirectionLeft = cbRotatePagePrintDirectionLeft.IsChecked == true;
                setting.EnableSavePrinterSetting = cbEnableSavePrinterSetting.IsChecked == true;

                // Reached only when every field has been assigned.
                DialogResult = true;
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
                // On failure the dialog stays open, and fields assigned before the exception keep
                // their new values.
                Log4NetUtil.LogMessageToFile(LogLevel.Error, "UserPrintSetting Error Mgs: " + ex.Message + " (code : 0x" + ex.HResult.ToString("X8") + ")");
            }
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
        }
    }
}
