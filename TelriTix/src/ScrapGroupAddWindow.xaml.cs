/*
 * Modal dialog that asks for a group name, rejects a name that is blank or already used, and
 * returns the accepted name through strNewGroupName with DialogResult true. The constructor parses
 * the existing names from a '|'-separated string, and the add handler checks input against that
 * list. Loaded positions the window relative to its owner, so Owner must be set before the window
 * is shown.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using DevExpress.Xpf.Core;

namespace TelriTix
{
    /// <summary>
    /// ScrapGroupAddWindow.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class ScrapGroupAddWindow : Window
    {
        private List<string> _listGroup;
        private Point _ptStartPosition;
        public string strNewGroupName;

        public ScrapGroupAddWindow(string grouptext, Point startPoint, bool isEditMode = false)
        {
            try
            {
                // If the theme cannot be applied, the error is only written to the trace and
                // construction continues.
                var themeProj = new Theme("TelriTix", "DevExpress.Xpf.Themes.TelriTix.v16.1");
                themeProj.AssemblyName = "DevExpress.Xpf.Themes.TelriTix.v16.1";
                ThemeManager.SetTheme(this, themeProj);
            }
            catch (Exception e)
            {
                System.Diagnostics.Trace.WriteLine(e.Message);
            }

            _ptStartPosition = startPoint;
            InitializeComponent();

            // Edit mode changes only the button caption; validation is the same as for a new name.
            if (isEditMode)
            {
                btnAdd.Content = "수정";
            }
            btnAdd.Focus();
            if (_listGroup == null)
                _listGroup = new List<string>();

            // Empty pieces are skipped, so "a||b" or a trailing '|' adds no blank name.
            foreach (var strGroup in grouptext.Split('|'))
            {
                if (!strGroup.Equals(""))
                    _listGroup.Add(strGroup);
            }
        }

        private void btnAdd_Click(object sender, RoutedEventArgs e)
        {
            strNewGroupName = tbGroupName.Text;
            strNewGroupName = strNewGroupName.Trim();
            // Removing '|' keeps the name from splitting apart when it is read back through the
            // separator the constructor uses; for example " a|b " becomes "ab".
            strNewGroupName = strNewGroupName.Replace("|", "");
            tbGroupName.Text = strNewGroupName;

            if (strNewGroupName == "")
            {
                var customMsgBox = CustomMessageBox.Show("1글자 이상 다시 입력해주세요", Default.MESSAGEBOX_HEADER, true);
                System.Windows.Input.Keyboard.Focus(tbGroupName);
                return;
            }

            // The comparison is exact and case-sensitive, so "Team" passes when "team" already
            // exists.
            foreach (var strGroup in _listGroup)
            {
                if (strGroup.Equals(strNewGroupName))
                {
                    var customMsgBox = CustomMessageBox.Show("이미 존재하는 그룹명입니다.", Default.MESSAGEBOX_HEADER, true);
                    System.Windows.Input.Keyboard.Focus(tbGroupName);
                    return;
                }
            }

            // Setting DialogResult closes a window opened with ShowDialog, and the caller then
            // reads strNewGroupName.
            this.DialogResult = true;
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // ActualWidth is only known once the window has loaded. The window's right edge lands
            // 2 px right of the start point and its top 2 px below it, both offsets from the
            // owner's top-left corner.
            Left = this.Owner.Left + _ptStartPosition.X - this.ActualWidth + 2;
            Top = this.Owner.Top + _ptStartPosition.Y + 2;
        }

        private void Window_Closed(object sender, EventArgs e)
        {
            MainWindow MainWnd = null;
            // Focus goes back to the first MainWindow found among the application's open windows.
            foreach (Window WindowTmp in System.Windows.Application.Current.Windows)
            {
                if (WindowTmp is MainWindow)
                {
                    MainWnd = (MainWindow)WindowTmp;
                    break;
                }
            }
            if (MainWnd != null)
            {
                MainWnd.Activate();
            }
        }
    }
}
