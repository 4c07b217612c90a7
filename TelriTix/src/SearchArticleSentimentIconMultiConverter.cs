/*
 * Picks a sentiment icon for an article in the search list from the integer in values[1]. A value
 * of 99 shows nothing, any value above 0 is positive, and exactly -1 is negative. Everything else,
 * including 0 and values below -1 such as -2, is neutral. A non-Article first value or a non-int
 * level returns null.
 */
using System;
using System.Windows.Data;
using System.Windows.Media.Imaging;
using System.Globalization;

namespace TelriTix
{
    /// <summary>
    /// 검색창 part2 내부 아이콘 표시 : 감성분석 아이콘
    /// </summary>
    public class SearchArticleSentimentIconMultiConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            if (values[0] is Article)
            {
                // The type test lets a null or a boxed value of another type, such as a long,
                // return null instead of throwing.
                if (values[1] is int)
                {
                    int SenLevel = (int)values[1];
                    // The value 99 is tested before the positive range because it would otherwise
                    // show the positive icon.
                    if (SenLevel == 99)
                    {
                        return null;
                    }
                    else if (SenLevel > 0)
                    {
                        return new BitmapImage(new Uri("pack://application:,,,/skin/SentPos_icon.png", UriKind.RelativeOrAbsolute));
                    }
                    else if (SenLevel == -1)
                    {
                        return new BitmapImage(new Uri("pack://application:,,,/skin/SentNeg_icon.png", UriKind.RelativeOrAbsolute));
                    }
                    else
                    {
                        return new BitmapImage(new Uri("pack://application:,,,/skin/SentNeu_icon.png", UriKind.RelativeOrAbsolute));
                    }
                }
                else
                {
                    return null;
                }
            }
            else
            {
                return null;
            }
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
