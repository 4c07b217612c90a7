/*
 * Builds an ItemsSource list from the enumerable in the first binding. Items equal to the second
 * binding's value are left out. When a third binding is given, its value is put at the front if it
 * is not already in the list. A first binding that is null or not enumerable yields null.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Windows.Data;

namespace TelriTix
{
    public class ListItemsSourceUpdateByExceptSelectedItem : IMultiValueConverter
    {
        object IMultiValueConverter.Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            IEnumerable originList = values[0] as IEnumerable; //객체원본
            IEnumerable retList = null;

            if (originList != null)
            {
                List<Object> originObjectList = originList.Cast<Object>().ToList(); //객체원본
                
                if (values[1] != null)
                {
                    // Every item equal to the excluded value is dropped, not only the first.
                    // Example: [A,B,C] with B excluded and A as the third value gives [A,C]; with
                    // D as the third value it gives [D,A,C].
                    originObjectList = originList.Cast<Object>().Where(x => !x.Equals(values[1])).ToList();
                }

                if (values.Length.Equals(3))
                {
                    if (originObjectList.IndexOf(values[2]).Equals(-1))
                    {
                        originObjectList.Insert(0, values[2]);
                    }
                }

                retList = originObjectList;
            }

            return retList;
        }

        object[] IMultiValueConverter.ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
