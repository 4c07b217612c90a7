/*
 * Decides which HTML, if any, an article view shows, reading the article from values[0] and the
 * ArticleViewGrid from values[2]. Null is returned for articles shown as images. For online
 * articles with no cached HTML it downloads the data synchronously, then applies any pending style
 * change and switches the grid into article view before returning the HTML. A missing article or
 * grid gives an empty XHTML document.
 */
namespace TelriTix
{
    using System;
    using System.Globalization;
    using System.IO;
    using System.Windows.Data;
    using static TelriTix.MainWindow;

    public class OnlineArticleViewPageHTMLString : IMultiValueConverter
    {
        public object Convert(object[] values, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            Article objArticle = values[0] as Article;
            if (objArticle == null)
            {
                return "<html xmlns=\"http://www.w3.org/1999/xhtml\" ></html>";
            }
            bool bArticleImageFileExist = false;
            if (objArticle.strArticleImageLocalPath != "" && File.Exists(objArticle.strArticleImageLocalPath) == true)
            {
                bArticleImageFileExist = true;
            }

            ArticleViewGrid objArticleViewGrid = values[2] as ArticleViewGrid;
            if (objArticleViewGrid == null)
            {
                return "<html xmlns=\"http://www.w3.org/1999/xhtml\" ></html>";
            }

            // Online articles with the context view disabled are hidden while the window's
            // OnlineBlockOriginView flag is set.
            if (objArticle.nArticleMode == ArticleMode.OnlineArticle && objArticle.ShowOnlineSearchArticleContextViewEnable == false && objArticleViewGrid.window.ui.OnlineBlockOriginView == true)
            {
                return null;
            }
            else if (bArticleImageFileExist && objArticleViewGrid.window.nMode == ViewMode.SearchMode && objArticle.nArticleMode == ArticleMode.OnlineArticle)
            {
                // In search mode an online article's local image is ignored, so the article is
                // still rendered from HTML.
                bArticleImageFileExist = false;
            }

            // Paper, image, AEF-compatible, text box and cropped paper articles, and any article
            // whose local image is still in use, get null here.
            if (objArticle.nArticleMode == ArticleMode.PaperArticle || objArticle.nArticleMode == ArticleMode.ImageArticle || objArticle.nArticleMode == ArticleMode.AefCompatibleArticle || objArticle.nArticleMode == ArticleMode.TextBoxArticle || objArticle.nArticleMode == ArticleMode.CropPaperArticle || bArticleImageFileExist == true)
            {
                return null;
            }

            if (objArticle.strOnlineArticleViewHTML == "" && bArticleImageFileExist == false)
            {
                objArticle.bDownSate = false;
                objArticle.bLoop = true;
                if (objArticle.ShowOnlineSearchArticleContextViewEnable)
                {
                    // Both downloads run on the calling thread, so the converter blocks until they
                    // finish; the context view flag picks the full or the no-text variant.
                    objArticle.DownloadOnlineSearchArticleDataNoThread(false, false);
                }
                else
                {
                    objArticle.DownloadOnlineSearchArticleDataNoTextNoThread();
                }
            }

            // If the download still left the HTML empty, nothing is shown.
            if (objArticle.strOnlineArticleViewHTML == "" && bArticleImageFileExist == false)
            {
                return null;
            }
            else
            {
                if (objArticle.strOnlineArticleViewHTML != "")
                {
                    if (objArticle.CheckOnlineArticleStyleChange())
                    {
                        objArticle.OnlineArticleStyleChange();
                    }

                    // Grid setup runs before the HTML is returned: article view is enabled, the
                    // double view ratios are refreshed, and the ratio is recalculated from the
                    // grid's current dArticleViewRatio.
                    objArticleViewGrid.SetArticleView(true);
                    objArticleViewGrid.SetcolDoubleArticleViewRatio();
                    objArticleViewGrid.CalcArticleViewRatio(false, objArticleViewGrid.dArticleViewRatio, true);




                    return objArticle.strOnlineArticleViewHTML;
                }

                objArticle.bLoop = true;
                objArticle.bDownSate = false;
                objArticle.DownloadArticleFileInBackground(false);
            }
            objArticleViewGrid.SetArticleView(false);
            objArticleViewGrid.SetcolDoubleArticleViewRatio();

            return "<html xmlns=\"http://www.w3.org/1999/xhtml\" ></html>";
        }

        public object[] ConvertBack(object value, System.Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
