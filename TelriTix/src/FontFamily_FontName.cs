using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;

namespace TelriTix
{
    /// <summary>
    /// Turns a font name into a font family. An empty name leaves the element's own font.
    /// </summary>
    public class FontFamily_FontName : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string strName = value as string;
            if (strName == null || strName.Trim() == "")
                return DependencyProperty.UnsetValue;

            return new FontFamily(strName);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            FontFamily family = value as FontFamily;
            return family == null ? "" : family.Source;
        }
    }
}
