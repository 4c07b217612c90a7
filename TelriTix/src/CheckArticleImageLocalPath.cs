using System;
using System.Globalization;
using System.Windows.Data;

namespace TelriTix
{
    /// <summary>
    /// Loads the article image from its local path. Like the canvas converter, a path that is not a
    /// string or a file that does not exist shows the packaged logo instead.
    /// </summary>
    public class CheckArticleImageLocalPath : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                string strPath = value as string;
                if (strPath != null && strPath != "" && System.IO.File.Exists(strPath))
                {
                    return ImageTools.BitmapImageFromUri(new Uri(strPath));
                }
            }
            catch (Exception e)
            {
                System.Diagnostics.Trace.WriteLine(e.Message);
            }
            return ImageTools.BitmapImageFromUri(new Uri("pack://application:,,,/Image/logo.jpg"));
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
