using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using DevExpress.Xpf.Core;

namespace TelriTix
{
    /// <summary>
    /// 이전 검색어 편집. SearchInfoManual_&lt;id&gt;.ini [Search] 의 KeywordNN (AND/OR 0·1 + 검색어),
    /// RmKeywordNN (0·1 + 제외어, 없으면 빈 값), SearchFieldNN (1 제목, 2 본문, 4 기자명)을 고치고 지운다.
    /// 선택하면 Tag 에 KeyValuePair&lt;int, string&gt;(번호, 검색어)를 담아 닫는다.
    /// </summary>
    public partial class ManualKeywordEditWindow : Window
    {
        public class ManualKeywordItem
        {
            public int Index { get; set; }
            public string Keyword { get; set; }
            public int AndOr { get; set; }
            public string ExKeyword { get; set; }
            public int ExAndOr { get; set; }
            public string SearchField { get; set; }

            public string Number { get { return Index.ToString("00"); } }
            public string AndOrText { get { return AndOr == 0 ? "AND" : "OR"; } }
            public string SearchFieldText
            {
                get
                {
                    List<string> list = new List<string>();
                    if (SearchField.IndexOf("1") > -1) list.Add("제목");
                    if (SearchField.IndexOf("2") > -1) list.Add("본문");
                    if (SearchField.IndexOf("4") > -1) list.Add("기자명");
                    return string.Join(",", list);
                }
            }
        }

        private MainWindow window;
        private INI ini;
        private bool bChanged = false;

        private ObservableCollection<ManualKeywordItem> colKeyword = new ObservableCollection<ManualKeywordItem>();

        public ManualKeywordEditWindow(MainWindow _window)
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

            window = _window;
            ini = new INI("SearchInfoManual", window.ui.strID);

            try
            {
                LoadKeywords();
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
                Log4NetUtil.LogMessageToFile(LogLevel.Error, "ManualKeywordEditWindow Error Mgs: " + ex.Message + " (code : 0x" + ex.HResult.ToString("X8") + ")");
            }
        }

        private void LoadKeywords()
        {
            colKeyword.Clear();

            for (int i = 0; i < window.nLimit; i++)
            {
                string text = ini.GetString("Search", "Keyword" + i.ToString("00"));
                if (text == "")
                    continue;

                ManualKeywordItem item = new ManualKeywordItem();
                item.Index = i;
                item.AndOr = text.Substring(0, 1) == "1" ? 1 : 0;
                item.Keyword = text.Substring(1);

                string textRM = ini.GetString("Search", "RmKeyword" + i.ToString("00"));
                item.ExAndOr = 0;
                if (textRM.StartsWith("0") || textRM.StartsWith("1"))
                {
                    item.ExAndOr = textRM.Substring(0, 1) == "1" ? 1 : 0;
                    textRM = textRM.Substring(1);
                }
                item.ExKeyword = textRM;

                item.SearchField = ini.GetString("Search", "SearchField" + i.ToString("00"));
                if (item.SearchField == "")
                    item.SearchField = "12";

                colKeyword.Add(item);
            }

            lvKeywords.ItemsSource = colKeyword;
        }

        private void lvKeywords_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ManualKeywordItem item = lvKeywords.SelectedItem as ManualKeywordItem;
            if (item == null)
                return;

            tbKeyword.Text = item.Keyword;
            radioAND.IsChecked = item.AndOr == 0;
            radioOR.IsChecked = item.AndOr == 1;
            tbExKeyword.Text = item.ExKeyword;
            radioAND_RM.IsChecked = item.ExAndOr == 0;
            radioOR_RM.IsChecked = item.ExAndOr == 1;
            cbFieldTitle.IsChecked = item.SearchField.IndexOf("1") > -1;
            cbFieldContents.IsChecked = item.SearchField.IndexOf("2") > -1;
            cbFieldReporter.IsChecked = item.SearchField.IndexOf("4") > -1;
        }

        private void btnModify_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                ManualKeywordItem item = lvKeywords.SelectedItem as ManualKeywordItem;
                if (item == null)
                {
                    CustomMessageBox.Show(this, "수정할 검색어를 선택해 주십시오.", Default.MESSAGEBOX_HEADER, true);
                    return;
                }

                string strKeyword = tbKeyword.Text.Trim();
                string strExKeyword = tbExKeyword.Text.Trim();
                string strSearchField = "";
                if (cbFieldTitle.IsChecked == true) strSearchField += "1";
                if (cbFieldContents.IsChecked == true) strSearchField += "2";
                if (cbFieldReporter.IsChecked == true) strSearchField += "4";

                if (strKeyword == "")
                {
                    CustomMessageBox.Show(this, "검색어를 입력해 주십시오.", Default.MESSAGEBOX_HEADER, true);
                    return;
                }
                if (strSearchField == "")
                {
                    CustomMessageBox.Show(this, "제목/본문/기자명 항목을 하나 이상 선택해야 합니다.", Default.MESSAGEBOX_HEADER, true);
                    return;
                }

                string strNumber = item.Index.ToString("00");
                ini.SetString("Search", "Keyword" + strNumber, (radioOR.IsChecked == true ? "1" : "0") + strKeyword);
                // 제외어가 없으면 검색 때처럼 빈 값으로 둔다.
                ini.SetString("Search", "RmKeyword" + strNumber, strExKeyword == "" ? "" : (radioOR_RM.IsChecked == true ? "1" : "0") + strExKeyword);
                ini.SetString("Search", "SearchField" + strNumber, strSearchField);
                bChanged = true;

                int index = item.Index;
                LoadKeywords();
                lvKeywords.SelectedItem = colKeyword.FirstOrDefault(x => x.Index == index);
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
                Log4NetUtil.LogMessageToFile(LogLevel.Error, "ManualKeywordEditWindow Modify Error Mgs: " + ex.Message + " (code : 0x" + ex.HResult.ToString("X8") + ")");
            }
        }

        /// <summary>
        /// 지운 번호 뒤의 검색어를 한 칸씩 당긴다 (콤보 목록 순번과 번호가 같아야 선택이 맞는다).
        /// </summary>
        private void btnDelete_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                ManualKeywordItem item = lvKeywords.SelectedItem as ManualKeywordItem;
                if (item == null)
                    return;

                if (CustomMessageBox.Show("선택한 검색어를 삭제하시겠습니까?", Default.MESSAGEBOX_HEADER, MessageBoxButton.YesNo, MessageBoxImage.Question) != MessageBoxResult.Yes)
                    return;

                int nLast = colKeyword.Max(x => x.Index);
                for (int i = item.Index; i < nLast; i++)
                {
                    ini.SetString("Search", "Keyword" + i.ToString("00"), ini.GetString("Search", "Keyword" + (i + 1).ToString("00")));
                    ini.SetString("Search", "RmKeyword" + i.ToString("00"), ini.GetString("Search", "RmKeyword" + (i + 1).ToString("00")));
                    ini.SetString("Search", "SearchField" + i.ToString("00"), ini.GetString("Search", "SearchField" + (i + 1).ToString("00")));
                }
                ini.SetString("Search", "Keyword" + nLast.ToString("00"), "");
                ini.SetString("Search", "RmKeyword" + nLast.ToString("00"), "");
                ini.SetString("Search", "SearchField" + nLast.ToString("00"), "");
                bChanged = true;

                LoadKeywords();
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
                Log4NetUtil.LogMessageToFile(LogLevel.Error, "ManualKeywordEditWindow Delete Error Mgs: " + ex.Message + " (code : 0x" + ex.HResult.ToString("X8") + ")");
            }
        }

        private void SelectKeyword()
        {
            ManualKeywordItem item = lvKeywords.SelectedItem as ManualKeywordItem;
            if (item == null)
            {
                CustomMessageBox.Show(this, "검색어를 선택해 주십시오.", Default.MESSAGEBOX_HEADER, true);
                return;
            }

            Tag = new KeyValuePair<int, string>(item.Index, item.Keyword);
            Close();
        }

        private void btnSelect_Click(object sender, RoutedEventArgs e)
        {
            SelectKeyword();
        }

        private void lvKeywords_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (lvKeywords.SelectedItem != null)
                SelectKeyword();
        }

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        /// <summary>
        /// 바뀐 검색어 파일은 서버에도 올린다.
        /// </summary>
        private void Window_Closing(object sender, CancelEventArgs e)
        {
            if (!bChanged)
                return;

            try
            {
                Mouse.OverrideCursor = Cursors.Wait;
                window.UploadManualSearchInfoFile();
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }
            finally
            {
                Mouse.OverrideCursor = null;
            }
        }
    }
}
