/*
 * Loads the user's saved manual-search keywords from an INI file into a list. When one is chosen
 * with the button or a double-click, it is put in Tag and the window closes. The caller reads Tag
 * after the window closes: a KeyValuePair of slot number and keyword. If the window was closed
 * without a choice, Tag is never set here.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows;
using System.Windows.Input;
using DevExpress.Xpf.Core;

namespace TelriTix
{
    /// <summary>
    /// 이전 검색어 선택. SearchInfoManual_&lt;id&gt;.ini [Search] 의 KeywordNN (AND/OR 0·1 + 검색어)을 보여준다.
    /// 선택하면 Tag 에 KeyValuePair&lt;int, string&gt;(번호, 검색어)를 담아 닫는다.
    /// </summary>
    public partial class ManualKeywordEditWindow : Window
    {
        public ManualKeywordEditWindow(MainWindow _window)
        {
            try
            {
                // The theme is set before InitializeComponent. If it fails to load, only the trace
                // gets the message and the window still opens.
                var theme = new Theme("TelriTix", "DevExpress.Xpf.Themes.TelriTix.v16.1", "Standard Themes", null, null);
                theme.AssemblyName = "DevExpress.Xpf.Themes.TelriTix.v16.1";
                ThemeManager.SetTheme(this, theme);
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }

            InitializeComponent();

            try
            {
                INI ini = new INI("SearchInfoManual", _window.ui.strID);

                for (int i = 0; i < _window.nLimit; i++)
                {
                    // i.ToString("00") pads to two digits, so slot 7 reads Keyword07 and slot 12
                    // reads Keyword12. Empty slots are skipped and slot numbers are kept, so gaps
                    // reach the caller. Substring(1) drops the leading AND/OR flag character.
                    string text = ini.GetString("Search", "Keyword" + i.ToString("00"));
                    if (text != "")
                        lvKeywords.Items.Add(new KeyValuePair<int, string>(i, text.Substring(1)));
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
                Log4NetUtil.LogMessageToFile(LogLevel.Error, "ManualKeywordEditWindow Error Mgs: " + ex.Message + " (code : 0x" + ex.HResult.ToString("X8") + ")");
            }
        }

        private void SelectKeyword()
        {
            // With nothing selected the window stays open and Tag is left unset.
            if (lvKeywords.SelectedItem == null)
                return;

            Tag = lvKeywords.SelectedItem;
            Close();
        }

        private void btnSelect_Click(object sender, RoutedEventArgs e)
        {
            SelectKeyword();
        }

        private void lvKeywords_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            SelectKeyword();
        }

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
