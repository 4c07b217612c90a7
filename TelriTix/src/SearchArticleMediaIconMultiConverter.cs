/*
 * Shows a badge on an online search result telling whether it was found through naver, daum or
 * both. The badge is read from the article's IsNaverSearchMedia and IsDaumSearchMedia flags.
 * Non-online articles, a non-Article value, or both flags false give null.
 */
using System;
using System.Windows.Data;
using System.Windows.Media.Imaging;
using System.Globalization;

namespace TelriTix
{
    /// <summary>
    /// 검색창 리스트에 네이버 또는 다음에서 검색한 결과인것을 알려주는 아이콘 표시
    /// </summary>
    public class SearchArticleMediaIconMultiConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            if (values[0] is Article)
            {
                Article a = (Article)values[0];

                if (a.nArticleMode == ArticleMode.OnlineArticle)
                {
                    // The three branches cover every combination with at least one flag set; when
                    // both are false, control falls through to null.
                    if (a.IsNaverSearchMedia == true && a.IsDaumSearchMedia == true)
                    {
                        return new BitmapImage(new Uri("pack://application:,,,/skin/online_naver_daum_media_icon.png", UriKind.RelativeOrAbsolute));
                    }
                    else if (a.IsNaverSearchMedia == true && a.IsDaumSearchMedia == false)
                    {
                        return new BitmapImage(new Uri("pack://application:,,,/skin/online_naver_media_icon.png", UriKind.RelativeOrAbsolute));
                    }
                    else if (a.IsNaverSearchMedia == false && a.IsDaumSearchMedia == true)
                    {
                        return new BitmapImage(new Uri("pack://application:,,,/skin/online_daum_media_icon.png", UriKind.RelativeOrAbsolute));
                    }
                }
            }
            return null;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
