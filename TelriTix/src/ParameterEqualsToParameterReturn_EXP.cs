/*
 * Multi-value converter that picks between two results depending on whether any of values[1]
 * onward equals values[0]. The parameter has three "*" parts: the match result, a property name
 * and the no-match result. With an empty property name, the chosen text is converted to
 * targetType, using Enum.Parse for enums. Otherwise a new targetType instance is built with the
 * text stored in that property. Any other part count returns null.
 */
using System;
using System.Linq;
using System.Text;
using System.Windows.Data;

namespace TelriTix
{
    public class ParameterEqualsToParameterReturn_EXP : IMultiValueConverter
    {
        object IMultiValueConverter.Convert(
            object[] values,
            Type targetType,
            object parameter,
            System.Globalization.CultureInfo culture)
        {
            string[] strlist = parameter.ToString().Split(new string[] { "*" }, StringSplitOptions.None);
            object retV = null;
            if (strlist.Length.Equals(3))
            {

                object[] valu1 = values.ToArray();
                // Comparison starts at index 1 because values[0] is the reference value; with a
                // single value nothing is compared and the no-match result is used.
                for (int index = 1; index < valu1.Length; index++)
                {
                    object objRet = values[index];
                    // && binds tighter than ||, so this is a non-null Equals match or reference
                    // equality, which makes two nulls count as equal. Equals on boxed values also
                    // compares types: int 1 does not match long 1.
                    if (objRet != null && objRet.Equals(values[0]) || objRet == values[0])
                    {
                        if (strlist[1].CompareTo("").Equals(0))
                        {

                            // Enums need Enum.Parse because Convert.ChangeType cannot turn a
                            // string into an enum.
                            if (!targetType.IsEnum)
                            {
                                retV = Convert.ChangeType(strlist[0], targetType);
                            }
                            else
                            {
                                retV = Enum.Parse(targetType, strlist[0]);
                            }
                        }

                        else
                        {
                            object newRet;
                            // A property name that targetType lacks makes prop null, and the
                            // following line throws.
                            System.Reflection.PropertyInfo prop = targetType.GetProperty(strlist[1]);

                            object propValue = null;
                            propValue = Convert.ChangeType(strlist[0], prop.PropertyType);

                            // Without a setter, the value goes to a constructor taking that one
                            // argument. With a setter, the parameterless constructor runs first
                            // and SetValue follows.
                            if (!prop.CanWrite)
                            {
                                newRet = Activator.CreateInstance(targetType, propValue);
                            }
                            else
                            {
                                newRet = Activator.CreateInstance(targetType);
                                prop.SetValue(newRet, propValue);
                            }
                            retV = newRet;
                        }

                        // The first matching value decides the result; later values are not
                        // checked.
                        break;
                    }
                }

                //만일 조건에 만족하지 않으면 마지막 3번째 값으로 리턴
                if (retV == null)
                {
                    // Reached only when no value matched, so the third part is converted the same
                    // way as the match result.
                    if (strlist[1].CompareTo("").Equals(0))
                    {
                        if (!targetType.IsEnum)
                        {
                            retV = Convert.ChangeType(strlist[2], targetType);
                        }
                        else
                        {
                            retV = Enum.Parse(targetType, strlist[2]);
                        }
                    }
                    else
                    {
                        object newRet;
                        System.Reflection.PropertyInfo prop = targetType.GetProperty(strlist[1]);

                        object propValue = null;
                        propValue = Convert.ChangeType(strlist[2], prop.PropertyType);
                        if (!prop.CanWrite)
                        {
                            newRet = Activator.CreateInstance(targetType, propValue);

                        }
                        else
                        {
                            newRet = Activator.CreateInstance(targetType);
                            prop.SetValue(newRet, propValue);
                        }
                        retV = newRet;
                    }
                }
            }
            return retV;
        }
        object[] IMultiValueConverter.ConvertBack(
            object value,
            Type[] targetTypes,
            object parameter,
            System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
