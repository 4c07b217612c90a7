/*
 * Turns three GridLengths into the fraction of space taken by the front part. With star lengths
 * front 2* and back 1* it returns 2 / 3, about 0.667, and when the front is 0 it uses the full
 * length instead, so 3* and 1* give 0.75. If both front and full are 0 it returns the BindDouble's
 * value; every other case, and any cast or null error, which is traced, returns 0.
 */
using System;
using System.Windows.Data;
using System.Windows;

namespace TelriTix
{
    public class FrontRatioToTwoGridLength : System.Windows.Data.IMultiValueConverter
    {

        public object Convert(object[] values, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            try
            {
                GridLength frontLength = (GridLength)values[0];
                GridLength fullLength = (GridLength)values[1];
                GridLength backLength = (GridLength)values[2];
                BindDouble h = values[3] as BindDouble;

                if (frontLength.Value == 0 && fullLength.Value == 0)
                {
                    return h.value;
                }


                if (frontLength.IsStar && backLength.IsStar)
                {
                    if (frontLength.Value != 0)
                    {
                        return (frontLength.Value) / (frontLength.Value + backLength.Value);
                    }
                    else if (fullLength.Value != 0)
                    {
                        return (fullLength.Value) / (fullLength.Value + backLength.Value);
                    }
                }
            }
            catch(Exception ex)
            {
                System.Diagnostics.Trace.WriteLine(ex.Message);
            }
            return 0;
        }

        public object[] ConvertBack(object value, System.Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }



    }
}
