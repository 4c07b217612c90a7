/*
 * Sets a background image on the control passed first, and reports whether it changed anything.
 * The inputs are the control, a device path, a local path and an index. Index 0 uses only the
 * device path and any other index uses only the local path, each only if the file exists. If the
 * chosen path differs from the control's recorded file, the image is loaded or cleared and true is
 * returned. Otherwise it returns false and leaves the image alone.
 */
using System;
using System.Globalization;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media.Imaging;

namespace TelriTix
{
    public class SetCoverPageBackgroundBitmapImage : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            ScrapEditPageBackgroundVisualBrush bitmapImagecontrol = values[0] as ScrapEditPageBackgroundVisualBrush;
            string articleDevicePath = (string)values[1];
            string localPath = (string)values[2];
            // values[3] must be a boxed int, or the unboxing cast throws.
            int imageIndex = (int)values[3];
            string path = "";

            // There is no fallback between sources: index 0 with only a local file leaves the path
            // empty, so the image gets cleared.
            if (imageIndex == 0)
            {
                if (articleDevicePath != null && articleDevicePath != "" && File.Exists(articleDevicePath)) //장치에 이미지가 있으면
                {
                    path = articleDevicePath;
                }
            }
            else
            {
                if (localPath != null && localPath != "" && File.Exists(localPath))
                {
                    path = localPath;
                }
            }
            
            // Skips reloading when the recorded file already matches the chosen path. An empty
            // path against a non-empty recorded file counts as a change.
            if (bitmapImagecontrol.ScrapEditPageBackgroundBitmapImageFile != path)
            {
                if (path != "" && File.Exists(path))
                {
                    // new Uri(string) needs an absolute path and throws on a relative one.
                    bitmapImagecontrol.ScrapEditPageBackgroundBitmapImage = new BitmapImage(new Uri(path));
                }
                else
                {
                    bitmapImagecontrol.ScrapEditPageBackgroundBitmapImage = null;
                }
                return true;
            }
            return false;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
