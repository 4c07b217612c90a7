/*
 * Picks the foreground brush for a search result row from three flags in values[1] to values[3]:
 * marked by me, marked by others, and scrapped. Marks set the hue: red for me, blue for others,
 * magenta for both. Scrapping lowers a marked colour's alpha to 120. A row that is only scrapped
 * is grey, and a row with no flags is opaque black.
 */
namespace TelriTix
{
    using System;
    using System.Diagnostics;
    using System.Globalization;
    using System.Windows.Data;
    using System.Windows.Media;

    public class SearchArticleListFontColorConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // A new brush is made on every call and recoloured per case; its opaque black start is
            // also what null articles and failures return.
            SolidColorBrush semiBlack = new SolidColorBrush(Color.FromArgb(255, 0, 0, 0));
            try
            {
                Article currArticle = values[0] as Article;
                // The three flags are unboxed before the null check, so a non-bool value such as
                // an unset binding throws InvalidCastException and the row falls back to black in
                // the catch block.
                bool isMarkByMe = (bool)values[1];
                bool isMarkByOther = (bool)values[2];
                bool isScrappedBy = (bool)values[3];
                if (currArticle == null)
                {
                    return semiBlack;
                }

                // The eight branches cover every combination of the three flags; for example, me
                // and scrapped without others gives red at alpha 120, just under half opaque.
                if (isMarkByMe == true && isMarkByOther == true && isScrappedBy == true)
                {
                    semiBlack.Color = Color.FromArgb(120, 255, 0, 255);
                    return semiBlack;
                }
                if (isMarkByMe == true && isMarkByOther == true && isScrappedBy == false)
                {
                    semiBlack.Color = Color.FromArgb(255, 255, 0, 255);
                    return semiBlack;
                }
                if (isMarkByMe == true && isMarkByOther == false && isScrappedBy == true)
                {
                    semiBlack.Color = Color.FromArgb(120, 255, 0, 0);
                    return semiBlack;
                }
                if (isMarkByMe == true && isMarkByOther == false && isScrappedBy == false)
                {
                    semiBlack.Color = Color.FromArgb(255, 255, 0, 0);
                    return semiBlack;
                }
                if (isMarkByMe == false && isMarkByOther == true && isScrappedBy == true)
                {
                    semiBlack.Color = Color.FromArgb(120, 0, 0, 255);
                    return semiBlack;
                }
                if (isMarkByMe == false && isMarkByOther == true && isScrappedBy == false)
                {
                    semiBlack.Color = Color.FromArgb(255, 0, 0, 255);
                    return semiBlack;
                }
                if (isMarkByMe == false && isMarkByOther == false && isScrappedBy == true)
                {
                    semiBlack.Color = Color.FromArgb(255, 140, 140, 140);
                    return semiBlack;
                }
                if (isMarkByMe == false && isMarkByOther == false && isScrappedBy == false)
                {
                    semiBlack.Color = Color.FromArgb(255, 0, 0, 0);
                    return semiBlack;
                }
            }
            catch (Exception e)
            {
                Trace.WriteLine(e.Message);
                semiBlack.Color = Color.FromArgb(255, 0, 0, 0);
            }
            return semiBlack;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }

}
