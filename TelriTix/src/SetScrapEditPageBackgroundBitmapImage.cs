/*
 * Picks a scrap-edit background image file and applies it to the control passed first, returning
 * whether it changed anything. The index chooses which source is preferred. Unlike the cover and
 * template converters, the other source is used as a fallback when the preferred file is missing.
 * The image is reloaded only when the chosen path differs from the control's recorded file. When
 * neither file exists, the image is cleared.
 */
using System;
using System.Globalization;
using System.IO;
using System.Windows.Data;
using System.Windows.Media.Imaging;

namespace TelriTix
{
    public class SetScrapEditPageBackgroundBitmapImage : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            ScrapEditPageBackgroundVisualBrush bitmapImagecontrol = values[0] as ScrapEditPageBackgroundVisualBrush;
            string articleDevicePath = (string)values[1];
            string localPath = (string)values[2];
            int imageIndex = (int)values[3];
            string path = "";
            // Index 0 prefers the device file. For example, index 0 with a missing device file but
            // an existing local file yields the local path.
            if (imageIndex == 0)
            {
                if (articleDevicePath != null && articleDevicePath != "" && File.Exists(articleDevicePath)) //장치에 이미지가 있으면
                {
                    path = articleDevicePath;
                }
                else if (localPath != null && localPath != "" && File.Exists(localPath))
                {
                    path = localPath;
                }
            }
            else
            {
                if (localPath != null && localPath != "" && File.Exists(localPath))
                {
                    path = localPath;
                }
                else if (articleDevicePath != null && articleDevicePath != "" && File.Exists(articleDevicePath)) //장치에 이미지가 있으면
                {
                    path = articleDevicePath;
                }
            }
            // An empty path differs from a non-empty recorded file, so losing both sources clears
            // the image and returns true.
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
