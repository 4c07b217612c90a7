/*
 * Renames a group in a modal dialog. The current name is shown selected and focused. OK or Return
 * stores the trimmed text in strGroupName and closes with DialogResult true, while Cancel closes
 * with false and leaves the passed name in place.
 */
using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Input;
using DevExpress.Xpf.Core;

namespace TelriTix
{
    /// <summary>
    /// 관심 키워드/기자 그룹 이름 변경. 그룹 목록은 SearchInfo ini 의 Group 값("이름◆이름◆")이다.
    /// 확인하면 DialogResult 가 true 이고 strGroupName 에 새 이름이 들어 있다.
    /// </summary>
    public partial class AutoSearchGroupNameModifyWindow : Window
    {
        public string strGroupName = "";

        public AutoSearchGroupNameModifyWindow(string _strGroupName, string _strGroupList)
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

            strGroupName = _strGroupName;

            tbGroupName.Text = strGroupName;
            // With the whole text selected and focused, the first key typed replaces the old name.
            tbGroupName.SelectAll();
            tbGroupName.Focus();
        }

        private void tbGroupName_KeyUp(object sender, KeyEventArgs e)
        {
            // Return takes the same path as the OK button.
            if (e.Key == Key.Return)
                btnModify_Click(sender, e);
        }

        private void btnModify_Click(object sender, RoutedEventArgs e)
        {
            // Trim is the only change made to the text before the caller gets it.
            strGroupName = tbGroupName.Text.Trim();
            DialogResult = true;
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
        }
    }
}
