/*
 * Converts between an enum-valued property and a boolean that is true when the property equals the
 * converter parameter, so each of several toggles can stand for one enum member. The parameter may
 * be an enum value or a member name string parsed into the matching enum type.
 */
namespace TelriTix
{
    using System;
    using System.Windows.Data;

    public class EnumBooleanConverter : IValueConverter
    {
        private static EnumBooleanConverter instance;

        public static EnumBooleanConverter Instance
        {
            get
            {
                // The shared instance is created on first access and reused afterwards.
                return instance == null ? (instance = new EnumBooleanConverter()) : instance;
            }
        }

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (parameter is Enum && Enum.IsDefined(value.GetType(), parameter) && Enum.IsDefined(value.GetType(), value))
            {
                return parameter.Equals(value);
            }
            var parameterString = parameter as string;
            if (parameterString == null)
            {
                return System.Windows.DependencyProperty.UnsetValue;
            }
            if (Enum.IsDefined(value.GetType(), value) == false)
            {
                return System.Windows.DependencyProperty.UnsetValue;
            }
            // A string parameter is parsed into the value's enum type, so value B with parameter
            // "B" yields true; a name not in that enum makes Enum.Parse throw.
            return Enum.Parse(value.GetType(), parameterString).Equals(value);
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Unchecking a toggle changes nothing. Only the checked toggle writes its parameter back.
            if (true.Equals(value) == false)
            {
                return Binding.DoNothing;
            }
            if (parameter is Enum && Enum.IsDefined(parameter.GetType(), parameter))
            {
                return parameter;
            }
            var parameterString = parameter as string;
            if (parameterString == null)
            {
                return System.Windows.DependencyProperty.UnsetValue;
            }
            // A string parameter is parsed into the binding's target type, not the source value's
            // type.
            return Enum.Parse(targetType, parameterString);
        }
    }
}
