/*
 * Maps a bool to a SolidColorBrush using two color strings in the parameter, separated by "*". The
 * first color is used for true and the second for any other value. Without a parameter it returns
 * null.
 */
using System;
using System.Text;
using System.Windows.Data;
using System.Windows.Media;

namespace TelriTix
{
    public class BoolToSolidColorBrush_HexaCode : IValueConverter
    {
        object IValueConverter.Convert(
            object value,
            Type targetType,
            object parameter,
            System.Globalization.CultureInfo culture)
        {
            SolidColorBrush solidColorBrush = null;

            if (parameter != null)
            {
                string[] strlist = parameter.ToString().Split(new string[] { "*" }, StringSplitOptions.None);

                // Anything that is not boxed true, including a non-bool value, takes the second
                // color, so the parameter needs both parts.
                if (value.Equals(true))
                {
                    // ColorConverter accepts named colors as well as hex codes such as "#FF0000".
                    solidColorBrush = new System.Windows.Media.SolidColorBrush((Color)(ColorConverter.ConvertFromString(strlist[0])));
                }
                else
                {
                    solidColorBrush = new System.Windows.Media.SolidColorBrush((Color)(ColorConverter.ConvertFromString(strlist[1])));
                }
            }

            return solidColorBrush;
        }
        object IValueConverter.ConvertBack(
            object value,
            Type targetType,
            object parameter,
            System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
