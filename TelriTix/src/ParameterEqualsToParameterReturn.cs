using System;
using System.Text;
using System.Windows.Data;

namespace TelriTix
{
    /// <summary>
    /// Maps a bound value to one of two results given in the parameter
    /// "Cond1/Cond2*TrueResult*PropertyName*FalseResult". A parameter with any number of parts
    /// other than four returns null.
    /// </summary>
    public class ParameterEqualsToParameterReturn : IValueConverter
    {
        object IValueConverter.Convert(
            object value,
            Type targetType,
            object parameter,
            System.Globalization.CultureInfo culture)
        {
            //Filter value가 들어가면 특정 조건의 결과 값이 나오도록 설정(ex:파라미터에 Filter값을 넘겨주면 특정 값을 반한하도록 컨버팅, 아닐경우 다른값 리턴)
            string[] strlist = parameter.ToString().Split(new string[] { "*" }, StringSplitOptions.None);
            object retV = null;
            if (strlist.Length.Equals(4))
            {
                string[] strConds = strlist[0].Split(new string[] { "/" }, StringSplitOptions.None);
                // Each condition is converted to the runtime type of the value, so "1" can match
                // an int and "Red" can match an enum. The first match wins.
                foreach (string cond in strConds) // 조건을 체크
                {
                    if (value == null) break;
                    object condition = null;

                    if (!value.GetType().IsEnum)
                    {
                        condition = Convert.ChangeType(cond, value.GetType());
                    }
                    else
                    {
                        //enum에 형변환은 Parse를 이용해야 함.
                        condition = Enum.Parse(value.GetType(), cond);
                    }
                    //string -> double 이런식의 형변환을 위해서 어떤 형태의 변수든 string과
                    //같이 쓰이는 convert.ToDouble(string형..)의 Convert.ChangeType사용
                    if (value.Equals(condition)) //특정 조건 체크
                    {
                        // An empty property name returns the result converted straight to the
                        // target type. Enums go through Enum.Parse, because Convert.ChangeType
                        // cannot produce an enum from a string.
                        if (strlist[2].CompareTo("").Equals(0))
                        {
                            //만일 SetProperty에 값이 없으면 조건에 만족(if)한
                            // 1번째 결과 인자는 결과로 리턴.
                            if (!targetType.IsEnum)
                            {
                                retV = Convert.ChangeType(strlist[1], targetType);
                            }
                            else
                            {
                                retV = Enum.Parse(targetType, strlist[1]);
                            }
                        }
                        else //해당 특정 값을 stlist[1]로 할당
                        {
                            // A non-empty property name builds a new targetType instance and puts
                            // the result into that property. The type needs a parameterless
                            // constructor only when the property has a setter.
                            object newRet;
                            System.Reflection.PropertyInfo prop = targetType.GetProperty(strlist[2]);

                            object propValue = null;
                            propValue = Convert.ChangeType(strlist[1], prop.PropertyType);
                            // When the property has no setter, the object is rebuilt with a
                            // one-argument constructor that takes the converted value.
                            if (!prop.CanWrite) // Setter가 없을때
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

                        // The loop stops at the first match so later conditions cannot overwrite
                        // the result.
                        break;
                    }
                }

                //만일 조건에 만족하지 않으면 마지막 4번째 값으로 리턴
                if (retV == null)
                {
                    // No match falls back to the fourth part, which is built by the same rules as
                    // the match result.
                    if (strlist[2].CompareTo("").Equals(0))
                    {
                        if (!targetType.IsEnum)
                        {
                            retV = Convert.ChangeType(strlist[3], targetType);
                        }
                        else
                        {
                            retV = Enum.Parse(targetType, strlist[3]);
                        }
                    }
                    else
                    {
                        object newRet;
                        System.Reflection.PropertyInfo prop = targetType.GetProperty(strlist[2]);

                        object propValue = null;
                        propValue = Convert.ChangeType(strlist[3], prop.PropertyType);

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
