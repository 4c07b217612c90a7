/*
 * Edits either a mail group's name (mode 0) or one mail entry's name and address (any other mode)
 * in a modal dialog. The constructor fills all three boxes from its arguments, then hides the
 * boxes the mode does not use and focuses the first one left. The OK button and Return in a box
 * both reach Modify, which trims the input and rejects empty fields with a message while keeping
 * the dialog open. Otherwise it copies the trimmed text into the public fields and sets
 * DialogResult to true, so the caller reads the fields after ShowDialog returns true.
 */
using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Input;
using DevExpress.Xpf.Core;

namespace TelriTix
{
    /// <summary>
    /// 메일 그룹 이름(mode 0) 또는 메일 이름과 주소(mode 1) 수정.
    /// 확인하면 DialogResult 가 true 이고 groupname / mailname, mailaddr 에 새 값이 들어 있다.
    /// </summary>
    public partial class AutoMailModifyWindow : Window
    {
        /// <summary>
        /// These start as the constructor's arguments and change only when Modify succeeds, so
        /// after Cancel they still hold the values that were passed in.
        /// </summary>
        public string groupname = "";
        public string mailname = "";
        public string mailaddr = "";

        /// <summary>
        /// 0 edits the group name; every other value edits the name and address.
        /// </summary>
        private int mode = 0;

        public AutoMailModifyWindow(string _groupname, string _mailname, string _mailaddr, int _mode)
        {
            // A theme that fails to load is only traced, so the window still opens with default
            // styling.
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

            mode = _mode;
            groupname = _groupname;
            mailname = _mailname;
            mailaddr = _mailaddr;

            tbGroupName.Text = groupname;
            tbMailName.Text = mailname;
            tbMailAddr.Text = mailaddr;

            // In mode 0 the mail boxes stay filled but hidden, and Modify never reads them, so
            // mailname and mailaddr keep their passed values.
            if (mode == 0)
            {
                Title = "메일 그룹 수정";
                lbMailName.Visibility = tbMailName.Visibility = Visibility.Collapsed;
                lbMailAddr.Visibility = tbMailAddr.Visibility = Visibility.Collapsed;
                tbGroupName.Focus();
            }
            else
            {
                Title = "메일 주소 수정";
                lbGroupName.Visibility = tbGroupName.Visibility = Visibility.Collapsed;
                tbMailName.Focus();
            }
        }

        private void Modify()
        {
            if (mode == 0)
            {
                string strGroupName = tbGroupName.Text.Trim();
                // The check runs after Trim, so a name of only spaces counts as empty. Returning
                // here leaves groupname unchanged and the dialog open.
                if (strGroupName == "")
                {
                    CustomMessageBox.Show(this, "그룹 이름을 입력해 주십시오.", Default.MESSAGEBOX_HEADER, true);
                    return;
                }
                groupname = strGroupName;
            }
            else
            {
                string strMailName = tbMailName.Text.Trim();
                string strMailAddr = tbMailAddr.Text.Trim();
                // If either field is empty, neither is stored, so the pair is never half updated.
                if (strMailName == "" || strMailAddr == "")
                {
                    CustomMessageBox.Show(this, "이름과 메일 주소를 입력해 주십시오.", Default.MESSAGEBOX_HEADER, true);
                    return;
                }
                mailname = strMailName;
                mailaddr = strMailAddr;
            }

            // Setting DialogResult on a window opened with ShowDialog closes it and returns this
            // value to the caller.
            DialogResult = true;
        }

        private void tb_KeyUp(object sender, KeyEventArgs e)
        {
            // Return in any of the text boxes takes the same path as the OK button.
            if (e.Key == Key.Return)
                btnModify_Click(sender, e);
        }

        private void btnModify_Click(object sender, RoutedEventArgs e)
        {
            // An exception from Modify is only traced, and the dialog stays open without a result.
            try
            {
                Modify();
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
        }
    }
}
