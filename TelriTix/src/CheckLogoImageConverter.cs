/*
 * Turns a logo file path into a bitmap and, as a side effect, resizes the Image control passed in
 * values[1] to fit it. A non-string value or a missing file yields the bundled logo, and an empty
 * string yields null. The target height is values[3] × values[2], and the width follows the
 * bitmap's aspect ratio.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.Windows.Data;

namespace TelriTix
{
    public class CheckLogoImageConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // 호출되는 순간의 Logo.jpg를 가져와서 메모리에 올린다
            if (!(values[0] is string))
                return ImageTools.BitmapImageFromUri(new Uri("pack://application:,,,/Image/logo.jpg"));

            // An empty path shows nothing at all rather than the bundled logo.
            if ((values[0] as string) == "")
                return null;

            // 호출되는 순간의 logo를 체크하는거라 캐시의 영향을 받을 수 있다
            // 고로 다시 체크를 진행해보도록 한다
            if (System.IO.File.Exists(values[0] as string))
            {
                Uri imgURI = new Uri(values[0] as string);

                try
                {
                    System.Windows.Media.Imaging.BitmapImage bitmap = ImageTools.BitmapImageFromUri(imgURI);

                    // Image Ctrl 가져오기.
                    System.Windows.Controls.Image imgControl = (System.Windows.Controls.Image)values[1];
                    // Fill does not distort here because width and height are set below in the
                    // bitmap's own proportions.
                    imgControl.Stretch = System.Windows.Media.Stretch.Fill;
                    // E.g. values 0.5 and 100 give height 50; a 200×100 bitmap gives dratio 0.5
                    // and width 100.
                    double targetHeight = (double)values[3] * (double)values[2];
                    double dratio = targetHeight / bitmap.Height;
                    imgControl.Width = bitmap.Width * dratio;
                    imgControl.Height = targetHeight;

                    return bitmap;
                }
                catch (Exception ex)
                {
                    Trace.WriteLine(ex.Message);
                }

                // Reached only after an exception, such as an unreadable file or a non-double
                // value in [2] or [3].
                return null;
            }
            else
                return ImageTools.BitmapImageFromUri(new Uri("pack://application:,,,/Image/logo.jpg"));
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
