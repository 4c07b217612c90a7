/*
 * Starts downloading a page's image files when a multi-binding reports the flag in values[0] as
 * true and neither temporary file is usable, and it always returns null. A file counts as present
 * only if it exists and is larger than 1000 bytes, so an 800-byte original file with no P70 file
 * still triggers the download.
 */
using System;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Data;
using System.Windows;

namespace TelriTix
{
    public class ArticleViewGridPageImageSource : System.Windows.Data.IMultiValueConverter
    {
        public object Convert(object[] values, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            var bWizard = values[0] as bool?;
            if (bWizard == null) return null;
            if (bWizard == false) return null;

            Article article = values[1] as Article;
            Page page = values[2] as Page;
            ArticleViewGrid grid = values[3] as ArticleViewGrid;
            if (article == null || page == null) return null;

            var currentGamma = page.Parent_medium.dGamma;
            bool IsExist = false;

            if(File.Exists(page.strLocalOgnPathTemp))
            {
                FileInfo fileInfo = new FileInfo(page.strLocalOgnPathTemp);
                if(fileInfo.Length > 1000)
                {
                    IsExist = true;
                }
            }
            bool IsExistP70 = false;
            if (File.Exists(page.strLocalP70PathTemp))
            {
                FileInfo fileInfo = new FileInfo(page.strLocalP70PathTemp);
                if (fileInfo.Length > 1000)
                {
                    IsExistP70 = true;
                }
            }

            if (!IsExistP70 && 
                !IsExist)
            {
                // Until the grid is bound there is nothing to update, so wait for a later call.
                if (grid == null) return null;
                // Before the download starts, the grid's page polygons are cleared and its busy
                // indicator is shown. RefreshPage is attached to the page's PropertyChanged so
                // that it receives the page's later property changes.
                grid.PaperViewPagePolygon.Children.Clear();
                grid.busyPaperViewMainGrid.IsBusy = true;
                page.DownloadPageFileEvent();
                page.PropertyChanged += grid.RefreshPage;
            }
            return null;
        }

        public object[] ConvertBack(object value, System.Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }



    }
}
