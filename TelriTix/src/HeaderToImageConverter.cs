/*
 * Picks a tree-header icon from the packed application images by matching the header text. Null
 * and unmatched text give the folder icon, any text containing a colon gives the drive icon, and
 * the exact strings "Documents" and "MyComputer" get their own icons. Converting back is refused.
 */
using System;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media.Imaging;

namespace TelriTix
{
    [ValueConversion(typeof(string), typeof(bool))]
    public class HeaderToImageConverter : IValueConverter
    {
        /// <summary>
        /// One shared instance, so bindings can reuse it instead of creating a new converter.
        /// </summary>
        public static HeaderToImageConverter Instance = new HeaderToImageConverter();
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value == null)
            {
                return new BitmapImage(new Uri("pack://application:,,,/Image/folder.png"));
            }
            // The colon test runs before the name tests, so drive-style headers such as "C:\" get
            // the drive icon even if they would match a later case.
            if ((value as string).Contains(":"))
            {
                return new BitmapImage(new Uri("pack://application:,,,/Image/diskdrive.png"));
            }
            if ((value as string) == "Documents")
            {
                return new BitmapImage(new Uri("pack://application:,,,/Image/mydocuments.png"));
            }
            if ((value as string) == "MyComputer")
            {
                return new BitmapImage(new Uri("pack://application:,,,/Image/mycomputer.png"));
            }
            // Any other non-null string, including an empty one, falls back to the same folder
            // icon as null.
            return new BitmapImage(new Uri("pack://application:,,,/Image/folder.png"));
        }

        public object ConvertBack(object value, Type targetType, object parameter,System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException("Cannot convert back");
        }
    }
}
