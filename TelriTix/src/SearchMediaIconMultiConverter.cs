/*
 * Chooses the search header icon from two bound bool flags, values[1] for naver and values[2] for
 * daum. It returns a combined, naver-only or daum-only icon; values[0] is never read. When both
 * flags are false, or either value is not a bool, the result is null.
 */
using System;
using System.Windows.Data;
using System.Windows.Media.Imaging;
using System.Globalization;
using System.Windows;

namespace TelriTix
{
    /// <summary>
    /// 검색창 헤드 : 네이버 또는 다음에서 검색한 결과인것을 알려주는 아이콘 표시
    /// </summary>
    public class SearchMediaIconMultiConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // The type tests let unset or wrong-typed values give null, where a direct cast would
            // throw.
            if (values[1] is bool && values[2] is bool)
            {
                bool IsSearchNaver = (bool)values[1];
                bool IsSearchDaum = (bool)values[2];

                if (IsSearchNaver == true && IsSearchDaum == true)
                {
                    return new BitmapImage(new Uri("pack://application:,,,/skin/online_naver_daum_media_icon.png", UriKind.RelativeOrAbsolute));
                }
                else if (IsSearchNaver == true && IsSearchDaum == false)
                {
                    return new BitmapImage(new Uri("pack://application:,,,/skin/online_naver_media_icon.png", UriKind.RelativeOrAbsolute));
                }
                else if (IsSearchNaver == false && IsSearchDaum == true)
                {
                    return new BitmapImage(new Uri("pack://application:,,,/skin/online_daum_media_icon.png", UriKind.RelativeOrAbsolute));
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
