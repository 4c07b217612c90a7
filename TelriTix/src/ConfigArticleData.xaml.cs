/*
 * Sets the caption options of several articles at once. The constructor fills the font lists, then
 * loads the controls from the first ArticleInfoData found across all the given articles, or from
 * defaults when there is none. OK checks the typed font size, writes the same values into every
 * ArticleInfoData of every article and raises change notifications on each article. Cancel closes
 * without touching the articles.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using DevExpress.Xpf.Core;

namespace TelriTix
{
    /// <summary>
    /// 선택한 지면 기사들의 기사 정보(날짜, 면, 카테고리, 크기)와 그 글꼴 설정.
    /// 첫 기사의 값으로 열고, 확인하면 선택한 기사 모두의 ArticleInfoData 에 적용한다.
    /// </summary>
    public partial class ConfigArticleData : Window
    {
        private List<FennevelArticle> listArticle;

        public ConfigArticleData(List<FennevelArticle> _listArticle)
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

            listArticle = _listArticle;

            // 환경설정의 기사 정보 글꼴 목록과 같다.
            cbArticleInfoFontName.Items.Add("맑은 고딕");
            cbArticleInfoFontName.Items.Add("바탕체");
            // Offers sizes 5 to 29. btnOk_Click reads the combo box's Text rather than its
            // selection.
            for (int i = 5; i < 30; i++)
            {
                cbArticleInfoFontSize.Items.Add(i);
            }

            // SelectMany flattens the info blocks of all the articles in order. If the first
            // article has none, the first block of a later article supplies the values.
            ArticleInfoData info = listArticle.SelectMany(x => x.colArticleData).OfType<ArticleInfoData>().FirstOrDefault();
            if (info != null)
            {
                cbShowArticleInfoDate.IsChecked = info.nShowArticleInfoDate == 1;
                cbShowArticleInfoPage.IsChecked = info.nShowArticleInfoPage == 1;
                cbShowArticleInfoCategory.IsChecked = info.nShowArticleInfoCategory == 1;
                cbShowArticleInfoSize.IsChecked = info.nShowArticleInfoSize == 1;
                // Any font name other than the second entry selects index 0, so a name that is not
                // in the list shows as the first font.
                cbArticleInfoFontName.SelectedIndex = info.strShowArticleInfoFontName == "바탕체" ? 1 : 0;
                cbArticleInfoFontSize.Text = info.dShowArticleInfoFontSize.ToString();
                cbArticleInfoFontBold.IsChecked = info.bShowArticleInfoFontBold;
            }
            else
            {
                cbArticleInfoFontName.SelectedIndex = 0;
                // These defaults apply when no selected article has an info block. The checkboxes
                // keep their initial states.
                cbArticleInfoFontSize.Text = "15";
            }
        }

        private void btnOk_Click(object sender, RoutedEventArgs e)
        {
            double dFontSize;
            // Rejects text that is not a number, as well as zero and negatives. For example,
            // "abc", "0" and "-3" all return here before any article changes. Parsing uses the
            // current culture.
            if (!double.TryParse(cbArticleInfoFontSize.Text.Trim(), out dFontSize) || dFontSize <= 0)
            {
                CustomMessageBox.Show(this, "글자 크기를 숫자로 입력해 주십시오.", Default.MESSAGEBOX_HEADER, true);
                return;
            }

            try
            {
                // IsChecked is a nullable bool, so comparing it with true turns an unset state
                // into false. Each state is read once for all the articles.
                bool[] subshow = new bool[] {
                    cbShowArticleInfoDate.IsChecked == true,
                    cbShowArticleInfoPage.IsChecked == true,
                    cbShowArticleInfoCategory.IsChecked == true,
                    cbShowArticleInfoSize.IsChecked == true };

                foreach (FennevelArticle article in listArticle)
                {
                    foreach (ArticleInfoData info in article.colArticleData.OfType<ArticleInfoData>())
                    {
                        info.nShowArticleInfoDate = subshow[0] ? 1 : 0;
                        info.nShowArticleInfoPage = subshow[1] ? 1 : 0;
                        info.nShowArticleInfoCategory = subshow[2] ? 1 : 0;
                        info.nShowArticleInfoSize = subshow[3] ? 1 : 0;
                        // If no font is selected, SelectedItem is null, and every block receives
                        // null as its font name.
                        info.strShowArticleInfoFontName = cbArticleInfoFontName.SelectedItem as string;
                        info.dShowArticleInfoFontSize = dFontSize;
                        info.bShowArticleInfoFontBold = cbArticleInfoFontBold.IsChecked == true;
                    }
                    // Both notifications are raised for every article, even one with no info
                    // block, so views bound to these names read them again.
                    article.OnPropertyChanged("nSetHeaderMode");
                    article.OnPropertyChanged("ArticleDataChanged");
                }

                DialogResult = true;
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
                // On failure the dialog stays open, and articles handled before the exception keep
                // their new values. HResult is written as eight hex digits.
                Log4NetUtil.LogMessageToFile(LogLevel.Error, "ConfigArticleData Error Mgs: " + ex.Message + " (code : 0x" + ex.HResult.ToString("X8") + ")");
            }
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
        }
    }
}
