/*
 * A modal dialog asks for a title for a new cover, pre-filled with the next free numbered default,
 * and refuses titles already in use. The constructor scans the owning editor's colCoverScrap to
 * choose the default number. The Enter key and the input button run the same checks: the trimmed
 * text must not be empty and must not match an existing strTitle. On success the trimmed text is
 * stored in new_title and the dialog closes with DialogResult true, so callers read new_title only
 * after a true result.
 */
using DevExpress.Xpf.Core;
using TelriTix.Data;
using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace TelriTix
{
    /// <summary>
    /// CoverEditTitleWindow.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class CoverEditTitleWindow : Window
    {
        /// <summary>
        /// The handlers dereference this without a null check, so the constructor argument must not
        /// be null.
        /// </summary>
        private CoverEditWindow window = null;
        public string new_title = "";
        /// <summary>
        /// This starts at 1, so with no numbered covers the default becomes "새 표지 - 1".
        /// </summary>
        private int new_count= 1;
        public CoverEditTitleWindow(CoverEditWindow _win)
        {
            try
            {
                ThemeManager.SetTheme(this, new DevExpress.Xpf.Core.Theme("TelriTix", "DevExpress.Xpf.Themes.TelriTix.v16.1", "Standard Themes", null, null) { AssemblyName = "DevExpress.Xpf.Themes.TelriTix.v16.1" });
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }
            InitializeComponent();
            window = _win;
            foreach (CoverScrap _cover in window.colCoverScrap)
            {
                if (_cover.strTitle.IndexOf("새 표지") != -1)
                {
                    // For example, "새 표지 - 3" is reduced to "3", parsed as 3, and new_count
                    // becomes 4. A title whose remainder is not an integer throws, and that title
                    // is skipped.
                    string strNumber = _cover.strTitle.Replace("새 표지", "");
                    strNumber = strNumber.Replace("-", "");
                    strNumber = strNumber.Trim();
                    int nNumber = 0;
                    try
                    {
                        nNumber = int.Parse(strNumber);
                        // Only the maximum is kept, so gaps are not reused: covers numbered 1 and
                        // 5 give 6.
                        if (nNumber >= new_count)
                        {
                            new_count = nNumber + 1;
                        }
                    }
                    catch (Exception ex)
                    {
                        Trace.WriteLine(ex.Message);
                    }
                }
            }

            tbTitle.Text = "새 표지 - " + new_count;
            tbTitle.Focus();
            // Selecting the whole default lets typing replace it outright.
            tbTitle.SelectAll();
            Keyboard.Focus(tbTitle);
        }

        private void tbTitle_KeyDown(object sender, KeyEventArgs e)
        {
            if(e.Key== Key.Return)
            {
                if (tbTitle.Text == null)
                    return;

                if (tbTitle.Text.Trim() == "")
                    return;

                bool _isTitle = false;
                foreach (CoverScrap _cover in window.colCoverScrap)
                {
                    // The match is exact and case-sensitive, between the trimmed input and the
                    // stored title as it is.
                    if(_cover.strTitle== tbTitle.Text.Trim())
                    {
                        _isTitle = true;
                        break;
                    }
                }

                if(_isTitle)
                {
                    // The dialog stays open, and the text is reselected for another attempt.
                    CustomMessageBox.Show("같은 이름의 표지가 존재합니다.", Default.MESSAGEBOX_HEADER, true);
                    tbTitle.Focus();
                    tbTitle.SelectAll();
                    Keyboard.Focus(tbTitle);
                    return;
                }

                Log4NetUtil.ActionLogWriteToFile("E-012-K-0003");
                new_title = tbTitle.Text.Trim();
                DialogResult = true;
                Close();
            }
        }

        /// <summary>
        /// This runs the same validation as the Enter path and differs only in the logged code.
        /// </summary>
        private void btnInputTitle_Click(object sender, RoutedEventArgs e)
        {
            if (tbTitle.Text == null)
                return;

            if (tbTitle.Text.Trim() == "")
                return;

            bool _isTitle = false;
            foreach (CoverScrap _cover in window.colCoverScrap)
            {
                if (_cover.strTitle == tbTitle.Text.Trim())
                {
                    _isTitle = true;
                    break;
                }
            }

            if (_isTitle)
            {
                CustomMessageBox.Show("같은 이름의 표지가 존재합니다.", Default.MESSAGEBOX_HEADER, true);
                tbTitle.Focus();
                tbTitle.SelectAll();
                Keyboard.Focus(tbTitle);
                return;
            }

            Log4NetUtil.ActionLogWriteToFile("E-012-B-0002");
            new_title = tbTitle.Text.Trim();
            
            DialogResult = true;
            Close();
        }

        private void btnCancle_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            Close();
        }

        

        private void tbTitle_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            Log4NetUtil.ActionLogWriteToFile("E-012-M-0001");
        }
    }
}
