/*
 * Picks one of two bound values by the runtime type of the first binding. The second value is
 * returned when that type matches the type named by the converter parameter and at least one later
 * boolean binding is true; otherwise the third value is returned.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace TelriTix
{
    public class CompareTypeConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (values.Count() >= 3)
            {
                // The parameter string is resolved with Type.GetType. A name that method cannot
                // find gives null, and the match fails.
                if (object.Equals(values[0].GetType(), System.Type.GetType(parameter.ToString())))
                {   //타입이 같으면

                    bool bCustomValue = false;
                    // Bindings from index 3 onward are OR-ed, and only those holding a Boolean
                    // count. With exactly three bindings the flag stays false and the third value
                    // wins.
                    for (int i = 3; i < values.Count(); i++)
                    {
                        if (values[i].GetType().Equals(typeof(Boolean)))
                        {
                            bCustomValue |= (bool)values[i];
                        }
                    }
                    if(bCustomValue)
                        return values[1];
                    else
                        return values[2];                             
                }
                else
                {
                    return values[2];
                }
            }
            // Fewer than three bindings yields null.
            return null;
        }
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }

    }
}
