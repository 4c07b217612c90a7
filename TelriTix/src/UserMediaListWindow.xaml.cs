/*
 * Edits the signed-in user's ordered list of media codes. The constructor reads the "|"-joined
 * Order value for the user id in mainWindow.ui. It matches each code to a PaperCode in the main
 * window's code list and binds the result to the right-hand list. The left-hand list holds every
 * other code and is rebuilt by RefreshMediaList after each add or remove. Up and Down reorder the
 * bound collection in place. Save writes the codes back in their current order, and only Save
 * touches the INI file.
 */
using System;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using DevExpress.Xpf.Core;

namespace TelriTix
{
    /// <summary>
    /// 사용자 매체 순서 설정. Setting_&lt;id&gt;.ini [Media] Order ("코드|코드|...")를 편집한다.
    /// 이 순서는 매체 목록, 검색 결과(pri_sort), 스크랩 목록 정렬, 목차와 Word 보내기가 읽는다.
    /// </summary>
    public partial class UserMediaListWindow : Window
    {
        /// <summary>
        /// Supplies the user id and the full code list; it is assigned before the INI read, which
        /// depends on it.
        /// </summary>
        private MainWindow mainWindow;

        /// <summary>
        /// The chosen order; Contains checks against it decide what counts as a duplicate and what
        /// the left list leaves out.
        /// </summary>
        private ObservableCollection<PaperCode> colUserMedia = new ObservableCollection<PaperCode>();

        public UserMediaListWindow(MainWindow _mainWindow)
        {
            try
            {
                // A theme failure is only traced, so the window still opens with the default look.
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

            try
            {
                INI ini = new INI("Setting", mainWindow.ui.strID);
                // RemoveEmptyEntries drops the empty piece after the trailing "|" that Save
                // writes, so "A|B|" gives two codes, A and B.
                string[] arrOrder = ini.GetString("Media", "Order").Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);

                foreach (string code in arrOrder)
                {
                    // A saved code with no match in the code list is skipped, so the next Save
                    // leaves it out of the order.
                    PaperCode pc = mainWindow.MediaData.colCodeList.FirstOrDefault(x => x.strCode == code);
                    if (pc != null && !colUserMedia.Contains(pc))
                        colUserMedia.Add(pc);
                }

                // Binding the ObservableCollection lets Add, Remove and Move show without
                // rebinding.
                lbUserMediaList.ItemsSource = colUserMedia;
                RefreshMediaList();
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
                // On failure the window still opens, with whatever codes were added before the
                // exception.
                Log4NetUtil.LogMessageToFile(LogLevel.Error, "UserMediaListWindow Error Mgs: " + ex.Message + " (code : 0x" + ex.HResult.ToString("X8") + ")");
            }
        }

        /// <summary>
        /// 아직 순서에 없는 매체
        /// </summary>
        private void RefreshMediaList()
        {
            // Builds a new list on each call, in code-list order, so the left list never shows a
            // code that is already in the order.
            lbMediaList.ItemsSource = mainWindow.MediaData.colCodeList.Where(x => !colUserMedia.Contains(x)).ToList();
        }

        private void btnAdd_Click(object sender, RoutedEventArgs e)
        {
            // Every selected item is appended to the end; ones already in the order are skipped.
            foreach (PaperCode pc in lbMediaList.SelectedItems.Cast<PaperCode>().ToList())
            {
                if (!colUserMedia.Contains(pc))
                    colUserMedia.Add(pc);
            }
            RefreshMediaList();
        }

        private void btnDel_Click(object sender, RoutedEventArgs e)
        {
            // Only the single selected item is removed, and it reappears in the left list.
            PaperCode pc = lbUserMediaList.SelectedItem as PaperCode;
            if (pc == null)
                return;

            colUserMedia.Remove(pc);
            RefreshMediaList();
        }

        private void lbMediaList_MouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            btnAdd_Click(sender, e);
        }

        private void lbUserMediaList_MouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            btnDel_Click(sender, e);
        }

        private void btnUp_Click(object sender, RoutedEventArgs e)
        {
            int index = lbUserMediaList.SelectedIndex;
            // Index 0 (already first) and -1 (nothing selected) do nothing.
            if (index > 0)
            {
                colUserMedia.Move(index, index - 1);
                // Reselects the moved item, so repeated presses keep moving the same entry.
                lbUserMediaList.SelectedIndex = index - 1;
            }
        }

        private void btnDown_Click(object sender, RoutedEventArgs e)
        {
            int index = lbUserMediaList.SelectedIndex;
            // With three items, index 1 moves to 2; the last index and -1 do nothing.
            if (index != -1 && index < colUserMedia.Count - 1)
            {
                colUserMedia.Move(index, index + 1);
                lbUserMediaList.SelectedIndex = index + 1;
            }
        }

        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Codes A and B give "A|B|"; an empty order writes "".
                string strOrder = "";
                foreach (PaperCode pc in colUserMedia)
                {
                    strOrder += pc.strCode + "|";
                }

                INI ini = new INI("Setting", mainWindow.ui.strID);
                ini.SetString("Media", "Order", strOrder);

                // Setting DialogResult closes the dialog and tells the caller the order was saved.
                DialogResult = true;
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
                Log4NetUtil.LogMessageToFile(LogLevel.Error, "UserMediaListWindow Save Error Mgs: " + ex.Message + " (code : 0x" + ex.HResult.ToString("X8") + ")");
                // On failure the window stays open with the edits intact, so the user can try
                // again or cancel.
                CustomMessageBox.Show(this, "매체 순서를 저장하지 못했습니다.", Default.MESSAGEBOX_HEADER, true);
            }
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
        }
    }
}
