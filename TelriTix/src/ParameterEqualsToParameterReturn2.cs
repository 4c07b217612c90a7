/*
 * Compares the bound value with a "/"-separated list of conditions and returns one of two results,
 * typed by a type name given in the parameter. The parameter has five "*" parts: conditions, match
 * result, type name, property name and no-match result. Each condition is converted to the value's
 * type, using Enum.Parse for enums, and compared with Equals. The first match uses the match
 * result, and otherwise the last part is used. An empty property name converts the result text
 * directly. A non-empty one builds an instance with the text stored in that property. Any other
 * part count returns null.
 */
using System;
using System.Text;
using System.Windows.Data;

namespace TelriTix
{
    //컨버터가 섞여진 형태의 컨버팅이 필요한 타입
    public class ParameterEqualsToParameterReturn2 : IValueConverter
    {
        object IValueConverter.Convert(
            object value,
            Type targetType,
            object parameter,
            System.Globalization.CultureInfo culture)
        {
            string[] strlist = parameter.ToString().Split(new string[] { "*" }, StringSplitOptions.None);
            object retV = null;
            if (strlist.Length.Equals(5))
            {
                string[] strConditions = strlist[0].Split(new string[] { "/" }, StringSplitOptions.None);
                // The result is built as this named type rather than targetType; the type name
                // must be resolvable by Type.GetType.
                Type dataViewModel = Type.GetType(strlist[2]);
                foreach (string cond in strConditions)
                {
                    object condition = null;
                    // A null value skips all comparisons, so it always gets the no-match result.
                    if (value == null) break;

                    if (!value.GetType().IsEnum)
                    {
                        // Example: for int value 3 and conditions "1/3", "1" converts to 1 and
                        // fails, then "3" converts to 3 and matches.
                        condition = Convert.ChangeType(cond, value.GetType());
                    }
                    else
                    {
                        condition = Enum.Parse(value.GetType(), cond);
                    }

                    if (value.Equals(condition))
                    {
                        if (strlist[3].CompareTo("").Equals(0))
                        {

                            // When the binding target is an enum, the text is parsed against
                            // targetType instead of the named type.
                            if (!targetType.IsEnum)
                            {
                                retV = Convert.ChangeType(strlist[1], dataViewModel);
                            }
                            else
                            {
                                retV = Enum.Parse(targetType, strlist[1]);
                            }
                        }
                        
                        else //해당 특정 값을 stlist[1]로 할당
                        {
                            object newRet;
                            // If the named type has no property with this name, GetProperty
                            // returns null and the next line throws.
                            System.Reflection.PropertyInfo prop = dataViewModel.GetProperty(strlist[3]);

                            object propValue = null;
                            propValue = Convert.ChangeType(strlist[1], prop.PropertyType);

                            // A read-only property is filled through a constructor taking that one
                            // value. A writable one uses the parameterless constructor and then
                            // SetValue.
                            if (!prop.CanWrite)
                            {
                                newRet = Activator.CreateInstance(dataViewModel, propValue);
                            }
                            else
                            {
                                newRet = Activator.CreateInstance(dataViewModel);
                                prop.SetValue(newRet, propValue);
                            }
                            retV = newRet;
                        }
                        break;
                    }
                }
                // A null result here means no condition matched or the value was null, so the last
                // part supplies the result through the same two paths.
                if (retV == null)
                {
                    if (strlist[3].CompareTo("").Equals(0))
                    {
                        if (!targetType.IsEnum)
                        {
                            retV = Convert.ChangeType(strlist[4], dataViewModel);
                        }
                        else
                        {
                            retV = Enum.Parse(targetType, strlist[4]);
                        }
                    }
                    else
                    {
                        object newRet;
                        System.Reflection.PropertyInfo prop = dataViewModel.GetProperty(strlist[3]);

                        object propValue = null;
                        propValue = Convert.ChangeType(strlist[4], prop.PropertyType);
                        if (!prop.CanWrite)
                        {
                            newRet = Activator.CreateInstance(dataViewModel, propValue);
                        }
                        else
                        {
                            newRet = Activator.CreateInstance(dataViewModel);
                            prop.SetValue(newRet, propValue);
                        }
                        retV = newRet;
                    }
                }
            }
            return retV;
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
