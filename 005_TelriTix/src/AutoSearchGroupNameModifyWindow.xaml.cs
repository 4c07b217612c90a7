using System;
using System.Diagnostics;
using System.Linq;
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

        private string[] arrGroupName;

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
            arrGroupName = (_strGroupList ?? "").Split(new char[] { '◆' }, StringSplitOptions.RemoveEmptyEntries);

            tbGroupName.Text = strGroupName;
            tbGroupName.SelectAll();
            tbGroupName.Focus();
        }

        private void Modify()
        {
            string strNewName = tbGroupName.Text.Trim();
            if (strNewName == "")
            {
                CustomMessageBox.Show(this, "그룹 이름을 입력해 주십시오.", Default.MESSAGEBOX_HEADER, true);
                return;
            }
            // ◆ 는 그룹 목록의 구분자
            if (strNewName.IndexOf('◆') != -1)
            {
                CustomMessageBox.Show(this, "그룹 이름에 ◆ 문자는 쓸 수 없습니다.", Default.MESSAGEBOX_HEADER, true);
                return;
            }
            if (strNewName != strGroupName && arrGroupName.Contains(strNewName))
            {
                CustomMessageBox.Show(this, "같은 이름의 그룹이 있습니다.", Default.MESSAGEBOX_HEADER, true);
                return;
            }

            strGroupName = strNewName;
            DialogResult = true;
        }

        private void tbGroupName_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
                btnModify_Click(sender, e);
        }

        private void btnModify_Click(object sender, RoutedEventArgs e)
        {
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
