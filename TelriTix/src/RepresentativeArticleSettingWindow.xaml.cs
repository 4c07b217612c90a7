/*
 * Lets the user choose a representative article from a list and links every other listed article
 * beneath it. The constructor fills the list and preselects its first item. Accept clears the
 * chosen article's own parent link and gives it a fresh sub list of the others. It then points
 * each of them back at it by object and by serial, and exposes it through TopArticle. Callers
 * should read TopArticle only after the dialog returns true.
 */
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;

namespace TelriTix
{
    public partial class RepresentativeArticleSettingWindow
    {
        MainWindow _window;

        /// <summary>
        /// Stays null until Accept runs with a selection.
        /// </summary>
        private Article topArticle;
        public Article TopArticle
        {
            get
            {
                return topArticle;
            }
        }
        /// <summary>
        /// When articles is null, the list shows the selected scrap articles. With cloud sync on,
        /// only those in the current scrap group are shown. A passed collection is used as it is.
        /// An empty list leaves nothing selected.
        /// </summary>
        public RepresentativeArticleSettingWindow(MainWindow window, ObservableCollection<Article> articles = null)
        {
            this.InitializeComponent();

            this._window = window;

            ObservableCollection<Article> t_articles = new ObservableCollection<Article>();
            // 1. articles 인자가 null 일 경우
            if (articles == null)
            {
                foreach (Article a in _window.scrapData.colScrapArticle)
                {
                    if (a.bIsScrapListSelected)
                    {
                        if(!window.setting.ScrapListCloudSyncEnable)
                        {
                            t_articles.Add(a);
                        }
                        else if(a.Parent_ScrapGroup == window.ScrapListTreeViewGrid.CurScrapGroup)
                        {
                            t_articles.Add(a);
                        }
                    }
                }
            }
            else // 2. articles 가 있을 경우
            {
                t_articles = articles;
            }
            
            lvOnPageArticleListView.ItemsSource = t_articles;
            // Preselecting the first item lets Accept work without the user clicking a row.
            if (t_articles.Count > 0)
                lvOnPageArticleListView.SelectedItem = t_articles[0];
        }
        private void btnAccept_Click(object sender, RoutedEventArgs e)
        {
            // DialogResult is true even with nothing selected; in that case topArticle stays null
            // and no links change.
            this.DialogResult = true;
            // With several rows selected, each pass rewires everything, so the last item in
            // SelectedItems ends as the top and the earlier ones end as its subs.
            foreach(Article topA in lvOnPageArticleListView.SelectedItems)
            {
                topA.TopArticle = null;
                topA.strPrimaryArticleSerial = string.Empty;
                topArticle = topA;
                topArticle.SubArticle = new ObservableCollection<Article>();

                foreach (Article subA in lvOnPageArticleListView.Items)
                {
                    if (topA != subA)
                    {
                        // Subs lose their own sub lists, which keeps the grouping one level deep.
                        subA.SubArticle = null;
                        topArticle.SubArticle.Add(subA);
                        subA.TopArticle = topA;
                        subA.strPrimaryArticleSerial = topArticle.strSerial;
                    }
                }
            }
            this.Close();
        }

        private void btnCancle_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
            this.Close();
        }
    }
}
