using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Core;

namespace TelriTix
{
    /// <summary>
    /// 지면 기사에 덧붙일 다른 매체 로고 선택. 로고 파일(Logo\&lt;code&gt;.png)이 있는 코드 목록의 매체 중
    /// 기사 자신의 매체를 뺀 것을 보여준다. 확인하면 DialogResult 가 true 이고
    /// selectedCodes 에 "코드_코드_" 가 들어 있다. mode 0 은 여러 매체, 그 밖은 한 매체만 고른다.
    /// </summary>
    public partial class SimplePaperMediaSelectWindow : Window
    {
        public string selectedCodes = "";

        private MainWindow mainWindow;
        private Media media;
        private string strOwnCode = "";
        private int nMode = 0;

        private List<PaperCode> listMedia = new List<PaperCode>();
        private List<PaperCode> listSelected = new List<PaperCode>();
        private bool bRefreshing = false;

        public SimplePaperMediaSelectWindow(MainWindow _mainWindow, Media _media, string _strOwnCode, string _initCodes, int _mode)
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
            media = _media;
            strOwnCode = _strOwnCode;
            nMode = _mode;

            if (nMode != 0)
                lbMediaList.SelectionMode = SelectionMode.Single;

            try
            {
                foreach (PaperCode pc in media.colCodeList)
                {
                    if (pc.strCode == strOwnCode || listMedia.Any(x => x.strCode == pc.strCode))
                        continue;
                    if (File.Exists(mainWindow.li.strLogoPath + Path.DirectorySeparatorChar + pc.strCode + ".png"))
                        listMedia.Add(pc);
                }

                foreach (string code in (_initCodes ?? "").Split(new char[] { '_' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    PaperCode pc = listMedia.FirstOrDefault(x => x.strCode == code);
                    if (pc != null && !listSelected.Contains(pc))
                        listSelected.Add(pc);
                }

                RefreshMediaList();
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
                Log4NetUtil.LogMessageToFile(LogLevel.Error, "SimplePaperMediaSelectWindow Error Mgs: " + ex.Message + " (code : 0x" + ex.HResult.ToString("X8") + ")");
            }
        }

        /// <summary>
        /// 필터에 맞는 매체를 보여주고, 이미 고른 매체는 선택 상태로 둔다.
        /// </summary>
        private void RefreshMediaList()
        {
            bRefreshing = true;

            string strFilter = tbMediaFilter.Text.Trim();
            List<PaperCode> listShow = listMedia.Where(x => strFilter == "" || (x.strName != null && x.strName.IndexOf(strFilter, StringComparison.OrdinalIgnoreCase) != -1)).ToList();
            lbMediaList.ItemsSource = listShow;

            if (lbMediaList.SelectionMode == SelectionMode.Single)
                lbMediaList.SelectedItem = listShow.FirstOrDefault(x => listSelected.Contains(x));
            else
            {
                foreach (PaperCode pc in listShow.Where(x => listSelected.Contains(x)))
                    lbMediaList.SelectedItems.Add(pc);
            }

            bRefreshing = false;
            tbSelectedInfo.Text = "선택한 매체 : " + string.Join(", ", listSelected.Select(x => x.strName));
        }

        private void tbMediaFilter_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (media != null)
                RefreshMediaList();
        }

        private void lbMediaList_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (bRefreshing)
                return;

            if (lbMediaList.SelectionMode == SelectionMode.Single)
                listSelected.Clear();
            else
            {
                foreach (PaperCode pc in e.RemovedItems)
                    listSelected.Remove(pc);
            }
            foreach (PaperCode pc in e.AddedItems)
            {
                if (!listSelected.Contains(pc))
                    listSelected.Add(pc);
            }

            tbSelectedInfo.Text = "선택한 매체 : " + string.Join(", ", listSelected.Select(x => x.strName));
        }

        private void btnInit_Click(object sender, RoutedEventArgs e)
        {
            listSelected.Clear();
            RefreshMediaList();
        }

        private void btnOk_Click(object sender, RoutedEventArgs e)
        {
            selectedCodes = "";
            foreach (PaperCode pc in listSelected)
            {
                selectedCodes += pc.strCode + "_";
            }
            DialogResult = true;
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
        }
    }
}
