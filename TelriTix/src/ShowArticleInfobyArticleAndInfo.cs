/*
 * Builds one display line for an article from nine bound values: date, name, group and time
 * strings, four int show options, and the scrap creation date. The date part comes from the scrap
 * creation date when it has at least eight digits. Otherwise it comes from the article date,
 * formatted as a Korean long date with weekday. The name, group and time are appended with spaces
 * when their option is 1 and they are non-empty. An underscore stands in for an empty result.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace TelriTix
{
    public class ShowArticleInfobyArticleAndInfo : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            string articleDate = (string)values[0];
            // A null date stays null and is skipped below.
            articleDate = articleDate?.Replace("-", "");
            string articleName = (string)values[1];
            string articleGroup = (string)values[2];
            string articleTime = (string)values[3];

            // Options 4 to 7 must be boxed ints, or the unboxing casts throw.
            int articleDateShowOption = (int)values[4];
            int articleNameShowOption = (int)values[5];
            int articleGroupShowOption = (int)values[6];
            int articleTimeShowOption = (int)values[7];

            string scrapCreateDate = (string)values[8];
            // Stripping spaces, dashes and colons turns "yyyy-MM-dd HH:mm:ss" into
            // "yyyyMMddHHmmss", whose first eight characters are the date.
            scrapCreateDate = scrapCreateDate.Replace(" ", "");
            scrapCreateDate = scrapCreateDate.Replace("-", "");
            scrapCreateDate = scrapCreateDate.Replace(":", "");

            string value = "";

            // The scrap creation date takes priority. The article date is only consulted when the
            // stripped scrap date is shorter than eight characters.
            if (scrapCreateDate.Length >= 8)
            {
                var koreanCulture = CultureInfo.CreateSpecificCulture("ko-KR");
                // The date is parsed even when the date option hides it. If the first eight
                // characters are not a valid yyyyMMdd date, ParseExact throws.
                DateTime dateScrapCreateDate = DateTime.ParseExact(scrapCreateDate.Substring(0, 8), "yyyyMMdd",koreanCulture);
                if (articleDateShowOption > 0)
                {
                    // The format gives Korean year, month and day markers followed by the full
                    // Korean weekday name.
                    value = value + dateScrapCreateDate.ToString("yyyy년 M월 d일 dddd", koreanCulture);
                }
            }
            else if (articleDate != null && articleDate.Length > 8)
            {
                var koreanCulture = CultureInfo.CreateSpecificCulture("ko-KR");
                DateTime dateArticleDate = DateTime.ParseExact(articleDate.Substring(0, 8), "yyyyMMdd", koreanCulture);
                if (articleDateShowOption > 0)
                {
                    value = value + dateArticleDate.ToString("yyyy년 M월 d일 dddd", koreanCulture);
                }
            }
            
            // The date uses "> 0" but these parts need exactly 1. With the date hidden, the result
            // begins with a space.
            if (articleNameShowOption == 1 && articleName != null && !articleName.Equals(""))
            {
                value = value + " " + articleName;
            }
            if (articleGroupShowOption == 1 && articleGroup != null && !articleGroup.Equals(""))
            {
                value = value + " "+ articleGroup ;
            }
            if (articleTimeShowOption == 1 && articleTime != null && !articleTime.Equals(""))
            {
                value = value + " "+ articleTime;
            }
            // The underscore keeps the output from being empty, even when every part is hidden or
            // missing.
            if (value == "")
            {
                value = "_";
            }

            return value;
        }


        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
