/*
 * Maps a bool flag to a bold or normal font weight, and back for two-way bindings.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace TelriTix
{
    /// <summary>
    /// Bold text for a true flag, normal text otherwise.
    /// </summary>
    public class BoolToFontWeights : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Null or any value that is not a bool gives Normal.
            return (value is bool && (bool)value) ? FontWeights.Bold : FontWeights.Normal;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Only Bold maps back to true, so SemiBold, for example, gives false.
            return value is FontWeight && (FontWeight)value == FontWeights.Bold;
        }
    }
}
