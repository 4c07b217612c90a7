/*
 * Builds a margin from a view ratio and head and tail sizes. Head width and height become left and
 * top, tail width and height become right and bottom, all scaled by the ratio. E.g. ratio 0.5,
 * head 20×40 and tail 10×0 give 10, 20, 5, 0. Fewer than three values, a non-Size value or a
 * non-double ratio gives a zero margin.
 */
using System;
using System.Windows;
using System.Windows.Data;

namespace TelriTix
{
    public class RectMarginConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            try
            {
                if (values.Length < 3)
                {
                    return new Thickness(0);
                }

                // Head Size
                if (values[1] is Size &&
                    // Tail Size
                    values[2] is Size)
                {

                    double dviewRatio = (double)values[0];

                    Size headSize = (Size)values[1];
                    Size tailSize = (Size)values[2];
                    return new Thickness(headSize.Width * dviewRatio,
                        headSize.Height * dviewRatio
                        , tailSize.Width * dviewRatio
                        , tailSize.Height * dviewRatio);
                }
            }
            catch
            {

            }

            return new Thickness(0);
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
