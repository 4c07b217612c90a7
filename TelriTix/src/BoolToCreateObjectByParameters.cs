/*
 * Turns a bool binding value into a new object whose type and constructor arguments come from the
 * converter parameter. The parameter is split on "*" into three parts: the arguments for true, a
 * type name, and the arguments for false. The chosen argument part is split on "," into
 * "TypeName/text" pairs, and each text is converted with Convert.ChangeType. The resulting list
 * goes to Activator.CreateInstance. A parameter that does not split into exactly three parts
 * yields null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Data;

namespace TelriTix
{
    public class BoolToCreateObjectByParameters : IValueConverter
    {
        object IValueConverter.Convert(
            object value,
            Type targetType,
            object parameter,
            System.Globalization.CultureInfo culture)
        {
            var strlist = parameter.ToString().Split(new string[] { "*" }, StringSplitOptions.None);
            object retV = null;
            // Example:
            // "System.Int32/1,System.Int32/2*System.Version*System.Int32/0,System.Int32/0" gives
            // new Version(1, 2) for true and new Version(0, 0) for false.
            if (strlist.Length.Equals(3))
            {
                Type type = Type.GetType(strlist[1]);

                var strParam = strlist[0];

                // value must be a bool. False selects the third parameter part as the argument
                // list.
                if (!(bool)value)
                {
                    strParam = strlist[2];
                }

                var strArgList = strParam.Split(new string[] { "," }, StringSplitOptions.None);

                List<object> objParams = new List<object>();

                foreach (var strArg in strArgList)
                {
                    var strSplits = strArg.Split(new string[] { "/" }, StringSplitOptions.None);

                    if (!strSplits.Length.Equals(2))
                    {
                        // Parsing stops at the first part without exactly one "/", so an empty
                        // argument part gives no arguments and the parameterless constructor is
                        // used.
                        break;
                    }

                    Type paramType = Type.GetType(strSplits[0]);
                    var param = Convert.ChangeType(strSplits[1], paramType);
                    objParams.Add(param);
                }
                retV = Activator.CreateInstance(type, objParams.ToArray());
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
